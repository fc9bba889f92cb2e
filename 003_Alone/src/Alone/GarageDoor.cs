/*
 * A garage door whose state comes only from the frame being shown: frame 0 is closed, 1 is moving,
 * and 2 is open. Toggle starts the opening or closing sequence from the current frame.
 */
using AdventureLib;
using PixelEngine;

namespace Alone
{
	public class GarageDoor : RoomObject
	{
		public bool Open
		{
			// Open is true only on frame 2. While the door is moving (frame 1) it reports not
			// open.
			get { return Animation.CurrentSequence.Frames[Animation.CurrentFrame] == 2; }
		}

		public GarageDoor()
			: base()
		{
			Animation = new PixAnimation(PixGame.Instance.GetImage("GarageDoor"), 27 * PixGame.PixelScale, 25 * PixGame.PixelScale);
			Animation.AddSequence("Closed", new int[] { 0 }, 0, false);
			Animation.AddSequence("Open", new int[] { 1, 2 }, 0.6f, false);
			Animation.AddSequence("Close", new int[] { 1, 0 }, 0.6f, false);
			Depth = 0.3f;
		}

		public override void AddedToGame()
		{
			base.AddedToGame();
			Animation.PlaySequence("Closed");
		}

		public void Toggle()
		{
			// The shown frame is read through the current sequence, because CurrentFrame is an
			// index into that sequence.
			int currentFrame = Animation.CurrentSequence.Frames[Animation.CurrentFrame];
			// On frame 1 neither branch runs, so toggling mid-animation does nothing.
			if (currentFrame == 0)
			{
				Animation.PlaySequence("Open");
				PixGame.Instance.PlaySound("GarageDoor");
			}
			else if (currentFrame == 2)
			{
				Animation.PlaySequence("Close");
				PixGame.Instance.PlaySound("GarageDoor");
			}
		}
	}
}
