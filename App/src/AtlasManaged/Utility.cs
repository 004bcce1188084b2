using System.Collections.Generic;

namespace AtlasManaged
{
	/// <summary>
	/// Maps DxfVersion enum names ("Dxf15") to the text shown in the version combo boxes and back.
	/// </summary>
	internal static class Utility
	{
		private static readonly Dictionary<string, string> userNames = new Dictionary<string, string>
		{
			{ "Dxf12", "AutoCAD R12" },
			{ "Dxf13", "AutoCAD R13" },
			{ "Dxf14", "AutoCAD R14" },
			{ "Dxf15", "AutoCAD 2000" },
			{ "Dxf18", "AutoCAD 2004" },
			{ "Dxf21", "AutoCAD 2007" },
			{ "Dxf24", "AutoCAD 2010" },
			{ "Dxf27", "AutoCAD 2013" },
			{ "Dxf32", "AutoCAD 2018" }
		};

		/// <summary>
		/// Unknown names come back unchanged, and so does null.
		/// </summary>
		public static string ConvertWoutStringToUserString(string versionName)
		{
			string userName;
			return versionName != null && userNames.TryGetValue(versionName, out userName) ? userName : versionName;
		}

		public static string ConvertStringToWoutString(string userName)
		{
			// Linear scan with the first match winning. Text that matches no entry is returned as
			// it came, so unknown values round-trip in both directions.
			foreach (KeyValuePair<string, string> pair in userNames)
			{
				if (pair.Value == userName)
				{
					return pair.Key;
				}
			}
			return userName;
		}
	}
}
