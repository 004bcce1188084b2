/*
 * A wizard page where the user builds a list of CAD files, previews one of them, and picks import
 * units and a keep-parts-together option. Selecting a DXF or DWG file reads it with the WW.Cad
 * readers, lists its layers that have entities and shows the model in viewControl1. An ".acd" file
 * is instead parsed as geometry XML into cadControl1. Picking layers in the layer list switches
 * layers on and off in the shown model. Callers later read the stored full paths, or call
 * GetLayerFileMap, which reads every listed file again from disk. The unit buttons write m_Metric
 * and the shared Settings.Import.Units together.
 */
using AtlasManaged;
using ControlsAdvanced;
using Janus.Windows.EditControls;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using App.Importing;
using CadLayerSelection;
using Geometry;
using UnitsHelper;
using WW.Cad.IO;
using WW.Cad.Model;
using WW.Cad.Model.Entities;
using WW.Cad.Model.Tables;
using Color = System.Drawing.Color;

namespace AngleSelection
{
	internal sealed class GarnonoWizardSelectFiles : UserControl
	{
		/// <summary>
		/// Raised after every add or remove click with true when the file list has at least one
		/// item, even if the open dialog was cancelled.
		/// </summary>
		public event FilesExistHandler FilesExist;

		private bool m_Metric = true;

		/// <summary>
		/// When false, Load hides the keep-parts-together checkbox, so it must be set before the
		/// control loads.
		/// </summary>
		private bool m_PartsMode = true;

		/// <summary>
		/// Copied from the checkbox by its CheckedChanged handler; setting the property does not
		/// update the checkbox.
		/// </summary>
		private bool keepPartsTogether;

		private IContainer components;

		private UIGroupBox uiGroupBoxSelectDXFFiles;

		private UIButton uiButtonRemoveDXFFile;

		private UIButton uiButtonAddDXFFile;

		private UIGroupBox uiGroupBoxDXFSummary;

		/// <summary>
		/// Shares the preview area with viewControl1; the file selection handler shows exactly one
		/// of the two.
		/// </summary>
		private CADControl cadControl1;

		private ViewControl viewControl1;

		private Label labelDXFLayers;

		private ListView listViewSelectedDXFLayers;

		private ListView listViewDXFFiles;

		private UIRadioButton uiRadioButtonMillimetres;

		private UIGroupBox uiGroupBoxSelectUnits;

		private UIRadioButton uiRadioButtonInches;

		private UICheckBox uiCheckBoxKeepPartsTogether;

		internal bool PartsMode
		{
			set
			{
				this.m_PartsMode = value;
			}
		}

		internal bool IsMillimetres
		{
			get
			{
				return this.m_Metric;
			}
		}

		internal bool KeepPartsTogether
		{
			get
			{
				return this.keepPartsTogether;
			}
			set
			{
				this.keepPartsTogether = value;
			}
		}

		public GarnonoWizardSelectFiles()
		{
			this.InitializeComponent();
		}

		private void uiButtonAddDXFFile_Click(object sender, EventArgs e)
		{
			OpenFileDialog openFileDialog = new OpenFileDialog();
			openFileDialog.Filter = "CAD Files (DXF/DWG)|*.dxf; *.dwg|DXF Files (*.dxf)|*.dxf|DWG Files (*.dwg)|*.dwg|All Files (*.*)|*.*";
			openFileDialog.Multiselect = true;
			openFileDialog.Title = "Select file(s)";
			// The dialog is owned by the hosting form so it stays modal over the wizard.
			if (openFileDialog.ShowDialog(this.FindForm()) == DialogResult.OK)
			{
				string[] fileNames = openFileDialog.FileNames;
				this.AddFileItems(fileNames);
			}
			if (this.FilesExist != null)
			{
				this.FilesExist(this.listViewDXFFiles.Items.Count > 0);
			}
		}

