/*
 * Door built from the "StairsUp" name, labeled Go Upstairs and using the ladder sound.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using AdventureLib;
using PixelEngine;

namespace Alone
{
	public class StairsUp : Door
	{
		public StairsUp() : base("StairsUp")
		{
			ActionString = "Go Upstairs";
			DoorSound = "Ladder";
		}
	}
}
