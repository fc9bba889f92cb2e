/*
 * Holds the state of one pooled particle and advances it each frame. Update lets the particle's
 * Type move it first, then ages it and reports expiry once Duration is reached. It picks the
 * animation frame from the fraction of Duration elapsed. A Duration of 0 or less never expires by
 * time and leaves the frame unchanged.
 */
using System;

namespace PixelEngine
{
    public class PixParticle : IInitializable
    {
        public float X;
        public float Y;
        public float DX;
        public float DY;
        public float Depth;
        public PixColor Color;
        public PixParticleType Type;
        public float Duration;
        public float Alpha
        {
            get
            {
                // Fades linearly over Type.Duration, clamped at 0, e.g. elapsed 1.5 of 2 gives
                // 0.25; a type duration of 0 or less keeps it at 1.
                return Type.Duration > 0 ? Math.Max(1 - elapsed / Type.Duration, 0) : 1;
            }
        }
        private float elapsed;
        private int currentFrame = 0;
        public int CurrentFrame
        {
            get
            {
                return currentFrame;
            }
        }
        public float Elapsed
        {
            get
            {
                return elapsed;
            }
        }

        public PixParticle() { }

        public void Initialize()
        {
            elapsed = 0;
            currentFrame = 0;
        }

        public bool Update(float secondsElapsed)
        {
            if (!Type.UpdateParticle(this, secondsElapsed)) return false;

            elapsed += secondsElapsed;
            if (Duration > 0 && elapsed >= Duration) return false;

            if (Type.Frames != null && Duration > 0)
            {
                // Example: Duration 2, four frames, elapsed 1.2 gives floor(2.4) = 2; since
                // elapsed is below Duration at this point, the index stays under Frames.Length.
                currentFrame = (int)Math.Floor(elapsed / Duration * Type.Frames.Length);
            }

            return true;
        }
    }
}
