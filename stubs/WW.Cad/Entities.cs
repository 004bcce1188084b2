// Stand-in for the WW.Cad entity classes (WW.Cad.Model.Entities): the DXF entities the program reads and writes.
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using WW.Cad.Model.Tables;
using WW.Math;

namespace WW.Cad.Model.Entities
{
	/// <summary>
	/// Entity classes for the document model keep DXF entity data in public fields with default
	/// values, and each DxfEntity subclass passes its DXF type name to the base constructor. Beyond
	/// storing fields, DxfVertex2D turns an arc's centre and end points into a bulge, and
	/// DxfMText.SimplifiedText strips MTEXT format codes in one pass over the text.
	/// </summary>
	public enum AttachmentPoint
	{
		TopLeft = 1,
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
		LeftToRight = 1,
		RightToLeft = 2,
		TopToBottom = 3,
		BottomToTop = 4,
		ByStyle = 5
	}

	public enum LineSpacingStyle
	{
		None = 0,
		AtLeast = 1,
		Exact = 2
	}

	public enum SplineType
	{
		None = 0,
		QuadraticBSpline = 5,
		CubicBSpline = 6
	}

	public enum TextHorizontalAlignment
	{
		Left = 0,
		Center = 1,
		Right = 2,
		Aligned = 3,
		Middle = 4,
		Fit = 5
	}

	public enum TextVerticalAlignment
	{
		Baseline = 0,
		Bottom = 1,
		Center = 2,
		Top = 3
	}

	// Any entity; types the reader does not model stay plain DxfEntity objects with their DXF name.
	public class DxfEntity
	{
		private readonly string entityType;
		public DxfLayer Layer;
		public EntityColor Color = EntityColor.ByLayer;
		public DxfLineType LineType = new DxfLineType("ByLayer");
		public bool Visible = true;

		internal DxfEntity(string entityType)
		{
			this.entityType = entityType;
		}

		public string EntityType
		{
			get { return this.entityType; }
		}
	}

	public sealed class DxfOle2Frame : DxfEntity
	{
		internal DxfOle2Frame() : base("OLE2FRAME")
		{
		}
	}

	public sealed class DxfLine : DxfEntity
	{
		public Point3D Start;
		public Point3D End;

		public DxfLine() : base("LINE")
		{
		}

		public DxfLine(Point2D start, Point2D end) : this()
		{
			this.Start = new Point3D(start, 0.0);
			this.End = new Point3D(end, 0.0);
		}
	}

	public sealed class DxfPoint : DxfEntity
	{
		public Point3D Position;

		public DxfPoint() : base("POINT")
		{
		}

		public DxfPoint(double x, double y, double z) : this()
		{
			this.Position = new Point3D(x, y, z);
		}
	}

	// Angles in radians, counter-clockwise from StartAngle to EndAngle in the ZAxis plane.
	public sealed class DxfArc : DxfEntity
	{
		public Point3D Center;
		public double Radius;
		public double StartAngle;
		public double EndAngle;
		public Vector3D ZAxis = new Vector3D(0.0, 0.0, 1.0);

		public DxfArc() : base("ARC")
		{
		}

		public DxfArc(Point3D center, double radius, double startAngle, double endAngle) : this()
		{
			this.Center = center;
			this.Radius = radius;
			this.StartAngle = startAngle;
			this.EndAngle = endAngle;
		}
	}

	public sealed class DxfCircle : DxfEntity
	{
		public Point3D Center;
		public double Radius;
		public Vector3D ZAxis = new Vector3D(0.0, 0.0, 1.0);

		public DxfCircle() : base("CIRCLE")
		{
		}

		public DxfCircle(Point3D center, double radius) : this()
		{
			this.Center = center;
			this.Radius = radius;
		}
	}

	public sealed class DxfEllipse : DxfEntity
	{
		public Point3D Center;
		public Vector3D MajorAxisEndPoint;
		public double MinorToMajorRatio = 1.0;
		public double StartParameter;
		public double EndParameter = 2.0 * System.Math.PI;
		public Vector3D ZAxis = new Vector3D(0.0, 0.0, 1.0);