		/// <summary>
		/// Each item's text is a short display label, and its Tag holds the path as given.
		/// Selecting the last item raises SelectedIndexChanged, so the most recently added file is
		/// previewed.
		/// </summary>
		private void AddFileItems(string[] filePaths)
		{
			for (int i = 0; i < filePaths.Length; i++)
			{
				string text = Path.GetDirectoryName(Path.GetFullPath(filePaths[i]));
				// The list label keeps only the last folder name. For "C:\jobs\panel\a.dxf" the
				// folder is "C:\jobs\panel", the last separator is at index 7, so the label
				// becomes "..\panel\a".
				int num = text.LastIndexOf(Path.DirectorySeparatorChar);
				text = ".." + text.Remove(0, num);
				ListViewItem listViewItem = new ListViewItem(text + Path.DirectorySeparatorChar + Path.GetFileNameWithoutExtension(filePaths[i]));
				listViewItem.Tag = filePaths[i];
				this.listViewDXFFiles.Items.Add(listViewItem);
			}
			this.listViewDXFFiles.SelectedIndices.Clear();
			this.listViewDXFFiles.SelectedIndices.Add(this.listViewDXFFiles.Items.Count - 1);
		}

		private void uiButtonRemoveDXFFile_Click(object sender, EventArgs e)
		{
			// Selected items are copied first because removing items from Items also changes
			// SelectedItems during iteration.
			List<ListViewItem> list = new List<ListViewItem>();
			int count = this.listViewDXFFiles.SelectedItems.Count;
			for (int i = 0; i < count; i++)
			{
				list.Add(this.listViewDXFFiles.SelectedItems[i]);
			}
			// Clearing the selection first makes the preview handler run with nothing selected,
			// which leaves an empty scene and an empty layer list.
			this.listViewDXFFiles.SelectedItems.Clear();
			for (int j = 0; j < list.Count; j++)
			{
				this.listViewDXFFiles.Items.Remove(list[j]);
			}
			if (this.FilesExist != null)
			{
				this.FilesExist(this.listViewDXFFiles.Items.Count > 0);
			}
		}

