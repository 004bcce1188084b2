/*
 * Reads a DXF or DWG stream into a CAD model, removes its OLE entities, and turns the drawing into
 * a tree of Layer2 groups that hold the app's own geometry and text objects. Import builds and
 * initializes an AutoCadModel, stores it on the ImportFile, and then ConvertToGroup walks the
 * top-level entities. Each block insert becomes a child Layer2 that is filled recursively and then
 * moved into place. A stack of the entities being visited is pushed and popped around every
 * entity, so "by block" color and line type can be resolved from the enclosing inserts. Every
 * converted object passes through ApplyAttributes, which also records its source entity in the
 * model's EntitiesByLayerColor table and in the layer-color items of the current and root layers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using App.Nesting;
using Resources;
using App.Importing;
using AngleChoices;
using App.Resources;
using App.Editing.Elements;
using App.Grid;
using Geometry;
using PartEditing;
using WW.Drawing;

namespace Import
{
    /// <summary>
    /// The handler keeps no fields. All state during one conversion lives in the stack, layers and
    /// model passed from method to method.
    /// </summary>
    public sealed class AutoCadFileHandler : IFileHandler
    {
        /// <summary>
        /// Accepts only the two formats that Import has a reader branch for. Import has no branch
        /// for any other format, so callers check this first.
        /// </summary>
        public bool CanImport(ImportFile importFile)
        {
            return importFile.FileType == ImportFile.FileFormat.Dxf || importFile.FileType == ImportFile.FileFormat.Dwg;
        }

        public bool Import(ImportFile importFile)
        {
            WW.Cad.Model.DxfModel dxfModel_Read = null;
            // Picks the library reader that matches the format. Both return the same DxfModel
            // type, so everything after this point works the same for either format.
            if (importFile.FileType == ImportFile.FileFormat.Dxf)
            {
                dxfModel_Read = WW.Cad.IO.DxfReader.Read(importFile.FileStream);
            }
            else if (importFile.FileType == ImportFile.FileFormat.Dwg)
            {
                dxfModel_Read = WW.Cad.IO.DwgReader.Read(importFile.FileStream);
            }

            AutoCadModel autoCadModel = new AutoCadModel();
            // The OLE search runs only when UniqueOleItemCounter reports at least one item.
            if (dxfModel_Read.UniqueOleItemCounter() > 0)
            {
                // OLE entities are found by their runtime type name, lowered and searched for
                // "dxfole", rather than by a type test. ToList materializes the matches first, so
                // the removals below do not change the collection while the query is still
                // enumerating it.
                IEnumerable<WW.Cad.Model.Entities.DxfEntity> oleEntities = (from dxfEntity in dxfModel_Read.Entities
                                                 where dxfEntity.GetType().Name.ToLower().Contains("dxfole")
                                                 select dxfEntity).ToList();
                for (int i = 0; i < oleEntities.Count(); i++)
                {
                    // Each collected entity is removed from the model's top-level Entities list.
                    dxfModel_Read.Entities.Remove(oleEntities.ElementAt(i));
                }
            }
            // The model is attached and initialized only after the OLE removal, so Initialize sees
            // the reduced entity list.
            autoCadModel.DxfModel = dxfModel_Read;
            autoCadModel.Initialize();

            // The raw model is stored on the import file next to the converted Layer2 tree.
            // ConvertToGroup fills the model's EntitiesByLayerColor lists as a side effect.
            importFile.ThirdPartyModel = autoCadModel;
            importFile.ImportModel = ConvertToGroup(autoCadModel);
            // Whenever control reaches this line the result is true. Read or conversion problems
            // surface as exceptions rather than as a false result.
            return true;
        }

        /// <summary>
        /// Takes object so it accepts whatever ThirdPartyModel holds. Anything that is not an
        /// AutoCadModel with a loaded DxfModel yields null. The root Layer2 is built with a null
        /// argument, and its ColorItems are where ApplyAttributes gathers items from nested layers.
        /// </summary>
        public Layer2 ConvertToGroup(object thirdPartyModel)
        {
            AutoCadModel autoCadModel = thirdPartyModel as AutoCadModel;
            if (autoCadModel != null && autoCadModel.DxfModel != null)
            {
                Layer2 group = new Layer2(null);
                // One stack serves the whole traversal. ProcessEntity pushes and pops around each
                // entity, so the stack is empty again between top-level entities.
                Stack<WW.Cad.Model.Entities.DxfEntity> stack_EntitiesInHierarchy = new Stack<WW.Cad.Model.Entities.DxfEntity>();
                for (int i = 0; i < autoCadModel.DxfModel.Entities.Count; i++)
                {
                    WW.Cad.Model.Entities.DxfEntity dxfEntity = autoCadModel.DxfModel.Entities[i];
                    // Invisible top-level entities are not converted, and they are also deleted
                    // from the model, so this method changes the model it reads.
                    if (dxfEntity.Visible)
                    {
                        ProcessEntity(dxfEntity, stack_EntitiesInHierarchy, group, autoCadModel);
                    }
                    else
                    {
                        autoCadModel.DxfModel.Entities.RemoveAt(i);
                        // Stepping the index back after RemoveAt makes the loop read the same
                        // index again, which now holds the next entity. For example, removing the
                        // entity at index 3 moves the old index 4 down to 3, and i-- followed by
                        // the loop's i++ visits index 3 again.
                        i--;
                    }
                }
                return group;
            }
            return null;
        }

        /// <summary>
        /// Dispatches one entity. An INSERT gets a fresh child layer, which is attached to the
        /// parent only when ProcessInsert reports success. Every other entity is converted directly
        /// into the given layer.
        /// </summary>
        private void ProcessEntity(WW.Cad.Model.Entities.DxfEntity dxfEntity, Stack<WW.Cad.Model.Entities.DxfEntity> stack_EntitiesInHierarchy, Layer2 layer, AutoCadModel model)
        {
            // The entity stays on the stack while its children are processed. For a nested entity,
            // ElementAt(0) is the entity itself, ElementAt(1) is its insert, and so on outward.
            // GetColor and GetLineType rely on this order.
            stack_EntitiesInHierarchy.Push(dxfEntity);
            // The type is detected by the EntityType string rather than by a cast. ProcessInsert
            // then casts to DxfInsert, and a failing cast lands in its catch block.
            if (dxfEntity.EntityType == "INSERT")
            {
                // If ProcessInsert returns false, this layer and anything already converted into
                // it is simply not added.
                Layer2 childLayer = new Layer2(layer);
                if (ProcessInsert(dxfEntity, stack_EntitiesInHierarchy, childLayer, model))
                {
                    layer.Children.Add(childLayer);
                }
            }
            else
            {
                ProcessGeometry(dxfEntity, stack_EntitiesInHierarchy, layer, model);
            }
            stack_EntitiesInHierarchy.Pop();
        }

        /// <summary>
        /// Converts a block reference by filling layer with the block's entities in block
        /// coordinates and then moving the whole layer into place. It returns false for a missing
        /// or empty block and for any exception. An exception raised while converting one of the
        /// block's entities therefore drops this insert instead of aborting the import.
        /// </summary>
        private bool ProcessInsert(WW.Cad.Model.Entities.DxfEntity dxfEntity, Stack<WW.Cad.Model.Entities.DxfEntity> stack_EntitiesInHierarchy, Layer2 layer, AutoCadModel model)
        {
            try
            {
                WW.Cad.Model.Entities.DxfInsert dxfInsert = (WW.Cad.Model.Entities.DxfInsert)dxfEntity;
                if (dxfInsert.Block != null && dxfInsert.Block.Entities.Count != 0)
                {
                    double rotation = dxfInsert.Rotation;
                    // Only the magnitude of the X scale sets the uniform scale; Y and Z contribute
                    // only through the sign of Y. For ScaleFactor (-2, 3, 1) this gives scale 2,
                    // fFlipX true and fFlipY false.
                    double scale = Math.Abs(dxfInsert.ScaleFactor.X);
                    bool fFlipX = dxfInsert.ScaleFactor.X < 0.0;
                    bool fFlipY = dxfInsert.ScaleFactor.Y < 0.0;
                    // Block entities are walked from last to first, so removing an invisible one
                    // does not shift the entities still to be visited.
                    for (int i = dxfInsert.Block.Entities.Count - 1; i > -1; i--)
                    {
                        WW.Cad.Model.Entities.DxfEntity blockEntity = dxfInsert.Block.Entities[i];
                        if (blockEntity.Visible)
                        {
                            // Block contents go through ProcessEntity while the insert is still on
                            // the stack. Nested inserts therefore recurse with their own child
                            // layers, and ByBlock attributes resolve against this insert.
                            ProcessEntity(blockEntity, stack_EntitiesInHierarchy, layer, model);
                        }
                        else
                        {
                            dxfInsert.Block.Entities.Remove(blockEntity);
                        }
                    }
                    // Order matters here. The base point is moved to the origin before scaling, so
                    // scaling happens about the base point. For example, a point one unit right of
                    // the base point ends up two units right of the insertion point at scale 2.
                    // Only after the flip handling is the layer moved to the insertion point and
                    // passed to TransformAll with the rotation.
                    layer.Translate(-dxfInsert.Block.BasePoint.X, -dxfInsert.Block.BasePoint.Y, -dxfInsert.Block.BasePoint.Z);
                    layer.ScaleAll(scale);
                    // A negative X scale is handled by ClearOffsets and a negative Y scale by
                    // ClearStretch, not by a negative scale value.
                    if (fFlipX)
                    {
                        layer.ClearOffsets();
                    }
                    if (fFlipY)
                    {
                        layer.ClearStretch();
                    }
                    layer.Translate(dxfInsert.InsertionPoint.X, dxfInsert.InsertionPoint.Y, dxfInsert.InsertionPoint.Z);
                    layer.TransformAll(dxfInsert.InsertionPoint.X, dxfInsert.InsertionPoint.Y, rotation);
                    // The extrusion Z is rounded to 8 places before the comparison, so a value
                    // such as -0.9999999999 read from the file still counts as -1.
                    if (Math.Round(dxfInsert.ZAxis.Z, 8) == -1.0)
                    {
                        layer.ClearOffsets();
                    }
                    // The child layer takes the block's name, so repeated inserts of one block
                    // produce sibling layers with the same name.
                    layer.Name = dxfInsert.Block.Name;
                    return true;
                }
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Routes an entity to its converter by trying each library type in turn with as, and the
        /// first match returns. Every path ends in either a converter or AddUnsupported, so no
        /// entity leaves this method unhandled.
        /// </summary>
        private static void ProcessGeometry(WW.Cad.Model.Entities.DxfEntity dxfEntity, Stack<WW.Cad.Model.Entities.DxfEntity> stack_EntitiesInHierarchy, Layer2 layer, AutoCadModel model)
        {
            WW.Cad.Model.Entities.DxfPoint dxfPoint = dxfEntity as WW.Cad.Model.Entities.DxfPoint;
            if (dxfPoint != null)
            {
                AddPoint(dxfPoint, stack_EntitiesInHierarchy, layer, model);
                return;
            }
            WW.Cad.Model.Entities.DxfLine dxfLine = dxfEntity as WW.Cad.Model.Entities.DxfLine;
            if (dxfLine != null)
            {
                AddLine(dxfLine, stack_EntitiesInHierarchy, layer, model);
                return;
            }
            WW.Cad.Model.Entities.DxfArc dxfArc = dxfEntity as WW.Cad.Model.Entities.DxfArc;
            if (dxfArc != null)
            {
                AddArc(dxfArc, stack_EntitiesInHierarchy, layer, model);
                return;
            }
            WW.Cad.Model.Entities.DxfCircle dxfCircle = dxfEntity as WW.Cad.Model.Entities.DxfCircle;
            if (dxfCircle != null)
            {
                AddCircle(dxfCircle, stack_EntitiesInHierarchy, layer, model);
                return;
            }
            WW.Cad.Model.Entities.DxfEllipse dxfEllipse = dxfEntity as WW.Cad.Model.Entities.DxfEllipse;
            if (dxfEllipse != null)
            {
                AddEllipse(dxfEllipse, stack_EntitiesInHierarchy, layer, model);
                return;
            }
            WW.Cad.Model.Entities.DxfSpline dxfSpline = dxfEntity as WW.Cad.Model.Entities.DxfSpline;
            if (dxfSpline != null)
            {
                AddSpline(dxfSpline, stack_EntitiesInHierarchy, layer, model);
                return;
            }
            WW.Cad.Model.Entities.DxfPolyline2D dxfPolyline2D = dxfEntity as WW.Cad.Model.Entities.DxfPolyline2D;
            if (dxfPolyline2D != null)
            {
                AddPolyline2D(dxfPolyline2D, stack_EntitiesInHierarchy, layer, model);
                return;
            }
            // Spline-fitted polylines go to AddSplinePolyline. This test comes after the plain
            // DxfPolyline2D test, which returns first for any entity that matches that type.
            WW.Cad.Model.Entities.DxfPolyline2DSpline dxfPolyline2DSpline = dxfEntity as WW.Cad.Model.Entities.DxfPolyline2DSpline;
            if (dxfPolyline2DSpline == null)
            {
                if (!(dxfEntity is WW.Cad.Model.Entities.DxfPolyline3DSpline))
                {
                    WW.Cad.Model.Entities.DxfPolyline3D dxfPolyline3D = dxfEntity as WW.Cad.Model.Entities.DxfPolyline3D;
                    if (dxfPolyline3D != null)
                    {
                        AddPolyline3D(dxfPolyline3D, stack_EntitiesInHierarchy, layer, model);
                        return;
                    }
                    WW.Cad.Model.Entities.DxfLwPolyline dxfLwPolyline = dxfEntity as WW.Cad.Model.Entities.DxfLwPolyline;
                    if (dxfLwPolyline != null)
                    {
                        AddLwPolyline(dxfLwPolyline, stack_EntitiesInHierarchy, layer, model);
                        return;
                    }
                    WW.Cad.Model.Entities.DxfText dxfText = dxfEntity as WW.Cad.Model.Entities.DxfText;
                    if (dxfText != null)
                    {
                        AddText(dxfText, stack_EntitiesInHierarchy, layer, model);
                        return;
                    }
                    WW.Cad.Model.Entities.DxfMText dxfMText = dxfEntity as WW.Cad.Model.Entities.DxfMText;
                    if (dxfMText != null)
                    {
                        AddMText(dxfMText, stack_EntitiesInHierarchy, layer, model);
                        return;
                    }
                }
                else
                {
                    AddSplinePolyline((WW.Cad.Model.Entities.DxfPolyline2DSpline)dxfEntity, stack_EntitiesInHierarchy, layer, model);
                    return;
                }
            }
            else
            {
                AddSplinePolyline(dxfPolyline2DSpline, stack_EntitiesInHierarchy, layer, model);
                return;
            }
            // Reached only when none of the type tests above matched.
            AddUnsupported(dxfEntity, stack_EntitiesInHierarchy, layer, model);
        }

        /// <summary>
        /// Points keep their Z and go into the layer's Points list.
        /// </summary>
        private static void AddPoint(WW.Cad.Model.Entities.DxfPoint dxfPoint, Stack<WW.Cad.Model.Entities.DxfEntity> stack_EntitiesInHierarchy, Layer2 layer, AutoCadModel model)
        {
            Point2 point = new Point2(dxfPoint.Position.X, dxfPoint.Position.Y, dxfPoint.Position.Z);
            ApplyAttributes(point, dxfPoint, stack_EntitiesInHierarchy, layer, model);
            layer.Points.Add(point);
        }

        private static void AddLine(WW.Cad.Model.Entities.DxfLine dxfLine, Stack<WW.Cad.Model.Entities.DxfEntity> stack_EntitiesInHierarchy, Layer2 layer, AutoCadModel model)
        {
            // Lines keep their full 3D start and end points and go into layer.Entities.
            LineSegment2 line = new LineSegment2(dxfLine.Start.X, dxfLine.Start.Y, dxfLine.Start.Z, dxfLine.End.X, dxfLine.End.Y, dxfLine.End.Z);
            ApplyAttributes(line, dxfLine, stack_EntitiesInHierarchy, layer, model);
            layer.Entities.Add(line);
        }

        private static void AddArc(WW.Cad.Model.Entities.DxfArc dxfArc, Stack<WW.Cad.Model.Entities.DxfEntity> stack_EntitiesInHierarchy, Layer2 layer, AutoCadModel model)
        {
            // Arcs with a radius of 0.0001 or less, and arcs whose computed center or radius is
            // NaN, are dropped. ApplyAttributes is never reached for them, so they leave no record
            // in the layer or in the model table.
            if (dxfArc.Radius > 0.0001)
            {
                ArcPrimitive arc = new ArcPrimitive(dxfArc.Center.X, dxfArc.Center.Y, dxfArc.Center.Z, dxfArc.StartAngle, dxfArc.EndAngle, dxfArc.Radius);
                if (!double.IsNaN(arc.Center.X) && !double.IsNaN(arc.Center.Y) && !double.IsNaN(arc.Radius))
                {
                    // With an extrusion of (0,0,-1), the DXF arbitrary-axis rule gives an object X
                    // axis of (-1,0,0) and a Z axis of (0,0,-1). The arc is therefore mirrored
                    // with MirrorX(0.0), and its Z values are negated.
                    if (Math.Round(dxfArc.ZAxis.Z, 8) == -1.0)
                    {
                        arc.MirrorX(0.0);
                        arc.Start.Z *= -1.0;
                        arc.End.Z *= -1.0;
                        arc.Center.Z *= -1.0;
                    }
                    ApplyAttributes(arc, dxfArc, stack_EntitiesInHierarchy, layer, model);
                    layer.Entities.Add(arc);
                }
            }
        }

        private static void AddCircle(WW.Cad.Model.Entities.DxfCircle dxfCircle, Stack<WW.Cad.Model.Entities.DxfEntity> stack_EntitiesInHierarchy, Layer2 layer, AutoCadModel model)
        {
            // Same radius threshold as arcs. Circles are mirrored for a downward extrusion but
            // their Z is left as read, and they are stored in layer.Leaders.
            if (dxfCircle.Radius > 0.0001)
            {
                Circle circle = new Circle(dxfCircle.Center.X, dxfCircle.Center.Y, dxfCircle.Center.Z, dxfCircle.Radius);
                if (Math.Round(dxfCircle.ZAxis.Z, 8) == -1.0)
                {
                    circle.MirrorX(0.0);
                }
                ApplyAttributes(circle, dxfCircle, stack_EntitiesInHierarchy, layer, model);
                layer.Leaders.Add(circle);
            }
        }

        private static void AddEllipse(WW.Cad.Model.Entities.DxfEllipse dxfEllipse, Stack<WW.Cad.Model.Entities.DxfEntity> stack_EntitiesInHierarchy, Layer2 layer, AutoCadModel model)
        {
            // The major axis endpoint's X and Y give both the length and the direction of the
            // major axis. For an endpoint of (3,4) with a ratio of 0.5, radiusX is 5, radiusY is
            // 2.5 and rotation is atan2(4,3), about 0.927 rad. An ellipse with a zero-length major
            // axis is skipped.
            double majorLength = Math.Sqrt(dxfEllipse.MajorAxisEndPoint.X * dxfEllipse.MajorAxisEndPoint.X + dxfEllipse.MajorAxisEndPoint.Y * dxfEllipse.MajorAxisEndPoint.Y);
            if (majorLength > 0.0)
            {
                double radiusX = majorLength;
                double radiusY = majorLength * dxfEllipse.MinorToMajorRatio;
                double rotation = Math.Atan2(dxfEllipse.MajorAxisEndPoint.Y, dxfEllipse.MajorAxisEndPoint.X);
                double startParameter = dxfEllipse.StartParameter;
                double endParameter = dxfEllipse.EndParameter;
                if (Math.Round(dxfEllipse.ZAxis.Z, 8) == -1.0)
                {
                    double previousStart = startParameter;
                    // For a downward extrusion the parameter range is swapped and reflected
                    // through 2π (6.283185307179586). For example, start 0 and end π/2 become
                    // start 3π/2 and end 2π.
                    startParameter = 6.283185307179586 - endParameter;
                    endParameter = 6.283185307179586 - previousStart;
                }
                // The ellipse is built as an Arc and stored in layer.Arcs.
                Arc ellipse = new Arc(dxfEllipse.Center.X, dxfEllipse.Center.Y, dxfEllipse.Center.Z, radiusX, radiusY, startParameter, endParameter, rotation);
                ApplyAttributes(ellipse, dxfEllipse, stack_EntitiesInHierarchy, layer, model);
                layer.Arcs.Add(ellipse);
            }
        }

        private static void AddSpline(WW.Cad.Model.Entities.DxfSpline dxfSpline, Stack<WW.Cad.Model.Entities.DxfEntity> stack_EntitiesInHierarchy, Layer2 layer, AutoCadModel model)
        {
            int degree = dxfSpline.Degree;
            bool closed = dxfSpline.Closed;
            // Control points, fit points, knots and weights are copied into new lists of the app's
            // own types before the spline is built.
            List<Vertex2> controlPoints = new List<Vertex2>();
            foreach (WW.Math.Point3D point3D in dxfSpline.ControlPoints)
            {
                controlPoints.Add(new Vertex2(point3D.X, point3D.Y, point3D.Z));
            }
            List<Vertex2> fitPoints = new List<Vertex2>();
            foreach (WW.Math.Point3D point3D2 in dxfSpline.FitPoints)
            {
                fitPoints.Add(new Vertex2(point3D2.X, point3D2.Y, point3D2.Z));
            }
            List<double> knots = new List<double>();
            knots.AddRange(dxfSpline.Knots);
            // hasWeights is true exactly when the file lists at least one weight. The weight list
            // is copied either way.
            bool hasWeights = false;
            if (dxfSpline.Weights.Count == 0)
            {
                hasWeights = false;
            }
            else
            {
                hasWeights = true;
            }
            List<double> weights = new List<double>();
            weights.AddRange(dxfSpline.Weights);
            ArcSegment2 spline = new ArcSegment2(degree, controlPoints, knots, hasWeights, weights, fitPoints, closed);
            ApplyAttributes(spline, dxfSpline, stack_EntitiesInHierarchy, layer, model);
            // Splines are stored in layer.Hatches.
            layer.Hatches.Add(spline);
        }

        private static void AddPolyline2D(WW.Cad.Model.Entities.DxfPolyline2D dxfPolyline2D, Stack<WW.Cad.Model.Entities.DxfEntity> stack_EntitiesInHierarchy, Layer2 layer, AutoCadModel model)
        {
            // Fewer than two vertices cannot form a segment, so such polylines are dropped without
            // a record.
            if (dxfPolyline2D.Vertices.Count < 2)
            {
                return;
            }
            OpenPath openPath = null;
            Polygon polygon = null;
            bool closed;
            // An open polyline whose last vertex equals its first in X and Y is treated as closed.
            // For vertices A, B, C, A this gives a Polygon with segments A-B, B-C and C-A.
            if (!(closed = dxfPolyline2D.Closed))
            {
                WW.Cad.Model.Entities.IVertex2D ivertex2D = dxfPolyline2D.Vertices[dxfPolyline2D.Vertices.Count - 1];
                WW.Cad.Model.Entities.IVertex2D ivertex2D2 = dxfPolyline2D.Vertices[0];
                if (ivertex2D.Position.X == ivertex2D2.Position.X && ivertex2D.Position.Y == ivertex2D2.Position.Y)
                {
                    closed = true;
                }
            }
            if (closed)
            {
                polygon = new Polygon();
            }
            else
            {
                openPath = new OpenPath();
            }
            // Each vertex is joined to the next one. The last vertex is joined back to the first
            // only when the polyline is closed, and not when it already lies on the first vertex;
            // that case is the auto-closed one, whose closing segment was already made.
            for (int i = 0; i < dxfPolyline2D.Vertices.Count; i++)
            {
                WW.Cad.Model.Entities.IVertex2D ivertex2D = dxfPolyline2D.Vertices[i];
                WW.Cad.Model.Entities.IVertex2D ivertex2D2 = null;
                if (i != dxfPolyline2D.Vertices.Count - 1)
                {
                    ivertex2D2 = dxfPolyline2D.Vertices[i + 1];
                }
                else
                {
                    if (!closed)
                    {
                        break;
                    }
                    ivertex2D2 = dxfPolyline2D.Vertices[0];
                    if (ivertex2D2.Position.X == ivertex2D.Position.X && ivertex2D2.Position.Y == ivertex2D.Position.Y)
                    {
                        break;
                    }
                }
                Segment vertexConnection = null;
                // A bulge of 0 means a straight segment. Otherwise the start vertex's bulge, which
                // in DXF is the tangent of a quarter of the included angle, defines an arc to the
                // next vertex; a bulge of 1 is a half circle. Segments are built at Z = 0, and the
                // polyline's elevation is not applied.
                if (ivertex2D.Bulge == 0.0)
                {
                    vertexConnection = new LineSegment2(ivertex2D.Position.X, ivertex2D.Position.Y, 0.0, ivertex2D2.Position.X, ivertex2D2.Position.Y, 0.0);
                }
                else
                {
                    ArcPrimitive arcSegment = new ArcPrimitive(ivertex2D.Position.X, ivertex2D.Position.Y, ivertex2D2.Position.X, ivertex2D2.Position.Y, ivertex2D.Bulge);
                    // A bulge arc whose center or radius comes out NaN is skipped. This leaves a
                    // gap in the path rather than failing.
                    if (double.IsNaN(arcSegment.Center.X) || double.IsNaN(arcSegment.Center.Y) || double.IsNaN(arcSegment.Radius))
                    {
                        arcSegment = null;
                    }
                    vertexConnection = arcSegment;
                }
                if (vertexConnection != null)
                {
                    // Each call also appends the polyline to the model's per-layer-color list. One
                    // polyline therefore appears there once per segment and once more for the
                    // whole shape.
                    ApplyAttributes(vertexConnection, dxfPolyline2D, stack_EntitiesInHierarchy, layer, model);
                    if (closed)
                    {
                        polygon.AddSegment(vertexConnection);
                    }
                    else
                    {
                        openPath.AddEntity(vertexConnection);
                    }
                }
            }
            if (closed)
            {
                // Closed shapes with fewer than two edges are discarded. For example, two vertices
                // both at (0,0) are auto-closed, give one zero-length edge, and are dropped.
                if (polygon.Edges.Count < 2)
                {
                    return;
                }
                // The whole assembled shape is mirrored once here, after all segments exist.
                // Closed shapes go to layer.Leaders and open ones to layer.OpenPaths.
                if (Math.Round(dxfPolyline2D.ZAxis.Z, 8) == -1.0)
                {
                    polygon.MirrorX(0.0);
                }
                ApplyAttributes(polygon, dxfPolyline2D, stack_EntitiesInHierarchy, layer, model);
                layer.Leaders.Add(polygon);
                return;
            }
            else
            {
                if (Math.Round(dxfPolyline2D.ZAxis.Z, 8) == -1.0)
                {
                    openPath.MirrorX(0.0);
                }
                ApplyAttributes(openPath, dxfPolyline2D, stack_EntitiesInHierarchy, layer, model);
                layer.OpenPaths.Add(openPath);
            }
        }

        private static void AddSplinePolyline(WW.Cad.Model.Entities.DxfPolyline2DSpline dxfPolyline2DSpline, Stack<WW.Cad.Model.Entities.DxfEntity> stack_EntitiesInHierarchy, Layer2 layer, AutoCadModel model)
        {
            int degree = -1;
            bool closed = dxfPolyline2DSpline.Closed;
            // With no spline type, the stored approximation points are drawn as straight lines.
            // dxfVertex2D holds the previous point, so n points give n-1 lines, plus a closing
            // line from the last point back to the first when the polyline is closed. An empty
            // point list adds nothing.
            if (dxfPolyline2DSpline.SplineType == WW.Cad.Model.Entities.SplineType.None)
            {
                WW.Cad.Model.Entities.DxfVertex2D dxfVertex2D = null;
                if (dxfPolyline2DSpline.ApproximationPoints.Count == 0)
                {
                    return;
                }
                for (int i = 0; i < dxfPolyline2DSpline.ApproximationPoints.Count; i++)
                {
                    WW.Cad.Model.Entities.DxfVertex2D dxfVertex2D2 = dxfPolyline2DSpline.ApproximationPoints[i];
                    if (dxfVertex2D == null)
                    {
                        dxfVertex2D = dxfVertex2D2;
                    }
                    else
                    {
                        LineSegment2 line = new LineSegment2(dxfVertex2D.X, dxfVertex2D.Y, 0.0, dxfVertex2D2.X, dxfVertex2D2.Y, 0.0);
                        ApplyAttributes(line, dxfPolyline2DSpline, stack_EntitiesInHierarchy, layer, model);
                        layer.Entities.Add(line);
                        dxfVertex2D = dxfVertex2D2;
                    }
                }
                if (dxfPolyline2DSpline.Closed)
                {
                    WW.Cad.Model.Entities.DxfVertex2D dxfVertex2D3 = dxfPolyline2DSpline.ApproximationPoints[0];
                    LineSegment2 closingLine = new LineSegment2(dxfVertex2D.X, dxfVertex2D.Y, 0.0, dxfVertex2D3.X, dxfVertex2D3.Y, 0.0);
                    ApplyAttributes(closingLine, dxfPolyline2DSpline, stack_EntitiesInHierarchy, layer, model);
                    layer.Entities.Add(closingLine);
                }
                return;
            }
            // Quadratic maps to degree 2 and cubic to degree 3. Any other type throws
            // NotSupportedException, which aborts the import unless the polyline sits inside a
            // block insert, whose catch block drops that insert instead.
            if (dxfPolyline2DSpline.SplineType == WW.Cad.Model.Entities.SplineType.QuadraticBSpline)
            {
                degree = 2;
            }
            else
            {
                if (dxfPolyline2DSpline.SplineType != WW.Cad.Model.Entities.SplineType.CubicBSpline)
                {
                    throw new NotSupportedException();
                }
                degree = 3;
            }

            List<Vertex2> controlPoints = new List<Vertex2>();
            foreach (WW.Cad.Model.Entities.DxfVertex2D dxfVertex2D4 in dxfPolyline2DSpline.ControlPoints)
            {
                // Control points take the polyline's Elevation as their Z.
                controlPoints.Add(new Vertex2(dxfVertex2D4.X, dxfVertex2D4.Y, dxfPolyline2DSpline.Elevation));
            }
            // A cubic spline needs at least degree + 1 = 4 control points. With exactly three, a
            // Clone3 copy of the middle point is inserted, making four. Other counts pass through
            // unchanged.
            if (controlPoints.Count == 3 && degree == 3)
            {
                controlPoints.Insert(1, controlPoints[1].Clone3());
            }
            List<double> knotVector = new List<double>();
            // Builds a clamped uniform knot vector: degree + 1 zeros, steps of one in the middle,
            // and degree + 1 copies of the last value. Four points at degree 3 give 8 knots,
            // [0,0,0,0,1,1,1,1]. Five points at degree 2 give [0,0,0,1,2,3,3,3].
            int knotCount = controlPoints.Count + degree + 1;
            int knotValue = 0;
            for (int j = 0; j < knotCount; j++)
            {
                knotVector.Add(knotValue);
                if (j >= degree && j < knotCount - (degree + 1))
                {
                    knotValue++;
                }
            }

            List<double> knots = knotVector;
            List<double> weights = new List<double>();
            List<Vertex2> fitPoints = new List<Vertex2>();
            // The spline has no weights, no fit points and hasWeights false, and like the other
            // splines it is stored in layer.Hatches.
            ArcSegment2 spline = new ArcSegment2(degree, controlPoints, knots, false, weights, fitPoints, closed);
            ApplyAttributes(spline, dxfPolyline2DSpline, stack_EntitiesInHierarchy, layer, model);
            layer.Hatches.Add(spline);
        }

        private static void AddPolyline3D(WW.Cad.Model.Entities.DxfPolyline3D dxfPolyline3D, Stack<WW.Cad.Model.Entities.DxfEntity> stack_EntitiesInHierarchy, Layer2 layer, AutoCadModel model)
        {
            if (dxfPolyline3D.Vertices.Count < 2)
            {
                return;
            }
            OpenPath openPath = null;
            Polygon polygon = null;
            bool closed;
            // Unlike the 2D variants, only the Closed flag decides whether the result is closed.
            // There is no check for a first and last vertex that coincide.
            if (closed = dxfPolyline3D.Closed)
            {
                polygon = new Polygon();
            }
            else
            {
                openPath = new OpenPath();
            }
            for (int i = 0; i < dxfPolyline3D.Vertices.Count; i++)
            {
                WW.Cad.Model.Entities.DxfVertex3D dxfVertex3D = dxfPolyline3D.Vertices[i];
                WW.Cad.Model.Entities.DxfVertex3D dxfVertex3D2 = null;
                if (i != dxfPolyline3D.Vertices.Count - 1)
                {
                    dxfVertex3D2 = dxfPolyline3D.Vertices[i + 1];
                }
                else
                {
                    if (!closed)
                    {
                        break;
                    }
                    dxfVertex3D2 = dxfPolyline3D.Vertices[0];
                    // The closing segment is skipped when the first and last vertices match in X,
                    // Y and Z.
                    if (dxfVertex3D2.X == dxfVertex3D.X && dxfVertex3D2.Y == dxfVertex3D.Y && dxfVertex3D2.Z == dxfVertex3D.Z)
                    {
                        break;
                    }
                }
                // All 3D polyline segments are straight lines with full 3D coordinates. No
                // extrusion mirroring is applied here.
                LineSegment2 line = new LineSegment2(dxfVertex3D.X, dxfVertex3D.Y, dxfVertex3D.Z, dxfVertex3D2.X, dxfVertex3D2.Y, dxfVertex3D2.Z);
                ApplyAttributes(line, dxfPolyline3D, stack_EntitiesInHierarchy, layer, model);
                if (closed)
                {
                    polygon.AddShape(line);
                }
                else
                {
                    openPath.AddLine(line);
                }
            }
            if (closed)
            {
                if (polygon.Edges.Count < 2)
                {
                    return;
                }
                ApplyAttributes(polygon, dxfPolyline3D, stack_EntitiesInHierarchy, layer, model);
                layer.Leaders.Add(polygon);
                return;
            }
            else
            {
                ApplyAttributes(openPath, dxfPolyline3D, stack_EntitiesInHierarchy, layer, model);
                layer.OpenPaths.Add(openPath);
            }
        }

        private static void AddLwPolyline(WW.Cad.Model.Entities.DxfLwPolyline dxfLwPolyline, Stack<WW.Cad.Model.Entities.DxfEntity> stack_EntitiesInHierarchy, Layer2 layer, AutoCadModel model)
        {
            // Follows the same steps as AddPolyline2D: the two-vertex minimum, auto-closing on a
            // matching first and last vertex, bulge arcs, NaN arcs skipped, the two-edge minimum
            // and mirroring for a downward extrusion.
            if (dxfLwPolyline.Vertices.Count < 2)
            {
                return;
            }
            OpenPath openPath = null;
            Polygon polygon = null;
            bool closed;
            if (!(closed = dxfLwPolyline.Closed))
            {
                WW.Cad.Model.Entities.IVertex2D ivertex2D = dxfLwPolyline.Vertices[dxfLwPolyline.Vertices.Count - 1];
                WW.Cad.Model.Entities.IVertex2D ivertex2D2 = dxfLwPolyline.Vertices[0];
                if (ivertex2D.Position.X == ivertex2D2.Position.X && ivertex2D.Position.Y == ivertex2D2.Position.Y)
                {
                    closed = true;
                }
            }
            if (closed)
            {
                polygon = new Polygon();
            }
            else
            {
                openPath = new OpenPath();
            }
            for (int i = 0; i < dxfLwPolyline.Vertices.Count; i++)
            {
                WW.Cad.Model.Entities.IVertex2D ivertex2D = dxfLwPolyline.Vertices[i];
                WW.Cad.Model.Entities.IVertex2D ivertex2D2 = null;
                if (i != dxfLwPolyline.Vertices.Count - 1)
                {
                    ivertex2D2 = dxfLwPolyline.Vertices[i + 1];
                }
                else
                {
                    if (!closed)
                    {
                        break;
                    }
                    ivertex2D2 = dxfLwPolyline.Vertices[0];
                    if (ivertex2D2.Position.X == ivertex2D.Position.X && ivertex2D2.Position.Y == ivertex2D.Position.Y)
                    {
                        break;
                    }
                }
                Segment vertexConnection = null;
                if (ivertex2D.Bulge == 0.0)
                {
                    vertexConnection = new LineSegment2(ivertex2D.Position.X, ivertex2D.Position.Y, 0.0, ivertex2D2.Position.X, ivertex2D2.Position.Y, 0.0);
                }
                else
                {
                    ArcPrimitive circleSegment = new ArcPrimitive(ivertex2D.Position.X, ivertex2D.Position.Y, ivertex2D2.Position.X, ivertex2D2.Position.Y, ivertex2D.Bulge);
                    if (double.IsNaN(circleSegment.Center.X) || double.IsNaN(circleSegment.Center.Y) || double.IsNaN(circleSegment.Radius))
                    {
                        circleSegment = null;
                    }
                    vertexConnection = circleSegment;
                }
                if (vertexConnection != null)
                {
                    // As in the 2D case, the source polyline is recorded in the model table for
                    // each segment and again for the finished shape.
                    ApplyAttributes(vertexConnection, dxfLwPolyline, stack_EntitiesInHierarchy, layer, model);
                    if (closed)
                    {
                        polygon.AddSegment(vertexConnection);
                    }
                    else
                    {
                        openPath.AddEntity(vertexConnection);
                    }
                }
            }
            if (closed)
            {
                if (polygon.Edges.Count < 2)
                {
                    return;
                }
                if (Math.Round(dxfLwPolyline.ZAxis.Z, 8) == -1.0)
                {
                    polygon.MirrorX(0.0);
                }
                ApplyAttributes(polygon, dxfLwPolyline, stack_EntitiesInHierarchy, layer, model);
                layer.Leaders.Add(polygon);
                return;
            }
            else
            {
                if (Math.Round(dxfLwPolyline.ZAxis.Z, 8) == -1.0)
                {
                    openPath.MirrorX(0.0);
                }
                ApplyAttributes(openPath, dxfLwPolyline, stack_EntitiesInHierarchy, layer, model);
                layer.OpenPaths.Add(openPath);
            }
        }

        private static void AddText(WW.Cad.Model.Entities.DxfText dxfText, Stack<WW.Cad.Model.Entities.DxfEntity> stack_EntitiesInHierarchy, Layer2 layer, AutoCadModel model)
        {
            string text = dxfText.Text;
            WW.Math.Point3D point3D = dxfText.AlignmentPoint1;
            WW.Math.Point3D? point3D2Nullable = dxfText.AlignmentPoint2;
            double height = (double)dxfText.Height;
            WW.Cad.Model.Entities.TextHorizontalAlignment horizontalAlignment = dxfText.HorizontalAlignment;
            WW.Cad.Model.Entities.TextVerticalAlignment verticalAlignment = dxfText.VerticalAlignment;
            // These defaults remain for any library alignment not listed below. That includes
            // horizontal Left and vertical Baseline, which map to the same defaults.
            Text.HorizontalTextAlignment horizontalTextAlignment = Text.HorizontalTextAlignment.Left;
            Text.VerticalTextAlignment verticalTextAlignment = Text.VerticalTextAlignment.Baseline;
            switch (horizontalAlignment)
            {
                case WW.Cad.Model.Entities.TextHorizontalAlignment.Center:
                    {
                        horizontalTextAlignment = Text.HorizontalTextAlignment.Center;
                        break;
                    }
                case WW.Cad.Model.Entities.TextHorizontalAlignment.Right:
                    {
                        horizontalTextAlignment = Text.HorizontalTextAlignment.Right;
                        break;
                    }
                case WW.Cad.Model.Entities.TextHorizontalAlignment.Aligned:
                    {
                        horizontalTextAlignment = Text.HorizontalTextAlignment.Aligned;
                        break;
                    }
                case WW.Cad.Model.Entities.TextHorizontalAlignment.Middle:
                    {
                        horizontalTextAlignment = Text.HorizontalTextAlignment.Middle;
                        break;
                    }
                case WW.Cad.Model.Entities.TextHorizontalAlignment.Fit:
                    {
                        horizontalTextAlignment = Text.HorizontalTextAlignment.Fit;
                        break;
                    }
            }
            switch (verticalAlignment)
            {
                case WW.Cad.Model.Entities.TextVerticalAlignment.Bottom:
                    {
                        verticalTextAlignment = Text.VerticalTextAlignment.Bottom;
                        break;
                    }
                case WW.Cad.Model.Entities.TextVerticalAlignment.Center:
                    {
                        verticalTextAlignment = Text.VerticalTextAlignment.Center;
                        break;
                    }
                case WW.Cad.Model.Entities.TextVerticalAlignment.Top:
                    {
                        verticalTextAlignment = Text.VerticalTextAlignment.Top;
                        break;
                    }
            }
            double widthFactor = dxfText.WidthFactor;
            double obliqueAngle = dxfText.ObliqueAngle;
            double rotation = dxfText.Rotation;
            bool mirroredY = dxfText.GenerationFlags.HasFlag(WW.Cad.Model.Tables.TextGenerationFlags.MirroredY);
            bool mirroredX = dxfText.GenerationFlags.HasFlag(WW.Cad.Model.Tables.TextGenerationFlags.MirroredX);
            // This test uses an exact comparison with -1, not the 8-place rounding used for the
            // geometry.
            if (dxfText.ZAxis.Z == -1.0)
            {
                // For a downward extrusion, both alignment points have X negated, and the rotation
                // is reflected through 2π; for example, π/6 becomes 11π/6. The X-mirror flag is
                // also toggled, so already mirrored text becomes unmirrored.
                point3D.X = -point3D.X;
                if (point3D2Nullable.HasValue)
                {
                    point3D2Nullable = new WW.Math.Point3D?(new WW.Math.Point3D(-point3D2Nullable.Value.X, point3D2Nullable.Value.Y, point3D2Nullable.Value.Z));
                }
                rotation = 6.283185307179586 - rotation;
                mirroredX = !mirroredX;
            }
            Text text2 = null;
            // The second alignment point is optional, and null is passed when the file has none.
            if (point3D2Nullable.HasValue)
            {
                text2 = new Text(new Point2(point3D.X, point3D.Y, point3D.Z), new Point2(point3D2Nullable.Value.X, point3D2Nullable.Value.Y, point3D2Nullable.Value.Z), horizontalTextAlignment, verticalTextAlignment, height, new List<string>
                {
                    text
                }, rotation, obliqueAngle, widthFactor, mirroredX, mirroredY);
            }
            else
            {
                text2 = new Text(new Point2(point3D.X, point3D.Y, point3D.Z), null, horizontalTextAlignment, verticalTextAlignment, height, new List<string>
                {
                    text
                }, rotation, obliqueAngle, widthFactor, mirroredX, mirroredY);
            }
            // The downward Z axis is recorded on the Text after construction, because neither
            // constructor takes it.
            if (dxfText.ZAxis.Z == -1.0)
            {
                text2.ZAxis.Z = -1.0;
            }
            ApplyAttributes(text2, dxfText, stack_EntitiesInHierarchy, layer, model);
            // Single-line text becomes a one-element line list in layer.Texts.
            layer.Texts.Add(text2);
        }

        private static void AddMText(WW.Cad.Model.Entities.DxfMText dxfMText, Stack<WW.Cad.Model.Entities.DxfEntity> stack_EntitiesInHierarchy, Layer2 layer, AutoCadModel model)
        {
            double height = dxfMText.Height;
            // MText always uses a width factor of 1. The oblique angle comes from the text style,
            // not the entity.
            double widthFactor = 1.0;
            double obliqueAngle = dxfMText.Style.ObliqueAngle;
            // Rotation is taken from the direction of the entity's X axis. An X axis of (0,1,0)
            // gives π/2.
            double rotation = Math.Atan2(dxfMText.XAxis.Y, dxfMText.XAxis.X);
            // Splitting on CRLF with StringSplitOptions.None keeps empty lines, so "A\r\n\r\nB"
            // gives three lines: "A", "" and "B".
            string[] list_Text = dxfMText.SimplifiedText.Split(new string[]
            {
                "\r\n"
            }, StringSplitOptions.None);
            // Each helper below throws for a value it does not map. Such a throw ends the
            // conversion the same way as an unsupported spline type.
            Text.AttachmentPoint attachment = GetAttachmentPoint(dxfMText);
            Text.DrawingDirection direction = GetDrawingDirection(dxfMText);
            Text.LineSpacingStyle lineSpacingStyle = GetLineSpacingStyle(dxfMText);
            Vector3D2 xAxis = ToVector(dxfMText.XAxis);
            Vector3D2 zAxis = ToVector(dxfMText.ZAxis);
            WW.Math.Point3D insertionPoint = dxfMText.InsertionPoint;
            // Both the raw Text and the split lines are passed, and both mirror flags are false
            // for MText.
            Text text = new Text(new Point2(insertionPoint.X, insertionPoint.Y, insertionPoint.Z), attachment, direction, height, dxfMText.LineSpacingFactor, lineSpacingStyle, dxfMText.Thickness, dxfMText.ReferenceRectangleWidth, dxfMText.ReferenceRectangleHeight, xAxis, zAxis, dxfMText.Text, list_Text.ToList<string>(), rotation, obliqueAngle, widthFactor, false, false);
            ApplyAttributes(text, dxfMText, stack_EntitiesInHierarchy, layer, model);
            layer.Texts.Add(text);
        }

        private static Vector3D2 ToVector(WW.Math.Vector3D vector)
        {
            // Copies the three components into a new Vector3D2 value.
            Vector3D2 result = default(Vector3D2);
            result.X = vector.X;
            result.Y = vector.Y;
            result.Z = vector.Z;
            return result;
        }

        private static Text.LineSpacingStyle GetLineSpacingStyle(WW.Cad.Model.Entities.DxfMText dxfMText)
        {
            // Maps the three listed line spacing styles one to one. Any other value throws.
            switch (dxfMText.LineSpacingStyle)
            {
                case WW.Cad.Model.Entities.LineSpacingStyle.None:
                    {
                        return Text.LineSpacingStyle.None;
                    }
                case WW.Cad.Model.Entities.LineSpacingStyle.AtLeast:
                    {
                        return Text.LineSpacingStyle.AtLeast;
                    }
                case WW.Cad.Model.Entities.LineSpacingStyle.Exact:
                    {
                        return Text.LineSpacingStyle.Exact;
                    }
                default:
                    {
                        throw new Exception("MText LineSpacingStyle mode not supported");
                    }
            }
        }

        private static Text.DrawingDirection GetDrawingDirection(WW.Cad.Model.Entities.DxfMText dxfMText)
        {
            // Maps the five listed drawing directions one to one, including ByStyle. Any other
            // value throws.
            switch (dxfMText.DrawingDirection)
            {
                case WW.Cad.Model.Entities.DrawingDirection.LeftToRight:
                    {
                        return Text.DrawingDirection.LeftToRight;
                    }
                case WW.Cad.Model.Entities.DrawingDirection.RightToLeft:
                    {
                        return Text.DrawingDirection.RightToLeft;
                    }
                case WW.Cad.Model.Entities.DrawingDirection.TopToBottom:
                    {
                        return Text.DrawingDirection.TopToBottom;
                    }
                case WW.Cad.Model.Entities.DrawingDirection.BottomToTop:
                    {
                        return Text.DrawingDirection.BottomToTop;
                    }
                case WW.Cad.Model.Entities.DrawingDirection.ByStyle:
                    {
                        return Text.DrawingDirection.ByStyle;
                    }
                default:
                    {
                        throw new Exception("MText DrawingDirection Mode not supported");
                    }
            }
        }

        private static Text.AttachmentPoint GetAttachmentPoint(WW.Cad.Model.Entities.DxfMText dxfMText)
        {
            // Maps all nine attachment positions one to one. Any other value throws.
            switch (dxfMText.AttachmentPoint)
            {
                case WW.Cad.Model.Entities.AttachmentPoint.TopLeft:
                    {
                        return Text.AttachmentPoint.TopLeft;
                    }
                case WW.Cad.Model.Entities.AttachmentPoint.TopCenter:
                    {
                        return Text.AttachmentPoint.TopCenter;
                    }
                case WW.Cad.Model.Entities.AttachmentPoint.TopRight:
                    {
                        return Text.AttachmentPoint.TopRight;
                    }
                case WW.Cad.Model.Entities.AttachmentPoint.MiddleLeft:
                    {
                        return Text.AttachmentPoint.MiddleLeft;
                    }
                case WW.Cad.Model.Entities.AttachmentPoint.MiddleCenter:
                    {
                        return Text.AttachmentPoint.MiddleCenter;
                    }
                case WW.Cad.Model.Entities.AttachmentPoint.MiddleRight:
                    {
                        return Text.AttachmentPoint.MiddleRight;
                    }
                case WW.Cad.Model.Entities.AttachmentPoint.BottomLeft:
                    {
                        return Text.AttachmentPoint.BottomLeft;
                    }
                case WW.Cad.Model.Entities.AttachmentPoint.BottomCenter:
                    {
                        return Text.AttachmentPoint.BottomCenter;
                    }
                case WW.Cad.Model.Entities.AttachmentPoint.BottomRight:
                    {
                        return Text.AttachmentPoint.BottomRight;
                    }
                default:
                    {
                        throw new Exception("MText AttachmentPoint mode not supported");
                    }
            }
        }

        private static void AddUnsupported(WW.Cad.Model.Entities.DxfEntity dxfEntity, Stack<WW.Cad.Model.Entities.DxfEntity> stack_EntitiesInHierarchy, Layer2 layer, AutoCadModel model)
        {
            // The layer is tagged with the entity's type name. The LineSegment2 built here is
            // never added to the layer. Only the side effects of ApplyAttributes remain: the
            // entity is recorded in the model table and in the color items.
            layer.AddTag(dxfEntity.EntityType);
            ApplyAttributes(new LineSegment2(0.0, 0.0, 0.0, 1.0, 1.0, 1.0), dxfEntity, stack_EntitiesInHierarchy, layer, model);
        }

        /// <summary>
        /// Copies layer name, color and line type onto the converted object. It then registers the
        /// combination of these three in the model table and in the layer's and root layer's
        /// ColorItems.
        /// </summary>
        private static void ApplyAttributes(DrawingEntity entity, WW.Cad.Model.Entities.DxfEntity dxfEntity, Stack<WW.Cad.Model.Entities.DxfEntity> stack, Layer2 layer, AutoCadModel model)
        {
            // The layer name always comes from the entity's own layer, even when the color or line
            // type is resolved through an enclosing insert.
            entity.LayerName = dxfEntity.Layer.Name;
            // Only red, green and blue are copied. Alpha keeps the object's existing value, and
            // that value also goes into the LayerColorItem.
            ArgbColor argbColor = GetColor(dxfEntity, stack);
            entity.Color.Red = argbColor.R;
            entity.Color.Green = argbColor.G;
            entity.Color.Blue = argbColor.B;
            entity.LineType = GetLineType(dxfEntity, stack);
            LayerColorItem layerColorItem = new LayerColorItem();
            layerColorItem.LayerName = entity.LayerName;
            layerColorItem.Color = new Colour(entity.Color.Alpha, entity.Color.Red, entity.Color.Green, entity.Color.Blue);
            layerColorItem.LineType = entity.LineType;
            bool found = false;
            // Keys are matched with MatchesLayer in a linear scan, not by dictionary lookup, so
            // matching follows MatchesLayer rather than the key's equality. The cost grows with
            // the number of distinct combinations.
            foreach (LayerColorItem existingItem in model.EntitiesByLayerColor.Keys)
            {
                if (existingItem.MatchesLayer(layerColorItem))
                {
                    found = true;
                    AddToLayerEntities(model, existingItem, dxfEntity);
                    break;
                }
            }
            // A combination seen for the first time is added to the current layer's ColorItems and
            // gets a new one-entity list in the model table.
            if (!found)
            {
                layer.ColorItems.Add(layerColorItem);
                List<WW.Cad.Model.Entities.DxfEntity> value = new List<WW.Cad.Model.Entities.DxfEntity>
                {
                    dxfEntity
                };
                model.EntitiesByLayerColor.Add(layerColorItem, value);
            }
            // When the layer has a parent, the code climbs Parent links to the root and adds the
            // item there too, unless the root already holds a matching one. When the layer itself
            // is the root, this step is skipped.
            Layer2 rootLayer = layer.Parent;
            if (rootLayer != null)
            {
                while (rootLayer.Parent != null)
                {
                    rootLayer = rootLayer.Parent;
                }
                found = false;
                using (List<LayerColorItem>.Enumerator enumerator2 = rootLayer.ColorItems.GetEnumerator())
                {
                    while (enumerator2.MoveNext())
                    {
                        if (enumerator2.Current.MatchesLayer(layerColorItem))
                        {
                            found = true;
                            break;
                        }
                    }
                }
                if (!found)
                {
                    rootLayer.ColorItems.Add(layerColorItem);
                }
            }
        }

        /// <summary>
        /// Appends the entity to the list of the first key that matches item. With ApplyAttributes
        /// as the caller, a match always exists, because it calls this only after finding one among
        /// the same keys. The KeyNotFoundException covers any other caller.
        /// </summary>
        private static void AddToLayerEntities(AutoCadModel model, LayerColorItem item, WW.Cad.Model.Entities.DxfEntity dxfEntity)
        {
            using (Dictionary<LayerColorItem, List<WW.Cad.Model.Entities.DxfEntity>>.KeyCollection.Enumerator enumerator = model.EntitiesByLayerColor.Keys.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    LayerColorItem layerColorItem = enumerator.Current;
                    if (layerColorItem.MatchesLayer(item))
                    {
                        model.EntitiesByLayerColor[layerColorItem].Add(dxfEntity);
                        return;
                    }
                }
            }
            throw new KeyNotFoundException();
        }

        private static ArgbColor GetColor(WW.Cad.Model.Entities.DxfEntity dxfEntity, Stack<WW.Cad.Model.Entities.DxfEntity> stack)
        {
            int depth = 0;
            // While the color is ByBlock, the code moves one step out on the stack to the
            // enclosing insert. For a ByBlock line inside an insert with color index 1, the stack
            // is [line, insert]; depth 1 selects the insert, and its index color is returned. When
            // depth reaches the stack size, no enclosing entity is left and EntityColor.None is
            // converted instead.
            for (var colorType = dxfEntity.Color.ColorType; colorType == WW.Cad.Model.ColorType.ByBlock; colorType = dxfEntity.Color.ColorType)
            {
                depth++;
                if (depth == stack.Count)
                {
                    return WW.Cad.Model.Entities.EntityColor.None.ToArgbColor();
                }
                dxfEntity = stack.ElementAt(depth);
            }
            var colorTypeLayer = WW.Cad.Model.ColorType.ByLayer;
            // ByLayer takes the layer's color, ByColorIndex builds the color from the index, and
            // Foreground becomes black, RGB 0,0,0. Any other color type converts the entity's own
            // color.
            if (dxfEntity.Color.ColorType == colorTypeLayer)
            {
                return dxfEntity.Layer.Color.ToArgbColor();
            }
            if (dxfEntity.Color.ColorType == WW.Cad.Model.ColorType.ByColorIndex)
            {
                return WW.Cad.Model.Color.CreateFromColorIndex(dxfEntity.Color.ColorIndex).ToArgbColor();
            }
            if (dxfEntity.Color.ColorType == WW.Cad.Model.ColorType.Foreground)
            {
                return WW.Cad.Model.Color.CreateFromRgb(0, 0, 0).ToArgbColor();
            }
            return dxfEntity.Color.ToArgbColor();
        }

        private static string GetLineType(WW.Cad.Model.Entities.DxfEntity dxfEntity, Stack<WW.Cad.Model.Entities.DxfEntity> stack)
        {
            int depth = 0;
            // Line type resolution uses the same outward walk as GetColor, comparing names
            // case-insensitively. When no enclosing entity is left, it returns "BYBLOCK".
            for (var lowerInvariant = dxfEntity.LineType.Name.ToLowerInvariant(); lowerInvariant == "byblock"; lowerInvariant = dxfEntity.LineType.Name.ToLowerInvariant())
            {
                depth++;
                if (depth == stack.Count)
                {
                    return "BYBLOCK";
                }
                dxfEntity = stack.ElementAt(depth);
            }
            // ByLayer resolves to the layer's line type name when the layer has one. Otherwise the
            // entity's own name, such as "BYLAYER", is returned. All results are in upper case.
            if (dxfEntity.LineType.Name.ToLowerInvariant() == "bylayer" && dxfEntity.Layer.LineType != null)
            {
                return dxfEntity.Layer.LineType.Name.ToUpperInvariant();
            }
            return dxfEntity.LineType.Name.ToUpperInvariant();
        }
    }
}
