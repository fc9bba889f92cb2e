/*
 * Shows a single image as a UI element by handing it to a PixDrawable drawn in absolute
 * coordinates. Layout updates copy the content offset into the drawable's position. The content
 * size reported to layout comes from the drawable's own width and height. The drawable's colour is
 * rebuilt whenever the tint, alpha or layout changes, using the tint's RGB with the product of
 * layout alpha and element alpha. Nothing is drawn while no image is set.
 */
using System.Linq;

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
    public class ImageElement : UIElement
    {
        private PixDrawable drawable;

        /// <summary>
        /// This scale is in addition to scaling from the Width and Height of the UIElement
        /// </summary>
        public float Scale { get { return drawable.Scale; } set { drawable.Scale = value; } }

        /// <summary>
        /// Changing the image re-runs UpdateContentLayout so position and colour are refreshed; the
        /// Scale and SourceRectangle setters do not.
        /// </summary>
        public PixImage Image { get { return drawable.Image; } set { drawable.Image = value; UpdateContentLayout(); } }

        public Rectangle SourceRectangle { get { return drawable.SrcRectangle; } set { drawable.SrcRectangle = value; } }

        public override float Alpha
        {
            get
            {
                return base.Alpha;
            }
            set
            {
                base.Alpha = value;
                UpdateColor();
            }
        }

        private PixColor color = PixColor.White;
        public PixColor Color { get { return color; } set { color = value; UpdateColor(); } }

        private float zOffset;
        public float ZOffset { get { return zOffset; } set { zOffset = value; } }


        public ImageElement()
            : base()
        {
            // Drawn absolute to match the absolute offsets copied in from ContentLayout.
            drawable = new PixDrawable() { DrawAbsolute = true };
        }

        public ImageElement(PixImage image, PixColor color)
            : this()
        {
            this.drawable.Image = image;
            // Assigns the field, not the Color property, so UpdateColor does not run here; the
            // drawable colour is first built at the next layout update.
            this.color = color;
        }

        public ImageElement(PixImage image)
            : this(image, PixColor.White)
        {
        }

        public ImageElement(string imageName, PixColor color)
            : this(PixGame.Instance.GetImage(imageName), color)
        { 
        }

        public ImageElement(string imageName)
            : this(imageName, PixColor.White)
        {
        }


        #region ContentLayout Management

        public override void UpdateContentLayout()
        {
            base.UpdateContentLayout();

            drawable.X = ContentLayout.Offset.X;
            drawable.Y = ContentLayout.Offset.Y;
            UpdateColor();
        }

        private void UpdateColor()
        {
            // Combined alpha becomes 0 to 255: layout alpha 1.0 and element alpha 0.5 give
            // (int)127.5 = 127.
            drawable.Color = new PixColor(color.R, color.G, color.B, (int)(ContentLayout.Alpha * alpha * 255f));
        }

        protected override void DrawContents()
        {
            if (drawable.Image != null)
                drawable.Draw();
        }

        protected override void GetContentSize(out float width, out float height)
        {
            // The drawable's dimensions are the natural content size used by layout.
            width = drawable.Width;
            height = drawable.Height;
        }
         
        #endregion
    }
}
