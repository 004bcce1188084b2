/*
 * Stores an ARGB colour as four bytes, defaulting to opaque white, and converts it to and from
 * "#AARRGGBB" text. Equals, IsSameColour and GetHashCode all use the same four bytes. Ordering
 * compares the hex strings.
 */
using System;

namespace Geometry
{
	public sealed class Colour : IComparable
	{
		/// <summary>
		/// A single shared instance with public setters, so changing a channel on it changes it for
		/// every user.
		/// </summary>
		public static Colour White = new Colour(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue);

		private byte alpha = byte.MaxValue;

		private byte red = byte.MaxValue;

		private byte green = byte.MaxValue;

		private byte blue = byte.MaxValue;

		public byte Alpha
		{
			get
			{
				return this.alpha;
			}
			set
			{
				this.alpha = value;
			}
		}

		public byte Red
		{
			get
			{
				return this.red;
			}
			set
			{
				this.red = value;
			}
		}

		public byte Green
		{
			get
			{
				return this.green;
			}
			set
			{
				this.green = value;
			}
		}

		public byte Blue
		{
			get
			{
				return this.blue;
			}
			set
			{
				this.blue = value;
			}
		}

		public Colour()
		{
		}

		/// <summary>
		/// Drops the first character, parses the rest as hex, and reads the bytes from high to low
		/// as alpha, red, green, blue. For example, "#80FF0000" gives alpha 128, red 255 and green
		/// and blue 0. A six-digit "#FF0000" gives alpha 0.
		/// </summary>
		public Colour(string hex)
		{
			int num = Convert.ToInt32(hex.Substring(1), 16);
			int num2 = num & 255;
			int num3 = num >> 8 & 255;
			int num4 = num >> 16 & 255;
			int num5 = num >> 24 & 255;
			this.alpha = (byte)num5;
			this.red = (byte)num4;
			this.green = (byte)num3;
			this.blue = (byte)num2;
		}

		public Colour(byte alpha, byte red, byte green, byte blue)
		{
			this.alpha = alpha;
			this.red = red;
			this.green = green;
			this.blue = blue;
		}

		/// <summary>
		/// Produces "#AARRGGBB", which the string constructor reads back to the same four bytes.
		/// </summary>
		public string ToString2()
		{
			return string.Format("#{0:X2}{1:X2}{2:X2}{3:X2}", new object[]
			{
				this.alpha,
				this.red,
				this.green,
				this.blue
			});
		}

		public string ToRgbHex()
		{
			return string.Format("#{0:X2}{1:X2}{2:X2}", this.red, this.green, this.blue);
		}

		private string ToArgbHexDigits()
		{
			return string.Format("{0:X2}{1:X2}{2:X2}{3:X2}", new object[]
			{
				this.alpha,
				this.red,
				this.green,
				this.blue
			});
		}

		public override bool Equals(object obj)
		{
			if (obj == null)
			{
				bool result = false;
				return result;
			}
			Colour colour = obj as Colour;
			if (colour == null)
			{
				bool result = false;
				return result;
			}
			bool result2 = this.alpha == colour.alpha && this.red == colour.red && this.green == colour.green && this.blue == colour.blue;
			return result2;
		}

		public bool IsSameColour(Colour other)
		{
			if (other == null)
			{
				bool result = false;
				return result;
			}
			bool result2 = this.alpha == other.alpha && this.red == other.red && this.green == other.green && this.blue == other.blue;
			return result2;
		}

		public override int GetHashCode()
		{
			// Packs the bytes into (A<<24)|(R<<16)|(G<<8)|B, so colours that are equal have equal
			// hashes.
			return Convert.ToInt32(this.ToArgbHexDigits(), 16);
		}

		int IComparable.CompareTo(object obj)
		{
			if (obj == null)
			{
				return 1;
			}
			Colour colour = obj as Colour;
			if (colour == null)
			{
				throw new ArgumentException("Object is not a Colour");
			}
			// A null argument sorts below every colour. Otherwise the other colour's text is
			// compared with this one's, so a sort puts higher hex values first.
			return colour.ToString2().CompareTo(this.ToString2());
		}
	}
}
