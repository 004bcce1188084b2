using System;
using System.Globalization;
using System.Xml;
using Geometry;
using Transforms;

namespace App.Importing
{
	/// <summary>
	/// A full circle. It has no direction, so its area is always positive.
	/// </summary>
	public sealed class Circle : ClosedLoop
	{
		public Point2 Center;

		public double Radius;

		public Circle(double centerX, double centerY, double centerZ, double radius)
		{
			this.Center = new Point2(centerX, centerY, centerZ);
			this.Radius = radius;
		}

		/// <summary>
		/// Copies the shared loop state through CopyFrom, so the copy matches in more than centre
		/// and radius.
		/// </summary>
		public Circle Clone2()
		{
			Circle copy = new Circle(this.Center.X, this.Center.Y, this.Center.Z, this.Radius);
			copy.CopyFrom(this);
			return copy;
		}

		public override ClosedLoop Clone()
		{
			return this.Clone2();
		}

		/// <summary>
		/// Compares only X, Y and radius. Z and the shared loop attributes are ignored, so circles
		/// at different Z count as the same.
		/// </summary>
		public override bool IsSameAs(ClosedLoop other)
		{
			Circle circle = other as Circle;
			return circle != null && circle.Center.X == this.Center.X && circle.Center.Y == this.Center.Y && circle.Radius == this.Radius;
		}

		public override void Translate(double dx, double dy, double dz)
		{
			this.Center.Translate(dx, dy, dz);
			base.Translate(dx, dy, dz);
		}

		public override void CollectPoints(PlaneTransform transform)
		{
			transform.Apply(this.Center);
			base.CollectPoints(transform);
		}

		public override void Scale(double factor)
		{
			this.Center.Scale(factor);
			this.Radius *= factor;
			base.Scale(factor);
		}

		public override void MirrorX(double axis)
		{
			this.Center.MirrorX(axis);
			base.MirrorX(axis);
		}

		public override void MirrorY(double axis)
		{
			this.Center.MirrorY(axis);
			base.MirrorY(axis);
		}

		/// <summary>
		/// Empty because a circle has no direction to turn.
		/// </summary>
		public override void Reverse()
		{
		}

		public override double Area()
		{
			// For example, radius 2 gives 4π, about 12.57.
			return Math.PI * this.Radius * this.Radius;
		}

		public override double Length()
		{
			return 2.0 * Math.PI * this.Radius;
		}

		public override void WriteXml(XmlWriter writer)
		{
			writer.WriteStartElement("Circle");
			writer.WriteAttributeString("V", "1");
			this.WriteCommonAttributes(writer);
			// Invariant culture so that 1.5 is written "1.5", not "1,5", whatever the user's
			// locale.
			writer.WriteAttributeString("X", this.Center.X.ToString(CultureInfo.InvariantCulture));
			writer.WriteAttributeString("Y", this.Center.Y.ToString(CultureInfo.InvariantCulture));
			writer.WriteAttributeString("Radius", this.Radius.ToString(CultureInfo.InvariantCulture));
			writer.WriteEndElement();
		}

		/// <summary>
		/// Z is not stored, so a circle read here always lands at Z = 0. A missing X, Y or Radius
		/// attribute makes double.Parse throw. The "V" attribute is not checked.
		/// </summary>
		public override void ReadXml(XmlReader reader)
		{
			this.ReadCommonAttributes(reader);
			double x = double.Parse(reader.GetAttribute("X"), CultureInfo.InvariantCulture);
			double y = double.Parse(reader.GetAttribute("Y"), CultureInfo.InvariantCulture);
			this.Center = new Point2(x, y, 0.0);
			this.Radius = double.Parse(reader.GetAttribute("Radius"), CultureInfo.InvariantCulture);
		}

		protected override void UpdateBounds()
		{
			// For example, centre (5, 5) and radius 2 give bounds 3 to 7 on both axes.
			this.CachedMinX = this.Center.X - this.Radius;
			this.CachedMinY = this.Center.Y - this.Radius;
			this.CachedMaxX = this.Center.X + this.Radius;
			this.CachedMaxY = this.Center.Y + this.Radius;
		}
	}
}
