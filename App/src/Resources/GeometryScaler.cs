/*
 * Passes the geometry and spacing unchanged to ManagedGeometricAlgorithms.CreateSpacedGeometry and
 * returns its result.
 */
using AtlasManaged;
using UnitsHelper;
using System.Resources;

namespace Resources
{
    internal sealed class GeometryScaler
    {
        public static ManagedGeometry CreateSpaced(ManagedGeometry geometry, double spacing)
        {
            return ManagedGeometricAlgorithms.CreateSpacedGeometry(geometry, spacing);
        }
    }
}
