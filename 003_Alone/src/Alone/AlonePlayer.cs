/*
 * Drives the player character: walking with friction, tracking what it overlaps, showing the
 * action prompts, and using the Interact and Item buttons to interact, pick up, use or drop a
 * carried item. Each Update records the velocity, applies friction and input, and picks the walk
 * animation from any change of direction. It then refreshes three collision references, which
 * UpdateContext reads to build the prompt text. ControllingCar freezes all of this while an RCCar
 * is in the game; RCCar sets and clears that flag and returns the car as the carried Item when it
 * is removed.
 */
using System;
using System.Collections.Generic;
using PixelEngine;
using AdventureLib;

namespace Alone
{
    public class AlonePlayer : AdventurePlayer
    {
        #region Properties

        /// <summary>
        /// While true, Update returns early: the player neither moves nor interacts and is offered
        /// only picking the car back up.
        /// </summary>
        public bool ControllingCar { get; set; }

        /// <summary>
        /// What am I on top of or next to.
        /// </summary>
        private InteractableEntity collidingEntity;

        /// <summary>
        /// What item am I on top of or next to.
        /// </summary>
        private ItemInteractableEntity collidingItemInteractableEntity;

        /// <summary>
        /// What item am I on top of or next to.
        /// </summary>
        private InventoryItem collidingItem;

        /// <summary>
        /// Added to DX on each frame a direction is held. With 0.8 friction, DX settles where DX =
        /// 0.8 * DX + 9s, which is 45 * PixelScale (s = PixelScale).
        /// </summary>
        private float RunSpeed = 9 * PixGame.PixelScale;

        public AlonePlayer()
        {
            // Frames are 7 by 12 pixels, scaled. The walk sequences loop and take Step as their
            // callback, which plays the footstep sound.
            Animation = new PixAnimation(PixGame.Instance.GetImage("Girl"), 7 * PixGame.PixelScale, 12 * PixGame.PixelScale);
            Animation.AddSequence("Stand", new int[] { 0 }, 0, false);
            Animation.AddSequence("WalkLeft", new int[] { 0, 1 }, 0, true, Step);
            Animation.AddSequence("WalkRight", new int[] { 2, 3 }, 0, true, Step);
            Animation.AddSequence("ControlCar", new int[] { 4 }, 0, false, Step);

            this.TextBubble.TextColor = PixColor.Yellow;

            this.Depth = 0.2f;
        }

        public override void AddedToGame()
        {
            base.AddedToGame("Player");

            // Places the player just before the current last entry of the kitten's target list,
            // not at the end.
            Kitten.Targets.Insert(Kitten.Targets.Count - 1, this);
        }

        public override void RemovedFromGame()
        {
            base.RemovedFromGame();

            // The references are cleared before UpdateContext, so the prompt drops any Take or
            // Drop text that belonged to this player.
            collidingEntity = null;
            collidingItemInteractableEntity = null;
            collidingItem = null;
            Item = null;
            UpdateContext();

            Kitten.Targets.Remove(this);
        }

        private void Step()
        {
            PixGame.Instance.PlaySound("Step");
        }

        /// <summary>
        /// Sets the context for what the player is on top of or next to.
        /// </summary>
        public void UpdateContext()
        {
            // Builds two prompts. The action prompt is the overlapped entity's ActionString. The
            // item prompt is chosen in this order: use the held item on an item-interactable, take
            // a pickable item, or drop the held item.
            string actionString = null;
            string itemActionString = null;

            // Interaction and Take prompts are offered only when standing still. While moving,
            // only the Drop fallback below can appear.
            if (DX == 0)
            {
                if (collidingEntity != null)
                {
                    actionString = collidingEntity.ActionString;
                }

                // Holding an item that the overlapped target accepts hides any Take prompt for an
                // item on the floor.
                if (Item != null && collidingItemInteractableEntity != null && collidingItemInteractableEntity.CanItemInteract(Item))
                {
                    if (collidingItemInteractableEntity.CanItemInteract(Item))
                    {
                        itemActionString = collidingItemInteractableEntity.GetItemInteractText(Item);
                    }
                }
                else if (collidingItem != null && collidingItem.CanPickup())
                {
                    // An item inside a closed container cannot be taken.
                    if (collidingItem.Container == null || collidingItem.Container.Open)
                    {
                        itemActionString = "Take " + collidingItem.Name;
                    }
                }
            }
            // Applies even while moving, so a carried item always shows some item prompt.
            if (itemActionString == null && Item != null)
            {
                itemActionString = "Drop " + Item.Name;
            }

            AloneGame.Instance.SetActionContext(actionString, itemActionString);
        }

