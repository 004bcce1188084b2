/*
 * Gathers sheet sizes for nesting: the user ticks sizes in a tree built from the stored standard
 * list, types a custom length and width, or both, and CollectSheetSizes returns each size as a
 * millimetre pair with a display name. Text in the boxes and tree is in the current unit system,
 * and UnitsHelper converts to and from millimetres whenever values are read or written.
 * NodeFormatting parses each node's text into its Tag, and the collection step reads only that
 * Tag. A second mode swaps the tree and custom box for a grid that edits the stored standard list;
 * saving replaces the list and rebuilds the tree. The text box handler keeps OK enabled only while
 * the custom size is empty or both values are positive.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using AngleSelection;
using App.Grid;
using Nesting.SheetAllocation;
using Telerik.WinControls.UI;
using UnitsHelper;

namespace Transforms
{
	/// <summary>
	/// A modal dialog whose caller reads the chosen sizes through CollectSheetSizes or the Sheet
	/// properties after it closes.
	/// </summary>
	internal sealed class AddSheetsDialog : Form
	{
		/// <summary>
		/// A preset size is used only when both values are positive; the -1 defaults mean none.
		/// </summary>
		public AddSheetsDialog(double x = -1.0, double y = -1.0)
		{
			// This must run first, because the Sheet setters below write into text boxes that are
			// created here.
			this.InitializeComponent();
			if (x > 0.0 && y > 0.0)
			{
				this.initialLength = x;
				this.initialWidth = y;
				this.hasInitialSize = true;
				// The setters format through MMValToUnitValStr, so the preset is taken as
				// millimetres and shown in the current units. Setting the text also raises
				// TextChanged, which colours the boxes and sets OK.
				this.SheetLength = this.initialLength;
				this.SheetWidth = this.initialWidth;
			}
			// With the command bar hidden, its add and delete buttons cannot be reached. Drag and
			// drop is switched off here, which overrides the true value set in
			// InitializeComponent.
			this.radCommandBar1.Visible = false;
			this.radTreeViewSheetSizes.AllowDragDrop = false;
		}

		/// <summary>
		/// double.Parse throws when the box is empty or not a number. Callers must read this only
		/// after the text has been validated.
		/// </summary>
		public double SheetLength
		{
			// Reads the box as current-unit text and returns millimetres.
			get
			{
				return UnitsHelper.UnitSystem.UnitValToMMVal(double.Parse(this.radTextBoxLength.Text));
			}
			set
			{
				this.radTextBoxLength.Text = UnitsHelper.UnitSystem.MMValToUnitValStr(value);
			}
		}

		public double SheetWidth
		{
			get
			{
				return UnitsHelper.UnitSystem.UnitValToMMVal(double.Parse(this.radTextBoxWidth.Text));
			}
			set
			{
				this.radTextBoxWidth.Text = UnitsHelper.UnitSystem.MMValToUnitValStr(value);
			}
		}

		/// <summary>
		/// Built from the raw box text, with no unit conversion. Boxes holding "2440" and "1220"
		/// give "2440x1220".
		/// </summary>
		public string SheetName
		{
			get
			{
				return this.radTextBoxLength.Text + "x" + this.radTextBoxWidth.Text;
			}
		}

		/// <summary>
		/// The last size is saved only when the dialog opened without a preset size, so a preset
		/// never overwrites the user's remembered values.
		/// </summary>
		private void SaveAndClose(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.OK;
			if (!this.hasInitialSize)
			{
				// Both getters call double.Parse, so the boxes must hold numbers when this runs.
				Settings.AddSheetWizard.LastSheetWidth = this.SheetWidth;
				Settings.AddSheetWizard.LastSheetLength = this.SheetLength;
				// Writes the settings out at once instead of waiting for a later save.
				Settings.PersistIni.PersistIniNow();
			}
			base.Close();
		}

		private void AddSheetsDialog_Load(object sender, EventArgs e)
		{
			// The unit label is read once at load, so the captions do not follow a later change of
			// units.
			this.labelLength.Text = "长度(" + UnitsHelper.UnitSystem.CurrentUnitsLabel + ")";
			this.labelWidth.Text = "宽度(" + UnitsHelper.UnitSystem.CurrentUnitsLabel + ")";
			this.LoadSheetSizeTree();
		}

		private void LoadSheetSizeTree()
		{
			// Clearing drops every node, together with its check state.
			this.radTreeViewSheetSizes.Nodes.Clear();
			List<Tuple<double, double>> standardSheetSizes = Settings.AddSheetWizard.StandardSheetSizes;
			List<RadTreeNode> list = new List<RadTreeNode>();
			foreach (Tuple<double, double> tuple in standardSheetSizes)
			{
				// The stored numbers go into the text without conversion. NodeFormatting later
				// reads this text back as current-unit values.
				list.Add(new RadTreeNode(tuple.Item1.ToString() + "x" + tuple.Item2.ToString()));
			}
			// The root is created only when there is at least one size, so an empty list leaves
			// the tree empty.
			if (standardSheetSizes.Count > 0)
			{
				// This text has no "x", so TryParseSheetSize rejects it and the root never carries
				// a size.
				RadTreeNode radTreeNode = new RadTreeNode("All Sheets");
				radTreeNode.Expanded = true;
				radTreeNode.Nodes.AddRange(list);
				this.radTreeViewSheetSizes.Nodes.Add(radTreeNode);
			}
		}

		/// <summary>
		/// Parses to millimetres and back, which rewrites both boxes in the current unit format.
		/// </summary>
		private void RefreshSizeTextBoxes()
		{
			// Both getters use double.Parse, so an empty or non-numeric box throws here.
			this.radTextBoxWidth.Text = UnitsHelper.UnitSystem.MMValToUnitValStr(this.SheetWidth);
			this.radTextBoxLength.Text = UnitsHelper.UnitSystem.MMValToUnitValStr(this.SheetLength);
		}

		/// <summary>
		/// Checking a node pushes its state to every child, and each child's change re-enters this
		/// handler. When all siblings now agree, the parent takes the same state. Otherwise the
		/// parent is cleared with the flag raised, so clearing it does not cascade down and uncheck
		/// the siblings that are still ticked.
		/// </summary>
		private void radTreeViewSheetSizes_NodeCheckedChanged(object sender, TreeNodeCheckedEventArgs e)
		{
			if (this.suppressCheckSync)
			{
				return;
			}
			// Each assignment raises this event again for that child, so a check spreads down
			// through every level below it.
			using (IEnumerator<RadTreeNode> enumerator = e.Node.Nodes.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					RadTreeNode radTreeNode = enumerator.Current;
					radTreeNode.Checked = e.Node.Checked;
				}
			}
			// Suppose a root has children A and B, and A is checked. Checking B finds both
			// siblings checked, so the root becomes checked. That change re-enters here and pushes
			// checked to A and B, which already hold that state.
			if (e.Node.Parent != null && e.Node.Parent.Checked != e.Node.Checked)
			{
				// Stays true only if every sibling, this node included, has the new state.
				bool flag = true;
				using (IEnumerator<RadTreeNode> enumerator = e.Node.Parent.Nodes.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						if (enumerator.Current.Checked != e.Node.Checked)
						{
							flag = false;
						}
					}
				}
				if (flag)
				{
					e.Node.Parent.Checked = e.Node.Checked;
					return;
				}
				// While this flag is set, the handler returns at once, so the parent's change is
				// not propagated to its children.
				this.suppressCheckSync = true;
				e.Node.Parent.Checked = false;
				this.suppressCheckSync = false;
			}
		}

		/// <summary>
		/// The node is selected first because BeginEdit edits the selected node.
		/// </summary>
		private void radTreeViewSheetSizes_NodeMouseDoubleClick(object sender, RadTreeViewEventArgs e)
		{
			this.radTreeViewSheetSizes.SelectedNode = e.Node;
			this.radTreeViewSheetSizes.BeginEdit();
		}

		private void radTreeViewSheetSizes_EditorRequired(object sender, TreeNodeEditorRequiredEventArgs e)
		{
		}

		private void CloseDialog(object sender, EventArgs e)
		{
			base.Close();
		}

		private void radTreeViewSheetSizes_EditorInitialized(object sender, TreeNodeEditorInitializedEventArgs e)
		{
			// Starts the editor with the node's current text, so the edit changes the existing
			// value instead of starting empty.
			e.Editor.Value = e.Node.Text;
		}

		private void radTreeViewSheetSizes_Edited(object sender, TreeNodeEditedEventArgs e)
		{
		}

		/// <summary>
		/// Every node whose text parses as a size gets its millimetre pair in Tag;
		/// CollectCheckedSizes reads only Tag. Nodes that fail to parse, such as the "All Sheets"
		/// root, are drawn blue and get a null Tag, so they add nothing even when checked.
		/// </summary>
		private void radTreeViewSheetSizes_NodeFormatting(object sender, TreeNodeFormattingEventArgs e)
		{
			// Nodes with no text keep whatever colour and Tag they already had.
			if (e.Node != null && !string.IsNullOrEmpty(e.Node.Text))
			{
				string text = e.Node.Text;
				double b;
				double item;
				if (this.TryParseSheetSize(text, out b, out item))
				{
					e.Node.ForeColor = Color.Black;
					// The Tag is rewritten on every formatting pass, so it follows edits to the
					// node text.
					e.Node.Tag = new Tuple<double, double>(b, item);
					return;
				}
				e.Node.ForeColor = Color.Blue;
				e.Node.Tag = null;
			}
		}

		/// <summary>
		/// Splits at the first "x" and needs both parts to parse as positive numbers, read in the
		/// current units and returned in millimetres. For "2440x1220", length is 2440 and width is
		/// 1220 before conversion. The outputs carry meaning only when this returns true.
		/// </summary>
		private bool TryParseSheetSize(string text, out double length, out double width)
		{
			// Only a lowercase "x" splits the text, so "2440X1220" fails to parse. Text with no
			// separator returns false.
			int num = text.IndexOf("x");
			width = -1.0;
			length = -1.0;
			// The part after the separator is the width and the part before it is the length. In
			// "x5" the length part is empty, so its TryParse fails and the method returns false.
			if (num > -1 && double.TryParse(text.Substring(num + 1), out width) && double.TryParse(text.Substring(0, num), out length) && width > 0.0 && length > 0.0)
			{
				width = UnitsHelper.UnitSystem.UnitValToMMVal(width);
				length = UnitsHelper.UnitSystem.UnitValToMMVal(length);
				return true;
			}
			return false;
		}

		private void commandBarButtonAddCategory_Click(object sender, EventArgs e)
		{
			// A new top-level node whose text has no "x", so it holds no size of its own and only
			// groups children.
			this.radTreeViewSheetSizes.Nodes.Add("New Category");
		}

		private void commandBarButtonAddChild_Click(object sender, EventArgs e)
		{
			// Nothing is selected, so there is no parent for the new child.
			if (this.radTreeViewSheetSizes.SelectedNode == null)
			{
				return;
			}
			// This placeholder text parses as a valid size, so a new child counts as a real size
			// until it is edited.
			this.radTreeViewSheetSizes.SelectedNode.Nodes.Add("10x10");
		}

		private void commandBarButtonDelete_Click(object sender, EventArgs e)
		{
			if (this.radTreeViewSheetSizes.SelectedNode == null)
			{
				return;
			}
			// Top-level nodes belong to the tree's own collection, not to a parent.
			if (this.radTreeViewSheetSizes.SelectedNode.Parent == null)
			{
				this.radTreeViewSheetSizes.Nodes.Remove(this.radTreeViewSheetSizes.SelectedNode);
				return;
			}
			this.radTreeViewSheetSizes.SelectedNode.Parent.Nodes.Remove(this.radTreeViewSheetSizes.SelectedNode);
		}

		private void radButtonOK_Click(object sender, EventArgs e)
		{
			// Closes with OK without storing the last size, unlike SaveAndClose.
			this.DialogResult = DialogResult.OK;
			base.Close();
		}

		private void radButtonCancel_Click(object sender, EventArgs e)
		{
			// Closes with Cancel.
			this.DialogResult = DialogResult.Cancel;
			base.Close();
		}

		/// <summary>
		/// Checked tree sizes come first, then the typed custom size. The custom size is added only
		/// if both boxes hold positive numbers, so two empty boxes add nothing. The name is the raw
		/// text as typed, in the current units.
		/// </summary>
		internal List<Tuple<double, double, string>> CollectSheetSizes()
		{
			List<Tuple<double, double, string>> list = new List<Tuple<double, double, string>>();
			this.CollectCheckedSizes(list);
			double item;
			double item2;
			// The length box comes before the "x", so item2 receives the length and item the
			// width.
			if (this.TryParseSheetSize(this.radTextBoxLength.Text + "x" + this.radTextBoxWidth.Text, out item2, out item))
			{
				list.Add(new Tuple<double, double, string>(item2, item, this.radTextBoxLength.Text + "x" + this.radTextBoxWidth.Text));
			}
			return list;
		}

		private void CollectCheckedSizes(List<Tuple<double, double, string>> sizes)
		{
			// Walks only the top-level nodes; AddCheckedNodeSizes recurses into everything below
			// them.
			using (IEnumerator<RadTreeNode> enumerator = this.radTreeViewSheetSizes.Nodes.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					RadTreeNode node = enumerator.Current;
					AddSheetsDialog.AddCheckedNodeSizes(sizes, node);
				}
			}
		}

		private static void AddCheckedNodeSizes(List<Tuple<double, double, string>> sizes, RadTreeNode node)
		{
			// A node's own check is tested apart from its children. A checked category with
			// checked children adds each child, and an unchecked category still recurses, so
			// checked children under a partly ticked category are found.
			if (node.Checked)
			{
				Tuple<double, double> tuple = node.Tag as Tuple<double, double>;
				if (tuple != null)
				{
					Tuple<double, double, string> item = new Tuple<double, double, string>(tuple.Item1, tuple.Item2, node.Text);
					sizes.Add(item);
				}
			}
			using (IEnumerator<RadTreeNode> enumerator = node.Nodes.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					RadTreeNode child = enumerator.Current;
					AddSheetsDialog.AddCheckedNodeSizes(sizes, child);
				}
			}
		}

		/// <summary>
		/// The grid does not allow adding new rows, so 100 blank rows after the stored sizes act as
		/// empty slots for new entries.
		/// </summary>
		private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			List<Tuple<double, double>> standardSheetSizes = Settings.AddSheetWizard.StandardSheetSizes;
			// Clearing first keeps reopened rows from piling up on top of earlier ones.
			this.radGridViewSheetSizes.Rows.Clear();
			foreach (Tuple<double, double> tuple in standardSheetSizes)
			{
				this.radGridViewSheetSizes.Rows.Add(new object[]
				{
					tuple.Item1,
					tuple.Item2
				});
			}
			for (int i = 0; i < 100; i++)
			{
				// Each blank row has two null cells, which SaveStandardSheetSizes skips.
				this.radGridViewSheetSizes.Rows.Add(new object[2]);
			}
			this.panelEditSheetSizes.Visible = true;
			Panel panel = this.panelSheetsTree;
			RadGroupBox radGroupBox = this.radGroupBoxCustomSheet;
			RadButton radButton = this.radButtonOK;
			// The tree, custom box and OK and Cancel buttons stay hidden while the grid is shown.
			// The Save and Cancel links restore them.
			this.radButtonCancel.Visible = false;
			radButton.Visible = false;
			radGroupBox.Visible = false;
			panel.Visible = false;
		}

		/// <summary>
		/// Rows with either cell empty are skipped. The decimal columns hold decimal values, so
		/// each cell is unboxed as decimal before it is converted to double. The stored list is
		/// replaced as a whole.
		/// </summary>
		private void SaveStandardSheetSizes()
		{
			List<Tuple<double, double>> list = new List<Tuple<double, double>>();
			foreach (GridViewRowInfo gridViewRowInfo in this.radGridViewSheetSizes.Rows)
			{
				// A row with only one value filled in is dropped along with the empty rows.
				if (gridViewRowInfo.Cells[0].Value != null && gridViewRowInfo.Cells[1].Value != null)
				{
					// A boxed decimal cannot be unboxed straight to double; that cast would throw
					// InvalidCastException.
					double item = (double)((decimal)gridViewRowInfo.Cells[0].Value);
					double item2 = (double)((decimal)gridViewRowInfo.Cells[1].Value);
					list.Add(new Tuple<double, double>(item, item2));
				}
			}
			// Only the settings value is assigned here; PersistIniNow is not called.
			Settings.AddSheetWizard.StandardSheetSizes = list;
		}

		/// <summary>
		/// The tree is rebuilt so the saved sizes show up. This clears every node, so all check
		/// states are lost.
		/// </summary>
		private void linkLabelSave_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			// Saving comes first so that LoadSheetSizeTree reads the new list.
			this.SaveStandardSheetSizes();
			this.LoadSheetSizeTree();
			Panel panel = this.panelSheetsTree;
			RadGroupBox radGroupBox = this.radGroupBoxCustomSheet;
			RadButton radButton = this.radButtonOK;
			this.radButtonCancel.Visible = true;
			radButton.Visible = true;
			radGroupBox.Visible = true;
			panel.Visible = true;
			this.panelEditSheetSizes.Visible = false;
		}

		private void linkLabelCancel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			// Leaves the stored list and the tree as they were. Rows edited in the grid stay until
			// the next open clears them.
			Panel panel = this.panelSheetsTree;
			RadGroupBox radGroupBox = this.radGroupBoxCustomSheet;
			RadButton radButton = this.radButtonOK;
			this.radButtonCancel.Visible = true;
			radButton.Visible = true;
			radGroupBox.Visible = true;
			panel.Visible = true;
			this.panelEditSheetSizes.Visible = false;
		}

		/// <summary>
		/// When the last row is deleted, adding rows is turned back on so the grid cannot be left
		/// with no way to enter a size.
		/// </summary>
		private void radGridViewSheetSizes_UserDeletedRow(object sender, GridViewRowEventArgs e)
		{
			// Rows.Count counts every row, the blank padding rows included.
			if (this.radGridViewSheetSizes.Rows.Count < 1)
			{
				this.radGridViewSheetSizes.AllowAddNewRow = true;
			}
		}

		/// <summary>
		/// Both text boxes are wired to this handler. When both are empty the form is valid, since
		/// sheets may come from the tree alone. Either box being invalid disables OK, and OK is
		/// enabled again only when both values are positive.
		/// </summary>
		private void radTextBoxWidth_TextChanged(object sender, EventArgs e)
		{
			// Both empty means no custom size, and CollectSheetSizes then adds nothing from the
			// boxes.
			if (string.IsNullOrEmpty(this.radTextBoxLength.Text) && string.IsNullOrEmpty(this.radTextBoxWidth.Text))
			{
				this.radTextBoxLength.TextBoxElement.ForeColor = Color.Black;
				this.radTextBoxLength.TextBoxElement.BackColor = Color.White;
				this.radTextBoxWidth.TextBoxElement.ForeColor = Color.Black;
				this.radTextBoxWidth.TextBoxElement.BackColor = Color.White;
				this.radButtonOK.Enabled = true;
				return;
			}
			// With length "100" and width "", the length passes but the width fails. That disables
			// OK and marks the width red.
			double num = -1.0;
			if (double.TryParse(this.radTextBoxLength.Text, out num) && num > 0.0)
			{
				this.radTextBoxLength.TextBoxElement.ForeColor = Color.Black;
				this.radTextBoxLength.TextBoxElement.BackColor = Color.White;
			}
			else
			{
				this.radButtonOK.Enabled = false;
				this.radTextBoxLength.TextBoxElement.ForeColor = Color.Red;
				this.radTextBoxLength.TextBoxElement.BackColor = Color.LightGray;
			}
			double num2 = -1.0;
			if (double.TryParse(this.radTextBoxWidth.Text, out num2) && num2 > 0.0)
			{
				this.radTextBoxWidth.TextBoxElement.ForeColor = Color.Black;
				this.radTextBoxWidth.TextBoxElement.BackColor = Color.White;
			}
			else
			{
				this.radButtonOK.Enabled = false;
				this.radTextBoxWidth.TextBoxElement.ForeColor = Color.Red;
				this.radTextBoxWidth.TextBoxElement.BackColor = Color.LightGray;
			}
			// Re-enables OK here, since either branch above may have disabled it on an earlier
			// keystroke.
			if (num > 0.0 && num2 > 0.0)
			{
				this.radButtonOK.Enabled = true;
			}
		}

		/// <summary>
		/// Only sets the text colour and never sets e.Cancel, so focus can always leave the box. An
		/// empty box turns red here, although TextChanged treats two empty boxes as valid.
		/// </summary>
		private void SizeTextBox_Validating(object sender, CancelEventArgs e)
		{
			RadTextBox radTextBox = sender as RadTextBox;
			if (string.IsNullOrEmpty(radTextBox.Text))
			{
				radTextBox.TextBoxElement.ForeColor = Color.Red;
				return;
			}
			double num = -1.0;
			if (double.TryParse(radTextBox.Text, out num) && num > 0.0)
			{
				radTextBox.TextBoxElement.ForeColor = Color.Black;
				return;
			}
			radTextBox.TextBoxElement.ForeColor = Color.Red;
		}

		protected override void Dispose(bool disposing)
		{
			// Disposes the components container when it exists, before the base form disposes its
			// controls.
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the layout. ApplyResources loads positions, sizes and text from the form's
		/// resources. The grid has two decimal columns with three decimal places, and new rows are
		/// turned off, which is why the blank padding rows are added. The tree gets checkboxes and
		/// in-place editing. Both size boxes share one TextChanged handler.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(AddSheetsDialog));
			GridViewDecimalColumn gridViewDecimalColumn = new GridViewDecimalColumn();
			GridViewDecimalColumn gridViewDecimalColumn2 = new GridViewDecimalColumn();
			TableViewDefinition tableViewDefinition = new TableViewDefinition();
			this.radTreeViewSheetSizes = new RadTreeView();
			this.radPanel1 = new RadPanel();
			this.panelEditSheetSizes = new Panel();
			this.panel4 = new Panel();
			this.linkLabelSave = new LinkLabel();
			this.linkLabelCancel = new LinkLabel();
			this.radGridViewSheetSizes = new RadGridView();
			this.panelSheetsTree = new Panel();
			this.radCommandBar1 = new RadCommandBar();
			this.commandBarRowElement1 = new CommandBarRowElement();
			this.commandBarStripElement1 = new CommandBarStripElement();
			this.commandBarButtonAddCategory = new CommandBarButton();
			this.commandBarButtonAddChild = new CommandBarButton();
			this.commandBarButtonDelete = new CommandBarButton();
			this.panelSetupSheetSizes = new Panel();
			this.linkLabel1 = new LinkLabel();
			this.radGroupBox1 = new RadGroupBox();
			this.radGroupBoxCustomSheet = new RadGroupBox();
			this.radTextBoxLength = new RadTextBox();
			this.pictureBox1 = new PictureBox();
			this.orientedTextLabelPicWidth = new OrientedTextLabel();
			this.labelPicLength = new Label();
			this.radLabel1 = new RadLabel();
			this.radTextBoxWidth = new RadTextBox();
			this.labelLength = new RadLabel();
			this.labelWidth = new RadLabel();
			this.radButtonCancel = new RadButton();
			this.radButtonOK = new RadButton();
			this.panel1 = new Panel();
			this.radTreeViewSheetSizes.BeginInit();
			this.radPanel1.BeginInit();
			this.radPanel1.SuspendLayout();
			this.panelEditSheetSizes.SuspendLayout();
			this.panel4.SuspendLayout();
			this.radGridViewSheetSizes.BeginInit();
			this.radGridViewSheetSizes.MasterTemplate.BeginInit();
			this.panelSheetsTree.SuspendLayout();
			this.radCommandBar1.BeginInit();
			this.panelSetupSheetSizes.SuspendLayout();
			this.radGroupBox1.BeginInit();
			this.radGroupBox1.SuspendLayout();
			this.radGroupBoxCustomSheet.BeginInit();
			this.radGroupBoxCustomSheet.SuspendLayout();
			this.radTextBoxLength.BeginInit();
			((ISupportInitialize)this.pictureBox1).BeginInit();
			this.radLabel1.BeginInit();
			this.radTextBoxWidth.BeginInit();
			this.labelLength.BeginInit();
			this.labelWidth.BeginInit();
			this.radButtonCancel.BeginInit();
			this.radButtonOK.BeginInit();
			base.SuspendLayout();
			this.radTreeViewSheetSizes.AllowDragDrop = true;
			this.radTreeViewSheetSizes.AllowEdit = true;
			this.radTreeViewSheetSizes.BackColor = SystemColors.Control;
			this.radTreeViewSheetSizes.CheckBoxes = true;
			this.radTreeViewSheetSizes.Cursor = Cursors.Default;
			componentResourceManager.ApplyResources(this.radTreeViewSheetSizes, "radTreeViewSheetSizes");
			this.radTreeViewSheetSizes.ForeColor = Color.Black;
			this.radTreeViewSheetSizes.Name = "radTreeViewSheetSizes";
			this.radTreeViewSheetSizes.SpacingBetweenNodes = -1;
			this.radTreeViewSheetSizes.ThemeName = "Office2010Black";
			this.radTreeViewSheetSizes.EditorRequired += this.radTreeViewSheetSizes_EditorRequired;
			this.radTreeViewSheetSizes.EditorInitialized += this.radTreeViewSheetSizes_EditorInitialized;
			this.radTreeViewSheetSizes.Edited += this.radTreeViewSheetSizes_Edited;
			this.radTreeViewSheetSizes.NodeMouseDoubleClick += this.radTreeViewSheetSizes_NodeMouseDoubleClick;
			this.radTreeViewSheetSizes.NodeCheckedChanged += this.radTreeViewSheetSizes_NodeCheckedChanged;
			this.radTreeViewSheetSizes.NodeFormatting += this.radTreeViewSheetSizes_NodeFormatting;
			this.radPanel1.BackColor = Color.Transparent;
			this.radPanel1.Controls.Add(this.panelEditSheetSizes);
			this.radPanel1.Controls.Add(this.panelSheetsTree);
			componentResourceManager.ApplyResources(this.radPanel1, "radPanel1");
			this.radPanel1.Name = "radPanel1";
			this.radPanel1.ThemeName = "Office2010Black";
			this.panelEditSheetSizes.Controls.Add(this.panel4);
			this.panelEditSheetSizes.Controls.Add(this.radGridViewSheetSizes);
			componentResourceManager.ApplyResources(this.panelEditSheetSizes, "panelEditSheetSizes");
			this.panelEditSheetSizes.Name = "panelEditSheetSizes";
			this.panel4.BackColor = Color.Transparent;
			this.panel4.Controls.Add(this.linkLabelSave);
			this.panel4.Controls.Add(this.linkLabelCancel);
			componentResourceManager.ApplyResources(this.panel4, "panel4");
			this.panel4.Name = "panel4";
			componentResourceManager.ApplyResources(this.linkLabelSave, "linkLabelSave");
			this.linkLabelSave.LinkColor = Color.Black;
			this.linkLabelSave.Name = "linkLabelSave";
			this.linkLabelSave.TabStop = true;
			this.linkLabelSave.LinkClicked += this.linkLabelSave_LinkClicked;
			componentResourceManager.ApplyResources(this.linkLabelCancel, "linkLabelCancel");
			this.linkLabelCancel.LinkColor = Color.Black;
			this.linkLabelCancel.Name = "linkLabelCancel";
			this.linkLabelCancel.TabStop = true;
			this.linkLabelCancel.LinkClicked += this.linkLabelCancel_LinkClicked;
			componentResourceManager.ApplyResources(this.radGridViewSheetSizes, "radGridViewSheetSizes");
			this.radGridViewSheetSizes.EnterKeyMode = RadGridViewEnterKeyMode.EnterMovesToNextCell;
			this.radGridViewSheetSizes.MasterTemplate.AllowAddNewRow = false;
			this.radGridViewSheetSizes.MasterTemplate.AllowColumnReorder = false;
			this.radGridViewSheetSizes.MasterTemplate.AllowColumnResize = false;
			gridViewDecimalColumn.AllowSort = false;
			gridViewDecimalColumn.DecimalPlaces = 3;
			componentResourceManager.ApplyResources(gridViewDecimalColumn, "gridViewDecimalColumn1");
			gridViewDecimalColumn.Name = "column1";
			gridViewDecimalColumn.TextAlignment = ContentAlignment.MiddleCenter;
			gridViewDecimalColumn.Width = 130;
			gridViewDecimalColumn2.AllowSort = false;
			gridViewDecimalColumn2.DecimalPlaces = 3;
			componentResourceManager.ApplyResources(gridViewDecimalColumn2, "gridViewDecimalColumn2");
			gridViewDecimalColumn2.Name = "column2";
			gridViewDecimalColumn2.TextAlignment = ContentAlignment.MiddleCenter;
			gridViewDecimalColumn2.Width = 130;
			this.radGridViewSheetSizes.MasterTemplate.Columns.AddRange(new GridViewDataColumn[]
			{
				gridViewDecimalColumn,
				gridViewDecimalColumn2
			});
			this.radGridViewSheetSizes.MasterTemplate.EnableGrouping = false;
			this.radGridViewSheetSizes.MasterTemplate.MultiSelect = true;
			this.radGridViewSheetSizes.MasterTemplate.ViewDefinition = tableViewDefinition;
			this.radGridViewSheetSizes.Name = "radGridViewSheetSizes";
			this.radGridViewSheetSizes.ThemeName = "Office2010Black";
			this.radGridViewSheetSizes.UserDeletedRow += this.radGridViewSheetSizes_UserDeletedRow;
			this.panelSheetsTree.Controls.Add(this.radTreeViewSheetSizes);
			this.panelSheetsTree.Controls.Add(this.radCommandBar1);
			this.panelSheetsTree.Controls.Add(this.panelSetupSheetSizes);
			componentResourceManager.ApplyResources(this.panelSheetsTree, "panelSheetsTree");
			this.panelSheetsTree.Name = "panelSheetsTree";
			componentResourceManager.ApplyResources(this.radCommandBar1, "radCommandBar1");
			this.radCommandBar1.Name = "radCommandBar1";
			this.radCommandBar1.Rows.AddRange(new CommandBarRowElement[]
			{
				this.commandBarRowElement1
			});
			this.radCommandBar1.ThemeName = "Office2010Black";
			componentResourceManager.ApplyResources(this.commandBarRowElement1, "commandBarRowElement1");
			this.commandBarRowElement1.MinSize = new Size(25, 25);
			this.commandBarRowElement1.Strips.AddRange(new CommandBarStripElement[]
			{
				this.commandBarStripElement1
			});
			componentResourceManager.ApplyResources(this.commandBarStripElement1, "commandBarStripElement1");
			this.commandBarStripElement1.Grip.Alignment = (ContentAlignment)componentResourceManager.GetObject("resource.Alignment");
			this.commandBarStripElement1.Grip.AngleTransform = (float)componentResourceManager.GetObject("resource.AngleTransform");
			this.commandBarStripElement1.Grip.FlipText = (bool)componentResourceManager.GetObject("resource.FlipText");
			this.commandBarStripElement1.Grip.Margin = (Padding)componentResourceManager.GetObject("resource.Margin");
			this.commandBarStripElement1.Grip.Padding = (Padding)componentResourceManager.GetObject("resource.Padding");
			this.commandBarStripElement1.Grip.RightToLeft = (bool)componentResourceManager.GetObject("resource.RightToLeft");
			this.commandBarStripElement1.Grip.Text = componentResourceManager.GetString("resource.Text");
			this.commandBarStripElement1.Grip.TextOrientation = (Orientation)componentResourceManager.GetObject("resource.TextOrientation");
			this.commandBarStripElement1.Grip.TextWrap = (bool)componentResourceManager.GetObject("resource.TextWrap");
			this.commandBarStripElement1.Items.AddRange(new RadCommandBarBaseItem[]
			{
				this.commandBarButtonAddCategory,
				this.commandBarButtonAddChild,
				this.commandBarButtonDelete
			});
			this.commandBarStripElement1.Name = "commandBarStripElement1";
			this.commandBarStripElement1.OverflowButton.Alignment = (ContentAlignment)componentResourceManager.GetObject("resource.Alignment1");
			this.commandBarStripElement1.OverflowButton.AngleTransform = (float)componentResourceManager.GetObject("resource.AngleTransform1");
			this.commandBarStripElement1.OverflowButton.FlipText = (bool)componentResourceManager.GetObject("resource.FlipText1");
			this.commandBarStripElement1.OverflowButton.Margin = (Padding)componentResourceManager.GetObject("resource.Margin1");
			this.commandBarStripElement1.OverflowButton.Padding = (Padding)componentResourceManager.GetObject("resource.Padding1");
			this.commandBarStripElement1.OverflowButton.RightToLeft = (bool)componentResourceManager.GetObject("resource.RightToLeft1");
			this.commandBarStripElement1.OverflowButton.Text = componentResourceManager.GetString("resource.Text1");
			this.commandBarStripElement1.OverflowButton.TextOrientation = (Orientation)componentResourceManager.GetObject("resource.TextOrientation1");
			this.commandBarStripElement1.OverflowButton.TextWrap = (bool)componentResourceManager.GetObject("resource.TextWrap1");
			((RadCommandBarGrip)this.commandBarStripElement1.GetChildAt(0)).TextWrap = (bool)componentResourceManager.GetObject("resource.TextWrap2");
			((RadCommandBarGrip)this.commandBarStripElement1.GetChildAt(0)).TextOrientation = (Orientation)componentResourceManager.GetObject("resource.TextOrientation2");
			((RadCommandBarGrip)this.commandBarStripElement1.GetChildAt(0)).FlipText = (bool)componentResourceManager.GetObject("resource.FlipText2");
			((RadCommandBarGrip)this.commandBarStripElement1.GetChildAt(0)).Text = componentResourceManager.GetString("resource.Text2");
			((RadCommandBarGrip)this.commandBarStripElement1.GetChildAt(0)).Padding = (Padding)componentResourceManager.GetObject("resource.Padding2");
			((RadCommandBarGrip)this.commandBarStripElement1.GetChildAt(0)).Margin = (Padding)componentResourceManager.GetObject("resource.Margin2");
			((RadCommandBarGrip)this.commandBarStripElement1.GetChildAt(0)).Alignment = (ContentAlignment)componentResourceManager.GetObject("resource.Alignment2");
			((RadCommandBarGrip)this.commandBarStripElement1.GetChildAt(0)).RightToLeft = (bool)componentResourceManager.GetObject("resource.RightToLeft2");
			((RadCommandBarGrip)this.commandBarStripElement1.GetChildAt(0)).AngleTransform = (float)componentResourceManager.GetObject("resource.AngleTransform2");
			((RadCommandBarOverflowButton)this.commandBarStripElement1.GetChildAt(2)).TextWrap = (bool)componentResourceManager.GetObject("resource.TextWrap3");
			((RadCommandBarOverflowButton)this.commandBarStripElement1.GetChildAt(2)).TextOrientation = (Orientation)componentResourceManager.GetObject("resource.TextOrientation3");
			((RadCommandBarOverflowButton)this.commandBarStripElement1.GetChildAt(2)).FlipText = (bool)componentResourceManager.GetObject("resource.FlipText3");
			((RadCommandBarOverflowButton)this.commandBarStripElement1.GetChildAt(2)).Text = componentResourceManager.GetString("resource.Text3");
			((RadCommandBarOverflowButton)this.commandBarStripElement1.GetChildAt(2)).Padding = (Padding)componentResourceManager.GetObject("resource.Padding3");
			((RadCommandBarOverflowButton)this.commandBarStripElement1.GetChildAt(2)).Margin = (Padding)componentResourceManager.GetObject("resource.Margin3");
			((RadCommandBarOverflowButton)this.commandBarStripElement1.GetChildAt(2)).Alignment = (ContentAlignment)componentResourceManager.GetObject("resource.Alignment3");
			((RadCommandBarOverflowButton)this.commandBarStripElement1.GetChildAt(2)).RightToLeft = (bool)componentResourceManager.GetObject("resource.RightToLeft3");
			((RadCommandBarOverflowButton)this.commandBarStripElement1.GetChildAt(2)).AngleTransform = (float)componentResourceManager.GetObject("resource.AngleTransform3");
			componentResourceManager.ApplyResources(this.commandBarButtonAddCategory, "commandBarButtonAddCategory");
			this.commandBarButtonAddCategory.AutoSize = false;
			this.commandBarButtonAddCategory.Bounds = new Rectangle(0, 0, 26, 26);
			this.commandBarButtonAddCategory.Image = (Image)componentResourceManager.GetObject("commandBarButtonAddCategory.Image");
			this.commandBarButtonAddCategory.Name = "commandBarButtonAddCategory";
			this.commandBarButtonAddCategory.Click += this.commandBarButtonAddCategory_Click;
			componentResourceManager.ApplyResources(this.commandBarButtonAddChild, "commandBarButtonAddChild");
			this.commandBarButtonAddChild.AutoSize = false;
			this.commandBarButtonAddChild.Bounds = new Rectangle(0, 0, 26, 26);
			this.commandBarButtonAddChild.Image = (Image)componentResourceManager.GetObject("commandBarButtonAddChild.Image");
			this.commandBarButtonAddChild.Name = "commandBarButtonAddChild";
			this.commandBarButtonAddChild.Click += this.commandBarButtonAddChild_Click;
			componentResourceManager.ApplyResources(this.commandBarButtonDelete, "commandBarButtonDelete");
			this.commandBarButtonDelete.AutoSize = false;
			this.commandBarButtonDelete.Bounds = new Rectangle(0, 0, 26, 26);
			this.commandBarButtonDelete.Image = (Image)componentResourceManager.GetObject("commandBarButtonDelete.Image");
			this.commandBarButtonDelete.Name = "commandBarButtonDelete";
			this.commandBarButtonDelete.Click += this.commandBarButtonDelete_Click;
			this.panelSetupSheetSizes.Controls.Add(this.linkLabel1);
			componentResourceManager.ApplyResources(this.panelSetupSheetSizes, "panelSetupSheetSizes");
			this.panelSetupSheetSizes.Name = "panelSetupSheetSizes";
			componentResourceManager.ApplyResources(this.linkLabel1, "linkLabel1");
			this.linkLabel1.LinkColor = Color.Black;
			this.linkLabel1.Name = "linkLabel1";
			this.linkLabel1.TabStop = true;
			this.linkLabel1.LinkClicked += this.linkLabel1_LinkClicked;
			this.radGroupBox1.AccessibleRole = AccessibleRole.Grouping;
			this.radGroupBox1.BackColor = Color.Transparent;
			this.radGroupBox1.Controls.Add(this.radPanel1);
			componentResourceManager.ApplyResources(this.radGroupBox1, "radGroupBox1");
			this.radGroupBox1.Name = "radGroupBox1";
			this.radGroupBox1.ThemeName = "Office2010Black";
			this.radGroupBoxCustomSheet.AccessibleRole = AccessibleRole.Grouping;
			this.radGroupBoxCustomSheet.Controls.Add(this.radTextBoxLength);
			this.radGroupBoxCustomSheet.Controls.Add(this.pictureBox1);
			this.radGroupBoxCustomSheet.Controls.Add(this.radTextBoxWidth);
			this.radGroupBoxCustomSheet.Controls.Add(this.labelLength);
			this.radGroupBoxCustomSheet.Controls.Add(this.labelWidth);
			this.radGroupBoxCustomSheet.Controls.Add(this.orientedTextLabelPicWidth);
			this.radGroupBoxCustomSheet.Controls.Add(this.labelPicLength);
			this.radGroupBoxCustomSheet.Controls.Add(this.radLabel1);
			componentResourceManager.ApplyResources(this.radGroupBoxCustomSheet, "radGroupBoxCustomSheet");
			this.radGroupBoxCustomSheet.Name = "radGroupBoxCustomSheet";
			this.radGroupBoxCustomSheet.ThemeName = "Office2010Black";
			this.radTextBoxLength.BackColor = Color.White;
			componentResourceManager.ApplyResources(this.radTextBoxLength, "radTextBoxLength");
			this.radTextBoxLength.Name = "radTextBoxLength";
			this.radTextBoxLength.ThemeName = "Windows7";
			this.radTextBoxLength.TextChanged += this.radTextBoxWidth_TextChanged;
			this.pictureBox1.BackColor = Color.Gray;
			this.pictureBox1.BorderStyle = BorderStyle.FixedSingle;
			componentResourceManager.ApplyResources(this.pictureBox1, "pictureBox1");
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.TabStop = false;
			this.orientedTextLabelPicWidth.BackColor = Color.Transparent;
			componentResourceManager.ApplyResources(this.orientedTextLabelPicWidth, "orientedTextLabelPicWidth");
			this.orientedTextLabelPicWidth.ForeColor = Color.DimGray;
			this.orientedTextLabelPicWidth.Name = "orientedTextLabelPicWidth";
			this.orientedTextLabelPicWidth.RotationAngle = 270;
			this.orientedTextLabelPicWidth.TextDirection = TextDirectionKind.Failed;
			this.orientedTextLabelPicWidth.TextOrientation = TextOrientationKind.Done;
			this.labelPicLength.BackColor = Color.Transparent;
			componentResourceManager.ApplyResources(this.labelPicLength, "labelPicLength");
			this.labelPicLength.ForeColor = Color.DimGray;
			this.labelPicLength.Name = "labelPicLength";
			componentResourceManager.ApplyResources(this.radLabel1, "radLabel1");
			this.radLabel1.BackColor = Color.Transparent;
			this.radLabel1.ForeColor = Color.Black;
			this.radLabel1.Name = "radLabel1";
			this.radTextBoxWidth.BackColor = Color.White;
			componentResourceManager.ApplyResources(this.radTextBoxWidth, "radTextBoxWidth");
			this.radTextBoxWidth.Name = "radTextBoxWidth";
			this.radTextBoxWidth.ThemeName = "Windows7";
			this.radTextBoxWidth.TextChanged += this.radTextBoxWidth_TextChanged;
			componentResourceManager.ApplyResources(this.labelLength, "labelLength");
			this.labelLength.BackColor = Color.Transparent;
			this.labelLength.ForeColor = Color.Black;
			this.labelLength.Name = "labelLength";
			componentResourceManager.ApplyResources(this.labelWidth, "labelWidth");
			this.labelWidth.BackColor = Color.Transparent;
			this.labelWidth.ForeColor = Color.Black;
			this.labelWidth.Name = "labelWidth";
			componentResourceManager.ApplyResources(this.radButtonCancel, "radButtonCancel");
			this.radButtonCancel.Name = "radButtonCancel";
			this.radButtonCancel.ThemeName = "Office2010Black";
			this.radButtonCancel.Click += this.radButtonCancel_Click;
			componentResourceManager.ApplyResources(this.radButtonOK, "radButtonOK");
			this.radButtonOK.Name = "radButtonOK";
			this.radButtonOK.ThemeName = "Office2010Black";
			this.radButtonOK.Click += this.radButtonOK_Click;
			componentResourceManager.ApplyResources(this.panel1, "panel1");
			this.panel1.Name = "panel1";
			this.AutoScaleMode = AutoScaleMode.None;
			this.BackColor = Color.FromArgb(224, 224, 224);
			componentResourceManager.ApplyResources(this, "$this");
			base.ControlBox = false;
			base.Controls.Add(this.radGroupBoxCustomSheet);
			base.Controls.Add(this.panel1);
			base.Controls.Add(this.radButtonOK);
			base.Controls.Add(this.radButtonCancel);
			base.Controls.Add(this.radGroupBox1);
			base.FormBorderStyle = FormBorderStyle.FixedDialog;
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = "AddSheetsDialog";
			base.Load += this.AddSheetsDialog_Load;
			this.radTreeViewSheetSizes.EndInit();
			this.radPanel1.EndInit();
			this.radPanel1.ResumeLayout(false);
			this.panelEditSheetSizes.ResumeLayout(false);
			this.panel4.ResumeLayout(false);
			this.panel4.PerformLayout();
			this.radGridViewSheetSizes.MasterTemplate.EndInit();
			this.radGridViewSheetSizes.EndInit();
			this.panelSheetsTree.ResumeLayout(false);
			this.panelSheetsTree.PerformLayout();
			this.radCommandBar1.EndInit();
			this.panelSetupSheetSizes.ResumeLayout(false);
			this.panelSetupSheetSizes.PerformLayout();
			this.radGroupBox1.EndInit();
			this.radGroupBox1.ResumeLayout(false);
			this.radGroupBoxCustomSheet.EndInit();
			this.radGroupBoxCustomSheet.ResumeLayout(false);
			this.radGroupBoxCustomSheet.PerformLayout();
			this.radTextBoxLength.EndInit();
			((ISupportInitialize)this.pictureBox1).EndInit();
			this.radLabel1.EndInit();
			this.radTextBoxWidth.EndInit();
			this.labelLength.EndInit();
			this.labelWidth.EndInit();
			this.radButtonCancel.EndInit();
			this.radButtonOK.EndInit();
			base.ResumeLayout(false);
		}

		public bool NeedsEditor
		{
			get
			{
				return this.needsEditor;
			}
		}

		/// <summary>
		/// The preset length in millimetres; it is used only to fill the box in the constructor.
		/// </summary>
		private double initialLength;

		private double initialWidth;

		/// <summary>
		/// True when a positive preset size was given. SaveAndClose then skips storing the last
		/// size.
		/// </summary>
		private bool hasInitialSize;

		private bool needsEditor;

		/// <summary>
		/// While true, NodeCheckedChanged returns at once so that a parent update does not cascade
		/// down.
		/// </summary>
		private bool suppressCheckSync;

		/// <summary>
		/// Holds components for Dispose; it can be null.
		/// </summary>
		private IContainer components;

		/// <summary>
		/// Its check states and the Tags set by NodeFormatting are the source of the checked sizes.
		/// </summary>
		private RadTreeView radTreeViewSheetSizes;

		private RadPanel radPanel1;

		private RadCommandBar radCommandBar1;

		private CommandBarRowElement commandBarRowElement1;

		private CommandBarStripElement commandBarStripElement1;

		private CommandBarButton commandBarButtonAddCategory;

		private CommandBarButton commandBarButtonAddChild;

		private CommandBarButton commandBarButtonDelete;

		private RadGroupBox radGroupBox1;

		private RadGroupBox radGroupBoxCustomSheet;

		private RadLabel radLabel1;

		/// <summary>
		/// Holds the custom length as current-unit text, read through SheetLength and
		/// TryParseSheetSize.
		/// </summary>
		private RadTextBox radTextBoxLength;

		private RadButton radButtonCancel;

		private RadButton radButtonOK;

		private PictureBox pictureBox1;

		private Label labelPicLength;

		private OrientedTextLabel orientedTextLabelPicWidth;

		private RadTextBox radTextBoxWidth;

		private Panel panel1;

		private Panel panelSetupSheetSizes;

		private LinkLabel linkLabel1;

		/// <summary>
		/// Holds the grid for editing the standard list, and is shown only while the other panels
		/// are hidden.
		/// </summary>
		private Panel panelEditSheetSizes;

		private Panel panel4;

		private Panel panelSheetsTree;

		/// <summary>
		/// Rows are added in code, and each non-empty cell holds a decimal value.
		/// </summary>
		private RadGridView radGridViewSheetSizes;

		private LinkLabel linkLabelSave;

		private LinkLabel linkLabelCancel;

		private RadLabel labelLength;

		private RadLabel labelWidth;
	}
}
