/*
 * Builds the porch at x 0 in the row whose vertical position is -10000, to the right of the
 * Garage. It holds fences along the bottom, an instant-transport door, an outside window and a
 * satellite dish. Its left exit is a live getter on the player's position, and its left edge also
 * needs the Garage's side door open.
 */
using Microsoft.Xna.Framework;
using AdventureLib;
using PixelEngine;

namespace Alone
{
    public class Porch : Room
    {
        public Door Door { get; private set; }
        public override bool HasLeftExit
        {
            get
            {
                // The left exit is open only while the player's bounding-box bottom is greater
                // than FloorBack.
                return AloneGame.Instance.Player.BoundingBox.Bottom > FloorBack;
            }
        }


        public Porch()
            : base(0, -10000, "Porch")
        {
            HasLeftExit = true;
            HasRightExit = false;

            SimpleObject fence = new SimpleObject("PorchFence");
            // A depth of zero is set explicitly for the porch fence only; the front fence keeps
            // its default depth.
            fence.Depth = 0;
            fence.X = StartX;
            fence.Y = EndY - fence.Height;
            AddObject(fence);

            SimpleObject fence2 = new SimpleObject("FrontFence");
            fence2.X = EndX - PixGame.PixelScale;
            fence2.Y = EndY - fence2.Height;
            AddObject(fence2);

            Door = new Door();
            // The door's right edge stands one hundred scaled pixels before EndX.
            Door.X = EndX - PixGame.PixelScale * 100 - Door.Width;
            Door.Y = FloorBack - Door.Height;
            Door.InstantTransport = true;
            AddObject(Door);

            OutsideWindow window = new OutsideWindow();
            window.X = EndX - window.Width - PixGame.PixelScale * 15;
            window.Y = StartY + PixGame.PixelScale * 22;
            AddObject(window);

            SatteliteDish satteliteDish = new SatteliteDish();
            satteliteDish.X = StartX + PixGame.PixelScale * 110;
            satteliteDish.Y = StartY + PixGame.PixelScale * 8;
            AddObject(satteliteDish);
        }

        public override bool HasObjectLeft(float y)
        {
            // The position-based left exit must hold and the Garage's side door must be open.
            return HasLeftExit && ((Garage)AloneGame.Instance.GetRoom("Garage")).SideDoor.Open;
        }
    }
}
