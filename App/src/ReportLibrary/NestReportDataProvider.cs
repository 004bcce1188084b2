using GeometryConverter;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using PersistSettings;
using AtlasManaged;
using App.Geometry.References;
using System.Windows.Forms;
using Resources;
using System.IO;
using UnitsHelper;
using System.Drawing;
using System.ComponentModel.Design;

namespace ReportLibrary
{
    /// This class contains the methods that prepare the nest data so that 
    /// they can be rendered into a report and printed using the RadReportViewer
	/// Also supplies data to the CNC message
    [DataObject]
    public sealed class NestReportDataProvider
    {
        //
        // Summary:
        //     The kind of label drawn on the parts of a nest
        public enum PartLabelType
        {
            None = 0,
            IdNumber = 1,
            PartName = 2
        }

		/// <summary>
		/// Holds the nesting data including a nested result list.
		/// </summary>
		private List<NestSheetReport> _sheetReports = new List<NestSheetReport>();
        private double _nestImageHeightCm = 0;
        /// Holds the path to the nest problems to nest in a file like format so
        /// that it shows in the corner of the report
        /// 
        private string _projectTitle = "";
        /// Number of each part geometry produced by all the nests, taking
        /// the quantity of each nest into account
        /// 
        private Dictionary<int, int> _producedCounts = null;
        /// Result containing all the information about the nests sheets, 
        /// parts etc.
        /// 
        private Result _result = null;

        /// Each item of the list is the name of the file
        private List<string> _nestFilenames = null;

		/// <summary>
		/// Height of the nest image on the report output
		/// </summary>
		public double NestImageHeightCm
		{
			get
			{
				return this._nestImageHeightCm;
			}
			set
			{
				this._nestImageHeightCm = value;
			}
		}

		public NestReportDataProvider()
        {
        }

        //
        // Summary:
        //     Call this method to prepare the report data which subsequently contains all the
        //     information about the nests that were sent for manufacturing
        //
        // Parameters:
        //   result:
        //     Result returned form the nesting engine. Holds the nest and all the information
        //     about the sheets
        //
        //   filePath:
        //     Full path of the nest problem
        public void LoadReport(Result result, string filePath = "", List<string> nestFilenames = null)
        {
            _result = result;
            _projectTitle = filePath;
            _nestFilenames = nestFilenames;
            BuildSheetReports(ToPartLabelType(Settings.ReportSettings.PartLabelType), Settings.ReportSettings.ShowFilePath, Persister.GetSettingBoolean("ReportSettings", "FullPageNest", false));
        }

        //
        // Summary:
        //     Converts the label type setting text to a PartLabelType
        internal static PartLabelType ToPartLabelType(string labelType)
        {
            if (labelType != null)
            {
                if (!(labelType == "None"))
                {
                    if (!(labelType == "ID Number"))
                    {
                        if (labelType == "Part Name")
                        {
                            return PartLabelType.PartName;
                        }
                    }
                    else
                    {
                        return PartLabelType.IdNumber;
                    }
                }
                else
                {
                    return PartLabelType.None;
                }
            }
            return PartLabelType.None;
        }

