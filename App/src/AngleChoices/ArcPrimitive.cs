using System;
using System.Globalization;
using System.Xml;
using App.Editing.Elements;
using Geometry;
using Transforms;

namespace AngleChoices
{
	/// <summary>
	/// A circular arc from Start to End about Center. Convex means the arc runs counterclockwise;
	/// the angles and the sweep are worked out from the points, so they follow every transform.
	/// </summary>
	public sealed class ArcPrimitive : Segment
	{
		private const double FullTurn = 2.0 * Math.PI;

		public Point2 Center;

		public double Radius;

		public bool Convex;

		internal ArcPrimitive()
		{
			this.StartPoint = new Point2(0.0, 0.0, 0.0);
			this.EndPoint = new Point2(0.0, 0.0, 0.0);
			this.Center = new Point2(0.0, 0.0, 0.0);
		}

		/// <summary>
		/// The arc of a polyline vertex: bulge is the tangent of a quarter of the sweep, positive
		/// for counterclockwise. A bulge of 1 is a half circle.
		/// </summary>
		public ArcPrimitive(double x1, double y1, double x2, double y2, double bulge)
		{
			this.StartPoint = new Point2(x1, y1, 0.0);
			this.EndPoint = new Point2(x2, y2, 0.0);
			double dx = x2 - x1;
			double dy = y2 - y1;
			// The centre lies on the perpendicular bisector of the chord, on the left of the chord
			// for a counterclockwise arc of less than half a turn.
			double offset = (1.0 - bulge * bulge) / (4.0 * bulge);
			this.Center = new Point2((x1 + x2) * 0.5 - offset * dy, (y1 + y2) * 0.5 + offset * dx, 0.0);
			this.Radius = Math.Sqrt(dx * dx + dy * dy) * (1.0 + bulge * bulge) / (4.0 * Math.Abs(bulge));
			this.Convex = bulge > 0.0;
		}

		/// <summary>
		/// A counterclockwise arc from startAngle to endAngle (radians).
		/// </summary>
		public ArcPrimitive(double centerX, double centerY, double centerZ, double startAngle, double endAngle, double radius)
		{
			this.Center = new Point2(centerX, centerY, centerZ);
			this.Radius = radius;
			this.StartPoint = new Point2(centerX + radius * Math.Cos(startAngle), centerY + radius * Math.Sin(startAngle), centerZ);
			this.EndPoint = new Point2(centerX + radius * Math.Cos(endAngle), centerY + radius * Math.Sin(endAngle), centerZ);
			this.Convex = true;
		}

		/// <summary>
		/// The arc from the first point through the middle point to the last. Collinear points give
		/// an infinite or NaN radius.
		/// </summary>
		public ArcPrimitive(double x1, double y1, double z1, double xMiddle, double yMiddle, double zMiddle, double x2, double y2, double z2)
		{
			this.StartPoint = new Point2(x1, y1, z1);
			this.EndPoint = new Point2(x2, y2, z2);
			double ax = xMiddle - x1;
			double ay = yMiddle - y1;
			double bx = x2 - x1;
			double by = y2 - y1;
			double cross = ax * by - ay * bx;
			double a2 = ax * ax + ay * ay;
			double b2 = bx * bx + by * by;
			double ux = (by * a2 - ay * b2) / (2.0 * cross);
			double uy = (ax * b2 - bx * a2) / (2.0 * cross);
			this.Center = new Point2(x1 + ux, y1 + uy, z1);
			this.Radius = Math.Sqrt(ux * ux + uy * uy);
			this.Convex = cross > 0.0;
		}

		private ArcPrimitive(ArcPrimitive other)
		{
			this.StartPoint = other.StartPoint.Clone();
			this.EndPoint = other.EndPoint.Clone();
			this.Center = other.Center.Clone();
			this.Radius = other.Radius;
			this.Convex = other.Convex;
			this.CopyFrom(other);
		}

		/// <summary>
		/// The signed sweep from Start to End: positive counterclockwise, between -2π and 2π.
		/// </summary>
		public double OffsetAngle
		{
			get
			{
				if (this.Convex)
				{
					return ArcPrimitive.Normalise(this.EndAngle() - this.StartAngle());
				}
				return -ArcPrimitive.Normalise(this.StartAngle() - this.EndAngle());
			}
		}

