/*
 * An inventory ladder that can be extended only in certain rooms and then climbed up or down.
 * ActionString and Interact follow the same rule: a collapsed ladder offers extension only where
 * CanExtend holds, and an extended one offers climbing. Extending in the hallway also opens its
 * trapdoor.
 */
using AdventureLib;
using PixelEngine;

namespace Alone
{
	public class Ladder : InventoryItem
	{
		private float bottomOffset;
		private float topOffset;
		private bool extended;

        public override string ActionString
        {
            get
            {
                if (!extended)
                {
                    // A null action string means no action is offered in this room.
                    if (!CanExtend)
                        return null;
                    return "Extend Ladder";
                }
                else
                    return "Climb Ladder";
            }
        }

		private bool CanExtend
		{
			get
			{
				return !extended &&
					(Room is Porch ||
					Room is Backyard ||
					(Room is Hallway && (Room as Hallway).CanExtendLadder(this)));
			}
		}

		public Ladder()
            : base()
		{
            Animation = new PixAnimation(PixGame.Instance.GetImage("Ladder"),
                1 * 7 * PixGame.PixelScale, 5 * 7 * PixGame.PixelScale);
            Animation.AddSequence("Collapsed", new int[] { 0 }, 0);
            Animation.AddSequence("Extended", new int[] { 1 }, 0);
            Name = "Ladder";
			// Height is read after the animation is set, so the bottom offset is the full ladder
			// frame height.
			bottomOffset = Height;
			topOffset = PixGame.PixelScale * 8;
			Size = 2;

			IsInteractable = true;
			CollisionPriority -= 0.01f;
		}

        public override void AddedToGame()
        {
            base.AddedToGame();
            Animation.PlaySequence("Collapsed");
            extended = false;
        }

		public override bool CanPickup()
		{
			// Pick-up is allowed only while the player's Y is greater than the ladder's, meaning
			// the player is below the ladder's top.
			return AloneGame.Instance.Player.Y > Y;
		}

        public override void Interact(PixEntity entity)
        {
			base.Interact(entity);
            if (extended)
            {
                if (AloneGame.Instance.Player.Y < Y)
                {
                    // Screen Y grows downward, so a player above the ladder is placed with feet at
                    // its bottom; ladder Y 100, bottomOffset 105 and player height 42 give a Y of
                    // 163.
                    AloneGame.Instance.Player.Y = Y - AloneGame.Instance.Player.Height + bottomOffset;
                    Depth = 0.4f;
                }
                else
                {
                    AloneGame.Instance.Player.Y = Y - AloneGame.Instance.Player.Height + topOffset;
                    Depth = 0.1f;
                }
                PixGame.Instance.PlaySound("Ladder");
            }
			else if (CanExtend)
			{
				if (Room is Hallway)
					(Room as Hallway).OpenTrapdoor();

				PixGame.Instance.PlaySound("LadderExtend");
				Animation.PlaySequence("Extended");
				extended = true;
			}
        }
	}
}
