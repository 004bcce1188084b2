using System;

namespace UnitsHelper
{
    /// <summary>
    /// Converts lengths between two unit types fixed at construction; only MM and INCHES pairs are
    /// handled.
    /// </summary>
    public class UnitConverter
    {
        UnitSystem.UnitType _from;
        UnitSystem.UnitType _to;

        public UnitConverter(UnitSystem.UnitType fromUnit, UnitSystem.UnitType toUnit)
        {
            _from = fromUnit;
            _to = toUnit;
        }

        /// <summary>
        /// Convert val FROM the original unit TO the new units 
        /// </summary>
        /// <param name="val"></param>
        /// <returns></returns>
        public double Convert(double val)
        {
            // Equal units, including UNKNOWN to UNKNOWN, return the input unchanged.
            if (_from == _to)
                return val;

            if (_from == UnitSystem.UnitType.MM)
            {
                if (_to == UnitSystem.UnitType.INCHES)//just 2 supported for now
                    return val / 25.4;
            }
            else if (_from == UnitSystem.UnitType.INCHES)
            {
                if (_to == UnitSystem.UnitType.MM)//just 2 supported for now
                    return val * 25.4;
            }

            // Any pair with UNKNOWN and a different unit lands here and yields this sentinel
            // instead of throwing, so callers must check for it.
            return -10000000000000000;//bad conversion
        }

        /// <summary>
        /// Convert +  with # of decimal places
        /// </summary>
        /// <param name="originalVal"></param>
        /// <param name="decimalPlaces"></param>
        /// <returns></returns>
        public string Convert(double originalVal, int decimalPlaces)
        {
            double val = Convert(originalVal);

            return val.ToString("F" + decimalPlaces);
        }

        /// <summary>
        /// Convert + parse 
        /// </summary>
        /// <param name="originalStr"></param>
        /// <param name="decimalPlaces"></param>
        /// <returns></returns>
        public string Convert(string originalStr, int decimalPlaces)
        {
            double val = 0;

            if (Double.TryParse(originalStr, out val))
            {
                return Convert(val, decimalPlaces);
            }

            // The string overload reports parse failures with the same sentinel value as a failed
            // conversion.
            return "-10000000000000000";//bad conversion
        }
    }
}
