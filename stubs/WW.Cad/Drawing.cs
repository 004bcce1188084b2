// Stand-in for WW.Cad.Drawing and WW.Cad.Drawing.GDI (WW.Cad library): graphics settings, the wireframe draw
// context, flattening of entities to polylines, bounds, the GDI+ preview and bitmap export.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using WW.Cad.Model;
using WW.Cad.Model.Entities;
using WW.Cad.Model.Tables;
using WW.Drawing;
using WW.Math;
using WW.Math.Geometry;

namespace WW.Cad.Drawing
{
	public sealed class GraphicsConfig : ICloneable
	{
		public ArgbColor BackColor = new ArgbColor(0, 0, 0);
		public bool CorrectColorForBackgroundColor;
		public int NoOfArcLineSegments = 64;
		public int NoOfSplineLineSegments = 16;
		public double ShapeFlattenEpsilon = 0.01;

		public GraphicsConfig()
		{
		}

		public GraphicsConfig(ArgbColor backColor, bool correctColorForBackgroundColor)
		{
			this.BackColor = backColor;
			this.CorrectColorForBackgroundColor = correctColorForBackgroundColor;
		}

		public static GraphicsConfig BlackBackground
		{
			get { return new GraphicsConfig(new ArgbColor(0, 0, 0), false); }
		}

		public static GraphicsConfig BlackBackgroundCorrectForBackColor
		{
			get { return new GraphicsConfig(new ArgbColor(0, 0, 0), true); }
		}

		public static GraphicsConfig WhiteBackgroundCorrectForBackColor
		{
			get { return new GraphicsConfig(new ArgbColor(255, 255, 255), true); }
		}

		public object Clone()
		{
			return this.MemberwiseClone();
		}

		// Foreground colours (ACI 7 and anything too close to the background) are drawn in the contrast colour.
		internal ArgbColor Correct(ArgbColor c)
		{
			if (!this.CorrectColorForBackgroundColor)
			{
				return c;
			}
			int d = System.Math.Abs(c.R - this.BackColor.R) + System.Math.Abs(c.G - this.BackColor.G) + System.Math.Abs(c.B - this.BackColor.B);
			if (d > 60)
			{
				return c;
			}
			bool darkBack = this.BackColor.R + this.BackColor.G + this.BackColor.B < 384;
			return darkBack ? new ArgbColor(255, 255, 255) : new ArgbColor(0, 0, 0);
		}
	}

	public abstract class DrawContext
	{
		public abstract class Wireframe : DrawContext
		{
			public readonly DxfModel Model;
			public readonly GraphicsConfig Config;
			public readonly Matrix4D Transform;

			protected Wireframe(DxfModel model, GraphicsConfig config, Matrix4D transform)
			{
				this.Model = model;
				this.Config = config;
				this.Transform = transform;
			}

			public sealed class ModelSpace : Wireframe
			{
				public ModelSpace(DxfModel model, GraphicsConfig config, Matrix4D transform) : base(model, config, transform)
				{
				}
			}
		}
	}

	public interface IWireframeGraphicsFactory
	{
		void DrawPoint(DxfEntity entity, DrawContext.Wireframe wireframe, ArgbColor color, bool forText, Vector4D position);
		void DrawLine(DxfEntity entity, DrawContext.Wireframe wireframe, ArgbColor color, bool forText, Vector4D startPoint, Vector4D endPoint);
		void DrawPolylines(DxfEntity entity, DrawContext.Wireframe wireframe, ArgbColor color, bool forText, IList<Polyline4D> polylines, bool fill, bool correctForBackgroundColor);
		void DrawPolylineBatch(DxfEntity entity, DrawContext.Wireframe wireframe, ArgbColor color, bool forText, IList<Polyline4D> polylines, bool fill, bool correctForBackgroundColor);
		void DrawShape(DxfEntity entity, DrawContext.Wireframe wireframe, ArgbColor color, bool forText, IShape4D shape);
	}

	public abstract class BaseWireframeGraphicsFactory : IWireframeGraphicsFactory
	{
		public virtual void DrawPoint(DxfEntity entity, DrawContext.Wireframe wireframe, ArgbColor color, bool forText, Vector4D position)
		{
		}

