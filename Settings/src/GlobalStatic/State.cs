/*
 * Two process-wide static flags, false by default and changed only by outside code.
 */
namespace GlobalStatic
{
	public static class State
	{
		#region Properties
		//******************************************************************************
		public static bool IsExiting;
		public static bool IsChangingUnits;
		//******************************************************************************
		#endregion
	}
}
