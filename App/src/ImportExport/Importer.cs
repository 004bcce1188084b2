/*
 * Reads DXF and DWG drawings, finds closed part outlines on the layers marked as boundary layers,
 * and attaches the geometry of the layers marked as detail layers to the outline it lies inside.
 * ImportFiles calls ImportFile for each path. ImportFile reads the file into a CadScene through
 * ReadCadScene and FillCadData, which turn each entity into ManagedGeometry via
 * CollectEntityGeometry and ConvertEntity. ProcessCadScene then scales, joins, validates and names
 * the results. Layer visibility on the scene is state the steps share: FindParts and
 * AssignLayerGeometry each read only the visible layers. So ShowBoundaryLayers must run before
 * FindParts, and ShowDetailLayers before AssignLayerGeometry. FillCadData also sets the global
 * GSKeepOriginalColors flag that GetEntityColour reads.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using WW.Cad.IO;
using WW.Cad.Model;
using WW.Cad.Model.Entities;
using WW.Cad.Drawing;
using WW.Math;
using AtlasManaged;
using nest = AtlasManaged.ManagedGeometricAlgorithms;
using Color = System.Drawing.Color;
using PartEditing;
using DxfConversion;
using App.Editing.Elements;
using App.Resources;
using AngleChoices;
using App.Importing;
using App.Geometry.References;
using Resources;
using Comparers;

namespace ImportExport
{
    /// <summary>
    /// Static import pipeline; it holds no instance state, and the only state shared between calls
    /// is the global colour scheme flag set in FillCadData.
    /// </summary>
    public sealed class Importer
    {
        /// <summary>
        /// Returns one ImportResult per file handled, in input order, with the full path as the
        /// label. Files are processed one at a time and each gets fresh part, extra and reason
        /// values. Only NotSupportedException and InvalidDataException are turned into a failed
        /// result; any other exception leaves this method and no results are returned at all.
        /// </summary>
        public static List<Importer.ImportResult> ImportFiles(IEnumerable<string> filePaths, Dictionary<string, ImportOption> layerOptions, bool isMetric, bool combineParts, bool removeDuplicates, bool trimToParts, BackgroundWorker worker = null, List<Color> colourFilter = null)
        {
            List<Importer.ImportResult> results = new List<Importer.ImportResult>();
            foreach (string filePath in filePaths)
            {
                List<ImportedGeometryInfo> parts = new List<ImportedGeometryInfo>();
                List<ImportedGeometryInfo> extras = new List<ImportedGeometryInfo>();
                string reason = "";
                // Left null on purpose, so the default branch of ConvertEntity records nothing for
                // unsupported entity types during a batch import.
                Dictionary<string, List<DxfEntity>> unsupportedEntities = null;
                bool isValid = false;
                try
                {
                    // isValid stays false when one of the caught exceptions is thrown, so the
                    // result for that file reports failure with the exception message as its
                    // reason.
                    isValid = Importer.ImportFile(filePath, layerOptions, ref parts, ref extras, ref unsupportedEntities, ref reason, isMetric, combineParts, removeDuplicates, trimToParts, worker, colourFilter);
                }
                catch (Exception ex) when (ex is NotSupportedException || ex is InvalidDataException)
                {
                    // A file the reader cannot read (DWG, or not DXF) fails with the reader's message.
                    reason = ex.Message;
                }
                // Cancellation is checked after the file has been attempted, so the file in
                // progress when cancel was requested gets no result, while results for earlier
                // files are still returned.
                if (worker != null && worker.CancellationPending)
                {
                    break;
                }
                // Parts go into Source.PrimaryGeometries, while geometry that did not close into a
                // part goes into Extras.
                Importer.ImportResult importResult = new Importer.ImportResult();
                importResult.Source.PrimaryGeometries.AddRange(parts);
                importResult.Source.Label = filePath;
                importResult.Reason = reason;
                importResult.IsValid = isValid;
                importResult.Extras.AddRange(extras);
                results.Add(importResult);
            }
            return results;
        }

        /// <summary>
        /// Appends to the caller's parts list rather than replacing it, and writes extras straight
        /// through ProcessCadScene. The extension test ignores case, so ".DXF" matches. For any
        /// other extension nothing is read: the method returns false, leaves reason as it was
        /// passed in and adds nothing.
        /// </summary>
        public static bool ImportFile(string filePath, Dictionary<string, ImportOption> layerOptions, ref List<ImportedGeometryInfo> parts, ref List<ImportedGeometryInfo> extras, ref Dictionary<string, List<DxfEntity>> unsupportedEntities, ref string reason, bool isMetric, bool combineParts, bool removeDuplicates, bool trimToParts, BackgroundWorker worker = null, List<Color> colourFilter = null)
        {
            bool result = false;
            List<ImportedGeometryInfo> list = new List<ImportedGeometryInfo>();
            string a = Path.GetExtension(filePath).ToLower();
            if (a == ".dxf" || a == ".dwg")
            {
                // isMetric reaches the reader only for text conversion; unit scaling of the
                // geometry happens later, in ProcessCadScene.
                CadScene cadScene = Importer.ReadCadScene(filePath, ref unsupportedEntities, isMetric, colourFilter);
                // The named geometries land in the local list and are filtered below, but
                // unmatched geometry is added to extras directly, without cloning, without the
                // Filled test and without setting Path.
                Importer.ProcessCadScene(isMetric, cadScene, layerOptions, removeDuplicates, worker, combineParts, trimToParts, filePath, list, extras, ref result, ref reason);
            }
            foreach (ImportedGeometryInfo imp2 in list)
            {
                // Only outlines marked Filled are returned as parts, and each is cloned so callers
                // get their own copy, which keeps the file it came from.
                if (imp2.LayeredGeometry.NestGeometry.Filled)
                {
                    parts.Add(imp2.Clone());
                    parts.Last().Path = filePath;
                }
            }
            return result;
        }

        /// <summary>
        /// The order of steps matters. Scale first, then show only the boundary layers and join
        /// them into outlines. Next validate, then show only the detail layers and attach their
        /// geometry to the outlines. Naming comes last. isValid and reason are left untouched if
        /// the worker cancels during FindParts.
        /// </summary>
        private static void ProcessCadScene(bool isMetric, CadScene cadScene, Dictionary<string, ImportOption> layerOptions, bool removeDuplicates, BackgroundWorker worker, bool combineParts, bool trimToParts, string filePath, List<ImportedGeometryInfo> parts, List<ImportedGeometryInfo> extras, ref bool isValid, ref string reason)
        {
            if (!isMetric)
            {
                // Converts inch drawings to millimetres (25.4 mm per inch) before any joining, so
                // the joining tolerances in FindParts and the 0.1 area limit in HasInvalidParts
                // are applied to the scaled coordinates.
                cadScene.ScaleGeometry(25.4);
            }
            // FindParts reads GetVisibleLayerGeometry, so this call decides which layers can form
            // part outlines.
            Importer.ShowBoundaryLayers(cadScene, layerOptions);
            List<LayeredGeometry> list = new List<LayeredGeometry>();
            List<ManagedGeometry> unmatched = new List<ManagedGeometry>();
            List<LayeredGeometry> collection = Importer.FindParts(cadScene, ref unmatched, removeDuplicates, worker);
            // FindParts returns null when it sees the cancellation, so this early return keeps the
            // null list from being iterated.
            if (worker != null && worker.CancellationPending)
            {
                return;
            }
            // With combineParts, every outline found is grouped into a single LayeredGeometry. The
            // list then always holds exactly one entry, even when no outline was found, so the
            // empty check in HasInvalidParts cannot fire and the group's Area decides validity
            // instead.
            if (combineParts)
            {
                List<ManagedGeometry> outlines = new List<ManagedGeometry>();
                foreach (LayeredGeometry layeredGeometry in collection)
                {
                    outlines.Add(layeredGeometry.NestGeometry);
                }
                LayeredGeometry item = new LayeredGeometry(nest.CreateManagedGroup(outlines));
                list.Add(item);
            }
            else
            {
                list.AddRange(collection);
            }
            // HasInvalidParts returns true for a bad import, hence the negation. reason is always
            // set here: it is empty when valid and holds a message otherwise.
            isValid = !Importer.HasInvalidParts(list, out reason);
            // Hides the boundary layers and shows the detail layers. Layers not named in
            // layerOptions are never toggled by either Show method and keep their existing
            // visibility.
            Importer.ShowDetailLayers(cadScene, layerOptions);
            // Must follow the validation and the visibility switch, because it only reads the
            // layers that are visible at this point.
            Importer.AssignLayerGeometry(ref list, cadScene, removeDuplicates, trimToParts);
            // One counter is shared by parts and extras, so numbering runs on from the parts into
            // the extras. For example, 3 parts and 2 leftovers from "plate.dxf" become plate (1)
            // to plate (3), then plate (4) and plate (5).
            int num = 1;
            foreach (LayeredGeometry layeredGeometry2 in list)
            {
                parts.Add(new ImportedGeometryInfo
                {
                    LayeredGeometry = layeredGeometry2,
                    Name = Path.GetFileNameWithoutExtension(filePath)
                });
                // Numbers are added only when more than one part was found. A single part keeps
                // the bare file name.
                if (list.Count > 1)
                {
                    parts.Last<ImportedGeometryInfo>().Name = string.Format("{0} ({1})", parts.Last<ImportedGeometryInfo>().Name, num.ToString());
                    num++;
                }
            }
            // Leftovers from the best joining pass become extras. Each is wrapped in its own
            // LayeredGeometry with no detail layers attached.
            foreach (ManagedGeometry geometry_ in unmatched)
            {
                LayeredGeometry layeredGeometry3 = new LayeredGeometry(geometry_);
                extras.Add(new ImportedGeometryInfo
                {
                    LayeredGeometry = layeredGeometry3,
                    Name = Path.GetFileNameWithoutExtension(filePath)
                });
                // This tests the part count, not the extras count, so with one part and several
                // leftovers every extra carries the plain file name.
                if (list.Count > 1)
                {
                    extras.Last<ImportedGeometryInfo>().Name = string.Format("{0} ({1})", extras.Last<ImportedGeometryInfo>().Name, num.ToString());
                    num++;
                }
            }
        }

        /// <summary>
        /// Returns true when the import should be reported as invalid: either no outline was found,
        /// or some outline has an area below 0.1 square units.
        /// </summary>
        private static bool HasInvalidParts(List<LayeredGeometry> parts, out string reason)
        {
            if (parts.Count == 0)
            {
                reason = "Reason: No entities form a part boundary - check layer groupings";
                return true;
            }
            foreach (LayeredGeometry part in parts)
            {
                // Written as !(Area >= 0.1) so that a NaN area also counts as invalid; a plain
                // Area < 0.1 test would let NaN through.
                if (!(part.NestGeometry.Area >= 0.1))
                {
                    reason = "Reason: Possible duplicate entities in the dxf file";
                    return true;
                }
            }
            reason = "";
            return false;
        }

        /// <summary>
        /// Makes the detail layers the only visible ones among those named in layerOptions, so that
        /// AssignLayerGeometry reads exactly them.
        /// </summary>
        private static void ShowDetailLayers(CadScene cadScene, Dictionary<string, ImportOption> layerOptions)
        {
            foreach (string layerName in layerOptions.Keys)
            {
                ImportOption option = ImportOption.None;
                // The key comes from the dictionary's own Keys, so this lookup always succeeds and
                // the None default is only a formality.
                layerOptions.TryGetValue(layerName, out option);
                if (option == ImportOption.Detail)
                {
                    cadScene.SetLayerVisible(layerName, true);
                }
                else
                {
                    cadScene.SetLayerVisible(layerName, false);
                }
            }
        }

        /// <summary>
        /// Makes the boundary layers the only visible ones among those named in layerOptions, so
        /// that FindParts builds outlines from exactly them.
        /// </summary>
        private static void ShowBoundaryLayers(CadScene cadScene, Dictionary<string, ImportOption> layerOptions)
        {
            foreach (string layerName in layerOptions.Keys)
            {
                ImportOption option = ImportOption.None;
                layerOptions.TryGetValue(layerName, out option);
                if (option == ImportOption.Boundary)
                {
                    cadScene.SetLayerVisible(layerName, true);
                }
                else
                {
                    cadScene.SetLayerVisible(layerName, false);
                }
            }
        }

        /// <summary>
        /// Picks the reader by extension and disposes it once the model has been read. Within this
        /// file it is only reached for ".dxf" and ".dwg", so dxfModel is always assigned before
        /// FillCadData uses it.
        /// </summary>
        internal static CadScene ReadCadScene(String filePath, ref Dictionary<string, List<DxfEntity>> unsupportedEntities, bool isMetric, List<Color> colourFilter = null)
        {
            // Open a file.
            DxfModel dxfModel = null;
            string modelFilename = Path.GetExtension(filePath).ToLower();
            if (modelFilename == ".dxf")
            {
                using (DxfReader reader = new DxfReader(filePath))
                {
                    // Read its content in a DxfModel.
                    dxfModel = reader.Read();
                }
            }
            else if (modelFilename == ".dwg")
            {
                using (DwgReader reader = new DwgReader(filePath))
                {
                    // Read its content in a DxfModel.
                    dxfModel = reader.Read();
                }
            }

            // isMetric is passed down only for text conversion; the geometry is scaled later, in
            // ProcessCadScene.
            return FillCadData(dxfModel, isMetric, ref unsupportedEntities, colourFilter);
        }

        /// <summary>
        /// Builds a fresh scene from the model's top-level entities. Each visible entity is
        /// converted, optionally filtered by colour, recoloured as a part outline, marked unfilled
        /// and stored under its DXF layer name. Invisible top-level entities are skipped entirely.
        /// </summary>
        private static CadScene FillCadData(DxfModel dxfModel, bool isMetric, ref Dictionary<string, List<DxfEntity>> unsupportedEntities, List<Color> colourFilter = null)
        {
            CadScene cadScene = new CadScene();
            // Set before any conversion so that GetEntityColour returns each entity's own colour,
            // which the colour filter below compares against. The flag is global and is not reset
            // in this file.
            ColourScheme.ColourScheme.GSKeepOriginalColors = true;
            foreach (DxfEntity dxfEntity in dxfModel.Entities)
            {
                List<ManagedGeometry> list = new List<ManagedGeometry>();
                if (dxfEntity.Visible)
                {
                    Importer.CollectEntityGeometry(dxfEntity, ref list, ref unsupportedEntities, isMetric);
                    foreach (ManagedGeometry managedGeometry_ in list)
                    {
                        // A null filter keeps everything, while an empty list keeps nothing. The
                        // test runs on the original colour, before the line below replaces it.
                        if (colourFilter == null || colourFilter.Contains(managedGeometry_.LineColour))
                        {
                            // The original colour is only needed for the filter; from here on
                            // every kept geometry carries the outline colour.
                            managedGeometry_.LineColour = ColourScheme.ColourScheme.GSPartOutline;
                            managedGeometry_.Filled = false;
                            cadScene.AddToLayer(managedGeometry_.DxfLayerName, managedGeometry_, true);
                        }
                    }
                }
            }
            return cadScene;
        }

        /// <summary>
        /// Joins the visible boundary geometry into closed shapes. It retries the join at growing
        /// tolerances and keeps the pass with the fewest loose pieces. The winning shapes are
        /// marked filled, added to the scene and returned as parts, and the loose pieces are drawn
        /// red and returned through unmatched. It returns null if the worker cancels mid-search.
        /// </summary>
        private static List<LayeredGeometry> FindParts(CadScene cadScene, ref List<ManagedGeometry> unmatched, bool removeDuplicates, BackgroundWorker worker = null)
        {
            // Clears the non-layered geometry before shapes are added below, so the scene then
            // holds only this run's shapes and leftovers.
            cadScene.NonLayeredGeometry.Clear();
            List<LayeredGeometry> list = new List<LayeredGeometry>();
            List<ManagedGeometry> sceneGeometry = cadScene.GetVisibleLayerGeometry();
            // Text is removed before joining. Stepping i back after RemoveAt makes sure the
            // element that slides into slot i is checked too.
            for (int i = 0; i < sceneGeometry.Count; i++)
            {
                if (sceneGeometry[i] is ManagedText)
                {
                    sceneGeometry.RemoveAt(i);
                    i--;
                }
            }
            // Duplicate removal runs once here, before the tolerance loop, so every pass joins the
            // same geometry.
            if (removeDuplicates)
            {
                GeometryUtilities.RemoveDuplicateGeometry(ref sceneGeometry);
            }

            double tolerance = 0.0;
            double bestArea = 0.0;
            // Large starting value so the first pass always becomes the best one.
            int bestUnmatchedCount = 100000000;
            List<ManagedGeometry> bestShapes = new List<ManagedGeometry>();
            // Tolerances run 0, 0.1, 0.2 and so on up to about 1.0, eleven passes in all, in scene
            // units. The loop stops early as soon as a pass leaves nothing unjoined.
            for (double maxTolerance = 1.0; tolerance <= maxTolerance; tolerance += maxTolerance / 10.0)
            {
                if (worker != null && worker.CancellationPending)
                {
                    return null;
                }
                List<ManagedGeometry> shapes = new List<ManagedGeometry>();
                List<ManagedGeometry> leftovers = new List<ManagedGeometry>();
                // Each pass starts from the same sceneGeometry list and fills fresh shapes and
                // leftovers lists.
                GeometryJoiner.JoinGeometries(sceneGeometry, tolerance, shapes, leftovers);
                double area = 0.0;
                foreach (ManagedGeometry managedGeometry in shapes)
                {
                    area += (double)managedGeometry.Area;
                }
                // Fewer leftovers always wins, and on a tie the larger total shape area wins.
                // Example: at 0 the pass leaves 4 pieces with area 500; at 0.1 it leaves 4 with
                // area 620 and replaces it; at 0.2 it leaves 2 with area 400 and replaces it
                // again, despite the smaller area.
                if (leftovers.Count < bestUnmatchedCount)
                {
                    bestArea = area;
                    bestUnmatchedCount = leftovers.Count;
                    bestShapes.Clear();
                    bestShapes.AddRange(shapes);
                    unmatched.Clear();
                    unmatched.AddRange(leftovers);
                    // A pass with no leftovers cannot be beaten on count, so the search stops at
                    // the smallest tolerance that joins everything.
                    if (leftovers.Count == 0)
                    {
                        break;
                    }
                }
                else if (leftovers.Count <= bestUnmatchedCount && area > bestArea)
                {
                    bestArea = area;
                    bestUnmatchedCount = leftovers.Count;
                    bestShapes.Clear();
                    bestShapes.AddRange(shapes);
                    unmatched.Clear();
                    unmatched.AddRange(leftovers);
                }
            }
            foreach (ManagedGeometry managedGeometry2 in bestShapes)
            {
                // Shapes that are a bare Line, Arc or Spline are skipped here. They become neither
                // parts nor entries in unmatched.
                if (managedGeometry2.GetACDName() != "Line" && managedGeometry2.GetACDName() != "Arc" && managedGeometry2.GetACDName() != "Spline")
                {
                    // Filled is the mark ImportFile uses to tell part outlines from other
                    // geometry. The same objects are both added to the scene and wrapped in the
                    // returned list.
                    managedGeometry2.Filled = true;
                    managedGeometry2.Colour = ColourScheme.ColourScheme.GSPartSelectedHighlight;
                    cadScene.AddShape(managedGeometry2);
                    list.Add(new LayeredGeometry(managedGeometry2));
                }
            }
            // The winning pass's leftovers are marked unfilled and drawn in red, so they stand
            // apart from the highlighted parts.
            foreach (ManagedGeometry managedGeometry3 in unmatched)
            {
                managedGeometry3.Filled = false;
                managedGeometry3.LineColour = Color.Red;
                cadScene.AddShape(managedGeometry3);
            }
            return list;
        }

        private static void AssignLayerGeometry(ref List<LayeredGeometry> parts, CadScene cadScene, bool removeDuplicates, bool trimToParts)
        {
            // Only visible layers are read, which after ShowDetailLayers means the detail layers
            // plus any layer not named in layerOptions.
            foreach (string layerName in cadScene.GetLayerNames())
            {
                if (cadScene.IsLayerVisible(layerName))
                {
                    // Deduplication and trimming work on this list, one layer at a time.
                    List<ManagedGeometry> layerGeometry = cadScene.GetLayerGeometry(layerName);
                    if (removeDuplicates)
                    {
                        GeometryUtilities.RemoveDuplicateGeometry(ref layerGeometry);
                    }
                    // Trimming cuts the layer geometry against the part outlines before the
                    // containment test below. The same flag is also passed to ApproximateContains.
                    if (trimToParts)
                    {
                        GeometryUtilities.TrimGeometryAgainstNests(ref layerGeometry, parts);
                    }
                    // Every part is tested against every geometry on the layer, with a tolerance
                    // of 1.0. A geometry that lies within two parts is cloned into both, so parts
                    // never share objects.
                    foreach (LayeredGeometry layeredGeometry in parts)
                    {
                        foreach (ManagedGeometry managedGeometry in layerGeometry)
                        {
                            if (layeredGeometry.NestGeometry.ApproximateContains(managedGeometry, 1.0, trimToParts))
                            {
                                layeredGeometry.AddGeometry(layerName, managedGeometry.Clone());
                            }
                        }
                        // Checks that this part received at least one geometry on the layer before
                        // chaining. Chaining runs once per part per layer, after all of that
                        // layer's geometry has been added.
                        if (layeredGeometry.LayersDictionary.ContainsKey(layerName))
                        {
                            if (layeredGeometry.LayersDictionary[layerName].Geometries.Count > 0)
                            {
                                GeometryUtilities.ChainGeometryPaths(ref layeredGeometry.LayersDictionary[layerName].Geometries);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Expands block references into their geometry; every other entity type goes straight to
        /// ConvertEntity.
        /// </summary>
        public static void CollectEntityGeometry(DxfEntity entity, ref List<ManagedGeometry> geometries, ref Dictionary<string, List<DxfEntity>> unsupportedEntities, bool isMetric)
        {
            if (entity.EntityType == "INSERT")
            {
                Importer.CollectInsertGeometry(entity, ref geometries, ref unsupportedEntities, isMetric);
                return;
            }
            Importer.ConvertEntity(entity, ref geometries, ref unsupportedEntities, isMetric);
        }

        /// <summary>
        /// Converts every visible entity of the referenced block, expanding nested inserts the same
        /// way, then maps the results into drawing space. Geometry from a nested insert is first
        /// placed by its own insert and then moved again by this one. An insert without a block
        /// adds nothing.
        /// </summary>
        public static void CollectInsertGeometry(DxfEntity entity, ref List<ManagedGeometry> geometries, ref Dictionary<string, List<DxfEntity>> unsupportedEntities, bool isMetric)
        {
            DxfInsert dxfInsert = (DxfInsert)entity;
            if (dxfInsert.Block == null)
            {
                return;
            }
            double rotation = dxfInsert.Rotation;
            // One uniform scale is taken from the size of the X factor alone. The sign of each
            // factor is kept only as a mirror flag, so a factor of -2 means scale by 2 and mirror.
            double scale = Math.Abs(dxfInsert.ScaleFactor.X);
            bool mirrorX = dxfInsert.ScaleFactor.X < 0.0;
            bool mirrorY = dxfInsert.ScaleFactor.Y < 0.0;
            List<ManagedGeometry> blockGeometry = new List<ManagedGeometry>();
            foreach (DxfEntity blockEntity in dxfInsert.Block.Entities)
            {
                if (blockEntity.Visible)
                {
                    if (blockEntity.EntityType == "INSERT")
                    {
                        Importer.CollectInsertGeometry(blockEntity, ref blockGeometry, ref unsupportedEntities, isMetric);
                    }
                    else
                    {
                        Importer.ConvertEntity(blockEntity, ref blockGeometry, ref unsupportedEntities, isMetric);
                    }
                }
            }
            // The order of steps is: move the block base point to the origin, scale, move to the
            // insertion point, mirror, rotate about the insertion point, and finally apply the
            // extrusion flip. For example, with base (10,0), scale 2 and insertion (100,50), a
            // point at (15,0) goes to (5,0), then (10,0), then (110,50) before any mirroring or
            // rotation.
            foreach (ManagedGeometry managedGeometry in blockGeometry)
            {
                managedGeometry.Translate(-dxfInsert.Block.BasePoint.X, -dxfInsert.Block.BasePoint.Y);
                managedGeometry.Scale(scale);
                managedGeometry.Translate(dxfInsert.InsertionPoint.X, dxfInsert.InsertionPoint.Y);
                if (mirrorX)
                {
                    managedGeometry.Flip(dxfInsert.InsertionPoint.X, dxfInsert.InsertionPoint.Y, Math.PI / 2.0);
                }
                if (mirrorY)
                {
                    managedGeometry.Flip(dxfInsert.InsertionPoint.Y, dxfInsert.InsertionPoint.Y, Math.PI);
                }
                managedGeometry.Rotate(dxfInsert.InsertionPoint.X, dxfInsert.InsertionPoint.Y, rotation);
                managedGeometry.Angle = 0.0;
                // A Z extrusion of -1 gets the same flip about the origin that ConvertEntity
                // applies to arcs and circles, here applied after all the insert's own transforms.
                if (dxfInsert.ZAxis.Z == -1.0)
                {
                    managedGeometry.Flip(0.0, 0.0, Math.PI / 2.0);
                }
            }
            geometries.AddRange(blockGeometry);
        }

        /// <summary>
        /// Most branches that build one object leave it in managedGeometry and break, so the shared
        /// tail at the end sets its colour and layer and adds it. Branches that produce several
        /// pieces, or add their own result, return early instead. A type not listed is recorded in
        /// unsupportedEntities when that dictionary is given.
        /// </summary>
        public static void ConvertEntity(DxfEntity entity, ref List<ManagedGeometry> geometries, ref Dictionary<string, List<DxfEntity>> unsupportedEntities, bool isMetric)
        {
            ManagedGeometry managedGeometry = null;
            string entityType = entity.EntityType;
            switch (entityType)
            {
                case "LWPOLYLINE":
                    {
                        if (geometries != null)
                        {
                            DxfLwPolyline dxfLwPolyline = (DxfLwPolyline)entity;
                            // Vertices are passed as IVertex2D so that AddPolyline can handle
                            // lightweight and classic 2D polylines the same way, bulges included.
                            List<IVertex2D> vertices = dxfLwPolyline.Vertices.ConvertAll<IVertex2D>((DxfLwPolyline.Vertex vertex) => vertex);
                            bool closed = dxfLwPolyline.Closed;
                            // An extrusion Z of -1 means the polyline was drawn with a reversed
                            // normal; AddPolyline flips each segment when this is set.
                            bool flipped = dxfLwPolyline.ZAxis.Z == -1.0;
                            Importer.AddPolyline(entity, geometries, ref managedGeometry, vertices, ref closed, flipped);
                        }
                        return;
                    }
                case "LINE":
                    {
                        if (geometries != null)
                        {
                            DxfLine dxfLine = (DxfLine)entity;
                            managedGeometry = new ManagedLine(dxfLine.Start.X, dxfLine.Start.Y, dxfLine.End.X, dxfLine.End.Y);
                            managedGeometry.LineColour = Importer.GetEntityColour(entity);
                            managedGeometry.DxfLayerName = entity.Layer.Name;
                        }
                        break;
                    }
                case "MTEXT":
                    {
                        if (geometries != null)
                        {
                            DxfMText dxfMText = (DxfMText)entity;
                            // The text angle comes from the direction of the X axis, shifted into
                            // the range 0 to 2π. For example, an X axis of (0,-1) gives atan2 =
                            // -π/2, which becomes 3π/2.
                            double angle = Math.Atan2(dxfMText.XAxis.Y, dxfMText.XAxis.X);
                            if (angle < 0.0)
                            {
                                angle += 6.283185307179586;
                            }
                            // Formatting codes are stripped before the empty test, so an MTEXT
                            // made only of codes adds nothing.
                            string text = Importer.StripMTextFormatting(dxfMText.Text);
                            if (!string.IsNullOrEmpty(text))
                            {
                                double height = dxfMText.Height;
                                managedGeometry = new ManagedText(
                                    text,
                                    dxfMText.Style.FontFamily,
                                    height,
                                    dxfMText.LineSpacingFactor,
                                    dxfMText.InsertionPoint.X, dxfMText.InsertionPoint.Y, dxfMText.InsertionPoint.X, dxfMText.InsertionPoint.Y,
                                    angle,
                                    true
                                    );
                                ((ManagedText)managedGeometry).DxfText = DxfTextConverter.FromDxfMText(dxfMText, isMetric);
                                ((ManagedText)managedGeometry).DrawLine = false;
                                managedGeometry.LineColour = Importer.GetEntityColour(entity);
                                managedGeometry.DxfLayerName = entity.Layer.Name;
                                geometries.Add(managedGeometry);
                            }
                        }
                        return;
                    }
                case "TEXT":
                    {
                        if (geometries != null)
                        {
                            DxfText dxfText = (DxfText)entity;
                            if (!string.IsNullOrEmpty(dxfText.Text))
                            {
                                double height2 = dxfText.Height;
                                // When a second alignment point is present, text is placed between
                                // the two points; otherwise it is anchored at the first point
                                // alone.
                                Point3D? alignmentPoint = dxfText.AlignmentPoint2;
                                if (alignmentPoint != null)
                                {
                                    managedGeometry = new ManagedText(
                                        dxfText.Text, dxfText.Style.FontFamily, height2, 1.0, dxfText.AlignmentPoint1.X, dxfText.AlignmentPoint1.Y, dxfText.AlignmentPoint2.Value.X, dxfText.AlignmentPoint2.Value.Y, dxfText.Rotation, false);
                                }
                                else
                                {
                                    managedGeometry = new ManagedText(
                                        dxfText.Text, dxfText.Style.FontFamily, height2, 1.0, dxfText.AlignmentPoint1.X, dxfText.AlignmentPoint1.Y, dxfText.Rotation, false);
                                }
                                ((ManagedText)managedGeometry).DxfText = DxfTextConverter.FromDxfText(dxfText, isMetric);
                                ((ManagedText)managedGeometry).DrawLine = false;
                                managedGeometry.LineColour = Importer.GetEntityColour(entity);
                                managedGeometry.DxfLayerName = entity.Layer.Name;
                                geometries.Add(managedGeometry);
                            }
                        }
                        return;
                    }
                case "POLYLINE":
                    {
                        if (geometries != null)
                        {
                            // 2D polylines keep their bulges. Spline-fitted polylines are
                            // tessellated by AddSplinePolyline. 3D polylines are flattened to X
                            // and Y with no extrusion flip. Any other polyline kind adds nothing
                            // and is not recorded as unsupported.
                            if (entity is DxfPolyline2D)
                            {
                                DxfPolyline2D dxfPolyline2D = (DxfPolyline2D)entity;
                                List<IVertex2D> vertices2D = new List<IVertex2D>();
                                foreach (DxfVertex2D vertex2D in dxfPolyline2D.Vertices)
                                {
                                    vertices2D.Add(vertex2D);
                                }
                                bool closed2 = dxfPolyline2D.Closed;
                                bool flipped2 = dxfPolyline2D.ZAxis.Z == -1.0;
                                Importer.AddPolyline(entity, geometries, ref managedGeometry, vertices2D, ref closed2, flipped2);
                                return;
                            }
                            if (entity is DxfPolyline2DSpline || entity is DxfPolyline3DSpline)
                            {
                                Importer.AddSplinePolyline(entity, geometries);
                                return;
                            }
                            if (entity is DxfPolyline3D)
                            {
                                DxfPolyline3D dxfPolyline3D = (DxfPolyline3D)entity;
                                List<IVertex2D> vertices3D = new List<IVertex2D>();
                                foreach (DxfVertex3D dxfVertex3D in dxfPolyline3D.Vertices)
                                {
                                    // Z is dropped, so a 3D polyline lands on the plane as its XY
                                    // projection.
                                    vertices3D.Add(new DxfVertex2D(dxfVertex3D.X, dxfVertex3D.Y));
                                }
                                bool closed3 = dxfPolyline3D.Closed;
                                Importer.AddPolyline(entity, geometries, ref managedGeometry, vertices3D, ref closed3, false);
                                return;
                            }
                        }
                        return;
                    }
                case "ARC":
                    {
                        if (geometries != null)
                        {
                            DxfArc dxfArc = (DxfArc)entity;
                            // Angles, centre and radius are handed over unchanged. Colour and
                            // layer are set here and again by the shared tail after the switch.
                            managedGeometry = new ManagedArc(dxfArc.StartAngle, dxfArc.EndAngle, dxfArc.Center.X, dxfArc.Center.Y, dxfArc.Radius);
                            managedGeometry.LineColour = Importer.GetEntityColour(entity);
                            managedGeometry.DxfLayerName = entity.Layer.Name;
                            // A reversed extrusion (Z of -1) is mirrored with the same flip about
                            // the origin used for polylines, circles and inserts.
                            if (dxfArc.ZAxis.Z == -1.0)
                            {
                                managedGeometry.Flip(0.0, 0.0, Math.PI / 2.0);
                            }
                        }
                        break;
                    }
                case "SPLINE":
                    {
                        DxfSpline dxfSpline = entity as DxfSpline;
                        new DxfModel().Entities.Add(dxfSpline);
                        int degree = dxfSpline.Degree;
                        bool closed = dxfSpline.Closed;
                        List<Vertex2> controlPoints = new List<Vertex2>();
                        foreach (Point3D point3D in dxfSpline.ControlPoints)
                        {
                            controlPoints.Add(new Vertex2(point3D.X, point3D.Y, point3D.Z));
                        }
                        List<Vertex2> fitPoints = new List<Vertex2>();
                        foreach (Point3D point3D2 in dxfSpline.FitPoints)
                        {
                            fitPoints.Add(new Vertex2(point3D2.X, point3D2.Y, point3D2.Z));
                        }
                        List<double> knots = new List<double>();
                        knots.AddRange(dxfSpline.Knots);
                        bool weight = false;
                        // The weighted flag is true only when the spline carries weights;
                        // otherwise the weights list is passed empty.
                        weight = dxfSpline.Weights.Count != 0;
                        List<double> weights = new List<double>();
                        weights.AddRange(dxfSpline.Weights);
                        // PartBuilder.ConvertSpline decides the shape of the result. A Polygon
                        // becomes one ManagedPolygon that goes through the shared tail. An
                        // OpenPath is added segment by segment and returns here. Any other result
                        // adds nothing.
                        DrawingEntity drawingEntity = PartBuilder.ConvertSpline(new ArcSegment2(degree, controlPoints, knots, weight, weights, fitPoints, closed));
                        if (drawingEntity is Polygon)
                        {
                            Polygon polygon = drawingEntity as Polygon;
                            ManagedPolygon managedPolygon = new ManagedPolygon();
                            foreach (Segment segment in polygon.Edges)
                            {
                                ManagedGeometry segmentGeometry = null;
                                if (segment is LineSegment2)
                                {
                                    LineSegment2 lineSegment = segment as LineSegment2;
                                    segmentGeometry = new ManagedLine(lineSegment.Start.X, lineSegment.Start.Y, lineSegment.End.X, lineSegment.End.Y);
                                }
                                else if (segment is ArcPrimitive)
                                {
                                    ArcPrimitive arcPrimitive = segment as ArcPrimitive;
                                    segmentGeometry = new ManagedArc(arcPrimitive.Start.X, arcPrimitive.Start.Y, arcPrimitive.End.X, arcPrimitive.End.Y, arcPrimitive.Center.X, arcPrimitive.Center.Y, arcPrimitive.Radius, arcPrimitive.Convex);
                                }
                                // Each segment keeps the colour that the converted segment
                                // carries. For the polygon case, the shared tail afterwards
                                // recolours only the polygon object itself.
                                segmentGeometry.LineColour = Color.FromArgb(segment.Color.Alpha, segment.Color.Red, segment.Color.Green, segment.Color.Blue);
                                segmentGeometry.DxfLayerName = entity.Layer.Name;
                                if (segmentGeometry is ManagedLine)
                                {
                                    managedPolygon.AddMember(segmentGeometry as ManagedLine);
                                }
                                else
                                {
                                    managedPolygon.AddMember(segmentGeometry as ManagedArc);
                                }
                            }
                            // Verify runs after every edge is added, because the polygon is only
                            // complete at that point.
                            managedPolygon.Verify();
                            managedGeometry = managedPolygon;
                        }
                        else if (drawingEntity is OpenPath)
                        {
                            // Open results are not wrapped; each line or arc is added on its own
                            // so FindParts can join it with other pieces.
                            foreach (Segment segment2 in (drawingEntity as OpenPath).Segments)
                            {
                                ManagedGeometry segmentGeometry2 = null;
                                if (segment2 is LineSegment2)
                                {
                                    LineSegment2 lineSegment2 = segment2 as LineSegment2;
                                    segmentGeometry2 = new ManagedLine(lineSegment2.Start.X, lineSegment2.Start.Y, lineSegment2.End.X, lineSegment2.End.Y);
                                }
                                else if (segment2 is ArcPrimitive)
                                {
                                    ArcPrimitive arcPrimitive2 = segment2 as ArcPrimitive;
                                    segmentGeometry2 = new ManagedArc(arcPrimitive2.Start.X, arcPrimitive2.Start.Y, arcPrimitive2.End.X, arcPrimitive2.End.Y, arcPrimitive2.Center.X, arcPrimitive2.Center.Y, arcPrimitive2.Radius, arcPrimitive2.Convex);
                                }
                                segmentGeometry2.LineColour = Color.FromArgb(segment2.Color.Alpha, segment2.Color.Red, segment2.Color.Green, segment2.Color.Blue);
                                segmentGeometry2.DxfLayerName = entity.Layer.Name;
                                if (segmentGeometry2 is ManagedLine)
                                {
                                    geometries.Add(segmentGeometry2 as ManagedLine);
                                }
                                else
                                {
                                    geometries.Add(segmentGeometry2 as ManagedArc);
                                }
                            }
                            return;
                        }
                        break;
                    }
                case "ELLIPSE":
                    {
                        DxfEllipse dxfEllipse = entity as DxfEllipse;
                        new DxfModel().Entities.Add(dxfEllipse);
                        // The major radius is the length of the major axis vector, and minor =
                        // major × ratio. For example, an axis end of (3,4) gives 5; a ratio of 0.5
                        // gives 2.5; the axis angle is atan2(4,3), about 0.927 rad. A zero-length
                        // axis adds nothing.
                        double majorRadius = Math.Sqrt(dxfEllipse.MajorAxisEndPoint.X * dxfEllipse.MajorAxisEndPoint.X + dxfEllipse.MajorAxisEndPoint.Y * dxfEllipse.MajorAxisEndPoint.Y);
                        if (majorRadius > 0.0)
                        {
                            double minorRadius = majorRadius * dxfEllipse.MinorToMajorRatio;
                            double axisAngle = Math.Atan2(dxfEllipse.MajorAxisEndPoint.Y, dxfEllipse.MajorAxisEndPoint.X);
                            // The result is handled as for splines: a closed result becomes one
                            // polygon through the shared tail, open segments are added one by one,
                            // and anything else is dropped.
                            DrawingEntity drawingEntity2 = PartBuilder.ConvertArc(new Arc(dxfEllipse.Center.X, dxfEllipse.Center.Y, dxfEllipse.Center.Z, majorRadius, minorRadius, dxfEllipse.StartParameter, dxfEllipse.EndParameter, axisAngle));
                            if (drawingEntity2 is Polygon)
                            {
                                Polygon polygon2 = drawingEntity2 as Polygon;
                                ManagedPolygon managedPolygon2 = new ManagedPolygon();
                                foreach (Segment segment3 in polygon2.Edges)
                                {
                                    ManagedGeometry segmentGeometry3 = null;
                                    if (segment3 is LineSegment2)
                                    {
                                        LineSegment2 lineSegment3 = segment3 as LineSegment2;
                                        segmentGeometry3 = new ManagedLine(lineSegment3.Start.X, lineSegment3.Start.Y, lineSegment3.End.X, lineSegment3.End.Y);
                                    }
                                    else if (segment3 is ArcPrimitive)
                                    {
                                        ArcPrimitive arcPrimitive3 = segment3 as ArcPrimitive;
                                        segmentGeometry3 = new ManagedArc(arcPrimitive3.Start.X, arcPrimitive3.Start.Y, arcPrimitive3.End.X, arcPrimitive3.End.Y, arcPrimitive3.Center.X, arcPrimitive3.Center.Y, arcPrimitive3.Radius, arcPrimitive3.Convex);
                                    }
                                    segmentGeometry3.LineColour = Color.FromArgb(segment3.Color.Alpha, segment3.Color.Red, segment3.Color.Green, segment3.Color.Blue);
                                    segmentGeometry3.DxfLayerName = entity.Layer.Name;
                                    if (segmentGeometry3 is ManagedLine)
                                    {
                                        managedPolygon2.AddMember(segmentGeometry3 as ManagedLine);
                                    }
                                    else
                                    {
                                        managedPolygon2.AddMember(segmentGeometry3 as ManagedArc);
                                    }
                                }
                                managedPolygon2.Verify();
                                managedGeometry = managedPolygon2;
                            }
                            else if (drawingEntity2 is OpenPath)
                            {
                                foreach (Segment segment4 in (drawingEntity2 as OpenPath).Segments)
                                {
                                    ManagedGeometry segmentGeometry4 = null;
                                    if (segment4 is LineSegment2)
                                    {
                                        LineSegment2 lineSegment4 = segment4 as LineSegment2;
                                        segmentGeometry4 = new ManagedLine(lineSegment4.Start.X, lineSegment4.Start.Y, lineSegment4.End.X, lineSegment4.End.Y);
                                    }
                                    else if (segment4 is ArcPrimitive)
                                    {
                                        ArcPrimitive arcPrimitive4 = segment4 as ArcPrimitive;
                                        segmentGeometry4 = new ManagedArc(arcPrimitive4.Start.X, arcPrimitive4.Start.Y, arcPrimitive4.End.X, arcPrimitive4.End.Y, arcPrimitive4.Center.X, arcPrimitive4.Center.Y, arcPrimitive4.Radius, arcPrimitive4.Convex);
                                    }
                                    segmentGeometry4.LineColour = Color.FromArgb(segment4.Color.Alpha, segment4.Color.Red, segment4.Color.Green, segment4.Color.Blue);
                                    segmentGeometry4.DxfLayerName = entity.Layer.Name;
                                    if (segmentGeometry4 is ManagedLine)
                                    {
                                        geometries.Add(segmentGeometry4 as ManagedLine);
                                    }
                                    else
                                    {
                                        geometries.Add(segmentGeometry4 as ManagedArc);
                                    }
                                }
                                return;
                            }
                        }
                        break;
                    }
                case "POINT":
                    {
                        if (geometries != null)
                        {
                            DxfPoint dxfPoint = (DxfPoint)entity;
                            // Points go through the shared tail like lines and circles. They are
                            // carried into the scene like any other geometry.
                            managedGeometry = new ManagedPoint(dxfPoint.Position.X, dxfPoint.Position.Y);
                            managedGeometry.LineColour = Importer.GetEntityColour(entity);
                            managedGeometry.DxfLayerName = entity.Layer.Name;
                        }
                        break;
                    }
                case "REGION":
                    {
                        if (geometries != null)
                        {
                            DxfRegion dxfRegion = (DxfRegion)entity;
                            List<string> satLines = new List<string>();
                            // The region's ACIS text is read from the fourth line on, and the copy
                            // is indexed from zero. The numeric references inside the edge lines
                            // are then used as indexes into this copy.
                            for (int i = 3; i < dxfRegion.SatTextLines.Length; i++)
                            {
                                satLines.Add(dxfRegion.SatTextLines[i]);
                            }
                            foreach (string line in satLines)
                            {
                                // Each edge line holds references to a start vertex, an end vertex
                                // and a curve. Each reference has its first character dropped
                                // before parsing, so a token such as $12 gives index 12. Vertex
                                // lines in turn refer to point lines, which hold X and Y.
                                if (line.StartsWith("edge"))
                                {
                                    string[] array = line.Split(new string[]
                                    {
                                        " "
                                    }, StringSplitOptions.RemoveEmptyEntries);
                                    string startText = array[2].Remove(0, 1);
                                    string endText = array[3].Remove(0, 1);
                                    string curveText = array[5].Remove(0, 1);
                                    int startIndex = int.Parse(startText);
                                    int endIndex = int.Parse(endText);
                                    int curveIndex = int.Parse(curveText);
                                    string curve = satLines[curveIndex].Trim();
                                    int startPointIndex;
                                    Importer.ParseVertexPointIndex(satLines[startIndex], out startPointIndex);
                                    int endPointIndex;
                                    Importer.ParseVertexPointIndex(satLines[endIndex], out endPointIndex);
                                    double startX;
                                    double startY;
                                    Importer.ParsePoint(satLines[startPointIndex], out startX, out startY);
                                    double endX;
                                    double endY;
                                    Importer.ParsePoint(satLines[endPointIndex], out endX, out endY);
                                    // Straight curves become lines. Ellipse curves become arcs
                                    // from start to end, using the centre and radius read by
                                    // ParseEllipseCurve. Edges on any other curve type add
                                    // nothing.
                                    if (curve.StartsWith("straight-curve"))
                                    {
                                        ManagedLine managedLine = new ManagedLine(startX, startY, endX, endY);
                                        managedLine.LineColour = Importer.GetEntityColour(entity);
                                        managedLine.DxfLayerName = entity.Layer.Name;
                                        geometries.Add(managedLine);
                                    }
                                    else if (curve.StartsWith("ellipse-curve"))
                                    {
                                        double centreX;
                                        double centreY;
                                        double radius;
                                        Importer.ParseEllipseCurve(curve, out centreX, out centreY, out radius);
                                        ManagedArc managedArc = new ManagedArc(startX, startY, endX, endY, centreX, centreY, radius, true);
                                        managedArc.LineColour = Importer.GetEntityColour(entity);
                                        managedArc.DxfLayerName = entity.Layer.Name;
                                        geometries.Add(managedArc);
                                    }
                                }
                            }
                        }
                        // Region edges are added one by one as loose lines and arcs, so FindParts
                        // must join them into outlines like any other geometry.
                        return;
                    }
                case "CIRCLE":
                    {
                        if (geometries != null)
                        {
                            DxfCircle dxfCircle = (DxfCircle)entity;
                            managedGeometry = new ManagedCircle(dxfCircle.Center.X, dxfCircle.Center.Y, dxfCircle.Radius);
                            managedGeometry.LineColour = Importer.GetEntityColour(entity);
                            managedGeometry.DxfLayerName = entity.Layer.Name;
                            if (dxfCircle.ZAxis.Z == -1.0)
                            {
                                managedGeometry.Flip(0.0, 0.0, Math.PI / 2.0);
                            }
                        }
                        break;
                    }
                default:
                    {
                        // Unknown types are grouped by their type name, keeping every entity, so a
                        // caller can report both the names and the counts.
                        if (unsupportedEntities != null)
                        {
                            if (!unsupportedEntities.ContainsKey(entity.EntityType))
                            {
                                unsupportedEntities.Add(entity.EntityType, new List<DxfEntity>());
                            }
                            unsupportedEntities[entity.EntityType].Add(entity);
                        }
                        break;
                    }
            }
            // Shared tail for the branches that break rather than return. managedGeometry is null
            // whenever a branch built nothing, and then nothing is added.
            if (managedGeometry != null)
            {
                managedGeometry.LineColour = Importer.GetEntityColour(entity);
                managedGeometry.DxfLayerName = entity.Layer.Name;
                geometries.Add(managedGeometry);
            }
        }

        /// <summary>
        /// Splits on spaces, dropping empty entries, and reads tokens 2 and 3 as the centre and
        /// token 8 as the radius. The invariant culture keeps "." as the decimal separator whatever
        /// the machine's locale.
        /// </summary>
        private static void ParseEllipseCurve(string line, out double centreX, out double centreY, out double radius)
        {
            string[] array = line.Split(new string[]
            {
                " "
            }, StringSplitOptions.RemoveEmptyEntries);
            centreX = double.Parse(array[2], CultureInfo.InvariantCulture);
            centreY = double.Parse(array[3], CultureInfo.InvariantCulture);
            radius = double.Parse(array[8], CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The fourth space-separated token, with its first character removed, is the index of the
        /// vertex's point line within the region lines.
        /// </summary>
        private static void ParseVertexPointIndex(string line, out int index)
        {
            string s = line.Split(new string[]
            {
                " "
            }, StringSplitOptions.RemoveEmptyEntries)[3].Remove(0, 1);
            index = int.Parse(s);
        }

        /// <summary>
        /// Tokens 2 and 3 are X and Y, parsed with the invariant culture so that the decimal point
        /// does not depend on the locale.
        /// </summary>
        private static void ParsePoint(string line, out double x, out double y)
        {
            string[] array = line.Split(new string[]
            {
                " "
            }, StringSplitOptions.RemoveEmptyEntries);
            x = double.Parse(array[2], CultureInfo.InvariantCulture);
            y = double.Parse(array[3], CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Builds either one closed ManagedPolygon or a run of separate lines and arcs from the
        /// vertices; a bulge turns a segment into an arc. Vertices that repeat their neighbour are
        /// removed first, and fewer than two remaining vertices means nothing is added.
        /// </summary>
        private static void AddPolyline(DxfEntity entity, List<ManagedGeometry> geometries, ref ManagedGeometry managedGeometry, List<IVertex2D> vertices, ref bool closed, bool flipped)
        {
            // Walks backwards so that RemoveAt does not shift vertices still to be checked. Of two
            // coincident vertices, the later one is kept along with its bulge.
            for (int i = vertices.Count - 2; i > -1; i--)
            {
                IVertex2D vertex = vertices[i];
                IVertex2D nextVertex = vertices[i + 1];
                if (vertex.Position.X == nextVertex.Position.X && vertex.Position.Y == nextVertex.Position.Y)
                {
                    vertices.RemoveAt(i);
                }
            }
            // This check runs after duplicates are removed, so a polyline whose vertices all
            // coincide collapses to one vertex and adds nothing.
            if (vertices.Count < 2)
            {
                return;
            }
            // A flagged closed polyline, or one whose first and last vertices meet, becomes a
            // polygon; anything else becomes loose segments.
            if (closed)
            {
                managedGeometry = new ManagedPolygon();
                managedGeometry.DxfLayerName = entity.Layer.Name;
                managedGeometry.LineColour = Importer.GetEntityColour(entity);
            }
            else if (vertices[0].Position.X == vertices[vertices.Count - 1].Position.X && vertices[0].Position.Y == vertices[vertices.Count - 1].Position.Y)
            {
                // For example, a square drawn with five vertices, the last equal to the first, is
                // treated as closed. It gets five segments, and the fifth, from the last vertex
                // back to the first, has zero length and is skipped below, leaving four edges.
                closed = true;
                managedGeometry = new ManagedPolygon();
                managedGeometry.DxfLayerName = entity.Layer.Name;
                managedGeometry.LineColour = Importer.GetEntityColour(entity);
            }
            // A closed polyline has one segment per vertex, counting the one back to the start; an
            // open one has one fewer.
            int segmentCount = vertices.Count;
            if (!closed)
            {
                segmentCount--;
            }
            ManagedPath path = new ManagedPath();
            for (int i = 0; i < segmentCount; i++)
            {
                IVertex2D start = vertices[i];
                IVertex2D end = null;
                // Only the final segment of a closed polyline wraps around to vertex 0.
                if (i != vertices.Count - 1)
                {
                    end = vertices[i + 1];
                }
                else
                {
                    end = vertices[0];
                }
                // The bulge is read from the start vertex of each segment, so the last vertex's
                // bulge only matters when it starts the closing segment.
                if (start.Bulge != 0.0)
                {
                    if (closed)
                    {
                        // A zero-length closing segment is skipped, as in the five-vertex square
                        // example.
                        if (start.Position.X != end.Position.X || start.Position.Y != end.Position.Y || segmentCount <= 1)
                        {
                            ManagedArc managedArc = new ManagedArc(start.Position.X, start.Position.Y, end.Position.X, end.Position.Y, start.Bulge, true);
                            managedArc.LineColour = Importer.GetEntityColour(entity);
                            managedArc.DxfLayerName = entity.Layer.Name;
                            if (flipped)
                            {
                                managedArc.Flip(0.0, 0.0, Math.PI / 2.0);
                            }
                            ((ManagedPolygon)managedGeometry).AddMember(managedArc);
                        }
                    }
                    else
                    {
                        // For open polylines, managedGeometry is reused for each segment and ends
                        // up holding the last one. The callers return right after this method, so
                        // the shared tail in ConvertEntity never adds that segment a second time.
                        managedGeometry = new ManagedArc(start.Position.X, start.Position.Y, end.Position.X, end.Position.Y, start.Bulge, true);
                        managedGeometry.LineColour = Importer.GetEntityColour(entity);
                        managedGeometry.DxfLayerName = entity.Layer.Name;
                        if (flipped)
                        {
                            managedGeometry.Flip(0.0, 0.0, Math.PI / 2.0);
                        }
                        path.AddMember(managedGeometry);
                    }
                }
                else if (start.Position.X != end.Position.X || start.Position.Y != end.Position.Y)
                {
                    // Zero-length straight segments are dropped for both open and closed
                    // polylines.
                    if (closed)
                    {
                        ManagedLine managedLine = new ManagedLine(start.Position.X, start.Position.Y, end.Position.X, end.Position.Y);
                        managedLine.LineColour = Importer.GetEntityColour(entity);
                        managedLine.DxfLayerName = entity.Layer.Name;
                        if (flipped)
                        {
                            managedLine.Flip(0.0, 0.0, Math.PI / 2.0);
                        }
                        ((ManagedPolygon)managedGeometry).AddMember(managedLine);
                    }
                    else
                    {
                        managedGeometry = new ManagedLine(start.Position.X, start.Position.Y, end.Position.X, end.Position.Y);
                        managedGeometry.LineColour = Importer.GetEntityColour(entity);
                        managedGeometry.DxfLayerName = entity.Layer.Name;
                        if (flipped)
                        {
                            managedGeometry.Flip(0.0, 0.0, Math.PI / 2.0);
                        }
                        path.AddMember(managedGeometry);
                    }
                }
            }
            // A closed polyline is added as a single verified polygon.
            if (closed)
            {
                ((ManagedPolygon)managedGeometry).Verify();
                managedGeometry.LineColour = Importer.GetEntityColour(entity);
                geometries.Add(managedGeometry);
                return;
            }
            // The members were already coloured one by one; they are added as separate geometries
            // rather than as one path.
            path.LineColour = Importer.GetEntityColour(entity);
            geometries.AddRange(path.Members);
        }

        /// <summary>
        /// Tessellates the polyline by drawing it, alone in a temporary model, through a wireframe
        /// printer. Each printed polyline becomes straight lines: a closed one becomes one polygon
        /// and an open one becomes loose lines. Z is dropped.
        /// </summary>
        private static void AddSplinePolyline(DxfEntity entity, List<ManagedGeometry> geometries)
        {
            DxfModel dxfModel = new DxfModel();
            dxfModel.Entities.Add(entity);
            WireframeConsolePrinter printer = new WireframeConsolePrinter();
            GraphicsConfig config = (GraphicsConfig)GraphicsConfig.BlackBackground.Clone();
            // Each spline span and each arc is drawn as 35 straight segments; raising these values
            // gives finer outlines at the cost of more geometry.
            config.NoOfSplineLineSegments = 35;
            config.NoOfArcLineSegments = 35;
            DrawContext.Wireframe drawContext = new DrawContext.Wireframe.ModelSpace(dxfModel, config, Matrix4D.Identity);
            dxfModel.Draw(drawContext, printer);
            foreach (WW.Math.Geometry.Polyline4D polyline in printer.GetPolylines())
            {
                // An open polyline of 36 points gives 35 lines. A closed one gives 36, the last
                // running from the final point back to the first.
                int segmentCount = polyline.Count;
                if (!polyline.Closed)
                {
                    segmentCount--;
                }
                ManagedPath path = new ManagedPath();
                for (int i = 0; i < segmentCount; i++)
                {
                    Vector4D start = polyline[i];
                    Vector4D end;
                    if (i != polyline.Count - 1)
                    {
                        end = polyline[i + 1];
                    }
                    else
                    {
                        end = polyline[0];
                    }
                    ManagedLine managedLine = new ManagedLine(start.X, start.Y, end.X, end.Y);
                    managedLine.LineColour = Importer.GetEntityColour(entity);
                    managedLine.DxfLayerName = entity.Layer.Name;
                    path.AddMember(managedLine);
                }
                // Closed tessellations are handed to nest.CreateManagedPolygon as one outline, so
                // FindParts can treat them as ready-made parts.
                if (polyline.Closed)
                {
                    ManagedPolygon managedPolygon = nest.CreateManagedPolygon(path.Members);
                    geometries.Add(managedPolygon);
                }
                else
                {
                    geometries.AddRange(path.Members);
                }
            }
        }

        /// <summary>
        /// With the keep-original flag set, the colour is resolved from the layer, the true colour
        /// or the colour index, whichever the entity uses. Any other colour type, and every entity
        /// when the flag is off, gets the part outline colour.
        /// </summary>
        private static Color GetEntityColour(DxfEntity entity)
        {
            if (ColourScheme.ColourScheme.GSKeepOriginalColors)
            {
                if (entity.Color.ColorType == ColorType.ByLayer)
                {
                    return entity.Layer.Color.ToSystemDrawingColor();
                }
                if (entity.Color.ColorType == ColorType.ByColor)
                {
                    return entity.Color.ToSystemDrawingColor();
                }
                if (entity.Color.ColorType == ColorType.ByColorIndex)
                {
                    return WW.Cad.Model.Color.CreateFromColorIndex(entity.Color.ColorIndex).ToSystemDrawingColor();
                }
                return ColourScheme.ColourScheme.GSPartOutline;
            }
            return ColourScheme.ColourScheme.GSPartOutline;
        }

        /// <summary>
        /// Removes MTEXT formatting codes and returns the plain text, with a backslash-P turned
        /// into a newline. For example, a backslash f with "Arial|b0" then ";Hello", a backslash-P
        /// and "World" gives "Hello", a newline, "World". The font code empties its own
        /// semicolon-delimited part, and the backslash-P code is replaced.
        /// </summary>
        private static string StripMTextFormatting(string mText)
        {
            // When the text starts with "{", the first and last characters are removed together.
            if (mText.StartsWith("{"))
            {
                mText = mText.Remove(0, 1);
                mText = mText.Remove(mText.Length - 1, 1);
            }
            string text = "";
            // Semicolons end the arguments of codes such as font and height, so each
            // semicolon-separated part is handled on its own. The semicolons themselves never
            // reach the output.
            foreach (string part in mText.Split(new string[]
            {
                ";"
            }, StringSplitOptions.None))
            {
                string remaining = part;
                while (remaining != "")
                {
                    // A single backslash starts a code, while a doubled backslash is a literal one
                    // and is handled by the next branch.
                    if (remaining.StartsWith("\\") && !remaining.StartsWith("\\\\"))
                    {
                        Importer.SkipFormatCode(ref remaining);
                    }
                    else if (remaining.StartsWith("\\\\"))
                    {
                        // A doubled backslash yields one literal backslash in the output.
                        text += "\\";
                        remaining = remaining.Remove(0, 2);
                    }
                    else
                    {
                        // Plain text is copied up to the next backslash. If none is left, the loop
                        // ends and the rest of the part is appended after it.
                        int index = remaining.IndexOf("\\");
                        if (index == -1)
                        {
                            break;
                        }
                        text += remaining.Substring(0, index);
                        remaining = remaining.Remove(0, index);
                    }
                }
                // Appends whatever is left of the part: the tail of plain text after the last
                // code, or an empty string when a code cleared the part.
                text += remaining;
            }
            return text;
        }

        /// <summary>
        /// Removes the leading backslash, then handles the code letter that follows it. Codes not
        /// listed lose only the backslash, so their letters and arguments stay in the text.
        /// </summary>
        private static void SkipFormatCode(ref string text)
        {
            text = text.Remove(0, 1);
            if (text.Length == 0)
            {
                return;
            }
            string code = text.Substring(0, 1);
            switch (code)
            {
                // These codes take no argument, so dropping the letter removes the whole code.
                case "L":
                case "O":
                case "o":
                case "l":
                    text = text.Remove(0, 1);
                    break;
                // These codes carry an argument that runs to the semicolon, and each part already
                // ends at a semicolon. Clearing the rest of the part removes the argument.
                case "C":
                case "H":
                case "f":
                    text = "";
                    break;
                // The paragraph code is swapped for Environment.NewLine in front of the remaining
                // text.
                case "P":
                    text = text.Remove(0, 1);
                    text = text.Insert(0, Environment.NewLine);
                    break;
            }
        }

        /// <summary>
        /// Per-file outcome returned by ImportFiles.
        /// </summary>
        public sealed class ImportResult
        {
            /// <summary>
            /// False when the file could not be read or when HasInvalidParts rejected the outlines.
            /// </summary>
            public bool IsValid;
            /// <summary>
            /// Empty for a valid import, otherwise the reader's exception message or the
            /// HasInvalidParts message.
            /// </summary>
            public string Reason;
            public ImportedGeometryResult Source = new ImportedGeometryResult();
            public List<ImportedGeometryInfo> Extras = new List<ImportedGeometryInfo>();
        }
    }
}
