/*
 * Always-open surface for placing an item, like the other tables. It also turns its own collision
 * off while it holds an item and back on once the item is removed.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using AdventureLib;

namespace Alone
{
	public class EndTable : ItemContainer
    {
		public EndTable()
		{
            this.Animation = new PixelEngine.PixAnimation(PixelEngine.PixGame.Instance.GetImage("EndTable"), 15 * PixelEngine.PixGame.PixelScale, 7 * PixelEngine.PixGame.PixelScale);
			Animation.AddSequence("Stand", new int[] { 0 }, 0, false);

            this.Open = true;
            this.ItemXOffset = PixelEngine.PixGame.PixelScale * 4;
            this.ItemYOffset = PixelEngine.PixGame.PixelScale * 1;
		}

		public override string GetItemInteractText(InventoryItem item)
		{
			return "Put " + item.Name + " on table";
		}

		public override void AddedToGame()
		{
			base.AddedToGame();
			Animation.PlaySequence("Stand");
		}

        /// <summary>
        /// Collision changes only when the base call succeeds, so a refused add leaves the table
        /// solid.
        /// </summary>
        public override bool AddItem(InventoryItem item, bool force)
        {
            if (base.AddItem(item, force))
            {
                CollisionEnabled = false;
                return true;
            }
            return false;
        }

        /// <summary>
        /// A failed removal keeps collision off, matching the item still sitting on the table.
        /// </summary>
        public override bool RemoveItem(bool force)
        {
            if (base.RemoveItem(force))
            {
                CollisionEnabled = true;
                return true;
            }
            return false;
        }
    }
}
