using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using App.Geometry.References;
using App.Importing;
using App.Nesting;
using CnsPartRotation;
using CommandLine;
using ControlsEnhanced;
using DxfConversion;
using Xunit;

namespace NestFab.Tests
{
	// The command line's jobs: the arguments read into a job by CommandLineOptions.BuildJob, and that job run by the
	// main window as Startup hands it over.
	public class CommandLineTests : TestFolder
	{
		public CommandLineTests()
		{
			// Units are chosen, so the window does not ask for them; areas stay in the small units the other tests expect.
			PersistSettings.Persister.StoreSettingString("ProgramSettings", "Units", "MM");
			PersistSettings.Persister.StoreSettingBoolean("ProgramSettings", "LargeAreaUnits", false);
		}

		public override void Dispose()
		{
			Environment.ExitCode = 0;
			base.Dispose();
		}

		static NestingSettings Job(params string[] arguments)
		{
			CommandLineOptions options = new CommandLineOptions();
			Assert.True(Parser.Default.ParseArguments(arguments, options));
			return options.BuildJob();
		}

		// Runs the job in a minimized main window with the standard licence, as Startup does, until done() holds or
		// the window has closed itself. The standard level asks "Before you go ..." on closing after a standard nest:
		// the test answers No, as a user does.
		static void Run(NestingSettings job, Func<bool> done)
		{
			NestingLicense license = new NestingLicense();
			license.CheckLicense();
			RibbonNestControl window = new RibbonNestControl(license, null, null, "NestFab", null, new Dictionary<string, Image>(), job, false);
			window.WindowState = FormWindowState.Minimized;
			using (FormsTests.Answer(new List<string>(), "Before you go ...", "No"))
			{
				window.Show();
				DateTime end = DateTime.Now.AddSeconds(60);
				while (!done() && !window.IsDisposed && DateTime.Now < end)
				{
					Application.DoEvents();
					Thread.Sleep(20);
				}
			}
			if (!window.IsDisposed)
			{
				window.Close();
				window.Dispose();
			}
		}

		// Each argument goes where its option and extension say: the first CSV holds parts and the second sheets,
		// a path without extension is a folder, and folder watch needs an input and an output folder.
		[Fact]
		public void ArgumentsAreReadIntoTheJobByOptionAndExtension()
		{
			NestingSettings job = Job("-m", "PARTS", "-i", "a.nfb", "parts.csv", "sheets.csv", "more.csv", "a.dxf", "b.dwg", "job.xml", "in",
				"-o", "r.nfb", "r.csv", "r.dxf", "r.xml", "r.pdf", "r.rep", "out", "-n", "8:15:90:1:2.5:3:180", "-e", "20:5:6:7", "-c", "30:85",
				"-p", "200:100:6:A:1", "-q");

			Assert.Equal(NestingSettings.RunMode.Secondary, job.Mode);
			Assert.Equal(new[] { "a.nfb", "parts.csv", "sheets.csv", "job.xml", "in" }, new[] { job.NFBProjectPath, job.CSVPartsFilePath, job.CSVSheetsFilePath, job.XMLInputFilePath, job.FolderMonitorInputFolder });
			Assert.Equal(new[] { "a.dxf", "b.dwg" }, job.DXFImportFiles.Values);
			Assert.Equal(new[] { "r.nfb", "r.csv", "r.dxf", "r.xml", "r.pdf", "r.rep", "out", "out" }, new[] { job.NFBOutputFilePath, job.CSVOutputFilePath, job.DXFOutputFilePath, job.XMLOutputFilePath, job.PDFReportOutputFilePath, job.CSVReportOutputFilePath, job.FolderMonitorOutputFolder, job.OutputFolder });
			Assert.True(job.FolderMonitorMode);
			Assert.Equal(new double?[] { 8, 15, 90, 2.5, 20, 5, 6, 7, 85 }, new[] { job.PartSpacing, job.SheetSpacing, job.GlobalRotation, job.GlobalTilt, job.SheetSpacingLeft, job.SheetSpacingRight, job.SheetSpacingTop, job.SheetSpacingBottom, job.EfficiencyPercTarget });
			Assert.Equal(new int?[] { 3, 180, 30 }, new[] { job.MaximumDifferentSheetSizes, job.NestingDirection, job.MaxTimeSeconds });
			Assert.True(job.GlobalMirror.Value && job.StartMinimized && job.HasStopCriteria && job.HasExportAutomation);
			RectanglePart part = job.RectangleParts.Single();
			Assert.Equal("200 100 6 A 1", string.Join(" ", part.XDim, part.YDim, part.Quantity, part.Name, part.Priority));
		}

