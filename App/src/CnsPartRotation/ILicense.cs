/*
 * Declares a sheet-size-removed delegate and two enums whose extra names alias existing values.
 */
namespace CnsPartRotation
{
    public delegate void SheetSizeRemovedHandler(AtlasManaged.SheetSize sheet);

    internal enum StartupOption
    {
        Front = 0,
        Back = 1,
        Normal = Front
    }

    public enum LicenseLevel
    {
        Standard = 0,
        Remnant = 1,
        Scrap = 2,
        Custom = 3,
        /// <summary>
        /// const_0 to const_3 mirror the four base values; Community and Basic equal Standard (0),
        /// and Advanced equals Scrap (2).
        /// </summary>
        const_0 = Standard,
        const_1 = Remnant,
        const_2 = Scrap,
        const_3 = Custom,
        Community = Standard,
        Basic = Standard,
        Advanced = Scrap
    }
}
