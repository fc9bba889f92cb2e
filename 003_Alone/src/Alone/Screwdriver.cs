/*
 * An inventory item named Screwdriver, passing the same string to its base constructor.
 */
using AdventureLib;
using PixelEngine;

namespace Alone
{
    public class Screwdriver : InventoryItem
    {
        public Screwdriver()
            : base("Screwdriver")
        {
            Name = "Screwdriver";
        }
    }
}
