namespace App.Geometry.Proximity
{
	// A nesting XML file queued by AngleDialogs.FolderWatcher, with the number of times it was requeued.
	internal sealed class MonitoredFile
	{
		public MonitoredFile(string filePath)
		{
			this.FilePath = filePath;
		}

		public string FilePath { get; }

		public int RetryCount { get; set; }
	}
}
