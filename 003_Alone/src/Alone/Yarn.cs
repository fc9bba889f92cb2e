/*
 * A ball of yarn that puts itself at the front of Kitten.Targets while it is in the game and takes
 * itself out again when removed.
 */
using System.Collections.Generic;
using AdventureLib;
using PixelEngine;

namespace Alone
{
	public class Yarn : InventoryItem
	{
		public Yarn()
            : base("Yarn")
		{
            Name = "Ball of Yarn";
            Depth = 0.31f;
		}

        public override void AddedToGame()
        {
            base.AddedToGame();
            Kitten.Targets.Insert(0, this);
        }

        public override void RemovedFromGame()
        {
            base.RemovedFromGame();
            Kitten.Targets.Remove(this);
        }
	}
}
