/*
 * Turns the cut geometry of an imported drawing into parts with outer boundaries, holes and
 * attached markings. ImportParts drives the flow for each selected block. Duplicates are dropped,
 * hatches and arcs are flattened into line or arc segments through ConvertSpline, ConvertArc and
 * ConvertLinesToArcsOrLines, open pieces are joined into chains and closed into loops, and
 * CutMaterialAlgorithms nests the loops into parts. Secondary geometry and text are then attached
 * to the part that contains them or lies near them, before parts are named, sorted largest first
 * and given the file's quantity. The joining steps mutate a shared BlockGroup, so they must run
 * before nesting, and nesting must run before attachment.
 */
namespace PartEditing
{
    using AngleChoices;
    using App.CadControls;
    using App.Editing.Elements;
    using App.Geometry.Proximity;
    using App.Importing;
    using App.Nesting;
    using App.Resources;
    using CnsPartRotation;
    using Geometry;
    using Import;
    using Resources;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Threading;

    internal static class PartBuilder
    {
        /// <summary>
        /// Builds a PartsModel from every block selected by the import's layer settings. The
        /// cancellation token is checked between steps, so a cancelled import throws
        /// OperationCanceledException instead of returning a partial model. Parts from all blocks
        /// are pooled before sorting, so the final order is by outer area across the whole file,
        /// not per block.
        /// </summary>
        internal static PartsModel ImportParts(ImportFile importFile, CancellationToken cancellationToken)
        {
            PartsModel model = new PartsModel();
            List<Part2> parts = new List<Part2>();
            bool isRigid = false;
            // Holds the candidate frame loop for disabled blocks. It is declared outside the block
            // loop, so it keeps its value from one block to the next, and it is the loop whose
            // primitives move to unused geometry at the end.
            ClosedLoop item = null;
            Layer2 layerConversionModel = importFile.ImportModel;
            List<ImportBlock> blocks = new List<ImportBlock>();
            // With separate import, each layer selection is its own block, plus one extra block
            // from the direct cut selection. Otherwise a single recursive selection forms one
            // block, and all its loops are nested together.
            if (importFile.ImportBlockSeparately)
            {
                blocks.AddRange(layerConversionModel.GetLayerSelections(importFile.LayerSettings));
                blocks.Add(layerConversionModel.GetCutSelectionDirect(importFile.LayerSettings));
            }
            else
            {
                blocks.Add(layerConversionModel.GetCutSelectionRecursive(importFile.LayerSettings));
            }
            foreach (ImportBlock block in blocks)
            {
                BlockGroup objects = new BlockGroup();
                // Removes repeated entities, path segments and closed loops from the primary layer
                // before any of them are copied into chains or loops.
                RemoveDublicateFromModel(block.Primary);
                List<Part2> list;
                // Hatch entries are flattened into segments: closed results become loops and open
                // ones become chains. Results with no segments are dropped, so empty polygons
                // never reach nesting.
                foreach (ArcSegment2 spline in block.Primary.Hatches)
                {
                    DrawingEntity obj2 = ConvertSpline(spline);
                    if (obj2 is Polygon)
                    {
                        Polygon polygon = obj2 as Polygon;
                        if (polygon.Edges.Count > 0)
                        {
                            objects.Loops.Add(polygon);
                        }
                    }
                    else if (obj2 is OpenPath)
                    {
                        OpenPath loop = obj2 as OpenPath;
                        if (loop.Segments.Count > 0)
                        {
                            objects.Chains.Add(new Chain(loop));
                        }
                    }
                    cancellationToken.ThrowIfCancellationRequested();
                }
                // Arcs take the same split: a sweep whose sampled ends meet becomes a loop,
                // otherwise a chain.
                foreach (Arc arc in block.Primary.Arcs)
                {
                    DrawingEntity obj3 = ConvertArc(arc);
                    if (obj3 is Polygon)
                    {
                        Polygon polygon2 = obj3 as Polygon;
                        if (polygon2.Edges.Count > 0)
                        {
                            objects.Loops.Add(polygon2);
                        }
                    }
                    else if (obj3 is OpenPath)
                    {
                        OpenPath loop2 = obj3 as OpenPath;
                        if (loop2.Segments.Count > 0)
                        {
                            objects.Chains.Add(new Chain(loop2));
                        }
                    }
                    cancellationToken.ThrowIfCancellationRequested();
                }
                // Each straight entity starts as its own one-segment chain; the joining pass later
                // merges chains whose ends meet.
                foreach (Segment line in block.Primary.Entities)
                {
                    objects.Chains.Add(new Chain(line.Clone()));
                }
                foreach (OpenPath loop3 in block.Primary.OpenPaths)
                {
                    objects.Chains.Add(new Chain(loop3.Clone()));
                }
                // Closed loops from the primary layer go straight to the loop list. A Polygon with
                // negative signed area is reversed, so polygons entering nesting have non-negative
                // area, the same orientation that ConvertSpline, ConvertArc and the closing pass
                // produce.
                foreach (ClosedLoop list5 in block.Primary.Leaders)
                {
                    ClosedLoop list7 = list5.Clone();
                    if (list7 is Polygon)
                    {
                        Polygon line2 = list7 as Polygon;
                        if (line2.Area() < 0.0)
                        {
                            line2.Reverse();
                        }
                    }
                    objects.Loops.Add(list7);
                }
                cancellationToken.ThrowIfCancellationRequested();
                // Joins chains end to end and turns the ones that close into polygons. Whatever
                // stays open remains in objects.Chains and later goes to unused geometry.
                CombineNonClosedLoopObjects(objects, cancellationToken);
                // Only disabled blocks look for a frame. The frame is the largest loop, and it is
                // kept only if it is a four-edge polygon whose straight edges are axis-aligned.
                if (!block.IsEnabled)
                {
                    double num = 0.0;
                    // Scans from the end with a strict greater-than starting at zero. A loop
                    // therefore needs positive area to be picked, and among equal areas the one
                    // with the highest index wins.
                    for (int i = objects.Loops.Count - 1; i > -1; i--)
                    {
                        ClosedLoop list8 = objects.Loops[i];
                        double num2 = list8.Area();
                        if (num2 > num)
                        {
                            num = num2;
                            item = list8;
                        }
                    }
                    if (item != null)
                    {
                        if (item is Polygon)
                        {
                            Polygon line3 = item as Polygon;
                            if (line3.Edges.Count == 4)
                            {
                                bool isRectangle = true;
                                // Each straight edge must be nearly horizontal or nearly vertical:
                                // dx below length/500 or dy at most length/500. An edge from (0,0)
                                // to (100,0.1) has dx=100 and dy=0.1 against a limit of about 0.2,
                                // so it passes. From (0,0) to (100,1), dy=1 exceeds the limit and
                                // the loop is rejected. Edges that are not LineSegment2 are not
                                // checked.
                                for (int j = 0; j < 4; j++)
                                {
                                    if (line3.Edges[j] is LineSegment2)
                                    {
                                        LineSegment2 line4 = line3.Edges[j] as LineSegment2;
                                        double num7 = Math.Abs(line4.Start.X - line4.End.X);
                                        double num5 = Math.Abs(line4.Start.Y - line4.End.Y);
                                        double num6 = Math.Sqrt((num7 * num7) + (num5 * num5)) / 500.0;
                                        if (!(num7 < num6) && !(num5 <= num6))
                                        {
                                            isRectangle = false;
                                            break;
                                        }
                                    }
                                }
                                if (!isRectangle)
                                {
                                    item = null;
                                }
                            }
                            else
                            {
                                item = null;
                            }
                        }
                        else
                        {
                            item = null;
                        }
                    }
                }
                // Nests the loops into parts. The out flag reports whether the frame in item was
                // removed as a surrounding rigid rectangle. The flag is overwritten for each
                // block, so the value used after the loop is the last block's.
                list = CutMaterialAlgorithms(objects, item, cancellationToken, out isRigid);
                cancellationToken.ThrowIfCancellationRequested();
                // Attaches secondary geometry to this block's parts only. This must come after
                // nesting, because attachment tests against each part's outer loop.
                AddToPartOrUnusedGeometry(block.Secondary, list, cancellationToken);
                foreach (Chain current in objects.Chains)
                {
                    model.UnusedGeometry.AddRange(current.Segments);
                }
                // Enabled blocks name their parts from the block label. A single part gets the
                // label as is; several parts get label_1, label_2 and so on, in nesting order.
                // Parts of disabled blocks stay unnamed here and are named from the file later.
                if (block.IsEnabled)
                {
                    int num3 = 1;
                    foreach (Part2 part in list)
                    {
                        if (list.Count == 1)
                        {
                            part.Name = block.Label;
                        }
                        else
                        {
                            part.Name = block.Label + "_" + num3;
                        }
                        num3++;
                    }
                }
                parts.AddRange(list);
            }
            // Sorts by outer area, largest first, across all blocks.
            parts.Sort(new PartSizeComparer());
            // Runs after sorting, so the (2), (3) suffixes given to unnamed parts follow size
            // order.
            AddProjectSpecificInformationToParts(parts, importFile);
            foreach (Part2 part2 in parts)
            {
                part2.Quantity = importFile.Quantity;
            }
            model.SettingsUsedToImport = importFile.LayerSettings.Clone();
            model.Parts.AddRange(parts);
            // When the frame was removed, its primitives become unused geometry, and every part
            // except the first, largest one is deselected.
            if (isRigid)
            {
                model.UnusedGeometry.AddRange(item.GetPrimitives());
                for (int k = 1; k < model.Parts.Count; k++)
                {
                    model.Parts[k].IsSelected = false;
                }
            }
            cancellationToken.ThrowIfCancellationRequested();
            return model;
        }

