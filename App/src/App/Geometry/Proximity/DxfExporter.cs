/*
 * Turns nested sheet layouts and imported part geometry into CAD drawing models and writes them as
 * DXF, DWG, vector or raster files. ExportToFiles loads the export options, builds one model per
 * sheet or one combined model through BuildDxfModels, names each output file and hands it to
 * WriteDrawing. Each layout goes through AddLayoutToModel and CreatePartEntities, which feed
 * geometry into ConvertGeometries; that method dispatches on the runtime type name and recurses
 * through containers. Static fields carry state between calls: unit and polyline flags, a layer
 * override, label settings, and a map from geometry ID to block name that must be cleared for each
 * new model.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Text.RegularExpressions;
using App.Importing;
using AtlasManaged;
using DxfConversion;
using GlobalStatic;
using Settings;
using UnitsHelper;
using WW.Cad.Base;
using WW.Cad.Drawing;
using WW.Cad.Drawing.GDI;
using WW.Cad.IO;
using WW.Cad.Model;
using WW.Cad.Model.Entities;
using WW.Cad.Model.Tables;
using WW.Drawing;
using WW.Math;
using Color = System.Drawing.Color;

namespace App.Geometry.Proximity
{
	/// <summary>
	/// Stateless apart from its static fields, which every public entry point refreshes from the
	/// export options before it uses them.
	/// </summary>
	internal sealed class DxfExporter
	{
		/// <summary>
		/// Copies the label height, label colour and text mode from the export options into static
		/// fields on every call. The print line colour override is only switched on here, when its
		/// option is non-null, so once set it stays on for later calls in the process.
		/// </summary>
		private static void LoadExportOptions()
		{
			DxfExporter.LegacyTextOnly = DXFExportOptions.LegacyTextOnly;
			DxfExporter.partLabelHeight = DXFExportOptions.UserDefinedPartLabelHeight;
			DxfExporter.partLabelColour = ColourScheme.ColourScheme.GetColorFromString(DXFExportOptions.UserDefinedPartLabelColour);
			if (DXFExportOptions.PartLineColourOnPDFSVGExportWout != null)
			{
				DxfExporter.overridePrintLineColour = true;
				DxfExporter.printLineColour = ColourScheme.ColourScheme.GetColorFromString(DXFExportOptions.PartLineColourOnPDFSVGExportWout);
			}
		}

		/// <summary>
		/// Returns only the paths that were written without an exception. fileName is expected to
		/// end in "." plus extension: that many characters are cut off before any suffix is added.
		/// With separateFiles false and several layouts, one combined model is built and written to
		/// the bare name.
		/// </summary>
		public static string[] ExportToFiles(string fileName, Result result, Result statsResult, string extension, List<string> layerFilter, bool includeSheet = false, string sheetLayerName = "sheet", string partLayerName = "", bool separateFiles = false, bool imperial = false, bool labelParts = false, bool includeStats = false, double rotation = 0.0, bool useBlocks = false, string dxfVersion = "Current", bool sheetAsBlock = false)
		{
			DxfExporter.LoadExportOptions();
			// For PDF the colour is always applied, even when no override option was set, since
			// the field starts as blue. For SVG it is applied only when the option exists. The
			// colours are written onto the caller's result and stay changed after the export.
			if (extension.ToLowerInvariant() == "pdf" || (extension.ToLowerInvariant() == "svg" && DxfExporter.overridePrintLineColour))
			{
				DxfExporter.ApplyPrintLineColour(result);
			}
			List<DxfModel> models = DxfExporter.BuildDxfModels(result, statsResult, layerFilter, includeSheet, separateFiles, sheetLayerName, partLayerName, labelParts, imperial, includeStats, rotation, useBlocks, dxfVersion, sheetAsBlock);
			int index = 1;
			List<string> fileNames = new List<string>();
			foreach (DxfModel dxfModel in models)
			{
				string filePath = fileName;
				// Removes the trailing "." plus extension, e.g. "nest.dxf" with "dxf" loses its
				// last 4 characters and becomes "nest".
				int fileNameLength = filePath.Length;
				int length = extension.Length + 1;
				filePath = filePath.Remove(fileNameLength - length, length);
				// Suffixes are only added when each model is tied to one layout, either with
				// separate files or with exactly one layout. index - 1 is then the matching layout
				// in result.
				if (separateFiles || result.Layouts.Count == 1)
				{
					// A lone layout gets no number, so "nest.dxf" stays "nest" rather than
					// "nest_1".
					if (result.Layouts.Count != 1)
					{
						filePath = filePath + "_" + index.ToString();
					}
					if (DXFExportOptions.AppendQuantityToFileName)
					{
						filePath = filePath + " x" + result.Layouts[index - 1].NestQuantity.ToString();
					}
					if (DxfExporter.AppendDimensionsToName && DXFExportOptions.OutputDimsInFileName)
					{
						// Dimensions come from the original result, not the rotated arrangement,
						// so width and height keep their unrotated order.
						double height = result.Layouts[index - 1].Sheet.Height;
						double width = result.Layouts[index - 1].Sheet.Width;
						// MMValToUnitValStr takes millimetres, so imperial sheet sizes are scaled
						// up by 25.4 first; for example a 48 in wide sheet is passed as 1219.2.
						if (imperial)
						{
							height *= 25.4;
							width *= 25.4;
						}
						string dimensions = UnitsHelper.UnitSystem.MMValToUnitValStr(width) + "x" + UnitsHelper.UnitSystem.MMValToUnitValStr(height);
						// Swaps a comma decimal separator for a dot, so the number formats the
						// same in file names under any culture.
						dimensions = dimensions.Replace(",", ".");
						filePath = filePath + " (" + dimensions + ")";
					}
				}
				filePath = filePath + "." + extension;
				if (DxfExporter.WriteDrawing(extension, imperial, dxfModel, filePath))
				{
					fileNames.Add(filePath);
				}
				index++;
			}
			return fileNames.ToArray();
		}

		/// <summary>
		/// Recolours the sheet outline, its sub-geometry, every part outline and each part's
		/// sub-geometry, so every line drawn for the layout uses the single print colour.
		/// </summary>
		private static void ApplyPrintLineColour(Result result)
		{
			foreach (LayeredSheet layeredSheet in result.Layouts)
			{
				layeredSheet.Sheet.LineColour = DxfExporter.printLineColour;
				foreach (ManagedGeometry sheetGeometry in layeredSheet.Sheet.GetSubGeometry())
				{
					sheetGeometry.LineColour = DxfExporter.printLineColour;
				}
				foreach (LayeredGeometry layeredGeometry in layeredSheet.Parts)
				{
					layeredGeometry.NestGeometry.LineColour = DxfExporter.printLineColour;
					foreach (ManagedGeometry partGeometry in layeredGeometry.GetSubGeometries())
					{
						partGeometry.LineColour = DxfExporter.printLineColour;
					}
				}
			}
		}

		/// <summary>
		/// Any exception, including one from File.Create or a writer, is caught and turns into
		/// false. The unit header is set here as well, so a model from BuildDxfModels in
		/// separate-file mode, whose header is not set there, still gets units.
		/// </summary>
		public static bool WriteDrawing(string format, bool imperial, DxfModel model, string filePath)
		{
			DxfExporter.LoadExportOptions();
			bool result;
			try
			{
				using (FileStream fileStream = File.Create(filePath))
				{
					if (imperial)
					{
						model.Header.MeasurementUnits = MeasurementUnits.English;
						model.Header.InsUnits = DrawingUnits.Inches;
						// 25.4 is millimetres per inch and its inverse, 0.0393700787..., is inches
						// per millimetre, so the alternate unit scale always converts to the other
						// system.
						model.Header.DimensionStyleOverrides.AlternateUnitScaleFactor = 25.4;
					}
					else
					{
						model.Header.MeasurementUnits = MeasurementUnits.Metric;
						model.Header.InsUnits = DrawingUnits.Millimeters;
						model.Header.DimensionStyleOverrides.AlternateUnitScaleFactor = 0.03937007874015748;
					}
					// Runs before every writer so that each format sees an active viewport; the
					// helper does nothing if one already exists.
					DxfExporter.EnsureActiveViewport(model);
					// Format names are compared exactly and in lower case; "DXF" would fall
					// through to the raster branch and end in its DXF fallback.
					if (format == "dxf")
					{
						new DxfWriter(fileStream, model, false).Write();
					}
					else if (format == "dwg")
					{
						new DwgWriter(fileStream, model).Write();
					}
					else if (format == "svg" || format == "ps")
					{
						BoundsCalculator boundsCalculator = new BoundsCalculator();
						boundsCalculator.GetBounds(model);
						Bounds3D bounds3D = boundsCalculator.Bounds;
						PaperSize paperSize = PaperSizes.GetPaperSize(PaperKind.A4);
						// PaperSize reports hundredths of an inch, so for A4's 827 this gives 827
						// × 0.0254 × 100 ≈ 2100.6 page units. The later 200 and 400 offsets are
						// margins in those units.
						float pageWidth = paperSize.Width * 0.0254f * 100f;
						float pageHeight = paperSize.Height * 0.0254f * 100f;
						float margin = 200f;
						// Maps the drawing bounds, anchored at their top-centre point, into a page
						// rectangle from (200, height − 200) to (width − 400, 200), with the
						// anchor at the page's horizontal middle.
						Matrix4D scaleTransform = DxfUtil.GetScaleTransform(bounds3D.Corner1, bounds3D.Corner2, new Point3D(bounds3D.Center.X, bounds3D.Corner2.Y, 0.0), new Point3D(200.0, (double)(pageHeight - margin), 0.0), new Point3D((double)pageWidth - 400.0, 200.0, 0.0), new Point3D((double)pageWidth / 2.0, 200.0, 0.0));
						if (format == "svg")
						{
							new SvgExporter(fileStream, paperSize).Draw(model, GraphicsConfig.WhiteBackgroundCorrectForBackColor, scaleTransform);
						}
						else if (format == "ps")
						{
							new PsExporter(fileStream, paperSize).Draw(model, GraphicsConfig.WhiteBackgroundCorrectForBackColor, scaleTransform);
						}
					}
					else if (format == "pdf")
					{
						BoundsCalculator pdfBoundsCalculator = new BoundsCalculator();
						pdfBoundsCalculator.GetBounds(model);
						Bounds3D pdfBounds = pdfBoundsCalculator.Bounds;
						// Coordinates here are PDF points at 72 per inch, so the target is a 0.5
						// in to 7.5 by 10.5 in rectangle, anchored at 4.25 in, which is the centre
						// of an 8.5 in wide Letter page.
						Matrix4D pdfTransform = DxfUtil.GetScaleTransform(pdfBounds.Corner1, pdfBounds.Corner2, new Point3D(pdfBounds.Center.X, pdfBounds.Corner2.Y, 0.0), new Point3D(new Vector3D(0.5f, 0.5f, 0.0) * 72.0), new Point3D(new Vector3D(7.5f, 10.5f, 0.0) * 72.0), new Point3D(new Vector3D(4.25f, 10.5f, 0.0) * 72.0));
						PdfExporter pdfExporter = new PdfExporter(fileStream);
						GraphicsConfig graphicsConfig = new GraphicsConfig();
						graphicsConfig.BackColor = (ArgbColor)Color.White;
						graphicsConfig.CorrectColorForBackgroundColor = true;
						// Arcs and splines are flattened to 30 segments each for the PDF output.
						graphicsConfig.NoOfArcLineSegments = 30;
						graphicsConfig.NoOfSplineLineSegments = 30;
						pdfExporter.DrawPage(model, graphicsConfig, pdfTransform, PaperSizes.GetPaperSize(PaperKind.Letter));
						pdfExporter.EndDocument();
					}
					else
					{
						// Raster formats render to an auto-sized bitmap on a black background. A
						// 500 by 500 size is passed to the sizing helper.
						GDIGraphics3D graphics = new GDIGraphics3D(GraphicsConfig.BlackBackgroundCorrectForBackColor);
						Size size = new Size(500, 500);
						Bitmap bitmap = ImageExporter.CreateAutoSizedBitmap(model, graphics, Matrix4D.Identity, Color.Black, size);
						if (format == "bmp")
						{
							ImageExporter.EncodeImageToBmp(bitmap, fileStream);
						}
						else if (format == "gif")
						{
							ImageExporter.EncodeImageToGif(bitmap, fileStream);
						}
						else if (format == "tif")
						{
							ImageExporter.EncodeImageToTiff(bitmap, fileStream);
						}
						else if (format == "png")
						{
							ImageExporter.EncodeImageToPng(bitmap, fileStream);
						}
						else if (format == "jpg")
						{
							ImageExporter.EncodeImageToJpeg(bitmap, fileStream);
						}
						else
						{
							// Any other format string still renders the bitmap above and then
							// writes the model as DXF, so unknown extensions produce a DXF file
							// under that name.
							new DxfWriter(fileStream, model, false).Write();
						}
					}
				}
			}
			catch (Exception)
			{
				result = false;
				return result;
			}
			result = true;
			return result;
		}

		/// <summary>
		/// Adds a viewport named "*Active" only when the model has none. It is centred on the
		/// drawing bounds, its height equals the bounds height and its aspect ratio is width over
		/// height, so a viewer opens zoomed to the whole drawing.
		/// </summary>
		private static void EnsureActiveViewport(DxfModel model)
		{
			BoundsCalculator boundsCalculator = new BoundsCalculator();
			boundsCalculator.GetBounds(model);
			Bounds3D bounds = boundsCalculator.Bounds;
			if (model.VPorts.Count == 0)
			{
				DxfVPort dxfVPort = new DxfVPort("*Active");
				dxfVPort.Height = bounds.Delta.Y;
				dxfVPort.AspectRatio = bounds.Delta.X / bounds.Delta.Y;
				dxfVPort.Center = (Point2D)bounds.Center;
				dxfVPort.FastZoomPercent = 20000;
				dxfVPort.CircleZoomPercent = 20000;
				model.VPorts.Add(dxfVPort);
			}
		}

		/// <summary>
		/// Returns one model per layout when separateFiles is set, otherwise a single model holding
		/// every layout. statsResult and result are indexed in parallel with the arranged layouts,
		/// so all three need the same number of layouts when stats are included.
		/// </summary>
		public static List<DxfModel> BuildDxfModels(Result result, Result statsResult, List<string> layerFilter, bool includeSheet, bool separateFiles, string sheetLayerName, string partLayerName, bool labelParts, bool imperial, bool includeStats, double rotation, bool useBlocks, string dxfVersion, bool sheetAsBlock)
		{
			DxfExporter.LoadExportOptions();
			// Block names are tracked per model; clearing stops a part from reusing a block that
			// exists only in a previous export's model.
			DxfExporter.BlockNamesById.Clear();
			List<DxfModel> models = new List<DxfModel>();
			Result arranged = DxfExporter.ArrangeSheets(result, rotation);
			if (separateFiles)
			{
				int sheetNumber = 1;
				for (int i = 0; i < arranged.Layouts.Count; i++)
				{
					// A duplicate is shifted so the sheet's left edge is at X = 0. ArrangeSheets
					// can return the caller's own result, so the duplicate keeps the caller's
					// sheets unmoved.
					LayeredSheet layout = arranged.Layouts[i].Duplicate();
					layout.Translate(0.0 - layout.Sheet.MinX, 0.0);
					DxfModel dxfModel = new DxfModel((DxfVersion)Enum.Parse(typeof(DxfVersion), dxfVersion));
					DxfExporter.AddLayoutToModel(ref dxfModel, layout, layerFilter, includeSheet, sheetLayerName, partLayerName, labelParts, useBlocks, sheetAsBlock, sheetNumber);
					if (includeStats)
					{
						double statsY = layout.Sheet.MinY;
						if (imperial)
						{
							// The stats box is placed 25 mm below the sheet; 0.98425... is 25 /
							// 25.4, the same gap in inches.
							statsY -= 0.984251968503937;
						}
						else
						{
							statsY -= 25.0;
						}
						double cutLength = 0.0;
						// Cut length sums the part outline perimeters from the unrotated result.
						// Rotation does not change perimeter, so the total matches the arranged
						// sheet.
						foreach (LayeredGeometry layeredGeometry in result.Layouts[i].Parts)
						{
							cutLength += layeredGeometry.NestGeometry.PerimeterLength;
						}
						DxfExporter.AddStatsBlock("Nest " + sheetNumber.ToString(), layout.Sheet.MinX, statsY, cutLength, statsResult.Layouts[i].NestQuantity, statsResult.Layouts[i].Sheet.Height, statsResult.Layouts[i].Sheet.Width, statsResult.Layouts[i].Parts.Count, statsResult.Layouts[i].NestedUtilisation, statsResult.Layouts[i].Utilisation, imperial, ref dxfModel);
					}
					DxfExporter.EnsureActiveViewport(dxfModel);
					models.Add(dxfModel);
					// Each separate model has its own block table, so the map is cleared before
					// the next sheet or its parts would point at blocks in another model.
					DxfExporter.BlockNamesById.Clear();
					sheetNumber++;
				}
			}
			else
			{
				// The combined model gets its unit header here; in the separate branch the header
				// is left to WriteDrawing.
				DxfModel dxfModel = new DxfModel((DxfVersion)Enum.Parse(typeof(DxfVersion), dxfVersion));
				if (imperial)
				{
					dxfModel.Header.MeasurementUnits = MeasurementUnits.English;
					dxfModel.Header.InsUnits = DrawingUnits.Inches;
					dxfModel.Header.DimensionStyleOverrides.AlternateUnitScaleFactor = 25.4;
				}
				else
				{
					dxfModel.Header.MeasurementUnits = MeasurementUnits.Metric;
					dxfModel.Header.InsUnits = DrawingUnits.Millimeters;
					dxfModel.Header.DimensionStyleOverrides.AlternateUnitScaleFactor = 0.03937007874015748;
				}
				int sheetNumber = 1;
				for (int j = 0; j < arranged.Layouts.Count; j++)
				{
					DxfExporter.AddLayoutToModel(ref dxfModel, arranged.Layouts[j], layerFilter, includeSheet, sheetLayerName, partLayerName, labelParts, useBlocks, sheetAsBlock, sheetNumber);
					if (includeStats)
					{
						double statsY = arranged.Layouts[j].Sheet.MinY;
						if (imperial)
						{
							statsY -= 0.984251968503937;
						}
						else
						{
							statsY -= 25.0;
						}
						double cutLength = 0.0;
						foreach (LayeredGeometry layeredGeometry in result.Layouts[j].Parts)
						{
							cutLength += layeredGeometry.NestGeometry.PerimeterLength;
						}
						// Combined output titles each box "Sheet n", while separate files use
						// "Nest n".
						DxfExporter.AddStatsBlock("Sheet " + sheetNumber.ToString(), arranged.Layouts[j].Sheet.MinX, statsY, cutLength, statsResult.Layouts[j].NestQuantity, statsResult.Layouts[j].Sheet.Height, statsResult.Layouts[j].Sheet.Width, statsResult.Layouts[j].Parts.Count, statsResult.Layouts[j].NestedUtilisation, statsResult.Layouts[j].Utilisation, imperial, ref dxfModel);
					}
					sheetNumber++;
				}
				DxfExporter.EnsureActiveViewport(dxfModel);
				models.Add(dxfModel);
			}
			return models;
		}

		/// <summary>
		/// Draws a framed box hanging down from (x, y) with six text lines on the "Stats" layer.
		/// Sizes are millimetres unless imperial, where each one is divided by 25.4. With y = −25,
		/// lines sit at −37, −49, −61, −73, −85 and −97, all inside the 80-high frame that ends at
		/// −105.
		/// </summary>
		private static void AddStatsBlock(string title, double x, double y, double cutLength, int quantity, double sheetHeight, double sheetWidth, int partCount, double nestUtilisation, double sheetUtilisation, bool imperial, ref DxfModel model)
		{
			double textHeight = 10.0;
			double textX = x + 2.0;
			double lineSpacing = 12.0;
			double boxWidth = 250.0;
			double boxHeight = 80.0;
			string unit = "mm";
			if (imperial)
			{
				textHeight /= 25.4;
				// 0.0787401... is 2 / 25.4, the same 2 mm text indent expressed in inches.
				textX = x + 0.07874015748031496;
				lineSpacing /= 25.4;
				boxWidth /= 25.4;
				boxHeight /= 25.4;
				unit = "in";
			}
			DxfPolyline2D frame = new DxfPolyline2D(EntityColors.LightBlue);
			frame.Vertices.Add(new DxfVertex2D(x, y));
			frame.Vertices.Add(new DxfVertex2D(x + boxWidth, y));
			frame.Vertices.Add(new DxfVertex2D(x + boxWidth, y - boxHeight));
			frame.Vertices.Add(new DxfVertex2D(x, y - boxHeight));
			// The first vertex is repeated as well as Closed being set, so the frame is closed
			// whether or not a reader honours the flag.
			frame.Vertices.Add(new DxfVertex2D(x, y));
			frame.Closed = true;
			DxfExporter.AssignLayer(frame, "Stats", ref model);
			model.Entities.Add(frame);
			double lineY = y - lineSpacing;
			DxfText quantityText = new DxfText("Production Qty: " + quantity.ToString(), new Point3D(textX, lineY, 0.0), textHeight);
			quantityText.Color = EntityColors.GreenYellow;
			DxfExporter.AssignLayer(quantityText, "Stats", ref model);
			model.Entities.Add(quantityText);
			lineY -= lineSpacing;
			// Sheet size is printed with two decimals in the current culture and without a unit.
			string size = "(" + sheetWidth.ToString("F2") + " x " + sheetHeight.ToString("F2") + ")";
			DxfText titleText = new DxfText(title + " " + size, new Point3D(textX, lineY, 0.0), textHeight);
			titleText.Color = EntityColors.GreenYellow;
			DxfExporter.AssignLayer(titleText, "Stats", ref model);
			model.Entities.Add(titleText);
			lineY -= lineSpacing;
			DxfText partsText = new DxfText("Parts Nested: " + partCount.ToString(), new Point3D(textX, lineY, 0.0), textHeight);
			partsText.Color = EntityColors.GreenYellow;
			DxfExporter.AssignLayer(partsText, "Stats", ref model);
			model.Entities.Add(partsText);
			lineY -= lineSpacing;
			// Utilisation values are fractions, so 0.8312 prints as "83.12%".
			double nestPercent = nestUtilisation * 100.0;
			DxfText nestUtilText = new DxfText("Util (Nest): " + nestPercent.ToString("F2") + "%", new Point3D(textX, lineY, 0.0), textHeight);
			nestUtilText.Color = EntityColors.GreenYellow;
			DxfExporter.AssignLayer(nestUtilText, "Stats", ref model);
			model.Entities.Add(nestUtilText);
			lineY -= lineSpacing;
			double sheetPercent = sheetUtilisation * 100.0;
			DxfText sheetUtilText = new DxfText("Util (Sheet): " + sheetPercent.ToString("F2") + "%", new Point3D(textX, lineY, 0.0), textHeight);
			sheetUtilText.Color = EntityColors.GreenYellow;
			DxfExporter.AssignLayer(sheetUtilText, "Stats", ref model);
			model.Entities.Add(sheetUtilText);
			lineY -= lineSpacing;
			DxfText cutText = new DxfText("Cut Distance: " + cutLength.ToString("F2") + unit, new Point3D(textX, lineY, 0.0), textHeight);
			cutText.Color = EntityColors.GreenYellow;
			DxfExporter.AssignLayer(cutText, "Stats", ref model);
			model.Entities.Add(cutText);
		}

		/// <summary>
		/// Builds a model for one imported part: first its outline without a layer, then each of
		/// its layers. With an active layer override, the geometry passed in is permanently renamed
		/// and recoloured; ExportIndividualDxfs passes a clone for this reason.
		/// </summary>
		public static DxfModel CreateDxfModel(ImportedGeometryInfo geometryInfo, string dxfVersion, bool usePolylines, bool metric, bool skipLayerAssignment = false)
		{
			DxfModel dxfModel = new DxfModel((DxfVersion)Enum.Parse(typeof(DxfVersion), dxfVersion));
			if (!metric)
			{
				dxfModel.Header.MeasurementUnits = MeasurementUnits.English;
				dxfModel.Header.InsUnits = DrawingUnits.Inches;
				dxfModel.Header.DimensionStyleOverrides.AlternateUnitScaleFactor = 25.4;
			}
			else
			{
				dxfModel.Header.MeasurementUnits = MeasurementUnits.Metric;
				dxfModel.Header.InsUnits = DrawingUnits.Millimeters;
				dxfModel.Header.DimensionStyleOverrides.AlternateUnitScaleFactor = 0.03937007874015748;
			}
			// The field receives the metric flag as given. CreatePartLabel and text conversion
			// later read it.
			DxfExporter.IsImperial = metric;
			DxfExporter.UsePolylines = usePolylines;
			List<DxfEntity> entities = new List<DxfEntity>();
			List<ManagedGeometry> geometries = new List<ManagedGeometry>();
			geometries.Add(geometryInfo.LayeredGeometry.NestGeometry);
			DxfExporter.ConvertGeometries(geometries, ref dxfModel, ref entities);
			foreach (DxfEntity entity in entities)
			{
				dxfModel.Entities.Add(entity);
			}
			foreach (Layer layer in geometryInfo.LayeredGeometry.Layers)
			{
				// The same lists are reused for each layer, so they are emptied first; otherwise
				// earlier layers would be converted and added again.
				geometries.Clear();
				entities.Clear();
				geometries.AddRange(layer.Geometries);
				if (DxfExporter.ActiveLayerOverride != null)
				{
					foreach (ManagedGeometry managedGeometry in layer.Geometries)
					{
						managedGeometry.DxfLayerName = DxfExporter.ActiveLayerOverride.Text;
						// Paths and polygons can become one polyline only if their members share a
						// colour and layer (see HasUniformStyle), so their members are restyled
						// too.
						if (managedGeometry is ManagedPath || managedGeometry is ManagedPolygon)
						{
							foreach (ManagedGeometry subGeometry in managedGeometry.GetSubGeometry())
							{
								subGeometry.LineColour = DxfExporter.ActiveLayerOverride.Tint;
								subGeometry.Colour = DxfExporter.ActiveLayerOverride.Tint;
								subGeometry.DxfLayerName = DxfExporter.ActiveLayerOverride.Text;
							}
						}
						managedGeometry.LineColour = DxfExporter.ActiveLayerOverride.Tint;
						managedGeometry.Colour = DxfExporter.ActiveLayerOverride.Tint;
					}
				}
				// Text is replaced by stroked character geometry before conversion when that
				// setting is on, so the file holds lines in place of text entities.
				if (TextToPenSettings.ConvertLabelsToGeometryOnExport)
				{
					DxfExporter.ConvertLabelsToGeometry(geometries);
				}
				DxfExporter.ConvertGeometries(geometries, ref dxfModel, ref entities);
				foreach (DxfEntity entity in entities)
				{
					string layerName = layer.LayerName;
					if (DxfExporter.ActiveLayerOverride != null)
					{
						layerName = DxfExporter.ActiveLayerOverride.Text;
					}
					// When skipLayerAssignment is true, entities keep only the layer, if any, that
					// ConvertGeometries gave them from their own layer name.
					if (!skipLayerAssignment)
					{
						DxfExporter.AssignLayer(entity, layerName, ref dxfModel);
					}
					dxfModel.Entities.Add(entity);
				}
			}
			DxfExporter.EnsureActiveViewport(dxfModel);
			return dxfModel;
		}

		/// <summary>
		/// Works from the end backwards, so RemoveAt(i) only shifts items that have already been
		/// visited. The stroke geometry appended at the end lies beyond the start index and is
		/// never revisited.
		/// </summary>
		private static void ConvertLabelsToGeometry(List<ManagedGeometry> geometries)
		{
			for (int i = geometries.Count - 1; i > -1; i--)
			{
				ManagedGeometry managedGeometry = geometries[i];
				if (managedGeometry is ManagedText)
				{
					ManagedText managedText = managedGeometry as ManagedText;
					// The stroke origin comes from a point built from the text start, the text
					// angle less a quarter turn (1.5707963... is π/2) and an offset of the text
					// height minus half the stroke character height.
					double offset = managedText.TextHeight - TextToPenSettings.CharHeight / 2.0;
					ManagedPoint managedPoint = new ManagedPoint(managedText.StartPoint.X, managedText.StartPoint.Y, managedText.GetAngle() - 1.5707963267948966, offset);
					List<ManagedGeometry> subGeometry = ManagedGeometricAlgorithms.GetSimplexFontGeometry(managedPoint.StartPoint.X, managedPoint.StartPoint.Y, managedText.GetAngle(), TextToPenSettings.CharWidth, TextToPenSettings.CharHeight, managedText.TextLines).GetSubGeometry();
					foreach (ManagedGeometry sourcePart in subGeometry)
					{
						// Each stroke copies the text's properties, such as colour and layer, so
						// it lands where the text would have gone.
						managedText.CopyPropertiesTo(sourcePart);
					}
					geometries.RemoveAt(i);
					geometries.AddRange(subGeometry);
				}
			}
		}

		/// <summary>
		/// Appends one sheet and its parts to the model, either directly or wrapped in a
		/// "Sheet&lt;n&gt;" block. With sheetAsBlock the layout is duplicated and moved so its
		/// lower-left corner is at the origin, and the block is then inserted back at that original
		/// corner.
		/// </summary>
		public static void AddLayoutToModel(ref DxfModel model, LayeredSheet layout, List<string> layerFilter, bool includeSheet, string sheetLayerName, string partLayerName, bool labelParts, bool useBlocks, bool sheetAsBlock, int sheetNumber)
		{
			LayeredSheet layeredSheet = layout;
			double minX = layeredSheet.Sheet.MinX;
			double minY = layeredSheet.Sheet.MinY;
			if (sheetAsBlock)
			{
				layeredSheet = layeredSheet.Duplicate();
				layeredSheet.Translate(-minX, -minY);
			}
			List<DxfEntity> partEntities = new List<DxfEntity>();
			List<DxfEntity> sheetEntities = new List<DxfEntity>();
			if (layeredSheet.Sheet != null & includeSheet)
			{
				// The sheet layer is created brown only if it is not already present, so a second
				// sheet on the same layer keeps the first colour.
				if (!model.Layers.Contains(sheetLayerName))
				{
					DxfLayer dxfLayer = new DxfLayer(sheetLayerName);
					dxfLayer.Color = WW.Cad.Model.Color.CreateFrom((ArgbColor)Color.Brown);
					model.Layers.Add(dxfLayer);
				}
				DxfExporter.ConvertGeometries(new List<ManagedGeometry>
				{
					layeredSheet.Sheet
				}, ref model, ref sheetEntities);
			}
			foreach (LayeredGeometry layeredGeometry in layeredSheet.Parts)
			{
				if (useBlocks)
				{
					List<DxfEntity> blockEntities = new List<DxfEntity>();
					DxfBlock dxfBlock = null;
					int geomID = layeredGeometry.NestGeometry.GeomID;
					string key = null;
					// Parts that share a geometry ID reuse one block definition and differ only in
					// their inserts.
					if (DxfExporter.BlockNamesById.ContainsKey(geomID))
					{
						key = DxfExporter.BlockNamesById[geomID];
						dxfBlock = model.Blocks[key];
					}
					else
					{
						key = layeredGeometry.NestGeometry.Name;
						int suffix = 1;
						// Avoids name clashes between different geometries that share a name: for
						// "Bracket" already in use, suffix is incremented before use, so the tries
						// are "Bracket_2", then "Bracket_3", and so on.
						while (DxfExporter.BlockNamesById.ContainsValue(key))
						{
							key = layeredGeometry.NestGeometry.Name + "_" + (suffix += 1);
						}
						dxfBlock = new DxfBlock(key);
						// The block holds the part in its own frame: reference point at the
						// origin, mirroring undone by flipping about the vertical axis through the
						// origin (π/2), and nest rotation removed. The insert below then puts back
						// position, rotation and mirroring.
						LayeredGeometry normalised = layeredGeometry.Clone();
						normalised.Translate(-normalised.NestGeometry.GetReferencePoint().X, -normalised.NestGeometry.GetReferencePoint().Y);
						if (normalised.IsMirrored)
						{
							normalised.Flip(0.0, 0.0, 1.5707963267948966);
						}
						normalised.Rotate(0.0, 0.0, -normalised.NestGeometry.Angle);
						blockEntities = DxfExporter.CreatePartEntities(normalised, layerFilter, partLayerName, labelParts, ref model);
						dxfBlock.BasePoint = new Vector3D(0.0, 0.0, 1.0);
						dxfBlock.Entities.AddRange(blockEntities);
						model.Blocks.Add(dxfBlock);
						DxfExporter.BlockNamesById.Add(geomID, key);
					}
					double insertX = layeredGeometry.NestGeometry.GetReferencePoint().X;
					double insertY = layeredGeometry.NestGeometry.GetReferencePoint().Y;
					double zDirection = 1.0;
					double angle = layeredGeometry.NestGeometry.Angle;
					// An extrusion direction of (0, 0, −1) reverses the insert's X axis, so the
					// insertion X is negated to keep the same world position while the block is
					// drawn mirrored.
					if (layeredGeometry.IsMirrored)
					{
						insertX = -insertX;
						zDirection = -1.0;
					}
					DxfInsert item = new DxfInsert(dxfBlock, new Point3D(insertX, insertY, 1.0))
					{
						Rotation = angle,
						ZAxis = new Vector3D(0.0, 0.0, zDirection)
					};
					partEntities.Add(item);
				}
				else
				{
					partEntities.AddRange(DxfExporter.CreatePartEntities(layeredGeometry, layerFilter, partLayerName, labelParts, ref model));
				}
			}
			// Sheet entities go in before the parts, both inside the block and in the direct path.
			if (sheetAsBlock)
			{
				DxfBlock sheetBlock = new DxfBlock("Sheet" + sheetNumber)
				{
					BasePoint = new Vector3D(0.0, 0.0, 1.0)
				};
				foreach (DxfEntity sheetEntity in sheetEntities)
				{
					DxfExporter.AssignLayer(sheetEntity, sheetLayerName, ref model);
					sheetBlock.Entities.Add(sheetEntity);
				}
				sheetBlock.Entities.AddRange(partEntities);
				model.Blocks.Add(sheetBlock);
				DxfInsert sheetInsert = new DxfInsert(sheetBlock, new Point3D(minX, minY, 1.0))
				{
					Rotation = 0.0,
					ZAxis = new Vector3D(0.0, 0.0, 1.0)
				};
				model.Entities.Add(sheetInsert);
				return;
			}
			foreach (DxfEntity sheetEntity in sheetEntities)
			{
				DxfExporter.AssignLayer(sheetEntity, sheetLayerName, ref model);
				model.Entities.Add(sheetEntity);
			}
			model.Entities.AddRange(partEntities);
		}

		/// <summary>
		/// Deletes characters that are not allowed in layer names, including two typographic quote
		/// marks. For versions whose enum value is 14 or lower it also strips everything except
		/// ASCII letters, digits, $, *, - and _; e.g. "Part 1#A" becomes "Part1A".
		/// </summary>
		private static string SanitizeLayerName(string layerName, DxfVersion version)
		{
			layerName = layerName.Replace("<", "");
			layerName = layerName.Replace(">", "");
			layerName = layerName.Replace("/", "");
			layerName = layerName.Replace("\\", "");
			layerName = layerName.Replace("“", "");
			layerName = layerName.Replace(":", "");
			layerName = layerName.Replace(";", "");
			layerName = layerName.Replace("?", "");
			layerName = layerName.Replace("*", "");
			layerName = layerName.Replace("|", "");
			layerName = layerName.Replace("=", "");
			layerName = layerName.Replace("‘", "");
			if ((int)version <= 14)
			{
				layerName = Regex.Replace(layerName, "[^a-zA-Z0-9$*\\-_]", "");
			}
			return layerName;
		}

		/// <summary>
		/// The part outline and label are emitted only when there is no filter or partLayerName is
		/// in it. Each sub-layer is then filtered by its own name, so a filter can keep the inner
		/// features and drop the outline.
		/// </summary>
		private static List<DxfEntity> CreatePartEntities(LayeredGeometry part, List<string> layerFilter, string partLayerName, bool labelParts, ref DxfModel model)
		{
			List<DxfEntity> entities = new List<DxfEntity>();
			if (layerFilter == null || layerFilter.Contains(partLayerName))
			{
				// An empty part layer name creates no layer, and the outline entities keep
				// whatever layer their geometry named.
				partLayerName = DxfExporter.SanitizeLayerName(partLayerName, model.Header.AcadVersion);
				if (partLayerName != "" && !model.Layers.Contains(partLayerName))
				{
					DxfLayer item = new DxfLayer(partLayerName);
					model.Layers.Add(item);
				}
				DxfExporter.ConvertGeometries(new List<ManagedGeometry>
				{
					part.NestGeometry
				}, ref model, ref entities);
				if (partLayerName != "")
				{
					foreach (DxfEntity entity in entities)
					{
						DxfExporter.AssignLayer(entity, partLayerName, ref model);
					}
				}
				if (labelParts)
				{
					DxfText dxfText = DxfExporter.CreatePartLabel(part.NestGeometry);
					// Labels share one layer per model named after the product. Its colour comes
					// from the options, and ByLayer lets the label follow that colour.
					string labelLayerName = GlobalStatic.ProgramInfo.productName + "PartName";
					if (!model.Layers.Contains(labelLayerName))
					{
						DxfLayer dxfLayer = new DxfLayer(labelLayerName);
						dxfLayer.Color = WW.Cad.Model.Color.CreateFrom((ArgbColor)DxfExporter.partLabelColour);
						model.Layers.Add(dxfLayer);
					}
					dxfText.Layer = model.Layers[labelLayerName];
					dxfText.Color = EntityColor.ByLayer;
					entities.Add(dxfText);
				}
			}
			foreach (Layer layer in part.Layers)
			{
				if (layerFilter == null || layerFilter.Contains(layer.LayerName))
				{
					string layerName = layer.LayerName;
					// The override renames and recolours the part's geometry in place, which lasts
					// beyond this export.
					if (DxfExporter.ActiveLayerOverride != null)
					{
						layerName = DxfExporter.ActiveLayerOverride.Text;
						foreach (ManagedGeometry managedGeometry in layer.Geometries)
						{
							managedGeometry.DxfLayerName = layerName;
							if (managedGeometry is ManagedPath || managedGeometry is ManagedPolygon)
							{
								foreach (ManagedGeometry subGeometry in managedGeometry.GetSubGeometry())
								{
									subGeometry.LineColour = DxfExporter.ActiveLayerOverride.Tint;
									subGeometry.Colour = DxfExporter.ActiveLayerOverride.Tint;
									subGeometry.DxfLayerName = layerName;
								}
							}
							managedGeometry.LineColour = DxfExporter.ActiveLayerOverride.Tint;
							managedGeometry.Colour = DxfExporter.ActiveLayerOverride.Tint;
						}
					}
					string sanitizedName = DxfExporter.SanitizeLayerName(layerName, model.Header.AcadVersion);
					if (!model.Layers.Contains(sanitizedName))
					{
						DxfLayer layerEntry = new DxfLayer(sanitizedName);
						// The override colour is used only when the layer is first created and
						// only when its name matches the override text before sanitising.
						if (DxfExporter.ActiveLayerOverride != null && DxfExporter.ActiveLayerOverride.Text == layerName)
						{
							layerEntry.Color = (WW.Cad.Model.Color)DxfExporter.ActiveLayerOverride.Tint;
						}
						model.Layers.Add(layerEntry);
					}
					List<ManagedGeometry> layerGeometries = new List<ManagedGeometry>();
					layerGeometries.AddRange(layer.Geometries);
					if (TextToPenSettings.ConvertLabelsToGeometryOnExport)
					{
						DxfExporter.ConvertLabelsToGeometry(layerGeometries);
					}
					DxfExporter.ConvertGeometries(layerGeometries, ref model, ref entities);
				}
			}
			return entities;
		}

		/// <summary>
		/// Appends entities to the list passed in, which the caller then adds to the model or to a
		/// block. Types are matched on the exact runtime class name, so any other name yields no
		/// entity. Containers recurse, while leaf entities get their colour from LineColour at the
		/// end.
		/// </summary>
		private static void ConvertGeometries(List<ManagedGeometry> geometries, ref DxfModel model, ref List<DxfEntity> entities)
		{
			foreach (ManagedGeometry geometry in geometries)
			{
				DxfEntity dxfEntity = null;
				string typeName = geometry.GetType().Name;
				if (typeName == "ManagedShape")
				{
					DxfExporter.ConvertGeometries(((ManagedShape)geometry).Members, ref model, ref entities);
				}
				else if (typeName == "ManagedPolygon")
				{
					// A polygon becomes one closed polyline only when polylines are on and all
					// members share colour and layer. Otherwise each member is exported on its
					// own.
					if (DxfExporter.UsePolylines && DxfExporter.HasUniformStyle(geometry))
					{
						dxfEntity = DxfExporter.CreateClosedPolyline(geometry);
						if (!string.IsNullOrEmpty(geometry.DxfLayerName))
						{
							DxfExporter.AssignLayer(dxfEntity, geometry.DxfLayerName, ref model);
						}
					}
					else
					{
						DxfExporter.ConvertGeometries(((ManagedPolygon)geometry).Members, ref model, ref entities);
					}
				}
				else if (typeName == "ManagedRectangle")
				{
					ManagedRectangle rectangle = (ManagedRectangle)geometry;
					if (DxfExporter.UsePolylines)
					{
						dxfEntity = DxfExporter.CreateClosedPolyline(rectangle.GetPolygon());
						if (!string.IsNullOrEmpty(geometry.DxfLayerName))
						{
							DxfExporter.AssignLayer(dxfEntity, geometry.DxfLayerName, ref model);
						}
					}
					else
					{
						DxfExporter.ConvertGeometries(rectangle.GetPolygon().Members, ref model, ref entities);
					}
				}
				else if (typeName == "ManagedPath")
				{
					if (DxfExporter.UsePolylines && DxfExporter.HasUniformStyle(geometry))
					{
						dxfEntity = DxfExporter.CreateOpenPolyline(geometry);
						if (!string.IsNullOrEmpty(geometry.DxfLayerName))
						{
							DxfExporter.AssignLayer(dxfEntity, geometry.DxfLayerName, ref model);
						}
					}
					else
					{
						DxfExporter.ConvertGeometries(((ManagedPath)geometry).Members, ref model, ref entities);
					}
				}
				else if (typeName == "ManagedSheet")
				{
					// Rectangular sheet outlines are expanded into their polygon; any other
					// outline type goes back through the dispatch. No layer is set here, because
					// AddLayoutToModel later puts sheet entities on the sheet layer.
					if (((ManagedSheet)geometry).Outline is ManagedRectangle)
					{
						ManagedRectangle outline = (ManagedRectangle)((ManagedSheet)geometry).Outline;
						if (DxfExporter.UsePolylines)
						{
							dxfEntity = DxfExporter.CreateClosedPolyline(outline.GetPolygon());
						}
						else
						{
							DxfExporter.ConvertGeometries(outline.GetPolygon().Members, ref model, ref entities);
						}
					}
					else
					{
						DxfExporter.ConvertGeometries(new List<ManagedGeometry>
						{
							((ManagedSheet)geometry).Outline
						}, ref model, ref entities);
					}
				}
				else if (typeName == "ManagedCircle")
				{
					ManagedCircle circle = (ManagedCircle)geometry;
					// A clockwise circle is rebuilt as two half arcs, from (cx + r, cy) to (cx −
					// r, cy) and back, inside a polygon. The polygon is re-dispatched, so with
					// polylines on it is written as a closed bulged polyline.
					if (circle.Clockwise)
					{
						ManagedArc upperArc = new ManagedArc(circle.CentreX + circle.Radius, circle.CentreY, circle.CentreX - circle.Radius, circle.CentreY, circle.CentreX, circle.CentreY, circle.Radius, false);
						ManagedArc lowerArc = new ManagedArc(circle.CentreX - circle.Radius, circle.CentreY, circle.CentreX + circle.Radius, circle.CentreY, circle.CentreX, circle.CentreY, circle.Radius, false);
						upperArc.DxfLayerName = circle.DxfLayerName;
						lowerArc.DxfLayerName = circle.DxfLayerName;
						upperArc.LineColour = circle.LineColour;
						lowerArc.LineColour = circle.LineColour;
						ManagedPolygon managedPolygon = new ManagedPolygon();
						managedPolygon.DxfLayerName = circle.DxfLayerName;
						managedPolygon.LineColour = circle.LineColour;
						managedPolygon.AddMember(upperArc);
						managedPolygon.AddMember(lowerArc);
						DxfExporter.ConvertGeometries(new List<ManagedGeometry>
						{
							managedPolygon
						}, ref model, ref entities);
					}
					else
					{
						dxfEntity = DxfExporter.CreateCircle(geometry);
						if (!string.IsNullOrEmpty(geometry.DxfLayerName))
						{
							DxfExporter.AssignLayer(dxfEntity, geometry.DxfLayerName, ref model);
						}
					}
				}
				else if (typeName == "ManagedArc")
				{
					dxfEntity = DxfExporter.CreateArc(geometry);
					// CreateArc returns null for arcs with NaN values, which are then dropped.
					if (dxfEntity != null && !string.IsNullOrEmpty(geometry.DxfLayerName))
					{
						DxfExporter.AssignLayer(dxfEntity, geometry.DxfLayerName, ref model);
					}
				}
				else if (typeName == "ManagedGroup")
				{
					DxfExporter.ConvertGeometries(((ManagedGroup)geometry).Members, ref model, ref entities);
				}
				else if (typeName == "ManagedText")
				{
					dxfEntity = DxfExporter.CreateText(geometry, DxfExporter.LegacyTextOnly);
					if (!string.IsNullOrEmpty(geometry.DxfLayerName))
					{
						DxfExporter.AssignLayer(dxfEntity, geometry.DxfLayerName, ref model);
					}
				}
				else if (typeName == "ManagedPoint")
				{
					dxfEntity = DxfExporter.CreatePoint(geometry);
					if (!string.IsNullOrEmpty(geometry.DxfLayerName))
					{
						DxfExporter.AssignLayer(dxfEntity, geometry.DxfLayerName, ref model);
					}
				}
				else if (typeName == "ManagedLine")
				{
					dxfEntity = DxfExporter.CreateLine(geometry);
					if (!string.IsNullOrEmpty(geometry.DxfLayerName))
					{
						DxfExporter.AssignLayer(dxfEntity, geometry.DxfLayerName, ref model);
					}
				}
				if (dxfEntity != null)
				{
					// Nested calls have already added their own entities, so only the entity made
					// in this pass is coloured and appended; container types leave dxfEntity null.
					dxfEntity.Color = WW.Cad.Model.Entities.EntityColor.CreateFrom(WW.Cad.Model.Color.CreateFrom((ArgbColor)geometry.LineColour));
					entities.Add(dxfEntity);
				}
			}
		}

		/// <summary>
		/// Creates the sanitised layer on first use and points the entity at the model's layer
		/// object. Two names that sanitise to the same text share one layer.
		/// </summary>
		private static void AssignLayer(DxfEntity entity, string layerName, ref DxfModel model)
		{
			string sanitizedName = DxfExporter.SanitizeLayerName(layerName, model.Header.AcadVersion);
			if (!model.Layers.Contains(sanitizedName))
			{
				DxfLayer dxfLayer = new DxfLayer(sanitizedName);
				if (DxfExporter.ActiveLayerOverride != null && DxfExporter.ActiveLayerOverride.Text == layerName)
				{
					dxfLayer.Color = (WW.Cad.Model.Color)DxfExporter.ActiveLayerOverride.Tint;
				}
				model.Layers.Add(dxfLayer);
			}
			entity.Layer = model.Layers[sanitizedName];
		}

		/// <summary>
		/// Reads the first sub-geometry as the reference, so the geometry is expected to have at
		/// least one member. On success it copies that colour and layer name onto the parent, which
		/// ConvertGeometries then uses for the single polyline entity.
		/// </summary>
		private static bool HasUniformStyle(ManagedGeometry geometry)
		{
			List<ManagedGeometry> subGeometry = geometry.GetSubGeometry();
			string dxfLayerName = subGeometry[0].DxfLayerName;
			Color lineColour = subGeometry[0].LineColour;
			foreach (ManagedGeometry item in subGeometry)
			{
				if (item.LineColour.ToArgb() != lineColour.ToArgb())
				{
					return false;
				}
				if (item.DxfLayerName != dxfLayerName)
				{
					return false;
				}
			}
			geometry.LineColour = lineColour;
			geometry.DxfLayerName = dxfLayerName;
			return true;
		}

		/// <summary>
		/// Places the name inside the part. Tall parts, when rotation is enabled, get vertical text
		/// on the centre column; other parts get horizontal text on the middle row. A configured
		/// positive height replaces the computed one.
		/// </summary>
		private static DxfText CreatePartLabel(ManagedGeometry geometry)
		{
			string name = geometry.Name;
			int length = name.Length;
			bool rotatePartLabels = DXFExportOptions.RotatePartLabels;
			DxfText dxfText = null;
			if (geometry.Width < geometry.Height && rotatePartLabels)
			{
				double x = geometry.MinX + geometry.Width / 2.0;
				double y = geometry.MinY;
				double maxY = geometry.MaxY;
				double step = geometry.Height / 10.0;
				bool found = false;
				// Scans upward in tenths of the height for the first point inside the part. If
				// none is found, the text starts one eighth of the way up.
				while (y < maxY)
				{
					if (geometry.PointInside(x, y))
					{
						found = true;
						break;
					}
					y += step;
				}
				if (!found)
				{
					y = geometry.MinY + geometry.Height / 8.0;
				}
				// Height is chosen so the name fits in the space left above and to the right,
				// capped at 50; e.g. 200 above for a 5-character name with 30 to the right gives
				// min(40, 30) = 30.
				double height = System.Math.Min((geometry.MaxY - y) / (double)length, geometry.MaxX - x);
				height = System.Math.Min(height, 50.0);
				if (DxfExporter.partLabelHeight > 0.0)
				{
					height = DxfExporter.partLabelHeight;
				}
				// Moves right by half the text height so the rotated text sits about centred on
				// the scanned column.
				x += height / 2.0;
				Point3D firstAlignmentPoint = new Point3D(x, y, 0.0);
				dxfText = new DxfText(name, firstAlignmentPoint, height);
				dxfText.Rotation = 1.5707963267948966;
			}
			else
			{
				double x = geometry.MinX;
				double y = geometry.MinY + geometry.Height / 2.0;
				double maxX = geometry.MaxX;
				double step = geometry.Width / 20.0;
				bool found = false;
				// Scans rightward in twentieths of the width on the middle row. If no inside point
				// is found, the text starts one eighth of the way across.
				while (x < maxX)
				{
					if (geometry.PointInside(x, y))
					{
						found = true;
						break;
					}
					x += step;
				}
				if (!found)
				{
					x = geometry.MinX + geometry.Width / 8.0;
				}
				// For a 200 wide part scanned at x = 0 with a 4-letter name and 30 above the
				// middle row: min(200/4, 30) = 30. That is then capped at 25 when IsImperial is
				// set, or at 1 otherwise.
				double height = System.Math.Min((geometry.MaxX - x) / (double)length, geometry.MaxY - y);
				if (DxfExporter.IsImperial)
				{
					height = System.Math.Min(height, 25.0);
				}
				else
				{
					height = System.Math.Min(height, 1.0);
				}
				if (DxfExporter.partLabelHeight > 0.0)
				{
					height = DxfExporter.partLabelHeight;
				}
				Point3D alignmentPoint = new Point3D(x, y, 0.0);
				dxfText = new DxfText(name, alignmentPoint, height);
			}
			return dxfText;
		}

		private static DxfEntity CreateOpenPolyline(ManagedGeometry geometry)
		{
			return DxfExporter.CreatePolyline(geometry, false);
		}

		private static DxfEntity CreateClosedPolyline(ManagedGeometry geometry)
		{
			return DxfExporter.CreatePolyline(geometry, true);
		}

		/// <summary>
		/// Each member contributes its start vertex, and only the last member also adds its end
		/// vertex. Arcs put a bulge on their start vertex so the segment that follows is curved.
		/// The closed flag is set only for polygons.
		/// </summary>
		private static DxfEntity CreatePolyline(ManagedGeometry geometry, bool closed)
		{
			DxfPolyline2D dxfPolyline2D = new DxfPolyline2D();
			int index = 0;
			int memberCount = 0;
			List<ManagedGeometry> members = new List<ManagedGeometry>();
			if (geometry is ManagedPath)
			{
				memberCount = ((ManagedPath)geometry).Members.Count;
				members.AddRange(((ManagedPath)geometry).Members);
			}
			else
			{
				memberCount = ((ManagedPolygon)geometry).Members.Count;
				members.AddRange(((ManagedPolygon)geometry).Members);
			}
			foreach (ManagedGeometry member in members)
			{
				string name = member.GetType().Name;
				if (!(name == "ManagedLine"))
				{
					if (name == "ManagedArc")
					{
						DxfArc dxfArc = (DxfArc)DxfExporter.CreateArc(member);
						if (dxfArc != null)
						{
							ManagedArc managedArc = (ManagedArc)member;
							DxfVertex2D dxfVertex2D = new DxfVertex2D();
							dxfVertex2D.X = managedArc.GetStartPointX();
							dxfVertex2D.Y = managedArc.GetStartPointY();
							Point2D centre = new Point2D(managedArc.GetCentrePointX(), managedArc.GetCentrePointY());
							Point2D start = new Point2D(managedArc.GetStartPointX(), managedArc.GetStartPointY());
							Point2D end = new Point2D(managedArc.GetEndPointX(), managedArc.GetEndPointY());
							if (managedArc.IsConvex)
							{
								dxfVertex2D.Bulge = DxfVertex2D.GetBulgeFromEndPoints(centre, start, end, false);
							}
							else
							{
								dxfVertex2D.Bulge = DxfVertex2D.GetBulgeFromEndPoints(centre, start, end, true);
							}
							dxfPolyline2D.Vertices.Add(dxfVertex2D);
							// index also counts arcs that were skipped, so if the last member is a
							// skipped arc, no end vertex is added.
							if (index == memberCount - 1)
							{
								dxfPolyline2D.Vertices.Add(new DxfVertex2D(managedArc.GetEndPointX(), managedArc.GetEndPointY()));
							}
						}
					}
				}
				else
				{
					DxfLine dxfLine = (DxfLine)DxfExporter.CreateLine(member);
					DxfVertex2D item = new DxfVertex2D
					{
						X = dxfLine.Start.X,
						Y = dxfLine.Start.Y
					};
					dxfPolyline2D.Vertices.Add(item);
					if (index == memberCount - 1)
					{
						dxfPolyline2D.Vertices.Add(new DxfVertex2D(dxfLine.End.X, dxfLine.End.Y));
					}
				}
				index++;
			}
			if (geometry is ManagedPolygon)
			{
				dxfPolyline2D.Closed = true;
			}
			return dxfPolyline2D;
		}

		/// <summary>
		/// DXF arcs run counter-clockwise from the start angle to the end angle, so non-convex arcs
		/// pass their angles swapped, making the sweep run from the managed end angle to its start
		/// angle.
		/// </summary>
		private static DxfEntity CreateArc(ManagedGeometry geometry)
		{
			DxfArc result = null;
			ManagedArc managedArc = (ManagedArc)geometry;
			if (double.IsNaN(managedArc.CentreX) || double.IsNaN(managedArc.CentreY) || double.IsNaN(managedArc.Radius) || double.IsNaN(managedArc.StartAngle) || double.IsNaN(managedArc.EndAngle))
			{
				result = null;
			}
			else if (managedArc.IsConvex)
			{
				result = new DxfArc(new Point3D(new Point2D(managedArc.CentreX, managedArc.CentreY), 0.0), managedArc.Radius, managedArc.StartAngle, managedArc.EndAngle);
			}
			else
			{
				result = new DxfArc(new Point3D(new Point2D(managedArc.CentreX, managedArc.CentreY), 0.0), managedArc.Radius, managedArc.EndAngle, managedArc.StartAngle);
			}
			return result;
		}

		private static DxfEntity CreateCircle(ManagedGeometry geometry)
		{
			ManagedCircle managedCircle = (ManagedCircle)geometry;
			return new DxfCircle(new Point3D(new Point2D(managedCircle.CentreX, managedCircle.CentreY), 0.0), managedCircle.Radius);
		}

		private static DxfEntity CreatePoint(ManagedGeometry geometry)
		{
			ManagedPoint managedPoint = (ManagedPoint)geometry;
			return new DxfPoint(managedPoint.GetStartPointX(), managedPoint.GetStartPointY(), 0.0);
		}

		private static DxfEntity CreateLine(ManagedGeometry geometry)
		{
			ManagedLine managedLine = (ManagedLine)geometry;
			return new DxfLine(new Point2D((double)managedLine.GetStartPointX(), (double)managedLine.GetStartPointY()), new Point2D((double)managedLine.GetEndPointX(), (double)managedLine.GetEndPointY()));
		}

		private static DxfEntity CreateText(ManagedGeometry geometry, bool forceLegacy = false)
		{
			ManagedText managedText = (ManagedText)geometry;
			// The converted text is cached on the source geometry and reused on later exports
			// unless legacy mode forces a rebuild. A missing layer name is filled in before
			// conversion and stays on the geometry.
			if (forceLegacy || managedText.DxfText == null)
			{
				if (string.IsNullOrEmpty(managedText.DxfLayerName))
				{
					managedText.DxfLayerName = "Autonest_Label";
				}
				managedText.DxfText = DxfTextConverter.FromManagedText(managedText, true);
			}
			return DxfTextConverter.ToDxfEntity(managedText.DxfText, managedText, DxfExporter.IsImperial);
		}

		/// <summary>
		/// With zero rotation the same Result object is returned without copying. Otherwise each
		/// sheet is duplicated, rotated about its reference point and laid left to right with its
		/// bottom at Y = 0.
		/// </summary>
		internal static Result ArrangeSheets(Result result, double rotation)
		{
			Result arranged = result;
			if (rotation != 0.0)
			{
				arranged = new Result();
				double nextX = 0.0;
				double sheetGap = NestSettings.SheetGap;
				foreach (LayeredSheet layeredSheet in result.Layouts)
				{
					LayeredSheet copy = layeredSheet.Duplicate();
					copy.Translate(0.0 - copy.Sheet.GetReferencePoint().X, 0.0 - copy.Sheet.GetReferencePoint().Y);
					copy.Rotate(0.0, 0.0, rotation);
					copy.Translate(nextX - copy.Sheet.MinX, 0.0 - copy.Sheet.MinY);
					nextX = copy.Sheet.MaxX;
					// −1 asks for a gap of 5% of the sheet width. It is worked out only from the
					// first sheet, because sheetGap is no longer −1 afterwards; e.g. 1000 wide
					// sheets sit at 0, 1050, 2100 and so on.
					if (sheetGap == -1.0)
					{
						sheetGap = (copy.Sheet.MaxX - copy.Sheet.MinX) * 0.05000000074505806;
					}
					nextX += sheetGap;
					arranged.Layouts.Add(copy);
				}
			}
			return arranged;
		}

		/// <summary>
		/// A group's members are oriented one by one; any other part outline is oriented as a
		/// single loop.
		/// </summary>
		public static void OrientLoops(LayeredGeometry part, bool outerClockwise, bool innerClockwise)
		{
			if (part.NestGeometry is ManagedGroup)
			{
				foreach (ManagedGeometry member in (part.NestGeometry as ManagedGroup).Members)
				{
					DxfExporter.OrientLoop(member, outerClockwise, innerClockwise);
				}
			}
			else
			{
				DxfExporter.OrientLoop(part.NestGeometry, outerClockwise, innerClockwise);
			}
		}

		/// <summary>
		/// A negative signed area is taken to mean clockwise. Simple closed loops follow
		/// outerClockwise only. Shapes treat member 0 as the outer loop and the rest as holes.
		/// Other geometry types are left as they are.
		/// </summary>
		private static void OrientLoop(ManagedGeometry geometry, bool outerClockwise, bool innerClockwise)
		{
			if (geometry is ManagedPolygon || geometry is ManagedCircle || geometry is ManagedRectangle)
			{
				bool isClockwise = false;
				if (geometry.Area < 0.0)
				{
					isClockwise = true;
				}
				if (outerClockwise != isClockwise)
				{
					geometry.Reverse();
					return;
				}
			}
			else if (geometry is ManagedShape)
			{
				ManagedShape managedShape = (ManagedShape)geometry;
				bool isClockwise = false;
				if (managedShape.Members[0].Area < 0.0)
				{
					isClockwise = true;
				}
				if (outerClockwise != isClockwise)
				{
					managedShape.Members[0].Reverse();
				}
				// Holes are reversed where their direction differs from innerClockwise, as the
				// outer loop is.
				for (int i = 1; i < managedShape.Members.Count; i++)
				{
					isClockwise = false;
					if (managedShape.Members[i].Area < 0.0)
					{
						isClockwise = true;
					}
					if (innerClockwise != isClockwise)
					{
						managedShape.Members[i].Reverse();
					}
				}
			}
		}

		/// <summary>
		/// Each geometry is cloned before scaling, orienting and the layer override, so the
		/// caller's objects are not changed. Failed writes are collected in errors, one path per
		/// line, and do not stop the loop.
		/// </summary>
		public static void ExportIndividualDxfs(List<ImportedGeometryInfo> geometries, string folder, out string errors)
		{
			errors = "";
			foreach (ImportedGeometryInfo importedGeometryInfo in geometries)
			{
				ImportedGeometryInfo copy = importedGeometryInfo.Clone();
				if (!DXFExportOptions.MetricUnits)
				{
					// Geometry is stored in millimetres, so imperial output is scaled by 1/25.4;
					// e.g. 254 becomes 10.
					copy.LayeredGeometry.Scale(0.03937007874015748);
				}
				DxfExporter.OrientLoops(copy.LayeredGeometry, DXFExportOptions.OuterLoopClockwise, DXFExportOptions.InnerLoopClockwise);
				// Polylines are used only when the compatibility option equals a fixed string.
				DxfModel dxfModel = DxfExporter.CreateDxfModel(copy, DXFExportOptions.DxfVersion, DXFExportOptions.CompatibilityPolylines == "多段线", DXFExportOptions.MetricUnits, false);
				string path = Path.Combine(folder, importedGeometryInfo.Name + ".dxf");
				if (!DxfExporter.WriteDrawing("dxf", !DXFExportOptions.MetricUnits, dxfModel, path))
				{
					errors = errors + "Couldn't save to " + path + Environment.NewLine;
				}
			}
		}

		/// <summary>
		/// Read by label sizing and text conversion. CreateDxfModel overwrites it on every call.
		/// </summary>
		public static bool IsImperial = true;

		/// <summary>
		/// When false, polygons, paths and rectangles are exported as separate lines and arcs. Set
		/// by CreateDxfModel.
		/// </summary>
		public static bool UsePolylines = true;

		/// <summary>
		/// Maps a part's geometry ID to its block name within the model being built, so repeated
		/// parts share one block.
		/// </summary>
		public static Dictionary<int, string> BlockNamesById = new Dictionary<int, string>();

		/// <summary>
		/// Works together with the option flag; both must be true for sheet dimensions to go into
		/// file names.
		/// </summary>
		public static bool AppendDimensionsToName = true;

		/// <summary>
		/// When set, its text replaces layer names and its tint recolours geometry and the matching
		/// new layer.
		/// </summary>
		public static ColoredLabel ActiveLayerOverride = null;

		public static bool LegacyTextOnly = false;

		/// <summary>
		/// A value of zero or less means labels are sized automatically.
		/// </summary>
		private static double partLabelHeight = -1.0;

		private static Color partLabelColour = Color.Yellow;

		private static Color printLineColour = Color.Blue;

		private static bool overridePrintLineColour = false;
	}
}
