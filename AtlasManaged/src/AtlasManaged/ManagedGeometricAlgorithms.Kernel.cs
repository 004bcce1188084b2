using System;
using System.Collections.Generic;

namespace AtlasManaged
{
	public abstract partial class ManagedGeometricAlgorithms
	{
		/// <summary>The wrapper that matches the native object's type; it takes ownership of the pointer.</summary>
		internal static unsafe ManagedGeometry CreateManagedWrapper(atlas.Geometry* geometry)
		{
			switch (geometry->Type)
			{
				case atlas.GeometryType.Line: return new ManagedLine((atlas.Line*)geometry);
				case atlas.GeometryType.Arc: return new ManagedArc((NativeArc*)geometry);
				case atlas.GeometryType.Circle: return new ManagedCircle((atlas.Circle*)geometry);
				case atlas.GeometryType.Rect: return new ManagedRectangle((atlas.Rect*)geometry);
				case atlas.GeometryType.Polygon: return new ManagedPolygon((atlas.Polygon*)geometry);
				default: throw new ArgumentException("no wrapper for native " + geometry->Type);
			}
		}

		/// <summary>Lines and arcs for the pieces, carrying the colours and layer of like.</summary>
		internal static List<ManagedGeometry> MembersFromSegments(List<Seg> segments, ManagedGeometry like)
		{
			List<ManagedGeometry> members = new List<ManagedGeometry>();
			foreach (Seg s in segments)
			{
				ManagedGeometry g = s.IsArc
					? (ManagedGeometry)new ManagedArc(s.X1, s.Y1, s.X2, s.Y2, s.Cx, s.Cy, s.R, s.Sweep > 0)
					: new ManagedLine(s.X1, s.Y1, s.X2, s.Y2);
				if (like != null)
				{
					g.LineColour = like.LineColour;
					g.DxfLayerName = like.DxfLayerName;
				}
				members.Add(g);
			}
			return members;
		}
	}
}

namespace AtlasManaged
{
	public abstract partial class ManagedGeometricAlgorithms
	{
		const double Flat = 0.01;

		/// <summary>The part of geometry between xLeft and xRight: each closed loop is clipped to the
		/// strip as a polygon (arcs flattened), open pieces are cut at the two lines.</summary>
		public static void GetXBoundedGeom(ManagedGeometry geometry, double xLeft, double xRight, List<ManagedGeometry> boundedGeom)
		{
			List<List<Seg>> loops = geometry.ClosedLoops();
			if (loops.Count > 0)
			{
				foreach (List<Seg> loop in loops)
				{
					List<double[]> pts = ClipX(ClipX(Loops.Flatten(loop, Flat), xLeft, true), xRight, false);
					if (pts.Count >= 3)
						boundedGeom.Add(PolygonFromPoints(pts, geometry));
				}
				return;
			}
			foreach (Seg s in geometry.Segments())
			{
				List<double> cuts = new List<double> { 0, 1 };
				cuts.AddRange(s.Intersect(Seg.Line(xLeft, -1e300, xLeft, 1e300)));
				cuts.AddRange(s.Intersect(Seg.Line(xRight, -1e300, xRight, 1e300)));
				cuts.Sort();
				for (int i = 0; i + 1 < cuts.Count; i++)
				{
					double mx, my;
					s.PointAt((cuts[i] + cuts[i + 1]) / 2, out mx, out my);
					if (cuts[i + 1] - cuts[i] > 1e-12 && mx >= xLeft && mx <= xRight)
						boundedGeom.AddRange(MembersFromSegments(new List<Seg> { s.Part(cuts[i], cuts[i + 1]) }, geometry));
				}
			}
		}

