/*
 * Works out how many sheets of each strip layout are needed for a part quantity, and describes the
 * unused sheet area left after nesting. The two planners share one method: fill whole strips of
 * the given length as often as the quantity allows, then shorten the strip in 0.001 steps to find
 * the shortest layout that still holds the leftover parts. One planner works from a single part
 * size; the other works from a width and height with optional rotation. GeometryFactory builds
 * objects from a type name, and GeometryRules tests geometry for arcs. Offcut.ComputeOffcuts
 * rebuilds one offcut per layout of a Result, using private builders for the outlines where the
 * nest touches one, two or three sheet edges.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AtlasManaged;
using Geometry;
using AngleDialogs;
using DxfConversion;
using AngleChoices;
using Nesting.SheetAllocation;
using Comparers;

namespace Nesting.SheetAllocation
{
    /// <summary>
    /// One entry of a plan: a strip layout and the number of sheets to cut with it. Count is a
    /// mutable field because Plan lowers the first entry's Count when the sheet cap is reached.
    /// </summary>
    sealed class SheetQuantity
    {
        #region public constructors
        public SheetQuantity(CircleStrip layout, int count)
        {
            Layout = layout;
            Count = count;
            return;
        }
        #endregion

        #region public fields
        public CircleStrip Layout;
        public int Count;
        #endregion
    }
}
namespace App.Importing
{
    sealed class SheetPlanner
    {
        #region public static methods
        /// <summary>
        /// Returns an empty list when quantity or maxQuantity is zero, or when a full-length strip
        /// holds no part. Otherwise the list holds up to two entries. The first is the full-length
        /// layout repeated over whole sheets. The last holds the leftover parts, with Count 1, on
        /// the shortest strip found. Example: capacity 10 and quantity 25 give (full, 2) then
        /// (short strip of 5, 1).
        /// </summary>
        public static List<SheetQuantity> Plan(double partSize, int quantity, double spacing, double length, int maxQuantity)
        {
            List<SheetQuantity> list = new List<SheetQuantity>();
            if (quantity != 0)
            {
                if (maxQuantity != 0)
                {
                    // The full-length layout fixes the per-sheet capacity. Every later comparison
                    // uses its placement count.
                    CircleStrip fullLayout = CircleLayouts.BuildLayout(partSize, spacing, length);
                    CircleStrip candidate;
                    int count = fullLayout.Placements.Count();
                    int placementCount = count;

                    if (placementCount == 0)
                    {
                        return list;
                    }
                    int remaining = quantity;
                    // Whole sheets are only added when at least one full strip is needed. With
                    // quantity 7 and capacity 10, nothing is added here, remaining stays 7, and
                    // the list is still empty for the cap check.
                    if (remaining >= placementCount)
                    {
                        int repeats = remaining / placementCount;
                        list.Add(new SheetQuantity(fullLayout, repeats));
                        // Keeps only the parts that did not fill a whole sheet. For 25 parts at 10
                        // per sheet, repeats is 2 and remaining becomes 5.
                        remaining = remaining - repeats * placementCount;
                    }
                    // TotalCount adds up sheets (Count), not parts, so maxQuantity limits sheets
                    // here. On a hit, the full-layout entry is clamped to maxQuantity and the
                    // leftover parts are dropped. Example: repeats 2 with maxQuantity 1 returns
                    // one sheet of 10.
                    if (TotalCount(list) >= maxQuantity)
                    {
                        list[0].Count = maxQuantity;
                        return list;
                    }


                    // If no more just return
                    if (remaining == 0)
                    {
                        return list;
                    }


                    // process reduction
                    CircleStrip best;
                    // The fallback leftover layout is the first `remaining` placements of the full
                    // strip. It always holds them, so the search below has a result even if no
                    // shorter strip fits. Since remaining is below placementCount here,
                    // CopyPlacements stays within the source list.
                    CircleStrip reduced = new CircleStrip(partSize, spacing, length);

                    CopyPlacements(reduced, fullLayout, remaining);

                    best = reduced;

                    // Starts the search just under the fallback's extent, so the first candidate
                    // must be strictly shorter to be useful.
                    double b = best.Extent - 0.001;

                    // Each pass rebuilds the layout at length b and stops as soon as fewer than
                    // `remaining` parts fit, keeping the last layout that held them all. When more
                    // fit, the extra trailing placements are removed and the extent is recomputed.
                    // That way the next length is 0.001 below the span of the parts actually kept,
                    // not of the trimmed ones.
                    while (true)
                    {
                        candidate = CircleLayouts.BuildLayout(partSize, spacing, b);
                        int candidateCount = candidate.Placements.Count();
                        int count2 = candidateCount;
                        if (count2 < remaining)
                        {
                            break;
                        }
                        if (count2 > remaining)
                        {
                            // RemoveRange(index, count) drops placements from index `remaining`
                            // onward. With 7 placements and 5 remaining, it removes 2, which
                            // leaves exactly the leftover count.
                            candidate.Placements.RemoveRange(remaining, (count2 - remaining));
                            candidate.UpdateExtent();
                        }
                        best = candidate;
                        b = (best.Extent - 0.001);
                    }
                    // The leftover strip is always one sheet, because `remaining` is below a full
                    // sheet's capacity.
                    list.Add(new SheetQuantity(best, 1));
                }
            }
            return list;
        }
        #endregion

        #region private static methods
        /// <summary>
        /// Sum of Count over all entries, which is the number of sheets planned. It is 0 for an
        /// empty list.
        /// </summary>
        static int TotalCount(List<SheetQuantity> list)
        {
            int count = 0;
            foreach (SheetQuantity t in list)
            {
                count = count + t.Count;
            }
            return count;
        }

        /// <summary>
        /// Copies the first `count` placements by position only into target. The caller must keep
        /// count at or below the source's placement count.
        /// </summary>
        static void CopyPlacements(CircleStrip target, CircleStrip source, int count)
        {
            for (int i = 0; i < count; i++)
            {
                target.AddPlacement(source.Placements[i].X, source.Placements[i].Y);
            }
        }
        #endregion
    }
}
namespace Comparers
{
    /// <summary>
    /// Counterpart of SheetQuantity for rectangle strip layouts: a layout and how many sheets use
    /// it.
    /// </summary>
    sealed class GeometryQuantity
    {
        #region public constructors
        public GeometryQuantity(RectangleStrip layout, int count)
        {
            Layout = layout;
            Count = count;
            return;
        }
        #endregion

        #region public fields
        public RectangleStrip Layout;
        public int Count;
        #endregion
    }
}
namespace Transforms
{
    sealed class GeometryPlanner
    {
        #region public static methods
        /// <summary>
        /// Runs the same full-sheets-then-shrink planning as SheetPlanner.Plan, but on
        /// RectanglePlanner.PackBestStrips. allowRotation is passed to every packing call, both the
        /// full-length one and each shrinking candidate, so all layouts obey the same rotation
        /// rule.
        /// </summary>
        public static List<GeometryQuantity> Plan(double partWidth, double partHeight, int quantity, double spacing, double length, int maxQuantity, bool allowRotation)
        {
            List<GeometryQuantity> list = new List<GeometryQuantity>();
            if (quantity != 0)
            {
                if (maxQuantity != 0)
                {
                    RectangleStrip fullLayout = RectanglePlanner.PackBestStrips(partWidth, partHeight, spacing, length, allowRotation);
                    RectangleStrip candidate;
                    int count = fullLayout.Placements.Count();
                    int placementCount = count;

                    if (placementCount == 0)
                    {
                        return list;
                    }
                    int remaining = quantity;
                    if (remaining >= placementCount)
                    {
                        int repeats = remaining / placementCount;
                        list.Add(new GeometryQuantity(fullLayout, repeats));
                        remaining = remaining - repeats * placementCount;
                    }
                    // Caps sheets, not parts. The full-layout entry is clamped and the leftover is
                    // discarded, exactly as in the circle planner.
                    if (TotalCount(list) >= maxQuantity)
                    {
                        list[0].Count = maxQuantity;
                        return list;
                    }


                    // If no more just return
                    if (remaining == 0)
                    {
                        return list;
                    }


                    // process reduction
                    RectangleStrip best;
                    // The fallback leftover layout copies the first `remaining` placements of the
                    // full layout, including their rotation flags. It is therefore the same
                    // arrangement cut short.
                    RectangleStrip reduced = new RectangleStrip(partWidth, partHeight, spacing, length);

                    CopyPlacements(reduced, fullLayout, remaining);

                    best = reduced;

                    double b = best.Extent - 0.001;

                    // Shortens the strip until fewer than `remaining` parts fit. Any candidate
                    // that holds more is trimmed to `remaining` and its extent recomputed, so the
                    // next try starts 0.001 below the span of the kept parts.
                    while (true)
                    {
                        candidate = RectanglePlanner.PackBestStrips(partWidth, partHeight, spacing, b, allowRotation);
                        int candidateCount = candidate.Placements.Count();
                        int count2 = candidateCount;
                        if (count2 < remaining)
                        {
                            break;
                        }
                        if (count2 > remaining)
                        {
                            candidate.Placements.RemoveRange(remaining, (count2 - remaining));
                            candidate.UpdateExtent();
                        }
                        best = candidate;
                        b = (best.Extent - 0.001);
                    }
                    list.Add(new GeometryQuantity(best, 1));
                }
            }
            return list;
        }
        #endregion

        #region private static methods
        static int TotalCount(List<GeometryQuantity> list)
        {
            int count = 0;
            foreach (GeometryQuantity t in list)
            {
                count = count + t.Count;
            }
            return count;
        }

        /// <summary>
        /// Copies position and rotation of the first `count` placements. Dropping the Rotated flag
        /// would change the footprint of turned parts.
        /// </summary>
        static void CopyPlacements(RectangleStrip target, RectangleStrip source, int count)
        {
            for (int i = 0; i < count; i++)
            {
                target.AddPlacement(source.Placements[i].X, source.Placements[i].Y, source.Placements[i].Rotated);
            }
        }
        #endregion
    }
}
namespace PartEditing
{
    #region GeometryRules
    sealed class GeometryRules
    {
        #region public static methods
        /// <summary>
        /// Accepts only shapes, polygons, rectangles and circles; any other geometry returns false
        /// at once. A shape is false if a direct member is an arc or is a polygon that itself fails
        /// this test. A polygon is false if any direct sub-geometry is an arc. A geometry that is
        /// neither ManagedShape nor ManagedPolygon passes the first test and reaches the final true
        /// with no member check.
        /// </summary>
        public static bool IsArcFree(ManagedGeometry geometry)
        {
            bool v;

            if (!(geometry is ManagedShape) && !(geometry is ManagedPolygon) && !(geometry is ManagedRectangle))
            {
                if (!(geometry is ManagedCircle))
                {
                    return false;
                }
            }
            if (!(geometry is ManagedShape))
            {
                if (geometry is ManagedPolygon)
                {
                    foreach (ManagedGeometry obj in geometry.GetSubGeometry())
                    {
                        if (obj is ManagedArc)
                        {
                            v = false;
                            return v;
                        }
                    }
                }
            }
            else
            {
                foreach (ManagedGeometry obj in geometry.GetSubGeometry())
                {
                    if (obj is ManagedArc)
                    {
                        v = false;
                        return v;
                    }
                    // Recursing on polygon members lets a shape's nested polygon outlines be
                    // checked for arcs, not only its direct members.
                    if (obj is ManagedPolygon && !IsArcFree(obj))
                    {
                        v = false;
                        return v;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Thin pass-through to the managed no-fit-polygon generator, with the stationary geometry
        /// first and the moving one second.
        /// </summary>
        public static ManagedGeometry CreateSliderNfp(ManagedGeometry stationary, ManagedGeometry moving)
        {
            return ManagedGeometricAlgorithms.GenerateSliderNFP(stationary, moving);
        }
        #endregion
    }
    #endregion

    #region GeometryFactory

    sealed class GeometryFactory
    {
        #region public static methods
        /// <summary>
        /// Makes a new, default-constructed instance for each call. A dotted name is cut to its
        /// last segment, so "A.B.ManagedLine" and "ManagedLine" give the same type. Matching is
        /// exact and case-sensitive. Any name not listed throws ApplicationException naming the
        /// stripped type.
        /// </summary>
        public static object CreateByName(string typeName)
        {
            if (typeName.Contains("."))
            {
                string[] sl = typeName.Split('.');
                typeName = sl[sl.Length - 1];
            }
            switch( typeName )
            {
                case "LayeredSheet":
                {
                    return new LayeredSheet();
                }
                    
                case "Layer":
                {
                    return new Layer();
                }
                    
                case "LayeredGeometry":
                {
                    return new LayeredGeometry();
                }
                    
                case "ManagedText":
                {
                    return new ManagedText();
                }
                    
                case "ManagedPath":
                {
                    return new ManagedPath();
                }
                    
                case "ManagedLine":
                {
                    return new ManagedLine();
                }
                    
                case "ManagedPoint":
                {
                    return new ManagedPoint();
                }
                    
                case "ManagedArc":
                {
                    return new ManagedArc();
                }
                    
                case "ManagedPolygon":
                {
                    return new ManagedPolygon();
                }
                    
                case "ManagedRectangle":
                {
                    return new ManagedRectangle();
                }
                    
                case "ManagedCircle":
                {
                    return new ManagedCircle();
                }
                    
                case "ManagedShape":
                {
                    return new ManagedShape();
                }
                    
                case "ManagedGroup":
                {
                    return new ManagedGroup();
                }
                    
                case "ManagedSheet":
                {
                    return new ManagedSheet();
                }
                    
                case "Result":
                {
                    return new Result();
                }
                    
                default:
                {
                    throw new ApplicationException( string.Format( "Unknown type {0} requested from object factory", typeName ) );
                }
            }
        }
        #endregion
    }

    #endregion
}
namespace App.Editing.Elements
{
    /// <summary>
    /// Describes the reusable part of one nested sheet: its outline, the number of times that sheet
    /// is nested, and the share of the sheet area the outline covers.
    /// </summary>
    public sealed class Offcut
    {
        #region public constructors
        public Offcut(int quantity)
        {
            Quantity = quantity;
            return;
        }
        #endregion

        #region public static methods
        /// <summary>
        /// Rebuilds result.Offcuts from scratch, adding one offcut per layout in the same order, so
        /// Offcuts[i] belongs to Layouts[i]. MaximisingArea picks the larger of one right-hand
        /// strip and one top strip. CoveringBoundingRectangle takes the sheet minus the nest's
        /// bounding rectangle. Any other preference keeps no geometry and a fraction of 0.
        /// </summary>
        public static void ComputeOffcuts(Result result, OffcutPreference preference, double minimumSize)
        {
            result.Offcuts.Clear();
            for (int i = 0; i < result.Layouts.Count; i++)
            {
                LayeredSheet layeredSheet = result.Layouts[i];
                // The offcut's quantity follows the layout's NestQuantity, so a sheet repeated N
                // times yields N identical offcuts.
                Offcut offcut = new Offcut(layeredSheet.NestQuantity);
                if (preference == OffcutPreference.MaximisingArea)
                {
                    // NestLength and NestHeight are treated as measured from the sheet's MinX and
                    // MinY. width is the clear band to the right of the nest; height is the clear
                    // band above it.
                    double width = layeredSheet.Sheet.Width - layeredSheet.NestLength;
                    double height = layeredSheet.Sheet.Height - layeredSheet.NestHeight;
                    // When both bands are narrower than minimumSize, nothing usable is left. The
                    // fraction is 0 and Geometry stays null.
                    if (width < minimumSize && height < minimumSize)
                    {
                        offcut.SheetFractionUsed = 0;
                    }
                    else
                    {
                        // A band below minimumSize counts as area 0, so it can only win a tie.
                        // Example: sheet 1000x500, nest 700x450, minimum 100. width 300 gives area
                        // 150000, height 50 gives area1 0, so the right-hand band is taken.
                        double area = 0.0;
                        if (width >= minimumSize)
                        {
                            area = width * layeredSheet.Sheet.Height;
                        }
                        double area1 = 0.0;
                        if (height >= minimumSize)
                        {
                            area1 = height * layeredSheet.Sheet.Width;
                        }
                        // The top band wins only when it is strictly larger. Equal areas go to the
                        // right-hand band.
                        if (area < area1)
                        {
                            // Top band: full sheet width, starting at the nest's top and running
                            // to the sheet's top.
                            ManagedRectangle managedRectangle = new ManagedRectangle(layeredSheet.Sheet.MinX, layeredSheet.Sheet.MinY + layeredSheet.NestHeight, layeredSheet.Sheet.Width, layeredSheet.Sheet.Height - layeredSheet.NestHeight);
                            offcut.Geometry = managedRectangle.GetPolygonClone();
                            offcut.SheetFractionUsed = offcut.Geometry.Area / layeredSheet.Sheet.Area;
                        }
                        else
                        {
                            ManagedRectangle managedRectangle1 = new ManagedRectangle(layeredSheet.Sheet.MinX + layeredSheet.NestLength, layeredSheet.Sheet.MinY, (layeredSheet.Sheet.Width - layeredSheet.NestLength), layeredSheet.Sheet.Height);
                            offcut.Geometry = managedRectangle1.GetPolygonClone();
                            // For the right-hand band, the fraction is its width share of the
                            // sheet. In the example above, (1000 - 700) / 1000 gives 0.3.
                            offcut.SheetFractionUsed = (layeredSheet.Sheet.MaxX - layeredSheet.Sheet.MinX - layeredSheet.NestLength) / layeredSheet.Sheet.Width;
                        }
                    }
                }
                else if (preference == OffcutPreference.CoveringBoundingRectangle)
                {
                    // Bounding box of all placed parts: num holds the largest Y. Starting at
                    // opposite infinities lets the first part set every side.
                    double maxX = double.NegativeInfinity;
                    double num = double.NegativeInfinity;
                    double minX = double.PositiveInfinity;
                    double minY = double.PositiveInfinity;

                    foreach (LayeredGeometry part in layeredSheet.Parts)
                    {
                        if (part.NestGeometry.MaxY > num)
                        {
                            num = part.NestGeometry.MaxY;
                        }
                        if (part.NestGeometry.MaxX > maxX)
                        {
                            maxX = part.NestGeometry.MaxX;
                        }
                        if (part.NestGeometry.MinX < minX)
                        {
                            minX = part.NestGeometry.MinX;
                        }
                        if (part.NestGeometry.MinY < minY)
                        {
                            minY = part.NestGeometry.MinY;
                        }
                    }
                    bool flag = false;
                    bool flag1 = false;
                    bool flag2 = false;
                    bool flag3 = false;
                    // Any side of the box within minimumSize of the matching sheet edge is snapped
                    // onto that edge. Its flag is set: flag2 is left, flag1 bottom, flag top,
                    // flag3 right. A gap too thin to use is then counted as part of the nest.
                    if (layeredSheet.Sheet.MinX + minimumSize >= minX)
                    {
                        minX = layeredSheet.Sheet.MinX;
                        flag2 = true;
                    }
                    if (layeredSheet.Sheet.MinY + minimumSize >= minY)
                    {
                        minY = layeredSheet.Sheet.MinY;
                        flag1 = true;
                    }
                    if (layeredSheet.Sheet.MaxY - minimumSize <= num)
                    {
                        num = layeredSheet.Sheet.MaxY;
                        flag = true;
                    }
                    if (maxX + minimumSize >= layeredSheet.Sheet.MaxX)
                    {
                        maxX = layeredSheet.Sheet.MaxX;
                        flag3 = true;
                    }
                    // When all four sides reach the sheet, no offcut geometry is built.
                    // SheetFractionUsed keeps its default 0 and Geometry stays null.
                    if (!flag2 || !flag3 || !flag || !flag1)
                    {

                        // See how many nest edges reach the sheet edges
                        int num1 = 0;
                        if (flag2)
                        {
                            num1++;
                        }
                        if (flag3)
                        {
                            num1++;
                        }
                        if (flag)
                        {
                            num1++;
                        }
                        if (flag1)
                        {
                            num1++;
                        }

                        // no edge reaches the sheet
                        if (num1 == 0)
                        {
                            var managedShape = new ManagedShape();
                            var managedPolygon = new ManagedRectangle(layeredSheet.Sheet.MinX, layeredSheet.Sheet.MinY, (layeredSheet.Sheet.MaxX - layeredSheet.Sheet.MinX), layeredSheet.Sheet.MaxY - layeredSheet.Sheet.MinY).GetPolygonClone();
                            managedShape.AddMember(managedPolygon);
                            ManagedPolygon managedPolygon1 = new ManagedRectangle(minX, minY, (maxX - minX), num - minY).GetPolygonClone();
                            managedShape.AddMember(managedPolygon1);
                            offcut.Geometry = managedShape;
                        }
                        else if (num1 == 1)
                        {
                            // The one-edge builder takes the box first and the sheet second, with
                            // flags in left, bottom, right, top order. The two- and three-edge
                            // builders take the sheet first and flags in top, bottom, left, right
                            // order.
                            offcut.Geometry = CreateOneEdgeOffcut(minX, minY, maxX, num, layeredSheet, flag2, flag1, flag3, flag);
                        }
                        else if (num1 == 2)
                        {
                            offcut.Geometry = CreateTwoEdgeOffcut(layeredSheet, maxX, num, minX, minY, flag, flag1, flag2, flag3);
                        }
                        else if (num1 == 3)
                        {
                            offcut.Geometry = CreateThreeEdgeOffcut(layeredSheet, maxX, num, minX, minY, flag, flag1, flag2, flag3);
                        }

                        // Computed for all three counts of edges, 0 to 3, after the matching
                        // builder has set Geometry.
                        offcut.SheetFractionUsed = offcut.Geometry.Area / layeredSheet.Sheet.Area;
                    }
                }
                else
                {
                    offcut.SheetFractionUsed = 0.0;
                }
                result.Offcuts.Add(offcut);
            }
        }

        /// <summary>
        /// Called with exactly three flags set, so one of the four branches always matches. The
        /// offcut is the single strip on the side the nest does not reach. Example: sheet 0..1000
        /// by 0..500, nest box 0..700 by 0..500 touching left, top and bottom, gives a rectangle at
        /// x 700, width 1000 - 700 = 300, full height.
        /// </summary>
        static ManagedPolygon CreateThreeEdgeOffcut(LayeredSheet layeredSheet, double maxX, double maxY, double minX, double minY, bool top, bool bottom, bool left, bool right)
        {
            ManagedPolygon polyClone = null;
            if (left && top && bottom)
            {
                polyClone = new ManagedRectangle(maxX, minY, (layeredSheet.Sheet.Width - (maxX - layeredSheet.Sheet.MinX)), layeredSheet.Sheet.Height).GetPolygonClone();
            }
            else if (right && top && bottom)
            {
                // The nest reaches the right edge, so maxX equals the sheet's MaxX. The width then
                // reduces to the gap between the sheet's left edge and the nest.
                polyClone = new ManagedRectangle(layeredSheet.Sheet.MinX, layeredSheet.Sheet.MinY, (layeredSheet.Sheet.Width - (maxX - minX)), layeredSheet.Sheet.Height).GetPolygonClone();
            }
            else if (top && right && left)
            {
                // The nest spans the full width and the top, so the offcut is the band below it,
                // from the sheet bottom up to minY.
                polyClone = new ManagedRectangle(layeredSheet.Sheet.MinX, layeredSheet.Sheet.MinY, layeredSheet.Sheet.Width, (minY - layeredSheet.Sheet.MinY)).GetPolygonClone();
            }
            else if (bottom && right && left)
            {
                // Mirror case: the band above the nest, from maxY up to the sheet top.
                polyClone = new ManagedRectangle(layeredSheet.Sheet.MinX, maxY, layeredSheet.Sheet.Width, layeredSheet.Sheet.MaxY - maxY).GetPolygonClone();
            }
            return polyClone;
        }

        /// <summary>
        /// Builds a six-sided L-shaped polygon: the sheet with the nest's corner rectangle cut out.
        /// The corner is the one where the two touched edges meet. Each branch walks the nest's two
        /// free sides, then the sheet boundary back to the start, using the snapped box values
        /// where they lie on the sheet edge.
        /// </summary>
        static ManagedPolygon CreateTwoEdgeOffcut(LayeredSheet layeredSheet, double maxX, double maxY, double minX, double minY, bool top, bool bottom, bool left, bool right)
        {
            ManagedPolygon polyClone = new ManagedPolygon();
            // Nest in the bottom-left corner. The path runs along the nest's top and right side,
            // then to the sheet's bottom-right corner, up, across the top, and down the left edge
            // back to the start.
            if (bottom && left)
            {
                polyClone.AddMember(new ManagedLine(minX, maxY, maxX, maxY));
                polyClone.AddMember(new ManagedLine(maxX, maxY, maxX, minY));
                polyClone.AddMember(new ManagedLine(maxX, minY, layeredSheet.Sheet.MaxX, layeredSheet.Sheet.MinY));
                polyClone.AddMember(new ManagedLine(layeredSheet.Sheet.MaxX, layeredSheet.Sheet.MinY, layeredSheet.Sheet.MaxX, layeredSheet.Sheet.MaxY));
                polyClone.AddMember(new ManagedLine(layeredSheet.Sheet.MaxX, layeredSheet.Sheet.MaxY, layeredSheet.Sheet.MinX, layeredSheet.Sheet.MaxY));
                polyClone.AddMember(new ManagedLine(layeredSheet.Sheet.MinX, layeredSheet.Sheet.MaxY, minX, maxY));
                return polyClone;
            }
            if (bottom && right)
            {
                polyClone.AddMember(new ManagedLine(minX, minY, minX, maxY));
                polyClone.AddMember(new ManagedLine(minX, maxY, maxX, maxY));
                polyClone.AddMember(new ManagedLine(maxX, maxY, layeredSheet.Sheet.MaxX, layeredSheet.Sheet.MaxY));
                polyClone.AddMember(new ManagedLine(layeredSheet.Sheet.MaxX, layeredSheet.Sheet.MaxY, layeredSheet.Sheet.MinX, layeredSheet.Sheet.MaxY));
                polyClone.AddMember(new ManagedLine(layeredSheet.Sheet.MinX, layeredSheet.Sheet.MaxY, layeredSheet.Sheet.MinX, layeredSheet.Sheet.MinY));
                polyClone.AddMember(new ManagedLine(layeredSheet.Sheet.MinX, layeredSheet.Sheet.MinY, minX, minY));
                return polyClone;
            }
            if (top && left)
            {
                polyClone.AddMember(new ManagedLine(maxX, maxY, maxX, minY));
                polyClone.AddMember(new ManagedLine(maxX, minY, minX, minY));
                polyClone.AddMember(new ManagedLine(minX, minY, layeredSheet.Sheet.MinX, layeredSheet.Sheet.MinY));
                polyClone.AddMember(new ManagedLine(layeredSheet.Sheet.MinX, layeredSheet.Sheet.MinY, layeredSheet.Sheet.MaxX, layeredSheet.Sheet.MinY));
                polyClone.AddMember(new ManagedLine(layeredSheet.Sheet.MaxX, layeredSheet.Sheet.MinY, layeredSheet.Sheet.MaxX, layeredSheet.Sheet.MaxY));
                polyClone.AddMember(new ManagedLine(layeredSheet.Sheet.MaxX, layeredSheet.Sheet.MaxY, maxX, maxY));
                return polyClone;
            }
            // Opposite pairs, left with right or top with bottom, match no corner. They return the
            // polygon with no members added.
            if (!top || !right)
            {
                return polyClone;
            }
            polyClone.AddMember(new ManagedLine(maxX, minY, minX, minY));
            polyClone.AddMember(new ManagedLine(minX, minY, minX, maxY));
            polyClone.AddMember(new ManagedLine(minX, maxY, layeredSheet.Sheet.MinX, layeredSheet.Sheet.MaxY));
            polyClone.AddMember(new ManagedLine(layeredSheet.Sheet.MinX, layeredSheet.Sheet.MaxY, layeredSheet.Sheet.MinX, layeredSheet.Sheet.MinY));
            polyClone.AddMember(new ManagedLine(layeredSheet.Sheet.MinX, layeredSheet.Sheet.MinY, layeredSheet.Sheet.MaxX, layeredSheet.Sheet.MinY));
            polyClone.AddMember(new ManagedLine(layeredSheet.Sheet.MaxX, layeredSheet.Sheet.MinY, maxX, minY));
            return polyClone;
        }

        /// <summary>
        /// Called with exactly one flag set. It builds an eight-sided U-shaped polygon: the sheet
        /// minus the nest box that sits against that one edge. The path follows the box's three
        /// free sides, then goes round the whole sheet boundary and back. If no flag is set, the
        /// polygon has no members.
        /// </summary>
        static ManagedPolygon CreateOneEdgeOffcut(double minX, double minY, double maxX, double maxY, LayeredSheet layeredSheet, bool left, bool bottom, bool right, bool top)
        {
            ManagedPolygon polyClone = new ManagedPolygon();
            // The nest touches the left edge, so minX equals the sheet's MinX. The segments from
            // the box corners to the sheet's left corners therefore lie on the left edge.
            if (left)
            {
                polyClone.AddMember(new ManagedLine(minX, maxY, maxX, maxY));
                polyClone.AddMember(new ManagedLine(maxX, maxY, maxX, minY));
                polyClone.AddMember(new ManagedLine(maxX, minY, minX, minY));
                polyClone.AddMember(new ManagedLine(minX, minY, layeredSheet.Sheet.MinX, layeredSheet.Sheet.MinY));
                polyClone.AddMember(new ManagedLine(layeredSheet.Sheet.MinX, layeredSheet.Sheet.MinY, layeredSheet.Sheet.MaxX, layeredSheet.Sheet.MinY));
                polyClone.AddMember(new ManagedLine(layeredSheet.Sheet.MaxX, layeredSheet.Sheet.MinY, layeredSheet.Sheet.MaxX, layeredSheet.Sheet.MaxY));
                polyClone.AddMember(new ManagedLine(layeredSheet.Sheet.MaxX, layeredSheet.Sheet.MaxY, layeredSheet.Sheet.MinX, layeredSheet.Sheet.MaxY));
                polyClone.AddMember(new ManagedLine(layeredSheet.Sheet.MinX, layeredSheet.Sheet.MaxY, minX, maxY));
                return polyClone;
            }
            if (bottom)
            {
                polyClone.AddMember(new ManagedLine(minX, minY, minX, maxY));
                polyClone.AddMember(new ManagedLine(minX, maxY, maxX, maxY));
                polyClone.AddMember(new ManagedLine(maxX, maxY, maxX, minY));
                polyClone.AddMember(new ManagedLine(maxX, minY, layeredSheet.Sheet.MaxX, layeredSheet.Sheet.MinY));
                polyClone.AddMember(new ManagedLine(layeredSheet.Sheet.MaxX, layeredSheet.Sheet.MinY, layeredSheet.Sheet.MaxX, layeredSheet.Sheet.MaxY));
                polyClone.AddMember(new ManagedLine(layeredSheet.Sheet.MaxX, layeredSheet.Sheet.MaxY, layeredSheet.Sheet.MinX, layeredSheet.Sheet.MaxY));
                polyClone.AddMember(new ManagedLine(layeredSheet.Sheet.MinX, layeredSheet.Sheet.MaxY, layeredSheet.Sheet.MinX, layeredSheet.Sheet.MinY));
                polyClone.AddMember(new ManagedLine(layeredSheet.Sheet.MinX, layeredSheet.Sheet.MinY, minX, minY));
                return polyClone;
            }
            if (right)
            {
                polyClone.AddMember(new ManagedLine(maxX, minY, minX, minY));
                polyClone.AddMember(new ManagedLine(minX, minY, minX, maxY));
                polyClone.AddMember(new ManagedLine(minX, maxY, maxX, maxY));
                polyClone.AddMember(new ManagedLine(maxX, maxY, layeredSheet.Sheet.MaxX, layeredSheet.Sheet.MaxY));
                polyClone.AddMember(new ManagedLine(layeredSheet.Sheet.MaxX, layeredSheet.Sheet.MaxY, layeredSheet.Sheet.MinX, layeredSheet.Sheet.MaxY));
                polyClone.AddMember(new ManagedLine(layeredSheet.Sheet.MinX, layeredSheet.Sheet.MaxY, layeredSheet.Sheet.MinX, layeredSheet.Sheet.MinY));
                polyClone.AddMember(new ManagedLine(layeredSheet.Sheet.MinX, layeredSheet.Sheet.MinY, layeredSheet.Sheet.MaxX, layeredSheet.Sheet.MinY));
                polyClone.AddMember(new ManagedLine(layeredSheet.Sheet.MaxX, layeredSheet.Sheet.MinY, maxX, minY));
                return polyClone;
            }
            // Reached only when left, bottom and right are false. With top also false, the empty
            // polygon is returned.
            if (!top)
            {
                return polyClone;
            }
            polyClone.AddMember(new ManagedLine(maxX, maxY, maxX, minY));
            polyClone.AddMember(new ManagedLine(maxX, minY, minX, minY));
            polyClone.AddMember(new ManagedLine(minX, minY, minX, maxY));
            polyClone.AddMember(new ManagedLine(minX, maxY, layeredSheet.Sheet.MinX, layeredSheet.Sheet.MaxY));
            polyClone.AddMember(new ManagedLine(layeredSheet.Sheet.MinX, layeredSheet.Sheet.MaxY, layeredSheet.Sheet.MinX, layeredSheet.Sheet.MinY));
            polyClone.AddMember(new ManagedLine(layeredSheet.Sheet.MinX, layeredSheet.Sheet.MinY, layeredSheet.Sheet.MaxX, layeredSheet.Sheet.MinY));
            polyClone.AddMember(new ManagedLine(layeredSheet.Sheet.MaxX, layeredSheet.Sheet.MinY, layeredSheet.Sheet.MaxX, layeredSheet.Sheet.MaxY));
            polyClone.AddMember(new ManagedLine(layeredSheet.Sheet.MaxX, layeredSheet.Sheet.MaxY, maxX, maxY));
            return polyClone;
        }
        #endregion

        #region private fields
        /// <summary>
        /// Backing fields for the public properties. sheetFractionUsed stays 0 and geometry stays
        /// null unless ComputeOffcuts assigns them.
        /// </summary>
        double sheetFractionUsed;
        int quantity;
        ManagedGeometry geometry;
        #endregion

        #region public properties
        /// <summary>
        /// Holds the offcut's area as a share of its sheet's area, as ComputeOffcuts sets it. It is
        /// 0 when no offcut outline was made.
        /// </summary>
        public double SheetFractionUsed
        {
            get
            {
                return sheetFractionUsed;
            }
            set
            {
                sheetFractionUsed = value;
                return;
            }
        }

        public int Quantity
        {
            get
            {
                return quantity;
            }
            set
            {
                quantity = value;
                return;
            }
        }

        public ManagedGeometry Geometry
        {
            get
            {
                return geometry;
            }
            set
            {
                geometry = value;
                return;
            }
        }
        #endregion

        #region public methods
        /// <summary>
        /// Copies quantity and fraction, and clones Geometry so the copy's outline is a separate
        /// object. A null Geometry stays null in the copy.
        /// </summary>
        public Offcut CloneOffcut()
        {
            Offcut offcut = new Offcut(Quantity)
            {
                SheetFractionUsed = SheetFractionUsed
            };
            if (Geometry != null)
            {
                offcut.Geometry = Geometry.Clone();
            }
            return offcut;
        }
        #endregion
    }
}
