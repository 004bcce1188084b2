using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml;
using AngleChoices;
using App.CadControls;
using App.Importing;
using App.Nesting;
using AtlasManaged;
using Comparers;
using Import;
using ImportExport;
using Xunit;

namespace NestFab.Tests
{
	// The import jobs through the program's own classes: the legacy Importer (layer options of the
	// import wizard), the modern AutoCadFileHandler + PartBuilder + ImportedPartFactory chain, and the
	// geometry XML read back for the wizard's .acd preview.
	public class ImportModelTests : TestFolder
	{
		// A 100 x 50 plate on CUT with a hole of radius 10, a mark line on MARK and a dimension line on DIM.
		const string PlateEntities =
			"0\r\nLWPOLYLINE\r\n8\r\nCUT\r\n90\r\n4\r\n70\r\n1\r\n10\r\n0\r\n20\r\n0\r\n10\r\n100\r\n20\r\n0\r\n10\r\n100\r\n20\r\n50\r\n10\r\n0\r\n20\r\n50\r\n" +
			"0\r\nCIRCLE\r\n8\r\nCUT\r\n10\r\n30\r\n20\r\n25\r\n30\r\n0\r\n40\r\n10\r\n" +
			"0\r\nLINE\r\n8\r\nMARK\r\n10\r\n60\r\n20\r\n20\r\n30\r\n0\r\n11\r\n80\r\n21\r\n20\r\n31\r\n0\r\n" +
			"0\r\nLINE\r\n8\r\nDIM\r\n10\r\n60\r\n20\r\n30\r\n30\r\n0\r\n11\r\n80\r\n21\r\n30\r\n31\r\n0\r\n";

		// A 100 x 50 plate and a 10 x 2 slot block (on CUT) inserted at (50,25), scaled 2 and turned 90 degrees,
		// so the slot covers x 46..50, y 25..45.
		const string SlotBlock =
			"0\r\nSECTION\r\n2\r\nBLOCKS\r\n0\r\nBLOCK\r\n8\r\n0\r\n2\r\nSLOT\r\n70\r\n0\r\n10\r\n0\r\n20\r\n0\r\n30\r\n0\r\n" +
			"0\r\nLWPOLYLINE\r\n8\r\nCUT\r\n90\r\n4\r\n70\r\n1\r\n10\r\n0\r\n20\r\n0\r\n10\r\n10\r\n20\r\n0\r\n10\r\n10\r\n20\r\n2\r\n10\r\n0\r\n20\r\n2\r\n" +
			"0\r\nENDBLK\r\n8\r\n0\r\n0\r\nENDSEC\r\n";
		const string PlateWithSlotInsert =
			"0\r\nLWPOLYLINE\r\n8\r\nCUT\r\n90\r\n4\r\n70\r\n1\r\n10\r\n0\r\n20\r\n0\r\n10\r\n100\r\n20\r\n0\r\n10\r\n100\r\n20\r\n50\r\n10\r\n0\r\n20\r\n50\r\n" +
			"0\r\nINSERT\r\n8\r\nCUT\r\n2\r\nSLOT\r\n10\r\n50\r\n20\r\n25\r\n30\r\n0\r\n41\r\n2\r\n42\r\n2\r\n50\r\n90\r\n";

