/*
 * Holds one process-wide static string field, AppDataStore, that any code can overwrite.
 */
using UnitsHelper;

namespace GlobalDefinitions
{
	public static class Definitions
	{
        public static string AppDataStore = "";
	}
}
