/*
 * Runs a nest result from NestingModelTests (three layouts) through the program's layout DXF, PDF
 * and PNG exporters, its nest and summary reports, and its XML job reader and writer, then reads
 * the written files back to check their counts, sizes and positions. The constructor switches the
 * thread to the invariant culture so numbers are written and parsed with a dot. Dispose puts the
 * saved culture back. The Box helpers reduce geometry to a bounding-box string relative to an
 * origin, so expected and written shapes compare as plain text.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml.Linq;
using App.Geometry.Proximity;
using App.PartExport;
using AtlasManaged;
using PartEditing;
using ReportLibrary;
using WW.Cad.IO;
using WW.Cad.Model;
using WW.Cad.Model.Entities;
using WW.Math;
using Xunit;

namespace NestFab.Tests
{
	// The Export tab's jobs through the program's own exporters and reports, on the result of NestingModelTests:
	// Small x1 (5 parts), Large x2 (7 parts), Large x1 (1 part).
	public class ExportTabTests : TestFolder
	{
		/// <summary>
		/// A field initializer runs before the constructor body, so this captures the runner's
		/// culture before it is replaced.
		/// </summary>
		readonly CultureInfo culture = Thread.CurrentThread.CurrentCulture;

		public ExportTabTests()
		{
			Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
		}

		public override void Dispose()
		{
			// Restored before the base cleanup so later tests on this thread see the original
			// culture again.
			Thread.CurrentThread.CurrentCulture = this.culture;
			base.Dispose();
		}

		static Result Nest()
		{
			NestProblem problem;
			// Only the result is used; the problem handed back through the out parameter is
			// dropped.
			return NestingModelTests.Nest(out problem);
		}

		static string Box(double minX, double minY, double maxX, double maxY, double x0, double y0)
		{
			// Rounding to three decimals hides floating-point noise. For example, (110.0004, 20,
			// 560, 220) against origin (10, 20) gives "100,0 550,200".
			return string.Format(CultureInfo.InvariantCulture, "{0:0.###},{1:0.###} {2:0.###},{3:0.###}", minX - x0, minY - y0, maxX - x0, maxY - y0);
		}

		static string Box(IEnumerable<DxfLine> lines, double x0, double y0)
		{
			// Both endpoints of every line count; an empty sequence makes Min throw.
			List<Point3D> ends = lines.SelectMany(l => new[] { l.Start, l.End }).ToList();
			return Box(ends.Min(p => p.X), ends.Min(p => p.Y), ends.Max(p => p.X), ends.Max(p => p.Y), x0, y0);
		}

		// Export layout with the dialog's saved choices (sheets, labels, a file per sheet) and a given path, as the
		// automation calls it: each file holds its sheet's outline and every part of that layout where it lies on
		// the sheet, with one label a part.
		[Fact]
		public void LayoutExportWritesEachSheetWithItsPartsWhereTheLayoutPlacesThem()
		{
			// These are the dialog's saved choices, which the export reads; MultiFile is what
			// yields one file per layout.
			Settings.DXFExportOptions.OutputSheet = true;
			Settings.DXFExportOptions.AddPartLabels = true;
			Settings.DXFExportOptions.MultiFile = true;
			Result result = Nest();

			string[] files = DxfExportControl.ShowExportDialog(result, null, true, Path.Combine(this.folder, "nest.dxf"));

			// Each name carries the layout's index, its count and its sheet size, in the order of
			// result.Layouts.
			Assert.Equal(new[] { "nest_1 x1 (1000x500).dxf", "nest_2 x2 (1200x600).dxf", "nest_3 x1 (1200x600).dxf" }, files.Select(Path.GetFileName));
			for (int i = 0; i < files.Length; i++)
			{
				LayeredSheet layout = result.Layouts[i];
				DxfModel model = new DxfReader(files[i]).Read();
				List<DxfLine> sheetLines = model.Entities.OfType<DxfLine>().Where(l => l.Layer.Name == "sheet").ToList();
				List<DxfLine> partLines = model.Entities.OfType<DxfLine>().Where(l => l.Layer.Name == "0").ToList();
				// The lowest corner of the sheet-layer lines is taken as the sheet's origin, so
				// the check holds wherever the exporter places the sheet in drawing space.
				double x0 = sheetLines.Min(l => Math.Min(l.Start.X, l.End.X)), y0 = sheetLines.Min(l => Math.Min(l.Start.Y, l.End.Y));
				Assert.Equal(Box(0, 0, layout.Sheet.Width, layout.Sheet.Height, 0, 0), Box(sheetLines, x0, y0));
				// Expected boxes are measured from the layout sheet's own minimum corner, matching
				// the origin taken from the DXF.
				IEnumerable<string> expected = layout.Parts.Select(p => Box(p.NestGeometry.MinX, p.NestGeometry.MinY, p.NestGeometry.MaxX, p.NestGeometry.MaxY, layout.Sheet.MinX, layout.Sheet.MinY));
				// Each part is read as four consecutive layer-0 lines, one rectangle, so each
				// group of four gives one box.
				IEnumerable<string> written = Enumerable.Range(0, partLines.Count / 4).Select(k => Box(partLines.Skip(4 * k).Take(4), x0, y0));
				// Both sides are sorted so the order in which parts are written does not matter.
				Assert.Equal(expected.OrderBy(s => s), written.OrderBy(s => s));
				// One label per part, on a layer whose name ends in PartName.
				Assert.Equal(layout.Parts.Count, model.Entities.OfType<DxfText>().Count(t => t.Layer.Name.EndsWith("PartName") && t.Text == "Bracket"));
			}
		}

		// The save dialog's other formats: a PDF page and a picture of the layouts.
		[Fact]
		public void LayoutExportDrawsThePdfPageAndThePicture()
		{
			Result result = Nest();
			List<string> layers = new List<string> { "" };

			string pdf = DxfExporter.ExportToFiles(Path.Combine(this.folder, "nest.pdf"), result, result, "pdf", layers, true).Single();
			string png = DxfExporter.ExportToFiles(Path.Combine(this.folder, "nest.png"), result, result, "png", layers, true).Single();

			// The word boundary after Page keeps "/Pages" from being counted, so exactly one page
			// object is expected.
			Assert.Single(Regex.Matches(File.ReadAllText(pdf), @"/Type\s*/Page\b").Cast<Match>());
			using (Bitmap picture = new Bitmap(png))
			{
				// A width of 500 with a smaller height means the picture is wider than tall.
				Assert.Equal(500, picture.Width);
				Assert.InRange(picture.Height, 1, 499);
			}
		}

		// Print nest report, exported as the automation does: a page a layout, and the parts list only when it is
		// shown.
		[Fact]
		public void NestReportHasAPageALayoutAndListsThePartsOnlyWhenShown()
		{
			Result result = Nest();
			NestReportDataProvider provider = new NestReportDataProvider();
			provider.LoadReport(result, "", null);
			NestReport report = new NestReport { DataSource = provider.GetSheetReportsOrSample() };
			// The image height is set before any export so every format uses it.
			ReportViewer.SetNestImageHeight(report, provider.NestImageHeightCm);
			string pdf = Path.Combine(this.folder, "report.pdf"), shown = Path.Combine(this.folder, "shown.csv"), hidden = Path.Combine(this.folder, "hidden.csv");

			ReportViewer.ExportReport(report, provider, pdf, ReportViewer.ReportType.PDF);
			ReportViewer.ExportReport(report, provider, shown, ReportViewer.ReportType.CSV);
			// The same report is exported again with the parts list hidden, so only that setting
			// differs between the two CSVs.
			ReportViewer.SetPartsListVisible(report, false);
			ReportViewer.ExportReport(report, provider, hidden, ReportViewer.ReportType.CSV);

			// One page per layout: three layouts give three pages.
			Assert.Equal(3, Regex.Matches(File.ReadAllText(pdf), @"/Type\s*/Page\b").Count);
			Assert.Equal(3, Regex.Matches(File.ReadAllText(shown), @",Bracket,").Count);
			Assert.DoesNotContain("Bracket", File.ReadAllText(hidden));
			// Each part row must satisfy made so far = total in job − remaining.
			Assert.All(provider.GetSheetReportsOrSample().SelectMany(s => s.PartInfo), p => Assert.Equal(p.TotalInJob - p.TotalRemaining, p.TotalMadeSoFar));
		}

		// Summary report: the layouts of one sheet size are added up, and each part counts what the layouts
		// produce.
		[Fact]
		public void SummaryReportAddsUpEachSheetSizeAndThePartsProduced()
		{
			SummaryReportData data = new SummaryReportData();
			data.Load(Nest(), "");
			string csv = Path.Combine(this.folder, "summary.csv");

			ReportViewer.ExportReport(new SummaryNestReport { DataSource = data.GetReportRows() }, data, csv, ReportViewer.ReportType.CSV);

			string written = File.ReadAllText(csv);
			// Rows for one sheet size are summed: Small appears once, and Large gives 2 + 1 = 3.
			Assert.Matches(@"\n,Small,.*,1,,,,,\r?\n", written);
			Assert.Matches(@"\n,Large,.*,3,,,,,\r?\n", written);
			// Parts produced: 5×1 + 7×2 + 1×1 = 20 brackets.
			Assert.Matches(@"\n,,,,,,Bracket,.*,20\r?\n", written);
		}

		// The result of an XML job: a placement for each nested part, relative to its own sheet, and what is left
		// unplaced, with the job's metadata returned.
		[Fact]
		public void XmlJobResultPlacesEachPartOnItsSheetAndListsTheUnplaced()
		{
			string job = Path.Combine(this.folder, "job.xml"), output = Path.Combine(this.folder, "result.xml");
			// The job has a 500×300 sheet in quantity 2, a 200×100 part in quantity 9, spacing 5
			// and edge spacing 10.
			File.WriteAllText(job, "<NorriTecData ID=\"Generic\" Version=\"1.0\"><Job Units=\"mm\" InitialSpacing=\"5\" EdgeSpacing=\"10\"><Metadata><Order>42</Order></Metadata></Job>"
				+ "<Sheets><Sheet Name=\"S1\" Quantity=\"2\" X=\"0\" Y=\"0\"><External>" + Outline(500, 300) + "</External></Sheet></Sheets>"
				+ "<Clusters><Cluster Name=\"A\" X=\"0\" Y=\"0\" Quantity=\"9\" CanMirror=\"false\"><Part Name=\"A\"><External>" + Outline(200, 100) + "</External></Part></Cluster></Clusters></NorriTecData>");
			LorlaNia.NorriTecXML nestingXml = new LorlaNia.NorriTecXML(job);
			// The job's single edge spacing is passed for all four sheet edges.
			Result found = NestingModelTests.Run(nestingXml.Problem, nestingXml.Spacing, nestingXml.SheetEdgeSpacing, nestingXml.SheetEdgeSpacing, nestingXml.SheetEdgeSpacing, nestingXml.SheetEdgeSpacing);

			nestingXml.SaveResult(output, found);

			XElement written = XElement.Load(output);
			// The job's metadata must come back unchanged in the result.
			Assert.Equal("<Order>42</Order>", written.Element("Metadata").Elements().Single().ToString());
			List<XElement> placements = written.Descendants("Placement").ToList();
			// Eight of the nine parts fit on the two sheets, which leaves one unplaced.
			Assert.Equal(8, placements.Count);
			Assert.All(placements, p =>
			{
				Assert.Equal("A", (string)p.Attribute("Name"));
				// With edge spacing 10, a 200-wide part's corner lies between 10 and 500 − 10 −
				// 200 = 290; in Y the range is 10 to 300 − 10 − 100 = 190.
				Assert.InRange((double)p.Attribute("X"), 10, 290);
				Assert.InRange((double)p.Attribute("Y"), 10, 190);
			});
			Assert.Equal("1", (string)written.Descendants("Unplaced").Single(u => (string)u.Attribute("Name") == "A").Attribute("Quantity"));
		}

		// A round part whose outline is one full-circle arc is read as a part.
		[Fact]
		public void XmlJobReadsAPartOutlinedByOneArc()
		{
			string job = Path.Combine(this.folder, "round.xml");
			File.WriteAllText(job, "<NorriTecData ID=\"Generic\" Version=\"1.0\"><Job Units=\"mm\" InitialSpacing=\"5\" EdgeSpacing=\"10\"/>"
				+ "<Sheets><Sheet Name=\"S1\" Quantity=\"1\" X=\"0\" Y=\"0\"><External>" + Outline(500, 300) + "</External></Sheet></Sheets>"
				+ "<Clusters><Cluster Name=\"D\" X=\"0\" Y=\"0\" Quantity=\"1\" CanMirror=\"false\"><Part Name=\"D\"><External><Arc X1=\"50\" Y1=\"0\" CX=\"0\" CY=\"0\" Offset=\"6.283185307179586\"/></External></Part></Cluster></Clusters></NorriTecData>");

			LorlaNia.NorriTecXML nestingXml = new LorlaNia.NorriTecXML(job);

			// An arc starting at (50, 0) about (0, 0) with offset 2π is a full circle of radius
			// 50.
			ManagedGeometry disc = nestingXml.Problem.Parts.Single().LayeredGeometry.NestGeometry;
			Assert.Equal(100.0, disc.Width, 3);
			// The area is π·50² = 2500π; Abs ignores the sign the loop's direction may give it.
			Assert.Equal(Math.PI * 2500.0, Math.Abs(disc.Area), 1);
		}

		static string Outline(int width, int height)
		{
			// Four lines trace a closed rectangle from the origin: (0,0), (w,0), (w,h), (0,h) and
			// back to (0,0).
			return string.Format("<Line X1=\"0\" Y1=\"0\" X2=\"{0}\" Y2=\"0\"/><Line X1=\"{0}\" Y1=\"0\" X2=\"{0}\" Y2=\"{1}\"/><Line X1=\"{0}\" Y1=\"{1}\" X2=\"0\" Y2=\"{1}\"/><Line X1=\"0\" Y1=\"{1}\" X2=\"0\" Y2=\"0\"/>", width, height);
		}
	}
}
