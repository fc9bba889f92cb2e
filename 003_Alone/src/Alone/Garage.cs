/*
 * Builds the garage at -RoomWidth in the row whose vertical position is -10000, between the
 * Backyard and the Porch. A wall switch toggles the garage door on its left side, and a side door
 * sits on its right. Both exits are live getters tied to the player's position, and the left one
 * also needs the garage door open. The constructor also places the Hallway's lamp onto the
 * shelves, so the Hallway room must already be available through GetRoom when a Garage is created.
 */
using Microsoft.Xna.Framework;
using AdventureLib;
using PixelEngine;

namespace Alone
{
    public class Garage : Room
    {
        public SideDoor SideDoor { get; private set; }
        public GarageDoor GarageDoor { get; private set; }

        public override bool HasLeftExit
        {
            get
            {
                // The left exit needs both the player's bounding-box bottom greater than FloorBack
                // and the garage door open.
                return AloneGame.Instance.Player.BoundingBox.Bottom > FloorBack && GarageDoor.Open;
            }
        }

        public override bool HasRightExit 
        {
            get
            {
                // The right exit depends only on the player's position, not on any door.
                return AloneGame.Instance.Player.BoundingBox.Bottom > FloorBack;
            }
        }

        public Garage()
            : base(-RoomWidth, -10000, "Garage")
        {
            HasLeftExit = false;
            HasRightExit = true;

            SideDoor = new SideDoor();
            SideDoor.X = EndX - SideDoor.Width;
            SideDoor.Y = FloorFront - SideDoor.Height;
            AddObject(SideDoor);

            SimpleObject car = new SimpleObject("Car");
            car.X = StartX + PixGame.PixelScale * 10;
            car.Y = FloorMid - car.Height;
            AddObject(car);

            GarageDoor = new GarageDoor();
            // The garage door starts its own width left of StartX plus two scaled pixels, so
            // almost all of it lies outside the room's left edge.
            GarageDoor.X = StartX - GarageDoor.Width + PixGame.PixelScale * 2;
            GarageDoor.Y = FloorFront - GarageDoor.Height;
            AddObject(GarageDoor);

            WallSwitch switchGarage = new WallSwitch();
            switchGarage.ActionString = "Use Door Control";
            // The delegate captures this room, so each use plays the click at the room's Volume
            // and then toggles the same GarageDoor.
            switchGarage.SwitchAction = delegate()
            {
                PixGame.Instance.PlaySound("Click", Volume);
                GarageDoor.Toggle();
            };
            switchGarage.X = StartX + PixGame.PixelScale * 55;
            switchGarage.Y = FloorBack - PixGame.PixelScale * 10;
            AddObject(switchGarage);

            Shelves shelves = new Shelves();
            shelves.X = StartX + PixGame.PixelScale * 65;
            shelves.Y = FloorBack - shelves.Height;
            AddObject(shelves);

            Fridge fridge = new Fridge();
            fridge.X = StartX + PixGame.PixelScale * 90;
            fridge.Y = FloorBack - fridge.Height;
            AddObject(fridge);
            fridge.AddItem(new WineBottle(), true);

            // Moves the Hallway's Lamp onto the shelves through ItemInteract; this runs last,
            // after all of the garage's own objects are added.
            shelves.ItemInteract(((Hallway)AloneGame.Instance.GetRoom("Hallway")).Lamp);
        }

        public override bool HasObjectRight(float y)
        {
            // Requires both the position-based right exit and an open side door.
            return HasRightExit && SideDoor.Open;
        }
    }
}
