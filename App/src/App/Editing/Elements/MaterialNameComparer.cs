/*
 * Treats two MaterialThickness values as equal when their Material strings match, ignoring
 * thickness, so hash-based collections key entries by material alone.
 */
using System;
using System.Collections.Generic;
using AtlasManaged;

namespace App.Editing.Elements
{
    sealed class MaterialNameComparer : IEqualityComparer<MaterialThickness>
    {
        #region IEqualityComparer<MaterialThickness> Members

        bool IEqualityComparer<MaterialThickness>.Equals(MaterialThickness x, MaterialThickness y)
        {
            return object.Equals( x.Material, y.Material );
        }

        int IEqualityComparer<MaterialThickness>.GetHashCode(MaterialThickness obj)
        {
            // Null materials hash to 0, which keeps hashing consistent with Equals, where two null
            // materials compare equal through object.Equals.
            if (obj.Material != null)
	        {
		        return obj.Material.GetHashCode();
            }
            // Only reached when Material is null.
            return 0;
        }

        #endregion
    }
}