		public virtual void DrawLine(DxfEntity entity, DrawContext.Wireframe wireframe, ArgbColor color, bool forText, Vector4D startPoint, Vector4D endPoint)
		{
		}

		public virtual void DrawPolylines(DxfEntity entity, DrawContext.Wireframe wireframe, ArgbColor color, bool forText, IList<Polyline4D> polylines, bool fill, bool correctForBackgroundColor)
		{
		}

		public virtual void DrawPolylineBatch(DxfEntity entity, DrawContext.Wireframe wireframe, ArgbColor color, bool forText, IList<Polyline4D> polylines, bool fill, bool correctForBackgroundColor)
		{
			this.DrawPolylines(entity, wireframe, color, forText, polylines, fill, correctForBackgroundColor);
		}

		public virtual void DrawShape(DxfEntity entity, DrawContext.Wireframe wireframe, ArgbColor color, bool forText, IShape4D shape)
		{
			this.DrawPolylines(entity, wireframe, color, forText, shape.ToPolylines4D(wireframe.Config.ShapeFlattenEpsilon), false, true);
		}
	}

	// One flattened drawing element: a polyline, a point, or a line of text at Points[0].
	internal sealed class Primitive
	{
		public DxfEntity Entity;
		public ArgbColor Color;
		public List<Point3D> Points = new List<Point3D>();
		public bool Closed;
		public bool IsPoint;
		public string Text;
		public double Height;
		public double Rotation;

		// The text's baseline direction and up vector after the transform, for drawing and bounds.
		public Vector3D TextAxis;
		public Vector3D TextUp;
	}

	internal static class Flattener
	{
		public static List<Primitive> Flatten(DxfModel model, GraphicsConfig config, Matrix4D transform)
		{
			List<Primitive> result = new List<Primitive>();
			if (model != null)
			{
				foreach (DxfEntity e in model.Entities)
				{
					Flattener.Entity(e, transform, model.Layers["0"], new ArgbColor(255, 255, 255), config, result, 0);
				}
			}
			return result;
		}

		private static void Entity(DxfEntity e, Matrix4D m, DxfLayer parentLayer, ArgbColor blockColor, GraphicsConfig config, List<Primitive> output, int depth)
		{
			DxfLayer layer = e.Layer == null || (depth > 0 && e.Layer.Name == "0") ? parentLayer : e.Layer;
			if (!e.Visible || (layer != null && !layer.Enabled) || depth > 32)
			{
				return;
			}
			ArgbColor color;
			switch (e.Color.ColorType)
			{
				case ColorType.ByLayer:
					color = layer == null ? new ArgbColor(255, 255, 255) : layer.Color.ToArgbColor();
					break;
				case ColorType.ByBlock:
					color = blockColor;
					break;
				case ColorType.ByColor:
				case ColorType.ByColorIndex:
					color = e.Color.ToArgbColor();
					break;
				default:
					color = new ArgbColor(255, 255, 255);
					break;
			}
			DxfInsert insert = e as DxfInsert;
			if (insert != null)
			{
				if (insert.Block == null)
				{
					return;
				}
				Matrix4D placement = m * Transformation4D.Translation(insert.InsertionPoint.X, insert.InsertionPoint.Y, insert.InsertionPoint.Z) * Flattener.Ocs(insert.ZAxis)
					* Transformation4D.RotateZ(insert.Rotation) * Transformation4D.Scaling(insert.ScaleFactor.X, insert.ScaleFactor.Y, insert.ScaleFactor.Z)
					* Transformation4D.Translation(-insert.Block.BasePoint.X, -insert.Block.BasePoint.Y, -insert.Block.BasePoint.Z);
				foreach (DxfEntity child in insert.Block.Entities)
				{
					Flattener.Entity(child, placement, layer, color, config, output, depth + 1);
				}
				return;
			}
			int start = output.Count;
			Flattener.Shape(e, config, output);
			Matrix4D ocs = m * Flattener.Ocs(e);
			for (int i = start; i < output.Count; i++)
			{
				Primitive p = output[i];
				p.Entity = e;
				p.Color = config.Correct(color);
				if (p.Text != null)
				{
					Matrix4D local = Flattener.Ocs(e) * Transformation4D.RotateZ(p.Rotation);
					p.TextAxis = m.Transform(local.Transform(new Vector3D(p.Height, 0.0, 0.0)));
					p.TextUp = m.Transform(local.Transform(new Vector3D(0.0, p.Height, 0.0)));
				}
				for (int j = 0; j < p.Points.Count; j++)
				{
					p.Points[j] = ocs.Transform(p.Points[j]);
				}
			}
		}