		public DxfEllipse() : base("ELLIPSE")
		{
		}
	}

	public interface IVertex2D
	{
		Point2D Position { get; }
		double Bulge { get; }
	}

	public sealed class DxfLwPolyline : DxfEntity
	{
		public readonly List<DxfLwPolyline.Vertex> Vertices = new List<DxfLwPolyline.Vertex>();
		public bool Closed;
		public double Elevation;
		public Vector3D ZAxis = new Vector3D(0.0, 0.0, 1.0);

		public DxfLwPolyline() : base("LWPOLYLINE")
		{
		}

		public sealed class Vertex : IVertex2D
		{
			public Point2D Position { get; set; }
			public double Bulge { get; set; }

			public Vertex(double x, double y, double bulge)
			{
				this.Position = new Point2D(x, y);
				this.Bulge = bulge;
			}
		}
	}

	public sealed class DxfVertex2D : IVertex2D
	{
		public double X;
		public double Y;
		public double Bulge { get; set; }

		public DxfVertex2D()
		{
		}

		public DxfVertex2D(double x, double y)
		{
			this.X = x;
			this.Y = y;
		}

		public Point2D Position
		{
			get { return new Point2D(this.X, this.Y); }
		}

		// The bulge (tan of a quarter of the sweep) of the arc around centre from start to end; positive
		// counter-clockwise, negative when clockwise is set.
		public static double GetBulgeFromEndPoints(Point2D center, Point2D start, Point2D end, bool clockwise)
		{
			double a0 = System.Math.Atan2(start.Y - center.Y, start.X - center.X);
			double a1 = System.Math.Atan2(end.Y - center.Y, end.X - center.X);
			double sweep = a1 - a0;
			if (clockwise)
			{
				while (sweep >= 0.0)
				{
					sweep -= 2.0 * System.Math.PI;
				}
			}
			else
			{
				while (sweep <= 0.0)
				{
					sweep += 2.0 * System.Math.PI;
				}
			}
			return System.Math.Tan(sweep / 4.0);
		}
	}

	public sealed class DxfVertex3D
	{
		public double X;
		public double Y;
		public double Z;

		public DxfVertex3D(double x, double y, double z)
		{
			this.X = x;
			this.Y = y;
			this.Z = z;
		}
	}

	public sealed class DxfPolyline2D : DxfEntity
	{
		public readonly List<DxfVertex2D> Vertices = new List<DxfVertex2D>();
		public bool Closed;
		public double Elevation;
		public Vector3D ZAxis = new Vector3D(0.0, 0.0, 1.0);

		public DxfPolyline2D() : base("POLYLINE")
		{
		}

		public DxfPolyline2D(EntityColor color) : this()
		{
			this.Color = color;
		}
	}

	// A spline-fit POLYLINE: its frame (control) vertices and the fitted vertices stored in the file.
	public class DxfPolyline2DSpline : DxfEntity
	{
		public SplineType SplineType = SplineType.CubicBSpline;
		public readonly List<DxfVertex2D> ControlPoints = new List<DxfVertex2D>();
		public readonly List<DxfVertex2D> ApproximationPoints = new List<DxfVertex2D>();
		public bool Closed;
		public double Elevation;
		public Vector3D ZAxis = new Vector3D(0.0, 0.0, 1.0);

		public DxfPolyline2DSpline() : base("POLYLINE")
		{
		}
	}

	// A spline-fit 3D POLYLINE; its Z values are dropped like its callers do.
	public sealed class DxfPolyline3DSpline : DxfPolyline2DSpline
	{
	}

	public sealed class DxfPolyline3D : DxfEntity
	{
		public readonly List<DxfVertex3D> Vertices = new List<DxfVertex3D>();
		public bool Closed;

		public DxfPolyline3D() : base("POLYLINE")
		{
		}
	}

	public sealed class DxfSpline : DxfEntity
	{
		public int Degree = 3;
		public bool Closed;
		public readonly List<Point3D> ControlPoints = new List<Point3D>();
		public readonly List<Point3D> FitPoints = new List<Point3D>();
		public readonly List<double> Knots = new List<double>();
		public readonly List<double> Weights = new List<double>();

