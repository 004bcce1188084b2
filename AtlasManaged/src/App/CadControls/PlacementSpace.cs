/*
 * One skyline segment for SkylinePacker: start X, span Width, top Height.
 */
using AtlasManaged;

namespace App.CadControls
{
    public sealed class PlacementSpace
    {
        public double X;
        public double Width;

        public double Height;
    }
}
