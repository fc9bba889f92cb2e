/*
 * Gathers player input for the engine as named actions, raw touches and gestures. PixInputManager
 * resolves an action name in two ways: through names pushed with AddPressed, and through an
 * IInputMapping such as ButtonMapping, which reads the gamepad state held by its GamePadManager.
 * Update must run once per frame, because it rotates the pushed-name sets and advances the
 * gamepad. Touch panel input is converted to PixTouch values and, together with gestures read from
 * the panel, forwarded to a PixUI. HandleTouch builds drag, hold, flick and tap gestures from raw
 * touches, tracked per touch id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input.Touch;

namespace PixelEngine
{
    /// <summary>
    /// Engine-side copy of one touch point, so UI code works with EPixTouchState instead of the
    /// touch panel's own enum.
    /// </summary>
    public struct PixTouch
    {
        public Vector2 Position;
        public EPixTouchState TouchState;
        public int TouchID;

        /// <summary>
        /// Maps the four touch panel states one to one; any other value stays Invalid. TouchID
        /// keeps the panel's id, which identifies the same finger from press to release.
        /// </summary>
        public static PixTouch FromWP7Touch(TouchLocation touchLocation)
        {
            EPixTouchState pixState = EPixTouchState.Invalid;
            switch(touchLocation.State)
            {
                case TouchLocationState.Invalid:
                    pixState = EPixTouchState.Invalid;
                    break;
                case TouchLocationState.Moved:
                    pixState = EPixTouchState.Moved;
                    break;
                case TouchLocationState.Pressed:
                    pixState = EPixTouchState.Pressed;
                    break;
                case TouchLocationState.Released:
                    pixState = EPixTouchState.Released;
                    break;
            }
            return new PixTouch { Position = touchLocation.Position, TouchState = pixState, TouchID = touchLocation.Id };
        }
    }

    /// <summary>
    /// The action counts as down or pressed if any listed button is, so ButtonMapping(Buttons.A,
    /// Buttons.Start) responds to either button. An empty array makes both queries return false.
    /// </summary>
    public class ButtonMapping : IInputMapping
    {
        private Buttons[] buttons;

        public Buttons[] Buttons
        {
            get
            {
                return buttons;
            }
        }

        public bool IsDown(PixInputManager inputManager)
        {
            for(int i = 0; i < buttons.Length; i++)
            {
                if (inputManager.GamePadManager.CurrentState.IsButtonDown(buttons[i]))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Uses the gamepad manager's list of buttons pressed this frame rather than comparing
        /// states itself.
        /// </summary>
        public bool WasPressed(PixInputManager inputManager)
        {
            for (int i = 0; i < buttons.Length; i++)
            {
                if(inputManager.GamePadManager.PressedButtons.Contains(buttons[i]))
                    return true;
            }
            return false;
        }

        public ButtonMapping(params Buttons [] buttons)
        {
            this.buttons = buttons;
        }
    }

    public class PixInputManager
    {
        private float repeatDelay = 0;
        /// <summary>
        /// Stored here and forwarded to the gamepad manager on every set. The constructor sets the
        /// gamepad's delay to 0 directly, which matches this field's initial value.
        /// </summary>
        public float RepeatDelay
        {
            get
            {
                return repeatDelay;
            }
            set
            {
                repeatDelay = value;
                gamePadManager.RepeatDelay = value;
            }
        }

        private GamePadManager gamePadManager;

        public GamePadManager GamePadManager
        {
            get
            {
                return gamePadManager;
            }
        }

        /// <summary>
        /// Names pushed with AddPressed since the last Update; lastPressed holds the set from the
        /// period before. Only the keys matter, since the value is always true.
        /// </summary>
        private Dictionary<string, bool> pressed = new Dictionary<string, bool>();
        private Dictionary<string, bool> lastPressed = new Dictionary<string, bool>();

        private bool rumbleEnabled = true;

        private PlayerIndex controllingPlayer;

        private Dictionary<Buttons, PixImage> buttonImages = new Dictionary<Buttons, PixImage>();

        public bool HaveControllingPlayer
        {
            get
            {
                return haveControllingPlayer;
            }
        }

        private bool haveControllingPlayer = false;

        public PlayerIndex ControllingPlayer
        {
            get
            {
                return controllingPlayer;
            }
        }

        /// <summary>
        /// Setting this also sets ForceFeedbackManager.Enabled, a static setting that applies
        /// beyond this manager.
        /// </summary>
        public bool RumbleEnabled
        {
            get
            {
                return rumbleEnabled;
            }
            set
            {
                rumbleEnabled = value;
                ForceFeedbackManager.Enabled = rumbleEnabled;
            }
        }

        /// <summary>
        /// Only the first player's gamepad is read.
        /// </summary>
        public PixInputManager()
        {
            gamePadManager = new GamePadManager(PlayerIndex.One);
            gamePadManager.RepeatDelay = 0;
        }

        private Dictionary<string, IInputMapping> inputMappings = new Dictionary<string, IInputMapping>();

        /// <summary>
        /// Dictionary.Add throws ArgumentException if the name is already mapped.
        /// </summary>
        public void AddMapping(string name, IInputMapping mapping)
        {
            inputMappings.Add(name, mapping);
        }

        public void SetButtonImage(Buttons button, PixImage image)
        {
            buttonImages[button] = image;
        }

        /// <summary>
        /// Returns the image registered for the first button of a ButtonMapping. The indexers throw
        /// KeyNotFoundException when the name has no mapping or that button has no image set
        /// through SetButtonImage.
        /// </summary>
        public PixImage GetInputImage(string input)
        {
            ButtonMapping buttonMapping = inputMappings[input] as ButtonMapping;
            return buttonImages[buttonMapping.Buttons[0]];
        }

        /// <summary>
        /// A pushed name counts as down without consulting its mapping. An unknown name with
        /// nothing pushed returns false rather than throwing.
        /// </summary>
        public bool IsDown(string name)
        {
            if (pressed.ContainsKey(name))
                return true;

            if (inputMappings.ContainsKey(name) && inputMappings[name].IsDown(this))
                return true;

            return false;
        }

        /// <summary>
        /// For pushed names, this is true when the name was pushed in the previous period but not
        /// yet in the current one, so it marks the end of a run of AddPressed calls. Mapped names
        /// use the mapping's own pressed test instead.
        /// </summary>
        public bool WasPressed(string name)
        {
            if (!pressed.ContainsKey(name) && lastPressed.ContainsKey(name))
                return true;

            if (inputMappings.ContainsKey(name) && inputMappings[name].WasPressed(this))
                return true;

            return false;
        }

        public bool GetInitialInput()
        {
            return GetInitialInput(true);
        }

        public bool GetInitialInput(bool needInitialPress)
        {
            return true;
        }

        public void AddVibration(float leftMotor, float rightMotor, float durationSeconds)
        {
			gamePadManager.ForceFeedback.AddVibration( leftMotor, rightMotor, durationSeconds );
        }

        public void SetVibration(float leftMotor, float rightMotor)
        {
			gamePadManager.ForceFeedback.SetVibration( leftMotor, rightMotor );
        }

        /// <summary>
        /// Marks a name as down only until the next Update, so holding an action means calling this
        /// every frame.
        /// </summary>
        public void AddPressed(string key)
        {
            pressed[key] = true;
        }

        /// <summary>
        /// Clears both name sets and the gamepad's pressed list, so nothing reports as pressed
        /// until new input arrives.
        /// </summary>
        public void ClearPressed()
        {
            pressed.Clear();
            lastPressed.Clear();
            gamePadManager.PressedButtons.Clear();
        }

        /// <summary>
        /// Swapping reuses both dictionaries: the current set becomes lastPressed, and the old
        /// lastPressed is emptied to collect the coming frame's names.
        /// </summary>
        public void Update(float secondsElapsed)
        {
            // Copy what was pressed last frame.
            var temp = lastPressed;
            lastPressed = pressed;
            pressed = temp;

            pressed.Clear();

            gamePadManager.Update(secondsElapsed);
        }

        /// <summary>
        /// Tracking for each touch, keyed by touch id; an entry is created on Pressed and removed
        /// on Released or Invalid.
        /// </summary>
        private Dictionary<int, PixTouchStatus> touchStatus = new Dictionary<int, PixTouchStatus>();

        /// <summary>
        /// Passes every touch to the UI, then builds gestures from the tracked status. A drag fires
        /// on each move, and a hold after more than a second within 30 units of the start. On
        /// release, a move beyond 50 units gives a flick, and one within 30 units in under a second
        /// gives a tap; a release between 30 and 50 units away produces neither.
        /// </summary>
        private void HandleTouch(PixUI userInterface, PixTouch pixTouch)
        {
            userInterface.HandleTouch(pixTouch);

            // Handle status for swipes and holds.
            if (touchStatus.ContainsKey(pixTouch.TouchID))
            {
                PixTouchStatus touchStatusObj = touchStatus[pixTouch.TouchID];
                
                touchStatusObj.LastSecondsElapsed = PixGame.Instance.SecondsElapsed;
                touchStatusObj.TotalSecondsElapsed += touchStatusObj.LastSecondsElapsed;
                touchStatusObj.NumSamples++;

                // Velocity is resampled on every fourth touch: the displacement since the last
                // sample divided by the seconds gathered on the three samples in between, because
                // the current frame's time is added only in the other branch. At 1/60 s per frame,
                // a move of 60 units gives 60 / 0.05 = 1200 units per second.
                if (touchStatusObj.NumSamples % 4 == 0)
                {
                    touchStatusObj.Velocity = (pixTouch.Position - touchStatusObj.PositionOfLastVelocitySample) / touchStatusObj.SecondsSinceLastVelocitySample;
                    touchStatusObj.PositionOfLastVelocitySample = pixTouch.Position;
                    touchStatusObj.SecondsSinceLastVelocitySample = 0;
                }
                else
                {
                    touchStatusObj.SecondsSinceLastVelocitySample += touchStatusObj.LastSecondsElapsed;
                }

                // Measured from where the touch started, not from the last position, so a finger
                // that wanders and comes back can still count as a tap or hold.
                float distance = Vector2.Distance(touchStatusObj.StartPosition, pixTouch.Position);

                switch (pixTouch.TouchState)
                {
                    case EPixTouchState.Moved:
                        touchStatusObj.LastDelta = pixTouch.Position - touchStatusObj.LastPosition;
                        userInterface.HandleGesture(new PixGesture { GestureType = EPixGestureType.Drag, Position = pixTouch.Position, Delta = touchStatusObj.LastDelta });
                        touchStatusObj.LastPosition = pixTouch.Position;
                        touchStatus[pixTouch.TouchID] = touchStatusObj;
                        break;
                    case EPixTouchState.Held:
                        // Fires on every Held update once both conditions hold, not just once.
                        if (distance < 30 && touchStatusObj.TotalSecondsElapsed > 1)
                        {
                            userInterface.HandleGesture(new PixGesture { GestureType = EPixGestureType.Hold, Position = touchStatusObj.StartPosition });
                        }
                        touchStatus[pixTouch.TouchID] = touchStatusObj;
                        break;
                    case EPixTouchState.Released:
                        if (distance > 50)
                        {
                            userInterface.HandleGesture(new PixGesture { GestureType = EPixGestureType.Flick, Position = touchStatusObj.StartPosition, Delta = touchStatusObj.Velocity });
                        }
                        else if (distance < 30 && touchStatusObj.TotalSecondsElapsed < 1)
                        {
                            userInterface.HandleGesture(new PixGesture { GestureType = EPixGestureType.Tap, Position = touchStatusObj.StartPosition });
                        }
                        // Dropping the entry means a later Pressed with the same id starts from a
                        // fresh status.
                        touchStatus.Remove(pixTouch.TouchID);
                        break;
                    case EPixTouchState.Invalid:
                        touchStatus.Remove(pixTouch.TouchID);
                        break;
                }
            }
            else
            {
                // Touches with no entry are ignored unless they are a press, so a move for an
                // unknown id produces no gesture.
                if (pixTouch.TouchState == EPixTouchState.Pressed)
                {
                    touchStatus[pixTouch.TouchID] = new PixTouchStatus { StartPosition = pixTouch.Position, LastPosition = pixTouch.Position, PositionOfLastVelocitySample = pixTouch.Position };
                }
            }
        }

        Vector2 lastTouchPosition;

        Vector2 lastMousePosition;

        /// <summary>
        /// Forwards the raw touches, then drains the touch panel's gesture queue, so no gesture is
        /// left for the next call. Flick, FreeDrag, Hold and Tap are translated into PixGesture
        /// values; every other gesture type is dropped.
        /// </summary>
        public void UpdateUserInterface(PixUI userInterface)
        {
            var touchCollection = TouchPanel.GetState();
            foreach(TouchLocation tl in touchCollection)
            {
                userInterface.HandleTouch(PixTouch.FromWP7Touch(tl));
            }

            while(TouchPanel.IsGestureAvailable)
            {
                GestureSample gs = TouchPanel.ReadGesture();
                switch(gs.GestureType)
                {
                    case GestureType.DoubleTap:
                        // Not handled.
                        break;
                    case GestureType.DragComplete:
                        break;
                    case GestureType.Flick:
                        // The position comes from the most recent FreeDrag and is Vector2.Zero
                        // before any drag; the delta is the flick sample's own.
                        userInterface.HandleGesture(new PixGesture { Position = lastTouchPosition, Delta = gs.Delta, GestureType = EPixGestureType.Flick });
                        break;
                    case GestureType.FreeDrag:
                        lastTouchPosition = gs.Position;
                        userInterface.HandleGesture(new PixGesture { Position = gs.Position, Delta = gs.Delta, GestureType = EPixGestureType.Drag });
                        break;
                    case GestureType.Hold:
                        userInterface.HandleGesture(new PixGesture { Position = gs.Position, GestureType = EPixGestureType.Hold });
                        break;
                    case GestureType.HorizontalDrag:
                        break;
                    case GestureType.None:
                        break;
                    case GestureType.Pinch:
                        break;
                    case GestureType.PinchComplete:
                        break;
                    case GestureType.Tap:
                        userInterface.HandleGesture(new PixGesture { Position = gs.Position, GestureType = EPixGestureType.Tap });
                        break;
                    case GestureType.VerticalDrag:
                        // Not currently handled.
                        break;
                    default:
                        break;
                }
            }
        }
    }
}
