/*
 * Container for one child, with reserved margins on each side that stay at 0 unless a subclass
 * sets them. Its content size is the child's outer size plus those margins. Layout hands the child
 * the content area inset by the margins, with alpha multiplied by the wrapper's Alpha. Drawing and
 * input go straight to the child when it is visible, without a point test and without the
 * wrapper's own Clicked handling.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace PixelEngine.UI
{
    public class UIElementWrapper : UIElement
    {
        protected float leftWrapWidth = 0;
        protected float rightWrapWidth = 0;

        protected float topWrapHeight = 0;
        protected float bottomWrapHeight = 0;

        private UIElement child;
        public UIElement Child
        {
            get { return child; }
            set { child = value; }
        }

        protected override void GetContentSize(out float width, out float height)
        {
            width = 0;
            height = 0;

            if (child != null)
            {
                child.GetSize(out width, out height);
            }
            // Margins are added even without a child, so an empty wrapper measures as the sum of
            // its margins.
            width += leftWrapWidth + rightWrapWidth;
            height += topWrapHeight + bottomWrapHeight;
        }

        public override void UpdateContentLayout()
        {
            if (child != null)
            {
                child.SetLayout(new UILayout(
                    new Vector2(ContentLayout.Offset.X + leftWrapWidth, ContentLayout.Offset.Y + topWrapHeight),
                    ContentLayout.Width - (leftWrapWidth + rightWrapWidth),
                    ContentLayout.Height - (topWrapHeight + bottomWrapHeight),
                    ContentLayout.Alpha * alpha
                ));
            }
        }

        protected override void DrawContents()
        {
            if (child != null)
                child.Draw();
        }

        public override bool HandleTouch(PixTouch touch)
        {
            if (child != null && child.Visible)
                return child.HandleTouch(touch);

            return false;
        }

        public override bool HandleGesture(PixGesture gesture)
        {
            if (child != null && child.Visible)
                return child.HandleGesture(gesture);

            return false;
        }

        public override void HandleInput(PixInputManager inputManager)
        {
            if (child != null && child.Visible) child.HandleInput(inputManager);
        }
    }
}
