/*
 * Removes line segments that overlapping part geometries share, then rebuilds each part as a flat
 * group of paths. NestGeometries compares pairs of parts. For pairs whose bounds, widened by
 * tolerance, overlap, it compares their collinear lines: a line lying wholly on another is marked,
 * and a partly overlapping line is trimmed. After every pair is done, RegroupPaths walks each
 * part. It drops marked lines and splits paths and polygons at the gaps left behind. The part's
 * NestGeometry is then replaced by the new group.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using AtlasManaged;

namespace App.Geometry.References
{
    internal static class PartGeometryCleaner
    {
        /// <summary>
        /// Because k starts at j + 1, each unordered pair is compared once, and the earlier part is
        /// always the first geometry, so in a partial overlap it is the later part's line that gets
        /// trimmed. Regrouping waits until all pairs are done because any pair can mark a line.
        /// </summary>
        public static void NestGeometries(List<LayeredGeometry> geometries, double tolerance)
        {
            for (int count = geometries.Count, j = 0; j < count; j++)
            {
                ManagedGeometry firstGeometry = geometries[j].NestGeometry;

                for (int k = j + 1; k < count; k++)
                {
                    ManagedGeometry secondGeometry = geometries[k].NestGeometry;
                    if (j == k)
                        continue;
                    if (BoundsOverlap(firstGeometry, secondGeometry, tolerance))
                        RemoveCommonLines(firstGeometry, secondGeometry, tolerance);
                }
            }
            foreach (LayeredGeometry item in geometries)
            {
                RegroupPaths(item);
            }
        }
        /// <summary>
        /// The part's geometry is replaced by a fresh flat group that carries the old name; nested
        /// shapes and groups do not survive as levels.
        /// </summary>
        private static void RegroupPaths(LayeredGeometry layeredGeometry)
        {
            ManagedGeometry nestGeometry = layeredGeometry.NestGeometry;
            ManagedGroup managedGroup = new ManagedGroup();
            CollectPaths(nestGeometry, managedGroup);
            managedGroup.Name = nestGeometry.Name;
            layeredGeometry.NestGeometry = managedGroup;
        }
        /// <summary>
        /// Polygons go to GetPaths, and a null result means the polygon needs no split, so it is
        /// added whole. Shapes and groups are flattened into the same target group by recursion.
        /// Any other geometry, such as an arc, circle or unmarked line, is added as it is, while a
        /// lone marked line is dropped.
        /// </summary>
        private static void CollectPaths(ManagedGeometry geometry, ManagedGroup targetGroup)
        {
            if (geometry is ManagedPolygon)
            {
                List<ManagedPath> list = GetPaths(geometry as ManagedPolygon);

                if (list == null)
                    targetGroup.AddMember(geometry);
                else
                {
                    foreach (ManagedPath item in list)
                    {
                        targetGroup.AddMember(item);
                    }
                }
            }
            else if (geometry is ManagedShape)
            {
                foreach (ManagedGeometry member in (geometry as ManagedShape).Members)
                {
                    CollectPaths(member, targetGroup);
                }
            }
            else if (geometry is ManagedGroup)
            {
                ManagedGroup managedGroup = geometry as ManagedGroup;
                foreach (ManagedGeometry member in managedGroup.Members)
                {
                    CollectPaths(member, targetGroup);
                }
            }
            else if (geometry is ManagedPath)
            {
                // Members between marked lines form runs. Each marked line ends the current run,
                // so a path whose middle line is marked yields two paths, while a marked first or
                // last line adds no empty path.
                List<ManagedGeometry> run = new List<ManagedGeometry>();
                foreach (ManagedGeometry member in (geometry as ManagedPath).Members)
                {
                    ManagedLine line = member as ManagedLine;
                    if (line != null && line.IsFullyCommonLined())
                    {
                        if (run.Count > 0)
                            targetGroup.AddMember(CreatePath(run));
                        run = new List<ManagedGeometry>();
                    }
                    else
                        run.Add(member);
                }
                // The last run is flushed here because no marked line follows it.
                if (run.Count > 0)
                    targetGroup.AddMember(CreatePath(run));
            }
            else if (!(geometry is ManagedLine && (geometry as ManagedLine).IsFullyCommonLined()))
                targetGroup.AddMember(geometry);
        }
        /// <summary>
        /// Splits a polygon's members into paths at marked lines and at any member that does not
        /// start exactly where the previous one ended, using exact coordinate equality. lastX and
        /// lastY start at the polygon's start point so the first member does not count as a gap.
        /// Only lines and arcs are accepted.
        /// </summary>
        private static List<ManagedPath> GetPaths(ManagedPolygon polygon)
        {
            List<ManagedPath> list = new List<ManagedPath>();

            double lastX = polygon.StartPoint.X;
            double lastY = polygon.StartPoint.Y;
            ManagedPath managedPath = new ManagedPath();

            for (int i = 0; i < polygon.Members.Count; i++)
            {
                ManagedGeometry managedGeometry = polygon.Members[i];
                if (managedGeometry is ManagedLine)
                {
                    ManagedLine managedLine = managedGeometry as ManagedLine;
                    if (managedLine.IsFullyCommonLined())
                    {
                        // A marked line is skipped but still moves the tracked end point, so a
                        // member that starts at its far end opens the next path without a second
                        // split.
                        lastX = managedLine.GetEndPointX();
                        lastY = managedLine.GetEndPointY();
                        if (managedPath.Members.Count > 0)
                        {
                            list.Add(managedPath);
                            managedPath = new ManagedPath();
                        }
                        continue;
                    }
                    if (managedLine.GetStartPointX() == lastX && managedLine.GetStartPointY() == lastY)
                    {
                        managedPath.AddMember(managedLine);
                    }
                    else
                    {
                        if (managedPath.Members.Count > 0)
                        {
                            list.Add(managedPath);
                            managedPath = new ManagedPath();
                        }
                        managedPath.AddMember(managedLine);
                    }


                    lastX = managedLine.GetEndPointX();
                    lastY = managedLine.GetEndPointY();
                }
                else
                {
                    // Arcs start a new path when they do not begin where the last member ended.
                    if (!(managedGeometry is ManagedArc))
                    {
                        throw new Exception("GetPaths - only line and arc supported");
                    }
                    ManagedArc managedArc = managedGeometry as ManagedArc;
                    if ((managedArc.StartPoint.X != lastX || managedArc.StartPoint.Y != lastY) && managedPath.Members.Count > 0)
                    {
                        list.Add(managedPath);
                        managedPath = new ManagedPath();
                    }
                    managedPath.AddMember(managedArc);
                    lastX = managedArc.GetEndPointX();
                    lastY = managedArc.GetEndPointY();
                }
            }
            // With no split, a single path that closes on itself returns null so the caller keeps
            // the original polygon. An unclosed single path is returned as one open path. With
            // splits, if the last path ends where the first begins, the first path's members are
            // appended to the last, joining the stretch that crosses the polygon's start point.
            // Example: lines L1 to L4 with L2 marked give [L1] and [L3, L4]. Since L4 ends at L1's
            // start, the result is [L3, L4, L1].
            if (managedPath.Members.Count > 0)
            {
                Point EndPoint = managedPath.Members[managedPath.Members.Count - 1].EndPoint;
                if (list.Count == 0)
                {
                    Point StartPoint = managedPath.Members[0].StartPoint;
                    if (EndPoint.X == StartPoint.X && EndPoint.Y == StartPoint.Y)
                        return null;

                    list.Add(managedPath);
                }
                else
                {
                    Point StartPoint = list[0].Members[0].StartPoint;
                    if (EndPoint.X == StartPoint.X && EndPoint.Y == StartPoint.Y)
                    {
                        foreach (ManagedGeometry member in list[0].Members)
                        {
                            if (member is ManagedLine)
                                managedPath.AddMember(member as ManagedLine);
                            else if (member is ManagedArc)
                                managedPath.AddMember(member as ManagedArc);
                        }
                        list.RemoveAt(0);
                        list.Add(managedPath);
                    }
                    else
                        list.Add(managedPath);
                }
            }
            return list;
        }
        /// <summary>
        /// Only lines and arcs can go into a path; any other member type throws, which ends the
        /// whole cleaning run.
        /// </summary>
        private static ManagedPath CreatePath(List<ManagedGeometry> geometries)
        {
            ManagedPath managedPath = new ManagedPath();
            foreach (ManagedGeometry item in geometries)
            {
                if (item is ManagedLine)
                    managedPath.AddMember(item as ManagedLine);
                else if (item is ManagedArc)
                    managedPath.AddMember(item as ManagedArc);
                else
                    throw new Exception("Common Line Removal - Create Path Error");
            }
            return managedPath;
        }
        /// <summary>
        /// Boxes count as overlapping unless they are apart by more than tolerance on X or on Y.
        /// Example: first MaxX 10, second MinX 10.05, tolerance 0.1 gives 9.95, which is not above
        /// 10, so they overlap. This is used for whole parts and for single lines.
        /// </summary>
        private static bool BoundsOverlap(ManagedGeometry firstGeometry, ManagedGeometry secondGeometry, double tolerance)
        {
            if (firstGeometry.MinX - tolerance > secondGeometry.MaxX || secondGeometry.MinX - tolerance > firstGeometry.MaxX)
            {
                return false;
            }
            if (firstGeometry.MinY - tolerance > secondGeometry.MaxY)
            {
                return false;
            }
            if (secondGeometry.MinY - tolerance > firstGeometry.MaxY)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Compares lines from the two geometries, skipping lines that already report
        /// IsFullyCommonLined and pairs whose widened bounds are apart; arcs and circles take no
        /// part. MergeCommonLine changes lines in place, so later comparisons see lines that are
        /// already trimmed or marked.
        /// </summary>
        private static void RemoveCommonLines(ManagedGeometry firstGeometry, ManagedGeometry secondGeometry, double tolerance)
        {
            List<ManagedLine> list = new List<ManagedLine>();
            List<ManagedLine> list2 = new List<ManagedLine>();
            CollectLines(firstGeometry, list);
            CollectLines(secondGeometry, list2);
            foreach (ManagedLine item in list)
            {
                if (item.IsFullyCommonLined())
                {
                    continue;
                }
                foreach (ManagedLine item2 in list2)
                {
                    if (!item2.IsFullyCommonLined())
                    {
                        if (BoundsOverlap(item, item2, tolerance))
                        {
                            MergeCommonLine(item, item2, tolerance);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// For collinear lines, a line with both endpoints on the other is marked with
        /// SetAsCommonLined(true), and the second line is checked first. Otherwise, when one
        /// endpoint of each lies strictly inside the other, the second line's inner endpoint moves
        /// to the first line's inner endpoint, cutting the shared stretch out of it. Example: first
        /// from 0 to 10 and second from 5 to 15 give second start inside and first end inside, so
        /// second becomes 10 to 15.
        /// </summary>
        private static bool MergeCommonLine(ManagedLine firstLine, ManagedLine secondLine, double tolerance)
        {
            if (IsCollinear(firstLine, secondLine, tolerance))
            {
                bool secondStartInside = false;
                bool secondEndInside = false;
                bool firstStartInside = false;
                bool firstEndInside = false;
                bool flag = IsPointOnLine(firstLine, secondLine.StartPoint, tolerance, ref secondStartInside);
                bool flag2 = IsPointOnLine(firstLine, secondLine.EndPoint, tolerance, ref secondEndInside);
                bool flag3 = IsPointOnLine(secondLine, firstLine.StartPoint, tolerance, ref firstStartInside);
                bool flag4 = IsPointOnLine(secondLine, firstLine.EndPoint, tolerance, ref firstEndInside);
                if (flag && flag2)
                {
                    secondLine.SetAsCommonLined(true);
                    return true;
                }
                if (flag3 && flag4)
                {
                    firstLine.SetAsCommonLined(true);
                    return true;
                }
                // Inside flags are set only for points clear of both endpoints, so lines that
                // merely touch end to end are left alone; when secondStartInside holds, the
                // secondEndInside branch is not tried.
                if (secondStartInside)
                {
                    if (firstStartInside)
                    {
                        secondLine.SetStart(firstLine.StartPoint);
                        secondLine.SetAsCommonLined(false);
                        return true;
                    }
                    if (firstEndInside)
                    {
                        secondLine.SetStart(firstLine.EndPoint);
                        secondLine.SetAsCommonLined(false);
                        return true;
                    }
                }
                else if (secondEndInside)
                {
                    if (firstStartInside)
                    {
                        secondLine.SetEnd(firstLine.StartPoint);
                        secondLine.SetAsCommonLined(false);
                        return true;
                    }
                    if (firstEndInside)
                    {
                        secondLine.SetEnd(firstLine.EndPoint);
                        secondLine.SetAsCommonLined(false);
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// The absolute cross product is the point's distance from the infinite line times the
        /// line's length, so comparing it with length times tolerance tests for a distance below
        /// tolerance. A point near either endpoint returns true without setting isInside; otherwise
        /// the dot product must lie strictly between 0 and length squared. Example: line
        /// (0,0)-(10,0), point (5, 0.05) and tolerance 0.1 give cross 0.5 below 1 and dot 50 inside
        /// (0, 100), so isInside is set.
        /// </summary>
        private static bool IsPointOnLine(ManagedLine line, Point point, double tolerance, ref bool isInside)
        {
            double cross = CrossProduct(point.X, point.Y, line.GetStartPointX(), line.GetStartPointY(), line.GetEndPointX(), line.GetEndPointY());
            if (cross < 0.0)
            {
                cross *= -1.0;
            }
            double length = line.GetLength();
            double limit = length * tolerance;
            if (cross < limit)
            {
                if (line.StartPoint.DistToPoint(point) < tolerance)
                {
                    return true;
                }
                if (line.EndPoint.DistToPoint(point) < tolerance)
                {
                    return true;
                }
                double dx = line.GetEndPointX() - line.GetStartPointX();
                double dy = line.GetEndPointY() - line.GetStartPointY();
                double dot = dx * (point.X - line.GetStartPointX()) + dy * (point.Y - line.GetStartPointY());
                double squaredLength = length * length;

                if (dot > 0.0 && dot < squaredLength)
                {
                    isInside = true;
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Both endpoints of the first line must lie within tolerance of the infinite line through
        /// the second; where they sit along that line is left to IsPointOnLine.
        /// </summary>
        private static bool IsCollinear(ManagedLine firstLine, ManagedLine secondLine, double tolerance)
        {
            double startDistance = DistanceToLine(secondLine, firstLine.GetStartPointX(), firstLine.GetStartPointY());
            double endDistance = DistanceToLine(secondLine, firstLine.GetEndPointX(), firstLine.GetEndPointY());
            if (startDistance < tolerance && endDistance < tolerance)
            {
                return true;
            }
            return false;
        }
        private static double DistanceToLine(ManagedLine line, double x, double y)
        {
            return Math.Abs(CrossProduct(x, y, line.GetStartPointX(), line.GetStartPointY(), line.GetEndPointX(), line.GetEndPointY())) / line.GetLength();
        }
        /// <summary>
        /// Returns twice the signed area of the triangle formed by the point and the two endpoints;
        /// the sign depends on which side of the line the point lies.
        /// </summary>
        private static double CrossProduct(double x, double y, double startX, double startY, double endX, double endY)
        {
            return (x - endX) * (startY - endY) - (y - endY) * (startX - endX);
        }
        /// <summary>
        /// Flattens paths, polygons, shapes and groups into their lines. Arcs and circles add
        /// nothing, and a rectangle anywhere in an overlapping part throws.
        /// </summary>
        private static void CollectLines(ManagedGeometry geometry, List<ManagedLine> lines)
        {
            if (geometry is ManagedArc || geometry is ManagedCircle)
            {
                return;
            }
            if (geometry is ManagedLine)
            {
                lines.Add((ManagedLine)geometry);
                return;
            }
            if (geometry is ManagedRectangle)
            {
                throw new Exception("Not supporting rectangles currently");
            }
            if (geometry is ManagedPath)
            {
                foreach (ManagedGeometry member in (geometry as ManagedPath).Members)
                {
                    CollectLines(member, lines);
                }
            }
            else if (geometry is ManagedPolygon)
            {
                foreach (ManagedGeometry member2 in (geometry as ManagedPolygon).Members)
                {
                    CollectLines(member2, lines);
                }
            }
            else if (geometry is ManagedShape)
            {
                foreach (ManagedGeometry member3 in (geometry as ManagedShape).Members)
                {
                    CollectLines(member3, lines);
                }
            }
            else if (geometry is ManagedGroup)
            {
                foreach (ManagedGeometry member4 in (geometry as ManagedGroup).Members)
                {
                    CollectLines(member4, lines);
                }
            }
        }
    }
}
