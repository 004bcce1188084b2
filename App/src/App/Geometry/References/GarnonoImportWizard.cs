/*
 * A three-page modal wizard for importing geometry. Page 0 picks the files, page 1 maps their
 * layers to import options, and page 2 shows the import report. Next first calls
 * ProcessCurrentPage, which moves data from one page control to the next. Leaving page 1 copies
 * the settings into the report control, then runs the import on a BackgroundWorker behind a
 * progress dialog. UpdatePage shows one page and sets the button states from currentPage. On the
 * last page Next saves settings and closes with OK, after which the caller reads LoadedGeometry.
 */
using ImportExport;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Janus.Windows.Common;
using Janus.Windows.EditControls;
using Janus.Windows.Ribbon;
using Resources;
using Comparers;
using Nesting.SheetAllocation;
using App.Grid;
using AngleSelection;
using CadLayerSelection;
using App.Geometry.Proximity;

namespace App.Geometry.References
{
	internal sealed class GarnonoImportWizard : Form
	{
		/// <summary>
		/// Index of the visible page, from 0 to pageCount - 1: 0 is file selection, 1 is layer
		/// mapping and 2 is the report.
		/// </summary>
		private int currentPage;

		private int pageCount = 3;

		private bool partsMode = true;

		/// <summary>
		/// Only the values (file paths) are used, and only on Load. The Guid keys are ignored, and
		/// the field may be null.
		/// </summary>
		private Dictionary<Guid, string> initialFiles = new Dictionary<Guid, string>();

		/// <summary>
		/// Holds the original Next caption so UpdatePage can put it back after the last page has
		/// swapped in the Finish caption.
		/// </summary>
		private string nextButtonText = "";

		private IContainer components;

		private UIGroupBox uiGroupBox1;

		private VisualStyleManager visualStyleManager;

		private OfficeFormAdorner officeFormAdorner;

		private UIButton uiButtonCancel;

		private UIButton uiButtonNext;

		private UIButton uiButtonPrev;

		private UIGroupBox uiGroupBox2;

		private GarnonoWizardSelectFiles garnonoWizardSelectFiles1;

		private GarnonoWizardMapLayers garnonoWizardMapLayers1;

		private GarnonoWizardReport garnonoWizardReport1;

		private UIButton uiButtonFinish;

		/// <summary>
		/// Stays empty until an import has completed and its results have been loaded into the
		/// report control.
		/// </summary>
		internal List<AtlasManaged.ImportedGeometryInfo> LoadedGeometry => garnonoWizardReport1.LoadedGeometry;

		public GarnonoImportWizard(bool isPartsMode, Dictionary<Guid, string> files = null)
		{
			InitializeComponent();
			// Both child pages get the mode here, before Load, so any files added in Load are
			// handled in the right mode.
			partsMode = isPartsMode;
			garnonoWizardMapLayers1.PartsMode = partsMode;
			garnonoWizardSelectFiles1.PartsMode = partsMode;
			initialFiles = files;
		}

		private void GarnonoImportWizard_Load(object sender, EventArgs e)
		{
			ThemeHelper.ApplyColourScheme(visualStyleManager, officeFormAdorner, this);
			if (partsMode)
			{
				base.Text = base.Text + " " + GeneralStrings.GarnonoImportWizard_Str_Parts_Mode;
			}
			else
			{
				base.Text = base.Text + " " + GeneralStrings.GarnonoImportWizard_Str_Sheets_Mode;
			}
			garnonoWizardSelectFiles1.FilesExist += OnFilesExist;
			garnonoWizardMapLayers1.LayersAdded += OnLayersAdded;
			// This must be captured before the first UpdatePage, which can overwrite the caption
			// with the Finish text.
			nextButtonText = uiButtonNext.Text;
			if (initialFiles != null)
			{
				List<string> fileList = (from path in initialFiles.Values
				select path).ToList();
				garnonoWizardSelectFiles1.AddFiles(fileList);
			}
			UpdatePage();
		}

		private void OnFilesExist(bool filesExist)
		{
			// Events from a page that is not current are ignored, so they cannot enable Next on
			// another page.
			if (currentPage == 0)
			{
				if (filesExist)
				{
					uiButtonNext.Enabled = true;
				}
				else
				{
					uiButtonNext.Enabled = false;
				}
			}
		}

		private void OnLayersAdded(bool layersAdded)
		{
			if (currentPage == 1)
			{
				if (layersAdded)
				{
					uiButtonNext.Enabled = true;
				}
				else
				{
					uiButtonNext.Enabled = false;
				}
			}
		}

		private void uiButtonPrev_Click(object sender, EventArgs e)
		{
			if (currentPage > 0)
			{
				currentPage--;
			}
			UpdatePage();
		}

