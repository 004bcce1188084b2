/*
 * Reorders a caller's list of geometries in place, grouping and sorting them by shape. For each
 * geometry it searches whole-degree rotations for the smallest upright bounding box and wraps the
 * result in a RotatedGeometry. Each one then goes into a single bucket chosen by width, height
 * against the sheet, aspect ratio or best angle. The buckets are sorted with AreaComparer or
 * WidthComparer, joined in a fixed order, and the list is refilled in that order.
 */
using System;
using System.Collections.Generic;
using AtlasManaged;
using AngleSelection;
using App.Editing;
using DxfConversion;

namespace CadLayerSelection
{
	internal sealed class GeometryPacker
	{
		internal static bool TryPackGeometries(List<ManagedGeometry> geometries, double sheetHeight)
		{
			// If any geometry has an AvailableAngles value other than 0 or 180, the method returns
			// false before anything is measured, and the list is left unchanged.
			foreach (ManagedGeometry geometry in geometries)
			{
				if (geometry.AvailableAngles != 180.0 && geometry.AvailableAngles != 0.0)
				{
					return false;
				}
			}
			List<RotatedGeometry> smallList = new List<RotatedGeometry>();
			List<RotatedGeometry> squarishList = new List<RotatedGeometry>();
			List<RotatedGeometry> nearlyStraightList = new List<RotatedGeometry>();
			List<RotatedGeometry> otherList = new List<RotatedGeometry>();
			List<RotatedGeometry> angle10To30 = new List<RotatedGeometry>();
			List<RotatedGeometry> angle30To50 = new List<RotatedGeometry>();
			List<RotatedGeometry> angle50To80 = new List<RotatedGeometry>();
			List<RotatedGeometry> angle80To100 = new List<RotatedGeometry>();
			List<RotatedGeometry> angle100To125 = new List<RotatedGeometry>();
			List<RotatedGeometry> angle125To145 = new List<RotatedGeometry>();
			List<RotatedGeometry> angle145To170 = new List<RotatedGeometry>();
			List<RotatedGeometry> wideList = new List<RotatedGeometry>();
			foreach (ManagedGeometry geometry in geometries)
			{
				double height;
				double width;
				// The returned angle is a whole degree from 0 to 179, and height and width are the
				// box sides at that angle, with height at least width.
				double angle = GeometryPacker.FindMinimumBoundingAngle(geometry, out height, out width);
				// The ratio is normally at most 1. If no tried angle gave a height at least equal
				// to the width, the defaults 1E+09 and 1E+10 remain and the ratio is 10.
				double aspectRatio = width / height;
				// The arguments are passed in this order: height becomes WidthMinBounding and
				// width becomes LengthMinBounding, so WidthComparer sorts by this height.
				RotatedGeometry rotated = new RotatedGeometry(geometry, angle, height, width);
				// The tests run in order and the first match wins. These size checks use the
				// geometry's own Width and Height, not the rotated box, and only the wide, small
				// and squarish buckets set Priority.
				if (geometry.Width > 10000.0)
				{
					rotated.Geom.Priority = 1;
					wideList.Add(rotated);
				}
				else if (geometry.Height < sheetHeight / 2.0)
				{
					rotated.Geom.Priority = 6;
					smallList.Add(rotated);
				}
				else if (aspectRatio > 0.7)
				{
					rotated.Geom.Priority = 1;
					squarishList.Add(rotated);
				}
				else if (angle >= 170.0 || angle <= 10.0)
				{
					nearlyStraightList.Add(rotated);
				}
				else if (angle >= 10.0 && angle <= 30.0)
				{
					angle10To30.Add(rotated);
				}
				else if (angle >= 30.0 && angle <= 50.0)
				{
					angle30To50.Add(rotated);
				}
				else if (angle >= 50.0 && angle <= 80.0)
				{
					angle50To80.Add(rotated);
				}
				else if (angle >= 80.0 && angle <= 100.0)
				{
					angle80To100.Add(rotated);
				}
				else if (angle >= 100.0 && angle <= 125.0)
				{
					angle100To125.Add(rotated);
				}
				else if (angle >= 125.0 && angle <= 145.0)
				{
					angle125To145.Add(rotated);
				}
				else if (angle >= 145.0 && angle <= 170.0)
				{
					angle145To170.Add(rotated);
				}
				else
				{
					otherList.Add(rotated);
				}
			}
			// Both comparers sort in descending order, so each bucket starts with its largest area
			// or bounding width. wideList is not sorted and keeps its input order.
			AreaComparer areaComparer = new AreaComparer();
			WidthComparer widthComparer = new WidthComparer();
			squarishList.Sort(areaComparer);
			nearlyStraightList.Sort(widthComparer);
			angle10To30.Sort(widthComparer);
			angle30To50.Sort(widthComparer);
			angle50To80.Sort(widthComparer);
			angle80To100.Sort(widthComparer);
			angle100To125.Sort(widthComparer);
			angle125To145.Sort(widthComparer);
			angle145To170.Sort(widthComparer);
			otherList.Sort(areaComparer);
			smallList.Sort(areaComparer);
			// This bucket order, not the classification order above, decides the final sequence:
			// squarish pieces come first and small pieces last.
			List<RotatedGeometry> ordered = new List<RotatedGeometry>();
			ordered.AddRange(squarishList);
			ordered.AddRange(wideList);
			ordered.AddRange(angle100To125);
			ordered.AddRange(angle125To145);
			ordered.AddRange(angle30To50);
			ordered.AddRange(angle50To80);
			ordered.AddRange(angle145To170);
			ordered.AddRange(angle80To100);
			ordered.AddRange(nearlyStraightList);
			ordered.AddRange(angle10To30);
			ordered.AddRange(otherList);
			ordered.AddRange(smallList);
			// The caller's list object is cleared and refilled, so the new order is visible
			// through the argument, and the same ManagedGeometry references are put back.
			geometries.Clear();
			foreach (RotatedGeometry item in ordered)
			{
				geometries.Add(item.Geom);
			}
			return true;
		}

		/// <summary>
		/// Rotates a clone one degree at a time through 180 steps. Among the orientations where
		/// Height is at least Width, it keeps the angle whose upright box has the smallest area.
		/// </summary>
		private static double FindMinimumBoundingAngle(ManagedGeometry source, out double height, out double width)
		{
			ManagedGeometry rotated = source.Clone();
			double bestAngle = 0.0;
			// These are sentinel starting values, and any real candidate area below 1E+11 replaces
			// them. If no orientation qualifies, bestAngle stays 0 and these values are returned.
			height = 1E+09;
			width = 10000000000.0;
			double minArea = 100000000000.0;
			int steps = 180;
			double oneDegree = 0.017453292519943295;
			for (int i = 0; i < steps; i++)
			{
				if (rotated.Height >= rotated.Width)
				{
					double area = rotated.Height * rotated.Width;
					if (area < minArea)
					{
						minArea = area;
						bestAngle = (double)i;
						height = rotated.Height;
						width = rotated.Width;
					}
				}
				// 0.017453292519943295 is π/180, so step i measures the orientation turned i
				// degrees from the start. The strict less-than comparison keeps the earliest angle
				// when areas tie.
				rotated.Rotate(0.0, 0.0, oneDegree);
			}
			return bestAngle;
		}
	}
}
