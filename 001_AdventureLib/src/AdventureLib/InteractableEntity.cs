/*
 * Base for room objects that can be acted on. It passes "Interactable" to the base AddedToGame,
 * and subclasses supply the ActionString label and override Interact, which does nothing here.
 */
using PixelEngine;

namespace AdventureLib
{
    public class InteractableEntity : RoomObject
    {
        string actionString;
        public virtual string ActionString
        {
            get { return actionString; }
            set { actionString = value; }
        }

        public override void AddedToGame()
        {
            base.AddedToGame("Interactable");
        }

        public virtual void Interact(PixEntity entity)
        {

        }
    }
}
