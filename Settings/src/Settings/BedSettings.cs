/*
 * Holds machine bed settings and a single CPU-priority flag, each as a pass-through property over
 * PersistSettings.Persister. PerformanceSettings uses the "PerformanceSettings" section and
 * BedSettings uses "BedSettings". Most properties map one stored value to one typed value. The two
 * enum properties instead store the member name as text and parse it back on read.
 */
using GlobalStatic;
using System;

namespace Settings
{
    public static class PerformanceSettings
    {
        public static bool LowCPUPriority
        {
            get { return PersistSettings.Persister.GetSettingBoolean("PerformanceSettings", "LowCPUPriority", false); }
            set { PersistSettings.Persister.StoreSettingBoolean("PerformanceSettings", "LowCPUPriority", value); }
        }
    }

    public static class BedSettings
    {
        /// <summary>
        /// Several properties use a key that differs from their name: ModelName uses "Model",
        /// BedWidth "WorkingWidth", BedLength "WorkingLength", UseFeed "UseMaterialFeed" and
        /// PreferredCNCExtension "CNC". The key, not the property name, is what finds stored
        /// values.
        /// </summary>
        public static string ModelName
        {
            get { return PersistSettings.Persister.GetSettingString("BedSettings", "Model", ""); }
            set { PersistSettings.Persister.StoreSettingString("BedSettings", "Model", value); }
        }
        /// <summary>
        /// Width and length are floats, unlike the double offsets and margins below, and both are
        /// passed 800 as their default.
        /// </summary>
        public static float BedWidth
        {
            get { return PersistSettings.Persister.GetSettingFloat("BedSettings", "WorkingWidth", 800.0f); }
            set { PersistSettings.Persister.StoreSettingFloat("BedSettings", "WorkingWidth", value); }
        }

        public static float BedLength
        {
            get { return PersistSettings.Persister.GetSettingFloat("BedSettings", "WorkingLength", 800.0f); }
            set { PersistSettings.Persister.StoreSettingFloat("BedSettings", "WorkingLength", value); }
        }
        public static bool UseFeed
        {
            get { return PersistSettings.Persister.GetSettingBoolean("BedSettings", "UseMaterialFeed", true); }
            set { PersistSettings.Persister.StoreSettingBoolean("BedSettings", "UseMaterialFeed", value); }
        }
        public static CNCType CNCType
        {
            get
            {
                // The setter writes value.ToString(), which is the member name, so a round trip
                // goes by name. The default passed here is nameof(CNCType.None), that is, the text
                // "None".
                var enumString = PersistSettings.Persister.GetSettingString("BedSettings", "CNCType", nameof(CNCType.None));
                var enumValue = CNCType.None;
                // The bool result is ignored. If the stored text is neither a member name nor a
                // number, TryParse sets its out argument to the enum's zero value, overwriting the
                // CNCType.None assigned above. This overload is case-sensitive.
                Enum.TryParse(enumString, out enumValue);
                return enumValue;
            }
            set
            {
                PersistSettings.Persister.StoreSettingString("BedSettings", "CNCType", value.ToString());
            }
        }
        public static string Comms
        {
            get { return PersistSettings.Persister.GetSettingString("BedSettings", "Comms", "Serial"); }
            set { PersistSettings.Persister.StoreSettingString("BedSettings", "Comms", value); }
        }
        public static string PreferredCNCExtension
        {
            get { return PersistSettings.Persister.GetSettingString("BedSettings", "CNC", "txt"); }
            set { PersistSettings.Persister.StoreSettingString("BedSettings", "CNC", value); }
        }
        public static bool OptimiseToolChanges
        {
            get { return PersistSettings.Persister.GetSettingBoolean("BedSettings", "OptimiseToolChanges", true); }
            set { PersistSettings.Persister.StoreSettingBoolean("BedSettings", "OptimiseToolChanges", value); }
        }
        public static bool UseSmartFraming
        {
            get { return PersistSettings.Persister.GetSettingBoolean("BedSettings", "UseSmartFraming", false); }
            set { PersistSettings.Persister.StoreSettingBoolean("BedSettings", "UseSmartFraming", value); }
        }
        public static ShearType SheetShearType
        {
            get
            {
                var enumString = PersistSettings.Persister.GetSettingString("BedSettings", "SheetShearType", nameof(ShearType.None));
                var enumValue = ShearType.None;
                // This parses the same way as CNCType: an unrecognised stored string yields
                // ShearType's zero value, which is not necessarily ShearType.None.
                Enum.TryParse(enumString, out enumValue);
                return enumValue;
            }
            set
            {
                PersistSettings.Persister.StoreSettingString("BedSettings", "SheetShearType", value.ToString());
            }
        }
        public static double CNCYOffset
        {
            get { return PersistSettings.Persister.GetSettingDouble("BedSettings", "CNCYOffset", 0.0); }
            set { PersistSettings.Persister.StoreSettingDouble("BedSettings", "CNCYOffset", value); }
        }
        public static double ShearMargin
        {
            get { return PersistSettings.Persister.GetSettingDouble("BedSettings", "ShearMargin", 0.0); }
            set { PersistSettings.Persister.StoreSettingDouble("BedSettings", "ShearMargin", value); }
        }
        /// <summary>
        /// CustomFeedLength is passed 100 as its default. It is stored independently of
        /// UseCustomFeedLength, so the length is kept even while that flag is false.
        /// </summary>
        public static double CustomFeedLength
        {
            get { return PersistSettings.Persister.GetSettingDouble("BedSettings", "CustomFeedLength", 100); }
            set { PersistSettings.Persister.StoreSettingDouble("BedSettings", "CustomFeedLength", value); }
        }
        public static bool UseCustomFeedLength
        {
            get { return PersistSettings.Persister.GetSettingBoolean("BedSettings", "UseCustomFeedLength", false); }
            set { PersistSettings.Persister.StoreSettingBoolean("BedSettings", "UseCustomFeedLength", value); }
        }
        public static bool UseFullBedShear
        {
            get { return PersistSettings.Persister.GetSettingBoolean("BedSettings", "UseFullBedShear", false); }
            set { PersistSettings.Persister.StoreSettingBoolean("BedSettings", "UseFullBedShear", value); }
        }
    }

}
