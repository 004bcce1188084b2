/*
 * Builds a ShapeMetrics summary of a geometry. It counts turn angles between consecutive members,
 * and it sorts line lengths and arc or circle radii into half-open ranges given by the caller. It
 * also records shape count and perimeters. BuildMetrics creates one RangeBucket per range, keyed
 * by its tuple, then dispatches on the geometry type. Shapes feed their members through the same
 * per-type handlers.
 */
using System;
using System.Collections.Generic;
using AtlasManaged;

namespace App.Grid
{
    internal static class ShapeMetricsCalculator
    {
        public static global::Nesting.SheetAllocation.ShapeMetrics BuildMetrics(ManagedGeometry geometry, List<Tuple<double, double>> angleRanges, List<Tuple<double, double>> lineLengthRanges, List<Tuple<double, double>> arcRadiusRanges)
        {
            global::Nesting.SheetAllocation.ShapeMetrics metrics = new global::Nesting.SheetAllocation.ShapeMetrics();
            // Ranges are dictionary keys and Tuple compares by value, so a range listed twice
            // makes Add throw.
            foreach (Tuple<double, double> item in angleRanges)
            {
                metrics.AngleBins.Add(item, new App.Nesting.RangeBucket(item.Item1, item.Item2));
            }
            foreach (Tuple<double, double> item2 in lineLengthRanges)
            {
                metrics.LineLengthBins.Add(item2, new App.Nesting.RangeBucket(item2.Item1, item2.Item2));
            }
            foreach (Tuple<double, double> item3 in arcRadiusRanges)
            {
                metrics.ArcRadiusBins.Add(item3, new App.Nesting.RangeBucket(item3.Item1, item3.Item2));
            }
            // Geometry of any other type leaves counts and perimeters at zero, with the empty
            // buckets still present.
            if (geometry is ManagedPolygon)
            {
                AddPolygon(geometry as ManagedPolygon, metrics);
            }
            else if (geometry is ManagedShape)
            {
                AddShape(geometry as ManagedShape, metrics);
            }
            else if (geometry is ManagedCircle)
            {
                AddCircle(geometry as ManagedCircle, metrics);
            }
            else if (geometry is ManagedRectangle)
            {
                AddRectangle(geometry as ManagedRectangle, metrics);
            }
            return metrics;
        }
        /// <summary>
        /// The first member's perimeter goes to FirstPerimeter and every later member's to
        /// RemainingPerimeter, whatever its type. Members other than polygons, circles and
        /// rectangles add only to those sums.
        /// </summary>
        private static void AddShape(ManagedShape shape, global::Nesting.SheetAllocation.ShapeMetrics metrics)
        {
            bool isFirst = true;
            foreach (ManagedGeometry member in shape.Members)
            {
                double perimeterLength = member.PerimeterLength;
                if (isFirst)
                {
                    metrics.FirstPerimeter += perimeterLength;
                    isFirst = false;
                }
                else
                {
                    metrics.RemainingPerimeter += perimeterLength;
                }
                if (member is ManagedPolygon)
                {
                    AddPolygon(member as ManagedPolygon, metrics);
                }
                else if (member is ManagedCircle)
                {
                    AddCircle(member as ManagedCircle, metrics);
                }
                else if (member is ManagedRectangle)
                {
                    AddRectangle(member as ManagedRectangle, metrics);
                }
            }
        }
        /// <summary>
        /// Each member adds one turn angle, measured from the direction the previous member left
        /// off. The previous direction is seeded from the last member, so the first sample measures
        /// the closing corner. Example: a square with line angles 0, π/2, π and 3π/2 starts from
        /// 3π/2. Its first turn is 2π − 3π/2 = π/2, giving four samples of π/2. An empty polygon
        /// adds nothing.
        /// </summary>
        private static void AddPolygon(ManagedPolygon polygon, global::Nesting.SheetAllocation.ShapeMetrics metrics)
        {
            if (polygon.Members.Count == 0)
            {
                return;
            }
            metrics.ShapeCount++;
            metrics.TotalPerimeter += polygon.PerimeterLength;

            double previousAngle = 0.0;

            if (polygon.Members[polygon.Members.Count - 1] is ManagedLine)
            {
                previousAngle = (polygon.Members[polygon.Members.Count - 1] as ManagedLine).GetAngle();
            }
            else if (polygon.Members[polygon.Members.Count - 1] is ManagedArc)
            {
                // An arc's direction is taken as its start or end angle plus a quarter turn (π/2).
                previousAngle = (polygon.Members[polygon.Members.Count - 1] as ManagedArc).EndAngle + 1.5707963267948966;
            }
            else
                throw new NotSupportedException("CornerCounter: not line or arc");

            for (int i = 0; i < polygon.Members.Count; i++)
            {
                ManagedGeometry managedGeometry = polygon.Members[i];
                double currentAngle = 0.0;
                double lineLength = 0.0;
                if (managedGeometry is ManagedLine)
                {
                    ManagedLine managedLine = managedGeometry as ManagedLine;
                    lineLength = managedLine.PerimeterLength;
                    // A value counts in every bucket whose range [min, max) holds it. Overlapping
                    // ranges count it more than once, and values outside all ranges are dropped.
                    foreach (App.Nesting.RangeBucket item in metrics.LineLengthBins.Values)
                    {
                        if (lineLength >= item.RangeMin && lineLength < item.RangeMax)
                        {
                            item.Count++;
                            item.TotalLength += lineLength;
                        }
                    }
                    currentAngle = managedLine.GetAngle();
                }
                else
                {
                    if (!(managedGeometry is ManagedArc))
                    {
                        throw new NotSupportedException("CornerCounter: not line or arc");
                    }
                    ManagedArc managedArc = managedGeometry as ManagedArc;
                    foreach (App.Nesting.RangeBucket item2 in metrics.ArcRadiusBins.Values)
                    {
                        if (managedArc.Radius >= item2.RangeMin && managedArc.Radius < item2.RangeMax)
                        {
                            item2.Count++;
                            item2.TotalLength += managedArc.PerimeterLength;
                        }
                    }
                    // An arc contributes the turn at its start. Its end direction then becomes the
                    // reference for the next member, so the bend along the arc itself is not
                    // sampled.
                    currentAngle = managedArc.StartAngle + 1.5707963267948966;
                }
                double turnAngle = AngleBetween(previousAngle, currentAngle);
                foreach (App.Nesting.RangeBucket item3 in metrics.AngleBins.Values)
                {
                    if (turnAngle >= item3.RangeMin && turnAngle < item3.RangeMax)
                    {
                        item3.Count++;
                    }
                }
                previousAngle = (managedGeometry is ManagedArc) ? (managedGeometry as ManagedArc).EndAngle + 1.5707963267948966 : currentAngle;
            }
        }
        /// <summary>
        /// Returns the smaller unsigned angle between two directions, in [0, π]. Example: 0.1 and
        /// 6.2 differ by 6.1, which is above π, so the result is 2π − 6.1, about 0.18.
        /// </summary>
        private static double AngleBetween(double firstAngle, double secondAngle)
        {
            double normalizedFirst = NormalizeAngle(firstAngle);
            double difference = Math.Abs(NormalizeAngle(secondAngle) - normalizedFirst);
            if (difference > Math.PI)
            {
                difference = 6.283185307179586 - difference;
            }
            return difference;
        }
        /// <summary>
        /// Brings an angle into [0, 2π] by whole turns; exactly 2π is kept as is, and far-off
        /// values loop once per turn.
        /// </summary>
        private static double NormalizeAngle(double angle)
        {
            while (angle < 0.0)
            {
                angle += 6.283185307179586;
            }
            while (angle > 6.283185307179586)
            {
                angle -= 6.283185307179586;
            }
            return angle;
        }
        /// <summary>
        /// A circle adds its full circumference to the matching radius buckets but adds no turn
        /// angles.
        /// </summary>
        private static void AddCircle(ManagedCircle circle, global::Nesting.SheetAllocation.ShapeMetrics metrics)
        {
            metrics.ShapeCount++;
            metrics.TotalPerimeter += circle.PerimeterLength;
            foreach (App.Nesting.RangeBucket item in metrics.ArcRadiusBins.Values)
            {
                if (circle.Radius >= item.RangeMin && circle.Radius < item.RangeMax)
                {
                    item.Count++;
                    item.TotalLength += circle.PerimeterLength;
                }
            }
        }
        private static void AddRectangle(ManagedRectangle rectangle, global::Nesting.SheetAllocation.ShapeMetrics metrics)
        {
            // A rectangle is measured through a clone of its polygon, so it counts as one shape
            // with its corners and sides sampled like any polygon.
            ManagedPolygon polygon = (rectangle.GetPolygon().Clone() as ManagedPolygon);
            AddPolygon(polygon, metrics);
        }
    }
}
