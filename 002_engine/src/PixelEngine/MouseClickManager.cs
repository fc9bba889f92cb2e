/*
 * Turns successive XNA MouseState snapshots into edge-triggered events. Once per frame the caller
 * passes the newest state to MouseClickManager.UpdateState, which hands each button's previous and
 * current ButtonState to that button's MouseButtonManager and compares the scroll wheel values
 * itself. The previous snapshot is the only state kept between calls, so UpdateState must get
 * fresh state every frame for the press, release and scroll edges to line up. Button events carry
 * the cursor position in MouseClickEventArgs, and wheel events carry the absolute value and the
 * change in WheelScrolledEventArgs.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace PixelEngine
{
    public class MouseClickEventArgs : EventArgs
    {
        private Vector2 position;
        
        public Vector2 Position
        {
            get
            {
                return position;
            }
            set
            {
                position = value;
            }
        }

        private bool handled = false;

        public bool Handled
        {
            get
            {
                return handled;
            }
            set
            {
                handled = value;
            }
        }

        public MouseClickEventArgs(Vector2 position)
        {
            Position = position;
        }
    }

    /// <summary>
    /// ScrollWheelPosition is the wheel's cumulative value after the change, and ScrollWheelDelta
    /// is that value minus the previous frame's: a previous value of 240 and a current value of 120
    /// give a delta of -120.
    /// </summary>
    public class WheelScrolledEventArgs : EventArgs
    {
        private int scrollWheelPosition;
        private int scrollWheelDelta;

        public int ScrollWheelPosition
        {
            get
            {
                return scrollWheelPosition;
            }
            set
            {
                scrollWheelPosition = value;
            }
        }

        public int ScrollWheelDelta
        {
            get
            {
                return scrollWheelDelta;
            }
            set
            {
                scrollWheelDelta = value;
            }
        }

        public WheelScrolledEventArgs(int scrollWheelPosition, int scrollWheelDelta)
        {
            this.scrollWheelPosition = scrollWheelPosition;
            this.scrollWheelDelta = scrollWheelDelta;
        }
    }

    /// <summary>
    /// Holds one button's states for a single frame; the three properties are recomputed from
    /// whatever the last Update stored, so they describe only the most recent transition.
    /// </summary>
    public class MouseButtonManager
    {
        public event MouseClickHandler Pressed;
        public event MouseClickHandler Released;

        private ButtonState lastState;
        private ButtonState currentState;

        /// <summary>
        /// True only on the frame the button goes from up to down; while the button is held, IsDown
        /// stays true but WasPressed does not.
        /// </summary>
        public bool WasPressed
        {
            get
            {
                return lastState == ButtonState.Released &&
                       currentState == ButtonState.Pressed;
            }
        }

        public bool WasReleased
        {
            get
            {
                return lastState == ButtonState.Pressed &&
                       currentState == ButtonState.Released;
            }
        }

        public bool IsDown
        {
            get
            {
                return currentState == ButtonState.Pressed;
            }
        }

        /// <summary>
        /// The states come in as arguments rather than from mouseState, so the same class serves
        /// any button; mouseState supplies only the cursor position. The states are stored before
        /// the checks, so WasPressed and WasReleased work without subscribers. At most one event
        /// fires per call.
        /// </summary>
        public void Update(MouseState mouseState, ButtonState lastState, ButtonState currentState)
        {
            this.lastState = lastState;
            this.currentState = currentState;

            if (Released != null && WasReleased)
            {
                Released(this, new MouseClickEventArgs(new Vector2(mouseState.X, mouseState.Y)));
            }
            else if (Pressed != null && WasPressed)
            {
                Pressed(this, new MouseClickEventArgs(new Vector2(mouseState.X, mouseState.Y)));
            }
        }
    }

    // Contains mouse click information.
    public class MouseClickManager
    {
        private MouseButtonManager leftButton;
        public MouseButtonManager LeftButton
        {
            get
            {
                return leftButton;
            }
        }
        
        private MouseButtonManager rightButton;
        public MouseButtonManager RightButton
        {
            get
            {
                return rightButton;
            }
            set
            {
                rightButton = value;
            }
        }      

        public event WheelScrolledHandler WheelScrolled;

        /// <summary>
        /// Starts as the default MouseState, so at the first update every button reads Released and
        /// the wheel reads 0. A button already held then reports a press, and a nonzero wheel value
        /// raises one scroll whose delta is the whole value.
        /// </summary>
        private MouseState lastState;

        public MouseClickManager()
        {
            leftButton = new MouseButtonManager();
            rightButton = new MouseButtonManager();
        }

        /// <summary>
        /// Buttons are updated before the wheel check, and lastState is overwritten last, so both
        /// comparisons use the previous frame's snapshot.
        /// </summary>
        public void UpdateState(MouseState mouseState)
        {
            leftButton.Update(mouseState, lastState.LeftButton, mouseState.LeftButton);
            rightButton.Update(mouseState, lastState.RightButton, mouseState.RightButton);

            if (WheelScrolled != null)
            {
                if (lastState.ScrollWheelValue != mouseState.ScrollWheelValue)
                {
                    WheelScrolled(this, new WheelScrolledEventArgs(mouseState.ScrollWheelValue, mouseState.ScrollWheelValue - lastState.ScrollWheelValue));
                }
            }

            // Stored even when no handler is attached, so a handler that subscribes later does not
            // receive wheel movement that happened earlier.
            lastState = mouseState;
        }
    }
}
