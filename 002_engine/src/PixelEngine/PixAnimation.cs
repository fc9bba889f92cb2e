/*
 * Plays frame sequences from a sprite sheet. A PixAnimation holds named PixAnimationSequence
 * entries, each a list of sheet frame indices with a speed in frames per second, a loop flag and
 * an optional callback run on frame switches. PlaySequence selects a sequence and start position.
 * Update advances a fractional frame counter by speed times elapsed seconds, and whenever the
 * whole frame changes UpdateSprite turns the sheet frame number into a source rectangle. A
 * non-looping sequence played with revert hands back to the previous sequence, from its start,
 * once it runs past its last frame.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework; 
using Microsoft.Xna.Framework.Graphics;

namespace PixelEngine
{
    /// <summary>
    /// This class represents one row of sprite frames in the sprite sheet.
    /// Just a list of frame numbers, along with how fast to animate them and whether this animation loops
    /// </summary>
    public class PixAnimationSequence
    {
        public string Name { get { return name; } }
        public int[] Frames { get { return frames; } }
        public float AnimationSpeed { get { return animationSpeed; } set { animationSpeed = value; } }
        public bool Loop { get { return loop; } set { loop = value; } }
        public Action FrameSwitchAction { get { return frameSwitchAction; } set { frameSwitchAction = value; } }

        private string name;
        private int[] frames;
        private float animationSpeed;
        private bool loop;
        private Action frameSwitchAction;

        public PixAnimationSequence(string name, int[] frames, float animationSpeed, bool loop)
            : this(name, frames, animationSpeed, loop, null)
        {
        }

        public PixAnimationSequence(string name, int[] frames, float animationSpeed, bool loop, Action frameSwitchAction)
        {
            this.name = name;
            this.frames = frames;
            this.animationSpeed = animationSpeed;
            this.loop = loop;
            this.frameSwitchAction = frameSwitchAction;
        }
    }

    /// <summary>
    /// Base animation class.  Will draw frames of a sprite sheet.
    /// </summary>
    public class PixAnimation
    {
        public int SpriteWidth { get { return spriteWidth; } set { spriteWidth = value; } }
        public int SpriteHeight { get { return spriteHeight; } set { spriteHeight = value; } }
        public PixImage SpriteSheetImage { get { return spriteSheetImage; } set { spriteSheetImage = value; } }
        public Rectangle SpriteSubRectangle { get { return spriteSubRectangle; } }
        public PixAnimationSequence CurrentSequence { get { return currentSequence; } }
        public float CurrentPosition { get { return currentFloatFrame; } }
        public int CurrentFrame { get { return currentFrame; } }

        private PixImage spriteSheetImage;
        private int spriteWidth, spriteHeight;
        /// <summary>
        /// Keyed by name; adding an existing name replaces the earlier sequence.
        /// </summary>
        private Dictionary<string, PixAnimationSequence> sequences = new Dictionary<string,PixAnimationSequence>();
        private float currentFloatFrame;
        private int currentFrame;
        private PixAnimationSequence currentSequence;
        /// <summary>
        /// Sequence to resume when a non-looping sequence ends; set only by PlaySequence with
        /// revert and cleared once used.
        /// </summary>
        private PixAnimationSequence revertSequence;
        private Rectangle spriteSubRectangle;

        public PixAnimation(PixImage spriteSheet, int spriteWidth, int spriteHeight)
            : base()
        {
            spriteSheetImage = spriteSheet;
            this.spriteWidth = spriteWidth;
            this.spriteHeight = spriteHeight;
            // X and Y stay 0, the sheet's top-left frame, until PlaySequence calls UpdateSprite.
            spriteSubRectangle.Width = spriteWidth;
            spriteSubRectangle.Height = spriteHeight;
        }

        public void AddSequence(string name, int[] frames)
        {
            // Speed 0 means the frame counter never moves, so the sequence holds one frame.
            AddSequence(name, frames, 0, false, null);
        }

        public void AddSequence(string name, int[] frames, float animationSpeed)
        {
            AddSequence(name, frames, animationSpeed, false, null);
        }

        public void AddSequence(string name, int[] frames, float animationSpeed, bool loop)
        {
            AddSequence(name, frames, animationSpeed, loop, null);
        }

        public void AddSequence(string name, int[] frames, float animationSpeed, bool loop, Action frameSwitchAction)
        {
            sequences[name] = new PixAnimationSequence(name, frames, animationSpeed, loop, frameSwitchAction);

            // The first sequence added becomes current so Update has something to advance; the
            // sprite rectangle is not updated here.
            if (currentSequence == null)
                currentSequence = sequences[name];
        }

        public PixAnimationSequence GetSequence(string name)
        {
            // An unknown name throws KeyNotFoundException, as do the name-based PlaySequence
            // overloads.
            return sequences[name];
        }

        public void PlaySequence(string name)
        {
            PlaySequence(name, 0);
        }

        public void PlaySequence(string name, float startPosition)
        {
            PlaySequence(name, startPosition, false);
        }

        public void PlaySequence(string name, float startPosition, bool revert)
        {
            PlaySequence(sequences[name], startPosition, revert);
        }

        public void PlaySequence(PixAnimationSequence sequence, float startPosition, bool revert)
        {
            // Replaying the current sequence with revert would make it revert to itself, so revert
            // is dropped.
            if (revert && sequence == currentSequence)
                revert = false;

            // Without revert, any revert sequence set earlier is kept and still takes over when
            // this sequence ends, if it is non-looping.
            if (revert)
                revertSequence = currentSequence;

            currentSequence = sequence;
            // Start position wraps by frame count: 7.5 in a 5-frame sequence starts at 2.5, which
            // is frame 2.
            currentFloatFrame = startPosition % currentSequence.Frames.Length;
            currentFrame = (int)Math.Floor(currentFloatFrame);
            UpdateSprite(); 
        }

        public void ClearRevertSequence()
        {
            revertSequence = null;
        }

        public void Update(float secondsElapsed)
        {
            //Update one of the animation counters
            currentFloatFrame += currentSequence.AnimationSpeed * secondsElapsed;
            // A non-looping sequence past its end either hands over to the revert sequence or has
            // its counter pinned at the last frame index.
            if (!currentSequence.Loop && currentFloatFrame >= currentSequence.Frames.Length)
            {
                if (revertSequence != null)
                {
                    // The revert sequence always restarts at position 0.
                    PlaySequence(revertSequence,0,false);
                    revertSequence = null;
                }
                else
                    currentFloatFrame = currentSequence.Frames.Length-1; //disable animation
            }
            else
            {
                int newFrame = (int)Math.Floor(currentFloatFrame);
                if (currentFrame != newFrame)
                {
                    //frame update. disable if looping count exceeds max frames and animation is not looping
                    if (!currentSequence.Loop && newFrame >= currentSequence.Frames.Length)
                        return;

                    // The callback runs before the new frame is applied, so inside it CurrentFrame
                    // still reports the old frame.
                    if (currentSequence.FrameSwitchAction != null)
                        currentSequence.FrameSwitchAction();

                    // Looping counters can pass the end: floor 6 in a 5-frame sequence becomes
                    // frame 1.
                    currentFrame = newFrame % currentSequence.Frames.Length;
                    UpdateSprite();
                }

                // Wrapping after the frame check keeps the counter below the frame count, so 6.3
                // becomes 1.3 in a 5-frame sequence.
                currentFloatFrame %= currentSequence.Frames.Length;
            }
        }

        private void UpdateSprite()
        {
            // Frames run left to right and wrap into rows of spriteHeight: with 32-pixel sprites
            // on a 128-pixel-wide sheet, frame 5 gives offset 160, so X = 160 % 128 = 32 and Y =
            // (160 / 128) * 32 = 32.
            int spriteSheetOffset = currentSequence.Frames[currentFrame] * spriteWidth;
            spriteSubRectangle.X = spriteSheetOffset % spriteSheetImage.Width;
            spriteSubRectangle.Y = (spriteSheetOffset / spriteSheetImage.Width) * spriteHeight;
        }
    }
}
