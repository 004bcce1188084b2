using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using App.Editing;
using AtlasManaged;
using ControlsEnhanced;
using Telerik.WinControls.UI;
using Transforms;
using Xunit;

namespace NestFab.Tests
{
	// The Sheets and Nesting tabs' jobs through the program's own dialogs and main window.
	public class SheetsAndNestingTabTests : TestFolder
	{
		// Create sheet: a checked standard size and the custom size both become sheets, as SheetBrowser.CreateSheets
		// takes them from the dialog.
		[Fact]
		public void CreateSheetsDialogGivesTheCheckedStandardSizeAndTheCustomSize()
		{
			Settings.AddSheetWizard.StandardSheetSizes = new List<Tuple<double, double>> { new Tuple<double, double>(2440, 1220), new Tuple<double, double>(3000, 1500) };
			NestProblem problem = new NestProblem();
			using (AddSheetsDialog dialog = new AddSheetsDialog(-1, -1))
			using (Form window = new Form())
			{
				SheetBrowser sheets = new SheetBrowser();
				window.Controls.Add(sheets);
				sheets.NestProblem = problem;
				dialog.Show();
				Application.DoEvents();
				RadTreeView tree = FormsTests.AllControls(dialog).OfType<RadTreeView>().Single();
				tree.Nodes.Single().Nodes.Last().Checked = true;
				dialog.SheetLength = 1000;
				dialog.SheetWidth = 500;

				foreach (Tuple<double, double, string> size in dialog.CollectSheetSizes())
				{
					sheets.CreateRectangleSheet(size.Item1, size.Item2, size.Item3);
				}

				Assert.Equal(new[] { "3000x1500 3000 x 1500", "1000x500 1000 x 500" }, problem.Sheets.Select(s => s.Name + " " + s.LayeredSheet.Sheet.Width + " x " + s.LayeredSheet.Sheet.Height));
			}
		}

		// Start can be pressed only with parts to nest and sheets to nest them on.
		[Fact]
		public void StartNeedsAPartQuantityAndASheet()
		{
			string sheet = Path.Combine(this.folder, "sheet.csv");
			File.WriteAllText(sheet, "type,quantity,value1,value2,name,issheet\n矩形,1,1000,500,Sheet,1\n");
			foreach (int quantity in new[] { 2, 0 })
			{
				using (RibbonNestControl window = new RibbonNestControl(null, null, null, "NestFab", null, new Dictionary<string, Image>(), null, false))
				{
					MethodInfo importCsv = typeof(RibbonNestControl).GetMethod("ImportPartsFromCsv", BindingFlags.Instance | BindingFlags.NonPublic);
					Func<bool> startEnabled = () => ((RadButtonElement)typeof(RibbonNestControl).GetField("radButtonElementStart", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(window)).Enabled;
					string parts = Path.Combine(this.folder, "parts.csv");
					File.WriteAllText(parts, "type,quantity,value1,value2,name\n矩形," + quantity + ",300,150,Panel\n");

					importCsv.Invoke(window, new object[] { parts });
					Assert.False(startEnabled(), "Start without a sheet");
					importCsv.Invoke(window, new object[] { sheet });
					Assert.Equal(quantity > 0, startEnabled());
				}
			}
		}

		// Each new result of a run is the best so far: it is listed first and is the selected result that the cost
		// and the exports take.
		[Fact]
		public void ResultsListSelectsTheNewestResultAsTheBest()
		{
			using (Form window = new Form())
			{
				AngleDialogs.ResultsBrowser results = new AngleDialogs.ResultsBrowser();
				window.Controls.Add(results);
				window.Show();
				Result first = new Result(), second = new Result();

				results.AddResult(first, true);
				results.AddResult(second, true);

				Assert.Same(second, results.GetSelectedResult());
				Assert.Equal(new[] { 1, 2 }, new[] { second.Rank, first.Rank });
			}
		}

		// Estimate material cost over a result: 1 m² of sheet in two copies at 12.5 a square metre.
		[Fact]
		public void MaterialCostIsTheUsedSheetAreaTimesTheCostPerSquareMetre()
		{
			Result result = new Result();
			LayeredSheet layout = NestingModelTests.Sheet(new SheetSize(1000, 500, null, false, -1, 0, 0, 0, 0), "Sheet", 1, 1).LayeredSheet;
			layout.NestQuantity = 2;
			result.Layouts.Add(layout);
			using (Form calculator = (Form)Activator.CreateInstance(typeof(RibbonNestControl).Assembly.GetType("AngleDialogs.MaterialCostCalculator"), result))
			{
				calculator.Show();
				FormsTests.AllControls(calculator).OfType<NumericUpDown>().Single().Value = 12.5m;

				Assert.Contains("Total: 12.50", FormsTests.AllControls(calculator).Select(c => c.Text));
			}
		}
	}
}
