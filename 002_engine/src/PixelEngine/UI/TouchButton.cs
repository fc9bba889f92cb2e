/*
 * A button whose pressed state lasts one frame and must be renewed by a touch before each draw.
 * HandleTouch marks it pressed for pressed, moved or held touches and registers Name with the
 * input manager. DrawContents compares with the previous frame to fire PressAction, PressedChanged
 * and ReleaseAction on transitions, then clears Pressed.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace PixelEngine.UI
{
    public class TouchButton : UIElementWrapper
    {
        private bool lastPressed = false;

        private String name;
        public String Name
        {
            get { return name; }
            set { name = value; }
        }

        bool pressed = false;
        public bool Pressed
        {
            get { return pressed; }
            private set { pressed = value; }
        }

        public TouchButton(String name)
            : base()
        {
            Name = name;
        }

        public override bool HandleTouch(PixTouch touch)
        {
            // Other touch states are still consumed, returning true so no other element gets them,
            // but they do not press the button.
            if (touch.TouchState != EPixTouchState.Pressed && touch.TouchState != EPixTouchState.Moved && touch.TouchState != EPixTouchState.Held)
            {
                return true;
            }

            Touched();

            // True only on the first touch of a press: neither the last frame nor an earlier touch
            // this frame had it pressed.
            if (!lastPressed && !Pressed)
            {
                WasPressed();
            }

            Pressed = true;

            return true;
        }

        public override bool HandleGesture(PixGesture gesture)
        {
            // Every gesture is swallowed, so gestures never reach elements behind the button, and
            // the base Tap handling for Clicked is not run.
            return true;
        }

        public Action PressAction { get; set; }
        public Action ReleaseAction { get; set; }

        protected virtual void Touched()
        {
            if (Name != null)
                PixGameBase.InputManager.AddPressed(Name);
        }

        protected virtual void WasPressed()
        {
            if (PressAction != null)
                PressAction();
        }

        protected virtual void WasReleased()
        {
            if (ReleaseAction != null)
                ReleaseAction();
        }

        protected virtual void PressedChanged()
        {

        }

        protected override void DrawContents()
        {
            // A frame with no touch leaves Pressed false, so this branch then fires PressedChanged
            // and WasReleased.
            if (Pressed != lastPressed)
            {
                PressedChanged();

                if (!Pressed && lastPressed)
                {
                    WasReleased();
                }
            }

            base.DrawContents();

            // Saving and then clearing the state makes a press last a single frame.
            lastPressed = Pressed;

            Pressed = false;
        }
    }
}
