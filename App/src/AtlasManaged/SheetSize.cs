/*
 * Holds one sheet stock entry: xDim and yDim, description text, material thickness, four edge
 * spacings, a minimum restock dimension, a default flag and an optional external reference. Every
 * setter raises PropertyChanged with its property name. Descriptions in the form "<x> x <y>" set
 * xDim and yDim when parsed by the Description setter or by the string constructors. Setting xDim
 * or yDim directly leaves the description text unchanged. SheetSizeConverter is attached as the
 * type converter, and WithMaterialThickness copies an entry under a new material.
 */
using System;
using System.ComponentModel;
using System.Linq;
using AtlasManaged;
using AngleChoices;
using CnsPartRotation;

namespace AtlasManaged
{
    /// <summary>
    /// Code that uses TypeDescriptor to look up converters gets SheetSizeConverter for this type.
    /// </summary>
    [TypeConverter(typeof(SheetSizeConverter))]
    public sealed class SheetSize : INotifyPropertyChanged
    {
        /// <summary>
        /// Returns the description text, which SheetSizeConverter passes back into the parsing
        /// constructor.
        /// </summary>
        public override string ToString()
        {
            return descriptionText;
        }

        /// <summary>
        /// Like the other setters, this raises PropertyChanged even when the new value equals the
        /// old one.
        /// </summary>
        public MaterialThickness MaterialThickness
        {
            get
            {
                return materialThickness;
            }
            set
            {
                this.materialThickness = value;
                this.OnPropertyChanged("MaterialThickness");
            }
        }

        public string Description
        {
            get
            {
                return this.descriptionText;
            }
            // The text must split on 'x' into exactly two parts that both parse as doubles in the
            // current culture. For example, "1000 x 500" gives 1000 and 500, because TryParse
            // allows surrounding spaces. Text such as "1000x500x2" or "A4" is ignored and raises
            // no event. A null value throws NullReferenceException.
            set
            {
                var array = value.Split('x');
                if (Enumerable.Count(array) != 2)
                {
                    return;
                }
                double xDim = 0.0;
                double yDim = 0.0;
                if (double.TryParse(array[0], out xDim) && double.TryParse(array[1], out yDim))
                {
                    // Assigning through the xDim and yDim properties raises their change events
                    // before the Description event.
                    this.xDim = xDim;
                    this.yDim = yDim;
                    this.descriptionText = value;
                    this.OnPropertyChanged("Description");
                }
            }
        }

        public double TopEdgeSpacing
        {
            get
            {
                return topEdgeSpacing;
            }
            set
            {
                topEdgeSpacing = value;
                OnPropertyChanged("TopEdgeSpacing");
            }
        }

        public double BottomEdgeSpacing
        {
            get
            {
                return bottomEdgeSpacing;
            }
            set
            {
                bottomEdgeSpacing = value;
                OnPropertyChanged("BottomEdgeSpacing");
            }
        }

        public double LeftEdgeSpacing
        {
            get
            {
                return leftEdgeSpacing;
            }
            set
            {
                leftEdgeSpacing = value;
                OnPropertyChanged("LeftEdgeSpacing");
            }
        }

        public double RightEdgeSpacing
        {
            get
            {
                return rightEdgeSpacing;
            }
            set
            {
                rightEdgeSpacing = value;
                OnPropertyChanged("RightEdgeSpacing");
            }
        }

        public double xDim
        {
            get
            {
                return xDimension;
            }
            // Only xDimension changes here; descriptionText keeps whatever it held.
            set
            {
                xDimension = value;
                OnPropertyChanged("xDim");
            }
        }

        public double yDim
        {
            get
            {
                return yDimension;
            }
            set
            {
                yDimension = value;
                OnPropertyChanged("yDim");
            }
        }

        public double MinRestockDimension
        {
            get
            {
                return minRestockDimension;
            }
            set
            {
                minRestockDimension = value;
                OnPropertyChanged("MinRestockDimension");
            }
        }

        public bool DefaultSize
        {
            get
            {
                return defaultSize;
            }
            set
            {
                defaultSize = value;
                OnPropertyChanged("DefaultSize");
            }
        }

        /// <summary>
        /// Set only by the constructor that takes an IExternalReference. For every other
        /// construction path it stays null.
        /// </summary>
        public IExternalReference ExternalReference
        {
            get
            {
                return externalReference;
            }
        }

        /// <summary>
        /// The "0x0" default survives when a string constructor cannot parse its description; xDim
        /// and yDim then stay 0.
        /// </summary>
        private string descriptionText = "0x0";

        private double xDimension;

        private double yDimension;

        /// <summary>
        /// These values stay at -1.0 unless a constructor supplies other values.
        /// </summary>
        private double minRestockDimension = -1.0;

        private double topEdgeSpacing = -1.0;

        private double bottomEdgeSpacing = -1.0;

        private double leftEdgeSpacing = -1.0;

        private double rightEdgeSpacing = -1.0;

        private bool defaultSize;

        private MaterialThickness materialThickness;

        private IExternalReference externalReference;

        /// <summary>
        /// The description is taken from externalReference.ToString() without parsing, so xDim and
        /// yDim come only from the parameters. A null externalReference throws
        /// NullReferenceException. DefaultSize stays false and MinRestockDimension stays -1.0.
        /// </summary>
        public SheetSize(double xDim, double yDim, MaterialThickness matThk, IExternalReference externalReference, double topSpacing = -1.0, double bottomSpacing = -1.0, double leftSpacing = -1.0, double rightSpacing = -1.0)
        {
            this.xDimension = xDim;
            this.yDimension = yDim;
            this.topEdgeSpacing = topSpacing;
            this.bottomEdgeSpacing = bottomSpacing;
            this.leftEdgeSpacing = leftSpacing;
            this.rightEdgeSpacing = rightSpacing;
            this.descriptionText = externalReference.ToString();
            this.externalReference = externalReference;
            this.materialThickness = matThk;
        }