        public override void Update(float secondsElapsed)
        {
            // While in car mode the player never reaches base.Update or the walking code. The only
            // thing checked is whether the player overlaps the car.
            if (ControllingCar)
            {
                var car = PixGame.Instance.CheckCollision(this, "RCCar") as RCCar;
                if (car != null)
                {
                    AloneGame.Instance.SetActionContext(null, "Pick Up Car");

                    if (PixGameBase.InputManager.WasPressed("Item"))
                    {
                        // Removing the car runs RCCar.RemovedFromGame, which clears ControllingCar
                        // and sets Item to the car's item form.
                        PixGame.Instance.RemoveObject(car);
                        return;
                    }
                }
                else
                {
                    AloneGame.Instance.SetActionContext(null, null);
                }

                return;
            }

            // Velocity before base.Update and friction. The direction checks below compare against
            // it to start a walk sequence only when the direction changes.
            float dxFromNothing = DX;
            base.Update(secondsElapsed);

            // Friction!
            DX *= 0.8f;
            // Speeds below 6s snap to zero. Released from 45s, DX falls to 36s, 28.8s, 23.04s and
            // so on, reaching zero once it drops under 6s.
            if (DX != 0 && Math.Abs(DX) < PixGame.PixelScale * 6)
            {
                DX = 0;
            }

            float dx = 0;
            if (PixGameBase.InputManager.IsDown("Right"))
            {
                dx = RunSpeed;
            }
            else if (PixGameBase.InputManager.IsDown("Left"))
            {
                dx = -RunSpeed;
            }

            DX += dx;

            if (DX > 0 && dxFromNothing <= 0)
            {
                Animation.PlaySequence("WalkRight");
            }
            if (DX < 0 && dxFromNothing >= 0)
            {
                Animation.PlaySequence("WalkLeft");
            }

            // Stopping refreshes the prompts, because UpdateContext offers interactions only when
            // DX is 0.
            if (DX == 0 && dxFromNothing != 0)
            {
                UpdateContext();
            }

            // Animation rate follows speed: at the 45s steady speed the sequence runs at 0.9 *
            // PixelScale.
            Animation.CurrentSequence.AnimationSpeed = Math.Abs(DX) * 0.02f;

            var item = PixGame.Instance.CheckCollision(this, "InventoryItem") as InventoryItem;

            var interacting = PixGame.Instance.CheckCollision(this, "Interactable") as InteractableEntity;

            InteractableEntity newCollidingEntity = null;

            // An interactable inventory item on the floor takes priority over any other
            // Interactable entity for the Interact button.
            if (item != null && item.IsInteractable)
            {
                // If there's an item, interact with that first.
                newCollidingEntity = item;
            }
            if (newCollidingEntity == null)
            {
                // Otherwise, check to see if there's an entity.
                newCollidingEntity = interacting;
            }

            ItemInteractableEntity newCollidingItemInteractableEntity = null;

            // Item-use targets come only from the Interactable collision, never from the floor
            // item.
            if (interacting != null && interacting is ItemInteractableEntity)
            {
                newCollidingItemInteractableEntity = interacting as ItemInteractableEntity;
            }

            if (collidingEntity != newCollidingEntity)
            {
                collidingEntity = newCollidingEntity;
            }

            if (collidingItem != item)
            {
                collidingItem = item;
            }

            if (collidingItemInteractableEntity != newCollidingItemInteractableEntity)
            {
                collidingItemInteractableEntity = newCollidingItemInteractableEntity;
            }

            // A closed side door blocks movement toward its horizontal centre from either side.
            if (collidingEntity is Alone.SideDoor && !((SideDoor)collidingEntity).Open)
            {
                if (X < collidingEntity.X + collidingEntity.Width / 2 && DX > 0)
                {
                    DX = 0;
                }
                if (X > collidingEntity.X + collidingEntity.Width / 2 && DX < 0)
                {
                    DX = 0;
                }
            }

            // Speech repeats on every frame of overlap, and only leftward motion is blocked.
            if (collidingEntity is Alone.Furnace)
            {
                SayText("I could squeeze back there,\nbut Ick! Too dirty for me!", 1.0f);
                if (DX < 0)
                {
                    DX = 0;
                }
            }

            UpdateContext();

            if (PixGameBase.InputManager.WasPressed("Interact"))
            {
                if (collidingEntity != null)
                {
                    collidingEntity.Interact(this);

                    // Interact may change the entity's state or text, so the prompts are rebuilt
                    // at once.
                    UpdateContext();
                }
            }

            if (PixGameBase.InputManager.WasPressed("Item"))
            {
                if (Item != null)
                {
                    // With an item in hand, the Item button uses it on a willing target, otherwise
                    // refuses when something pickable is underfoot, and otherwise drops it.
                    bool interactWithItem = (collidingItemInteractableEntity != null && Item != null && collidingItemInteractableEntity.CanItemInteract(Item));
                    if (interactWithItem)
                    {
                        collidingItemInteractableEntity.ItemInteract(Item);
                        // Must have item interaction first, because collidingItem might be a container.
                        UpdateContext();
                    }
                    else if (collidingItem != null && collidingItem.CanPickup())
                    {
                        SayText("My hands are full!", 2.0f);
                    }
                    else if (Item != null)
                    {
                        DropItem();
                    }

                }
                else if (collidingItem != null && collidingItem.CanPickup())
                {
                    // Pick up the thing!
                    if (collidingItem.Container != null)
                    {
                        // A contained item is taken only if its container's RemoveItem(false)
                        // reports success. Otherwise Item stays null.
                        if (collidingItem.Container.RemoveItem(false))
                        {
                            Item = collidingItem;
                        }
                    }
                    else
                    {
                        Item = collidingItem;
                    }

                    // Item was null on entry to this branch, so a non-null value here means the
                    // pickup succeeded.
                    if (Item != null)
                    {
                        // A carried item is removed from the world until DropItem adds it back.
                        PixGame.Instance.RemoveObject(Item);
                        PixGame.Instance.PlaySound(Item.Sound);
                    }
                }
            }
        }