        //
        // Summary:
        //     Prepares the report data
        //
        // Parameters:
        //   labelType:
        //     The type of the part labels to show on the nests
        //
        //   showNestPath:
        //     If true will show the nest path on the report, if false won't
        //
        //   fullPageNest:
        //     If true the nest image takes the full page height
        internal void BuildSheetReports(PartLabelType labelType, bool showNestPath, bool fullPageNest)
        {
            // Reports are rebuilt from scratch on every call, so a second load replaces the
            // previous sheets instead of appending to them.
            _sheetReports.Clear();
            // Report ids are assigned once for the whole result, so a geometry keeps the same
            // label number on every sheet it appears on.
            Dictionary<int, int> reportIds = BuildReportIds(_result);
            int nestNo = 0;
            int imageWidth = 1700;
            int imageHeight = 1000;
            this.NestImageHeightCm = 14.8;
            // The full page image is 1700 x 1000 pixels at 14.8 cm; otherwise the height drops to
            // 540 pixels at 8 cm while the width stays 1700.
            if (!fullPageNest)
            {
                imageHeight = 540;
                this.NestImageHeightCm = 8.0;
            }
            // Starts at the quantity asked for per geometry and is reduced by each sheet's
            // NestQuantity as the sheets are walked in order, so later sheets see what earlier
            // ones left.
            Dictionary<int, int> remaining = new Dictionary<int, int>();
            foreach (ImportedGeometryInfo part in _result.NestProblem.Parts)
            {
                // Add throws if two parts of the problem share a GeomID, so the problem's parts
                // are expected to have distinct geometry ids.
                remaining.Add(part.LayeredGeometry.NestGeometry.GeomID, part.LayeredGeometry.NestGeometry.Quantity);
            }
            _producedCounts = CountProducedParts();
            foreach (LayeredSheet layout in _result.Layouts)
            {
                NestSheetReport report = new NestSheetReport();
                nestNo++;
                report.NestNo = nestNo;
                report.NestQuantity = layout.NestQuantity;
                report.TotalNests = _result.Layouts.Count;
                CadScene nestScene = new CadScene();
                CadScene labelScene = new CadScene();
                // Aspect ratio is width over height, e.g. 3000 x 1500 gives 2.0. Below 0.8 the
                // copy is turned a quarter turn about its lower left corner so tall sheets print
                // lying down.
                double aspectRatio = layout.Sheet.Width / layout.Sheet.Height;
                // The rotation and unfilling act on a copy so the layout in the result keeps its
                // own orientation and fill.
                LayeredSheet layeredSheet = layout.Duplicate();
                if (aspectRatio < 0.8)
                {
                    layeredSheet.Rotate(layeredSheet.Sheet.MinX, layeredSheet.Sheet.MinY, -Math.PI / 2.0);
                }
				layeredSheet.Sheet.Filled = false;
                foreach (LayeredGeometry part2 in layeredSheet.Parts)
                {
					part2.NestGeometry.Filled = false;
				}
                nestScene.AddLayeredSheet(layeredSheet, true, false, -1.0);
                double length = layout.NestLength;
                // These two zero-length lines pin the scene extent to the sheet's lower left
                // corner and to the top at the nested length, so fitting the view includes at
                // least that used length.
                nestScene.AddShape(new ManagedLine(layeredSheet.Sheet.MinX, layeredSheet.Sheet.MinY, layeredSheet.Sheet.MinX, layeredSheet.Sheet.MinY));
                nestScene.AddShape(new ManagedLine(layeredSheet.Sheet.MinX + length, layeredSheet.Sheet.MaxY, layeredSheet.Sheet.MinX + length, layeredSheet.Sheet.MaxY));
                // Sheets more than four times as wide as high are fitted by width.
                bool fitWide = aspectRatio > 4.0;
                if (labelType == PartLabelType.IdNumber)
                {
                    AddIdLabels(layeredSheet, reportIds, labelScene, imageWidth, imageHeight);
                }
                else if (labelType == PartLabelType.PartName)
                {
                    AddNameLabels(layeredSheet, labelScene, imageWidth, imageHeight);
                }
                bool monochrome = !Settings.ReportSettings.NestInColour;
                report.Image = RenderScene(nestScene, labelScene, imageWidth, imageHeight, monochrome, false, fitWide, !monochrome);
                report.PartCount = layout.Parts.Count;
                report.SheetName = layout.Sheet.Name;
                if (_nestFilenames != null)
                {
                    // When there are fewer file names than sheets, the last name is reused for the
                    // remaining sheets instead of indexing past the end.
                    report.NestFilename = _nestFilenames[Math.Min(nestNo - 1, _nestFilenames.Count - 1)];
                }
                // Width and height are converted from mm to display units with two decimals, e.g.
                // "2440.00 x 1220.00" when the display unit is mm.
                report.SheetDimensions = $"{UnitsHelper.UnitSystem.MMValToUnitVal(layout.Sheet.Width):F2} x {UnitsHelper.UnitSystem.MMValToUnitVal(layout.Sheet.Height):F2}";
                report.Utilisation = layout.Utilisation;
                report.StraightLineUtilisation = layout.StraightLineUtilisation;
                report.SheetArea = UnitsHelper.UnitSystem.ConvertAreaInMM2ToUnitStr(layout.Sheet.Area);
                report.NestedLength = UnitsHelper.UnitSystem.MMValToUnitVal(length);
                if (showNestPath)
                {
                    report.ProjectTitle = _projectTitle;
                }
                else
                {
                    report.ProjectTitle = "";
                }
                report.PartSpacing = UnitsHelper.UnitSystem.MMValToUnitValStr(_result.NestProblem.PartSpacing);
                report.SheetSpacing = UnitsHelper.UnitSystem.MMValToUnitValStr(_result.NestProblem.SheetSpacing);
                foreach (LayeredGeometry part3 in layeredSheet.Parts)
                {
                    LayeredGeometry current = part3;
                    // One record per geometry per sheet: repeats of the same geometry on this
                    // sheet update the existing record instead of adding a row.
                    PartInfoRecord existing = report.PartInfo.Find((PartInfoRecord record) => record.GeomID == current.NestGeometry.GeomID);
                    if (existing != null)
                    {
                        existing.QuantityOnNest++;
                        // Every copy of the part on the sheet is produced NestQuantity times, so
                        // two copies on a sheet run 3 times give 6.
                        existing.QuantityOnNestProduced += layout.NestQuantity;
                        existing.TotalRemaining -= layout.NestQuantity;
                        // The remaining indexer throws for a geometry that is not among the
                        // problem's parts.
                        remaining[existing.GeomID] -= layout.NestQuantity;
                        existing.TotalMadeSoFar = existing.TotalInJob - remaining[existing.GeomID];
                        continue;
                    }
                    PartInfoRecord item = new PartInfoRecord
                    {
                        PartName = current.NestGeometry.Name,
                        QuantityOnNest = 1,
                        QuantityOnNestProduced = layout.NestQuantity
                    };
                    // Subtract before reading so the first record already reflects this sheet's
                    // production.
                    remaining[current.NestGeometry.GeomID] -= layout.NestQuantity;
                    item.TotalRemaining = remaining[current.NestGeometry.GeomID];
                    // Made so far is the total in the job less what is still remaining, as for
                    // later repeats on the sheet.
                    item.TotalMadeSoFar = _producedCounts[current.NestGeometry.GeomID] - remaining[current.NestGeometry.GeomID];
                    item.GeomID = current.NestGeometry.GeomID;
                    item.ID = reportIds[current.NestGeometry.GeomID];
                    if (labelType == PartLabelType.IdNumber)
                    {
                        item.IDBox = CreateIdBox(item.ID);
                    }
                    item.TotalInJob = _producedCounts[current.NestGeometry.GeomID];
                    // Width takes the geometry's Height and Length takes its Width, rounded to two
                    // decimals in display units.
                    item.Width = Math.Round(UnitsHelper.UnitSystem.MMValToUnitVal(current.NestGeometry.Height), 2);
                    item.Length = Math.Round(UnitsHelper.UnitSystem.MMValToUnitVal(current.NestGeometry.Width), 2);
                    item.PartArea = UnitsHelper.UnitSystem.ConvertAreaInMM2ToUnitStr(current.NestGeometry.Area);
                    // The raw mm² area is kept beside the display string so the sheet total can be
                    // summed before converting.
                    item.PartAreaNumeric = current.NestGeometry.Area;
                    item.Priority = current.NestGeometry.Priority;
                    CadScene partScene = new CadScene();
                    partScene.AddLayeredGeometry(current, true);
                    // Each part preview is a 60 x 60 pixel monochrome bitmap.
                    item.PartPreview = RenderScene(partScene, null, 60, 60, true);
                    report.PartInfo.Add(item);
                }
                // Rows are ordered by part name, then by report id.
                report.PartInfo.Sort(new Comparison<PartInfoRecord>(ComparePartInfo));
                double totalPartArea = 0.0;
                foreach (PartInfoRecord item2 in report.PartInfo)
                {
                    // Area counts copies on one sheet only, not multiplied by NestQuantity, e.g. 3
                    // parts of 2000 mm² give 6000 mm².
                    totalPartArea += item2.PartAreaNumeric * (double)item2.QuantityOnNest;
                }
                report.TotalPartArea = UnitsHelper.UnitSystem.ConvertAreaInMM2ToUnitStr(totalPartArea);
                _sheetReports.Add(report);
            }
        }

