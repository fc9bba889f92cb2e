/*
 * Always-open surface that holds an item drawn at offsets of 25 and 1 scaled pixels and offers
 * "Put <name> on table" as the item action. The Stand sequence starts once the table is added to
 * the game.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using AdventureLib;

namespace Alone
{
	public class DiningTable : ItemContainer
	{
		public DiningTable()
		{
			this.Animation = new PixelEngine.PixAnimation(PixelEngine.PixGame.Instance.GetImage("DiningTable"), 36 * PixelEngine.PixGame.PixelScale, 8 * PixelEngine.PixGame.PixelScale);
			Animation.AddSequence("Stand", new int[] { 0 }, 0, false);

            this.Open = true;
            this.ItemXOffset = PixelEngine.PixGame.PixelScale * 25;
            this.ItemYOffset = PixelEngine.PixGame.PixelScale * 1;
        }

		public override string GetItemInteractText(InventoryItem item)
		{
			return "Put " + item.Name + " on table";
		}

		public override void AddedToGame()
		{
			base.AddedToGame();
			Animation.PlaySequence("Stand");
		}
	}
}
