/*
 * Converts text between WW.Cad DXF entities and ManagedDxfText records in both directions.
 * FromDxfText and FromDxfMText copy an entity's settings into the record, storing enums, points
 * and vectors as their ToString text. FromManagedText builds a temporary DxfText from a
 * ManagedText and passes it through FromDxfText. ToDxfEntity rebuilds an entity by parsing those
 * strings back, taking position, height, angle, mirroring and colour from a ManagedText. For
 * multi-line text it rescales width and inline \H heights when the record's IsMM unit differs from
 * the target.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Text;
using AtlasManaged;
using WW.Cad.Model;
using WW.Cad.Model.Entities;
using WW.Cad.Model.Tables;
using WW.Math;

namespace DxfConversion
{
    internal static class DxfTextConverter
    {
		/// <summary>
		/// RTFText keeps the raw MText string with its inline formatting codes, which
		/// ScaleTextHeights later rewrites; the two flags steer ToDxfEntity into the multi-line
		/// branch.
		/// </summary>
		public static ManagedDxfText FromDxfMText(DxfMText mText, bool isMM)
		{
			return new ManagedDxfText
			{
				IsDXFMText = true,
				IsDXFText = false,
				IsMM = isMM,
				AttachmentPoint = mText.AttachmentPoint.ToString(),
				Color = mText.Color.ToString(),
				DrawingDirection = mText.DrawingDirection.ToString(),
				Height = mText.Height,
				InsertionPoint = mText.InsertionPoint.ToString(),
				LineSpacingFactor = mText.LineSpacingFactor,
				LineSpacingStyle = mText.LineSpacingStyle.ToString(),
				Thickness = mText.Thickness,
				Width = mText.ReferenceRectangleWidth,
				XAxis = mText.XAxis.ToString(),
				ZAxis = mText.ZAxis.ToString(),
				RTFText = mText.Text
			};
		}

		public static ManagedDxfText FromManagedText(ManagedText managedText, bool isMM)
		{
			// Only the first entry of TextLines becomes the text, placed at the reference point on
			// z = 0 with zero thickness; an empty TextLines makes the indexing throw.
			return DxfTextConverter.FromDxfText(new DxfText(managedText.TextLines[0], new Point3D(new Point2D(managedText.GetReferencePoint().X, managedText.GetReferencePoint().Y), 0.0))
			{
				Thickness = 0.0
			}, isMM);
		}

		public static ManagedDxfText FromDxfText(DxfText dxfText, bool isMM)
		{
			ManagedDxfText managedDxfText = new ManagedDxfText();
			managedDxfText.IsDXFMText = false;
			managedDxfText.IsDXFText = true;
			managedDxfText.IsMM = isMM;
			managedDxfText.AlignmentPoint1 = dxfText.AlignmentPoint1.ToString();
			bool hasAlignmentPoint2 = dxfText.AlignmentPoint2 != null;
			if (hasAlignmentPoint2)
			{
				managedDxfText.AlignmentPoint2 = dxfText.AlignmentPoint2.ToString();
			}
			managedDxfText.Color = dxfText.Color.ToString();
			managedDxfText.Height = dxfText.Height;
			managedDxfText.HorizontalAlignment = dxfText.HorizontalAlignment.ToString();
			managedDxfText.Rotation = dxfText.Rotation;
			managedDxfText.Thickness = dxfText.Thickness;
			managedDxfText.Value = dxfText.Text;
			managedDxfText.VerticalAlignment = dxfText.VerticalAlignment.ToString();
			managedDxfText.WidthFactor = dxfText.WidthFactor;
			managedDxfText.ZAxis = dxfText.ZAxis.ToString();
			managedDxfText.RTFText = dxfText.Text;
			return managedDxfText;
		}

		/// <summary>
		/// Returns null for a null record or one with neither flag set, and IsDXFText is tested
		/// first. managedText is not null-checked and supplies the geometry, so it is required
		/// whenever managedDxfText is non-null.
		/// </summary>
		public static DxfEntity ToDxfEntity(ManagedDxfText managedDxfText, ManagedText managedText, bool targetIsMM)
		{
			bool isNull = managedDxfText == null;
			DxfEntity result;
			if (isNull)
			{
				result = null;
			}
			else
			{
				bool isDXFText = managedDxfText.IsDXFText;
				if (isDXFText)
				{
					// Position and height come from managedText, not from the alignment strings
					// stored in the record.
					DxfText dxfText = new DxfText(managedDxfText.RTFText, new Point3D(new Point2D(managedText.GetAlignmentPoint1X(), managedText.GetAlignmentPoint1Y()), 0.0), managedText.TextHeight);
					dxfText.AlignmentPoint2 = new Point3D?(new Point3D(managedText.GetAlignmentPoint2X(), managedText.GetAlignmentPoint2Y(), 0.0));
					// This colour, looked up by name from the stored string, is replaced further
					// down by managedText.LineColour.
					System.Drawing.Color color = System.Drawing.Color.FromName(managedDxfText.Color);
					dxfText.Color = EntityColor.CreateFromRgb((int)color.R, (int)color.G, (int)color.B);

					// Enum.Parse throws when the stored string names no member, unlike the
					// vertical alignment below, which uses TryParse.
					dxfText.HorizontalAlignment = (TextHorizontalAlignment)System.Enum.Parse(typeof(TextHorizontalAlignment), managedDxfText.HorizontalAlignment);
					dxfText.Rotation = managedDxfText.Rotation;
					bool hasThickness = managedDxfText.Thickness > 0.0;
					if (hasThickness)
					{
						dxfText.Thickness = managedDxfText.Thickness;
					}
					dxfText.WidthFactor = managedDxfText.WidthFactor;
					// Replaces the stored rotation assigned above with managedText's current
					// angle.
					dxfText.Rotation = managedText.GetAngle();
					bool isMirrored = managedText.IsMirrored;
					if (isMirrored)
					{
						dxfText.GenerationFlags = TextGenerationFlags.MirroredY;
					}
					WW.Cad.Model.Entities.TextVerticalAlignment verticalAlignment = WW.Cad.Model.Entities.TextVerticalAlignment.Baseline;
                    // A failed TryParse sets the variable to the enum's zero value, replacing the
                    // Baseline it was given above.
                    Enum.TryParse<WW.Cad.Model.Entities.TextVerticalAlignment>(managedDxfText.VerticalAlignment, out verticalAlignment);
                    dxfText.VerticalAlignment = verticalAlignment;
					dxfText.Color = EntityColor.CreateFrom(WW.Cad.Model.Color.CreateFrom((WW.Drawing.ArgbColor)managedText.LineColour));
					result = dxfText;
				}
				else
				{
					bool isDXFMText = managedDxfText.IsDXFMText;
					if (isDXFMText)
					{
						double width = managedDxfText.Width;
						string text = managedDxfText.RTFText;

						// Converts only when the record's unit differs from the target: a width of
						// 4 captured in inches with a millimetre target becomes 101.6, and \H0.5;
						// becomes \H12.7000;.
						bool inchToMM = targetIsMM & !managedDxfText.IsMM;
						if (inchToMM)
						{
							width *= 25.4;
							text = DxfTextConverter.ScaleTextHeights(text, 25.4);
						}
						else {
							bool mmToInch = !targetIsMM && managedDxfText.IsMM;
							if (mmToInch) {
								width /= 25.4;
								text = DxfTextConverter.ScaleTextHeights(text, 1.0 / 25.4);
							}
						}
						DxfMText dxfMText = new DxfMText(text, new Point3D(new Point2D(managedText.GetReferencePoint().X, managedText.GetReferencePoint().Y), 0.0), managedText.TextHeight);
						dxfMText.AttachmentPoint = (AttachmentPoint)System.Enum.Parse(typeof(AttachmentPoint), managedDxfText.AttachmentPoint);
						System.Drawing.Color mTextColor = System.Drawing.Color.FromName(managedDxfText.Color);
						dxfMText.Color = EntityColor.CreateFromRgb((int)mTextColor.R, (int)mTextColor.G, (int)mTextColor.B);
						dxfMText.DrawingDirection = (DrawingDirection)System.Enum.Parse(typeof(DrawingDirection), managedDxfText.DrawingDirection);
						dxfMText.LineSpacingFactor = managedDxfText.LineSpacingFactor;
						dxfMText.LineSpacingStyle = (LineSpacingStyle)System.Enum.Parse(typeof(LineSpacingStyle), managedDxfText.LineSpacingStyle);
						// ZAxis must parse from the string stored at capture time; the
						// reassignment further down writes back the same value.
						dxfMText.ZAxis = WW.Math.Vector3D.Parse(managedDxfText.ZAxis);
						dxfMText.ReferenceRectangleWidth = width;
						// The angle goes through Math.Cos and Math.Sin, so it is in radians; the X
						// axis becomes that direction's unit vector (π/2 gives 0, 1), keeping its
						// existing Z.
						double angle = managedText.GetAngle();
						double x = System.Math.Cos(angle);
						double y = System.Math.Sin(angle);
                        dxfMText.XAxis = new WW.Math.Vector3D(x, y, dxfMText.XAxis.Z);
                        dxfMText.ZAxis = dxfMText.ZAxis;
                        dxfMText.Color = EntityColor.CreateFrom(WW.Cad.Model.Color.CreateFrom((WW.Drawing.ArgbColor)managedText.LineColour));
                        result = dxfMText;
					}
					else
					{
						result = null;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Splits on ';' and, in each piece, scales the number after the last \H when it parses
		/// with the invariant culture, writing it back with four decimals and a ';'. Other pieces
		/// are copied unchanged, with ';' re-added except after the last, so "\H2.5;abc" with
		/// factor 25.4 becomes "\H63.5000;abc".
		/// </summary>
		private static string ScaleTextHeights(string source, double factor)
		{
			StringBuilder stringBuilder = new StringBuilder();
			string[] parts = source.Split( new string[]
			{
				";"
			},  StringSplitOptions.None);

			for (int i = 0; i < parts.Length; i++)
			{
				string part = parts[i];
				// Text before the \H is kept through Substring; a value that fails to parse, such
				// as one ending in x, stays as it was.
				int heightIndex = part.LastIndexOf("\\H", StringComparison.Ordinal);
				bool isHeightCode = heightIndex >= 0;
				if (isHeightCode)
				{
					string s = part.Substring(heightIndex + 2);
					double height = -1.0;

					bool parsed = double.TryParse(s, NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat, out height);
					if (parsed)
					{
						height *= factor;
						stringBuilder.Append(part.Substring(0, heightIndex));
						stringBuilder.Append("\\H");
						stringBuilder.Append(height.ToString("F4", CultureInfo.InvariantCulture));
						stringBuilder.Append(";");
					}
					else
					{
						stringBuilder.Append(part);
						bool notLast = i != parts.Length - 1;
						if (notLast)
						{
							stringBuilder.Append(";");
						}
					}
				}
				else
				{
					stringBuilder.Append(part);
					bool notLast = i != parts.Length - 1;
					if (notLast)
					{
						stringBuilder.Append(";");
					}
				}
			}
			return stringBuilder.ToString();
		}
	}
}
