/*
 * Credits text that starts just below the screen and scrolls upward at ScrollSpeed units per
 * second. Once it is fully off the top, it removes itself and shows the game over screen.
 */
using System.Linq;
using PixelEngine;

namespace Alone
{
	public class ScrollingCredits : PixObject
	{
        private PixText creditText;

        public float ScrollSpeed { get; set; }

        public string[] Credits
        {
            set
            {
                // The setter appends to the existing text, so assigning it twice stacks both
                // lists.
                foreach (string line in value)
                {
                    creditText.Append(line);
                    creditText.Append('\n');
                }
            }
        }

		public ScrollingCredits()
		{
			creditText = new PixText();
			creditText.Depth = 0.1f;

			ScrollSpeed = 30f;
		}

        public override void AddedToGame()
        {
            base.AddedToGame();
            creditText.X = PixGame.Instance.ScreenWidth * 0.1f;
            creditText.Y = PixGame.Instance.ScreenHeight;
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);
            creditText.Y -= secondsElapsed * ScrollSpeed;
            // With a screen height of 240 and a text height of 600 at speed 30, this happens after
            // (240 + 600) / 30 = 28 seconds.
            if (creditText.Y < -creditText.Height)
            {
                PixGame.Instance.RemoveObject(this);
				AloneGame.Instance.ShowGameOver();
            }
        }

        public override void Draw()
		{
            base.Draw();
            creditText.Draw();
		}
	}
}
