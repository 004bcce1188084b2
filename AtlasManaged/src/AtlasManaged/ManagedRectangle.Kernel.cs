/*
 * Keeps an oriented rectangle natively as a corner point, a width along unit vector U and a height
 * along unit vector V. Its outline, area, XML fields and drawing path are all derived from these
 * eight numbers. The public constructor builds it axis-aligned, with U = (1, 0) and V = (0, 1).
 * NewNative, XmlFieldNames and GetFieldValues all use the same order: X, Y, Width, Height, UX, UY,
 * VX, VY. TransformNative keeps U and V at unit length by folding any scaling into Width and
 * Height.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Runtime.Serialization;
using System.Xml;

namespace AtlasManaged
{
	public partial class ManagedRectangle
	{
		/// <summary>Axis-aligned rectangle with its lower-left corner at (x, y).</summary>
		public unsafe ManagedRectangle(double x, double y, double width, double height)
		{
			this.m_pMember = this.NewNative(new[] { x, y, width, height, 1, 0, 0, 1 });
			this.Filled = true;
		}

		/// <summary>Rectangle at the origin with the given id.</summary>
		public ManagedRectangle(double width, double height, int geomId) : this(0, 0, width, height)
		{
			this.GeomID = geomId;
		}

		protected ManagedRectangle(SerializationInfo si, StreamingContext sc) : base(si, sc)
		{
			this.Filled = true;
		}

		unsafe atlas.Rect* Native
		{
			get { return (atlas.Rect*)this.GetGeometry(); }
		}

		/// <summary>The rectangle as a polygon of four lines with all its properties, id, angle and reference point.</summary>
		public ManagedPolygon GetPolygonClone()
		{
			ManagedPolygon polygon = this.GetPolygon();
			this.CopyPropertiesTo(polygon);
			this.CopyIdentityTo(polygon);
			return polygon;
		}

		internal override unsafe void AddSegments(List<Seg> segments)
		{
			atlas.Rect* r = this.Native;
			// The side vectors are the unit directions stretched to full length. For a 4 by 2
			// rectangle with U = (1, 0) and V = (0, 1), a = (4, 0) and b = (0, 2), which gives the
			// corners (X, Y), (X+4, Y), (X+4, Y+2) and (X, Y+2).
			double ax = r->Ux * r->Width, ay = r->Uy * r->Width, bx = r->Vx * r->Height, by = r->Vy * r->Height;
			double[] x = { r->X, r->X + ax, r->X + ax + bx, r->X + bx };
			double[] y = { r->Y, r->Y + ay, r->Y + ay + by, r->Y + by };
			// Each corner is joined to the next one, and the modulo closes the loop from the
			// fourth corner back to the first.
			for (int i = 0; i < 4; i++)
				segments.Add(Seg.Line(x[i], y[i], x[(i + 1) % 4], y[(i + 1) % 4]));
		}

		internal override void AddLoops(List<List<Seg>> loops)
		{
			loops.Add(this.Segments());
		}

		public override unsafe double Area
		{
			get { return this.Native->Width * this.Native->Height; }
		}

		internal override string[] XmlFieldNames
		{
			get { return new[] { "X", "Y", "Width", "Height", "UX", "UY", "VX", "VY" }; }
		}

		internal override unsafe double[] GetFieldValues()
		{
			atlas.Rect* r = this.Native;
			return new[] { r->X, r->Y, r->Width, r->Height, r->Ux, r->Uy, r->Vx, r->Vy };
		}

		internal override unsafe atlas.Geometry* NewNative(double[] v)
		{
			atlas.Rect* r = atlas.Heap.New<atlas.Rect>(atlas.GeometryType.Rect);
			r->X = v[0];
			r->Y = v[1];
			r->Width = v[2];
			r->Height = v[3];
			r->Ux = v[4];
			r->Uy = v[5];
			r->Vx = v[6];
			r->Vy = v[7];
			return (atlas.Geometry*)r;
		}

		public override void ReadXml(XmlReader reader, CultureInfo readingCulture)
		{
			base.ReadXml(reader, readingCulture);
			this.ReadXmlFields(reader, readingCulture);
		}

		internal override unsafe void TransformNative(Xform t, double angleDelta)
		{
			atlas.Rect* r = this.Native;
			t.Apply(ref r->X, ref r->Y);
			t.ApplyVector(ref r->Ux, ref r->Uy);
			t.ApplyVector(ref r->Vx, ref r->Vy);
			// After a scaling transform, U and V are no longer of unit length. Their lengths are
			// divided out and multiplied into Width and Height. For example, scaling a 4 by 2
			// rectangle by 3 keeps U and V at unit length and makes the rectangle 12 by 6.
			double lu = Math.Sqrt(r->Ux * r->Ux + r->Uy * r->Uy), lv = Math.Sqrt(r->Vx * r->Vx + r->Vy * r->Vy);
			r->Ux /= lu;
			r->Uy /= lu;
			r->Vx /= lv;
			r->Vy /= lv;
			r->Width *= lu;
			r->Height *= lv;
		}

		public override int GetGeomID() { return this.GeomID; }
		public override void Translate(double x, double y) { this.TranslateGeometry(x, y); }
		public override void Rotate(double x, double y, double angle) { this.RotateGeometry(x, y, angle); }
		public override void Flip(double x, double y, double mirrorAngleInRadians) { this.FlipGeometry(x, y, mirrorAngleInRadians); }
		public override void Scale(double factor) { this.ScaleGeometry(factor); }

		/// <summary>A rectangle has no notch to close: it stays as it is.</summary>
		public override void ApplyOverUnderCuts(double amount)
		{
		}

		/// <summary>Runs the corners the other way: the sides swap.</summary>
		public override unsafe void Reverse()
		{
			atlas.Rect* r = this.Native;
			// Swapping U with V and Width with Height keeps the same four corners. Because
			// AddSegments walks along U first, the corners are then visited in the opposite order.
			double ux = r->Ux, uy = r->Uy, w = r->Width;
			r->Ux = r->Vx;
			r->Uy = r->Vy;
			r->Width = r->Height;
			r->Vx = ux;
			r->Vy = uy;
			r->Height = w;
		}

		public override GraphicsPath GetGraphicsPath()
		{
			GraphicsPath path = new GraphicsPath();
			// Segments lists the four sides, each starting at a successive corner, so the start
			// point of each side gives the corners in order.
			List<Seg> s = this.Segments();
			System.Drawing.PointF[] pts = new System.Drawing.PointF[4];
			for (int i = 0; i < 4; i++)
				pts[i] = new System.Drawing.PointF((float)s[i].X1, (float)s[i].Y1);
			path.AddPolygon(pts);
			return path;
		}
	}
}
