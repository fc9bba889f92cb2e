/*
 * Runs the washing step for pyjamas: detergent must be added first, and then pyjamas that are not
 * clean can go inside. A player interaction with detergent and pyjamas inside closes the machine,
 * plays the washing animation and sound and starts a ten-second countdown in Update. When it
 * finishes, the pyjamas are set wet and renamed, the detergent is used up and the open frame
 * reverts to the plain one.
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
	public class WashingMachine : OpenableContainer
	{
		/// <summary>
		/// Set by handing over detergent and cleared when a wash finishes; it also selects which
		/// open frame is shown.
		/// </summary>
		private bool haveDetergent;
		private float operateSeconds;
		private PixSoundInstance operateSound;

		public override string ActionString
		{
			get
			{
				if (Open && haveDetergent && Item is Pyjamas)
				{
					return "Wash Pyjamas";
				}
				return base.ActionString;
			}
		}

		public WashingMachine()
		{
			this.Animation = new PixAnimation(PixGame.Instance.GetImage("WashingMachine"), 15 * PixGame.PixelScale, 15 * PixGame.PixelScale);
			Animation.AddSequence("Closed", new int[] { 0 }, 0, false, null);
			Animation.AddSequence("Washing", new int[] { 0, 1 }, 1 * 1.2f, true, null);
			Animation.AddSequence("Open", new int[] { 2 }, 0, false, null);
			Animation.AddSequence("OpenWithDetergent", new int[] { 3 }, 0, false, null);
			this.ItemXOffset = PixGame.PixelScale * 4;
			this.ItemYOffset = PixGame.PixelScale * 11;
			this.Name = "Washing Machine";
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

			// Interaction by anything other than the player, or without both detergent and
			// pyjamas, falls through to the base container's interaction.
			if (entity is AlonePlayer && haveDetergent && Item is Pyjamas)
			{
                CloseContainer();
				Animation.PlaySequence("Washing");
				operateSound = PixGame.Instance.StartSound("WashingMachine", true);
				operateSeconds = 10;
				return;
			}

			base.Interact(entity);
		}

		public override bool ItemInteract(InventoryItem item)
		{
			// Detergent is taken from the player's hands and accepted whatever the door's state.
			// Every other item must be pyjamas that are not yet clean, with detergent already in.
			if (item is Detergent)
			{
				AloneGame.Instance.Player.Item = null;
				PixGame.Instance.PlaySound(item.Sound);
				AloneGame.Instance.Player.SayText("Good! Ready to wash!", 2);
				haveDetergent = true;
				// Changing OpenAnimationSequence makes later openings show the detergent frame
				// until a wash resets it to Open.
				base.OpenAnimationSequence = "OpenWithDetergent";
				Animation.PlaySequence(OpenAnimationSequence);
				return true;
			}

			if (!(item is Pyjamas))
			{
				AloneGame.Instance.Player.SayText("Why would I want to\nwash that?", 2);
				return false;
			}

			if (((Pyjamas)item).Clean)
			{
				AloneGame.Instance.Player.SayText("They are already clean!", 2);
				return false;
			}

			if (!haveDetergent)
			{
				AloneGame.Instance.Player.SayText("Nope. Not without some\ndetergent in there.", 2);
				return false;
			}

			return base.ItemInteract(item);
		}

		public override void Update(float secondsElapsed)
		{
			base.Update(secondsElapsed);
			if (operateSeconds > 0)
			{
				operateSound.SetVolume(Room.Volume);

				operateSeconds -= secondsElapsed;
				if (operateSeconds <= 0)
				{
					haveDetergent = false;
					((Pyjamas)Item).Name = "Clean, Wet Pyjamas";
					((Pyjamas)Item).Wet = true;
					Item.Animation.PlaySequence("Clean");
					Animation.PlaySequence("Closed");
					operateSound.Stop();
					operateSound = null;
					PixGame.Instance.PlaySound("TimerRing", Room.Volume);
					haveDetergent = false;
					base.OpenAnimationSequence = "Open";
				}
			}
		}
    }
}
