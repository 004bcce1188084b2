/*
 * Holds a set of pipe nests and a count of unique nests. The count is stored as a double.
 */
using System.Collections.Generic;

namespace MercuryManaged
{
    public class PipeNestResult
    {
        public PipeNestResult(double numberOfUniqueNests, List<PipeNest> nests)
        {
            this.numberOfUniqueNests = numberOfUniqueNests;
            // The nests list is kept by reference, not copied.
            this.nests = nests;
        }

        public double NumberOfUniqueNests
        {
            get { return numberOfUniqueNests; }
            set { numberOfUniqueNests = value; }
        }
        
        public List<PipeNest> Nests
        {
            get { return nests; }
            set { nests = value; }
        }

        double numberOfUniqueNests;
        List<PipeNest> nests;
    }
}
