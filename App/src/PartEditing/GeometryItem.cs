/*
 * Pairs a managed geometry with two boolean flags.
 */
using AtlasManaged;

namespace PartEditing
{
    internal sealed class GeometryItem
    {
        internal ManagedGeometry geometry;

        internal bool IsFirstFlag;

        internal bool IsSecondFlag;
    }
}
