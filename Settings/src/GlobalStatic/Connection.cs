/*
 * Two process-wide static flags with no logic; any code may set or read them.
 */
namespace GlobalStatic
{
	public static class Connection
	{
		#region Properties
		//*********************************************************
		public static bool bConnectionActive;
		public static bool bConnection;
		#endregion
	}
}
