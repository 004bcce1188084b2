/*
 * Remembers the main window's position, size and maximised state between runs, in the
 * "AppPositionAndSize" section of PersistSettings.Persister.
 */
namespace Settings
{
    public static class AppPositionAndSize
    {
        public static int Top
        {
            get { return PersistSettings.Persister.GetSettingInteger("AppPositionAndSize", "Top", 0); }
            set { PersistSettings.Persister.StoreSettingInteger("AppPositionAndSize", "Top", value); }
        }

        public static int Left
        {
            get { return PersistSettings.Persister.GetSettingInteger("AppPositionAndSize", "Left", 0); }
            set { PersistSettings.Persister.StoreSettingInteger("AppPositionAndSize", "Left", value); }
        }

        /// <summary>
        /// The defaults passed are a position of 0,0, a size of 1024 by 768, and true for
        /// Maximised.
        /// </summary>
        public static int Width
        {
            get { return PersistSettings.Persister.GetSettingInteger("AppPositionAndSize", "Width", 1024); }
            set { PersistSettings.Persister.StoreSettingInteger("AppPositionAndSize", "Width", value); }
        }

        public static int Height
        {
            get { return PersistSettings.Persister.GetSettingInteger("AppPositionAndSize", "Height", 768); }
            set { PersistSettings.Persister.StoreSettingInteger("AppPositionAndSize", "Height", value); }
        }

        public static bool Maximised
        {
            get { return PersistSettings.Persister.GetSettingBoolean("AppPositionAndSize", "Maximised", true); }
            set { PersistSettings.Persister.StoreSettingBoolean("AppPositionAndSize", "Maximised", value); }
        }
    }
}
