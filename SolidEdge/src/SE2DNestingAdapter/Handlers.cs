namespace SE2DNestingAdapter
{
	// Progress callbacks of the adapter's jobs: the file being scanned ("" when the scan ends) and the file just converted.
	public delegate void FileProcessingHandler(string file);

	public delegate void FileConvertedHandler(string file);
}
