/*
 * Moves a kitten in short random hops. Each Update lets the base class move it, lands it on the
 * room's floor line, and, unless Sleep was called, sometimes starts a new jump with an occasional
 * meow. The hop direction is random unless an entry of the shared Targets list stands on about its
 * floor level and is near or in its room. The kitten then hops toward the first such entry, and
 * its animation follows direction and rise or fall.
 */
using AdventureLib;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using PixelEngine;
using System.Collections.Generic;
using System;

namespace Alone
{
    public class Kitten : MovingRoomObject
    {
        /// <summary>
        /// Allows a new jump only after the kitten has landed, so each landing gives at most one
        /// jump.
        /// </summary>
        bool onGround;

        public bool Sleeping { get; private set; }

        private static RandomBucket<string> meowBucket = new RandomBucket<string>(PixGameBase.Random).
            Add("Meow1", 1).
            Add("Meow2", 1);

        public Kitten()
        {
            onGround = true;

            Animation = new PixAnimation(PixGame.Instance.GetImage("Kitten"), 8 * PixGame.PixelScale, 7 * PixGame.PixelScale);

            Animation.AddSequence("StandRight", new int[] { 0 });

            Animation.AddSequence("JumpUpRight", new int[] { 1 });
            Animation.AddSequence("JumpDownRight", new int[] { 2 });

            Animation.AddSequence("StandLeft", new int[] { 5 });
            Animation.AddSequence("JumpUpLeft", new int[] { 4 });
            Animation.AddSequence("JumpDownLeft", new int[] { 3 });

            Gravity = 11 * 11 * PixGame.PixelScale;
            Depth = 0.3f;
        }

        public void Sleep()
        {
            DX = 0;
            Sleeping = true;
        }

        /// <summary>
        /// Shared by every kitten; list order matters, because the first qualifying entry decides
        /// the direction.
        /// </summary>
        public static List<RoomObject> Targets = new List<RoomObject>();

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            // Passing the floor line stops all motion and puts its bottom exactly on FloorMid.
            if (Y + height > Room.FloorMid)
            {
                DX = 0;
                DY = 0;
                Y = Room.FloorMid - height;

                if (Animation.CurrentSequence.Name == "JumpDownRight")
                {
                    Animation.PlaySequence("StandRight");
                }
                else if (Animation.CurrentSequence.Name == "JumpDownLeft")
                {
                    Animation.PlaySequence("StandLeft");
                }

                onGround = true;
            }

            // Each jump starts on a random draw under 0.05 after landing.
            if (!Sleeping && onGround && PixGameBase.Random.Next() < 0.05f)
            {
                onGround = false;

                if (PixGameBase.Random.Next() < 0.5f)
                {
                    PixGame.Instance.PlaySound(meowBucket.Choose(), Room.Volume);
                }

                bool jumpRight = PixGameBase.Random.Next() < 0.5f;

                foreach (var target in Targets)
                {
                    var targetBottom = target.BoundingBox.Bottom;

                    // Counts as the same floor level when the bottoms differ by less than 2 scaled
                    // pixels.
                    float yDist = Math.Abs(targetBottom - BoundingBox.Bottom);
                    if (yDist < 2 * PixGame.PixelScale)
                    {
                        var xDist = target.MidX - MidX;

                        // Within 40 scaled pixels, or anywhere in the same room, the target sets
                        // the direction.
                        if (Math.Abs(xDist) < 40 * PixGame.PixelScale || Room == target.Room)
                        {
                            jumpRight = xDist > 0;
                            break;
                        }
                    }
                }

                if (jumpRight)
                {
                    DX = (13 + PixGameBase.Random.Next(20)) * PixGame.PixelScale;
                    Animation.PlaySequence("JumpUpRight");
                }
                else
                {
                    DX = -(13 + PixGameBase.Random.Next(20)) * PixGame.PixelScale;
                    Animation.PlaySequence("JumpUpLeft");
                }
                DY = -(13 + PixGameBase.Random.Next(20)) * PixGame.PixelScale;
            }

            // Jumps start with a negative DY, so a positive DY means the kitten is falling.
            if (DY > 0)
            {
                if (DX < 0)
                {
                    Animation.PlaySequence("JumpDownLeft");
                }
                else
                {
                    Animation.PlaySequence("JumpDownRight");
                }
            }
        }
    }
}