		// Entities whose coordinates are in their object coordinate system.
		private static Matrix4D Ocs(DxfEntity e)
		{
			if (e is DxfArc) return Flattener.Ocs(((DxfArc)e).ZAxis);
			if (e is DxfCircle) return Flattener.Ocs(((DxfCircle)e).ZAxis);
			if (e is DxfLwPolyline) return Flattener.Ocs(((DxfLwPolyline)e).ZAxis);
			if (e is DxfPolyline2D) return Flattener.Ocs(((DxfPolyline2D)e).ZAxis);
			if (e is DxfPolyline2DSpline) return Flattener.Ocs(((DxfPolyline2DSpline)e).ZAxis);
			if (e is DxfText) return Flattener.Ocs(((DxfText)e).ZAxis);
			return Matrix4D.Identity;
		}

		// The DXF arbitrary axis algorithm: the object X axis for a given extrusion direction.
		internal static Matrix4D Ocs(Vector3D n)
		{
			n = n.GetUnit();
			if (n.X == 0.0 && n.Y == 0.0 && n.Z >= 0.0)
			{
				return Matrix4D.Identity;
			}
			Vector3D ax = System.Math.Abs(n.X) < 1.0 / 64.0 && System.Math.Abs(n.Y) < 1.0 / 64.0
				? Vector3D.CrossProduct(new Vector3D(0.0, 1.0, 0.0), n).GetUnit()
				: Vector3D.CrossProduct(new Vector3D(0.0, 0.0, 1.0), n).GetUnit();
			Vector3D ay = Vector3D.CrossProduct(n, ax).GetUnit();
			Matrix4D m = Matrix4D.Identity;
			m.M00 = ax.X; m.M01 = ay.X; m.M02 = n.X;
			m.M10 = ax.Y; m.M11 = ay.Y; m.M12 = n.Y;
			m.M20 = ax.Z; m.M21 = ay.Z; m.M22 = n.Z;
			return m;
		}

		private static Primitive Polyline(bool closed)
		{
			return new Primitive { Closed = closed };
		}

