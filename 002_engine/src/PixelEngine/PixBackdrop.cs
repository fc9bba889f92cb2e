using Microsoft.Xna.Framework;

namespace PixelEngine
{
    /// <summary>
    /// A backdrop instance that draws an entire PixImage optionally scrolling and moving backgrounds that can move (1-isAbsolute) at different rates to create a parallax scrolling effect.
    /// </summary>
    public class PixBackdrop : PixDrawable
    {
        private float parallax = 1.0f;
		private bool isAbsolute;
		
		public bool IsAbsolute { get { return isAbsolute; } set { isAbsolute = value; } }
        public float Parallax { get { return parallax; } set { parallax = value; } }

        /// <summary>
        /// Create a PixBackdrop instance.
        /// </summary>
        /// <param name="backdropImage">The background image to scroll.</param>
        public PixBackdrop(PixImage backdropImage)
        {
            Image = backdropImage;
            
            // Drawn without camera offset; scrolling comes from moving the source rectangle
            // instead.
            DrawAbsolute = true;
            Depth = 1.0f;
        }

        public override void AddedToGame()
        {
            base.AddedToGame();
            // Without scrolling the source stays at the origin, covering one screen.
            SrcRectangle = new Rectangle(0, 0, PixGame.Instance.ScreenWidth, PixGame.Instance.ScreenHeight);
        }

        /// <summary>
        /// Updates the backdrop based on the current camera offset.
        /// </summary>
        /// <param name="secondsElapsed">The number of seconds elapsed since the last update.</param>
        public override void Update(float secondsElapsed)
        {
			// Absolute backdrops keep the rectangle set in AddedToGame.
			if (!isAbsolute)
			{
				// The camera position is scaled by parallax and cut toward zero. Example: CameraX
				// 400 at parallax 0.5 reads from x 200.
				SrcRectangle = new Rectangle((int)(PixGame.Instance.CameraX * parallax), (int)(PixGame.Instance.CameraY * parallax), PixGame.Instance.ScreenWidth, PixGame.Instance.ScreenHeight);
			}
        }
    }
}
