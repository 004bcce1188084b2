/*
 * Holds four on/off choices for CSV export, each a boolean in the "CSVExportOptions" section of
 * PersistSettings.Persister, and all four are passed false as their default.
 */
namespace Settings
{
    public static class CSVExportOptions
    {
        public static bool ShowCSVExportButton
        {
            get { return PersistSettings.Persister.GetSettingBoolean("CSVExportOptions", "ShowCSVExportButton", false); }
            set { PersistSettings.Persister.StoreSettingBoolean("CSVExportOptions", "ShowCSVExportButton", value); }
        }

        public static bool UseDegrees
        {
            get { return PersistSettings.Persister.GetSettingBoolean("CSVExportOptions", "UseDegrees", false); }
            set { PersistSettings.Persister.StoreSettingBoolean("CSVExportOptions", "UseDegrees", value); }
        }

        /// <summary>
        /// UseInvariantNumbers and UseInvariantListSeparator are separate keys, so the number
        /// format and the list separator are set independently.
        /// </summary>
        public static bool UseInvariantNumbers
        {
            get { return PersistSettings.Persister.GetSettingBoolean("CSVExportOptions", "UseInvariantNumbers", false); }
            set { PersistSettings.Persister.StoreSettingBoolean("CSVExportOptions", "UseInvariantNumbers", value); }
        }

        public static bool UseInvariantListSeparator
        {
            get { return PersistSettings.Persister.GetSettingBoolean("CSVExportOptions", "UseInvariantListSeparator", false); }
            set { PersistSettings.Persister.StoreSettingBoolean("CSVExportOptions", "UseInvariantListSeparator", value); }
        }
    }
}
