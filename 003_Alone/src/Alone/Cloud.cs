/*
 * A background cloud that picks one of two cloud images when built and, after the base Update
 * moves it, wraps from MaxX back to MinX.
 */
using System;
using PixelEngine;

namespace Alone
{
	public class Cloud : AnimatedPixEntity
	{
		private RandomBucket<string> cloudBucket = new RandomBucket<string>(PixGameBase.Random)
			.Add("Cloud1", 1)
			.Add("Cloud2", 2);

        public float MinX { get; set; }
        public float MaxX { get; set; }

        public Cloud()
            : base()
        {
            PixImage image = PixGame.Instance.GetImage(cloudBucket.Choose());
            Animation = new PixAnimation(image, image.Width, image.Height);
            Animation.AddSequence("Default", new int[] { 0 }, 0);
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);
            // MinX and MaxX default to 0, so unless the creator sets them, any X above 0 snaps
            // straight back to 0.
            if (X > MaxX)
                X = MinX;
        }
    }
}
