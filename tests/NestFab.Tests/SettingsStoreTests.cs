/*
 * Checks that Persister.Init reads back what PersistIniNow or PersistData wrote to settings.ini in
 * a fresh temporary folder. When the file is malformed, Init falls back to a backup, or with no
 * backup starts from defaults with the file emptied. Test parallelization is off for the whole
 * assembly because these tests change static Settings values.
 */
using System;
using System.IO;
using PersistSettings;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace NestFab.Tests
{
    public class SettingsStoreTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own folder name, which
        /// Dispose then deletes with all its contents.
        /// </summary>
        readonly string folder = Path.Combine(Path.GetTempPath(), "nestfab-tests-" + Guid.NewGuid().ToString("N"));

        string SettingsFile
        {
            get { return Path.Combine(folder, "settings.ini"); }
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        [Fact]
        public void SavedSettingIsReadBackAfterInit()
        {
            Persister.Init(folder, false, false);
            Settings.BedSettings.BedWidth = 1250.5f;
            Settings.PersistIni.PersistIniNow();

            Persister.Init(folder, false, false);

            Assert.Equal(1250.5f, Settings.BedSettings.BedWidth);
        }

        [Fact]
        public void MalformedFileIsRestoredFromBackup()
        {
            Persister.Init(folder, false, false);
            Persister.StoreSettingString("ProgramSettings", "Units", "INCHES");
            Persister.PersistData();
            Persister.Init(folder, false, false); // backs up the saved file
            File.WriteAllText(SettingsFile, "this line is not INI\n");

            Persister.Init(folder, false, false);

            Assert.Equal("INCHES", Persister.GetSettingString("ProgramSettings", "Units", "None"));
        }

        [Fact]
        public void MalformedFileWithoutBackupStartsEmpty()
        {
            // No Init has run before this point, so the folder must be created before the broken
            // file can be written.
            Directory.CreateDirectory(folder);
            File.WriteAllText(SettingsFile, "[Broken\n");

            Persister.Init(folder, false, false);

            Assert.Equal(800.0f, Settings.BedSettings.BedWidth);
            Assert.Equal("", File.ReadAllText(SettingsFile));
        }
    }
}
