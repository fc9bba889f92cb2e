/*
 * A tree that now and then drops petals from one of four fixed flower spots. The petals go into
 * the game's shared pixel particle system, using a drift particle type that the tree registers
 * when it is added.
 */
using AdventureLib;
using Microsoft.Xna.Framework;
using PixelEngine;

namespace Alone
{
	public class FloweringTree : SimpleObject
	{
		/// <summary>
		/// Offsets are in source pixels from the tree's origin and are multiplied by PixelScale
		/// when emitting.
		/// </summary>
		private static Vector2[] flowerOffsets = new Vector2[] { new Vector2(2, 7), new Vector2(9, 10), new Vector2(12, 2), new Vector2(4, 3) };
		/// <summary>
		/// Each of the four offset indices is added with the same count, 2.
		/// </summary>
		private static RandomBucket<int> flowerBucket = new RandomBucket<int>().Add(0, 2).Add(1, 2).Add(2, 2).Add(3, 2);

		public FloweringTree()
			: base("Tree")
		{
		}

		public override void AddedToGame()
		{
			base.AddedToGame();
			// The petal type is registered on the shared particle system. Its BaseY comes from
			// this tree's Room.FloorBack.
			AloneGame.Instance.PixelParticleSystem.AddParticleType("PetalBackground", new DriftParticle()
			{
				Duration = 4,
				DurationRand = 0.5f,
				DriftDX = 60,
				DriftDY = 18,
				DriftDelta = 60,
				BaseY = Room.FloorBack,
				Fade = true
			});
		}

		public override void Update(float secondsElapsed)
		{
			base.Update(secondsElapsed);

			// Petals are emitted only when PixGame.Random.Next() comes out below 0.01 on an
			// update.
			if (PixGame.Random.Next() < 0.01f)
			{
				Vector2 offset = flowerOffsets[flowerBucket.Choose()];
				// Petals get a depth just below the tree's own depth.
				AloneGame.Instance.PixelParticleSystem.Emit("PetalBackground",
					X + offset.X * PixGame.PixelScale,
					Y + offset.Y * PixGame.PixelScale,
					Depth - 0.001f,
					new PixColor(242, 255, 195, 255));
			}
		}
	}
}