		/// <summary>
		/// Any entity type not listed here adds no primitive in this stub; the library also draws
		/// other types, such as hatches and dimensions.
		/// </summary>
		private static void Shape(DxfEntity e, GraphicsConfig config, List<Primitive> output)
		{
			int arcSegments = System.Math.Max(4, config.NoOfArcLineSegments);
			if (e is DxfLine)
			{
				DxfLine line = (DxfLine)e;
				Primitive p = Flattener.Polyline(false);
				p.Points.Add(line.Start);
				p.Points.Add(line.End);
				output.Add(p);
			}
			else if (e is DxfPoint)
			{
				Primitive p = new Primitive { IsPoint = true };
				p.Points.Add(((DxfPoint)e).Position);
				output.Add(p);
			}
			else if (e is DxfCircle)
			{
				DxfCircle c = (DxfCircle)e;
				Primitive p = Flattener.Polyline(true);
				Flattener.AddArc(p.Points, c.Center, c.Radius, 0.0, 2.0 * System.Math.PI, arcSegments, false);
				output.Add(p);
			}
			else if (e is DxfArc)
			{
				DxfArc a = (DxfArc)e;
				double sweep = a.EndAngle - a.StartAngle;
				while (sweep <= 0.0)
				{
					sweep += 2.0 * System.Math.PI;
				}
				Primitive p = Flattener.Polyline(false);
				Flattener.AddArc(p.Points, a.Center, a.Radius, a.StartAngle, sweep, arcSegments, true);
				output.Add(p);
			}
			else if (e is DxfEllipse)
			{
				DxfEllipse el = (DxfEllipse)e;
				Vector3D major = el.MajorAxisEndPoint;
				Vector3D minor = Vector3D.CrossProduct(el.ZAxis.GetUnit(), major) * el.MinorToMajorRatio;
				double sweep = el.EndParameter - el.StartParameter;
				while (sweep <= 0.0)
				{
					sweep += 2.0 * System.Math.PI;
				}
				bool full = System.Math.Abs(sweep - 2.0 * System.Math.PI) < 1e-9;
				int n = System.Math.Max(2, (int)System.Math.Ceiling(arcSegments * sweep / (2.0 * System.Math.PI)));
				Primitive p = Flattener.Polyline(full);
				for (int i = 0; i <= (full ? n - 1 : n); i++)
				{
					double t = el.StartParameter + sweep * i / n;
					p.Points.Add(el.Center + major * System.Math.Cos(t) + minor * System.Math.Sin(t));
				}
				output.Add(p);
			}
			else if (e is DxfLwPolyline)
			{
				DxfLwPolyline lw = (DxfLwPolyline)e;
				output.Add(Flattener.BulgePolyline(lw.Vertices.ConvertAll<IVertex2D>(v => v), lw.Closed, lw.Elevation, arcSegments));
			}
			else if (e is DxfPolyline2D)
			{
				DxfPolyline2D pl = (DxfPolyline2D)e;
				output.Add(Flattener.BulgePolyline(pl.Vertices.ConvertAll<IVertex2D>(v => v), pl.Closed, pl.Elevation, arcSegments));
			}
			else if (e is DxfPolyline2DSpline)
			{
				DxfPolyline2DSpline sp = (DxfPolyline2DSpline)e;
				Primitive p = Flattener.Polyline(sp.Closed);
				if (sp.ApproximationPoints.Count > 1 || sp.SplineType == SplineType.None)
				{
					sp.ApproximationPoints.ForEach(v => p.Points.Add(new Point3D(v.X, v.Y, sp.Elevation)));
				}
				else
				{
					int degree = sp.SplineType == SplineType.QuadraticBSpline ? 2 : 3;
					List<Point3D> control = sp.ControlPoints.ConvertAll(v => new Point3D(v.X, v.Y, sp.Elevation));
					p.Points.AddRange(Flattener.BSpline(degree, control, null, null, config.NoOfSplineLineSegments));
				}
				output.Add(p);
			}
			else if (e is DxfPolyline3D)
			{
				DxfPolyline3D pl = (DxfPolyline3D)e;
				Primitive p = Flattener.Polyline(pl.Closed);
				pl.Vertices.ForEach(v => p.Points.Add(new Point3D(v.X, v.Y, v.Z)));
				output.Add(p);
			}
			else if (e is DxfSpline)
			{
				DxfSpline s = (DxfSpline)e;
				Primitive p = Flattener.Polyline(false);
				if (s.ControlPoints.Count > s.Degree)
				{
					p.Points.AddRange(Flattener.BSpline(s.Degree, s.ControlPoints, s.Knots, s.Weights, config.NoOfSplineLineSegments));
				}
				else
				{
					p.Points.AddRange(Flattener.ThroughPoints(s.FitPoints, config.NoOfSplineLineSegments));
				}
				output.Add(p);
			}
			else if (e is DxfText)
			{
				DxfText t = (DxfText)e;
				bool aligned = t.AlignmentPoint2 != null && (t.HorizontalAlignment != TextHorizontalAlignment.Left || t.VerticalAlignment != TextVerticalAlignment.Baseline);
				Primitive p = new Primitive { Text = t.Text ?? "", Height = t.Height, Rotation = t.Rotation };
				p.Points.Add(aligned ? t.AlignmentPoint2.Value : t.AlignmentPoint1);
				output.Add(p);
			}
			else if (e is DxfMText)
			{
				DxfMText t = (DxfMText)e;
				double rotation = System.Math.Atan2(t.XAxis.Y, t.XAxis.X);
				string[] lines = t.SimplifiedText.Split(new[] { "\r\n" }, StringSplitOptions.None);
				double step = t.Height * 5.0 / 3.0 * t.LineSpacingFactor;
				for (int i = 0; i < lines.Length; i++)
				{
					double down = t.Height + i * step;
					Primitive p = new Primitive { Text = lines[i], Height = t.Height, Rotation = rotation };
					p.Points.Add(new Point3D(t.InsertionPoint.X + down * System.Math.Sin(rotation), t.InsertionPoint.Y - down * System.Math.Cos(rotation), t.InsertionPoint.Z));
					output.Add(p);
				}
			}
		}

