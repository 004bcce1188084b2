/*
 * Prepares CAD geometry for nesting: it splits out text, fixes and quantifies shapes, removes
 * exact duplicates, trims against nest outlines, chains touching pieces into paths, and packs
 * rectangles into groups. Rectangle packing is a two-step flow: GroupRectanglesByAngle buckets
 * rectangles by angle, then each bucket can go to PlaceRectanglesOnSheet, which records placements
 * by group ID. Combined groups get fresh IDs from SequenceCounter and are flagged ShouldSplit. Kit
 * groups imported parts and keeps each part's LayeredGeometry.KitID in step with the kit's Guid.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using AtlasManaged;
using MercuryManaged;
using App.CadControls;
using App.Editing;
using App.PartExport;
using Transforms;

namespace Resources
{
  internal sealed class GeometryUtilities
  {
    /// <summary>
    /// Text items never reach FixGeometry; they always land in the unfixed list. Results are
    /// appended, so anything already in the two output lists is kept.
    /// </summary>
    public static void PartitionAndFixGeometry(List<ManagedGeometry> geometry, ref List<ManagedGeometry> fixedGeometry, ref List<ManagedGeometry> unfixedGeometry, double tolerance)
	{
		List<ManagedGeometry> fixedResult = new List<ManagedGeometry>();
		List<ManagedGeometry> unfixedResult = new List<ManagedGeometry>();
		List<ManagedGeometry> shapes = new List<ManagedGeometry>();
		List<ManagedGeometry> texts = new List<ManagedGeometry>();
		foreach (ManagedGeometry item in geometry)
		{
			if (item is ManagedText)
			{
				texts.Add(item);
			}
			else
			{
				shapes.Add(item);
			}
		}
		ManagedGeometricAlgorithms.FixGeometry(shapes, tolerance, fixedResult, unfixedResult);
		fixedGeometry.AddRange(fixedResult);
		unfixedGeometry.AddRange(unfixedResult);
		// Text goes after the algorithm's unfixed results, so unfixed shapes come first in the
		// list.
		unfixedGeometry.AddRange(texts);
	}
    /// <summary>
    /// Appends the quantified output to result rather than replacing its contents.
    /// </summary>
    public static void QuantifyGeometryInto(List<ManagedGeometry> geometry, ref List<ManagedGeometry> result, double tolerance)
    {
        List<ManagedGeometry> quantified = new List<ManagedGeometry>();
        ManagedGeometricAlgorithms.QuantifyGeometry(geometry, tolerance, quantified);
        result.AddRange(quantified);
    }
    /// <summary>
    /// Pairwise scan that keeps the first occurrence and removes later exact matches in place. Only
    /// arcs, lines and circles can count as duplicates; any other type is never removed. Values are
    /// compared with exact floating-point equality, so two arcs whose centres differ by 1E-12 are
    /// both kept.
    /// </summary>
    public static void RemoveDuplicateGeometry(ref List<ManagedGeometry> geometry)
	{
		for (int i = 0; i < geometry.Count; i++)
		{
			ManagedGeometry first = geometry[i];
			for (int j = i + 1; j < geometry.Count; j++)
			{
				ManagedGeometry second = geometry[j];
				// The ACD name check comes first, and the second item is then cast to the first
				// item's type.
				if (first.GetACDName() == second.GetACDName())
				{
					bool isDuplicate = false;
					if (first is ManagedArc)
					{
						ManagedArc arc1 = (ManagedArc)first;
						ManagedArc arc2 = (ManagedArc)second;
						if (arc1.CentreX == arc2.CentreX && arc1.CentreY == arc2.CentreY && arc1.Radius == arc2.Radius && arc1.StartAngle == arc2.StartAngle && arc1.OffsetAngle == arc2.OffsetAngle && arc1.IsConvex == arc2.IsConvex)
						{
							isDuplicate = true;
						}
					}
					else if (first is ManagedLine)
					{
						ManagedLine line1 = (ManagedLine)first;
						ManagedLine line2 = (ManagedLine)second;
						// A line matches whether it runs in the same direction or the reverse one,
						// so (0,0)-(5,5) and (5,5)-(0,0) are duplicates.
						if ((line1.GetStartPointX() == line2.GetStartPointX() && line1.GetStartPointY() == line2.GetStartPointY() && line1.GetEndPointX() == line2.GetEndPointX() && line1.GetEndPointY() == line2.GetEndPointY()) || (line1.GetStartPointX() == line2.GetEndPointX() && line1.GetStartPointY() == line2.GetEndPointY() && line1.GetEndPointX() == line2.GetStartPointX() && line1.GetEndPointY() == line2.GetStartPointY()))
						{
							isDuplicate = true;
						}
					}
					else if (first is ManagedCircle)
					{
						ManagedCircle circle1 = (ManagedCircle)first;
						ManagedCircle circle2 = (ManagedCircle)second;
						if (circle1.Radius == circle2.Radius && circle1.CentreX == circle2.CentreX && circle1.CentreY == circle2.CentreY)
						{
							isDuplicate = true;
						}
					}
					if (isDuplicate)
					{
						geometry.RemoveAt(j);
						// RemoveAt shifts the next item into slot j, so stepping j back makes sure
						// that item is still checked.
						j--;
					}
				}
			}
		}
	}
    /// <summary>
    /// Trims every item against the NestGeometry of all nests at once and replaces the list
    /// contents in place. One input item may come back as several pieces, or as none.
    /// </summary>
    public static void TrimGeometryAgainstNests(ref List<ManagedGeometry> geometry, List<LayeredGeometry> nests)
	{
		List<ManagedGeometry> nestGeometry = new List<ManagedGeometry>();
		foreach (LayeredGeometry layeredGeometry in nests)
		{
			nestGeometry.Add(layeredGeometry.NestGeometry);
		}
		List<ManagedGeometry> trimmed = new List<ManagedGeometry>();
		foreach (ManagedGeometry item in geometry)
		{
			List<ManagedGeometry> pieces = ManagedGeometricAlgorithms.TrimGeometry(item, nestGeometry);
			foreach (ManagedGeometry piece in pieces)
			{
				// Pieces inherit the source item's colour and DXF layer so the trimmed output
				// keeps its display and export attributes.
				piece.LineColour = item.LineColour;
				piece.DxfLayerName = item.DxfLayerName;
			}
			trimmed.AddRange(pieces);
		}
		geometry.Clear();
		geometry.AddRange(trimmed);
	}
    /// <summary>
    /// Greedy nearest-neighbour chaining. It starts at the endpoint nearest a far lower-left
    /// origin, then grows the chain at either end by the closest free endpoint. Touching open
    /// pieces are then merged into ManagedPaths, and the list is refilled with the result.
    /// Distances are squared, which keeps the order without square roots.
    /// </summary>
    public static void ChainGeometryPaths(ref List<ManagedGeometry> geometry)
	{
		if (geometry.Count == 0)
		{
			return;
		}
		List<ManagedGeometry> chain = new List<ManagedGeometry>();
		double bestDistance = 1E+15;
		ManagedGeometry nearest = null;
		AtlasManaged.Point origin = new AtlasManaged.Point(-1000000.0, -1000000.0);
		bool reverseFirst = false;
		foreach (ManagedGeometry item in geometry)
		{
			// Text is skipped when picking the first item, so the chain always starts from a real
			// shape.
			if (!(item is ManagedText))
			{
				double startDistance = item.StartPoint.DistToPointSqr(origin);
				double endDistance = item.EndPoint.DistToPointSqr(origin);
				if (startDistance < bestDistance)
				{
					bestDistance = startDistance;
					nearest = item;
					reverseFirst = false;
				}
				if (endDistance < bestDistance)
				{
					bestDistance = endDistance;
					nearest = item;
					reverseFirst = true;
				}
			}
		}
		// reverseFirst is only set when nearest is set, so this cannot dereference null.
		if (reverseFirst)
		{
			nearest.Reverse();
		}
		// Reached when every item is text; the list is then left unchanged.
		if (nearest == null)
		{
			return;
		}
		chain.Add(nearest);
		// Each chained item is removed here, so geometry empties as the chain grows and is
		// refilled at the end.
		geometry.Remove(nearest);
		while (geometry.Count > 0)
		{
			double closest = 1E+15;
			int side = -1;
			nearest = null;
			int lastIndex = chain.Count - 1;
			foreach (ManagedGeometry candidate in geometry)
			{
				double startToStart = chain[0].StartPoint.DistToPointSqr(candidate.StartPoint);
				double startToEnd = chain[0].StartPoint.DistToPointSqr(candidate.EndPoint);
				double endToStart = chain[lastIndex].EndPoint.DistToPointSqr(candidate.StartPoint);
				double endToEnd = chain[lastIndex].EndPoint.DistToPointSqr(candidate.EndPoint);
				// The tail-end tests come first and use strict less-than. On an exact tie,
				// appending to the tail wins over prepending to the head.
				if (endToStart < closest)
				{
					closest = endToStart;
					nearest = candidate;
					side = 2;
				}
				if (endToEnd < closest)
				{
					closest = endToEnd;
					nearest = candidate;
					side = 3;
				}
				if (startToStart < closest)
				{
					closest = startToStart;
					nearest = candidate;
					side = 0;
				}
				if (startToEnd < closest)
				{
					closest = startToEnd;
					nearest = candidate;
					side = 1;
				}
			}
			if (nearest != null)
			{
				// side 0: head start meets candidate start, so the candidate is reversed to end at
				// the head. side 3 mirrors this at the tail. Sides 1 and 2 already line up. Text
				// is never reversed.
				if (side == 0)
				{
					if (!(nearest is ManagedText))
					{
						nearest.Reverse();
					}
					chain.Insert(0, nearest);
				}
				else if (side == 1)
				{
					chain.Insert(0, nearest);
				}
				else if (side == 2)
				{
					chain.Add(nearest);
				}
				else if (side == 3)
				{
					if (!(nearest is ManagedText))
					{
						nearest.Reverse();
					}
					chain.Add(nearest);
				}
				geometry.Remove(nearest);
			}
		}
		// Flips the whole chain if its tail lies nearer the origin than its head. Each member and
		// the list order are both reversed, so the joins stay consistent.
		if (chain[0].StartPoint.DistToPointSqr(origin) > chain[chain.Count - 1].EndPoint.DistToPointSqr(origin))
		{
			foreach (ManagedGeometry item in chain)
			{
				if (!(item is ManagedText))
				{
					item.Reverse();
				}
			}
			chain.Reverse();
		}
		for (int i = 0; i < chain.Count - 1; i++)
		{
			ManagedGeometry current = chain[i];
			ManagedGeometry next = chain[i + 1];
			// Polygons, circles, text and points are never merged, so only open pieces such as
			// lines, arcs and existing paths join.
			if (!(current is ManagedPolygon) && !(next is ManagedPolygon) && !(current is ManagedCircle) && !(next is ManagedCircle) && !(current is ManagedText) && !(next is ManagedText) && !(current is ManagedPoint) && !(next is ManagedPoint))
			{
				double gapX = Math.Abs(current.EndPoint.X - next.StartPoint.X);
				double gapY = Math.Abs(current.EndPoint.Y - next.StartPoint.Y);
				// A join counts as touching when both axis gaps are under 1E-05.
				if (gapX < 1E-05 && gapY < 1E-05)
				{
					if (current is ManagedPath)
					{
						ManagedPath path = (ManagedPath)current;
						if (next is ManagedPath)
						{
							foreach (ManagedGeometry member in ((ManagedPath)next).Members)
							{
								path.AddMember(member);
							}
						}
						else
						{
							path.AddMember(next);
						}
						chain.Remove(next);
						// Stepping i back makes the grown path be compared with its new neighbour,
						// so a run of n touching pieces collapses into one path.
						i--;
					}
					else
					{
						ManagedPath newPath = new ManagedPath();
						newPath.LineColour = current.LineColour;
						newPath.AddMember(current);
						if (next is ManagedPath)
						{
							foreach (ManagedGeometry member in ((ManagedPath)next).Members)
							{
								newPath.AddMember(member);
							}
						}
						else
						{
							newPath.AddMember(next);
						}
						// The new path is inserted at i, which pushes current and next to i+1 and
						// i+2 before they are removed. The path ends up at index i, with its
						// colour taken from current.
						chain.Insert(i, newPath);
						chain.Remove(current);
						chain.Remove(next);
						i--;
					}
				}
			}
		}
		geometry.AddRange(chain);
	}
    /// <summary>
    /// Each rectangle goes into a bucket keyed by its _angle, with keys matched within 1E-05.
    /// Angles 30.000001 and 30.000004 share the bucket keyed by whichever came first. Anything
    /// IsRectangle rejects is appended to nonRectangles.
    /// </summary>
    public static Dictionary<double, List<RectangleItem>> GroupRectanglesByAngle(List<ManagedGeometry> geometry, List<ManagedGeometry> nonRectangles)
	{
		Dictionary<double, List<RectangleItem>> dictionary = new Dictionary<double, List<RectangleItem>>();
		int i = 0;
		while (i < geometry.Count)
		{
			ManagedGeometry item = geometry[i];
			RectangleItem rectangleItem = new RectangleItem();
			if (!ManagedGeometricAlgorithms.IsRectangle(item, rectangleItem))
			{
				nonRectangles.Add(item);
			}
			else
			{
				// _quantity counts copies still to place and is decremented during packing;
				// _origQuantity keeps the starting count.
				rectangleItem._quantity = (rectangleItem._origQuantity = item.Quantity);
				rectangleItem._geomID = item.GeomID;
				rectangleItem._bCanRotate = false;
				rectangleItem._bIsRotated = false;
				rectangleItem._origMG = item;
				// Only parts with AvailableAngles in (0, 90] may be turned a quarter turn while
				// packing.
				if (item.AvailableAngles > 0.0 && item.AvailableAngles <= 90.0)
				{
					rectangleItem._bCanRotate = true;
				}
				bool found = false;
				foreach (double key in dictionary.Keys)
				{
					if (Math.Abs(key - rectangleItem._angle) < 1E-05)
					{
						dictionary[key].Add(rectangleItem);
						found = true;
						break;
					}
				}
				if (!found)
				{
					List<RectangleItem> list = new List<RectangleItem>();
					list.Add(rectangleItem);
					double angle = rectangleItem._angle;
					// A new key near zero is snapped to exactly 0.0, so tiny negative or positive
					// angles share the zero bucket.
					if (Math.Abs(angle) < 1E-05)
					{
						angle = 0.0;
					}
					dictionary.Add(angle, list);
                }
			}
			i++;
		}
		return dictionary;
	}
    /// <summary>
    /// Skyline packing laid along the usable height. A segment's Width is its free span, and its
    /// Height is the depth already filled across the sheet. A part fits if its height fits the span
    /// and its width plus that depth stays within usableWidth. With usableWidth 1000 and depth 700,
    /// a width of 250 fits (950) but 350 does not. Returns the number of copies placed.
    /// </summary>
    public static int PlaceRectanglesOnSheet(List<RectangleItem> rectangles, double sheetHeight, double sheetWidth, double clearance, double leftMargin, double bottomMargin, double rightMargin, double topMargin, ref List<ManagedGeometry> placedGeometry, ref List<ManagedGeometry> remainingGeometry, ref Dictionary<int, List<Placement>> placementsByGroup)
	{
		double usableHeight = sheetHeight - (bottomMargin + topMargin);
		double usableWidth = sheetWidth - (leftMargin + rightMargin);
		int remaining = 0;
		foreach (RectangleItem rectangleItem in rectangles)
		{
			remaining += rectangleItem._origQuantity;
		}
		RectangleSizeComparer comparer = new RectangleSizeComparer();
		rectangles.Sort(comparer);
		SkylinePacker tracker = new SkylinePacker(usableHeight);
		List<RectangleItem> placed = new List<RectangleItem>();
		do
		{
			int spaceIndex = -1;
			PlacementSpace space = tracker.FindLowestSegment(ref spaceIndex);
			double bestSize = -1.0;
			RectangleItem best = null;
			bool rotate = false;
			foreach (RectangleItem candidate in rectangles)
			{
				if (candidate._quantity != 0)
				{
					// Among parts that fit, the one with the largest size along the segment is
					// chosen. The rotated test swaps width and height. Strict greater-than means
					// that on a tie the earlier part in sorted order wins.
					if (candidate._height <= space.Width && candidate._width + space.Height <= usableWidth && candidate._height > bestSize)
					{
						bestSize = candidate._height;
						best = candidate;
						rotate = false;
					}
					if (candidate._bCanRotate && candidate._width <= space.Width && candidate._height + space.Height <= usableWidth && candidate._width > bestSize)
					{
						bestSize = candidate._width;
						best = candidate;
						rotate = true;
					}
				}
			}
			if (best != null)
			{
				best._quantity--;
				// The placed copy has quantity 1 and its position is taken from the segment: depth
				// becomes X and the segment's start becomes Y.
				RectangleItem placedItem = new RectangleItem(best);
				placedItem._quantity = 1;
				placedItem._bIsRotated = rotate;
				placedItem._locationX = space.Height;
				placedItem._locationY = space.X;
				placed.Add(placedItem);
				tracker.PlaceRectangle(placedItem, space, spaceIndex);
				remaining--;
			}
			else
			{
				// When nothing fits and fewer than two segments are left, packing stops. Otherwise
				// RaiseSegment is called on that segment and the search repeats.
				if (tracker.GetSegmentCount() < 2)
				{
					break;
				}
				tracker.RaiseSegment(spaceIndex);
			}
		}
		while (remaining != 0);
		if (placed.Count > 0)
		{
			List<ManagedGeometry> groupMembers = new List<ManagedGeometry>();
			List<Placement> placements = new List<Placement>();
			foreach (RectangleItem item in placed)
			{
				ManagedGeometry clone = item._origMG.Clone();
				double dx = item._locationX - clone.GetReferencePoint().X;
				double dy = item._locationY - clone.GetReferencePoint().Y;
				if (item._bIsRotated)
				{
					// A rotated clone is turned -90 degrees about its reference point, and the
					// extra _width in Y offsets that clockwise quarter turn.
					clone.Rotate(clone.GetReferencePoint().X, clone.GetReferencePoint().Y, -1.5707963267948966);
					clone.Translate(dx, dy + item._width);
				}
				else
				{
					clone.Translate(dx, dy);
				}
				placements.Add(new Placement(item._geomID, clone.Angle, clone.GetReferencePoint().X, clone.GetReferencePoint().Y, false, 1, false));
				groupMembers.Add(clone);
			}
			ManagedGroup managedGroup = ManagedGeometricAlgorithms.CreateManagedGroup(groupMembers);
			double groupX = managedGroup.GetReferencePoint().X;
			double groupY = managedGroup.GetReferencePoint().Y;
			foreach (Placement placement in placements)
			{
				// Placements are made relative to the group's reference point. A clone at (300,50)
				// in a group whose reference point is (100,20) is stored as (200,30).
				placement.X -= groupX;
				placement.Y -= groupY;
			}
			managedGroup.GeomID = SequenceCounter.Next();
            managedGroup.ShouldSplit = true;
			placementsByGroup.Add(managedGroup.GeomID, placements);
			placedGeometry.Add(managedGroup);
		}
		// Unplaced copies go back as one clone per part, carrying the leftover count and the
		// original GeomID. With 5 requested and 3 placed, the clone has Quantity 2.
		foreach (RectangleItem leftover in rectangles)
		{
			if (leftover._quantity > 0)
			{
				ManagedGeometry leftoverGeometry = leftover._origMG.Clone();
				leftoverGeometry.Quantity = leftover._quantity;
				leftoverGeometry.GeomID = leftover._origMG.GeomID;
				remainingGeometry.Add(leftoverGeometry);
			}
		}
		return placed.Count;
	}
    /// <summary>
    /// Parts are bucketed by rounded size, largest first. Any bucket holding two or more unplaced
    /// parts becomes a group stacked along Y, with every member sharing that size along X. The
    /// groups are then laid side by side along X. combined reports whether any group was made, and
    /// unmatched parts are returned as single clones.
    /// </summary>
    public static List<ManagedGeometry> CombineRotatedGroups(List<ManagedGeometry> geometry, List<ManagedGeometry> otherGeometry, int angleSetting, ref bool combined)
	{
		combined = false;
		List<ManagedGeometry> result = new List<ManagedGeometry>();
		Dictionary<double, List<AngleCandidate>> candidatesBySize = new Dictionary<double, List<AngleCandidate>>();
		for (int i = 0; i < geometry.Count; i++)
		{
			AngleCandidate candidate = new AngleCandidate(geometry[i], angleSetting);
			if (candidatesBySize.ContainsKey(candidate.RoundedWidth))
			{
				candidatesBySize[candidate.RoundedWidth].Add(candidate);
			}
			else
			{
				List<AngleCandidate> bucket = new List<AngleCandidate>();
				bucket.Add(candidate);
				candidatesBySize.Add(candidate.RoundedWidth, bucket);
			}
			// A part that may rotate is filed under both of its sizes, so it can join either
			// bucket. The IsPlaced flag stops it from being used twice.
			if (candidate.Geometry.AvailableAngles != 0.0 && candidate.RoundedHeight != candidate.RoundedWidth)
			{
				if (candidatesBySize.ContainsKey(candidate.RoundedHeight))
				{
					candidatesBySize[candidate.RoundedHeight].Add(candidate);
				}
				else
				{
					List<AngleCandidate> bucket = new List<AngleCandidate>();
					bucket.Add(candidate);
					candidatesBySize.Add(candidate.RoundedHeight, bucket);
				}
			}
		}
		List<double> sizes = GeometryUtilities.DictionaryKeysToList<double, List<AngleCandidate>>(candidatesBySize);
		sizes.Sort();
		sizes.Reverse();
		bool changed = true;
		while (changed)
		{
			changed = false;
			foreach (double size in sizes)
			{
				List<AngleCandidate> bucket = candidatesBySize[size];
				// Iterates backwards so RemoveAt does not skip entries.
				for (int k = bucket.Count - 1; k > -1; k--)
				{
					if (bucket[k].IsPlaced)
					{
						bucket.RemoveAt(k);
					}
				}
				if (bucket.Count > 1)
				{
					List<ManagedGeometry> members = new List<ManagedGeometry>();
					double offset = 0.0;
					foreach (AngleCandidate entry in bucket)
					{
						ManagedGeometry member = entry.Geometry.Clone();
						double previousOffset = offset;
						// Parts whose width already equals the bucket size stack as they are.
						// Others are turned 90 degrees and moved back to the origin. For size 100,
						// a 100x40 part sits at y 0, then a rotatable 60x100 part is turned and
						// sits at y 40, giving a stack 100 high.
						if (entry.RoundedWidth == size)
						{
							offset += entry.RoundedHeight;
						}
						else
						{
							member.Rotate(0.0, 0.0, 1.5707963267948966);
							member.Translate(-member.MinX, -member.MinY);
							offset += entry.RoundedWidth;
						}
						member.Translate(0.0, previousOffset);
						entry.IsPlaced = true;
						combined = true;
						members.Add(member);
					}
					ManagedGroup managedGroup = ManagedGeometricAlgorithms.CreateManagedGroup(members);
					managedGroup.GeomID = SequenceCounter.Next();
                    managedGroup.ShouldSplit = true;
					result.Add(managedGroup);
					// Clearing the bucket and setting changed makes the outer loop make another
					// pass over all buckets.
					bucket.Clear();
					changed = true;
				}
			}
		}
		// Groups are ordered tallest first and placed left to right by accumulated width. With two
		// or more groups they are wrapped in one outer group.
		result.Sort(new Comparison<ManagedGeometry>(GeometryUtilities.CompareByHeightDescending));
		if (result.Count > 1)
		{
			double offsetX = 0.0;
			foreach (ManagedGeometry item in result)
			{
				item.Translate(offsetX, 0.0);
				offsetX += item.Width;
			}
			ManagedGroup outerGroup = ManagedGeometricAlgorithms.CreateManagedGroup(result);
			outerGroup.GeomID = SequenceCounter.Next();
            outerGroup.ShouldSplit = true;
			result.Clear();
			result.Add(outerGroup);
		}
		foreach (double size in sizes)
		{
			foreach (AngleCandidate entry in candidatesBySize[size])
			{
				// A rotatable part can sit in two buckets, and one bucket may still hold an entry
				// placed from another. IsPlaced makes sure each leftover part is added only once.
				if (!entry.IsPlaced)
				{
					result.Add(entry.Geometry.Clone());
					entry.IsPlaced = true;
				}
			}
		}
		return result;
	}
    public static List<T> DictionaryKeysToList<T, U>(Dictionary<T, U> dictionary)
    {
        return new List<T>(dictionary.Keys);
    }
    /// <summary>
    /// Orders by Height descending, using exact equality for ties.
    /// </summary>
    public static int CompareByHeightDescending(ManagedGeometry first, ManagedGeometry second)
	{
		if (first.Height == second.Height)
		{
			return 0;
		}
		if (first.Height < second.Height)
		{
			return 1;
		}
		return -1;
	}
}
}

namespace AngleChoices
{
	/// <summary>
	/// Keeps every part's LayeredGeometry.KitID equal to the string form of ID: the constructor,
	/// AddPart, AddParts and the ID setter all stamp it.
	/// </summary>
	public sealed class Kit
	{
		public Kit(string name, List<ImportedGeometryInfo> parts, string material, string id = "", int quantity = 1)
		{
			this.Name = name;
			this.parts.AddRange(parts);
			this.Quantity = quantity;
			// An empty id creates a fresh Guid. Any other value is parsed by the Guid constructor,
			// which throws on malformed text.
			if (id == "")
			{
				this.ID = Guid.NewGuid();
			}
			else
			{
				this.ID = new Guid(id);
			}
			this.Material = material;
			foreach (ImportedGeometryInfo importedGeometryInfo in parts)
			{
				importedGeometryInfo.LayeredGeometry.KitID = this.ID.ToString();
			}
		}

		public void AddPart(ImportedGeometryInfo part)
		{
			this.parts.Add(part);
			part.LayeredGeometry.KitID = this.ID.ToString();
		}

		public void AddParts(IEnumerable<ImportedGeometryInfo> newParts)
		{
			this.parts.AddRange(newParts);
			foreach (ImportedGeometryInfo importedGeometryInfo in newParts)
			{
				importedGeometryInfo.LayeredGeometry.KitID = this.ID.ToString();
			}
		}

		public void RemovePart(ImportedGeometryInfo part)
		{
			this.parts.Remove(part);
		}

		public string Name
		{
			get
			{
				return this.name;
			}
			set
			{
				this.name = value;
			}
		}

		/// <summary>
		/// The read-only wrapper reflects later AddPart and RemovePart calls, but the list cannot
		/// be changed through it.
		/// </summary>
		public ReadOnlyCollection<ImportedGeometryInfo> Parts
		{
			get
			{
				return this.parts.AsReadOnly();
			}
		}

		public int Quantity
		{
			get
			{
				return this.quantity;
			}
			set
			{
				this.quantity = value;
			}
		}

		public Guid ID
		{
			get
			{
				return this.id;
			}
			set
			{
				this.id = value;
				foreach (ImportedGeometryInfo importedGeometryInfo in this.parts)
				{
					importedGeometryInfo.LayeredGeometry.KitID = this.id.ToString();
				}
			}
		}

		public string Material
		{
			get
			{
				return this.material;
			}
			set
			{
				this.material = value;
			}
		}

		/// <summary>
		/// KitInstance -1 marks a part as unassigned. AssignKitInstance only claims parts with a
		/// negative value, so call this first.
		/// </summary>
		public static void ClearKitInstances(List<LayeredSheet> sheets)
		{
			foreach (LayeredSheet layeredSheet in sheets)
			{
				foreach (LayeredGeometry layeredGeometry in layeredSheet.Parts)
				{
					layeredGeometry.KitInstance = -1;
				}
			}
		}

		/// <summary>
		/// Scans sheets and parts in order and gives instance to the first count unassigned parts
		/// with the same nest GeomID. With count 2 and three matches, only the first two are
		/// assigned. A count of 0 never reaches zero, so every match is assigned.
		/// </summary>
		public static void AssignKitInstance(LayeredGeometry geometry, int count, int instance, List<LayeredSheet> sheets)
		{
			int remaining = count;
			foreach (LayeredSheet layeredSheet in sheets)
			{
				foreach (LayeredGeometry part in layeredSheet.Parts)
				{
					if (part.KitInstance < 0 && part.NestGeometry.GeomID == geometry.NestGeometry.GeomID)
					{
						part.KitInstance = instance;
						remaining--;
						if (remaining == 0)
						{
							return;
						}
					}
				}
			}
		}

		private Guid id;

		private string name;

		private int quantity;

		private string material;

		private List<ImportedGeometryInfo> parts = new List<ImportedGeometryInfo>();
	}
}
