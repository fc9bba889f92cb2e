/*
 * A cupboard that items can be placed in. It stays open and shows one standing frame.
 */
using AdventureLib;
using Microsoft.Xna.Framework.Graphics;
using PixelEngine;

namespace Alone
{
	public class Cupboard : ItemContainer
	{
		public Cupboard()
			: base()
		{
			Animation = new PixAnimation(PixGame.Instance.GetImage("Cupboard"), 13 * PixGame.PixelScale, 18 * PixGame.PixelScale);
			Animation.AddSequence("Stand", new int[] { 0 }, 0.0f, false);
			// Open from construction so items can be added at any time.
			Open = true;
			// A placed item is drawn 2 source pixels right and 12 down from the cupboard's
			// position.
			ItemXOffset = PixGame.PixelScale * 2;
			ItemYOffset = PixGame.PixelScale * 12;
		}

		public override string GetItemInteractText(InventoryItem item)
		{
			return "Put " + item.Name + " in cupboard";
		}

		public override void AddedToGame()
		{
			base.AddedToGame();
			Animation.PlaySequence("Stand");
		}
	}
}