		private static void AddArc(List<Point3D> points, Point3D center, double radius, double start, double sweep, int fullSegments, bool includeEnd)
		{
			int n = System.Math.Max(2, (int)System.Math.Ceiling(fullSegments * System.Math.Abs(sweep) / (2.0 * System.Math.PI)));
			for (int i = 0; i <= (includeEnd ? n : n - 1); i++)
			{
				double a = start + sweep * i / n;
				points.Add(new Point3D(center.X + radius * System.Math.Cos(a), center.Y + radius * System.Math.Sin(a), center.Z));
			}
		}

		// Straight and bulged (arc) segments; the bulge on a vertex shapes the segment that starts there.
		internal static Primitive BulgePolyline(List<IVertex2D> vertices, bool closed, double elevation, int arcSegments)
		{
			Primitive p = Flattener.Polyline(closed);
			for (int i = 0; i < vertices.Count; i++)
			{
				Point2D a = vertices[i].Position;
				p.Points.Add(new Point3D(a, elevation));
				bool last = i == vertices.Count - 1;
				if (vertices[i].Bulge == 0.0 || (last && !closed))
				{
					continue;
				}
				Point2D b = vertices[last ? 0 : i + 1].Position;
				double sweep = 4.0 * System.Math.Atan(vertices[i].Bulge);
				double chord = System.Math.Sqrt((b.X - a.X) * (b.X - a.X) + (b.Y - a.Y) * (b.Y - a.Y));
				if (chord == 0.0)
				{
					continue;
				}
				double radius = chord / (2.0 * System.Math.Sin(System.Math.Abs(sweep) / 2.0));
				// The centre lies on the chord's perpendicular bisector, left of a->b for positive bulges.
				double h = radius * System.Math.Cos(sweep / 2.0) * System.Math.Sign(sweep);
				double mx = (a.X + b.X) / 2.0 - h * (b.Y - a.Y) / chord;
				double my = (a.Y + b.Y) / 2.0 + h * (b.X - a.X) / chord;
				double start = System.Math.Atan2(a.Y - my, a.X - mx);
				List<Point3D> arc = new List<Point3D>();
				Flattener.AddArc(arc, new Point3D(mx, my, elevation), radius, start, sweep, arcSegments, false);
				arc.RemoveAt(0);
				p.Points.AddRange(arc);
			}
			return p;
		}

		// Samples a (rational) B-spline; without knots a clamped uniform knot vector is used.
		internal static List<Point3D> BSpline(int degree, List<Point3D> control, List<double> knots, List<double> weights, int segmentsPerSpan)
		{
			int n = control.Count;
			List<Point3D> result = new List<Point3D>();
			if (n <= degree || degree < 1)
			{
				result.AddRange(control);
				return result;
			}
			List<double> k = knots;
			if (k == null || k.Count != n + degree + 1)
			{
				k = new List<double>();
				for (int j = 0; j < n + degree + 1; j++)
				{
					k.Add(System.Math.Min(System.Math.Max(j - degree, 0), n - degree));
				}
			}
			double t0 = k[degree];
			double t1 = k[n];
			int samples = System.Math.Max(2, System.Math.Max(1, segmentsPerSpan) * (n - degree));
			for (int i = 0; i <= samples; i++)
			{
				double t = t0 + (t1 - t0) * i / samples;
				int span = degree;
				while (span < n - 1 && t >= k[span + 1])
				{
					span++;
				}
				// De Boor on homogeneous points.
				double[,] d = new double[degree + 1, 4];
				for (int j = 0; j <= degree; j++)
				{
					Point3D c = control[span - degree + j];
					double w = weights != null && weights.Count == n ? weights[span - degree + j] : 1.0;
					d[j, 0] = c.X * w;
					d[j, 1] = c.Y * w;
					d[j, 2] = c.Z * w;
					d[j, 3] = w;
				}
				for (int r = 1; r <= degree; r++)
				{
					for (int j = degree; j >= r; j--)
					{
						int idx = span - degree + j;
						double denom = k[idx + degree - r + 1] - k[idx];
						double alpha = denom == 0.0 ? 0.0 : (t - k[idx]) / denom;
						for (int c = 0; c < 4; c++)
						{
							d[j, c] = (1.0 - alpha) * d[j - 1, c] + alpha * d[j, c];
						}
					}
				}
				double weight = d[degree, 3] == 0.0 ? 1.0 : d[degree, 3];
				result.Add(new Point3D(d[degree, 0] / weight, d[degree, 1] / weight, d[degree, 2] / weight));
			}
			return result;
		}

