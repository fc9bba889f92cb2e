/*
 * Adds an open/closed state that interaction toggles, with an animation sequence for each state
 * and a click sound. Closing removes the held item from the game but keeps it in Item, and opening
 * places it again, so the contents persist across toggles.
 */
using PixelEngine;

namespace AdventureLib
{
    public class OpenableContainer : ItemContainer
    {
        private string _name;
        private string _openAnimationSequence;
        private string _closedAnimationSequence;
        public string Name
        {
            get => _name;
            set => _name = value;
        }
        public string OpenAnimationSequence
        {
            get => _openAnimationSequence;
            set => _openAnimationSequence = value;
        }
        public string ClosedAnimationSequence
        {
            get => _closedAnimationSequence;
            set => _closedAnimationSequence = value;
        }
        /// <summary>
        /// The prompt names the action the next interaction will perform.
        /// </summary>
        public override string ActionString => (Open ? "Close " : "Open ") + Name;
        public OpenableContainer() : base()
        {
            OpenAnimationSequence = "Open";
            ClosedAnimationSequence = "Closed";
        }
        public override string GetItemInteractText(InventoryItem item)
        {
            // A closed container offers no item prompt.
            if (!Open)
                return null;
            return "Put " + item.Name + " in " + Name;
        }
        public override void AddedToGame()
        {
            // Starts in the closed look, matching Open being false from the base constructor.
            base.AddedToGame();
            Animation.PlaySequence(ClosedAnimationSequence);
        }
        public override void Interact(PixEntity entity)
        {
            base.Interact(entity);
            if (Open)
            {
                CloseContainer();
            }
            else
            {
                OpenContainer();
            }
            PixGame.Instance.PlaySound("Click");
        }
        public virtual void OpenContainer()
        {
            Animation.PlaySequence(OpenAnimationSequence);
            if (Item != null)
            {
                // Re-adds the stored item, including one attached by a forced AddItem while
                // closed.
                PlaceItem();
            }
            Open = true;
        }
        public virtual void CloseContainer()
        {
            Animation.PlaySequence(ClosedAnimationSequence);
            if(Item != null)
            {
                PixGame.Instance.RemoveObject(Item);
            }
            Open = false;
        }
    }
}
