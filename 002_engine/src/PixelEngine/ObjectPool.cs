/*
 * Recycles instances of T kept in a ThreadSafeList. ObtainObject takes the first pooled item, or
 * builds a new one when the pool is empty, and calls Initialize on either before returning it. So
 * objects are reset when reused, not when released, and released objects go to the end of the
 * list.
 */
namespace PixelEngine
{
    public class ObjectPool<T> where T : class, IInitializable, new()
    {
        private ThreadSafeList<T> pool = new ThreadSafeList<T>();

        public ObjectPool() { }

        public ObjectPool(int size)
        {
            for (int i = 0; i < size; ++i)
            {
                pool.AddLast(new T());
            }
        }

        public T ObtainObject()
        {
            T obj;
            if (pool.CurrentCount > 0)
            {
                obj = pool.First.Value;
                pool.RemoveFirst();
            }
            else
            {
                obj = new T();
            }

            obj.Initialize();
            return obj;
        }

        public void ReleaseObject(T obj)
        {
            pool.AddLast(obj);
        }
    }
}
