/*
 * Builds the outdoor room at -RoomWidth * 2 with a ladder and two flower bushes. Its right side
 * leads toward the Garage at -RoomWidth, and that side is only passable while the Garage's garage
 * door is open and the relevant y lies below FloorBack.
 */
using Microsoft.Xna.Framework;
using AdventureLib;
using PixelEngine;

namespace Alone
{
	public class Backyard : Room
	{
        public override bool HasRightExit
        {
            get
            {
                // Checked live on each read: it is true only while the player's bounding-box
                // bottom is greater than FloorBack and the Garage's GarageDoor is open.
                return AloneGame.Instance.Player.BoundingBox.Bottom > FloorBack && ((Garage)AloneGame.Instance.GetRoom("Garage")).GarageDoor.Open;
            }
        }

        public Backyard()
			: base(-RoomWidth * 2, -10000, "Backyard")
		{
			HasLeftExit = true;
			HasRightExit = false;

			Ladder ladder = new Ladder();
			ladder.X = StartX + PixGame.PixelScale * 50;
			ladder.Y = FloorMid - ladder.Height;
			AddObject(ladder);

            SimpleObject bush = new SimpleObject("FlowerBush");
            bush.X = StartX + PixGame.PixelScale * 40;
            bush.Y = FloorBack - bush.Height;
            AddObject(bush);

            bush = new SimpleObject("FlowerBush");
            bush.X = StartX + PixGame.PixelScale * 90;
            bush.Y = FloorBack - bush.Height;
            AddObject(bush);
        }

        public override bool HasObjectRight(float y)
        {
            // Applies the same door condition as the exit, but tests the supplied y instead of the
            // player's bounding box.
            return y > FloorBack && ((Garage)AloneGame.Instance.GetRoom("Garage")).GarageDoor.Open;
        }
    }
}
