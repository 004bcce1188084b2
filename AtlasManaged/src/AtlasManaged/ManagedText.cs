/*
 * Holds the DXF attributes of imported text in ManagedDxfText, and the text itself in ManagedText.
 * ManagedText is a geometry whose lines, height, insertion and alignment points, and unit baseline
 * direction live in managed fields instead of native memory. Layout, outline, transforms, cloning
 * and XML all read these same fields. AddSegments builds a box from an estimated width,
 * GetGraphicsPath renders real glyphs in the stored font, and TransformNative updates position,
 * direction, height and the mirrored flag together. WriteXml and ReadXml pair up on element names,
 * and ManagedDxfText round-trips itself through the attributes of one element by reflection.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Reflection;
using System.Runtime.Serialization;
using System.Xml;

namespace AtlasManaged
{
	/// <summary>
	/// The DXF properties of an imported TEXT or MTEXT entity, kept as strings and numbers so
	/// that the text can be written back to DXF as it came.
	/// </summary>
	[Serializable]
	public class ManagedDxfText
	{
		public bool IsDXFMText { get; set; }
		public bool IsDXFText { get; set; }
		public bool IsMM { get; set; }
		public string AttachmentPoint { get; set; }
		public string Color { get; set; }
		public string DrawingDirection { get; set; }
		public double Height { get; set; }
		public string InsertionPoint { get; set; }
		public double LineSpacingFactor { get; set; }
		public string LineSpacingStyle { get; set; }
		public double Thickness { get; set; }
		public double Width { get; set; }
		public string XAxis { get; set; }
		public string ZAxis { get; set; }
		public string RTFText { get; set; }
		public string AlignmentPoint1 { get; set; }
		public string AlignmentPoint2 { get; set; }
		public string HorizontalAlignment { get; set; }
		public string VerticalAlignment { get; set; }
		public double Rotation { get; set; }
		public string Value { get; set; }
		public double WidthFactor { get; set; }

		public ManagedDxfText Clone()
		{
			// A shallow copy is enough here, because every property is a string, a bool or a
			// double.
			return (ManagedDxfText)this.MemberwiseClone();
		}

		/// <summary>Every property as an attribute of the current element.</summary>
		public void WriteXml(XmlWriter writer, CultureInfo culture)
		{
			// Null properties write nothing. Numbers are formatted with the given culture, so
			// ReadXml must be given the same culture to parse them back.
			foreach (PropertyInfo p in typeof(ManagedDxfText).GetProperties())
			{
				object v = p.GetValue(this, null);
				if (v != null)
					writer.WriteAttributeString(p.Name, Convert.ToString(v, culture));
			}
		}

		public void ReadXml(XmlReader reader, CultureInfo culture)
		{
			foreach (PropertyInfo p in typeof(ManagedDxfText).GetProperties())
			{
				string v = reader.GetAttribute(p.Name);
				// A missing attribute leaves the property at its current value. Convert.ChangeType
				// turns the text into the property's type and throws if the text cannot be parsed.
				if (v != null)
					p.SetValue(this, Convert.ChangeType(v, p.PropertyType, culture), null);
			}
		}
	}

	/// <summary>
	/// Lines of text: the first line's baseline starts at the insertion point and runs along the
	/// text direction; further lines follow below at 1.5 x height x line spacing. The extent is
	/// estimated from the character count (0.6 x height per character).
	/// </summary>
	[Serializable]
	public class ManagedText : ManagedGeometry
	{
		/// <summary>
		/// Estimated width of one character as a fraction of the text height. It is used for the
		/// box and for the end point.
		/// </summary>
		const double CharWidthRatio = 0.6;
		/// <summary>
		/// Distance between the baselines of successive lines, in text heights, before the line
		/// spacing factor is applied.
		/// </summary>
		const double LinePitch = 1.5;

		List<string> m_Lines = new List<string>();
		string m_FontName = FontFamily.GenericSansSerif.Name;
		double m_Height = 1;
		double m_LineSpacing = 1;
		double m_X, m_Y, m_AlignX, m_AlignY;
		/// <summary>
		/// Unit baseline direction. It starts along +X, and the full constructor sets it from the
		/// angle.
		/// </summary>
		double m_DirX = 1, m_DirY;
		/// <summary>
		/// Toggled by each transform with a negative determinant, so two mirrorings cancel out. It
		/// decides which side the up vector points to.
		/// </summary>
		bool m_bMirrored;
		bool m_bIsMText;

		public ManagedText()
		{
			this.DrawLine = true;
		}

		/// <summary>
		/// Without separate alignment coordinates, the second alignment point is the insertion
		/// point.
		/// </summary>
		public ManagedText(string text, FontFamily fontFamily, double height, double lineSpacingFactor, double x, double y, double angle, bool isMText)
			: this(text, fontFamily, height, lineSpacingFactor, x, y, x, y, angle, isMText)
		{
		}

		public ManagedText(string text, FontFamily fontFamily, double height, double lineSpacingFactor, double x, double y, double alignX, double alignY, double angle, bool isMText)
			: this()
		{
			this.Text = text;
			// A null font family keeps the generic sans-serif default name.
			this.m_FontName = fontFamily != null ? fontFamily.Name : this.m_FontName;
			this.m_Height = height;
			this.m_LineSpacing = lineSpacingFactor;
			this.m_X = x;
			this.m_Y = y;
			this.m_AlignX = alignX;
			this.m_AlignY = alignY;
			// The angle is kept only as a direction vector, and GetAngle recovers it with Atan2.
			this.m_DirX = Math.Cos(angle);
			this.m_DirY = Math.Sin(angle);
			this.m_bIsMText = isMText;
		}

		protected ManagedText(SerializationInfo si, StreamingContext sc) : base(si, sc)
		{
		}

		public ManagedDxfText DxfText { get; set; }

		/// <summary>Whether the text is drawn with its guide line.</summary>
		public bool DrawLine { get; set; }

		public List<string> TextLines
		{
			get { return this.m_Lines; }
			// The given list is stored as it is, so later changes the caller makes to it show in
			// the text. Null becomes an empty list, so readers of m_Lines never see null.
			set { this.m_Lines = value ?? new List<string>(); }
		}

		public string Text
		{
			get { return string.Join(Environment.NewLine, this.m_Lines); }
			// Windows line breaks are turned into \n before splitting. "A\r\nB" gives the lines
			// "A" and "B". A null or empty string gives one empty line, because Split returns at
			// least one piece.
			set { this.m_Lines = new List<string>((value ?? string.Empty).Replace("\r\n", "\n").Split('\n')); }
		}

		public double TextHeight
		{
			get { return this.m_Height; }
			set { this.m_Height = value; }
		}

		public double LineSpacingFactor
		{
			get { return this.m_LineSpacing; }
		}

		public bool IsMText
		{
			get { return this.m_bIsMText; }
		}

		public bool IsMirrored
		{
			get { return this.m_bMirrored; }
		}

		public FontFamily Font
		{
			get { return new FontFamily(this.m_FontName); }
		}

		/// <summary>Direction of the baseline in radians.</summary>
		public double GetAngle()
		{
			return Math.Atan2(this.m_DirY, this.m_DirX);
		}

		public double GetAlignmentPoint1X() { return this.m_X; }
		public double GetAlignmentPoint1Y() { return this.m_Y; }
		public double GetAlignmentPoint2X() { return this.m_AlignX; }
		public double GetAlignmentPoint2Y() { return this.m_AlignY; }

		double TextWidth
		{
			get
			{
				// The longest line sets the width. For the lines "AB" and "ABCD" at height 2, the
				// width is 4 × 2 × 0.6 = 4.8.
				int longest = 0;
				foreach (string line in this.m_Lines)
					longest = Math.Max(longest, line.Length);
				return longest * this.m_Height * CharWidthRatio;
			}
		}

		/// <summary>Unit vector across the lines, upwards on the page (downwards when mirrored).</summary>
		void Up(out double nx, out double ny)
		{
			// Normally this is the left-hand normal of the direction, (-DirY, DirX). When
			// mirrored, it is the right-hand normal instead.
			nx = this.m_bMirrored ? this.m_DirY : -this.m_DirY;
			ny = this.m_bMirrored ? -this.m_DirX : this.m_DirX;
		}

		/// <summary>The text's box, from the insertion point along the baseline first.</summary>
		internal override void AddSegments(List<Seg> segments)
		{
			double nx, ny;
			this.Up(out nx, out ny);
			// The top is one text height above the first baseline, and the bottom reaches down to
			// the last line's baseline. Three lines at height 2 with spacing 1 give bottom = -2 ×
			// 2 × 1.5 × 1 = -6.
			double w = this.TextWidth, top = this.m_Height, bottom = -(this.m_Lines.Count - 1) * this.m_Height * LinePitch * this.m_LineSpacing;
			double[] u = { 0, w, w, 0 }, v = { 0, 0, top, top };
			// With a single line the bottom is zero, so the box's lower edge lies on the baseline.
			if (bottom < 0)
				v = new[] { bottom, bottom, top, top };
			for (int i = 0; i < 4; i++)
			{
				int j = (i + 1) % 4;
				// Box coordinates, u along the baseline and v along the up vector, are mapped into
				// the drawing from the insertion point.
				segments.Add(Seg.Line(this.m_X + u[i] * this.m_DirX + v[i] * nx, this.m_Y + u[i] * this.m_DirY + v[i] * ny,
					this.m_X + u[j] * this.m_DirX + v[j] * nx, this.m_Y + u[j] * this.m_DirY + v[j] * ny));
			}
		}

		public override double GetStartPointX() { return this.m_X; }
		public override double GetStartPointY() { return this.m_Y; }
		/// <summary>
		/// The end point is the far end of the baseline, at the estimated width.
		/// </summary>
		public override double GetEndPointX() { return this.m_X + this.TextWidth * this.m_DirX; }
		public override double GetEndPointY() { return this.m_Y + this.TextWidth * this.m_DirY; }

		internal override void TransformNative(Xform t, double angleDelta)
		{
			t.Apply(ref this.m_X, ref this.m_Y);
			t.Apply(ref this.m_AlignX, ref this.m_AlignY);
			// The direction is transformed as a vector, without translation, and then normalised
			// again, because a scaling transform changes its length.
			t.ApplyVector(ref this.m_DirX, ref this.m_DirY);
			double len = Math.Sqrt(this.m_DirX * this.m_DirX + this.m_DirY * this.m_DirY);
			this.m_DirX /= len;
			this.m_DirY /= len;
			// Height follows the transform's length scale. The box width follows with it, because
			// the width is computed from the height.
			this.m_Height *= t.LengthScale;
			// A negative determinant reverses orientation, so the up vector has to switch to the
			// other side of the baseline.
			if (t.Det < 0)
				this.m_bMirrored = !this.m_bMirrored;
		}

		public override int GetGeomID() { return this.GeomID; }
		public override void Translate(double x, double y) { this.TranslateGeometry(x, y); }
		public override void Rotate(double x, double y, double angle) { this.RotateGeometry(x, y, angle); }
		public override void Flip(double x, double y, double mirrorAngleInRadians) { this.FlipGeometry(x, y, mirrorAngleInRadians); }
		public override void Scale(double factor) { this.ScaleGeometry(factor); }

		public override void ApplyOverUnderCuts(double amount)
		{
		}

		public override void Reverse()
		{
		}

		public override string GetACDName()
		{
			return "Text";
		}

		public override ManagedGeometry Clone()
		{
			ManagedText t = new ManagedText();
			this.CloneProperties(t);
			// The line list is copied so that the clone's lines change independently. The DXF data
			// is cloned as well.
			t.m_Lines = new List<string>(this.m_Lines);
			t.m_FontName = this.m_FontName;
			t.m_Height = this.m_Height;
			t.m_LineSpacing = this.m_LineSpacing;
			t.m_X = this.m_X;
			t.m_Y = this.m_Y;
			t.m_AlignX = this.m_AlignX;
			t.m_AlignY = this.m_AlignY;
			t.m_DirX = this.m_DirX;
			t.m_DirY = this.m_DirY;
			t.m_bMirrored = this.m_bMirrored;
			t.m_bIsMText = this.m_bIsMText;
			t.DrawLine = this.DrawLine;
			t.DxfText = this.DxfText != null ? this.DxfText.Clone() : null;
			return t;
		}

		public override List<ManagedGeometry> GetSubGeometry()
		{
			return new List<ManagedGeometry> { this };
		}

		/// <summary>The glyph outlines placed on the baseline; empty when no font can be had.</summary>
		public override GraphicsPath GetGraphicsPath()
		{
			GraphicsPath path = new GraphicsPath();
			try
			{
				// Lines are laid out in path coordinates where y grows downwards, one line pitch
				// apart, with the first line's glyph cell at the origin.
				for (int i = 0; i < this.m_Lines.Count; i++)
					path.AddString(this.m_Lines[i], this.Font, (int)FontStyle.Regular, (float)this.m_Height, new PointF(0, (float)(i * this.m_Height * LinePitch * this.m_LineSpacing)), StringFormat.GenericTypographic);
				double nx, ny;
				this.Up(out nx, out ny);
				// The matrix maps path x onto the baseline direction and path y onto the opposite
				// of the up vector. It places the path origin one text height above the insertion
				// point along the up vector.
				using (Matrix m = new Matrix((float)this.m_DirX, (float)this.m_DirY, (float)-nx, (float)-ny, (float)(this.m_X + this.m_Height * nx), (float)(this.m_Y + this.m_Height * ny)))
					path.Transform(m);
			}
			catch (Exception)
			{
				// Any failure, such as a font that cannot be created, leaves an empty path instead
				// of a partial one.
				path.Reset();
			}
			return path;
		}

		public override void WriteXml(XmlWriter writer, bool writeACD, CultureInfo writingCulture)
		{
			base.WriteXml(writer, writeACD, writingCulture);
			writer.WriteElementString("Font", this.m_FontName);
			// The round-trip format R lets ReadXml parse back exactly the same doubles with the
			// same culture.
			double[] v = { this.m_X, this.m_Y, this.m_AlignX, this.m_AlignY, this.m_DirX, this.m_DirY, this.m_Height, this.m_LineSpacing };
			string[] n = { "X", "Y", "AlignX", "AlignY", "DirX", "DirY", "Height", "LineSpacing" };
			for (int i = 0; i < v.Length; i++)
				writer.WriteElementString(n[i], v[i].ToString("R", writingCulture));
			writer.WriteElementString("Mirrored", this.m_bMirrored.ToString());
			writer.WriteElementString("IsMText", this.m_bIsMText.ToString());
			writer.WriteElementString("DrawLine", this.DrawLine.ToString());
			// One Line element is written per line, in order, and ReadXml appends them back in
			// that order.
			foreach (string line in this.m_Lines)
				writer.WriteElementString("Line", line);
			if (this.DxfText != null)
			{
				writer.WriteStartElement("DxfText");
				this.DxfText.WriteXml(writer, writingCulture);
				writer.WriteEndElement();
			}
		}

		public override void ReadXml(XmlReader reader, CultureInfo readingCulture)
		{
			// Emptiness is checked before the base reads the element. An empty element has no
			// child fields, so the text keeps its current values.
			bool empty = reader.MoveToContent() == XmlNodeType.Element && reader.IsEmptyElement;
			base.ReadXml(reader, readingCulture);
			if (empty)
				return;
			// A fresh list is started so that the lines read replace any the object already had.
			this.m_Lines = new List<string>();
			// Reads child elements until something other than an element is reached. The switch
			// reads and then drops any unknown name.
			while (reader.MoveToContent() == XmlNodeType.Element)
			{
				string name = reader.LocalName;
				if (name == "DxfText")
				{
					this.DxfText = new ManagedDxfText();
					this.DxfText.ReadXml(reader, readingCulture);
					// The DXF reader only looks at attributes, so Skip is what moves the reader
					// past the whole DxfText element.
					reader.Skip();
					continue;
				}
				string s = reader.ReadElementString();
				switch (name)
				{
					case "Font": this.m_FontName = s; break;
					case "X": this.m_X = double.Parse(s, readingCulture); break;
					case "Y": this.m_Y = double.Parse(s, readingCulture); break;
					case "AlignX": this.m_AlignX = double.Parse(s, readingCulture); break;
					case "AlignY": this.m_AlignY = double.Parse(s, readingCulture); break;
					case "DirX": this.m_DirX = double.Parse(s, readingCulture); break;
					case "DirY": this.m_DirY = double.Parse(s, readingCulture); break;
					case "Height": this.m_Height = double.Parse(s, readingCulture); break;
					case "LineSpacing": this.m_LineSpacing = double.Parse(s, readingCulture); break;
					case "Mirrored": this.m_bMirrored = bool.Parse(s); break;
					case "IsMText": this.m_bIsMText = bool.Parse(s); break;
					case "DrawLine": this.DrawLine = bool.Parse(s); break;
					case "Line": this.m_Lines.Add(s); break;
				}
			}
		}

		public override void Load(XmlNode XmlNode)
		{
			using (XmlNodeReader reader = new XmlNodeReader(XmlNode))
			{
				// Places the reader on the node's element before ReadXml tests it and reads it.
				reader.MoveToContent();
				this.ReadXml(reader, CultureInfo.InvariantCulture);
			}
		}

		public override void Save(XmlDocument doc)
		{
		}
	}
}
