/*
 * Treats two cutting processes as equal when their Process names match and hashes by that name, so
 * hash-based collections using it keep one process per name.
 */
using System;
using System.Collections.Generic;
using AtlasManaged;

namespace Comparers
{
    internal sealed class CuttingProcessComparer : IEqualityComparer<CuttingProcess>
    {
        bool IEqualityComparer<CuttingProcess>.Equals(CuttingProcess x, CuttingProcess y)
        {
            if (x.Process == y.Process)
            {
                return true;
            }
            return false;
        }
        int IEqualityComparer<CuttingProcess>.GetHashCode(CuttingProcess obj)
        {
            return obj.Process.GetHashCode();
        }
    }
}
