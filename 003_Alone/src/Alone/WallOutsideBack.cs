/*
 * Builds the room named HouseWallBack on the far row at Y = -10000 - RoomHeight, holding only an
 * outside window 25 scaled pixels in from the right edge with a 3-scaled-pixel DoorEntityYOffset.
 */
using AdventureLib;
using PixelEngine;

namespace Alone
{
    public class WallOutsideBack : Room
    {
        public OutsideWindow Window { get; private set; }

        public WallOutsideBack()
            : base(-RoomWidth * 2, -10000 - RoomHeight, "HouseWallBack")
        {
            this.Window = new OutsideWindow();
            this.Window.X = EndX - this.Window.Width - (PixGame.PixelScale * 25);
            this.Window.Y = StartY + (PixGame.PixelScale * 23);
            this.Window.DoorEntityYOffset = PixGame.PixelScale * 3;
            AddObject(this.Window);
        }
    }
}
