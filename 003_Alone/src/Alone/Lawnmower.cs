/*
 * The neighbor's lawnmower. It runs with a looping sound, and the player can sabotage it with a
 * full vase, but only while the neighbor's sprinkler is on. Once it is off, its sound is stopped
 * and it emits smoke from a private particle system, which it updates and draws itself. Bed checks
 * On.
 */
using AdventureLib;
using Microsoft.Xna.Framework.Graphics;
using PixelEngine;

namespace Alone
{
	public class Lawnmower : ItemInteractableEntity
	{
		private bool on;
		private PixSoundInstance lawnmowerSound;
		private PixParticleSystem smokeParticleSystem;

		public Neighbor Neighbor { get; set; }
		/// <summary>
		/// The plain action is offered only while the mower runs and the player's hands are empty.
		/// Holding an item goes through the item interaction path instead.
		/// </summary>
		public override string ActionString { get { return on && AloneGame.Instance.Player.Item == null ? "Sabotage Lawnmower" : null; } }

		public bool On
		{
			get { return on; }
			// Setting false stops and drops the sound. Setting true changes only the flag and does
			// not restart the sound.
			set
			{
				on = value;
				if (!on)
				{
					if (lawnmowerSound != null)
					{
						lawnmowerSound.Stop();
						lawnmowerSound = null;
					}
				}
			}
		}

		public Lawnmower()
			: base()
		{
			Animation = new PixAnimation(PixGame.Instance.GetImage("Lawnmower"), 13 * PixGame.PixelScale, 11 * PixGame.PixelScale);
			Animation.AddSequence("MowLeft", new int[] { 0 }, 0, false);
			Animation.AddSequence("MowRight", new int[] { 1 }, 0, false);

			Depth = 0.92f;
			// The smoke particle system belongs to this mower rather than the shared one, so
			// Update and Draw must drive it.
			smokeParticleSystem = new PixParticleSystem(PixGame.Instance.GetImage("Smoke"), PixGame.PixelScale * 4, PixGame.PixelScale * 4, 50);
			smokeParticleSystem.AddParticleType("Smoke", new SimplePhysicsParticle()
			{
				Frames = new int[] { 0 },
				Duration = 1.5f,
				DurationRand = 1,
				DX = 0,
				DY = PixGame.PixelScale * -6,
				VelocityRand = PixGame.PixelScale * 3,
				Gravity = 0,
				Fade = true
			});

			// The constructor sets the field directly. The sound is started later, in AddedToGame.
			on = true;
		}

		public override void AddedToGame()
		{
			base.AddedToGame();
			lawnmowerSound = PixGame.Instance.StartSound("Lawnmower", true);
			// The sound starts muted, and Update then sets it to Room.Volume on each frame.
			lawnmowerSound.SetVolume(0);
		}

		public override bool CanItemInteract(InventoryItem item)
		{
			// Any held item is accepted for interaction, and ItemInteract decides the result.
			return true;
		}

		public override string GetItemInteractText(InventoryItem item)
		{
			return "Sabotage Lawnmower with " + item.Name;
		}

		public override bool ItemInteract(InventoryItem item)
		{
			// Only a full vase works, and only while Neighbor.Sprinkler.On is true. Otherwise the
			// item stays in hand.
			if (item is Vase && ((Vase)item).Full)
			{
				if (!Neighbor.Sprinkler.On)
				{
					AloneGame.Instance.Player.SayText("I'd love to,\nbut he'd see me!", 2.0f);
					return false;
				}

				// Going through the property stops the engine sound. The vase is then removed from
				// the hand.
				On = false;
				AloneGame.Instance.Player.Item = null;
				PixGame.Instance.PlaySound("LawnmowerSputter");
				return true;
			}
			else if (item is Screwdriver)
			{
				AloneGame.Instance.Player.SayText("I could hurt myself\ntrying that!", 2.0f);
				return false;
			}
			else
			{
				AloneGame.Instance.Player.SayText("That won't work!", 2.0f);
				return false;
			}
		}

		public override void Interact(PixEntity entity)
		{
			base.Interact(entity);

			if (!(entity is AlonePlayer))
			{
				return;
			}

			if (!on)
			{
				return;
			}

			// With an item in hand, this interaction does nothing and the item path handles it.
			if (AloneGame.Instance.Player.Item != null)
			{
				return;
			}

			if (!Neighbor.Sprinkler.On)
			{
				AloneGame.Instance.Player.SayText("I'd love to,\nbut he'd see me!", 2.0f);
			}
			else
			{
				AloneGame.Instance.Player.SayText("With what?", 2.0f);
			}
		}

		public override void Update(float secondsElapsed)
		{
			base.Update(secondsElapsed);

			if (lawnmowerSound != null)
			{
				lawnmowerSound.SetVolume(Room.Volume);
			}

			// Smoke is emitted and updated only while the mower is off. Emission happens when
			// PixGame.Random.Next() is below 0.1.
			if (!On)
			{
				if (PixGame.Random.Next() < 0.1f)
				{
					smokeParticleSystem.Emit("Smoke", X + Width / 2, Y + Height / 4, 0.94f);
				}
				smokeParticleSystem.Update(secondsElapsed);
			}
		}

		public override void Draw()
		{
			base.Draw();
			// Smoke is drawn after the mower sprite.
			smokeParticleSystem.Draw();
		}
	}
}
