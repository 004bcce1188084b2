/*
 * Shows a modal dialog of DXF export options and hands them back to the caller. LoadLayers fills a
 * checked list with each distinct layer name from a result's layouts. On load, the controls are
 * set from Settings.DXFExportOptions. Export writes the sheet, file and unit choices back to those
 * settings and persists them at once. The caller reads the read-only properties, which return the
 * live control state, after the dialog closes.
 */
using AtlasManaged;
using App.Geometry.Proximity;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.Common;
using Janus.Windows.EditControls;
using Janus.Windows.GridEX.EditControls;
using Janus.Windows.Ribbon;
using Janus.Windows.UI.Dock;

namespace AngleDialogs
{
	internal sealed class ExportLayoutOptions : Form
	{
		private IContainer components;

		private OfficeFormAdorner officeFormAdorner;

		private VisualStyleManager visualStyleManager;

		private UIGroupBox uiGroupBox1;

		private UICheckBox uiCheckBoxOutputSheets;

		private UIButton uiButtonCancel;

		private UIButton uiButtonExport;

		private UIGroupBox uiGroupBoxMultiSheet;

		private UIRadioButton uiRadioButtonMultipleToManyDXF;

		private UIRadioButton uiRadioButtonMultipleToSameDXF;

		private UIGroupBox uiGroupBoxChooseLayers;

		private CheckedListBox layersList;

		private UIGroupBox uiGroupBoxSheetLayer;

		private EditBox editBoxSheetLayerName;

		private Label labelSheetLayerName;

		private UIGroupBox uiGroupBoxUnits;

		private UIRadioButton uiRadioButtonUnitsIN;

		private UIRadioButton uiRadioButtonUnitsMM;

		/// <summary>
		/// Each of these properties reads its control directly, so it holds valid values only while
		/// the form is not disposed.
		/// </summary>
		public bool OutputSheets
		{
			get
			{
				return uiCheckBoxOutputSheets.Checked;
			}
		}

		public string SheetLayerName
		{
			get
			{
				return editBoxSheetLayerName.Text;
			}
		}

		public bool MultipleFiles
		{
			get
			{
				return uiRadioButtonMultipleToManyDXF.Checked;
			}
		}

		public bool MetricUnits
		{
			get
			{
				return uiRadioButtonUnitsMM.Checked;
			}
		}

		/// <summary>
		/// Returns the checked list entries in list order, which can include the "--Nested Parts--"
		/// entry. The settings never store this selection.
		/// </summary>
		public List<string> ActiveLayers
		{
			get
			{
				List<string> list = new List<string>();
				IEnumerator enumerator = this.layersList.CheckedItems.GetEnumerator();
				while (enumerator.MoveNext())
				{
					string item = (string)enumerator.Current;
					list.Add(item);
				}
				return list;
			}
		}

		public ExportLayoutOptions()
		{
			this.InitializeComponent();
		}

		private void layersList_ItemCheck(object sender, ItemCheckEventArgs e)
		{
			string text = (string)this.layersList.Items[e.Index];
		}

