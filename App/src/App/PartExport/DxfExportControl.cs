/*
 * Shows a modal dialog for exporting a nest result to DXF, DWG, PDF, SVG or raster files, and then
 * drives the export. ShowExportDialog builds the form, which on Load fills its controls from
 * Settings.DXFExportOptions and, when a preview is shown, rebuilds DxfModel previews through
 * DxfExporter.BuildDxfModels after each relevant option change. When Export passes validation, the
 * chosen options are written back to Settings and the dialog closes with OK. ShowExportDialog then
 * reads the options through the public getters, asks for a file name unless a path was given,
 * confirms overwrites, and exports duplicated and possibly rescaled layouts through
 * DxfExporter.ExportToFiles. DxfExporter.IsImperial and DxfExporter.UsePolylines are static state
 * shared between the preview and the final export.
 */
using AtlasManaged;
using GlobalStatic;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using App.Geometry.Proximity;
using App.Geometry.References;
using Resources;
using App.Importing;
using WW.Cad.Model;

namespace App.PartExport
{
	internal sealed class DxfExportControl : Form
	{
		/// <summary>
		/// Nest result the preview and the layer list are built from.
		/// </summary>
		private Result nestResult;

		/// <summary>
		/// Zero-based index into previewModels of the model shown in viewControl1.
		/// </summary>
		private int previewIndex;

		/// <summary>
		/// When false, the loop-direction group stays hidden and both loop getters report
		/// clockwise.
		/// </summary>
		private bool loopDirectionEnabled;

		/// <summary>
		/// When true, Load presses Export itself so the dialog can close without user input.
		/// </summary>
		private bool autoExport;

		/// <summary>
		/// Models last built by UpdatePreview, one per preview page.
		/// </summary>
		private List<DxfModel> previewModels = new List<DxfModel>();

		private System.ComponentModel.IContainer components;

		private GroupBox groupBoxLayersList;

		/// <summary>
		/// Checked entries are what CheckedLayerNames returns, and PopulateLayers fills it.
		/// </summary>
		private CheckedListBox layersList;

		private GroupBox groupBoxOutputSheet;

		private Label label1;

		private CheckBox uiCheckBoxOutputSheets;

		private GroupBox groupBoxMultipleSheets;

		private TextBox editBoxSheetLayerName;

		private RadioButton uiRadioButtonMultipleToManyDXF;

		private RadioButton uiRadioButtonMultipleToSameDXF;

		private Button uiButtonExport;

		private Button uiButtonCancel;

		private GroupBox groupBoxExportUnits;

		private RadioButton radioButtonMillimeters;

		private RadioButton radioButtonInches;

		private GroupBox groupBox1;

		private TextBox textBoxNestedPartsLayerName;

		private Label label2;

		private CheckBox checkBoxAddLabels;

		private Panel panel1;

		private Panel panel2;

		private GroupBox groupBoxFilePreview;

		private ComboBox comboBoxNestOrientation;

		private Label label3;

		private ViewControl viewControl1;

		private Panel panel3;

		private Label labelCurrentView;

		private Button buttonNext;

		private Button buttonPrevious;

		private CheckBox checkBoxShowPreview;

		private GroupBox groupBox2;

		private Label label4;

		private ComboBox comboBoxPolylines;

		private CheckBox checkBoxExportAsBlocks;

		private CheckBox checkBoxPartsLayer;

		private GroupBox groupBox3;

		private ComboBox comboBoxDxfVersion;

		private GroupBox groupBoxLoopDirection;

		private Panel panel5;

		private ComboBox comboBoxInnerDirection;

		private Label labelInnerDirection;

		private Panel panel4;

		private ComboBox comboBoxOuterDirection;

		private Label labelOuterDirection;

		private CheckBox checkBoxAddNestStatistics;

		private CheckBox checkBoxExportNestsAsBlocks;

		private CheckBox checkBoxRemoveCommonEdges;

