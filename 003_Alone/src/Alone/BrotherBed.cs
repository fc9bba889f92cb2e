/*
 * Sets up the brother's bed sprite with three sequences: empty, brother in bed, and brother
 * asleep, which alternates frames 1 and 2. The class adds no interaction of its own.
 */
using AdventureLib;
using PixelEngine;

namespace Alone
{
	public class BrotherBed : InteractableEntity
	{
		public BrotherBed()
			: base()
		{
			PixImage spritesheet = PixGame.Instance.GetImage("BrotherBed");
			Animation = new PixAnimation(spritesheet, PixGame.PixelScale * 19, PixGame.PixelScale * 13);
			Animation.AddSequence("Default", new int[] { 0 }, 0, false);
			Animation.AddSequence("BrotherInBed", new int[] { 1 }, 0, false);
			Animation.AddSequence("BrotherAsleep", new int[] { 1, 2 }, 0.15f, false);
		}
	}
}
