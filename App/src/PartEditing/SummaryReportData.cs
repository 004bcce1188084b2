/*
 * Load stores the result and the project path, then builds the rows from them. BuildReportRows
 * always clears and refills a single row. It sums the sheet use of every layout into material
 * entries and counts the copies of each problem part across all layouts. GetReportRows hands out
 * the live list, so a later rebuild changes what the caller holds.
 */
using System.Collections.Generic;
using App.Editing.Elements;
using AtlasManaged;
using Resources;
using UnitsHelper;

namespace PartEditing
{
	/// <summary>
	/// Data of the summary report: one row holding the sheets used (MaterialData) and the parts
	/// produced (PartData) of a result.
	/// </summary>
	internal sealed class SummaryReportData
	{
		private Result result;

		private string projectPath = "";

		private readonly List<SummaryReportRow> rows = new List<SummaryReportRow>();

		public void Load(Result result, string projectPath)
		{
			this.result = result;
			this.projectPath = projectPath ?? "";
			// BuildReportRows may be called again with a different flag to rebuild from the same
			// stored result.
			this.BuildReportRows(Settings.ReportSettings.ShowFilePath);
		}

		public List<SummaryReportRow> GetReportRows()
		{
			return this.rows;
		}

		public void BuildReportRows(bool showFilePath)
		{
			this.rows.Clear();
			SummaryReportRow row = new SummaryReportRow();
			row.ProjectTitle = showFilePath ? this.projectPath : "";
			// Layouts of the same sheet (same name and size) are added up into one material row.
			foreach (LayeredSheet layout in this.result.Layouts)
			{
				double partsArea = 0.0;
				foreach (LayeredGeometry part in layout.Parts)
				{
					partsArea += part.NestGeometry.Area;
				}
				double length = UnitSystem.MMValToUnitVal(layout.Sheet.Width);
				double width = UnitSystem.MMValToUnitVal(layout.Sheet.Height);
				// Sheets match on name and on exact equality of the converted length and width.
				SheetInfo sheet = row.MaterialData.Find((SheetInfo s) => s.SheetName == layout.Sheet.Name && s.SheetLength == length && s.SheetWidth == width);
				if (sheet == null)
				{
					sheet = new SheetInfo();
					sheet.SheetName = layout.Sheet.Name;
					sheet.SheetLength = length;
					sheet.SheetWidth = width;
					sheet.SheetArea = UnitSystem.ConvertAreaInMM2ToUnitStr(layout.Sheet.Area);
					row.MaterialData.Add(sheet);
				}
				// The efficiency is the parts' share of the sheet area over all copies of this sheet.
				double usedBefore = sheet.OverallEfficiency * sheet.Quantity * layout.Sheet.Area;
				sheet.Quantity += layout.NestQuantity;
				// A zero sheet area or zero total quantity leaves the efficiency unchanged, which
				// avoids a division by zero.
				if (layout.Sheet.Area > 0.0 && sheet.Quantity > 0)
				{
					// Example: a first layout of quantity 2 with 600 of parts on a 1000 sheet
					// gives (0 + 1200)/2000 = 0.6. A second of quantity 1 with 900 gives
					// usedBefore 1200 and (1200 + 900)/3000 = 0.7.
					sheet.OverallEfficiency = (usedBefore + partsArea * layout.NestQuantity) / (sheet.Quantity * layout.Sheet.Area);
				}
			}
			int id = 0;
			// Parts are numbered from 1 in NestProblem order.
			foreach (ImportedGeometryInfo info in this.result.NestProblem.Parts)
			{
				ManagedGeometry geometry = info.LayeredGeometry.NestGeometry;
				int produced = 0;
				foreach (LayeredSheet layout in this.result.Layouts)
				{
					foreach (LayeredGeometry part in layout.Parts)
					{
						if (part.NestGeometry.GeomID == geometry.GeomID)
						{
							// Each placed copy counts once per nest of its layout. A part placed 3
							// times on a layout nested twice adds 6.
							produced += layout.NestQuantity;
						}
					}
				}
				PartInfo partInfo = new PartInfo();
				partInfo.ID = ++id;
				partInfo.PartName = geometry.Name;
				// Sizes are converted to display units and rounded to 2 places. The area is kept
				// both as a unit string and as the raw mm² value.
				partInfo.XDim = System.Math.Round(UnitSystem.MMValToUnitVal(geometry.Width), 2);
				partInfo.YDim = System.Math.Round(UnitSystem.MMValToUnitVal(geometry.Height), 2);
				partInfo.PartArea = UnitSystem.ConvertAreaInMM2ToUnitStr(geometry.Area);
				partInfo.PartAreaNumeric = geometry.Area;
				partInfo.QtyRequired = geometry.Quantity;
				partInfo.QtyProduced = produced;
				row.PartData.Add(partInfo);
			}
			this.rows.Add(row);
		}
	}

	internal sealed class SummaryReportRow
	{
		public string ProjectTitle { get; set; }

		public List<SheetInfo> MaterialData { get; set; } = new List<SheetInfo>();

		public List<PartInfo> PartData { get; set; } = new List<PartInfo>();
	}
}
