/*
 * A pyjamas item that starts dirty. Clean is read from the frame on display and is true only while
 * frame 1, used by the Clean sequence, is showing; Wet is a plain flag for other code to set.
 */
using AdventureLib;
using PixelEngine;

namespace Alone
{
	public class Pyjamas : InventoryItem
	{
        public bool Wet { get; set; }
        public bool Clean
        {
            get { return Animation.CurrentSequence.Frames[Animation.CurrentFrame] == 1; }
        }

        public Pyjamas()
            : base()
		{
            Animation = new PixAnimation(PixGame.Instance.GetImage("Pyjamas"),
                7 * PixGame.PixelScale,4 * PixGame.PixelScale);
            Animation.AddSequence("Dirty", new int[] { 0 }, 0);
            Animation.AddSequence("Clean", new int[] { 1 }, 0);
            Animation.PlaySequence("Dirty");
            Name = "Dirty Pyjamas";
            IsNamePlural = true;

            Wet = false;
		}
	}
}