		/// <summary>
		/// The direction of Start seen from the centre, in radians between -π and π.
		/// </summary>
		public double StartAngle()
		{
			return this.Center.AngleTo(this.StartPoint);
		}

		public double EndAngle()
		{
			return this.Center.AngleTo(this.EndPoint);
		}

		private static double Normalise(double angle)
		{
			angle %= FullTurn;
			if (angle < 0.0)
			{
				angle += FullTurn;
			}
			return angle;
		}

		/// <summary>
		/// True when the direction angle (radians) from the centre falls within the sweep.
		/// </summary>
		private bool Spans(double angle)
		{
			double offset = this.Convex ? ArcPrimitive.Normalise(angle - this.StartAngle()) : ArcPrimitive.Normalise(this.StartAngle() - angle);
			return offset <= Math.Abs(this.OffsetAngle);
		}

		/// <summary>
		/// The distance to the arc itself when the point lies within the sweep, else to the nearer
		/// end point; squared when asked.
		/// </summary>
		public double DistanceTo(Point2 point, bool squared)
		{
			double distance;
			if (this.Spans(this.Center.AngleTo(point)))
			{
				double dx = point.X - this.Center.X;
				double dy = point.Y - this.Center.Y;
				distance = Math.Abs(Math.Sqrt(dx * dx + dy * dy) - this.Radius);
				return squared ? distance * distance : distance;
			}
			distance = Math.Min(this.StartPoint.SquaredDistanceTo(point), this.EndPoint.SquaredDistanceTo(point));
			return squared ? distance : Math.Sqrt(distance);
		}

		public override Segment Clone()
		{
			return new ArcPrimitive(this);
		}

		public override bool IsSameAs(Segment other)
		{
			ArcPrimitive arc = other as ArcPrimitive;
			if (arc == null || arc.Center.X != this.Center.X || arc.Center.Y != this.Center.Y || arc.Radius != this.Radius)
			{
				return false;
			}
			// The same arc can be stored the other way round, from End to Start clockwise.
			if (arc.Convex == this.Convex)
			{
				return Segment.SamePoint(arc.StartPoint, this.StartPoint) && Segment.SamePoint(arc.EndPoint, this.EndPoint);
			}
			return Segment.SamePoint(arc.StartPoint, this.EndPoint) && Segment.SamePoint(arc.EndPoint, this.StartPoint);
		}

		public override Point2 MidPoint()
		{
			double angle = this.StartAngle() + this.OffsetAngle * 0.5;
			return new Point2(this.Center.X + this.Radius * Math.Cos(angle), this.Center.Y + this.Radius * Math.Sin(angle), this.Center.Z);
		}

		public override void Translate(double dx, double dy, double dz)
		{
			this.StartPoint.Translate(dx, dy, dz);
			this.EndPoint.Translate(dx, dy, dz);
			this.Center.Translate(dx, dy, dz);
			base.Translate(dx, dy, dz);
		}

		public override void CollectPoints(PlaneTransform transform)
		{
			transform.Apply(this.StartPoint);
			transform.Apply(this.EndPoint);
			transform.Apply(this.Center);
			base.CollectPoints(transform);
		}

		public override void Scale(double factor)
		{
			this.StartPoint.Scale(factor);
			this.EndPoint.Scale(factor);
			this.Center.Scale(factor);
			this.Radius *= factor;
			base.Scale(factor);
		}

		/// <summary>
		/// A mirror image turns the other way round.
		/// </summary>
		public override void MirrorX(double axis)
		{
			this.StartPoint.MirrorX(axis);
			this.EndPoint.MirrorX(axis);
			this.Center.MirrorX(axis);
			this.Convex = !this.Convex;
			base.MirrorX(axis);
		}

		public override void MirrorY(double axis)
		{
			this.StartPoint.MirrorY(axis);
			this.EndPoint.MirrorY(axis);
			this.Center.MirrorY(axis);
			this.Convex = !this.Convex;
			base.MirrorY(axis);
		}

