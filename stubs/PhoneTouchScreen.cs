// Stand-in for the phone's touch screen: on a desktop the left mouse button is the finger.
// MonoGame DesktopGL ignores TouchPanel.EnableMouseTouchPoint, so this component feeds the mouse into
// TouchPanel itself (through its internal AddEvent), before the game reads touches and gestures each frame.
using System.Reflection;
using Microsoft.Xna.Framework.Input;

namespace Microsoft.Xna.Framework.Input.Touch
{
    public class PhoneTouchScreen : GameComponent
    {
        private static readonly MethodInfo addEvent = typeof(TouchPanel).GetMethod("AddEvent", BindingFlags.NonPublic | BindingFlags.Static,
            new[] { typeof(int), typeof(TouchLocationState), typeof(Vector2) });

        private bool down;

        public PhoneTouchScreen(Game game)
            : base(game)
        {
        }

        public override void Update(GameTime gameTime)
        {
            MouseState mouse = Mouse.GetState();
            bool pressed = mouse.LeftButton == ButtonState.Pressed && Game.IsActive;
            if (pressed || down)
            {
                TouchLocationState state = !pressed ? TouchLocationState.Released : down ? TouchLocationState.Moved : TouchLocationState.Pressed;
                addEvent.Invoke(null, new object[] { 1, state, new Vector2(mouse.X, mouse.Y) });
            }
            down = pressed;
        }
    }
}
