namespace AtlasManaged
{
	/// <summary>
	/// How Result.ArrangeLayouts places the sheets of a result: side by side (Horizontal) or
	/// stacked (Vertical). The other names are the callers' names for the same two placements.
	/// </summary>
	public enum LayoutDirection
	{
		Horizontal = 0,
		Vertical = 1,
		Default = Horizontal,
		Length = Horizontal,
		GridRightLong = Horizontal,
		GridDownLong = Vertical
	}

	/// <summary>
	/// How the layouts of a result are expanded: Grouped merges layouts with the same parts and adds
	/// their quantities, Individual splits a layout of quantity N into N layouts.
	/// </summary>
	public enum NestingStrategy
	{
		Grouped = 0,
		Individual = 1,
		Default = Grouped,
		Classic = Grouped,
		Ordered = Grouped,
		Design = Grouped,
		Sequential = Individual
	}
}
