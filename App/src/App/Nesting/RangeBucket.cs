/*
 * Counts values falling in [RangeMin, RangeMax) and sums their lengths; the constructor always
 * overwrites the RangeMax default.
 */
using AtlasManaged;

namespace App.Nesting
{
    internal sealed class RangeBucket 
    {
        public double RangeMin;

        public double RangeMax = 10000000.0;

        public int Count;

        public double TotalLength;

        public RangeBucket(double rangeMin, double rangeMax)
        {
            RangeMin = rangeMin;
            RangeMax = rangeMax;
        }
    }
}
