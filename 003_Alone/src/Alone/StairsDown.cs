/*
 * Door built from the "StairsDown" name, labeled Go Downstairs and using the ladder sound.
 */
using AdventureLib;

namespace Alone
{
	public class StairsDown : Door
	{
		public StairsDown() : base("StairsDown")
		{
			ActionString = "Go Downstairs";
			DoorSound = "Ladder";
		}
	}
}