		/// <summary>
		/// Returns the paths from DxfExporter.ExportToFiles, or an empty array when the user
		/// cancels, declines an overwrite, or the export throws. A non-empty outputPath skips the
		/// save dialog, and without showOptions it also makes the form export by itself on Load.
		/// </summary>
		public static string[] ShowExportDialog(Result nestResult, IWin32Window owner, bool showLoopDirection = false, string outputPath = "", string defaultFileName = "", bool showOptions = false, bool extraOption = false)
		{
			// A null path is treated like an empty one, so it counts as not given.
			if (outputPath == null)
			{
				outputPath = "";
			}
			bool useGivenPath = outputPath != "";
			// Set before the form is built because UpdatePreview reads this static while the
			// dialog is open.
			DxfExporter.IsImperial = true;
			// autoExport is true only for a given path with showOptions false.
			DxfExportControl dxfExportControl = new DxfExportControl(nestResult, showLoopDirection, useGivenPath && !showOptions);
			dxfExportControl.StartPosition = FormStartPosition.CenterParent;
			// The Cancel button carries DialogResult.Cancel, so pressing it or Escape ends here
			// with no export.
			if (dxfExportControl.ShowDialog(owner) == DialogResult.Cancel)
			{
				string[] result = new string[0];
				return result;
			}
			string layerName = dxfExportControl.NestedPartsLayerName();
			bool addPartLabels = dxfExportControl.AddPartLabels();
			bool outputSheets = dxfExportControl.OutputSheets();
			string sheetLayerName = dxfExportControl.SheetLayerName();
			bool addNestStatistics = dxfExportControl.AddNestStatistics();
			bool multipleFiles = dxfExportControl.MultipleSheetsToManyFiles();
			double rotate = dxfExportControl.NestOrientation();
			DxfExporter.IsImperial = !dxfExportControl.UseInches();
			DxfExporter.UsePolylines = dxfExportControl.UsePolylines();
			bool exportAsBlocks = dxfExportControl.ExportAsBlocks();
			bool exportNestsAsBlocks = dxfExportControl.ExportNestsAsBlocks();
			bool outerClockwise = dxfExportControl.OuterLoopClockwise();
			bool innerClockwise = dxfExportControl.InnerLoopClockwise();
			bool removeCommonEdges = dxfExportControl.RemoveCommonEdges();
			// Loop winding is set on the passed result's own parts, before the duplicates are
			// taken at the copy loop below.
			foreach (LayeredSheet layout in nestResult.Layouts)
			{
				foreach (LayeredGeometry part in layout.Parts)
				{
					DxfExporter.OrientLoops(part, outerClockwise, innerClockwise);
				}
			}
			string version = dxfExportControl.DxfVersion();
			// With the parts-layer option off, an empty layer name is both appended to layerNames
			// and passed as the parts layer.
			if (!dxfExportControl.PartsLayerEnabled())
			{
				layerName = "";
			}
			// Checked layer names, with the parts layer name appended last.
			List<string> layerNames = dxfExportControl.CheckedLayerNames();
			layerNames.Add(layerName);
			SaveFileDialog saveFileDialog = new SaveFileDialog();
			// Overwrite prompts are turned off here because the code below asks on its own, and
			// for numbered files it checks every file name.
			saveFileDialog.OverwritePrompt = false;
			saveFileDialog.FileName = defaultFileName;
			saveFileDialog.Filter = "DXF File (*.dxf)|*.dxf|DWG File (*.dwg)|*.dwg|PDF File (*.pdf)|*.pdf|SVG File (*.svg)|*.svg|BMP Image (*.bmp)|*.bmp|TIFF Image (*.tif)|*.tif;*.tiff|PNG Image (*.png)|*.png|GIF Image (*.gif)|*.gif|JPG Image (*.jpg)|*.jpg";
			// With a given path the dialog is never shown, so FilterIndex keeps its default of 1
			// and the export is DXF.
			if (useGivenPath || saveFileDialog.ShowDialog() == DialogResult.OK)
			{
				string filename = string.Empty;
				try
				{
					if (useGivenPath)
					{
						filename = outputPath;
					}
					else
					{
						filename = saveFileDialog.FileName;
					}
					int count = nestResult.Layouts.Count;
					// Numbered names are only built when separate files were chosen and there is
					// more than one layout. One layout goes to the plain file name.
					if (multipleFiles && count > 1)
					{
						List<string> numberedFiles = new List<string>();
						// Builds names like out.dxf with three layouts into out_1.dxf, out_2.dxf
						// and out_3.dxf. A name without an extension gets an empty extension
						// removed, so out becomes out_1.
						for (int i = 1; i < count + 1; i++)
						{
							string numberedName = filename;
							int length = numberedName.Length;
							string extension = Path.GetExtension(filename);
							int length2 = extension.Length;
							numberedName = numberedName.Remove(length - length2, length2);
							numberedName = numberedName + "_" + i.ToString() + extension;
							numberedFiles.Add(numberedName);
						}
						// Lists every numbered file that already exists in one message, so the
						// user makes one yes or no choice for all of them.
						bool anyExists = false;
						string message = ExportMessages.GetFilesOverwrittenString() + ": " + Environment.NewLine;
						foreach (string path in numberedFiles)
						{
							if (File.Exists(path))
							{
								message = message + path + Environment.NewLine;
								anyExists = true;
							}
						}
						if (anyExists)
						{
							message = message + Environment.NewLine + Environment.NewLine + ExportMessages.GetOverwriteFilesString();
							if (MessageBox.Show(message, ExportMessages.GetSaveAsString(), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.No)
							{
								string[] result = new string[0];
								return result;
							}
						}
					}
					else if (File.Exists(filename) && MessageBox.Show(ExportMessages.GetFileString() + " " + filename + " " + ExportMessages.GetAlreadyExistsString() + "." + Environment.NewLine + ExportMessages.GetReplaceItString(), ExportMessages.GetSaveAsString(), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.No)
					{
						// The user chose not to replace the single existing file.
						string[] result = new string[0];
						return result;
					}
				}
				catch (Exception ex)
				{
					// An error while picking or checking names is only shown, and the code carries
					// on to the export below.
					MessageBox.Show("Error: " + ex.Message);
				}
				// Export works on duplicates, so common-edge removal and unit scaling below are
				// applied to the copies.
				List<LayeredSheet> sheets = new List<LayeredSheet>();
				foreach (LayeredSheet current in nestResult.Layouts)
				{
					sheets.Add(current.Duplicate());
				}
				if (removeCommonEdges)
				{
					foreach (LayeredSheet current2 in sheets)
					{
						// The 0.2 value is passed to NestGeometries as given.
						PartGeometryCleaner.NestGeometries(current2.Parts, 0.2);
					}
				}
				foreach (LayeredSheet current3 in sheets)
				{
					// Geometry is scaled from millimetres to inches, so 254 becomes 10.
					if (dxfExportControl.UseInches())
					{
						current3.Scale(1.0 / 25.4);
					}
				}
				// Wraps the scaled copies in a new Result. The untouched nestResult is also passed
				// to the exporter.
				Result result2 = new Result();
				result2.Layouts.AddRange(sheets);
				try
				{
					// FilterIndex is one-based and follows the order of the Filter string: 1 DXF,
					// 2 DWG, 3 PDF, 4 SVG, then BMP, TIFF, PNG, GIF and JPG.
					if (saveFileDialog.FilterIndex == 1)
					{
						return DxfExporter.ExportToFiles(filename, result2, nestResult, "dxf", layerNames, outputSheets, sheetLayerName, layerName, multipleFiles, dxfExportControl.UseInches(), addPartLabels, addNestStatistics, rotate, exportAsBlocks, version, exportNestsAsBlocks);
					}
					if (saveFileDialog.FilterIndex == 2)
					{
						// The version text is parsed back to the WW.Cad DxfVersion enum. A value
						// whose enum number is below 12 is swapped for Dxf13 before the DWG
						// export.
						if ((int)((WW.Cad.Model.DxfVersion)Enum.Parse(typeof(WW.Cad.Model.DxfVersion), version)) < 12)
						{
							version = "Dxf13";
							MessageBox.Show("Exporting to DWG is only available for AutoCAD R13 and later.  Exporting as R13 instead.");
						}
						return DxfExporter.ExportToFiles(filename, result2, nestResult, "dwg", layerNames, outputSheets, sheetLayerName, layerName, multipleFiles, dxfExportControl.UseInches(), addPartLabels, addNestStatistics, rotate, exportAsBlocks, version, exportNestsAsBlocks);
					}
					if (saveFileDialog.FilterIndex == 3)
					{
						// Non-CAD formats ignore the chosen version and nests-as-blocks, and pass
						// "Current" and false.
						return DxfExporter.ExportToFiles(filename, result2, nestResult, "pdf", layerNames, outputSheets, sheetLayerName, layerName, multipleFiles, dxfExportControl.UseInches(), addPartLabels, addNestStatistics, rotate, exportAsBlocks, "Current", false);
					}
					if (saveFileDialog.FilterIndex == 4)
					{
						return DxfExporter.ExportToFiles(filename, result2, nestResult, "svg", layerNames, outputSheets, sheetLayerName, layerName, multipleFiles, dxfExportControl.UseInches(), addPartLabels, addNestStatistics, rotate, exportAsBlocks, "Current", false);
					}
					if (saveFileDialog.FilterIndex == 5)
					{
						return DxfExporter.ExportToFiles(filename, result2, nestResult, "bmp", layerNames, outputSheets, sheetLayerName, layerName, multipleFiles, dxfExportControl.UseInches(), addPartLabels, addNestStatistics, rotate, exportAsBlocks, "Current", false);
					}
					if (saveFileDialog.FilterIndex == 6)
					{
						return DxfExporter.ExportToFiles(filename, result2, nestResult, "tif", layerNames, outputSheets, sheetLayerName, layerName, multipleFiles, dxfExportControl.UseInches(), addPartLabels, addNestStatistics, rotate, exportAsBlocks, "Current", false);
					}
					if (saveFileDialog.FilterIndex == 7)
					{
						return DxfExporter.ExportToFiles(filename, result2, nestResult, "png", layerNames, outputSheets, sheetLayerName, layerName, multipleFiles, dxfExportControl.UseInches(), addPartLabels, addNestStatistics, rotate, exportAsBlocks, "Current", false);
					}
					if (saveFileDialog.FilterIndex == 8)
					{
						return DxfExporter.ExportToFiles(filename, result2, nestResult, "gif", layerNames, outputSheets, sheetLayerName, layerName, multipleFiles, dxfExportControl.UseInches(), addPartLabels, addNestStatistics, rotate, exportAsBlocks, "Current", false);
					}
					if (saveFileDialog.FilterIndex == 9)
					{
						return DxfExporter.ExportToFiles(filename, result2, nestResult, "jpg", layerNames, outputSheets, sheetLayerName, layerName, multipleFiles, dxfExportControl.UseInches(), addPartLabels, addNestStatistics, rotate, exportAsBlocks, "Current", false);
					}
				}
				catch (Exception ex2)
				{
					// Shows the exception message and its inner exception message if there is one,
					// then falls through to return an empty array.
					MessageBox.Show("There was a problem exporting the file:" + Environment.NewLine + ex2.Message + Environment.NewLine + (ex2.InnerException != null ? ex2.InnerException.Message : ""));
				}
				return new string[0];
			}
			return new string[0];
		}

		public bool OutputSheets()
		{
			return this.uiCheckBoxOutputSheets.Checked;
		}

		public string NestedPartsLayerName()
		{
			return this.textBoxNestedPartsLayerName.Text;
		}

		public bool PartsLayerEnabled()
		{
			return this.checkBoxPartsLayer.Checked;
		}

		/// <summary>
		/// Maps the four orientation entries to radians. 90° becomes π/2 and 270° becomes 3π/2. Any
		/// other text gives 0.
		/// </summary>
		public double NestOrientation()
		{
			if (this.comboBoxNestOrientation.Text == "0°")
			{
				return 0.0;
			}
			if (this.comboBoxNestOrientation.Text == "90°")
			{
				return 1.5707963267948966;
			}
			if (this.comboBoxNestOrientation.Text == "180°")
			{
				return Math.PI;
			}
			if (this.comboBoxNestOrientation.Text == "270°")
			{
				return 4.71238898038469;
			}
			return 0.0;
		}

		public bool UsePolylines()
		{
			// True only when the polyline entry, the second item of comboBoxPolylines, is chosen.
			return this.comboBoxPolylines.Text == "多段线";
		}

		public string DxfVersion()
		{
			// Converts the displayed version text back to the enum name that Load turned into
			// display text.
			return Utility.ConvertStringToWoutString(this.comboBoxDxfVersion.Text);
		}

		public bool AddPartLabels()
		{
			return this.checkBoxAddLabels.Checked;
		}

		public string SheetLayerName()
		{
			return this.editBoxSheetLayerName.Text;
		}

		public bool AddNestStatistics()
		{
			return this.checkBoxAddNestStatistics.Checked;
		}

		public bool OuterLoopClockwise()
		{
			// Clockwise is forced when loop direction is disabled. Otherwise it is true only for
			// the first entry of the direction combo.
			return !this.loopDirectionEnabled || this.comboBoxOuterDirection.Text == "顺时针";
		}

		public bool InnerLoopClockwise()
		{
			return !this.loopDirectionEnabled || this.comboBoxInnerDirection.Text == "顺时针";
		}

		public bool UseInches()
		{
			return this.radioButtonInches.Checked;
		}

		public bool MultipleSheetsToManyFiles()
		{
			return this.uiRadioButtonMultipleToManyDXF.Checked;
		}

		public bool ExportAsBlocks()
		{
			return this.checkBoxExportAsBlocks.Checked;
		}

		public bool ExportNestsAsBlocks()
		{
			return this.checkBoxExportNestsAsBlocks.Checked;
		}

		public bool RemoveCommonEdges()
		{
			return this.checkBoxRemoveCommonEdges.Checked;
		}

		/// <summary>
		/// Casts each checked item to string, keeping list order. The list includes the "--Nested
		/// Parts--" entry when it is checked.
		/// </summary>
		public List<string> CheckedLayerNames()
		{
			List<string> list = new List<string>();
			foreach (object current in this.layersList.CheckedItems)
			{
				list.Add((string)current);
			}
			return list;
		}

		/// <summary>
		/// Fills the layer list in the constructor, but control values from Settings are applied
		/// only later, in Load.
		/// </summary>
		public DxfExportControl(Result nestResult, bool showLoopDirection = false, bool autoExport = false)
		{
			this.InitializeComponent();
			this.loopDirectionEnabled = showLoopDirection;
			this.nestResult = nestResult;
			this.PopulateLayers(nestResult);
			this.autoExport = autoExport;
		}

		/// <summary>
		/// Collects each distinct layer name across all layouts and parts in the order first met.
		/// They are listed after a leading "--Nested Parts--" entry, and every entry starts
		/// checked.
		/// </summary>
		private void PopulateLayers(Result nestResult)
		{
			List<string> list = new List<string>();
			this.layersList.Items.Clear();
			foreach (LayeredSheet current in nestResult.Layouts)
			{
				foreach (LayeredGeometry current2 in current.Parts)
				{
					foreach (Layer current3 in current2.Layers)
					{
						if (!list.Contains(current3.LayerName))
						{
							list.Add(current3.LayerName);
						}
					}
				}
			}
			this.layersList.Items.Add("--Nested Parts--", true);
			foreach (string text in list)
			{
				this.layersList.Items.Add(text, true);
			}
		}

		private void uiButtonExport_Click(object sender, EventArgs e)
		{
			// Settings are saved before validation, so they persist even if the dialog then stays
			// open for a correction.
			Settings.DXFExportOptions.PartsLayer = this.CleanLayerName(this.textBoxNestedPartsLayerName.Text, "PartsLayer");
			Settings.DXFExportOptions.NestOrientation = this.comboBoxNestOrientation.Text;
			Settings.DXFExportOptions.CompatibilityPolylines = this.comboBoxPolylines.Text;
			Settings.DXFExportOptions.AddPartLabels = this.checkBoxAddLabels.Checked;
			Settings.DXFExportOptions.OutputSheet = this.uiCheckBoxOutputSheets.Checked;
			Settings.DXFExportOptions.AddNestStats = this.checkBoxAddNestStatistics.Checked;
			Settings.DXFExportOptions.SheetLayer = this.CleanLayerName(this.editBoxSheetLayerName.Text, "SheetsLayer");
			Settings.DXFExportOptions.MultiFile = this.uiRadioButtonMultipleToManyDXF.Checked;
			Settings.DXFExportOptions.ShowPreview = this.checkBoxShowPreview.Checked;
			Settings.DXFExportOptions.OutputAsBlocks = this.checkBoxExportAsBlocks.Checked;
			Settings.DXFExportOptions.OutputNestsAsBlocks = this.checkBoxExportNestsAsBlocks.Checked;
			Settings.DXFExportOptions.RemoveCommonEdges = this.checkBoxRemoveCommonEdges.Checked;
			Settings.DXFExportOptions.OutputPartsLayer = this.checkBoxPartsLayer.Checked;
			// Stores the enum-form version name, which Load turns back into display text.
			Settings.DXFExportOptions.DxfVersion = Utility.ConvertStringToWoutString(this.comboBoxDxfVersion.Text);
			Settings.DXFExportOptions.OuterLoopClockwise = (this.comboBoxOuterDirection.Text == "顺时针");
			Settings.DXFExportOptions.InnerLoopClockwise = (this.comboBoxInnerDirection.Text == "顺时针");
			string text = "";
			// CleanLayerName swaps an empty name for its default, so these checks compare the
			// cleaned values.
			if (this.checkBoxPartsLayer.Checked && Settings.DXFExportOptions.PartsLayer == "")
			{
				text += "You must set the 'Parts Layer Name' when 'Parts on Single Layer' is selected.";
				text += Environment.NewLine;
			}
			if (this.uiCheckBoxOutputSheets.Checked && Settings.DXFExportOptions.SheetLayer == "")
			{
				text += "You must set the 'Sheets Layer Name' when 'Output Sheets' is selected.";
			}
			if (text != "")
			{
				MessageBox.Show(text, "Check Settings", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}
			// Closing with OK lets ShowExportDialog go on and read the options.
			base.DialogResult = DialogResult.OK;
			this.Close();
		}

		/// <summary>
		/// Controls are set from saved settings. A change may fire a handler that rebuilds the
		/// preview, so the preview can be rebuilt several times during Load.
		/// </summary>
		private void DxfExportControl_Load(object sender, EventArgs e)
		{
			if (this.loopDirectionEnabled)
			{
				this.groupBoxLoopDirection.Visible = true;
				if (Settings.DXFExportOptions.OuterLoopClockwise)
				{
					this.comboBoxOuterDirection.Text = "顺时针";
				}
				else
				{
					this.comboBoxOuterDirection.Text = "逆时针";
				}
				if (Settings.DXFExportOptions.InnerLoopClockwise)
				{
					this.comboBoxInnerDirection.Text = "顺时针";
				}
				else
				{
					this.comboBoxInnerDirection.Text = "逆时针";
				}
			}
			else
			{
				// When loop direction is hidden, both combos show the first (clockwise) entry,
				// matching what the getters return.
				this.comboBoxOuterDirection.Text = "顺时针";
				this.comboBoxInnerDirection.Text = "顺时针";
			}
			// Offers every DxfVersion enum name except Unknown and Current, converted to display
			// text.
			string[] names = Enum.GetNames(typeof(WW.Cad.Model.DxfVersion));
			for (int i = 0; i < names.Length; i++)
			{
				string text = names[i];
				if (text != "Unknown" && text != "Current")
				{
					string item = Utility.ConvertWoutStringToUserString(text);
					this.comboBoxDxfVersion.Items.Add(item);
				}
			}
			// The saved version is converted the same way so it matches an item in the list.
			this.comboBoxDxfVersion.SelectedItem = Utility.ConvertWoutStringToUserString(Settings.DXFExportOptions.DxfVersion);
			bool showPreview = Settings.DXFExportOptions.ShowPreview;
			// Sets the preview view's visibility and the checkbox from one saved value.
			this.checkBoxShowPreview.Checked = (this.viewControl1.Visible = showPreview);
			this.textBoxNestedPartsLayerName.Text = this.CleanLayerName(Settings.DXFExportOptions.PartsLayer, "PartsLayer");
			this.comboBoxNestOrientation.Text = Settings.DXFExportOptions.NestOrientation;
			this.comboBoxPolylines.Text = Settings.DXFExportOptions.CompatibilityPolylines;
			this.uiCheckBoxOutputSheets.Checked = Settings.DXFExportOptions.OutputSheet;
			if (!this.uiCheckBoxOutputSheets.Checked)
			{
				this.editBoxSheetLayerName.Enabled = false;
			}
			this.editBoxSheetLayerName.Text = this.CleanLayerName(Settings.DXFExportOptions.SheetLayer, "SheetsLayer");
			this.checkBoxAddNestStatistics.Checked = Settings.DXFExportOptions.AddNestStats;
			if (Settings.DXFExportOptions.MultiFile)
			{
				this.uiRadioButtonMultipleToManyDXF.Checked = true;
			}
			else
			{
				this.uiRadioButtonMultipleToSameDXF.Checked = true;
			}
			// Millimetres are chosen only when the application units are millimetres. Otherwise
			// the designer default of inches stays.
			if (UnitsHelper.UnitSystem.CurrentUnits == UnitsHelper.UnitSystem.UnitType.Millimeters)
			{
				this.radioButtonMillimeters.Checked = true;
				this.radioButtonInches.Checked = false;
			}
			this.checkBoxAddLabels.Checked = Settings.DXFExportOptions.AddPartLabels;
			this.checkBoxExportAsBlocks.Checked = Settings.DXFExportOptions.OutputAsBlocks;
			this.checkBoxExportNestsAsBlocks.Checked = Settings.DXFExportOptions.OutputNestsAsBlocks;
			this.checkBoxRemoveCommonEdges.Checked = Settings.DXFExportOptions.RemoveCommonEdges;
			this.checkBoxPartsLayer.Checked = Settings.DXFExportOptions.OutputPartsLayer;
			// Runs last so the automatic export reads the options loaded above. If validation
			// fails, the message shows and the dialog stays open.
			if (this.autoExport)
			{
				this.uiButtonExport_Click(this, new EventArgs());
			}
		}

		/// <summary>
		/// Trims the name and removes every space, falling back to defaultName when nothing is
		/// left. For example, " Cut Parts " becomes "CutParts" and "   " becomes the default.
		/// </summary>
		private string CleanLayerName(string name, string defaultName)
		{
			string result = name.Trim();
			result = result.Replace(" ", "");
			if (result.Length == 0)
			{
				result = defaultName;
			}
			return result;
		}

		/// <summary>
		/// The sheet layer name is editable only while sheets are output.
		/// </summary>
		private void uiCheckBoxOutputSheets_CheckedChanged(object sender, EventArgs e)
		{
			this.editBoxSheetLayerName.Enabled = this.uiCheckBoxOutputSheets.Checked;
			this.UpdatePreview();
		}

		private void uiButtonCancel_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		private void comboBoxNestOrientation_SelectedIndexChanged(object sender, EventArgs e)
		{
			this.UpdatePreview();
		}

		/// <summary>
		/// Does nothing while the preview is hidden. Otherwise it sets the static polyline flag,
		/// rebuilds all preview models from the current options, and shows the page at
		/// previewIndex.
		/// </summary>
		private void UpdatePreview()
		{
			if (!this.checkBoxShowPreview.Checked)
			{
				return;
			}
			DxfExporter.UsePolylines = this.UsePolylines();
			this.previewModels.Clear();
			this.previewModels = DxfExporter.BuildDxfModels(this.nestResult, this.nestResult, null, this.OutputSheets(), this.MultipleSheetsToManyFiles(), this.SheetLayerName(), this.NestedPartsLayerName(), this.AddPartLabels(), !DxfExporter.IsImperial, this.AddNestStatistics(), this.NestOrientation(), this.ExportAsBlocks(), this.DxfVersion(), this.ExportNestsAsBlocks());
			// A change that lowers the model count, such as going back to one file, resets an
			// index past the end to the first page. For example, index 2 with one model becomes 0.
			if (this.previewIndex > this.previewModels.Count - 1)
			{
				this.previewIndex = 0;
			}
			this.viewControl1.SetModel(this.previewModels[this.previewIndex]);
			this.viewControl1.Rebuild();
			// The navigation buttons are enabled only where a neighbouring page exists, which
			// keeps the handlers below inside the list. The label shows one-based paging, such as
			// "2 of 3".
			this.buttonPrevious.Enabled = (this.previewIndex != 0);
			this.buttonNext.Enabled = (this.previewIndex != this.previewModels.Count - 1);
			this.labelCurrentView.Text = (this.previewIndex + 1).ToString() + " of " + this.previewModels.Count.ToString();
		}

		private void checkBoxAddLabels_CheckedChanged(object sender, EventArgs e)
		{
			this.UpdatePreview();
		}

		private void uiRadioButtonMultipleToSameDXF_CheckedChanged(object sender, EventArgs e)
		{
			this.UpdatePreview();
		}

		/// <summary>
		/// Safe to decrement because the button is disabled on page 0.
		/// </summary>
		private void buttonPrevious_Click(object sender, EventArgs e)
		{
			this.previewIndex--;
			this.viewControl1.SetModel(this.previewModels[this.previewIndex]);
			this.viewControl1.Rebuild();
			this.buttonPrevious.Enabled = (this.previewIndex != 0);
			this.buttonNext.Enabled = (this.previewIndex != this.previewModels.Count - 1);
			this.labelCurrentView.Text = (this.previewIndex + 1).ToString() + " of " + this.previewModels.Count.ToString();
		}

		/// <summary>
		/// Safe to increment because the button is disabled on the last page.
		/// </summary>
		private void buttonNext_Click(object sender, EventArgs e)
		{
			this.previewIndex++;
			this.viewControl1.SetModel(this.previewModels[this.previewIndex]);
			this.viewControl1.Rebuild();
			this.buttonPrevious.Enabled = (this.previewIndex != 0);
			this.buttonNext.Enabled = (this.previewIndex != this.previewModels.Count - 1);
			this.labelCurrentView.Text = (this.previewIndex + 1).ToString() + " of " + this.previewModels.Count.ToString();
		}

		/// <summary>
		/// Showing the preview rebuilds it so it reflects options changed while it was hidden.
		/// Hiding it only hides the controls.
		/// </summary>
		private void checkBoxShowPreview_CheckedChanged(object sender, EventArgs e)
		{
			if (this.checkBoxShowPreview.Checked)
			{
				this.viewControl1.Visible = true;
				this.labelCurrentView.Visible = true;
				this.buttonPrevious.Visible = true;
				this.buttonNext.Visible = true;
				this.UpdatePreview();
				return;
			}
			this.viewControl1.Visible = false;
			this.labelCurrentView.Visible = false;
			this.buttonPrevious.Visible = false;
			this.buttonNext.Visible = false;
		}

		private void comboBoxPolylines_SelectedIndexChanged(object sender, EventArgs e)
		{
			this.UpdatePreview();
		}

		/// <summary>
		/// Export-as-blocks and remove-common-edges exclude each other. Each handler only clears
		/// the other box, so the handler it triggers does nothing more.
		/// </summary>
		private void checkBoxExportAsBlocks_CheckedChanged(object sender, EventArgs e)
		{
			if (this.checkBoxExportAsBlocks.Checked)
			{
				this.checkBoxRemoveCommonEdges.Checked = false;
			}
		}

		private void checkBoxRemoveCommonEdges_CheckedChanged(object sender, EventArgs e)
		{
			if (this.checkBoxRemoveCommonEdges.Checked)
			{
				this.checkBoxExportAsBlocks.Checked = false;
			}
		}

		/// <summary>
		/// The parts layer name can be edited only while parts go on a single layer.
		/// </summary>
		private void checkBoxPartsLayer_CheckedChanged(object sender, EventArgs e)
		{
			if (this.checkBoxPartsLayer.Checked)
			{
				this.textBoxNestedPartsLayerName.Enabled = true;
				return;
			}
			this.textBoxNestedPartsLayerName.Enabled = false;
		}

		private void checkBoxAddNestStatistics_CheckedChanged(object sender, EventArgs e)
		{
			this.UpdatePreview();
		}

		private void radioButtonInches_CheckedChanged(object sender, EventArgs e)
		{
			this.UpdatePreview();
		}

		/// <summary>
		/// Disposes the designer's component container, if any, before the base form.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout. Defaults include inches, a single output file, preview on, a disabled
		/// parts-layer name box, and hidden loop-direction and layer-list groups. The form has no
		/// control box, so it closes through Export, Cancel or Escape.
		/// </summary>
		private void InitializeComponent()
		{
			this.groupBoxLayersList = new GroupBox();
			this.layersList = new CheckedListBox();
			this.groupBoxOutputSheet = new GroupBox();
			this.editBoxSheetLayerName = new TextBox();
			this.label1 = new Label();
			this.uiCheckBoxOutputSheets = new CheckBox();
			this.groupBoxMultipleSheets = new GroupBox();
			this.uiRadioButtonMultipleToManyDXF = new RadioButton();
			this.uiRadioButtonMultipleToSameDXF = new RadioButton();
			this.uiButtonExport = new Button();
			this.uiButtonCancel = new Button();
			this.groupBoxExportUnits = new GroupBox();
			this.radioButtonMillimeters = new RadioButton();
			this.radioButtonInches = new RadioButton();
			this.groupBox1 = new GroupBox();
			this.checkBoxAddNestStatistics = new CheckBox();
			this.checkBoxPartsLayer = new CheckBox();
			this.comboBoxNestOrientation = new ComboBox();
			this.label3 = new Label();
			this.checkBoxAddLabels = new CheckBox();
			this.textBoxNestedPartsLayerName = new TextBox();
			this.label2 = new Label();
			this.panel1 = new Panel();
			this.groupBox3 = new GroupBox();
			this.comboBoxDxfVersion = new ComboBox();
			this.groupBoxLoopDirection = new GroupBox();
			this.panel5 = new Panel();
			this.comboBoxInnerDirection = new ComboBox();
			this.labelInnerDirection = new Label();
			this.panel4 = new Panel();
			this.comboBoxOuterDirection = new ComboBox();
			this.labelOuterDirection = new Label();
			this.groupBox2 = new GroupBox();
			this.checkBoxRemoveCommonEdges = new CheckBox();
			this.checkBoxExportNestsAsBlocks = new CheckBox();
			this.checkBoxExportAsBlocks = new CheckBox();
			this.label4 = new Label();
			this.comboBoxPolylines = new ComboBox();
			this.panel2 = new Panel();
			this.groupBoxFilePreview = new GroupBox();
			this.viewControl1 = new ViewControl();
			this.panel3 = new Panel();
			this.checkBoxShowPreview = new CheckBox();
			this.buttonPrevious = new Button();
			this.labelCurrentView = new Label();
			this.buttonNext = new Button();
			this.groupBoxLayersList.SuspendLayout();
			this.groupBoxOutputSheet.SuspendLayout();
			this.groupBoxMultipleSheets.SuspendLayout();
			this.groupBoxExportUnits.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.panel1.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.groupBoxLoopDirection.SuspendLayout();
			this.panel5.SuspendLayout();
			this.panel4.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.panel2.SuspendLayout();
			this.groupBoxFilePreview.SuspendLayout();
			this.panel3.SuspendLayout();
			base.SuspendLayout();
			this.groupBoxLayersList.Controls.Add(this.layersList);
			this.groupBoxLayersList.Location = new System.Drawing.Point(335, 17);
			this.groupBoxLayersList.Name = "groupBoxLayersList";
			this.groupBoxLayersList.Size = new System.Drawing.Size(171, 184);
			this.groupBoxLayersList.TabIndex = 0;
			this.groupBoxLayersList.TabStop = false;
			this.groupBoxLayersList.Text = "选择要导出的图层";
			this.groupBoxLayersList.Visible = false;
			this.layersList.BackColor = System.Drawing.Color.FromArgb(253, 253, 253);
			this.layersList.CheckOnClick = true;
			this.layersList.Dock = DockStyle.Fill;
			this.layersList.FormattingEnabled = true;
			this.layersList.Location = new System.Drawing.Point(3, 16);
			this.layersList.Name = "layersList";
			this.layersList.Size = new System.Drawing.Size(165, 165);
			this.layersList.TabIndex = 0;
			this.groupBoxOutputSheet.Controls.Add(this.editBoxSheetLayerName);
			this.groupBoxOutputSheet.Controls.Add(this.label1);
			this.groupBoxOutputSheet.Controls.Add(this.uiCheckBoxOutputSheets);
			this.groupBoxOutputSheet.Dock = DockStyle.Top;
			this.groupBoxOutputSheet.Location = new System.Drawing.Point(0, 133);
			this.groupBoxOutputSheet.Name = "groupBoxOutputSheet";
			this.groupBoxOutputSheet.Size = new System.Drawing.Size(237, 74);
			this.groupBoxOutputSheet.TabIndex = 1;
			this.groupBoxOutputSheet.TabStop = false;
			this.groupBoxOutputSheet.Text = "也输出板材？";
			this.editBoxSheetLayerName.Location = new System.Drawing.Point(134, 45);
			this.editBoxSheetLayerName.Name = "editBoxSheetLayerName";
			this.editBoxSheetLayerName.Size = new System.Drawing.Size(97, 20);
			this.editBoxSheetLayerName.TabIndex = 2;
			this.editBoxSheetLayerName.Text = "板材";
			this.label1.Location = new System.Drawing.Point(4, 48);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(126, 17);
			this.label1.TabIndex = 1;
			this.label1.Text = "板材图层名：";
			this.label1.TextAlign = System.Drawing.ContentAlignment.TopRight;
			this.uiCheckBoxOutputSheets.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.uiCheckBoxOutputSheets.Location = new System.Drawing.Point(13, 21);
			this.uiCheckBoxOutputSheets.Name = "uiCheckBoxOutputSheets";
			this.uiCheckBoxOutputSheets.Size = new System.Drawing.Size(135, 23);
			this.uiCheckBoxOutputSheets.TabIndex = 0;
			this.uiCheckBoxOutputSheets.Text = "是的，输出板材：";
			this.uiCheckBoxOutputSheets.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.uiCheckBoxOutputSheets.UseVisualStyleBackColor = true;
			this.uiCheckBoxOutputSheets.CheckedChanged += new EventHandler(this.uiCheckBoxOutputSheets_CheckedChanged);
			this.groupBoxMultipleSheets.Controls.Add(this.uiRadioButtonMultipleToManyDXF);
			this.groupBoxMultipleSheets.Controls.Add(this.uiRadioButtonMultipleToSameDXF);
			this.groupBoxMultipleSheets.Dock = DockStyle.Top;
			this.groupBoxMultipleSheets.Location = new System.Drawing.Point(0, 207);
			this.groupBoxMultipleSheets.Name = "groupBoxMultipleSheets";
			this.groupBoxMultipleSheets.Size = new System.Drawing.Size(237, 77);
			this.groupBoxMultipleSheets.TabIndex = 2;
			this.groupBoxMultipleSheets.TabStop = false;
			this.groupBoxMultipleSheets.Text = "多板材布局";
			this.uiRadioButtonMultipleToManyDXF.Location = new System.Drawing.Point(19, 43);
			this.uiRadioButtonMultipleToManyDXF.Name = "uiRadioButtonMultipleToManyDXF";
			this.uiRadioButtonMultipleToManyDXF.Size = new System.Drawing.Size(151, 25);
			this.uiRadioButtonMultipleToManyDXF.TabIndex = 1;
			this.uiRadioButtonMultipleToManyDXF.Text = "输出到多个文件";
			this.uiRadioButtonMultipleToManyDXF.UseVisualStyleBackColor = true;
			this.uiRadioButtonMultipleToSameDXF.Checked = true;
			this.uiRadioButtonMultipleToSameDXF.Location = new System.Drawing.Point(19, 20);
			this.uiRadioButtonMultipleToSameDXF.Name = "uiRadioButtonMultipleToSameDXF";
			this.uiRadioButtonMultipleToSameDXF.Size = new System.Drawing.Size(151, 25);
			this.uiRadioButtonMultipleToSameDXF.TabIndex = 0;
			this.uiRadioButtonMultipleToSameDXF.TabStop = true;
			this.uiRadioButtonMultipleToSameDXF.Text = "输出到单个文件";
			this.uiRadioButtonMultipleToSameDXF.UseVisualStyleBackColor = true;
			this.uiRadioButtonMultipleToSameDXF.CheckedChanged += new EventHandler(this.uiRadioButtonMultipleToSameDXF_CheckedChanged);
			this.uiButtonExport.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.uiButtonExport.Location = new System.Drawing.Point(638, 4);
			this.uiButtonExport.Name = "uiButtonExport";
			this.uiButtonExport.Size = new System.Drawing.Size(84, 23);
			this.uiButtonExport.TabIndex = 0;
			this.uiButtonExport.Text = "导出";
			this.uiButtonExport.UseVisualStyleBackColor = true;
			this.uiButtonExport.Click += new EventHandler(this.uiButtonExport_Click);
			this.uiButtonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.uiButtonCancel.DialogResult = DialogResult.Cancel;
			this.uiButtonCancel.Location = new System.Drawing.Point(728, 4);
			this.uiButtonCancel.Name = "uiButtonCancel";
			this.uiButtonCancel.Size = new System.Drawing.Size(84, 23);
			this.uiButtonCancel.TabIndex = 1;
			this.uiButtonCancel.Text = "取消";
			this.uiButtonCancel.UseVisualStyleBackColor = true;
			this.uiButtonCancel.Click += new EventHandler(this.uiButtonCancel_Click);
			this.groupBoxExportUnits.Controls.Add(this.radioButtonMillimeters);
			this.groupBoxExportUnits.Controls.Add(this.radioButtonInches);
			this.groupBoxExportUnits.Dock = DockStyle.Top;
			this.groupBoxExportUnits.Location = new System.Drawing.Point(0, 456);
			this.groupBoxExportUnits.Name = "groupBoxExportUnits";
			this.groupBoxExportUnits.Size = new System.Drawing.Size(237, 50);
			this.groupBoxExportUnits.TabIndex = 5;
			this.groupBoxExportUnits.TabStop = false;
			this.groupBoxExportUnits.Text = "导出单位";
			this.radioButtonMillimeters.Location = new System.Drawing.Point(126, 22);
			this.radioButtonMillimeters.Name = "radioButtonMillimeters";
			this.radioButtonMillimeters.Size = new System.Drawing.Size(85, 17);
			this.radioButtonMillimeters.TabIndex = 1;
			this.radioButtonMillimeters.Text = "毫米";
			this.radioButtonMillimeters.UseVisualStyleBackColor = true;
			this.radioButtonMillimeters.CheckedChanged += new EventHandler(this.radioButtonInches_CheckedChanged);
			this.radioButtonInches.Checked = true;
			this.radioButtonInches.Location = new System.Drawing.Point(30, 22);
			this.radioButtonInches.Name = "radioButtonInches";
			this.radioButtonInches.Size = new System.Drawing.Size(85, 17);
			this.radioButtonInches.TabIndex = 0;
			this.radioButtonInches.TabStop = true;
			this.radioButtonInches.Text = "英寸";
			this.radioButtonInches.UseVisualStyleBackColor = true;
			this.radioButtonInches.CheckedChanged += new EventHandler(this.radioButtonInches_CheckedChanged);
			this.groupBox1.Controls.Add(this.checkBoxAddNestStatistics);
			this.groupBox1.Controls.Add(this.checkBoxPartsLayer);
			this.groupBox1.Controls.Add(this.comboBoxNestOrientation);
			this.groupBox1.Controls.Add(this.label3);
			this.groupBox1.Controls.Add(this.checkBoxAddLabels);
			this.groupBox1.Controls.Add(this.textBoxNestedPartsLayerName);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Dock = DockStyle.Top;
			this.groupBox1.Location = new System.Drawing.Point(0, 0);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(237, 133);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "输出排版零件";
			this.checkBoxAddNestStatistics.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.checkBoxAddNestStatistics.Location = new System.Drawing.Point(11, 107);
			this.checkBoxAddNestStatistics.Name = "checkBoxAddNestStatistics";
			this.checkBoxAddNestStatistics.Size = new System.Drawing.Size(137, 21);
			this.checkBoxAddNestStatistics.TabIndex = 4;
			this.checkBoxAddNestStatistics.Text = "添加排版统计：";
			this.checkBoxAddNestStatistics.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.checkBoxAddNestStatistics.UseVisualStyleBackColor = true;
			this.checkBoxAddNestStatistics.CheckedChanged += new EventHandler(this.checkBoxAddNestStatistics_CheckedChanged);
			this.checkBoxPartsLayer.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.checkBoxPartsLayer.Location = new System.Drawing.Point(3, 18);
			this.checkBoxPartsLayer.Name = "checkBoxPartsLayer";
			this.checkBoxPartsLayer.Size = new System.Drawing.Size(145, 21);
			this.checkBoxPartsLayer.TabIndex = 0;
			this.checkBoxPartsLayer.Text = "单个图层上的零件：";
			this.checkBoxPartsLayer.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.checkBoxPartsLayer.UseVisualStyleBackColor = true;
			this.checkBoxPartsLayer.CheckedChanged += new EventHandler(this.checkBoxPartsLayer_CheckedChanged);
			this.comboBoxNestOrientation.DropDownStyle = ComboBoxStyle.DropDownList;
			this.comboBoxNestOrientation.FormattingEnabled = true;
			this.comboBoxNestOrientation.Items.AddRange(new object[]
			{
				"0°",
				"90°",
				"180°",
				"270°"
			});
			this.comboBoxNestOrientation.Location = new System.Drawing.Point(134, 63);
			this.comboBoxNestOrientation.Name = "comboBoxNestOrientation";
			this.comboBoxNestOrientation.Size = new System.Drawing.Size(60, 21);
			this.comboBoxNestOrientation.TabIndex = 2;
			this.comboBoxNestOrientation.SelectedIndexChanged += new EventHandler(this.comboBoxNestOrientation_SelectedIndexChanged);
			this.label3.Location = new System.Drawing.Point(12, 66);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(118, 17);
			this.label3.TabIndex = 4;
			this.label3.Text = "排版方向：";
			this.label3.TextAlign = System.Drawing.ContentAlignment.TopRight;
			this.checkBoxAddLabels.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.checkBoxAddLabels.Location = new System.Drawing.Point(11, 88);
			this.checkBoxAddLabels.Name = "checkBoxAddLabels";
			this.checkBoxAddLabels.Size = new System.Drawing.Size(137, 21);
			this.checkBoxAddLabels.TabIndex = 3;
			this.checkBoxAddLabels.Text = "添加零件标签：";
			this.checkBoxAddLabels.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.checkBoxAddLabels.UseVisualStyleBackColor = true;
			this.checkBoxAddLabels.CheckedChanged += new EventHandler(this.checkBoxAddLabels_CheckedChanged);
			this.textBoxNestedPartsLayerName.Enabled = false;
			this.textBoxNestedPartsLayerName.Location = new System.Drawing.Point(134, 39);
			this.textBoxNestedPartsLayerName.Name = "textBoxNestedPartsLayerName";
			this.textBoxNestedPartsLayerName.Size = new System.Drawing.Size(97, 20);
			this.textBoxNestedPartsLayerName.TabIndex = 1;
			this.textBoxNestedPartsLayerName.Text = "板材";
			this.label2.Location = new System.Drawing.Point(12, 42);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(118, 17);
			this.label2.TabIndex = 1;
			this.label2.Text = "零件图层名：";
			this.label2.TextAlign = System.Drawing.ContentAlignment.TopRight;
			this.panel1.Controls.Add(this.groupBox3);
			this.panel1.Controls.Add(this.groupBoxExportUnits);
			this.panel1.Controls.Add(this.groupBoxLoopDirection);
			this.panel1.Controls.Add(this.groupBox2);
			this.panel1.Controls.Add(this.groupBoxMultipleSheets);
			this.panel1.Controls.Add(this.groupBoxOutputSheet);
			this.panel1.Controls.Add(this.groupBox1);
			this.panel1.Dock = DockStyle.Left;
			this.panel1.Location = new System.Drawing.Point(10, 10);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(237, 572);
			this.panel1.TabIndex = 6;
			this.groupBox3.Controls.Add(this.comboBoxDxfVersion);
			this.groupBox3.Dock = DockStyle.Top;
			this.groupBox3.Location = new System.Drawing.Point(0, 506);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(237, 54);
			this.groupBox3.TabIndex = 6;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "Dxf版本";
			this.comboBoxDxfVersion.DropDownStyle = ComboBoxStyle.DropDownList;
			this.comboBoxDxfVersion.FormattingEnabled = true;
			this.comboBoxDxfVersion.Location = new System.Drawing.Point(16, 21);
			this.comboBoxDxfVersion.Name = "comboBoxDxfVersion";
			this.comboBoxDxfVersion.Size = new System.Drawing.Size(187, 21);
			this.comboBoxDxfVersion.TabIndex = 0;
			this.groupBoxLoopDirection.Controls.Add(this.panel5);
			this.groupBoxLoopDirection.Controls.Add(this.panel4);
			this.groupBoxLoopDirection.Dock = DockStyle.Top;
			this.groupBoxLoopDirection.Location = new System.Drawing.Point(0, 381);
			this.groupBoxLoopDirection.Name = "groupBoxLoopDirection";
			this.groupBoxLoopDirection.Size = new System.Drawing.Size(237, 75);
			this.groupBoxLoopDirection.TabIndex = 4;
			this.groupBoxLoopDirection.TabStop = false;
			this.groupBoxLoopDirection.Text = "循环方向";
			this.groupBoxLoopDirection.Visible = false;
			this.panel5.Controls.Add(this.comboBoxInnerDirection);
			this.panel5.Controls.Add(this.labelInnerDirection);
			this.panel5.Location = new System.Drawing.Point(7, 46);
			this.panel5.Name = "panel5";
			this.panel5.Size = new System.Drawing.Size(224, 26);
			this.panel5.TabIndex = 1;
			this.comboBoxInnerDirection.DropDownStyle = ComboBoxStyle.DropDownList;
			this.comboBoxInnerDirection.FormattingEnabled = true;
			this.comboBoxInnerDirection.Items.AddRange(new object[]
			{
				"顺时针",
				"逆时针"
			});
			this.comboBoxInnerDirection.Location = new System.Drawing.Point(72, 2);
			this.comboBoxInnerDirection.Name = "comboBoxInnerDirection";
			this.comboBoxInnerDirection.Size = new System.Drawing.Size(143, 21);
			this.comboBoxInnerDirection.TabIndex = 1;
			this.labelInnerDirection.Location = new System.Drawing.Point(6, 5);
			this.labelInnerDirection.Name = "labelInnerDirection";
			this.labelInnerDirection.Size = new System.Drawing.Size(60, 17);
			this.labelInnerDirection.TabIndex = 0;
			this.labelInnerDirection.Text = "内部：";
			this.labelInnerDirection.TextAlign = System.Drawing.ContentAlignment.TopRight;
			this.panel4.Controls.Add(this.comboBoxOuterDirection);
			this.panel4.Controls.Add(this.labelOuterDirection);
			this.panel4.Location = new System.Drawing.Point(7, 18);
			this.panel4.Name = "panel4";
			this.panel4.Size = new System.Drawing.Size(224, 28);
			this.panel4.TabIndex = 0;
			this.comboBoxOuterDirection.DropDownStyle = ComboBoxStyle.DropDownList;
			this.comboBoxOuterDirection.FormattingEnabled = true;
			this.comboBoxOuterDirection.Items.AddRange(new object[]
			{
				"顺时针",
				"逆时针"
			});
			this.comboBoxOuterDirection.Location = new System.Drawing.Point(72, 4);
			this.comboBoxOuterDirection.Name = "comboBoxOuterDirection";
			this.comboBoxOuterDirection.Size = new System.Drawing.Size(143, 21);
			this.comboBoxOuterDirection.TabIndex = 1;
			this.labelOuterDirection.Location = new System.Drawing.Point(6, 7);
			this.labelOuterDirection.Name = "labelOuterDirection";
			this.labelOuterDirection.Size = new System.Drawing.Size(60, 17);
			this.labelOuterDirection.TabIndex = 0;
			this.labelOuterDirection.Text = "外部：";
			this.labelOuterDirection.TextAlign = System.Drawing.ContentAlignment.TopRight;
			this.groupBox2.Controls.Add(this.checkBoxRemoveCommonEdges);
			this.groupBox2.Controls.Add(this.checkBoxExportNestsAsBlocks);
			this.groupBox2.Controls.Add(this.checkBoxExportAsBlocks);
			this.groupBox2.Controls.Add(this.label4);
			this.groupBox2.Controls.Add(this.comboBoxPolylines);
			this.groupBox2.Dock = DockStyle.Top;
			this.groupBox2.Location = new System.Drawing.Point(0, 284);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(237, 97);
			this.groupBox2.TabIndex = 3;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "兼容性选项";
			this.checkBoxRemoveCommonEdges.Location = new System.Drawing.Point(30, 76);
			this.checkBoxRemoveCommonEdges.Name = "checkBoxRemoveCommonEdges";
			this.checkBoxRemoveCommonEdges.Size = new System.Drawing.Size(199, 18);
			this.checkBoxRemoveCommonEdges.TabIndex = 4;
			this.checkBoxRemoveCommonEdges.Text = "删除公共边";
			this.checkBoxRemoveCommonEdges.UseVisualStyleBackColor = true;
			this.checkBoxRemoveCommonEdges.CheckedChanged += new EventHandler(this.checkBoxRemoveCommonEdges_CheckedChanged);
			this.checkBoxExportNestsAsBlocks.Location = new System.Drawing.Point(30, 59);
			this.checkBoxExportNestsAsBlocks.Name = "checkBoxExportNestsAsBlocks";
			this.checkBoxExportNestsAsBlocks.Size = new System.Drawing.Size(199, 18);
			this.checkBoxExportNestsAsBlocks.TabIndex = 3;
			this.checkBoxExportNestsAsBlocks.Text = "将排版导出为块";
			this.checkBoxExportNestsAsBlocks.UseVisualStyleBackColor = true;
			this.checkBoxExportAsBlocks.Location = new System.Drawing.Point(30, 42);
			this.checkBoxExportAsBlocks.Name = "checkBoxExportAsBlocks";
			this.checkBoxExportAsBlocks.Size = new System.Drawing.Size(199, 18);
			this.checkBoxExportAsBlocks.TabIndex = 2;
			this.checkBoxExportAsBlocks.Text = "将零件导出为块";
			this.checkBoxExportAsBlocks.UseVisualStyleBackColor = true;
			this.checkBoxExportAsBlocks.CheckedChanged += new EventHandler(this.checkBoxExportAsBlocks_CheckedChanged);
			this.label4.Location = new System.Drawing.Point(3, 22);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(95, 21);
			this.label4.TabIndex = 0;
			this.label4.Text = "导出时使用：";
			this.label4.TextAlign = System.Drawing.ContentAlignment.TopRight;
			this.comboBoxPolylines.DropDownStyle = ComboBoxStyle.DropDownList;
			this.comboBoxPolylines.FormattingEnabled = true;
			this.comboBoxPolylines.Items.AddRange(new object[]
			{
				"基本直线/圆弧",
				"多段线"
			});
			this.comboBoxPolylines.Location = new System.Drawing.Point(104, 19);
			this.comboBoxPolylines.Name = "comboBoxPolylines";
			this.comboBoxPolylines.Size = new System.Drawing.Size(120, 21);
			this.comboBoxPolylines.TabIndex = 1;
			this.comboBoxPolylines.SelectedIndexChanged += new EventHandler(this.comboBoxPolylines_SelectedIndexChanged);
			this.panel2.Controls.Add(this.uiButtonCancel);
			this.panel2.Controls.Add(this.uiButtonExport);
			this.panel2.Dock = DockStyle.Bottom;
			this.panel2.Location = new System.Drawing.Point(10, 582);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(819, 32);
			this.panel2.TabIndex = 7;
			this.groupBoxFilePreview.Controls.Add(this.viewControl1);
			this.groupBoxFilePreview.Controls.Add(this.panel3);
			this.groupBoxFilePreview.Dock = DockStyle.Fill;
			this.groupBoxFilePreview.Location = new System.Drawing.Point(247, 10);
			this.groupBoxFilePreview.Name = "groupBoxFilePreview";
			this.groupBoxFilePreview.Size = new System.Drawing.Size(582, 572);
			this.groupBoxFilePreview.TabIndex = 0;
			this.groupBoxFilePreview.TabStop = false;
			this.groupBoxFilePreview.Text = "预览";
			this.viewControl1.BackColor = System.Drawing.Color.Black;
			this.viewControl1.Dock = DockStyle.Fill;
			this.viewControl1.Location = new System.Drawing.Point(3, 16);
			this.viewControl1.SetModel(null);
			this.viewControl1.Name = "viewControl1";
			this.viewControl1.Size = new System.Drawing.Size(576, 528);
			this.viewControl1.TabIndex = 0;
			this.panel3.BackColor = System.Drawing.Color.DimGray;
			this.panel3.Controls.Add(this.checkBoxShowPreview);
			this.panel3.Controls.Add(this.buttonPrevious);
			this.panel3.Controls.Add(this.labelCurrentView);
			this.panel3.Controls.Add(this.buttonNext);
			this.panel3.Controls.Add(this.groupBoxLayersList);
			this.panel3.Dock = DockStyle.Bottom;
			this.panel3.Location = new System.Drawing.Point(3, 544);
			this.panel3.Name = "panel3";
			this.panel3.Padding = new System.Windows.Forms.Padding(10, 0, 5, 0);
			this.panel3.Size = new System.Drawing.Size(576, 25);
			this.panel3.TabIndex = 5;
			this.checkBoxShowPreview.Checked = true;
			this.checkBoxShowPreview.CheckState = CheckState.Checked;
			this.checkBoxShowPreview.Dock = DockStyle.Left;
			this.checkBoxShowPreview.ForeColor = System.Drawing.Color.White;
			this.checkBoxShowPreview.Location = new System.Drawing.Point(10, 0);
			this.checkBoxShowPreview.Name = "checkBoxShowPreview";
			this.checkBoxShowPreview.Size = new System.Drawing.Size(102, 25);
			this.checkBoxShowPreview.TabIndex = 0;
			this.checkBoxShowPreview.Text = "显示预览";
			this.checkBoxShowPreview.UseVisualStyleBackColor = true;
			this.checkBoxShowPreview.CheckedChanged += new EventHandler(this.checkBoxShowPreview_CheckedChanged);
			this.buttonPrevious.Dock = DockStyle.Right;
			this.buttonPrevious.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
			this.buttonPrevious.Location = new System.Drawing.Point(465, 0);
			this.buttonPrevious.Name = "buttonPrevious";
			this.buttonPrevious.Size = new System.Drawing.Size(25, 25);
			this.buttonPrevious.TabIndex = 1;
			this.buttonPrevious.Text = "<";
			this.buttonPrevious.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.buttonPrevious.UseVisualStyleBackColor = true;
			this.buttonPrevious.Click += new EventHandler(this.buttonPrevious_Click);
			this.labelCurrentView.BackColor = System.Drawing.Color.Transparent;
			this.labelCurrentView.Dock = DockStyle.Right;
			this.labelCurrentView.ForeColor = System.Drawing.Color.White;
			this.labelCurrentView.Location = new System.Drawing.Point(490, 0);
			this.labelCurrentView.Name = "labelCurrentView";
			this.labelCurrentView.Size = new System.Drawing.Size(56, 25);
			this.labelCurrentView.TabIndex = 2;
			this.labelCurrentView.Text = "1 of 4";
			this.labelCurrentView.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.buttonNext.Dock = DockStyle.Right;
			this.buttonNext.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
			this.buttonNext.Location = new System.Drawing.Point(546, 0);
			this.buttonNext.Name = "buttonNext";
			this.buttonNext.Size = new System.Drawing.Size(25, 25);
			this.buttonNext.TabIndex = 3;
			this.buttonNext.Text = ">";
			this.buttonNext.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.buttonNext.UseVisualStyleBackColor = true;
			this.buttonNext.Click += new EventHandler(this.buttonNext_Click);
			base.AcceptButton = this.uiButtonExport;
			this.AutoScaleMode = AutoScaleMode.None;
			base.CancelButton = this.uiButtonCancel;
			base.ClientSize = new System.Drawing.Size(839, 624);
			base.ControlBox = false;
			base.Controls.Add(this.groupBoxFilePreview);
			base.Controls.Add(this.panel1);
			base.Controls.Add(this.panel2);
			this.MinimumSize = new System.Drawing.Size(245, 403);
			base.Name = "DxfExportControl";
			base.Padding = new System.Windows.Forms.Padding(10);
			this.Text = "导出排版";
			base.Load += new EventHandler(this.DxfExportControl_Load);
			this.groupBoxLayersList.ResumeLayout(false);
			this.groupBoxOutputSheet.ResumeLayout(false);
			this.groupBoxOutputSheet.PerformLayout();
			this.groupBoxMultipleSheets.ResumeLayout(false);
			this.groupBoxExportUnits.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.panel1.ResumeLayout(false);
			this.groupBox3.ResumeLayout(false);
			this.groupBoxLoopDirection.ResumeLayout(false);
			this.panel5.ResumeLayout(false);
			this.panel4.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.groupBoxFilePreview.ResumeLayout(false);
			this.panel3.ResumeLayout(false);
			base.ResumeLayout(false);
		}
	}
}