		// A D-shaped plate drawn as three loose lines and an arc (centre (40,10), radius 10, -90 to 90 degrees).
		const string LooseLinesAndArc =
			"0\r\nLINE\r\n8\r\nCUT\r\n10\r\n0\r\n20\r\n0\r\n30\r\n0\r\n11\r\n40\r\n21\r\n0\r\n31\r\n0\r\n" +
			"0\r\nLINE\r\n8\r\nCUT\r\n10\r\n0\r\n20\r\n20\r\n30\r\n0\r\n11\r\n40\r\n21\r\n20\r\n31\r\n0\r\n" +
			"0\r\nLINE\r\n8\r\nCUT\r\n10\r\n0\r\n20\r\n20\r\n30\r\n0\r\n11\r\n0\r\n21\r\n0\r\n31\r\n0\r\n" +
			"0\r\nARC\r\n8\r\nCUT\r\n10\r\n40\r\n20\r\n10\r\n30\r\n0\r\n40\r\n10\r\n50\r\n270\r\n51\r\n90\r\n";
		/// <summary>
		/// The 40 x 20 rectangle's 800 plus a half disc of radius 10, pi * 100 / 2 = 50 pi. The arc
		/// also takes the bounds out to x 50.
		/// </summary>
		const double DArea = 800.0 + Math.PI * 50.0;

		/// <summary>
		/// Every file declares CUT, MARK and DIM on, with colour 7, and the table count 70 = 3
		/// matches them. Blocks go between TABLES and ENTITIES, the section order DXF uses.
		/// </summary>
		string WriteDxf(string name, string entities, string blocks = "")
		{
			string path = Path.Combine(this.folder, name);
			string layers = "";
			foreach (string layer in new[] { "CUT", "MARK", "DIM" })
			{
				layers += "0\r\nLAYER\r\n2\r\n" + layer + "\r\n70\r\n0\r\n62\r\n7\r\n6\r\nCONTINUOUS\r\n";
			}
			File.WriteAllText(path,
				"0\r\nSECTION\r\n2\r\nHEADER\r\n9\r\n$ACADVER\r\n1\r\nAC1015\r\n0\r\nENDSEC\r\n" +
				"0\r\nSECTION\r\n2\r\nTABLES\r\n0\r\nTABLE\r\n2\r\nLAYER\r\n70\r\n3\r\n" + layers + "0\r\nENDTAB\r\n0\r\nENDSEC\r\n" + blocks +
				"0\r\nSECTION\r\n2\r\nENTITIES\r\n" + entities + "0\r\nENDSEC\r\n0\r\nEOF\r\n");
			return path;
		}

		/// <summary>
		/// CUT gives outlines, MARK rides along as an extra layer, and DIM is dropped.
		/// </summary>
		static Dictionary<string, ImportOption> WizardLayers()
		{
			return new Dictionary<string, ImportOption>
			{
				{ "CUT", ImportOption.Cut },
				{ "MARK", ImportOption.AdditionalLayer },
				{ "DIM", ImportOption.Ignore }
			};
		}

		/// <summary>
		/// Rounded to 6 places, so arrays compare exactly despite floating-point noise.
		/// </summary>
		static double[] Bounds(ManagedGeometry geometry)
		{
			return new[] { geometry.MinX, geometry.MinY, geometry.MaxX, geometry.MaxY }.Select(v => Math.Round(v, 6)).ToArray();
		}

		// Legacy importer (wizard) -------------------------------------------------------------

		[Fact]
		public void LegacyImportMakesOnePartWithHoleAndKeepsOnlyTheAdditionalLayer()
		{
			string path = this.WriteDxf("plate.dxf", PlateEntities);

			List<Importer.ImportResult> results = Importer.ImportFiles(new[] { path }, WizardLayers(), true, false, true, false);

			Importer.ImportResult result = Assert.Single(results);
			Assert.True(result.IsValid, result.Reason);
			ImportedGeometryInfo part = Assert.Single(result.Source.PrimaryGeometries);
			Assert.Equal("plate", part.Name);
			ManagedShape shape = Assert.IsType<ManagedShape>(part.LayeredGeometry.NestGeometry);
			Assert.Equal(2, shape.Members.Count);
			Assert.Equal(new[] { 0.0, 0.0, 100.0, 50.0 }, Bounds(shape));
			// The 100 x 50 plate, 5000, less the hole, pi * 10^2 = 100 pi.
			Assert.Equal(5000.0 - Math.PI * 100.0, shape.Area, 3);
			// Only MARK is kept. CUT became the outline and DIM is ignored.
			Assert.Equal(new[] { "MARK" }, part.LayeredGeometry.LayersDictionary.Keys.ToArray());
			Assert.Single(part.LayeredGeometry.LayersDictionary["MARK"].Geometries);
		}

