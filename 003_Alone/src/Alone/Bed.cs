/*
 * Holds the win condition. When the player uses the bed, it checks noise sources and household
 * states in several rooms in a fixed order. The first check that fails makes the player say why
 * and stops the interaction. Only when every check passes does it play the sleep sequence and end
 * the game.
 */
using AdventureLib;
using PixelEngine;

namespace Alone
{
	public class Bed : InteractableEntity
	{
		public Bed()
			: base()
		{
			PixImage spritesheet = PixGame.Instance.GetImage("Bed");
			// The frame size is 22 by 14 source pixels, scaled by PixelScale.
			Animation = new PixAnimation(spritesheet, PixGame.PixelScale * 22, PixGame.PixelScale * 14);
			Animation.AddSequence("Default", new int[] { 0 }, 0, false);
			Animation.AddSequence("GirlSleep", new int[] { 1, 2 }, 0.6f, false);
			ActionString = "Go to Bed";
		}

		public override void Interact(PixEntity entity)
		{
			base.Interact(entity);

			// Entities other than the player get only the base interaction.
			if (!(entity is AlonePlayer))
			{
				return;
			}

			// One awake kitten is enough to block sleep. An empty kitten list passes this check.
			foreach (Kitten kitten in AloneGame.Instance.Kittens)
			{
				if (!kitten.Sleeping)
				{
					AloneGame.Instance.Player.SayText("Not with those\nkittens meowing!", 2);
					return;
				}
			}

			// The explicit casts expect each named room to have the matching type. A room of
			// another type makes the cast throw.
			if (!((LivingRoom)AloneGame.Instance.GetRoom("LivingRoom")).TV.Broken)
			{
				AloneGame.Instance.Player.SayText("The TV will keep\nme from sleeping!", 2);
				return;
			}

			if (((FrontYard)AloneGame.Instance.GetRoom("FrontYard")).Neighbor.Lawnmower.On)
			{
				AloneGame.Instance.Player.SayText("I can't sleep with\nMr. Peabody mowing!", 2);
				return;
			}

			if (!((Kitchen)AloneGame.Instance.GetRoom("Kitchen")).Mom.Distracted)
			{
				AloneGame.Instance.Player.SayText("Not while Mom is still\nyapping on the phone!", 2);
				return;
			}

			if (!((BedroomBrother)AloneGame.Instance.GetRoom("BedroomBrother")).Brother.InBed)
			{
				AloneGame.Instance.Player.SayText("I need to get my little\nbrother to bed first.", 2);
				return;
			}

			if (((DiningRoom)AloneGame.Instance.GetRoom("DiningRoom")).Clock.Ticking)
			{
				AloneGame.Instance.Player.SayText("That clock will\ndrive me nuts!", 2);
				return;
			}

			// The TV is checked twice: the earlier check needs it broken, and this one needs it
			// switched off as well.
			if (((LivingRoom)AloneGame.Instance.GetRoom("LivingRoom")).TV.On)
			{
				AloneGame.Instance.Player.SayText("I can still hear static\nfrom the TV!", 2);
				return;
			}

			if (((Kitchen)AloneGame.Instance.GetRoom("Kitchen")).Sink.On)
			{
				AloneGame.Instance.Player.SayText("Oops - I left the\nsink running!", 2);
				return;
			}

			// The sleep sequence is started right before EndGame.
			Animation.PlaySequence("GirlSleep");
			AloneGame.Instance.EndGame();
		}
	}
}
