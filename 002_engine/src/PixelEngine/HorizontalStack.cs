/*
 * Lays visible children out side by side with increasing X offsets, each spanning the stack's full
 * content height, and reports a natural size made of their summed widths and the tallest height.
 * Hidden children take no space in either the size or the layout pass.
 */
namespace PixelEngine
{
    /// <summary>
    /// A UIElement that arranges elements in a horizontal manner.
    /// </summary>
    public class HorizontalStack : ListUIElement
    {
        protected override void GetContentSize(out float width, out float height)
        {
            width = 0;
            height = 0;

            foreach (UIElement element in children)
            {
                if (!element.Visible)
                    continue;

                float ewidth, eheight;
                element.GetSize(out ewidth, out eheight);

                // Example: visible children of 30x10 and 50x20 give a content size of 80x20.
                if (eheight > height)
                    height = eheight;

                width += ewidth;
            }
        }

        public override void UpdateContentLayout()
        {
            float totalWidth = 0;
            int stretchCount = 0;

            foreach (UIElement element in children)
            {
                if (!element.Visible)
                    continue;

                float width, height;
                element.GetSize(out width, out height);
                totalWidth += width;

                if (element.Greedy || element.HorizontalAlignment == EHorizontalAlignment.Stretch)
                    stretchCount++;
            }

            // Leftover width is shared equally among greedy or stretch children; if the children
            // overflow, the value is negative and those children shrink. Example: content width
            // 200, children 40 (stretch) and 60 leave 100 extra, so the first gets width 140 at
            // offset 0 and the second width 60 at offset 140. With no stretch children this
            // quotient is never used.
            float extraWidthPerStretchElement = (ContentLayout.Width - totalWidth) / stretchCount;
            float currentOffsetX = 0;

            foreach (UIElement element in children)
            {
                if (!element.Visible)
                    continue;

                float width, height;
                element.GetSize(out width, out height);

                if (element.Greedy || element.HorizontalAlignment == EHorizontalAlignment.Stretch)
                {
                    // A child's opacity is the content alpha multiplied by this stack's own alpha
                    // field.
                    element.SetLayout(new UILayout(new Microsoft.Xna.Framework.Vector2(ContentLayout.Offset.X + currentOffsetX, 
                        ContentLayout.Offset.Y), width + extraWidthPerStretchElement, ContentLayout.Height, ContentLayout.Alpha * alpha));
					currentOffsetX += width + extraWidthPerStretchElement;
                }
                else
                {
                    element.SetLayout(new UILayout(new Microsoft.Xna.Framework.Vector2(ContentLayout.Offset.X + currentOffsetX, 
                        ContentLayout.Offset.Y), width, ContentLayout.Height, ContentLayout.Alpha * alpha));
                    currentOffsetX += width;
                }
            }
        }
    }
}
