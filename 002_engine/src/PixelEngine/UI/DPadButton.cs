/*
 * A touch button showing one centred image with 20 pixels of padding, fully opaque while pressed
 * and half transparent otherwise. The constructor calls PressedChanged once the image exists, so
 * the released look applies before any press.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace PixelEngine.UI
{
    public class DPadTouchButton : TouchButton
    {
        ImageElement image;

        public DPadTouchButton(String name, String imageName)
            : base(name)
        {
            image = new ImageElement(imageName);
            image.HorizontalAlignment = EHorizontalAlignment.Center;
            image.VerticalAlignment = EVerticalAlignment.Center;
            image.HorizontalPadding = 20;
            image.VerticalPadding = 20;
            Child = image;
            PressedChanged();
        }

        protected override void PressedChanged()
        {
            image.Alpha = Pressed ? 1 : .5f;
        }
    }
}