		[Fact]
		public void LegacyImportOfAnInchFileScalesBy25Point4()
		{
			string path = this.WriteDxf("plate.dxf", PlateEntities);

			Importer.ImportResult result = Importer.ImportFiles(new[] { path }, WizardLayers(), false, false, true, false).Single();

			// 100 * 25.4 = 2540 and 50 * 25.4 = 1270.
			Assert.Equal(new[] { 0.0, 0.0, 2540.0, 1270.0 }, Bounds(result.Source.PrimaryGeometries.Single().LayeredGeometry.NestGeometry));
		}

		[Fact]
		public void LegacyImportWithoutClosedOutlineIsInvalidAndReturnsTheLeftovers()
		{
			string path = this.WriteDxf("open.dxf",
				"0\r\nLINE\r\n8\r\nCUT\r\n10\r\n0\r\n20\r\n0\r\n30\r\n0\r\n11\r\n80\r\n21\r\n0\r\n31\r\n0\r\n");

			Importer.ImportResult result = Importer.ImportFiles(new[] { path }, WizardLayers(), true, false, true, false).Single();

			Assert.False(result.IsValid);
			Assert.Contains("No entities form a part boundary", result.Reason);
			Assert.Empty(result.Source.PrimaryGeometries);
			// The open line cannot close a boundary, so it comes back as the one leftover.
			Assert.Single(result.Extras);
		}

		/// <summary>
		/// A radius 20 circle at (300,25) on CUT, away from the plate, makes a second part.
		/// </summary>
		const string TwoParts = PlateEntities + "0\r\nCIRCLE\r\n8\r\nCUT\r\n10\r\n300\r\n20\r\n25\r\n30\r\n0\r\n40\r\n20\r\n";

		// A 100 x 50 plate on CUT and a disc of radius 80 on MARK.
		const string PlateAndDiscOnTwoLayers =
			"0\r\nLWPOLYLINE\r\n8\r\nCUT\r\n90\r\n4\r\n70\r\n1\r\n10\r\n0\r\n20\r\n0\r\n10\r\n100\r\n20\r\n0\r\n10\r\n100\r\n20\r\n50\r\n10\r\n0\r\n20\r\n50\r\n" +
			"0\r\nCIRCLE\r\n8\r\nMARK\r\n10\r\n300\r\n20\r\n25\r\n30\r\n0\r\n40\r\n80\r\n";

		// Both layers mapped to outlines in the wizard: two parts of their own size, numbered, each with its file.
		[Fact]
		public void LegacyImportOfTwoOutlineLayersGivesTwoNumberedPartsOfTheirSize()
		{
			string path = this.WriteDxf("two.dxf", PlateAndDiscOnTwoLayers);
			Dictionary<string, ImportOption> layers = new Dictionary<string, ImportOption> { { "CUT", ImportOption.Cut }, { "MARK", ImportOption.Cut } };

			Importer.ImportResult result = Importer.ImportFiles(new[] { path }, layers, true, false, true, false).Single();

			Assert.True(result.IsValid, result.Reason);
			List<ImportedGeometryInfo> parts = result.Source.PrimaryGeometries.OrderBy(p => p.Name).ToList();
			// A file giving more than one part numbers them " (n)". The disc of radius 80 measures
			// 160 x 160.
			Assert.Equal(new[] { "two (1)", "two (2)" }, parts.Select(p => p.Name));
			Assert.Equal(new[] { "100 x 50", "160 x 160" }, parts.Select(p => Math.Round(p.LayeredGeometry.NestGeometry.Width, 6) + " x " + Math.Round(p.LayeredGeometry.NestGeometry.Height, 6)).OrderBy(s => s));
			Assert.All(parts, p => Assert.Equal(path, p.Path));
		}

