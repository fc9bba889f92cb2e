/*
 * A remote-control car that takes over the player's controls while it is in the game. Adding it
 * sets the player's car mode, moves the camera and makes the brother go after it. Removing it
 * reverses this and hands the player CarAsItem. Update applies friction and left/right input like
 * the player's walking, and a looping engine sound follows the car's speed.
 */
using System;
using System.Linq;
using PixelEngine;
using AdventureLib;

namespace Alone
{
    public class RCCar : MovingRoomObject
    {
        #region Properties

        /// <summary>
        /// With 0.9 friction, holding a direction settles DX where DX = 0.9 * DX + 7s, which is 70
        /// * PixelScale (s = PixelScale).
        /// </summary>
        private float MoveSpeed;

        private PixSoundInstance carSound;

        /// <summary>
        /// The inventory item handed back to the player when the car is removed from the game.
        /// </summary>
        public RCCarAsItem CarAsItem { get; set; }

        #endregion

        #region Constructor

        public RCCar()
        {
            MoveSpeed = 7 * PixGame.PixelScale;
            Animation = new PixAnimation(PixGame.Instance.GetImage("RCCar"), 7 * PixGame.PixelScale, 5 * PixGame.PixelScale);
            Animation.AddSequence("MoveRight", new int[] { 0 }, 0, false);
            Animation.AddSequence("MoveLeft", new int[] { 1 }, 0, false);

            Depth = 0.18f;
        }

        public override void AddedToGame()
        {
            base.AddedToGame("RCCar");

            AloneGame.Instance.Player.ControllingCar = true;
            AloneGame.Instance.CameraFocusEntity = this;

            // Clears the player's speech bubble, shows the controlling pose and stops the player,
            // since AlonePlayer.Update no longer runs its movement code.
            AloneGame.Instance.Player.SayText("", 0);
            AloneGame.Instance.Player.Animation.PlaySequence("ControlCar");
            AloneGame.Instance.Player.DX = 0;

            ((BedroomBrother)AloneGame.Instance.GetRoom("BedroomBrother")).Brother.StartFindObject(this);
        }

        public override void RemovedFromGame()
        {
            base.RemovedFromGame();

            AloneGame.Instance.Player.ControllingCar = false;
            AloneGame.Instance.CameraFocusEntity = AloneGame.Instance.Player;
            AloneGame.Instance.Player.Animation.PlaySequence("WalkRight");
            AloneGame.Instance.Player.Item = CarAsItem;
            AloneGame.Instance.Player.UpdateContext();

            // The brother wanders unless he is reading, so he stops heading for a car that is
            // gone.
            if (((BedroomBrother)AloneGame.Instance.GetRoom("BedroomBrother")).Brother.Behavior != EBrotherBehavior.Read)
            {
                // Just start wandering - don't get distracted by something the player removed from the area!
                ((BedroomBrother)AloneGame.Instance.GetRoom("BedroomBrother")).Brother.StartWander();
            }

            // The looping engine sound is stopped here too, because Update no longer runs once the
            // car is removed.
            if (carSound != null)
            {
                carSound.Stop();
                carSound = null;
            }
        }

        #endregion

        #region Update

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            // Used with the new DX to switch the facing sequence only when the direction changes.
            float oldDX = DX;
            DX *= 0.9f;

            // Measured after friction but before input, so sound and volume follow the speed
            // carried over from the last frame.
            float absDX = Math.Abs(DX);
            if (absDX != 0 && absDX < PixGame.PixelScale * 6)
            {
                DX = 0;
            }

            if (PixGameBase.InputManager.IsDown("Right"))
            {
                DX += MoveSpeed;
            }
            else if (PixGameBase.InputManager.IsDown("Left"))
            {
                DX -= MoveSpeed;
            }

            if (DX > 0 && oldDX <= 0)
            {
                Animation.PlaySequence("MoveRight");
            }

            if (DX < 0 && oldDX >= 0)
            {
                Animation.PlaySequence("MoveLeft");
            }

            if (absDX > 0)
            {
                if (carSound == null)
                {
                    carSound = PixGame.Instance.StartSound("RemoteCar", true);
                }

                // Volume is the speed in pixels times 0.01, capped at 1. At the 70s steady speed,
                // friction leaves 63s, which gives a volume of 0.63.
                carSound.SetVolume(Math.Min(absDX / PixGame.PixelScale * 0.01f, 1.0f));
            }
            else if (carSound != null)
            {
                carSound.Stop();
                carSound = null;
            }

        }

        #endregion
    }
}
