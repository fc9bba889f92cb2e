using System;

namespace PixelEngine
{
    /// <summary>
    /// A variant of the ThreadSafeList that exposes the AddSorted method that uses the IComparable instance
    /// given by the list item to best decide on where to add the item to the linked list.
    /// </summary>
    /// <typeparam name="T">The type of the items stored in the list. This <code>MUST</code> implement the <code>IComparable</code> interface.</typeparam>
	public class OrderedThreadSafeList<T> : ThreadSafeList<T> where T : class, IComparable
	{
        /// <summary>
        /// Adds a new item to the linked list and adjusts the position of @value based on the IComparable instance.
        /// </summary>
        /// <param name="value">The item to add to the list.</param>
		public void AddSorted(T value)
		{
			// Uses the base list's lock, so sorted inserts exclude other list operations on the
			// same list.
			lock (lockObject)
			{
				ThreadSafeListNode<T> node = nodePool.GetNode();
				// A pooled node may carry old links, so Next is reset and Previous is set below.
				node.Value = value;
				node.Next = null;

				ThreadSafeListNode<T> iter = first;
				ThreadSafeListNode<T> previous = null;

				// Keeps descending order. A new item goes before the first item not greater than
				// it, so it precedes equal items. Example: adding 5 to 9, 5, 2 places it between 9
				// and the old 5.
				while (iter != null && iter.Value.CompareTo(value) > 0)
				{
					previous = iter;
					iter = iter.Next;
				}

				node.Next = iter;
				node.Previous = previous;

				// An item placed at the end becomes last, and one at the front becomes first. In
				// an empty list the node is both.
				if (node.Next != null)
				{
					node.Next.Previous = node;
				}
				else
				{
					last = node;
				}

				if (node.Previous != null)
				{
					node.Previous.Next = node;
				}
				else
				{
					first = node;
				}

				this.currentCount++;
			}
		}
	}
}
