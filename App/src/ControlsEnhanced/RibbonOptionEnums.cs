namespace ControlsEnhanced
{
	/// <summary>
	/// The nest-repeat preference, stored as its number in Settings.NestSettings.RepeatPreference.
	/// </summary>
	public enum RepeatPreference
	{
		None = 0,
		Balanced = 2,
		Preferred = 3
	}

	/// <summary>
	/// The filler-part strategy, stored as its number in Settings.NestSettings.FillerPartStrategy;
	/// anything above None means filler parts are in use.
	/// </summary>
	public enum FillerPartStrategy
	{
		None = 0
	}

	public enum LicenseType
	{
		Full = 0,
		Trial = 1
	}
}
