/*
 * Holds import options in the "Import" section of PersistSettings.Persister.
 * SplineConversionUseArcs, SplineConversionTolerance, SplineConversionLinesPerUnit and
 * OptimizeForToolPath have getters only. Code here reads them with the defaults true, 0.001, 1.0
 * and false passed to the persister, and has no way to store them.
 */
using System;
using static UnitsHelper.UnitSystem;

namespace Settings
{
    public static class Import
    {
        public static bool LegacyImporter
        {
            get { return PersistSettings.Persister.GetSettingBoolean("Import", "LegacyImporter", false); }
            set { PersistSettings.Persister.StoreSettingBoolean("Import", "LegacyImporter", value); }
        }
        /// <summary>
        /// The key drops the "ModernImporter" prefix and is just "DefaultNamingByFileName".
        /// </summary>
        public static bool ModernImporterDefaultNamingByFileName
        {
            get { return PersistSettings.Persister.GetSettingBoolean("Import", "DefaultNamingByFileName", false); }
            set { PersistSettings.Persister.StoreSettingBoolean("Import", "DefaultNamingByFileName", value); }
        }
        public static bool ImportBlocksSeparately
        {
            get { return PersistSettings.Persister.GetSettingBoolean("Import", "ImportBlocksSeparately", true); }
            set { PersistSettings.Persister.StoreSettingBoolean("Import", "ImportBlocksSeparately", value); }
        }
        public static bool SplineConversionUseArcs
        {
            get { return PersistSettings.Persister.GetSettingBoolean("Import", "SplineConversionUseArcs", true); }
        }
        public static double SplineConversionTolerance
        {
            get { return PersistSettings.Persister.GetSettingDouble("Import", "SplineConversionTolerance", 0.001); }
        }
        public static double SplineConversionLinesPerUnit
        {
            get { return PersistSettings.Persister.GetSettingDouble("Import", "SplineConversionLinesPerUnit", 1.0); }
        }

        public static bool OptimizeForToolPath
        {
            get { return PersistSettings.Persister.GetSettingBoolean("Import", "OptimizeForToolPath", false); }
        }
        public static UnitType Units
        {
            get
            {
                var enumString = PersistSettings.Persister.GetSettingString("Import", "Units", "MM");
                var enumValue = default(UnitType);
                // The stored text defaults to "MM" and is written back with ToString, which gives
                // the member name. If the text doesn't match a member exactly (this overload is
                // case-sensitive), TryParse sets default(UnitType), so a mis-cased value reads as
                // the zero value.
                Enum.TryParse(enumString, out enumValue);
                return enumValue;
            }
            set
            {
                PersistSettings.Persister.StoreSettingString("Import", "Units", value.ToString());
            }
        }
    }
}
