namespace Settings
{
	/// <summary>
	/// The values stored as numbers in Settings.NestSettings.FillerPartStrategy, ShearNestingMode and
	/// ShearNestingSheetEdgeRepulse (-1 when unset).
	/// </summary>
	public static class OptimisationSettings
	{
		public enum FillerPartsMode
		{
			SwitchToSingleRectangular = 1
		}

		public enum ShearNestingMode
		{
			Mode2UsingSpace = 2
		}

		public enum ShearNestingSheetEdgeRepulse
		{
			Enable = 1
		}
	}
}