        /// <summary>
        /// Removes later copies pairwise in O(n²). For each item, every later item that IsSameAs
        /// reports equal is removed. The inner index steps back after RemoveAt, so the item that
        /// slid into that slot is still checked. The first occurrence always survives.
        /// </summary>
        private static void RemoveDublicateFromModel(Layer2 model)
        {
            for (int i = 0; i < model.Entities.Count; i++)
            {
                Segment line = model.Entities[i];
                for (int j = i + 1; j < model.Entities.Count; j++)
                {
                    Segment line2 = model.Entities[j];
                    if (line.IsSameAs(line2))
                    {
                        model.Entities.RemoveAt(j);
                        j--;
                    }
                }
            }
            // Open paths are cleaned only within themselves; identical segments in two different
            // paths are both kept.
            foreach (OpenPath loop in model.OpenPaths)
            {
                for (int k = 0; k < loop.Segments.Count; k++)
                {
                    Segment primitive = loop.Segments[k];
                    for (int m = k + 1; m < loop.Segments.Count; m++)
                    {
                        Segment primitive2 = loop.Segments[m];
                        if (primitive.IsSameAs(primitive2))
                        {
                            loop.Segments.RemoveAt(m);
                            m--;
                        }
                    }
                }
            }
            // Closed loops get the same first-wins removal across the whole Leaders list.
            for (int i = 0; i < model.Leaders.Count; i++)
            {
                ClosedLoop list = model.Leaders[i];
                for (int n = i + 1; n < model.Leaders.Count; n++)
                {
                    ClosedLoop list2 = model.Leaders[n];
                    if (list.IsSameAs(list2))
                    {
                        model.Leaders.RemoveAt(n);
                        n--;
                    }
                }
            }
        }

        /// <summary>
        /// Stamps every part with the source file name and names the parts that are still unnamed.
        /// Names come from the file name without its last extension and from the first line of each
        /// attached text.
        /// </summary>
        private static void AddProjectSpecificInformationToParts(List<Part2> parts, ImportFile currentImportFile)
        {
            string source = "";
            // For "bracket.dxf" the base is "bracket"; for "a.b.dxf" it is "a.b"; a name with no
            // dot is used whole.
            int length = currentImportFile.FileName.LastIndexOf('.');
            if (length < 0)
            {
                source = currentImportFile.FileName;
            }
            else
            {
                source = currentImportFile.FileName.Substring(0, length);
            }
            // Counts unnamed parts per base name. The key is always the same base, so the first
            // unnamed part gets "bracket", the second "bracket(2)" and the third "bracket(3)".
            Dictionary<string, int> dictionary = new Dictionary<string, int>();
            using (List<Part2>.Enumerator enumerator = parts.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    Part2 current = enumerator.Current;
                    current.SourceFile = currentImportFile.FileName;
                    if (string.IsNullOrEmpty(current.Name))
                    {
                        List<string> labels = new List<string>();
                        foreach (DrawingEntity item in current.AttachedItems)
                        {
                            if (item is Text)
                            {
                                Text text = item as Text;
                                labels.Add(text.Lines[0]);
                            }
                        }
                        string key = source;
                        string str3 = "";
                        if (dictionary.ContainsKey(key))
                        {
                            dictionary[key] = dictionary[key] + 1;
                            str3 = "(" + dictionary[key].ToString(CultureInfo.InvariantCulture) + ")";
                        }
                        else
                        {
                            dictionary.Add(key, 1);
                        }
                        // The default option puts the file-based name first, so it becomes Name.
                        // NameAndLayer appends it, so Name is the first attached text line when
                        // there is any text, and the file-based name otherwise. Labels keeps all
                        // candidates.
                        if (currentImportFile.PartNameType == default(ImportFile.PartNameOption))
                        {
                            labels.Insert(0, key + str3);
                        }
                        else if (currentImportFile.PartNameType == ImportFile.PartNameOption.NameAndLayer)
                        {
                            labels.Add(key + str3);
                        }
                        else if (currentImportFile.PartNameType == ImportFile.PartNameOption.Custom)
                        {
                            throw new NotImplementedException("Block naming not implemented");
                        }
                        current.Name = labels[0];
                        current.Labels = labels;
                    }
                }
            }
        }

