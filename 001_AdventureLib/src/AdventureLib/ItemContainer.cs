/*
 * Holds at most one InventoryItem, accepting it only while open and when it is small enough, and
 * shows it resting on top of itself. ItemInteract routes through AddItem, which takes the item
 * from the player's hand, records its depth and calls PlaceItem to position it and add it to the
 * game. RemoveItem undoes the link and restores the recorded depth.
 */
using PixelEngine;

namespace AdventureLib
{
    public class ItemContainer : ItemInteractableEntity
    {
        /// <summary>
        /// Depth the current item had before being placed, restored by RemoveItem.
        /// </summary>
        private float oldItemDepth;
        bool _open;
        InventoryItem _item;
        int _maxItemSize;
        float _itemXOffset;
        float _itemYOffset;
        float _itemDepth;
        System.Action _onAddItem;

        public bool Open
        {
            get => _open;
            set => _open = value;
        }
        public InventoryItem Item
        {
            get => _item;
            set => _item = value;
        }
        public int MaxItemSize
        {
            get => _maxItemSize;
            set => _maxItemSize = value;
        }
        public float ItemXOffset
        {
            get => _itemXOffset;
            set => _itemXOffset = value;
        }
        public float ItemYOffset
        {
            get => _itemYOffset;
            set => _itemYOffset = value;
        }
        public float ItemDepth
        {
            get => _itemDepth;
            set => _itemDepth = value;
        }
        public System.Action OnAddItem
        {
            get => _onAddItem;
            set => _onAddItem = value;
        }
        public ItemContainer()
        {
            Open = false;
            MaxItemSize = 1;
            ItemDepth = 0.35f;
        }
        /// <summary>
        /// Offers item placement only when open and empty.
        /// </summary>
        public override bool CanItemInteract(InventoryItem item)
        {
            return Open && Item == null;
        }
        public override string GetItemInteractText(InventoryItem item)
        {
            return "Place " + item.Name;
        }
        public override bool ItemInteract(InventoryItem item)
        {
            return AddItem(item, false);
        }
        /// <summary>
        /// Rejects a second item and items that are too large; when closed, force attaches the item
        /// without placing it or adding it to the game, and no callback runs.
        /// </summary>
        public virtual bool AddItem(InventoryItem item, bool force)
        {
            if (null != Item)
                return false;
            if (item.Size > MaxItemSize)
            {
                AdventureGame.Instance.Player.SayText("That won't fit!", 2);
                return false;
            }
            oldItemDepth = item.Depth;
            if (false == Open)
            {
                if (force)
                {
                    Item = item;
                    Item.Container = this;
                    return true;
                }
                else
                    return false;
            }
            // Only an item in the player's hand is taken from it and plays its sound.
            if (null != AdventureGame.Instance.Player && AdventureGame.Instance.Player.Item == item)
            {
                AdventureGame.Instance.Player.Item = null;
                PixGame.Instance.PlaySound(item.Sound);
            }
            Item = item;
            Item.Container = this;
            PlaceItem();
            if (null != OnAddItem)
                OnAddItem();
            return true;
        }
        /// <summary>
        /// Expects Item to be set; a closed container only releases it when forced.
        /// </summary>
        public virtual bool RemoveItem(bool force)
        {
            if (Open || force)
            {
                Item.Depth = oldItemDepth;
                Item.Container = null;
                Item = null;
                return true;
            }
            return false;
        }
        protected void PlaceItem()
        {
            Item.Gravity = 0;
            Item.DX = 0;
            Item.DY = 0;
            Item.Depth = ItemDepth;
            Item.X = X + ItemXOffset;
            // Puts the item's bottom at the container's top plus the offset: container Y 100, item
            // height 20 and offset 0 give item Y 80.
            Item.Y = Y - Item.Height + ItemYOffset;
            PixGame.Instance.AddObject(Item);
        }
    }
}
