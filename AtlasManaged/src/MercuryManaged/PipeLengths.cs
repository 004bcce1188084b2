/*
 * Holds a pipe length, how many pieces of it there are, and an X coordinate where it was placed,
 * each exposed as a plain read/write property.
 */
namespace MercuryManaged
{
    public class PipeLengths
    {
        public uint Quantity
        {
            get { return quantity; }
            set { quantity = value; }
        }

        public PipeLengths(uint quantity, double length)
        {
            this.quantity = quantity;
            this.length = length;
        }

        public double Length
        {
            get { return length; }
            set { length = value; }
        }

        public double PlacedX
        {
            get { return placedXCoordinate; }
            set { placedXCoordinate = value; }
        }

        uint quantity;  // quantity for this length of pipe
        double length;  // length of the pipe
        /// <summary>
        /// The constructor does not set this, so it starts at 0 until PlacedX is assigned.
        /// </summary>
        double placedXCoordinate;
    }
}
