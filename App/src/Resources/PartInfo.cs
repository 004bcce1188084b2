/*
 * Plain property bag for one part: ID, name, X and Y sizes, required and produced quantities, and
 * area held both as text and as a number.
 */
namespace Resources
{
    internal sealed class PartInfo
    {
        public int ID { get; set; }

        public string PartName { get; set; }

        public double XDim { get; set; }

        public double YDim { get; set; }

        public string PartArea { get; set; }

        public double PartAreaNumeric { get; set; }

        public int QtyRequired { get; set; }

        public int QtyProduced { get; set; }
    }
}
