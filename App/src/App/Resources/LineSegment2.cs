/*
 * Models a straight segment between two Point2 values. Each Segment operation is applied to both
 * endpoints before the base is called. The class also measures the distance from a point to the
 * segment and gives a signed area term for summing around loops. It reads and writes a Line XML
 * element that holds only X and Y coordinates.
 */
using System;
using System.Globalization;
using System.Linq;

namespace App.Resources
{
	public sealed class LineSegment2 : App.Editing.Elements.Segment
	{
		public LineSegment2(double startX, double startY, double startZ, double endX, double endY, double endZ)
		{
			this.StartPoint = new global::Geometry.Point2(startX, startY, startZ);
			this.EndPoint = new global::Geometry.Point2(endX, endY, endZ);
		}

		/// <summary>
		/// Clones both points so that the copy and the source can be moved independently. CopyFrom
		/// brings over the base attributes.
		/// </summary>
		public LineSegment2(LineSegment2 other)
		{
			this.StartPoint = other.StartPoint.Clone();
			this.EndPoint = other.EndPoint.Clone();
			base.CopyFrom(other);
		}

		public LineSegment2 Clone6()
		{
			return new LineSegment2(this);
		}

		/// <summary>
		/// When the foot of the perpendicular lies strictly inside the segment, the result is the
		/// perpendicular distance, squared if 'squared' is true. Otherwise the result is the distance to the
		/// nearer endpoint, and it is squared only if 'squared' is true.
		/// </summary>
		public double DistanceTo(global::Geometry.Point2 point, bool squared = false)
		{
			// The direction vector is (num, num2). num3 is its dot product with the offset from
			// StartPoint, and num4 is its squared length. The ratio num3/num4 locates the foot of
			// the perpendicular, falling strictly between 0 and 1 inside the segment.
			double num = this.EndPoint.X - this.StartPoint.X;
			double num2 = this.EndPoint.Y - this.StartPoint.Y;
			double num3 = num * (point.X - this.StartPoint.X) + num2 * (point.Y - this.StartPoint.Y);
			double num4 = num * num + num2 * num2;
			double result;
			// A zero-length segment has num4 = 0, so this test fails and the endpoint branch runs
			// with no division. For example, with segment (0,0)-(4,0) and point (6,1), num3 = 24
			// is not below num4 = 16. The result is then the distance to (4,0), which is √5.
			if (num3 > 0.0 && num3 < num4)
			{
				// This value is made non-negative and then divided by the segment length, or by
				// its square in the squared form, to give the perpendicular distance.
				double num5 = 2.0 * global::Geometry.RegionContainment.SignedArea2(this.StartPoint.X, this.StartPoint.Y, this.EndPoint.X, this.EndPoint.Y, point.X, point.Y);
				if (num5 < 0.0)
				{
					num5 *= -1.0;
				}
				result = squared ? num5 * num5 / num4 : num5 / Math.Sqrt(num4);
			}
			else
			{
				double startDistance = this.StartPoint.SquaredDistanceTo(point);
				double endDistance = this.EndPoint.SquaredDistanceTo(point);
				double num6 = Math.Min(startDistance, endDistance);
				if (squared)
				{
					result = num6;
				}
				else
				{
					result = Math.Sqrt(num6);
				}
			}
			return result;
		}

		public override void Translate(double dx, double dy, double dz)
		{
			this.StartPoint.Translate(dx, dy, dz);
			this.EndPoint.Translate(dx, dy, dz);
			base.Translate(dx, dy, dz);
		}

		public override void CollectPoints(Transforms.PlaneTransform transform)
		{
			transform.Apply(this.StartPoint);
			transform.Apply(this.EndPoint);
			base.CollectPoints(transform);
		}

		public override void Scale(double factor)
		{
			this.StartPoint.Scale(factor);
			this.EndPoint.Scale(factor);
			base.Scale(factor);
		}

		public override void MirrorX(double axis)
		{
			this.StartPoint.MirrorX(axis);
			this.EndPoint.MirrorX(axis);
			base.MirrorX(axis);
		}

		public override void MirrorY(double axis)
		{
			this.StartPoint.MirrorY(axis);
			this.EndPoint.MirrorY(axis);
			base.MirrorY(axis);
		}

		public override void Reverse()
		{
			global::Geometry.Point2 previousStart = this.StartPoint.Clone();
			// Swapping the ends is all Reverse does; the base method is not called.
			this.StartPoint = this.EndPoint;
			this.EndPoint = previousStart;
		}

		/// <summary>
		/// Gives the signed trapezoid term (x1 − x2)·(y1 + y2)/2, and summing it around a closed
		/// loop gives the shoelace area. For example, (4,2)→(0,2) gives 4·4·0.5 = 8, and the
		/// opposite direction gives −8.
		/// </summary>
		public override double Area()
		{
			double num = this.StartPoint.X - this.EndPoint.X;
			return (this.StartPoint.Y + this.EndPoint.Y) * 0.5 * num;
		}

		public override double Length()
		{
			// Measures length in the XY plane only, so Z is ignored.
			double num = this.EndPoint.X - this.StartPoint.X;
			double num2 = this.EndPoint.Y - this.StartPoint.Y;
			return Math.Sqrt(num * num + num2 * num2);
		}

		public override void WriteXml(System.Xml.XmlWriter writer)
		{
			writer.WriteStartElement("Line");
			writer.WriteAttributeString("V", "1");
			this.WriteCommonAttributes(writer);
			// Invariant culture always writes a dot as the decimal separator. Z is not written.
			writer.WriteAttributeString("X1", this.StartPoint.X.ToString(CultureInfo.InvariantCulture));
			writer.WriteAttributeString("Y1", this.StartPoint.Y.ToString(CultureInfo.InvariantCulture));
			writer.WriteAttributeString("X2", this.EndPoint.X.ToString(CultureInfo.InvariantCulture));
			writer.WriteAttributeString("Y2", this.EndPoint.Y.ToString(CultureInfo.InvariantCulture));
			writer.WriteEndElement();
		}

		public override void ReadXml(System.Xml.XmlReader reader)
		{
			reader.GetAttribute("V");
			this.ReadCommonAttributes(reader);
			string attribute2 = reader.GetAttribute("X1");
			string attribute3 = reader.GetAttribute("Y1");
			string attribute4 = reader.GetAttribute("X2");
			string attribute5 = reader.GetAttribute("Y2");
			// double.Parse throws if an attribute is missing or not a number. Both points get Z =
			// 0, so writing and then reading back drops any Z.
			double x1 = double.Parse(attribute2, CultureInfo.InvariantCulture);
			double y1 = double.Parse(attribute3, CultureInfo.InvariantCulture);
			double z1 = 0.0;
			this.StartPoint = new global::Geometry.Point2(x1, y1, z1);
			double x2 = double.Parse(attribute4, CultureInfo.InvariantCulture);
			double y2 = double.Parse(attribute5, CultureInfo.InvariantCulture);
			double z2 = 0.0;
			this.EndPoint = new global::Geometry.Point2(x2, y2, z2);
		}

		protected override void UpdateBounds()
		{
			this.CachedMinX = Math.Min(this.StartPoint.X, this.EndPoint.X);
			this.CachedMinY = Math.Min(this.StartPoint.Y, this.EndPoint.Y);
			this.CachedMaxX = Math.Max(this.StartPoint.X, this.EndPoint.X);
			this.CachedMaxY = Math.Max(this.StartPoint.Y, this.EndPoint.Y);
		}
	}
}
