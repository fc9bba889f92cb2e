/*
 * Keeps a rolling list of text lines in a vertical stack, capped at NumLines. Past the cap, a new
 * line reuses the oldest TextBlock and moves it to the end; below it, a new block is made with the
 * console's font. Each added line flags the UI for a layout pass. Lowering NumLines drops the
 * oldest lines at once.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;  
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;

namespace PixelEngine
{
    public class TextConsole : VerticalStack
    {
        private int numLines = 5;
        public int NumLines { get { return numLines; } set { numLines = value; UpdateLines(); } }
        private PixFont font;
        public PixFont Font { get => font; set => font = value; }
        public TextConsole()
            : base()
        {
            NumLines = 5;
        }

        private void UpdateLines()
        {
            while (Children.Count > numLines)
            {
                Children.RemoveAt(0);
            }
        }

        public void AddLine(string text)
        { 
            TextBlock block;

            if (Children.Count > 0 && Children.Count >= numLines)
            {
                // A recycled block keeps the font it was created with, so a later Font change only
                // reaches new blocks.
                block = (TextBlock)Children[0];
                Children.RemoveAt(0); 
            }
            else
            {
                block = new TextBlock();
                block.Font = Font;
            }

            block.Text = text;
            Children.Add(block);
            PixGame.Instance.UserInterface.NeedLayoutUpdate = true;
        }
    }
}
