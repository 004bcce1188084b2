using System;
using System.Collections.Generic;

namespace AtlasManaged
{
	/// <summary>Affine map x' = A x + B y + E, y' = C x + D y + F.</summary>
	internal struct Xform
	{
		public double A, B, C, D, E, F;

		public static Xform Translation(double x, double y)
		{
			return new Xform { A = 1, D = 1, E = x, F = y };
		}

		/// <summary>Rotation by angle (radians, counterclockwise) about (x, y).</summary>
		public static Xform Rotation(double x, double y, double angle)
		{
			double c = Math.Cos(angle), s = Math.Sin(angle);
			return new Xform { A = c, B = -s, C = s, D = c, E = x - c * x + s * y, F = y - s * x - c * y };
		}

		/// <summary>Mirror in the line through (x, y) at the given angle.</summary>
		public static Xform Mirror(double x, double y, double axisAngle)
		{
			double c = Math.Cos(2 * axisAngle), s = Math.Sin(2 * axisAngle);
			return new Xform { A = c, B = s, C = s, D = -c, E = x - c * x - s * y, F = y - s * x + c * y };
		}

		public static Xform Scaling(double factor)
		{
			return new Xform { A = factor, D = factor };
		}

		public void Apply(ref double x, ref double y)
		{
			double nx = this.A * x + this.B * y + this.E;
			y = this.C * x + this.D * y + this.F;
			x = nx;
		}

		public void ApplyVector(ref double x, ref double y)
		{
			double nx = this.A * x + this.B * y;
			y = this.C * x + this.D * y;
			x = nx;
		}

		public double Det { get { return this.A * this.D - this.B * this.C; } }
		public double LengthScale { get { return Math.Sqrt(Math.Abs(this.Det)); } }
	}

	internal struct Box
	{
		public double MinX, MinY, MaxX, MaxY;
		public bool Valid;

		public void Add(double x, double y)
		{
			if (!this.Valid)
			{
				this.MinX = this.MaxX = x;
				this.MinY = this.MaxY = y;
				this.Valid = true;
				return;
			}
			if (x < this.MinX) this.MinX = x;
			if (x > this.MaxX) this.MaxX = x;
			if (y < this.MinY) this.MinY = y;
			if (y > this.MaxY) this.MaxY = y;
		}

		public void Add(Box b)
		{
			if (b.Valid)
			{
				this.Add(b.MinX, b.MinY);
				this.Add(b.MaxX, b.MaxY);
			}
		}
	}

	/// <summary>A line (Sweep == 0 and not IsArc) or an arc from angle A1 sweeping Sweep (signed) about (Cx, Cy).</summary>
	internal class Seg
	{
		public bool IsArc;
		public double X1, Y1, X2, Y2;
		public double Cx, Cy, R, A1, Sweep;

		public static Seg Line(double x1, double y1, double x2, double y2)
		{
			return new Seg { X1 = x1, Y1 = y1, X2 = x2, Y2 = y2 };
		}

		public static Seg Arc(double cx, double cy, double r, double a1, double sweep)
		{
			Seg s = new Seg { IsArc = true, Cx = cx, Cy = cy, R = r, A1 = a1, Sweep = sweep };
			s.X1 = cx + r * Math.Cos(a1);
			s.Y1 = cy + r * Math.Sin(a1);
			s.X2 = cx + r * Math.Cos(a1 + sweep);
			s.Y2 = cy + r * Math.Sin(a1 + sweep);
			return s;
		}

		public double Length
		{
			get { return this.IsArc ? this.R * Math.Abs(this.Sweep) : Math.Sqrt((this.X2 - this.X1) * (this.X2 - this.X1) + (this.Y2 - this.Y1) * (this.Y2 - this.Y1)); }
		}

		/// <summary>Contribution to the signed enclosed area, 1/2 of the integral of x dy - y dx.</summary>
		public double SignedArea
		{
			get
			{
				if (!this.IsArc)
					return 0.5 * (this.X1 * this.Y2 - this.X2 * this.Y1);
				double a2 = this.A1 + this.Sweep;
				return 0.5 * (this.R * this.Cx * (Math.Sin(a2) - Math.Sin(this.A1)) - this.R * this.Cy * (Math.Cos(a2) - Math.Cos(this.A1)) + this.R * this.R * this.Sweep);
			}
		}

