/*
 * Stores a point natively as a line whose two ends coincide, so that the shared geometry code can
 * handle it like any other native shape. NewNative builds that line from the X and Y values,
 * AddSegments hands it on as one zero-length segment, and TransformNative moves both ends through
 * the same transform. XmlFieldNames and GetFieldValues list X and Y in the same order, and ReadXml
 * reads these fields after the base has read the common part.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.Serialization;
using System.Xml;

namespace AtlasManaged
{
	public partial class ManagedPoint
	{
		protected ManagedPoint(SerializationInfo si, StreamingContext sc) : base(si, sc)
		{
		}

		internal override unsafe void AddSegments(List<Seg> segments)
		{
			atlas.Line* l = (atlas.Line*)this.GetGeometry();
			segments.Add(Seg.Line(l->X1, l->Y1, l->X2, l->Y2));
		}

		internal override string[] XmlFieldNames
		{
			get { return new[] { "X", "Y" }; }
		}

		internal override double[] GetFieldValues()
		{
			return new[] { this.GetStartPointX(), this.GetStartPointY() };
		}

		internal override unsafe atlas.Geometry* NewNative(double[] v)
		{
			// Allocates the memory for one line and constructs it in place with both ends at
			// (v[0], v[1]). For v = {3, 4}, the line runs from (3, 4) to (3, 4).
			atlas.Line* l = (atlas.Line*)atlas.ApplicationInterface.malloc((uint)sizeof(atlas.Line));
			return (atlas.Geometry*)atlas.ApplicationInterface._construct(l, v[0], v[1], v[0], v[1]);
		}

		public override void ReadXml(XmlReader reader, CultureInfo readingCulture)
		{
			base.ReadXml(reader, readingCulture);
			this.ReadXmlFields(reader, readingCulture);
		}

		internal override unsafe void TransformNative(Xform t, double angleDelta)
		{
			atlas.Line* l = (atlas.Line*)this.GetGeometry();
			// Both ends go through the same transform so that they stay together. Moving only one
			// end would turn the point into a line of real length.
			t.Apply(ref l->X1, ref l->Y1);
			t.Apply(ref l->X2, ref l->Y2);
		}

		public override int GetGeomID() { return this.GeomID; }
		public override void Translate(double x, double y) { this.TranslateGeometry(x, y); }
		public override void Rotate(double x, double y, double angle) { this.RotateGeometry(x, y, angle); }
		public override void Flip(double x, double y, double mirrorAngleInRadians) { this.FlipGeometry(x, y, mirrorAngleInRadians); }
		public override void Scale(double factor) { this.ScaleGeometry(factor); }

		void ManagedPoint_Destroy()
		{
			this.Destruct();
		}

		void ManagedPoint_Done()
		{
			this.FinalizeNative();
		}
	}
}