        //
        // Summary:
        //     Returns a dictionary that contains the number of parts that the strategy wants
        //     to create
        private Dictionary<int, int> CountProducedParts()
        {
            Dictionary<int, int> dictionary = new Dictionary<int, int>();
            // Without a result the dictionary is empty, and any later lookup by geometry id would
            // throw.
            if (_result == null)
            {
                return dictionary;
            }
            foreach (ImportedGeometryInfo part2 in _result.NestProblem.Parts)
            {
                int geomId = part2.LayeredGeometry.NestGeometry.GeomID;
                int count = 0;
                foreach (LayeredSheet layout in _result.Layouts)
                {
                    foreach (LayeredGeometry part in layout.Parts)
                    {
                        if (part.NestGeometry.GeomID == geomId)
                        {
                            // Counts copies across all sheets times each sheet's NestQuantity,
                            // e.g. 2 on a sheet run 3 times plus 1 on a sheet run once gives 7.
                            count += layout.NestQuantity;
                        }
                    }
                }
                // Duplicate geometry ids in the problem's parts overwrite the same entry with the
                // same count instead of throwing.
                if (!dictionary.ContainsKey(part2.LayeredGeometry.NestGeometry.GeomID))
                {
                    dictionary.Add(part2.LayeredGeometry.NestGeometry.GeomID, 0);
                }
                dictionary[part2.LayeredGeometry.NestGeometry.GeomID] = count;
            }
            return dictionary;
        }

