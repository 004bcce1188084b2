/*
 * Orders RotatedGeometry items by the wrapped geometry's Area, largest first, because y is
 * compared against x.
 */
using System;
using System.Collections.Generic;
using DxfConversion;

namespace App.Editing
{
	internal sealed class AreaComparer : IComparer<RotatedGeometry>
	{
		int IComparer<RotatedGeometry>.Compare(RotatedGeometry x, RotatedGeometry y)
		{
			return y.Geom.Area.CompareTo(x.Geom.Area);
		}
	}
}
