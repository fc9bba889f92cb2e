/*
 * Defines particle behaviours and a system that emits, updates and draws pooled particles from one
 * sprite sheet. Particle types are registered by name. Emit takes a particle from the pool, sets
 * its position, velocity, depth and tint, lets the type initialize it and appends it to the active
 * list. Update advances each active particle and returns dead ones to the pool. Draw picks each
 * particle's sprite cell from its type's frame list and fades its tint by the particle's Alpha.
 * SimplePhysicsParticle and DriftParticle override the base type's motion.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Xml.Serialization;

namespace PixelEngine
{
    /// <summary>
    /// Types of particles instantiate this class to add per-particle-type behavior
    /// </summary>
    public class PixParticleType
    {
        private bool fade = true;
        public bool Fade
        {
            get { return fade; }
            set { fade = value; }
        }

        private float duration = 0;
        private float durationRand = 0;

        private int[] frames;
        private PixParticleSystem particleSystem;

        public PixParticleSystem ParticleSystem
        {
            get { return particleSystem; }
            internal set { particleSystem = value; }
        }
        public int[] Frames
        {
            get { return frames; }
            set { frames = value; }
        }
        public float Duration
        {
            get { return duration; }
            set { duration = value; }
        }
        public float DurationRand
        {
            get { return durationRand; }
            set { durationRand = value; }
        }

        public PixParticleType()
            : base()
        {
        }

        public virtual void InitParticle(PixParticle particle)
        {
            // The lifetime is duration, shifted down by half of durationRand and up by
            // durationRand times the random value.
            particle.Duration = duration - durationRand / 2f + PixGameBase.Random.Next() * durationRand;
        }

        /// <summary>
        /// Perform one update iteration on a particle
        /// </summary>
        /// <returns>False if this particle is expired and should be removed from the system</returns>
        public virtual bool UpdateParticle(PixParticle particle, float secondsElapsed)
        {
            // The base type neither moves a particle nor ends it; expiry then comes only from
            // Duration in PixParticle.Update.
            return true;
        }
    }

    /// <summary>
    /// Update behavior that simulates wind and gravity for primitive particles. The updates happen at a fixed interval.
    /// </summary>
    public class SimplePhysicsParticle : PixParticleType
    {
        private float dx;
        private float dy;
        private float velocityRand;
        private float gravity;

        private float baseY = float.MaxValue;
        public float BaseY
        {
            get { return baseY; }
            set { baseY = value; }
        }

        public float DX
        {
            get { return dx; }
            set { dx = value; }
        }
        public float DY
        {
            get { return dy; }
            set { dy = value; }
        }
        public float VelocityRand
        {
            get { return velocityRand; }
            set { velocityRand = value; }
        }
        public float Gravity
        {
            get { return gravity; }
            set { gravity = value; }
        }

        public SimplePhysicsParticle()
            : base()
        { }

        public override void InitParticle(PixParticle particle)
        {
            base.InitParticle(particle);
            // Adds the type's base velocity and random spread to the velocity already given to
            // Emit, so the two combine.
            particle.DX += dx - velocityRand / 2f + PixGameBase.Random.Next() * velocityRand;
            particle.DY += dy - velocityRand / 2f + PixGameBase.Random.Next() * velocityRand;
        }

        public override bool UpdateParticle(PixParticle particle, float secondsElapsed)
        {
            // Gravity changes vertical speed first, then position moves by the updated speed.
            particle.DY += gravity * secondsElapsed;
            particle.X += particle.DX * secondsElapsed;
            particle.Y += particle.DY * secondsElapsed;
            
            // The default baseY of float.MaxValue means no floor. Crossing it clamps Y and
            // reverses vertical speed at half strength, e.g. DY 100 becomes -50.
            if (particle.Y > baseY)
            {
                particle.Y = baseY;

                // bounce
                particle.DY = -particle.DY * 0.5f;
            }

            return true;
        }
    }

    public class DriftParticle : PixParticleType
    {
        private float driftDX;
        public float DriftDX
        {
            get { return driftDX; }
            set { driftDX = value; }
        }

        private float driftDY;
        public float DriftDY
        {
            get { return driftDY; }
            set { driftDY = value; }
        }

        private float driftDelta;
        public float DriftDelta
        {
            get { return driftDelta; }
            set { driftDelta = value; }
        }

        private float baseY = float.MaxValue;
        public float BaseY
        {
            get { return baseY; }
            set { baseY = value; }
        }

        public override void InitParticle(PixParticle particle)
        {
            base.InitParticle(particle);
        }

        public override bool UpdateParticle(PixParticle particle, float secondsElapsed)
        {
            // Moves by the current velocity, then draws a fresh random velocity around DriftDX and
            // DriftDY for the next step, so the Emit velocity affects only the first update.
            particle.X += particle.DX * secondsElapsed;
            particle.Y += particle.DY * secondsElapsed;
            // Once Y reaches baseY the particle is clamped and its velocity zeroed; it stays there
            // because every later update takes this same branch.
            if (particle.Y >= baseY)
            {
                particle.Y = baseY;
                particle.DX = particle.DY = 0;
            }
            else
            {
                particle.DX = driftDX - driftDelta / 2f + driftDelta * PixGameBase.Random.Next();
                particle.DY = driftDY - driftDelta / 2f + driftDelta * PixGameBase.Random.Next();
            }

            return true;
        }
    }

    /// <summary>
    /// A collection of particles
    /// </summary>
    public class PixParticleSystem : PixObject
    {
        /// <summary>
        /// Keyed by the name passed to Emit; adding a type under an existing name replaces the
        /// earlier one.
        /// </summary>
        private Dictionary<string, PixParticleType> particleTypes = new Dictionary<string, PixParticleType>();

        private PixImage spriteSheetImage;
        private int spriteWidth;
        private int spriteHeight;

        /// <summary>
        /// Particles leave this pool in Emit and return to it in Update or Clear.
        /// </summary>
        private ObjectPool<PixParticle> particlePool;

        private ThreadSafeList<PixParticle> activeParticles = new ThreadSafeList<PixParticle>();
        public ThreadSafeList<PixParticle> ActiveParticles
        {
            get { return activeParticles; }
        }

        public PixParticleSystem(PixImage spriteSheetImage, int spriteWidth, int spriteHeight, int initialSize)
            : base()
        {
            this.spriteSheetImage = spriteSheetImage;
            this.spriteWidth = spriteWidth;
            this.spriteHeight = spriteHeight;

            // Only the size of the shared source rectangle is fixed here; Draw moves its X and Y
            // for every particle.
            spriteSubRectangle.Width = spriteWidth;
            spriteSubRectangle.Height = spriteHeight;

            particlePool = new ObjectPool<PixParticle>(initialSize);
        }

        public void AddParticleType(String name, PixParticleType particleType)
        {
            particleType.ParticleSystem = this;
            particleTypes[name] = particleType;
        }

        /// <summary>
        /// Emit a particle with the designated type and position
        /// </summary>
        /// <param name="particleType"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="depth"></param>
        public void Emit(String particleType, float x, float y, float depth)
        {
            Emit(particleType, x, y, 0, 0, depth, PixColor.White);
        }
        /// <summary>
        /// Emit a tinted particle with the designated type and position
        /// </summary>
        /// <param name="particleType"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="depth"></param>
        /// <param name="color"></param>
        public void Emit(String particleType, float x, float y, float depth, PixColor color)
        {
            Emit(particleType, x, y, 0, 0, depth, color);
        }
        /// <summary>
        /// Emit a tinted particle at the designated position with the initial velocity
        /// </summary>
        public void Emit(String particleType, float x, float y, float dx, float dy, float depth, PixColor color)
        {
            // Every public field is overwritten because a pooled object may still hold a previous
            // particle's values; an unknown type name makes the Dictionary lookup throw
            // KeyNotFoundException.
            PixParticle particle = particlePool.ObtainObject();
            particle.Type = particleTypes[particleType];
            particle.X = x;
            particle.Y = y;
            particle.DX = dx;
            particle.DY = dy;
            particle.Depth = depth;
            particle.Color = color;
            // InitParticle runs after the emitted values are in place, so types can add to the
            // given velocity.
            particle.Type.InitParticle(particle);
            activeParticles.AddLast(particle);
        }

        /// <summary>
        /// Kill all current particles
        /// </summary>
        public void Clear()
        {
            using (ThreadSafeListEnumerator<PixParticle> enumerator = activeParticles.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    PixParticle particle = enumerator.Current;
                    activeParticles.Remove(particle);
                    particlePool.ReleaseObject(particle);
                }
            }
        }

        public override void Update(float secondsElapsed)
        {
            using (ThreadSafeListEnumerator<PixParticle> enumerator = activeParticles.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    PixParticle particle = enumerator.Current;
                    // A particle dies when its type's UpdateParticle returns false or its Duration
                    // runs out; it is then removed and pooled for reuse.
                    bool alive = particle.Update(secondsElapsed);
                    if (!alive)
                    {
                        activeParticles.Remove(particle);
                        particlePool.ReleaseObject(particle);
                    }
                }
            }
        }

        Rectangle spriteSubRectangle;

        public override void Draw()
        {
            using (ThreadSafeListEnumerator<PixParticle> enumerator = activeParticles.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    PixParticle particle = enumerator.Current;
                    // The frame number times spriteWidth is used as a linear pixel position that
                    // wraps across sheet rows. Example: sheet width 64, spriteWidth 16, frame 5
                    // gives 80, so X = 16 and Y = 1 * spriteHeight. With no frame list the cell at
                    // (0, 0) is used.
                    int index = particle.Type.Frames == null ? 0 : particle.Type.Frames[particle.CurrentFrame] * spriteWidth;
                    spriteSubRectangle.X = index % spriteSheetImage.Width;
                    spriteSubRectangle.Y = index / spriteSheetImage.Width * spriteHeight;
                    // Every channel, alpha included, is multiplied by Alpha, e.g. (255, 128, 0,
                    // 255) at Alpha 0.5 becomes (127, 64, 0, 127).
                    PixColor temporaryColor = new PixColor(
                        (byte)(particle.Color.R * particle.Alpha),
                        (byte)(particle.Color.G * particle.Alpha),
                        (byte)(particle.Color.B * particle.Alpha),
                        (byte)(particle.Color.A * particle.Alpha)
                    );
                    PixGame.Instance.DrawImage(spriteSheetImage, particle.X, particle.Y, particle.Depth, ref spriteSubRectangle, temporaryColor);
                }
            }
        }
    }
}
