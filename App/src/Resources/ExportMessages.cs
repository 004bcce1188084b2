using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Resources;

namespace Resources
{
	[DebuggerNonUserCode]
	[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
	internal sealed class ExportMessages
	{
		private static ResourceManager resourceManager;

		private static System.Globalization.CultureInfo culture;

		internal static ResourceManager GetResourceManager()
		{
			if (resourceManager == null)
			{
				resourceManager = new ResourceManager("Resources.ExportMessages", typeof(ExportMessages).Assembly);
			}
			return resourceManager;
		}

		internal static string GetFileString()
		{
			return GetResourceManager().GetString("General_Str_File", culture);
		}

		internal static string GetSaveAsString()
		{
			return GetResourceManager().GetString("General_Str_SaveAs", culture);
		}

		internal static string GetAlreadyExistsString()
		{
			return GetResourceManager().GetString("NestingControl_Str_AlreadyExists", culture);
		}

		internal static string GetOverwriteFilesString()
		{
			return GetResourceManager().GetString("NestingControl_Str_DoYouWantToOverwriteFiles", culture);
		}

		internal static string GetReplaceItString()
		{
			return GetResourceManager().GetString("NestingControl_Str_DoYouWantToReplaceIt", culture);
		}

		internal static string GetFilesOverwrittenString()
		{
			return GetResourceManager().GetString("NestingControl_Str_FollowingFilesWillBeOverwritten", culture);
		}

		internal ExportMessages()
		{
		}
	}
}
