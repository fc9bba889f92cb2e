using PixelEngine;

namespace AdventureLib
{
    /// <summary>
    /// The game's particles: squares of one game pixel, drawn from the single white pixel image
    /// (the wrapping sampler repeats it over the whole square) and tinted by each particle's color.
    /// </summary>
    public class PixelParticleSystem : PixParticleSystem
    {
        public PixelParticleSystem(int pixelSize, int initialSize)
            : base(PixGame.Instance.SingleWhitePixelImage, pixelSize, pixelSize, initialSize)
        {
        }
    }
}