        /// <summary>
        /// Attaches the secondary layer's points, segments, open paths, closed loops and texts to
        /// parts. Each item goes to the first part, in list order, whose outer loop has a positive
        /// winding number around one of the item's sample points. Failing that, it goes to the
        /// first part within 1.0 of a sample point. Items that match no part stay in the layer and
        /// are not added to any part or to the model.
        /// </summary>
        private static void AddToPartOrUnusedGeometry(Layer2 layerConversionModel, List<Part2> parts, CancellationToken cancellationToken)
        {
            // Hatches and arcs are converted first and pushed into Leaders or OpenPaths, and their
            // source lists are then cleared. The loops below therefore handle them as ordinary
            // closed loops or open paths. This mutates the layer passed in.
            foreach (ArcSegment2 spline in layerConversionModel.Hatches)
            {
                DrawingEntity obj2 = ConvertSpline(spline);
                if (obj2 is Polygon)
                {
                    Polygon line = obj2 as Polygon;
                    if (line.Edges.Count > 0)
                    {
                        layerConversionModel.Leaders.Add(line);
                    }
                }
                else if (obj2 is OpenPath)
                {
                    OpenPath loop = obj2 as OpenPath;
                    if (loop.Segments.Count > 0)
                    {
                        layerConversionModel.OpenPaths.Add(loop);
                    }
                }
                cancellationToken.ThrowIfCancellationRequested();
            }
            layerConversionModel.Hatches.Clear();
            foreach (Arc arc in layerConversionModel.Arcs)
            {
                DrawingEntity obj3 = ConvertArc(arc);
                if (obj3 is Polygon)
                {
                    Polygon line2 = obj3 as Polygon;
                    if (line2.Edges.Count > 0)
                    {
                        layerConversionModel.Leaders.Add(line2);
                    }
                }
                else if (obj3 is OpenPath)
                {
                    OpenPath loop2 = obj3 as OpenPath;
                    if (loop2.Segments.Count > 0)
                    {
                        layerConversionModel.OpenPaths.Add(loop2);
                    }
                }
                cancellationToken.ThrowIfCancellationRequested();
            }
            layerConversionModel.Arcs.Clear();
            // Containment is checked against every part before any proximity test, so a point
            // inside one part is never attached to another part that only lies near it.
            foreach (Point2 item in layerConversionModel.Points)
            {
                bool flag = false;
                foreach (Part2 part in parts)
                {
                    if (RegionContainment.WindingNumber(part.ExternalLoop, item, false) > 0)
                    {
                        flag = true;
                        part.AttachedItems.Add(item);
                        break;
                    }
                    cancellationToken.ThrowIfCancellationRequested();
                }
                if (!flag)
                {
                    foreach (Part2 part2 in parts)
                    {
                        if (ProximityTests.IsNearRegion(part2, item, 1.0))
                        {
                            flag = true;
                            part2.AttachedItems.Add(item);
                            break;
                        }
                    }
                    cancellationToken.ThrowIfCancellationRequested();
                }
            }
            // A segment is tested at its start, end and midpoint; any one of them inside a part is
            // enough.
            foreach (Segment primitive in layerConversionModel.Entities)
            {
                bool flag2 = false;
                Point2 middle = primitive.MidPoint();
                foreach (Part2 part3 in parts)
                {
                    if ((RegionContainment.WindingNumber(part3.ExternalLoop, primitive.Start, false) > 0) || (RegionContainment.WindingNumber(part3.ExternalLoop, primitive.End, false) > 0) || (RegionContainment.WindingNumber(part3.ExternalLoop, middle, false) > 0))
                    {
                        flag2 = true;
                        part3.AttachedItems.Add(primitive);
                        break;
                    }
                    cancellationToken.ThrowIfCancellationRequested();
                }
                if (!flag2)
                {
                    foreach (Part2 part4 in parts)
                    {
                        if (ProximityTests.IsNearRegion(part4, primitive.Start, 1.0) || ProximityTests.IsNearRegion(part4, primitive.End, 1.0) || ProximityTests.IsNearRegion(part4, middle, 1.0))
                        {
                            flag2 = true;
                            part4.AttachedItems.Add(primitive);
                            break;
                        }
                    }
                    cancellationToken.ThrowIfCancellationRequested();
                }
            }
            foreach (OpenPath loop3 in layerConversionModel.OpenPaths)
            {
                // Samples the path's first start, its last end and a middle point. The middle
                // point is the midpoint of a lone segment, or else the start of segment Count/2,
                // e.g. segment 2 of a five-segment path.
                Point2 primitive2 = loop3.Segments[0].Start;
                Point2 primitive3 = loop3.Segments[loop3.Segments.Count - 1].End;
                Point2 primitive4 = null;
                if (loop3.Segments.Count < 2)
                {
                    primitive4 = loop3.Segments[0].MidPoint();
                }
                else
                {
                    primitive4 = loop3.Segments[loop3.Segments.Count / 2].Start;
                }
                bool flag3 = false;
                foreach (Part2 part5 in parts)
                {
                    if ((RegionContainment.WindingNumber(part5.ExternalLoop, primitive2, false) > 0) || (RegionContainment.WindingNumber(part5.ExternalLoop, primitive3, false) > 0) || (RegionContainment.WindingNumber(part5.ExternalLoop, primitive4, false) > 0))
                    {
                        part5.AttachedItems.Add(loop3);
                        flag3 = true;
                        break;
                    }
                    cancellationToken.ThrowIfCancellationRequested();
                }
                if (!flag3)
                {
                    foreach (Part2 part6 in parts)
                    {
                        if (ProximityTests.IsNearRegion(part6, primitive2, 1.0) || ProximityTests.IsNearRegion(part6, primitive3, 1.0) || ProximityTests.IsNearRegion(part6, primitive4, 1.0))
                        {
                            part6.AttachedItems.Add(loop3);
                            flag3 = true;
                            break;
                        }
                    }
                    cancellationToken.ThrowIfCancellationRequested();
                }
            }
            // A circle is tested by its centre and a polygon by each edge's start vertex. Other
            // loop types yield no points and are never attached.
            foreach (ClosedLoop list2 in layerConversionModel.Leaders)
            {
                List<Point2> list3 = new List<Point2>();
                if (list2 is Circle)
                {
                    list3.Add((list2 as Circle).Center);
                }
                else if (list2 is Polygon)
                {
                    foreach (Segment primitive5 in (list2 as Polygon).Edges)
                    {
                        list3.Add(primitive5.Start);
                    }
                }
                bool attached = false;
                foreach (Part2 part7 in parts)
                {
                    foreach (Point2 point in list3)
                    {
                        if (RegionContainment.WindingNumber(part7.ExternalLoop, point, false) > 0)
                        {
                            part7.AttachedItems.Add(list2);
                            attached = true;
                            break;
                        }
                        cancellationToken.ThrowIfCancellationRequested();
                    }
                    if (attached)
                    {
                        break;
                    }
                }
                if (!attached)
                {
                    foreach (Part2 part8 in parts)
                    {
                        foreach (Point2 point2 in list3)
                        {
                            if (ProximityTests.IsNearRegion(part8, point2, 1.0))
                            {
                                part8.AttachedItems.Add(list2);
                                attached = true;
                                break;
                            }
                            cancellationToken.ThrowIfCancellationRequested();
                        }
                        if (attached)
                        {
                            break;
                        }
                    }
                }
            }
            // Text is first tested with IsInsideRegion against the whole part, then by the
            // proximity of its insertion point within 1.0.
            foreach (Text text in layerConversionModel.Texts)
            {
                bool flag4 = false;
                foreach (Part2 part9 in parts)
                {
                    if (RegionContainment.IsInsideRegion(part9, text.InsertionPoint) > 0)
                    {
                        part9.AttachedItems.Add(text);
                        flag4 = true;
                        break;
                    }
                    cancellationToken.ThrowIfCancellationRequested();
                }
                if (!flag4)
                {
                    foreach (Part2 part10 in parts)
                    {
                        if (ProximityTests.IsNearRegion(part10, text.InsertionPoint, 1.0))
                        {
                            part10.AttachedItems.Add(text);
                            flag4 = true;
                            break;
                        }
                        cancellationToken.ThrowIfCancellationRequested();
                        // Inside the proximity loop, each part not within 1.0 also gets a winding
                        // test on a Point2 built from the insertion point, the text height and
                        // Rotation plus π/2. The stored Rotation is reduced by one full turn when
                        // it is at least 2π, after rotateAngle has already been taken from the
                        // unreduced value.
                        double rotateAngle = text.Rotation + 1.5707963267948966;
                        if (text.Rotation >= 6.2831853071795862)
                        {
                            text.Rotation -= 6.2831853071795862;
                        }
                        if (RegionContainment.WindingNumber(part10.ExternalLoop, new Point2(text.InsertionPoint.X, text.InsertionPoint.Y, text.Height, rotateAngle), false) > 0)
                        {
                            part10.AttachedItems.Add(text);
                            flag4 = true;
                            break;
                        }
                        cancellationToken.ThrowIfCancellationRequested();
                    }
                }
            }
        }

