/*
 * Holds the UI theme name as free text in the "AppUISettings" section, with no check here that the
 * name is a known theme.
 */
namespace Settings
{
    public static class AppUISettings
    {
        public static string Theme
        {
            get { return PersistSettings.Persister.GetSettingString("AppUISettings", "Theme", "Office2010Silver"); }
            set { PersistSettings.Persister.StoreSettingString("AppUISettings", "Theme", value); }
        }
    }
}
