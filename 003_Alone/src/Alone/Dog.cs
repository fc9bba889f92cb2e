/*
 * A dog that accepts only a steak. Feeding it sets Eating, which Sprinkler.On checks before it
 * lets the sprinkler turn on.
 */
using AdventureLib;
using PixelEngine;

namespace Alone
{
	public class Dog : ItemContainer
	{
		public bool Eating { get; set; }

		public Dog()
			: base()
		{
			Animation = new PixAnimation(PixGame.Instance.GetImage("Dog"), 7 * PixGame.PixelScale, 9 * PixGame.PixelScale);
			Animation.AddSequence("Drool", new int[] { 0, 1, 1, 0, 1, 0, 0, 0, 1 }, 0.6f, true);
			Open = true;
			// The dog's depth is 0.94, and a steak it is given gets 0.93.
			Depth = 0.94f;
			ItemXOffset = PixGame.PixelScale * -1;
			ItemYOffset = PixGame.PixelScale * 9;
			ActionString = "Pet Dog";
		}

		public override void AddedToGame()
		{
			base.AddedToGame();
			Animation.PlaySequence("Drool");
		}

		public override void Interact(PixEntity entity)
		{
			base.Interact(entity);
			if (!(entity is AlonePlayer))
			{
				return;
			}

			// While eating, petting gives a message and no bark.
			if (Eating)
			{
				AloneGame.Instance.Player.SayText("He's busy eating.", 2);
			}
			else
			{
				PixGame.Instance.PlaySound("DogBark");
				AloneGame.Instance.Player.SayText("I don't think he likes me...", 2);
			}
		}

		public override string GetItemInteractText(InventoryItem item)
		{
			// Returns null once the dog is eating, so no give text is offered.
			return Eating ? null : "Give " + item.Name + " to Dog";
		}

		public override bool AddItem(InventoryItem item, bool force)
		{
			// Any item other than a steak is refused with a message and false.
			if (!(item is Steak))
			{
				AloneGame.Instance.Player.SayText("Why would I do that?!", 2);
				return false;
			}

			base.AddItem(item, force);
			item.Depth = 0.93f;
			// The steak stops colliding once it sits with the dog.
			item.CollisionEnabled = false;
			// In this code Eating is only ever set to true here, so after one steak the dog stays
			// eating.
			Eating = true;

			return true;
		}
	}
}
