/*
 * Wraps a native arc as a ManagedGeometry, holding it through the base-class pointer m_pMember.
 * Constructors allocate and initialise a native arc through ATLAS_API, adopt an existing pointer,
 * or build one from XML, and Dispose releases it. Radius and the angle properties are read through
 * ATLAS_API calls, while the kernel members read and write the native Cx, Cy, R, StartAngle,
 * EndAngle and Convex fields directly through Native. Transforms, Reverse and SetStart/SetEnd
 * change that native arc in place. AddSegments, GetFieldValues and GetGraphicsPath turn its
 * centre, radius and angles into segments, field values and a drawable path.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml.Schema;
using System.Xml;
using System.Globalization;

namespace AtlasManaged
{
    #region ManagedArc
    [Serializable]
    public class ManagedArc : ManagedGeometry
    {
        /// <summary>
        /// On disposal the native arc goes to Unmanaged_Arc__Delete, and on finalization it goes to
        /// FinalRelease instead. In both cases base.Dispose runs in a finally, so base cleanup
        /// still happens if the native call throws.
        /// </summary>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions()]
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing)
                {
                    try
                    {
                        unsafe
                        {
                            ATLAS_API.Unmanaged_Arc__Delete((NativeArc*)m_pMember);
                        }
                    }
                    finally
                    {
                        base.Dispose(true);
                    }
                }

                else
                {
                    // handle native resource cleanup
                    try
                    {
                        unsafe
                        {
                            ATLAS_API.Unmanaged_Arc__FinalRelease((NativeArc*)m_pMember);
                        }
                    }
                    finally
                    {
                        base.Dispose(false);
                    }
                }
            }
            finally
            {
            }
        }


        #region Constructors

        /// <summary>
        /// Constructor etc (helper)
        /// </summary>
        /// <param name="XmlNode">Arc XmlNode</param>
        public unsafe ManagedArc(XmlNode XmlNode)
        {
            try
            {
                // m_pMember becomes whatever CreateUnmanaged builds from the node.
                m_pMember = (atlas.Geometry*)CreateUnmanaged(XmlNode);
            }
            finally
            {
            }
        }

        /// <summary>
        /// Constructor for converting from an unmanaged arc.
        /// </summary>
        /// <param name="pArc"></param>
        public unsafe ManagedArc(NativeArc* pArc)
        {
            try
            {
                // Dispose later passes this pointer to Unmanaged_Arc__Delete or FinalRelease, so
                // the caller hands the native arc over to this wrapper.
                m_pMember = (atlas.Geometry*)pArc;
            }
            finally
            {
            }
        }


        /// <summary>
        /// Builds the arc from start and end angles, centre and radius; the eight-argument overload
        /// below takes end points and a turning flag instead.
        /// </summary>
        public unsafe ManagedArc(double startAngle, double endAngle, double centreX, double centreY, double radius)
        {
            try
            {
                // Allocation and initialisation are separate calls. A null allocation leaves
                // m_pMember null, and if initialisation throws, the raw allocation is deleted
                // before the exception is rethrown so it is not left without an owner.
                NativeArc* ua = (NativeArc*)ATLAS_API.new_atlas_Arc_();

                try
                {
                    m_pMember = (atlas.Geometry*)(ua != null ? ATLAS_API.atlas_Arc__atlas_Arc(ua, startAngle, endAngle, centreX, centreY, radius) : null);
                }
                catch
                {
                    ATLAS_API.delete_atlas_Arc_(ua);
                    throw;
                }
            }
            finally
            {
            }
        }


        /// <summary>
        /// Constructs a ManagedArc by calling the double version of the constructor
        /// </summary>
        /// <param name="startX">X-coordinate, in database space</param>
        /// <param name="startY">Y-coordinate, in database space</param>
        /// <param name="endX">X-coordinate, in database space</param>
        /// <param name="endY">Y-coordinate, in database space</param>
        /// <param name="centreX">X-coordinate, in database space</param>
        /// <param name="centreY">Y-coordinate, in database space</param>
        /// <param name="radius">Metres, in database space</param>
        /// <param name="convex"></param>
        public unsafe ManagedArc(
                double startX,
                double startY,
                double endX,
                double endY,
                double centreX,
                double centreY,
                double radius,
                bool convex)
        {
            try
            {
                NativeArc* ua = (NativeArc*)ATLAS_API.new_atlas_Arc_();

                try
                {
                    // Same allocate-then-initialise pattern, passing end points, centre, radius
                    // and the convex flag to the native overload.
                    m_pMember = (atlas.Geometry*)(ua != null ? ATLAS_API.atlas_Arc__atlas_Arc(ua, startX, startY, endX, endY, centreX, centreY, radius, convex) : null);
                }
                catch
                {
                    ATLAS_API.delete_atlas_Arc_(ua);
                    throw;
                }
            }
            finally
            {
            }
        }


        /// <summary>
        /// Default constructor
        /// </summary>
        public unsafe ManagedArc()
        {
            try
            {
                // Clone starts from this empty wrapper before calling CloneProperties.
                m_pMember = null;
            }
            finally
            {
            }
        }
        #endregion


        #region public Methods

        public unsafe double Radius
        {
            get
            {
                try
                {
                    // Radius and the angle getters pass m_pMember straight to ATLAS_API, whereas
                    // CentreX and CentreY go through Native.
                    return ATLAS_API.Unmanaged_Arc__ReadRadius((NativeArc*)m_pMember);
                }
                finally
                {
                }
            }
        }

        public unsafe double StartAngle
        {
            get
            {
                try
                {
                    return ATLAS_API.Unmanaged_Arc__ReadStartAngle((NativeArc*)m_pMember);
                }
                finally
                {
                }
            }
        }

        public unsafe double EndAngle
        {
            get
            {
                try
                {
                    return ATLAS_API.Unmanaged_Arc__ReadEndAngle((NativeArc*)m_pMember);
                }
                finally
                {
                }
            }
        }

        public unsafe double OffsetAngle
        {
            get
            {
                try
                {
                    return ATLAS_API.Unmanaged_Arc__ReadOffsetAngle((NativeArc*)m_pMember);
                }
                finally
                {
                }
            }
        }

        /// <summary>
        /// Get the offset angle in degrees
        /// </summary>
        public unsafe double OffsetAngleInDegs
        {
            get
            {
                try
                {
                    double offsetAngle = ATLAS_API.Unmanaged_Arc__ReadOffsetAngle((NativeArc*)m_pMember);
                    // Radians to degrees: an offset of π/2 gives π/2 × 360 / 2π = 90.
                    return offsetAngle * 360 / (2.0 * Math.PI);
                }
                finally
                {
                }
            }
        }

        public unsafe bool IsConvex
        {
            get
            {
                try
                {
                    bool convex = ATLAS_API.Unmanaged_Arc__ReadConvex((NativeArc*)m_pMember);
                    return convex;
                }
                finally
                {
                }
            }
        }

        public override unsafe void Load(XmlNode XmlNode)
        {
            try
            {
                // Overwrites m_pMember with the arc built from the node, as the XmlNode
                // constructor does.
                m_pMember = (atlas.Geometry*)CreateUnmanaged(XmlNode);
            }
            finally
            {
            }
        }


        public override void Save(XmlDocument doc)
        {
            try
            {
            }
            finally
            {
            }
        }
        #endregion

        #region IXmlSerializable Members

        /// <summary>This method is reserved and should not be used. When 
        /// implementing the IXmlSerializable interface, you should return 
        /// null from this method, and instead, if specifying a custom schema 
        /// is required, apply the System.Xml.Serialization.XmlSchemaProviderAttribute 
        /// to the class.
        /// </summary>
        /// <returns>Return <b>null</b> ().</returns>
        public override XmlSchema GetSchema() { return null; }

        public override void WriteXml(XmlWriter writer, CultureInfo writingCulture)
        {
            // Forwards to the three-argument WriteXml overload, passing false.
            WriteXml(writer, false, writingCulture);
        }

        #endregion

        #region BaseClassImplements
        public override string GetACDName()
        {
            return "Arc";
        }

        public override ManagedGeometry Clone()
        {
            ManagedArc newGeom = new ManagedArc();
            CloneProperties(newGeom);
            return newGeom;
        }

        public override System.Collections.Generic.List<ManagedGeometry> GetSubGeometry()
        {
            System.Collections.Generic.List<ManagedGeometry> lGeom = new System.Collections.Generic.List<ManagedGeometry>();
            lGeom.Add(this); //arc is not composed from smaller geometries
            return lGeom;
        }
        #endregion

        #region Kernel

        /// <summary>
        /// Arc from a DXF polyline segment: bulge = tan(sweep / 4), positive counterclockwise when
        /// positiveBulgeIsCounterclockwise (as in DXF), the other way round otherwise.
        /// </summary>
        public unsafe ManagedArc(double startX, double startY, double endX, double endY, double bulge, bool positiveBulgeIsCounterclockwise)
        {
            // The sign convention is normalised first, so from here on a positive bulge always
            // means counterclockwise.
            if (!positiveBulgeIsCounterclockwise)
                bulge = -bulge;
            // Inverts bulge = tan(sweep/4). For example, from (0,0) to (2,0) with bulge 1, sweep =
            // 4·atan(1) = π, a half circle.
            double sweep = 4.0 * Math.Atan(bulge);
            double dx = endX - startX, dy = endY - startY;
            double chord = Math.Sqrt(dx * dx + dy * dy);
            // h is the signed distance from the chord midpoint to the centre,
            // (chord/2)/tan(sweep/2). For the half circle tan(π/2) is huge, so h is about 0 and
            // the centre is the midpoint (1,0); a zero chord or a zero bulge gives h = 0.
            double h = chord > 0 && Math.Abs(Math.Tan(sweep / 2)) > 1e-300 ? (chord / 2) / Math.Tan(sweep / 2) : 0;
            // The centre lies h along (−dy, dx)/chord, the left-hand normal of the chord, so a
            // positive h puts it on the left; Math.Max only keeps the divisor from being zero when
            // the chord is 0.
            double cx = (startX + endX) / 2 - h * dy / Math.Max(chord, 1e-300);
            double cy = (startY + endY) / 2 + h * dx / Math.Max(chord, 1e-300);
            // radius = chord / (2·sin(sweep/2)), so the half circle gets 2/(2·1) = 1; with bulge 0
            // the sine is 0 and the radius comes out infinite.
            double radius = Math.Abs(chord / (2 * Math.Sin(sweep / 2)));
            NativeArc* ua = (NativeArc*)ATLAS_API.new_atlas_Arc_();
            // The last argument is true only for a positive sweep, which after the sign step above
            // means counterclockwise.
            m_pMember = (atlas.Geometry*)ATLAS_API.atlas_Arc__atlas_Arc(ua, startX, startY, endX, endY, cx, cy, radius, sweep > 0);
        }

        /// <summary>
        /// Serialization constructor; all state comes from the base constructor.
        /// </summary>
        protected ManagedArc(System.Runtime.Serialization.SerializationInfo si, System.Runtime.Serialization.StreamingContext sc) : base(si, sc)
        {
        }

        /// <summary>
        /// Reaches the arc through GetGeometry() rather than m_pMember; the kernel members below
        /// all use it.
        /// </summary>
        unsafe NativeArc* Native
        {
            get { return (NativeArc*)GetGeometry(); }
        }

        public unsafe double CentreX { get { return Native->Cx; } }
        public unsafe double CentreY { get { return Native->Cy; } }
        public double GetCentrePointX() { return CentreX; }
        public double GetCentrePointY() { return CentreY; }

        internal override void AddSegments(List<Seg> segments)
        {
            // The sweep handed to Seg.Arc is OffsetAngle, starting at StartAngle, where
            // ManagedCircle passes a full ±2π turn.
            segments.Add(Seg.Arc(CentreX, CentreY, Radius, StartAngle, OffsetAngle));
        }

        internal override string[] XmlFieldNames
        {
            // These names, GetFieldValues and NewNative's array all share one order, so the three
            // must change together.
            get { return new[] { "CentreX", "CentreY", "Radius", "StartAngle", "EndAngle", "Convex" }; }
        }

        internal override double[] GetFieldValues()
        {
            // Convex is stored as 1.0 or 0.0 so that all six fields fit one double array.
            return new[] { CentreX, CentreY, Radius, StartAngle, EndAngle, IsConvex ? 1.0 : 0.0 };
        }

        internal override unsafe atlas.Geometry* NewNative(double[] v)
        {
            // The native overload takes start angle, end angle, centre X, centre Y and radius, so
            // the array is reordered. For v = {1, 2, 3, 0, π, 1} it builds centre (1,2), radius 3
            // and angles 0 to π. That overload takes no turning flag, so Convex is set afterwards,
            // with any non-zero v[5] counting as convex.
            NativeArc* a = ATLAS_API.atlas_Arc__atlas_Arc((NativeArc*)ATLAS_API.new_atlas_Arc_(), v[3], v[4], v[0], v[1], v[2]);
            a->Convex = v[5] != 0 ? 1 : 0;
            return (atlas.Geometry*)a;
        }

        public override void ReadXml(XmlReader reader, CultureInfo readingCulture)
        {
            // The base data is read before the arc fields, consuming the reader in that order.
            base.ReadXml(reader, readingCulture);
            ReadXmlFields(reader, readingCulture);
        }

        /// <summary>
        /// Centre and end points are mapped, the angles re-read from them; a mirror reverses the
        /// turning direction.
        /// </summary>
        internal override unsafe void TransformNative(Xform t, double angleDelta)
        {
            // All inputs are captured into locals before the in-place re-initialisation on the
            // last line overwrites the arc.
            NativeArc* a = Native;
            double sx = GetStartPointX(), sy = GetStartPointY(), ex = GetEndPointX(), ey = GetEndPointY();
            double cx = a->Cx, cy = a->Cy;
            t.Apply(ref sx, ref sy);
            t.Apply(ref ex, ref ey);
            t.Apply(ref cx, ref cy);
            // A negative determinant means the transform mirrors, which reverses the turning
            // direction, so the convex flag is inverted; rotations and uniform scales keep it.
            bool convex = t.Det < 0 ? a->Convex == 0 : a->Convex != 0;
            // Re-initialises the existing native arc in place from the mapped points, with the
            // radius scaled by LengthScale, e.g. R = 2 under a scale of 3 becomes 6.
            ATLAS_API.atlas_Arc__atlas_Arc(a, sx, sy, ex, ey, cx, cy, a->R * t.LengthScale, convex);
        }

        public override int GetGeomID() { return GeomID; }
        public override void Translate(double x, double y) { TranslateGeometry(x, y); }
        public override void Rotate(double x, double y, double angle) { RotateGeometry(x, y, angle); }
        public override void Flip(double x, double y, double mirrorAngleInRadians) { FlipGeometry(x, y, mirrorAngleInRadians); }
        public override void Scale(double factor) { ScaleGeometry(factor); }

        /// <summary>An open arc encloses nothing to dilate or erode.</summary>
        public override void ApplyOverUnderCuts(double amount)
        {
        }

        public override unsafe void Reverse()
        {
            // Inverting Convex together with the swap keeps the same points traced from the other
            // end. Swapping the angles alone would keep the turning direction and so cover the
            // rest of the circle.
            NativeArc* a = Native;
            double s = a->StartAngle;
            a->StartAngle = a->EndAngle;
            a->EndAngle = s;
            a->Convex = a->Convex != 0 ? 0 : 1;
        }

        /// <summary>Moves the start point onto the circle through the same centre and keeps the end.</summary>
        public override unsafe void SetStart(Point point)
        {
            // Only the start angle changes, taken from the direction of the point as seen from the
            // centre. Centre and radius stay, so a point off the circle is projected onto it along
            // that direction; for example, (CentreX + 5, CentreY) gives angle 0 whatever the
            // radius.
            Native->StartAngle = ATLAS_API.Normalise(Math.Atan2(point.Y - CentreY, point.X - CentreX));
        }

        public override unsafe void SetEnd(Point point)
        {
            // Same projection, applied to the end angle; the start angle stays.
            Native->EndAngle = ATLAS_API.Normalise(Math.Atan2(point.Y - CentreY, point.X - CentreX));
        }

        public override System.Drawing.Drawing2D.GraphicsPath GetGraphicsPath()
        {
            System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath();
            float r = (float)Radius;
            // GraphicsPath.AddArc takes the bounding square of the full circle (corner at centre
            // minus r, side 2r) and start and sweep angles in degrees. StartAngle and OffsetAngle
            // are therefore converted from radians, and all values are narrowed to float.
            path.AddArc((float)CentreX - r, (float)CentreY - r, 2 * r, 2 * r, (float)(StartAngle * 180 / Math.PI), (float)(OffsetAngle * 180 / Math.PI));
            return path;
        }

        #endregion

    }
    #endregion
}
