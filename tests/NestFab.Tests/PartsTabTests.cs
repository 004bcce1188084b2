using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using App.Geometry.References;
using App.PartExport;
using AtlasManaged;
using Comparers;
using ControlsEnhanced;
using WW.Cad.Model;
using Xunit;

namespace NestFab.Tests
{
	// The Parts tab's jobs through the main window's and the parts list's own code: CSV import, clone and remove,
	// and the two part exports.
	public class PartsTabTests : TestFolder
	{
		internal static List<ImportedGeometryInfo> Parts(RibbonNestControl window)
		{
			return ((NestProblem)typeof(RibbonNestControl).GetField("currentProblem", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(window)).Parts;
		}

		static string Size(ImportedGeometryInfo part)
		{
			return Math.Round(part.LayeredGeometry.NestGeometry.Width, 6) + " x " + Math.Round(part.LayeredGeometry.NestGeometry.Height, 6);
		}

		// The keyed CSV as the CSV button reads it: rows end with CR LF or LF, and a row of an unknown type is
		// skipped.
		[Fact]
		public void KeyedCsvRowsBecomePartsWhateverTheirLineEnding()
		{
			string path = Path.Combine(this.folder, "parts.csv");
			File.WriteAllText(path, "type,quantity,value1,value2,name\r\n矩形,2,300,150,Panel\n圆形,1,50,,Disc\n环形,3,60,30,Ring\r\n三角形,1,5,5,Odd\n");
			using (RibbonNestControl window = new RibbonNestControl(null, null, null, "NestFab", null, new Dictionary<string, Image>(), null, false))
			{
				typeof(RibbonNestControl).GetMethod("ImportPartsFromCsv", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(window, new object[] { path });

				List<ImportedGeometryInfo> parts = Parts(window);
				Assert.Equal(new[] { "Panel 300 x 150 2", "Disc 100 x 100 1", "Ring 120 x 120 3" }, parts.Select(p => p.Name + " " + Size(p) + " " + p.LayeredGeometry.NestGeometry.Quantity));
				Assert.Equal(2, Assert.IsType<ManagedShape>(parts[2].LayeredGeometry.NestGeometry).Members.Count);
			}
		}

		// The positional CSV names its drawing by a path relative to the CSV's folder, whatever the working folder
		// is: the file is found and listed in the import wizard. The wizard's exit question is answered by a timer
		// of its own, as the first one waits in the Cancel button's click.
		[Fact]
		public void PositionalCsvFindsADrawingBesideTheCsv()
		{
			Settings.Import.LegacyImporter = true;
			string path = Path.Combine(this.folder, "parts.csv");
			File.WriteAllText(path, "Part Name,File Path,Quantity,Rotation,Allow Mirror,Priority\nPlate,plate.dxf,2,90,0,1\n");
			File.WriteAllText(this.PathOf("plate.dxf"), CommandLineTests.Disc);
			List<string> seen = new List<string>();
			using (RibbonNestControl window = new RibbonNestControl(null, null, null, "NestFab", null, new Dictionary<string, Image>(), new DxfConversion.NestingSettings(), false))
			using (FormsTests.Answer(seen, "Cannot find file", "No", "Import Wizard (Parts)", "Cancel"))
			using (FormsTests.Answer(seen, "Exit Wizard", "Yes"))
			{
				typeof(RibbonNestControl).GetMethod("ImportPartsFromCsv", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(window, new object[] { path });
			}

			Assert.Contains(Path.Combine("..", Path.GetFileName(this.folder), "plate"), seen);
		}

		// Clone and remove, as the Parts tab's buttons call them on the selected row.
		[Fact]
		public void CloneCopiesTheSelectedPartAndRemoveTakesTheSelectionAway()
		{
			NestProblem problem = new NestProblem();
			ImportedGeometryInfo bracket = NestingModelTests.RectanglePart("Bracket", 450, 200, 3);
			problem.Parts.Add(bracket);
			problem.Parts.Add(NestingModelTests.RectanglePart("Plate", 100, 100, 1));
			using (Form window = new Form())
			{
				ShapeBrowser parts = new ShapeBrowser();
				window.Controls.Add(parts);
				window.Show();
				parts.NestProblem = problem;
				parts.SelectGeomIds(new List<int> { bracket.LayeredGeometry.NestGeometry.GeomID });

				parts.DuplicateSelected();

				ImportedGeometryInfo clone = problem.Parts.Last();
				Assert.StartsWith("Bracket(", clone.Name);
				Assert.Equal("450 x 200", Size(clone));
				Assert.Equal(3, clone.LayeredGeometry.NestGeometry.Quantity);
				Assert.NotEqual(bracket.LayeredGeometry.NestGeometry.GeomID, clone.LayeredGeometry.NestGeometry.GeomID);

				// The clone is the selection now.
				parts.DeleteSelected();

				Assert.Equal(new[] { "Bracket", "Plate" }, problem.Parts.Select(p => p.Name));
			}
		}

		[Fact]
		public void PartDataCsvListsEachPartsSizeAreaCutLengthAndQuantity()
		{
			string path = Path.Combine(this.folder, "data.csv");

			PartListExport.WriteCsvReport(new List<ImportedGeometryInfo> { NestingModelTests.RectanglePart("Bracket", 450, 200, 3), NestingModelTests.RectanglePart("Plate", 100, 100, 1) }, path);

			Assert.Equal(new[] { "Name,Dim X,Dim Y,Area,Cut Distance,Entry Points,Quantity", "Bracket,450,200,90000.00,1300,1,3", "Plate,100,100,10000.00,400,1,1" }, File.ReadAllLines(path));
		}

		// The cleaned part export dialog draws each part, by its unique name, as it opens.
		[Fact]
		public void CleanedPartExportDialogDrawsEachPartAsItOpens()
		{
			List<ImportedGeometryInfo> parts = new List<ImportedGeometryInfo> { NestingModelTests.RectanglePart("Plate", 450, 200, 3), NestingModelTests.RectanglePart("Plate", 100, 100, 1) };
			using (DxfExportPart dialog = new DxfExportPart(parts, PartListExport.MakeNamesUnique(parts)))
			{
				dialog.Show();

				Dictionary<string, DxfModel> drawings = (Dictionary<string, DxfModel>)typeof(DxfExportPart).GetField("modelsByFile", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dialog);
				Assert.Equal(new[] { "Plate", "Plate(2)" }, drawings.Keys);
				Assert.All(drawings.Values, d => Assert.Equal(4, d.Entities.Count));
			}
		}
	}
}
