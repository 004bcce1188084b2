/*
 * Holds one private enabled flag that starts as true.
 */
namespace Comparers
{
    internal sealed class ImportFlags
    {
        private bool enabled = true;
	}
}