		/// <summary>Sutherland-Hodgman against one vertical line, keeping x >= limit (keepRight) or x <= limit.</summary>
		static List<double[]> ClipX(List<double[]> pts, double limit, bool keepRight)
		{
			List<double[]> result = new List<double[]>();
			for (int i = 0; i < pts.Count; i++)
			{
				double[] a = pts[i], b = pts[(i + 1) % pts.Count];
				bool ina = keepRight ? a[0] >= limit : a[0] <= limit;
				bool inb = keepRight ? b[0] >= limit : b[0] <= limit;
				if (ina)
					result.Add(a);
				if (ina != inb)
				{
					double t = (limit - a[0]) / (b[0] - a[0]);
					result.Add(new[] { limit, a[1] + t * (b[1] - a[1]) });
				}
			}
			return result;
		}

		static ManagedPolygon PolygonFromPoints(List<double[]> pts, ManagedGeometry like)
		{
			List<Seg> segs = new List<Seg>();
			for (int i = 0; i < pts.Count; i++)
			{
				double[] a = pts[i], b = pts[(i + 1) % pts.Count];
				if (Math.Abs(a[0] - b[0]) > 1e-12 || Math.Abs(a[1] - b[1]) > 1e-12)
					segs.Add(Seg.Line(a[0], a[1], b[0], b[1]));
			}
			ManagedPolygon polygon = new ManagedPolygon();
			foreach (ManagedGeometry g in MembersFromSegments(segs, like))
				polygon.AddMember(g);
			if (like != null)
			{
				polygon.Colour = like.Colour;
				polygon.LineColour = like.LineColour;
				polygon.DxfLayerName = like.DxfLayerName;
			}
			return polygon;
		}

		public static bool IsRectangle(ManagedGeometry geometry)
		{
			return IsRectangle(geometry, new RectangleItem());
		}

		/// <summary>
		/// True for a rectangle, or a polygon of straight sides with four right-angled corners
		/// (collinear pieces merged); item gets the first side as _width, the second as _height
		/// and the first side's direction as _angle.
		/// </summary>
		public static bool IsRectangle(ManagedGeometry geometry, RectangleItem item)
		{
			if (!(geometry is ManagedRectangle) && !(geometry is ManagedPolygon))
				return false;
			List<Seg> segs = geometry.Segments();
			List<double[]> corners = new List<double[]>();
			foreach (Seg s in segs)
			{
				if (s.IsArc)
					return false;
				if (s.Length > 1e-9)
					corners.Add(new[] { s.X1, s.Y1, s.X2 - s.X1, s.Y2 - s.Y1 });
			}
			// Drop vertices where the direction does not change.
			for (int i = 0; i < corners.Count && corners.Count > 4; )
			{
				double[] prev = corners[(i + corners.Count - 1) % corners.Count], cur = corners[i];
				double cross = prev[2] * cur[3] - prev[3] * cur[2];
				double dot = prev[2] * cur[2] + prev[3] * cur[3];
				if (Math.Abs(cross) <= 1e-9 * Math.Sqrt((prev[2] * prev[2] + prev[3] * prev[3]) * (cur[2] * cur[2] + cur[3] * cur[3])) && dot > 0)
				{
					prev[2] += cur[2];
					prev[3] += cur[3];
					corners.RemoveAt(i);
				}
				else
					i++;
			}
			if (corners.Count != 4)
				return false;
			for (int i = 0; i < 4; i++)
			{
				double[] a = corners[i], b = corners[(i + 1) % 4];
				double la = Math.Sqrt(a[2] * a[2] + a[3] * a[3]), lb = Math.Sqrt(b[2] * b[2] + b[3] * b[3]);
				if (Math.Abs(a[2] * b[2] + a[3] * b[3]) > 1e-6 * la * lb)
					return false;
			}
			double[] first = corners[0], second = corners[1];
			item._width = Math.Sqrt(first[2] * first[2] + first[3] * first[3]);
			item._height = Math.Sqrt(second[2] * second[2] + second[3] * second[3]);
			item._angle = Math.Atan2(first[3], first[2]);
			return true;
		}

