/*
 * The player actor: a MovingActor that holds at most one inventory item, or none while Item is
 * null.
 */
namespace AdventureLib
{
    public class AdventurePlayer : MovingActor
    {
        InventoryItem item;
        public InventoryItem Item
        {
            get { return item; }
            set { item = value; }
        }
    }
}
