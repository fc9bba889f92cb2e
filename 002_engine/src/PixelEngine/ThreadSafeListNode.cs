using System;
using System.Collections.Generic;

namespace PixelEngine
{
    /// <summary>
    /// A node of a ThreadSafeList.
    /// </summary>
    /// <typeparam name="T">The type of the items stored in the list.</typeparam>
    public class ThreadSafeListNode<T> where T : class
    {
        public T Value;
        public ThreadSafeListNode<T> Next;
        public ThreadSafeListNode<T> Previous;
    }

    /// <summary>
    /// Keeps released nodes for reuse, to avoid garbage collection.  A released node keeps its Next link,
    /// so that a walk over the list may go on past it.
    /// </summary>
    /// <typeparam name="T">The type of the items stored in the list.</typeparam>
    public class ThreadSafeListNodePool<T> where T : class
    {
        private Stack<ThreadSafeListNode<T>> freeNodes = new Stack<ThreadSafeListNode<T>>();

        public ThreadSafeListNodePool()
        {
        }

        public ThreadSafeListNodePool(int capacity)
        {
            // Pre-filled so the first capacity additions allocate nothing. Capacity is not a
            // limit, since GetNode allocates when the stack is empty.
            for (int i = 0; i < capacity; ++i)
            {
                freeNodes.Push(new ThreadSafeListNode<T>());
            }
        }

        public ThreadSafeListNode<T> GetNode()
        {
            lock (freeNodes)
            {
                return freeNodes.Count > 0 ? freeNodes.Pop() : new ThreadSafeListNode<T>();
            }
        }

        public void ReleaseObject(ThreadSafeListNode<T> node)
        {
            lock (freeNodes)
            {
                // Clearing Value lets the item be collected and lets an enumerator see that the
                // node was released. Next and Previous are left as they were.
                node.Value = null;
                freeNodes.Push(node);
            }
        }
    }

    /// <summary>
    /// Enumerates the items a ThreadSafeList held when the enumeration began.  Items may be added or removed
    /// while enumerating: an item removed before it is reached is skipped, an item added is left for the next enumeration.
    /// </summary>
    /// <typeparam name="T">The type of the items stored in the list.</typeparam>
    public class ThreadSafeListEnumerator<T> : IDisposable where T : class
    {
        /// <summary>
        /// Nodes and their values as they stood at construction. MoveNext compares them to spot
        /// nodes released since.
        /// </summary>
        private List<ThreadSafeListNode<T>> nodes = new List<ThreadSafeListNode<T>>();
        private List<T> values = new List<T>();
        /// <summary>
        /// Starts before the first item; Current is only valid after MoveNext has returned true.
        /// </summary>
        private int index = -1;

        public ThreadSafeListEnumerator(ThreadSafeList<T> list)
        {
            for (ThreadSafeListNode<T> node = list.First; node != null; node = node.Next)
            {
                nodes.Add(node);
                values.Add(node.Value);
            }
        }

        public T Current
        {
            get { return values[index]; }
        }

        public bool MoveNext()
        {
            // A node whose value changed was released (and maybe reused) since the enumeration began.
            do
            {
                index++;
            } while (index < nodes.Count && nodes[index].Value != values[index]);

            return index < nodes.Count;
        }

        public void Dispose()
        {
        }
    }
}