		private void uiButtonNext_Click(object sender, EventArgs e)
		{
			if (!ProcessCurrentPage())
			{
				return;
			}
			// On the last page (index 2 when pageCount is 3) Next acts as Finish: it saves
			// settings and returns OK to the caller.
			if (currentPage == pageCount - 1)
			{
				Settings.PersistIni.PersistIniNow();
				base.DialogResult = DialogResult.OK;
				Close();
			}
			// For example, from page 1 a successful import moves to page 2. On page 2 the index
			// stays put, because the form is closing.
			if (currentPage < pageCount - 1)
			{
				currentPage++;
			}
			UpdatePage();
		}

		private void uiButtonCancel_Click(object sender, EventArgs e)
		{
			if (MessageBox.Show(GeneralStrings.GarnonoImportWizard_Str_Exit_Wizard_Text, GeneralStrings.GarnonoImportWizard_Str_Exit_Wizard_Title, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
			{
				base.DialogResult = DialogResult.Cancel;
				Close();
			}
		}

		private void UpdatePage()
		{
			if (currentPage == 0)
			{
				uiButtonPrev.Enabled = false;
			}
			else
			{
				uiButtonPrev.Enabled = true;
			}
			if (currentPage == pageCount - 1)
			{
				uiButtonNext.Text = uiButtonFinish.Text;
			}
			else
			{
				uiButtonNext.Text = nextButtonText;
			}
			switch (currentPage)
			{
			case 0:
				garnonoWizardSelectFiles1.Visible = true;
				garnonoWizardMapLayers1.Visible = false;
				garnonoWizardReport1.Visible = false;
				// Recomputed from the file list itself, so going back with Previous restores the
				// right state without waiting for an event.
				if (garnonoWizardSelectFiles1.GetFilePaths().Count > 0)
				{
					uiButtonNext.Enabled = true;
				}
				else
				{
					uiButtonNext.Enabled = false;
				}
				break;
			case 1:
				garnonoWizardSelectFiles1.Visible = false;
				garnonoWizardMapLayers1.Visible = true;
				garnonoWizardReport1.Visible = false;
				// Next stays disabled unless at least one layer is mapped to Profile. If every
				// layer is mapped to another option, the user cannot proceed.
				uiButtonNext.Enabled = false;
				foreach (ImportOption value in garnonoWizardMapLayers1.GetLayerTargets().Values)
				{
					if (value == ImportOption.Profile)
					{
						uiButtonNext.Enabled = true;
						break;
					}
				}
				break;
			case 2:
				garnonoWizardSelectFiles1.Visible = false;
				garnonoWizardMapLayers1.Visible = false;
				garnonoWizardReport1.Visible = true;
				break;
			}
		}

		private bool ProcessCurrentPage()
		{
			if (currentPage == 0)
			{
				List<Color> colours = new List<Color>();
				// The call fills colours through ref, and the mapping page then receives both the
				// layer map and those colours.
				Dictionary<string, List<string>> fileLayerDictionary = garnonoWizardSelectFiles1.GetLayerFileMap(ref colours);
				garnonoWizardMapLayers1.LoadLayers(fileLayerDictionary);
				garnonoWizardMapLayers1.SetColours(colours);
			}
			else if (currentPage == 1)
			{
				// Saved first, so that the layer targets and colours read below reflect the user's
				// latest edits.
				garnonoWizardMapLayers1.SaveLayers();
				// These values are set on the report control before the worker is created, because
				// ImportWorker_DoWork reads them from there on the worker thread.
				garnonoWizardReport1.IsMillimetres = garnonoWizardSelectFiles1.IsMillimetres;
				garnonoWizardReport1.KeepPartsTogether = garnonoWizardSelectFiles1.KeepPartsTogether;
				garnonoWizardReport1.RemoveDuplicates = garnonoWizardMapLayers1.RemoveDuplicates;
				garnonoWizardReport1.TrimLayers = garnonoWizardMapLayers1.TrimLayers;
				garnonoWizardReport1.SetFilePaths(garnonoWizardSelectFiles1.GetFilePaths());
				garnonoWizardReport1.SetLayerMappings(garnonoWizardMapLayers1.GetLayerTargets());
				garnonoWizardReport1.SetLayerColors(garnonoWizardMapLayers1.GetColours());
				BackgroundWorker backgroundWorker = new BackgroundWorker
				{
					WorkerSupportsCancellation = true
				};
				backgroundWorker.RunWorkerCompleted += ImportWorker_RunWorkerCompleted;
				backgroundWorker.DoWork += ImportWorker_DoWork;
				// The worker is handed to the progress window. ShowDialog blocks until that window
				// closes, and its DialogResult decides whether the wizard advances.
				ProgressBarWindow progressBarWindow = new ProgressBarWindow(backgroundWorker, "Please Wait ... Identifying Parts in Files");
				progressBarWindow.StartPosition = FormStartPosition.CenterParent;
				progressBarWindow.ShowDialog();
				// On cancel or a failed import the wizard stays on the mapping page, because
				// returning false skips the page increment.
				if (progressBarWindow.DialogResult != DialogResult.OK)
				{
					return false;
				}
			}
			return true;
		}

		private void ImportWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			// After a cancel or an error the report is left as it was, and LoadedGeometry is not
			// refreshed.
			if (e.Cancelled || e.Error != null)
			{
				return;
			}
			List<ImportExport.Importer.ImportResult> result = (List<ImportExport.Importer.ImportResult>)e.Result;
			garnonoWizardReport1.LoadImportResults(result);
			garnonoWizardReport1.SelectFirstSucceededNode();
		}

		private void ImportWorker_DoWork(object sender, DoWorkEventArgs e)
		{
			// The worker argument is expected to be the BackgroundWorker itself, which is passed
			// on to the importer.
			BackgroundWorker backgroundWorker = (BackgroundWorker)e.Argument;
			List<ImportExport.Importer.ImportResult> value = ImportExport.Importer.ImportFiles(garnonoWizardReport1.Files, garnonoWizardReport1.LayerMappings, garnonoWizardReport1.IsMillimetres, garnonoWizardReport1.KeepPartsTogether, garnonoWizardReport1.RemoveDuplicates, garnonoWizardReport1.TrimLayers, backgroundWorker, null);
			e.Result = value;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GarnonoImportWizard));
			Janus.Windows.Common.JanusColorScheme janusColorScheme = new Janus.Windows.Common.JanusColorScheme();
			Janus.Windows.Common.JanusColorScheme janusColorScheme2 = new Janus.Windows.Common.JanusColorScheme();
			Janus.Windows.Common.JanusColorScheme janusColorScheme3 = new Janus.Windows.Common.JanusColorScheme();
			uiGroupBox1 = new Janus.Windows.EditControls.UIGroupBox();
			uiButtonFinish = new Janus.Windows.EditControls.UIButton();
			visualStyleManager = new Janus.Windows.Common.VisualStyleManager(components);
			uiGroupBox2 = new Janus.Windows.EditControls.UIGroupBox();
			garnonoWizardReport1 = new CadLayerSelection.GarnonoWizardReport();
			garnonoWizardMapLayers1 = new App.Grid.GarnonoWizardMapLayers();
			garnonoWizardSelectFiles1 = new AngleSelection.GarnonoWizardSelectFiles();
			uiButtonCancel = new Janus.Windows.EditControls.UIButton();
			uiButtonNext = new Janus.Windows.EditControls.UIButton();
			uiButtonPrev = new Janus.Windows.EditControls.UIButton();
			officeFormAdorner = new Janus.Windows.Ribbon.OfficeFormAdorner(components);
			((System.ComponentModel.ISupportInitialize)uiGroupBox1).BeginInit();
			uiGroupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)uiGroupBox2).BeginInit();
			uiGroupBox2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)officeFormAdorner).BeginInit();
			SuspendLayout();
			uiGroupBox1.BackgroundStyle = Janus.Windows.EditControls.BackgroundStyle.Panel;
			uiGroupBox1.Controls.Add(uiButtonFinish);
			uiGroupBox1.Controls.Add(uiGroupBox2);
			uiGroupBox1.Controls.Add(uiButtonCancel);
			uiGroupBox1.Controls.Add(uiButtonNext);
			uiGroupBox1.Controls.Add(uiButtonPrev);
			resources.ApplyResources(uiGroupBox1, "uiGroupBox1");
			uiGroupBox1.FrameStyle = Janus.Windows.EditControls.FrameStyle.None;
			uiGroupBox1.Name = "uiGroupBox1";
			uiGroupBox1.Office2007ColorScheme = Janus.Windows.UI.Office2007ColorScheme.Blue;
			uiGroupBox1.VisualStyle = Janus.Windows.UI.Dock.PanelVisualStyle.Office2007;
			uiGroupBox1.VisualStyleManager = visualStyleManager;
			resources.ApplyResources(uiButtonFinish, "uiButtonFinish");
			uiButtonFinish.Name = "uiButtonFinish";
			uiButtonFinish.Office2007ColorScheme = Janus.Windows.UI.Office2007ColorScheme.Blue;
			uiButtonFinish.VisualStyleManager = visualStyleManager;
			janusColorScheme.HighlightTextColor = System.Drawing.SystemColors.HighlightText;
			janusColorScheme.Name = "Blue";
			janusColorScheme.Office2007ColorScheme = Janus.Windows.Common.Office2007ColorScheme.Blue;
			janusColorScheme.Office2007CustomColor = System.Drawing.Color.Empty;
			janusColorScheme.VisualStyle = Janus.Windows.Common.VisualStyle.Office2007;
			janusColorScheme2.HighlightTextColor = System.Drawing.SystemColors.HighlightText;
			janusColorScheme2.Name = "Silver";
			janusColorScheme2.Office2007ColorScheme = Janus.Windows.Common.Office2007ColorScheme.Silver;
			janusColorScheme2.Office2007CustomColor = System.Drawing.Color.Empty;
			janusColorScheme2.VisualStyle = Janus.Windows.Common.VisualStyle.Office2007;
			janusColorScheme3.HighlightTextColor = System.Drawing.SystemColors.HighlightText;
			janusColorScheme3.Name = "Black";
			janusColorScheme3.Office2007ColorScheme = Janus.Windows.Common.Office2007ColorScheme.Black;
			janusColorScheme3.Office2007CustomColor = System.Drawing.Color.Empty;
			janusColorScheme3.VisualStyle = Janus.Windows.Common.VisualStyle.Office2007;
			visualStyleManager.ColorSchemes.Add(janusColorScheme);
			visualStyleManager.ColorSchemes.Add(janusColorScheme2);
			visualStyleManager.ColorSchemes.Add(janusColorScheme3);
			visualStyleManager.DefaultColorScheme = "Blue";
			uiGroupBox2.BackColor = System.Drawing.Color.Transparent;
			uiGroupBox2.Controls.Add(garnonoWizardReport1);
			uiGroupBox2.Controls.Add(garnonoWizardMapLayers1);
			uiGroupBox2.Controls.Add(garnonoWizardSelectFiles1);
			uiGroupBox2.FrameStyle = Janus.Windows.EditControls.FrameStyle.None;
			resources.ApplyResources(uiGroupBox2, "uiGroupBox2");
			uiGroupBox2.Name = "uiGroupBox2";
			uiGroupBox2.VisualStyle = Janus.Windows.UI.Dock.PanelVisualStyle.Office2007;
			resources.ApplyResources(garnonoWizardReport1, "garnonoWizardReport1");
			garnonoWizardReport1.Name = "garnonoWizardReport1";
			resources.ApplyResources(garnonoWizardMapLayers1, "garnonoWizardMapLayers1");
			garnonoWizardMapLayers1.Name = "garnonoWizardMapLayers1";
			resources.ApplyResources(garnonoWizardSelectFiles1, "garnonoWizardSelectFiles1");
			garnonoWizardSelectFiles1.Name = "garnonoWizardSelectFiles1";
			resources.ApplyResources(uiButtonCancel, "uiButtonCancel");
			uiButtonCancel.Name = "uiButtonCancel";
			uiButtonCancel.Office2007ColorScheme = Janus.Windows.UI.Office2007ColorScheme.Blue;
			uiButtonCancel.VisualStyleManager = visualStyleManager;
			uiButtonCancel.Click += new System.EventHandler(uiButtonCancel_Click);
			resources.ApplyResources(uiButtonNext, "uiButtonNext");
			uiButtonNext.Name = "uiButtonNext";
			uiButtonNext.Office2007ColorScheme = Janus.Windows.UI.Office2007ColorScheme.Blue;
			uiButtonNext.VisualStyleManager = visualStyleManager;
			uiButtonNext.Click += new System.EventHandler(uiButtonNext_Click);
			resources.ApplyResources(uiButtonPrev, "uiButtonPrev");
			uiButtonPrev.Name = "uiButtonPrev";
			uiButtonPrev.Office2007ColorScheme = Janus.Windows.UI.Office2007ColorScheme.Blue;
			uiButtonPrev.VisualStyleManager = visualStyleManager;
			uiButtonPrev.Click += new System.EventHandler(uiButtonPrev_Click);
			officeFormAdorner.Form = this;
			officeFormAdorner.Office2007CustomColor = System.Drawing.Color.Empty;
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			resources.ApplyResources(this, "$this");
			ControlBox = false;
			Controls.Add(uiGroupBox1);
			Name = "GarnonoImportWizard";
			Load += new System.EventHandler(GarnonoImportWizard_Load);
			((System.ComponentModel.ISupportInitialize)uiGroupBox1).EndInit();
			uiGroupBox1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)uiGroupBox2).EndInit();
			uiGroupBox2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)officeFormAdorner).EndInit();
			ResumeLayout(false);
		}
	}
}
