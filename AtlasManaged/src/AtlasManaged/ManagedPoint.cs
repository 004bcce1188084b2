/*
 * Represents a point as a native line whose start and end coordinates are equal. Constructors
 * build that line from a position, from a position offset by an angle and distance, or from XML.
 * The parameterless constructor leaves the native pointer zero for deserialisation.
 * Direction-dependent operations such as Reverse, ApplyOverUnderCuts and Save do nothing, and
 * GetAngle is always 0. The class also has its own parser for decimal strings with an optional "E"
 * exponent, and it disposes native state by one of two routines depending on whether disposal came
 * from user code or the finalizer.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Globalization;
using System.Drawing;
using System.Drawing.Drawing2D;
using ColourScheme;

namespace AtlasManaged
{
    /// <summary>
    /// This class is a place-holder for a line between two identical points.
    /// </summary>
    [Serializable()]
    public partial class ManagedPoint : ManagedGeometry
    {

        #region Line functions to find angle, perp bisector, points on bisector etc

        /// <summary>
        /// A zero-length line has no direction, so the angle is fixed at 0.
        /// </summary>
        public double GetAngle()
        {
            return 0;
        }

        #endregion

        #region IManagedGeometry Members

        public unsafe ManagedPoint(XmlNode XmlNode)
        {
            try
            {
                // If building from XML throws, the catch runs base.Dispose(true) before
                // rethrowing, so the base class cleans up the partly built wrapper.
                m_pMember = (atlas.Geometry *)CreateUnmanaged(XmlNode);

            }
            catch
            {
                base.Dispose(true);
                throw;
            }
        }
        /// <summary>
        /// The point lies dist away from (x, y) along angle, in radians as Math.Cos and Math.Sin
        /// use them. For example, x=1, y=2, angle=0 and dist=3 give (4, 2).
        /// </summary>
        public ManagedPoint(double x, double y, double angle, double dist)
        {
            try
            {
                double newEndPointX = Math.Cos(angle) * dist + x;
                double newEndPointY = Math.Sin(angle) * dist + y;

                unsafe
                {
                    // Memory the size of a native Line comes from the native malloc. If it returns
                    // null, m_pMember is left as a zero pointer instead of an exception being
                    // thrown. _construct receives the same coordinates for both ends.
                    atlas.Line* newPtr = (atlas.Line*)atlas.ApplicationInterface.malloc((uint)sizeof(atlas.Line));
                    if (newPtr != null)
                        m_pMember = (atlas.Geometry*)atlas.ApplicationInterface._construct(newPtr, newEndPointX, newEndPointY, newEndPointX, newEndPointY);
                    else
                        m_pMember = (atlas.Geometry*)0;
                }

            }
            catch
            {
                base.Dispose(true);
                throw;
            }

        }

        public ManagedPoint(double x, double y)
        {
            try
            {
                unsafe
                {
                    // Same as the polar constructor without the offset: a native Line with both
                    // ends at (x, y), or a zero pointer if allocation fails.
                    atlas.Line* newPtr = (atlas.Line*)atlas.ApplicationInterface.malloc((uint)sizeof(atlas.Line));
                    if(newPtr != null)
                        m_pMember = (atlas.Geometry*)atlas.ApplicationInterface._construct(newPtr, x, y, x, y);
                    else
                        m_pMember = (atlas.Geometry*)0;
                }

            }
            catch
            {
                base.Dispose(true);
                throw;
            }
        }

        //We need a default constructor used during deserialisation
        public unsafe ManagedPoint()
        {
            try
            {
                // The wrapper starts with no native object; Load can set one later.
                m_pMember = (atlas.Geometry*)0;
            }
            catch
            {
                base.Dispose(true);
                throw;
            }

        }


        public override XmlSchema GetSchema()
        {
            return null;

        }

        /// <summary>
        /// Parses strings of the form [-]digits[.digits][Edigits] by hand. The text after the first
        /// uppercase "E" is the power of ten, the integer part goes through int.Parse, and each
        /// fractional digit is added in turn at 0.1, 0.01 and so on. The result is then scaled by
        /// the exponent.
        /// </summary>
        public double DoubleParse(string str)
        {
            int e;
            double result;

            // The decimal index is taken before the exponent is cut off, so it stays valid only
            // when "." comes before "E".
            int decimalIndex = str.IndexOf(".");
            string afterDecimal = "";

            e = 0;
            int epos = str.IndexOf("E");
            if (epos != -1)
            {
                string eParse = str.Substring(epos + 1);
                str = str.Substring(0, epos);
                // For example, "1.5E-3" leaves str as "1.5" and sets e to -3.
                e = int.Parse(eParse);
            }
            string beforeDecimal;
            if (decimalIndex > -1)
            {
                beforeDecimal = str.Substring(0, decimalIndex);
                afterDecimal = str.Substring(decimalIndex + 1);
            }
            else
            {
                beforeDecimal = str;
            }
            // The integer part must be non-empty and fit in an int. For example, ".5" gives
            // int.Parse an empty string, which throws.
            result = int.Parse(beforeDecimal);
            // For a negative number, fractional digits are subtracted so they add to the
            // magnitude. For example, "-0.5" gives int.Parse a value of 0, and the sign check
            // still yields -0.5. "-1.25" goes -1, then -1.2, then -1.25.
            bool negative = beforeDecimal.StartsWith("-", StringComparison.Ordinal);
            double afterDecimalMultiple = 0.1;
            int afterDecimalLength = afterDecimal.Length;
            for (int i = 0; i < afterDecimalLength; i++)
            {
                string part = afterDecimal.Substring(i, 1);
                if (part != "0")
                {
                    double digit = int.Parse(part) * afterDecimalMultiple;
                    result = negative ? result - digit : result + digit;
                }
                // Zero digits are skipped, but the multiplier still shrinks so later digits keep
                // their place value.
                afterDecimalMultiple *= 0.1d;
            }
            if (e < 0)
            {
                e = -e;
                int doubleMaxDigits = 0;
                // Large exponents are applied in blocks of eight powers of ten, and the rest one
                // at a time. For example, e=-19 gives raiseCount=(11/8)+1=2, so two
                // multiplications by 1e-8 (covering 16) and then three by 0.1.
                if (e >= 8)
                {
                    uint raiseCount = (uint)((e - 8) / 8 + 1);
                    doubleMaxDigits = (int)raiseCount * 8;

                    for (; 0 < raiseCount; --raiseCount)
                    {
                        result *= 0.1d * 0.1d * 0.1d * 0.1d * 0.1d * 0.1d * 0.1d * 0.1d;
                    }
                }
                if (doubleMaxDigits < e)
                {
                    for (int i = e - doubleMaxDigits; 0 < i; --i)
                    {
                        result = result * 0.1d;
                    }
                }
            }
            else if (e > 0)
            {
                int doubleMaxDigits = 0;
                // Same blocking for positive exponents. For example, e=8 gives raiseCount=1 and
                // doubleMaxDigits=8, so one multiplication by 1e8 and no single steps.
                if (e >= 8)
                {
                    uint raiseCount = (uint)((e - 8) / 8 + 1);
                    doubleMaxDigits = (int)raiseCount * 8;

                    for (; 0 < raiseCount; --raiseCount)
                    {
                        result *= 10d * 10d * 10d * 10d * 10d * 10d * 10d * 10d;
                    }
                }
                if (doubleMaxDigits < e)
                {
                    for (int i = e - doubleMaxDigits; 0 < i; --i)
                    {
                        result = result * 10d;
                    }
                }
            }
            return result;

        }

        public override void WriteXml(XmlWriter writer, CultureInfo writingCulture)
        {
            WriteXml(writer, false, writingCulture);
        }

        public override unsafe void Load(XmlNode XmlNode)
        {
            // m_pMember is replaced by a native object built from the XML node.
            m_pMember = (atlas.Geometry *)CreateUnmanaged(XmlNode);
        }

        public override void Save(XmlDocument doc)
        {
        }

        public override string GetACDName()
        {
            return "Point";
        }

        #endregion

        #region IManagedGeometry Members


        public override void ApplyOverUnderCuts(double amount)
        {
            
        }

        #endregion

        #region IClonable Members

        /// <summary>
        /// The copy comes from the parameterless constructor with a zero pointer, so any native
        /// state it has comes from CloneProperties.
        /// </summary>
        public override ManagedGeometry Clone()
        {
            ManagedPoint l = new ManagedPoint();
            CloneProperties(l);
            return l;
        }

        #endregion

        public override GraphicsPath GetGraphicsPath()
        {
            // The path is a single segment from start to end point, with coordinates narrowed to
            // float. For a point this segment has zero length.
            GraphicsPath path = new GraphicsPath();
            path.AddLine((float)GetStartPointX(), (float)GetStartPointY(),
                         (float)GetEndPointX(),   (float)GetEndPointY());
            return path;
        }


        public override List<ManagedGeometry> GetSubGeometry()
        {
            List<ManagedGeometry> retList = new List<ManagedGeometry>();

            // The point is its own only sub-geometry. The list holds this instance, not a copy.
            retList.Add(this);

            return retList;
        }

        public override void Reverse()
        {
        }

        /// <summary>
        /// Deletes the native resources that this instance is used to manage.
        /// Will also call the Dispose method of the ManagedGeometry class.
        /// </summary>
        /// <param name="disposing">Indicates whether the method was called by user code or
        /// from within the runtimes finalizer.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// The finally block makes base.Dispose run even if the native destroy call throws.
				// The finalizer path below uses ManagedPoint_Done instead of ManagedPoint_Destroy.
				try
				{
					// Dispose of unmanaged resources.
					this.ManagedPoint_Destroy();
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
					this.ManagedPoint_Done();
				}
				finally
				{
					base.Dispose(false);
				}
			}
		}
    }
}
