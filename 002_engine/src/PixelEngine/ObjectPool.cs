using System;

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
                pool.AddLast(Activator.CreateInstance(typeof(T)) as T);
            }
        }

        public T ObtainObject()
        {
            T obj;
            obj = default(T);
            if (pool.CurrentCount > 0)
            {
                obj = pool.First.Value;
                pool.RemoveFirst();
            }
            else
            {
                obj = Activator.CreateInstance(typeof(T)) as T;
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
