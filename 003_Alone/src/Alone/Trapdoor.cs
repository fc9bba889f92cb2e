/*
 * A trapdoor sprite with Closed and Open frames. It shows Closed when added, and this class never
 * plays Open itself.
 */
using AdventureLib;
using PixelEngine;

namespace Alone
{
	public class Trapdoor : RoomObject
	{
		public Trapdoor()
			: base()
		{
			Animation = new PixAnimation(PixGame.Instance.GetImage("Trapdoor"), PixGame.PixelScale * 14, PixGame.PixelScale * 13);
			Animation.AddSequence("Closed", new int[] { 0 }, 0.0f, false);
			Animation.AddSequence("Open", new int[] { 1 }, 0.0f, false);
		}

		public override void AddedToGame()
		{
			base.AddedToGame();
			Animation.PlaySequence("Closed");
		}
	}
}