		[Fact]
		public void LegacyImportFailsAFileTheReaderCannotReadWithTheReadersMessage()
		{
			// DXF text saved under a .dwg name is still refused, so the extension decides. Each
			// reason starts with the reader's own message.
			string dwg = this.WriteDxf("plate.dwg", PlateEntities);
			string notDxf = Path.Combine(this.folder, "notes.dxf");
			File.WriteAllText(notDxf, "not a drawing\r\n");

			List<Importer.ImportResult> results = Importer.ImportFiles(new[] { dwg, notDxf }, WizardLayers(), true, false, true, false);

			Assert.All(results, r => Assert.False(r.IsValid));
			Assert.StartsWith("DWG is not supported", results[0].Reason);
			Assert.StartsWith("Not a DXF file", results[1].Reason);
		}

		[Fact]
		public void LegacyImportKeepingPartsTogetherGivesOneGroup()
		{
			string path = this.WriteDxf("two.dxf", TwoParts);

			Importer.ImportResult result = Importer.ImportFiles(new[] { path }, WizardLayers(), true, true, true, false).Single();

			ImportedGeometryInfo group = Assert.Single(result.Source.PrimaryGeometries);
			// A kept-together group takes the file name, without a number.
			Assert.Equal("two", group.Name);
			Assert.Equal(2, Assert.IsType<ManagedGroup>(group.LayeredGeometry.NestGeometry).Members.Count);
		}

		[Fact]
		public void LegacyImportPlacesBlockInsertsByBaseScaleAndRotation()
		{
			string path = this.WriteDxf("slot.dxf", PlateWithSlotInsert, SlotBlock);

			ImportedGeometryInfo part = Importer.ImportFiles(new[] { path }, WizardLayers(), true, false, true, false).Single().Source.PrimaryGeometries.Single();

			ManagedShape shape = Assert.IsType<ManagedShape>(part.LayeredGeometry.NestGeometry);
			// The 10 x 2 slot scaled by 2 is 20 x 4, and turned 90 degrees it is 4 wide and 20
			// tall. Placed at (50,25), it spans x 46..50 and y 25..45 as the second member, after
			// the plate.
			Assert.Equal(new[] { 46.0, 25.0, 50.0, 45.0 }, Bounds(shape.Members[1]));
		}

		[Fact]
		public void LegacyImportJoinsLooseLinesAndArcsIntoOneOutline()
		{
			string path = this.WriteDxf("d.dxf", LooseLinesAndArc);

			Importer.ImportResult result = Importer.ImportFiles(new[] { path }, WizardLayers(), true, false, true, false).Single();

			ManagedGeometry outline = result.Source.PrimaryGeometries.Single().LayeredGeometry.NestGeometry;
			Assert.Empty(result.Extras);
			Assert.Equal(new[] { 0.0, 0.0, 50.0, 20.0 }, Bounds(outline));
			// Compared unsigned, so the test holds whichever way the joined loop runs.
			Assert.Equal(DArea, Math.Abs(outline.Area), 3);
		}

		// A vertex repeated before the bulge: the arc starts at the later copy, so the right edge is a half circle
		// of radius 25 out to x 125.
		[Fact]
		public void LegacyImportKeepsTheBulgeOfARepeatedVertex()
		{
			// (100,0) appears twice, and the bulge 1 sits on the second copy. The arc from (100,0)
			// to (100,50) is a half circle centred at (100,25) with radius 25. It adds pi * 25^2 /
			// 2 = 312.5 pi.
			string path = this.WriteDxf("repeated.dxf",
				"0\r\nLWPOLYLINE\r\n8\r\nCUT\r\n90\r\n5\r\n70\r\n1\r\n10\r\n0\r\n20\r\n0\r\n10\r\n100\r\n20\r\n0\r\n10\r\n100\r\n20\r\n0\r\n42\r\n1\r\n10\r\n100\r\n20\r\n50\r\n10\r\n0\r\n20\r\n50\r\n");

			Importer.ImportResult result = Importer.ImportFiles(new[] { path }, WizardLayers(), true, false, true, false).Single();

			ManagedGeometry outline = result.Source.PrimaryGeometries.Single().LayeredGeometry.NestGeometry;
			Assert.Equal(new[] { 0.0, 0.0, 125.0, 50.0 }, Bounds(outline));
			Assert.Equal(5000.0 + Math.PI * 312.5, Math.Abs(outline.Area), 3);
		}

