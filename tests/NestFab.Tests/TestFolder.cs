using System;
using System.IO;

namespace NestFab.Tests
{
	// Each test's own temporary folder, with the program's settings stored in it, so each test starts from the
	// settings' defaults; the folder is deleted after the test.
	public abstract class TestFolder : IDisposable
	{
		protected readonly string folder = Path.Combine(Path.GetTempPath(), "nestfab-" + Guid.NewGuid().ToString("N"));

		protected TestFolder()
		{
			Directory.CreateDirectory(this.folder);
			PersistSettings.Persister.Init(Path.Combine(this.folder, "settings"), false, false);
		}

		public virtual void Dispose()
		{
			Directory.Delete(this.folder, true);
		}

		protected string PathOf(string name)
		{
			return Path.Combine(this.folder, name);
		}
	}
}
