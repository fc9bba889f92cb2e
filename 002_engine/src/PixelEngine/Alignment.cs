/*
 * Placement choices for each axis: either edge, centered, or stretched; values match across both
 * enums.
 */
namespace PixelEngine
{
    public enum EHorizontalAlignment
    {
        Left = 0,
        Right = 1,
        Center = 2,
        Stretch = 3,
    }

    public enum EVerticalAlignment
    {
        Top = 0,
        Bottom = 1,
        Center = 2,
        Stretch = 3,
    }
}
