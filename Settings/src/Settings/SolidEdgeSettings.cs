/*
 * Stores values in the "SolidEdgeSettings" section of PersistSettings.Persister: two flags, one
 * path string and twelve integers. Each property is a direct get and set on the persister, with no
 * caching or validation here. Every integer is passed -1 as its default, the flags false and the
 * path an empty string.
 */
namespace Settings
{
    public static class SolidEdgeSettings
    {
        public static bool LogImportProcess
        {
            get { return PersistSettings.Persister.GetSettingBoolean("SolidEdgeSettings", "LogImportProcess", false); }
            set { PersistSettings.Persister.StoreSettingBoolean("SolidEdgeSettings", "LogImportProcess", value); }
        }
        /// <summary>
        /// The path is stored separately from LogImportProcess, so the flag can be true while the
        /// path is still empty.
        /// </summary>
        public static string LogImportProcessPath
        {
            get { return PersistSettings.Persister.GetSettingString("SolidEdgeSettings", "LogImportProcessPath", ""); }
            set { PersistSettings.Persister.StoreSettingString("SolidEdgeSettings", "LogImportProcessPath", value); }
        }
        public static bool ReportNoFlats
        {
            get { return PersistSettings.Persister.GetSettingBoolean("SolidEdgeSettings", "ReportNoFlats", false); }
            set { PersistSettings.Persister.StoreSettingBoolean("SolidEdgeSettings", "ReportNoFlats", value); }
        }
        /// <summary>
        /// Each of these reads as -1 until a value has been stored, so a caller should handle -1
        /// before using it as a position or size.
        /// </summary>
        public static int SelectorDialogTopPosition
        {
            get { return PersistSettings.Persister.GetSettingInteger("SolidEdgeSettings", "SelectorDialogTopPosition", -1); }
            set { PersistSettings.Persister.StoreSettingInteger("SolidEdgeSettings", "SelectorDialogTopPosition", value); }
        }
        public static int SelectorDialogLeftPosition
        {
            get { return PersistSettings.Persister.GetSettingInteger("SolidEdgeSettings", "SelectorDialogLeftPosition", -1); }
            set { PersistSettings.Persister.StoreSettingInteger("SolidEdgeSettings", "SelectorDialogLeftPosition", value); }
        }
        public static int SelectorDialogWidth
        {
            get { return PersistSettings.Persister.GetSettingInteger("SolidEdgeSettings", "SelectorDialogWidth", -1); }
            set { PersistSettings.Persister.StoreSettingInteger("SolidEdgeSettings", "SelectorDialogWidth", value); }
        }
        public static int SelectorDialogHeight
        {
            get { return PersistSettings.Persister.GetSettingInteger("SolidEdgeSettings", "SelectorDialogHeight", -1); }
            set { PersistSettings.Persister.StoreSettingInteger("SolidEdgeSettings", "SelectorDialogHeight", value); }
        }
        /// <summary>
        /// The eight widths from here on are independent keys. Storing one leaves the others
        /// unchanged.
        /// </summary>
        public static int DocumentNameWidth
        {
            get { return PersistSettings.Persister.GetSettingInteger("SolidEdgeSettings", "DocumentNameWidth", -1); }
            set { PersistSettings.Persister.StoreSettingInteger("SolidEdgeSettings", "DocumentNameWidth", value); }
        }
        public static int AddressWidth
        {
            get { return PersistSettings.Persister.GetSettingInteger("SolidEdgeSettings", "AddressWidth", -1); }
            set { PersistSettings.Persister.StoreSettingInteger("SolidEdgeSettings", "AddressWidth", value); }
        }
        public static int TitleWidth
        {
            get { return PersistSettings.Persister.GetSettingInteger("SolidEdgeSettings", "TitleWidth", -1); }
            set { PersistSettings.Persister.StoreSettingInteger("SolidEdgeSettings", "TitleWidth", value); }
        }
        public static int DocumentNumberWidth
        {
            get { return PersistSettings.Persister.GetSettingInteger("SolidEdgeSettings", "DocumentNumberWidth", -1); }
            set { PersistSettings.Persister.StoreSettingInteger("SolidEdgeSettings", "DocumentNumberWidth", value); }
        }
        public static int MaterialWidth
        {
            get { return PersistSettings.Persister.GetSettingInteger("SolidEdgeSettings", "MaterialWidth", -1); }
            set { PersistSettings.Persister.StoreSettingInteger("SolidEdgeSettings", "MaterialWidth", value); }
        }
        public static int ThicknessWidth
        {
            get { return PersistSettings.Persister.GetSettingInteger("SolidEdgeSettings", "ThicknessWidth", -1); }
            set { PersistSettings.Persister.StoreSettingInteger("SolidEdgeSettings", "ThicknessWidth", value); }
        }
        public static int PartCountWidth
        {
            get { return PersistSettings.Persister.GetSettingInteger("SolidEdgeSettings", "PartCountWidth", -1); }
            set { PersistSettings.Persister.StoreSettingInteger("SolidEdgeSettings", "PartCountWidth", value); }
        }
        public static int SelectedWidth
        {
            get { return PersistSettings.Persister.GetSettingInteger("SolidEdgeSettings", "SelectedWidth", -1); }
            set { PersistSettings.Persister.StoreSettingInteger("SolidEdgeSettings", "SelectedWidth", value); }
        }
    }
}
