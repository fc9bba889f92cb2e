/*
 * Gives every child the same content area, so children overlap and each places itself inside it by
 * its own alignment and padding. By default the dock stretches over its parent's area. Its content
 * size is the largest child width and largest child height, taken separately. Children receive the
 * dock's content alpha multiplied by the dock's own Alpha.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace PixelEngine.UI
{
    public class Dock : ListUIElement
    {
        public Dock()
        {
            HorizontalAlignment = EHorizontalAlignment.Stretch;
            VerticalAlignment = EVerticalAlignment.Stretch;
        }

        protected override void GetContentSize(out float width, out float height)
        {
            width = 0;
            height = 0;
            foreach (UIElement element in children)
            {
                float elementWidth, elementHeight;
                element.GetSize(out elementWidth, out elementHeight);
                if (elementHeight > height)
                    height = elementHeight;
                if (elementWidth > width)
                    width = elementWidth;
            }
        }

        public override void UpdateContentLayout()
        {
            foreach (UIElement element in children)
            {
                element.SetLayout(new UILayout(
                    ContentLayout.Offset,
                    ContentLayout.Width,
                    ContentLayout.Height,
                    ContentLayout.Alpha * alpha
                ));
            }
        }
    }
}