		// The plate with an elliptical hole: centre (50,25), radii 20 and 10.
		const string EllipsePlate =
			"0\r\nLWPOLYLINE\r\n8\r\nCUT\r\n90\r\n4\r\n70\r\n1\r\n10\r\n0\r\n20\r\n0\r\n10\r\n100\r\n20\r\n0\r\n10\r\n100\r\n20\r\n50\r\n10\r\n0\r\n20\r\n50\r\n" +
			"0\r\nELLIPSE\r\n8\r\nCUT\r\n10\r\n50\r\n20\r\n25\r\n30\r\n0\r\n11\r\n20\r\n21\r\n0\r\n31\r\n0\r\n40\r\n0.5\r\n41\r\n0\r\n42\r\n6.283185307179586\r\n";

		[Fact]
		public void LegacyImportTurnsAnEllipseIntoAHole()
		{
			string path = this.WriteDxf("e.dxf", EllipsePlate);

			Importer.ImportResult result = Importer.ImportFiles(new[] { path }, WizardLayers(), true, false, true, false).Single();

			Assert.True(result.IsValid, result.Reason);
			ManagedShape shape = Assert.IsType<ManagedShape>(result.Source.PrimaryGeometries.Single().LayeredGeometry.NestGeometry);
			Assert.Equal(new[] { 30.0, 15.0, 70.0, 35.0 }, Bounds(shape.Members[1]).Select(v => Math.Round(v, 1)));
			// The area is checked only to whole units, leaving room for the loop made from the
			// ellipse.
			Assert.Equal(5000.0 - Math.PI * 200.0, shape.Area, 0);
		}

		// Modern importer (AutoCadFileHandler + PartBuilder + ImportedPartFactory) --------------

		ImportFile ReadModern(string path)
		{
			// As FilesListControl.LoadFileNames and LoadFile do: the file name only, the stream from the
			// full path, the naming and block options from the settings.
			ImportFile importFile = new ImportFile(Path.GetFileName(path));
			// File.ReadAllBytes closes the file again, so only the in-memory copy stays open.
			importFile.FileStream = new MemoryStream(File.ReadAllBytes(path));
			if (Settings.Import.ModernImporterDefaultNamingByFileName)
			{
				importFile.PartNameType = ImportFile.PartNameOption.NameOnly;
			}
			// Settings are copied into the ImportFile here, so a test must change them before
			// calling ReadModern.
			importFile.ImportBlockSeparately = Settings.Import.ImportBlocksSeparately;
			AutoCadFileHandler handler = new AutoCadFileHandler();
			Assert.True(handler.CanImport(importFile));
			handler.Import(importFile);
			foreach (LayerColorItem item in importFile.LayerSettings.LayerColorItems)
			{
				// The layer list is filled only by Import, so assignments come afterwards. They
				// mirror WizardLayers: Cut, Attach and Ignore.
				item.LayerAssignment = item.LayerName == "CUT" ? LayerColorItem.LayerType.Cut : item.LayerName == "MARK" ? LayerColorItem.LayerType.Attach : LayerColorItem.LayerType.Ignore;
			}
			return importFile;
		}

