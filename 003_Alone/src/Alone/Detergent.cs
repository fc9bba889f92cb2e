/*
 * An inventory item named Box of Detergent, passing "Detergent" to its base constructor.
 */
using AdventureLib;
using PixelEngine;

namespace Alone
{
	public class Detergent : InventoryItem
	{
		public Detergent()
            : base("Detergent")
		{
            Name = "Box of Detergent";
		}
	}
}
