/*
 * Accumulator filled by ShapeMetricsCalculator. It holds the shape count, the total perimeter, a
 * shape's first-member perimeter versus the rest, and three sets of range buckets keyed by their
 * (min, max) tuple.
 */
using System;
using System.Collections.Generic;
using AtlasManaged;
using App.Nesting;

namespace Nesting.SheetAllocation
{
    internal sealed class ShapeMetrics
    {
        public int ShapeCount;

        public double TotalPerimeter;

        public double FirstPerimeter;

        public double RemainingPerimeter;

        public Dictionary<Tuple<double, double>, RangeBucket> AngleBins = new Dictionary<Tuple<double, double>, RangeBucket>();

        public Dictionary<Tuple<double, double>, RangeBucket> LineLengthBins = new Dictionary<Tuple<double, double>, RangeBucket>();

        public Dictionary<Tuple<double, double>, RangeBucket> ArcRadiusBins = new Dictionary<Tuple<double, double>, RangeBucket>();
    }
}
