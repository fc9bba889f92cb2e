/*
 * Openable container for an item. It has a closed frame and an open frame cut from a 15 by 18
 * scaled-pixel sprite sheet, and draws its item at offsets of 2 and 10 scaled pixels.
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
	public class Fridge : OpenableContainer
	{
		public Fridge()
		{
			this.Animation = new PixAnimation(PixGame.Instance.GetImage("Fridge"), 15 * PixGame.PixelScale, 18 * PixGame.PixelScale);
			Animation.AddSequence("Closed", new int[] { 0 }, 0, false);
			Animation.AddSequence("Open", new int[] { 1 }, 0, false);
			this.ItemXOffset = PixGame.PixelScale * 2;
			this.ItemYOffset = PixGame.PixelScale * 10;
			this.Name = "Fridge";
		}
    }
}
