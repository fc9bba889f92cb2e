/*
 * Builds the brother's bedroom with neither side exit, on the same far row as HouseWallBack (Y =
 * -10000 - RoomHeight). It lays out a side window, a door with InstantTransport set, the brother's
 * bed, a poster, pyjamas, a cupboard given an RCCarAsItem, and the Brother character. Start
 * activates the brother when firstStart is set and makes the bed show its sleeping sequence
 * whenever the brother is in bed.
 */
using AdventureLib;
using PixelEngine;

namespace Alone
{
    public class BedroomBrother : Room
    {
        public Door Door { get; private set; }
        public Brother Brother { get; private set; }
        public BrotherBed BrotherBed { get; private set; }

        public BedroomBrother()
            : base(-RoomWidth, -10000 - RoomHeight, "BedroomBrother")
        {
            HasLeftExit = false;
            HasRightExit = false;

            SideWindow window = new SideWindow();
            // Subtracting the full width and adding back 3 scaled pixels leaves all but 3 pixels
            // of the window left of StartX.
            window.X = StartX - window.Width + (PixGame.PixelScale * 3);
            window.Y = FloorBack - window.Height - (PixGame.PixelScale * 2);
            AddObject(window);

            this.Door = new Door();
            // Puts the door's right edge 40 scaled pixels in from EndX.
            this.Door.X = EndX - (PixGame.PixelScale * 40) - Door.Width;
            this.Door.Y = FloorBack - this.Door.Height;
            this.Door.InstantTransport = true;
            AddObject(this.Door);

            this.BrotherBed = new BrotherBed();
            this.BrotherBed.X = StartX + (PixGame.PixelScale * 10);
            this.BrotherBed.Y = FloorMid - this.BrotherBed.Height;
            AddObject(this.BrotherBed);

            SimpleObject poster = new SimpleObject("KungFuPoster");
            poster.X = StartX + (PixGame.PixelScale * 35);
            poster.Y = StartY + (PixGame.PixelScale * 24);
            AddObject(poster);

            Pyjamas pyjamas = new Pyjamas();
            pyjamas.X = StartX + (PixGame.PixelScale * 30);
            pyjamas.Y = FloorMid - pyjamas.Height;
            AddObject(pyjamas);

            Cupboard cupboard = new Cupboard();
            cupboard.X = StartX + (PixGame.PixelScale * 100);
            cupboard.Y = FloorBack - cupboard.Height;
            AddObject(cupboard);
            // The cupboard is added to the room first and then handed its item, the same order
            // used for the parents' cupboard.
            cupboard.ItemInteract(new RCCarAsItem());

            this.Brother = new Brother();
            this.Brother.X = StartX + (PixGame.PixelScale * 40);
            this.Brother.Y = FloorMid - this.Brother.Height;
            AddObject(this.Brother);
        }

        public override void Start()
        {
            base.Start();

            // firstStart comes from the base Room; Brother.Activate is called only while it is
            // set.
            if (firstStart)
            {
                this.Brother.Activate();
            }

            // Checking the current sequence name avoids restarting BrotherAsleep on each Start
            // while it is already playing.
            if (this.Brother.InBed && this.BrotherBed.Animation.CurrentSequence.Name != "BrotherAsleep")
            {
                this.BrotherBed.Animation.PlaySequence("BrotherAsleep");
            }
        }
    }
}
