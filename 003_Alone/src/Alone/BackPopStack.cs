/*
 * Adds back-button navigation to UIStack: a MenuBack press pops the top element and plays a sound,
 * but never pops the last element.
 */
using PixelEngine;

namespace Alone
{
    public class BackPopStack : UIStack
    {
        public override void HandleInput(PixInputManager inputManager)
        {
            base.HandleInput(inputManager);

            if (PixGame.InputManager.WasPressed("MenuBack") && elementStack.Count > 1)
            {
                PopElement();
                PixGame.Instance.PlaySound("MenuBack");
            }
        }
    }
}
