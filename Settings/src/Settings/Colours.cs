/*
 * Holds display colours and a colour theme name in the "Colours" section of
 * PersistSettings.Persister. Colours are kept as strings of three comma-separated numbers. Nothing
 * here parses or checks them, so their format is whatever callers write and read.
 */
namespace Settings
{
    public static class Colours
    {
        public static string Theme
        {
            get { return PersistSettings.Persister.GetSettingString("Colours", "Theme", "Black"); }
            set { PersistSettings.Persister.StoreSettingString("Colours", "Theme", value); }
        }
        public static bool WhiteBackground
        {
            // The key is spelled "Whitebackground" with a lower-case b, unlike the property name,
            // and stored values are found by that exact key string.
            get { return PersistSettings.Persister.GetSettingBoolean("Colours", "Whitebackground", false); }
            set { PersistSettings.Persister.StoreSettingBoolean("Colours", "Whitebackground", value); }
        }

        public static string CustomColour
        {
            get { return PersistSettings.Persister.GetSettingString("Colours", "CustomColour", "255,255,255"); }
            set { PersistSettings.Persister.StoreSettingString("Colours", "CustomColour", value); }
        }
        public static string PartColour
        {
            get { return PersistSettings.Persister.GetSettingString("Colours", "PartColour", "255,99,71"); }
            set { PersistSettings.Persister.StoreSettingString("Colours", "PartColour", value); }
        }

        /// <summary>
        /// FillerPartColour has the same default as PartColour, so the two read the same until one
        /// of them is stored.
        /// </summary>
        public static string FillerPartColour
        {
            get { return PersistSettings.Persister.GetSettingString("Colours", "FillerPartColour", "255,99,71"); }
            set { PersistSettings.Persister.StoreSettingString("Colours", "FillerPartColour", value); }
        }
        public static string SheetColour
        {
            get { return PersistSettings.Persister.GetSettingString("Colours", "SheetColour", "70,130,180"); }
            set { PersistSettings.Persister.StoreSettingString("Colours", "SheetColour", value); }
        }
    }
}
