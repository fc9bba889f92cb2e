/*
 * Outside view of a window whose image holds two equal-width frames, closed then open. Opening
 * marks it open and shows the second frame.
 */
using PixelEngine;
using AdventureLib;

namespace Alone
{
	public class OutsideWindow : Window
	{
		public OutsideWindow() : base()
		{
			PixImage img = PixGame.Instance.GetImage("WindowOutside");
			this.Animation = new PixAnimation(img, img.Width / 2, img.Height);
			Animation.AddSequence("Closed", new int[] { 0 }, 0, false);
			Animation.AddSequence("Open", new int[] { 1 }, 0, false);
		}

		public override void OpenWindow()
		{
			base.OpenWindow();
			Animation.PlaySequence("Open");
		}
    }
}