		[Fact]
		public void ModernImportMakesPartWithHoleAttachesMarksAndDropsIgnoredLayer()
		{
			string path = this.WriteDxf("plate.dxf", PlateEntities);
			ImportFile importFile = this.ReadModern(path);

			ImportScheduler.RunImport(importFile, CancellationToken.None);

			Part2 part = Assert.Single(importFile.PartsModel.Parts);
			Assert.Equal(ImportFile.ImportStatus.Ready, importFile.Status);
			Assert.Equal("plate", part.Name);
			// The single internal loop is the radius 10 hole.
			Assert.Single(part.InternalLoops);
			Assert.Equal("MARK", Assert.Single(part.AttachedItems).LayerName);
			ImportedGeometryInfo info = ImportedPartFactory.CreateImportedGeometry(importFile.PartsModel.Parts, importFile.ID);
			ManagedShape shape = Assert.IsType<ManagedShape>(info.LayeredGeometry.NestGeometry);
			Assert.Equal(new[] { 0.0, 0.0, 100.0, 50.0 }, Bounds(shape));
			Assert.Equal(5000.0 - Math.PI * 100.0, shape.Area, 3);
			Assert.Equal(new[] { "MARK" }, info.LayeredGeometry.LayersDictionary.Keys.ToArray());
			// The geometry info takes the ImportFile's ID.
			Assert.Equal(importFile.ID, info.ID);
		}

		[Fact]
		public void ModernImportKeepsBulgeArcsAsArcs()
		{
			// A slot: two lines and two half-circle bulges (bulge 1 = 180 degrees).
			string path = this.WriteDxf("slot.dxf",
				"0\r\nLWPOLYLINE\r\n8\r\nCUT\r\n90\r\n4\r\n70\r\n1\r\n10\r\n0\r\n20\r\n0\r\n10\r\n60\r\n20\r\n0\r\n42\r\n1\r\n10\r\n60\r\n20\r\n20\r\n10\r\n0\r\n20\r\n20\r\n42\r\n1\r\n");
			ImportFile importFile = this.ReadModern(path);

			ImportScheduler.RunImport(importFile, CancellationToken.None);

			ImportedGeometryInfo info = ImportedPartFactory.CreateImportedGeometry(importFile.PartsModel.Parts, importFile.ID);
			ManagedPolygon outline = Assert.IsType<ManagedPolygon>(info.LayeredGeometry.NestGeometry);
			Assert.Equal(2, outline.Members.OfType<ManagedArc>().Count());
			// The bulge from (60,0) to (60,20) reaches x 70, and the one from (0,20) to (0,0)
			// reaches x -10. Area: 60 * 20 plus two half discs of radius 10, 100 pi.
			Assert.Equal(new[] { -10.0, 0.0, 70.0, 20.0 }, Bounds(outline));
			Assert.Equal(60.0 * 20.0 + Math.PI * 100.0, outline.Area, 3);
		}

		[Fact]
		public void ModernImportMakesEachBlockInsertItsOwnPartByDefault()
		{
			string path = this.WriteDxf("panel.dxf", PlateWithSlotInsert, SlotBlock);
			ImportFile importFile = this.ReadModern(path);

			ImportScheduler.RunImport(importFile, CancellationToken.None);

			List<Part2> parts = importFile.PartsModel.Parts;
			// By default the insert becomes its own part, named after its block. The plate keeps
			// no hole for it.
			Assert.Equal(new[] { "panel", "SLOT" }, parts.Select(p => p.Name));
			Assert.Empty(parts[0].InternalLoops);
			ClosedLoop slot = parts[1].ExternalLoop;
			Assert.Equal(new[] { 46.0, 25.0, 50.0, 45.0 }, new[] { slot.MinX, slot.MinY, slot.MaxX, slot.MaxY }.Select(v => Math.Round(v, 6)));
		}

