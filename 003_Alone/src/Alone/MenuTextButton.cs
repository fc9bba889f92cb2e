/*
 * Touch-friendly menu button wrapping a padded text block; a click plays the select sound and runs
 * the given action. HandleTouch sets a pressed flag that DrawContents consumes on each draw. The
 * result is a gray background only while touches keep arriving, cleared on the first draw without
 * one.
 */
using System;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using PixelEngine;

namespace Alone
{
    public class MenuTextButton : UIElementWrapper
    {
		private Action selectAction;
		private bool pressed;
		private bool lastPressed;

		public MenuTextButton(string text, Action selectAction)
		{
			this.selectAction = selectAction;
			this.VerticalAlignment = EVerticalAlignment.Center;
			this.HorizontalAlignment = EHorizontalAlignment.Stretch;
			
			this.Child = new TextBlock() { 
				Text = text,
				VerticalAlignment = EVerticalAlignment.Center,
				HorizontalAlignment = EHorizontalAlignment.Stretch,
				VerticalPadding = PixGame.PixelScale * 3,
				HorizontalPadding = PixGame.PixelScale * 2
			};

			this.Child.Clicked += new UIGestureEventHandler(MenuTextButton_Clicked);
		}

		public override bool HandleTouch(PixTouch touch)
		{
			if (touch.TouchState == EPixTouchState.Held
				|| touch.TouchState == EPixTouchState.Moved
				|| touch.TouchState == EPixTouchState.Pressed)
			{
				pressed = true;
			}
			// Every touch is reported as handled, whatever its state.
			return true;
		}

		private bool MenuTextButton_Clicked(object sender, UIGestureEventArgs e)
		{
			PixGame.Instance.PlaySound("MenuSelect");
			selectAction.Invoke();
			return true;
		}

		protected override void DrawContents()
		{
			// The background is reassigned only when the pressed state differs from the previous
			// draw.
			if (pressed != lastPressed)
			{
				this.BackgroundColor = pressed ? new PixColor(100, 100, 100, 100) : PixColor.Transparent;
			}

			lastPressed = pressed;
			pressed = false;

			base.DrawContents();
		}
    }
}
