using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Linq;

namespace PixelEngine
{
    /// <summary>
    /// An image loaded in the game.
    /// </summary>
    public class PixImage
    {
        private Texture2D texture;
        private PixColor[] data;
		
		public static PixImage FromColorData(PixColor[] data, int width, int height)
		{
			// SurfaceFormat.Color holds four bytes per pixel, the same layout as PixColor's R, G,
			// B and A fields. The data length has to equal width * height.
			Texture2D texture = new Texture2D(PixGame.Instance.GameHost.GraphicsDevice, width, height, false, SurfaceFormat.Color);
			texture.SetData(data);
			return new PixImage(texture);
		}

        /// <summary>
        /// The XNA texture backing the image.
        /// </summary>
        public Texture2D Texture
        {
            get
            {
                return texture;
            }
            set
            {
                texture = value;
                // Setting a texture resets the logical Width and Height to the texture's real
                // size. Any smaller size set earlier is lost.
                this.Width = this.ActualWidth;
                this.Height = this.ActualHeight;
            }
        }

        /// <summary>
        /// The true width of the backing texture, in pixels.
        /// </summary>
        public int ActualWidth
        {
            get { return texture.Width; }
        }

        /// <summary>
        /// The true height of the backing texture, in pixels.
        /// </summary>
        public int ActualHeight
        {
            get { return texture.Height; }
        }
		
		public int Width { get; set; }
		public int Height { get; set; }
		
        /// <summary>
        /// Create a PixImage instance.
        /// </summary>
        /// <param name="texture">The XNA texture that backs the image.</param>
        public PixImage(Texture2D texture)
        {
			this.Texture = texture;
        }

        /// <summary>
        /// Cache the backing texture in memory to later speed up drawing.
        /// </summary>
        /// <returns>An array of pixel data that represents the color at each pixel location.</returns>
        public PixColor[] CacheData()
        {
            // After caching, GetData without forceCopy returns this same array, so changes a
            // caller makes to it change the cache.
            data = GetData();
            return data;
        }

        /// <summary>
        /// Get the image data contained in the image.
        /// </summary>
        /// <returns>An array of pixel data that represents the color at each pixel location.</returns>
        public PixColor[] GetData()
        {
            return GetData(false);
        }

        /// <summary>
        /// Get the image data contained in the image.
        /// </summary>
        /// <param name="forceCopy">If true, copies the data from the backing texture regardless if it is cached in memory.</param>
        /// <returns>An array of pixel data that represents the color at each pixel location.</returns>
        public PixColor[] GetData(bool forceCopy)
        {
            if (!forceCopy && data != null)
                return data;

            // Sized from the real texture dimensions, not the logical Width and Height.
            PixColor[] colors = new PixColor[ActualWidth * ActualHeight];
            texture.GetData(colors);

            return colors;
        }


        /// <summary>
        /// Sets the data of the underlying texture to have new data.
        /// </summary>
        /// <param name="data">The array of data to set.</param>
        public void SetData(PixColor[] data)
        {
            texture.SetData(data);
            // Keeps any cache in step so that later GetData calls do not return old pixels.
            if (this.data != null)
                data.CopyTo(this.data, 0);
        }
    }
}
