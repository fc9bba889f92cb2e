/*
 * Interactable scenery built from the single Furnace image, with a fixed draw depth and collision
 * priority.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using PixelEngine;
using AdventureLib;

namespace Alone
{
	public class Furnace : InteractableEntity
    {
		public Furnace() : base()
		{
			InitializeFromSimpleImage("Furnace");
			Depth = 0.15f;
			CollisionPriority = 0.75f;
		}
	}
}
