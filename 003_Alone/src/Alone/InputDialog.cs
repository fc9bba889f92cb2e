/*
 * Builds a centred modal dialog. An optional background image sets the dialog's size, a padded
 * wrapper at the top holds the body, and a horizontal row of buttons sits at the bottom. Each
 * DialogInput pairs a named input with a button label, an action and a close flag; HandleInput
 * polls those names and runs the first one pressed. Popup is the same dialog with a fixed outline
 * image and a text body.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using PixelEngine;

namespace Alone
{
    public class DialogInput
    {
        private string buttonName;
        public string ButtonName
        {
            get { return buttonName; }
            set { buttonName = value; }
        }

        private string text;
        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        private Action action;
        public Action Action
        {
            get { return action; }
            set { action = value; }
        }

        /// <summary>
        /// Defaults to true, so an input closes the dialog unless it is told otherwise.
        /// </summary>
        private bool closeOnInput = true;
        public bool CloseOnInput
        {
            get { return closeOnInput; }
            set { closeOnInput = value; }
        }
        
    }

    public class InputDialog : Dock
    {
        private HorizontalStack inputStack;
        private List<DialogInput> inputs = new List<DialogInput>();

        private UIElement contents;
        private UIElementWrapper wrapper;

        public InputDialog(PixImage backgroundImage)
            : this(backgroundImage, null, null)
        {
        }

        public InputDialog(PixImage backgroundImage, UIElement contents)
            : this(backgroundImage, contents, null)
        {
        }


        public InputDialog(PixImage backgroundImage, UIElement contents, params DialogInput[] inputs)
        {
            this.contents = contents;

            HorizontalAlignment = EHorizontalAlignment.Center;
            VerticalAlignment = EVerticalAlignment.Center;

            // With no image, Width and Height keep whatever values they already had.
            if (backgroundImage != null)
            {         
                ImageElement imageElement = new ImageElement(backgroundImage);
                Width = imageElement.Width;
                Height = imageElement.Height;

                Children.Add(imageElement);
            }

            wrapper = new UIElementWrapper();
            wrapper.HorizontalAlignment = EHorizontalAlignment.Stretch;
            wrapper.HorizontalPadding = PixGame.PixelScale * 5;
            wrapper.VerticalAlignment = EVerticalAlignment.Top;
            wrapper.VerticalPadding = PixGame.PixelScale * 5;
            Children.Add(wrapper);

            wrapper.Child = contents;

            inputStack = new HorizontalStack()
            {
                HorizontalAlignment = EHorizontalAlignment.Center,                
                HorizontalPadding = PixGame.PixelScale * 5,
                VerticalAlignment = EVerticalAlignment.Bottom,
                VerticalPadding = PixGame.PixelScale * 5,
            };

            Children.Add(inputStack);


            // This is the params array, not the field; it is null when one of the shorter
            // constructors chains in here.
            if (inputs != null)
            {
                foreach (DialogInput input in inputs)
                {
                    AddInput(input);
                }
            }
        }

        public void SetContents(UIElement contents)
        {
            wrapper.Child = contents;
        }

        public void AddInput(DialogInput input)
        {
            inputs.Add(input);

            // The button shows input.Text and is tied to input.ButtonName, the same name that
            // HandleInput checks.
            inputStack.Children.Add(new TextTouchButton(input.ButtonName, input.Text)
                {
                    HorizontalAlignment = EHorizontalAlignment.Stretch,
                    HorizontalPadding = 10,
                });            
        }


        public override void HandleInput(PixInputManager inputManager)
        {
            foreach (DialogInput input in inputs)
            {
                if (inputManager.WasPressed(input.ButtonName))
                {
                    PixGame.Instance.PlaySound("MenuSelect");
                    
                    // Exit runs before the action, so ClosePopup has already been called by the
                    // time the action runs.
                    if (input.CloseOnInput)
                        Exit();

                    if (input.Action != null)
                        input.Action();

                    // Clearing the pressed state and breaking out means at most one input fires
                    // per call, namely the first match in the order the inputs were added.
                    inputManager.ClearPressed();
                    break;
                }
            }
        }

        /// <summary>
        /// This is virtual so that a subclass can close the dialog some other way than ClosePopup.
        /// </summary>
        protected virtual void Exit()
        {
            AloneGame.Instance.ClosePopup();
        }
    }

    public class Popup : InputDialog
    {
        /// <summary>
        /// The base constructor receives no inputs, so they are added here once it has finished.
        /// </summary>
        public Popup(string bodyText, params DialogInput[] inputs)
            : base(PixGame.Instance.GetImage("PopupOutlineLarge"), new TextBlock(bodyText))
        {
            foreach (DialogInput input in inputs)
                AddInput(input);
        }
    }
}
