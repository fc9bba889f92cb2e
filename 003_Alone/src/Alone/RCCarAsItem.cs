/*
 * The carried form of a remote controlled car, which owns one RCCar entity created in the
 * constructor. Using it while it has no Container drops it from the player, places the car at the
 * item's X on the floor with zero velocity, adds the car to the game and removes this item.
 */
using AdventureLib;
using PixelEngine;

namespace Alone
{
	public class RCCarAsItem : InventoryItem
	{
		RCCar car;

        public override string ActionString
        {
            get { return Container == null ? "Control Car" : null; }
        }

        public RCCarAsItem()
        {
            Name = "Remote Controlled Car";
            var image = PixGame.Instance.GetImage("RCCar");
			Animation = new PixAnimation(image, image.Width / 2, image.Height);
			Animation.AddSequence("Default", new int[] { 0 }, 0);

            car = new RCCar();
            car.CarAsItem = this;
            IsInteractable = true;
        }

        public override void Interact(PixEntity entity)
        {
            if (Container == null)
            {
				AloneGame.Instance.Player.DropItem();
                car.X = X;
                car.Y = FloorLevel - car.Height;
                car.DX = 0;
                car.DY = 0;
                PixGame.Instance.AddObject(car);
				PixGame.Instance.RemoveObject(this);
            }
        }
	}
}
