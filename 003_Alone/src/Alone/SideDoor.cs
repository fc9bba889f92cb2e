/*
 * Door that swaps between closed and open images and masks. Opening lowers its depth and closing
 * raises it again. Each side can be locked separately, and opening it from either side unlocks
 * both. When OpenAction is set, interaction runs that action instead of any of this.
 */
using System;
using System.Linq;
using PixelEngine;
using AdventureLib;
using Microsoft.Xna.Framework;

namespace Alone
{
	public class SideDoor : InteractableEntity
	{
        PixImage closedImage;
        PixImage openImage;
        PixMask closedMask;
        PixMask openMask;
        public Action OpenAction { get; set; }
		public bool Open { get; set; }
		public bool OpenableFromLeft { get; set; }
		public bool OpenableFromRight { get; set; }

		public override string ActionString
		{
			get
			{
				return Open ? "Close Door" : "Open Door";
			}
		}

		public SideDoor()
		{
            closedImage = PixGame.Instance.GetImage("SideDoor");
            openImage = PixGame.Instance.GetImage("SideDoorOpen");
            closedMask = new PixMask(closedImage);
            openMask = new PixMask(openImage);

            Animation = new PixAnimation(closedImage, 12 * PixGame.PixelScale, 18 * PixGame.PixelScale);
			Animation.AddSequence("Default", new int[] { 0 }, 0, false);
            Image = Animation.SpriteSheetImage = closedImage;
			Mask = closedMask;

			this.OpenableFromLeft = OpenableFromRight = true;
			Open = false;
		}

		public override void AddedToGame()
		{
			base.AddedToGame();
			Animation.PlaySequence("Default");
		}

		public override void Interact(PixEntity entity)
		{
			base.Interact(entity);

            if (OpenAction != null)
            {
                OpenAction();
                return;
            }

			if (Open)
			{
				// Closing places the interacting entity 3 scaled pixels left of the door's X,
				// whichever side it stood on.
				entity.X = X - (PixGame.PixelScale * 3);
				Image = Animation.SpriteSheetImage = closedImage;
				Mask = closedMask;
				Depth = 0.8f;
			}
			else 
			{
				Rectangle bb = entity.BoundingBox;
				// The approach side is taken from right edges: an entity whose right edge passes
				// the door's right edge counts as coming from the right, and any other counts as
				// coming from the left.
				if (bb.Right > BoundingBox.Right)
				{
					if (!OpenableFromRight)
					{
						if (entity is AlonePlayer)
						{
							AloneGame.Instance.Player.SayText("It is locked.", 2);
							PixGame.Instance.PlaySound("Click", Math.Max(Room.Volume, Room.GetRoomToRight().Volume));
						}
						return;
					}
				}
				else if (!OpenableFromLeft)
				{
					if (entity is AlonePlayer)
					{
						AloneGame.Instance.Player.SayText("It is locked.", 2);
						PixGame.Instance.PlaySound("Click", Math.Max(Room.Volume, Room.GetRoomToRight().Volume));
					}
					return;
				}
				
				// A successful open from either side unlocks both, so a lock only holds until the
				// door is first opened.
				OpenableFromLeft = OpenableFromRight = true;
				Image = Animation.SpriteSheetImage = openImage;
				Mask = openMask;
				Depth = 0.1f;
			}

			Open = !Open;
			PixGame.Instance.PlaySound("OpenDoor", Math.Max(Room.Volume, Room.GetRoomToRight().Volume));
				
		}
    }
}
