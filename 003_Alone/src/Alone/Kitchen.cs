/*
 * Builds the kitchen at RoomWidth in the ground row, with Mom, a table, a fridge holding a steak,
 * a stove, a sink and a side door. The stairs up are first blocked by a scripted exchange in which
 * Mom refuses and the player replies. When a WineBottle is placed on the table, TableItem swaps
 * the stairs' action and has Mom drink. The left edge follows the LivingRoom's side door, and the
 * right edge follows this room's own side door.
 */
using Microsoft.Xna.Framework;
using AdventureLib;
using PixelEngine;
using System;

namespace Alone
{
    public class Kitchen : Room
    {
        /// <summary>
        /// Typed as Door but holding a StairsUp, so its OpenAction can be replaced later by
        /// TableItem.
        /// </summary>
        public Door StairsUp { get; private set; }
        public SideDoor SideDoor { get; private set; }
        public Mom Mom { get; private set; }
        public Sink Sink { get; private set; }
        /// <summary>
        /// Kept as a field because TableItem inspects and closes this table after an item is added
        /// to it.
        /// </summary>
        private Table table;

        public Kitchen()
            : base(RoomWidth, 0, "Kitchen")
        {
            HasLeftExit = true;
            HasRightExit = true;

            PlayerSayText = "Mom's on the phone again.\nShe's so noisy!";

            Mom = new Mom();
            Mom.X = StartX + PixGame.PixelScale * 60;
            Mom.Y = FloorMid - Mom.Height;
            AddObject(Mom);

            StairsUp = new StairsUp();
            StairsUp.X = StartX + PixGame.PixelScale * 15;
            StairsUp.Y = FloorBack - StairsUp.Height;
            // Until TableItem replaces it, opening the stairs makes Mom speak for three seconds,
            // and her completion callback then makes the player answer for three seconds.
            StairsUp.OpenAction = delegate()
            {
                Mom.SayText("Finish your homework\nbefore you go upstairs!", 3.0f, delegate()
                    {
                        AloneGame.Instance.Player.SayText("I don't even *have*\nhomework! I need to\ndistract her somehow...", 3.0f);
                    });
            };
            AddObject(StairsUp);

            table = new Table();
            table.X = StartX + PixGame.PixelScale * 35;
            table.Y = FloorMid - table.Height;
            // Hooks TableItem so it runs after an item is added to this table.
            table.OnAddItem = TableItem;
            AddObject(table);

            SimpleObject kitchenShelf = new SimpleObject("KitchenShelf");
            kitchenShelf.X = StartX + PixGame.PixelScale * 45;
            kitchenShelf.Y = StartY + PixGame.PixelScale * 10;
            AddObject(kitchenShelf);

            Fridge fridge = new Fridge();
            fridge.X = EndX - fridge.Width - PixGame.PixelScale * 10;
            fridge.Y = FloorBack - fridge.Height;
            AddObject(fridge);
            fridge.AddItem(new Steak(), true);

            SimpleObject stove = new SimpleObject("Stove");
            // The stove and then the sink are each chained leftward from the item placed just
            // before, overlapping it by one scaled pixel.
            stove.X = fridge.X - stove.Width + PixGame.PixelScale;
            stove.Y = FloorBack - stove.Height;
            AddObject(stove);

            Sink = new Sink();
            Sink.X = stove.X - Sink.Width + PixGame.PixelScale;
            Sink.Y = FloorBack - Sink.Height;
            AddObject(Sink);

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
            return ((LivingRoom)AloneGame.Instance.GetRoom("LivingRoom")).SideDoor.Open;
        }

        private void TableItem()
        {
            // Only a WineBottle triggers this. The bottle stops colliding, the table closes, the
            // stairs get the trial upsell (or a null action in the full game, which removes Mom's
            // refusal), and Mom starts drinking.
            if (table.Item is WineBottle)
            {
                table.Item.CollisionEnabled = false;
                table.Open = false;
                StairsUp.OpenAction = PixGame.Instance.IsTrialMode ? new Action(AloneGame.Instance.ShowUpstairsUpsell) : null;
                Mom.DrinkWine();
            }
        }
    }
}
