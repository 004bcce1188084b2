/*
 * Stores which preset rotation angles are offered, plus a default angle and an "Any" flag, all in
 * the "AnglePresets" section of PersistSettings.Persister. Each flag's key is its angle written as
 * digits, so the property names and the keys differ. Renaming a property is harmless, but changing
 * a key string leaves any value already stored under the old key unread.
 */
namespace Settings
{
    public static class AngleSettings
    {
        public static bool Any { get { return PersistSettings.Persister.GetSettingBoolean("AnglePresets", "Any", true); } set { PersistSettings.Persister.StoreSettingBoolean("AnglePresets", "Any", value); } }
        /// <summary>
        /// Unlike the flags, Default is a number, passed 90 as its default.
        /// </summary>
        public static double Default { get { return PersistSettings.Persister.GetSettingDouble("AnglePresets", "Default", 90); } set { PersistSettings.Persister.StoreSettingDouble("AnglePresets", "Default", value); } }
        public static bool Zero { get { return PersistSettings.Persister.GetSettingBoolean("AnglePresets", "0", true); } set { PersistSettings.Persister.StoreSettingBoolean("AnglePresets", "0", value); } }
        public static bool OneEighty { get { return PersistSettings.Persister.GetSettingBoolean("AnglePresets", "180", true); } set { PersistSettings.Persister.StoreSettingBoolean("AnglePresets", "180", value); } }
        public static bool Ninety { get { return PersistSettings.Persister.GetSettingBoolean("AnglePresets", "90", true); } set { PersistSettings.Persister.StoreSettingBoolean("AnglePresets", "90", value); } }
        public static bool FortyFive { get { return PersistSettings.Persister.GetSettingBoolean("AnglePresets", "45", true); } set { PersistSettings.Persister.StoreSettingBoolean("AnglePresets", "45", value); } }
        public static bool Thirty { get { return PersistSettings.Persister.GetSettingBoolean("AnglePresets", "30", true); } set { PersistSettings.Persister.StoreSettingBoolean("AnglePresets", "30", value); } }
        public static bool Fifteen { get { return PersistSettings.Persister.GetSettingBoolean("AnglePresets", "15", true); } set { PersistSettings.Persister.StoreSettingBoolean("AnglePresets", "15", value); } }
        public static bool Ten { get { return PersistSettings.Persister.GetSettingBoolean("AnglePresets", "10", true); } set { PersistSettings.Persister.StoreSettingBoolean("AnglePresets", "10", value); } }
        /// <summary>
        /// Five and One are the only presets that default to off. Any and every larger angle
        /// default to on.
        /// </summary>
        public static bool Five { get { return PersistSettings.Persister.GetSettingBoolean("AnglePresets", "5", false); } set { PersistSettings.Persister.StoreSettingBoolean("AnglePresets", "5", value); } }
        public static bool One { get { return PersistSettings.Persister.GetSettingBoolean("AnglePresets", "1", false); } set { PersistSettings.Persister.StoreSettingBoolean("AnglePresets", "1", value); } }
    }
}
