/*
 * Builds the ground-row room at RoomWidth * 2, between the Kitchen and the BackRoomFront. It is
 * furnished with a clock, a table holding a comic book, four chairs, a painting, a cupboard
 * holding a vase, and a side door at its right end. The right edge follows this room's own side
 * door, and the left edge follows the Kitchen's side door. Each room on the row uses the same
 * pattern, where a left edge reads the neighbouring room's door.
 */
using Microsoft.Xna.Framework;
using AdventureLib;
using PixelEngine;

namespace Alone
{
    public class DiningRoom : Room
    {
        public SideDoor SideDoor { get; private set; }
        public GrandfatherClock Clock { get; private set; }

        public DiningRoom()
            : base(RoomWidth * 2, 0, "DiningRoom")
        {
            HasLeftExit = true;
            HasRightExit = true;

            Clock = new GrandfatherClock();
            Clock.X = StartX + PixGame.PixelScale * 10;
            Clock.Y = FloorMid - Clock.Height;
            AddObject(Clock);

            DiningTable table = new DiningTable();
            table.X = StartX + PixGame.PixelScale * 35;
            table.Y = FloorMid - table.Height;
            AddObject(table);
            // The comic book goes onto the table only after the table has been added to the room;
            // the second argument is passed as true.
            table.AddItem(new ComicBook(), true);

            SimpleObject chairLeft = new SimpleObject("ChairLeft");
            // Each chair gets the table's depth plus 0.01, so all chairs sort one step apart from
            // the table, in the same direction.
            chairLeft.Depth = table.Depth + 0.01f;
            chairLeft.X = table.X - PixGame.PixelScale * 2;
            chairLeft.Y = FloorMid - chairLeft.Height;
            AddObject(chairLeft);

            SimpleObject chairRight = new SimpleObject("ChairRight");
            chairRight.Depth = table.Depth + 0.01f;
            // The right chair starts four scaled pixels left of the table's right edge, so it
            // overlaps the table's end.
            chairRight.X = table.X + table.Width - PixGame.PixelScale * 4;
            chairRight.Y = FloorMid - chairRight.Height;
            AddObject(chairRight);

            SimpleObject chairCenter = new SimpleObject("ChairCenter");
            chairCenter.Depth = table.Depth + 0.01f;
            chairCenter.X = table.X + PixGame.PixelScale * 10;
            chairCenter.Y = FloorMid - chairCenter.Height;
            AddObject(chairCenter);

            SimpleObject chairCenter2 = new SimpleObject("ChairCenter");
            chairCenter2.Depth = table.Depth + 0.01f;
            chairCenter2.X = table.X + PixGame.PixelScale * 20;
            chairCenter2.Y = FloorMid - chairCenter2.Height;
            AddObject(chairCenter2);

            SimpleObject painting = new SimpleObject("PaintingSunset");
            painting.X = StartX + PixGame.PixelScale * 45;
            painting.Y = FloorBack - PixGame.PixelScale * 30;
            AddObject(painting);

            Cupboard cupboard = new Cupboard();
            cupboard.X = StartX + PixGame.PixelScale * 85;
            cupboard.Y = FloorMid - cupboard.Height;
            AddObject(cupboard);
            // The vase is handed to the cupboard through ItemInteract, the same path used for an
            // item interaction, rather than through AddItem.
            cupboard.ItemInteract(new Vase());

            SideDoor = new SideDoor();
            // Subtracting the width and then adding one scaled pixel makes the door stick one
            // scaled pixel past EndX.
            SideDoor.X = EndX - SideDoor.Width + PixGame.PixelScale;
            SideDoor.Y = FloorFront - SideDoor.Height;
            AddObject(SideDoor);
        }

        public override bool HasObjectRight(float y)
        {
            return SideDoor.Open;
        }

        public override bool HasObjectLeft(float y)
        {
            // Reads the Kitchen's side door, which stands at the Kitchen's right end and so forms
            // this room's left boundary.
            return ((Kitchen)AloneGame.Instance.GetRoom("Kitchen")).SideDoor.Open;
        }
    }
}