		/// <summary>
		/// True when the smallest rectangle around the outline (over the directions of its convex
		/// hull's edges) exceeds its area by no more than a band of tolerance along the sides.
		/// </summary>
		public static bool IsLikeARectangle(ManagedGeometry geometry, double tolerance)
		{
			List<double[]> hull = ConvexHull(Points(geometry));
			if (hull.Count < 3)
				return false;
			double bestArea = double.MaxValue, bestW = 0, bestH = 0;
			for (int i = 0; i < hull.Count; i++)
			{
				double[] a = hull[i], b = hull[(i + 1) % hull.Count];
				double angle = Math.Atan2(b[1] - a[1], b[0] - a[0]);
				double c = Math.Cos(-angle), s = Math.Sin(-angle);
				double minx = double.MaxValue, maxx = double.MinValue, miny = double.MaxValue, maxy = double.MinValue;
				foreach (double[] p in hull)
				{
					double x = p[0] * c - p[1] * s, y = p[0] * s + p[1] * c;
					minx = Math.Min(minx, x); maxx = Math.Max(maxx, x);
					miny = Math.Min(miny, y); maxy = Math.Max(maxy, y);
				}
				double area = (maxx - minx) * (maxy - miny);
				if (area < bestArea)
				{
					bestArea = area;
					bestW = maxx - minx;
					bestH = maxy - miny;
				}
			}
			return bestArea - geometry.Area <= tolerance * (bestW + bestH);
		}

		/// <summary>True when the outlines cross or touch, or one lies inside the other.</summary>
		public static bool DoIntersect(ManagedGeometry first, ManagedGeometry second)
		{
			Box a = first.GetBox(), b = second.GetBox();
			if (!a.Valid || !b.Valid || a.MaxX < b.MinX || b.MaxX < a.MinX || a.MaxY < b.MinY || b.MaxY < a.MinY)
				return false;
			List<Seg> sa = first.Segments(), sb = second.Segments();
			foreach (Seg p in sa)
			{
				foreach (Seg q in sb)
				{
					if (p.Intersect(q).Count > 0)
						return true;
				}
			}
			return (sb.Count > 0 && first.PointInside(sb[0].X1, sb[0].Y1)) || (sa.Count > 0 && second.PointInside(sa[0].X1, sa[0].Y1));
		}

		/// <summary>
		/// The unused end of a width x height sheet at the origin: the region right of the parts,
		/// following their bounding boxes band by band, as a stepped polygon.
		/// </summary>
		public static ManagedPolygon CreateOffcut(double height, double width, List<ManagedGeometry> parts)
		{
			List<double> ys = new List<double> { 0, height };
			foreach (ManagedGeometry p in parts)
			{
				ys.Add(Math.Max(0, Math.Min(height, p.MinY)));
				ys.Add(Math.Max(0, Math.Min(height, p.MaxY)));
			}
			ys.Sort();
			List<double> bandY = new List<double>(), bandX = new List<double>();
			for (int i = 0; i + 1 < ys.Count; i++)
			{
				if (ys[i + 1] - ys[i] <= 1e-9)
					continue;
				double x = 0;
				foreach (ManagedGeometry p in parts)
				{
					if (p.MinY < ys[i + 1] && p.MaxY > ys[i])
						x = Math.Max(x, Math.Min(width, p.MaxX));
				}
				if (bandX.Count > 0 && bandX[bandX.Count - 1] == x)
					continue;
				bandY.Add(ys[i]);
				bandX.Add(x);
			}
			List<double[]> pts = new List<double[]> { new[] { bandX[0], 0.0 }, new[] { width, 0.0 }, new[] { width, height } };
			for (int i = bandX.Count - 1; i >= 0; i--)
			{
				double top = i + 1 < bandY.Count ? bandY[i + 1] : height;
				pts.Add(new[] { bandX[i], top });
				pts.Add(new[] { bandX[i], bandY[i] });
			}
			pts.RemoveAt(pts.Count - 1);
			return PolygonFromPoints(pts, null);
		}