		public DxfSpline() : base("SPLINE")
		{
		}
	}

	public sealed class DxfRegion : DxfEntity
	{
		public string[] SatTextLines = new string[0];

		public DxfRegion() : base("REGION")
		{
		}
	}

	public sealed class DxfText : DxfEntity
	{
		public string Text;
		public double Height = 1.0;
		public Point3D AlignmentPoint1;
		public Point3D? AlignmentPoint2;
		public DxfTextStyle Style = new DxfTextStyle("Standard");
		public double Rotation;
		public double Thickness;
		public double WidthFactor = 1.0;
		public double ObliqueAngle;
		public TextHorizontalAlignment HorizontalAlignment;
		public TextVerticalAlignment VerticalAlignment;
		public TextGenerationFlags GenerationFlags;
		public Vector3D ZAxis = new Vector3D(0.0, 0.0, 1.0);

		public DxfText() : base("TEXT")
		{
		}

		public DxfText(string text, Point3D position) : this()
		{
			this.Text = text;
			this.AlignmentPoint1 = position;
		}

		public DxfText(string text, Point3D position, double height) : this(text, position)
		{
			this.Height = height;
		}
	}

	public sealed class DxfMText : DxfEntity
	{
		public string Text = "";
		public double Height = 1.0;
		public Point3D InsertionPoint;
		public DxfTextStyle Style = new DxfTextStyle("Standard");
		public AttachmentPoint AttachmentPoint = AttachmentPoint.TopLeft;
		public DrawingDirection DrawingDirection = DrawingDirection.LeftToRight;
		public double LineSpacingFactor = 1.0;
		public LineSpacingStyle LineSpacingStyle = LineSpacingStyle.AtLeast;
		public double Thickness;
		public double ReferenceRectangleWidth;
		public double ReferenceRectangleHeight;
		public Vector3D XAxis = new Vector3D(1.0, 0.0, 0.0);
		public Vector3D ZAxis = new Vector3D(0.0, 0.0, 1.0);

		public DxfMText() : base("MTEXT")
		{
		}

		public DxfMText(string text, Point3D insertionPoint, double height) : this()
		{
			this.Text = text;
			this.InsertionPoint = insertionPoint;
			this.Height = height;
		}

		// The text without format codes: \P becomes CRLF, \~ a space, braces and \X...; codes are dropped.
		public string SimplifiedText
		{
			get
			{
				StringBuilder sb = new StringBuilder();
				string s = this.Text ?? "";
				for (int i = 0; i < s.Length; i++)
				{
					char c = s[i];
					if (c == '{' || c == '}')
					{
						continue;
					}
					if (c != '\\' || i + 1 >= s.Length)
					{
						sb.Append(c);
						continue;
					}
					char code = s[++i];
					switch (code)
					{
						case 'P':
							sb.Append("\r\n");
							break;
						case '~':
							sb.Append(' ');
							break;
						case '\\':
						case '{':
						case '}':
							sb.Append(code);
							break;
						case 'L': case 'l': case 'O': case 'o': case 'K': case 'k':
							break;
						case 'S':
							int end = s.IndexOf(';', i);
							string stacked = end < 0 ? s.Substring(i + 1) : s.Substring(i + 1, end - i - 1);
							sb.Append(Regex.Replace(stacked, "[\\^#]", "/"));
							i = end < 0 ? s.Length : end;
							break;
						default:
							int semicolon = s.IndexOf(';', i);
							i = semicolon < 0 ? s.Length : semicolon;
							break;
					}
				}
				return sb.ToString();
			}
		}
	}

	public sealed class DxfInsert : DxfEntity
	{
		public DxfBlock Block;
		public Point3D InsertionPoint;
		public Vector3D ScaleFactor = new Vector3D(1.0, 1.0, 1.0);
		public double Rotation;
		public Vector3D ZAxis = new Vector3D(0.0, 0.0, 1.0);

		public DxfInsert() : base("INSERT")
		{
		}

		public DxfInsert(DxfBlock block, Point3D insertionPoint) : this()
		{
			this.Block = block;
			this.InsertionPoint = insertionPoint;
		}
	}
}