        //
        // Summary:
        //     Converts the number to a graphical identifier for the part id
        //
        // Parameters:
        //   id:
        //     The id we want to show on the screen
        private Bitmap CreateIdBox(int id)
        {
            CadScene scene = new CadScene();
            string text = id.ToString();
            double fontSize = 9.0;
            // The box widens with the digit count: at font size 9, "7" gives 10.8 and "123" gives
            // 25.2, on a fixed height of 13.
            double width = fontSize * (double)text.Length * 0.8 + 3.6;
            ManagedText geometry = new ManagedText(text, FontFamily.GenericSansSerif, fontSize, 1.0, 2.6999999999999997, 2.0, 0.0, false);
            ManagedRectangle managedRectangle = new ManagedRectangle(0.0, 0.0, width, 13.0);
            managedRectangle.Filled = true;
            Color color = Color.DarkRed;
           	// The colour cycles every 50 ids in bands of 10, e.g. ids 12 and 62 are both dark
           	// green. A negative id leaves the default dark red.
           	if (id % 50 < 10)
			{
				color = Color.DarkRed;
			}
			else if (id % 50 < 20)
			{
				color = Color.DarkGreen;
			}
			else if (id % 50 < 30)
			{
				color = Color.DarkBlue;
			}
			else if (id % 50 < 40)
			{
				color = Color.DarkMagenta;
			}
			else if (id % 50 < 50)
			{
				color = Color.Black;
			}
            managedRectangle.Colour = color;
            managedRectangle.LineColour = color;
            geometry.LineColour = Color.White;
            geometry.Filled = true;
            geometry.Colour = Color.White;
            geometry.DrawLine = false;
            scene.AddShape(managedRectangle);
            scene.AddShape(geometry);
            // One pixel is added to the width so the right edge of the box is not cut off in the
            // bitmap.
            return RenderScene(scene, null, (int)(width + 1.0), 13, false, true);
        }

        //
        // Summary:
        //     Writes the IDs of the parts in the same orientation as the parts are oriented.
        //     Good for single nests and for a report summary
        //
        // Parameters:
        //   layeredSheet:
        //     Nest we want to draw the ids for
        //
        //   partIDDictionary:
        //     Dictionary that contains the mapping from the parts to the ids
        //
        //   target:
        //     The CadScene into which we want to add the graphics
        //
        //   width:
        //     Width of the picture
        //
        //   height:
        //     Height of the picture
        private void AddIdLabels(LayeredSheet layeredSheet, Dictionary<int, int> partIDDictionary, CadScene target, double width, double height)
        {
            double nestLength = layeredSheet.NestLength;
            double sheetHeight = layeredSheet.Sheet.MaxY - layeredSheet.Sheet.MinY;
            // Scale maps sheet units to pixels using the tighter of the two directions, with 2%
            // margin. The font is then sized in sheet units so it renders at about a fiftieth of
            // the image height, times the TextLabelScaleFactor setting.
            double b = width / nestLength;
            double a = height / sheetHeight;
            double scale = Math.Min(b, a) * 0.98;
            double fontSize = height / 50.0 / scale * Persister.GetSettingDouble("ReportSettings", "TextLabelScaleFactor", 1.0);
            double boxHeight = fontSize * 1.4;
            foreach (LayeredGeometry part in layeredSheet.Parts)
            {
                double cornerX = -1.0;
                double cornerY = -1.0;
                int id = partIDDictionary[part.NestGeometry.GeomID];
                string text = id.ToString();
                double boxWidth = fontSize * (double)text.Length * 0.8 + fontSize * 0.4;
                // The returned flag is not checked, so a part where no spot is found gets its box
                // at (-1, -1) from the out values.
                FindLabelPosition(boxWidth, boxHeight, part.NestGeometry, out cornerX, out cornerY);
                ManagedText geometry = null;
                geometry = new ManagedText(text, FontFamily.GenericSansSerif, fontSize, 1.0, cornerX + fontSize * 0.3, cornerY + fontSize * 0.2, 0.0, false);
                ManagedRectangle managedRectangle = new ManagedRectangle(cornerX, cornerY, boxWidth, boxHeight);
                managedRectangle.Filled = true;
                Color color = Color.DarkRed;
                if (id % 50 < 10)
                {
                    color = Color.DarkRed;
                }
                else if (id % 50 < 20)
                {
                    color = Color.DarkGreen;
                }
                else if (id % 50 < 30)
                {
                    color = Color.DarkBlue;
                }
                else if (id % 50 < 40)
                {
                    color = Color.DarkMagenta;
                }
                else if (id % 50 < 50)
                {
                    color = Color.Black;
                }
                managedRectangle.Colour = color;
                managedRectangle.LineColour = color;
                geometry.LineColour = Color.White;
                geometry.Filled = true;
                geometry.Colour = Color.White;
                geometry.DrawLine = false;
                // The box is added before the text so the white digits are drawn on top of it.
                target.AddDecoration(managedRectangle, true);
                target.AddDecoration(geometry, true);
            }
        }

