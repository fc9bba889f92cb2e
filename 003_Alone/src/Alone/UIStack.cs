/*
 * Keeps a stack of UI elements and shows only the top one as the wrapper's Child. Pushing, popping
 * and clearing each reset Child and flag the interface for a new layout.
 */
using System.Collections.Generic;
using PixelEngine;

namespace Alone
{
    public class UIStack : UIElementWrapper
    {
        protected Stack<UIElement> elementStack = new Stack<UIElement>();

        public UIElement ActiveElement
        {
            // Stack.Peek throws InvalidOperationException on an empty stack, for example after
            // Clear.
            get { return elementStack.Peek(); }
        }

        public void Clear()
        {
            elementStack.Clear();
            Child = null;

            PixGame.Instance.UserInterface.NeedLayoutUpdate = true;
        }

        public void PushElement(UIElement element)
        {
            elementStack.Push(element);

            Child = element;

            PixGame.Instance.UserInterface.NeedLayoutUpdate = true;
        }

        public void PopElement()
        {
            // Popping an empty stack does nothing to the stack and leaves Child null.
            if (elementStack.Count > 0)
                elementStack.Pop();

            if (elementStack.Count > 0)
                Child = elementStack.Peek();
            else
                Child = null;                

            PixGame.Instance.UserInterface.NeedLayoutUpdate = true;
        }
    }

    
}
