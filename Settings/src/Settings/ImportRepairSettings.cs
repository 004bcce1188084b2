/*
 * Holds two import-repair flags in the "ImportRepairSettings" section of
 * PersistSettings.Persister, both passed false as their default. Each get and set goes straight to
 * the persister.
 */
namespace Settings
{
    public static class ImportRepairSettings
    {
        public static bool RemoveDuplicates
        {
            get { return PersistSettings.Persister.GetSettingBoolean("ImportRepairSettings", "RemoveDuplicates", false); }
            set { PersistSettings.Persister.StoreSettingBoolean("ImportRepairSettings", "RemoveDuplicates", value); }
        }
        public static bool TrimLayers
        {
            get { return PersistSettings.Persister.GetSettingBoolean("ImportRepairSettings", "TrimLayers", false); }
            set { PersistSettings.Persister.StoreSettingBoolean("ImportRepairSettings", "TrimLayers", value); }
        }
    }
}
