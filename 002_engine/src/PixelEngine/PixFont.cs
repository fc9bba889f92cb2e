/*
 * Builds a bitmap font from a glyph sheet image and draws or measures text with it. The
 * constructor reads the image pixels once and fills one rectangle for each of 95 glyphs, starting
 * at character code 32. In a sheet framed by separator pixels it finds each glyph's box by
 * scanning, then clears the separators from the image; otherwise it falls back to a fixed 8x8
 * grid. DrawString and MeasureString walk text with the same rules for newlines, unmapped
 * characters and advance width, so a measured size matches what is drawn at the same scale.
 */
using System;
using System.Text;
using System.Linq;
using System.Xml.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace PixelEngine
{
    public class PixFont
    {
        private PixImage fontImage;
        public PixImage FontImage
        {
            get { return fontImage; }
        }

        private Rectangle[] glyphs;
        private PixColor[] data;
        public PixColor[] Data
        {
            get { return data; }
        }

        //first normal character in ascii
        private int startGlyph = 32;
        //how many normal characters there are from start
        private int numGlyphs = 95;

        private int rowHeight;
        public int RowHeight
        {
            get { return rowHeight; }
        }
        public float Spacing;
        public float LineSpacing;

        /// <summary>
        /// User is responsible for disposing fontImage
        /// </summary>
        /// <param name="fontImage"></param>
        public PixFont(PixImage fontImage)
        {
            this.fontImage = fontImage;
            glyphs = new Rectangle[numGlyphs];

            // Row-major pixel array, indexed y * width + x; in the framed case it is edited below
            // and written back.
            data = fontImage.GetData();
            if (IsEdge(data, 0, 0))
            {
                // Walks the diagonal from (0,0) while pixels are separators; the count is the
                // frame thickness, which is also used as the gap between glyph rows.
                int startOffset = 0;
                while (IsEdge(data, startOffset, startOffset))
                {
                    startOffset++;
                }
                // Row height is measured down column startOffset to the next separator. Example: a
                // 1-pixel frame and 10-pixel rows give startOffset 1, the scan stops at y 11, and
                // rowHeight becomes 11 - 1 = 10.
                rowHeight = startOffset;
                while (!IsEdge(data, startOffset, rowHeight))
                {
                    rowHeight++;
                }
                rowHeight -= startOffset;

                int xOffset = startOffset, yOffset = startOffset;

                for (int i = 0; i < numGlyphs; i++)
                {
                    glyphs[i] = new Rectangle();
                    glyphs[i].X = xOffset;
                    glyphs[i].Y = yOffset;
                    glyphs[i].Height = rowHeight;

                    // A glyph's width runs from its left edge to the next separator pixel on its
                    // top line.
                    while (!IsEdge(data, xOffset, yOffset))
                    {
                        xOffset++;
                    }

                    glyphs[i].Width = xOffset - glyphs[i].X;

                    // Skips the separator run to the next glyph; when the run reaches the image's
                    // right edge, scanning wraps to the next row, one row height plus one frame
                    // thickness lower.
                    while (IsEdge(data, xOffset, yOffset))
                    {
                        if (xOffset == fontImage.Width)
                        {
                            xOffset = startOffset;
                            yOffset += rowHeight + startOffset;
                            break;
                        }
                        xOffset++;
                    }
                }

                // Extra gap between lines: 30% of row height, truncated, e.g. rowHeight 10 gives
                // 3.
                LineSpacing = (int)(rowHeight * 0.3f);

                // Turns every separator pixel transparent and writes the edited pixels back into
                // fontImage.
                for (int y = 0; y < fontImage.Height; y++)
                {
                    for (int x = 0; x < fontImage.Width; x++)
                    {
                        if (IsEdge(data, x, y))
                        {
                            SetPixel(data, x, y, PixColor.Transparent);
                        }
                    }
                }
                fontImage.SetData(data);
            }
            else
            {
                // Without a frame, every glyph first points at the 8x8 cell in the image's
                // bottom-right corner, then letters and digits are placed on a fixed grid; widths
                // stay 8.
                rowHeight = 8;
                for (int i = 0; i < numGlyphs; i++)
                {
                    glyphs[i] = new Rectangle(fontImage.Width - 8, fontImage.Height - 8, 8, 8);
                }
                // Upper- and lowercase letters share the same cells on the first row, so lowercase
                // draws with the uppercase shapes; e.g. 'C' and 'c' both get X = 2 * 8 = 16.
                for (int i = 0; i < 26; i++)
                {
                    int index = i + ('A' - startGlyph);
                    glyphs[index].X = i * 8;
                    glyphs[index].Y = 0;
                    index = i + ('a' - startGlyph);
                    glyphs[index].X = i * 8;
                    glyphs[index].Y = 0;
                }
                for (int i = 0; i < 10; i++)
                {
                    int index = i + ('0' - startGlyph);
                    glyphs[index].X = i * 8;
                    glyphs[index].Y = 8;
                }
            }
        }

        private PixColor GetPixel(PixColor[] data, int x, int y)
        {
            return data[y * fontImage.Width + x];
        }
        private void SetPixel(PixColor[] data, int x, int y, PixColor color)
        {
            data[y * fontImage.Width + x] = color;
        }
        /// <summary>
        /// A separator is a fully opaque pixel with red and blue at 255 and green at 0.
        /// </summary>
        private bool IsEdge(PixColor[] data, int x, int y)
        {
            PixColor c = data[y * fontImage.Width + x];
            return c.A == 255 && c.R == 255 && c.B == 255 && c.G == 0;
        }

        /// <summary>
        /// No range check here: c must be a code from 32 to 126, or the index falls outside glyphs
        /// and the array access throws.
        /// </summary>
        public Rectangle GetGlyph(char c)
        {
            return glyphs[c - startGlyph];
        }

        /// <summary>
        /// Render a StringBuilder
        /// </summary>
        public void DrawString(StringBuilder stringBuilder, float x, float y, float depth, PixColor color, float scale)
        {
            float xOffset = x;
            float yOffset = y;
            for (int i = 0; i < stringBuilder.Length; i++)
            {
                char c = stringBuilder[i];
                // A newline returns to the starting x and moves down one row plus LineSpacing,
                // both scaled.
                if (c == '\n')
                {
                    xOffset = x;
                    yOffset += (rowHeight + LineSpacing) * scale;
                    continue;
                }

                // Characters outside the 95 mapped codes are drawn as '?'.
                if (c < startGlyph || c > startGlyph + numGlyphs - 1)
                    c = '?';

                Rectangle glyphRectangle = glyphs[c - startGlyph];

                PixGame.Instance.DrawImageAbsolute(fontImage, xOffset, yOffset, depth, ref glyphRectangle, color, scale);
                // The advance is glyph width plus Spacing, scaled, so Spacing also follows the
                // last glyph of a line.
                xOffset += (glyphRectangle.Width + Spacing) * scale;
            }
        }
        /// <summary>
        /// Determines the width and height of the specified string of text.
        /// </summary>
        /// <param name="text">The text of which to measure.</param>
        public void MeasureString(StringBuilder stringBuilder, out float width, out float height)
        {
            MeasureString(stringBuilder, 1, out width, out height);
        }

        /// <summary>
        /// Returns the widest line and the total height. Each newline adds (rowHeight +
        /// LineSpacing) * scale and the last line adds only rowHeight * scale; e.g. "ab\nc" with
        /// rowHeight 10, LineSpacing 3 and scale 1 is 23 high. Empty text gives width 0 and height
        /// rowHeight * scale.
        /// </summary>
        public void MeasureString(StringBuilder stringBuilder, float scale, out float width, out float height)
        {
            width = 0;
            height = 0;

            float rowWidth = 0;

            for (int i = 0; i < stringBuilder.Length; i++)
            {
                char c = stringBuilder[i];
                if (c == '\n')
                {
                    width = Math.Max(width, rowWidth);
                    rowWidth = 0;

                    height += (rowHeight + LineSpacing) * scale;
                    continue;
                }

                if (c < startGlyph || c > startGlyph + numGlyphs - 1)
                    c = '?';

                Rectangle glyphRectangle = glyphs[c - startGlyph];
                rowWidth += (glyphRectangle.Width + Spacing) * scale;
            }
            width = Math.Max(width, rowWidth);
            height += rowHeight * scale;
        }
    }
}
