/*
 * Decides whether points lie inside closed loops and parts by summing winding numbers.
 * WindingNumber screens by bounding box, handles circles by radius, and for polygons adds up
 * per-edge counts from LineWinding and ArcWinding. Each of these counts crossings of a ray from
 * the point toward +x, adding +1 when the edge crosses going up and -1 going down. IsInsideRegion
 * combines an external loop with its holes, and ContainsShape tests a single sample point of an
 * inner loop. GetPointSide and SignedArea2 supply the orientation test, which the proximity checks
 * also use.
 */
using App.Nesting;
using App.Importing;
using AngleChoices;
using App.Resources;
using App.Editing.Elements;
using App.CadControls;
using System;

namespace Geometry
{
    static class RegionContainment
    {
        /// <summary>
        /// Samples one point on the inner loop and reports containment when that point winds
        /// positively in the outer loop. The answer rests on that one point alone.
        /// </summary>
        internal static bool ContainsShape(ClosedLoop outer, ClosedLoop inner)
        {
            Point2 point = null;
            if (inner as Circle != null)
            {
                Circle circle = inner as Circle;
                // This is the rightmost point of the circle. WindingNumber's circle test is
                // strict, so a circle concentric with an outer circle of the same radius is not
                // contained.
                point = new Point2(circle.Center.X + circle.Radius, circle.Center.Y, 0.0);
            }
            else if (inner as Polygon != null)
            {
                Polygon polygon = inner as Polygon;
                // Uses the start of the first edge, so the polygon must have at least one edge or
                // the indexing throws.
                point = new Point2(polygon.Edges[0].Start.X, polygon.Edges[0].Start.Y, 0.0);
            }
            else
            {
                throw new NotSupportedException("Not a circle or a polygon");
            }
            return WindingNumber(outer, point, false) > 0;
        }

        /// <summary>
        /// Returns 1 when the point is inside the external loop and inside none of the internal
        /// loops, otherwise 0. A null point, or one outside the inclusive bounding box, gives 0 at
        /// once.
        /// </summary>
        internal static int IsInsideRegion(Part2 part, Point2 point)
        {
            if (point == null)
            {
                return 0;
            }
            if ((point.X >= part.MinX) && (point.X <= part.MaxX))
            {
                if ((point.Y >= part.MinY) && (point.Y <= part.MaxY))
                {
                    // Only a positive count means inside, so a loop whose edges sum to zero or
                    // less around the point does not contain it.
                    int num = WindingNumber(part.ExternalLoop, point, false);
                    if (num > 0)
                    {
                        // Any internal loop that contains the point puts it in a hole, and the
                        // first such loop ends the scan.
                        foreach (ClosedLoop current in part.InternalLoops)
                        {
                            int num2 = WindingNumber(current, point, false);
                            if (num2 > 0)
                            {
                                return 0;
                            }
                        }
                        return 1;
                    }
                    return 0;
                }
            }
            return 0;
        }

        /// <summary>
        /// Returns 0 for a null point or one outside the loop's inclusive bounding box. A circle
        /// gives 1 when the point is strictly inside and 0 otherwise, and negate is not applied to
        /// it. A polygon returns the sum of its edge counts, negated on request.
        /// </summary>
        internal static int WindingNumber(ClosedLoop loop, Point2 point, bool negate = false)
        {
            if (point == null)
            {
                return 0;
            }
            if ((point.X < loop.MinX) || (point.X > loop.MaxX) || (point.Y < loop.MinY) || (point.Y > loop.MaxY))
            {
                return 0;
            }
            if (loop as Circle != null)
            {
                Circle circle = loop as Circle;
                if (point.DistanceTo(circle.Center) < circle.Radius)
                {
                    return 1;
                }
                return 0;
            }
            Polygon polygon = loop as Polygon;
            int num = 0;
            int count = polygon.Edges.Count;
            // num2 is reset for each edge, so an edge that is neither a line nor an arc adds 0.
            for (int i = 0; i < count; i++)
            {
                int num2 = 0;
                Segment segment = polygon.Edges[i];
                LineSegment2 line = segment as LineSegment2;
                if (line != null)
                {
                    if (LineWinding(line, point, out num2))
                    {
                        return 0;
                    }
                }
                else
                {
                    ArcPrimitive arc = segment as ArcPrimitive;
                    if (arc != null && ArcWinding(arc, point, out num2))
                    {
                        return 0;
                    }
                }
                num += num2;
            }
            if (negate)
            {
                num = -num;
            }
            return num;
        }

