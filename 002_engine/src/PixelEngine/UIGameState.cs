/*
 * Game state tied to one UI element. Start makes that element the user interface root and the
 * input target on the shared PixGame, and flags the layout for recomputation.
 */
namespace PixelEngine
{
    public class UIGameState : PixGameState
    {
        public UIElement Element { get; protected set; }

        public UIGameState() : base() { }

        public UIGameState(UIElement element)
        {
            this.Element = element;
        }

        public override void Start()
        {
            base.Start();

            PixGame.Instance.UserInterface.RootUIElement = Element;
            PixGame.Instance.UserInterface.ActiveInputUIElement = Element;
            PixGame.Instance.UserInterface.NeedLayoutUpdate = true;
        }
    }
}
