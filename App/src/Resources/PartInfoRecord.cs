/*
 * Holds display and count data for one part in a nest: identifiers, name, preview images, size,
 * area and quantities. Each property reads or writes its backing field directly, with no checks
 * and no value derived from another. The constructor sets nothing, so numbers start at 0 and
 * strings and bitmaps at null until assigned.
 */
using System.Drawing;

namespace Resources
{
    public sealed class PartInfoRecord
    {
        /// <summary>
        /// GeomID and ID are separate integers; nothing here links one to the other.
        /// </summary>
        private int geomId;
        private int id;
        /// <summary>
        /// Bitmaps are held by reference and this class never disposes them, so whoever creates
        /// them must.
        /// </summary>
        private Bitmap idBox;
        private string partName;
        private Bitmap partPreview;
        /// <summary>
        /// Any int is accepted as a priority; no range is enforced.
        /// </summary>
        private int priority;
        private double width;
        private double length;
        /// <summary>
        /// The text and numeric areas are separate fields; setting one does not update the other,
        /// so callers set both.
        /// </summary>
        private string partArea;
        private double partAreaNumeric;
        /// <summary>
        /// Nest quantities and job totals are independent fields; TotalRemaining is never computed
        /// from TotalInJob and TotalMadeSoFar here, so callers keep the three consistent.
        /// </summary>
        private int quantityOnNest;
        private int quantityOnNestProduced;
        private int totalInJob;
        private int totalRemaining;
        private int totalMadeSoFar;

        public PartInfoRecord()
        {
        }

        public int GeomID
        {
            get
            {
                return geomId;
            }

            set
            {
                geomId = value;
            }
        }

        public int ID
        {
            get
            {
                return id;
            }

            set
            {
                id = value;
            }
        }

        public Bitmap IDBox
        {
            get
            {
                return idBox;
            }

            set
            {
                idBox = value;
            }
        }

        public string PartName
        {
            get
            {
                return partName;
            }

            set
            {
                partName = value;
            }
        }

        public Bitmap PartPreview
        {
            get
            {
                return partPreview;
            }

            set
            {
                partPreview = value;
            }
        }

        public int Priority
        {
            get
            {
                return priority;
            }

            set
            {
                priority = value;
            }
        }

        public double Width
        {
            get
            {
                return width;
            }

            set
            {
                width = value;
            }
        }

        public double Length
        {
            get
            {
                return length;
            }

            set
            {
                length = value;
            }
        }

        public string PartArea
        {
            get
            {
                return partArea;
            }

            set
            {
                partArea = value;
            }
        }

        public double PartAreaNumeric
        {
            get
            {
                return partAreaNumeric;
            }

            set
            {
                partAreaNumeric = value;
            }
        }

        public int QuantityOnNest
        {
            get
            {
                return quantityOnNest;
            }

            set
            {
                quantityOnNest = value;
            }
        }

        public int QuantityOnNestProduced
        {
            get
            {
                return quantityOnNestProduced;
            }

            set
            {
                quantityOnNestProduced = value;
            }
        }

        public int TotalInJob
        {
            get
            {
                return totalInJob;
            }

            set
            {
                totalInJob = value;
            }
        }

        public int TotalRemaining
        {
            get
            {
                return totalRemaining;
            }

            set
            {
                totalRemaining = value;
            }
        }

        public int TotalMadeSoFar
        {
            get
            {
                return totalMadeSoFar;
            }

            set
            {
                totalMadeSoFar = value;
            }
        }
    }
}