        /// <summary>
        /// Throws the carried item back into the world from 3 scaled pixels right of and below the
        /// player's position, then empties the hand. It does nothing when no item is held.
        /// </summary>
        public void DropItem()
        {
            if (Item != null)
            {
                PixGame.Instance.PlaySound(Item.Sound);

                Item.X = X + PixGame.PixelScale * 3;
                Item.Y = Y + PixGame.PixelScale * 3;
                Item.DX = PixGame.PixelScale * 15;

                // In the laundry room the item always goes right at the fixed 15s speed. Elsewhere
                // it follows the facing direction and inherits the player's velocity, so walking
                // right at 45s gives 60s.
                if (!(Room is Alone.LaundryRoom))
                {
                    if (Animation.CurrentSequence.Name == "WalkLeft")
                    {
                        Item.DX = -Item.DX;
                    }

                    Item.DX += DX;
                }

                // A negative DY tosses the item in the opposite direction to positive Y while
                // gravity is restored.
                Item.DY = PixGame.PixelScale * -30;

                Item.Gravity = Item.BaseGravity;
                // The item's floor is set to the player's bottom edge.
                Item.FloorLevel = Y + Height;
                Item.Room = AloneGame.Instance.CurrentRoom;
                PixGame.Instance.AddObject(Item);
                Item = null;
            }
        }

        #endregion
    }
}