		/// <summary>
		/// Clears the list first, so repeated calls do not duplicate entries. Names are kept in
		/// first-seen order with duplicates dropped. For example, parts with layers A,B and B,C
		/// give "--Nested Parts--", A, B, C, all checked.
		/// </summary>
		public void LoadLayers(Result result)
		{
			List<string> list = new List<string>();
			layersList.Items.Clear();
			checked
			{
				foreach (LayeredSheet layeredSheet in result.Layouts)
				{
					foreach (LayeredGeometry layeredGeometry in layeredSheet.Parts)
					{
						foreach (Layer layer in layeredGeometry.Layers)
						{
							if (!list.Contains(layer.LayerName))
							{
								list.Add(layer.LayerName);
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
		}

		/// <summary>
		/// Only this path saves settings. Because Cancel has DialogResult.Cancel, the settings stay
		/// unchanged, and the designer's DialogResult.OK on this button tells the caller to export.
		/// </summary>
		private void uiButtonExport_Click(object sender, EventArgs e)
		{
			Settings.DXFExportOptions.OutputSheet = this.uiCheckBoxOutputSheets.Checked;
			Settings.DXFExportOptions.SheetLayer = this.editBoxSheetLayerName.Text;
			Settings.DXFExportOptions.MultiFile = this.uiRadioButtonMultipleToManyDXF.Checked;
			Settings.DXFExportOptions.MetricUnits = this.uiRadioButtonUnitsMM.Checked;
			Settings.PersistIni.PersistIniNow();
			this.Close();
		}

		private void ExportLayoutOptions_Load(object sender, EventArgs e)
		{
			checked
			{
				// Skips the theme and settings work when the form is hosted in the designer.
				if (base.DesignMode)
				{
					return;
				}
				ThemeHelper.ApplyColourScheme(this.visualStyleManager, this.officeFormAdorner, this);
				this.uiCheckBoxOutputSheets.Checked = Settings.DXFExportOptions.OutputSheet;
				// Disables the name box directly so it matches an unchecked box, whether or not a
				// change event fired.
				if (!this.uiCheckBoxOutputSheets.Checked)
				{
					this.editBoxSheetLayerName.Enabled = false;
				}
				this.editBoxSheetLayerName.Text = Settings.DXFExportOptions.SheetLayer;
				if (Settings.DXFExportOptions.MultiFile)
				{
					this.uiRadioButtonMultipleToManyDXF.Checked = true;
				}
				else
				{
					this.uiRadioButtonMultipleToSameDXF.Checked = true;
				}
				if (Settings.DXFExportOptions.MetricUnits)
				{
					this.uiRadioButtonUnitsMM.Checked = true;
				}
				else
				{
					this.uiRadioButtonUnitsIN.Checked = true;
				}
			}
		}

		/// <summary>
		/// Keeps the layer name box editable only while sheets are to be output.
		/// </summary>
		private void uiCheckBoxOutputSheets_CheckedChanged(object sender, EventArgs e)
		{
			editBoxSheetLayerName.Enabled = uiCheckBoxOutputSheets.Checked;
		}

		protected override void Dispose(bool disposing)
		{
			checked
			{
				if (disposing && this.components != null)
				{
					this.components.Dispose();
				}
				base.Dispose(disposing);
			}
		}

		/// <summary>
		/// The designer defaults of millimetres and a single file are overridden by the Load
		/// handler from the saved settings.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			Janus.Windows.Common.JanusColorScheme janusColorScheme = new Janus.Windows.Common.JanusColorScheme();
			Janus.Windows.Common.JanusColorScheme janusColorScheme2 = new Janus.Windows.Common.JanusColorScheme();
			Janus.Windows.Common.JanusColorScheme janusColorScheme3 = new Janus.Windows.Common.JanusColorScheme();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExportLayoutOptions));
			this.officeFormAdorner = new Janus.Windows.Ribbon.OfficeFormAdorner(this.components);
			this.visualStyleManager = new Janus.Windows.Common.VisualStyleManager(this.components);
			this.uiGroupBox1 = new Janus.Windows.EditControls.UIGroupBox();
			this.uiGroupBoxUnits = new Janus.Windows.EditControls.UIGroupBox();
			this.uiRadioButtonUnitsIN = new Janus.Windows.EditControls.UIRadioButton();
			this.uiRadioButtonUnitsMM = new Janus.Windows.EditControls.UIRadioButton();
			this.uiGroupBoxSheetLayer = new Janus.Windows.EditControls.UIGroupBox();
			this.labelSheetLayerName = new System.Windows.Forms.Label();
			this.uiCheckBoxOutputSheets = new Janus.Windows.EditControls.UICheckBox();
			this.editBoxSheetLayerName = new Janus.Windows.GridEX.EditControls.EditBox();
			this.uiGroupBoxMultiSheet = new Janus.Windows.EditControls.UIGroupBox();
			this.uiRadioButtonMultipleToManyDXF = new Janus.Windows.EditControls.UIRadioButton();
			this.uiRadioButtonMultipleToSameDXF = new Janus.Windows.EditControls.UIRadioButton();
			this.uiGroupBoxChooseLayers = new Janus.Windows.EditControls.UIGroupBox();
			this.layersList = new System.Windows.Forms.CheckedListBox();
			this.uiButtonCancel = new Janus.Windows.EditControls.UIButton();
			this.uiButtonExport = new Janus.Windows.EditControls.UIButton();
			((System.ComponentModel.ISupportInitialize)this.officeFormAdorner).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.uiGroupBox1).BeginInit();
			this.uiGroupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)this.uiGroupBoxUnits).BeginInit();
			this.uiGroupBoxUnits.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)this.uiGroupBoxSheetLayer).BeginInit();
			this.uiGroupBoxSheetLayer.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)this.uiGroupBoxMultiSheet).BeginInit();
			this.uiGroupBoxMultiSheet.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)this.uiGroupBoxChooseLayers).BeginInit();
			this.uiGroupBoxChooseLayers.SuspendLayout();
			base.SuspendLayout();
			this.officeFormAdorner.Form = this;
			this.officeFormAdorner.Office2007CustomColor = System.Drawing.Color.Empty;
			janusColorScheme.HighlightTextColor = System.Drawing.SystemColors.HighlightText;
			janusColorScheme.Name = "Blue";
			janusColorScheme.Office2007ColorScheme = Janus.Windows.Common.Office2007ColorScheme.Blue;
			janusColorScheme.Office2007CustomColor = System.Drawing.Color.Empty;
			janusColorScheme.VisualStyle = Janus.Windows.Common.VisualStyle.Office2010;
			janusColorScheme2.HighlightTextColor = System.Drawing.SystemColors.HighlightText;
			janusColorScheme2.Name = "Silver";
			janusColorScheme2.Office2007ColorScheme = Janus.Windows.Common.Office2007ColorScheme.Silver;
			janusColorScheme2.Office2007CustomColor = System.Drawing.Color.Empty;
			janusColorScheme2.VisualStyle = Janus.Windows.Common.VisualStyle.Office2010;
			janusColorScheme3.HighlightTextColor = System.Drawing.SystemColors.HighlightText;
			janusColorScheme3.Name = "Black";
			janusColorScheme3.Office2007ColorScheme = Janus.Windows.Common.Office2007ColorScheme.Black;
			janusColorScheme3.Office2007CustomColor = System.Drawing.Color.Empty;
			janusColorScheme3.VisualStyle = Janus.Windows.Common.VisualStyle.Office2010;
			this.visualStyleManager.ColorSchemes.Add(janusColorScheme);
			this.visualStyleManager.ColorSchemes.Add(janusColorScheme2);
			this.visualStyleManager.ColorSchemes.Add(janusColorScheme3);
			this.visualStyleManager.DefaultColorScheme = "Blue";
			this.uiGroupBox1.BackgroundStyle = Janus.Windows.EditControls.BackgroundStyle.Panel;
			this.uiGroupBox1.Controls.Add(this.uiGroupBoxUnits);
			this.uiGroupBox1.Controls.Add(this.uiGroupBoxSheetLayer);
			this.uiGroupBox1.Controls.Add(this.uiGroupBoxMultiSheet);
			this.uiGroupBox1.Controls.Add(this.uiGroupBoxChooseLayers);
			this.uiGroupBox1.Controls.Add(this.uiButtonCancel);
			this.uiGroupBox1.Controls.Add(this.uiButtonExport);
			resources.ApplyResources(this.uiGroupBox1, "uiGroupBox1");
			this.uiGroupBox1.FrameStyle = Janus.Windows.EditControls.FrameStyle.None;
			this.uiGroupBox1.Name = "uiGroupBox1";
			this.uiGroupBox1.Office2007ColorScheme = Janus.Windows.UI.Office2007ColorScheme.Blue;
			this.uiGroupBox1.VisualStyle = Janus.Windows.UI.Dock.PanelVisualStyle.Office2003;
			this.uiGroupBox1.VisualStyleManager = this.visualStyleManager;
			this.uiGroupBoxUnits.BackColor = System.Drawing.Color.Transparent;
			this.uiGroupBoxUnits.Controls.Add(this.uiRadioButtonUnitsIN);
			this.uiGroupBoxUnits.Controls.Add(this.uiRadioButtonUnitsMM);
			resources.ApplyResources(this.uiGroupBoxUnits, "uiGroupBoxUnits");
			this.uiGroupBoxUnits.Name = "uiGroupBoxUnits";
			this.uiGroupBoxUnits.Office2007ColorScheme = Janus.Windows.UI.Office2007ColorScheme.Blue;
			this.uiGroupBoxUnits.VisualStyle = Janus.Windows.UI.Dock.PanelVisualStyle.Office2003;
			this.uiGroupBoxUnits.VisualStyleManager = this.visualStyleManager;
			resources.ApplyResources(this.uiRadioButtonUnitsIN, "uiRadioButtonUnitsIN");
			this.uiRadioButtonUnitsIN.Name = "uiRadioButtonUnitsIN";
			this.uiRadioButtonUnitsIN.Office2007ColorScheme = Janus.Windows.UI.Office2007ColorScheme.Blue;
			this.uiRadioButtonUnitsIN.VisualStyleManager = this.visualStyleManager;
			this.uiRadioButtonUnitsMM.Checked = true;
			resources.ApplyResources(this.uiRadioButtonUnitsMM, "uiRadioButtonUnitsMM");
			this.uiRadioButtonUnitsMM.Name = "uiRadioButtonUnitsMM";
			this.uiRadioButtonUnitsMM.Office2007ColorScheme = Janus.Windows.UI.Office2007ColorScheme.Blue;
			this.uiRadioButtonUnitsMM.TabStop = true;
			this.uiRadioButtonUnitsMM.VisualStyleManager = this.visualStyleManager;
			this.uiGroupBoxSheetLayer.BackColor = System.Drawing.Color.Transparent;
			this.uiGroupBoxSheetLayer.Controls.Add(this.labelSheetLayerName);
			this.uiGroupBoxSheetLayer.Controls.Add(this.uiCheckBoxOutputSheets);
			this.uiGroupBoxSheetLayer.Controls.Add(this.editBoxSheetLayerName);
			resources.ApplyResources(this.uiGroupBoxSheetLayer, "uiGroupBoxSheetLayer");
			this.uiGroupBoxSheetLayer.Name = "uiGroupBoxSheetLayer";
			this.uiGroupBoxSheetLayer.Office2007ColorScheme = Janus.Windows.UI.Office2007ColorScheme.Blue;
			this.uiGroupBoxSheetLayer.VisualStyle = Janus.Windows.UI.Dock.PanelVisualStyle.Office2003;
			this.uiGroupBoxSheetLayer.VisualStyleManager = this.visualStyleManager;
			resources.ApplyResources(this.labelSheetLayerName, "labelSheetLayerName");
			this.labelSheetLayerName.Name = "labelSheetLayerName";
			this.uiCheckBoxOutputSheets.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.uiCheckBoxOutputSheets, "uiCheckBoxOutputSheets");
			this.uiCheckBoxOutputSheets.Name = "uiCheckBoxOutputSheets";
			this.uiCheckBoxOutputSheets.Office2007ColorScheme = Janus.Windows.UI.Office2007ColorScheme.Blue;
			this.uiCheckBoxOutputSheets.VisualStyleManager = this.visualStyleManager;
			this.uiCheckBoxOutputSheets.CheckedChanged += new System.EventHandler(this.uiCheckBoxOutputSheets_CheckedChanged);
			resources.ApplyResources(this.editBoxSheetLayerName, "editBoxSheetLayerName");
			this.editBoxSheetLayerName.Name = "editBoxSheetLayerName";
			this.uiGroupBoxMultiSheet.BackColor = System.Drawing.Color.Transparent;
			this.uiGroupBoxMultiSheet.Controls.Add(this.uiRadioButtonMultipleToManyDXF);
			this.uiGroupBoxMultiSheet.Controls.Add(this.uiRadioButtonMultipleToSameDXF);
			resources.ApplyResources(this.uiGroupBoxMultiSheet, "uiGroupBoxMultiSheet");
			this.uiGroupBoxMultiSheet.Name = "uiGroupBoxMultiSheet";
			this.uiGroupBoxMultiSheet.Office2007ColorScheme = Janus.Windows.UI.Office2007ColorScheme.Blue;
			this.uiGroupBoxMultiSheet.VisualStyle = Janus.Windows.UI.Dock.PanelVisualStyle.Office2003;
			this.uiGroupBoxMultiSheet.VisualStyleManager = this.visualStyleManager;
			resources.ApplyResources(this.uiRadioButtonMultipleToManyDXF, "uiRadioButtonMultipleToManyDXF");
			this.uiRadioButtonMultipleToManyDXF.Name = "uiRadioButtonMultipleToManyDXF";
			this.uiRadioButtonMultipleToManyDXF.Office2007ColorScheme = Janus.Windows.UI.Office2007ColorScheme.Blue;
			this.uiRadioButtonMultipleToManyDXF.VisualStyleManager = this.visualStyleManager;
			this.uiRadioButtonMultipleToSameDXF.Checked = true;
			resources.ApplyResources(this.uiRadioButtonMultipleToSameDXF, "uiRadioButtonMultipleToSameDXF");
			this.uiRadioButtonMultipleToSameDXF.Name = "uiRadioButtonMultipleToSameDXF";
			this.uiRadioButtonMultipleToSameDXF.Office2007ColorScheme = Janus.Windows.UI.Office2007ColorScheme.Blue;
			this.uiRadioButtonMultipleToSameDXF.TabStop = true;
			this.uiRadioButtonMultipleToSameDXF.VisualStyleManager = this.visualStyleManager;
			this.uiGroupBoxChooseLayers.BackColor = System.Drawing.Color.Transparent;
			this.uiGroupBoxChooseLayers.Controls.Add(this.layersList);
			resources.ApplyResources(this.uiGroupBoxChooseLayers, "uiGroupBoxChooseLayers");
			this.uiGroupBoxChooseLayers.Name = "uiGroupBoxChooseLayers";
			this.uiGroupBoxChooseLayers.Office2007ColorScheme = Janus.Windows.UI.Office2007ColorScheme.Blue;
			this.uiGroupBoxChooseLayers.VisualStyle = Janus.Windows.UI.Dock.PanelVisualStyle.Office2003;
			this.uiGroupBoxChooseLayers.VisualStyleManager = this.visualStyleManager;
			this.layersList.BackColor = System.Drawing.Color.FromArgb(253, 253, 253);
			this.layersList.CheckOnClick = true;
			resources.ApplyResources(this.layersList, "layersList");
			this.layersList.FormattingEnabled = true;
			this.layersList.Name = "layersList";
			this.layersList.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.layersList_ItemCheck);
			this.uiButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			resources.ApplyResources(this.uiButtonCancel, "uiButtonCancel");
			this.uiButtonCancel.Name = "uiButtonCancel";
			this.uiButtonCancel.Office2007ColorScheme = Janus.Windows.UI.Office2007ColorScheme.Blue;
			this.uiButtonCancel.VisualStyle = Janus.Windows.UI.VisualStyle.Office2010;
			this.uiButtonCancel.VisualStyleManager = this.visualStyleManager;
			this.uiButtonExport.DialogResult = System.Windows.Forms.DialogResult.OK;
			resources.ApplyResources(this.uiButtonExport, "uiButtonExport");
			this.uiButtonExport.Name = "uiButtonExport";
			this.uiButtonExport.Office2007ColorScheme = Janus.Windows.UI.Office2007ColorScheme.Blue;
			this.uiButtonExport.VisualStyle = Janus.Windows.UI.VisualStyle.Office2010;
			this.uiButtonExport.VisualStyleManager = this.visualStyleManager;
			this.uiButtonExport.Click += new System.EventHandler(this.uiButtonExport_Click);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			resources.ApplyResources(this, "$this");
			this.ControlBox = false;
			base.Controls.Add(this.uiGroupBox1);
			this.Name = "ExportLayoutOptions";
			this.Load += new System.EventHandler(this.ExportLayoutOptions_Load);
			((System.ComponentModel.ISupportInitialize)this.officeFormAdorner).EndInit();
			((System.ComponentModel.ISupportInitialize)this.uiGroupBox1).EndInit();
			this.uiGroupBox1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)this.uiGroupBoxUnits).EndInit();
			this.uiGroupBoxUnits.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)this.uiGroupBoxSheetLayer).EndInit();
			this.uiGroupBoxSheetLayer.ResumeLayout(false);
			this.uiGroupBoxSheetLayer.PerformLayout();
			((System.ComponentModel.ISupportInitialize)this.uiGroupBoxMultiSheet).EndInit();
			this.uiGroupBoxMultiSheet.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)this.uiGroupBoxChooseLayers).EndInit();
			this.uiGroupBoxChooseLayers.ResumeLayout(false);
			base.ResumeLayout(false);
		}
	}
}
