/*
 * Door between two linked windows. With no OtherDoor it offers no action and ignores interaction.
 * The first interaction opens both it and its partner, which must be a Window, and later ones go
 * through the base door with instant transport.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using PixelEngine;
using AdventureLib;

namespace Alone
{
	public class Window : Door
    {
		public bool Open { get; set; }

		public override string ActionString
		{
			get
			{
				if (OtherDoor == null)
				{
					return null;
				}

				return Open ? "Climb Through Window" : "Open Window";
			}
		}

		public Window()
		{
			InstantTransport = true;
			DoorSound = "Ladder";
		}

		public override void Interact(PixEntity entity)
		{
			if (OtherDoor == null)
			{
				return;
			}

			if (!Open)
			{
				PixGame.Instance.PlaySound("Click", Room.Volume);
				OpenWindow();
				((Window)OtherDoor).OpenWindow();
				return;
			}

			base.Interact(entity);
		}

		public virtual void OpenWindow()
		{
			Open = true;
		}
    }
}
