namespace PixelEngine
{
    /// <summary>
    /// An alpha-channel mask that solely represents the alpha values of a PixImage.
    /// </summary>
    public class PixMask
    {
        private PixColor[] maskData;
        private int maskSpan;
        private int maskOffsetX;
        private int maskOffsetY;

        /// <summary>
        /// Returned directly, so changes by a caller alter this mask.
        /// </summary>
        public PixColor[] MaskData { get { return maskData; } }
        public int MaskSpan { get { return maskSpan; } }
        public int MaskOffsetX { get { return maskOffsetX; } set { maskOffsetX = value; } }
        public int MaskOffsetY { get { return maskOffsetY; } set { maskOffsetY = value; } }

        /// <summary>
        /// Create a PixMask instance.
        /// </summary>
        /// <param name="image">The PixImage instance that represents the mask.</param>
        public PixMask(PixImage image)
        {
            // The span is the row width used to index the flat color array, taken from
            // ActualWidth.
            maskSpan = image.ActualWidth;
            // Offsets start at zero until set.
            maskData = image.CacheData();
        }
    }
}
