/*
 * Draws a texture, loaded by name through PixGame.Instance.GetImage, at the mouse position in
 * screen pixels. The constructor builds one PixDrawable with the given tint, scale and depth 0.
 * Update copies the mouse X and Y into it and Draw renders it, so Update must run each frame
 * before Draw for the cursor to follow the mouse.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace PixelEngine
{
    /// <summary>
    /// A crosshair cursor that follows the mouse.
    /// </summary>
    public class MouseCursor
    {
        private Vector2 screenPosition = Vector2.Zero;
        public Vector2 ScreenPosition
        {
            get { return screenPosition; }
        }

        PixColor color = PixColor.Yellow;

        PixDrawable crosshairTexture;

        float scale;

        public MouseCursor(String textureName, PixColor color, float scale)
        {
            this.color = color;
            this.scale = scale;
            this.crosshairTexture = new PixDrawable
            {
                Image = PixGame.Instance.GetImage(textureName),
                Depth = 0f,
                DrawAbsolute = true,
                Color = color,
                Scale = scale
            };
        }

        public void Update(MouseState mouseState)
        {
            screenPosition = new Vector2(mouseState.X, mouseState.Y);
            crosshairTexture.X = screenPosition.X;
            crosshairTexture.Y = screenPosition.Y;
        }

        public void Draw()
        {
            crosshairTexture.Draw();
        }
    }
}
