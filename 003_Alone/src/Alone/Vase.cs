/*
 * A vase item that starts empty. Full is true only while frame 1, which only the Full sequence
 * shows, is on display.
 */
using AdventureLib;
using PixelEngine;

namespace Alone
{
	public class Vase : InventoryItem
	{
        public bool Full
        {
            get { return Animation.CurrentSequence.Frames[Animation.CurrentFrame] == 1; }
        }

        public Vase()
            : base()
		{
            Animation = new PixAnimation(PixGame.Instance.GetImage("Vase"),
                6 * PixGame.PixelScale,7 * PixGame.PixelScale);
            Animation.AddSequence("Empty", new int[] { 0 }, 0);
            Animation.AddSequence("Full", new int[] { 1 }, 0);
            Name = "Vase";
            Animation.PlaySequence("Empty");
		}
	}
}
