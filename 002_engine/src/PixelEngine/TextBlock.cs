/*
 * Wraps a PixText so it can take part in UI layout. It caches the text's measured size for
 * GetContentSize, and after each layout pass moves the text to the content offset and fades its
 * color by the layout alpha before drawing.
 */
namespace PixelEngine
{
    /// <summary>
    /// A PixText wrapper class that is a UIElement.
    /// </summary>
    public class TextBlock : UIElement
    {
        private PixText text;
        private float textWidth, textHeight;

        private PixColor baseColor = PixColor.White;

        public string Text
        {
            get
            {
                return text.Text;
            }
            set
            {
                text.Text = value;
                // The cached size is refreshed on every text, font or scale change, since
                // GetContentSize reads only the cache.
                CalculateTextSize();
            }
        }

        public PixColor TextColor
        {
            get
            {
                return baseColor;
            }
            set
            {
                baseColor = value;

                UpdateTextColor();
            }
        }

        public PixFont Font
        {
            get
            {
                return text.Font;
            }
            set
            {
                text.Font = value;
                CalculateTextSize();
            }
        }

        public float FontScale
        {
            get
            {
                return text.Scale;
            }
            set
            {
                text.Scale = value;
                CalculateTextSize();
            }
        }

        public TextBlock()
        {
            // This constructor leaves the cached size at zero until Text, Font or FontScale is
            // set.
            text = new PixText() { DrawAbsolute = true };
        }

        public TextBlock(string text) : this()
        {
            this.text.Text = text;
            CalculateTextSize();
        }

        public override void UpdateContentLayout()
        {
            base.UpdateContentLayout();

            // Runs after the base layout so the position and alpha come from the new
            // ContentLayout.
            UpdateTextColor();
        }

        private void UpdateTextColor()
        {
            // Example: base alpha 255 with layout alpha 0.5 gives 127, as the int cast truncates
            // 127.5. The base color is kept unscaled, so each later layout starts from it.
            text.Color = new PixColor(baseColor.R, baseColor.G, baseColor.B, (int)(baseColor.A * ContentLayout.Alpha));
            text.X = ContentLayout.Offset.X;
            text.Y = ContentLayout.Offset.Y;
        }

        protected override void DrawContents()
        {
            text.Draw();
        }

        protected override void GetContentSize(out float width, out float height)
        {
            width = textWidth;
            height = textHeight;
        }

        private void CalculateTextSize()
        {
            textWidth = text.Width;
            textHeight = text.Height;
        }
    }
}