		// A smooth curve through the fit points (Catmull-Rom), for splines stored without control points.
		private static List<Point3D> ThroughPoints(List<Point3D> fit, int segmentsPerSpan)
		{
			List<Point3D> result = new List<Point3D>();
			int steps = System.Math.Max(1, segmentsPerSpan);
			for (int i = 0; i + 1 < fit.Count; i++)
			{
				Point3D p0 = fit[System.Math.Max(0, i - 1)], p1 = fit[i], p2 = fit[i + 1], p3 = fit[System.Math.Min(fit.Count - 1, i + 2)];
				for (int j = 0; j < steps; j++)
				{
					double t = (double)j / steps, t2 = t * t, t3 = t2 * t;
					Func<double, double, double, double, double> f = (a, b, c, d) => 0.5 * (2.0 * b + (c - a) * t + (2.0 * a - 5.0 * b + 4.0 * c - d) * t2 + (3.0 * b - a - 3.0 * c + d) * t3);
					result.Add(new Point3D(f(p0.X, p1.X, p2.X, p3.X), f(p0.Y, p1.Y, p2.Y, p3.Y), f(p0.Z, p1.Z, p2.Z, p3.Z)));
				}
			}
			if (fit.Count > 0)
			{
				result.Add(fit[fit.Count - 1]);
			}
			return result;
		}

		internal static void UpdateBounds(Bounds3D bounds, Primitive p, Matrix4D transform)
		{
			foreach (Point3D q in p.Points)
			{
				bounds.Update(transform.Transform(q));
			}
			if (p.Text != null && p.Points.Count > 0)
			{
				Point3D o = p.Points[0];
				Vector3D along = p.TextAxis * (0.7 * System.Math.Max(1, p.Text.Length));
				bounds.Update(transform.Transform(o + along));
				bounds.Update(transform.Transform(o + p.TextUp));
				bounds.Update(transform.Transform(o + along + p.TextUp));
			}
		}
	}

	public sealed class BoundsCalculator
	{
		public readonly Bounds3D Bounds = new Bounds3D();

		public void GetBounds(DxfModel model)
		{
			foreach (Primitive p in Flattener.Flatten(model, new GraphicsConfig(), Matrix4D.Identity))
			{
				Flattener.UpdateBounds(this.Bounds, p, Matrix4D.Identity);
			}
		}
	}

	public static class ImageExporter
	{
		// A bitmap no larger than maxSize, with the model fitted in it (aspect kept, Y up) on backColor.
		public static Bitmap CreateAutoSizedBitmap(DxfModel model, WW.Cad.Drawing.GDI.GDIGraphics3D graphics, Matrix4D transform, System.Drawing.Color backColor, Size maxSize)
		{
			graphics.CreateDrawables(model, transform);
			Bounds3D bounds = new Bounds3D();
			graphics.BoundingBox(bounds, Matrix4D.Identity);
			double w = bounds.Delta.X;
			double h = bounds.Delta.Y;
			int margin = 2;
			Size size = maxSize;
			if (w > 0.0 && h > 0.0)
			{
				double aspect = w / h;
				size = aspect >= (double)maxSize.Width / maxSize.Height
					? new Size(maxSize.Width, System.Math.Max(1, (int)System.Math.Round(maxSize.Width / aspect)))
					: new Size(System.Math.Max(1, (int)System.Math.Round(maxSize.Height * aspect)), maxSize.Height);
			}
			graphics.To2DTransform = DxfUtil.GetScaleTransform(bounds.Corner1, bounds.Corner2, bounds.Center,
				new Point3D(margin, size.Height - 1 - margin, 0.0), new Point3D(size.Width - 1 - margin, margin, 0.0), new Point3D(size.Width / 2.0, size.Height / 2.0, 0.0));
			Bitmap bitmap = new Bitmap(size.Width, size.Height);
			using (Graphics g = Graphics.FromImage(bitmap))
			{
				g.Clear(backColor);
				graphics.Draw(g, new Rectangle(Point.Empty, size));
			}
			return bitmap;
		}