		// What does not parse is left out: a rectangle without a positive width and length, a time limit that is not a
		// whole number, registration details of fewer than five fields, and any option the program does not have.
		[Fact]
		public void ValuesThatDoNotParseAreLeftOut()
		{
			NestingSettings job = Job("-p", "100:0:5:Flat", "abc:50", "100:50", "-c", "1.5", "-r", "name:company:serial", "-i", "in");

			Assert.Equal("100 50", string.Join(" ", job.RectangleParts.Select(p => p.XDim + " " + p.YDim)));
			Assert.False(job.HasStopCriteria);
			Assert.Null(job.RegistrationSerial);
			Assert.False(job.FolderMonitorMode);
			Assert.False(Parser.Default.ParseArguments(new[] { "-x", "1" }, new CommandLineOptions()));
		}

		// A DXF drawing of a disc of radius 10 on the layer CUT.
		internal const string Disc = "0\r\nSECTION\r\n2\r\nENTITIES\r\n0\r\nCIRCLE\r\n8\r\nCUT\r\n10\r\n0\r\n20\r\n0\r\n30\r\n0\r\n40\r\n10\r\n0\r\nENDSEC\r\n0\r\nEOF\r\n";

		// A DXF given by a relative path, as a command line gives it, is listed in the import wizard under its folder,
		// and on the layer page, selecting its layer lists the file that holds it; a file of another kind in the list,
		// as the parts CSV may name, adds no layers.
		[Fact]
		public void ImportWizardListsADxfGivenByARelativePath()
		{
			string current = Environment.CurrentDirectory;
			File.WriteAllText(this.PathOf("plate.dxf"), Disc);
			Environment.CurrentDirectory = this.folder;
			try
			{
				Dictionary<Guid, string> files = Job("-i", "plate.dxf").DXFImportFiles;
				File.WriteAllText(this.PathOf("notes.txt"), "plate");
				files.Add(Guid.NewGuid(), this.PathOf("notes.txt"));
				using (GarnonoImportWizard wizard = new GarnonoImportWizard(true, files))
				{
					wizard.Show();

					string label = Path.Combine("..", Path.GetFileName(this.folder), "plate");
					Assert.Contains(label, FormsTests.AllControls(wizard).OfType<ListView>().SelectMany(l => l.Items.Cast<ListViewItem>()).Select(i => i.Text));

					FormsTests.AllControls(wizard).OfType<Button>().First(b => b.Visible && b.Enabled && b.Text == "Next >").PerformClick();
					ListView[] layerPage = FormsTests.AllControls(FormsTests.AllControls(wizard).OfType<App.Grid.GarnonoWizardMapLayers>().Single()).OfType<ListView>().ToArray();
					layerPage.SelectMany(l => l.Items.Cast<ListViewItem>()).Single(i => i.Text == "CUT").Selected = true;
					Assert.Contains(label, layerPage.SelectMany(l => l.Items.Cast<ListViewItem>()).Select(i => i.Text));
				}
			}
			finally
			{
				Environment.CurrentDirectory = current;
			}
		}

		// Rectangles by -p and -s with a time limit: the window nests them, stops at the limit, writes the outputs,
		// and exits with code 1.
		[Fact]
		public void RectanglesAreNestedUntilTheTimeLimitAndTheOutputsWritten()
		{
			NestingSettings job = Job("-q", "-p", "200:100:6:A", "150:150:3:B", "-s", "600:400:2:S1", "-c", "2", "-o", this.PathOf("out.csv"), this.PathOf("out.nfb"));

			Run(job, () => false);

			Assert.Equal(1, Environment.ExitCode);
			string[] rows = File.ReadAllLines(this.PathOf("out.csv"));
			Assert.Equal(new[] { 6, 3 }, new[] { "\"A\"", "\"B\"" }.Select(name => rows.Count(r => r.Split(',')[2] == name)));
			Assert.True(new FileInfo(this.PathOf("out.nfb")).Length > 0);
		}

