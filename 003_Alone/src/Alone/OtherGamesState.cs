/*
 * Shows the other-games overlay as a pushed game state. Start saves the current UI root, installs
 * the overlay as root and active input element. Stop restores both. MenuBack pops the state, which
 * leads to Stop.
 */
using Microsoft.Xna.Framework;
using PixelEngine;

namespace Alone
{
    public class OtherGamesState : PixGameState
    { 
        #region Properties
        private OtherGamesDisplay gameDisplay;
        private UIElement oldRoot;

        #endregion

        #region Construction, Update

        public OtherGamesState()
            : base()
        {
            gameDisplay = new OtherGamesDisplay();
            // Keeps the state updating while paused, so MenuBack is still read.
            this.UpdateWhenPaused = true;
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            if (PixGameBase.InputManager.WasPressed("MenuBack"))
            {
                // Pressed input is cleared before popping, so the same press is not acted on again
                // after this state is gone.
                PixGameBase.InputManager.ClearPressed();
                PixGame.Instance.PopGameState();
            }
        }

        #endregion

        #region Overrides

        public override void Start()
        {
            base.Start();

            // Saved here and restored in Stop, so Stop relies on Start having run first.
            oldRoot = PixGame.Instance.UserInterface.RootUIElement;
            PixGame.Instance.UserInterface.RootUIElement = gameDisplay;
            PixGame.Instance.UserInterface.PushActiveInputElement(gameDisplay);
        }

        public override void Stop()
        {
            base.Stop();
            PixGame.Instance.UserInterface.RootUIElement = oldRoot;
            PixGame.Instance.UserInterface.PopActiveInputElement();
        }

        #endregion
    }
}