		public static void EncodeImageToBmp(Bitmap bitmap, Stream stream)
		{
			bitmap.Save(stream, ImageFormat.Bmp);
		}

		public static void EncodeImageToGif(Bitmap bitmap, Stream stream)
		{
			bitmap.Save(stream, ImageFormat.Gif);
		}

		public static void EncodeImageToTiff(Bitmap bitmap, Stream stream)
		{
			bitmap.Save(stream, ImageFormat.Tiff);
		}

		public static void EncodeImageToPng(Bitmap bitmap, Stream stream)
		{
			bitmap.Save(stream, ImageFormat.Png);
		}

		public static void EncodeImageToJpeg(Bitmap bitmap, Stream stream)
		{
			bitmap.Save(stream, ImageFormat.Jpeg);
		}
	}
}

namespace WW.Cad.Drawing.GDI
{
	public sealed class GDIGraphics3D
	{
		private List<Primitive> drawables = new List<Primitive>();

		public GraphicsConfig GraphicsConfig;
		public Matrix4D To2DTransform = Matrix4D.Identity;

		public GDIGraphics3D(GraphicsConfig config)
		{
			this.GraphicsConfig = config;
		}

		public void CreateDrawables(DxfModel model)
		{
			this.CreateDrawables(model, Matrix4D.Identity);
		}

		public void CreateDrawables(DxfModel model, Matrix4D transform)
		{
			this.drawables = Flattener.Flatten(model, this.GraphicsConfig, transform);
		}

		public void BoundingBox(Bounds3D bounds, Matrix4D transform)
		{
			foreach (Primitive p in this.drawables)
			{
				Flattener.UpdateBounds(bounds, p, transform);
			}
		}

		public void Clear()
		{
			this.drawables.Clear();
		}

		public void Draw(Graphics graphics, Rectangle rectangle)
		{
			graphics.SmoothingMode = SmoothingMode.AntiAlias;
			graphics.SetClip(rectangle);
			foreach (Primitive p in this.drawables)
			{
				System.Drawing.Color color = p.Color.ToSystemDrawingColor();
				if (p.Text != null)
				{
					GDIGraphics3D.DrawText(graphics, p, this.To2DTransform, color);
					continue;
				}
				PointF[] points = p.Points.ConvertAll(q => { Point3D d = this.To2DTransform.Transform(q); return new PointF((float)d.X, (float)d.Y); }).ToArray();
				using (Pen pen = new Pen(color))
				{
					if (p.IsPoint)
					{
						graphics.DrawRectangle(pen, points[0].X, points[0].Y, 1f, 1f);
					}
					else if (points.Length > 1)
					{
						if (p.Closed)
						{
							graphics.DrawPolygon(pen, points);
						}
						else
						{
							graphics.DrawLines(pen, points);
						}
					}
				}
			}
			graphics.ResetClip();
		}

		private static void DrawText(Graphics graphics, Primitive p, Matrix4D transform, System.Drawing.Color color)
		{
			if (p.Text.Length == 0 || p.Points.Count == 0)
			{
				return;
			}
			Point3D origin = transform.Transform(p.Points[0]);
			Vector3D axis = transform.Transform(p.TextAxis);
			Vector3D up = transform.Transform(p.TextUp);
			float height = (float)up.Length;
			if (height < 1f)
			{
				return;
			}
			GraphicsState state = graphics.Save();
			graphics.TranslateTransform((float)origin.X, (float)origin.Y);
			graphics.RotateTransform((float)(System.Math.Atan2(axis.Y, axis.X) * 180.0 / System.Math.PI));
			// This stub draws every text in a generic sans-serif GDI font and ignores the text
			// style; the library renders the style's SHX or TrueType font.
			using (Font font = new Font(FontFamily.GenericSansSerif, height, GraphicsUnit.Pixel))
			using (Brush brush = new SolidBrush(color))
			{
				graphics.DrawString(p.Text, font, brush, 0f, -height * 1.15f);
			}
			graphics.Restore(state);
		}
	}
}
