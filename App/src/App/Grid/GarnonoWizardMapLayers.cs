/*
 * Sorts layer names into three lists (ignore, cut, additional layer), remembers each name's type
 * in an XML file between sessions, and hands the final mapping back to the caller. LoadLayers
 * first reads the stored types from the file chosen by partsMode, then places each incoming layer
 * in the list that matches its stored type; each item's Tag holds that layer's list of file paths.
 * The user moves items between lists by dragging or double clicking, and most moves raise
 * LayersAdded with whether the cut list has items. SaveLayers writes the current placement back,
 * and GetLayerTargets returns it as import options.
 */
using ColourScheme;
using Janus.Windows.Common;
using Janus.Windows.EditControls;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace App.Grid
{
	internal sealed class GarnonoWizardMapLayers : UserControl
	{
		/// <summary>
		/// Raised with true when the cut list holds at least one item; the control subscribes its
		/// own OnLayersAdded in the Load handler.
		/// </summary>
		public event LayersAddedHandler LayersAdded;

		private string draggedText = "";

		/// <summary>
		/// The drag data carries only the layer name, so the drop handler gives this list to the
		/// new item as its Tag.
		/// </summary>
		private List<string> draggedFiles = new List<string>();

		private ListView dragSourceList;

		/// <summary>
		/// Read by the drop handler to adjust the insert position when an item is dropped within
		/// its own list.
		/// </summary>
		private int dragSourceIndex;

		/// <summary>
		/// Maps a layer name to 0 (ignore), 1 (cut) or 2 (additional). It is never cleared, so
		/// names from earlier loads stay and are saved again.
		/// </summary>
		private Dictionary<string, int> layerTypes = new Dictionary<string, int>();

		/// <summary>
		/// True selects UserLayers.dat and false selects UserSheetsLayers.dat, in both loading and
		/// saving.
		/// </summary>
		private bool partsMode = true;

		private IContainer components;

		private UIGroupBox uiGroupBoxChooseLayerMappings;

		private ListView listViewCut;

		private Label labelAttachLayers;

		private Label labelIgnoreLayers;

		private Label labelDefinePartsSheets;

		private ListView listViewAdditionalLayer;

		private ListView listViewIgnore;

		private Label label11;

		private Label label7;

		private JanusSuperTip janusSuperTip;

		private Label labelLayerDxfs;

		private ListView listViewFilesAffected;

		private UIGroupBox uiGroupBoxRepairOptions;

		private UICheckBox uiCheckBoxRemoveDuplicateEntities;

		private UICheckBox uiCheckBoxTrimAttachedLayers;

		private Label label1;

		private Geometry.CheckedColorList checkedColorList1;

		/// <summary>
		/// Write only; set it before LoadLayers or SaveLayers so they use the right file.
		/// </summary>
		internal bool PartsMode
		{
			set
			{
				partsMode = value;
			}
		}

		public bool RemoveDuplicates => uiCheckBoxRemoveDuplicateEntities.Checked;

		public bool TrimLayers => uiCheckBoxTrimAttachedLayers.Checked;

		public GarnonoWizardMapLayers()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Example: stored {CUT:1, ETCH:2} and incoming CUT, ETCH, TEXT put CUT in the cut list,
		/// ETCH in the additional list and TEXT, which has no entry, in the ignore list.
		/// </summary>
		public void LoadLayers(Dictionary<string, List<string>> layers)
		{
			LoadLayerTypes();
			ClearLists();
			foreach (string key in layers.Keys)
			{
				ListViewItem listViewItem = new ListViewItem(key);
				List<string> value = null;
				layers.TryGetValue(key, out value);
				listViewItem.Tag = value;
				if (layerTypes.ContainsKey(key))
				{
					if (layerTypes[key] == 1)
					{
						listViewCut.Items.Add(listViewItem);
					}
					else if (layerTypes[key] == 2)
					{
						listViewAdditionalLayer.Items.Add(listViewItem);
					}
					else
					{
						listViewIgnore.Items.Add(listViewItem);
					}
				}
				else
				{
					listViewIgnore.Items.Add(listViewItem);
				}
			}
		}

		/// <summary>
		/// If the file is missing, layerTypes is left as it was.
		/// </summary>
		private void LoadLayerTypes()
		{
			string text = "";
			text = ((!partsMode) ? (GlobalDefinitions.Definitions.AppDataStore + "\\UserSheetsLayers.dat") : (GlobalDefinitions.Definitions.AppDataStore + "\\UserLayers.dat"));
			if (!File.Exists(text))
			{
				return;
			}
			XmlReaderSettings xmlReaderSettings = new XmlReaderSettings();
			// Fragment conformance matches the writer, which omits the XML declaration.
			xmlReaderSettings.ConformanceLevel = ConformanceLevel.Fragment;
			xmlReaderSettings.IgnoreWhitespace = true;
			using (XmlReader xmlReader = XmlReader.Create(text, xmlReaderSettings))
			{
				// The first read lands on the UserLayers root and the second on its first Item
				// child, so the loop starts at an Item element. It ends when the root's end
				// element, or end of file for an empty root, is reached.
				xmlReader.Read();
				xmlReader.Read();
				while (xmlReader.MoveToContent() == XmlNodeType.Element)
				{
					string attribute = xmlReader.GetAttribute("Name");
					// A missing or non-numeric Type leaves result at 0, so that layer counts as
					// ignored.
					int.TryParse(xmlReader.GetAttribute("Type"), out var result);
					if (layerTypes.ContainsKey(attribute))
					{
						layerTypes[attribute] = result;
					}
					else
					{
						layerTypes.Add(attribute, result);
					}
					// Each Item is an empty element, so one Read moves to the next sibling.
					xmlReader.Read();
				}
			}
		}

		/// <summary>
		/// Ignore, then cut, then additional are written into layerTypes. The whole file is then
		/// rewritten from layerTypes, so it includes names not shown now.
		/// </summary>
		internal void SaveLayers()
		{
			foreach (ListViewItem item in listViewIgnore.Items)
			{
				if (!layerTypes.ContainsKey(item.Text))
				{
					layerTypes.Add(item.Text, 0);
				}
				else
				{
					layerTypes[item.Text] = 0;
				}
			}
			foreach (ListViewItem item2 in listViewCut.Items)
			{
				if (!layerTypes.ContainsKey(item2.Text))
				{
					layerTypes.Add(item2.Text, 1);
				}
				else
				{
					layerTypes[item2.Text] = 1;
				}
			}
			foreach (ListViewItem item3 in listViewAdditionalLayer.Items)
			{
				if (!layerTypes.ContainsKey(item3.Text))
				{
					layerTypes.Add(item3.Text, 2);
				}
				else
				{
					layerTypes[item3.Text] = 2;
				}
			}
			string text = "";
			text = ((!partsMode) ? (GlobalDefinitions.Definitions.AppDataStore + "\\UserSheetsLayers.dat") : (GlobalDefinitions.Definitions.AppDataStore + "\\UserLayers.dat"));
			XmlWriterSettings xmlWriterSettings = new XmlWriterSettings();
			xmlWriterSettings.ConformanceLevel = ConformanceLevel.Fragment;
			xmlWriterSettings.OmitXmlDeclaration = true;
			using (XmlWriter xmlWriter = XmlWriter.Create(text, xmlWriterSettings))
			{
				xmlWriter.WriteStartElement("UserLayers");
				xmlWriter.WriteAttributeString("Version", "1.0");
				foreach (string key in layerTypes.Keys)
				{
					xmlWriter.WriteStartElement("Item");
					xmlWriter.WriteAttributeString("Name", key);
					xmlWriter.WriteAttributeString("Type", layerTypes[key].ToString());
					xmlWriter.WriteEndElement();
				}
				xmlWriter.WriteEndElement();
			}
		}

		public void SetColours(List<Color> colours)
		{
			checkedColorList1.ClearColours();
			checkedColorList1.AddColours(colours);
		}

		private void ClearLists()
		{
			listViewIgnore.Items.Clear();
			listViewCut.Items.Clear();
			listViewAdditionalLayer.Items.Clear();
			checkedColorList1.ClearColours();
		}

		/// <summary>
		/// DoDragDrop blocks until the drop ends, so the drop handler has already inserted the copy
		/// before the source item is removed here. The DragOver handler always reports All, so a
		/// drop on any of the lists removes the source.
		/// </summary>
		private void StartItemDrag(ListView listView, ItemDragEventArgs e)
		{
			if (listView.Items.Count == 0)
			{
				return;
			}
			string text = ((ListViewItem)e.Item).Text;
			dragSourceList = listView;
			dragSourceIndex = ((ListViewItem)e.Item).Index;
			draggedText = text;
			draggedFiles = (List<string>)((ListViewItem)e.Item).Tag;
			if (DoDragDrop(text, DragDropEffects.All) == DragDropEffects.All)
			{
				listView.Items.Remove((ListViewItem)e.Item);
			}
			else
			{
				// The drag ended with some other effect, so the source item stays where it was.
				draggedText = "";
			}
			if (LayersAdded != null)
			{
				LayersAdded(listViewCut.Items.Count > 0);
			}
		}

		/// <summary>
		/// Shared by all three lists.
		/// </summary>
		private void listViewCut_DragDrop(object sender, DragEventArgs e)
		{
			ListView listView = (ListView)sender;
			if (e.Data.GetDataPresent(DataFormats.StringFormat))
			{
				object data = e.Data.GetData(DataFormats.StringFormat);
				ListViewItem listViewItem = new ListViewItem((string)data);
				listViewItem.Tag = draggedFiles;
				Point point = listView.PointToClient(new Point(e.X, e.Y));
				ListViewItem itemAt = listView.GetItemAt(point.X, point.Y);
				if (itemAt != null)
				{
					// The source is still present and is removed only after this handler returns.
					// Example: in A,B,C, dropping A (index 0) onto C (index 2) inserts at 3,
					// giving A,B,C,A, and the removal then leaves B,C,A.
					if (object.Equals(listView, dragSourceList) && itemAt.Index > dragSourceIndex)
					{
						listView.Items.Insert(itemAt.Index + 1, listViewItem);
					}
					else
					{
						listView.Items.Insert(itemAt.Index, listViewItem);
					}
				}
				else
				{
					// A drop on empty space appends the item.
					listView.Items.Add(listViewItem);
				}
				draggedText = "";
			}
			if (LayersAdded != null)
			{
				LayersAdded(listViewCut.Items.Count > 0);
			}
		}

		private void listViewCut_DragOver(object sender, DragEventArgs e)
		{
			e.Effect = DragDropEffects.All;
		}

		private void listViewCut_ItemDrag(object sender, ItemDragEventArgs e)
		{
			StartItemDrag((ListView)sender, e);
		}

		/// <summary>
		/// Shared by all three lists; it lists the files of the selected layer, each with its full
		/// path kept in the Tag.
		/// </summary>
		private void listViewCut_SelectedIndexChanged(object sender, EventArgs e)
		{
			ListView listView = (ListView)sender;
			if (listView.SelectedItems.Count <= 0)
			{
				return;
			}
			listViewFilesAffected.Clear();
			List<string> list = (List<string>)listView.SelectedItems[0].Tag;
			foreach (string item in list)
			{
				string text = Path.GetDirectoryName(Path.GetFullPath(item));
				// Keeps only the last folder name, e.g. C:\Jobs\A\part.dxf shows as ..\A\part.
				int num = text.LastIndexOf(Path.DirectorySeparatorChar);
				text = ".." + text.Remove(0, num);
				ListViewItem listViewItem = new ListViewItem(text + Path.DirectorySeparatorChar + Path.GetFileNameWithoutExtension(item));
				listViewItem.Tag = item;
				listViewFilesAffected.Items.Add(listViewItem);
			}
		}

		/// <summary>
		/// Each name must appear in only one list, because Add throws on a repeated key.
		/// </summary>
		internal Dictionary<string, Comparers.ImportOption> GetLayerTargets()
		{
			Dictionary<string, Comparers.ImportOption> dictionary = new Dictionary<string, Comparers.ImportOption>();
			foreach (ListViewItem item in listViewIgnore.Items)
			{
				dictionary.Add(item.Text, Comparers.ImportOption.Ignore);
			}
			foreach (ListViewItem item2 in listViewCut.Items)
			{
				dictionary.Add(item2.Text, Comparers.ImportOption.Cut);
			}
			foreach (ListViewItem item3 in listViewAdditionalLayer.Items)
			{
				dictionary.Add(item3.Text, Comparers.ImportOption.AdditionalLayer);
			}
			return dictionary;
		}

		internal List<Color> GetColours()
		{
			return checkedColorList1.GetCheckedColours(true);
		}

		/// <summary>
		/// The DesignMode check keeps settings and theme code from running in the designer. A theme
		/// other than the three listed leaves the tip's colour scheme unchanged.
		/// </summary>
		private void GarnonoWizardMapLayers_Load(object sender, EventArgs e)
		{
			if (!base.DesignMode)
			{
				// Setting Checked can fire CheckedChanged, which writes the same value straight
				// back to the settings.
				uiCheckBoxRemoveDuplicateEntities.Checked = Settings.ImportRepairSettings.RemoveDuplicates;
				uiCheckBoxTrimAttachedLayers.Checked = Settings.ImportRepairSettings.TrimLayers;
				if (ColourScheme.ColourScheme.GSTheme == "Blue")
				{
					janusSuperTip.Office2007ColorScheme = Office2007ColorScheme.Blue;
				}
				else if (ColourScheme.ColourScheme.GSTheme == "Silver")
				{
					janusSuperTip.Office2007ColorScheme = Office2007ColorScheme.Silver;
				}
				else if (ColourScheme.ColourScheme.GSTheme == "Black")
				{
					janusSuperTip.Office2007ColorScheme = Office2007ColorScheme.Black;
				}
				// Subscribed only at load, so moves made before the control loads do not reach
				// OnLayersAdded.
				LayersAdded += OnLayersAdded;
			}
		}

		/// <summary>
		/// The colour list is usable only while at least one layer is set to be cut.
		/// </summary>
		private void OnLayersAdded(bool hasCutLayers)
		{
			if (hasCutLayers)
			{
				checkedColorList1.Enabled = true;
			}
			else
			{
				checkedColorList1.Enabled = false;
			}
		}

		/// <summary>
		/// Stored at once, so the option holds even if the wizard's later steps never read
		/// RemoveDuplicates.
		/// </summary>
		private void uiCheckBoxRemoveDuplicateEntities_CheckedChanged(object sender, EventArgs e)
		{
			Settings.ImportRepairSettings.RemoveDuplicates = uiCheckBoxRemoveDuplicateEntities.Checked;
		}

		private void uiCheckBoxTrimAttachedLayers_CheckedChanged(object sender, EventArgs e)
		{
			Settings.ImportRepairSettings.TrimLayers = uiCheckBoxTrimAttachedLayers.Checked;
		}

		/// <summary>
		/// Double clicking in the ignore list moves the item to the cut list.
		/// </summary>
		private void listViewIgnore_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			ListViewHitTestInfo listViewHitTestInfo = listViewIgnore.HitTest(e.X, e.Y);
			listViewIgnore.Items.Remove(listViewHitTestInfo.Item);
			listViewCut.Items.Add(listViewHitTestInfo.Item);
			if (LayersAdded != null)
			{
				LayersAdded(listViewCut.Items.Count > 0);
			}
		}

		/// <summary>
		/// Used by the cut and additional lists; double clicking moves the item back to the ignore
		/// list.
		/// </summary>
		private void listView_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			ListView listView = (ListView)sender;
			ListViewHitTestInfo listViewHitTestInfo = listView.HitTest(e.X, e.Y);
			listView.Items.Remove(listViewHitTestInfo.Item);
			listViewIgnore.Items.Add(listViewHitTestInfo.Item);
			if (LayersAdded != null)
			{
				LayersAdded(listViewCut.Items.Count > 0);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// All three lists share the same drag, drop and selection handlers; only their double
		/// click handlers differ.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GarnonoWizardMapLayers));
			Janus.Windows.Common.SuperTipSettings superTipSettings = new Janus.Windows.Common.SuperTipSettings();
			Janus.Windows.Common.SuperTipSettings superTipSettings2 = new Janus.Windows.Common.SuperTipSettings();
			Janus.Windows.Common.SuperTipSettings superTipSettings3 = new Janus.Windows.Common.SuperTipSettings();
			Janus.Windows.Common.SuperTipSettings superTipSettings4 = new Janus.Windows.Common.SuperTipSettings();
			Janus.Windows.Common.SuperTipSettings superTipSettings5 = new Janus.Windows.Common.SuperTipSettings();
			Janus.Windows.Common.SuperTipSettings superTipSettings6 = new Janus.Windows.Common.SuperTipSettings();
			this.uiGroupBoxChooseLayerMappings = new Janus.Windows.EditControls.UIGroupBox();
			this.checkedColorList1 = new Geometry.CheckedColorList();
			this.label1 = new System.Windows.Forms.Label();
			this.uiGroupBoxRepairOptions = new Janus.Windows.EditControls.UIGroupBox();
			this.uiCheckBoxRemoveDuplicateEntities = new Janus.Windows.EditControls.UICheckBox();
			this.uiCheckBoxTrimAttachedLayers = new Janus.Windows.EditControls.UICheckBox();
			this.listViewAdditionalLayer = new System.Windows.Forms.ListView();
			this.listViewIgnore = new System.Windows.Forms.ListView();
			this.listViewCut = new System.Windows.Forms.ListView();
			this.labelLayerDxfs = new System.Windows.Forms.Label();
			this.listViewFilesAffected = new System.Windows.Forms.ListView();
			this.label11 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.labelAttachLayers = new System.Windows.Forms.Label();
			this.labelIgnoreLayers = new System.Windows.Forms.Label();
			this.labelDefinePartsSheets = new System.Windows.Forms.Label();
			this.janusSuperTip = new Janus.Windows.Common.JanusSuperTip(this.components);
			((System.ComponentModel.ISupportInitialize)(this.uiGroupBoxChooseLayerMappings)).BeginInit();
			this.uiGroupBoxChooseLayerMappings.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.uiGroupBoxRepairOptions)).BeginInit();
			this.uiGroupBoxRepairOptions.SuspendLayout();
			this.SuspendLayout();
			// 
			// uiGroupBoxChooseLayerMappings
			// 
			this.uiGroupBoxChooseLayerMappings.BackgroundStyle = Janus.Windows.EditControls.BackgroundStyle.PanelInner;
			this.uiGroupBoxChooseLayerMappings.Controls.Add(this.checkedColorList1);
			this.uiGroupBoxChooseLayerMappings.Controls.Add(this.uiGroupBoxRepairOptions);
			this.uiGroupBoxChooseLayerMappings.Controls.Add(this.listViewAdditionalLayer);
			this.uiGroupBoxChooseLayerMappings.Controls.Add(this.listViewIgnore);
			this.uiGroupBoxChooseLayerMappings.Controls.Add(this.listViewCut);
			this.uiGroupBoxChooseLayerMappings.Controls.Add(this.listViewFilesAffected);
			this.uiGroupBoxChooseLayerMappings.Controls.Add(this.label11);
			this.uiGroupBoxChooseLayerMappings.Controls.Add(this.label7);
			this.uiGroupBoxChooseLayerMappings.Controls.Add(this.label1);
			this.uiGroupBoxChooseLayerMappings.Controls.Add(this.labelLayerDxfs);
			this.uiGroupBoxChooseLayerMappings.Controls.Add(this.labelAttachLayers);
			this.uiGroupBoxChooseLayerMappings.Controls.Add(this.labelDefinePartsSheets);
			this.uiGroupBoxChooseLayerMappings.Controls.Add(this.labelIgnoreLayers);
			resources.ApplyResources(this.uiGroupBoxChooseLayerMappings, "uiGroupBoxChooseLayerMappings");
			this.uiGroupBoxChooseLayerMappings.Name = "uiGroupBoxChooseLayerMappings";
			this.uiGroupBoxChooseLayerMappings.VisualStyle = Janus.Windows.UI.Dock.PanelVisualStyle.Office2007;
			// 
			// checkedColorList1
			// 
			this.checkedColorList1.BackColor = System.Drawing.Color.White;
			resources.ApplyResources(this.checkedColorList1, "checkedColorList1");
			this.checkedColorList1.Name = "checkedColorList1";
			// 
			// label1
			// 
			this.label1.BackColor = System.Drawing.Color.Transparent;
			this.label1.ForeColor = System.Drawing.Color.Navy;
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// uiGroupBoxRepairOptions
			// 
			this.uiGroupBoxRepairOptions.BackColor = System.Drawing.Color.Transparent;
			this.uiGroupBoxRepairOptions.Controls.Add(this.uiCheckBoxRemoveDuplicateEntities);
			this.uiGroupBoxRepairOptions.Controls.Add(this.uiCheckBoxTrimAttachedLayers);
			resources.ApplyResources(this.uiGroupBoxRepairOptions, "uiGroupBoxRepairOptions");
			this.uiGroupBoxRepairOptions.Name = "uiGroupBoxRepairOptions";
			this.uiGroupBoxRepairOptions.VisualStyle = Janus.Windows.UI.Dock.PanelVisualStyle.Office2007;
			// 
			// uiCheckBoxRemoveDuplicateEntities
			// 
			resources.ApplyResources(this.uiCheckBoxRemoveDuplicateEntities, "uiCheckBoxRemoveDuplicateEntities");
			this.uiCheckBoxRemoveDuplicateEntities.Name = "uiCheckBoxRemoveDuplicateEntities";
			resources.ApplyResources(superTipSettings, "superTipSettings1");
			superTipSettings.ImageListProvider = null;
			this.janusSuperTip.SetSuperTip(this.uiCheckBoxRemoveDuplicateEntities, superTipSettings);
			this.uiCheckBoxRemoveDuplicateEntities.WordWrap = false;
			this.uiCheckBoxRemoveDuplicateEntities.CheckedChanged += new System.EventHandler(this.uiCheckBoxRemoveDuplicateEntities_CheckedChanged);
			// 
			// uiCheckBoxTrimAttachedLayers
			// 
			resources.ApplyResources(this.uiCheckBoxTrimAttachedLayers, "uiCheckBoxTrimAttachedLayers");
			this.uiCheckBoxTrimAttachedLayers.Name = "uiCheckBoxTrimAttachedLayers";
			resources.ApplyResources(superTipSettings2, "superTipSettings2");
			superTipSettings2.ImageListProvider = null;
			this.janusSuperTip.SetSuperTip(this.uiCheckBoxTrimAttachedLayers, superTipSettings2);
			this.uiCheckBoxTrimAttachedLayers.WordWrap = false;
			this.uiCheckBoxTrimAttachedLayers.CheckedChanged += new System.EventHandler(this.uiCheckBoxTrimAttachedLayers_CheckedChanged);
			// 
			// listViewAdditionalLayer
			// 
			this.listViewAdditionalLayer.AllowDrop = true;
			this.listViewAdditionalLayer.BackColor = System.Drawing.Color.White;
			this.listViewAdditionalLayer.ForeColor = System.Drawing.Color.Black;
			this.listViewAdditionalLayer.FullRowSelect = true;
			this.listViewAdditionalLayer.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			resources.ApplyResources(this.listViewAdditionalLayer, "listViewAdditionalLayer");
			this.listViewAdditionalLayer.MultiSelect = false;
			this.listViewAdditionalLayer.Name = "listViewAdditionalLayer";
			this.listViewAdditionalLayer.ShowGroups = false;
			resources.ApplyResources(superTipSettings3, "superTipSettings3");
			superTipSettings3.ImageListProvider = null;
			this.janusSuperTip.SetSuperTip(this.listViewAdditionalLayer, superTipSettings3);
			this.listViewAdditionalLayer.UseCompatibleStateImageBehavior = false;
			this.listViewAdditionalLayer.View = System.Windows.Forms.View.List;
			this.listViewAdditionalLayer.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.listViewCut_ItemDrag);
			this.listViewAdditionalLayer.SelectedIndexChanged += new System.EventHandler(this.listViewCut_SelectedIndexChanged);
			this.listViewAdditionalLayer.DragDrop += new System.Windows.Forms.DragEventHandler(this.listViewCut_DragDrop);
			this.listViewAdditionalLayer.DragOver += new System.Windows.Forms.DragEventHandler(this.listViewCut_DragOver);
			this.listViewAdditionalLayer.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.listView_MouseDoubleClick);
			// 
			// listViewIgnore
			// 
			this.listViewIgnore.AllowDrop = true;
			this.listViewIgnore.BackColor = System.Drawing.Color.WhiteSmoke;
			this.listViewIgnore.FullRowSelect = true;
			this.listViewIgnore.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			resources.ApplyResources(this.listViewIgnore, "listViewIgnore");
			this.listViewIgnore.MultiSelect = false;
			this.listViewIgnore.Name = "listViewIgnore";
			this.listViewIgnore.ShowGroups = false;
			resources.ApplyResources(superTipSettings4, "superTipSettings4");
			superTipSettings4.ImageListProvider = null;
			this.janusSuperTip.SetSuperTip(this.listViewIgnore, superTipSettings4);
			this.listViewIgnore.UseCompatibleStateImageBehavior = false;
			this.listViewIgnore.View = System.Windows.Forms.View.List;
			this.listViewIgnore.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.listViewCut_ItemDrag);
			this.listViewIgnore.SelectedIndexChanged += new System.EventHandler(this.listViewCut_SelectedIndexChanged);
			this.listViewIgnore.DragDrop += new System.Windows.Forms.DragEventHandler(this.listViewCut_DragDrop);
			this.listViewIgnore.DragOver += new System.Windows.Forms.DragEventHandler(this.listViewCut_DragOver);
			this.listViewIgnore.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.listViewIgnore_MouseDoubleClick);
			// 
			// listViewCut
			// 
			this.listViewCut.AllowDrop = true;
			this.listViewCut.BackColor = System.Drawing.Color.White;
			this.listViewCut.ForeColor = System.Drawing.Color.Black;
			this.listViewCut.FullRowSelect = true;
			this.listViewCut.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			resources.ApplyResources(this.listViewCut, "listViewCut");
			this.listViewCut.MultiSelect = false;
			this.listViewCut.Name = "listViewCut";
			this.listViewCut.ShowGroups = false;
			resources.ApplyResources(superTipSettings5, "superTipSettings5");
			superTipSettings5.ImageListProvider = null;
			this.janusSuperTip.SetSuperTip(this.listViewCut, superTipSettings5);
			this.listViewCut.UseCompatibleStateImageBehavior = false;
			this.listViewCut.View = System.Windows.Forms.View.List;
			this.listViewCut.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.listViewCut_ItemDrag);
			this.listViewCut.SelectedIndexChanged += new System.EventHandler(this.listViewCut_SelectedIndexChanged);
			this.listViewCut.DragDrop += new System.Windows.Forms.DragEventHandler(this.listViewCut_DragDrop);
			this.listViewCut.DragOver += new System.Windows.Forms.DragEventHandler(this.listViewCut_DragOver);
			this.listViewCut.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.listView_MouseDoubleClick);
			// 
			// labelLayerDxfs
			// 
			this.labelLayerDxfs.BackColor = System.Drawing.Color.Transparent;
			this.labelLayerDxfs.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(130)))), ((int)(((byte)(130)))), ((int)(((byte)(130)))));
			resources.ApplyResources(this.labelLayerDxfs, "labelLayerDxfs");
			this.labelLayerDxfs.Name = "labelLayerDxfs";
			// 
			// listViewFilesAffected
			// 
			this.listViewFilesAffected.FullRowSelect = true;
			resources.ApplyResources(this.listViewFilesAffected, "listViewFilesAffected");
			this.listViewFilesAffected.MultiSelect = false;
			this.listViewFilesAffected.Name = "listViewFilesAffected";
			resources.ApplyResources(superTipSettings6, "superTipSettings6");
			superTipSettings6.ImageListProvider = null;
			this.janusSuperTip.SetSuperTip(this.listViewFilesAffected, superTipSettings6);
			this.listViewFilesAffected.UseCompatibleStateImageBehavior = false;
			this.listViewFilesAffected.View = System.Windows.Forms.View.List;
			// 
			// label11
			// 
			resources.ApplyResources(this.label11, "label11");
			this.label11.BackColor = System.Drawing.Color.Transparent;
			this.label11.ForeColor = System.Drawing.Color.Black;
			this.label11.Name = "label11";
			// 
			// label7
			// 
			resources.ApplyResources(this.label7, "label7");
			this.label7.BackColor = System.Drawing.Color.Transparent;
			this.label7.ForeColor = System.Drawing.Color.Black;
			this.label7.Name = "label7";
			// 
			// labelAttachLayers
			// 
			this.labelAttachLayers.BackColor = System.Drawing.Color.Transparent;
			this.labelAttachLayers.ForeColor = System.Drawing.Color.Navy;
			resources.ApplyResources(this.labelAttachLayers, "labelAttachLayers");
			this.labelAttachLayers.Name = "labelAttachLayers";
			// 
			// labelIgnoreLayers
			// 
			this.labelIgnoreLayers.BackColor = System.Drawing.Color.Transparent;
			this.labelIgnoreLayers.ForeColor = System.Drawing.Color.Navy;
			resources.ApplyResources(this.labelIgnoreLayers, "labelIgnoreLayers");
			this.labelIgnoreLayers.Name = "labelIgnoreLayers";
			// 
			// labelDefinePartsSheets
			// 
			this.labelDefinePartsSheets.BackColor = System.Drawing.Color.Transparent;
			this.labelDefinePartsSheets.ForeColor = System.Drawing.Color.Navy;
			resources.ApplyResources(this.labelDefinePartsSheets, "labelDefinePartsSheets");
			this.labelDefinePartsSheets.Name = "labelDefinePartsSheets";
			// 
			// janusSuperTip
			// 
			this.janusSuperTip.AutoPopDelay = 6000;
			this.janusSuperTip.ImageList = null;
			this.janusSuperTip.InitialDelay = 2000;
			// 
			// GarnonoWizardMapLayers
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.Controls.Add(this.uiGroupBoxChooseLayerMappings);
			this.Name = "GarnonoWizardMapLayers";
			resources.ApplyResources(this, "$this");
			this.Load += new System.EventHandler(this.GarnonoWizardMapLayers_Load);
			((System.ComponentModel.ISupportInitialize)(this.uiGroupBoxChooseLayerMappings)).EndInit();
			this.uiGroupBoxChooseLayerMappings.ResumeLayout(false);
			this.uiGroupBoxChooseLayerMappings.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.uiGroupBoxRepairOptions)).EndInit();
			this.uiGroupBoxRepairOptions.ResumeLayout(false);
			this.ResumeLayout(false);

		}
	}
}
