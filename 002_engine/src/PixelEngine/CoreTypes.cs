/*
 * Small contracts shared across the engine: drawing, one-time initialization, per-frame update by
 * elapsed seconds, and obtaining and releasing pooled PixObjects.
 */
namespace PixelEngine
{
    public interface IDrawable
    {
        void Draw();
    }

    public interface IInitializable
    {
        void Initialize();
    }

    public interface IUpdateable
    {
        void Update(float secondsElapsed);
    }

    public interface IPixObjectPool
    {
        PixObject ObtainPixObject();
        void ReleasePixObject(PixObject obj);
    }

    /// <summary>
    /// Same signature as IUpdateable.Update, so that method can be assigned to it.
    /// </summary>
    public delegate void UpdateAction(float secondsElapsed);

    internal struct TilePosition
    {
        public int X;
        public int Y;
        public int TX;
        public int TY;
    }
}