		/// <summary>
		/// The geometry grown by spacing on every side: lines move out, arcs change radius,
		/// corners get round joins; holes of a shape shrink instead.
		/// </summary>
		public static ManagedGeometry CreateSpacedGeometry(ManagedGeometry geometry, double spacing)
		{
			ManagedGeometry result;
			if (geometry is ManagedCircle)
			{
				ManagedCircle c = (ManagedCircle)geometry;
				result = new ManagedCircle(c.CentreX, c.CentreY, c.Radius + spacing);
			}
			else if (geometry is ManagedShape || geometry is ManagedGroup)
			{
				List<ManagedGeometry> members = geometry is ManagedShape ? ((ManagedShape)geometry).Members : ((ManagedGroup)geometry).Members;
				ManagedGeometry outline = null;
				foreach (ManagedGeometry g in members)
				{
					if (outline == null || g.Area > outline.Area)
						outline = g;
				}
				ManagedShape shape = geometry is ManagedShape ? new ManagedShape() : null;
				ManagedGroup group = shape == null ? new ManagedGroup() : null;
				foreach (ManagedGeometry g in members)
				{
					ManagedGeometry spaced = CreateSpacedGeometry(g, shape != null && g != outline ? -spacing : spacing);
					if (shape != null)
						shape.AddMember(spaced);
					else
						group.AddMember(spaced);
				}
				result = (ManagedGeometry)shape ?? group;
			}
			else
			{
				List<List<Seg>> loops = geometry.ClosedLoops();
				if (loops.Count == 0)
					return geometry.Clone();
				result = new ManagedPolygon();
				foreach (ManagedGeometry g in MembersFromSegments(Loops.Offset(loops[0], spacing), geometry))
					((ManagedPolygon)result).AddMember(g);
			}
			geometry.CopyPropertiesTo(result);
			geometry.CopyIdentityTo(result);
			return result;
		}

		/// <summary>
		/// Joins loose lines, arcs and paths whose ends meet within tolerance into closed polygons
		/// (fixed); closed geometry is fixed as it is; pieces that close no loop stay unfixed.
		/// </summary>
		public static void FixGeometry(List<ManagedGeometry> geometry, double tolerance, List<ManagedGeometry> fixedGeometry, List<ManagedGeometry> unfixedGeometry)
		{
			List<ManagedGeometry> loose = new List<ManagedGeometry>();
			foreach (ManagedGeometry g in geometry)
			{
				if (g is ManagedLine || g is ManagedArc)
					loose.Add(g);
				else if (g is ManagedPath)
					loose.AddRange(((ManagedPath)g).Members);
				else if (g is ManagedPoint)
					unfixedGeometry.Add(g);
				else
					fixedGeometry.Add(g);
			}
			while (loose.Count > 0)
			{
				List<ManagedGeometry> chain = new List<ManagedGeometry> { loose[0] };
				loose.RemoveAt(0);
				bool closed = Near(chain[0].GetEndPointX(), chain[0].GetEndPointY(), chain[0].GetStartPointX(), chain[0].GetStartPointY(), tolerance) && chain[0] is ManagedArc;
				while (!closed)
				{
					ManagedGeometry last = chain[chain.Count - 1];
					double ex = last.GetEndPointX(), ey = last.GetEndPointY();
					int found = -1;
					for (int i = 0; i < loose.Count && found < 0; i++)
					{
						if (Near(loose[i].GetStartPointX(), loose[i].GetStartPointY(), ex, ey, tolerance))
							found = i;
						else if (Near(loose[i].GetEndPointX(), loose[i].GetEndPointY(), ex, ey, tolerance))
						{
							loose[i].Reverse();
							found = i;
						}
					}
					if (found < 0)
						break;
					chain.Add(loose[found]);
					loose.RemoveAt(found);
					ManagedGeometry next = chain[chain.Count - 1];
					closed = chain.Count > 1 && Near(next.GetEndPointX(), next.GetEndPointY(), chain[0].GetStartPointX(), chain[0].GetStartPointY(), tolerance);
				}
				if (!closed)
				{
					unfixedGeometry.AddRange(chain);
					continue;
				}
				// Close the small gaps: each line starts exactly where the one before ends.
				for (int i = 0; i < chain.Count; i++)
				{
					ManagedGeometry prev = chain[(i + chain.Count - 1) % chain.Count];
					if (chain[i] is ManagedLine)
						chain[i].SetStart(prev.EndPoint);
				}
				fixedGeometry.Add(CreateManagedPolygon(chain));
			}
		}

