/*
 * Wraps a PixText at depth 0.01 and anchors it by its horizontal centre and bottom edge instead of
 * its top-left corner.
 */
using System.Linq;
using PixelEngine;

namespace AdventureLib
{
    public class TextBubble
    {
        PixText text;

        float xCenter;
        public float XCenter
        {
            get { return xCenter; }
            set { xCenter = value; }
        }

        float yBottom;
        public float YBottom
        {
            get { return yBottom; }
            set { yBottom = value; }
        }

        
        public PixColor TextColor
        {
            get { return text.Color; }
            set { text.Color = value; }
        }

        public TextBubble()
        {
            text = new PixText()
            {
                Depth = 0.01f
            };
        }

        /// <summary>
        /// Clearing first makes the bubble show only the new text rather than appending to the old.
        /// </summary>
        public void SetText(string newText)
        {
            text.Clear();
            text.Append(newText);
        }

        /// <summary>
        /// Position is recomputed on every draw from the current text size, so new text or anchors
        /// take effect at the next draw. Example: XCenter 100 with a text width of 40 gives X=80.
        /// </summary>
        public void Draw()
        {
            text.X = xCenter - text.Width / 2;
            text.Y = yBottom - text.Height;
            text.Draw();
        }
    }
}
