/*
 * Builds the room at -RoomWidth * 3 in the row whose vertical position is -10000. It holds a
 * flower bush and an instant-transport door near its right end, and only its right side is an
 * exit.
 */
using Microsoft.Xna.Framework;
using AdventureLib;
using PixelEngine;

namespace Alone
{
	public class BackRoomBack : Room
	{
        public Door Door { get; set; }

        public BackRoomBack()
			: base(-RoomWidth * 3, -10000, "BackRoomBack")
		{
			HasRightExit = true;
			HasLeftExit = false;

			StartMoveX = EndX - PixGame.PixelScale * 55;

			SimpleObject bush = new SimpleObject("FlowerBush");
			bush.X = EndX - PixGame.PixelScale * 45;
			bush.Y = FloorBack - bush.Height;
			AddObject(bush);

            Door = new Door();
            Door.InstantTransport = true;
            // The door's right edge sits ten scaled pixels left of EndX, just beyond the bush,
            // which starts 45 scaled pixels from EndX.
            Door.X = EndX - Door.Width - PixGame.PixelScale * 10;
            Door.Y = FloorBack - Door.Height;
            AddObject(Door);
        }
    }
}