		/// <summary>Bounds, with the arc's extreme points at 0, 90, 180 and 270 degrees where the sweep passes them.</summary>
		public void AddBounds(ref Box b)
		{
			b.Add(this.X1, this.Y1);
			b.Add(this.X2, this.Y2);
			if (!this.IsArc)
				return;
			double lo = Math.Min(this.A1, this.A1 + this.Sweep), hi = Math.Max(this.A1, this.A1 + this.Sweep);
			for (int k = (int)Math.Ceiling(lo / (Math.PI / 2)); k * (Math.PI / 2) <= hi; k++)
			{
				double a = k * (Math.PI / 2);
				b.Add(this.Cx + this.R * Math.Cos(a), this.Cy + this.R * Math.Sin(a));
			}
		}

		public void PointAt(double t, out double x, out double y)
		{
			if (this.IsArc)
			{
				double a = this.A1 + t * this.Sweep;
				x = this.Cx + this.R * Math.Cos(a);
				y = this.Cy + this.R * Math.Sin(a);
			}
			else
			{
				x = this.X1 + t * (this.X2 - this.X1);
				y = this.Y1 + t * (this.Y2 - this.Y1);
			}
		}

		/// <summary>Unit tangent at parameter t in the direction of travel.</summary>
		public void TangentAt(double t, out double tx, out double ty)
		{
			if (this.IsArc)
			{
				double a = this.A1 + t * this.Sweep;
				double sign = this.Sweep >= 0 ? 1 : -1;
				tx = -Math.Sin(a) * sign;
				ty = Math.Cos(a) * sign;
			}
			else
			{
				double len = this.Length;
				tx = len > 0 ? (this.X2 - this.X1) / len : 1;
				ty = len > 0 ? (this.Y2 - this.Y1) / len : 0;
			}
		}

		/// <summary>The piece between parameters t0 and t1.</summary>
		public Seg Part(double t0, double t1)
		{
			if (this.IsArc)
				return Arc(this.Cx, this.Cy, this.R, this.A1 + t0 * this.Sweep, (t1 - t0) * this.Sweep);
			double x0, y0, x1, y1;
			this.PointAt(t0, out x0, out y0);
			this.PointAt(t1, out x1, out y1);
			return Line(x0, y0, x1, y1);
		}

		/// <summary>Points along the segment, the start included and the end excluded; arcs are split so
		/// that the chord stays within tolerance of the curve.</summary>
		public void Flatten(List<double[]> points, double tolerance)
		{
			points.Add(new[] { this.X1, this.Y1 });
			if (!this.IsArc || this.R <= 0)
				return;
			double step = tolerance < this.R ? 2 * Math.Acos(1 - tolerance / this.R) : Math.PI / 4;
			int n = Math.Max(1, Math.Min(720, (int)Math.Ceiling(Math.Abs(this.Sweep) / step)));
			for (int i = 1; i < n; i++)
			{
				double x, y;
				this.PointAt((double)i / n, out x, out y);
				points.Add(new[] { x, y });
			}
		}

		/// <summary>Parameters along this segment where it meets the other one (exact for lines and arcs).</summary>
		public List<double> Intersect(Seg other)
		{
			const double eps = 1e-9;
			List<double> result = new List<double>();
			if (!this.IsArc && !other.IsArc)
			{
				double t, u;
				if (LineLine(this.X1, this.Y1, this.X2, this.Y2, other.X1, other.Y1, other.X2, other.Y2, out t, out u) && t >= -eps && t <= 1 + eps && u >= -eps && u <= 1 + eps)
					result.Add(Math.Max(0, Math.Min(1, t)));
				return result;
			}
			List<double[]> points = new List<double[]>();
			if (this.IsArc && other.IsArc)
				CircleCircle(this.Cx, this.Cy, this.R, other.Cx, other.Cy, other.R, points);
			else
			{
				Seg line = this.IsArc ? other : this, arc = this.IsArc ? this : other;
				LineCircle(line, arc.Cx, arc.Cy, arc.R, points);
			}
			foreach (double[] p in points)
			{
				double t, u;
				if (this.ParamOf(p[0], p[1], out t) && other.ParamOf(p[0], p[1], out u))
					result.Add(t);
			}
			return result;
		}

		/// <summary>The parameter of a point that lies on the segment's line or circle; false when outside its extent.</summary>
		bool ParamOf(double x, double y, out double t)
		{
			const double eps = 1e-9;
			if (!this.IsArc)
			{
				double dx = this.X2 - this.X1, dy = this.Y2 - this.Y1;
				double len2 = dx * dx + dy * dy;
				t = len2 > 0 ? ((x - this.X1) * dx + (y - this.Y1) * dy) / len2 : 0;
			}
			else
			{
				double rel = this.Sweep >= 0 ? Math.Atan2(y - this.Cy, x - this.Cx) - this.A1 : this.A1 - Math.Atan2(y - this.Cy, x - this.Cx);
				rel -= 2 * Math.PI * Math.Floor(rel / (2 * Math.PI));
				if (rel > 2 * Math.PI - eps)
					rel = 0;
				t = Math.Abs(this.Sweep) > 0 ? rel / Math.Abs(this.Sweep) : 0;
			}
			if (t < -eps || t > 1 + eps)
				return false;
			t = Math.Max(0, Math.Min(1, t));
			return true;
		}

