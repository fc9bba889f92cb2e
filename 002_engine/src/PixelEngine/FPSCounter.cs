/*
 * Turns per-frame durations into two frame-rate figures that refresh once per window: the mean
 * rate over the window and the rate implied by its slowest frame. RegisterFrame must be called
 * once per frame. It adds up frames and seconds, and once the total passes WindowSeconds it
 * publishes both figures and resets the totals for the next window.
 */
namespace PixelEngine
{
    public class FPSCounter
    {
        private float windowSeconds = 0.25f;

        private float averageFPS = 0;
        private float longestFPS = 0;

        private int framesInWindow = 0;
        private float secondsElapsedInWindow = 0;

        private float longestSoFar = 0;

        public float WindowSeconds
        {
            get
            {
                return windowSeconds;
            }
            set
            {
                windowSeconds = value;
            }
        }
        public float AverageFPS
        {
            get
            {
                return averageFPS;
            }
        }
        public float LongestFPS
        {
            get
            {
                return longestFPS;
            }
        }

        public void RegisterFrame(float secondsElapsed)
        {
            if (secondsElapsed > longestSoFar) longestSoFar = secondsElapsed;

            ++framesInWindow;
            secondsElapsedInWindow += secondsElapsed;

            // The comparison is strict, so exactly 0.25 s does not publish. Example: 16 frames
            // totalling 0.26 s give 0.01625 s per frame, so AverageFPS is about 61.5.
            if (secondsElapsedInWindow > windowSeconds)
            {
                float avgFrameTime = secondsElapsedInWindow / framesInWindow;

                averageFPS = 1 / avgFrameTime;
                longestFPS = 1 / longestSoFar;

                framesInWindow = 0;
                secondsElapsedInWindow = 0;
                longestSoFar = 0;
            }
        }
    }
}
