/*
 * Represents a drawing text entity in one of two forms. The single-line form uses an insertion
 * point, an optional alignment point and alignments. The multiline form uses attachment,
 * direction, line spacing, a reference box, axes and RtfText. The constructor that is called
 * decides the form and records it in IsMText. Translate, CollectPoints, Scale and MirrorX update
 * the anchor points, rotation or height and then pass on to the base entity. DecodeMText turns
 * formatted text into plain text, and WriteXml and ReadXml persist the single-line properties
 * together with the lines.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using App.Grid;
using Transforms;
using Geometry;
using App.Editing.Elements;

namespace Import
{
	public sealed class Text : DrawingEntity
	{
		public Text()
		{
		}

		/// <summary>
		/// Builds the single-line form. The insertion point is cloned, and a null alignment point
		/// leaves AlignmentPoint null. The lines list is stored, not copied, so later changes to
		/// the caller's list show up here.
		/// </summary>
		public Text(Point2 leftBaseLinePosition, Point2 textAlignmentPoint, Text.HorizontalTextAlignment horizontalAlignment, Text.VerticalTextAlignment verticalAlignment, double height, List<string> lines, double rotation, double obliqueAngle, double widthFactor, bool bIsBackwards, bool bIsUpsideDown)
		{
			this.InsertionPoint = leftBaseLinePosition.Clone();
			if (textAlignmentPoint != null)
			{
				this.AlignmentPoint = textAlignmentPoint.Clone();
			}
			this.HorizontalAlignment = horizontalAlignment;
			this.VerticalAlignment = verticalAlignment;
			this.Height = height;
			this.Lines = lines;
			this.Rotation = rotation;
			this.WidthFactor = widthFactor;
			this.ObliqueAngle = obliqueAngle;
			this.Backwards = bIsBackwards;
			this.UpsideDown = bIsUpsideDown;
			this.IsMText = false;
		}

		/// <summary>
		/// Builds the multiline form. The insertion point is cloned, and the axis structs and the
		/// lines list are taken as given.
		/// </summary>
		public Text(Point2 insertionPoint, Text.AttachmentPoint attachmentPoint, Text.DrawingDirection drawingDirection, double height, double lineSpacingFactor, Text.LineSpacingStyle lineSpacingStyle, double thickness, double referenceRectangleWidth, double referenceRectangleHeight, Vector3D2 xAxis, Vector3D2 zAxis, string rtfText, List<string> lines, double rotation, double obliqueAngle, double widthFactor, bool bIsBackwards, bool bIsUpsideDown)
		{
			this.InsertionPoint = insertionPoint.Clone();
			this.Attachment = attachmentPoint;
			this.Direction = drawingDirection;
			this.Height = height;
			this.LineSpacingFactor = lineSpacingFactor;
			this.LineSpacing = lineSpacingStyle;
			this.Thickness = thickness;
			this.ReferenceRectangleWidth = referenceRectangleWidth;
			this.ReferenceRectangleHeight = referenceRectangleHeight;
			this.XAxis = xAxis;
			this.ZAxis = zAxis;
			this.RtfText = rtfText;
			this.Lines = lines;
			this.Rotation = rotation;
			this.WidthFactor = widthFactor;
			this.ObliqueAngle = obliqueAngle;
			this.Backwards = bIsBackwards;
			this.UpsideDown = bIsUpsideDown;
			this.IsMText = true;
		}

		/// <summary>
		/// Deep-copies the text. Points are cloned, and the lines are appended to this instance's
		/// own new list, so editing the copy leaves the source untouched. base.CopyFrom copies the
		/// base entity's data.
		/// </summary>
		public Text(Text other)
		{
			this.InsertionPoint = other.InsertionPoint.Clone();
			if (other.AlignmentPoint != null)
			{
				this.AlignmentPoint = other.AlignmentPoint.Clone();
			}
			this.Height = other.Height;
			this.HorizontalAlignment = other.HorizontalAlignment;
			this.VerticalAlignment = other.VerticalAlignment;
			this.Height = other.Height;
			this.Rotation = other.Rotation;
			this.WidthFactor = other.WidthFactor;
			this.ObliqueAngle = other.ObliqueAngle;
			this.Backwards = other.Backwards;
			this.UpsideDown = other.UpsideDown;
			this.IsMText = other.IsMText;
			this.Attachment = other.Attachment;
			this.Direction = other.Direction;
			this.LineSpacingFactor = other.LineSpacingFactor;
			this.LineSpacing = other.LineSpacing;
			this.Thickness = other.Thickness;
			this.ReferenceRectangleWidth = other.ReferenceRectangleWidth;
			this.ReferenceRectangleHeight = other.ReferenceRectangleHeight;
			this.XAxis.X = other.XAxis.X;
			this.XAxis.Y = other.XAxis.Y;
			this.XAxis.Z = other.XAxis.Z;
			this.ZAxis.X = other.ZAxis.X;
			this.ZAxis.Y = other.ZAxis.Y;
			this.ZAxis.Z = other.ZAxis.Z;
			this.RtfText = other.RtfText;
			foreach (string value in other.Lines)
			{
				this.Lines.Add(value);
			}
			base.CopyFrom(other);
		}

		public Text Clone()
		{
			return new Text(this);
		}

		public override void Translate(double dx, double dy, double dz)
		{
			this.InsertionPoint.Translate(dx, dy, dz);
			if (this.AlignmentPoint != null)
			{
				this.AlignmentPoint.Translate(dx, dy, dz);
			}
			base.Translate(dx, dy, dz);
		}

		/// <summary>
		/// Applies the transform to both points and adds its angle to Rotation, wrapping once by
		/// 2π. For example, 5.5 + 1.0 = 6.5 becomes about 0.217.
		/// </summary>
		public override void CollectPoints(PlaneTransform transform)
		{
			this.InsertionPoint.CollectPoints(transform);
			if (this.AlignmentPoint != null)
			{
				this.AlignmentPoint.CollectPoints(transform);
			}
			this.Rotation += transform.angle;
			if (this.Rotation >= 6.283185307179586)
			{
				this.Rotation -= 6.283185307179586;
			}
			base.CollectPoints(transform);
		}

		public override void Scale(double factor)
		{
			this.InsertionPoint.Scale(factor);
			if (this.AlignmentPoint != null)
			{
				this.AlignmentPoint.Scale(factor);
			}
			// Height scales with the geometry.
			this.Height *= factor;
			base.Scale(factor);
		}

		/// <summary>
		/// Mirrors both points and swaps horizontal alignment. Right always becomes Left, but Left
		/// becomes Right only when an alignment point exists. It also toggles Backwards and
		/// reflects Rotation to 2π − Rotation, kept in [0, 2π): 0 becomes 2π and wraps back to 0,
		/// and π/2 becomes 3π/2.
		/// </summary>
		public override void MirrorX(double axis)
		{
			this.InsertionPoint.MirrorX(axis);
			if (this.AlignmentPoint != null)
			{
				this.AlignmentPoint.MirrorX(axis);
			}
			if (this.HorizontalAlignment == Text.HorizontalTextAlignment.Left && this.AlignmentPoint != null)
			{
				this.HorizontalAlignment = Text.HorizontalTextAlignment.Right;
			}
			else if (this.HorizontalAlignment == Text.HorizontalTextAlignment.Right)
			{
				this.HorizontalAlignment = Text.HorizontalTextAlignment.Left;
			}
			this.Backwards = !this.Backwards;
			this.Rotation = 6.283185307179586 - this.Rotation;
			if (this.Rotation >= 6.283185307179586)
			{
				this.Rotation -= 6.283185307179586;
			}
			if (this.Rotation < 0.0)
			{
				this.Rotation += 6.283185307179586;
			}
			base.MirrorX(axis);
		}

		public override void MirrorY(double axis)
		{
			throw new NotImplementedException("Text.FlipY Not Tested");
		}

		public override void Reverse()
		{
		}

		public override double Area()
		{
			return 0.0;
		}

		public override double Length()
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// Removes the first and last characters when the text starts with "{". It then splits on
		/// ";", so no semicolon reaches the output. Inside each part, a doubled backslash yields
		/// one backslash, a single backslash starts a control code, and plain runs are copied as
		/// they are. Example: "{\fA;Hi\PYo}" splits into "\fA" and "Hi\PYo". The first part is
		/// discarded, and the second gives "Hi", a line break and "Yo".
		/// </summary>
		internal static string DecodeMText(string mtext)
		{
			if (mtext.StartsWith("{"))
			{
				mtext = mtext.Remove(0, 1);
				mtext = mtext.Remove(mtext.Length - 1, 1);
			}
			string result = "";
			foreach (string part in mtext.Split(new string[]
			{
				";"
			}, StringSplitOptions.None))
			{
				string remaining = part;
				while (remaining != "")
				{
					if (remaining.StartsWith("\\") && !remaining.StartsWith("\\\\"))
					{
						Text.ApplyControlCode(ref remaining);
					}
					else if (remaining.StartsWith("\\\\"))
					{
						result += "\\";
						remaining = remaining.Remove(0, 2);
					}
					else
					{
						int index = remaining.IndexOf("\\");
						if (index == -1)
						{
							result += remaining;
							break;
						}
						result += remaining.Substring(0, index);
						remaining = remaining.Remove(0, index);
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Drops the backslash and reads the code letter. L, l, O and o remove only the letter. C,
		/// H and f clear the rest of the part, so their argument up to the ";" vanishes. P becomes
		/// Environment.NewLine. Any other letter is left in place and is then printed as text.
		/// </summary>
		private static void ApplyControlCode(ref string text)
		{
			text = text.Remove(0, 1);
			if (text.Length == 0)
			{
				return;
			}
			string code = text.Substring(0, 1);
			switch (code)
			{
			case "L":
			case "l":
			case "O":
			case "o":
				text = text.Remove(0, 1);
				return;
			case "C":
			case "H":
			case "f":
				text = "";
				return;
			case "P":
				text = text.Remove(0, 1);
				text = text.Insert(0, Environment.NewLine);
				return;
			}
		}

		/// <summary>
		/// Numbers use the invariant culture and enums and bools use their names, which is the form
		/// ReadXml parses back. The lines go into a Lines child element with one Line element each.
		/// </summary>
		public override void WriteXml(XmlWriter writer)
		{
			writer.WriteStartElement("Text");
			writer.WriteAttributeString("V", "1");
			base.WriteCommonAttributes(writer);
			writer.WriteAttributeString("PosX", this.InsertionPoint.X.ToString(CultureInfo.InvariantCulture));
			writer.WriteAttributeString("PosY", this.InsertionPoint.Y.ToString(CultureInfo.InvariantCulture));
			if (this.AlignmentPoint != null)
			{
				writer.WriteAttributeString("AlignX", this.AlignmentPoint.X.ToString(CultureInfo.InvariantCulture));
				writer.WriteAttributeString("AlignY", this.AlignmentPoint.Y.ToString(CultureInfo.InvariantCulture));
			}
			writer.WriteAttributeString("Height", this.Height.ToString(CultureInfo.InvariantCulture));
			writer.WriteAttributeString("Rotation", this.Rotation.ToString(CultureInfo.InvariantCulture));
			writer.WriteAttributeString("WidthFactor", this.WidthFactor.ToString(CultureInfo.InvariantCulture));
			writer.WriteAttributeString("ObliqueAngle", this.ObliqueAngle.ToString(CultureInfo.InvariantCulture));
			writer.WriteAttributeString("LineSpacingFactor", this.LineSpacingFactor.ToString(CultureInfo.InvariantCulture));
			writer.WriteAttributeString("HorizAlign", this.HorizontalAlignment.ToString());
			writer.WriteAttributeString("VertiAlign", this.VerticalAlignment.ToString());
			writer.WriteAttributeString("UpsideDown", this.UpsideDown.ToString());
			writer.WriteAttributeString("Backwards", this.Backwards.ToString());
			writer.WriteStartElement("Lines");
			foreach (string text in this.Lines)
			{
				writer.WriteElementString("Line", text);
			}
			writer.WriteEndElement();
			writer.WriteEndElement();
		}

		/// <summary>
		/// All attributes are read first, because once the reader moves into the child elements
		/// they can no longer be read.
		/// </summary>
		public override void ReadXml(XmlReader reader)
		{
			reader.GetAttribute("V");
			base.ReadCommonAttributes(reader);
			string posX = reader.GetAttribute("PosX");
			string posY = reader.GetAttribute("PosY");
			string alignX = reader.GetAttribute("AlignX");
			string alignY = reader.GetAttribute("AlignY");
			string height = reader.GetAttribute("Height");
			string rotation = reader.GetAttribute("Rotation");
			string widthFactor = reader.GetAttribute("WidthFactor");
			string obliqueAngle = reader.GetAttribute("ObliqueAngle");
			string lineSpacingFactor = reader.GetAttribute("LineSpacingFactor");
			string horizAlign = reader.GetAttribute("HorizAlign");
			string vertAlign = reader.GetAttribute("VertiAlign");
			string upsideDown = reader.GetAttribute("UpsideDown");
			string backwards = reader.GetAttribute("Backwards");
			// Steps to the Lines element. An empty <Lines/> has no end tag, so the loop and the
			// closing Read are skipped.
			reader.Read();
			reader.MoveToContent();
			bool emptyLines = reader.IsEmptyElement;
			reader.Read();
			// Loops until the </Lines> end tag. ReadElementContentAsString moves past each Line
			// element itself, so only other nodes need an explicit Read.
			while (!emptyLines && reader.Name != "Lines")
			{
				if (reader.Name == "Line")
				{
					string item = reader.ReadElementContentAsString();
					this.Lines.Add(item);
				}
				else
				{
					reader.Read();
				}
			}
			if (!emptyLines)
			{
				reader.Read();
			}
			// PosX, PosY, Height, Rotation, WidthFactor, ObliqueAngle, both alignments and both
			// flags must be present, because the Parse calls throw on null. Every point gets Z =
			// 0.
			double x = double.Parse(posX, CultureInfo.InvariantCulture);
			double y = double.Parse(posY, CultureInfo.InvariantCulture);
			this.InsertionPoint = new Point2(x, y, 0.0);
			// Without AlignX, the alignment point keeps whatever value it already has.
			if (!string.IsNullOrEmpty(alignX))
			{
				double ax = double.Parse(alignX, CultureInfo.InvariantCulture);
				double ay = double.Parse(alignY, CultureInfo.InvariantCulture);
				this.AlignmentPoint = new Point2(ax, ay, 0.0);
			}
			this.Height = double.Parse(height, CultureInfo.InvariantCulture);
			this.Rotation = double.Parse(rotation, CultureInfo.InvariantCulture);
			this.WidthFactor = double.Parse(widthFactor, CultureInfo.InvariantCulture);
			this.ObliqueAngle = double.Parse(obliqueAngle, CultureInfo.InvariantCulture);
			this.LineSpacingFactor = 1.0;
			if (lineSpacingFactor != null)
			{
				this.LineSpacingFactor = double.Parse(lineSpacingFactor, CultureInfo.InvariantCulture);
			}
			// Enum names are matched case-sensitively.
			this.HorizontalAlignment = (Text.HorizontalTextAlignment)Enum.Parse(typeof(Text.HorizontalTextAlignment), horizAlign, false);
			this.VerticalAlignment = (Text.VerticalTextAlignment)Enum.Parse(typeof(Text.VerticalTextAlignment), vertAlign, false);
			this.UpsideDown = bool.Parse(upsideDown);
			this.Backwards = bool.Parse(backwards);
		}

		protected override void UpdateBounds()
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// Fields set here hold their defaults whenever a constructor or ReadXml leaves them unset.
		/// </summary>
		public Text.VerticalTextAlignment VerticalAlignment = Text.VerticalTextAlignment.Baseline;

		public Point2 InsertionPoint;

		/// <summary>
		/// Null means there is no second anchor, and the transforms and WriteXml skip it.
		/// </summary>
		public Point2 AlignmentPoint;

		public Text.HorizontalTextAlignment HorizontalAlignment;

		/// <summary>
		/// Radians, as the 2π wrapping in CollectPoints and MirrorX shows.
		/// </summary>
		public double Rotation;

		public double Height = 1.0;

		public double WidthFactor = 1.0;

		public bool UpsideDown;

		public bool Backwards;

		public double LineSpacingFactor = 1.0;

		public double ObliqueAngle;

		/// <summary>
		/// True only when the multiline constructor is used. The copy constructor carries the value
		/// over.
		/// </summary>
		public bool IsMText;

		public Text.AttachmentPoint Attachment;

		public Text.DrawingDirection Direction = Text.DrawingDirection.LeftToRight;

		public double ReferenceRectangleWidth = 1.0;

		public double ReferenceRectangleHeight = 1.0;

		public Text.LineSpacingStyle LineSpacing = Text.LineSpacingStyle.Exact;

		public double Thickness = 1.0;

		public Vector3D2 ZAxis;

		public Vector3D2 XAxis;

		public string RtfText;

		/// <summary>
		/// Starts empty so that the copy constructor and ReadXml can append to it. The first two
		/// constructors replace it with the caller's list.
		/// </summary>
		public List<string> Lines = new List<string>();

		public enum HorizontalTextAlignment
		{
			Left,
			Center,
			Right,
			Middle,
			Aligned,
			Fit
		}

		public enum VerticalTextAlignment
		{
			Bottom,
			Baseline,
			Center,
			Top,
			MText
		}

		public enum AttachmentPoint
		{
			TopLeft,
			TopCenter,
			TopRight,
			MiddleLeft,
			MiddleCenter,
			MiddleRight,
			BottomLeft,
			BottomCenter,
			BottomRight
		}

		public enum DrawingDirection
		{
			BottomToTop,
			ByStyle,
			LeftToRight,
			RightToLeft,
			TopToBottom
		}

		public enum LineSpacingStyle
		{
			AtLeast,
			Exact,
			None
		}
	}
}