        /// <summary>
        /// Flattens a curve into a Polygon when it is closed, or an OpenPath otherwise. Layer, line
        /// type and colour are copied onto each segment and onto the container, and every entity
        /// gets its own Colour instance. Sampling density comes from the import settings, and the
        /// samples are then refitted into as few lines or arcs as the tolerance allows.
        /// </summary>
        public static DrawingEntity ConvertSpline(ArcSegment2 arc)
        {
            CurveFitter algorithms = new CurveFitter();
            double num = Settings.Import.SplineConversionLinesPerUnit;
            double num2 = Settings.Import.SplineConversionTolerance;
            bool arcs = Settings.Import.SplineConversionUseArcs;
            double sum = 0.0;
            List<Vertex2> list = algorithms.SampleCurveAdaptive(arc, num, out sum);
            // An empty sample falls back to the curve's end points, so the result is straight
            // segments between those points.
            if (list.Count == 0)
            {
                foreach (Vertex2 point in arc.Endpoints)
                {
                    list.Add(new Vertex2(point.X, point.Y, point.Z));
                }
            }
            // A curve whose sampler total is under 200 uses a tolerance of at most 0.001. A
            // setting of 0.01 drops to 0.001, and a setting already below 0.001 is kept.
            if (sum < 200.0)
            {
                num2 = Math.Min(num2, 0.001);
            }
            // The tolerance is squared because that is the form ConvertLinesToArcsOrLines compares
            // against: 0.001 becomes 1e-6.
            List<Segment> primitiveList = ConvertLinesToArcsOrLines(list, num2 * num2, arcs);
            if (arc.IsClosed)
            {
                Polygon line = new Polygon();
                foreach (Segment primitive2 in primitiveList)
                {
                    primitive2.LayerName = arc.LayerName;
                    primitive2.LineType = arc.LineType;
                    primitive2.Color = new Colour(arc.Color.Alpha, arc.Color.Red, arc.Color.Green, arc.Color.Blue);
                    line.AddSegment(primitive2);
                }
                // Negative signed area is reversed, so the polygon's area is non-negative, the
                // same orientation the other loop builders use.
                if (line.Area() < 0.0)
                {
                    line.Reverse();
                }
                line.LayerName = arc.LayerName;
                line.LineType = arc.LineType;
                line.Color = new Colour(arc.Color.Alpha, arc.Color.Red, arc.Color.Green, arc.Color.Blue);
                return line;
            }
            {
                OpenPath loop = new OpenPath();
                foreach (Segment primitive3 in primitiveList)
                {
                    primitive3.LayerName = arc.LayerName;
                    primitive3.LineType = arc.LineType;
                    primitive3.Color = new Colour(arc.Color.Alpha, arc.Color.Red, arc.Color.Green, arc.Color.Blue);
                    loop.AddEntity(primitive3);
                }
                loop.LayerName = arc.LayerName;
                loop.LineType = arc.LineType;
                loop.Color = new Colour(arc.Color.Alpha, arc.Color.Red, arc.Color.Green, arc.Color.Blue);
                return loop;
            }
        }

        /// <summary>
        /// Joins consecutive control points with straight segments at Z=0. n points give n-1
        /// segments, and fewer than two points give an empty path. Segments keep the source alpha
        /// but are coloured red, while the path itself takes the source colour.
        /// </summary>
        public static DrawingEntity ConvertPolylineToLines(ArcSegment2 ellipse)
        {
            OpenPath loop = new OpenPath();
            for (int i = 0; i < (ellipse.ControlPoints.Count - 1); i++)
            {
                LineSegment2 line = new LineSegment2(ellipse.ControlPoints[i].X, ellipse.ControlPoints[i].Y, 0.0, ellipse.ControlPoints[i + 1].X, ellipse.ControlPoints[i + 1].Y, 0.0);
                line.LayerName = ellipse.LayerName;
                line.LineType = ellipse.LineType;
                line.Color = new Colour(ellipse.Color.Alpha, 0xff, 0, 0);
                loop.AddEntity(line);
            }
            loop.LayerName = ellipse.LayerName;
            loop.LineType = ellipse.LineType;
            loop.Color = new Colour(ellipse.Color.Alpha, ellipse.Color.Red, ellipse.Color.Green, ellipse.Color.Blue);
            return loop;
        }

