/*
 * Defines a mutable record for one rectangular part or sheet: two dimensions, a quantity, a name
 * and a priority. Every property passes straight through to its field with no validation, so zero
 * or negative dimensions and quantities are stored as given.
 */
namespace App.Importing
{    //Contains information about a rectangle part/sheet
    public sealed class RectanglePart
    {
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }

        public double XDim
        {
            get
            {
                return xDim;
            }
            set
            {
                xDim = value;
            }
        }

        public double YDim
        {
            get
            {
                return yDim;
            }
            set
            {
                yDim = value;
            }
        }

        public int Quantity
        {
            get
            {
                return quantity;
            }
            set
            {
                quantity = value;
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

        /// <summary>
        /// The parameterless form gives an empty entry: a null name, zero size and quantity, and
        /// priority 2, which is the only non-zero default.
        /// </summary>
        public RectanglePart()
        {
            this.Name = null;
            this.XDim = 0.0;
            this.YDim = 0.0;
            this.Quantity = 0;
            this.Priority = 2;
        }

        /// <summary>
        /// The arguments run dimensions, quantity, name, then priority, which differs from the
        /// property order. No argument is checked.
        /// </summary>
        public RectanglePart(double xDimension, double yDimension, int partQuantity, string partName, int partPriority)
        {
            this.XDim = xDimension;
            this.YDim = yDimension;
            this.Quantity = partQuantity;
            this.Name = partName;
            this.Priority = partPriority;
        }

        private string name;
        private double xDim;
        private double yDim;
        private int quantity;
        private int priority;
    }
}