		private void listViewDXFFiles_SelectedIndexChanged(object sender, EventArgs e)
		{
			// The preview is reset before loading, so a file that fails or has an unknown
			// extension shows nothing left over from the previous file.
			this.viewControl1.Visible = false;
			this.cadControl1.Visible = true;
			if (this.cadControl1.Scene != null)
			{
				this.cadControl1.Scene.Shapes.Clear();
				this.cadControl1.Refresh();
			}
			this.listViewSelectedDXFLayers.Clear();
			if (this.listViewDXFFiles.SelectedItems.Count > 0)
			{
				string text = (string)this.listViewDXFFiles.SelectedItems[0].Tag;
				// The extension is lowered, so ".DXF" and ".dxf" take the same path.
				string text2 = Path.GetExtension(text).ToLower();
				if (text2 == ".dxf" || text2 == ".dwg")
				{
					DxfModel dxfModel = null;
					try
					{
						if (text2 == ".dxf")
						{
							dxfModel = new DxfReader(text).Read();
						}
						else if (text2 == ".dwg")
						{
							dxfModel = new DwgReader(text).Read();
						}
					}
					catch (Exception ex) when (ex is NotSupportedException || ex is InvalidDataException)
					{
						// A file the reader cannot read (DWG, or not DXF) shows the reader's message
						// and leaves the view empty; the import reports it as failed.
						MessageBox.Show(ex.Message, Path.GetFileName(text), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
						return;
					}
					// Only layers with at least one entity, counting entities inside referenced
					// blocks, are listed.
					foreach (DxfLayer dxfLayer in dxfModel.Layers)
					{
						DxfEntityCollection entities = dxfModel.Entities;
						int num = this.CountLayerEntities(dxfLayer, entities);
						if (num > 0)
						{
							this.listViewSelectedDXFLayers.Items.Add(dxfLayer.Name);
						}
					}
					this.cadControl1.Visible = false;
					this.viewControl1.Visible = true;
					// Later layer toggles act on this model through viewControl1.GetModel, so the
					// layer list must match it.
					this.viewControl1.SetModel(dxfModel);
					this.viewControl1.Rebuild();
					return;
				}
				if (text2 == ".acd")
				{
					this.viewControl1.Visible = false;
					this.cadControl1.Visible = true;
					// The whole file is read as text before parsing; any parse exception clears
					// the scene and returns.
					StreamReader streamReader = new StreamReader(new FileStream(text, FileMode.Open, FileAccess.Read));
					string contents = streamReader.ReadToEnd();
					List<ManagedGeometry> rawGeometry = null;
					try
					{
						rawGeometry = GeometryXmlLoader.LoadGeometries(contents);
					}
					catch (Exception)
					{
						this.cadControl1.Scene?.Shapes.Clear();
						this.cadControl1.Refresh();
						return;
					}
					// An empty geometry list falls through and leaves the scene cleared.
					if (rawGeometry.Count > 0)
					{
						this.cadControl1.Scene = new CadScene(rawGeometry);
						return;
					}
					this.cadControl1.Scene?.Shapes.Clear();
				}
			}
		}

		/// <summary>
		/// Moves the entities on the layer out of the collection into the result. The i-- undoes
		/// the step after a removal so the next entity isn't skipped: with [A(L), B(L), C], A is
		/// removed and i returns to 0, where B now sits. This returns [A, B] and leaves [C].
		/// </summary>
		private DxfEntity[] ExtractLayerEntities(DxfLayer layer, ref DxfEntityCollection entities)
		{
			DxfEntityCollection dxfEntityCollection = new DxfEntityCollection();
			for (int i = 0; i < entities.Count; i++)
			{
				DxfEntity dxfEntity = entities[i];
				if (dxfEntity.Layer == layer)
				{
					dxfEntityCollection.Add(dxfEntity);
					entities.Remove(dxfEntity);
					i--;
				}
			}
			return dxfEntityCollection.ToArray();
		}

		/// <summary>
		/// An insert that has a block counts the block's entities on the layer, not the insert's
		/// own layer, and only one level deep. For example, an insert on "0" whose block holds 3
		/// lines on "Cut" adds 3 to "Cut" and 0 to "0". An insert with a null block counts by its
		/// own layer.
		/// </summary>
		private int CountLayerEntities(DxfLayer layer, DxfEntityCollection entities)
		{
			int num = 0;
			for (int i = 0; i < entities.Count; i++)
			{
				DxfEntity dxfEntity = entities[i];
				if (dxfEntity is DxfInsert && ((DxfInsert)dxfEntity).Block != null)
				{
					DxfEntityCollection blockEntities = ((DxfInsert)dxfEntity).Block.Entities;
					foreach (DxfEntity current in blockEntities)
					{
						if (current.Layer == layer)
						{
							num++;
						}
					}
				}
				else if (dxfEntity.Layer == layer)
				{
					num++;
				}
			}
			return num;
		}

		/// <summary>
		/// With nothing selected, every listed layer is enabled. Otherwise all listed layers are
		/// disabled and then only the selected ones are enabled again. Layers are found by the item
		/// text.
		/// </summary>
		private void listViewSelectedDXFLayers_SelectedIndexChanged(object sender, EventArgs e)
		{
			DxfEntityCollection entities = this.viewControl1.GetModel().Entities;
			if (this.listViewSelectedDXFLayers.SelectedItems.Count == 0)
			{
				foreach (ListViewItem listViewItem in this.listViewSelectedDXFLayers.Items)
				{
					this.viewControl1.GetModel().Layers[listViewItem.Text].Enabled = true;
				}
			}
			else
			{
				foreach (ListViewItem listViewItem2 in this.listViewSelectedDXFLayers.Items)
				{
					this.viewControl1.GetModel().Layers[listViewItem2.Text].Enabled = false;
				}
				foreach (ListViewItem listViewItem3 in this.listViewSelectedDXFLayers.SelectedItems)
				{
					this.viewControl1.GetModel().Layers[listViewItem3.Text].Enabled = true;
				}
			}
			this.viewControl1.Rebuild();
		}

		/// <summary>
		/// Sets the Visible flag on top-level entities whose layer name matches; block contents are
		/// not touched.
		/// </summary>
		private void SetLayerEntitiesVisible(string layerName, ref DxfEntityCollection entities, bool visible)
		{
			for (int i = 0; i < entities.Count; i++)
			{
				DxfEntity dxfEntity = entities[i];
				if (dxfEntity.Layer.Name == layerName)
				{
					dxfEntity.Visible = visible;
				}
			}
		}

		/// <summary>
		/// Reads each listed file from disk again. Only names ending in "dxf" or "dwg" are read, so
		/// ".acd" items add nothing. A layer name gets an entry only when it first appears with
		/// entities, and later files with that name are appended even if their layer is empty. For
		/// example, file1 with 2 lines on "Cut" gives {"Cut": [file1]}, and file2 with an empty
		/// "Cut" makes it [file1, file2].
		/// </summary>
		internal Dictionary<string, List<string>> GetLayerFileMap(ref List<Color> colours)
		{
			Dictionary<string, List<string>> dictionary = new Dictionary<string, List<string>>();
			foreach (ListViewItem listViewItem in this.listViewDXFFiles.Items)
			{
				string text = (string)listViewItem.Tag;
				string text2 = text.ToLower();
				DxfModel dxfModel = null;
				try
				{
					if (text2.EndsWith("dxf"))
					{
						dxfModel = new DxfReader(text).Read();
					}
					else if (text2.EndsWith("dwg"))
					{
						dxfModel = new DwgReader(text).Read();
					}
					else
					{
						continue;
					}
				}
				catch (Exception ex) when (ex is NotSupportedException || ex is InvalidDataException)
				{
					// A file the reader cannot read, or of another kind, adds no layers; the import
					// reports it as failed.
					continue;
				}
				foreach (DxfLayer dxfLayer in dxfModel.Layers)
				{
					if (dictionary.ContainsKey(dxfLayer.Name))
					{
						List<string> list;
						dictionary.TryGetValue(dxfLayer.Name, out list);
						list.Add(text);
					}
					else if (this.CountLayerEntities(dxfLayer, dxfModel.Entities) > 0)
					{
						List<string> list2 = new List<string>();
						list2.Add(text);
						dictionary.Add(dxfLayer.Name, list2);
					}
				}
				foreach (DxfEntity dxfEntity in dxfModel.Entities)
				{
					// Colours come from top-level entities only and are appended to the caller's
					// list without duplicates; entries already in the list are kept.
					Color item = dxfEntity.Color.ToSystemDrawingColor();
					if (!colours.Contains(item))
					{
						colours.Add(item);
					}
				}
			}
			return dictionary;
		}

		/// <summary>
		/// Returns the Tag paths in list order, including any ".acd" files.
		/// </summary>
		internal List<string> GetFilePaths()
		{
			List<string> list = new List<string>();
			foreach (ListViewItem listViewItem in this.listViewDXFFiles.Items)
			{
				list.Add((string)listViewItem.Tag);
			}
			return list;
		}

		private void uiRadioButtonMillimetres_Click(object sender, EventArgs e)
		{
			this.m_Metric = true;
			// The shared setting is written on every click, so the choice outlasts this page and
			// is read back by Load.
			Settings.Import.Units = UnitSystem.UnitType.Millimeters;
		}

		private void uiRadioButtonInches_Click(object sender, EventArgs e)
		{
			this.m_Metric = false;
			Settings.Import.Units = UnitSystem.UnitType.Inches;
		}

		private void uiCheckBoxKeepPartsTogether_CheckedChanged(object sender, EventArgs e)
		{
			this.keepPartsTogether = this.uiCheckBoxKeepPartsTogether.Checked;
		}

		/// <summary>
		/// Starts from millimetres and switches only when the saved unit is Inches, so any other
		/// saved unit shows as millimetres.
		/// </summary>
		private void GarnonoWizardSelectFiles_Load(object sender, EventArgs e)
		{
			bool designMode = base.DesignMode;
			if (!designMode)
			{
				UnitSystem.UnitType units = Settings.Import.Units;
				this.uiRadioButtonMillimetres.Checked = true;
				this.uiRadioButtonInches.Checked = false;
				this.m_Metric = true;
				if (units == UnitSystem.UnitType.Inches)
				{
					this.uiRadioButtonMillimetres.Checked = false;
					this.uiRadioButtonInches.Checked = true;
					this.m_Metric = false;
				}
				if (!this.m_PartsMode)
				{
					this.uiCheckBoxKeepPartsTogether.Visible = false;
				}
			}
		}

		/// <summary>
		/// Unlike the add button, this does not raise FilesExist.
		/// </summary>
		internal void AddFiles(List<string> filePaths)
		{
			this.AddFileItems(filePaths.ToArray());
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Sets layout from resources and wires every event handler in this class; millimetres
		/// starts checked.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(GarnonoWizardSelectFiles));
			this.uiGroupBoxSelectDXFFiles = new UIGroupBox();
			this.uiCheckBoxKeepPartsTogether = new UICheckBox();
			this.uiGroupBoxSelectUnits = new UIGroupBox();
			this.uiRadioButtonMillimetres = new UIRadioButton();
			this.uiRadioButtonInches = new UIRadioButton();
			this.uiButtonRemoveDXFFile = new UIButton();
			this.uiButtonAddDXFFile = new UIButton();
			this.uiGroupBoxDXFSummary = new UIGroupBox();
			this.cadControl1 = new CADControl();
			this.viewControl1 = new ViewControl();
			this.labelDXFLayers = new Label();
			this.listViewSelectedDXFLayers = new ListView();
			this.listViewDXFFiles = new ListView();
			((System.ComponentModel.ISupportInitialize)this.uiGroupBoxSelectDXFFiles).BeginInit();
			this.uiGroupBoxSelectDXFFiles.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)this.uiGroupBoxSelectUnits).BeginInit();
			this.uiGroupBoxSelectUnits.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)this.uiGroupBoxDXFSummary).BeginInit();
			this.uiGroupBoxDXFSummary.SuspendLayout();
			base.SuspendLayout();
			this.uiGroupBoxSelectDXFFiles.BackgroundStyle = BackgroundStyle.Panel;
			this.uiGroupBoxSelectDXFFiles.Controls.Add(this.uiCheckBoxKeepPartsTogether);
			this.uiGroupBoxSelectDXFFiles.Controls.Add(this.uiGroupBoxSelectUnits);
			this.uiGroupBoxSelectDXFFiles.Controls.Add(this.uiButtonRemoveDXFFile);
			this.uiGroupBoxSelectDXFFiles.Controls.Add(this.uiButtonAddDXFFile);
			this.uiGroupBoxSelectDXFFiles.Controls.Add(this.uiGroupBoxDXFSummary);
			this.uiGroupBoxSelectDXFFiles.Controls.Add(this.listViewDXFFiles);
			componentResourceManager.ApplyResources(this.uiGroupBoxSelectDXFFiles, "uiGroupBoxSelectDXFFiles");
			this.uiGroupBoxSelectDXFFiles.Name = "uiGroupBoxSelectDXFFiles";
			this.uiGroupBoxSelectDXFFiles.VisualStyle = Janus.Windows.UI.Dock.PanelVisualStyle.Office2010;
			this.uiCheckBoxKeepPartsTogether.BackColor = Color.Transparent;
			componentResourceManager.ApplyResources(this.uiCheckBoxKeepPartsTogether, "uiCheckBoxKeepPartsTogether");
			this.uiCheckBoxKeepPartsTogether.Name = "uiCheckBoxKeepPartsTogether";
			this.uiCheckBoxKeepPartsTogether.VisualStyle = Janus.Windows.UI.VisualStyle.Office2010;
			this.uiCheckBoxKeepPartsTogether.CheckedChanged += new EventHandler(this.uiCheckBoxKeepPartsTogether_CheckedChanged);
			this.uiGroupBoxSelectUnits.BackColor = Color.Transparent;
			this.uiGroupBoxSelectUnits.Controls.Add(this.uiRadioButtonMillimetres);
			this.uiGroupBoxSelectUnits.Controls.Add(this.uiRadioButtonInches);
			componentResourceManager.ApplyResources(this.uiGroupBoxSelectUnits, "uiGroupBoxSelectUnits");
			this.uiGroupBoxSelectUnits.Name = "uiGroupBoxSelectUnits";
			this.uiGroupBoxSelectUnits.VisualStyle = Janus.Windows.UI.Dock.PanelVisualStyle.Office2010;
			this.uiRadioButtonMillimetres.BackColor = Color.Transparent;
			this.uiRadioButtonMillimetres.Checked = true;
			componentResourceManager.ApplyResources(this.uiRadioButtonMillimetres, "uiRadioButtonMillimetres");
			this.uiRadioButtonMillimetres.Name = "uiRadioButtonMillimetres";
			this.uiRadioButtonMillimetres.ShowFocusRectangle = false;
			this.uiRadioButtonMillimetres.TabStop = true;
			this.uiRadioButtonMillimetres.VisualStyle = Janus.Windows.UI.VisualStyle.Office2010;
			this.uiRadioButtonMillimetres.Click += new EventHandler(this.uiRadioButtonMillimetres_Click);
			this.uiRadioButtonInches.BackColor = Color.Transparent;
			componentResourceManager.ApplyResources(this.uiRadioButtonInches, "uiRadioButtonInches");
			this.uiRadioButtonInches.Name = "uiRadioButtonInches";
			this.uiRadioButtonInches.ShowFocusRectangle = false;
			this.uiRadioButtonInches.VisualStyle = Janus.Windows.UI.VisualStyle.Office2010;
			this.uiRadioButtonInches.Click += new EventHandler(this.uiRadioButtonInches_Click);
			this.uiButtonRemoveDXFFile.HighlightActiveButton = false;
			componentResourceManager.ApplyResources(this.uiButtonRemoveDXFFile, "uiButtonRemoveDXFFile");
			this.uiButtonRemoveDXFFile.Name = "uiButtonRemoveDXFFile";
			this.uiButtonRemoveDXFFile.Office2007ColorScheme = Janus.Windows.UI.Office2007ColorScheme.Blue;
			this.uiButtonRemoveDXFFile.VisualStyle = Janus.Windows.UI.VisualStyle.Office2010;
			this.uiButtonRemoveDXFFile.Click += new EventHandler(this.uiButtonRemoveDXFFile_Click);
			this.uiButtonAddDXFFile.HighlightActiveButton = false;
			componentResourceManager.ApplyResources(this.uiButtonAddDXFFile, "uiButtonAddDXFFile");
			this.uiButtonAddDXFFile.Name = "uiButtonAddDXFFile";
			this.uiButtonAddDXFFile.Office2007ColorScheme = Janus.Windows.UI.Office2007ColorScheme.Blue;
			this.uiButtonAddDXFFile.VisualStyle = Janus.Windows.UI.VisualStyle.Office2010;
			this.uiButtonAddDXFFile.Click += new EventHandler(this.uiButtonAddDXFFile_Click);
			this.uiGroupBoxDXFSummary.BackColor = Color.Transparent;
			this.uiGroupBoxDXFSummary.Controls.Add(this.cadControl1);
			this.uiGroupBoxDXFSummary.Controls.Add(this.viewControl1);
			this.uiGroupBoxDXFSummary.Controls.Add(this.labelDXFLayers);
			this.uiGroupBoxDXFSummary.Controls.Add(this.listViewSelectedDXFLayers);
			componentResourceManager.ApplyResources(this.uiGroupBoxDXFSummary, "uiGroupBoxDXFSummary");
			this.uiGroupBoxDXFSummary.Name = "uiGroupBoxDXFSummary";
			this.uiGroupBoxDXFSummary.Office2007ColorScheme = Janus.Windows.UI.Office2007ColorScheme.Blue;
			this.uiGroupBoxDXFSummary.VisualStyle = Janus.Windows.UI.Dock.PanelVisualStyle.Office2010;
			this.cadControl1.Cursor = Cursors.Default;
			componentResourceManager.ApplyResources(this.cadControl1, "cadControl1");
			this.cadControl1.Name = "cadControl1";
			this.cadControl1.Scene = null;
			this.cadControl1.SelectionMode = ControlsAdvanced.SelectionMode.Part;
			this.viewControl1.BackColor = Color.Black;
			componentResourceManager.ApplyResources(this.viewControl1, "viewControl1");
			this.viewControl1.SetModel(null);
			this.viewControl1.Name = "viewControl1";
			componentResourceManager.ApplyResources(this.labelDXFLayers, "labelDXFLayers");
			this.labelDXFLayers.Name = "labelDXFLayers";
			componentResourceManager.ApplyResources(this.listViewSelectedDXFLayers, "listViewSelectedDXFLayers");
			this.listViewSelectedDXFLayers.FullRowSelect = true;
			this.listViewSelectedDXFLayers.HeaderStyle = ColumnHeaderStyle.None;
			this.listViewSelectedDXFLayers.Name = "listViewSelectedDXFLayers";
			this.listViewSelectedDXFLayers.UseCompatibleStateImageBehavior = false;
			this.listViewSelectedDXFLayers.View = View.List;
			this.listViewSelectedDXFLayers.SelectedIndexChanged += new EventHandler(this.listViewSelectedDXFLayers_SelectedIndexChanged);
			this.listViewDXFFiles.FullRowSelect = true;
			this.listViewDXFFiles.HeaderStyle = ColumnHeaderStyle.None;
			componentResourceManager.ApplyResources(this.listViewDXFFiles, "listViewDXFFiles");
			this.listViewDXFFiles.Name = "listViewDXFFiles";
			this.listViewDXFFiles.ShowGroups = false;
			this.listViewDXFFiles.UseCompatibleStateImageBehavior = false;
			this.listViewDXFFiles.View = View.List;
			this.listViewDXFFiles.SelectedIndexChanged += new EventHandler(this.listViewDXFFiles_SelectedIndexChanged);
			base.AutoScaleMode = AutoScaleMode.None;
			base.Controls.Add(this.uiGroupBoxSelectDXFFiles);
			base.Name = "GarnonoWizardSelectFiles";
			componentResourceManager.ApplyResources(this, "$this");
			base.Load += new EventHandler(this.GarnonoWizardSelectFiles_Load);
			((System.ComponentModel.ISupportInitialize)this.uiGroupBoxSelectDXFFiles).EndInit();
			this.uiGroupBoxSelectDXFFiles.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)this.uiGroupBoxSelectUnits).EndInit();
			this.uiGroupBoxSelectUnits.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)this.uiGroupBoxDXFSummary).EndInit();
			this.uiGroupBoxDXFSummary.ResumeLayout(false);
			this.uiGroupBoxDXFSummary.PerformLayout();
			base.ResumeLayout(false);
		}
	}
}
