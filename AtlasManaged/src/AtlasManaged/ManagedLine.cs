/*
 * Wraps a native line, reached through m_pMember, as a ManagedGeometry whose kernel members read
 * and write the native end-point fields X1, Y1, X2, Y2 directly. Constructors allocate and
 * initialise the line through ATLAS_API, adopt a pointer or build it from XML, and Dispose deletes
 * or finally releases it. Transforms, Reverse, SetStart/SetEnd and OffsetLineRight move those end
 * points in place. GetLength, AddSegments, GetFieldValues and GetGraphicsPath derive their results
 * from the same points. A managed-only flag records whether the line is common-lined, and
 * DoubleParse is a standalone digit-by-digit parser for decimal text with an optional exponent.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml.Schema;
using System.Xml;
using System.Drawing.Drawing2D;
using System.Globalization;

namespace AtlasManaged
{
    #region ManagedLine
    /// <summary>
    /// C# wrapper class around ATLAS::Line
    /// </summary>
    [Serializable]
    public class ManagedLine : ManagedGeometry
    {
        /// <summary>
        /// The angle comes from the native Line_GetAngle, and OffsetLineRight builds its sideways
        /// shift from it.
        /// </summary>
        public unsafe double GetAngle()
        {
            try
            {
                return ATLAS_API.Line_GetAngle((atlas.Line*)m_pMember);
            }
            finally
            {
            }
        }


        /// <summary>
        /// Constructor etc (helper)
        /// </summary>
        /// <param name="pLine">Pointer to unmanaged line object</param>
        public unsafe ManagedLine(atlas.Line* pLine)
        {
            try
            {
                // Dispose later deletes or finally releases this pointer, so the caller hands the
                // native line over to the wrapper.
                m_pMember = (atlas.Geometry*)pLine;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Constructor etc (helper)
        /// </summary>
        /// <param name="XmlNode">Line XmlNode</param>
        public unsafe ManagedLine(XmlNode XmlNode)
        {
            try
            {
                // m_pMember comes from CreateUnmanaged for the node.
                m_pMember = (atlas.Geometry*)CreateUnmanaged(XmlNode);
            }
            finally
            {
            }
        }

        /// <summary>
        /// Constructor, constructs unmanaged line object from coordinates
        /// </summary>
        /// <param name="startX">x coord of start point</param>
        /// <param name="startY">y coord of start point</param>
        /// <param name="endX">x coord of end point</param>
        /// <param name="endY">y coord of end point</param>
        public unsafe ManagedLine(double startX, double startY, double endX, double endY)
        {
            try
            {
                atlas.Line* ul = (atlas.Line*)ATLAS_API.new_atlas_Line_();

                try
                {
                    // A null allocation leaves m_pMember null, and if initialisation throws, the
                    // raw allocation is deleted before the exception is rethrown.
                    m_pMember = (atlas.Geometry*)(ul != null ? ATLAS_API.atlas_Line__atlas_Line(ul, startX, startY, endX, endY) : null);
                }
                catch
                {
                    ATLAS_API.delete_atlas_Line_(ul);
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
        public unsafe ManagedLine()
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

        #region IXmlSerializable Members

        /// <summary>This method is reserved and should not be used. When 
        /// implementing the IXmlSerializable interface, you should return 
        /// null from this method, and instead, if specifying a custom schema 
        /// is required, apply the System.Xml.Serialization.XmlSchemaProviderAttribute 
        /// to the class.
        /// </summary>
        /// <returns>Return <b>null</b> ().</returns>
        public override XmlSchema GetSchema() { return null; }

        #endregion

        /// <summary>
        /// Builds the value by hand from sign, integer digits, fraction digits and exponent. For
        /// example, "-1.25E-2": the sign is removed, the exponent is -2 and the integer part is 1.
        /// The fraction adds 2×0.1 then 5×0.01 to give 1.25, two ×0.1 steps give 0.0125, and
        /// -0.0125 is returned.
        /// </summary>
        public double DoubleParse(String str)
        {
            // Only a leading minus is stripped; a leading plus is left for int.Parse.
            bool negative = str.StartsWith("-", StringComparison.Ordinal);
            if (negative)
            {
                str = str.Substring(1);
            }
            int exp = 0;
            // The search for "E" is case-sensitive. The text after it, sign included, goes to
            // int.Parse, so "E+03" gives 3 and "E-2" gives -2.
            int expIdx = str.IndexOf("E");
            if (expIdx != -1) // must be e-xx or E+xx 
            {
                String exponentStr = str.Substring(expIdx + 1);
                str = str.Substring(0, expIdx);
                exp = int.Parse(exponentStr);
            }

            String intStr;
            String fracStr = "";
            // Without a decimal point the whole remaining text is the integer part, and the
            // fraction loop does nothing.
            int dpidx = str.IndexOf(".");
            if (dpidx > -1)
            {
                intStr = str.Substring(0, dpidx);
                fracStr = str.Substring(dpidx + 1);
            }
            else
            {
                intStr = str;
            }
            // The integer part goes through int.Parse, so it must be non-empty and fit an int; a
            // string such as ".5" has an empty integer part, and int.Parse throws.
            double num = int.Parse(intStr);
            double exponent10 = .1;
            // Each fraction digit is scaled by the next power of ten and added, so "25" adds 2×0.1
            // then 5×0.01. Zero digits add nothing but still advance the power.
            for (int i = 0; i < fracStr.Length; i++)
            {
                String digit = fracStr.Substring(i, 1);

                if (digit != "0")
                {
                    num = int.Parse(digit) * exponent10 + num;
                }
                exponent10 = exponent10 * .1;

            }
            if (exp < 0)
            {
                exp = -exp;
                #region this results in the exact same fp rounding as .NET D150.
                // If we were to write this with: "for (int xx=0; xx<exp; xx++) {num = num * .1;}"
                // there are miniscule differences.
                int exp2 = 0;
                // Exponents of 8 or more are first applied in blocks of eight multiplications,
                // ((exp − 8) >> 3) + 1 blocks, and single steps finish the rest. For example, exp
                // = 19 runs 2 blocks (16) and then 3 single steps.
                if (exp >= 8)
                    for (uint exp2a = (((uint)((exp - 8) >> 3)) + 1u); exp2a > 0u; exp2a--)
                    {
                        num = num * .1 * .1 * .1 * .1 * .1 * .1 * .1 * .1; // exp=8
                        exp2 = exp2 + 8;
                    }
                for (; exp2 < exp; exp2++)
                {
                    num = num * .1;
                }
                #endregion
            }
            else if (exp > 0)
            {
                #region this results in the exact same fp rounding as .NET D150.
                // If we were to write this with: "for (int xx=0; xx<exp; xx++) {num = num * 10;}"
                // there are miniscule differences.
                int exp2 = 0;
                // Same blocking for positive exponents with ×10; exp = 8 is one block and no
                // single steps.
                if (exp >= 8)
                    for (uint exp2a = (((uint)((exp - 8) >> 3)) + 1u); exp2a > 0u; exp2a--)
                    {
                        num = num * 10 * 10 * 10 * 10 * 10 * 10 * 10 * 10; // exp=8
                        exp2 = exp2 + 8;
                    }
                for (; exp2 < exp; exp2++)
                {
                    num = num * 10;
                }
                #endregion
            }
            // The sign stripped at the start is restored last, so the magnitude is always built
            // from non-negative parts.
            return negative ? -num : num;
        }

        #region BaseClassImplements
        public override void WriteXml(XmlWriter writer, CultureInfo writingCulture)
        {
            // Forwards to the three-argument WriteXml overload, passing false.
            WriteXml(writer, false, writingCulture);
        }

        public override unsafe void Load(XmlNode XmlNode)
        {
            try
            {
                // Overwrites m_pMember with the line built from the node, as the XmlNode
                // constructor does.
                m_pMember = (atlas.Geometry*)CreateUnmanaged(XmlNode);
            }
            finally
            {
            }
        }

        public override void Save(XmlDocument doc)
        {
        }

        public override string GetACDName()
        {
            return "Line";
        }

        /// <summary>
        /// Offset the line along its own infinite line.
        /// </summary>
        /// <param name="distance"></param>
        public unsafe void OffsetLineAlongOwnInfinite(double distance)
        {
            try
            {
                // The shift is done natively on m_pMember, unlike OffsetLineRight, which edits the
                // fields here.
                ATLAS_API.Line_OffsetLineAlongOwnInfinite((atlas.Line*)m_pMember, distance);
            }
            finally
            {
            }
        }

        /// <summary>
        /// Clones this managed object
        /// </summary>
        /// <returns>the clone</returns>
        public override ManagedGeometry Clone()
        {
            ManagedLine newGeom = new ManagedLine();
            CloneProperties(newGeom);
            return newGeom;
        }

        /// <summary>
        /// Get the object as C# graphics path
        /// </summary>
        /// <returns></returns>
        public override System.Drawing.Drawing2D.GraphicsPath GetGraphicsPath()
        {
            System.Drawing.Drawing2D.GraphicsPath grfx = new GraphicsPath();
            // GraphicsPath holds floats, so the double end points are narrowed.
            grfx.AddLine((float)GetStartPointX(), (float)GetStartPointY(), (float)GetEndPointX(), (float)GetEndPointY());
            return grfx;
        }

        /// <summary>
        /// Get the sub-geometries of this geometry in a list.
        /// </summary>
        /// <returns></returns>
        public override System.Collections.Generic.List<ManagedGeometry> GetSubGeometry()
        {
            System.Collections.Generic.List<ManagedGeometry> lGeom = new System.Collections.Generic.List<ManagedGeometry>();
            lGeom.Add(this); //line is not composed from smaller geometries
            return lGeom;
        }
        #endregion

        /// <summary>
        /// On disposal the native line goes to Unmanaged_Line__Delete, and on finalization to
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
                            ATLAS_API.Unmanaged_Line__Delete((atlas.Line*)m_pMember);
                        }
                    }
                    finally
                    {
                        base.Dispose(true);
                    }
                }

                else
                {
                    try
                    {
                        unsafe
                        {
                            ATLAS_API.Unmanaged_Line__FinalRelease((atlas.Line*)m_pMember);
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

        /// <summary>
        /// Held only on the managed wrapper, not in the native line, and not among XmlFieldNames or
        /// GetFieldValues.
        /// </summary>
        bool m_bCommonLined;

        protected ManagedLine(System.Runtime.Serialization.SerializationInfo si, System.Runtime.Serialization.StreamingContext sc) : base(si, sc)
        {
        }

        /// <summary>
        /// Reaches the line through GetGeometry(); the kernel members below use it.
        /// </summary>
        unsafe atlas.Line* Native
        {
            get { return (atlas.Line*)GetGeometry(); }
        }

        internal override unsafe void AddSegments(List<Seg> segments)
        {
            atlas.Line* l = Native;
            // A line contributes one straight segment, from (X1, Y1) to (X2, Y2).
            segments.Add(Seg.Line(l->X1, l->Y1, l->X2, l->Y2));
        }

        /// <summary>
        /// The end points are the native fields themselves, so reads always reflect any in-place
        /// edit.
        /// </summary>
        public override unsafe double GetStartPointX() { return Native->X1; }
        public override unsafe double GetStartPointY() { return Native->Y1; }
        public override unsafe double GetEndPointX() { return Native->X2; }
        public override unsafe double GetEndPointY() { return Native->Y2; }

        public double GetLength()
        {
            double dx = GetEndPointX() - GetStartPointX(), dy = GetEndPointY() - GetStartPointY();
            // Euclidean distance between the end points; for example, (0,0) to (3,4) gives 5.
            return Math.Sqrt(dx * dx + dy * dy);
        }

        /// <summary>Marks the line as lying on another part's edge (cut once for both).</summary>
        public void SetAsCommonLined(bool commonLined)
        {
            m_bCommonLined = commonLined;
        }

        public bool IsFullyCommonLined()
        {
            return m_bCommonLined;
        }

        /// <summary>Moves the line sideways by distance to its right (left for a negative distance).</summary>
        public unsafe void OffsetLineRight(double distance)
        {
            double angle = GetAngle();
            // (sin a, −cos a) is the direction a turned a quarter turn clockwise, so if GetAngle
            // returns 0 the line moves by (0, −distance). Both end points move by the same amount,
            // keeping length and angle.
            double dx = Math.Sin(angle) * distance, dy = -Math.Cos(angle) * distance;
            atlas.Line* l = Native;
            l->X1 += dx;
            l->Y1 += dy;
            l->X2 += dx;
            l->Y2 += dy;
        }

        internal override string[] XmlFieldNames
        {
            // The order is shared with GetFieldValues and NewNative: start X, start Y, end X, end
            // Y.
            get { return new[] { "StartX", "StartY", "EndX", "EndY" }; }
        }

        internal override double[] GetFieldValues()
        {
            return new[] { GetStartPointX(), GetStartPointY(), GetEndPointX(), GetEndPointY() };
        }

        internal override unsafe atlas.Geometry* NewNative(double[] v)
        {
            // v is read in XmlFieldNames order, as the two start coordinates followed by the two
            // end coordinates.
            return (atlas.Geometry*)ATLAS_API.atlas_Line__atlas_Line((atlas.Line*)ATLAS_API.new_atlas_Line_(), v[0], v[1], v[2], v[3]);
        }

        public override void ReadXml(XmlReader reader, CultureInfo readingCulture)
        {
            // The base data is read before the line fields, consuming the reader in that order.
            base.ReadXml(reader, readingCulture);
            ReadXmlFields(reader, readingCulture);
        }

        internal override unsafe void TransformNative(Xform t, double angleDelta)
        {
            atlas.Line* l = Native;
            // The transform writes into the native end-point fields by reference. A line needs no
            // separate length scaling or direction flag, since both are carried by its end points.
            t.Apply(ref l->X1, ref l->Y1);
            t.Apply(ref l->X2, ref l->Y2);
        }

        public override int GetGeomID() { return GeomID; }
        public override void Translate(double x, double y) { TranslateGeometry(x, y); }
        public override void Rotate(double x, double y, double angle) { RotateGeometry(x, y, angle); }
        public override void Flip(double x, double y, double mirrorAngleInRadians) { FlipGeometry(x, y, mirrorAngleInRadians); }
        public override void Scale(double factor) { ScaleGeometry(factor); }

        /// <summary>An open line encloses nothing to dilate or erode.</summary>
        public override void ApplyOverUnderCuts(double amount)
        {
        }

        public override unsafe void Reverse()
        {
            // A line stores no direction apart from its end points, so reversing it is just
            // swapping them.
            atlas.Line* l = Native;
            double x = l->X1, y = l->Y1;
            l->X1 = l->X2;
            l->Y1 = l->Y2;
            l->X2 = x;
            l->Y2 = y;
        }

        public override unsafe void SetStart(Point point)
        {
            // Unlike an arc, which projects the point onto its circle, a line takes the point
            // exactly, so its length and angle change while the end stays.
            Native->X1 = point.X;
            Native->Y1 = point.Y;
        }

        public override unsafe void SetEnd(Point point)
        {
            // The end is set to the point exactly, and the start stays.
            Native->X2 = point.X;
            Native->Y2 = point.Y;
        }

        #endregion

    }
    #endregion
}
