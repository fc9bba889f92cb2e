/*
 * The neighbor's sprinkler. It can only be turned on once the dog is eating. Turning it on tells
 * the neighbor to sprinkle, starts a looping sound and sprays water particles on each update.
 * Lawnmower sabotage needs On to be true.
 */
using AdventureLib;
using Microsoft.Xna.Framework;
using PixelEngine;

namespace Alone
{
	public class Sprinkler : InteractableEntity
	{
		private bool on;
		/// <summary>
		/// The water particle is kept so its BaseY can be set from Room.FloorBack in AddedToGame.
		/// </summary>
		private SimplePhysicsParticle waterParticle;
		private PixSoundInstance sprinklerSound;

		public Neighbor Neighbor { get; set; }
		public Dog Dog { get; set; }
		public bool On
		{
			get { return on; }
			set
			{
				// Turning on while the dog isn't eating is refused with a bark and a message, and
				// the state stays the same. Turning off is always allowed.
				if (value && !Dog.Eating)
				{
					PixGame.Instance.PlaySound("DogBark");
					AloneGame.Instance.Player.SayText("The dog seems protective of the sprinkler.\nI don't want to get bitten.", 2.0f);
					return;
				}

				on = value;

				if (on)
				{
					// The sound is started only if none is playing, so setting On to true twice
					// does not start a second loop.
					if (sprinklerSound == null)
					{
						sprinklerSound = PixGame.Instance.StartSound("Sprinkler", true);
						sprinklerSound.SetVolume(Room.Volume);
					}
				}
				else
				{
					if (sprinklerSound != null)
					{
						sprinklerSound.Stop();
						sprinklerSound = null;
					}
				}
			}
		}

		public override string ActionString { get { return On ? "Turn off Sprinkler" : "Turn on Sprinkler"; } }

		public Sprinkler()
			: base()
		{
			Animation = new PixAnimation(PixGame.Instance.GetImage("Sprinkler"), 3 * PixGame.PixelScale, 3 * PixGame.PixelScale);
			Animation.AddSequence("Default", new int[] { 0 }, 0, false);

			Depth = 0.91f;
			AloneGame.Instance.PixelParticleSystem.AddParticleType("Water", waterParticle = new SimplePhysicsParticle()
			{
				Frames = new int[] { 0 },
				Duration = 0.75f,
				DurationRand = 0.3f,
				DX = PixGame.PixelScale * -60,
				DY = PixGame.PixelScale * -60,
				VelocityRand = PixGame.PixelScale * 60,
				Gravity = PixGame.PixelScale * 100,
				Fade = true
			});
		}

		public override void AddedToGame()
		{
			base.AddedToGame();
			waterParticle.BaseY = Room.FloorBack;
		}

		public override void Interact(PixEntity entity)
		{
			base.Interact(entity);

			if (!(entity is AlonePlayer))
			{
				return;
			}
			// On is read again after toggling because the setter may have refused.
			// Neighbor.Sprinkle runs only when the sprinkler really came on.
			On = !On;
			if (On)
			{
				Neighbor.Sprinkle();
			}
		}

		public override void Update(float secondsElapsed)
		{
			base.Update(secondsElapsed);
			if (On)
			{
				// One water particle is emitted on each update while the sprinkler is on.
				AloneGame.Instance.PixelParticleSystem.Emit("Water", X, Y, Depth, PixColor.White);
			}

			if (sprinklerSound != null)
			{
				sprinklerSound.SetVolume(Room.Volume);
			}
		}
	}
}
