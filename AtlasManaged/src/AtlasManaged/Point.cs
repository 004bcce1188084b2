using System;
using System.Windows.Forms;
using System.Xml.Schema;
using System.Xml;
using System.Globalization;

namespace AtlasManaged
{
    /// <summary>
    /// Plain value type for 2D coordinates; binary serialization goes through GetObjectData and the
    /// (SerializationInfo, StreamingContext) constructor using the keys "x" and "y".
    /// </summary>
    [Serializable]
    public class Point
    {
        private double m_x;
        private double m_y;

        #region PUBLIC_METHODS
        /// <summary>
        /// Deserialization constructor; the keys read here must match those written in
        /// GetObjectData, or GetDouble throws.
        /// </summary>
        public Point(System.Runtime.Serialization.SerializationInfo si,
                            System.Runtime.Serialization.StreamingContext sc)
        {
            m_x = si.GetDouble("x");
            m_y = si.GetDouble("y");
        }

        public Point(double x, double y)
        {
            m_x = x;
            m_y = y;
        }

        public Point()
        {
            m_x = 0.0;
            m_y = 0.0;
        }

        #region IMPLEMENT_ISERIALIZABLE
        public virtual void GetObjectData(System.Runtime.Serialization.SerializationInfo si,
                                 System.Runtime.Serialization.StreamingContext sc)
        {
            si.AddValue("x", m_x);
            si.AddValue("y", m_y);
        }

        #endregion

        /// <summary>This method is reserved and should not be used. When 
        /// implementing the IXmlSerializable interface, you should return 
        /// null from this method, and instead, if specifying a custom schema 
        /// is required, apply the System.Xml.Serialization.XmlSchemaProviderAttribute 
        /// to the class.
        /// </summary>
        /// <returns>Return <b>null</b> ().</returns>
        public virtual XmlSchema GetSchema() { return null; }

        /// <summary>Reads the Xml of ourself using the given culture.</summary>
        /// <param name="reader">An XmlReader to read us from.</param>
        public virtual void ReadXml(XmlReader reader, CultureInfo readingCulture)
        {
            // Only an element named "Point" is read; any other node leaves the coordinates
            // unchanged and nothing is thrown.
            if (reader.MoveToContent() == XmlNodeType.Element && reader.LocalName == "Point")
            {
                // A missing X or Y attribute gives null here, and double.Parse throws on null; the
                // culture must match the one used when writing.
                m_x = double.Parse(reader["X"], readingCulture);
                m_y = double.Parse(reader["Y"], readingCulture);
            }
        }

        public virtual void WriteXml(XmlWriter writer, CultureInfo writingCulture)
        {
            // Numbers are written with the caller's culture, so a file written with a comma
            // decimal separator must be read back with the same culture.
            writer.WriteAttributeString("X", m_x.ToString(writingCulture));
            writer.WriteAttributeString("Y", m_y.ToString(writingCulture));
        }

        public void Translate(double x, double y)
        {
            m_x += x;
            m_y += y;
        }

        public void Rotate(double x, double y, double angle)
        {
            double sina = Math.Sin(angle);
            double cosa = Math.Cos(angle);
            // Rotation about (x, y) by angle in radians: translate to the pivot, rotate, translate
            // back. Example: (1,0) about (0,0) by pi/2 gives (0,1).
            double newx = m_x * cosa - m_y * sina - cosa * x + sina * y + x;
            double newy = m_y * cosa + m_x * sina - sina * x - cosa * y + y;
            // Both results are computed before assigning, since newy needs the old m_x.
            m_x = newx;
            m_y = newy;
        }

        /// <summary>
        /// Scales about the origin, not about any other point.
        /// </summary>
        public void Scale(double scaleFactor)
        {
            m_x *= scaleFactor;
            m_y *= scaleFactor;
        }

        public double X
        { get { return m_x; } }
        public double Y
        { get { return m_y; } }
        /// <summary>
        /// Squared distance avoids the square root when only comparing distances. Example: (0,0) to
        /// (3,4) gives 25.
        /// </summary>
        public double DistToPointSqr(Point pt)
        {
            double dx = m_x - pt.m_x;
            double dy = m_y - pt.m_y;
            return dx * dx + dy * dy;
        }

        public double DistToPoint(Point pt)
        {
            double d = DistToPointSqr(pt);
            return Math.Sqrt(d);
        }
        /// <summary>
        /// Mirror in the line through (x, y) at angle (radians).
        /// </summary>
        public void Mirror(double x, double y, double angle)
        {
            Xform t = Xform.Mirror(x, y, angle);
            t.Apply(ref m_x, ref m_y);
        }
        #endregion
    }
}
