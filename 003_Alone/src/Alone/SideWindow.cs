/*
 * Window the player first opens and then climbs through. Once open, each interaction moves the
 * entity across it and reassigns its room from its new position.
 */
using System;
using System.Linq;
using PixelEngine;
using AdventureLib;

namespace Alone
{
	public class SideWindow : InteractableEntity
	{
		public bool Open { get; set; }

		public override string ActionString
		{
			get
			{
				return Open ? "Climb Through Window" : "Open Window";
			}
		}

		public SideWindow()
			: base()
		{
			Animation = new PixAnimation(PixGame.Instance.GetImage("SideWindow"), 13 * PixGame.PixelScale, 20 * PixGame.PixelScale);
			Animation.AddSequence("Closed", new int[] { 0 }, 0, false);
			Animation.AddSequence("Open", new int[] { 1 }, 0, false);

			Open = false;
		}

		public override void Interact(PixEntity entity)
		{
			base.Interact(entity);
			if (Open)
			{
				// An entity left of MidX is placed at the right edge; otherwise its right edge is
				// set to MidX. For example, MidX 100 and width 10 give X 90.
				entity.X = entity.X < MidX ?
					BoundingBox.Right : MidX - entity.Width;
				((RoomObject)entity).Room = AloneGame.Instance.GetContainingRoom(entity);
				PixGame.Instance.PlaySound("Ladder", Math.Max(Room.Volume, Room.GetRoomToLeft().Volume));
			}
			else
			{
				PixGame.Instance.PlaySound("Click", Math.Max(Room.Volume, Room.GetRoomToLeft().Volume));
				Animation.PlaySequence("Open");
				Open = true;
			}
		}
    }
}
