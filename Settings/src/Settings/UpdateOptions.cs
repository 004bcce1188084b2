/*
 * Holds an update-check flag, a last-check string and a day count in the "UpdateOptions" section
 * of PersistSettings.Persister.
 */
namespace Settings
{
    public static class UpdateOptions
    {
        public static bool AutoCheck
        {
            get { return PersistSettings.Persister.GetSettingBoolean("UpdateOptions", "AutoCheck", false); }
            set { PersistSettings.Persister.StoreSettingBoolean("UpdateOptions", "AutoCheck", value); }
        }
        public static string LastCheck
        {
            // LastCheck is free text, empty by default. This class neither parses nor formats it,
            // so whoever writes it decides its format.
            get { return PersistSettings.Persister.GetSettingString("UpdateOptions", "LastCheck", ""); }
            set { PersistSettings.Persister.StoreSettingString("UpdateOptions", "LastCheck", value); }
        }
        public static int Days
        {
            get { return PersistSettings.Persister.GetSettingInteger("UpdateOptions", "Days", 0); }
            set { PersistSettings.Persister.StoreSettingInteger("UpdateOptions", "Days", value); }
        }
    }
}
