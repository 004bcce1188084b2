/*
 * Holds the settings of one cutting process for a material thickness: name, cost, cut and traverse
 * time per unit, acceleration and an optional minimum spacing. Every property setter stores the
 * value and then raises PropertyChanged with the property's name, even when the value did not
 * change. The event and CompareTo are implemented explicitly, so they are reached only through
 * INotifyPropertyChanged and IComparable references.
 */
using System;
using System.ComponentModel;

namespace AtlasManaged
{
    public sealed class CuttingProcess : INotifyPropertyChanged, IComparable
    {
        //fields
        MaterialThickness materialThickness;
        double costPerUnit;
        double acceleration;
        /// <summary>
        /// Nullable; stays null when the constructor gets no value for it.
        /// </summary>
        double?  minSpacingValue;
        string process = "";
        double traverseTimePerUnit;
        double cutTimePerUnit;

        /// <summary>
        /// Backing delegate for the explicitly implemented event; null until a handler is added.
        /// </summary>
        private PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Optional numeric arguments default to zero; the traverseTimPerUnit argument feeds
        /// TraverseTimePerUnit.
        /// </summary>
        public CuttingProcess(MaterialThickness materialThickness, string process,
            double? minSpacingValue = null,
            double costPerUnit = 0,
            double cutTimePerUnit = 0,
            double traverseTimPerUnit = 0,
            double acceleration = 0)
        {
            this.materialThickness = materialThickness;
            this.process = process;
            this.minSpacingValue = minSpacingValue;
            this.costPerUnit = costPerUnit;
            this.cutTimePerUnit = cutTimePerUnit;
            this.acceleration = acceleration;
            this.traverseTimePerUnit = traverseTimPerUnit;
        }

        public MaterialThickness MaterialThickness
        {
            get { return materialThickness; }
            set
            {
                materialThickness = value;
                OnPropertyChanged("MaterialThickness");
            }
        }

        public string Process
        {
            get { return process; }
            set
            {
                process = value;
                OnPropertyChanged("Process");
            }
        }

        public double CostPerUnit
        {
            get { return costPerUnit; }
            set
            {
                costPerUnit = value;
                OnPropertyChanged("CostPerUnit");
            }
        }

        public double Acceleration
        {
            get { return acceleration; }
            set
            {
                acceleration = value;
                OnPropertyChanged("Acceleration");
            }
        }

        public double? MinSpacingValue
        {
            get { return minSpacingValue; }
            set
            {
                minSpacingValue = value;
                OnPropertyChanged("MinSpacingValue");
            }
        }

        public double TraverseTimePerUnit
        {
            get { return traverseTimePerUnit; }
            set
            {
                traverseTimePerUnit = value;
                OnPropertyChanged("TraverseTimePerUnit");
            }
        }

        public double CutTimePerUnit
        {
            get { return cutTimePerUnit; }
            set
            {
                cutTimePerUnit = value;
                OnPropertyChanged("CutTimePerUnit");
            }
        }

        protected void OnPropertyChanged(String propertyName)
        {
            // Raises only when at least one handler is attached, passing this instance as the
            // sender.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add
            {
                PropertyChanged += value;
            }

            remove
            {
                PropertyChanged -= value;
            }
        }

        /// <summary>
        /// Returns a new instance with the same values and the given thickness; this instance is
        /// unchanged and no event handlers carry over.
        /// </summary>
        internal CuttingProcess WithMaterialThickness(MaterialThickness thickness)
        {
            return new CuttingProcess(thickness, process, minSpacingValue, costPerUnit, cutTimePerUnit, traverseTimePerUnit, acceleration);
        }

        /// <summary>
        /// Orders by Process name alone through string.CompareTo, which is culture-sensitive;
        /// thickness, costs and times do not affect the order.
        /// </summary>
        int IComparable.CompareTo(object obj)
        {
            CuttingProcess cp = obj as CuttingProcess;
            return this.process.CompareTo(cp.process);
        }
    }
}
