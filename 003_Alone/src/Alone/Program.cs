/*
 * Runs the game host with the mouse acting as touch: TouchPanel mouse input is enabled and a
 * PhoneTouchScreen component added before Run starts the loop.
 */
using Microsoft.Xna.Framework.Input.Touch;

namespace Alone
{
    public static class Program
    {
        public static void Main()
        {
            using (PhoneGameHost host = new PhoneGameHost())
            {
                // The mouse is the phone's finger.
                TouchPanel.EnableMouseTouchPoint = true;
                TouchPanel.EnableMouseGestures = true;
                host.Components.Add(new PhoneTouchScreen(host));

                host.Run();
            }
        }
    }
}
