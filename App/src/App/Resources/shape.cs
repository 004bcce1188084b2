using System.Collections.Generic;
using System.Linq;
using System.Xml;

using App.Editing.Elements;
using App.Importing;
using Transforms;

namespace App.Resources
{
    /// <summary>
    /// A shape, a collection of loops, the first loop being the outer boundary
    /// </summary>
    public sealed class Shape: DrawingEntity
    {
        /// <summary>
        /// Loops[0] is the outer boundary and the others are holes; Area depends on this order.
        /// </summary>
        public List<ClosedLoop> Loops = new List<ClosedLoop>();

        #region << Transformation Methods >>
        public Shape Clone()
        {
            Shape retSeg = new Shape();

            foreach (var loop in this.Loops)
            {
                // Deep copy, so transforming the clone does not move this shape's loops.
                retSeg.Loops.Add(loop.Clone());
            }

            retSeg.CopyFrom(this);

            return retSeg;
        }

        /// <summary>
        /// Translate the shape by the given x, y and z deltas
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="z"></param>
        public override void Translate(double x, double y, double z)
        {
            foreach (var loop in this.Loops)
            {
                loop.Translate(x, y, z);
            }

            base.Translate(x, y, z);
        }

        /// <summary>
        /// Transform by a plane transformation
        /// </summary>
        /// <param name="transformation"></param>
        public override void CollectPoints(PlaneTransform transformation)
        {
            // Transform all of the loops
            foreach (var loop in this.Loops)
            {
                loop.CollectPoints(transformation);
            }

            base.CollectPoints(transformation);
        }

        /// <summary>
        /// Scale this segment by a uniform multiplier
        /// </summary>
        /// <param name="value"></param>
        public override void Scale(double value)
        {
            foreach (var loop in this.Loops)
            {
                loop.Scale(value);
            }

            base.Scale(value);
        }

        public override void MirrorX(double value)
        {
            foreach (var loop in this.Loops)
            {
                loop.MirrorX(value);
            }

            base.MirrorX(value);
        }

        public override void MirrorY(double value)
        {
            foreach (var loop in this.Loops)
            {
                loop.MirrorY(value);
            }

            base.MirrorY(value);
        }

        #endregion

        public override double Area()
        {
            // Outer area minus every hole's area: 100 minus holes of 10 and 5 gives 85. Throws
            // when there are no loops.
            double result = this.Loops[0].Area();
            for (int i = 1; i < this.Loops.Count; i++)
            {
                result -= this.Loops[i].Area();
            }

            return result;
        }

        public override double Length()
        {
            // Total length of every loop, outer and holes, with nothing subtracted.
            double result = 0.0;
            foreach (var loop in this.Loops)
            {
                result += loop.Length();
            }

            return result;
        }

        /// <summary>
        /// The Record to save in the XML File
        /// </summary>
        /// <param name="writer"></param>
        public override void WriteXml(System.Xml.XmlWriter writer)
        {
            //Writes the beginning of the element
            writer.WriteStartElement("Shape");

            //Write suitable attributes
            writer.WriteAttributeString("V", "1");

            // Write some geometry specifics
            WriteCommonAttributes(writer);

            // Write all of the loops out
            writer.WriteStartElement("Loops");
            foreach (var loop in this.Loops)
            {
                writer.WriteStartElement("Loop");
                loop.WriteXml(writer);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();

            //Creates an end for the element
            writer.WriteEndElement();
        }

        /// <summary>
        /// Construct a new Geometry piece from an XML Record
        /// </summary>
        /// <param name="reader"></param>
        /// <returns></returns>
        public override void ReadXml(System.Xml.XmlReader reader)
        {
            //We have few checks here, since it is unlikely the structure we read would be incorrect, though it might
            //be invalid
            string json = reader.GetAttribute("V");

            // Read generic geometry items into the Class
            ReadCommonAttributes(reader);

            // Two reads skip past the Shape start tag and the Loops start tag; the outer loop then
            // runs until the Loops end tag. An empty Loops element is not skipped, so no loop runs.
            reader.Read();
            if (!reader.IsEmptyElement)
            {
                reader.Read();
            }

            while (reader.Name != "Loops")
            {
                reader.Read();

                // Reads loop records until the Loop end tag of the current wrapper.
                while (reader.Name != "Loop")
                {
                   ClosedLoop tempLoop = ClosedLoop.ReadClosedLoop(reader);

                   this.Loops.Add(tempLoop);

                   reader.Read();
                }

                // Moves past the Loop end tag to the next Loop or to the Loops end tag.
                reader.Read();
            }

            // Moves from the Loops end tag, or the empty Loops element, to the Shape end tag.
            reader.Read();
        }

        protected override void UpdateBounds()
        {
            // With no loops the bounds stay at +inf/-inf.
            double num = double.PositiveInfinity;
            double num2 = double.PositiveInfinity;
            double num3 = double.NegativeInfinity;
            double num4 = double.NegativeInfinity;
            foreach (ClosedLoop current in Loops)
            {
                if (current.MinX < num)
                {
                    num = current.MinX;
                }
                if (current.MinY < num2)
                {
                    num2 = current.MinY;
                }
                if (current.MaxX > num3)
                {
                    num3 = current.MaxX;
                }
                if (current.MaxY > num4)
                {
                    num4 = current.MaxY;
                }
            }
            this.CachedMinX = num;
            this.CachedMinY = num2;
            this.CachedMaxX = num3;
            this.CachedMaxY = num4;
        }
    }
}
