using System;
using System.Linq;
using System.Xml;
using System.Windows.Threading;
using System.Globalization;
using App.Editing.Elements;
using Transforms;


namespace Geometry
{
    /// <summary>
    /// This is the primary Point class, used for Shapes, and everything else
    /// </summary>
    public class Point2: DrawingEntity
    {
        public double X;
        public double Y;
        public double Z;

        public Point2(double x, double y, double z)
        {
            this.X = x;
            this.Y = y;
            this.Z = z;
        }

        /// <summary>
        /// Construct a point from a Start point, radius, and angle
        /// </summary>
        /// <param name="startX"></param>
        /// <param name="startY"></param>
        /// <param name="radius"></param>
        /// <param name="angle"></param>
        public Point2(double startX, double startY, double radius, double angle)
        {
            // Angle is in radians, measured from the +X axis: start (1,2), radius 2 and angle pi/2
            // give (1,4).
            this.X = startX + (radius * Math.Cos(angle));
            this.Y = startY + (radius * Math.Sin(angle));
            this.Z = 0;
        }

        /// <summary>
        /// Construct a point from a previous point
        /// </summary>
        /// <param name="original"></param>
        public Point2(Point2 original)
        {
            this.X = original.X;
            this.Y = original.Y;
            this.Z = original.Z;

            // CopyFrom also copies the base DrawingEntity state after the coordinates are set.
            this.CopyFrom(original);
        }

        internal Point2() { }

        public Point2 Clone()
        {
            return new Point2(this);
        }

        #region << Calculation Methods >>

        /// <summary>
        /// Calculate the distance from Me to a Point
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        public double DistanceTo(Point2 point)
        {
            // Includes Z, unlike Vertex2.Distance2D, which uses only X and Y.
            double dx = this.X - point.X;
            double dy = this.Y - point.Y;
            double dz = this.Z - point.Z;

            return Math.Sqrt(dx * dx + dy * dy + dz * dz);
        }

        /// <summary>
        /// Skips the square root, so use it when only comparing distances.
        /// </summary>
        public double SquaredDistanceTo(Point2 point)
        {
            double dx = this.X - point.X;
            double dy = this.Y - point.Y;
            double dz = this.Z - point.Z;

            return dx * dx + dy * dy + dz * dz;
        }

        public double AngleTo(Point2 point)
        {
            // Result in radians in [-pi, pi]; the Z value is ignored.
            return Math.Atan2(point.Y - this.Y, point.X - this.X);
        }

        #endregion

        #region <<Transformation Methods>>

        public override void Translate(double newX, double newY, double newZ)
        {
            this.X += newX;
            this.Y += newY;
            this.Z += newZ;

            base.Translate(newX, newY, newZ);
        }

        /// <summary>
        /// Rotates this point in place with the given plane transform.
        /// </summary>
        public override void CollectPoints(PlaneTransform transformation)
        {
            // Transform the Start point
            transformation.Apply(this);

            base.CollectPoints(transformation);
        }

        /// <summary>
        /// Scales about the origin (0,0); Z is left unchanged, even though Translate does move Z.
        /// </summary>
        public override void Scale(double value)
        {
            this.X *= value;
            this.Y *= value;

            base.Scale(value);
        }

        public override void MirrorX(double value)
        {
            // Reflect across Y Axis so mirror vertically
            double dx = this.X - value;
            // Reflects across the vertical line x = value: X 7 with value 5 gives 3.
            this.X = value - dx;

            base.MirrorX(value);
        }

        public override void MirrorY(double value)
        {
            double dy = this.Y - value;
            this.Y = value - dy;

            base.MirrorY(value);
        }

        public override void Reverse()
        {
            // Nothing happens on reversal
        }

        public override double Area()
        {
            return 0.0;
        }

        /// <summary>
        /// A point has no extent, so it adds nothing to cut length or area sums.
        /// </summary>
        public override double Length()
        {
            return 0.0;
        }
        #endregion

        public override void WriteXml(System.Xml.XmlWriter writer)
        {
            //Writes the beginning of the element
            writer.WriteStartElement("Point");

            //Write suitable attributes
            writer.WriteAttributeString("V", "1");

            // Write some geometry specifics
            WriteCommonAttributes(writer);

            // Invariant culture keeps the decimal point as '.', so a file saved on one locale
            // reads back on another.
            writer.WriteAttributeString("X", this.X.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("Y", this.Y.ToString(CultureInfo.InvariantCulture));

            //Creates an end for the element
            writer.WriteEndElement();
        }

        public override void ReadXml(System.Xml.XmlReader reader)
        {
            // This takes an XMLReader that has its position set at the Node start

            // Now that we're at the start, rip the values from the points
            string json = reader.GetAttribute("V");

            // Read generic geometry items into the Class
            ReadCommonAttributes(reader);

            // Start
            string text = reader.GetAttribute("X");
            string text2 = reader.GetAttribute("Y");
            string text3 = reader.GetAttribute("Radius");

            // Parsing uses the same invariant culture as the writer; a missing or malformed X or Y
            // attribute throws here.
            this.X = double.Parse(text, CultureInfo.InvariantCulture);
            this.Y = double.Parse(text2, CultureInfo.InvariantCulture);
            // Z is not saved, so it is always 0 after loading.
            this.Z = 0;
        }

        protected override void UpdateBounds()
        {
            CachedMinX = this.X;
            CachedMinY = this.Y;
            CachedMaxX = this.X;
            CachedMaxY = this.Y;
        }

        public override string ToString()
        {
            return this.X.ToString(CultureInfo.InvariantCulture) + "," + this.Y.ToString(CultureInfo.InvariantCulture) + "," + this.Z.ToString(CultureInfo.InvariantCulture);
        }
    }
}
