namespace CnsPartRotation
{
    public delegate void SheetSizeRemovedHandler(AtlasManaged.SheetSize sheet);

    internal enum StartupOption
    {
        Front = 0,
        Back = 1
    }

    /// <summary>
    /// Standard is zero, so an unset field reads as Standard.
    /// </summary>
    public enum LicenseLevel
    {
        Standard = 0,
        Remnant = 1,
        Scrap = 2,
        Custom = 3
    }
}