        /// <summary>
        /// Formats the description as "{0} x {1}" using the current culture. For example, 1000 and
        /// 500 give "1000 x 500", which ParseDescription and the Description setter can read back.
        /// </summary>
        public SheetSize(double xDim, double yDim, MaterialThickness matThk, bool defaultSize = false, double minRestockDimension = -1.0, double topSpacing = -1.0, double bottomSpacing = -1.0, double leftSpacing = -1.0, double rightSpacing = -1.0)
        {
            this.xDimension = xDim;
            this.yDimension = yDim;
            this.topEdgeSpacing = topSpacing;
            this.bottomEdgeSpacing = bottomSpacing;
            this.leftEdgeSpacing = leftSpacing;
            this.rightEdgeSpacing = rightSpacing;
            this.descriptionText = string.Format("{0} x {1}", xDim, yDim);
            this.defaultSize = defaultSize;
            this.minRestockDimension = minRestockDimension;
            this.materialThickness = matThk;
        }

        /// <summary>
        /// Gets the material thickness from the two strings through MaterialsStore.MaterialsModel.
        /// The dimensions come only from the description and remain 0 if it cannot be parsed.
        /// </summary>
        public SheetSize(string description, string material, string thickness, double topSpacing = -1.0, double bottomSpacing = -1.0, double leftSpacing = -1.0, double rightSpacing = -1.0)
        {
            this.materialThickness = MaterialsStore.MaterialsModel.GetOrAddMaterialThickness(material, thickness);
            this.topEdgeSpacing = topSpacing;
            this.bottomEdgeSpacing = bottomSpacing;
            this.leftEdgeSpacing = leftSpacing;
            this.rightEdgeSpacing = rightSpacing;
            this.ParseDescription(description);
        }

        public SheetSize(string description, MaterialThickness matThk, double topSpacing = -1.0, double bottomSpacing = -1.0, double leftSpacing = -1.0, double rightSpacing = -1.0)
        {
            this.materialThickness = matThk;
            this.topEdgeSpacing = topSpacing;
            this.bottomEdgeSpacing = bottomSpacing;
            this.leftEdgeSpacing = leftSpacing;
            this.rightEdgeSpacing = rightSpacing;
            this.ParseDescription(description);
        }

        /// <summary>
        /// Applies the same rule as the Description setter, but writes the fields directly and
        /// raises no events. On failure the defaults remain; for example, "1200" leaves xDim and
        /// yDim at 0 and the description at "0x0".
        /// </summary>
        private void ParseDescription(string text)
        {
            var array = text.Split('x');
            if (Enumerable.Count(array) != 2)
            {
                return;
            }
            double xDim = 0.0;
            double yDim = 0.0;
            if (double.TryParse(array[0], out xDim) && double.TryParse(array[1], out yDim))
            {
                this.xDimension = xDim;
                this.yDimension = yDim;
                this.descriptionText = text;
            }
        }

        /// <summary>
        /// Does nothing when no handler is attached.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            if (this.propertyChanged != null)
            {
                this.propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Implemented explicitly, so subscribers must go through INotifyPropertyChanged. Add and
        /// remove swap the delegate with a CompareExchange retry loop instead of a lock.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add
            {
                PropertyChangedEventHandler propertyChangedEventHandler = this.propertyChanged;
                PropertyChangedEventHandler propertyChangedEventHandler2;
                do
                {
                    propertyChangedEventHandler2 = propertyChangedEventHandler;
                    PropertyChangedEventHandler value2 = (PropertyChangedEventHandler)Delegate.Combine(propertyChangedEventHandler2, value);
                    propertyChangedEventHandler = System.Threading.Interlocked.CompareExchange<PropertyChangedEventHandler>(ref this.propertyChanged, value2, propertyChangedEventHandler2);
                }
                while (propertyChangedEventHandler != propertyChangedEventHandler2);
            }
            remove
            {
                PropertyChangedEventHandler propertyChangedEventHandler = this.propertyChanged;
                PropertyChangedEventHandler propertyChangedEventHandler2;
                do
                {
                    propertyChangedEventHandler2 = propertyChangedEventHandler;
                    PropertyChangedEventHandler value2 = (PropertyChangedEventHandler)Delegate.Remove(propertyChangedEventHandler2, value);
                    propertyChangedEventHandler = System.Threading.Interlocked.CompareExchange<PropertyChangedEventHandler>(ref this.propertyChanged, value2, propertyChangedEventHandler2);
                }
                while (propertyChangedEventHandler != propertyChangedEventHandler2);
            }
        }

        private PropertyChangedEventHandler propertyChanged;

        /// <summary>
        /// The copy keeps the dimensions, default flag, restock dimension and edge spacings. Its
        /// description is rebuilt as "{x} x {y}" by the numeric constructor, and the external
        /// reference and event subscribers are not carried over.
        /// </summary>
        internal SheetSize WithMaterialThickness(MaterialThickness newMaterialThickness)
        {
            return new SheetSize(this.xDimension, this.yDimension, newMaterialThickness, this.defaultSize, this.minRestockDimension, this.topEdgeSpacing, this.bottomEdgeSpacing, this.leftEdgeSpacing, this.rightEdgeSpacing);
        }
    }
}
