/*
 * Holds process-wide static product and reseller details: identity strings, splash and logo
 * images, splash colours and support contact text. Nothing here reads or writes storage. Each
 * field keeps its initial value until other code assigns it. The images start as null, and most
 * strings start empty.
 */
using System.Drawing;

namespace GlobalStatic
{
	public static class ProgramInfo
	{
		#region Members
		//*********************************************************
		public static string version = "";
		public static string serialNo = "";
		public static string hash = "";
		public static string date = "";
		public static string name = "";
		public static string company = "";
		//*********************************************************
		public static System.Drawing.Image splashImage = null;
		public static System.Drawing.Image productLogo = null;
		public static System.Drawing.Color splashProgressColour = Color.White;
		/// <summary>
		/// Three-argument FromArgb gives an opaque mid grey with red, green and blue all 80.
		/// </summary>
		public static System.Drawing.Color splashProgressBackColour = Color.FromArgb(80,80,80);
        	public static string productName = "";
        	public static string projectFileType = "";

		//*********************************************************
		public static string productLogoLink = "";
		/// <summary>
		/// Unlike the identity strings above, the support contact fields start with fixed text.
		/// </summary>
		public static string supportInfoEmail = "support@vendor.example";
		public static string supportInfoWeb = "www.vendor.example";
		public static string supportInfoPhone = "+44 20 7946 0000";
		public static string supportInfoCompany = "Example Vendor Ltd";
		//*********************************************************
		#endregion
	}

    /// <summary>
    /// Reseller branding fields. Like the product fields, they stay null or empty until other code
    /// assigns them.
    /// </summary>
    public static class ResellerInfo
    {
        #region Members
        //*********************************************************
        public static System.Drawing.Image resellerImage = null;
        public static string resellerName = "";
        public static string resellerWWW = "";

        #endregion
    }
}
