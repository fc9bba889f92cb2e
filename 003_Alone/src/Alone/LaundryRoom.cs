/*
 * Builds the laundry room at column RoomWidth * 2 on the row below ground, open only to the right.
 * It holds detergent, a furnace, a washer, a dryer and a side door at the right edge, and
 * HasObjectRight follows that door's open state.
 */
using AdventureLib;
using PixelEngine;

namespace Alone
{
    public class LaundryRoom : Room
    {
        public SideDoor SideDoor { get; private set; }

        public override bool HasObjectRight(float y)
        {
            return SideDoor.Open;
        }

        public LaundryRoom()
            : base(RoomWidth * 2, RoomHeight, "LaundryRoom")
        {
            HasLeftExit = false;
            HasRightExit = true;

            // Floor is set to StartY minus 19 scaled pixels before any object is placed.
            Floor = StartY - (PixGame.PixelScale * 19);
                        
            Detergent detergent = new Detergent();
            detergent.X = StartX + (PixGame.PixelScale * 5);
            detergent.Y = FloorMid - detergent.Height;
            // The detergent also gets FloorMid as its FloorLevel, the same line its bottom rests
            // on.
            detergent.FloorLevel = FloorMid;
            AddObject(detergent);

            Furnace furnace = new Furnace();
            furnace.X = StartX + (PixGame.PixelScale * 20);
            furnace.Y = FloorFront - furnace.Height;
            AddObject(furnace);

            WashingMachine washer = new WashingMachine();
            washer.X = StartX + (PixGame.PixelScale * 60);
            washer.Y = FloorMid - washer.Height;
            AddObject(washer);

            ClothesDryer dryer = new ClothesDryer();
            dryer.X = StartX + (PixGame.PixelScale * 85);
            dryer.Y = FloorMid - dryer.Height;
            AddObject(dryer);

            this.SideDoor = new SideDoor();
            // The door's right edge overhangs EndX by one scaled pixel.
            this.SideDoor.X = EndX - this.SideDoor.Width + PixGame.PixelScale;
            this.SideDoor.Y = FloorFront - this.SideDoor.Height;
            AddObject(this.SideDoor);
        }
    }
}
