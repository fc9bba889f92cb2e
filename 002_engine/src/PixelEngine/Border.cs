/*
 * Draws a rectangular frame of a chosen colour and thickness around the element's content. Setting
 * the thickness also sets the four wrap margins inherited from the base to that same value. Each
 * layout update rebuilds four edge rectangles from the content layout. Drawing stretches the
 * engine's single white pixel image into each edge, tinted by the border colour and faded by both
 * alpha values, and then calls the base draw.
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
    public class Border : UIElementWrapper
    {
        private PixColor borderColor;
        public PixColor BorderColor { get { return borderColor; } set { borderColor = value; } }

        private float borderThickness;
        public float BorderThickness
        {
            get { return borderThickness; }
            // Keeps all four wrap margins equal to the thickness, so the thickness should be
            // changed through this property rather than the field.
            set { borderThickness = value; leftWrapWidth = rightWrapWidth = topWrapHeight = bottomWrapHeight = borderThickness; }
        }

        public Border()
            : base()
        {
            // Only this constructor sets stretch alignment; the two-argument constructor keeps
            // whatever alignment the base sets.
            HorizontalAlignment = EHorizontalAlignment.Stretch;
            VerticalAlignment = EVerticalAlignment.Stretch;
        }

        public Border(PixColor borderColor, float borderThickness)
            : base()
        {
            this.borderColor = borderColor;
            // Goes through the property, not the field, so the wrap margins are set too.
            this.BorderThickness = borderThickness;
        }

        #region ContentLayout Management

        /// <summary>
        /// Edge rectangles in absolute pixels, rebuilt by UpdateContentLayout and drawn by
        /// DrawContents.
        /// </summary>
        private Rectangle top;
        private Rectangle bottom;
        private Rectangle right;
        private Rectangle left;

        public override void UpdateContentLayout()
        {
            base.UpdateContentLayout();

            // Example: offset (10,20), size 100x50, thickness 2 gives top (10,20,100,2), bottom
            // (10,68,100,2), left (10,20,2,50) and right (108,20,2,50); the int casts truncate, so
            // a thickness of 1.5 draws 1 pixel.
            top = new Rectangle((int)ContentLayout.Offset.X, (int)ContentLayout.Offset.Y, (int)ContentLayout.Width, (int)borderThickness);
            bottom = new Rectangle((int)ContentLayout.Offset.X, (int)(ContentLayout.Offset.Y + ContentLayout.Height - borderThickness), (int)ContentLayout.Width, (int)borderThickness);
            left = new Rectangle((int)ContentLayout.Offset.X, (int)ContentLayout.Offset.Y, (int)borderThickness, (int)ContentLayout.Height);
            right = new Rectangle((int)(ContentLayout.Offset.X + ContentLayout.Width - borderThickness), (int)ContentLayout.Offset.Y, (int)borderThickness, (int)ContentLayout.Height);
        }

        protected override void DrawContents()
        {
            // Layout alpha and the element's own alpha multiply, so either at zero hides the
            // frame.
            PixColor color = borderColor * contentLayout.Alpha * alpha;
            float depth = .5f;
            PixGame.Instance.DrawImageAbsolute(PixGame.Instance.SingleWhitePixelImage, depth, ref top, color);
            PixGame.Instance.DrawImageAbsolute(PixGame.Instance.SingleWhitePixelImage, depth, ref bottom, color);
            PixGame.Instance.DrawImageAbsolute(PixGame.Instance.SingleWhitePixelImage, depth, ref left, color);
            PixGame.Instance.DrawImageAbsolute(PixGame.Instance.SingleWhitePixelImage, depth, ref right, color);

            base.DrawContents();
        } 
        #endregion
    }
}