        /// <summary>
        /// Approximates an elliptical arc by sampling it, then refits the samples the same way
        /// ConvertSpline does. The result is a Polygon when the sampled ends meet within the
        /// conversion tolerance, otherwise an OpenPath.
        /// </summary>
        public static DrawingEntity ConvertArc(Arc arc)
        {
            double arcConversionTolerance = Settings.Import.SplineConversionTolerance;
            bool arcs = Settings.Import.SplineConversionUseArcs;
            List<Vertex2> points = new List<Vertex2>();
            // Steps one degree, in radians, from SweepAngle up to but not including FullTurn,
            // placing points at RadiusX·cos and RadiusY·sin about the centre. If SweepAngle is not
            // below FullTurn, no samples are taken here.
            double num2 = 0.017453292519943295;
            double start = arc.SweepAngle;
            double num4 = arc.FullTurn;
            while (start < num4)
            {
                double d = arc.Center.X + (arc.RadiusX * Math.Cos(start));
                double num7 = arc.Center.Y + (arc.RadiusY * Math.Sin(start));
                points.Add(new Vertex2(d, num7, 0.0));
                start += num2;
            }
            // The exact end angle is always appended, so the last step can be shorter than a
            // degree. When this is the only point, the refit returns no segments and callers drop
            // the empty result.
            double num10 = arc.Center.X + (arc.RadiusX * Math.Cos(num4));
            double num8 = arc.Center.Y + (arc.RadiusY * Math.Sin(num4));
            Vertex2 item = new Vertex2(num10, num8, 0.0);
            points.Add(item);
            // Computes the polyline length of the samples. Under 200, the tolerance is set to
            // 0.001 outright, replacing the setting rather than taking the smaller value as
            // ConvertSpline does.
            double num9 = 0.0;
            for (int i = 0; i < (points.Count - 1); i++)
            {
                num9 += points[i].Distance2D(points[i + 1]);
            }
            bool flag = false;
            // If the end point and the first sample lie within tolerance, the end is snapped onto
            // the first sample so the polygon closes exactly. A sweep from 0 to 2π gives about 360
            // samples plus an end point that lands on the first.
            if (points[0].DistanceTo(item) < arcConversionTolerance)
            {
                item.X = points[0].X;
                item.Y = points[0].Y;
                flag = true;
            }
            if (num9 < 200.0)
            {
                arcConversionTolerance = 0.001;
            }
            List<Segment> primitiveList = ConvertLinesToArcsOrLines(points, arcConversionTolerance * arcConversionTolerance, arcs);
            if (flag)
            {
                Polygon line = new Polygon();
                foreach (Segment primitive2 in primitiveList)
                {
                    primitive2.LayerName = arc.LayerName;
                    primitive2.LineType = arc.LineType;
                    primitive2.Color = new Colour(arc.Color.Alpha, arc.Color.Red, arc.Color.Green, arc.Color.Blue);
                    line.AddSegment(primitive2);
                }
                if (line.Area() < 0.0)
                {
                    line.Reverse();
                }
                // CollectPoint is called with the centre and StartAngle only when StartAngle is
                // non-zero.
                if (arc.StartAngle != 0.0)
                {
                    line.CollectPoint(arc.Center.X, arc.Center.Y, arc.StartAngle);
                }
                line.LayerName = arc.LayerName;
                line.LineType = arc.LineType;
                line.Color = new Colour(arc.Color.Alpha, arc.Color.Red, arc.Color.Green, arc.Color.Blue);
                return line;
            }
            {
                OpenPath loop = new OpenPath();
                foreach (Segment primitive3 in primitiveList)
                {
                    primitive3.LayerName = arc.LayerName;
                    primitive3.LineType = arc.LineType;
                    primitive3.Color = new Colour(arc.Color.Alpha, arc.Color.Red, arc.Color.Green, arc.Color.Blue);
                    loop.AddEntity(primitive3);
                }
                if (arc.StartAngle != 0.0)
                {
                    loop.CollectPoint(arc.Center.X, arc.Center.Y, arc.StartAngle);
                }
                loop.LayerName = arc.LayerName;
                loop.LineType = arc.LineType;
                loop.Color = new Colour(arc.Color.Alpha, arc.Color.Red, arc.Color.Green, arc.Color.Blue);
                return loop;
            }
        }

