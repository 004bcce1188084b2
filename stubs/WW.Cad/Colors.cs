// Stand-in for the WW.Cad colour types (WW.Drawing.ArgbColor, WW.Cad.Model.Color/ColorType,
// WW.Cad.Model.Entities.EntityColor/EntityColors) with the AutoCAD colour index (ACI) table.
using System;
using System.Globalization;

namespace WW.Drawing
{
	public struct ArgbColor
	{
		public readonly byte A;
		public readonly byte R;
		public readonly byte G;
		public readonly byte B;

		public ArgbColor(int r, int g, int b) : this(255, r, g, b)
		{
		}

		public ArgbColor(int a, int r, int g, int b)
		{
			this.A = (byte)a;
			this.R = (byte)r;
			this.G = (byte)g;
			this.B = (byte)b;
		}

		public int Rgb
		{
			get { return (this.R << 16) | (this.G << 8) | this.B; }
		}

		public static ArgbColor FromRgb(int r, int g, int b)
		{
			return new ArgbColor(r, g, b);
		}

		public static explicit operator ArgbColor(System.Drawing.Color c)
		{
			return new ArgbColor(c.A, c.R, c.G, c.B);
		}

		public System.Drawing.Color ToSystemDrawingColor()
		{
			return System.Drawing.Color.FromArgb(this.A, this.R, this.G, this.B);
		}
	}
}

namespace WW.Cad.Model
{
	using WW.Drawing;

	public enum ColorType
	{
		ByLayer,
		ByBlock,
		ByColor,
		ByColorIndex,
		Foreground,
		None
	}

	// A layer or entity colour: either an ACI index (1..255) or a true RGB colour.
	public struct Color
	{
		private readonly short index;
		private readonly int rgb;

		private Color(short index, int rgb)
		{
			this.index = index;
			this.rgb = rgb;
		}

		public bool IsIndexed
		{
			get { return this.index > 0; }
		}

		public short ColorIndex
		{
			get { return this.IsIndexed ? this.index : Color.NearestIndex(this.rgb); }
		}

		public int Rgb
		{
			get { return this.IsIndexed ? Color.IndexToRgb(this.index) : this.rgb; }
		}

		public static Color CreateFromColorIndex(short index)
		{
			return new Color((short)System.Math.Max(1, System.Math.Min(255, (int)index)), 0);
		}

		public static Color CreateFromRgb(int r, int g, int b)
		{
			return new Color(0, ((r & 255) << 16) | ((g & 255) << 8) | (b & 255));
		}

		public static Color CreateFrom(ArgbColor c)
		{
			return Color.CreateFromRgb(c.R, c.G, c.B);
		}

		public static explicit operator Color(ArgbColor c)
		{
			return Color.CreateFrom(c);
		}

		public static explicit operator Color(System.Drawing.Color c)
		{
			return Color.CreateFromRgb(c.R, c.G, c.B);
		}

		public ArgbColor ToArgbColor()
		{
			int v = this.Rgb;
			return new ArgbColor((v >> 16) & 255, (v >> 8) & 255, v & 255);
		}

		public System.Drawing.Color ToSystemDrawingColor()
		{
			return this.ToArgbColor().ToSystemDrawingColor();
		}

		public override string ToString()
		{
			return this.IsIndexed ? this.index.ToString(CultureInfo.InvariantCulture) : "#" + this.rgb.ToString("X6");
		}

