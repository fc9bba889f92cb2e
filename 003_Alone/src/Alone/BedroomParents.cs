/*
 * Builds the parents' bedroom at column RoomWidth * 2 on the upper row, open only on the left. It
 * holds a window, a cupboard given a ClockKey, a dresser and a bed set against the right wall.
 * HasObjectLeft reads the side door of Hallway, the room one column to the left whose side door
 * stands at its right edge.
 */
using AdventureLib;
using PixelEngine;

namespace Alone
{
    public class BedroomParents : Room
    {
        public InsideWindow Window { get; private set; }

        public override bool HasObjectLeft(float y)
        {
            // Hallway is looked up by name and cast on every call, so the answer always reflects
            // the door's current state.
            Hallway hallway = (Hallway)AloneGame.Instance.GetRoom("Hallway");
            return hallway.SideDoor.Open;
        }

        public BedroomParents()
            : base(RoomWidth * 2, -RoomHeight, "BedroomParents")
        {
            HasLeftExit = true;
            HasRightExit = false;

            this.Window = new InsideWindow();
            this.Window.X = StartX + (PixGame.PixelScale * 25);
            this.Window.Y = StartY + (PixGame.PixelScale * 23);
            // Uses the same 3-scaled-pixel DoorEntityYOffset as the HouseWallBack window.
            this.Window.DoorEntityYOffset = PixGame.PixelScale * 3;
            AddObject(this.Window);

            Cupboard cupboard = new Cupboard();
            cupboard.X = StartX + (PixGame.PixelScale * 50);
            cupboard.Y = FloorBack - cupboard.Height;
            AddObject(cupboard);
            cupboard.ItemInteract(new ClockKey());

            SimpleObject dresser = new SimpleObject("Dresser");
            dresser.X = StartX + (PixGame.PixelScale * 70);
            dresser.Y = FloorBack - dresser.Height;
            AddObject(dresser);

            SimpleObject parentsBed = new SimpleObject("BedParents");
            // Puts the bed's right edge 10 scaled pixels in from EndX.
            parentsBed.X = EndX - parentsBed.Width - (PixGame.PixelScale * 10);
            parentsBed.Y = FloorMid - parentsBed.Height;
            AddObject(parentsBed);
        }
    }
}
