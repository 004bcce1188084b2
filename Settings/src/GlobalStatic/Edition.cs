/*
 * Builds a display label from static edition state: the edition name, with " [Trial]" appended
 * while isTrial is set. The state starts as a trial LITE edition.
 */
namespace GlobalStatic
{
	public static class Edition
	{
		public static string GetEditionText()
		{
			// An edition other than the three named leaves the name empty, so the label is "" or
			// just " [Trial]".
			string editionString = "";

			if(edition == EditionType.LITE)
				editionString = "LITE";
			else if(edition == EditionType.STANDARD)
				editionString = "STANDARD";
			else if(edition == EditionType.PRO)
				editionString = "PRO";

			if(isTrial)
				editionString += " [Trial]";

			return editionString;
		}

		#region Members
		public static bool isTrial = true;
		public static bool useCNS = false;
		public static EditionType edition = EditionType.LITE;
		#endregion
	}
}
