/*
 * Models an elliptical arc entity as a centre, two radii, and start and sweep angles in radians.
 * Translate moves only the centre, while Scale also multiplies both radii. A plane transform turns
 * the start angle and moves the centre.
 */
using App.Editing.Elements;

namespace Resources
{
	public sealed class Arc : DrawingEntity
	{
		public Geometry.Point2 Center;

		public double RadiusX;

		public double RadiusY;

		public double SweepAngle;

		/// <summary>
		/// Defaults to 2π. Both constructors overwrite it.
		/// </summary>
		public double FullTurn = 6.2831853071795862;

		public double StartAngle;

		public Arc(double centerX, double centerY, double centerZ, double radiusX, double radiusY, double sweepAngle, double fullTurn, double startAngle)
		{
			this.Center = new Geometry.Point2(centerX, centerY, centerZ);
			this.RadiusX = radiusX;
			this.RadiusY = radiusY;
			this.SweepAngle = sweepAngle;
			this.FullTurn = fullTurn;
			this.StartAngle = startAngle;
		}

		public Arc(Arc other)
		{
			this.Center = other.Center.Clone();
			this.RadiusX = other.RadiusX;
			this.RadiusY = other.RadiusY;
			this.SweepAngle = other.SweepAngle;
			this.FullTurn = other.FullTurn;
			this.StartAngle = other.StartAngle;
			base.CopyFrom(other);
		}

		public Arc Clone()
		{
			return new Arc(this);
		}

		public override void Translate(double dx, double dy, double dz)
		{
			this.Center.Translate(dx, dy, dz);
			base.Translate(dx, dy, dz);
		}

		public override void CollectPoints(Transforms.PlaneTransform transform)
		{
			// Adds the rotation and wraps the result into [0, 2π]. For example, 6.0 + 1.0 = 7.0
			// becomes about 0.717, while a value of exactly 2π is left as it is. SweepAngle is not
			// changed.
			this.StartAngle += transform.angle;
			while (this.StartAngle > 6.2831853071795862)
			{
				this.StartAngle -= 6.2831853071795862;
			}
			while (this.StartAngle < 0.0)
			{
				this.StartAngle += 6.2831853071795862;
			}
			this.Center.CollectPoints(transform);
			base.CollectPoints(transform);
		}

		/// <summary>
		/// Scaling changes the centre and both radii, while the angles stay the same.
		/// </summary>
		public override void Scale(double factor)
		{
			this.Center.Scale(factor);
			this.RadiusX *= factor;
			this.RadiusY *= factor;
			base.Scale(factor);
		}
	}
}
