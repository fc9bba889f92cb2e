/*
 * Base entity tied to a Room. It offers a helper that turns one image into a single-frame
 * "Default" animation, and it skips drawing while outside the camera's view.
 */
using PixelEngine;

namespace AdventureLib
{
    public class RoomObject : AnimatedPixEntity
    {
        Room room;
        public Room Room
        {
            get { return room; }
            set { room = value; }
        }

        protected void InitializeFromSimpleImage(string textureName)
        {
            PixImage image = PixGame.Instance.GetImage(textureName);
            Animation = new PixAnimation(image, image.Width, image.Height);
            Animation.AddSequence("Default", new int[] { 0 });
        }

        /// <summary>
        /// Draws only when the entity overlaps the screen rectangle at CameraX/CameraY; touching
        /// edges count as overlapping. X and Y give the left and top, while BoundingBox gives the
        /// right and bottom.
        /// </summary>
        public override void Draw()
        {
            if ((X <= AdventureGame.Instance.CameraX + AdventureGame.Instance.ScreenWidth)
                && (BoundingBox.Right >= AdventureGame.Instance.CameraX)
                && (Y <= AdventureGame.Instance.CameraY + AdventureGame.Instance.ScreenHeight)
                && (BoundingBox.Bottom >= AdventureGame.Instance.CameraY))
            {
                base.Draw();
            }
        }
    }
}
