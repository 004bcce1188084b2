using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DxfConversion;
using Telerik.WinControls.UI;
using Xunit;

namespace NestFab.Tests
{
	// The windows of the program built from their resources, and the dialogs whose code reads back the texts it
	// filled in.
	public class FormsTests : TestFolder
	{
		// Each window whose designer code lays it out from its resources, as the program creates it.
		[Theory]
		[InlineData(typeof(App.PartExport.ColourPreferencesForm))]
		[InlineData(typeof(App.PartExport.UpdateOptionsForm))]
		[InlineData(typeof(AngleDialogs.ExportLayoutOptions))]
		[InlineData(typeof(DxfConversion.ContactDetailsForm))]
		[InlineData(typeof(App.Editing.LicenseAgreementViewer))]
		[InlineData(typeof(App.Geometry.References.ShapeBrowser))]
		[InlineData(typeof(AngleDialogs.ResultsBrowser))]
		[InlineData(typeof(AngleDialogs.Layout))]
		[InlineData(typeof(App.Resources.NestLayoutSettings))]
		[InlineData(typeof(App.Editing.ToleranceControl))]
		[InlineData(typeof(App.Geometry.References.GarnonoImportWizard), true, null)]
		[InlineData(typeof(CadLayerSelection.CadControlLayerSelector))]
		[InlineData(typeof(Transforms.AddSheetsDialog), -1.0, -1.0)]
		[InlineData(typeof(App.Geometry.Proximity.SheetDimensions), -1.0, -1.0, "")]
		[InlineData(typeof(App.Editing.SheetBrowser))]
		[InlineData(typeof(App.Nesting.PartsAndSheets))]
		public void WindowIsBuiltFromItsResources(Type window, params object[] arguments)
		{
			using (Control control = (Control)Activator.CreateInstance(window, arguments))
			{
				Assert.True(AllControls(control).Any(c => c.Dock != DockStyle.None || c.Left + c.Top > 0), "nothing is laid out");
			}
		}

		[Fact]
		public void MainWindowIsBuiltFromItsResources()
		{
			using (ControlsEnhanced.RibbonNestControl window = new ControlsEnhanced.RibbonNestControl(null, null, null, "NestFab", null, new System.Collections.Generic.Dictionary<string, System.Drawing.Image>(), null, false))
			{
				Assert.True(AllControls(window).OfType<App.Geometry.References.ShapeBrowser>().Single().Dock != DockStyle.None);
			}
		}

		// The parts and sheets panes list the problem's parts and sheets (under Mono too, whose binding source
		// forgets its data member when its data source is set).
		[Fact]
		public void PartsAndSheetsPanesListTheProblemsPartsAndSheets()
		{
			AtlasManaged.NestProblem problem = new AtlasManaged.NestProblem();
			problem.Parts.Add(NestingModelTests.RectanglePart("Bracket", 450, 200, 3));
			problem.Parts.Add(NestingModelTests.RectanglePart("Plate", 100, 100, 1));
			problem.Sheets.Add(NestingModelTests.Sheet(new AtlasManaged.SheetSize(1200, 600, null, false, -1, 0, 0, 0, 0), "Large", 2, 1));
			using (Form window = new Form())
			{
				App.Geometry.References.ShapeBrowser parts = new App.Geometry.References.ShapeBrowser();
				App.Editing.SheetBrowser sheets = new App.Editing.SheetBrowser();
				window.Controls.Add(parts);
				window.Controls.Add(sheets);
				window.Show();
				parts.NestProblem = problem;
				sheets.NestProblem = problem;

				Assert.Equal(2, AllControls(parts).OfType<Janus.Windows.GridEX.GridEX>().Single().RowCount);
				Assert.Equal(1, AllControls(sheets).OfType<Janus.Windows.GridEX.GridEX>().Single().RowCount);
			}
		}

		[Fact]
		public void BasicShapesDialogTurnsAFilledRectangleRowIntoAPart()
		{
			using (CSVAndDirectEntry dialog = new CSVAndDirectEntry())
			{
				dialog.Show();
				// The grids in the order of the type list: rectangle, circle, ring.
				RadGridView rectangles = AllControls(dialog).OfType<RadGridView>().First();
				GridViewRowInfo row = rectangles.Rows[0];
				row.Cells[0].Value = "Plate";
				row.Cells[1].Value = 120m;
				row.Cells[2].Value = 40m;
				row.Cells[3].Value = 3m;

				AtlasManaged.ImportedGeometryInfo part = dialog.CollectImportedGeometry().Single();

				Assert.Equal("Plate", part.Name);
				Assert.Equal(3, part.LayeredGeometry.NestGeometry.Quantity);
				Assert.Equal(120, part.LayeredGeometry.NestGeometry.Width, 6);
				Assert.Equal(40, part.LayeredGeometry.NestGeometry.Height, 6);
			}
		}

		// The layout export dialog reads its choices back by the texts it fills its lists with.
		[Fact]
		public void LayoutExportDialogReadsBackTheLoopDirectionAndPolylineChoices()
		{
			Settings.DXFExportOptions.OuterLoopClockwise = true;
			Settings.DXFExportOptions.InnerLoopClockwise = false;
			using (App.PartExport.DxfExportControl dialog = new App.PartExport.DxfExportControl(new AtlasManaged.Result(), true))
			{
				dialog.Show();
				Assert.True(dialog.OuterLoopClockwise());
				Assert.False(dialog.InnerLoopClockwise());

				ComboBox polylines = AllControls(dialog).OfType<ComboBox>().Single(c => c.Name == "comboBoxPolylines");
				polylines.SelectedIndex = 1;
				Assert.True(dialog.UsePolylines());
				polylines.SelectedIndex = 0;
				Assert.False(dialog.UsePolylines());
			}
		}

		// Answers the dialogs as a user does while the timer runs: for each open dialog titled as given, it notes the
		// dialog's texts and list items in seen, then presses the given button.
		internal static Timer Answer(System.Collections.Generic.List<string> seen, params string[] titleThenButton)
		{
			Timer timer = new Timer { Interval = 100 };
			timer.Tick += (sender, e) =>
			{
				foreach (Form dialog in Application.OpenForms.Cast<Form>().ToList())
				{
					int i = Array.IndexOf(titleThenButton, dialog.Text);
					if (i >= 0 && i % 2 == 0)
					{
						seen.AddRange(AllControls(dialog).SelectMany(c => c is ListBox ? ((ListBox)c).Items.Cast<object>().Select(o => o.ToString()) : c is ListView ? ((ListView)c).Items.Cast<ListViewItem>().Select(item => item.Text) : new[] { c.Text }));
						AllControls(dialog).OfType<Button>().First(b => b.Text.Replace("&", "") == titleThenButton[i + 1]).PerformClick();
					}
				}
			};
			timer.Start();
			return timer;
		}

		internal static System.Collections.Generic.IEnumerable<Control> AllControls(Control parent)
		{
			foreach (Control child in parent.Controls)
			{
				yield return child;
				foreach (Control grandChild in AllControls(child))
				{
					yield return grandChild;
				}
			}
		}
	}
}
