/*
 * Checks the engine's list and particle types. The list tests remove and add items while a foreach
 * runs over the list, keep a priority-ordered list consistent when all but one entry are removed,
 * and race two threads to remove a single item. The particle tests join the Game collection
 * because the logo test loads its image through the running game instance. Particle counts are
 * taken by walking ActiveParticles, so each check sees exactly what the last emit or update left
 * behind.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using AdventureLib;
using PixelEngine;
using Xunit;

namespace Alone.Tests
{
    public class ThreadSafeListTests
    {
        private class Item
        {
            public int Id;
        }

        /// <summary>
        /// Collects ids in enumeration order, so a test can compare what the list holds after it
        /// was changed with a plain sequence.
        /// </summary>
        private static List<int> Walk(ThreadSafeList<Item> list)
        {
            List<int> ids = new List<int>();
            foreach (Item item in list)
            {
                ids.Add(item.Id);
            }
            return ids;
        }

        [Fact]
        public void EnumerationSurvivesRemovingAndAddingWhileItRuns()
        {
            ThreadSafeList<Item> list = new ThreadSafeList<Item>();
            Item[] items = new Item[5];
            for (int i = 0; i < 5; i++)
            {
                list.AddLast(items[i] = new Item { Id = i });
            }

            // Remove the current item and a later one; the freed nodes are reused by the additions.
            List<int> seen = new List<int>();
            foreach (Item item in list)
            {
                seen.Add(item.Id);
                // While item 1 is current, the test removes it, then removes item 3, which lies
                // ahead of it, and appends two new items.
                if (item.Id == 1)
                {
                    list.Remove(item);
                    list.Remove(items[3]);
                    list.AddLast(new Item { Id = 5 });
                    list.AddLast(new Item { Id = 6 });
                }
            }

            // Enumeration must go on to 2 after its current item was removed, skip the removed 3,
            // and not visit 5 or 6, which were added during the same pass.
            Assert.Equal(new[] { 0, 1, 2, 4 }, seen);
            // A fresh walk sees the survivors in order with both additions at the end, which
            // leaves five of the seven items added.
            Assert.Equal(new[] { 0, 2, 4, 5, 6 }, Walk(list));
            Assert.Equal(5, list.CurrentCount);
        }

        [Fact]
        public void RemovingEverythingButOneWhileEnumeratingKeepsIt()
        {
            OrderedThreadSafeList<PixCollidableObject> list = new OrderedThreadSafeList<PixCollidableObject>();
            PixCollidableObject low = new PixCollidableObject { CollisionPriority = 0.1f };
            PixCollidableObject high = new PixCollidableObject { CollisionPriority = 0.9f };
            PixCollidableObject mid = new PixCollidableObject { CollisionPriority = 0.5f };
            // The items are added as low, high, mid, and the asserts expect AddSorted to put
            // higher CollisionPriority first: high, mid, low.
            list.AddSorted(low);
            list.AddSorted(high);
            list.AddSorted(mid);
            Assert.Same(high, list.First.Value);
            Assert.Same(low, list.Last.Value);

            // Every pass except mid's removes the current entry, including the head and the tail,
            // so afterwards mid must be both First and Last.
            foreach (PixCollidableObject obj in list)
            {
                if (obj != mid)
                {
                    list.Remove(obj);
                }
            }
            Assert.Same(mid, list.First.Value);
            Assert.Same(mid, list.Last.Value);

            // After Clear, a single added entry must stand alone, with a count of 1 and no Next
            // link left over from earlier nodes.
            list.Clear();
            list.AddSorted(low);
            Assert.Equal(1, list.CurrentCount);
            Assert.Null(list.First.Next);
        }

        // A list whose lock the test holds, so that a second remover waits at it while the first takes the item.
        private class HeldList : ThreadSafeList<Item>
        {
            /// <summary>
            /// Exposes the base class's lockObject, so the test can hold it from outside the list.
            /// </summary>
            public object Lock { get { return lockObject; } }
        }

        [Fact]
        public void TwoRemoversOfTheOnlyItemTakeItOnce()
        {
            // The race runs twice: the other thread removes from the front in one pass and from
            // the back in the other, while the test thread always removes from the front.
            foreach (bool fromFront in new[] { true, false })
            {
                HeldList list = new HeldList();
                list.AddLast(new Item());
                Exception failed = null;
                Thread other = new Thread(() =>
                {
                    try
                    {
                        if (fromFront) list.RemoveFirst(); else list.RemoveLast();
                    }
                    catch (Exception e)
                    {
                        failed = e;
                    }
                });
                // While the test holds the lock, the other thread is started and polled every 10
                // ms until it reports WaitSleepJoin; only then does the test thread take the only
                // item.
                lock (list.Lock)
                {
                    other.Start();
                    while ((other.ThreadState & ThreadState.WaitSleepJoin) == 0)
                    {
                        Thread.Sleep(10);
                    }
                    list.RemoveFirst();
                }
                // Once the lock is released, the other thread finds the list empty; it must throw
                // nothing, and the count must end at 0.
                other.Join();
                Assert.Null(failed);
                Assert.Equal(0, list.CurrentCount);
            }
        }
    }

    [Collection("Game")]
    public class ParticleTests
    {
        private GameFixture fixture;

        public ParticleTests(GameFixture fixture)
        {
            this.fixture = fixture;
        }

        private static int Count(PixParticleSystem system)
        {
            int count = 0;
            foreach (PixParticle particle in system.ActiveParticles)
            {
                count++;
            }
            return count;
        }

        [Fact]
        public void PixelParticlesFallAndExpire()
        {
            PixelParticleSystem system = new PixelParticleSystem(PixGame.PixelScale, 4);
            system.AddParticleType("Spark", new SimplePhysicsParticle { Duration = 1, Gravity = 100, BaseY = 50 });
            for (int i = 0; i < 10; i++)
            {
                // Ten sparks of the type just added, each with Duration 1, Gravity 100 and BaseY
                // 50.
                system.Emit("Spark", 10, 0, 0.5f, PixColor.Yellow);
            }
            Assert.Equal(10, Count(system));

            // Halfway through the 1-second life, a particle must lie below 0 but not past BaseY
            // 50, with alpha 0.5.
            system.Update(0.5f);
            PixParticle particle = system.ActiveParticles.First.Value;
            Assert.True(particle.Y > 0 && particle.Y <= 50);
            Assert.Equal(0.5f, particle.Alpha, 3);

            // 0.5 + 0.6 = 1.1 seconds passes Duration 1, so every spark must be gone.
            system.Update(0.6f);
            Assert.Equal(0, Count(system));
        }

        [Fact]
        public void LogoParticlesStandOnEachOpaquePixelOfTheMask()
        {
            PixImage logo = PixGame.Instance.GetImage("BrarafenSoftware");
            PixMask mask = new PixMask(logo);
            LogoParticleSystem system = new LogoParticleSystem(PixGame.PixelScale);
            StaticParticle staticParticle = new StaticParticle { Displacement = 0 };
            system.AddParticleType("Static", staticParticle);

            // The count must equal Width × Height, and the last particle must sit at (100, 20)
            // plus (Width - 1, Height - 1) times PixelScale; for example, a width of 10 at scale 5
            // puts it at x 145.
            system.EmitParticles("Static", mask, 100, 20);
            Assert.Equal(logo.Width * logo.Height, Count(system));
            PixParticle last = system.ActiveParticles.Last.Value;
            Assert.Equal(100 + (logo.Width - 1) * PixGame.PixelScale, last.X);
            Assert.Equal(20 + (logo.Height - 1) * PixGame.PixelScale, last.Y);

            // Displacement is changed on the type object after emission; the next update must keep
            // alpha at 1 and move the particle at most 12 either way from its place.
            staticParticle.Displacement = 12;
            system.Update(0.1f);
            Assert.Equal(1, last.Alpha);
            Assert.InRange(last.X, 100 + (logo.Width - 1) * PixGame.PixelScale - 12, 100 + (logo.Width - 1) * PixGame.PixelScale + 12);

            system.AddParticleType("Fall", new SimplePhysicsParticle { Duration = 1 });
            // A second emission over the same mask, with the extra arguments true and 0.6, leaves
            // the count at one per pixel and gives the first and last particles one Type, so it
            // replaces the earlier particles rather than adding to them.
            system.EmitParticles("Fall", mask, 100, 20, true, 0.6f);
            Assert.Equal(logo.Width * logo.Height, Count(system));
            Assert.Same(system.ActiveParticles.First.Value.Type, system.ActiveParticles.Last.Value.Type);
        }
    }
}
