/*
 * Builds the room at RoomWidth * 3 in the ground row, to the right of the DiningRoom, with stairs
 * down and an instant-transport door. Its left edge depends on the DiningRoom's side door, and a
 * trial build swaps the stairs' behaviour for an upsell.
 */
using Microsoft.Xna.Framework;
using AdventureLib;
using PixelEngine;
using System;

namespace Alone
{
	public class BackRoomFront : Room
	{
        public Door Door { get; private set; }
        public StairsDown StairsDown { get; private set; }

        public BackRoomFront()
			: base(RoomWidth * 3, 0, "BackRoomFront")
		{
			HasLeftExit = true;
			HasRightExit = false;

			EndMoveX = StartX + PixGame.PixelScale * 55;

            StairsDown = new StairsDown();
            // In trial mode the stairs' open action shows the downstairs upsell; otherwise the
            // action is null.
            StairsDown.OpenAction = PixGame.Instance.IsTrialMode ? new Action(AloneGame.Instance.ShowDownstairsUpsell) : null;
            // Placed from EndMoveX, set just above to StartX plus 55 scaled pixels, so the stairs
            // end ten scaled pixels before that limit rather than near EndX.
            StairsDown.X = EndMoveX - StairsDown.Width - PixGame.PixelScale * 10;
            StairsDown.Y = FloorBack - StairsDown.Height;
            AddObject(StairsDown);

            Door = new Door();
            Door.InstantTransport = true;
            Door.X = StartX + PixGame.PixelScale * 10;
            Door.Y = FloorBack - Door.Height;
            AddObject(Door);
        }

        public override bool HasObjectLeft(float y)
        {
            return ((DiningRoom)AloneGame.Instance.GetRoom("DiningRoom")).SideDoor.Open;
        }
    }
}
