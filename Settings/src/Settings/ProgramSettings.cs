/*
 * Holds general program options in the "ProgramSettings" section of PersistSettings.Persister: two
 * flags and four strings. Each get and set goes straight to the persister, with no checking of
 * values.
 */
namespace Settings
{
    public static class ProgramSettings
    {
        public static bool LogCuttingMachineReplies
        {
            get { return PersistSettings.Persister.GetSettingBoolean("ProgramSettings", "LogCuttingMachineReplies", false); }
            set { PersistSettings.Persister.StoreSettingBoolean("ProgramSettings", "LogCuttingMachineReplies", value); }
        }
        /// <summary>
        /// UseExternalComms is the only flag here passed true as its default.
        /// </summary>
        public static bool UseExternalComms
        {
            get { return PersistSettings.Persister.GetSettingBoolean("ProgramSettings", "UseExternalComms", true); }
            set { PersistSettings.Persister.StoreSettingBoolean("ProgramSettings", "UseExternalComms", value); }
        }
        /// <summary>
        /// All four strings default to empty. Nothing here checks that a path exists or interprets
        /// the DisabledPlugins text, so callers handle an empty value and the text's format
        /// themselves.
        /// </summary>
        public static string MaterialsPath
        {
            get { return PersistSettings.Persister.GetSettingString("ProgramSettings", "MaterialsPath", ""); }
            set { PersistSettings.Persister.StoreSettingString("ProgramSettings", "MaterialsPath", value); }
        }
        public static string KitsPath
        {
            get { return PersistSettings.Persister.GetSettingString("ProgramSettings", "KitsPath", ""); }
            set { PersistSettings.Persister.StoreSettingString("ProgramSettings", "KitsPath", value); }
        }
        public static string DisabledPlugins
        {
            get { return PersistSettings.Persister.GetSettingString("ProgramSettings", "DisabledPlugins", ""); }
            set { PersistSettings.Persister.StoreSettingString("ProgramSettings", "DisabledPlugins", value); }
        }
        public static string ProjectionSchemesPath
        {
            get { return PersistSettings.Persister.GetSettingString("ProgramSettings", "ProjectionSchemesPath", ""); }
            set { PersistSettings.Persister.StoreSettingString("ProgramSettings", "ProjectionSchemesPath", value); }
        }
    }
}
