/*
 * Controls a neighbor who mows with the Lawnmower he creates when added to the game. While Mowing,
 * he sweeps between margins at the room edges and keeps the mower just ahead of him. If the mower
 * is off when he tries to mow, he swears and stands, and his own Update logic stops while Stand
 * plays. When not mowing, he walks right to turn off an active Sprinkler, or walks left back to
 * the mower and resumes mowing in its direction.
 */
using AdventureLib;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using PixelEngine;

namespace Alone
{
    public class Neighbor : Speaker
    {
        public Lawnmower Lawnmower { get; private set; }
        public Sprinkler Sprinkler { get; set; }
        public bool Mowing { get; private set; }

        /// <summary>
        /// Mowing is slower than walking: 6 against 15 scaled pixels per second of DX.
        /// </summary>
        float MowSpeed = PixGame.PixelScale * 6;
        float WalkSpeed = PixGame.PixelScale * 15;

        public Neighbor()
        {
            Animation = new PixAnimation(PixGame.Instance.GetImage("Neighbor"), 8 * PixGame.PixelScale, 19 * PixGame.PixelScale);

            Animation.AddSequence("Stand", new int[] { 0 }, 0);
            Animation.AddSequence("MowLeft", new int[] { 0,1 }, 6, true);
            Animation.AddSequence("MowRight", new int[] { 2,3 }, 6, true);
            Animation.AddSequence("WalkLeft", new int[] { 4,5 }, 6, true);
            Animation.AddSequence("WalkRight", new int[] { 6,7 }, 6, true);

            Depth = 0.93f;
        }

        public override void AddedToGame()
        {
            base.AddedToGame();

            Lawnmower = new Lawnmower();
            Lawnmower.Neighbor = this;
            // The mower's bottom lines up with his. He then starts mowing left, and the mower is
            // placed before it joins his room.
            Lawnmower.Y = Y + (Height - Lawnmower.Height);
            MowLeft();
            UpdateLawnmower();
            Room.AddObject(Lawnmower);
        }

        /// <summary>
        /// Stops him and shows the stand frame; Update then returns early for as long as Stand
        /// plays.
        /// </summary>
        private void Swear()
        {
            SayText("#&*@$!", 2);

            DX = 0;
            Animation.PlaySequence("Stand");
        }

        /// <summary>
        /// Mowing needs the mower on; otherwise he swears instead of moving.
        /// </summary>
        private void MowLeft()
        {
            if (!Lawnmower.On)
            {
                Swear();
                return;
            }
            Mowing = true;
            DX = -MowSpeed;
            Animation.PlaySequence("MowLeft");
            Lawnmower.Animation.PlaySequence("MowLeft");
        }

        private void MowRight()
        {
            if (!Lawnmower.On)
            {
                Swear();
                return;
            }
            Mowing = true;
            DX = MowSpeed;
            Animation.PlaySequence("MowRight");
            Lawnmower.Animation.PlaySequence("MowRight");
        }

        private void WalkLeft()
        {
            DX = -WalkSpeed;
            Animation.PlaySequence("WalkLeft");
            Mowing = false;
        }

        private void WalkRight()
        {
            DX = WalkSpeed;
            Animation.PlaySequence("WalkRight");
            Mowing = false;
        }

        /// <summary>
        /// Only has an effect while the sprinkler is on; otherwise the next Update turns him back
        /// left.
        /// </summary>
        public void Sprinkle()
        {
            WalkRight();
        }

        /// <summary>
        /// Keeps the mower on the side he is moving toward: left of him when DX is negative, right
        /// of him otherwise.
        /// </summary>
        private void UpdateLawnmower()
        {
            if (DX < 0)
            {
                Lawnmower.X = X - Lawnmower.Width;
            }
            else
            {
                Lawnmower.X = X + Width;
            }
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            if (Animation.CurrentSequence.Name == "Stand")
            {
                return;
            }

            // Turns around at 20 scaled pixels from the left edge or 60 from the right, checked
            // against his left X.
            if (Mowing)
            {
                if (X < Room.StartX + 20 * PixGame.PixelScale)
                {
                    MowRight();
                }
                else if (X > Room.EndX - 60 * PixGame.PixelScale)
                {
                    MowLeft();
                }
                UpdateLawnmower();
            }
            else 
            {
                // Sprinkler must be set before he stops mowing, because this branch reads it every
                // frame.
                if (!Sprinkler.On && Animation.CurrentSequence.Name != "WalkLeft")
                {
                    WalkLeft();
                }

                if (!Sprinkler.On)
                {
                    if (Lawnmower.Animation.CurrentSequence.Name == "MowLeft")
                    {
                        // A left-facing mower lies to his left, so he resumes once his left X
                        // passes the mower's right edge, snapping to it.
                        if (X < Lawnmower.X + Lawnmower.Width)
                        {
                            X = Lawnmower.X + Lawnmower.Width;
                            MowLeft();
                        }
                    }
                    else if (X < Lawnmower.X - Width)
                    {
                        // A right-facing mower lies to his right, so he walks past until he is a
                        // full body width left of it, then pushes it right.
                        X = Lawnmower.X - Width;
                        MowRight();
                    }                
                }
				else if (X > Sprinkler.X)
				{
                    // Passing the sprinkler turns it off and refreshes the player's context before
                    // he heads back to the mower.
                    Sprinkler.On = false;
                    AloneGame.Instance.Player.UpdateContext();
                    WalkLeft();
				}
            }
        }
    }
}
