/*
 * A full-screen overlay whose alpha fades over a set time. FadeIn and FadeOut restart the timer
 * and set the direction. Update adds elapsed seconds up to the fade length. Draw turns that
 * progress into alpha each frame: fading in goes from opaque to clear, and fading out from clear
 * to opaque.
 */
using Microsoft.Xna.Framework;

namespace PixelEngine
{
    public class ScreenFade : PixDrawable
    {
        public ScreenFade(PixColor fadeColor, float depth)
            : base()
        {
            Depth = depth;
            Image = PixImageGen.CreateSinglePixelImage(fadeColor);
            SrcRectangle = new Rectangle(0, 0, PixGame.Instance.ScreenWidth, PixGame.Instance.ScreenHeight);
            DrawAbsolute = true;
        }

        private float secondsSoFar;
        private bool fadingIn = false;
        private float fadeSeconds = 0;

        public void FadeIn(float fadeSeconds)
        {
            fadingIn = true;
            this.fadeSeconds = fadeSeconds;
            secondsSoFar = 0;
        }
        public void FadeOut(float fadeSeconds)
        {
            fadingIn = false;
            this.fadeSeconds = fadeSeconds;
            secondsSoFar = 0;
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            if (fadeSeconds > 0)
            {
                secondsSoFar += secondsElapsed;

                //if we've surpassed the fade, trim it
                if (secondsSoFar > fadeSeconds)
                    secondsSoFar = fadeSeconds;
            }
        }

        public override void Draw()
        {
            //determine the alpha value and color
            int alpha = 255;
            if (fadeSeconds > 0)
            {
                alpha = (int)((secondsSoFar / fadeSeconds) * 255);

                if (fadingIn)
                    alpha = 255 - alpha;
            }
            else
            {
                // With no fade length, fading in draws fully clear and fading out fully opaque;
                // the initial state is fade-out with length 0, so the overlay starts opaque.
                if (fadingIn)
                {
                    alpha = 0;
                }
            }

            // The tint is white with only alpha changing; the fade colour itself comes from the
            // single-pixel image.
            Color = new PixColor(255, 255, 255, alpha);
            base.Draw();
        }
    }
}
