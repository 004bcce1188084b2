/*
 * Declares cdecl imports from the native licensor library. NestingLicense calls them and treats a
 * zero return as success.
 */
using System.Runtime.InteropServices;

namespace Comparers
{
	internal sealed class LicensorNative
	{
		[DllImport("jutil3.dll", CallingConvention = CallingConvention.Cdecl)]
		public static extern int SELicensorStartUp();

		[DllImport("jutil3.dll", CallingConvention = CallingConvention.Cdecl)]
		public static extern int SELicensorCheckout(string featureName);

		/// <summary>
		/// Returns a status code and writes the remaining day count and a flag through out
		/// parameters.
		/// </summary>
		[DllImport("jutil3.dll", CallingConvention = CallingConvention.Cdecl)]
		public static extern int SELicensorGetDaysUntilExpiration(string featureName, out int days, out bool expiryFlag);

		[DllImport("jutil3.dll", CallingConvention = CallingConvention.Cdecl)]
		public static extern int SELicensorEnableUserMessages(bool enable, int languageId);

		[DllImport("jutil3.dll", CallingConvention = CallingConvention.Cdecl)]
		public static extern int SELicensorStartLicenseExecutable();
	}
}
