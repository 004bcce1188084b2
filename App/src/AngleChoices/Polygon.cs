using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using App.Importing;
using App.Editing.Elements;
using App.Resources;
using Transforms;
using PartEditing;

namespace AngleChoices
{
    /// <summary>
    /// A polygon, a closed collection of segments describing an area
    /// </summary>
    internal sealed class Polygon: ClosedLoop
    {
        /// <summary>
        /// Edges are in path order: Reverse and GetVertices rely on each edge's End meeting the
        /// next edge's Start.
        /// </summary>
        public System.Collections.Generic.List<Segment> Edges = new System.Collections.Generic.List<Segment>();

        #region << GUI Methods >>

        public void AddShape(LineSegment2 line)
        {
            this.Edges.Add(line);
        }

        public void AddArc(ArcPrimitive arc)
        {
            this.Edges.Add(arc);
        }

        public void AddSegment(Segment segment)
        {
            this.Edges.Add(segment);
        }

        /// <summary>
        /// Get a cloned copy of the polygon
        /// </summary>
        /// <returns></returns>
        public Polygon Clone5()
        {
            Polygon retpoly = new Polygon();

            // And all path elements
            foreach (Segment piece in this.Edges)
            {
                // Deep-copies every edge so the clone can be transformed without changing this
                // polygon.
                retpoly.Edges.Add(piece.Clone());
            }

            retpoly.CopyFrom(this);

            return retpoly;
        }

        #endregion

        #region << Transformation Methods >>
        public override void Translate(double x, double y, double z)
        {
            foreach (Segment piece in Edges)
            {
                piece.Translate(x, y, z);
            }

            base.Translate(x, y, z);
        }

        public override void CollectPoints(PlaneTransform transform)
        {
            foreach (Segment piece in Edges)
            {
                piece.CollectPoints(transform);
            }

            base.CollectPoints(transform);
        }

        /// <summary>
        /// Scale this piece by a uniform multiplier
        /// </summary>
        /// <param name="value"></param>
        public override void Scale(double value)
        {
            foreach (Segment piece in Edges)
            {
                piece.Scale(value);
            }

            base.Scale(value);
        }

        public override void MirrorX(double value)
        {
            foreach (Segment piece in Edges)
            {
                piece.MirrorX(value);
            }

            base.MirrorX(value);
        }

        public override void MirrorY(double value)
        {
            foreach (Segment piece in Edges)
            {
                piece.MirrorY(value);
            }

            base.MirrorY(value);
        }

        #endregion

        public override void Reverse()
        {
            foreach (Segment piece in Edges)
            {
                piece.Reverse();
            }

            // Reversing each edge and then the order of the list together make the path run the
            // other way while staying connected.
            this.Edges.Reverse();
        }

        public override double Area()
        {
            // The result is the plain sum of each edge's Area, so the sign depends on how the
            // edges define their area.
            double result = 0.0;
            foreach (Segment piece in Edges)
            {
                result += piece.Area();
            }

            return result;
        }

        public override double Length()
        {
            double result = 0.0;
            foreach (Segment piece in Edges)
            {
                result += piece.Length();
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
            writer.WriteStartElement("Polygon");

            //Write suitable attributes
            writer.WriteAttributeString("V", "1");

            // Write some geometry specifics
            WriteCommonAttributes(writer);

            //And all path elements
            foreach (Segment piece in this.Edges)
            {
                piece.WriteXml(writer);
            }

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
            bool isEmpty = reader.IsEmptyElement;

            // Read generic geometry items into the Class
            ReadCommonAttributes(reader);

            // Steps from the Polygon start tag to the first segment; segments are read until the
            // Polygon end tag. A polygon saved as an empty element has no segments to read.
            if (isEmpty)
            {
                return;
            }

            reader.Read();

            while (reader.Name != "Polygon")
            {
                Segment piece = Segment.ReadPrimitive2(reader);

                this.Edges.Add(piece);

                reader.Read();
            }
        }

        protected override void UpdateBounds()
        {
            // With no edges the bounds stay at +inf/-inf.
            double l = double.PositiveInfinity;
            double m = double.PositiveInfinity;
            double n = double.NegativeInfinity;
            double o = double.NegativeInfinity;

            foreach (Segment piece in Edges)
            {
                if (piece.MinX < l)
                {
                    l = piece.MinX;
                }
                if (piece.MinY < m)
                {
                    m = piece.MinY;
                }
                if (piece.MaxX > n)
                {
                    n = piece.MaxX;
                }
                if (piece.MaxY > o)
                {
                    o = piece.MaxY;
                }
            }
            CachedMinX = l;
            CachedMinY = m;
            CachedMaxX = n;
            CachedMaxY = o;
        }

        /// <summary>
        /// Get the path geometry as a list of nodes, or null when the path holds an arc
        /// </summary>
        /// <returns></returns>
        internal List<Vertex2> GetVertices()
        {
            List<Vertex2> points = new List<Vertex2>();

            // Go through the primitives and add their starts, arcs are not supported

            foreach (var primitive in this.Edges)
            {
                // Any arc makes the whole result null, so callers must check for null before using
                // the vertices.
                if (primitive is ArcPrimitive)
                {
                    return null;
                }

                // Vertices are taken from each edge's Start; Z is always set to 0.
                points.Add(new Vertex2(primitive.Start.X, primitive.Start.Y, 0.0));
            }

            // Add the last point
            Segment last = this.Edges.Last();
            points.Add(new Vertex2(last.End.X, last.End.Y, 0.0));

            return points;
        }

    }
}
