using System;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;  
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;

namespace PixelEngine
{
    /// <summary>
    /// A menu, built off of a simple VerticalStack, that allows users to select items using
    /// the keyboard or arrow keys.
    /// </summary>
    public class UIMenu : VerticalStack
    {
        protected int selectedIndex = 0;
        /// <summary>
        /// The currently selected item.  None of the UIElements will have focus,
        /// so the controller must track selection.  This can be set externally as well.
        /// </summary>
        public int SelectedIndex { get { return selectedIndex; } set { selectedIndex = value; } }

        public override  void HandleInput(PixInputManager inputManager)
        {
            // The selected item gets the input before navigation, so it acts on the selection as
            // it was when the button was pressed.
            children[selectedIndex].HandleInput(inputManager);

            if (inputManager.WasPressed("MenuNext"))
            {
                // Steps past hidden items. If no child is visible, the loop stops after one step
                // instead of spinning forever.
                do
                {
                    SelectIndex(selectedIndex + 1);
                } while(Children[selectedIndex].Visible == false && children.Any(child => child.Visible));
            }

            if (inputManager.WasPressed("MenuPrevious"))
            { 
                do
                {
                    SelectIndex(selectedIndex - 1);
                } while (Children[selectedIndex].Visible == false && children.Any(child => child.Visible));
            }
        }
        public void SelectIndex(int index)
        {
            SelectIndex(index, true);
        }

        public void SelectIndex(int index, bool userInitiated)
        {
            // Wraps only one step past either end: Count becomes 0 and -1 becomes the last index.
            if (index == children.Count)
                index = 0;

            if (index < 0)
                index = children.Count - 1;

            // Called before selectedIndex is updated, so an override still sees the old value in
            // the field as well as in oldIndex.
            SelectionChanged(selectedIndex, index, userInitiated);
            selectedIndex = index;
        }

        public virtual void SelectionChanged(int oldIndex, int newIndex, bool userInitiated) { }
    }
}
