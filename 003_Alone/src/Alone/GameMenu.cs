/*
 * Centered menu built from GameMenuItem entries. Each entry gets a MenuTextButton child that shows
 * its name and invokes its action on click, while MenuSelect and MenuBack presses are handled
 * here. Moving the selection plays a sound and, when ImageHost is set, shows the selected entry's
 * image in it.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using PixelEngine;

namespace Alone
{
	public class GameMenu : UIMenu
    {
		private Action exitAction;
		private float textSeconds;
		private ImageElement imageHost;

		public ImageElement ImageHost
		{
			get { return imageHost; }
			set { imageHost = value; }
		}

        public GameMenu(List<GameMenuItem> menuObjects, Action exitAction)
			: this(menuObjects, exitAction, 0)
		{
		}

        /// <summary>
        /// defaultSelection must be a valid child index. The SelectionChanged call passes
        /// userInitiated as false, so building the menu plays no move sound.
        /// </summary>
        public GameMenu(List<GameMenuItem> menuItems, Action exitAction, int defaultSelection)
        {
			this.exitAction = exitAction;
            this.HorizontalAlignment = EHorizontalAlignment.Center;
            this.VerticalAlignment = EVerticalAlignment.Center;

			foreach (GameMenuItem menuItem in menuItems)
			{
				menuItem.Child = new MenuTextButton(menuItem.Name, menuItem.SelectAction);
				this.Children.Add(menuItem);
			}

			this.selectedIndex = defaultSelection;
			this.SelectionChanged(defaultSelection, defaultSelection, false);
        }

		public override void SelectionChanged(int oldIndex, int newIndex, bool userInitiated)
		{
			textSeconds = 0;

			if (userInitiated && oldIndex != newIndex && Children[newIndex].Visible)
			{
				PixGame.Instance.PlaySound("MenuMove");
			}

            if (imageHost != null)
            {
                imageHost.Image = ((GameMenuItem)Children[newIndex]).Image;
            }
		}

		public override void HandleInput(PixInputManager inputManager)
		{
			base.HandleInput(inputManager);

			// Select is checked first, so when both presses arrive together only the select action
			// runs. Back is ignored entirely when no exit action was given.
			if (inputManager.WasPressed("MenuSelect"))
			{
				inputManager.ClearPressed();
				PixGame.Instance.PlaySound("MenuSelect");
				GameMenuItem menuItem = Children[selectedIndex] as GameMenuItem;
				if (menuItem.SelectAction != null)
				{
					menuItem.SelectAction.Invoke();
				}
			}
			else if (exitAction != null && inputManager.WasPressed("MenuBack"))
			{
				inputManager.ClearPressed();
				PixGame.Instance.PlaySound("MenuBack");
				exitAction.Invoke();
			}
		}

        protected override void DrawContents()
        {
			base.DrawContents();
        }
     }
}