        //
        // Summary:
        //     Writes the names of the parts in the same orientation as the parts are oriented.
        //     Good for single nests and for a report summary
        //
        // Parameters:
        //   layeredSheet:
        //     Nest we want to draw the names for
        //
        //   target:
        //     The CadScene into which we want to add the graphics
        //
        //   width:
        //     Width of the picture
        //
        //   height:
        //     Height of the picture
        private void AddNameLabels(LayeredSheet layeredSheet, CadScene target, double width, double height)
        {
            double nestLength = layeredSheet.NestLength;
            double sheetHeight = layeredSheet.Sheet.MaxY - layeredSheet.Sheet.MinY;
            double scale = Math.Min(width / nestLength, height / sheetHeight) * 0.98;
            // Name labels use a sixtieth of the image height, so they are smaller than id labels
            // at the same settings.
            double fontSize = height / 60.0 / scale * Persister.GetSettingDouble("ReportSettings", "TextLabelScaleFactor", 1.0);
            double textHeight = fontSize * 1.4;
            foreach (LayeredGeometry part in layeredSheet.Parts)
            {
                double cornerX = -1.0;
                double cornerY = -1.0;
                string text = part.NestGeometry.Name;
                double textWidth = fontSize * (double)text.Length * 0.8 + fontSize * 0.4;
                // Parts wider than tall get horizontal text. Others get text turned a quarter
                // turn, so width and height of the label box are swapped when searching for room.
                bool horizontal = part.NestGeometry.Width > part.NestGeometry.Height;
                if (horizontal)
                {
                    FindLabelPosition(textWidth, textHeight, part.NestGeometry, out cornerX, out cornerY);
                }
                else
                {
                    FindLabelPosition(textHeight, textWidth, part.NestGeometry, out cornerX, out cornerY);
                }
                ManagedText managedText = null;
                managedText = ((!horizontal) ? new ManagedText(text, FontFamily.GenericSansSerif, fontSize, 1.0, cornerX + fontSize * 1.0, cornerY + fontSize * 0.2, Math.PI / 2.0, false) : new ManagedText(text, FontFamily.GenericSansSerif, fontSize, 1.0, cornerX + fontSize * 0.3, cornerY + fontSize * 0.2, 0.0, false));
                managedText.LineColour = Color.Black;
                managedText.Filled = true;
                managedText.Colour = Color.Black;
                managedText.DrawLine = false;
                target.AddDecoration(managedText, true);
            }
        }

