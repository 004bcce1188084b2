/*
 * A three-component vector that can be changed in place. Scale returns a new vector, while Add and
 * Set modify this one. DistanceTo ignores Z and measures only in the X/Y plane.
 */
using System;

namespace Transforms
{
	internal sealed class Vector2D
	{
		public Vector2D()
		{
			this.X = 0.0;
			this.Y = 0.0;
			this.Z = 0.0;
		}

		public Vector2D(double x, double y, double z)
		{
			this.X = x;
			this.Y = y;
			this.Z = z;
		}

		public Vector2D Scale(double factor)
		{
			return new Vector2D(this.X * factor, this.Y * factor, this.Z * factor);
		}

		public void Add(Vector2D other)
		{
			this.X += other.X;
			this.Y += other.Y;
			this.Z += other.Z;
		}

		public void Set(double x, double y, double z)
		{
			this.X = x;
			this.Y = y;
			this.Z = z;
		}

		public double DistanceTo(Vector2D other)
		{
			double dx = this.X - other.X;
			double dy = this.Y - other.Y;
            return Math.Sqrt(dx * dx + dy * dy);
		}

		public double X;

		public double Y;

		public double Z;

		/// <summary>
		/// Scale does not copy this flag, so a scaled vector always starts with it false.
		/// </summary>
		public bool IsSample;
	}
}
