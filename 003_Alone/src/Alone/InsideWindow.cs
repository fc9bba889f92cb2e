/*
 * Inside view of a window that can play a sunset. Every instance registers itself in a static list
 * while in the game, so StartSunset can switch all of them to the Sunset sequence at once. That
 * sequence is given SunSetting as a callback, which darkens the game background.
 */
using System.Collections.Generic;
using PixelEngine;
using Microsoft.Xna.Framework;
using AdventureLib;

namespace Alone
{
	public class InsideWindow : Window
	{
		private static List<InsideWindow> windows = new List<InsideWindow>();

		public InsideWindow()
			: base()
		{
			this.Animation = new PixAnimation(PixGame.Instance.GetImage("Window"), 16 * PixGame.PixelScale, 18 * PixGame.PixelScale);
			Animation.AddSequence("Afternoon", new int[] { 0 }, 0, false);
			Animation.AddSequence("Sunset", new int[] { 1, 2, 3 }, .12f, false, SunSetting);
		}

		public static void StartSunset()
		{
			foreach (InsideWindow window in windows)
			{
				window.Animation.PlaySequence("Sunset");
			}

			FrontYard yard = AloneGame.Instance.GetRoom("FrontYard") as FrontYard;
			if (yard.Neighbor.Lawnmower.On)
			{
				yard.PlayerSayText = "It's getting dark and\nhe's *still* mowing...";
			}
		}

		public override void AddedToGame()
		{
			base.AddedToGame();
			windows.Add(this);
			Animation.PlaySequence("Afternoon");
		}

		public override void RemovedFromGame()
		{
			base.RemovedFromGame();
			windows.Remove(this);
		}

		public void SunSetting()
		{
			// Each call scales every color channel by 0.75 and truncates, so repeated calls
			// compound: a red of 200 becomes 150, then 112.
			PixGame.Instance.BackgroundColor = new PixColor(
				(byte)(PixGame.Instance.BackgroundColor.R * .75f),
				(byte)(PixGame.Instance.BackgroundColor.G * .75f),
				(byte)(PixGame.Instance.BackgroundColor.B * .75f));
		}

		public override void OpenWindow()
		{
			base.OpenWindow();
			Animation.SpriteSheetImage = Image = PixGame.Instance.GetImage("WindowOpen");
		}
    }
}