        //
        // Summary:
        //     Finds a position inside the part where the text will fit
        //
        // Parameters:
        //   textWidth:
        //     Width of the text
        //
        //   textHeight:
        //     Height of the text
        //
        //   part:
        //     The part geometry
        //
        //   cornerX:
        //     X of the lower left corner of the text
        //
        //   cornerY:
        //     Y of the lower left corner of the text
        private bool FindLabelPosition(double textWidth, double textHeight, ManagedGeometry part, out double cornerX, out double cornerY)
        {
            double minX = part.MinX;
            double maxX = part.MaxX;
            double minY = part.MinY;
            double midY = (part.MaxY + minY) / 2.0;
            // The probe line runs 2 units past each side of the part at mid height, nudged up by
            // 0.00013, so it cuts the outline cleanly instead of lying along horizontal edges or
            // passing through vertices.
            ManagedLine managedLine = new ManagedLine(minX - 2.0, midY + 0.00013, maxX + 2.0, midY + 0.00013);
            List<ManagedGeometry> list = new List<ManagedGeometry>();
            list.Add(part);
            List<ManagedGeometry> trimmed = ManagedGeometricAlgorithms.TrimGeometry(managedLine, list);
            double bestX = 0.0;
            double bestY = 0.0;
            double bestLength = -1.0;
            foreach (ManagedGeometry item in trimmed)
            {
                if (item is ManagedLine)
                {
                    ManagedLine segment = item as ManagedLine;
                    AtlasManaged.Point point = new AtlasManaged.Point((segment.GetStartPointX() + segment.GetEndPointX()) / 2.0, managedLine.GetStartPointY());
                    // The segment midpoint is tested because trimming yields pieces both inside
                    // and outside the part; only inside pieces can hold the label.
                    if (part.PointInside(point))
                    {
                        double segmentLength = segment.GetEndPointX() - segment.GetStartPointX();
                        if (segmentLength > bestLength)
                        {
                            bestX = point.X;
                            bestY = point.Y;
                            bestLength = segmentLength;
                        }
                    }
                }
            }
            // The label is centred on the longest inside span at mid height; its lower left corner
            // is half the label size back from that midpoint.
            if (bestLength > 0.0)
            {
                cornerX = bestX - textWidth / 2.0;
                cornerY = bestY - textHeight / 2.0;
                return true;
            }
            // As a fallback, the search walks right along mid height, starting half a label width
            // in from the left edge.
            AtlasManaged.Point probe = new AtlasManaged.Point(minX + textWidth / 2.0, midY);
            // Only one pass runs: step starts at 10 and becomes 1 after the first pass, which
            // fails step > 1. The probe is not reset between passes, so it never rescans ground
            // already covered.
            for (double step = 10.0; step > 1.0; step *= 0.1)
            {
                while (probe.X < maxX)
                {
                    if (part.PointInside(probe))
                    {
                        cornerX = probe.X - textWidth / 2.0;
                        cornerY = probe.Y - textHeight / 2.0;
                        return true;
                    }
                    probe.Translate(step, 0.0);
                }
            }
            // Returns false with the corner at (-1, -1) when no inside point is found.
            cornerX = -1.0;
            cornerY = -1.0;
            return false;
        }

        //
        // Summary:
        //     Ensures that the ids of the parts are unique for this report. This function should
        //     not be used in the nesting process, this is for report purposes only!
        //
        // Parameters:
        //   nestResult:
        //     Nest result containing all the layouts
        //
        // Returns:
        //     Dictionary of part geometry ids and the ids we will use in the following report.
        private Dictionary<int, int> BuildReportIds(Result nestResult)
        {
            // Only geometries that appear on some sheet get an id, keyed by the first name seen
            // for each GeomID.
            Dictionary<int, string> dictionary = new Dictionary<int, string>();
            foreach (LayeredSheet layout in nestResult.Layouts)
            {
                foreach (LayeredGeometry part in layout.Parts)
                {
                    int geomId = part.NestGeometry.GeomID;
                    if (!dictionary.ContainsKey(geomId))
                    {
                        dictionary.Add(geomId, part.NestGeometry.Name);
                    }
                }
            }
            List<KeyValuePair<int, string>> list = dictionary.ToList();
            // Sorted by name as text, so "10" comes before "9".
            list.Sort((KeyValuePair<int, string> first, KeyValuePair<int, string> second) => first.Value.CompareTo(second.Value));
            Dictionary<int, int> dictionary2 = new Dictionary<int, int>();
            // Walks backwards so RemoveAt does not shift entries still to be visited. Names that
            // are whole numbers from 1 to 999 keep that number as their id unless it is already
            // taken.
            for (int index = list.Count - 1; index > -1; index--)
            {
                KeyValuePair<int, string> keyValuePair = list[index];
                int result = -1;
                if (int.TryParse(keyValuePair.Value, out result) && result > 0 && result < 1000 && !dictionary2.ContainsValue(result))
                {
                    dictionary2.Add(keyValuePair.Key, result);
                    list.RemoveAt(index);
                }
            }
            int nextId = 1;
            foreach (KeyValuePair<int, string> item in list)
            {
                // The remaining parts get the lowest free ids in name order, skipping numbers
                // already taken by numeric names, e.g. with "2" taken, names "A" and "B" get 1 and
                // 3.
                for (; dictionary2.ContainsValue(nextId); nextId++)
                {
                }
                dictionary2.Add(item.Key, nextId);
                nextId++;
            }
            return dictionary2;
        }

