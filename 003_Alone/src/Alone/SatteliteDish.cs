/*
 * A TV antenna the player can short out with a screwdriver. Breaking it changes the living room:
 * it breaks the TV, puts Dad to sleep and starts the sunset. Bed needs the TV broken. After that
 * it sparks now and then, but only when its room is the current room.
 */
using AdventureLib;
using Microsoft.Xna.Framework;
using PixelEngine;

namespace Alone
{
	public class SatteliteDish : ItemInteractableEntity
	{
		/// <summary>
		/// Three spark colours are each added with weight 1 and share PixGame.Random.
		/// </summary>
		private static RandomBucket<PixColor> colors = new RandomBucket<PixColor>(PixGame.Random).
			Add(new PixColor(255, 255, 0, 255), 1).
			Add(new PixColor(255, 0, 0, 255), 1).
			Add(new PixColor(255, 100, 0, 255), 1);

		private bool broken;

		/// <summary>
		/// The action text appears only while the antenna is unbroken and the player holds nothing.
		/// </summary>
		public override string ActionString { get { return broken || AloneGame.Instance.Player.Item != null ? null : "Short out TV Antenna"; } }

		public SatteliteDish()
			: base()
		{
			Animation = new PixAnimation(PixGame.Instance.GetImage("SatteliteDish"), 9 * PixGame.PixelScale, 10 * PixGame.PixelScale);
			Animation.AddSequence("Working", new int[] { 0 }, 0.0f, false);
			// Broken alternates frames 0 and 1 in an uneven pattern.
			Animation.AddSequence("Broken", new int[] { 0, 0, 1, 0, 1, 0, 0, 1 }, 6.0f, true);
			// The Spark particle type is registered on the shared system at construction.
			AloneGame.Instance.PixelParticleSystem.AddParticleType("Spark", new SimplePhysicsParticle()
			{
				Frames = new int[] { 0 },
				Duration = 1.0f,
				DurationRand = 0.5f,
				DX = PixGame.PixelScale * 15,
				DY = PixGame.PixelScale * -30,
				VelocityRand = PixGame.PixelScale * 15,
				Gravity = PixGame.PixelScale * 144,
				Fade = true
			});
		}

		public override bool CanItemInteract(InventoryItem item)
		{
			// Any item can be tried while unbroken. Wrong items get the "That won't work!" reply.
			return !broken;
		}

		public override string GetItemInteractText(InventoryItem item)
		{
			return broken ? null : "Short out TV Antenna with " + item.Name;
		}

		public override void Interact(PixEntity entity)
		{
			base.Interact(entity);
			if (!broken)
			{
				AloneGame.Instance.Player.SayText("With what?", 2.0f);
			}
		}

		public override bool ItemInteract(InventoryItem item)
		{
			// Only a screwdriver on an unbroken antenna works, and it is removed from the hand.
			if (!broken && item is Screwdriver)
			{
				AloneGame.Instance.Player.Item = null;
				broken = true;
				Animation.PlaySequence("Broken");
				PixGame.Instance.PlaySound("SatteliteBreak");

				// Two calls give two sounds and six particles at once, if the player is in this
				// room.
				Spark();
				Spark();

				LivingRoom livingRoom = AloneGame.Instance.GetRoom("LivingRoom") as LivingRoom;
				livingRoom.TV.Break();
				livingRoom.Dad.Sleep();
				// The sunset is started through a static call on InsideWindow.
				InsideWindow.StartSunset();
				return true;
			}
			else
			{
				AloneGame.Instance.Player.SayText("That won't work!", 2.0f);
				return false;
			}
		}

		public override void AddedToGame()
		{
			base.AddedToGame();
			Animation.PlaySequence("Working");
		}

		public override void Update(float secondsElapsed)
		{
			base.Update(secondsElapsed);
			// While broken, an update sparks when PixGame.Random.Next() is below 0.02.
			if (broken && PixGame.Random.Next() < 0.02f)
			{
				Spark();
			}
		}

		private void Spark()
		{
			// Sparks outside the current room are skipped, along with their sound.
			if (AloneGame.Instance.CurrentRoom == Room)
			{
				PixGame.Instance.PlaySound("Spark");
				for (int i = 0; i < 3; i++)
				{
					// Each spark starts 7 source pixels right and 2 down, just below the dish's
					// depth, with a random colour.
					AloneGame.Instance.PixelParticleSystem.Emit("Spark",
						X + PixGame.PixelScale * 7,
						Y + PixGame.PixelScale * 2,
						Depth - 0.01f,
						colors.Choose());
				}
			}
		}
	}
}
