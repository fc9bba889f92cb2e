/*
 * Faucet that toggles on and off, keeping a faucet sound going while on, with its volume matched
 * to the room on every Update. Only while it is on does it accept a vase, which it fills by
 * playing the vase's Full sequence and renaming it.
 */
using PixelEngine;
using AdventureLib;

namespace Alone
{
	public class Sink : ItemInteractableEntity
	{
		public bool On { get; private set; }

		public override string ActionString
		{
			get { return On ? "Turn Water off" : "Turn Water on"; }
		}

		PixSoundInstance faucetSound;

		public Sink()
		{
			this.Animation = new PixAnimation(PixGame.Instance.GetImage("Sink"), 13 * PixGame.PixelScale, 11 * PixGame.PixelScale);
			Animation.AddSequence("Off", new int[] { 0 }, 0, false);
			Animation.AddSequence("On", new int[] { 1 }, 0, false);
		}

		public override void AddedToGame()
		{
			base.AddedToGame();
			Animation.PlaySequence("Off");
		}

		public override bool CanItemInteract(InventoryItem item)
		{
			return On && item is Vase;
		}

		public override string GetItemInteractText(InventoryItem item)
		{
			return (On && item is Vase) ? "Fill Vase with water" : null;
		}

		/// <summary>
		/// A vase that is already full still returns true, so the interaction counts as handled
		/// with only the spoken line. Anything else returns false.
		/// </summary>
		public override bool ItemInteract(InventoryItem item)
		{
			if (On && item is Vase)
			{
				if (((Vase)item).Full)
				{
					AloneGame.Instance.Player.SayText("It is already full.", 2);
				}
				else
				{
					item.Animation.PlaySequence("Full");
					item.Name = "Vase of Water";
					AloneGame.Instance.PlaySound("WaterPour");
				}
				return true;
			}
			return false;
		}

		public override void Interact(PixEntity entity)
		{
			base.Interact(entity);

			if (On)
			{
				Animation.PlaySequence("Off");
				if (faucetSound != null)
				{
					faucetSound.Stop();
					faucetSound = null;
				}
			}
			else
            {
				Animation.PlaySequence("On");
				faucetSound = PixGame.Instance.StartSound("Faucet", true);
                faucetSound.SetVolume(Room.Volume);
			}
            PixGame.Instance.PlaySound("Click");
			// The flag flips last, so the branch above acts on the state before this interaction.
			On = !On;
		}

		public override void Update(float secondsElapsed)
		{
			base.Update(secondsElapsed);
			if (faucetSound != null)
			{
				faucetSound.SetVolume(Room.Volume);
			}
		}
    }
}