		static bool Near(double x1, double y1, double x2, double y2, double tolerance)
		{
			return (x1 - x2) * (x1 - x2) + (y1 - y2) * (y1 - y2) <= tolerance * tolerance;
		}

		/// <summary>
		/// Counts copies: geometry of the same kind whose area, perimeter, width and height (in
		/// either order) agree within tolerance is one entry whose Quantity is the sum.
		/// </summary>
		public static void QuantifyGeometry(List<ManagedGeometry> geometry, double tolerance, List<ManagedGeometry> quantified)
		{
			foreach (ManagedGeometry g in geometry)
			{
				ManagedGeometry same = null;
				foreach (ManagedGeometry q in quantified)
				{
					if (q.GetACDName() == g.GetACDName() && Math.Abs(q.Area - g.Area) <= tolerance * Math.Max(1, q.PerimeterLength)
						&& Math.Abs(q.PerimeterLength - g.PerimeterLength) <= tolerance
						&& ((Math.Abs(q.Width - g.Width) <= tolerance && Math.Abs(q.Height - g.Height) <= tolerance)
							|| (Math.Abs(q.Width - g.Height) <= tolerance && Math.Abs(q.Height - g.Width) <= tolerance)))
					{
						same = q;
						break;
					}
				}
				if (same != null)
					same.Quantity += g.Quantity;
				else
					quantified.Add(g);
			}
		}

		/// <summary>
		/// The geometry cut at every crossing with the others' outlines: lines, arcs (and circles,
		/// as arcs) come back as the pieces between crossings, in order.
		/// </summary>
		public static List<ManagedGeometry> TrimGeometry(ManagedGeometry geometry, List<ManagedGeometry> cutters)
		{
			List<ManagedGeometry> pieces = new List<ManagedGeometry>();
			List<Seg> cutSegs = new List<Seg>();
			foreach (ManagedGeometry c in cutters)
				cutSegs.AddRange(c.Segments());
			List<ManagedGeometry> subs = geometry is ManagedText ? null : geometry.GetSubGeometry();
			if (subs == null)
			{
				pieces.Add(geometry.Clone());
				return pieces;
			}
			foreach (ManagedGeometry sub in subs)
			{
				if (!(sub is ManagedLine || sub is ManagedArc || sub is ManagedCircle))
				{
					pieces.Add(sub.Clone());
					continue;
				}
				Seg s = sub.Segments()[0];
				List<double> cuts = new List<double>();
				foreach (Seg c in cutSegs)
					cuts.AddRange(s.Intersect(c));
				cuts.Sort();
				bool full = sub is ManagedCircle;
				if (full && cuts.Count < 2)
				{
					pieces.Add(sub.Clone());
					continue;
				}
				List<double> bounds = new List<double>();
				if (!full)
					bounds.Add(0);
				bounds.AddRange(cuts);
				if (full)
					bounds.Add(cuts[0] + 1);
				else
					bounds.Add(1);
				for (int i = 0; i + 1 < bounds.Count; i++)
				{
					if (bounds[i + 1] - bounds[i] > 1e-9)
						pieces.AddRange(MembersFromSegments(new List<Seg> { s.Part(bounds[i], bounds[i + 1]) }, sub));
				}
			}
			return pieces;
		}

		/// <summary>
		/// No-fit polygon of moving around stationary: the positions of moving's reference point at
		/// which their convex hulls touch (the Minkowski sum of stationary and the reflected moving).
		/// </summary>
		public static ManagedGeometry GenerateSliderNFP(ManagedGeometry stationary, ManagedGeometry moving)
		{
			List<double[]> a = ConvexHull(Points(stationary)), b = ConvexHull(Points(moving));
			Point reference = moving.GetReferencePoint();
			List<double[]> sum = new List<double[]>();
			foreach (double[] p in a)
			{
				foreach (double[] q in b)
					sum.Add(new[] { p[0] - (q[0] - reference.X), p[1] - (q[1] - reference.Y) });
			}
			return PolygonFromPoints(ConvexHull(sum), stationary);
		}

