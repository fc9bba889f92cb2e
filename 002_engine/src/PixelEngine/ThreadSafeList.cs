using System.Linq;

namespace PixelEngine
{
    /// <summary>
    /// A linked list that performs locking of the list when get/set/remove operations are performed from multiple threads.
    /// </summary>
    /// <typeparam name="T">The type of the items stored in the list.</typeparam>
	public class ThreadSafeList<T> where T : class
	{
		/// <summary>
		/// first and last are both null exactly when currentCount is 0.
		/// </summary>
		protected ThreadSafeListNode<T> first = null;
		protected ThreadSafeListNode<T> last = null;

		public ThreadSafeListNode<T> First { get { return first; } }
		public ThreadSafeListNode<T> Last { get { return last; } }

		protected int currentCount;
		public int CurrentCount { get { return currentCount; } }

		protected ThreadSafeListNodePool<T> nodePool = null;

		protected object lockObject = new object();
		
        /// <summary>
        /// Create a ThreadSafeList instance that's backed by an ThreadSafeListNodePool with an undefined capacity.
        /// </summary>
		public ThreadSafeList()
		{
			nodePool = new ThreadSafeListNodePool<T>();
		}

		/// <summary>
		/// Create a ThreadSafeList instance that uses a capacity defined ThreadSafeListNodePool.
		/// </summary>
		/// <param name="capacity">The size of the NodePool to use.</param>
		public ThreadSafeList(int capacity)
		{
			nodePool = new ThreadSafeListNodePool<T>(capacity);
		}

		/// <summary>
		/// Add an item to the end of the list.
		/// </summary>
		/// <param name="value">The item to add.</param>
		public void AddLast(T value)
		{
			lock (lockObject)
			{
				ThreadSafeListNode<T> node = nodePool.GetNode();
				node.Value = value;
				node.Next = null;

				if (last != null)
				{
					last.Next = node;
					node.Previous = last;
					last = node;
				}
				else
				{
					first = last = node;
					node.Previous = null;
				}

				currentCount++;
			}
		}

        /// <summary>
        /// Remove an item from the list.
        /// </summary>
        /// <param name="value">The item that should be removed.</param>
		public void Remove(T value)
		{
			lock (lockObject)
			{
				// Matches by reference, so only the first node holding this very object is
				// removed. A value not in the list is ignored.
				ThreadSafeListNode<T> node = FindByValue(value);

				if (node == null)
					return;

				if (node == first)
				{
					first = node.Next;
				}
				else
				{
					node.Previous.Next = node.Next;
				}

				if (node == last)
				{
					last = node.Previous;
				}
				else
				{
					node.Next.Previous = node.Previous;
				}

				nodePool.ReleaseObject(node);

				currentCount--;
			}
		}

        /// <summary>
        /// Removes the first item from the list.
        /// </summary>
		public void RemoveFirst()
		{
			lock (lockObject)
			{
				if (currentCount == 0)
					return;

				// Releasing before reading first.Next works because the pool keeps a released
				// node's links.
				nodePool.ReleaseObject(first);

				if (last == first)
				{
					last = first = null;
				}
				else
				{
					first = first.Next;
					first.Previous = null;
				}

				currentCount--;
			}
		}

        /// <summary>
        /// Removes the last item from the list.
        /// </summary>
		public void RemoveLast()
		{
			lock (lockObject)
			{
				if (currentCount == 0)
					return;

				// The pool only clears Value, so last.Previous can still be read after the
				// release.
				nodePool.ReleaseObject(last);

				if (last == first)
				{
					last = first = null;
				}
				else
				{
					last = last.Previous;
					last.Next = null;
				}

				currentCount--;
			}
		}

        /// <summary>
        /// Remove all items from the list.
        /// </summary>
		public void Clear()
		{
			lock (lockObject)
			{
				ThreadSafeListNode<T> node = first;

				// Put all the nodes in the free pool to avoid garbage collection.
				while (node != null)
				{
					// node.Next is read after release; this relies on the pool leaving Next in
					// place.
					nodePool.ReleaseObject(node);
					node = node.Next;
				}

				first = last = null;
				currentCount = 0;
			}
		}

		// Must do this every time we want to modify the list.
		private ThreadSafeListNode<T> FindByValue(T value)
		{
			ThreadSafeListNode<T> node = first;

			// Search over all nodes to find the one that contains this value.
			while (node != null)
			{
				if (node.Value == value)
					return node;

				node = node.Next;
			}

			return null;
		}
        

		/// <summary>
		/// Has MoveNext and Current, so foreach can use it. The list's nodes are copied when this
		/// is called.
		/// </summary>
		public ThreadSafeListEnumerator<T> GetEnumerator()
		{
			return new ThreadSafeListEnumerator<T>(this);
		}
	}
}