        /// <summary>
        /// Applies a half-open crossing rule. An upward edge adds +1 when the point is strictly
        /// left of it, a downward edge adds -1 when the point is right of it or on it, and
        /// horizontal edges add 0. Example with the square (0,0),(10,0),(10,10),(0,10) and point
        /// (5,5): the edge going up at x=10 has the point on its left and adds +1; the edge going
        /// down at x=0 also has it on its left and adds 0; the total is 1.
        /// </summary>
        private static bool LineWinding(LineSegment2 line, Point2 point, out int winding)
        {
            winding = 0;
            // Counting py from the lower y inclusive to the upper y exclusive means a vertex where
            // one edge ends and the next starts is counted only once.
            if (line.Start.Y < line.End.Y)
            {
                if (point.Y >= line.Start.Y && point.Y < line.End.Y && GetPointSide(point, line.Start.X, line.Start.Y, line.End.X, line.End.Y) == RegionContainment.PointSide.Left)
                {
                    winding = 1;
                }
                return false;
            }
            if (line.End.Y < line.Start.Y && point.Y >= line.End.Y && point.Y < line.Start.Y && GetPointSide(point, line.Start.X, line.Start.Y, line.End.X, line.End.Y) != RegionContainment.PointSide.Left)
            {
                winding = -1;
            }
            return false;
        }
        /// <summary>
        /// Left means counter-clockwise from the directed line (x1,y1)-(x2,y2) with y up; only an
        /// area of exactly zero is Collinear.
        /// </summary>
        internal static RegionContainment.PointSide GetPointSide(Point2 point, double x1, double y1, double x2, double y2)
        {
            double num = SignedArea2(x1, y1, x2, y2, point.X, point.Y);
            if (num < 0.0)
            {
                return RegionContainment.PointSide.Right;
            }
            if (num > 0.0)
            {
                return RegionContainment.PointSide.Left;
            }
            return RegionContainment.PointSide.Collinear;
        }
        /// <summary>
        /// Returns half the cross product of the vectors from the third point to the first two,
        /// which is the signed triangle area. It is positive when the three points run
        /// counter-clockwise with y up. Example: (0,0),(1,0),(0,1) gives ((0)(-1) - (-1)(1))·0.5 =
        /// 0.5.
        /// </summary>
        internal static double SignedArea2(double x1, double y1, double x2, double y2, double x3, double y3)
        {
            return ((x1 - x3) * (y2 - y3) - (y1 - y3) * (x2 - x3)) * 0.5;
        }
        /// <summary>
        /// Computes an arc's count for the same rightward ray as LineWinding: +1 for an upward
        /// crossing, -1 for a downward one, and 0 for no crossing or a pair that cancels. The arc
        /// is first sorted into one of 16 cases by its direction, by which side of the centre each
        /// endpoint lies on and by which endpoint is lower. Each case then tests where the point
        /// sits relative to the arc and its circle.
        /// </summary>
        private static bool ArcWinding(ArcPrimitive arc, Point2 point, out int winding)
        {
            winding = 0;
            double px = point.X;
            double py = point.Y;
            double radius = arc.Radius;
            bool convex = arc.Convex;
            // This is the leftmost X of the arc. A point left of it lies left of the whole arc, so
            // only whether py falls between the endpoint Ys decides its count.
            double minX = arc.MinX;
            // An endpoint whose X equals the centre's counts as right of the centre, because the
            // test is strict.
            bool isNeg = arc.Start.X < arc.Center.X;
            bool isNeg2 = arc.End.X < arc.Center.X;
            int arccase = 0;
            // The tables read a convex arc as turning counter-clockwise (y up) from Start to End
            // and a non-convex one clockwise. Cases 1–8 are convex, in pairs: both endpoints left,
            // both right, Start left and End right, then Start right and End left. Each pair is
            // split by whether Start is lower than End.
            if (convex)
            {
                if (isNeg & isNeg2)
                {
                    if (arc.Start.Y < arc.End.Y)
                    {
                        arccase = 1;
                    }
                    else
                    {
                        arccase = 2;
                    }
                }
                else if (!isNeg && !isNeg2)
                {
                    if (arc.Start.Y < arc.End.Y)
                    {
                        arccase = 3;
                    }
                    else if (arc.Start.X == arc.Center.X && arc.End.X == arc.Center.X)
                    {
                        arccase = 2;
                    }
                    else
                        arccase = 4;
                }
                else if (isNeg && !isNeg2)
                {
                    if (arc.Start.Y < arc.End.Y)
                    {
                        arccase = 5;
                    }
                    else if (arc.End.X == arc.Center.X)
                    {
                        arccase = 2;
                    }
                    else
                        arccase = 6;
                }
                else if (!isNeg & isNeg2)
                {
                    if (arc.Start.Y < arc.End.Y)
                    {
                        arccase = 7;
                    }
                    else if (arc.Start.X == arc.Center.X)
                    {
                        arccase = 2;
                    }
                    else
                        arccase = 8;
                }
            }
            else
            {
                // Non-convex arcs take cases 9–16 in the same order. An arc with an endpoint on
                // the centre's vertical whose clockwise path lies on the left half is moved to
                // case 9.
                if (isNeg & isNeg2)
                {
                    if (arc.Start.Y < arc.End.Y)
                    {
                        arccase = 9;
                    }
                    else
                        arccase = 10;
                }
                else if (!isNeg && !isNeg2)
                {
                    if (arc.Start.Y < arc.End.Y)
                    {
                        if (arc.Start.X == arc.Center.X && arc.End.X == arc.Center.X)
                        {
                            arccase = 9;
                        }
                        else
                            arccase = 11;
                    }
                    else
                        arccase = 12;
                }
                else if (isNeg && !isNeg2)
                {
                    if (arc.Start.Y < arc.End.Y)
                    {
                        if (arc.End.X == arc.Center.X)
                        {
                            arccase = 9;
                        }
                        else
                            arccase = 13;
                    }
                    else
                        arccase = 14;
                }
                else if (!isNeg & isNeg2)
                {
                    if (arc.Start.Y < arc.End.Y)
                    {
                        if (arc.Start.X == arc.Center.X)
                        {
                            arccase = 9;
                        }
                        else
                            arccase = 15;
                    }
                    else
                        arccase = 16;
                }
            }

            // Cases 4–8, 11 and 13–16 share one shape. A point left of minX counts by the endpoint
            // Y span alone. A point inside the circle counts by which side of the endpoints its Y
            // lies on. A point outside the circle counts only if it is left of the centre and
            // within the span, and any other point adds 0.
            switch (arccase)
            {
                // Convex, both endpoints left, Start lower: the arc goes the long way through the
                // right half and leaves a gap on the left. A point left of the centre in the gap's
                // Y range adds +1, as does any point inside the circle, because the ray meets only
                // the upward right side; other points add 0.
                case 1:
                    if (px < arc.Center.X)
                    {
                        if (py >= arc.Start.Y && py < arc.End.Y)
                        {
                            winding = 1;
                        }
                        else if (Distance(arc.Center.X, arc.Center.Y, px, py) < radius)
                        {
                            winding = 1;
                        }
                    }
                    else if (Distance(arc.Center.X, arc.Center.Y, px, py) < radius)
                    {
                        winding = 1;
                    }
                    break;
                // Convex, both endpoints left, Start higher: the short arc runs down the left
                // half. Within its Y range, a point left of the arc adds -1, while a point inside
                // the circle or right of the centre lies right of the arc and adds 0.
                case 2:
                    if (py >= arc.End.Y && py < arc.Start.Y)
                    {
                        if (px > arc.Center.X)
                        {
                            return false;
                        }
                        if (px < minX)
                        {
                            winding = -1;
                        }
                        else if (Distance(arc.Center.X, arc.Center.Y, px, py) > radius)
                        {
                            winding = -1;
                        }
                    }
                    break;
                // Convex, both right, Start lower: the short arc runs up the right half. Example
                // with centre (0,0), Start (1,0), End (0,1): point (0.5,0.5) is in the Y range and
                // 0.71 from the centre, so it adds +1; point (2,0.5) is outside the circle and not
                // left of minX, so it adds 0.
                case 3:
                    if (py >= arc.Start.Y && py < arc.End.Y)
                    {
                        if (px < minX)
                        {
                            winding = 1;
                        }
                        else if (Distance(arc.Center.X, arc.Center.Y, px, py) < radius)
                        {
                            winding = 1;
                        }
                    }
                    break;
                // Convex, both right, Start higher: the arc goes the long way round and leaves a
                // gap on the right. Points in the gap's Y range meet only the downward left side,
                // while points inside the circle outside that range meet only the upward right
                // side.
                case 4:
                    if (px < minX)
                    {
                        if (py >= arc.End.Y && py < arc.Start.Y)
                        {
                            winding = -1;
                        }
                    }
                    else if (Distance(arc.Center.X, arc.Center.Y, px, py) < radius)
                    {
                        if (py < arc.End.Y || py >= arc.Start.Y)
                        {
                            winding = 1;
                        }
                    }
                    else if (px < arc.Center.X && py >= arc.End.Y && py < arc.Start.Y)
                    {
                        winding = -1;
                    }
                    break;
                case 5:
                    if (px < minX)
                    {
                        if (py >= arc.Start.Y && py < arc.End.Y)
                        {
                            winding = 1;
                        }
                    }
                    else if (Distance(arc.Center.X, arc.Center.Y, px, py) < radius)
                    {
                        if (py < arc.End.Y)
                        {
                            winding = 1;
                        }
                    }
                    else if (px < arc.Center.X && py >= arc.Start.Y && py < arc.End.Y)
                    {
                        winding = 1;
                    }
                    break;
                case 6:
                    if (px < minX)
                    {
                        if (py >= arc.End.Y && py < arc.Start.Y)
                        {
                            winding = -1;
                        }
                    }
                    else if (Distance(arc.Center.X, arc.Center.Y, px, py) < radius)
                    {
                        if (py < arc.End.Y)
                        {
                            winding = 1;
                        }
                    }
                    else if (px < arc.Center.X && py >= arc.End.Y && py < arc.Start.Y)
                    {
                        winding = -1;
                    }
                    break;
                case 7:
                    if (px < minX)
                    {
                        if (py >= arc.Start.Y && py < arc.End.Y)
                        {
                            winding = 1;
                        }
                    }
                    else if (Distance(arc.Center.X, arc.Center.Y, px, py) < radius)
                    {
                        if (py >= arc.Start.Y)
                        {
                            winding = 1;
                        }
                    }
                    else if (px < arc.Center.X && py >= arc.Start.Y && py < arc.End.Y)
                    {
                        winding = 1;
                    }
                    break;
                case 8:
                    if (px < minX)
                    {
                        if (py >= arc.End.Y && py < arc.Start.Y)
                        {
                            winding = -1;
                        }
                    }
                    else if (Distance(arc.Center.X, arc.Center.Y, px, py) < radius)
                    {
                        if (py >= arc.Start.Y)
                        {
                            winding = 1;
                        }
                    }
                    else if (px < arc.Center.X && py >= arc.End.Y && py < arc.Start.Y)
                    {
                        winding = -1;
                    }
                    break;
                // Non-convex counterpart of case 2: the short clockwise arc runs up the left half,
                // so a point left of it within its Y range adds +1.
                case 9:
                    if (py >= arc.Start.Y && py < arc.End.Y)
                    {
                        if (px > arc.Center.X)
                        {
                            return false;
                        }
                        if (px < minX)
                        {
                            winding = 1;
                        }
                        else if (Distance(arc.Center.X, arc.Center.Y, px, py) > radius)
                        {
                            winding = 1;
                        }
                    }
                    break;
                // Non-convex counterpart of case 1: the long clockwise path crosses the ray going
                // down on the right side, so its counts are -1.
                case 10:
                    if (px < arc.Center.X)
                    {
                        if (py >= arc.End.Y && py < arc.Start.Y)
                        {
                            winding = -1;
                        }
                        else if (Distance(arc.Center.X, arc.Center.Y, px, py) < radius)
                        {
                            winding = -1;
                        }
                    }
                    else if (Distance(arc.Center.X, arc.Center.Y, px, py) < radius)
                    {
                        winding = -1;
                    }
                    break;
                case 11:
                    if (px < minX)
                    {
                        if (py >= arc.Start.Y && py < arc.End.Y)
                        {
                            winding = 1;
                        }
                    }
                    else if (Distance(arc.Center.X, arc.Center.Y, px, py) < radius)
                    {
                        if (py < arc.Start.Y || py >= arc.End.Y)
                        {
                            winding = -1;
                        }
                    }
                    else if (px < arc.Center.X && py >= arc.Start.Y && py < arc.End.Y)
                    {
                        winding = 1;
                    }
                    break;
                // Non-convex, both right, Start higher: the short arc runs down the right half. A
                // point in range that is left of minX or inside the circle lies left of the arc
                // and adds -1.
                case 12:
                    if (py >= arc.End.Y && py < arc.Start.Y)
                    {
                        if (px < minX)
                        {
                            winding = -1;
                        }
                        else if (Distance(arc.Center.X, arc.Center.Y, px, py) < radius)
                        {
                            winding = -1;
                        }
                    }
                    break;
                case 13:
                    if (px < minX)
                    {
                        if (py >= arc.Start.Y && py < arc.End.Y)
                        {
                            winding = 1;
                        }
                    }
                    else if (Distance(arc.Center.X, arc.Center.Y, px, py) < radius)
                    {
                        if (py >= arc.End.Y)
                        {
                            winding = -1;
                        }
                    }
                    else if (px < arc.Center.X && py >= arc.Start.Y && py < arc.End.Y)
                    {
                        winding = 1;
                    }
                    break;
                case 14:
                    if (px < minX)
                    {
                        if (py >= arc.End.Y && py < arc.Start.Y)
                        {
                            winding = -1;
                        }
                    }
                    else if (Distance(arc.Center.X, arc.Center.Y, px, py) < radius)
                    {
                        if (py >= arc.End.Y)
                        {
                            winding = -1;
                        }
                    }
                    else if (px < arc.Center.X && py >= arc.End.Y && py < arc.Start.Y)
                    {
                        winding = -1;
                    }
                    break;
                case 15:
                    if (px < minX)
                    {
                        if (py >= arc.Start.Y && py < arc.End.Y)
                        {
                            winding = 1;
                        }
                    }
                    else if (Distance(arc.Center.X, arc.Center.Y, px, py) < radius)
                    {
                        if (py < arc.Start.Y)
                        {
                            winding = -1;
                        }
                    }
                    else if (px < arc.Center.X && py >= arc.Start.Y && py < arc.End.Y)
                    {
                        winding = 1;
                    }
                    break;
                case 16:
                    if (px < minX)
                    {
                        if (py >= arc.End.Y && py < arc.Start.Y)
                        {
                            winding = -1;
                        }
                    }
                    else if (Distance(arc.Center.X, arc.Center.Y, px, py) < radius)
                    {
                        if (py < arc.Start.Y)
                        {
                            winding = -1;
                        }
                    }
                    else if (px < arc.Center.X && py >= arc.End.Y && py < arc.Start.Y)
                    {
                        winding = -1;
                    }
                    break;
                default:
                    throw new Exception("No PointInsideWindingHelper Arc case = " + arccase.ToString());
            }
            return false;
        }
        /// <summary>
        /// Returns the Euclidean distance, using Point2.DistanceTo on two new points whose third
        /// coordinate is zero.
        /// </summary>
        private static double Distance(double x1, double y1, double x2, double y2)
        {
            Point2 first = new Point2(x1, y1, 0.0);
            Point2 second = new Point2(x2, y2, 0.0);
            return first.DistanceTo(second);
        }

        internal enum PointSide
        {
            Right,
            Left,
            Collinear
        }
    }
}
