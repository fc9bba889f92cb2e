/*
 * Builds a basement room at RoomWidth * 3 whose floor is 19 scaled pixels below StartY. It has
 * stairs up near its left end, and the player can move right only as far as StartX plus 55 scaled
 * pixels.
 */
using Microsoft.Xna.Framework;
using AdventureLib;
using PixelEngine;

namespace Alone
{
    public class BackRoomBasement : Room
    {
        public StairsUp StairsUp 
        {
            get;
            private set;
        }

        public override bool HasObjectLeft(float y)
        {
            // Returns the open state of the LaundryRoom's side door, read fresh on each call; the
            // cast requires the room fetched as "LaundryRoom" to be a LaundryRoom.
            return ((LaundryRoom)AloneGame.Instance.GetRoom("LaundryRoom")).SideDoor.Open;
        }

        public BackRoomBasement()
            : base(RoomWidth * 3, RoomHeight, "BackRoomBasement")
        {
            HasLeftExit = true;
            HasRightExit = false;

            Floor = StartY - PixGame.PixelScale * 19;
            EndMoveX = StartX + PixGame.PixelScale * 55;

            StairsUp = new StairsUp();
            StairsUp.X = StartX + PixGame.PixelScale * 10;
            StairsUp.Y = FloorBack - StairsUp.Height;
            AddObject(StairsUp);
        }
    }
}
