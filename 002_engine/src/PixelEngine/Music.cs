using Microsoft.Xna.Framework.Media;

namespace PixelEngine
{
    /// <summary>
    /// Represents a single song.
    /// </summary>
    public class PixMusic
    {
        private string name;
        private Song music;

        public Song Music { get { return music; } }

        /// <summary>
        /// Create a PixMusic instance.
        /// </summary>
        /// <param name="name">The name of the song.</param>
        /// <param name="music">The XNA song instance.</param>
        public PixMusic(string name, Song music)
        {
            this.name = name;
            this.music = music;
        }
    }
}
