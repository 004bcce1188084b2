/*
 * Plain data classes for shapes. A BasicShape holds one outer boundary, any number of inner
 * boundaries, and free string key-value information. Each boundary is either a BasicCircle or a
 * BasicPoly. BasicLine and BasicArc do not derive from BasicCompositeGeometry, so they can enter a
 * shape only as sub-geometries of a BasicPoly.
 */
using System.Collections.Generic;

namespace GeometryConverter
{
	public class GeometryConverter
	{
		public List<BasicShape> BasicShapes = new List<BasicShape>();
	}

	public class BasicShape
	{
		public BasicCompositeGeometry Outer;

		public List<BasicCompositeGeometry> Inners = new List<BasicCompositeGeometry>();

		public Dictionary<string, string> Information = new Dictionary<string, string>();

		public BasicShape(BasicCompositeGeometry outer)
		{
			this.Outer = outer;
		}

		public void AddInner(BasicCompositeGeometry inner)
		{
			this.Inners.Add(inner);
		}
	}

	public abstract class BasicCompositeGeometry
	{
	}

	public class BasicPoint
	{
		public double X;

		public double Y;

		public BasicPoint(double x, double y)
		{
			this.X = x;
			this.Y = y;
		}
	}

	public class BasicLine
	{
		public BasicPoint Start;

		public BasicPoint End;

		public BasicLine(double x1, double y1, double x2, double y2)
		{
			this.Start = new BasicPoint(x1, y1);
			this.End = new BasicPoint(x2, y2);
		}
	}

	public class BasicArc
	{
		public BasicPoint Start;

		public BasicPoint End;

		public BasicPoint Centre;

		public bool IsConvex;

		public BasicArc(BasicPoint start, BasicPoint end, BasicPoint centre, bool isConvex)
		{
			this.Start = start;
			this.End = end;
			this.Centre = centre;
			this.IsConvex = isConvex;
		}
	}

	public class BasicCircle : BasicCompositeGeometry
	{
		public double CentreX;

		public double CentreY;

		public double Radius;

		public BasicCircle(double centreX, double centreY, double radius)
		{
			this.CentreX = centreX;
			this.CentreY = centreY;
			this.Radius = radius;
		}
	}

	public class BasicPoly : BasicCompositeGeometry
	{
		/// <summary>
		/// Items are held as object, so readers must test each item's type; nothing here limits
		/// them to lines and arcs.
		/// </summary>
		public List<object> SubGeometries = new List<object>();

		public void AddSubGeometry(object geometry)
		{
			this.SubGeometries.Add(geometry);
		}
	}
}
