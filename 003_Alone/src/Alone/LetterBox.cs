/*
 * Draws black bars over the screen outside a given visible rectangle. SetVisibleArea works out up
 * to four bars from the screen size and remembers which ones apply, and DrawContents fills each of
 * those bars by stretching the engine's single white pixel tinted black.
 */
using PixelEngine;
using Microsoft.Xna.Framework;

namespace Alone
{
    public class LetterBox : UIElement
    {
        public void SetVisibleArea(Rectangle visibleArea)
        {
            this.visibleArea = visibleArea;

            // The left bar runs from the screen edge to the area's left side. For example, on an
            // 800-wide screen an area at X 80 with width 640 gives a left bar 80 wide, and the
            // right bar below starts at 720 and is 80 wide.
            if (visibleArea.X >= 0)
            {
                haveLeft = true;
                leftRectangle = new Rectangle(0, 0, visibleArea.X, PixGame.Instance.ScreenHeight);
            }

            if (visibleArea.Right <= PixGame.Instance.ScreenWidth)
            {
                haveRight = true;
                rightRectangle = new Rectangle(visibleArea.Right, 0, PixGame.Instance.ScreenWidth - visibleArea.Right, PixGame.Instance.ScreenHeight);
            }

            // An area whose top is 0 yields a top bar of height 0, which draws nothing.
            if (visibleArea.Top >= 0)
            {
                haveTop = true;
                topRectangle = new Rectangle(0, 0, PixGame.Instance.ScreenWidth, visibleArea.Top);
            }

            if (visibleArea.Bottom <= PixGame.Instance.ScreenHeight)
            {
                haveBottom = true;
                bottomRectangle = new Rectangle(0, visibleArea.Bottom, PixGame.Instance.ScreenWidth, PixGame.Instance.ScreenHeight - visibleArea.Bottom);
            }
        }

        Rectangle visibleArea;
        bool haveLeft;
        Rectangle leftRectangle;

        bool haveRight;
        Rectangle rightRectangle;

        bool haveTop;
        Rectangle topRectangle;

        bool haveBottom;
        Rectangle bottomRectangle;

        /// <summary>
        /// Draws only the bars whose flags SetVisibleArea set, in absolute screen coordinates at
        /// depth 0.
        /// </summary>
        protected override void DrawContents()
        {
            if (haveLeft)
            {
                PixGame.Instance.DrawImageAbsolute(PixGame.Instance.SingleWhitePixelImage, 0.0f, ref leftRectangle, PixColor.Black);
            }

            if (haveRight)
            {
                PixGame.Instance.DrawImageAbsolute(PixGame.Instance.SingleWhitePixelImage, 0.0f, ref rightRectangle, PixColor.Black);
            }

            if (haveTop)
            {
                PixGame.Instance.DrawImageAbsolute(PixGame.Instance.SingleWhitePixelImage, 0.0f, ref topRectangle, PixColor.Black);
            }

            if (haveBottom)
            {
                PixGame.Instance.DrawImageAbsolute(PixGame.Instance.SingleWhitePixelImage, 0.0f, ref bottomRectangle, PixColor.Black);
            }
        }
    }
}
