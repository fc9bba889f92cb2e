/*
 * Shows an array of credit lines one at a time, centred on screen, each fading in, holding, fading
 * out and pausing before the next. AddedToGame calls Reset, which loads the first line, so Credits
 * must be set by then; an empty array makes Credits[0] throw. Update drives a four-state timer and
 * writes the resulting alpha into the text colour on every frame.
 */
using PixelEngine;

namespace Alone
{
	public class FadeCredits : PixObject
	{
        private enum EFadeState { Between, In, Show, Out }
        private PixText creditText;
        private int position;
        private float secondsSoFar;
        private EFadeState fadeState;

        public string[] Credits { get; set; }
        public float FadeInSeconds { get; set; }
        public float ShowSeconds { get; set; }
        public float FadeOutSeconds { get; set; }
        public float BetweenSeconds { get; set; }

		public bool Finished { get; private set; }

		public FadeCredits()
		{
			creditText = new PixText();
            creditText.Font = PixGame.Instance.GetFont("LargeFont");
            creditText.Depth = 0.1f;
            creditText.DrawAbsolute = true;
            // Each phase defaults to one second, so one credit takes just over four seconds.
            FadeInSeconds = 1;
            ShowSeconds = 1;
            FadeOutSeconds = 1;
            BetweenSeconds = 1;
		}

        public override void AddedToGame()
        {
            base.AddedToGame();
            Reset();
        }

        public void Reset()
        {
            position = 0;
			secondsSoFar = 0;
			fadeState = EFadeState.In;
			Finished = false;
            UpdateCredit();
        }

        public override void Update(float secondsElapsed)
        {
            secondsSoFar += secondsElapsed;

            float a = 0;
            switch (fadeState)
            {
                case EFadeState.In:
                    if (secondsSoFar > FadeInSeconds)
                    {
                        a = 1;
                        fadeState = EFadeState.Show;
                        // Resetting the timer drops any time past the phase length, so each phase
                        // runs at least its full duration.
                        secondsSoFar = 0;
                    }
                    else
                    {
                        // Alpha ramps linearly; for example, 0.25 seconds into a 1-second fade-in
                        // gives 0.25.
                        a = secondsSoFar / FadeInSeconds;
                    } break;
                case EFadeState.Show:
                    a = 1;
                    if (secondsSoFar > ShowSeconds)
                    {
                        fadeState = EFadeState.Out;
                        secondsSoFar = 0;
                    } break;
                case EFadeState.Out:
                    if (secondsSoFar > FadeOutSeconds)
                    {
                        a = 0;
                        fadeState = EFadeState.Between;
                        secondsSoFar = 0;
                    }
                    else
                    {
                        // This mirrors the fade-in: 0.75 seconds into a 1-second fade-out leaves
                        // an alpha of 0.25.
                        a = 1 - secondsSoFar / FadeOutSeconds;
                    } break;
                case EFadeState.Between:
                    a = 0;
                    if (secondsSoFar > BetweenSeconds)
                    {
                        fadeState = EFadeState.In;
                        secondsSoFar = 0;
                        position += 1;
                        // After the last line's pause, position equals Credits.Length, so Finished
                        // is set instead of loading another line.
                        if (position == Credits.Length)
                            Finished = true;
                        else
                            UpdateCredit();
                    } break;
            }
            creditText.Color = new PixColor(1, 1, 1, a);
        }

        private void UpdateCredit()
        {
            creditText.Text = Credits[position];
            // Centring uses the measured text size, so it must run after Text is set; a screen
            // width of 320 and a text width of 100 give X = 110.
            creditText.X = (PixGame.Instance.ScreenWidth - creditText.Width) / 2;
            creditText.Y = (PixGame.Instance.ScreenHeight - creditText.Height) / 2;
        }

		public override void Draw()
		{
            creditText.Draw();
		}
	}
}
