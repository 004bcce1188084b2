using System.Globalization;
using System.Resources;

namespace UnitsHelper.Properties
{
    /// <summary>
    /// The strings of Resources.resx, embedded beside this class as UnitsHelper.Properties.Resources.
    /// </summary>
    internal class Resources
    {
        static readonly ResourceManager resourceManager = new ResourceManager(typeof(Resources));

        internal static CultureInfo Culture { get; set; }

        internal static string UnitLabel_Str_MM
        {
            get { return resourceManager.GetString("UnitLabel_Str_MM", Culture); }
        }

        internal static string UnitLabel_Str_Inches
        {
            get { return resourceManager.GetString("UnitLabel_Str_Inches", Culture); }
        }
    }
}
