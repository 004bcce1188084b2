using System;
using System.Linq;

namespace UnitsHelper
{
    /// <summary>
    /// Singleton type of class that keeps track of the current units
    /// </summary>
    /// 
    public static class UnitSystem
    {
        public enum UnitType
        {
            MM = 0,
            INCHES,
            UNKNOWN,
            Millimeters = MM,
            Metric = MM,
            eMillimeters = MM,
            Inches = INCHES,
            Imperial = INCHES,
            None = UNKNOWN,
        }



        public delegate void UnitsChanged(UnitSystem.UnitType newUnits, UnitSystem.UnitType previousUnits, UnitConverter converter);
        public static event UnitsChanged OnUnitsChanged;



        private static String unitsLabel = "mm";
        private static String unitsLabelLarge = "m";
        private static UnitType unitsType = UnitType.MM;// Default is mm


        private static double convertToMM = 1;
        private static double convertToMMLarge = 1000;
        private static int decimalPlaces = 0;
        private static int decimalPlacesLarge = 4;

        private static bool bAreaUnitsLarge = false;


        #region Units Methods

        static public UnitType CurrentUnits
        {
            get { return unitsType; }
            set
            {
                UnitType oldUnitType = unitsType; // save off the old units
                unitsType = value;


                // UNKNOWN matches neither branch and keeps the previous labels, factors and
                // decimals, so the label can disagree with CurrentUnits.
                if (unitsType == UnitType.MM)
                {
                    unitsLabel = UnitsHelper.Properties.Resources.UnitLabel_Str_MM;
                    unitsLabelLarge = "m";
                    convertToMM = 1.0d;
                    convertToMMLarge = 1000.0d;
                    decimalPlaces = 0;
                    decimalPlacesLarge = 4;
                }
                else if (unitsType == UnitType.INCHES)
                {
                    unitsLabel = UnitsHelper.Properties.Resources.UnitLabel_Str_Inches;
                    unitsLabelLarge = "ft";
                    // Display value * 25.4 gives mm, e.g. 2 in * 25.4 = 50.8 mm.
                    convertToMM = 25.4d;
                    // One foot is 12 inches, so 25.4 * 12 = 304.8 mm per foot.
                    convertToMMLarge = 25.4 * 12;
                    decimalPlaces = 3;
                    decimalPlacesLarge = 4;
                }

                if (OnUnitsChanged != null)
                    OnUnitsChanged.Invoke(unitsType, oldUnitType, new UnitConverter(oldUnitType, unitsType));

                // The new value is persisted only after listeners run, so a listener that throws
                // leaves the previous choice stored.
                PersistSettings.Persister.StoreSettingString("ProgramSettings", "Units", value.ToString());
            }
        }

        static public bool UseLargeAreaUnits
        {
            get { return bAreaUnitsLarge; }
            set
            {
                bAreaUnitsLarge = value;

                // Listeners are told even though the length units did not change; from and to are
                // equal, so Convert returns values unchanged.
                if (OnUnitsChanged != null)//force an update on the system in case the labels changed for some reason
                    OnUnitsChanged.Invoke(unitsType, unitsType, new UnitConverter(unitsType, unitsType));

                PersistSettings.Persister.StoreSettingBoolean("ProgramSettings", "LargeAreaUnits", bAreaUnitsLarge);
            }
        }

        public static void LoadUnits(UnitSystem.UnitType defaultUnits)
        {
            String currentUnitsStr = PersistSettings.Persister.GetSettingString("ProgramSettings", "Units", "None");

            UnitSystem.UnitType loadInType = UnitType.MM;

            // A missing key or an unparsable string falls back to defaultUnits.
            if (currentUnitsStr == "None" || !Enum.TryParse(currentUnitsStr, out loadInType))
            {
                loadInType = defaultUnits;
            }

            // Assigning through the property fires OnUnitsChanged and writes the units back to
            // settings even when nothing changed.
            CurrentUnits = loadInType;

            // The field is set directly rather than through UseLargeAreaUnits, so no event fires
            // and nothing is stored; listeners notified by CurrentUnits above still saw the old
            // area setting.
            bAreaUnitsLarge = PersistSettings.Persister.GetSettingBoolean("ProgramSettings", "LargeAreaUnits", true);
        }


        #endregion



        #region Current Unit Specific Functions
        /// <summary>
        /// Return the current unit's display string
        /// </summary>
        static public String CurrentUnitsLabel
        {
            get { return unitsLabel; }
        }


        static public String CurrentUnitsLabelLargeUnit
        {
            get { return unitsLabelLarge; }
        }

        /// <summary>
        /// This Value * the displayed string of the current units gives you the value in MM. 
        /// For example, if you are displaying Nose Length that is 412, and you multiply that by 25.4, you get the current Nose Length in MM
        /// </summary>
        static public double CurrentConversionToMM
        {
            get { return convertToMM; }
        }

        /// <summary>
        /// Same idea as above, but for Large Units 
        /// </summary>
        static public double CurrentConversionToMMLarge
        {
            get { return convertToMMLarge; }
        }
        #endregion

        #region unit conversion methods 

        /// <summary>
        /// Convert a value in mm (from developer land) to the current unit
        /// </summary>
        /// <param name="mm">Value to convert</param>
        /// <returns>mm / CurrentConversionToMM (which gives you a value in the current units)</returns>
        static public double MMValToUnitVal(double mm)
        {
            // With convertToMM at 25.4, 50.8 mm becomes 2 in; in mm the value passes through
            // unchanged.
            return mm / convertToMM;
        }

