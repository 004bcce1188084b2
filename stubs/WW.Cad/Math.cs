// Stand-in for WW.Math and WW.Math.Geometry (WW.Cad library): points, vectors, 4x4 matrices, bounds and polylines.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace WW.Math
{
	/// <summary>
	/// Value types for 2D and 3D points, vectors and 4x4 matrices, with transforms that treat
	/// points as column vectors, plus growing axis-aligned bounds and polyline and rectangle
	/// shapes; converting a Vector4D to a Point3D divides by W, and a W of 0 is treated as 1.
	/// </summary>
	public struct Point2D
	{
		public double X;
		public double Y;

		public Point2D(double x, double y)
		{
			this.X = x;
			this.Y = y;
		}

		public static explicit operator Point2D(Point3D p)
		{
			return new Point2D(p.X, p.Y);
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "({0}, {1})", this.X, this.Y);
		}
	}

	public struct Point3D
	{
		public double X;
		public double Y;
		public double Z;

		public Point3D(double x, double y, double z)
		{
			this.X = x;
			this.Y = y;
			this.Z = z;
		}

		public Point3D(Point2D p, double z) : this(p.X, p.Y, z)
		{
		}

		public Point3D(Vector3D v) : this(v.X, v.Y, v.Z)
		{
		}

		public static explicit operator Point3D(Vector4D v)
		{
			double w = v.W == 0.0 ? 1.0 : v.W;
			return new Point3D(v.X / w, v.Y / w, v.Z / w);
		}

		public static Point3D operator +(Point3D p, Vector3D v)
		{
			return new Point3D(p.X + v.X, p.Y + v.Y, p.Z + v.Z);
		}

		public static Vector3D operator -(Point3D a, Point3D b)
		{
			return new Vector3D(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "({0}, {1}, {2})", this.X, this.Y, this.Z);
		}
	}

	public struct Vector3D
	{
		public double X;
		public double Y;
		public double Z;

		public static readonly Vector3D Zero = new Vector3D(0.0, 0.0, 0.0);

		public Vector3D(double x, double y, double z)
		{
			this.X = x;
			this.Y = y;
			this.Z = z;
		}

		public double Length
		{
			get { return System.Math.Sqrt(this.X * this.X + this.Y * this.Y + this.Z * this.Z); }
		}

		public static Vector3D operator *(Vector3D v, double f)
		{
			return new Vector3D(v.X * f, v.Y * f, v.Z * f);
		}

		public static Vector3D operator +(Vector3D a, Vector3D b)
		{
			return new Vector3D(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
		}

		public static Vector3D CrossProduct(Vector3D a, Vector3D b)
		{
			return new Vector3D(a.Y * b.Z - a.Z * b.Y, a.Z * b.X - a.X * b.Z, a.X * b.Y - a.Y * b.X);
		}

		public Vector3D GetUnit()
		{
			double l = this.Length;
			return l == 0.0 ? this : this * (1.0 / l);
		}

		// Reads what ToString writes: "(x, y, z)" with invariant numbers.
		public static Vector3D Parse(string s)
		{
			string[] parts = s.Trim().TrimStart('(').TrimEnd(')').Split(',');
			if (parts.Length != 3)
			{
				throw new FormatException("Not a 3D vector: " + s);
			}
			return new Vector3D(double.Parse(parts[0], CultureInfo.InvariantCulture), double.Parse(parts[1], CultureInfo.InvariantCulture), double.Parse(parts[2], CultureInfo.InvariantCulture));
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "({0}, {1}, {2})", this.X, this.Y, this.Z);
		}
	}

	public struct Vector4D
	{
		public double X;
		public double Y;
		public double Z;
		public double W;

		public Vector4D(double x, double y, double z, double w)
		{
			this.X = x;
			this.Y = y;
			this.Z = z;
			this.W = w;
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "({0}, {1}, {2}, {3})", this.X, this.Y, this.Z, this.W);
		}
	}

	// Column-vector convention: (A * B) applied to p is A(B(p)).
	public struct Matrix4D
	{
		public double M00, M01, M02, M03, M10, M11, M12, M13, M20, M21, M22, M23, M30, M31, M32, M33;

		public static readonly Matrix4D Identity = new Matrix4D { M00 = 1.0, M11 = 1.0, M22 = 1.0, M33 = 1.0 };

		private double this[int r, int c]
		{
			get
			{
				switch (r * 4 + c)
				{
					case 0: return this.M00; case 1: return this.M01; case 2: return this.M02; case 3: return this.M03;
					case 4: return this.M10; case 5: return this.M11; case 6: return this.M12; case 7: return this.M13;
					case 8: return this.M20; case 9: return this.M21; case 10: return this.M22; case 11: return this.M23;
					case 12: return this.M30; case 13: return this.M31; case 14: return this.M32; default: return this.M33;
				}
			}
			set
			{
				switch (r * 4 + c)
				{
					case 0: this.M00 = value; break; case 1: this.M01 = value; break; case 2: this.M02 = value; break; case 3: this.M03 = value; break;
					case 4: this.M10 = value; break; case 5: this.M11 = value; break; case 6: this.M12 = value; break; case 7: this.M13 = value; break;
					case 8: this.M20 = value; break; case 9: this.M21 = value; break; case 10: this.M22 = value; break; case 11: this.M23 = value; break;
					case 12: this.M30 = value; break; case 13: this.M31 = value; break; case 14: this.M32 = value; break; default: this.M33 = value; break;
				}
			}
		}

		public static Matrix4D operator *(Matrix4D a, Matrix4D b)
		{
			Matrix4D m = new Matrix4D();
			for (int r = 0; r < 4; r++)
			{
				for (int c = 0; c < 4; c++)
				{
					m[r, c] = a[r, 0] * b[0, c] + a[r, 1] * b[1, c] + a[r, 2] * b[2, c] + a[r, 3] * b[3, c];
				}
			}
			return m;
		}

		public Point3D Transform(Point3D p)
		{
			return (Point3D)this.TransformTo4D(p);
		}

		public Vector4D TransformTo4D(Point3D p)
		{
			return new Vector4D(
				this.M00 * p.X + this.M01 * p.Y + this.M02 * p.Z + this.M03,
				this.M10 * p.X + this.M11 * p.Y + this.M12 * p.Z + this.M13,
				this.M20 * p.X + this.M21 * p.Y + this.M22 * p.Z + this.M23,
				this.M30 * p.X + this.M31 * p.Y + this.M32 * p.Z + this.M33);
		}

		public Vector3D Transform(Vector3D v)
		{
			return new Vector3D(this.M00 * v.X + this.M01 * v.Y + this.M02 * v.Z, this.M10 * v.X + this.M11 * v.Y + this.M12 * v.Z, this.M20 * v.X + this.M21 * v.Y + this.M22 * v.Z);
		}
	}

	public static class Transformation4D
	{
		public static Matrix4D Translation(Vector3D v)
		{
			return Transformation4D.Translation(v.X, v.Y, v.Z);
		}

		public static Matrix4D Translation(double x, double y, double z)
		{
			Matrix4D m = Matrix4D.Identity;
			m.M03 = x;
			m.M13 = y;
			m.M23 = z;
			return m;
		}

		public static Matrix4D Scaling(double s)
		{
			return Transformation4D.Scaling(s, s, s);
		}

		public static Matrix4D Scaling(double x, double y, double z)
		{
			Matrix4D m = Matrix4D.Identity;
			m.M00 = x;
			m.M11 = y;
			m.M22 = z;
			return m;
		}

		public static Matrix4D RotateZ(double angle)
		{
			Matrix4D m = Matrix4D.Identity;
			m.M00 = System.Math.Cos(angle);
			m.M01 = -System.Math.Sin(angle);
			m.M10 = System.Math.Sin(angle);
			m.M11 = System.Math.Cos(angle);
			return m;
		}
	}

	// Axis-aligned bounds that grow with Update; empty until the first point.
	public sealed class Bounds3D
	{
		private bool initialized;
		private Point3D min;
		private Point3D max;

		public bool Initialized
		{
			get { return this.initialized; }
		}

		public Point3D Corner1
		{
			get { return this.min; }
		}

		public Point3D Corner2
		{
			get { return this.max; }
		}

		public Point3D Center
		{
			get { return new Point3D((this.min.X + this.max.X) / 2.0, (this.min.Y + this.max.Y) / 2.0, (this.min.Z + this.max.Z) / 2.0); }
		}

		public Vector3D Delta
		{
			get { return this.max - this.min; }
		}

		public void Reset()
		{
			this.initialized = false;
			this.min = new Point3D();
			this.max = new Point3D();
		}

		public void Update(Point3D p)
		{
			if (double.IsNaN(p.X) || double.IsNaN(p.Y) || double.IsInfinity(p.X) || double.IsInfinity(p.Y))
			{
				return;
			}
			if (!this.initialized)
			{
				this.min = p;
				this.max = p;
				this.initialized = true;
				return;
			}
			this.min = new Point3D(System.Math.Min(this.min.X, p.X), System.Math.Min(this.min.Y, p.Y), System.Math.Min(this.min.Z, p.Z));
			this.max = new Point3D(System.Math.Max(this.max.X, p.X), System.Math.Max(this.max.Y, p.Y), System.Math.Max(this.max.Z, p.Z));
		}
	}
}

namespace WW.Math.Geometry
{
	public class Polyline4D : List<Vector4D>
	{
		public bool Closed;

		public Polyline4D()
		{
		}

		public Polyline4D(bool closed)
		{
			this.Closed = closed;
		}
	}

	public interface IShape4D
	{
		IList<Polyline4D> ToPolylines4D(double epsilon);
	}

	public struct Rectangle2D
	{
		public double Left;
		public double Bottom;
		public double Right;
		public double Top;

		public Rectangle2D(double x1, double y1, double x2, double y2)
		{
			this.Left = System.Math.Min(x1, x2);
			this.Right = System.Math.Max(x1, x2);
			this.Bottom = System.Math.Min(y1, y2);
			this.Top = System.Math.Max(y1, y2);
		}
	}
}
