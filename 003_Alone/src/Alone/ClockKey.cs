/*
 * An inventory item named Clock Key, passing "Key" to its base constructor.
 */
using AdventureLib;
using PixelEngine;

namespace Alone
{
	public class ClockKey : InventoryItem
	{
		public ClockKey()
            : base("Key")
		{
            Name = "Clock Key";
		}
	}
}