        /// <summary>
        /// Fits segments greedily. A window starting at startIndex grows one point at a time while
        /// a single line, or failing that a three-point arc, keeps every interior point within
        /// tolerance. When neither fits, the segment fitted to the previous, shorter window is
        /// emitted and a new window starts at that window's last point. A marked point ends the
        /// current segment there. A single point gives an empty list.
        /// </summary>
        private static List<Segment> ConvertLinesToArcsOrLines(List<Vertex2> points, double toleranceSquared, bool useArcs = true)
        {
            List<Segment> result = new List<Segment>();
            int startIndex = 0;
            int endIndex = 1;
            int lastIndex = points.Count - 1;
            Segment current = null;
            bool fitsLine = true;
            bool fitsArc = true;
            // Example: with A, B and C nearly collinear and D off the line, A–B fits and A–C fits
            // because B is close, but A–D fails the line test. If no arc from A through B or C to
            // D fits either, line A–C is emitted and the next window is C–D.
            while (startIndex != lastIndex)
            {
                List<Vertex2> window = new List<Vertex2>();
                for (int i = startIndex; i <= endIndex; i++)
                {
                    window.Add(points[i]);
                }
                int last = window.Count - 1;
                bool isBreakPoint = window[last].isMarked;
                // Once the line test fails for a window, it is not retried while that window keeps
                // growing; a longer window only gets arc attempts until it is emitted.
                if (fitsLine)
                {
                    LineSegment2 line = new LineSegment2(window[0].X, window[0].Y, 0.0, window[last].X, window[last].Y, 0.0);
                    for (int i = 1; i < last; i++)
                    {
                        if (!(line.DistanceTo(new Point2(window[i].X, window[i].Y, 0.0), true) <= toleranceSquared))
                        {
                            fitsLine = false;
                            break;
                        }
                    }
                    if (fitsLine)
                    {
                        current = line;
                    }
                }
                // Arcs need at least one interior point. Each interior point in turn serves as the
                // arc's middle point, and the first arc that keeps all interior points within
                // tolerance is taken.
                if (useArcs && !fitsLine && window.Count > 2)
                {
                    for (int middle = 1; middle < last; middle++)
                    {
                        fitsArc = true;
                        ArcPrimitive arc = new ArcPrimitive(window[0].X, window[0].Y, window[0].Z, window[middle].X, window[middle].Y, window[middle].Z, window[last].X, window[last].Y, window[last].Z);
                        // An arc sweeping more than 2π − 0.1 in either direction stops the whole
                        // arc search for this window, not just this middle point.
                        if (arc.OffsetAngle > 6.183185307179587 || !(arc.OffsetAngle >= -6.183185307179587))
                        {
                            fitsArc = false;
                            break;
                        }
                        // A NaN radius, or one of 1e8 or more, counts as no arc; points on a
                        // straight line give such a radius.
                        if (!double.IsNaN(arc.Radius) && arc.Radius < 1e+08)
                        {
                            for (int i = 1; i < last; i++)
                            {
                                if (!(arc.DistanceTo(window[i], true) <= toleranceSquared))
                                {
                                    fitsArc = false;
                                    break;
                                }
                            }
                        }
                        else
                        {
                            fitsArc = false;
                        }
                        if (fitsArc)
                        {
                            current = arc;
                            break;
                        }
                    }
                }
                else
                {
                    fitsArc = false;
                }
                if (!fitsLine && !fitsArc)
                {
                    // startIndex moves back to endIndex-1, the last point the emitted segment
                    // reached, so consecutive segments share that vertex. endIndex is kept, which
                    // makes the next window two points, and a line always fits two points.
                    result.Add(current);
                    startIndex = endIndex - 1;
                    fitsLine = true;
                    fitsArc = true;
                    current = null;
                }
                else if (isBreakPoint)
                {
                    // A marked point closes the segment at itself even if the window could keep
                    // growing, so that vertex survives in the output.
                    result.Add(current);
                    startIndex = endIndex;
                    endIndex = startIndex + 1;
                    fitsLine = true;
                    fitsArc = true;
                    current = null;
                }
                else
                {
                    // When the window reaches past the last point, the current fit is emitted and
                    // fitting ends.
                    endIndex++;
                    if (endIndex == points.Count)
                    {
                        result.Add(current);
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Runs five joining passes with squared tolerances 0.0001, 0.001, 0.01, 0.1 and 1.0, which
        /// allow end gaps up to about 0.01, 0.032, 0.1, 0.32 and 1.0. The closest ends are
        /// therefore joined before looser matches. Each pass is followed by closing chains whose
        /// own ends lie within a squared distance of 1.1, about 1.05.
        /// </summary>
        private static void CombineNonClosedLoopObjects(BlockGroup filteredObjects, CancellationToken cancellationToken)
        {
            double num = 0.0001;
            double num2 = 1.1;
            while (num <= num2)
            {
                ConnectLinesWithUseOfTolerance(filteredObjects, num, cancellationToken);
                ConnectLinesAndMakeClosedLoopObjects(filteredObjects, num2, cancellationToken);
                num *= 10.0;
            }
        }

        /// <summary>
        /// For each chain i, every other chain j is tried against i's end and then against i's
        /// start, using whichever end of j is nearer. On a match, j's end is snapped onto i's point
        /// and both chains are oriented so that i's end meets j's start. j's segments are then
        /// appended to i and j is removed. The scan of j restarts from 0 after each merge, because
        /// i's end has moved.
        /// </summary>
        private static void ConnectLinesWithUseOfTolerance(BlockGroup filteredObjects, double tolerance, CancellationToken cancellationToken)
        {
            for (int i = 0; i < filteredObjects.Chains.Count; i++)
            {
                cancellationToken.ThrowIfCancellationRequested();
                Chain loop = filteredObjects.Chains[i];
                for (int j = 0; j < filteredObjects.Chains.Count; j++)
                {
                    cancellationToken.ThrowIfCancellationRequested();
                    if (j != i)
                    {
                        Chain loop2 = filteredObjects.Chains[j];
                        double val = loop.End.SquaredDistanceTo(loop2.Start);
                        double num3 = loop.End.SquaredDistanceTo(loop2.End);
                        if (val < num3)
                        {
                            if (val < tolerance)
                            {
                                if (val != 0.0)
                                {
                                    // Snapping through Chain.Start rewrites the start point of j's
                                    // first segment, so the joined ends coincide exactly.
                                    loop2.Start = loop.End.Clone();
                                }
                                loop.Segments.AddRange(loop2.Segments);
                                filteredObjects.Chains.RemoveAt(j);
                                // Removing an entry before i shifts i's chain down one slot; the
                                // decrement keeps i on the same chain.
                                if (j < i)
                                {
                                    i--;
                                }
                                j = -1;
                                continue;
                            }
                        }
                        else if (num3 < tolerance)
                        {
                            if (num3 != 0.0)
                            {
                                loop2.End = loop.End.Clone();
                            }
                            loop2.ReverseChain();
                            loop.Segments.AddRange(loop2.Segments);
                            filteredObjects.Chains.RemoveAt(j);
                            if (j < i)
                            {
                                i--;
                            }
                            j = -1;
                            continue;
                        }
                        // Reached when i's end matched nothing within tolerance. Reversing i turns
                        // its start into its end, so j's segments can still be appended at the
                        // back.
                        double num4 = loop.Start.SquaredDistanceTo(loop2.Start);
                        double num5 = loop.Start.SquaredDistanceTo(loop2.End);
                        if (num4 < num5)
                        {
                            if (num4 < tolerance)
                            {
                                if (num4 != 0.0)
                                {
                                    loop2.Start = loop.Start.Clone();
                                }
                                loop.ReverseChain();
                                loop.Segments.AddRange(loop2.Segments);
                                filteredObjects.Chains.RemoveAt(j);
                                if (j < i)
                                {
                                    i--;
                                }
                                j = -1;
                            }
                        }
                        else if (num5 < tolerance)
                        {
                            if (num5 != 0.0)
                            {
                                loop2.End = loop.Start.Clone();
                            }
                            // Both chains are reversed: i so that its old start is at the end, and
                            // j so that its old end, now snapped onto that point, leads.
                            loop.ReverseChain();
                            loop2.ReverseChain();
                            loop.Segments.AddRange(loop2.Segments);
                            filteredObjects.Chains.RemoveAt(j);
                            if (j < i)
                            {
                                i--;
                            }
                            j = -1;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Walks backwards so RemoveAt does not skip a chain. Only chains of two or more segments
        /// are closed; a lone segment stays open even if its ends meet.
        /// </summary>
        private static void ConnectLinesAndMakeClosedLoopObjects(BlockGroup filteredObjects, double tolerance, CancellationToken cancellationToken)
        {
            for (int i = filteredObjects.Chains.Count - 1; i > -1; i--)
            {
                cancellationToken.ThrowIfCancellationRequested();
                Chain loop = filteredObjects.Chains[i];
                if (loop.Segments.Count >= 2)
                {
                    double val = loop.End.SquaredDistanceTo(loop.Start);
                    if (val < tolerance)
                    {
                        if (val != 0.0)
                        {
                            // The last segment's end is snapped onto the first start. The polygon
                            // is then oriented to non-negative area and moved from Chains to
                            // Loops.
                            loop.End = loop.Start.Clone();
                        }
                        Polygon item = new Polygon();
                        foreach (Segment primitive in loop.Segments)
                        {
                            item.AddSegment(primitive);
                        }
                        if (item.Area() < 0.0)
                        {
                            item.Reverse();
                        }
                        filteredObjects.Loops.Add(item);
                        filteredObjects.Chains.RemoveAt(i);
                    }
                }
            }
        }

        /// <summary>
        /// Builds the containment graph of all closed loops, optionally strips a surrounding frame,
        /// then turns the graph into a nesting tree and reads parts from it. Outermost loops are
        /// part boundaries, loops directly inside them are holes, and loops inside holes start new
        /// parts.
        /// </summary>
        private static List<Part2> CutMaterialAlgorithms(BlockGroup filteredObjects, ClosedLoop rigid, CancellationToken cancellationToken, out bool hasRigidGeometry)
        {
            List<ClosedLoop> fullLoopList = filteredObjects.Loops;
            ContainmentNode item = null;
            List<ContainmentNode> list2 = new List<ContainmentNode>();
            foreach (ClosedLoop obj2 in fullLoopList)
            {
                ContainmentNode polygon2 = new ContainmentNode(obj2);
                list2.Add(polygon2);
                // The frame is matched by reference, so rigid is found only if it is one of the
                // loops in this list.
                if (ReferenceEquals(obj2, rigid))
                {
                    item = polygon2;
                }
            }
            // Every ordered pair is tested, so Contains and ContainedBy hold all enclosing and
            // enclosed loops at any depth, not only direct neighbours. This takes O(n²)
            // containment tests.
            for (int i = 0; i < list2.Count; i++)
            {
                ContainmentNode polygon3 = list2[i];
                for (int j = 0; j < list2.Count; j++)
                {
                    if (i != j)
                    {
                        ContainmentNode polygon4 = list2[j];
                        cancellationToken.ThrowIfCancellationRequested();
                        if (ContainsLoop(polygon3.Loop, polygon4.Loop))
                        {
                            polygon3.Contains.Add(polygon4);
                            polygon4.ContainedBy.Add(polygon3);
                        }
                    }
                }
            }
            hasRigidGeometry = false;
            // The frame counts only when the open straight lines left over look like lines tied to
            // it.
            if ((item != null) && ForceToBeRigidDueToRubberBandRectangle(item.Loop, filteredObjects.Chains))
            {
                // Loops outside the frame that are smaller than 0.25% of its area are discarded.
                // For a 1000×500 frame (area 500000), that is anything under 1250.
                double num4 = item.Loop.Area() * 0.0025;
                List<ContainmentNode> list4 = new List<ContainmentNode>();
                for (int k = list2.Count - 1; k > -1; k--)
                {
                    ContainmentNode polygon5 = list2[k];
                    // Larger polygons outside the frame are also discarded when their first vertex
                    // lies within the frame's bounding box widened by 1. A larger loop that is not
                    // a Polygon clears the list and stops the scan, so nothing is discarded.
                    if ((polygon5 != item) && !polygon5.ContainedBy.Contains(item))
                    {
                        if (polygon5.Loop.Area() < num4)
                        {
                            list4.Add(polygon5);
                        }
                        else if (polygon5.Loop is Polygon)
                        {
                            Polygon line = polygon5.Loop as Polygon;
                            if (((line.Edges[0].Start.X > (item.Loop.MinX - 1.0)) && (line.Edges[0].Start.X < (item.Loop.MaxX + 1.0))) && ((line.Edges[0].Start.Y > (item.Loop.MinY - 1.0)) && (line.Edges[0].Start.Y < (item.Loop.MaxY + 1.0))))
                            {
                                list4.Add(polygon5);
                            }
                        }
                        else
                        {
                            list4.Clear();
                            break;
                        }
                    }
                }
                foreach (ContainmentNode polygon7 in list4)
                {
                    list2.Remove(polygon7);
                }
                // The frame is removed only if it now encloses every other remaining loop. Its
                // children drop it from ContainedBy, so they become top level.
                if (item.Contains.Count == (list2.Count - 1))
                {
                    foreach (ContainmentNode polygon8 in item.Contains)
                    {
                        polygon8.ContainedBy.Remove(item);
                    }
                    list2.Remove(item);
                    hasRigidGeometry = true;
                }
            }
            // This call removes nodes that are not top level from list2 and rewrites the
            // ContainedBy lists while building the tree.
            TreeNode2 partialLoopIndependentPartBoundary = GetPartialLoopIndependentPartBoundary(list2);
            cancellationToken.ThrowIfCancellationRequested();
            // Flattens the tree: list6 starts with the top-level loops, and for each entry the
            // grandchildren (loops inside its holes) are appended as new part boundaries and
            // detached from the hole. Indexing by m lets entries added during the loop be
            // processed too. For A ⊃ B ⊃ C, A becomes a part with hole B, and C becomes a separate
            // part.
            List<TreeNode2> list6 = new List<TreeNode2>();
            list6.AddRange(partialLoopIndependentPartBoundary.Children);
            for (int m = 0; m < list6.Count; m++)
            {
                foreach (TreeNode2 tuplets2 in list6[m].Children)
                {
                    list6.AddRange(tuplets2.Children);
                    tuplets2.Children.Clear();
                }
            }
            List<Part2> list = new List<Part2>();
            foreach (TreeNode2 tuplets3 in list6)
            {
                // Parts start with an empty name; ImportParts or
                // AddProjectSpecificInformationToParts sets it later.
                Part2 partItem = new Part2("", tuplets3.Loop);
                foreach (TreeNode2 tuplets4 in tuplets3.Children)
                {
                    partItem.AddInternalLoop(tuplets4.Loop);
                }
                list.Add(partItem);
            }
            return list;
        }

        /// <summary>
        /// Decides whether open straight lines connect to the frame. Nearly vertical lines (x
        /// change under 0.2) and nearly horizontal ones (y change under 0.2) are collected from
        /// every chain. Those that reach the frame's top or bottom, or its left or right, within 1
        /// are confirmed. More lines are confirmed when they cross an already confirmed line of the
        /// other direction. Returns true when more than one line is confirmed.
        /// </summary>
        private static bool ForceToBeRigidDueToRubberBandRectangle(ClosedLoop externalLoop, List<Chain> AllGeometry)
        {
            List<LineSegment2> list = new List<LineSegment2>();
            List<LineSegment2> list2 = new List<LineSegment2>();
            foreach (Chain loop in AllGeometry)
            {
                foreach (Segment primitive in loop.Segments)
                {
                    if (primitive is LineSegment2)
                    {
                        LineSegment2 line = primitive as LineSegment2;
                        // A segment with both changes under 0.2 is counted as vertical only.
                        if (Math.Abs(line.Start.X - line.End.X) < 0.2)
                        {
                            list2.Add(line);
                        }
                        else if (Math.Abs(line.Start.Y - line.End.Y) < 0.2)
                        {
                            list.Add(line);
                        }
                    }
                }
            }
            List<LineSegment2> list3 = new List<LineSegment2>();
            List<LineSegment2> list4 = new List<LineSegment2>();
            for (int i = list2.Count - 1; i > -1; i--)
            {
                LineSegment2 line2 = list2[i];
                // Keeps verticals within the frame's X range widened by 1 that have an end within
                // 1 of the frame's bottom (MinY) or top (MaxY).
                if (((line2.MinX + 1.0) > externalLoop.MinX) && ((line2.MinX - 1.0) < externalLoop.MaxX))
                {
                    if (!(Math.Abs(line2.MinY - externalLoop.MinY) < 1.0) && (Math.Abs(line2.MaxY - externalLoop.MinY) >= 1.0))
                    {
                        if ((Math.Abs(line2.MaxY - externalLoop.MaxY) < 1.0) || (Math.Abs(line2.MinY - externalLoop.MaxY) < 1.0))
                        {
                            list4.Add(line2);
                            list2.RemoveAt(i);
                        }
                    }
                    else
                    {
                        list4.Add(line2);
                        list2.RemoveAt(i);
                    }
                }
            }
            for (int j = list.Count - 1; j > -1; j--)
            {
                LineSegment2 line3 = list[j];
                // Applies the same test to horizontals, against the frame's left and right X.
                if (((line3.MinY + 1.0) > externalLoop.MinY) && ((line3.MinY - 1.0) < externalLoop.MaxY))
                {
                    if (!(Math.Abs(line3.MinX - externalLoop.MinX) < 1.0) && (Math.Abs(line3.MaxX - externalLoop.MinX) >= 1.0))
                    {
                        if ((Math.Abs(line3.MaxX - externalLoop.MaxX) < 1.0) || (Math.Abs(line3.MinX - externalLoop.MaxX) < 1.0))
                        {
                            list3.Add(line3);
                            list.RemoveAt(j);
                        }
                    }
                    else
                    {
                        list3.Add(line3);
                        list.RemoveAt(j);
                    }
                }
            }
            // Repeats until a pass confirms nothing new, so confirmation spreads along runs of
            // crossing lines. Example: frame x 0..100, y 0..50. A vertical at x=40 from y=0.5 to
            // 20 is confirmed by its end near y=0. A horizontal at y=15 starting at x=40 then
            // overlaps it and becomes confirmed, and the count of 2 makes the method return true.
            bool flag = true;
            while (flag)
            {
                flag = false;
                for (int num2 = list2.Count - 1; num2 > -1; num2--)
                {
                    LineSegment2 item = list2[num2];
                    bool flag2 = false;
                    foreach (LineSegment2 line5 in list3)
                    {
                        if (HorizontalOverlap(item, line5))
                        {
                            flag2 = true;
                            break;
                        }
                    }
                    if (flag2)
                    {
                        list2.RemoveAt(num2);
                        list4.Add(item);
                        flag = true;
                    }
                }
                for (int k = list.Count - 1; k > -1; k--)
                {
                    LineSegment2 line6 = list[k];
                    bool flag3 = false;
                    foreach (LineSegment2 line4 in list4)
                    {
                        if (VerticalOverlap(line6, line4))
                        {
                            flag3 = true;
                            break;
                        }
                    }
                    if (flag3)
                    {
                        list.RemoveAt(k);
                        list3.Add(line6);
                        flag = true;
                    }
                }
            }
            if ((list3.Count + list4.Count) > 1)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns true when line's X span strictly overlaps compareTo's and one of line's ends
        /// lies within 1 of compareTo's lowest Y. It is called with a vertical line against a
        /// horizontal one, so it means the vertical ends on or near the horizontal.
        /// </summary>
        private static bool HorizontalOverlap(LineSegment2 line, LineSegment2 compareTo)
        {
            if ((line.MaxX > compareTo.MinX) && (line.MinX < compareTo.MaxX))
            {
                if ((Math.Abs(line.Start.Y - compareTo.MinY) < 1.0) || (Math.Abs(line.End.Y - compareTo.MinY) < 1.0))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Mirrors HorizontalOverlap on the other axis: line's Y span must strictly overlap
        /// compareTo's, and one of its ends must lie within 1 of compareTo's lowest X. Because the
        /// overlap is strict, a horizontal that only touches a vertical's end point does not count.
        /// </summary>
        private static bool VerticalOverlap(LineSegment2 line, LineSegment2 compareTo)
        {
            if ((line.MaxY > compareTo.MinY) && (line.MinY < compareTo.MaxY))
            {
                if ((Math.Abs(line.Start.X - compareTo.MinX) < 1.0) || (Math.Abs(line.End.X - compareTo.MinX) < 1.0))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// CutMaterialAlgorithms passes the candidate container first and the candidate enclosed
        /// loop second.
        /// </summary>
        private static bool ContainsLoop(ClosedLoop loop, ClosedLoop loopCompare) =>
            RegionContainment.ContainsShape(loop, loopCompare);

        /// <summary>
        /// Builds a nesting tree from transitive containment. Nodes with any container are dropped
        /// from the given list, leaving the top level. Each top-level node's enclosed nodes have
        /// that node removed from ContainedBy and are processed recursively, so only their own top
        /// level becomes its direct children. For A ⊃ B ⊃ C, C's ContainedBy {A,B} loses A and B's
        /// becomes empty, so B is A's child and C is B's.
        /// </summary>
        private static TreeNode2 GetPartialLoopIndependentPartBoundary(List<ContainmentNode> parts)
        {
            TreeNode2 root = new TreeNode2(null);
            for (int i = parts.Count - 1; i > -1; i--)
            {
                if (parts[i].ContainedBy.Count > 0)
                {
                    parts.RemoveAt(i);
                }
            }
            for (int j = 0; j < parts.Count; j++)
            {
                List<ContainmentNode> list2 = new List<ContainmentNode>();
                foreach (ContainmentNode part in parts[j].Contains)
                {
                    part.ContainedBy.Remove(parts[j]);
                    list2.Add(part);
                }
                TreeNode2 item = new TreeNode2(parts[j].Loop);
                foreach (TreeNode2 tuplets2 in GetPartialLoopIndependentPartBoundary(list2).Children)
                {
                    item.Children.Add(tuplets2);
                }
                root.Children.Add(item);
            }
            return root;
        }

        /// <summary>
        /// Orders parts by outer loop area, largest first, by comparing y against x.
        /// </summary>
        internal sealed class PartSizeComparer : IComparer<Part2>
        {
            public int Compare(Part2 x, Part2 y) =>
                y.ExternalLoop.Area().CompareTo(x.ExternalLoop.Area());
        }

        /// <summary>
        /// Working set for one block: open chains still to be joined, and closed loops ready for
        /// nesting.
        /// </summary>
        private sealed class BlockGroup
        {
            internal List<Chain> Chains = new List<Chain>();
            internal List<ClosedLoop> Loops = new List<ClosedLoop>();
        }

        /// <summary>
        /// An ordered run of segments treated as one open path. Start and End read and write the
        /// first segment's start and the last segment's end, so accessing them on an empty chain
        /// throws.
        /// </summary>
        private sealed class Chain
        {
            internal Point2 Start
            {
                get =>
                    this.Segments[0].Start;
                set
                {
                    this.Segments[0].Start = value;
                }
            }

            internal Point2 End
            {
                get =>
                    this.Segments[this.Segments.Count - 1].End;
                set
                {
                    this.Segments[this.Segments.Count - 1].End = value;
                }
            }

            internal List<Segment> Segments =
                new List<Segment>();

            /// <summary>
            /// Accepts a single Segment or an OpenPath. The OpenPath's segment objects are added to
            /// this chain and shared with it; anything else throws ArgumentException.
            /// </summary>
            internal Chain(DrawingEntity loop)
            {
                if (loop is Segment)
                {
                    Segments.Add(loop as Segment);
                }
                else
                {
                    if (!(loop is OpenPath))
                    {
                        throw new ArgumentException("Not a Primitive or OpenLoop");
                    }
                    OpenPath loop2 = loop as OpenPath;
                    Segments.AddRange(loop2.Segments);
                }
            }

            /// <summary>
            /// Reverses each segment and flips their order, so the old End becomes Start and
            /// traversal runs the other way.
            /// </summary>
            internal void ReverseChain()
            {
                foreach (Segment segment in this.Segments)
                {
                    segment.Reverse();
                }
                this.Segments.Reverse();
            }
        }

        /// <summary>
        /// Holds a loop with the full sets of loops it encloses and loops enclosing it.
        /// GetPartialLoopIndependentPartBoundary edits ContainedBy as it walks.
        /// </summary>
        private sealed class ContainmentNode
        {
            public ClosedLoop Loop =>
                this.loop;

            public List<PartBuilder.ContainmentNode> Contains =>
                this.contains;

            public List<PartBuilder.ContainmentNode> ContainedBy =>
                this.containedBy;

            private ClosedLoop loop;
            private List<PartBuilder.ContainmentNode> contains = new List<PartBuilder.ContainmentNode>();
            private List<PartBuilder.ContainmentNode> containedBy = new List<PartBuilder.ContainmentNode>();

            internal ContainmentNode(ClosedLoop loop)
            {
                this.loop = loop;
            }
        }

        /// <summary>
        /// A nesting tree node. The root holds a null loop, and only its children carry geometry.
        /// </summary>
        private sealed class TreeNode2
        {
            public ClosedLoop Loop =>
                this.loop;

            public List<PartBuilder.TreeNode2> Children =>
                this.children;

            private ClosedLoop loop;
            private List<PartBuilder.TreeNode2> children = new List<PartBuilder.TreeNode2>();

            internal TreeNode2(ClosedLoop loop)
            {
                this.loop = loop;
            }
        }
    }
}
