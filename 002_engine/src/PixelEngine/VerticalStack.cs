/*
 * Lays visible children out one after another with increasing Y offsets, each spanning the stack's
 * full content width, and reports a natural size made of the widest width and the summed heights.
 * Hidden children take no space in either the size or the layout pass.
 */
namespace PixelEngine
{
    /// <summary>
    /// A UIElement that arranges elements in a vertical manner.
    /// </summary>
    public class VerticalStack : ListUIElement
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

                // Example: visible children of 30x10 and 50x20 give a content size of 50x30.
                if (ewidth > width)
                    width = ewidth;

                height += eheight;
            }
        }

        public override void UpdateContentLayout()
        {
            float totalHeight = 0;
            int stretchCount = 0;

            foreach (UIElement element in children)
            {
                if (!element.Visible)
                    continue;

                float width, height;
                element.GetSize(out width, out height);
                totalHeight += height;

                if (element.Greedy || element.VerticalAlignment == EVerticalAlignment.Stretch)
                    stretchCount++;
            }

            // Leftover height is shared equally among greedy or stretch children; if the children
            // overflow, the value is negative and those children shrink. Example: content height
            // 100, children 20 (stretch) and 30 leave 50 extra, so the first gets height 70 at
            // offset 0 and the second height 30 at offset 70. With no stretch children this
            // quotient is never used.
            float extraHeightPerStretchElement = (ContentLayout.Height - totalHeight) / stretchCount;
            float currentOffsetY = 0;

            foreach (UIElement element in children)
            {
                if (!element.Visible)
                    continue;

                float width, height;
                element.GetSize(out width, out height);

                if (element.Greedy || element.VerticalAlignment == EVerticalAlignment.Stretch)
                {
                    // A child's opacity is the content alpha multiplied by this stack's own alpha
                    // field.
                    element.SetLayout(new UILayout(new Microsoft.Xna.Framework.Vector2(ContentLayout.Offset.X, 
                        ContentLayout.Offset.Y + currentOffsetY), ContentLayout.Width, height + extraHeightPerStretchElement, ContentLayout.Alpha * alpha));
					currentOffsetY += height + extraHeightPerStretchElement;
                }
                else
                {
                    element.SetLayout(new UILayout(new Microsoft.Xna.Framework.Vector2(ContentLayout.Offset.X, 
                        ContentLayout.Offset.Y + currentOffsetY), ContentLayout.Width, height, ContentLayout.Alpha * alpha));
					
                    currentOffsetY += height;
                }
            }
        }
    }
}