        /// <summary>
        /// Convert a value in current units to mm (which is done for you anytime you were in mm as far as the code and the XML are concerned)
        /// </summary>
        /// <param name="unitVal">Value to convert</param>
        /// <returns> unitVal * CurrentConversionToMM (which gives you a value in MM) </returns>
        static public double UnitValToMMVal(double unitVal)
        {
            return unitVal * convertToMM;
        }

        /// <summary>
        /// Same as MMValToUnitVal except using strings 
        /// </summary>
        /// <param name="mmValStr"></param>
        /// <returns></returns>
        static public String MMValStrToUnitValStr(String mmValStr)
        {
            double mmVal = 0;

            // TryParse uses the current culture, so decimal separators follow the machine's
            // regional settings.
            if (Double.TryParse(mmValStr, out mmVal))
            {
                return MMValToUnitValStr(mmVal);
            }

            // An unparsable input gives "0" rather than throwing.
            return "0";
        }

        /// <summary>
        /// Same as UnitValToMMVal except using strings with the specified number of decimal places before returning
        /// </summary>
        static public String UnitValStrToMMValStr(String unitValStr, int decimalPlaces)
        {
            double unitVal = 0;

            if (Double.TryParse(unitValStr, out unitVal))
            {
                return UnitValToMMValStr(unitVal, decimalPlaces);
            }

            return "0";
        }

        /// <summary>
        /// Same as MMValToUnitVal except using strings with the specified number of decimal places before returning
        /// </summary>
        /// <param name="mmVal"></param>
        /// <param name="decimals"></param>
        /// <returns></returns>
        static public String MMValToUnitValStr(double mmVal, int decimals)
        {
            double valInUnits = MMValToUnitVal(mmVal);
            String decimalsStr = decimals.ToString();
            return valInUnits.ToString("F" + decimalsStr);// Specific number of decimal places
        }

        /// <summary>
        /// Same as MMValToUnitVal except using strings with the default number of decimal places for this unit system (used globally in the GUI)
        /// </summary>
        /// <param name="mmVal"></param>
        /// <returns></returns>
        static public String MMValToUnitValStr(double mmVal)
        {
            double valInUnits = MMValToUnitVal(mmVal);
            // Uses the per-unit default: 0 decimals for mm, 3 for inches.
            return valInUnits.ToString("F" + decimalPlaces);// Specific number of decimal places
        }

        /// <summary>
        /// Same as UnitValToMMVal except using strings with the specified number of decimal places before returning 
        /// </summary>
        /// <param name="unitVal"></param>
        /// <param name="decimalPlaces"></param>
        /// <returns></returns>
        static public String UnitValToMMValStr(double unitVal, int decimalPlaces)
        {
            double mmVal = UnitValToMMVal(unitVal);
            return mmVal.ToString("F" + decimalPlaces);// Specific number of decimal places
        }

        /// <summary>
        /// Parse a string, multiply the value by the given conversion and return it as a string with the given number of decimal places.
        /// Obviously, any time you use a string, be sure you know which unit system it is in!
        /// </summary>
        /// <param name="originalStr"></param>
        /// <param name="conversion"></param>
        /// <param name="decimalPlaces"></param>
        /// <returns></returns>
        static public String ConvertStrToStr(String originalStr, double conversion, int decimalPlaces)
        {
            double convertedVal = 0;

            if (Double.TryParse(originalStr, out convertedVal))
            {
                // The factor is applied as given; the caller must know which system the string is
                // in.
                convertedVal = convertedVal * conversion;
                return convertedVal.ToString("F" + decimalPlaces);
            }

            return "0";
        }

        static public String ConvertAreaInMM2ToUnitStr(double area)
        {
            if (unitsType == UnitType.MM)
            {
                if (bAreaUnitsLarge)
                {
                    // 1 m² is 1,000,000 mm², e.g. 2,500,000 mm² shows as 2.50000.
                    double areaInM = area / 1E6;

                    return areaInM.ToString("F5");
                }
                double mm2 = area;

                return mm2.ToString("F2");
            }
            else if (unitsType == UnitType.INCHES)
            {
                if (bAreaUnitsLarge)
                {
                    // 1 ft² is 304.8² = 92903.04 mm².
                    double areaInFt = area / 92903.04;

                    return areaInFt.ToString("F5");
                }
                else
                {
                    // 1 in² is 25.4² = 645.16 mm², e.g. 1290.32 mm² shows as 2.000.
                    return (area / 645.16).ToString("F3");
                }
            }
            // Reached only for UNKNOWN.
            return "Unknown Unit";
        }

        static public double ConvertAreaInMM2ToUnits(double areaInMM2)
        {
            // In mm this always returns m² and in inches always in², whatever UseLargeAreaUnits
            // says, unlike ConvertAreaInMM2ToUnitStr.
            if (unitsType == UnitType.MM)
                return areaInMM2 / 1E6;
            else if (unitsType == UnitType.INCHES)
                return areaInMM2 / 645.16;

            // -1 is returned for UNKNOWN.
            return -1;

        }

        static public String GetAreaUnitString()
        {
            if (CurrentUnits == UnitType.MM)
            {
                if (bAreaUnitsLarge)
                    return "m²";
                else
                    return "mm²";
            }
            else if (CurrentUnits == UnitType.INCHES)
            {
                if (bAreaUnitsLarge)
                    return "ft²";
                else
                    return "in²";
            }

            // UNKNOWN gives an empty label.
            return "";
        }

        #endregion

    }
}
