/*
 * An inventory item named Steak, passing "Steak" to its base constructor.
 */
using AdventureLib;
using PixelEngine;

namespace Alone
{
    public class Steak : InventoryItem
    {
        public Steak()
            : base("Steak")
        {
            Name = "Steak";
        }
    }
}
