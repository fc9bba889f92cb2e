/*
 * A touch button drawn fully opaque while pressed and at 0.8 alpha otherwise.
 */
using PixelEngine;

namespace Alone
{
    public class ArrowTouchButton : TouchButton
    {
        public ArrowTouchButton(string name) : base(name)
        {
        }

        protected override void PressedChanged()
        {
            base.PressedChanged();
            Alpha = Pressed ? 1.0f : 0.8f;
        }
    }
}
