/*
 * Adds item-use hooks for subclasses. By default no item is accepted, no item text is offered, and
 * ItemInteract reports false.
 */
namespace AdventureLib
{
    public class ItemInteractableEntity : InteractableEntity
    {
        public virtual bool CanItemInteract(InventoryItem item)
        {
            return false;
        }

        public virtual string GetItemInteractText(InventoryItem item)
        {
            return null;
        }

        public virtual bool ItemInteract(InventoryItem item)
        {
            return false;
        }
    }
}
