/*
 * Groups two Layer2 values with a label, defaulting empty, and enabled flag.
 */
using AngleChoices;

namespace CnsPartRotation
{
	internal sealed class ImportBlock
	{
		public Layer2 Primary;

		public Layer2 Secondary;

		public string Label = "";

		public bool IsEnabled;
	}
}