        //
        // Summary:
        //     Creates a Bitmap from the CadScene with the fixed dimensions
        //
        // Parameters:
        //   boardTarget:
        //     CadScene containing the nest
        //
        //   overlay:
        //     CadScene drawn on top of the nest, may be null
        //
        //   width:
        //     Width of the resulting bitmap
        //
        //   height:
        //     Height of the resulting bitmap
        private static Bitmap RenderScene(CadScene boardTarget, CadScene overlay, int width, int height, bool monochrome = true, bool filled = false, bool fitWide = false, bool inColour = false)
        {
            CadView cadView = new CadView(boardTarget);
            Bitmap img = new Bitmap(width, height);
            Graphics graphics = Graphics.FromImage(img);
			graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            cadView.FitToScene(fitWide);
            // The render size is one pixel smaller than the bitmap in each direction, so drawing
            // on the last row and column stays inside the image.
            cadView.PrepareAndRender(graphics, new Size(img.Size.Width - 1, img.Size.Height - 1), monochrome, filled, 0.98f, inColour);
            if (overlay != null)
            {
                cadView.Scene = overlay;
                // The overlay is drawn with the view already fitted to the nest, so label
                // coordinates line up with the parts underneath.
                cadView.DrawScene(graphics, new Size(img.Size.Width - 1, img.Size.Height - 1), false, true, 0.98f, false);
            }
            graphics.Save();
            System.IO.MemoryStream stream = new System.IO.MemoryStream();
            img.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
			
            return img;
        }

        //
        // Summary:
        //     comparison function for the PartInfoRecord
        private static int ComparePartInfo(PartInfoRecord first, PartInfoRecord second)
        {
            // Sorting needs PartName to be set on every record; a null name throws here.
            int comparison = first.PartName.CompareTo(second.PartName);
            if (comparison == 0)
            {
                comparison = first.ID.CompareTo(second.ID);
            }
            return comparison;
        }

        //
        // Summary:
        //     Returns the nest data list for the report
        public System.Collections.Generic.List<NestSheetReport> GetSheetReports()
        {
            return _sheetReports;
        }
        
        /// <summary>
        /// Test Data for testing the reports in isolation
        /// </summary>
        /// <returns></returns>
		public System.Collections.Generic.List<NestSheetReport> GetSheetReportsOrSample()
        {
            // The sample data is only added when nothing is loaded. It then stays in the list, so
            // GetSheetReports returns it afterwards until the next load clears it.
            if (_sheetReports.Count() == 0)
            {
                NestSheetReport nest1 = new NestSheetReport();
                nest1.PartCount = 1500;
                nest1.SheetDimensions = "X by Y";
                nest1.NestNo = 1;
                nest1.NestQuantity = 1;
                nest1.TotalNests = 2;
                nest1.Utilisation = 100;
                PartInfoRecord item1 = new PartInfoRecord();
                item1.PartName = "Part1";
                item1.QuantityOnNest = 1000;
                PartInfoRecord item2 = new PartInfoRecord();
                item2.PartName = "Part2";
                item2.QuantityOnNest = 500;
                nest1.PartInfo.Add(item1);
                nest1.PartInfo.Add(item2);
                NestSheetReport nest2 = new NestSheetReport();
                nest2.PartCount = 100;
                nest2.SheetDimensions = "X by Y";
                nest2.NestNo = 2;
                nest2.NestQuantity = 1;
                nest2.TotalNests = 2;
                nest2.Utilisation = 10;
                PartInfoRecord item3 = new PartInfoRecord();
                item3.PartName = "Part1";
                item3.QuantityOnNest = 100;
                nest2.PartInfo.Add(item3);
                _sheetReports.Add(nest1);
                _sheetReports.Add(nest2);
            }
            return _sheetReports;
        }
    }
}
