/*
 * Lays out four touch arrow buttons in a 220 by 160 dock, each aligned to one side. Left and Right
 * stretch to full height by default, so their touch areas overlap Up and Down. Because list order
 * decides which child gets a touch first, Left and Right win in the overlap. Passing false centres
 * them vertically instead.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;

namespace PixelEngine.UI
{
    public class DPad : Dock
    {
        public DPad()
            : this(true)
        {
        }

        public DPad(bool stretchToOverlap)
            : base()
        {
            Width = 220;
            Height = 160;
            Children.Add(new DPadTouchButton("Left", "ArrowLeft")
            {
                HorizontalAlignment = EHorizontalAlignment.Left,
                VerticalAlignment = stretchToOverlap ? EVerticalAlignment.Stretch : EVerticalAlignment.Center,
            });
            Children.Add(new DPadTouchButton("Right", "ArrowRight")
            {
                HorizontalAlignment = EHorizontalAlignment.Right,
                VerticalAlignment = stretchToOverlap ? EVerticalAlignment.Stretch : EVerticalAlignment.Center,
            });
            Children.Add(new DPadTouchButton("Up", "ArrowUp")
            {
                HorizontalAlignment = EHorizontalAlignment.Center,
                VerticalAlignment = EVerticalAlignment.Top,
            });
            Children.Add(new DPadTouchButton("Down", "ArrowDown")
            {
                HorizontalAlignment = EHorizontalAlignment.Center,
                VerticalAlignment = EVerticalAlignment.Bottom,
            });
        }
    }
}
