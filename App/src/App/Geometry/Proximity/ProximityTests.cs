/*
 * Tests whether a point lies within a tolerance of a part's outline. IsNearRegion first rejects
 * points outside the part's bounding box grown by the tolerance. It then walks every loop, sending
 * polygon edges to IsNearLine or IsNearArc by their type and testing circles inline, and the first
 * near edge ends the search with true. Nothing is stored between calls, and the line test takes
 * its triangle area from RegionContainment.SignedArea2.
 */
using Geometry;
using App.CadControls;
using AngleChoices;
using App.Resources;
using App.Editing.Elements;
using App.Importing;
using App.Nesting;
using System;

namespace App.Geometry.Proximity
{
    static class ProximityTests
    {
        /// <summary>
        /// Accepts a point whose perpendicular distance to the infinite line is below tolerance and
        /// that either lies within tolerance of an endpoint or projects strictly between the
        /// endpoints. A point far off the line fails the area test before any endpoint is checked.
        /// </summary>
        internal static bool IsNearLine(LineSegment2 line, Point2 point, double tolerance)
        {
            bool result = true;
            double num = tolerance * tolerance;
            // For a zero-length line this is 0, so the threshold below is also 0 and the method
            // returns false even for a point sitting on the endpoint.
            double num2 = line.Start.DistanceTo(line.End);
            double num3 = RegionContainment.SignedArea2(point.X, point.Y, line.Start.X, line.Start.Y, line.End.X, line.End.Y);
            if (num3 < 0.0)
            {
                num3 *= -1.0;
            }
            // SignedArea2 is half of length times perpendicular distance, so this accepts
            // distances below tolerance. Example: line (0,0)-(10,0), tolerance 1, point
            // (5,1.5) gives area 7.5, which is not below 5.
            double num4 = num2 * tolerance * 0.5;
            if (num3 < num4)
            {
                if (result)
                {

                    if (line.Start.SquaredDistanceTo(point) < num)
                    {
                        return true;
                    }
                    if (line.End.SquaredDistanceTo(point) < num)
                    {
                        return true;
                    }
                }
                double num5 = line.End.X - line.Start.X;
                double num6 = line.End.Y - line.Start.Y;
                // Dot product of the direction with the point's offset, equal to projected
                // distance times length; 0 < num7 < length² puts the foot strictly inside the
                // segment. Example: line (0,0)-(10,0), point (12,0.5), tolerance 1: num7 is 120,
                // which is over 100, and the end is about 2.06 away, so the result is false.
                double num7 = num5 * (point.X - line.Start.X) + num6 * (point.Y - line.Start.Y);
                if (num7 > 0.0 && num7 < num2 * num2)
                {

                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Accepts a point in the ring of width 2·tolerance around the arc's circle, with both
        /// bounds included, that is within tolerance of an endpoint or whose angle from the centre
        /// falls inside the arc's sweep.
        /// </summary>
        internal static bool IsNearArc(ArcPrimitive arc, Point2 point, double tolerance)
        {
            bool result = false;
            double num = point.DistanceTo(arc.Center);
            if (num <= arc.Radius + tolerance && num >= arc.Radius - tolerance)
            {

                bool flag = true;
                if (flag)
                {
                    if (arc.Start.DistanceTo(point) < tolerance)
                    {
                        return true;
                    }
                    if (arc.End.DistanceTo(point) < tolerance)
                    {
                        return true;
                    }
                }
                double ang = arc.Center.AngleTo(point);
                // Sweep and offset are each wrapped by one full turn when negative. In degrees,
                // start 350 and end 10 give a sweep of 20, and a point at 0 gives an offset of 10,
                // which is below 20, so the point is inside.
                double num2 = arc.EndAngle() - arc.StartAngle();
                if (num2 < 0.0)
                {
                    num2 += 6.2831853071795862;
                }
                double num3 = ang - arc.StartAngle();
                if (num3 < 0.0)
                {
                    num3 += 6.2831853071795862;
                }
                bool flag2 = false;
                if (num3 < num2)
                {
                    flag2 = true;
                }
                // A non-convex arc covers the complementary sweep, so the result is inverted.
                if (!arc.Convex)
                {
                    flag2 = !flag2;
                }
                if (flag2)
                {
                    return true;
                }
            }
            return result;
        }

        /// <summary>
        /// Tolerance defaults to 1. A null point, or any point outside the part's bounding box
        /// widened by tolerance on each side (edges included), returns false without visiting any
        /// loop.
        /// </summary>
        internal static bool IsNearRegion(Part2 part, Point2 point, double tolerance = 1.0)
        {
            if (point == null)
            {
                return false;
            }
            if (point.X + tolerance >= part.MinX && point.X - tolerance <= part.MaxX)
            {
                if (point.Y + tolerance >= part.MinY && point.Y - tolerance <= part.MaxY)
                {
                    foreach (ClosedLoop loop in part.AllLoops)
                    {
                        Polygon polygon = loop as Polygon;
                        if (polygon != null)
                        {
                            foreach (Segment segment in polygon.Edges)
                            {
                                LineSegment2 line = segment as LineSegment2;
                                if (line != null)
                                {
                                    if (!IsNearLine(line, point, tolerance))
                                    {
                                        continue;
                                    }
                                    return true;
                                }
                                else
                                {
                                    ArcPrimitive arc = segment as ArcPrimitive;
                                    if (arc != null && IsNearArc(arc, point, tolerance))
                                    {
                                        return true;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // A circle is near when the point's distance from its centre differs
                            // from the radius by less than tolerance; loops that are neither
                            // polygons nor circles are skipped.
                            if (loop as Circle != null)
                            {
                                Circle circle = loop as Circle;
                                if (Math.Abs(point.DistanceTo(circle.Center) - circle.Radius) < tolerance)
                                {
                                    return true;
                                }
                            }
                        }
                    }
                    return false;
                }
            }
            return false;
        }
    }
}
