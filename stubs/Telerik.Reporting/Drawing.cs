// Stand-in for Telerik Reporting (Telerik.Reporting.Drawing): units and sizes, alignment and border enums,
// the item Style and the report style sheet (StyleRule and its selectors).
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Telerik.Reporting.Drawing
{
	/// <summary>
	/// Only five unit types exist here, while Telerik Reporting's UnitType also has kinds such as
	/// Pica, Em and Percentage.
	/// </summary>
	public enum UnitType
	{
		Pixel,
		Point,
		Inch,
		Mm,
		Cm
	}

	public struct Unit
	{
		public Unit(double value, UnitType type)
		{
			this.Value = value;
			this.Type = type;
		}

		public double Value { get; }

		public UnitType Type { get; }

		public static Unit Cm(double value) => new Unit(value, UnitType.Cm);

		public static Unit Mm(double value) => new Unit(value, UnitType.Mm);

		public static Unit Point(double value) => new Unit(value, UnitType.Point);

		public static Unit Pixel(double value) => new Unit(value, UnitType.Pixel);

		public static Unit Inch(double value) => new Unit(value, UnitType.Inch);

		// Everything is laid out and drawn in points (1/72 inch); pixels are taken at 96 per inch.
		public float Points
		{
			get
			{
				switch (this.Type)
				{
					case UnitType.Pixel: return (float)(this.Value * 72.0 / 96.0);
					case UnitType.Inch: return (float)(this.Value * 72.0);
					case UnitType.Mm: return (float)(this.Value * 72.0 / 25.4);
					case UnitType.Cm: return (float)(this.Value * 72.0 / 2.54);
					default: return (float)this.Value;
				}
			}
		}

		public override string ToString() => this.Value + this.Type.ToString().ToLowerInvariant();
	}

	public struct SizeU
	{
		public SizeU(Unit width, Unit height)
		{
			this.Width = width;
			this.Height = height;
		}

		public Unit Width { get; set; }

		public Unit Height { get; set; }
	}

	public struct PointU
	{
		public PointU(Unit x, Unit y)
		{
			this.X = x;
			this.Y = y;
		}

		public Unit X { get; set; }

		public Unit Y { get; set; }
	}

	public struct MarginsU
	{
		public MarginsU(Unit left, Unit right, Unit top, Unit bottom)
		{
			this.Left = left;
			this.Right = right;
			this.Top = top;
			this.Bottom = bottom;
		}

		public Unit Left { get; set; }

		public Unit Right { get; set; }

		public Unit Top { get; set; }

		public Unit Bottom { get; set; }
	}

	public enum BorderType
	{
		None,
		Solid,
		Dotted,
		Dashed
	}

	public enum HorizontalAlign
	{
		Left,
		Center,
		Right
	}

	public enum VerticalAlign
	{
		Top,
		Middle,
		Bottom
	}

	public enum ImageSizeMode
	{
		AutoSize,
		ScaleProportional,
		Stretch,
		Normal
	}

	// Four sides and a default; a side that was not set takes the default. Values that were never set stay null,
	// so that a style sheet rule or a formatting rule can fill or override only what it names.
	public sealed class SideValues<T> where T : struct
	{
		internal T? defaultValue, top, bottom, left, right;

		public T Default { get => this.defaultValue.GetValueOrDefault(); set => this.defaultValue = value; }

		public T Top { get => this.Side(this.top); set => this.top = value; }

		public T Bottom { get => this.Side(this.bottom); set => this.bottom = value; }

		public T Left { get => this.Side(this.left); set => this.left = value; }

		public T Right { get => this.Side(this.right); set => this.right = value; }

		private T Side(T? side) => side ?? this.defaultValue.GetValueOrDefault();

		internal T? Get(int side, bool withDefault)
		{
			T? v = side == 0 ? this.left : side == 1 ? this.top : side == 2 ? this.right : this.bottom;
			return v ?? (withDefault ? this.defaultValue : null);
		}

		internal void MergeFrom(SideValues<T> other)
		{
			this.defaultValue = other.defaultValue ?? this.defaultValue;
			this.top = other.top ?? this.top;
			this.bottom = other.bottom ?? this.bottom;
			this.left = other.left ?? this.left;
			this.right = other.right ?? this.right;
		}
	}

	public sealed class Paddings
	{
		internal Unit? left, right, top, bottom;

		public Unit Left { get => this.left ?? default(Unit); set => this.left = value; }

		public Unit Right { get => this.right ?? default(Unit); set => this.right = value; }

		public Unit Top { get => this.top ?? default(Unit); set => this.top = value; }

		public Unit Bottom { get => this.bottom ?? default(Unit); set => this.bottom = value; }

		internal void MergeFrom(Paddings other)
		{
			this.left = other.left ?? this.left;
			this.right = other.right ?? this.right;
			this.top = other.top ?? this.top;
			this.bottom = other.bottom ?? this.bottom;
		}
	}

	public sealed class FontInfo
	{
		internal string name;
		internal Unit? size;
		internal bool? bold, italic, underline, strikeout;

		public string Name { get => this.name ?? "Arial"; set => this.name = value; }

		public Unit Size { get => this.size ?? Unit.Point(10); set => this.size = value; }

		public bool Bold { get => this.bold ?? false; set => this.bold = value; }

		public bool Italic { get => this.italic ?? false; set => this.italic = value; }

		public bool Underline { get => this.underline ?? false; set => this.underline = value; }

		public bool Strikeout { get => this.strikeout ?? false; set => this.strikeout = value; }

		internal FontStyle FontStyle =>
			(this.Bold ? FontStyle.Bold : 0) | (this.Italic ? FontStyle.Italic : 0) |
			(this.Underline ? FontStyle.Underline : 0) | (this.Strikeout ? FontStyle.Strikeout : 0);

		internal void MergeFrom(FontInfo other)
		{
			this.name = other.name ?? this.name;
			this.size = other.size ?? this.size;
			this.bold = other.bold ?? this.bold;
			this.italic = other.italic ?? this.italic;
			this.underline = other.underline ?? this.underline;
			this.strikeout = other.strikeout ?? this.strikeout;
		}
	}

	public class Style
	{
		internal Color? backgroundColor, color, lineColor;
		internal Unit? lineWidth;
		internal bool? visible;
		internal HorizontalAlign? textAlign;
		internal VerticalAlign? verticalAlign;

		public Color BackgroundColor { get => this.backgroundColor ?? Color.Transparent; set => this.backgroundColor = value; }

		public Color Color { get => this.color ?? Color.Black; set => this.color = value; }

		public Color LineColor { get => this.lineColor ?? Color.Black; set => this.lineColor = value; }

		public Unit LineWidth { get => this.lineWidth ?? Unit.Point(1); set => this.lineWidth = value; }

		public bool Visible { get => this.visible ?? true; set => this.visible = value; }

		public HorizontalAlign TextAlign { get => this.textAlign ?? HorizontalAlign.Left; set => this.textAlign = value; }

		public VerticalAlign VerticalAlign { get => this.verticalAlign ?? VerticalAlign.Top; set => this.verticalAlign = value; }

		public SideValues<BorderType> BorderStyle { get; } = new SideValues<BorderType>();

		public SideValues<Unit> BorderWidth { get; } = new SideValues<Unit>();

		public SideValues<Color> BorderColor { get; } = new SideValues<Color>();

		public Paddings Padding { get; } = new Paddings();

		public FontInfo Font { get; } = new FontInfo();

		// Copies every value that `other` sets over this style's.
		internal void MergeFrom(Style other)
		{
			this.backgroundColor = other.backgroundColor ?? this.backgroundColor;
			this.color = other.color ?? this.color;
			this.lineColor = other.lineColor ?? this.lineColor;
			this.lineWidth = other.lineWidth ?? this.lineWidth;
			this.visible = other.visible ?? this.visible;
			this.textAlign = other.textAlign ?? this.textAlign;
			this.verticalAlign = other.verticalAlign ?? this.verticalAlign;
			this.BorderStyle.MergeFrom(other.BorderStyle);
			this.BorderWidth.MergeFrom(other.BorderWidth);
			this.BorderColor.MergeFrom(other.BorderColor);
			this.Padding.MergeFrom(other.Padding);
			this.Font.MergeFrom(other.Font);
		}
	}

	public interface ISelector
	{
		bool Matches(ReportItemBase item);
	}

	// Matches items whose StyleName is the given name (and, with a type, that are of that type).
	public class StyleSelector : ISelector
	{
		public StyleSelector(string styleName)
			: this(null, styleName)
		{
		}

		public StyleSelector(Type type, string styleName)
		{
			this.Type = type;
			this.StyleName = styleName;
		}

		public Type Type { get; }

		public string StyleName { get; }

		public virtual bool Matches(ReportItemBase item) =>
			(this.Type == null || this.Type.IsInstanceOfType(item)) &&
			string.Equals(item.StyleName ?? "", this.StyleName ?? "", StringComparison.Ordinal);
	}

	public class TypeSelector : ISelector
	{
		public TypeSelector(Type type)
		{
			this.Type = type;
		}

		public Type Type { get; }

		public bool Matches(ReportItemBase item) => this.Type.IsInstanceOfType(item);
	}

	// The last selector must match the item itself; the ones before it must match ancestors, outermost first.
	public class DescendantSelector : ISelector
	{
		public List<ISelector> Selectors { get; } = new List<ISelector>();

		public bool Matches(ReportItemBase item)
		{
			if (this.Selectors.Count == 0 || !this.Selectors[this.Selectors.Count - 1].Matches(item))
			{
				return false;
			}
			int index = this.Selectors.Count - 2;
			for (ReportItemBase parent = item.Parent; parent != null && index >= 0; parent = parent.Parent)
			{
				if (this.Selectors[index].Matches(parent))
				{
					index--;
				}
			}
			return index < 0;
		}
	}

	public class StyleRule
	{
		public List<ISelector> Selectors { get; } = new List<ISelector>();

		public Style Style { get; } = new Style();
	}
}