		static void LineCircle(Seg line, double cx, double cy, double r, List<double[]> points)
		{
			double dx = line.X2 - line.X1, dy = line.Y2 - line.Y1;
			double fx = line.X1 - cx, fy = line.Y1 - cy;
			double a = dx * dx + dy * dy, b = 2 * (fx * dx + fy * dy), c = fx * fx + fy * fy - r * r;
			double disc = b * b - 4 * a * c;
			if (a == 0 || disc < 0)
				return;
			double sq = Math.Sqrt(disc);
			foreach (double t in disc == 0 ? new[] { -b / (2 * a) } : new[] { (-b - sq) / (2 * a), (-b + sq) / (2 * a) })
				points.Add(new[] { line.X1 + t * dx, line.Y1 + t * dy });
		}

		static void CircleCircle(double x0, double y0, double r0, double x1, double y1, double r1, List<double[]> points)
		{
			double dx = x1 - x0, dy = y1 - y0;
			double d = Math.Sqrt(dx * dx + dy * dy);
			if (d == 0 || d > r0 + r1 || d < Math.Abs(r0 - r1))
				return;
			double a = (r0 * r0 - r1 * r1 + d * d) / (2 * d);
			double h = Math.Sqrt(Math.Max(0, r0 * r0 - a * a));
			double mx = x0 + a * dx / d, my = y0 + a * dy / d;
			points.Add(new[] { mx + h * dy / d, my - h * dx / d });
			if (h > 0)
				points.Add(new[] { mx - h * dy / d, my + h * dx / d });
		}

		/// <summary>Intersection of the infinite lines P1P2 and Q1Q2 as parameters t (on P) and u (on Q).</summary>
		public static bool LineLine(double px1, double py1, double px2, double py2, double qx1, double qy1, double qx2, double qy2, out double t, out double u)
		{
			double rx = px2 - px1, ry = py2 - py1, sx = qx2 - qx1, sy = qy2 - qy1;
			double den = rx * sy - ry * sx;
			t = u = 0;
			if (Math.Abs(den) < 1e-15)
				return false;
			double wx = qx1 - px1, wy = qy1 - py1;
			t = (wx * sy - wy * sx) / den;
			u = (wx * ry - wy * rx) / den;
			return true;
		}
	}

	internal static class Loops
	{
		public const double Tolerance = 1e-3;

		public static double SignedArea(List<Seg> loop)
		{
			double a = 0;
			foreach (Seg s in loop)
				a += s.SignedArea;
			return a;
		}

		public static List<double[]> Flatten(List<Seg> loop, double tolerance)
		{
			List<double[]> pts = new List<double[]>();
			foreach (Seg s in loop)
				s.Flatten(pts, tolerance);
			return pts;
		}

		/// <summary>Even-odd test of a point against closed loops.</summary>
		public static bool Inside(List<List<Seg>> loops, double x, double y)
		{
			List<List<double[]>> flat = new List<List<double[]>>();
			foreach (List<Seg> loop in loops)
				flat.Add(Flatten(loop, Tolerance));
			return Inside(flat, x, y);
		}

		/// <summary>The same test against loops already flattened to points.</summary>
		public static bool Inside(List<List<double[]>> loops, double x, double y)
		{
			bool inside = false;
			foreach (List<double[]> p in loops)
			{
				for (int i = 0, j = p.Count - 1; i < p.Count; j = i++)
				{
					if ((p[i][1] > y) != (p[j][1] > y) && x < (p[j][0] - p[i][0]) * (y - p[i][1]) / (p[j][1] - p[i][1]) + p[i][0])
						inside = !inside;
				}
			}
			return inside;
		}

		public static Seg Reverse(Seg s)
		{
			return s.IsArc ? Seg.Arc(s.Cx, s.Cy, s.R, s.A1 + s.Sweep, -s.Sweep) : Seg.Line(s.X2, s.Y2, s.X1, s.Y1);
		}

		public static List<Seg> Reverse(List<Seg> loop)
		{
			List<Seg> r = new List<Seg>();
			for (int i = loop.Count - 1; i >= 0; i--)
				r.Add(Reverse(loop[i]));
			return r;
		}

