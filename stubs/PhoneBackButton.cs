// Stand-in for the phone's hardware Back button, which XNA reports as Buttons.Back of PlayerIndex.One.
// A desktop has none: the Escape key counts as Buttons.Back in the game pad state (real game pads still work).
using System;
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.Input
{
    public static class PhoneGamePad
    {
        public static GamePadState GetState(PlayerIndex playerIndex)
        {
            GamePadState state = GamePad.GetState(playerIndex);
            // Escape counts as Back only for PlayerIndex.One. Other players get the pad state
            // unchanged.
            if (playerIndex != PlayerIndex.One || !Keyboard.GetState().IsKeyDown(Keys.Escape))
            {
                return state;
            }

            List<Buttons> buttons = new List<Buttons> { Buttons.Back };
            foreach (Buttons button in Enum.GetValues<Buttons>())
            {
                if (state.IsButtonDown(button))
                {
                    buttons.Add(button);
                }
            }
            return new GamePadState(state.ThumbSticks.Left, state.ThumbSticks.Right, state.Triggers.Left, state.Triggers.Right, buttons.ToArray());
        }
    }
}
