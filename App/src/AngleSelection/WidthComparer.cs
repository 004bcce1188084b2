/*
 * Orders RotatedGeometry items by WidthMinBounding, largest first, because y is compared against
 * x.
 */
using System;
using System.Collections.Generic;
using DxfConversion;

namespace AngleSelection
{
	internal sealed class WidthComparer : IComparer<RotatedGeometry>
	{
		int IComparer<RotatedGeometry>.Compare(RotatedGeometry x, RotatedGeometry y)
		{
			return y.WidthMinBounding.CompareTo(x.WidthMinBounding);
		}
	}
}