		// -m parts: the parts are written as one DXF each with data.csv and the project, and the window closes without
		// nesting.
		[Fact]
		public void PartsModeWritesEachPartAndTheProjectThenCloses()
		{
			File.WriteAllText(this.PathOf("parts.csv"), "type,quantity,value1,value2,name\n矩形,2,300,150,Panel\n圆形,1,50,,Disc\n");
			Directory.CreateDirectory(this.PathOf("out"));
			NestingSettings job = Job("-q", "-m", "parts", "-i", this.PathOf("parts.csv"), "-o", this.PathOf("out"));

			Run(job, () => false);

			Assert.Equal(new[] { "Disc.dxf", "Panel.dxf", "data.csv", "nestfab.nfb" }, Directory.GetFiles(this.PathOf("out")).Select(Path.GetFileName).OrderBy(n => n, StringComparer.Ordinal));
			Assert.Equal(0, Environment.ExitCode);
		}

		// Folder watch: an XML job dropped into the input folder is nested, its result written to the output folder
		// under its name, and the job deleted.
		[Fact]
		public void FolderWatchTurnsADroppedXmlJobIntoItsResult()
		{
			Directory.CreateDirectory(this.PathOf("in"));
			Directory.CreateDirectory(this.PathOf("out"));
			NestingSettings job = Job("-q", "-i", this.PathOf("in"), "-o", this.PathOf("out"));
			string result = Path.Combine(this.PathOf("out"), "order.xml");

			Run(job, () =>
			{
				if (!File.Exists(this.PathOf("job.xml")))
				{
					File.WriteAllText(this.PathOf("job.xml"), "<?xml version=\"1.0\"?><NorriTecData ID=\"Generic\" Version=\"1.0\">"
						+ "<Job Units=\"mm\" InitialSpacing=\"5\" MinSpacing=\"5\" EdgeSpacing=\"10\" StartNesting=\"true\" OfferDXFSave=\"false\" NestingTimeMaxSeconds=\"2\"><Metadata><Order>7</Order></Metadata></Job>"
						+ "<Sheets><Sheet Name=\"S1\" Quantity=\"1\" X=\"0\" Y=\"0\"><External><Line X1=\"0\" Y1=\"0\" X2=\"500\" Y2=\"0\"/><Line X1=\"500\" Y1=\"0\" X2=\"500\" Y2=\"300\"/><Line X1=\"500\" Y1=\"300\" X2=\"0\" Y2=\"300\"/><Line X1=\"0\" Y1=\"300\" X2=\"0\" Y2=\"0\"/></External></Sheet></Sheets>"
						+ "<Clusters><Cluster Name=\"A\" X=\"0\" Y=\"0\" Quantity=\"3\" CanMirror=\"false\"><Part Name=\"A\"><External><Line X1=\"0\" Y1=\"0\" X2=\"200\" Y2=\"0\"/><Line X1=\"200\" Y1=\"0\" X2=\"200\" Y2=\"100\"/><Line X1=\"200\" Y1=\"100\" X2=\"0\" Y2=\"100\"/><Line X1=\"0\" Y1=\"100\" X2=\"0\" Y2=\"0\"/></External></Part></Cluster></Clusters></NorriTecData>");
					File.Copy(this.PathOf("job.xml"), Path.Combine(this.PathOf("in"), "order.xml"));
				}
				return File.Exists(result) && !File.Exists(Path.Combine(this.PathOf("in"), "order.xml"));
			});

			string xml = File.ReadAllText(result);
			Assert.Contains("<Order>7</Order>", xml);
			Assert.Contains("PartsNested=\"3\"", xml);
		}
	}
}
