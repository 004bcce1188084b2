/*
 * Keeps application settings in one INI file, held in a single static config source that every
 * method shares. Init must run first: it finds or creates the file, loads it, and falls back to a
 * .bak copy or an empty file when the file cannot be read. It also picks the culture for reading
 * numbers from the stored version. Typed Store and Get methods convert values to and from strings
 * through two private helpers. Changes stay in memory until PersistData stamps version 2 and
 * writes the file.
 */
using System;
using System.Linq;
using System.Globalization;
using System.IO;
using Nini.Config;

namespace PersistSettings{
public class Persister{
    static IConfigSource source = null;

    /// <summary>
    /// Culture used to parse stored numbers; Init switches it to invariant when the file carries
    /// version 2.
    /// </summary>
    public static CultureInfo LoadingCulture = CultureInfo.CurrentCulture;
    /// <summary>
    /// Numbers are written with the invariant culture, which is why PersistData marks the file as
    /// version 2.
    /// </summary>
    public static CultureInfo SavingCulture = CultureInfo.InvariantCulture;

    public static void Init(string subfolderOrFullPathIfNotCommonAppData, bool bOverwriteSettings = false, bool useCommonAppData = true){

        string appData = "";
        if (useCommonAppData){
              appData = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
              // The subfolder is appended directly to the common data path, so it needs its own
              // leading separator, e.g. "\\MyApp".
              appData += subfolderOrFullPathIfNotCommonAppData;
        }else{
              appData = subfolderOrFullPathIfNotCommonAppData;
        }
        if (!Directory.Exists(appData)){
              Directory.CreateDirectory(appData);
        }

        appData += "\\settings.ini";
        string backupFile = appData + ".bak";

        // Creating over an existing file empties it, so overwriting starts from a blank settings
        // file.
        if (!File.Exists(appData) | bOverwriteSettings){
            File.Create(appData).Close();
        }

        bool bContinue = true;
        bool bRestoringFromBackup = false;

        // If the first read fails, the backup is copied in and read again. If that read also
        // fails, Init recurses with overwrite so an empty file is loaded. When overwrite is
        // already set and there is no backup, the loop stops and source keeps its previous value.
        while (bContinue){
            try{
                source = new IniConfigSource(appData);
                File.Copy(appData, backupFile, true); // if was able to read it, backup that file over to make a fresh backup
                bContinue = false;
            }catch{
                if (bRestoringFromBackup){
                    Init(subfolderOrFullPathIfNotCommonAppData,true, useCommonAppData); // overWriteSettings, causing backup data to be lost
                    return;
                }else{
                    if (File.Exists(backupFile)){
                        File.Copy(backupFile, appData, true); // try backup
                        bRestoringFromBackup = true;
                    }else if (!bOverwriteSettings){
                        Init(subfolderOrFullPathIfNotCommonAppData, true, useCommonAppData); // no backup to restore from
                        return;
                    }else{
                        bContinue = false;
                    }
                }
            }
        }

        // A missing version defaults to 1, meaning a file not written by PersistData, whose
        // numbers were saved in the current culture.
        int version = GetSettingInteger("Properties", "Version", 1);

        if (version == 2){
            LoadingCulture = CultureInfo.InvariantCulture;
        }else{
            // must be version 1, so don't use invariant culture
        }
    }


    public static void StoreSettingInteger(string config, string key, int value){
        StoreSetting(config, key, value.ToString(SavingCulture));
    }

    public static int GetSettingInteger(string config, string key, int defaultValue){
        // "-*-" marks a missing key; a value stored as exactly "-*-" also reads as missing and
        // yields the default.
        string str = GetSetting(config, key, "-*-");
        if (str == "-*-"){
            return defaultValue;
        }
        return int.Parse(str, LoadingCulture);
    }

    public static void StoreSettingFloat(string config, string key, float value){
        StoreSetting(config, key, value.ToString(SavingCulture));
    }

    public static float GetSettingFloat(string config, string key, float defaultValue){
        string str = GetSetting(config, key, "-*-");
        if (str == "-*-"){
            return defaultValue;
        }
        return float.Parse(str, LoadingCulture);
    }

    public static void StoreSettingDouble(string config, string key, double value)
    {
        StoreSetting(config, key, value.ToString(SavingCulture));
    }

    public static double GetSettingDouble(string config, string key, double defaultValue)
    {
        string str = GetSetting(config, key, "-*-");
        if (str == "-*-"){
            return defaultValue;
        }
        return double.Parse(str, LoadingCulture);
    }

    public static void StoreSettingBoolean(string config, string key, bool value)
    {
        // bool.ToString gives "True" or "False", which bool.Parse reads back in any culture.
        StoreSetting(config, key, value.ToString());
    }

    public static bool GetSettingBoolean(string config, string key, bool defaultValue)
    {
        string str = GetSetting(config, key, "-*-");
        if (str == "-*-"){
            return defaultValue;
        }
        return bool.Parse(str);
    }

    public static void StoreSettingString(string config, string key, string value){
        StoreSetting(config, key, value);
    }

    public static String GetSettingString(string config, string key, string defaultValue){
        return GetSetting(config, key, defaultValue);
    }

    private static void StoreSetting(string config, string key, string value){
        // Before a source is loaded, writes are dropped without error.
        if(source == null) return;
        IConfig fig = source.Configs[config];
        if (fig == null){
            fig = source.AddConfig(config);
        }
        fig.Set(key, value);
    }

    private static string GetSetting(string config, string key, string defaultstr){
        if (source == null) return defaultstr;
        IConfig fig = source.Configs[config];
        if (fig == null){
            return defaultstr;
        }
        // When the section exists but the key does not, the passed default comes back.
        return fig.Get(key, defaultstr);
    }

	public static void PersistData(){
        // Stamping version 2 tells the next Init to parse numbers invariantly, matching
        // SavingCulture.
        StoreSettingInteger("Properties","Version",2);
        source.Save();
	}

}
}
