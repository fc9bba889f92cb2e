/*
 * A kitty bed. When it holds yarn, it puts to sleep any kitten standing fully over it. Bed reads
 * the kittens' Sleeping state.
 */
using AdventureLib;
using Microsoft.Xna.Framework.Graphics;
using PixelEngine;

namespace Alone
{
	public class KittyBed : ItemContainer
	{
		public KittyBed()
			: base()
		{
			PixImage image = PixGame.Instance.GetImage("KittyBed");
			// Uses the whole image as a single frame.
			Animation = new PixAnimation(image, image.Width, image.Height);
			Animation.AddSequence("Default", new int[] { 0 }, 0, false);
			Open = true;
			ItemXOffset = PixGame.PixelScale * 5;
			ItemYOffset = PixGame.PixelScale * 3;
			ItemDepth = 0.55f;
		}

		public override string GetItemInteractText(InventoryItem item)
		{
			return "Put " + item.Name + " in Kitty Bed";
		}

		public override void Update(float secondsElapsed)
		{
			base.Update(secondsElapsed);
			// Only yarn in the bed has any effect on the kittens.
			if (Item is Yarn)
			{
				foreach (Kitten kitten in AloneGame.Instance.Kittens)
				{
					// The kitten's left edge must be more than 2 source pixels inside the bed, and
					// its right edge must be left of the bed's right edge. For example, with
					// X=100, Width=60 and PixelScale 4, kitten X must be above 108 and X+Width
					// below 160. Sleep is called on each update while this holds.
					if (kitten.X > X + PixGame.PixelScale * 2 && kitten.X + kitten.Width < X + Width)
					{
						kitten.Sleep();
						// The sleeping kitten's depth is set just below the item depth.
						kitten.Depth = ItemDepth - 0.01f;
					}
				}
			}
		}
	}
}
