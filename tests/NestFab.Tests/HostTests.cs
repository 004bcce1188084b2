using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using App.PartExport;
using AtlasManaged;
using ControlsEnhanced;
using WW.Cad.IO;
using WW.Cad.Model;
using WW.Cad.Model.Entities;
using Xunit;

namespace NestFab.Tests
{
	// The CAD host's jobs through the host adapter, with the host's stand-in (stubs/SolidEdge/Host) switched on by the
	// environment, as a user switches it on.
	public class HostTests : TestFolder
	{
		public HostTests()
		{
			Environment.SetEnvironmentVariable("SOLIDEDGE_STANDIN", typeof(SolidEdge.StandIn.ClassTable).Assembly.Location);
			Environment.SetEnvironmentVariable("SOLIDEDGE_STANDIN_JOURNAL", this.PathOf("journal.txt"));
		}

		public override void Dispose()
		{
			Environment.SetEnvironmentVariable("SOLIDEDGE_STANDIN", null);
			Environment.SetEnvironmentVariable("SOLIDEDGE_STANDIN_JOURNAL", null);
			base.Dispose();
		}

		// The one setting that shows the host's buttons, [NestFab] SolidEdgeSupport, also lets them reach the host.
		[Fact]
		public void HostSupportSettingLetsTheWindowReachTheHost()
		{
			using (RibbonNestControl window = new RibbonNestControl(null, null, null, "NestFab", null, new Dictionary<string, Image>(), null, false))
			{
				MethodInfo converters = typeof(RibbonNestControl).GetMethod("GetSolidEdgeConverters", BindingFlags.Instance | BindingFlags.NonPublic);
				Assert.Null(converters.Invoke(window, null));

				PersistSettings.Persister.StoreSettingBoolean("NestFab", "SolidEdgeSupport", true);

				Assert.IsType<SolidEdgeFileConverter.SolidEdgeFileConverter>(((Import.IFileConverter[])converters.Invoke(window, null)).Single());
			}
		}

		// Export to the host: the nest's DXFs, a file a sheet, are opened in the host, as the Export tab's host button
		// hands them over.
		[Fact]
		public void NestDxfsAreOpenedInTheHost()
		{
			Settings.DXFExportOptions.MultiFile = true;
			NestProblem problem;
			string[] files = DxfExportControl.ShowExportDialog(NestingModelTests.Nest(out problem), null, true, this.PathOf("nest.dxf"));

			new SE2DNestingAdapter.SE2DNestingAdapter().ImportMultipleDXFFiles(files);

			Assert.Equal(3, files.Length);
			Assert.Equal(files.Select(f => "Opened " + f), File.ReadAllLines(this.PathOf("journal.txt")));
		}

		// Import from the host: of two host documents, the one without a flat pattern is reported; the other, with its
		// material and thickness read, is chosen in the selector and its flat pattern saved as DXF.
		[Fact]
		public void ConverterSavesTheFlatPatternAndReportsTheDocumentWithout()
		{
			Settings.SolidEdgeSettings.ReportNoFlats = true;
			Settings.SolidEdgeSettings.LogImportProcess = true;
			Settings.SolidEdgeSettings.LogImportProcessPath = this.PathOf("import.log");
			File.WriteAllText(this.PathOf("plate.psm"), "999\nTitle=Plate\n999\nDocumentNumber=P-1\n999\nMaterial=Steel\n999\nThickness=3 mm\n0\nSECTION\n2\nENTITIES\n"
				+ "0\nLINE\n8\n0\n10\n0\n20\n0\n11\n120\n21\n0\n0\nLINE\n8\n0\n10\n120\n20\n0\n11\n120\n21\n80\n0\nLINE\n8\n0\n10\n120\n20\n80\n11\n0\n21\n80\n0\nLINE\n8\n0\n10\n0\n20\n80\n11\n0\n21\n0\n"
				+ "0\nCIRCLE\n8\n0\n10\n60\n20\n40\n40\n15\n0\nENDSEC\n0\nEOF\n");
			File.WriteAllText(this.PathOf("block.par"), "999\nTitle=Block\n0\nSECTION\n2\nENTITIES\n0\nENDSEC\n0\nEOF\n");
			List<string> seen = new List<string>();
			List<string> errors;
			List<(string, int)> converted;

			using (FormsTests.Answer(seen, "Files Without Flat Patterns", "OK", "Select Files to Import", "OK"))
			{
				converted = new SolidEdgeFileConverter.SolidEdgeFileConverter().Convert(new[] { this.PathOf("plate.psm"), this.PathOf("block.par") }, this.folder + Path.DirectorySeparatorChar, out errors).ToList();
			}

			Assert.Equal(new[] { (this.PathOf("plate.psm.dxf"), 1) }, converted);
			Assert.Empty(errors);
			Assert.Contains(this.PathOf("block.par") + ": no flat pattern present", seen);
			Assert.Contains(this.PathOf("plate.psm") + "/Plate/P-1/Steel/3 mm", File.ReadAllText(this.PathOf("import.log")));
			DxfModel flat = new DxfReader(this.PathOf("plate.psm.dxf")).Read();
			Assert.Equal(4, flat.Entities.OfType<DxfLine>().Count());
			Assert.Equal(15, flat.Entities.OfType<DxfCircle>().Single().Radius);
		}
	}
}
