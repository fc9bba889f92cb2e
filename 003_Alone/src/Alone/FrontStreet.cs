/*
 * Builds the leftmost ground-row room, open only to the right, pushing the start move point 60
 * scaled pixels right and giving a greeting line.
 */
using Microsoft.Xna.Framework;
using AdventureLib;
using PixelEngine;

namespace Alone
{
    public class FrontStreet : Room
    {
        public FrontStreet()
            : base(-RoomWidth * 2, 0, "FrontStreet")
        {
            HasLeftExit = false;
            HasRightExit = true;

            StartMoveX += (PixGame.PixelScale * 60);
            
            PlayerSayText = "Finally home...\nI need some peace and quiet.";
        }
    }
}
