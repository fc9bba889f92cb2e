/*
 * A lamp item that toggles on and off when used and reports each new state through SwitchAction.
 * Removing it from the game reports off first; adding it back resets it to off without calling the
 * callback.
 */
using System;
using AdventureLib;
using PixelEngine;

namespace Alone
{
	public class Lamp : InventoryItem
	{
        public Action<bool> SwitchAction { get; set; }

		public bool On { get; set; }

        public override string ActionString
        {
            get { return On ? "Turn Lamp off" : "Turn Lamp on"; }
        }

        public Lamp()
            : base()
		{
            Animation = new PixAnimation(PixGame.Instance.GetImage("Lamp"),
                7 * PixGame.PixelScale,8 * PixGame.PixelScale);
            Animation.AddSequence("Off", new int[] { 0 }, 0);
            Animation.AddSequence("On", new int[] { 1 }, 0);
            Name = "Lamp";
            IsInteractable = true;
		}

        public override void AddedToGame()
        {
            base.AddedToGame();
            On = false;
            Animation.PlaySequence("Off");
        }

        public override void RemovedFromGame()
        {
            On = false;
            // The off state is reported before base removal runs, so the listener hears of it
            // while the lamp is still in the game.
            if (SwitchAction != null)
                SwitchAction(On);
            base.RemovedFromGame();
        }

        public override void Interact(PixEntity entity)
        {
            base.Interact(entity);
            if (On)
            {
                On = false;
                Animation.PlaySequence("Off");
            }
            else
            {
                On = true;
                Animation.PlaySequence("On");
            }
            // SwitchAction is optional; when it is null, only the notification is skipped.
            if (SwitchAction != null)
                SwitchAction(On);
        }
	}
}
