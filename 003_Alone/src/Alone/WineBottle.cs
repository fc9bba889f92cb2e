/*
 * An inventory item named Wine Bottle that also sets its Sound to "WineBottle".
 */
using AdventureLib;
using PixelEngine;

namespace Alone
{
    public class WineBottle : InventoryItem
    {
        public WineBottle() : base("WineBottle")
        {
            Sound = "WineBottle";
            Name = "Wine Bottle";
        }
    }
}
