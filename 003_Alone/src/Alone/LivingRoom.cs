/*
 * Builds the first room of the ground row, at x 0, with a window, a TV watched by Dad, a family
 * painting, an instant-transport door and a side door at its right end. Dad and the TV are linked
 * to each other both ways. The right edge follows this room's side door, and the left edge follows
 * the FrontYard's side door.
 */
using Microsoft.Xna.Framework;
using AdventureLib;
using PixelEngine;

namespace Alone
{
    public class LivingRoom : Room
    {
        public Door Door { get; private set; }
        public SideDoor SideDoor { get; private set; }
        public TV TV { get; private set; }
        public Dad Dad { get; private set; }

        public LivingRoom()
            : base(0, 0, "LivingRoom")
        {
            HasLeftExit = true;
            HasRightExit = true;
            PlayerSayText = "I just want to be quietly alone.\nIs that too much to ask?";

            InsideWindow window = new InsideWindow();
            window.X = StartX + PixGame.PixelScale * 15;
            window.Y = StartY + PixGame.PixelScale * 22;
            AddObject(window);

            TV = new TV();
            TV.X = StartX + PixGame.PixelScale * 35;
            TV.Y = FloorMid - TV.Height;
            AddObject(TV);

            Dad = new Dad();
            Dad.X = StartX + PixGame.PixelScale * 65;
            Dad.Y = FloorMid - Dad.Height;
            // Dad gets the TV here and the TV gets Dad two lines below, so each holds a reference
            // to the other once construction ends.
            Dad.TV = TV;
            AddObject(Dad);
            TV.Dad = Dad;

            SimpleObject painting = new SimpleObject("PaintingFamily");
            painting.X = StartX + PixGame.PixelScale * 50;
            painting.Y = FloorBack - PixGame.PixelScale * 30;
            AddObject(painting);

            Door = new Door();
            // The door is placed a hundred scaled pixels from StartX, to the right of Dad and the
            // painting.
            Door.X = StartX + PixGame.PixelScale * 100;
            Door.Y = FloorBack - Door.Height;
            Door.InstantTransport = true;
            AddObject(Door);

            SideDoor = new SideDoor();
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
            // Casts the room fetched as "FrontYard" to FrontYard and returns the open state of its
            // side door on each call.
            return ((FrontYard)AloneGame.Instance.GetRoom("FrontYard")).SideDoor.Open;
        }

        /// <summary>
        /// Start and Stop add nothing beyond the base Room behaviour.
        /// </summary>
        public override void Start()
        {
            base.Start();
        }

        public override void Stop()
        {
            base.Stop();
        }
    }
}
