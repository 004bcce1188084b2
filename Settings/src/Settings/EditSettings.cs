/*
 * Holds two small groups of flags: CadView in the "CadView" section and EditSettings in the
 * "EditSettings" section. Each property reads from and writes to PersistSettings.Persister on
 * every access.
 */
namespace Settings
{
    public static class CadView
    {
        public static bool MoveWork
        {
            get { return PersistSettings.Persister.GetSettingBoolean("CadView", "MoveWork", true); }
            set { PersistSettings.Persister.StoreSettingBoolean("CadView", "MoveWork", value); }
        }
        /// <summary>
        /// ShowUniqueNestsOnly is passed false as its default, while MoveWork and
        /// SimplifiedPartsGrid are passed true.
        /// </summary>
        public static bool ShowUniqueNestsOnly
        {
            get { return PersistSettings.Persister.GetSettingBoolean("CadView", "ShowUniqueNestsOnly", false); }
            set { PersistSettings.Persister.StoreSettingBoolean("CadView", "ShowUniqueNestsOnly", value); }
        }
    }
    public static class EditSettings
    {
        public static bool SimplifiedPartsGrid
        {
            get { return PersistSettings.Persister.GetSettingBoolean("EditSettings", "SimplifiedPartsGrid", true); }
            set { PersistSettings.Persister.StoreSettingBoolean("EditSettings", "SimplifiedPartsGrid", value); }
        }
    }
}
