/*
 * Builds the upper hallway at column RoomWidth, split like the bedroom into a dark attic level
 * above AtticFloor and a lower floor. The lower floor has the stairs down, the brother's door, a
 * kitty bed and a side door that cannot be opened from the left. Exits are computed from the
 * player's height, the lit flag and that door rather than stored. A lamp switch callback lights
 * the attic by making a darkness overlay transparent, and Update makes the player complain at the
 * dark left edge. Two empty roof rooms are declared alongside.
 */
using Microsoft.Xna.Framework;
using AdventureLib;
using PixelEngine;

namespace Alone
{
    public class Hallway : Room
    {
        private Trapdoor trapdoor;
        /// <summary>
        /// The overlay starts one room width left of StartX at Depth 0.05 and is scaled by
        /// PixelScale. It is hidden by a fully transparent color and shown by opaque white.
        /// </summary>
        private SimpleObject darkImage;
        /// <summary>
        /// Changed only in SwitchLamp; it opens the left exit and answers HasObjectLeft at attic
        /// height.
        /// </summary>
        private bool lit;


        public Door StairsDown { get; private set; }
        public Door BrotherDoor { get; private set; }
        public SideDoor SideDoor { get; private set; }
        public Lamp Lamp { get; private set; }
        public float AtticFloor { get; private set; }

        public override bool HasLeftExit
        {
            // The getter ignores any stored value, so the constructor's assignment does not change
            // what is returned. The left exit is open when lit, or whenever the player's Y is
            // below AtticFloor.
            get { return lit || AloneGame.Instance.Player.Y > AtticFloor; }
        }

        public override bool HasRightExit
        {
            // OpenableFromLeft is set false in the constructor, so this stays false unless other
            // code sets it true.
            get { return AloneGame.Instance.Player.Y > AtticFloor && SideDoor.OpenableFromLeft; }
        }

        public override bool HasObjectRight(float y)
        {
            // True only below the attic floor and only while the side door is open.
            return y > AtticFloor && SideDoor.Open;
        }

        public Hallway()
            : base(RoomWidth, -RoomHeight, "Hallway")
        {
            this.HasLeftExit = false;
            this.HasRightExit = false;

            // The same 18-scaled-pixel attic height as Bedroom, so both attic levels line up.
            AtticFloor = StartY + (PixGame.PixelScale * 18);

            this.darkImage = new SimpleObject("AtticDarkness");
            this.darkImage.X = StartX - RoomWidth;
            this.darkImage.Y = StartY - (PixGame.PixelScale * 8);
            this.darkImage.Depth = 0.05f;
            this.darkImage.Scale = PixGame.PixelScale;
            AddObject(this.darkImage);

            this.StairsDown = new StairsDown();
            this.StairsDown.X = StartX + (PixGame.PixelScale * 25);
            this.StairsDown.Y = FloorBack - this.StairsDown.Height;
            AddObject(this.StairsDown);

            this.BrotherDoor = new Door();
            this.BrotherDoor.X = StartX + (PixGame.PixelScale * 45);
            this.BrotherDoor.Y = FloorBack - this.BrotherDoor.Height;
            this.BrotherDoor.InstantTransport = true;
            AddObject(this.BrotherDoor);

            KittyBed bed = new KittyBed();
            bed.X = StartX + (PixGame.PixelScale * 80);
            bed.Y = FloorMid - bed.Height;
            AddObject(bed);

            this.SideDoor = new SideDoor();
            this.SideDoor.X = EndX - this.SideDoor.Width + PixGame.PixelScale;
            this.SideDoor.Y = FloorFront - this.SideDoor.Height;
            // With this false, HasRightExit also returns false.
            this.SideDoor.OpenableFromLeft = false;
            AddObject(this.SideDoor);

            this.trapdoor = new Trapdoor();
            this.trapdoor.X = StartX + (PixGame.PixelScale * 106);
            this.trapdoor.Y = StartY + (PixGame.PixelScale * 8);
            // The trapdoor sits 8 scaled pixels below StartY, above the attic floor, and is kept
            // private for CanExtendLadder and OpenTrapdoor.
            AddObject(trapdoor);

            EndTable endTable = new EndTable();
            endTable.X = StartX + (PixGame.PixelScale * 5);
            endTable.Y = StartY + (PixGame.PixelScale * 11);
            AddObject(endTable);
            endTable.ItemInteract(new Screwdriver());

            this.Lamp = new Lamp();
            // The lamp is not added to this room. SwitchLamp checks Lamp.Room, so switching only
            // has an effect once the lamp is here.
            this.Lamp.SwitchAction = SwitchLamp;
        }

        public override bool HasObjectLeft(float y)
        {
            // Below the attic floor the left side follows the bedroom's side door; at attic height
            // it follows the lamp.
            if (y > AtticFloor)
            {
                Bedroom bedroom = (Bedroom)AloneGame.Instance.GetRoom("Bedroom");
                return bedroom.SideDoor.Open;
            }
            else
            {
                return lit;
            }
        }

        void SwitchLamp(bool on)
        {
            // The click plays at the volume of the lamp's current room, even when the switch then
            // changes nothing here.
            PixGame.Instance.PlaySound("Click", Lamp.Room.Volume);
            // The lamp must be in this room with its Y more than 30 scaled pixels above FloorBack.
            // Otherwise lit and the overlay keep their state.
            if (Lamp.Room == this && Lamp.Y < FloorBack - (PixGame.PixelScale * 30))
            {
                if (on)
                {
                    this.darkImage.Color = new PixColor(0, 0, 0, 0);
                    this.lit = true;
                }
                else
                {
                    this.darkImage.Color = new PixColor(255, 255, 255, 255);
                    this.lit = false;
                }
            }
        }

        public bool CanExtendLadder(Ladder ladder)
        {
            // The ladder fits only when its X is right of the trapdoor's X and its bounding box
            // ends before the trapdoor's right edge, so it lies inside the trapdoor's span.
            if (ladder.X > this.trapdoor.X)
            {
                Rectangle bounds = ladder.BoundingBox;
                return bounds.Right < this.trapdoor.BoundingBox.Right;
            }
            return false;
        }

        public void OpenTrapdoor()
        {
            this.trapdoor.Animation.PlaySequence("Open");
            // Also swaps the darkness overlay to its open-trapdoor image.
            this.darkImage.Image = PixGame.Instance.GetImage("AtticDarknessOpen");
        }

        public override void Start()
        {
            base.Start();
        }

        public override void Stop()
        {
            base.Stop();
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            // Shown every frame the player stands within 2 scaled pixels of StartX in this room
            // while the left exit is closed, each time for 1 second.
            if (!HasLeftExit && AloneGame.Instance.Player.Room == this && AloneGame.Instance.Player.X < StartX + PixGame.PixelScale*2)
            {
                AloneGame.Instance.Player.SayText("Dark - Too scary!", 1.0f);
            }
        }
    }

    /// <summary>
    /// RoofRight and RoofLeft sit one row above Hallway and Bedroom, with no objects or exit
    /// settings of their own.
    /// </summary>
    public class RoofRight : Room
    {
        public RoofRight()
            : base(RoomWidth, -RoomHeight * 2, "RoofRight")
        {
        }
    }

    public class RoofLeft : Room
    {
        public RoofLeft()
            : base(0, -RoomHeight * 2, "RoofLeft")
        {
        }
    }

}
