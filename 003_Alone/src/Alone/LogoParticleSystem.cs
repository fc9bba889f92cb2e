using AdventureLib;
using Microsoft.Xna.Framework;
using PixelEngine;

namespace Alone
{
    /// <summary>
    /// Builds a picture out of particles: one square of the given size for each opaque pixel of a mask.
    /// </summary>
    public class LogoParticleSystem : PixelParticleSystem
    {
        private int size;
        private Rectangle pixelRectangle;

        public bool DrawShadows { get; set; }

        public LogoParticleSystem(int size)
            : base(size, 256)
        {
            this.size = size;
            pixelRectangle = new Rectangle(0, 0, size, size);
            DrawShadows = true;
        }

        public void EmitParticles(string particleType, PixMask mask, int x, int y)
        {
            EmitParticles(particleType, mask, x, y, false, 0.5f);
        }

        public void EmitParticles(string particleType, PixMask mask, int x, int y, bool clearExisting, float depth)
        {
            if (clearExisting)
            {
                Clear();
            }

            // MaskData is row-major with MaskSpan entries per row. For example, span 40 and i = 85
            // give column 5, row 2, emitted at x + 5*size, y + 2*size.
            for (int i = 0; i < mask.MaskData.Length; i++)
            {
                PixColor color = mask.MaskData[i];
                // Only fully opaque pixels emit; partly transparent ones are dropped.
                if (color.A == 255)
                {
                    Emit(particleType, x + (i % mask.MaskSpan) * size, y + (i / mask.MaskSpan) * size, depth, color);
                }
            }
        }

        public override void Draw()
        {
            if (DrawShadows)
            {
                using (ThreadSafeListEnumerator<PixParticle> enumerator = ActiveParticles.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        PixParticle particle = enumerator.Current;
                        PixGame.Instance.DrawImage(PixGame.Instance.SingleWhitePixelImage, particle.X + size, particle.Y + size, particle.Depth + 0.01f, ref pixelRectangle, new PixColor(0, 0, 0, (int)(particle.Alpha * 128)));
                    }
                }
            }

            base.Draw();
        }
    }

    /// <summary>
    /// A particle that stays where it was emitted, jittering up to Displacement away from that spot.
    /// </summary>
    public class StaticParticle : PixParticleType
    {
        public float Displacement { get; set; }

        public override void InitParticle(PixParticle particle)
        {
            base.InitParticle(particle);

            // A static particle doesn't move: its velocity holds the spot it jitters around.
            particle.DX = particle.X;
            particle.DY = particle.Y;
        }

        public override bool UpdateParticle(PixParticle particle, float secondsElapsed)
        {
            // Each frame picks a fresh spot around the origin, so the jitter never drifts.
            particle.X = PixGameBase.Random.RandomBracket(particle.DX, Displacement);
            particle.Y = PixGameBase.Random.RandomBracket(particle.DY, Displacement);
            return true;
        }
    }
}