		/// <summary>The loop moved by distance to its right-hand side: outwards for a counterclockwise loop.
		/// Lines shift along their normal, arcs change radius; corners that open up get a round join about
		/// the original vertex, corners that close are trimmed to the crossing of the two offset pieces.</summary>
		public static List<Seg> OffsetRight(List<Seg> loop, double d)
		{
			List<Seg> moved = new List<Seg>();
			List<Seg> source = new List<Seg>();
			foreach (Seg s in loop)
			{
				if (s.Length < 1e-12)
					continue;
				Seg m;
				if (s.IsArc)
				{
					double r = s.Sweep > 0 ? s.R + d : s.R - d;
					if (r <= 1e-9)
						continue;
					m = Seg.Arc(s.Cx, s.Cy, r, s.A1, s.Sweep);
				}
				else
				{
					double tx, ty;
					s.TangentAt(0, out tx, out ty);
					m = Seg.Line(s.X1 + ty * d, s.Y1 - tx * d, s.X2 + ty * d, s.Y2 - tx * d);
				}
				moved.Add(m);
				source.Add(s);
			}
			List<Seg> result = new List<Seg>();
			int n = moved.Count;
			for (int i = 0; i < n; i++)
			{
				Seg cur = moved[i];
				Seg next = moved[(i + 1) % n];
				double t1x, t1y, t2x, t2y;
				source[i].TangentAt(1, out t1x, out t1y);
				source[(i + 1) % n].TangentAt(0, out t2x, out t2y);
				double cross = t1x * t2y - t1y * t2x;
				result.Add(cur);
				if (Math.Abs(cur.X2 - next.X1) < 1e-9 && Math.Abs(cur.Y2 - next.Y1) < 1e-9)
					continue;
				double vx = source[i].X2, vy = source[i].Y2;
				if (cross > 0)
				{
					double a1 = Math.Atan2(cur.Y2 - vy, cur.X2 - vx);
					double a2 = Math.Atan2(next.Y1 - vy, next.X1 - vx);
					double sweep = a2 - a1;
					while (sweep < 0) sweep += 2 * Math.PI;
					while (sweep > 2 * Math.PI) sweep -= 2 * Math.PI;
					result.Add(Seg.Arc(vx, vy, d, a1, sweep));
				}
				else
				{
					double t, u;
					if (!cur.IsArc && !next.IsArc && LineCross(cur, next, out t, out u))
					{
						double x, y;
						cur.PointAt(t, out x, out y);
						result[result.Count - 1] = Seg.Line(cur.X1, cur.Y1, x, y);
						moved[(i + 1) % n] = Seg.Line(x, y, next.X2, next.Y2);
						if (i + 1 == n)
							result[0] = Seg.Line(x, y, result[0].X2, result[0].Y2);
					}
					else
						result.Add(Seg.Line(cur.X2, cur.Y2, next.X1, next.Y1));
				}
			}
			return result;
		}