		public override void Reverse()
		{
			Point2 previousStart = this.StartPoint;
			this.StartPoint = this.EndPoint;
			this.EndPoint = previousStart;
			this.Convex = !this.Convex;
		}

		/// <summary>
		/// The chord's trapezoid term, as for a line, plus the signed area between chord and arc,
		/// so a closed chain sums to its enclosed area (positive counterclockwise).
		/// </summary>
		public override double Area()
		{
			double sweep = this.OffsetAngle;
			double chord = (this.StartPoint.Y + this.EndPoint.Y) * 0.5 * (this.StartPoint.X - this.EndPoint.X);
			return chord + 0.5 * this.Radius * this.Radius * (sweep - Math.Sin(sweep));
		}

		public override double Length()
		{
			return Math.Abs(this.OffsetAngle) * this.Radius;
		}

		public override void WriteXml(XmlWriter writer)
		{
			writer.WriteStartElement("Arc");
			writer.WriteAttributeString("V", "1");
			this.WriteCommonAttributes(writer);
			writer.WriteAttributeString("X1", this.StartPoint.X.ToString(CultureInfo.InvariantCulture));
			writer.WriteAttributeString("Y1", this.StartPoint.Y.ToString(CultureInfo.InvariantCulture));
			writer.WriteAttributeString("X2", this.EndPoint.X.ToString(CultureInfo.InvariantCulture));
			writer.WriteAttributeString("Y2", this.EndPoint.Y.ToString(CultureInfo.InvariantCulture));
			writer.WriteAttributeString("CX", this.Center.X.ToString(CultureInfo.InvariantCulture));
			writer.WriteAttributeString("CY", this.Center.Y.ToString(CultureInfo.InvariantCulture));
			writer.WriteAttributeString("Radius", this.Radius.ToString(CultureInfo.InvariantCulture));
			writer.WriteAttributeString("Convex", this.Convex.ToString());
			writer.WriteEndElement();
		}

		public override void ReadXml(XmlReader reader)
		{
			this.ReadCommonAttributes(reader);
			this.StartPoint = new Point2(ArcPrimitive.ReadDouble(reader, "X1"), ArcPrimitive.ReadDouble(reader, "Y1"), 0.0);
			this.EndPoint = new Point2(ArcPrimitive.ReadDouble(reader, "X2"), ArcPrimitive.ReadDouble(reader, "Y2"), 0.0);
			this.Center = new Point2(ArcPrimitive.ReadDouble(reader, "CX"), ArcPrimitive.ReadDouble(reader, "CY"), 0.0);
			this.Radius = ArcPrimitive.ReadDouble(reader, "Radius");
			this.Convex = bool.Parse(reader.GetAttribute("Convex"));
		}

		private static double ReadDouble(XmlReader reader, string name)
		{
			return double.Parse(reader.GetAttribute(name), CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// The end points, widened by each quarter point of the circle that the sweep passes.
		/// </summary>
		protected override void UpdateBounds()
		{
			this.CachedMinX = Math.Min(this.StartPoint.X, this.EndPoint.X);
			this.CachedMinY = Math.Min(this.StartPoint.Y, this.EndPoint.Y);
			this.CachedMaxX = Math.Max(this.StartPoint.X, this.EndPoint.X);
			this.CachedMaxY = Math.Max(this.StartPoint.Y, this.EndPoint.Y);
			if (this.Spans(0.0))
			{
				this.CachedMaxX = Math.Max(this.CachedMaxX, this.Center.X + this.Radius);
			}
			if (this.Spans(0.5 * Math.PI))
			{
				this.CachedMaxY = Math.Max(this.CachedMaxY, this.Center.Y + this.Radius);
			}
			if (this.Spans(Math.PI))
			{
				this.CachedMinX = Math.Min(this.CachedMinX, this.Center.X - this.Radius);
			}
			if (this.Spans(1.5 * Math.PI))
			{
				this.CachedMinY = Math.Min(this.CachedMinY, this.Center.Y - this.Radius);
			}
		}
	}
}