		static List<double[]> Points(ManagedGeometry g)
		{
			List<double[]> pts = new List<double[]>();
			foreach (Seg s in g.Segments())
			{
				s.Flatten(pts, Flat);
				pts.Add(new[] { s.X2, s.Y2 });
			}
			return pts;
		}

		/// <summary>Monotone chain; counterclockwise, no repeated or collinear points.</summary>
		static List<double[]> ConvexHull(List<double[]> points)
		{
			List<double[]> p = new List<double[]>(points);
			p.Sort((u, v) => u[0] != v[0] ? u[0].CompareTo(v[0]) : u[1].CompareTo(v[1]));
			if (p.Count < 3)
				return p;
			double[][] h = new double[2 * p.Count][];
			int k = 0;
			for (int i = 0; i < p.Count; i++)
			{
				while (k >= 2 && Cross(h[k - 2], h[k - 1], p[i]) <= 0) k--;
				h[k++] = p[i];
			}
			for (int i = p.Count - 2, t = k + 1; i >= 0; i--)
			{
				while (k >= t && Cross(h[k - 2], h[k - 1], p[i]) <= 0) k--;
				h[k++] = p[i];
			}
			List<double[]> hull = new List<double[]>();
			for (int i = 0; i < k - 1; i++)
				hull.Add(h[i]);
			return hull;
		}

		static double Cross(double[] o, double[] a, double[] b)
		{
			return (a[0] - o[0]) * (b[1] - o[1]) - (a[1] - o[1]) * (b[0] - o[0]);
		}

		/// <summary>Turn that takes second's orientation to first's.</summary>
		public static double CheckAngleDifference(ManagedGeometry first, ManagedGeometry second)
		{
			return first.Angle - second.Angle;
		}

		/// <summary>
		/// Text as stroke geometry: the outlines of the lines of text in a sans-serif face,
		/// charHeight high and scaled to charWidth per character, the first line's baseline
		/// starting at (x, y) and running at angle; one group of lines.
		/// </summary>
		public static ManagedGeometry GetSimplexFontGeometry(double x, double y, double angle, double charWidth, double charHeight, List<string> textLines)
		{
			ManagedGroup group = new ManagedGroup();
			for (int line = 0; line < textLines.Count; line++)
			{
				string text = textLines[line];
				if (string.IsNullOrEmpty(text))
					continue;
				using (System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath())
				{
					try
					{
						path.AddString(text, System.Drawing.FontFamily.GenericSansSerif, (int)System.Drawing.FontStyle.Regular, 100f, System.Drawing.PointF.Empty, System.Drawing.StringFormat.GenericTypographic);
						path.Flatten(new System.Drawing.Drawing2D.Matrix(), 0.5f);
					}
					catch (Exception)
					{
						continue;
					}
					if (path.PointCount == 0)
						continue;
					System.Drawing.PointF[] pts = path.PathPoints;
					byte[] types = path.PathTypes;
					System.Drawing.RectangleF box = path.GetBounds();
					double sy = charHeight / Math.Max(1e-9, box.Bottom);
					double sx = charWidth * text.Length / Math.Max(1e-9, box.Right);
					double baseY = -line * charHeight * 1.5;
					int figureStart = 0;
					for (int i = 0; i < pts.Length; i++)
					{
						if ((types[i] & 0x7) == 0)
							figureStart = i;
						bool closes = (types[i] & 0x80) != 0;
						int next = closes ? figureStart : i + 1;
						if (next >= pts.Length || (!closes && (types[next] & 0x7) == 0))
							continue;
						ManagedLine stroke = new ManagedLine(pts[i].X * sx, (box.Bottom - pts[i].Y) * sy + baseY, pts[next].X * sx, (box.Bottom - pts[next].Y) * sy + baseY);
						group.AddMember(stroke);
					}
				}
			}
			group.Rotate(0, 0, angle);
			group.Translate(x, y);
			group.Angle = angle;
			return group;
		}
	}
}
