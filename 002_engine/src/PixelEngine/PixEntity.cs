using System.Linq;

namespace PixelEngine
{
    /// <summary>
    /// An entity with movement acceleration that can be updated dynamically.
    /// </summary>
    public class PixEntity : PixDrawable
    {
        /// <summary>
        /// Gravity acceleration in X-units per sec^2.
        /// </summary>
        public float Gravity = 0f;

        /// <summary>
        /// The acceleration in X-units per second in the horizontal direction.
        /// </summary>
        public float DX;

        /// <summary>
        /// The acceleration in X-units per second in the vertical direction.
        /// </summary>
        public float DY;

        /// <summary>
        /// Generate a collision mask from the current image. The mask is a 1-channel image that represents alpha values from the source image.
        /// </summary>
        public void GenerateCollisionMaskFromImage()
        {
            // Uses the image at call time; a later image change does not update the mask.
            GenerateCollisionMaskFromImage(Image);
        }
		
        /// <summary>
        /// Generate a collision mask from the passed in image. The mask is a 1-channel image that represents alpha values from the source image.
        /// </summary>
        public void GenerateCollisionMaskFromImage(PixImage maskImage)
        {
            // Replaces any earlier mask.
            mask = new PixMask(maskImage);
        }
		
		/// <summary>
        /// This is called by the engine to update the entity instance.
        /// Entities will apply their acceleration to their current location.
        /// Override this function to apply extra functionality each update.
        /// </summary>
        /// <param name="secondsElapsed">The number of seconds that have elapsed since the last update call.</param>
        public override void Update(float secondsElapsed)
        {
            // Velocity is updated before position, so gravity already moves the entity this frame.
            // Example: Gravity 100, DY 0, 0.1 s gives DY 10 and moves Y by 1.
            DY += Gravity * secondsElapsed;
			
            // DX and DY are applied as units per second to the position.
            X += DX * secondsElapsed;
            Y += DY * secondsElapsed;
        }
    }
}
