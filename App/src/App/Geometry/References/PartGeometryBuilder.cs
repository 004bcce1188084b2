/*
 * Turns a PartsModel's parts and loose geometry into WPF shapes and text for drawing, and can
 * render a single part as a square thumbnail bitmap. BuildPartPaths makes one filled outline Path
 * per part from its loops, using the PathFigure helpers. It then adds stroke-only Paths, one per
 * colour group, for each part's primitives and for the unused geometry, using the StreamGeometry
 * helpers. The two helper families handle the same segment kinds, lines and arcs, chained so that
 * only the first segment of a loop or path starts the figure. Text attached to parts becomes
 * positioned and transformed TextBlocks, and the two static brushes are shared by every path built
 * here.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using AngleChoices;
using App.CadControls;
using App.Editing.Elements;
using App.Importing;
using App.Nesting;
using App.Resources;
using Geometry;
using Import;

namespace App.Geometry.References
{
	internal static class PartGeometryBuilder
	{
		/// <summary>
		/// The returned list holds one outline path per part first, then the colour paths of every
		/// part, then those of the unused geometry, so a consumer that adds them in list order
		/// draws the strokes above the part fills.
		/// </summary>
		internal static List<Path> BuildPartPaths(PartsModel partsModel, double strokeThickness = 1.0)
		{
			List<Path> list = new List<Path>();
			foreach (Part2 part in partsModel.Parts)
			{
				Path path = PartGeometryBuilder.BuildPartPath(part, strokeThickness);
				if (part.IsSelected)
				{
					path.Fill = PartGeometryBuilder.SelectedPartBrush;
				}
				else
				{
					path.Fill = PartGeometryBuilder.TransparentBrush;
				}
				// The part is stored in Tag so that code holding the path can get back to the
				// Part2 it came from.
				path.Tag = part;
				list.Add(path);
			}
			foreach (Part2 part in partsModel.Parts)
			{
				List<Path> collection = PartGeometryBuilder.BuildColourPaths(part.GetAllPrimitives(), strokeThickness);
				list.AddRange(collection);
			}
			List<Path> collection2 = PartGeometryBuilder.BuildColourPaths(partsModel.UnusedGeometry, strokeThickness);
			list.AddRange(collection2);
			return list;
		}

		/// <summary>
		/// Only entities of type Text among each part's AttachedItems are turned into blocks, one
		/// TextBlock per line of text; unused geometry contributes no text.
		/// </summary>
		internal static List<TextBlock> BuildTextBlocks(PartsModel partsModel)
		{
			List<TextBlock> list = new List<TextBlock>();
			foreach (Part2 part in partsModel.Parts)
			{
				foreach (DrawingEntity item in part.AttachedItems)
				{
					if (item is Text)
					{
						List<TextBlock> collection = PartGeometryBuilder.BuildTextLines(item as Text);
						list.AddRange(collection);
					}
				}
			}
			return list;
		}

		/// <summary>
		/// Groups entities by colour and emits one Path per group, so 500 entities in 3 colours
		/// give 3 paths; an empty list gives an empty result.
		/// </summary>
		private static List<Path> BuildColourPaths(List<DrawingEntity> entities, double strokeThickness)
		{
			var list = new List<Path>();
			var dictionary = new Dictionary<Colour, List<DrawingEntity>>();
			foreach (DrawingEntity entity in entities)
			{
				bool found = false;
				// Colours are matched by a linear scan with IsSameColour rather than by dictionary
				// lookup, so grouping depends only on that method's notion of sameness.
				foreach (var colour in dictionary.Keys)
				{
					if (colour.IsSameColour(entity.Color))
					{
						dictionary[colour].Add(entity);
						found = true;
						break;
					}
				}
				if (!found)
				{
					var group = new List<DrawingEntity>();
					group.Add(entity);
					// The key is a new Colour built from the entity's ARGB values, not the
					// entity's own Color object.
					dictionary.Add(new Colour(entity.Color.Alpha, entity.Color.Red, entity.Color.Green, entity.Color.Blue), group);
				}
			}
			foreach (Colour colour in dictionary.Keys)
			{
				var geometry = new StreamGeometry();
				// The using block closes the context, and the geometry must be closed before
				// Freeze can make it read-only.
				using (var streamGeometryContext = geometry.Open())
				{
					foreach (var entity in dictionary[colour])
					{
						PartGeometryBuilder.AddEntityToStream(entity, streamGeometryContext);
					}
				}
				geometry.Freeze();
				var path = new Path();
				path.Fill = PartGeometryBuilder.TransparentBrush;
				var color = Color.FromArgb(colour.Alpha, colour.Red, colour.Green, colour.Blue);
				// Pure white strokes become black on a white background and pure black strokes
				// become white on a dark one, so they stay visible; for example an entity of
				// (255,255,255,255) on white is drawn black, and these replacements are fully
				// opaque whatever the original alpha.
				if (Settings.Colours.WhiteBackground)
				{
					if (colour.Red == 255 && colour.Green == 255 && colour.Blue == 255)
					{
						color = Colors.Black;
					}
				}
				else if (colour.Red == 0 && colour.Green == 0 && colour.Blue == 0)
				{
					color = Colors.White;
				}
				path.Stroke = new SolidColorBrush(color);
				path.StrokeThickness = strokeThickness;
				path.StrokeEndLineCap = PenLineCap.Round;
				path.StrokeLineJoin = PenLineJoin.Round;
				path.UseLayoutRounding = true;
				path.Data = geometry;
				list.Add(path);
			}
			return list;
		}

		/// <summary>
		/// The external loop and each internal loop become separate figures of one PathGeometry,
		/// and under PathGeometry's default even-odd fill rule the internal loops show as holes;
		/// the stroke is transparent, so only the fill the caller sets is seen.
		/// </summary>
		internal static Path BuildPartPath(Part2 part, double strokeThickness)
		{
			PathGeometry pathGeometry = new PathGeometry();
			PathFigure item = PartGeometryBuilder.BuildFigure(part.ExternalLoop);
			item.IsFilled = true;
			pathGeometry.Figures.Add(item);
			foreach (ClosedLoop loop in part.InternalLoops)
			{
				PathFigure pathFigure = PartGeometryBuilder.BuildFigure(loop);
				pathFigure.IsFilled = true;
				pathGeometry.Figures.Add(pathFigure);
			}
			Path path = new Path();
			path.Stroke = PartGeometryBuilder.TransparentBrush;
			path.StrokeThickness = strokeThickness;
			path.StrokeEndLineCap = PenLineCap.Round;
			path.StrokeLineJoin = PenLineJoin.Round;
			path.UseLayoutRounding = true;
			path.Data = pathGeometry;
			return path;
		}

		/// <summary>
		/// Chooses a builder by runtime type; an entity of none of the listed types yields an empty
		/// figure.
		/// </summary>
		private static PathFigure BuildFigure(DrawingEntity entity)
		{
			PathFigure pathFigure = new PathFigure();
			if (entity is Segment)
			{
				PartGeometryBuilder.AddSegmentToFigure(entity as Segment, pathFigure, true);
			}
			else if (entity is ClosedLoop)
			{
				PartGeometryBuilder.AddClosedLoopToFigure(entity as ClosedLoop, pathFigure);
			}
			else if (entity is OpenPath)
			{
				PartGeometryBuilder.AddOpenPathToFigure(entity as OpenPath, pathFigure);
			}
			else if (entity is Point2)
			{
				PartGeometryBuilder.AddPointToFigure(entity as Point2, pathFigure);
			}
			else if (entity is Text)
			{
				PartGeometryBuilder.AddTextToFigure(entity as Text, pathFigure);
			}
			return pathFigure;
		}

		/// <summary>
		/// Only when startFigure is true does the segment set the figure's start point; otherwise
		/// it continues from where the previous segment ended, and its own start point is ignored.
		/// Segment types other than lines and arcs add nothing.
		/// </summary>
		private static void AddSegmentToFigure(Segment segment, PathFigure pathFigure, bool startFigure = true)
		{
			if (segment is LineSegment2)
			{
				LineSegment2 line = segment as LineSegment2;
				if (startFigure)
				{
					pathFigure.StartPoint = new System.Windows.Point(line.Start.X, line.Start.Y);
				}
				LineSegment lineSegment = new LineSegment();
				lineSegment.Point = new System.Windows.Point(line.End.X, line.End.Y);
				pathFigure.Segments.Add(lineSegment);
				return;
			}
			if (segment is ArcPrimitive)
			{
				ArcPrimitive arc = segment as ArcPrimitive;
				if (startFigure)
				{
					pathFigure.StartPoint = new System.Windows.Point(arc.Start.X, arc.Start.Y);
				}
				// Convex arcs sweep clockwise and others counterclockwise; together with the
				// large-arc flag this picks one of the four arcs that join two points with a given
				// radius.
				SweepDirection sweepDirection = SweepDirection.Counterclockwise;
				if (arc.Convex)
				{
					sweepDirection = SweepDirection.Clockwise;
				}
				// For example an OffsetAngle of 1.5π gives a large arc, while exactly π does not.
				bool isLargeArc = Math.Abs(arc.OffsetAngle) > Math.PI;
				ArcSegment arcSegment = new ArcSegment();
				arcSegment.Point = new System.Windows.Point(arc.End.X, arc.End.Y);
				arcSegment.Size = new System.Windows.Size(arc.Radius, arc.Radius);
				arcSegment.IsLargeArc = isLargeArc;
				arcSegment.SweepDirection = sweepDirection;
				pathFigure.Segments.Add(arcSegment);
			}
		}

		/// <summary>
		/// Works on a clone so the caller's part is not moved or scaled. The part is scaled to fit
		/// a (size-1) square keeping its aspect ratio, then centred: with size 101 and a 200×50
		/// part, scale is min(0.5, 2) = 0.5, the copy is 100×25, and its minimum corner moves to
		/// (0, 37.5).
		/// </summary>
		internal static RenderTargetBitmap RenderPartBitmap(Part2 part, int size, Color strokeColor, Color fillColor)
		{
			int extent = size - 1;
			Part2 copy = part.Clone();
			double scaleX = (double)extent / part.Length;
			double scaleY = (double)extent / part.Height;
			double scale = Math.Min(scaleX, scaleY);
			copy.Scale(scale);
			double offsetX = (((double)extent) - copy.Length) / 2.0;
			double offsetY = (((double)extent) - copy.Height) / 2.0;
			copy.Translate(offsetX - copy.MinX, offsetY - copy.MinY);
			Path path = PartGeometryBuilder.BuildPartPath(copy, 0.5);
			// At 96 DPI one drawing unit maps to one pixel.
			RenderTargetBitmap renderTargetBitmap = new RenderTargetBitmap(size, size, 96.0, 96.0, PixelFormats.Default);
			DrawingVisual drawingVisual = new DrawingVisual();
			DrawingContext drawingContext = drawingVisual.RenderOpen();
			// Flips Y about the bitmap centre so y-up part coordinates appear upright; size/2 is
			// integer division, so a size of 101 gives a centre of 50.
			drawingContext.PushTransform(new ScaleTransform(1.0, -1.0, (double)(size / 2), (double)(size / 2)));
			// Only the path's Data is used; its own stroke and fill are replaced by the given
			// colours and a 0.5-wide pen.
			drawingContext.DrawGeometry(new SolidColorBrush(fillColor), new System.Windows.Media.Pen(new SolidColorBrush(strokeColor), 0.5), path.Data);
			// The drawing context must be closed before Render so its content is committed to the
			// visual.
			drawingContext.Close();
			renderTargetBitmap.Render(drawingVisual);
			return renderTargetBitmap;
		}

		/// <summary>
		/// A circle is split into two half arcs because a single WPF arc whose start and end points
		/// coincide draws nothing. A polygon with no edges leaves the figure empty.
		/// </summary>
		private static void AddClosedLoopToFigure(ClosedLoop loop, PathFigure pathFigure)
		{
			if (loop is Circle)
			{
				Circle circle = loop as Circle;
				ArcPrimitive firstHalf = new ArcPrimitive(circle.Center.X, circle.Center.Y, circle.Center.Z, 0.0, Math.PI, circle.Radius);
				ArcPrimitive secondHalf = new ArcPrimitive(circle.Center.X, circle.Center.Y, circle.Center.Z, Math.PI, 0.0, circle.Radius);
				PartGeometryBuilder.AddSegmentToFigure(firstHalf, pathFigure, true);
				PartGeometryBuilder.AddSegmentToFigure(secondHalf, pathFigure, false);
				return;
			}
			if (loop is AngleChoices.Polygon)
			{
				AngleChoices.Polygon polygon = loop as AngleChoices.Polygon;
				if (polygon.Edges.Count == 0)
				{
					return;
				}
				PartGeometryBuilder.AddSegmentToFigure(polygon.Edges[0], pathFigure, true);
				for (int i = 1; i < polygon.Edges.Count; i++)
				{
					PartGeometryBuilder.AddSegmentToFigure(polygon.Edges[i], pathFigure, false);
				}
			}
		}

		/// <summary>
		/// The first segment starts the figure and each later one continues from the previous end,
		/// so a gap between segments is bridged by drawing from the previous end point; an empty
		/// path adds nothing.
		/// </summary>
		private static void AddOpenPathToFigure(OpenPath openPath, PathFigure pathFigure)
		{
			if (openPath.Segments.Count == 0)
			{
				return;
			}
			PartGeometryBuilder.AddSegmentToFigure(openPath.Segments[0], pathFigure, true);
			for (int i = 1; i < openPath.Segments.Count; i++)
			{
				PartGeometryBuilder.AddSegmentToFigure(openPath.Segments[i], pathFigure, false);
			}
		}

		/// <summary>
		/// A point is drawn as a tiny circle of radius 0.01 drawing units so it has a visible
		/// extent.
		/// </summary>
		private static void AddPointToFigure(Point2 point, PathFigure pathFigure)
		{
			double radius = 0.01;
			pathFigure.StartPoint = new System.Windows.Point(point.X + radius, point.Y);
			ArcPrimitive firstHalf = new ArcPrimitive(point.X, point.Y, point.Z, 0.0, Math.PI, radius);
			ArcPrimitive secondHalf = new ArcPrimitive(point.X, point.Y, point.Z, Math.PI, 0.0, radius);
			PartGeometryBuilder.AddSegmentToFigure(firstHalf, pathFigure, true);
			PartGeometryBuilder.AddSegmentToFigure(secondHalf, pathFigure, false);
		}

		private static void AddTextToFigure(Text text, PathFigure pathFigure)
		{
		}

		/// <summary>
		/// Font size is 1.41 times the text height and each line is measured with FormattedText so
		/// alignment can use its width and height. The horizontal alignment sets the left edge and
		/// the rotate and scale pivots, and the vertical alignment then sets the top unless the
		/// horizontal case already did.
		/// </summary>
		private static List<TextBlock> BuildTextLines(Text text)
		{
			List<TextBlock> list = new List<TextBlock>();
			for (int i = 0; i < text.Lines.Count; i++)
			{
				string line = text.Lines[i];
				TextBlock textBlock = new TextBlock();
				textBlock.Text = line;
				textBlock.FontSize = text.Height * 1.41;
				textBlock.FontFamily = new System.Windows.Media.FontFamily("Arial");
				textBlock.Foreground = new SolidColorBrush(Color.FromArgb(text.Color.Alpha, text.Color.Red, text.Color.Green, text.Color.Blue));
				FormattedText formattedText = new FormattedText(textBlock.Text, System.Globalization.CultureInfo.CurrentCulture, System.Windows.FlowDirection.LeftToRight, new Typeface(textBlock.FontFamily, textBlock.FontStyle, textBlock.FontWeight, textBlock.FontStretch), textBlock.FontSize, System.Windows.Media.Brushes.Black, new NumberSubstitution(), TextFormattingMode.Ideal);
				double width = formattedText.Width;
				double height = formattedText.Height;
				double left = 0.0;
				// NaN marks that no horizontal case has set the top yet; Middle, Aligned and Fit
				// set it themselves.
				double top = double.NaN;
				RotateTransform rotateTransform = new RotateTransform();
				// Rotation is converted from radians to degrees, so π/2 becomes 90.
				rotateTransform.Angle = text.Rotation / 6.283185307179586 * 360.0;
				ScaleTransform scaleTransform = new ScaleTransform();
				switch (text.HorizontalAlignment)
				{
				case Text.HorizontalTextAlignment.Left:
					left = text.InsertionPoint.X;
					break;
				case Text.HorizontalTextAlignment.Center:
					// For example with a width of 40 and AlignmentPoint.X of 100, the block starts
					// at 80 and pivots about 20.
					left = text.AlignmentPoint.X - width * 0.5;
					if (text.VerticalAlignment != Text.VerticalTextAlignment.Baseline)
					{
						rotateTransform.CenterX = width * 0.5;
					}
					scaleTransform.CenterX = width * 0.5;
					break;
				case Text.HorizontalTextAlignment.Right:
					left = text.AlignmentPoint.X - width;
					if (text.VerticalAlignment != Text.VerticalTextAlignment.Baseline)
					{
						rotateTransform.CenterX = width;
					}
					scaleTransform.CenterX = width;
					break;
				case Text.HorizontalTextAlignment.Middle:
					left = text.AlignmentPoint.X - width * 0.5;
					rotateTransform.CenterX = (scaleTransform.CenterX = width * 0.5);
					top = text.AlignmentPoint.Y - text.Height * 0.35;
					break;
				case Text.HorizontalTextAlignment.Aligned:
					left = text.InsertionPoint.X;
					top = text.InsertionPoint.Y;
					break;
				case Text.HorizontalTextAlignment.Fit:
					left = text.InsertionPoint.X;
					top = text.InsertionPoint.Y;
					break;
				}
				// A vertical alignment matched by no case leaves top as NaN, which Canvas treats
				// as having no Top value.
				if (double.IsNaN(top))
				{
					switch (text.VerticalAlignment)
					{
					case Text.VerticalTextAlignment.Bottom:
						top = text.AlignmentPoint.Y + text.Height * 0.3;
						rotateTransform.CenterY = (scaleTransform.CenterY = text.Height * 0.3);
						break;
					case Text.VerticalTextAlignment.Baseline:
						top = text.InsertionPoint.Y;
						break;
					case Text.VerticalTextAlignment.MText:
						top = text.InsertionPoint.Y;
						break;
					case Text.VerticalTextAlignment.Center:
						top = text.AlignmentPoint.Y - text.Height * 0.5;
						rotateTransform.CenterY = (scaleTransform.CenterY = text.Height * 0.5);
						break;
					case Text.VerticalTextAlignment.Top:
						top = text.AlignmentPoint.Y - text.Height;
						rotateTransform.CenterY = (scaleTransform.CenterY = text.Height);
						break;
					default:
						break;
					}
				}
				Canvas.SetLeft(textBlock, left);
				Canvas.SetTop(textBlock, top);
				// A TransformGroup applies its children in the order added: skew and its shift,
				// then mirroring, then the baseline shift, then the Y flip and width factor, with
				// rotation last about the pivot chosen above.
				var transformGroup = new TransformGroup();
				if (text.ObliqueAngle != 0.0)
				{
					SkewTransform skewTransform = new SkewTransform();
					// The oblique angle becomes a negative horizontal skew in degrees, so π/12
					// gives about -15; the translation shifts X by tan(angle) × height × 1.3.
					skewTransform.AngleX = -(text.ObliqueAngle / 6.283185307179586) * 360.0;
					transformGroup.Children.Add(skewTransform);
					TranslateTransform translateTransform = new TranslateTransform();
					translateTransform.X = Math.Tan(text.ObliqueAngle) * text.Height * 1.3;
					transformGroup.Children.Add(translateTransform);
				}
				if (text.UpsideDown || text.Backwards)
				{
					TranslateTransform translateTransform2 = new TranslateTransform();
					translateTransform2.X = 0.0;
					translateTransform2.Y = 0.0;
					if (text.Backwards)
					{
						scaleTransform.ScaleX = -1.0;
					}
					if (text.UpsideDown)
					{
						scaleTransform.ScaleY = -1.0;
						// Flipping upside down moves the glyphs above their box, so they are
						// shifted down by 1.55 times the measured line height.
						translateTransform2.Y = height * 1.55;
					}
					transformGroup.Children.Add(scaleTransform);
					transformGroup.Children.Add(translateTransform2);
				}
				ScaleTransform scaleTransform2 = new ScaleTransform();
				// Mirrors each line vertically to match the y-up coordinates of the geometry;
				// WidthFactor stretches or narrows the glyphs horizontally.
				scaleTransform2.ScaleY = -1.0;
				scaleTransform2.ScaleX = text.WidthFactor;
				TranslateTransform translateTransform3 = new TranslateTransform();
				translateTransform3.X = 0.0;
				if (text.VerticalAlignment == Text.VerticalTextAlignment.MText)
				{
					translateTransform3.Y = -(text.Height * 0.25) + i * text.LineSpacingFactor * text.Height * 1.72;
				}
				else
				{
					translateTransform3.Y = -(text.Height * 1.25);
				}
				transformGroup.Children.Add(translateTransform3);
				transformGroup.Children.Add(scaleTransform2);
				transformGroup.Children.Add(rotateTransform);
				textBlock.RenderTransform = transformGroup;
				list.Add(textBlock);
			}
			return list;
		}

		/// <summary>
		/// Text entities and any other unmatched types add nothing to the stream, so text in a
		/// colour group contributes no stroke geometry.
		/// </summary>
		private static void AddEntityToStream(DrawingEntity entity, StreamGeometryContext streamGeometryContext)
		{
			if (entity is Segment)
			{
				PartGeometryBuilder.AddSegmentToStream(entity as Segment, streamGeometryContext, true);
				return;
			}
			if (entity is ClosedLoop)
			{
				PartGeometryBuilder.AddClosedLoopToStream(entity as ClosedLoop, streamGeometryContext);
				return;
			}
			if (entity is OpenPath)
			{
				PartGeometryBuilder.AddOpenPathToStream(entity as OpenPath, streamGeometryContext);
				return;
			}
			if (entity is Point2)
			{
				PartGeometryBuilder.AddPointToStream(entity as Point2, streamGeometryContext);
			}
		}

		/// <summary>
		/// Figures begin unfilled and open, and each line or arc is stroked with a smooth join, so
		/// these paths show only as outlines.
		/// </summary>
		private static void AddSegmentToStream(Segment segment, StreamGeometryContext streamGeometryContext, bool startFigure = true)
		{
			if (segment is LineSegment2)
			{
				LineSegment2 line = segment as LineSegment2;
				if (startFigure)
				{
					streamGeometryContext.BeginFigure(new System.Windows.Point(line.Start.X, line.Start.Y), false, false);
				}
				streamGeometryContext.LineTo(new System.Windows.Point(line.End.X, line.End.Y), true, true);
				return;
			}
			if (segment is ArcPrimitive)
			{
				ArcPrimitive arc = segment as ArcPrimitive;
				if (startFigure)
				{
					streamGeometryContext.BeginFigure(new System.Windows.Point(arc.Start.X, arc.Start.Y), false, false);
				}
				SweepDirection sweepDirection = SweepDirection.Counterclockwise;
				if (arc.Convex)
				{
					sweepDirection = SweepDirection.Clockwise;
				}
				bool isLargeArc = Math.Abs(arc.OffsetAngle) > Math.PI;
				streamGeometryContext.ArcTo(new System.Windows.Point(arc.End.X, arc.End.Y), new System.Windows.Size(arc.Radius, arc.Radius), 0.0, isLargeArc, sweepDirection, true, true);
			}
		}

		/// <summary>
		/// Mirrors AddClosedLoopToFigure: a circle becomes two half arcs and an empty polygon adds
		/// nothing.
		/// </summary>
		private static void AddClosedLoopToStream(ClosedLoop loop, StreamGeometryContext streamGeometryContext)
		{
			if (loop is Circle)
			{
				Circle circle = loop as Circle;
				ArcPrimitive firstHalf = new ArcPrimitive(circle.Center.X, circle.Center.Y, circle.Center.Z, 0.0, Math.PI, circle.Radius);
				ArcPrimitive secondHalf = new ArcPrimitive(circle.Center.X, circle.Center.Y, circle.Center.Z, Math.PI, 0.0, circle.Radius);
				PartGeometryBuilder.AddSegmentToStream(firstHalf, streamGeometryContext, true);
				PartGeometryBuilder.AddSegmentToStream(secondHalf, streamGeometryContext, false);
				return;
			}
			if (loop is AngleChoices.Polygon)
			{
				AngleChoices.Polygon polygon = loop as AngleChoices.Polygon;
				if (polygon.Edges.Count == 0)
				{
					return;
				}
				PartGeometryBuilder.AddSegmentToStream(polygon.Edges[0], streamGeometryContext, true);
				for (int i = 1; i < polygon.Edges.Count; i++)
				{
					PartGeometryBuilder.AddSegmentToStream(polygon.Edges[i], streamGeometryContext, false);
				}
			}
		}

		private static void AddOpenPathToStream(OpenPath openPath, StreamGeometryContext streamGeometryContext)
		{
			if (openPath.Segments.Count == 0)
			{
				return;
			}
			PartGeometryBuilder.AddSegmentToStream(openPath.Segments[0], streamGeometryContext, true);
			for (int i = 1; i < openPath.Segments.Count; i++)
			{
				PartGeometryBuilder.AddSegmentToStream(openPath.Segments[i], streamGeometryContext, false);
			}
		}

		/// <summary>
		/// The first half arc begins the figure at its own start point, so no explicit start is set
		/// here.
		/// </summary>
		private static void AddPointToStream(Point2 point, StreamGeometryContext streamGeometryContext)
		{
			double radius = 0.01;
			ArcPrimitive firstHalf = new ArcPrimitive(point.X, point.Y, point.Z, 0.0, Math.PI, radius);
			ArcPrimitive secondHalf = new ArcPrimitive(point.X, point.Y, point.Z, Math.PI, 0.0, radius);
			PartGeometryBuilder.AddSegmentToStream(firstHalf, streamGeometryContext, true);
			PartGeometryBuilder.AddSegmentToStream(secondHalf, streamGeometryContext, false);
		}

		/// <summary>
		/// Built once when the type is initialised, at full opacity from the scheme's GSPart
		/// colour, and shared by every selected part path.
		/// </summary>
		internal static SolidColorBrush SelectedPartBrush = new SolidColorBrush(Color.FromArgb(byte.MaxValue, ColourScheme.ColourScheme.GSPart.R, ColourScheme.ColourScheme.GSPart.G, ColourScheme.ColourScheme.GSPart.B));

		internal static SolidColorBrush TransparentBrush = new SolidColorBrush(Colors.Transparent);
	}
}