		// ACI 1..9 are fixed, 10..249 are 24 hues x 5 shades x (full, half saturation), 250..255 greys.
		internal static int IndexToRgb(int i)
		{
			switch (i)
			{
				case 1: return 0xFF0000;
				case 2: return 0xFFFF00;
				case 3: return 0x00FF00;
				case 4: return 0x00FFFF;
				case 5: return 0x0000FF;
				case 6: return 0xFF00FF;
				case 7: return 0xFFFFFF;
				case 8: return 0x808080;
				case 9: return 0xC0C0C0;
			}
			if (i >= 250)
			{
				int[] greys = { 51, 80, 105, 130, 190, 255 };
				int g = greys[System.Math.Min(5, i - 250)];
				return (g << 16) | (g << 8) | g;
			}
			if (i < 10)
			{
				return 0xFFFFFF;
			}
			double hue = (i - 10) / 10 * 15.0;
			int variant = (i - 10) % 10;
			double[] shades = { 255.0, 165.0, 127.0, 76.0, 38.0 };
			double v = shades[variant / 2];
			double sector = hue / 60.0;
			double f = sector - System.Math.Floor(sector);
			double r, gr, b;
			switch ((int)System.Math.Floor(sector) % 6)
			{
				case 0: r = 1; gr = f; b = 0; break;
				case 1: r = 1 - f; gr = 1; b = 0; break;
				case 2: r = 0; gr = 1; b = f; break;
				case 3: r = 0; gr = 1 - f; b = 1; break;
				case 4: r = f; gr = 0; b = 1; break;
				default: r = 1; gr = 0; b = 1 - f; break;
			}
			if (variant % 2 == 1)
			{
				r = (r + 1) / 2;
				gr = (gr + 1) / 2;
				b = (b + 1) / 2;
			}
			return ((int)(r * v) << 16) | ((int)(gr * v) << 8) | (int)(b * v);
		}

		internal static short NearestIndex(int rgb)
		{
			short best = 7;
			long bestDistance = long.MaxValue;
			for (short i = 1; i < 256; i++)
			{
				int c = Color.IndexToRgb(i);
				long dr = ((c >> 16) & 255) - ((rgb >> 16) & 255);
				long dg = ((c >> 8) & 255) - ((rgb >> 8) & 255);
				long db = (c & 255) - (rgb & 255);
				long d = dr * dr + dg * dg + db * db;
				if (d < bestDistance)
				{
					bestDistance = d;
					best = i;
				}
			}
			return best;
		}
	}
}

namespace WW.Cad.Model.Entities
{
	using WW.Drawing;

	public struct EntityColor
	{
		private readonly ColorType colorType;
		private readonly Color color;

		private EntityColor(ColorType colorType, Color color)
		{
			this.colorType = colorType;
			this.color = color;
		}

		public static readonly EntityColor ByLayer = new EntityColor(ColorType.ByLayer, default(Color));
		public static readonly EntityColor ByBlock = new EntityColor(ColorType.ByBlock, default(Color));
		public static readonly EntityColor None = new EntityColor(ColorType.None, default(Color));

		public ColorType ColorType
		{
			get { return this.colorType; }
		}

		public short ColorIndex
		{
			get { return this.color.ColorIndex; }
		}

		// The RGB value of a concrete colour; -1 for ByLayer, ByBlock, Foreground and None.
		public int Rgb
		{
			get { return this.IsConcrete ? this.color.Rgb : -1; }
		}

		internal bool IsConcrete
		{
			get { return this.colorType == ColorType.ByColor || this.colorType == ColorType.ByColorIndex; }
		}

		internal Color Color
		{
			get { return this.color; }
		}

		public static EntityColor CreateFrom(Color color)
		{
			return new EntityColor(color.IsIndexed ? ColorType.ByColorIndex : ColorType.ByColor, color);
		}

		public static EntityColor CreateFromRgb(int r, int g, int b)
		{
			return EntityColor.CreateFrom(Color.CreateFromRgb(r, g, b));
		}

		internal static EntityColor CreateFromColorIndex(short index)
		{
			return EntityColor.CreateFrom(Color.CreateFromColorIndex(index));
		}

		public ArgbColor ToArgbColor()
		{
			return this.IsConcrete ? this.color.ToArgbColor() : new ArgbColor(0, 0, 0);
		}

		public System.Drawing.Color ToSystemDrawingColor()
		{
			return this.ToArgbColor().ToSystemDrawingColor();
		}

		public override string ToString()
		{
			return this.IsConcrete ? this.color.ToString() : this.colorType.ToString();
		}
	}

	public static class EntityColors
	{
		public static readonly EntityColor LightBlue = EntityColor.CreateFrom((Color)System.Drawing.Color.LightBlue);
		public static readonly EntityColor GreenYellow = EntityColor.CreateFrom((Color)System.Drawing.Color.GreenYellow);
	}
}
