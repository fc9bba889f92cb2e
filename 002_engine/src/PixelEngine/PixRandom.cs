using System;
using Microsoft.Xna.Framework;

namespace PixelEngine
{
    public class PixRandom
    {
        private uint seed;

        public PixRandom()
        {
            RandomizeSeed();
        }

        public PixRandom(uint seed)
        {
            SetSeed(seed);
        }

        public void RandomizeSeed()
        {
            // Millisecond is 0 to 999, so seeds here are only 1 to 1000. The +1 keeps the seed
            // from ever being 0.
            seed = (uint)DateTime.Now.Millisecond + 1;
        }

        public void SetSeed(uint newSeed)
        {
            // A zero seed would stay zero forever under the multiply in Next, so it is replaced
            // with 1.
            seed = newSeed == 0 ? 1 : newSeed;
        }

        public uint GetSeed()
        {
            return seed;
        }

        // Returns a number between 0.0f and 1.0f.
        public float Next()
        {
            // The product wraps modulo 2^32 before the % is applied. For example, a seed of 1
            // becomes 16807 and returns about 0.0000039.
            seed = (seed * 16807) % uint.MaxValue;
            return (float)seed / (float)uint.MaxValue;
        }

        // Returns an integer between 0 and maxValue.
        public int Next(int maxValue)
        {
            // The fraction is truncated toward zero. For example, 0.73 * 10 = 7.3 gives 7.
            return (int)(Next() * maxValue);
        }

        // Returns a number between midPoint - delta and midPoint + delta.
        public float RandomBracket(float midPoint, float delta)
        {
            return midPoint - delta + Next() * delta * 2;
        }

        // Returns a number between midPoint - minDelta and midPoint - maxDelta or midPoint + minDelta midPoint + maxDelta.
        public float RandomBracket(float midPoint, float minDelta, float maxDelta)
        {
            // Get delta between min and max deltas.
            float delta = minDelta + Next() * (maxDelta - minDelta);

            // Randomly choose which range we want to return our number in.
            if (Next() < .5)
                return midPoint + delta;
            else
                return midPoint - delta;
        }

        // Return a Vector2 with length randomly between min and max, pointing in a random direction.
        public Vector2 RandomVector(float minLength, float maxLength)
        {
            float length = minLength + Next() * (maxLength - minLength);
            // Length is drawn before angle. Swapping the two Next calls changes every vector
            // produced from a given seed.
            return PixUtil.GetAngleUnitVector(Next() * MathHelper.TwoPi) * length;
        }
    }
}
