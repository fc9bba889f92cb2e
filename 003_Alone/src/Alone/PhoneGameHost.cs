/*
 * Hosts the game on the phone through XNA and provides the menu's image buttons. PhoneGameHost
 * creates an 800 by 480 AloneGame, targets about 60 updates a second, and passes deactivation and
 * later activations on to the game. It also loads the phone store when the app starts in Activate
 * mode. MenuButton stacks an image over a label, shades the image while a touch holds it, and runs
 * its action when clicked.
 */
using System;
using Microsoft.Phone.Shell;
using PixelEngine;
using AdventureLib;
using Microsoft.Xna.Framework;

namespace Alone
{
    public class PhoneGameHost : XNAGame
    {
        public PhoneGameHost()
            : base(new AloneGame(800, 480, EScreenSize.Medium, true), 800, 480, true)
        {
            Graphics.PreparingDeviceSettings += new EventHandler<Microsoft.Xna.Framework.PreparingDeviceSettingsEventArgs>(Graphics_PreparingDeviceSettings);

            // 166666 ticks of 100 ns is about 16.67 ms, which gives about 60 updates per second.
            TargetElapsedTime = TimeSpan.FromTicks(166666);
        }
                
        private void Graphics_PreparingDeviceSettings(object sender, Microsoft.Xna.Framework.PreparingDeviceSettingsEventArgs e)
        {                                    
            // PresentInterval.One makes each present wait for one display refresh.
            e.GraphicsDeviceInformation.PresentationParameters.PresentationInterval = Microsoft.Xna.Framework.Graphics.PresentInterval.One;
        }

        private void Window_OrientationChanged(object sender, EventArgs e)
        {        
            // Resizes the game to the back buffer's current width and height.
            PixGame.Instance.ResizeScreen(GraphicsDevice.PresentationParameters.BackBufferWidth, GraphicsDevice.PresentationParameters.BackBufferHeight);
        }

        protected override void OnDeactivated(object sender, EventArgs args)
        {
            base.OnDeactivated(sender, args);

            pixGame.LostControl();
        }
        
        private bool activated = false;
        protected override void OnActivated(object sender, EventArgs args)
        {
            base.OnActivated(sender, args);

            // The first activation only sets the flag, so RegainedControl runs only on later
            // activations.
            if (activated)
            {
                pixGame.RegainedControl();            
            }
            else
            {                        
                activated = true;                
            }
        }

        // The first activation comes before LoadContent on the desktop: the resume waits until the game has loaded.
        protected override void LoadContent()
        {
            base.LoadContent();

            // StartupMode.Activate means the app is being activated rather than launched fresh,
            // and only then is the phone store loaded.
            if (PhoneApplicationService.Current.StartupMode == StartupMode.Activate)
            {
                AloneGame.Instance.LoadPhoneStore();
            }
        }
    }

    public class MenuButton : VerticalStack
    {
        private Action selectAction;
        private bool pressed;
        private bool lastPressed;
        private ImageElement image;

        public MenuButton(string imageName, string text, Action selectAction)
        {
            HorizontalAlignment = EHorizontalAlignment.Center;
            this.selectAction = selectAction;
            
            Children.Add(image = new ImageElement() { Image = PixGame.Instance.GetImage(imageName), HorizontalAlignment = EHorizontalAlignment.Center});

            Children.Add(new TextBlock() {  Font = PixGame.Instance.GetFont("Speech"), Text = text, HorizontalAlignment=EHorizontalAlignment.Center});

            Clicked += new UIGestureEventHandler(MenuButton_Clicked);
        }


        public override bool HandleTouch(PixTouch touch)
        {
            // Any of the three touch states marks the button as pressed for this frame; returning
            // true reports that the touch was handled.
            if (touch.TouchState == EPixTouchState.Released ||
                touch.TouchState == EPixTouchState.Held ||
                touch.TouchState == EPixTouchState.Pressed)
            {
                pressed = true;
            }

            return true;
        }

        /// <summary>
        /// Plays the select sound, then runs the action given to the constructor; returning true
        /// marks the gesture as handled.
        /// </summary>
        private bool MenuButton_Clicked(object sender, UIGestureEventArgs e)
        {
            PixGame.Instance.PlaySound("MenuSelect");
            selectAction();
            return true;
        }

        protected override void DrawContents()
        {
            // The background is reassigned only when the state changes; pressed is cleared after
            // each draw, so the highlight stays on only while touches keep arriving before each
            // draw.
            if (pressed != lastPressed)
            {
                // The image turns grey with alpha 100 while pressed and transparent otherwise.
                image.BackgroundColor = pressed ? new PixColor(100, 100, 100, 100) : PixColor.Transparent;                
            }

            lastPressed = pressed;
            pressed = false;

            base.DrawContents();
        }
    }
}
