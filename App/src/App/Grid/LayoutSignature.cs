/*
 * Sums up a layered sheet as its nest quantity plus how many parts it holds of each geometry ID.
 * Two sheets can then be compared for the same sheet geometry and the same mix of parts.
 */
using AtlasManaged;
using System.Collections.Generic;
using System.Linq;

namespace App.Grid
{
    internal sealed class LayoutSignature
    {
        internal LayeredSheet Sheet;

        internal int Quantity;

        /// <summary>
        /// Maps geometry ID to part count; because the dictionary is sorted, its keys and values
        /// come out in ascending ID order, which Matches relies on.
        /// </summary>
        internal SortedDictionary<int, int> GeomCounts = new SortedDictionary<int, int>();

        internal LayoutSignature(LayeredSheet sheet)
        {
            this.Sheet = sheet;
            this.Quantity = sheet.NestQuantity;
            foreach (LayeredGeometry current in sheet.Parts)
            {
                this.CountGeometry(current.NestGeometry.GeomID);
            }
        }

        private void CountGeometry(int geomId)
        {
            if (!this.GeomCounts.ContainsKey(geomId))
            {
                this.GeomCounts.Add(geomId, 1);
                return;
            }
            this.GeomCounts[geomId]++;
        }

        /// <summary>
        /// True when both sheets share a sheet geometry ID and the same ID-to-count pairs; Quantity
        /// is not compared. E.g. counts {3:2, 7:1} match only {3:2, 7:1}.
        /// </summary>
        internal bool Matches(LayoutSignature other)
        {
            if (this.Sheet.Sheet.GeomID != other.Sheet.Sheet.GeomID)
            {
                return false;
            }
            int[] keys = this.GeomCounts.Keys.ToArray<int>();
            int[] otherKeys = other.GeomCounts.Keys.ToArray<int>();
            if (keys.Length != otherKeys.Length)
            {
                return false;
            }
            int[] counts = this.GeomCounts.Values.ToArray<int>();
            int[] otherCounts = other.GeomCounts.Values.ToArray<int>();
            for (int i = 0; i < keys.Length; i++)
            {
                if (keys[i] != otherKeys[i])
                {
                    return false;
                }
                if (counts[i] != otherCounts[i])
                {
                    return false;
                }
            }
            return true;
        }
    }
}
