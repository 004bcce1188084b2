/*
 * Wraps a native circle, reached through m_pMember, as a ManagedGeometry, and every constructor
 * sets Filled. Constructors allocate and initialise the circle through ATLAS_API, adopt a pointer
 * or build it from XML. ReadXml instead allocates a default native circle and fills its centre and
 * radius from three XML elements. The kernel members read and write the native Cx, Cy, R and
 * Clockwise fields directly, producing one full-turn segment loop, an area, field values and a
 * drawable ellipse. Transforms and Reverse edit the circle in place, and Dispose releases it.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;
using System.Windows.Forms;
using System.Xml.Schema;
using System.Xml;
using System.Globalization;

namespace AtlasManaged
{
    #region ManagedCircle
    [Serializable]
    public class ManagedCircle : ManagedGeometry
    {
        /// <summary>
        /// Constructor etc (helper)
        /// </summary>
        /// <param name="centreX">X-coordinate of centre, in database space</param>
        /// <param name="centreY">Y-coordinate of centre, in database space</param>
        /// <param name="radius">Radius in metres</param>
        public unsafe ManagedCircle(double centreX, double centreY, double radius)
        {
            try
            {
                atlas.Circle* uc = (atlas.Circle*)ATLAS_API.new_atlas_Circle_();

                try
                {
                    // A null allocation leaves m_pMember null. If initialisation throws, the
                    // allocation is deleted and the exception rethrown, and Filled is then never
                    // set.
                    m_pMember = (atlas.Geometry*)(uc != null ? ATLAS_API.atlas_Circle__atlas_Circle(uc, centreX, centreY, radius) : null);
                }
                catch
                {
                    ATLAS_API.delete_atlas_Circle_(uc);
                    throw;
                }

                Filled = true;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Constructor etc (helper)
        /// </summary>
        /// <param name="pCircle">Circle pointer of unmanaged type</param>
        public unsafe ManagedCircle(atlas.Circle* pCircle)
        {
            try
            {
                Filled = true;
                // Dispose later deletes or finally releases this pointer, so the caller hands the
                // native circle over to the wrapper.
                m_pMember = (atlas.Geometry*)pCircle;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Constructor etc (helper)
        /// </summary>
        /// <param name="XmlNode">Circle as an XmlNode</param>
        public unsafe ManagedCircle(XmlNode XmlNode)
        {
            try
            {
                // m_pMember comes from CreateUnmanaged for the node.
                m_pMember = (atlas.Geometry*)CreateUnmanaged(XmlNode);
                Filled = true;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Default Constructor 
        /// </summary>
        public unsafe ManagedCircle()
        {
            try
            {
                // Clone starts from this empty wrapper before calling CloneProperties.
                m_pMember = null;
                Filled = true;
            }
            finally
            {
            }
        }
        #region IXmlSerializable Members

        /// <summary>This method is reserved and should not be used. When 
        /// implementing the IXmlSerializable interface, you should return 
        /// null from this method, and instead, if specifying a custom schema 
        /// is required, apply the System.Xml.Serialization.XmlSchemaProviderAttribute 
        /// to the class.
        /// </summary>
        /// <returns>Return <b>null</b> ().</returns>
        public override XmlSchema GetSchema() { return null; }

        /// <summary>
        /// Reads Xml, based on reading culture.
        /// </summary>
        /// <param name="reader">Xml reader.</param>
        /// <param name="readingCulture">The reading culture.</param>
        public override unsafe void ReadXml(XmlReader reader, CultureInfo readingCulture)
        {
            // A fresh native circle is allocated and default-initialised before anything is read,
            // replacing whatever m_pMember held, so the setters at the end have a target unless
            // allocation returned null.
            atlas.Circle* uc = (atlas.Circle*)ATLAS_API.new_atlas_Circle_();

            try
            {
                m_pMember = (atlas.Geometry*)(uc != null ? ATLAS_API.atlas_Circle__atlas_Circle(uc) : null);
            }
            catch
            {
                ATLAS_API.delete_atlas_Circle_(uc);
                throw;
            }

            // The base part is read first, and the three circle values follow it in the stream.
            base.ReadXml(reader, readingCulture);

            // Values are taken by position, X then Y then radius, and the element names are not
            // checked. For example, elements "1.5", "2", "3" parsed with the invariant culture
            // give centre (1.5, 2) and radius 3.
            string strX = reader.ReadElementString();
            string strY = reader.ReadElementString();
            string strR = reader.ReadElementString();
            // double.Parse follows readingCulture, so a decimal comma parses only under a culture
            // that uses one. A parse failure throws after the native circle is already in
            // m_pMember.
            double cX = double.Parse(strX, readingCulture);
            double cY = double.Parse(strY, readingCulture);
            double rad = double.Parse(strR, readingCulture);

            ATLAS_API.Unmanaged_Circle__SetCentre((atlas.Circle*)m_pMember, cX, cY);
            ATLAS_API.Unmanaged_Circle__SetRadius((atlas.Circle*)m_pMember, rad);
        }

        /// <summary>
        /// Write the xml, based on writing culture.
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="writingCulture"></param>
        public override void WriteXml(XmlWriter writer, CultureInfo writingCulture)
        {
            // Forwards to the three-argument WriteXml overload, passing false.
            WriteXml(writer, false, writingCulture);
        }

        #endregion

        #region public Properties
        public unsafe double Radius
        {
            get
            {
                try
                {
                    return ATLAS_API.Unmanaged_Circle__ReadRadius((atlas.Circle*)m_pMember);
                }
                finally
                {
                }
            }
        }

        public unsafe bool Clockwise
        {
            get
            {
                try
                {
                    // The native direction flag, which AddSegments uses for the sign of the sweep.
                    return ATLAS_API.Unmanaged_Circle__ReadClockwise((atlas.Circle*)m_pMember);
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
                m_pMember = (atlas.Geometry*)CreateUnmanaged(XmlNode);
            }
            finally
            {
            }
        }

        public override void Save(XmlDocument doc)
        {
        }
        #endregion

        #region BaseClassImplements
        public override string GetACDName()
        {
            return "Circle";
        }

        /// <summary>
        /// Clone
        /// </summary>
        /// <returns></returns>
        public override ManagedGeometry Clone()
        {
            ManagedCircle newGeom = new ManagedCircle();
            CloneProperties(newGeom);
            return newGeom;
        }

        /// <summary>
        /// Get the sub-geometries of this geometry in a list.
        /// </summary>
        /// <returns></returns>
        public override List<ManagedGeometry> GetSubGeometry()
        {
            List<ManagedGeometry> lGeom = new List<ManagedGeometry>();
            lGeom.Add(this); //circle is not composed from smaller geometries
            return lGeom;
        }
        #endregion

        /// <summary>
        /// On disposal the native circle goes to Unmanaged_Circle__Delete, and on finalization to
        /// FinalRelease. base.Dispose runs in a finally, so it happens even if the native call
        /// throws.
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
                            ATLAS_API.Unmanaged_Circle__Delete((atlas.Circle*)m_pMember);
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
                            ATLAS_API.Unmanaged_Circle__FinalRelease((atlas.Circle*)m_pMember);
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

        #region Kernel

        protected ManagedCircle(System.Runtime.Serialization.SerializationInfo si, System.Runtime.Serialization.StreamingContext sc) : base(si, sc)
        {
            // Objects rebuilt by serialization are marked filled like those from the other
            // constructors.
            Filled = true;
        }

        unsafe atlas.Circle* Native
        {
            // Reaches the circle through GetGeometry(); the kernel members below use it.
            get { return (atlas.Circle*)GetGeometry(); }
        }

        public unsafe double CentreX { get { return Native->Cx; } }
        public unsafe double CentreY { get { return Native->Cy; } }
        public double GetCentrePointX() { return CentreX; }
        public double GetCentrePointY() { return CentreY; }

        /// <summary>One full turn starting at angle 0, clockwise when the circle is.</summary>
        internal override void AddSegments(List<Seg> segments)
        {
            // A full turn from angle 0 starts and ends at (CentreX + R, CentreY), and the sign of
            // the sweep carries the direction.
            segments.Add(Seg.Arc(CentreX, CentreY, Radius, 0, Clockwise ? -2 * Math.PI : 2 * Math.PI));
        }

        internal override void AddLoops(List<List<Seg>> loops)
        {
            // The circle's own segment list forms one closed loop, so a circle adds exactly one
            // entry to loops.
            loops.Add(Segments());
        }

        public override double Area
        {
            // For example, radius 2 gives π·4 ≈ 12.566; the direction flag does not affect it.
            get { return Math.PI * Radius * Radius; }
        }

        internal override string[] XmlFieldNames
        {
            // Same order as GetFieldValues and NewNative's array: centre X, centre Y, radius.
            // ReadXml above reads positionally and does not use these names.
            get { return new[] { "CentreX", "CentreY", "Radius" }; }
        }

        internal override double[] GetFieldValues()
        {
            return new[] { CentreX, CentreY, Radius };
        }

        internal override unsafe atlas.Geometry* NewNative(double[] v)
        {
            // v[0], v[1] and v[2] are centre X, centre Y and radius; the Clockwise flag is not
            // among the fields.
            return (atlas.Geometry*)ATLAS_API.atlas_Circle__atlas_Circle((atlas.Circle*)ATLAS_API.new_atlas_Circle_(), v[0], v[1], v[2]);
        }

        internal override unsafe void TransformNative(Xform t, double angleDelta)
        {
            atlas.Circle* c = Native;
            // The transform writes into the native centre fields by reference, so nothing has to
            // be copied back. The radius then scales by LengthScale, e.g. 2 under a scale of 0.5
            // becomes 1.
            t.Apply(ref c->Cx, ref c->Cy);
            c->R *= t.LengthScale;
            // A mirror (negative determinant) reverses the direction of travel, which centre and
            // radius cannot record, so Clockwise is toggled.
            if (t.Det < 0)
                c->Clockwise = c->Clockwise != 0 ? 0 : 1;
        }

        public override int GetGeomID() { return GeomID; }
        public override void Translate(double x, double y) { TranslateGeometry(x, y); }
        public override void Rotate(double x, double y, double angle) { RotateGeometry(x, y, angle); }
        public override void Flip(double x, double y, double mirrorAngleInRadians) { FlipGeometry(x, y, mirrorAngleInRadians); }
        public override void Scale(double factor) { ScaleGeometry(factor); }

        /// <summary>Dilating then eroding a circle by the same amount gives the circle back.</summary>
        public override void ApplyOverUnderCuts(double amount)
        {
        }

        public override unsafe void Reverse()
        {
            // A circle has no start or end to swap, so reversing it only toggles the direction
            // flag.
            Native->Clockwise = Native->Clockwise != 0 ? 0 : 1;
        }

        public override System.Drawing.Drawing2D.GraphicsPath GetGraphicsPath()
        {
            System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath();
            float r = (float)Radius;
            // AddEllipse takes the bounding square, with its corner at the centre minus the radius
            // and a side of twice the radius, narrowed to float.
            path.AddEllipse((float)CentreX - r, (float)CentreY - r, 2 * r, 2 * r);
            return path;
        }

        #endregion

    }
    #endregion
}
