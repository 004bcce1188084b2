/*
 * Turns imported CAD parts into the editor's managed geometry for nesting. CreateImportedGeometry
 * is the entry point. It builds each part's outline from its external and internal loops through
 * BuildLoopGeometry and ConvertLoop, and wraps the result in a LayeredGeometry. It then adds the
 * part's attached drawing items, layer by layer, through AddAttachedItems and ConvertEntity.
 * ConvertEntity dispatches on the entity type to the Convert helpers, which copy coordinates and
 * mostly also colour and DXF layer name. Text needs the most work, and the class holds no state,
 * so the methods can be called in any order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Drawing;
using AtlasManaged;
using AngleChoices;
using App.CadControls;
using App.Editing.Elements;
using App.Importing;
using App.Resources;
using Geometry;

namespace App.Nesting
{
    internal static partial class ImportedPartFactory
    {
        /// <summary>
        /// One part becomes one item carrying that part's own name and quantity. Two or more parts
        /// become a single ManagedGroup of outlines with quantity 1, named after the first part's
        /// source file without extension (part.dxf gives part), with the attached items of every
        /// part pooled into the same layered geometry. An empty list returns null, and a null list
        /// throws when Count is read. The id is stored as given in both built cases.
        /// </summary>
        public static ImportedGeometryInfo CreateImportedGeometry(List<Part2> parts, Guid id)
        {
            ImportedGeometryInfo result;
            if (parts.Count == 1)
            {
                Part2 part = parts[0];
                ImportedGeometryInfo importedGeometryInfo = new ImportedGeometryInfo();
                importedGeometryInfo._bSheet = false;
                ManagedGeometry geometry = BuildLoopGeometry(part.ExternalLoop, part.InternalLoops);
                importedGeometryInfo.LayeredGeometry = new LayeredGeometry(geometry);
                // Attached items can only be added once the LayeredGeometry exists, because they
                // are placed onto its layers by name.
                AddAttachedItems(importedGeometryInfo.LayeredGeometry, part.AttachedItems);
                importedGeometryInfo.LayeredGeometry.NestGeometry.Quantity = part.Quantity;
                importedGeometryInfo.Name = part.Name;
                importedGeometryInfo.Path = part.SourceFile;
                importedGeometryInfo.ID = id;
                result = importedGeometryInfo;
            }
            else
            {
                if (parts.Count > 1)
                {
                    ManagedGroup managedGroup = new ManagedGroup();
                    foreach (Part2 groupPart in parts)
                    {
                        // Only outlines go into the group here; attached items are added
                        // afterwards in a separate pass over the same parts.
                        managedGroup.AddMember(BuildLoopGeometry(groupPart.ExternalLoop, groupPart.InternalLoops));
                    }
                    ImportedGeometryInfo importedGeometryInfo2 = new ImportedGeometryInfo();
                    importedGeometryInfo2._bSheet = false;
                    importedGeometryInfo2.LayeredGeometry = new LayeredGeometry(managedGroup);
                    foreach (Part2 attachedPart in parts)
                    {
                        AddAttachedItems(importedGeometryInfo2.LayeredGeometry, attachedPart.AttachedItems);
                    }
                    // The group is placed once, whatever quantities the individual parts carry.
                    importedGeometryInfo2.LayeredGeometry.NestGeometry.Quantity = 1;
                    importedGeometryInfo2.Name = Path.GetFileNameWithoutExtension(parts[0].SourceFile);
                    importedGeometryInfo2.Path = parts[0].SourceFile;
                    importedGeometryInfo2.ID = id;
                    result = importedGeometryInfo2;
                }
                else
                {
                    result = null;
                }
            }
            return result;
        }

        /// <summary>
        /// A part with no holes returns the converted outer loop directly. Otherwise a ManagedShape
        /// holds the outer loop first and then the holes in source order. A hole whose converted
        /// Area or PerimeterLength is NaN is left out of the shape, so the part still builds
        /// without that hole. A null internalLoops throws on Count.
        /// </summary>
        private static ManagedGeometry BuildLoopGeometry(ClosedLoop externalLoop, List<ClosedLoop> internalLoops)
        {
            ManagedGeometry managedGeometry = ConvertLoop(externalLoop);
            ManagedGeometry result;
            if (internalLoops.Count == 0)
            {
                result = managedGeometry;
            }
            else
            {
                ManagedShape managedShape = new ManagedShape();
                managedShape.AddMember(managedGeometry);
                foreach (ClosedLoop internalLoop in internalLoops)
                {
                    ManagedGeometry managedGeometry2 = ConvertLoop(internalLoop);
                    if (!double.IsNaN(managedGeometry2.Area) && !double.IsNaN(managedGeometry2.PerimeterLength))
                    {
                        managedShape.AddMember(managedGeometry2);
                    }
                }
                result = managedShape;
            }
            return result;
        }

        /// <summary>
        /// Each item goes under its own LayerName, so the attached items of one part can spread
        /// over several layers; Filled is cleared on every converted item.
        /// </summary>
        private static void AddAttachedItems(LayeredGeometry layeredGeometry, List<DrawingEntity> attachedItems)
        {
            foreach (DrawingEntity entity in attachedItems)
            {
                ManagedGeometry managedGeometry = ConvertEntity(entity);
                managedGeometry.Filled = false;
                layeredGeometry.AddGeometry(entity.LayerName, managedGeometry);
            }
        }

        /// <summary>
        /// Only circles and polygons are accepted as closed loops; any other ClosedLoop type throws
        /// a plain Exception, which ends the whole CreateImportedGeometry call.
        /// </summary>
        private static ManagedGeometry ConvertLoop(ClosedLoop loop)
        {
            ManagedGeometry result;
            if (loop is Circle)
            {
                result = ConvertCircle((Circle)loop);
            }
            else
            {
                if (!(loop is Polygon))
                {
                    throw new Exception("Unexpected type during model conversion");
                }
                result = ConvertPolygon((Polygon)loop);
            }
            return result;
        }

        /// <summary>
        /// Type tests run in a fixed order and the first match wins, so a type passing more than
        /// one test is converted by the earliest branch. An entity matching none leaves the result
        /// null and gets no colour or layer. Every non-null result then gets Colour and
        /// DxfLayerName here, which is the only place a converted point receives them.
        /// </summary>
        private static ManagedGeometry ConvertEntity(DrawingEntity entity)
        {
            ManagedGeometry result = null;
            if (entity is LineSegment2)
            {
                result = ConvertLine(entity as LineSegment2);
            }
            else
            {
                if (entity is ArcPrimitive)
                {
                    result = ConvertArc(entity as ArcPrimitive);
                }
                else
                {
                    if (entity is Circle)
                    {
                        result = ConvertCircle(entity as Circle);
                    }
                    else
                    {
                        if (entity is OpenPath)
                        {
                            result = ConvertPath(entity as OpenPath);
                        }
                        else
                        {
                            if (entity is Polygon)
                            {
                                result = ConvertPolygon(entity as Polygon);
                            }
                            else
                            {
                                if (entity is Shape)
                                {
                                    result = ConvertShape(entity as Shape);
                                }
                                else
                                {
                                    if (entity is Import.Text)
                                    {
                                        result = ConvertText(entity as Import.Text);
                                    }
                                    else
                                    {
                                        if (entity is Point2)
                                        {
                                            result = ConvertPoint(entity as Point2);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            if (result != null)
            {
                result.Colour = ToColor(entity.Color);
                result.DxfLayerName = entity.LayerName;
            }
            return result;
        }

        private static ManagedPoint ConvertPoint(Point2 point)
        {
            return new ManagedPoint(point.X, point.Y);
        }

        private static ManagedLine ConvertLine(LineSegment2 line)
        {
            ManagedLine managedLine = new ManagedLine(line.Start.X, line.Start.Y, line.End.X, line.End.Y);
            managedLine.LineColour = ToColor(line.Color);
            managedLine.DxfLayerName = line.LayerName;
            return managedLine;
        }

        private static ManagedArc ConvertArc(ArcPrimitive arc)
        {
            ManagedArc managedArc = new ManagedArc(arc.Start.X, arc.Start.Y, arc.End.X, arc.End.Y, arc.Center.X, arc.Center.Y, arc.Radius, arc.Convex);
            managedArc.LineColour = ToColor(arc.Color);
            managedArc.DxfLayerName = arc.LayerName;
            return managedArc;
        }

        private static ManagedCircle ConvertCircle(Circle circle)
        {
            ManagedCircle managedCircle = new ManagedCircle(circle.Center.X, circle.Center.Y, circle.Radius);
            managedCircle.LineColour = ToColor(circle.Color);
            managedCircle.DxfLayerName = circle.LayerName;
            return managedCircle;
        }

        /// <summary>
        /// Segments keep their source order; any segment that is not an ArcPrimitive is handed to
        /// ConvertLine as a LineSegment2.
        /// </summary>
        private static ManagedGeometry ConvertPath(OpenPath path)
        {
            ManagedPath managedPath = new ManagedPath();
            managedPath.LineColour = ToColor(path.Color);
            managedPath.DxfLayerName = path.LayerName;
            foreach (Segment segment in path.Segments)
            {
                if (segment is ArcPrimitive)
                {
                    managedPath.AddMember(ConvertArc(segment as ArcPrimitive));
                }
                else
                {
                    managedPath.AddMember(ConvertLine(segment as LineSegment2));
                }
            }
            return managedPath;
        }

        /// <summary>
        /// Edges are added in source order by the same arc-or-line rule as ConvertPath.
        /// </summary>
        private static ManagedPolygon ConvertPolygon(Polygon polygon)
        {
            ManagedPolygon managedPolygon = new ManagedPolygon();
            managedPolygon.LineColour = ToColor(polygon.Color);
            managedPolygon.DxfLayerName = polygon.LayerName;
            foreach (Segment segment in polygon.Edges)
            {
                if (segment is ArcPrimitive)
                {
                    managedPolygon.AddMember(ConvertArc(segment as ArcPrimitive));
                }
                else
                {
                    managedPolygon.AddMember(ConvertLine(segment as LineSegment2));
                }
            }
            return managedPolygon;
        }

        /// <summary>
        /// Builds the drawable text, corrects its placement when its Z axis is reversed, and
        /// attaches a ManagedDxfText carrying either MText or single-line DXF fields.
        /// </summary>
        private static ManagedGeometry ConvertText(Import.Text sourceText)
        {
            // Lines are joined with Environment.NewLine between them and none after the last:
            // lines A and B give A, a newline, then B; an empty Lines list gives an empty string.
            string text = "";
            int num = 0;
            int num2 = sourceText.Lines.Count - 1;
            for (int i = num; i <= num2; i++)
            {
                text += sourceText.Lines[i];
                if (i + 1 != sourceText.Lines.Count)
                {
                    text += Environment.NewLine;
                }
            }
            ManagedText managedText = null;
            // Without an alignment point only the insertion point places the text; with one, both
            // points go to the constructor. The font is Arial in both cases.
            if (sourceText.AlignmentPoint == null)
            {
                managedText = new ManagedText(text, new FontFamily("Arial"), sourceText.Height, sourceText.LineSpacingFactor, sourceText.InsertionPoint.X, sourceText.InsertionPoint.Y, sourceText.Rotation, sourceText.IsMText);
            }
            else
            {
                managedText = new ManagedText(text, new FontFamily("Arial"), sourceText.Height, sourceText.LineSpacingFactor, sourceText.InsertionPoint.X, sourceText.InsertionPoint.Y, sourceText.AlignmentPoint.X, sourceText.AlignmentPoint.Y, sourceText.Rotation, sourceText.IsMText);
            }
            // The comparison is exact, so only a Z component of exactly -1.0 triggers this. Two
            // flips about the current start point are applied, then a line from start to end point
            // is offset by minus the text height and the text is translated so its start lands on
            // that line's start. Each step reads the start point left by the one before, so the
            // order matters.
            if (sourceText.ZAxis.Z == -1.0)
            {
                managedText.Flip(managedText.GetStartPointX(), managedText.GetStartPointY(), Math.PI);
                managedText.Flip(managedText.GetStartPointX(), managedText.GetStartPointY(), 1.5707963267948966);
                ManagedLine lnGuideY = new ManagedLine(managedText.GetStartPointX(), managedText.GetStartPointY(), managedText.GetEndPointX(), managedText.GetEndPointY());
                lnGuideY.OffsetLineRight(-managedText.TextHeight);
                managedText.Translate(lnGuideY.StartPoint.X - managedText.StartPoint.X, lnGuideY.StartPoint.Y - managedText.StartPoint.Y);
            }
            // Colour has to be set before the DXF block, which copies it as an HTML colour string.
            managedText.LineColour = ToColor(sourceText.Color);
            managedText.DxfLayerName = sourceText.LayerName;
            bool isMText = sourceText.IsMText;
            if (isMText)
            {
                // MText keeps the source attachment, direction, spacing, axes, reference width and
                // RTF content, with each enum or point stored as its ToString text.
                ManagedDxfText managedDxfText = new ManagedDxfText();
                managedDxfText.IsDXFMText = true;
                managedDxfText.IsDXFText = false;
                managedDxfText.IsMM = true;
                managedDxfText.AttachmentPoint = sourceText.Attachment.ToString();
                managedDxfText.Color = ColorTranslator.ToHtml(managedText.LineColour);
                managedDxfText.DrawingDirection = sourceText.Direction.ToString();
                managedDxfText.Height = sourceText.Height;
                managedDxfText.InsertionPoint = sourceText.InsertionPoint.ToString();
                managedDxfText.LineSpacingFactor = sourceText.LineSpacingFactor;
                managedDxfText.LineSpacingStyle = sourceText.LineSpacing.ToString();
                managedDxfText.WidthFactor = sourceText.WidthFactor;
                managedDxfText.Thickness = sourceText.Thickness;
                managedDxfText.Width = sourceText.ReferenceRectangleWidth;
                managedDxfText.XAxis = sourceText.XAxis.ToString();
                managedDxfText.ZAxis = sourceText.ZAxis.ToString();
                managedDxfText.RTFText = sourceText.RtfText;
                managedText.DxfText = managedDxfText;
            }
            else
            {
                // In this branch IsDXFText, being the negation of IsMText, is always true.
                // Rotation is stored as 0 and both Value and RTFText hold the joined plain text.
                ManagedDxfText managedDxfText2 = new ManagedDxfText();
                managedDxfText2.IsDXFMText = false;
                managedDxfText2.IsDXFText = (!sourceText.IsMText);
                managedDxfText2.IsMM = true;
                managedDxfText2.AlignmentPoint1 = "";
                managedDxfText2.AlignmentPoint2 = "";
                managedDxfText2.Color = ColorTranslator.ToHtml(managedText.LineColour);
                managedDxfText2.Height = sourceText.Height;
                managedDxfText2.HorizontalAlignment = sourceText.HorizontalAlignment.ToString();
                managedDxfText2.VerticalAlignment = sourceText.VerticalAlignment.ToString();
                // The source's Center vertical alignment is stored under the name Middle; every
                // other name passes through unchanged.
                if (managedDxfText2.VerticalAlignment == "Center")
                {
                    managedDxfText2.VerticalAlignment = "Middle";
                }
                managedDxfText2.Rotation = 0.0;
                managedDxfText2.Thickness = 10.0;
                managedDxfText2.Value = text;
                managedDxfText2.WidthFactor = sourceText.WidthFactor;
                managedDxfText2.ZAxis = "";
                managedDxfText2.RTFText = text;
                managedText.DxfText = managedDxfText2;
            }
            return managedText;
        }

        /// <summary>
        /// Each channel is cast to int and passed to Color.FromArgb, which throws ArgumentException
        /// for any value outside 0 to 255.
        /// </summary>
        private static Color ToColor(Colour colour)
        {
            return Color.FromArgb((int)colour.Alpha, (int)colour.Red, (int)colour.Green, (int)colour.Blue);
        }
    }
}
