/*
 * Tests the model's jobs: arranging layouts side by side or stacked, offcuts, cloning a problem,
 * saving and loading .nfb projects, and CSV export. Most tests start from Nest, which runs the
 * engine on a fixed problem and asserts its layout quantities before handing the result on.
 * RectanglePart, Sheet, Nest and Run are internal so other test classes can build the same parts,
 * sheets and results. Each test runs on a fresh instance, so the constructor gives it a new
 * temporary folder and the invariant culture, and Dispose puts the culture back and deletes the
 * folder.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using App.Editing.Elements;
using App.PartExport;
using AtlasManaged;
using PersistSettings;
using Xunit;

namespace NestFab.Tests
{
	/// <summary>
	/// The rules of the App model classes for the jobs: Result.ArrangeLayouts, NestProblem save and
	/// load (.nfb), Result.ExportCsv. The result comes from a MercuryEnhanced run as the ribbon
	/// starts it: one rectangular part type, so the engine lays it out directly and reports the
	/// result before PrepareNest returns.
	/// </summary>
	public class NestingModelTests : IDisposable
	{
		/// <summary>
		/// The GUID keeps the folders of separate test instances apart.
		/// </summary>
		readonly string folder = Path.Combine(Path.GetTempPath(), "nestfab-model-" + Guid.NewGuid().ToString("N"));
		/// <summary>
		/// The culture is captured before the constructor replaces it, so Dispose can restore it.
		/// </summary>
		readonly CultureInfo culture = Thread.CurrentThread.CurrentCulture;

		public NestingModelTests()
		{
			Persister.Init(folder, false, false);
			// With the invariant culture, numbers come out with a '.'. The German CSV tests switch
			// the culture only after Nest has run.
			Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
		}

		public void Dispose()
		{
			Thread.CurrentThread.CurrentCulture = this.culture;
			Directory.Delete(this.folder, true);
		}

		// As RibbonNestControl.ImportRectangleGeometry builds a part.
		internal static ImportedGeometryInfo RectanglePart(string name, double width, double height, int quantity)
		{
			ManagedRectangle rectangle = new ManagedRectangle(width, height, SequenceCounter.Next());
			ManagedGeometry polygon = rectangle.GetPolygonClone();
			// The polygon clone is given the rectangle's id, so the part keeps the id taken from
			// the sequence counter.
			polygon.GeomID = rectangle.GeomID;
			ImportedGeometryInfo info = new ImportedGeometryInfo();
			info._bSheet = false;
			info.LayeredGeometry = new LayeredGeometry(polygon);
			info.Name = name;
			// This moves the part so its bounding box starts at (0,0).
			info.LayeredGeometry.Translate(-info.LayeredGeometry.NestGeometry.MinX, -info.LayeredGeometry.NestGeometry.MinY);
			info.LayeredGeometry.NestGeometry.Quantity = quantity;
			info.LayeredGeometry.NestGeometry.AvailableAngles = 90;
			return info;
		}

		// As NestingRunner.StartNesting builds the sheet of a SheetSize.
		internal static ImportedGeometryInfo Sheet(SheetSize size, string name, int quantity, int priority)
		{
			ManagedPolygon polygon = new ManagedRectangle(0.0, 0.0, size.xDim, size.yDim).GetPolygonClone();
			// Each sheet takes the next id. Nest builds its part before its sheets, so the sheets
			// hold the highest ids in the problem.
			polygon.GeomID = SequenceCounter.Next();
			ImportedGeometryInfo info = new ImportedGeometryInfo();
			info.LayeredSheet = new LayeredSheet(polygon);
			info._bSheet = true;
			info.Name = name;
			info.LayeredSheet.Sheet.Quantity = quantity;
			info.LayeredSheet.Sheet.Priority = priority;
			return info;
		}

		/// <summary>20 parts 450 x 200 on one "Small" 1000 x 500 sheet first, then "Large" 1200 x 600
		/// sheets. The result has the layouts Small x1 (5 parts turned -90°), Large x2 (7 parts), Large x1
		/// (1 part turned), side by side; with only 2 Large sheets one part stays unplaced.</summary>
		internal static Result Nest(out NestProblem problem, int largeSheets = 10)
		{
			SheetSize small = new SheetSize(1000, 500, null, false, -1, 0, 0, 0, 0);
			SheetSize large = new SheetSize(1200, 600, null, false, -1, 0, 0, 0, 0);
			problem = new NestProblem();
			problem.Parts.Add(RectanglePart("Bracket", 450, 200, 20));
			// Small gets priority 0 and Large priority 1. The result fills the Small sheet first.
			problem.Sheets.Add(Sheet(small, "Small", 1, 0));
			problem.Sheets.Add(Sheet(large, "Large", largeSheets, 1));
			// The part spacing is 0, and the Small sheet's four edge spacings are used for the
			// run.
			Result found = Run(problem, 0.0, small.LeftEdgeSpacing, small.RightEdgeSpacing, small.TopEdgeSpacing, small.BottomEdgeSpacing);
			// 5 + 7 × 2 + 1 = 20 parts. With only 2 Large sheets there is no third layout, so 5 +
			// 14 = 19 are placed and one part is left over.
			Assert.Equal(largeSheets > 2 ? new[] { 1, 2, 1 } : new[] { 1, 2 }, found.Layouts.Select(l => l.NestQuantity));
			return found;
		}

		// Runs MercuryEnhanced on the problem as the ribbon starts it, and gives the result it reports.
		internal static Result Run(NestProblem problem, double spacing, double left, double right, double top, double bottom)
		{
			Result found = null;
			MercuryEnhanced mercury = new MercuryEnhanced(LayoutDirection.Horizontal, NestingStrategy.Classic, true, -1, true);
			// The handler keeps the last result reported. Run returns null if none is reported
			// before PrepareNest returns.
			mercury.NewResultFound += r => found = r;
			mercury.AnalyseProblem(problem, 0.0, spacing, left, right, top, bottom, false, 10, 10, false, false, true, true, false, 30, "", "", false, true);
			mercury.PrepareNest();
			return found;
		}

		static Result Nest()
		{
			NestProblem problem;
			return Nest(out problem);
		}

		static void Scatter(Result result)
		{
			for (int i = 0; i < result.Layouts.Count; i++)
			{
				// Layout i moves by (777(i+1), −333i), so each layout lands somewhere different
				// and the arrangement must really move them.
				result.Layouts[i].Translate(777.0 * (i + 1), -333.0 * i);
			}
		}

		// ---- Result.ArrangeLayouts ----

		[Fact]
		public void HorizontalPutsSheetsLeftToRightAtTheSheetGapAndTakesThePartsAlong()
		{
			Settings.NestSettings.SheetGap = 100.0;
			Result result = Nest();
			Scatter(result);
			LayeredSheet last = result.Layouts[2];
			// The part's offset from its sheet is taken before arranging and checked after it,
			// which shows the parts move with their sheet.
			double partOffset = last.Parts[0].NestGeometry.MinX - last.Sheet.MinX;

			Result.ArrangeLayouts(result, LayoutDirection.Horizontal, NestingStrategy.Grouped);

			// With a gap of 100, Small at 0 ends at 1000, so the next sheet is at 1100. That 1200
			// wide sheet ends at 2300, so the last one is at 2400.
			Assert.Equal(new double[] { 0, 1100, 2400 }, result.Layouts.Select(l => l.Sheet.MinX));
			Assert.All(result.Layouts, l => Assert.Equal(0.0, l.Sheet.MinY, 6));
			Assert.Equal(partOffset, last.Parts[0].NestGeometry.MinX - last.Sheet.MinX, 6);
		}

		[Fact]
		public void GapOfMinusOneIsFivePercentOfTheFirstSheetForAllSheets()
		{
			Settings.NestSettings.SheetGap = -1.0;
			Result result = Nest();
			Scatter(result);

			Result.ArrangeLayouts(result, LayoutDirection.Horizontal, NestingStrategy.Grouped);

			// 5% of the 1000 wide first sheet, also after the 1200 wide ones (not 60).
			Assert.Equal(new double[] { 0, 1050, 2300 }, result.Layouts.Select(l => l.Sheet.MinX));
		}

		[Fact]
		public void VerticalStacksUpFromTheLastLayoutWithFivePercentOfItsHeight()
		{
			Settings.NestSettings.SheetGap = -1.0;
			Result result = Nest();

			Result.ArrangeLayouts(result, LayoutDirection.Vertical, NestingStrategy.Grouped);

			// The last layout sits at y 0. The gap is 5% of its 600 height, 30, so the Large x2
			// layout is at 630 and the Small one at 630 + 600 + 30 = 1260.
			Assert.Equal(new double[] { 1260, 630, 0 }, result.Layouts.Select(l => Math.Round(l.Sheet.MinY, 3)));
			Assert.All(result.Layouts, l => Assert.Equal(0.0, l.Sheet.MinX, 6));
		}

		[Fact]
		public void IndividualGivesEachRepeatedSheetItsOwnLayoutAndOffcut()
		{
			Settings.NestSettings.SheetGap = 0.0;
			Result result = Nest();
			Offcut.ComputeOffcuts(result, OffcutPreference.MaximisingArea, 1.0);
			// Offcuts are computed before arranging. The offcut's offset from its layout is
			// recorded so the split copies can be checked against it.
			double offcutOffset = result.Offcuts[1].Geometry.MinX - result.Layouts[1].Sheet.MinX;

			Result.ArrangeLayouts(result, LayoutDirection.Horizontal, NestingStrategy.Individual);

			// The Large x2 layout is split into two copies, giving four sheets with no gap: 0,
			// 1000 (after Small), 2200 and 3400. Part instance ids then run 0 to 19 in order.
			Assert.Equal(new double[] { 0, 1000, 2200, 3400 }, result.Layouts.Select(l => l.Sheet.MinX));
			Assert.All(result.Layouts, l => Assert.Equal(1, l.NestQuantity));
			Assert.Equal(Enumerable.Range(0, 20), result.Layouts.SelectMany(l => l.Parts).Select(p => p.PartInstanceID));
			Assert.Equal(4, result.Offcuts.Count);
			Assert.All(result.Offcuts, o => Assert.Equal(1, o.Quantity));
			Assert.Equal(offcutOffset, result.Offcuts[1].Geometry.MinX - result.Layouts[1].Sheet.MinX, 6);
			Assert.Equal(offcutOffset, result.Offcuts[2].Geometry.MinX - result.Layouts[2].Sheet.MinX, 6);
		}

		// A nest along the top edge from side to side leaves the strip below it as the offcut.
		[Fact]
		public void OffcutOfANestAlongTheTopIsTheStripBelowIt()
		{
			Result result = new Result();
			LayeredSheet layout = new LayeredSheet(new ManagedRectangle(0.0, 0.0, 1000.0, 500.0).GetPolygonClone());
			// The part covers y 300 to 500 across the whole width, leaving the 1000 × 300 strip
			// below it. The expected 0.6 is that strip's area over the sheet's 1000 × 500.
			layout.Parts.Add(new LayeredGeometry(new ManagedRectangle(0.0, 300.0, 1000.0, 200.0).GetPolygonClone()));
			result.Layouts.Add(layout);

			Offcut.ComputeOffcuts(result, OffcutPreference.CoveringBoundingRectangle, 1.0);

			Assert.Equal(new[] { 0.0, 0.0, 1000.0, 300.0 }, new[] { result.Offcuts[0].Geometry.MinX, result.Offcuts[0].Geometry.MinY, result.Offcuts[0].Geometry.MaxX, result.Offcuts[0].Geometry.MaxY });
			Assert.Equal(0.6, result.Offcuts[0].SheetFractionUsed, 6);
		}

		// ---- NestProblem.CloneProblem, SaveToFile / LoadFromFile ----

		// The engine nests a clone, which keeps the spacings and settings.
		[Fact]
		public void CloneKeepsTheSpacingsAndSettings()
		{
			NestProblem problem;
			Nest(out problem);
			problem.PartSpacing = 5.0;
			problem.SheetSpacingLeft = 12.5;
			problem.Settings.Add("Material", "Steel");

			NestProblem clone = problem.CloneProblem(false);

			Assert.Equal(5.0, clone.PartSpacing);
			Assert.Equal(12.5, clone.SheetSpacingLeft);
			Assert.Equal("Steel", clone.Settings["Material"]);
		}

		string ProjectFile
		{
			get { return Path.Combine(this.folder, "project.nfb"); }
		}

		[Fact]
		public void ProjectIsSavedCompressedAndLoadsBackWithPartsSheetsAndSpacings()
		{
			NestProblem problem;
			Nest(out problem);
			problem.PartSpacing = 5.0;
			problem.SheetSpacing = 10.0;
			problem.SheetSpacingLeft = 12.5;
			string message;

			// A gzip stream always starts with the bytes 1f 8b, which the test checks below.
			Assert.True(NestProblem.SaveToFile(this.ProjectFile, problem, out message, null), message);
			byte[] bytes = File.ReadAllBytes(this.ProjectFile);
			NestProblem loaded;
			bool ok = NestProblem.LoadFromFile(this.ProjectFile, out loaded, out message, null);

			Assert.Equal(new byte[] { 0x1f, 0x8b }, bytes.Take(2));
			Assert.True(ok, message);
			ImportedGeometryInfo part = Assert.Single(loaded.Parts);
			Assert.Equal("Bracket", part.Name);
			Assert.Equal(20, part.LayeredGeometry.NestGeometry.Quantity);
			Assert.Equal(450.0, part.LayeredGeometry.NestGeometry.Width, 6);
			Assert.Equal(new[] { "Small", "Large" }, loaded.Sheets.Select(s => s.Name));
			Assert.Equal(1200.0, loaded.Sheets[1].LayeredSheet.Sheet.Width, 6);
			Assert.Equal(5.0, loaded.PartSpacing);
			Assert.Equal(12.5, loaded.SheetSpacingLeft);
			// Only the left spacing was set on its own, so the test expects the right spacing to
			// come from SheetSpacing's 10.
			Assert.Equal(10.0, loaded.SheetSpacingRight);
		}

		[Fact]
		public void UncompressedFileIsRefusedWithAMessage()
		{
			NestProblem problem;
			Nest(out problem);
			using (FileStream stream = File.Create(this.ProjectFile))
			{
				// The same problem is written as plain XML without compression. Loading it must
				// fail, with no problem and a non-empty message.
				new System.Xml.Serialization.XmlSerializer(typeof(NestProblem)).Serialize(stream, problem);
			}
			NestProblem loaded;
			string message;

			Assert.False(NestProblem.LoadFromFile(this.ProjectFile, out loaded, out message, null));
			Assert.Null(loaded);
			Assert.NotEqual("", message);
		}

		[Fact]
		public void LoadingGivesARepeatedPartIdAFreshIdAboveEveryIdInTheFile()
		{
			NestProblem problem;
			Nest(out problem);
			// The copy keeps the original part's id, so the saved file holds two parts with one
			// id.
			ImportedGeometryInfo copy = problem.Parts[0].Clone();
			copy.Name = "Bracket copy";
			problem.Parts.Add(copy);
			int id = copy.LayeredGeometry.NestGeometry.GeomID;
			int highest = problem.Sheets.Max(s => s.LayeredSheet.Sheet.GeomID);
			string message;
			NestProblem.SaveToFile(this.ProjectFile, problem, out message, null);
			// Resetting the counter stands for a fresh start. The loader must move the counter
			// above the ids it reads, as the final check shows.
			SequenceCounter.Reset();

			NestProblem loaded;
			Assert.True(NestProblem.LoadFromFile(this.ProjectFile, out loaded, out message, null), message);

			Assert.Equal(id, loaded.Parts[0].LayeredGeometry.NestGeometry.GeomID);
			// The first part keeps its id, while the repeat gets one above every id in the file,
			// including the sheets' higher ids.
			Assert.True(loaded.Parts[1].LayeredGeometry.NestGeometry.GeomID > highest);
			Assert.True(SequenceCounter.Next() > loaded.Parts[1].LayeredGeometry.NestGeometry.GeomID);
		}

		[Fact]
		public void SavedResultIsReadBackWithItsLayoutsPlacementsAndUnplacedParts()
		{
			NestProblem problem;
			Result result = Nest(out problem, 2);
			problem.Results.Add(result);
			string message;
			NestProblem.SaveToFile(this.ProjectFile, problem, out message, null);

			NestProblem loaded;
			Assert.True(NestProblem.LoadFromFile(this.ProjectFile, out loaded, out message, null), message);

			Result back = Assert.Single(loaded.Results);
			// The loaded result points back to the problem it was loaded with.
			Assert.Same(loaded, back.NestProblem);
			Assert.Equal(result.Layouts.Select(l => l.NestQuantity), back.Layouts.Select(l => l.NestQuantity));
			Assert.Equal(new[] { "Small", "Large" }, back.Layouts.Select(l => l.Sheet.Name));
			for (int i = 0; i < result.Layouts.Count; i++)
			{
				LayeredGeometry[] before = result.Layouts[i].Parts.ToArray();
				LayeredGeometry[] after = back.Layouts[i].Parts.ToArray();
				Assert.Equal(before.Length, after.Length);
				for (int j = 0; j < before.Length; j++)
				{
					Assert.Equal(before[j].NestGeometry.MinX, after[j].NestGeometry.MinX, 6);
					Assert.Equal(before[j].NestGeometry.MinY, after[j].NestGeometry.MinY, 6);
					Assert.Equal(before[j].NestGeometry.Width, after[j].NestGeometry.Width, 6);
				}
			}
			Assert.Equal(19, back.TotalPlacedCount);
			Assert.Equal(1, back.TotalUnplacedCount);
			Assert.Equal("Bracket", Assert.Single(back.UnplacedParts).NestGeometry.Name);
			Assert.Equal(result.ExportCsv(";"), back.ExportCsv(";"));
		}

		[Fact]
		public void ResultWhosePartLeftTheProblemIsSavedWithItsFullGeometry()
		{
			NestProblem problem;
			Result result = Nest(out problem);
			problem.Results.Add(result);
			// With the part list emptied, the saved result alone has to carry the parts' geometry.
			problem.Parts.Clear();
			string message;
			NestProblem.SaveToFile(this.ProjectFile, problem, out message, null);

			NestProblem loaded;
			Assert.True(NestProblem.LoadFromFile(this.ProjectFile, out loaded, out message, null), message);

			Result back = Assert.Single(loaded.Results);
			Assert.Equal(result.Layouts.Select(l => l.NestQuantity), back.Layouts.Select(l => l.NestQuantity));
			LayeredGeometry part = back.Layouts[2].Parts[0];
			Assert.Equal(result.Layouts[2].Parts[0].NestGeometry.MinX, part.NestGeometry.MinX, 6);
			// This is the one part on the Large x1 layout, which is turned, so its 450 side is its
			// height.
			Assert.Equal(450.0, part.NestGeometry.Height, 6);
			Assert.Equal(20, back.TotalPlacedCount);
			Assert.Equal(result.ExportCsv(";"), back.ExportCsv(";"));
		}

		// ---- Result.ExportCsv ----

		[Fact]
		public void CsvHasARowPerPartOfEachSheetCopyWithPositionsFromTheSheetReference()
		{
			Result result = Nest();

			// This yields one row per placed part on each sheet copy: 5 on Small, 7 on each of the
			// two Large copies, and 1 on the last. The columns hold the sheet number, sheet name,
			// part name, two position values, the angle in radians and a final 0.
			string[] rows = result.ExportCsv(";").Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);

			Assert.Equal(20, rows.Length);
			Assert.Equal("1;\"Small\";\"Bracket\";200;450;-1.5707963267949;0", rows[1]);
			// Rows 5–11 and 12–18 are the two copies of the Large x2 layout. They are equal once
			// the leading sheet number is dropped.
			Assert.Equal(rows.Skip(5).Take(7).Select(r => r.Substring(1)), rows.Skip(12).Take(7).Select(r => r.Substring(1)));
			Assert.Equal(new[] { "2", "3" }, rows.Skip(5).Take(14).Select(r => r.Split(';')[0]).Distinct());
			// The last sheet lies at x 2300 after the arrangement; the row keeps it sheet-relative.
			Assert.Equal("4;\"Large\";\"Bracket\";0;450;-1.5707963267949;0", rows[19]);
			Assert.Equal(3, result.Layouts.Count);
		}

		[Fact]
		public void CsvWritesNumbersInTheCurrentCulture()
		{
			Result result = Nest();
			Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");

			// The German culture gives ';' as the list separator and ',' as the decimal mark.
			string csv = result.ExportCsv(CultureInfo.CurrentCulture.TextInfo.ListSeparator, false);

			Assert.StartsWith("1;\"Small\";\"Bracket\";0;450;-1,5707963267949;0", csv);
		}

		[Fact]
		public void CsvWritesInvariantNumbersWhenSet()
		{
			Result result = Nest();
			Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
			// Invariant numbers keep the '.' even under the German culture.
			Settings.CSVExportOptions.UseInvariantNumbers = true;

			string csv = result.ExportCsv(CultureInfo.CurrentCulture.TextInfo.ListSeparator, false);

			Assert.StartsWith("1;\"Small\";\"Bracket\";0;450;-1.5707963267949;0", csv);
		}

		[Fact]
		public void CsvUsesACommaInsteadOfTheGivenSeparatorWhenSet()
		{
			Result result = Nest();
			Settings.CSVExportOptions.UseInvariantListSeparator = true;

			// The tab passed in is replaced by a comma when the invariant separator is set.
			string csv = result.ExportCsv("\t", false);

			Assert.StartsWith("1,\"Small\",\"Bracket\",0,450,-1.5707963267949,0", csv);
		}

		[Fact]
		public void CsvWritesAnglesInDegreesWhenSet()
		{
			Result result = Nest();
			Settings.CSVExportOptions.UseDegrees = true;

			// With degrees set, −π/2 is written as −90.
			string csv = result.ExportCsv(";", false);

			Assert.StartsWith("1;\"Small\";\"Bracket\";0;450;-90;0", csv);
		}
	}
}