		[Fact]
		public void ModernImportWithBlocksTogetherPlacesTheInsertAsAHole()
		{
			// Settings is shared program state, read by ReadModern, so it must be set before that
			// call.
			Settings.Import.ImportBlocksSeparately = false;
			string path = this.WriteDxf("slot.dxf", PlateWithSlotInsert, SlotBlock);
			ImportFile importFile = this.ReadModern(path);

			ImportScheduler.RunImport(importFile, CancellationToken.None);

			ClosedLoop hole = Assert.Single(Assert.Single(importFile.PartsModel.Parts).InternalLoops);
			Assert.Equal(new[] { 46.0, 25.0, 50.0, 45.0 }, new[] { hole.MinX, hole.MinY, hole.MaxX, hole.MaxY }.Select(v => Math.Round(v, 6)));
		}

		[Fact]
		public void ModernImportJoinsLooseLinesAndArcsIntoOneOutline()
		{
			string path = this.WriteDxf("d.dxf", LooseLinesAndArc);
			ImportFile importFile = this.ReadModern(path);

			ImportScheduler.RunImport(importFile, CancellationToken.None);

			// All four loose pieces were joined, so nothing is left over.
			Assert.Empty(importFile.PartsModel.UnusedGeometry);
			ImportedGeometryInfo info = ImportedPartFactory.CreateImportedGeometry(importFile.PartsModel.Parts, importFile.ID);
			ManagedPolygon outline = Assert.IsType<ManagedPolygon>(info.LayeredGeometry.NestGeometry);
			Assert.Single(outline.Members.OfType<ManagedArc>());
			Assert.Equal(new[] { 0.0, 0.0, 50.0, 20.0 }, Bounds(outline));
			Assert.Equal(DArea, outline.Area, 3);
		}

		[Fact]
		public void ModernImportTurnsAnEllipseIntoAHole()
		{
			string path = this.WriteDxf("e.dxf", EllipsePlate);
			ImportFile importFile = this.ReadModern(path);

			ImportScheduler.RunImport(importFile, CancellationToken.None);

			Part2 part = Assert.Single(importFile.PartsModel.Parts);
			ClosedLoop hole = Assert.Single(part.InternalLoops);
			// Bounds are checked to one decimal, since the hole loop only approximates the
			// ellipse.
			Assert.Equal(new[] { 30.0, 15.0, 70.0, 35.0 }, new[] { hole.MinX, hole.MinY, hole.MaxX, hole.MaxY }.Select(v => Math.Round(v, 1)));
			ImportedGeometryInfo info = ImportedPartFactory.CreateImportedGeometry(importFile.PartsModel.Parts, importFile.ID);
			Assert.Equal(5000.0 - Math.PI * 200.0, info.LayeredGeometry.NestGeometry.Area, 0);
		}

		/// <summary>
		/// MARK text "P-17" at (60,35), inside the plate.
		/// </summary>
		const string TextOnMark = "0\r\nTEXT\r\n8\r\nMARK\r\n10\r\n60\r\n20\r\n35\r\n30\r\n0\r\n40\r\n5\r\n1\r\nP-17\r\n";

		[Fact]
		public void ModernImportNamesThePartByItsAttachedTextByDefault()
		{
			string path = this.WriteDxf("plate.dxf", PlateEntities + TextOnMark);
			ImportFile importFile = this.ReadModern(path);

			ImportScheduler.RunImport(importFile, CancellationToken.None);

			Part2 part = Assert.Single(importFile.PartsModel.Parts);
			// Named by the text, not "plate". ReadModern switches to naming by file name only when
			// ModernImporterDefaultNamingByFileName is set.
			Assert.Equal("P-17", part.Name);
			ImportedGeometryInfo info = ImportedPartFactory.CreateImportedGeometry(importFile.PartsModel.Parts, importFile.ID);
			Assert.Single(info.LayeredGeometry.LayersDictionary["MARK"].Geometries.OfType<ManagedText>());
		}
	}
}
