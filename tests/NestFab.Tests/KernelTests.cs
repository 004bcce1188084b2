/*
 * Tests the managed geometry kernel on small hand-built shapes: their area and bounds when arcs
 * are part of the outline, rotation, translation and mirroring, growing an outline by a spacing,
 * cutting it at an x limit, overlap tests, and an XML write and read back. The two helpers build
 * fresh polygons for each test, so no test shares geometry or state with another. Most checks
 * compare doubles to 9 decimal places, while the grown outline is compared to 6.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;
using AtlasManaged;
using Xunit;

namespace NestFab.Tests
{
    public class KernelTests
    {
        // A 10 x 10 square whose top side is a half circle about (5, 10): bulging out when the arc
        // runs counterclockwise (convex), cut into the square when it runs clockwise.
        static ManagedPolygon SquareWithArcTop(bool convex)
        {
            // The members chain end to start, (0,0) to (10,0) to (10,10), then the arc back to
            // (0,10) and a line down to (0,0). The loop is closed and runs counterclockwise.
            ManagedPolygon polygon = new ManagedPolygon();
            polygon.AddMember(new ManagedLine(0, 0, 10, 0));
            polygon.AddMember(new ManagedLine(10, 0, 10, 10));
            // The arc runs from (10,10) to (0,10) about (5,10) with radius 5. The flag picks which
            // side of the chord it bulges to.
            polygon.AddMember(new ManagedArc(10, 10, 0, 10, 5, 10, 5, convex));
            polygon.AddMember(new ManagedLine(0, 10, 0, 0));
            return polygon;
        }

        static ManagedPolygon Square(double x, double y, double side)
        {
            // The rectangle's corner is (x, y), as the (2,3) reference point in the rotation test
            // shows. The polygon clone turns it into line members, which the overlap and clip
            // calls work on.
            return new ManagedRectangle(x, y, side, side).GetPolygonClone();
        }

        [Fact]
        public void ArcCountsInBoundsAndArea()
        {
            ManagedPolygon bulge = SquareWithArcTop(true);
            // Half of a radius 5 disc is π·25/2 = 12.5π, so the bulge adds about 39.27 to the
            // square's 100. MaxY of 15 shows the bounds follow the arc's top, not just its end
            // points.
            Assert.Equal(100 + Math.PI * 12.5, bulge.Area, 9);
            Assert.Equal(15, bulge.MaxY, 9);
            Assert.Equal(10, bulge.Width, 9);
            Assert.Equal(15, bulge.Height, 9);

            ManagedPolygon notch = SquareWithArcTop(false);
            // The clockwise arc removes the same half disc, about 100 − 39.27 = 60.73. The top
            // edge stays at y 10.
            Assert.Equal(100 - Math.PI * 12.5, notch.Area, 9);
            Assert.Equal(10, notch.MaxY, 9);
            // (5,8) is 2 from the arc's centre, inside the cut-away half disc, so it is outside
            // the notch. (5,14) is 4 from the centre, under the bulge, so it is inside.
            Assert.False(notch.PointInside(5, 8));
            Assert.True(bulge.PointInside(5, 14));
        }

        [Fact]
        public void RotateAndTranslateCarryReferencePointAndAngle()
        {
            ManagedRectangle rect = new ManagedRectangle(2, 3, 4, 1);
            Assert.Equal(2, rect.GetReferencePoint().X, 9);
            Assert.Equal(3, rect.GetReferencePoint().Y, 9);

            // The rectangle spans x 2..6 and y 3..4. A quarter turn about the origin maps (x,y) to
            // (−y,x), giving x −4..−3 and y 2..6. The shift by (1,1) then gives x −3..−2 and y
            // 3..7, and the corner (2,3) becomes (−2,3).
            rect.Rotate(0, 0, Math.PI / 2);
            rect.Translate(1, 1);
            Assert.Equal(-2, rect.GetReferencePoint().X, 9);
            Assert.Equal(3, rect.GetReferencePoint().Y, 9);
            Assert.Equal(Math.PI / 2, rect.Angle, 9);
            Assert.Equal(-3, rect.MinX, 9);
            Assert.Equal(7, rect.MaxY, 9);

            // A clone keeps the reference point, angle and id, and a further turn adds to the angle.
            ManagedGeometry clone = rect.Clone();
            // Turning about its own reference point leaves that point at (−2,3) and adds π/4 to
            // the angle. The original's angle staying π/2 shows the clone does not share that
            // state.
            clone.Rotate(clone.GetReferencePoint().X, clone.GetReferencePoint().Y, Math.PI / 4);
            Assert.Equal(rect.GetGeomID(), clone.GetGeomID());
            Assert.Equal(3 * Math.PI / 4, clone.Angle, 9);
            Assert.Equal(-2, clone.GetReferencePoint().X, 9);
            Assert.Equal(Math.PI / 2, rect.Angle, 9);
        }

        [Fact]
        public void MirrorReversesArcsAndKeepsArea()
        {
            ManagedArc arc = new ManagedArc(0, Math.PI / 2, 0, 0, 1);
            // Flip takes a point and the angle of the mirror line. Here the line is the y axis, so
            // x becomes −x. A mirror reverses the turning sense, so the convex flag goes false.
            arc.Flip(0, 0, Math.PI / 2);
            Assert.False(arc.IsConvex);
            Assert.Equal(-1, arc.GetStartPointX(), 9);
            Assert.Equal(1, arc.GetEndPointY(), 9);
            Assert.Equal(-Math.PI / 2, arc.OffsetAngle, 9);

            ManagedPolygon polygon = SquareWithArcTop(true);
            // Mirroring in the x axis sends the bulge's top at y 15 to −15. The area is still 100
            // + 12.5π, so the arc stays a bulge and does not become a notch.
            polygon.Flip(0, 0, 0);
            Assert.Equal(100 + Math.PI * 12.5, polygon.Area, 9);
            Assert.Equal(-15, polygon.MinY, 9);
        }

        [Fact]
        public void OffsetClipAndOverlapFollowTheOutline()
        {
            // An L (10 x 10 less its 5 x 5 top-right quarter) grown by 1: the sides move out by 1,
            // the five outer corners get quarter circles, the inner corner loses a 1 x 1 square.
            ManagedPolygon ell = new ManagedPolygon();
            // The L's six corners in counterclockwise order. The modulo joins the last corner back
            // to the first.
            double[] x = { 0, 10, 10, 5, 5, 0 }, y = { 0, 0, 5, 5, 10, 10 };
            for (int i = 0; i < 6; i++)
                ell.AddMember(new ManagedLine(x[i], y[i], x[(i + 1) % 6], y[(i + 1) % 6]));
            ManagedGeometry spaced = ManagedGeometricAlgorithms.CreateSpacedGeometry(ell, 1);
            // The L covers 75 and its 40 long outline moves out by 1, adding 40. The five convex
            // corners add quarter circles of radius 1, 5π/4 in all, and the overlap at the inner
            // corner (5,5) takes off 1.
            Assert.Equal(75 + 40 + 5 * Math.PI / 4 - 1, spaced.Area, 6);
            Assert.Equal(-1, spaced.MinX, 9);
            Assert.Equal(11, spaced.MaxY, 9);
            // At the inner corner the sides x 5 and y 5 move to x 6 and y 6, so (5.5,5.5) is now
            // covered and (6.5,6.5) is not.
            Assert.True(spaced.PointInside(5.5, 5.5));
            Assert.False(spaced.PointInside(6.5, 6.5));

            List<ManagedGeometry> clipped = new List<ManagedGeometry>();
            // The square is cut at x 4 and the lower limit lies far to the left, so 4 × 10 = 40 is
            // kept.
            ManagedGeometricAlgorithms.GetXBoundedGeom(Square(0, 0, 10), -1e14, 4, clipped);
            Assert.Equal(40, clipped[0].Area, 9);

            // A corner overlap counts, and so does a square lying wholly inside without any
            // crossing edges. A square starting at x 11 leaves a gap of 1 and does not count.
            Assert.True(ManagedGeometricAlgorithms.DoIntersect(Square(0, 0, 10), Square(9, 9, 5)));
            Assert.True(ManagedGeometricAlgorithms.DoIntersect(Square(0, 0, 10), Square(2, 2, 1)));
            Assert.False(ManagedGeometricAlgorithms.DoIntersect(Square(0, 0, 10), Square(11, 0, 5)));
        }

        [Fact]
        public void XmlRoundTripKeepsShapeAndProperties()
        {
            ManagedGroup group = new ManagedGroup();
            group.AddMember(SquareWithArcTop(true));
            group.AddMember(new ManagedCircle(20, 5, 2));
            // Quantity, id and a 0.5 turn are set so the round trip can be checked for more than
            // the shape.
            group.Quantity = 7;
            group.GeomID = 4242;
            group.Rotate(0, 0, 0.5);

            StringWriter text = new StringWriter();
            using (XmlWriter writer = XmlWriter.Create(text))
            {
                // The element is named after the runtime type, which CreateByName reads back to
                // build the same class before ReadXml fills it.
                writer.WriteStartElement(group.GetType().ToString());
                group.WriteXml(writer, CultureInfo.InvariantCulture);
                writer.WriteEndElement();
            }

            ManagedGeometry read;
            using (XmlReader reader = XmlReader.Create(new StringReader(text.ToString())))
            {
                reader.MoveToContent();
                read = ManagedGeometry.CreateByName(reader.LocalName);
                read.ReadXml(reader, CultureInfo.InvariantCulture);
            }
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(text.ToString());
            // This is the second read path, the ManagedGroup constructor on the parsed element.
            // The loop below holds both copies to the same checks.
            ManagedGroup loaded = new ManagedGroup(doc.DocumentElement);

            foreach (ManagedGeometry copy in new[] { read, loaded })
            {
                Assert.Equal(group.Area, copy.Area, 9);
                Assert.Equal(group.MaxY, copy.MaxY, 9);
                Assert.Equal(4242, copy.GetGeomID());
                Assert.Equal(7, copy.Quantity);
                Assert.Equal(0.5, copy.Angle, 12);
                Assert.Equal(group.GetReferencePoint().X, copy.GetReferencePoint().X, 12);
            }
        }
    }
}