		/// <summary>
		/// The loop grown by d (shrunk for a negative d), whatever its direction; the result runs
		/// counterclockwise. Where the raw offset crosses itself (a notch narrower than 2d filling
		/// up, a neck pinching off) it is cut at the crossings and the pieces that come closer than
		/// d to the original outline, or lie on the wrong side of it, are dropped; the largest loop
		/// the rest forms is the result (empty when nothing is left).
		/// </summary>
		public static List<Seg> Offset(List<Seg> loop, double d)
		{
			List<Seg> ccw = SignedArea(loop) < 0 ? Reverse(loop) : loop;
			if (d == 0 || ccw.Count == 0)
				return ccw;
			List<Seg> raw = d > 0 ? OffsetRight(ccw, d) : Reverse(OffsetRight(Reverse(ccw), -d));
			List<List<Seg>> original = new List<List<Seg>> { ccw };
			double size = 0;
			foreach (Seg s in ccw)
				size = Math.Max(size, Math.Max(Math.Abs(s.X1), Math.Abs(s.Y1)));
			double tol = 1e-6 * Math.Max(1, size) + 1e-4 * Math.Abs(d);
			List<Seg> pieces = new List<Seg>();
			for (int i = 0; i < raw.Count; i++)
			{
				List<double> cuts = new List<double> { 0, 1 };
				for (int j = 0; j < raw.Count; j++)
				{
					if (j == i || j == (i + 1) % raw.Count || i == (j + 1) % raw.Count)
						continue;
					cuts.AddRange(raw[i].Intersect(raw[j]));
				}
				cuts.Sort();
				for (int k = 0; k + 1 < cuts.Count; k++)
				{
					if (cuts[k + 1] - cuts[k] < 1e-12)
						continue;
					Seg piece = raw[i].Part(cuts[k], cuts[k + 1]);
					double mx, my;
					piece.PointAt(0.5, out mx, out my);
					if (Distance(ccw, mx, my) >= Math.Abs(d) - tol && Inside(original, mx, my) == (d < 0))
						pieces.Add(piece);
				}
			}
			List<Seg> best = new List<Seg>();
			double bestArea = 0;
			double join = 1e3 * tol;
			while (pieces.Count > 0)
			{
				List<Seg> chain = new List<Seg> { pieces[0] };
				pieces.RemoveAt(0);
				while (true)
				{
					Seg last = chain[chain.Count - 1];
					if (chain.Count > 1 && Math.Abs(last.X2 - chain[0].X1) <= join && Math.Abs(last.Y2 - chain[0].Y1) <= join)
						break;
					int next = pieces.FindIndex(p => Math.Abs(p.X1 - last.X2) <= join && Math.Abs(p.Y1 - last.Y2) <= join);
					if (next < 0)
					{
						// A join that the corner rules could not make (an arc that shrank to
						// nothing): bridge a short gap, at most 2d, to the nearest piece or the start.
						double gapStart = Math.Sqrt((last.X2 - chain[0].X1) * (last.X2 - chain[0].X1) + (last.Y2 - chain[0].Y1) * (last.Y2 - chain[0].Y1));
						double gap = double.MaxValue;
						for (int k = 0; k < pieces.Count; k++)
						{
							double g = Math.Sqrt((pieces[k].X1 - last.X2) * (pieces[k].X1 - last.X2) + (pieces[k].Y1 - last.Y2) * (pieces[k].Y1 - last.Y2));
							if (g < gap)
							{
								gap = g;
								next = k;
							}
						}
						double limit = 2 * Math.Abs(d) + join;
						if (chain.Count > 1 && gapStart <= Math.Min(gap, limit))
						{
							chain.Add(Seg.Line(last.X2, last.Y2, chain[0].X1, chain[0].Y1));
							break;
						}
						if (next < 0 || gap > limit)
							break;
						chain.Add(Seg.Line(last.X2, last.Y2, pieces[next].X1, pieces[next].Y1));
					}
					chain.Add(pieces[next]);
					pieces.RemoveAt(next);
				}
				double area = SignedArea(chain);
				if (area > bestArea)
				{
					bestArea = area;
					best = chain;
				}
			}
			// Pieces cut at approximate crossings: make each start exactly where the one before ends.
			for (int i = 0; i < best.Count; i++)
			{
				Seg prev = best[(i + best.Count - 1) % best.Count], cur = best[i];
				if (!cur.IsArc)
					best[i] = Seg.Line(prev.X2, prev.Y2, cur.X2, cur.Y2);
			}
			return best;
		}

		/// <summary>Shortest distance from (x, y) to the loop's outline.</summary>
		public static double Distance(List<Seg> loop, double x, double y)
		{
			double best = double.MaxValue;
			foreach (Seg s in loop)
			{
				double dist;
				if (s.IsArc)
				{
					double a = Math.Atan2(y - s.Cy, x - s.Cx);
					double lo = Math.Min(s.A1, s.A1 + s.Sweep);
					double rel = a - lo;
					rel -= 2 * Math.PI * Math.Floor(rel / (2 * Math.PI));
					if (rel <= Math.Abs(s.Sweep))
						dist = Math.Abs(Math.Sqrt((x - s.Cx) * (x - s.Cx) + (y - s.Cy) * (y - s.Cy)) - s.R);
					else
						dist = Math.Min(Math.Sqrt((x - s.X1) * (x - s.X1) + (y - s.Y1) * (y - s.Y1)), Math.Sqrt((x - s.X2) * (x - s.X2) + (y - s.Y2) * (y - s.Y2)));
				}
				else
				{
					double dx = s.X2 - s.X1, dy = s.Y2 - s.Y1;
					double len2 = dx * dx + dy * dy;
					double t = len2 > 0 ? Math.Max(0, Math.Min(1, ((x - s.X1) * dx + (y - s.Y1) * dy) / len2)) : 0;
					double px = s.X1 + t * dx - x, py = s.Y1 + t * dy - y;
					dist = Math.Sqrt(px * px + py * py);
				}
				best = Math.Min(best, dist);
			}
			return best;
		}

		static bool LineCross(Seg a, Seg b, out double t, out double u)
		{
			return Seg.LineLine(a.X1, a.Y1, a.X2, a.Y2, b.X1, b.Y1, b.X2, b.Y2, out t, out u) && t > 0 && u < 1;
		}
	}
}
