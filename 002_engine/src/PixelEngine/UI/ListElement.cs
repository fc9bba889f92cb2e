/*
 * Base for containers holding an ordered list of children. Drawing follows list order. Touches and
 * gestures go first to the container itself, then to the first visible child whose content area
 * contains the point and accepts them; handling stops at the first true result.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace PixelEngine.UI
{
    public class ListUIElement : UIElement
    {
        protected List<UIElement> children = new List<UIElement>();

        public List<UIElement> Children
        {
            get { return children; }
            // The setter replaces the whole list reference.
            set { children = value; }
        }

        protected override void DrawContents()
        {
            foreach (UIElement element in children)
            {
                element.Draw();
            }
        }

        public override bool HandleGesture(PixGesture gesture)
        {
            // The container's own Tap handling runs before any child is asked.
            if (base.HandleGesture(gesture))
                return true;

            foreach (UIElement element in children)
            {
                if (!element.Visible)
                    continue;

                if (element.ContentLayout.ContainsPoint(gesture.Position))
                {
                    if (element.HandleGesture(gesture))
                        return true;
                }
            }
            return false;
        }

        public override bool HandleTouch(PixTouch touch)
        {
            if (base.HandleTouch(touch))
                return true;

            foreach (UIElement element in children)
            {
                if (!element.Visible)
                    continue;

                if (element.ContentLayout.ContainsPoint(touch.Position))
                {
                    if (element.HandleTouch(touch))
                        return true;
                }
            }
            return false;
        }

        public override void HandleInput(PixInputManager inputManager)
        {
            // Changing children while this loop runs makes the List enumerator throw
            // InvalidOperationException. That exception is caught here, so children after that
            // point get no input this frame.
            try
            {
                foreach (UIElement element in children)
                {
                    if (!element.Visible)
                        continue;

                    element.HandleInput(inputManager);
                }
            }
            catch (System.InvalidOperationException)
            {
            }
        }

        /// <summary>
        /// Returns the first visible child in list order whose content area contains the point, or
        /// null if none does.
        /// </summary>
        protected UIElement FindChildContainingPoint(Vector2 point)
        {
            foreach (UIElement element in children)
            {
                if (!element.Visible)
                    continue;

                if (element.ContentLayout.ContainsPoint(point))
                {
                    return element;
                }
            }
            return null;
        }
    }
}
