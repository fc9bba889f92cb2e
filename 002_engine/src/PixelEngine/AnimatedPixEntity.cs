using System.Linq;
using Microsoft.Xna.Framework;

namespace PixelEngine
{
    /// <summary>
    /// An entity that draws its image from an animation instance.
    /// </summary>
    public class AnimatedPixEntity : PixEntity
    {
        private PixAnimation animation;

        public PixAnimation Animation
        {
            get 
            {
                return animation;
            }
            // Needs a non-null animation. Entity size becomes one sprite frame, not the whole
            // sheet.
            set 
            {
                animation = value;
                Image = animation.SpriteSheetImage;

                width = animation.SpriteWidth;
                height = animation.SpriteHeight;
            }
        }

		/// <summary>
        /// Generate a collision mask from the current animation. The mask is a 1-channel image that represents alpha values from the source image.
        /// </summary>
        protected void GenerateCollisionMaskFromAnimation()
        {
			// The mask spans the whole sheet. UpdateMask's offsets pick out the current frame.
			mask = new PixMask(Animation.SpriteSheetImage);
        }
		

        /// <summary>
        /// Replaces the Draw method inherited by PixEntity to also set the source sprite rectangle based on the current animation frame.
        /// </summary>
        public override void Draw()
        {
            // Set on every draw so the frame shown matches the animation.
            SrcRectangle = animation.SpriteSubRectangle;
            base.Draw();
        }

        /// <summary>
        /// Updates the animation and possibly the mask to the current frame.
        /// </summary>
        /// <param name="secondsElapsed">The number of seconds elapsed since the last update.</param>
        public override void Update(float secondsElapsed)
        {
            // Advances the animation first, then the base update, then moves the mask to the new
            // frame.
            animation.Update(secondsElapsed);
            base.Update(secondsElapsed);
			UpdateMask();
        }
		
		public void UpdateMask()
		{
			if (mask != null)
            {
                mask.MaskOffsetX = animation.SpriteSubRectangle.X;
                mask.MaskOffsetY = animation.SpriteSubRectangle.Y;
            }
		}
    }
}
