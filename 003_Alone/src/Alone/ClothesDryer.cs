/*
 * Runs the drying step for pyjamas. The container accepts only clean, wet pyjamas. When the player
 * interacts with it while it is open and holds such pyjamas, it closes, starts the dryer sound and
 * begins a ten-second countdown. Update drains that countdown and, on reaching zero, marks the
 * pyjamas dry, renames them and rings a timer. While operateSeconds is above zero, Interact
 * refuses all use.
 */
using PixelEngine;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using AdventureLib;

namespace Alone
{
	public class ClothesDryer : OpenableContainer
	{
		/// <summary>
		/// Seconds left in the current run; zero or less means idle. Interact sets it to 10 and
		/// Update counts it down.
		/// </summary>
		private float operateSeconds;
		private PixSoundInstance operateSound;

		public override string ActionString
		{
			get
			{
				if (Open && Item is Pyjamas && ((Pyjamas)Item).Wet)
				{
					return "Dry Pyjamas";
				}
				return base.ActionString;
			}
		}

		public ClothesDryer()
		{
			this.Animation = new PixAnimation(PixGame.Instance.GetImage("ClothesDryer"), 13 * PixGame.PixelScale, 15 * PixGame.PixelScale);
			Animation.AddSequence("Closed", new int[] { 0 }, 0, false);
			Animation.AddSequence("Open", new int[] { 1 }, 0, false);
			this.ItemXOffset = PixGame.PixelScale * 4;
			this.ItemYOffset = PixGame.PixelScale * 12;
			this.Name = "Clothes Dryer";
		}

		public override void RemovedFromGame()
		{
			base.RemovedFromGame();
			if (operateSound != null)
			{
				operateSound.Stop();
				operateSound = null;
			}
		}

		/// <summary>
		/// Checks run in order: anything but pyjamas is refused, then dirty pyjamas, then dry ones,
		/// each with a spoken line and false. Only clean, wet pyjamas reach the base container.
		/// </summary>
		public override bool ItemInteract(InventoryItem item)
		{
			if (!(item is Pyjamas))
			{
				AloneGame.Instance.Player.SayText("That would be silly.", 2);
				return false;
			}

			if (!((Pyjamas)item).Clean)
			{
				AloneGame.Instance.Player.SayText("Contrary to popular belief,\ndryers do not clean clothes.", 2);
				return false;
			}

			if (!((Pyjamas)item).Wet)
			{
				AloneGame.Instance.Player.SayText("The pyjamas are already dry!", 2);
				return false;
			}

			return base.ItemInteract(item);
		}

		public override void Interact(PixEntity entity)
		{
			if (operateSeconds > 0)
			{
				if (entity is AlonePlayer)
				{
					AloneGame.Instance.Player.SayText("Not while it is running!", 2);
				}
				return;
			}

			if (Open && entity is AlonePlayer && Item is Pyjamas && ((Pyjamas)Item).Wet)
			{
                CloseContainer();
				operateSound = PixGame.Instance.StartSound("ClothesDryer", true);
				operateSeconds = 10;
				return;
			}

			base.Interact(entity);
		}

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);
            if (operateSeconds > 0)
            {
                operateSound.SetVolume(Room.Volume);

                // With 0.5-second steps, for example, a run ends on the twentieth Update. The last
                // step may push the value below zero, which is why the test is <= 0.
                operateSeconds -= secondsElapsed;
                if (operateSeconds <= 0)
                {
                    ((Pyjamas)Item).Name = "Clean Pyjamas";
                    ((Pyjamas)Item).Wet = false;
					Item.Animation.PlaySequence("Clean");
					Animation.PlaySequence("Closed");
                    operateSound.Stop();
                    operateSound = null;
                    PixGame.Instance.PlaySound("TimerRingHigh", Room.Volume);
                }
            }
        }
    }
}
