/*
 * A chair that other items can be placed on. It is always open and shows one standing frame.
 */
using AdventureLib;
using Microsoft.Xna.Framework.Graphics;
using PixelEngine;

namespace Alone
{
	public class Chair : ItemContainer
	{
		public Chair()
			: base()
		{
			Animation = new PixAnimation(PixGame.Instance.GetImage("Chair"), 8 * PixGame.PixelScale, 12 * PixGame.PixelScale);
			Animation.AddSequence("Stand", new int[] { 0 }, 0.0f, false);
			// Open is set so the container accepts items from the start.
			Open = true;
			// The item offsets are in source pixels (1 right, 7 down), scaled by PixelScale to
			// place a held item on the seat.
			ItemXOffset = PixGame.PixelScale;
			ItemYOffset = PixGame.PixelScale * 7;
		}

		public override string GetItemInteractText(InventoryItem item)
		{
			return "Put " + item.Name + " on chair";
		}

		public override void AddedToGame()
		{
			base.AddedToGame();
			Animation.PlaySequence("Stand");
		}
	}
}
