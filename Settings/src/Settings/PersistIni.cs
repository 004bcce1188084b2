/*
 * Exposes one call that asks PersistSettings.Persister to persist its data.
 */
namespace Settings
{
    public static class PersistIni
    {
        public static void PersistIniNow()
        {
            PersistSettings.Persister.PersistData();
        }
    }
}
