/*
 * Pairs a list of placed pipe lengths with a multiplicity count.
 */
using System.Collections.Generic;

namespace MercuryManaged
{
    public class PipeNest
    {
        public PipeNest(int multiplicity, List<PipeLengths> placedPipeLengths)
        {
            this.multiplicity = multiplicity;
            // The list reference is stored as given, so later changes the caller makes to that
            // list show through PlacedPipeLengths.
            this.placedPipeLengths = placedPipeLengths;
        }

        public int Multiplicity
        {
            get { return multiplicity; }
            set { multiplicity = value; }
        }

        public List<PipeLengths> PlacedPipeLengths
        {
            get { return placedPipeLengths; }
            set { placedPipeLengths = value; }
        }

        int multiplicity;
        List<PipeLengths> placedPipeLengths;
    }
}
