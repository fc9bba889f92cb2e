using System;
using System.Collections.Generic;
using System.Linq;

namespace PixelEngine
{
    /// <summary>
    /// A gesture event from the UI input stack.
    /// </summary>
    public class UIGestureEventArgs : EventArgs
    {
        public PixGesture Gesture;
    }

    /// <summary>
    /// Represents the render and input area a UIElement.
    /// </summary>
    public struct UILayout
    {
        public Microsoft.Xna.Framework.Vector2 Offset;
        public float Width;
        public float Height;
        public float Alpha;

        public UILayout(Microsoft.Xna.Framework.Vector2 offset, float width, float height)
            : this(offset, width, height, 1f)
        {
        }

        public UILayout(Microsoft.Xna.Framework.Vector2 offset, float width, float height, float alpha)
        {
            this.Offset = offset;
            this.Width = width;
            this.Height = height;
            this.Alpha = alpha;
        }

        /// <summary>
        /// Determines if a point is inside the bounds of the the layout area.
        /// </summary>
        /// <param name="point">The point to use in the bounds computation.</param>
        /// <returns>Whether or not the point is in the layout area.</returns>
        public bool ContainsPoint(Microsoft.Xna.Framework.Vector2 point)
        {
            // Edges count as inside. With Offset.X 10 and Width 20, both x = 10 and x = 30 are
            // contained.
            return point.X >= Offset.X && point.X <= (Offset.X + Width)
                && point.Y >= Offset.Y && point.Y <= (Offset.Y + Height);
        }
    }

    /// <summary>
    /// An 2D user interface implementation supporting touch, rendering with backdrops, and a non-modal root UIElement and UIGestureHandler structure.
    /// </summary>
    public class PixUI
    {
        public const float BackgroundDepth = 0.6f;
        public const float MidgroundDepth = 0.5f;
        public const float ForegroundDepth = 0.4f;
        public const float FrontDepth = 0f;

        private UIElement rootUIElement;
        private UIElement activeInputUIElement;

        private float offsetX, offsetY, width, height;

        private bool handleTouchInputAutomatically = true;
        private bool needLayoutUpdate = false;

        private Stack<UIElement> stackedActiveInputElements = new Stack<UIElement>();

        public float OffsetX { get { return offsetX; } set { offsetX = value; } }
        public float OffsetY { get { return offsetY; } set { offsetY = value; } }
        public float Width { get { return width; } set { width = value; } }
        public float Height { get { return height; } set { height = value; } }

        public UIElement RootUIElement
        {
            get
            {
                return rootUIElement;
            }
            set
            {
                rootUIElement = value;
                // Layout is deferred, and the new root is laid out at the next Draw.
                needLayoutUpdate = true;
            }
        }

        public UIElement ActiveInputUIElement { get { return activeInputUIElement; } set { activeInputUIElement = value; } }

        /// <summary>
        /// Determines if the PixGame update loop will route touch input to the active input element automatically.
        /// If set to false, the user will need to pull the active gesture buffer from the PixInputManager and call HandleGesture manually.
        /// </summary>
        public bool HandleTouchInputAutomatically { get { return handleTouchInputAutomatically; } set { handleTouchInputAutomatically = value; } }

        /// <summary>
        /// Determines if the UI layout has changed and should be updated before rendering.
        /// </summary>
        public bool NeedLayoutUpdate { get { return needLayoutUpdate; } set { needLayoutUpdate = value; } }

        /// <summary>
        /// Create a PixUI instance.
        /// </summary>
        /// <param name="offsetX">The horizontal offset of the lower left hand corner of the UI. Add for the rootUIElement inside the layout area.</param>
        /// <param name="offsetY">The vertical offset of the lower left hand corner of the UI. Add for the rootUIElement inside the layout area.</param>
        /// <param name="width">The width of the UI. Add for the rootUIElement inside the layout area.</param>
        /// <param name="height">The height of the UI. Add for the rootUIElement inside the layout area.</param>
        public PixUI(float offsetX, float offsetY, float width, float height)
        {
            this.offsetX = offsetX;
            this.offsetY = offsetY;
            this.width = width;
            this.height = height;
        }

        /// <summary>
        /// Force the UI to update the layout of UIElements.
        /// </summary>
        public void UpdateLayout()
        {
            // The flag is cleared even with no root set.
            if (rootUIElement != null)
                rootUIElement.SetLayout(new UILayout(new Microsoft.Xna.Framework.Vector2(offsetX, offsetY), width, height));

            needLayoutUpdate = false;
        }

        /// <summary>
        /// Update the PixUI based on the elapsed number of seconds.
        /// </summary>
        /// <param name="secondsElapsed">The amount of seconds elapsed since the last update happened.</param>
        public void Update(float secondsElapsed)
        {
            // Only the active element receives per-frame input.
            if (activeInputUIElement != null)
            {
                activeInputUIElement.HandleInput(PixGameBase.InputManager);
            }
        }

        /// <summary>
        /// Handle a PixTouch object to send it to the active input UIElement.
        /// </summary>
        /// <param name="touch">The PixTouch object to handle.</param>
        /// <returns>Whether the UIElement consumed the input or not.</returns>
        public bool HandleTouch(PixTouch touch)
        {
            // With no active element, the input is reported as not consumed.
            if (activeInputUIElement == null)
                return false;

            return activeInputUIElement.HandleTouch(touch);
        }

        /// <summary>
        /// Handle a PixGesture object to send it to the active input UIElement.
        /// </summary>
        /// <param name="gesture">The PixGesture object to handle.</param>
        /// <returns>Whether the UIElement consumed the input or not.</returns>
        public bool HandleGesture(PixGesture gesture)
        {
            if (activeInputUIElement == null)
                return false;

            return activeInputUIElement.HandleGesture(gesture);
        }

        /// <summary>
        /// Draws the UI by defering to the root UIElement draw call.
        /// </summary>
        public void Draw()
        {
            // Layout runs here rather than when the flag is raised, so several changes before one
            // draw cost a single layout pass.
            if (needLayoutUpdate)
            {
                UpdateLayout();
            }
            if (rootUIElement != null)
                rootUIElement.Draw();
        }

        /// <summary>
        /// Pushes a new active input UI element on the modal input stack.
        /// </summary>
        /// <param name="element">The UIElement to push to the given UIElement modal stack.</param>
        public void PushActiveInputElement(UIElement element)
        {
            // The previous element is saved even when null, so popping can return to having no
            // active element.
            stackedActiveInputElements.Push(activeInputUIElement);
            activeInputUIElement = element;
        }

        /// <summary>
        /// Pops an active input UI element on the modal input stack.
        /// </summary>
        /// <returns>The active input UIElement after the pop operation.</returns>
        public UIElement PopActiveInputElement()
        {
            // Stack.Pop throws InvalidOperationException when nothing was pushed, so each call
            // must pair with PushActiveInputElement.
            activeInputUIElement = stackedActiveInputElements.Pop();
            return activeInputUIElement;
        }
    }
}
