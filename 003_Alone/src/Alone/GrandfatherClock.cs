/*
 * A grandfather clock with three steps. First the clock key unlocks it. Next, interacting opens
 * the case. Then, interacting again stops the pendulum. Ticking becomes false only at the last
 * step, and Bed checks Ticking. The clock never takes items as contents, and its action text
 * disappears once it has stopped.
 */
using AdventureLib;
using PixelEngine;

namespace Alone
{
	public class GrandfatherClock : ItemContainer
	{
		private bool locked = true;
		public bool Ticking { get; private set; }
		public override string ActionString { get { return !Ticking ? null : (Open ? "Stop Pendulum" : "Open Grandfather Clock"); } }

		public GrandfatherClock()
			: base()
		{
			Animation = new PixAnimation(PixGame.Instance.GetImage("GrandfatherClock"), 14 * PixGame.PixelScale, 22 * PixGame.PixelScale);
			// Tick is the callback for both ticking sequences and plays a sound at Room.Volume.
			Animation.AddSequence("TickingClosed", new int[] { 0, 1 }, 1.0f, true, Tick);
			Animation.AddSequence("TickingOpen", new int[] { 2, 3 }, 1.0f, true, Tick);
			Animation.AddSequence("Stopped", new int[] { 4 }, 0.0f, false);
			Open = false;
			Ticking = true;
		}

		private void Tick()
		{
			// CurrentFrame is the index inside the sequence, so index 0 plays Tick in both the
			// closed sequence (frame 0) and the open sequence (frame 2).
			if (Animation.CurrentFrame == 0)
			{
				PixGame.Instance.PlaySound("Tick", Room.Volume);
			}
			else
			{
				PixGame.Instance.PlaySound("Tock", Room.Volume);
			}
		}

		public override bool CanItemInteract(InventoryItem item)
		{
			// Only the clock key is usable, and only while the clock is locked.
			return locked && item is ClockKey;
		}

		public override string GetItemInteractText(InventoryItem item)
		{
			return locked && item is ClockKey ? "Unlock Grandfather Clock" : null;
		}

		public override bool ItemInteract(InventoryItem item)
		{
			if (locked && item is ClockKey)
			{
				locked = false;
				PixGame.Instance.PlaySound("Click");
				// The key is taken from the player's hand once used.
				AloneGame.Instance.Player.Item = null;
				return true;
			}

			return false;
		}

		public override bool AddItem(InventoryItem item, bool force)
		{
			// Always refuses items, so nothing can be placed in the clock.
			return false;
		}

		public override void Interact(PixEntity entity)
		{
			base.Interact(entity);
			if (!(entity is AlonePlayer))
			{
				return;
			}

			// A stopped clock ignores further interaction.
			if (!Ticking)
			{
				return;
			}

			if (Open)
			{
				Animation.PlaySequence("Stopped");
				Ticking = false;
				// Open is cleared after stopping. ActionString is already null because Ticking is
				// false.
				Open = false;
			}
			else
			{
				if (locked)
				{
					AloneGame.Instance.Player.SayText("It's locked.", 2.0f);
				}
				else
				{
					PixGame.Instance.PlaySound("Click");
					Animation.PlaySequence("TickingOpen");
					Open = true;
				}
			}
		}

		public override void AddedToGame()
		{
			base.AddedToGame();
			Animation.PlaySequence("TickingClosed");
		}
	}
}
