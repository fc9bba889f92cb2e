/*
 * Builds a full-screen, nearly opaque overlay with four game art panels in a row and one
 * description text below them. The left and right menu keys move the selection with wrap-around.
 * SelectIndex flags the chosen GameDisplay and copies its text to the description. Each
 * GameDisplay then eases its own image scale toward 1 when selected or 0.5 when not on every draw,
 * requesting a layout pass each time.
 */
using System;
using System.Linq;
using PixelEngine;

namespace Alone
{
    /// <summary>
    /// Displays info about other games.
    /// </summary>
    public class OtherGamesDisplay : Dock
    {
        HorizontalStack stack;

        /// <summary>
        /// Always kept in the range 0 to stack.Children.Count - 1 by the wrap-around in
        /// HandleInput.
        /// </summary>
        int selectedIndex;
        GameDisplay selected;

        TextBlock description;

        public OtherGamesDisplay()
        {
            this.BackgroundColor = new PixColor(0, 0, 0, .9f);

            stack = new HorizontalStack();
            stack.HorizontalAlignment = EHorizontalAlignment.Center;
            stack.VerticalAlignment = EVerticalAlignment.Top;
            stack.VerticalPadding = 50;
            stack.Height = 600;
            stack.Children.Add(new GameDisplay("BlockZombiesArt", "In a world gone wrong, one girl stands alone. Alone, but not unarmed!\nFight the zombies! Stop the infection! Save the day!\nFind it in the Action & Adventure section."));
            stack.Children.Add(new GameDisplay("KungFuArt", "Fight the bad guys, save the girl - you know the drill!\nFast-paced, side-scrolling combat platforming with a unique, retro-styled look.\nFind it in the Action & Adventure section. Also available for Windows Phone 7."));
            stack.Children.Add(new GameDisplay("PinballArt", "A giant pinball machine where your Xbox LIVE Avatar is the ball!\nLook for it in the Sports & Recreation section of the Marketplace\nor visit brarafensoftware.com"));
            stack.Children.Add(new GameDisplay("TunescapeArt", "Engaging, music-driven gameplay.\nCollect the tune fragments, but beware meteors and black holes!\nPlay against the included soundtrack, or your own music."));
            children.Add(stack);

            description = new TextBlock();
            description.HorizontalAlignment = EHorizontalAlignment.Center;
            description.VerticalAlignment = EVerticalAlignment.Bottom;
            description.VerticalPadding = 50;
            children.Add(description);

            // Selects the first panel at full size with no easing. At this point selected is still
            // null, so nothing is deselected.
            SelectIndex(0, true);
        }

        public override void HandleInput(PixInputManager inputManager)
        {
            base.HandleInput(inputManager);

            // If using the navpad, move menu around.
            if (inputManager.WasPressed("MenuRight"))
            {
                selectedIndex++;
                // Wraps right past the last panel back to index 0. With four panels, 3 goes to 0.
                if (selectedIndex == stack.Children.Count)
                {
                    selectedIndex = 0;
                }
                SelectIndex(selectedIndex);

                PixGame.Instance.PlaySound("MenuMove");
            }
            else if (inputManager.WasPressed("MenuLeft"))
            {
                selectedIndex--;
                // Wraps left from the first panel to the last, so 0 goes to 3.
                if (selectedIndex == -1)
                {
                    selectedIndex = stack.Children.Count - 1;
                }
                SelectIndex(selectedIndex);

                PixGame.Instance.PlaySound("MenuMove");
            }
        }

        /// <summary>
        /// Moves the Selected flag from the old panel to the new one. With instantly set, the
        /// scales are snapped to 0.5 and 1; otherwise DrawContents eases them there over the
        /// following frames.
        /// </summary>
        public void SelectIndex(int index, bool instantly = false)
        {
            selectedIndex = index;

            if (selected != null)
            {
                selected.Selected = false;

                if (instantly)
                {
                    selected.Image.Scale = .5f;
                }
            }

            // Relies on every child of the stack being a GameDisplay, since the result of the as
            // cast is used without a null check.
            selected = stack.Children[index] as GameDisplay;
            selected.Selected = true;

            if (instantly)
            {
                selected.Image.Scale = 1;
            }
            description.Text = selected.Description;

            // The description text changed, so the layout must be recomputed.
            PixGame.Instance.UserInterface.NeedLayoutUpdate = true;
        }
    }

    /// <summary>
    /// One art panel: a 5-pixel white border with a black background around an image. Its scale
    /// starts at 0.5 and grows toward 1 while Selected.
    /// </summary>
    public class GameDisplay : VerticalStack
    {
        #region Properties

        ImageElement image;

        string description;

        bool selected;
        public bool Selected
        {
            get { return selected; }
            set { selected = value; }
        }

        public ImageElement Image
        {
            get { return image; }
            set { image = value; }
        }

        public string Description
        {
            get { return description;  }
        }

        #endregion

        #region Construction

        public GameDisplay(string imageName, string description)
        {
            this.description = description;

            Border border = new Border(PixColor.White, 5);
            border.BackgroundColor = PixColor.Black;

            // Loads the image from the Textures folder under its own name and starts it at half
            // size.
            this.image = new ImageElement { Image = PixGame.Instance.AddImage(imageName, "Textures\\" + imageName), Scale = .5f };
            border.Child = this.image;

            Children.Add(border);

            this.VerticalAlignment = EVerticalAlignment.Center;

            this.HorizontalPadding = 30;
        }

        #endregion

        #region Drawing

        protected override void DrawContents()
        {
            base.DrawContents();

            if (selected)
            {
                // Each draw blends the scale toward its target with factor 0.2, giving a smooth
                // grow or shrink without storing any timer.
                image.Scale = PixUtil.Lerp(image.Scale, 1, .2f);
            }
            else
            {
                image.Scale = PixUtil.Lerp(image.Scale, .5f, .2f);
            }
            // The changing scale alters the panel's size, so a layout pass is requested on every
            // draw.
            PixGame.Instance.UserInterface.NeedLayoutUpdate = true;
        }
        #endregion
    }
}
