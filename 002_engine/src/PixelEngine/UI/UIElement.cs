/*
 * Base for all UI elements: it holds size, padding, alignment, alpha and visibility, and turns the
 * layout rectangle given by a parent into the element's content area. SetLayout computes
 * ContentLayout, then calls UpdateContentLayout so containers pass layouts down to their children.
 * Draw paints an optional background, then calls DrawContents. Subclasses supply their natural
 * size through GetContentSize, their drawing through DrawContents, and input through HandleTouch,
 * HandleGesture and HandleInput.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace PixelEngine.UI
{
    public class UIElement
    {
        protected bool visible = true;
        public bool Visible
        {
            get { return visible; }
            set
            {
                // VisibilityChanged fires only on a real change.
                if (visible != value)
                {
                    visible = value;
                    VisibilityChanged();
                }
            }
        }

        public virtual void VisibilityChanged()
        {
        }

        protected EHorizontalAlignment horizontalAlignment = EHorizontalAlignment.Left;
        public EHorizontalAlignment HorizontalAlignment
        {
            get { return horizontalAlignment; }
            set { horizontalAlignment = value; }
        }
        protected EVerticalAlignment verticalAlignment = EVerticalAlignment.Top;
        public EVerticalAlignment VerticalAlignment
        {
            get { return verticalAlignment; }
            set { verticalAlignment = value; }
        }
        protected float horizontalPadding = 0;
        public float HorizontalPadding
        {
            get { return horizontalPadding; }
            set { horizontalPadding = value; }
        }
        protected float verticalPadding = 0;
        public float VerticalPadding
        {
            get { return verticalPadding; }
            set { verticalPadding = value; }
        }

        protected bool greedy = false;
        public bool Greedy
        {
            get { return greedy; }
            set { greedy = value; }
        }

        /// <summary>
        /// A nonzero Width or Height is an outer size that includes padding on both sides; 0 means
        /// the size comes from the content or the parent.
        /// </summary>
        protected float width = 0;
        public float Width
        {
            get { return width; }
            set { width = value; }
        }
        protected float height = 0;
        public float Height
        {
            get { return height; }
            set { height = value; }
        }

        protected float alpha = 1f;
        public virtual float Alpha
        {
            get { return alpha; }
            set { alpha = value; }
        }

        /// <summary>
        /// Rectangle and alpha given by the parent; ContentLayout is the padded, aligned area
        /// inside it.
        /// </summary>
        private UILayout layout = new UILayout(Vector2.Zero, 0, 0, 1);
        public UILayout Layout
        {
            get { return layout; }
        }

        protected UILayout contentLayout = new UILayout(Vector2.Zero, 0, 0, 1);
        public UILayout ContentLayout
        {
            get { return contentLayout; }
        }

        public void SetLayout(UILayout layout)
        {
            this.layout = layout;
            // A second pass runs only when DoLayout reports a visible element without both a fixed
            // width and a fixed height.
            if (DoLayout())
                DoLayout();
        }
        private bool DoLayout()
        {
            // Hidden elements keep their previous content layout, and their children are not laid
            // out.
            if (!visible)
                return false;

            contentLayout.Alpha = layout.Alpha;
            // Starts from the content's own size; a fixed Width or Height then replaces it, minus
            // padding, e.g. width 220 with padding 20 gives 180.
            GetContentSize(out contentLayout.Width, out contentLayout.Height);

            bool retry = (width == 0 || height == 0);

            if (width != 0)
                contentLayout.Width = width - horizontalPadding * 2;

            if (height != 0)
                contentLayout.Height = height - verticalPadding * 2;

            // A size still at 0 takes the parent's size minus padding.
            if (contentLayout.Width == 0)
            {
                contentLayout.Width = layout.Width - horizontalPadding * 2;
            }

            if (contentLayout.Height == 0)
            {
                contentLayout.Height = layout.Height - verticalPadding * 2;
            }

            switch (horizontalAlignment)
            {
                case EHorizontalAlignment.Left:
                    contentLayout.Offset.X = layout.Offset.X + horizontalPadding;
                    break;
                // Flush with the parent's right edge minus padding; width 220, padding 20 and
                // content 60 give X 140.
                case EHorizontalAlignment.Right:
                    contentLayout.Offset.X = layout.Offset.X + layout.Width - horizontalPadding - contentLayout.Width;
                    break;
                // The two paddings cancel, so the content is centred in the parent area whatever
                // the padding; e.g. parent X 0, width 220 and content 60 give X 80.
                case EHorizontalAlignment.Center:
                    contentLayout.Offset.X = layout.Offset.X + horizontalPadding + layout.Width / 2 - contentLayout.Width / 2 - horizontalPadding;
                    break;
                // Stretch ignores the content size and fills the parent minus padding.
                case EHorizontalAlignment.Stretch:
                    contentLayout.Offset.X = layout.Offset.X + horizontalPadding;
                    contentLayout.Width = layout.Width - horizontalPadding * 2;
                    break;
            }
            switch (verticalAlignment)
            {
                case EVerticalAlignment.Top:
                    contentLayout.Offset.Y = layout.Offset.Y + verticalPadding;
                    break;
                case EVerticalAlignment.Bottom:
                    contentLayout.Offset.Y = layout.Offset.Y + layout.Height - verticalPadding - contentLayout.Height;
                    break;
                case EVerticalAlignment.Center:
                    contentLayout.Offset.Y = layout.Offset.Y + verticalPadding + layout.Height / 2 - contentLayout.Height / 2 - verticalPadding;
                    break;
                case EVerticalAlignment.Stretch:
                    contentLayout.Offset.Y = layout.Offset.Y + verticalPadding;
                    contentLayout.Height = layout.Height - verticalPadding * 2;
                    break;
            }

            UpdateContentLayout();

            return retry;
        }

        protected PixColor backgroundColor = PixColor.Transparent;
        public PixColor BackgroundColor
        {
            get { return backgroundColor; }
            set { backgroundColor = value; }
        }

        public void Draw()
        {
            if (!visible)
                return;

            // Skipped when the background is fully transparent. Its alpha is scaled by the layout
            // alpha and Alpha, e.g. A 200 at 0.5 and 1 becomes 100.
            if (backgroundColor.A > 0)
            {
                // The background covers the content area plus the padding on each side, drawn at
                // depth 0.5 with the single white pixel image tinted by the background colour.
                Vector2 position = contentLayout.Offset - new Vector2(horizontalPadding, verticalPadding);
                Rectangle rectangle = new Rectangle(0, 0, (int)(contentLayout.Width + horizontalPadding * 2), (int)(contentLayout.Height + verticalPadding * 2));
                PixGame.Instance.DrawImageAbsolute(PixGame.Instance.SingleWhitePixelImage, position.X, position.Y, .5f, ref rectangle, new PixColor(
                    backgroundColor.R, backgroundColor.G, backgroundColor.B, (int)(backgroundColor.A * ContentLayout.Alpha * Alpha)
                ));
            }

            DrawContents();
        }

        /// <summary>
        /// Outer size reported to parents: a fixed Width or Height is used as is, otherwise the
        /// content size plus padding on both sides. Dock and UIElementWrapper size themselves from
        /// this.
        /// </summary>
        public void GetSize(out float width, out float height)
        {
            GetContentSize(out width, out height);
            if (this.width != 0)
                width = this.width;
            else
                width += horizontalPadding * 2;

            if (this.height != 0)
                height = this.height;
            else
                height += verticalPadding * 2;
        }

        public virtual void UpdateContentLayout()
        {
        }

        protected virtual void GetContentSize(out float width, out float height)
        {
            width = 0;
            height = 0;
        }

        protected virtual void DrawContents()
        {
        }

        public virtual void HandleInput(PixInputManager inputManager)
        {
        }

        public event UIGestureEventHandler Clicked;

        public virtual bool HandleGesture(PixGesture gesture)
        {
            // Only a Tap with Clicked subscribers is handled, and the handler's return value
            // decides whether the gesture is consumed; anything else returns false.
            switch (gesture.GestureType)
            {
                case EPixGestureType.Tap:
                    if (Clicked != null)
                    {
                        return Clicked(this, new UIGestureEventArgs
                        {
                            Gesture = gesture
                        });
                    }
                    break;
            }

            return false;
        }

        public virtual bool HandleTouch(PixTouch touch)
        {
            return false;
        }

        protected object tag;
        public object Tag
        {
            get { return tag; }
            set { tag = value; }
        }
    }
}
