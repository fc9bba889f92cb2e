/*
 * Static math and formatting helpers: a true modulus, a StringBuilder extension that appends
 * integers digit by digit through a shared buffer instead of building strings, linear and
 * exponential interpolation, clamps, lerps and angle helpers. The angle helpers measure
 * counterclockwise from +X with positive angles turning toward negative Y, so the unit vector
 * negates the sine and GetAngle flips Atan2's result to match.
 */
using System;
using System.Linq;
using System.Text;
using Microsoft.Xna.Framework;

namespace PixelEngine
{
    public delegate bool FinishCheck(ScriptedSequence sequence);

    public static class PixUtil
    {
        public const float Pi = MathHelper.Pi;
        public const float TwoPi = MathHelper.TwoPi;
        public const float PiOver2 = MathHelper.PiOver2;
        public const float PiOver4 = MathHelper.PiOver4;

        //Actual mod function. C#'s % operator is not a true modulus, but a remainder
        public static int Mod(int x, int m)
        {
            // Example: Mod(-3, 5) computes -3 % 5 = -3, then +5 = 2, then % 5 = 2, where plain %
            // gives -3.
            return (x % m + m) % m;
        }

        //To cut down on garbage collection, an efficient string-building appender
        static char[] numberBuffer = new char[16];
        public static StringBuilder AppendNumber(this StringBuilder stringBuilder, int number)
        {
            return AppendNumber(stringBuilder, number, 0);
        }

        /// <summary>
        /// Digits are written least significant first into the buffer and then appended in reverse;
        /// minDigits pads with leading zeros, so 42 with minDigits 4 fills '2','4','0','0' and
        /// appends "0042".
        /// </summary>
        public static StringBuilder AppendNumber(this StringBuilder stringBuilder, int number, int minDigits)
        {
            // The sign is written before any padding, so -7 with minDigits 3 gives "-007".
            if (number < 0)
            {
                stringBuilder.Append('-');
                number = -number;
            }

            int index = 0;
            do
            {
                int remainder = number % 10;
                numberBuffer[index] = (char)('0' + remainder);
                number /= 10;
                index++;
            } while (number > 0 || index < minDigits);
            index--;

            while (index >= 0)
            {
                stringBuilder.Append(numberBuffer[index]);
                index--;
            }

            return stringBuilder;
        }

        public static float Interpolate(float val1, float val2, int pos, int max)
        {
            // pos/max is the fraction travelled: Interpolate(0, 10, 3, 4) = 7.5.
            float lerp = (float)pos / (float)max;
            return val1 + (lerp * (val2 - val1));
        }

        public static float InterpolateExp(float val1, float val2, int pos, int max)
        {
            // Eases out: 1 - e^(-5t) is about 0.993 at pos == max, so the end value is approached
            // but not quite reached.
            float lerp = 1 - (float)Math.Pow(Math.E, -5d * (pos / (double)max));
            return val1 + (lerp * (val2 - val1));
        }

        public static float Clamp(float val, float min, float max)
        {
            if (val < min)
                return min;

            if (val > max)
                return max;

            return val;
        }

        public static double Clamp(double val, double min, double max)
        {
            if (val < min)
                return min;

            if (val > max)
                return max;

            return val;
        }

        public static int Clamp(int val, int min, int max)
        {
            if (val < min)
                return min;

            if (val > max)
                return max;

            return val;
        }

        public static double Lerp(double val1, double val2, double lerp)
        {
            return val1 + (lerp * (val2 - val1));
        }

        public static float Lerp(float val1, float val2, float lerp)
        {
            return val1 + (lerp * (val2 - val1));
        }

        public static float GetAngle(Vector2 vector)
        {
            // (0,-1) gives Atan2 -Pi/2, shifted to 3Pi/2 and returned as Pi/2, matching
            // GetAngleUnitVector(Pi/2); a vector along +X comes back as TwoPi rather than 0.
            float radians = (float)Math.Atan2(vector.Y, vector.X);
            if (radians < 0)
                radians = TwoPi + radians;

            return TwoPi - radians;
        }

        //Using the 2D Angle convention from geometry, which is measured Counter Clock Wise starting from +X
        public static Vector2 GetAngleUnitVector(float angle)
        {
            return new Vector2((float)Math.Cos(angle), -(float)Math.Sin(angle));
        }

        public static float ToPositiveAngle(float angle)
        {
            // % keeps the sign of the dividend, so negative results are shifted up into [0,
            // TwoPi).
            angle = angle % TwoPi;
            if (angle < 0)
            {
                return angle + TwoPi;
            }
            return angle;
        }

        public static float AngularDifference(float angle1, float angle2)
        {
            // Signed shortest turn from angle1 to angle2 in [-Pi, Pi): from 0.1 to TwoPi - 0.1,
            // the sum 3Pi - 0.2 wraps to Pi - 0.2, giving -0.2.
            return ToPositiveAngle(angle2 + Pi - angle1) - Pi;
        }
    }
}
