using AtlasManaged;

namespace App.CadControls
{
    /// <summary>
    /// One skyline segment: Width units from X, at level Height.
    /// </summary>
    internal sealed class PlacementSpace
    {
        internal double X;
        internal double Width;

        internal double Height;
    }
}
