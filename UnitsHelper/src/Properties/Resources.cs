using System.Resources;

namespace UnitsHelper.Properties
{
    /// <summary>
    /// The strings of Resources.resx, embedded beside this class as UnitsHelper.Properties.Resources.
    /// </summary>
    internal class Resources
    {
        static readonly ResourceManager resourceManager = new ResourceManager(typeof(Resources));

        internal static string UnitLabel_Str_MM
        {
            get { return resourceManager.GetString("UnitLabel_Str_MM"); }
        }

        internal static string UnitLabel_Str_Inches
        {
            get { return resourceManager.GetString("UnitLabel_Str_Inches"); }
        }
    }
}
