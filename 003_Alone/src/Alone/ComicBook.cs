/*
 * An inventory item named Comic Book, passing "ComicBook" to its base constructor.
 */
using AdventureLib;
using PixelEngine;

namespace Alone
{
	public class ComicBook : InventoryItem
	{
		public ComicBook()
            : base("ComicBook")
		{
            Name = "Comic Book";
		}
	}
}
