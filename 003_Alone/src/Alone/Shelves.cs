/*
 * Shelves that items can be placed on. They are always open and show a single standing frame.
 */
using AdventureLib;
using PixelEngine;

namespace Alone
{
	public class Shelves : ItemContainer
	{
		public Shelves()
			: base()
		{
			Animation = new PixAnimation(PixGame.Instance.GetImage("Shelves"), 20 * PixGame.PixelScale, 18 * PixGame.PixelScale);
			Animation.AddSequence("Stand", new int[] { 0 }, 0.0f, false);
			Open = true;
			// A placed item sits 5 source pixels right and 12 down from the shelves' origin,
			// scaled by PixelScale.
			ItemXOffset = PixGame.PixelScale * 5;
			ItemYOffset = PixGame.PixelScale * 12;
		}

		public override string GetItemInteractText(InventoryItem item)
		{
			return "Put " + item.Name + " on Shelf";
		}

		public override void AddedToGame()
		{
			base.AddedToGame();
			Animation.PlaySequence("Stand");
		}
	}
}
