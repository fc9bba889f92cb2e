/*
 * Turns one game pad's polled state into a set of buttons pressed this update, counting both new
 * presses and auto-repeats of held buttons, then runs that pad's vibration. Call
 * GamePadManager.Update once per frame: it compares the new state with the one from the previous
 * call, refills PressedButtons, and then updates ForceFeedbackManager. That manager mixes a steady
 * motor level with timed vibrations, taking the stronger value for each motor.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace PixelEngine
{
    /// <summary>
    /// Polls one game pad and tells which buttons were pressed this update.  A held button is pressed
    /// again every RepeatDelay seconds (never, when RepeatDelay is 0).
    /// </summary>
    public class GamePadManager
    {
        /// <summary>
        /// Filled once and shared by every manager, so each update checks the same full list of
        /// buttons.
        /// </summary>
        private static readonly Buttons[] allButtons = Enum.GetValues<Buttons>();

        private PlayerIndex playerIndex;
        private Dictionary<Buttons, float> heldSeconds = new Dictionary<Buttons, float>();

        public float RepeatDelay { get; set; }

        public GamePadState CurrentState { get; private set; }

        public HashSet<Buttons> PressedButtons { get; private set; }

        public ForceFeedbackManager ForceFeedback { get; private set; }

        public GamePadManager(PlayerIndex playerIndex)
        {
            this.playerIndex = playerIndex;
            PressedButtons = new HashSet<Buttons>();
            ForceFeedback = new ForceFeedbackManager(playerIndex);
        }

        public void Update(float secondsElapsed)
        {
            // On the first update the previous state is the default one with no buttons down, so
            // any button already held then counts as pressed.
            GamePadState previousState = CurrentState;
            CurrentState = PhoneGamePad.GetState(playerIndex);
            PressedButtons.Clear();

            foreach (Buttons button in allButtons)
            {
                if (!CurrentState.IsButtonDown(button))
                {
                    continue;
                }

                if (!previousState.IsButtonDown(button))
                {
                    PressedButtons.Add(button);
                    // Resets the held timer, so the first repeat comes a full RepeatDelay after
                    // this press.
                    heldSeconds[button] = 0;
                }
                else if (RepeatDelay > 0)
                {
                    heldSeconds[button] += secondsElapsed;
                    if (heldSeconds[button] >= RepeatDelay)
                    {
                        PressedButtons.Add(button);
                        // Subtracting rather than zeroing keeps the remainder, so the repeat rate
                        // stays steady. With RepeatDelay 0.5 and 0.2-second updates, the timer
                        // reads 0.2, 0.4, then 0.6, which repeats and leaves 0.1. At most one
                        // repeat happens per update.
                        heldSeconds[button] -= RepeatDelay;
                    }
                }
            }

            ForceFeedback.Update(secondsElapsed);
        }
    }

    /// <summary>
    /// Drives a game pad's vibration motors: a steady level plus timed vibrations that run out.
    /// </summary>
    public class ForceFeedbackManager
    {
        public static bool Enabled = true;

        private PlayerIndex playerIndex;
        private float leftMotor;
        private float rightMotor;
        private List<Vector3> vibrations = new List<Vector3>(); // left, right, seconds left

        public ForceFeedbackManager(PlayerIndex playerIndex)
        {
            this.playerIndex = playerIndex;
        }

        public void AddVibration(float leftMotor, float rightMotor, float durationSeconds)
        {
            vibrations.Add(new Vector3(leftMotor, rightMotor, durationSeconds));
        }

        public void SetVibration(float leftMotor, float rightMotor)
        {
            this.leftMotor = leftMotor;
            this.rightMotor = rightMotor;
        }

        public void Update(float secondsElapsed)
        {
            float left = leftMotor, right = rightMotor;
            // Runs backwards so that RemoveAt does not shift entries that have not been visited
            // yet.
            for (int i = vibrations.Count - 1; i >= 0; i--)
            {
                Vector3 vibration = vibrations[i];
                // The maximum is taken before the time is counted down, so a vibration still acts
                // in the update where it runs out.
                left = Math.Max(left, vibration.X);
                right = Math.Max(right, vibration.Y);
                vibration.Z -= secondsElapsed;
                if (vibration.Z <= 0)
                {
                    vibrations.RemoveAt(i);
                }
                else
                {
                    // Vector3 is a struct, so the lowered time is only kept by writing the copy
                    // back into the list.
                    vibrations[i] = vibration;
                }
            }

            if (Enabled)
            {
                GamePad.SetVibration(playerIndex, left, right);
            }
            else
            {
                // Enabled is static and so applies to every pad. While it is false, each update
                // sends zero, which stops the motors.
                GamePad.SetVibration(playerIndex, 0, 0);
            }
        }
    }
}
