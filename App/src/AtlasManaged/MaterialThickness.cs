using System;
using System.ComponentModel;
using UnitsHelper;

namespace AtlasManaged
{
    /// <summary>
    /// Defines the lowest grouping for a material in our System.
    /// Stores all attributes that can be used for a material thickness as stored in a MaterialsModel.
    /// Used as the primary data providing class in the reporting and managing of Library Materials.
    /// </summary>
    public sealed class MaterialThickness : INotifyPropertyChanged, IComparable
    {
        #region ~data~

        /// <summary>
        /// Material and thickness together identify one entry, for example "Mild Steel" with "5".
        /// </summary>
        private string m_Material = "";
        private double m_Density = 0;
	    /// <summary>
	    /// Thickness is kept as text, so sorting compares it as a string: "10" sorts before "2".
	    /// </summary>
	    private string m_Thickness;
	    private double m_PricePerWeightUnit = 0;
	    /// <summary>
	    /// Matches the constructor default, so both ways of creating an entry start at 5.0.
	    /// </summary>
	    private double m_MinSpacingValue = 5.0;
        private PropertyChangedEventHandler m_PropertyChanged;

        #endregion

        #region ~constructors~

        /// <summary>
        /// Initializes with all necessary values. 
	    /// Pricing values and settings are optional, provided to assist in loading a material for a platform.
        /// </summary>
	    /// <param name="material">The material, "Aluminium" or "Mild Steel", used in combination with thickness to provide a unique material for a sheet.</param>
	    /// <param name="thickness">The distance of this material, typically in mm.</param>
	    /// <param name="pricePerUnit">The cost to follow the per-unit value in Weight costing.</param>
	    /// <param name="density">The density used for weight values of the material.</param>
	    /// <param name="minSpacingValue">Unless a plant has been activated these parts will treat nest spacing with this material as closed if they are within this distance of one another.</param>
        /// <returns>A MaterialThickness reference.</returns>
        public MaterialThickness( string material, string thickness, double pricePerUnit = 0.0, double minSpacingValue = 5.0, double density = 0.0 )
        {
            m_Material = material;
	        m_Thickness = thickness;
	        m_PricePerWeightUnit = pricePerUnit;
	        m_MinSpacingValue = minSpacingValue;
	        m_Density = density;
        }

        #endregion



        #region ~properties/indexers~

        /// <summary>
        /// The description is a concatenation of the Material and Thickness.
        /// </summary>
	    public string Description
	    {
		    get
		    {
			    // For "Mild Steel" and "5" this gives "Mild Steel-5" followed by the current units
			    // label.
			    return string.Format("{0}-{1}{2}", m_Material, m_Thickness, UnitSystem.CurrentUnitsLabel);
		    }
	    }

        /// <summary>
        /// The Material for this thickness.
        /// </summary>
        public string Material
        {
            set
            {
                m_Material = value;
                OnPropertyChanged("Material");
            }
            get
            {
                return m_Material;
            }
        }

	    /// <summary>
	    /// The current density for this material type.
	    /// </summary>
	    public double Density
	    {
		    set 
		    {
			    m_Density = value;
                OnPropertyChanged( "Density" );
		    }
		    get { return m_Density; }
	    }


        /// <summary>
        /// Thickness for this material.
        /// </summary>
        public string Thickness
        {
	        set
	        {
		        m_Thickness = value;
                OnPropertyChanged( "Thickness" );
	        }
	        get { return m_Thickness; }
        }


        /// <summary>
        /// Get/set the per-unit price of this thickness: can be per-area
	    /// for standard costing or per-weight-unit for weight-based costing.
        /// </summary>
        public double PricePerWeightUnit
        {
	        set
	        {
		        m_PricePerWeightUnit = value;
                // The event reports "PricePerTonne", not the property's own name, so listeners
                // must watch for that string.
                OnPropertyChanged( "PricePerTonne" );
	        }
	        get { return m_PricePerWeightUnit; }
        }


        /// <summary>
	    /// Get/set the minimum space varaible.
	    /// When cutting parts seriously close together in nest spacing this will retreat to a strict closed short-path spacing for point detection.
        /// </summary>
        public double MinSpacingValue
        {
	        set
	        {
		        m_MinSpacingValue = value;
                OnPropertyChanged( "MinSpacingValue" );
	        }
	        get { return m_MinSpacingValue; }
        }

        #endregion



        #region ~methods~


	    /// <summary>
	    /// Clones the material for the given material string to be used for overriding
	    /// attributes for a certain material.
	    /// </summary>
	    /// <param name="material">The material for the clone</param>
	    /// <returns>a new thickness reference</returns>
	    internal MaterialThickness CloneWithMaterial( string material )
	    {
		    // Only the material changes; thickness, price, spacing and density are copied across.
		    MaterialThickness thickness = new MaterialThickness( material, m_Thickness,
                          m_PricePerWeightUnit, m_MinSpacingValue, m_Density );
		    return thickness;
	    }

	    #region ~interface impliments~


        /// <summary>
        /// Compare MaterialThickness instances for sorting.
        /// This method will compare this material thickness with a given object instance.
        /// Sorting uses the following hierarchy:
        /// First - Material, then Thickness.
        /// </summary>
        /// <param name="obj">The object to compare to - should be a MaterialThickness instance.</param>
        /// <returns>a comparitive integer</returns>
        int IComparable.CompareTo(object obj)
        {
            // A null or non-MaterialThickness argument leaves mt null, and the next line then
            // throws.
            MaterialThickness mt = obj as MaterialThickness;

            int result = this.m_Material.CompareTo(mt.m_Material);

            if (result == 0)
            {
                // Thickness is compared as a string, ordinal by culture rules, not by numeric
                // value.
                return this.m_Thickness.CompareTo(mt.Thickness);
            }

            return result;
        }

        #endregion

        #region ~events~

        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { m_PropertyChanged += value; }
            remove { m_PropertyChanged -= value; }
        }

        protected void OnPropertyChanged(String info)
        {
            if( m_PropertyChanged != null )
            {
                m_PropertyChanged( this, new PropertyChangedEventArgs( info ) );
            }
        }

        #endregion

        #endregion

    }

}
