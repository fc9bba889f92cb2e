/*
 * Adapts the generic pool to the non-generic IPixObjectPool. Release converts with as, so the
 * object passed in must be a T.
 */
namespace PixelEngine
{
    public class PixObjectPool<T> : ObjectPool<T>, IPixObjectPool where T : PixObject, new()
    {
        public PixObjectPool(int size) : base(size) { }
        public PixObject ObtainPixObject()
        {
            return ObtainObject();
        }
        public void ReleasePixObject(PixObject obj)
        {
            ReleaseObject(obj as T);
        }
    }
}
