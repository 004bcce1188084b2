/*
 * Groups an import's geometry into primary and secondary lists, both created empty so callers can
 * add directly, plus a label.
 */
using System.Collections.Generic;
using AtlasManaged;
namespace Resources
{
    public sealed class ImportedGeometryResult
    {
        public List<ImportedGeometryInfo> PrimaryGeometries = new List<ImportedGeometryInfo>();

        public List<ImportedGeometryInfo> SecondaryGeometries = new List<ImportedGeometryInfo>();

        public string Label = "";
    }
}
