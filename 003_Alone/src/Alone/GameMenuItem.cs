/*
 * Holds one menu entry's name, select action and image. GameMenu builds the entry's button from
 * the name and action and shows the image when the entry is selected.
 */
using System;
using PixelEngine;

namespace Alone
{
	public class GameMenuItem : UIElementWrapper
	{
		private string name;
		private Action selectAction;
		private PixImage image;

		public PixImage Image
		{
			get { return image; }
			set { image = value; }
		}

		public Action SelectAction
		{
			get { return selectAction; }
			set { selectAction = value; }
		}

		public string Name
		{
			get { return name; }
			set { name = value; }
		}

		public GameMenuItem()
		{
			this.HorizontalAlignment = EHorizontalAlignment.Stretch;
			this.VerticalAlignment = EVerticalAlignment.Center;
		}
	}
}
