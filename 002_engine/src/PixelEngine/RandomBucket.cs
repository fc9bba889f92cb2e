/*
 * Draws items without replacement from a weighted bag. Add puts copies of a value into the choose
 * list, and Choose moves a random entry into the discard list. When the choose list is empty the
 * two lists swap, so every entry returns for the next cycle. Reset returns discarded entries
 * early, and Clear empties both lists.
 */
using System;
using System.Collections.Generic;

namespace PixelEngine
{
	public class RandomBucket<T>
	{
		PixRandom random;
		public RandomBucket() : this(new PixRandom()) { }
		List<T> chooseList = new List<T>();
		List<T> discardList = new List<T>();
		
		public RandomBucket(PixRandom random)
		{
			this.random = random;
		}
		
		public void  SetSeed(uint seed)
		{
			random.SetSeed(seed);
		}
		
		/// <summary>
		/// Example: Add(a, 3).Add(b, 1) gives four entries, so each cycle of four draws yields a
		/// three times and b once.
		/// </summary>
		public RandomBucket<T> Add(T value, int number)
		{
			for (int i=0; i<number; ++i) chooseList.Add(value);
			return this;
		}
		
		public T Choose()
		{
            // swap chooseList and discardList
			if (chooseList.Count == 0)
			{
                List<T> temp = chooseList;
                chooseList = discardList;
                discardList = temp;
			}
				
			int index = random.Next(chooseList.Count);
			T choice = chooseList[index];
			chooseList.RemoveAt(index);
			discardList.Add(choice);
			return choice;
		}
		
		public void Clear()
		{
			chooseList.Clear();
			discardList.Clear();
		}
		
		public void Reset()
		{
            foreach (T i in discardList)
            {
                chooseList.Add(i);
            }
			discardList.Clear();
		}
		
		public int ChooseCount()
		{
			return chooseList.Count;
		}
	}

    /// <summary>
    /// Each cycle of two draws yields one true and one false, in random order.
    /// </summary>
    public class BoolBucket : RandomBucket<bool>
    {
        public BoolBucket(PixRandom random) : base(random)
        {
            Add(true, 1);
            Add(false, 1);
        }
    }
}
