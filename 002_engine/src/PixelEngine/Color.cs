using Microsoft.Xna.Framework.Graphics;
using System;
using System.ComponentModel;
using System.Linq;

namespace PixelEngine
{
    /// <summary>
    /// A representation of an RGBA 32-bit color.
    /// </summary>
    [System.ComponentModel.TypeConverter(typeof(PixColorConverter))]
    public struct PixColor
    {
        public byte R;
        public byte G;
        public byte B;
        public byte A;
        
        public static PixColor White { get { return new PixColor(255, 255, 255, 255); } }
        public static PixColor Black { get { return new PixColor(0, 0, 0, 255); } }
        public static PixColor Red { get { return new PixColor(255, 0, 0, 255); } }
        public static PixColor Green { get { return new PixColor(0, 255, 0, 255); } }
        public static PixColor Blue { get { return new PixColor(0, 0, 255, 255); } }
        public static PixColor Yellow { get { return new PixColor(255, 255, 0, 255); } }
        public static PixColor Orange { get { return new PixColor(255, 165, 0); } }
        public static PixColor Transparent { get { return new PixColor(0, 0, 0, 0); } }

		/// <summary>
		/// Scales RGB only and leaves A unchanged, truncating each channel. For example,
		/// (200,100,50,255) * 0.5 gives (100,50,25,255).
		/// </summary>
		public static PixColor operator *(PixColor c, float value)
		{
			return new PixColor((byte)(c.R * value), (byte)(c.G * value), (byte)(c.B * value), c.A);
		}
		
		/// <summary>
		/// Premultiplies RGB by alpha. For example, (200,100,0,128) gives (100,50,0,128).
		/// </summary>
		public static PixColor FromNonPremultiplied(PixColor c)
		{
			float alpha = c.A / 255f;
			return new PixColor((byte)(c.R * alpha), (byte)(c.G * alpha), (byte)(c.B * alpha), c.A);
		}

        /// <summary>
        /// The three-channel constructors default to fully opaque.
        /// </summary>
        public PixColor(byte r, byte g, byte b) : this(r, g, b, (byte)255) { }
        public PixColor(byte r, byte g, byte b, byte a)
        {
            R = r;
            G = g;
            B = b;
            A = a;
        }
        public PixColor(int r, int g, int b) : this(r, g, b, 255) { }
        public PixColor(int r, int g, int b, int a)
        {
            R = (byte)r;
            G = (byte)g;
            B = (byte)b;
            A = (byte)a;
        }
        public PixColor(float r, float g, float b) : this(r, g, b, 1f) { }
        /// <summary>
        /// Expects channels in 0..1, scaled to 0..255 and truncated, so 0.5 becomes 127.
        /// </summary>
        public PixColor(float r, float g, float b, float a)
        {
            R = (byte)(r * 255);
            G = (byte)(g * 255);
            B = (byte)(b * 255);
            A = (byte)(a * 255);
        }

        /// <summary>
        /// Each channel is interpolated on its own and truncated to an int.
        /// </summary>
        public static PixColor Lerp(PixColor color1, PixColor color2, float lerp)
        {
            return new PixColor((int)PixUtil.Lerp(color1.R, color2.R, lerp),
                                (int)PixUtil.Lerp(color1.G, color2.G, lerp),
                                (int)PixUtil.Lerp(color1.B, color2.B, lerp),
                                (int)PixUtil.Lerp(color1.A, color2.A, lerp));
        }
		
		public override string ToString()
		{
			// Writes the same "R, G, B, A" form that PixColorConverter parses, so a color
			// round-trips through the editor.
			return R + ", " + G + ", " + B + ", " + A;
		}

        /// <summary>
        /// Converts the PixColor RGBA values to a Vector3 representing the RGB as floats divided by 255f.
        /// </summary>
        /// <returns>The 3D vector representation of the PixColor.</returns>
        public Microsoft.Xna.Framework.Vector3 ToVector3()
        {
            return new Microsoft.Xna.Framework.Vector3(R / 255f, G / 255f, B / 255f);
        }

        /// <summary>
        /// Converts the PixColor RGBA values to a Vector4 representing the RGBA as floats divided by 255f.
        /// </summary>
        /// <returns>The 4D vector representation of the PixColor.</returns>
        public Microsoft.Xna.Framework.Vector4 ToVector4()
        {
            return new Microsoft.Xna.Framework.Vector4(R / 255f, G / 255f, B / 255f, A / 255f);
        }

        /// <summary>
        /// Converts the PixColor to an XNA color.
        /// </summary>
        /// <returns>The XNA color structure representing the color values of this PixColor.</returns>
        public Microsoft.Xna.Framework.Color ToXNAColor()
        {
            return new Microsoft.Xna.Framework.Color(R, G, B, A);
        }
    }

    /// <summary>
    /// A custom type converter that allows users of the engine to modify their code more easily within the editor.
    /// Data is converted from a comma-delimited value such as: 255, 255, 255, 255
    /// </summary>
    public class PixColorConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof(string))
            {
                return true;
            }
            return base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            if (value is string)
            {
                // Needs exactly four or more comma-separated parts, each 0..255. Fewer parts or
                // out-of-range values throw. byte.Parse accepts the spaces after the commas.
                string[] parts = ((string)value).Split(',');

                return new PixColor(byte.Parse(parts[0]), byte.Parse(parts[1]), byte.Parse(parts[2]), byte.Parse(parts[3]));
            }
            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture,
            object value, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                return value != null ? value.ToString() : string.Empty;
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
