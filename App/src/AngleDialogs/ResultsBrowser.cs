/*
 * A WinForms control that lists nesting results in a grid, shows the chosen result as a tree of
 * sheets and parts, and plots utilisation over time on a graph. Results arrive through AddResult,
 * which re-ranks the list and rebinds the grid. A grid selection or the auto-best checkbox leads
 * to ShowResult, which builds a CadScene and raises ResultSelected. It also raises RenderInfoTree,
 * wired in the constructor to BuildResultTree, so the tree is rebuilt from the same result. Tree
 * clicks become sheet, part or unplaced-part events, and a 500 ms timer samples the last result's
 * utilisation into the graph. ResetBrowser clears the list, selection, tree and graph state
 * together.
 */
using AtlasManaged;
using Janus.Windows.EditControls;
using FrameStyle = Janus.Windows.EditControls.FrameStyle;
using Janus.Windows.GridEX;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using CadLayerSelection;
using Resources;
using Nesting.SheetAllocation;
using App.Editing.Elements;
using App.Grid;
using App.Editing;
using App.Geometry.References;
using App.Geometry.Proximity;
using PartEditing;
using Comparers;

namespace AngleDialogs
{
	internal sealed class ResultsBrowser : UserControl
	{
		public event ResultsChangedHandler ResultsChanged;

		public event SceneReadyHandler ResultSelected;

		public event SheetSelectedHandler SheetSelected;

		public event SheetPartSelectedHandler SheetPartSelected;

		public event PartSelectedHandler PartSelected;

		public event UnplacedSelectedHandler UnplacedSelected;

		/// <summary>
		/// Raised only by ShowResult; the constructor subscribes BuildResultTree, so every rendered
		/// result also refreshes the tree.
		/// </summary>
		public event ResultCallback RenderInfoTree;

		/// <summary>
		/// Holds the last scene built by ShowResult; the setter replaces it without raising any
		/// event.
		/// </summary>
		public CadScene SelectedScene
		{
			get { return this.selectedScene; }
			set { this.selectedScene = value; }
		}

		/// <summary>
		/// Set only by the grid's SelectionChanged handler and cleared by ResetBrowser, so it can
		/// lag behind GetSelectedResult, which reads the grid directly.
		/// </summary>
		public AtlasManaged.Result SelectedResult
		{
			get { return this.selectedResult; }
		}

		public ResultsBrowser()
		{
			this.InitializeComponent();
			// Replaces the design-time type schema with the live list instance, so grid rows are
			// the Result objects in this list.
			this.bindingSource.DataSource = this.results;
			this.DoubleBuffered = true;
			// The unit event is static, so this subscription is removed in Dispose; otherwise the
			// static event would keep the control alive.
			global::UnitsHelper.UnitSystem.OnUnitsChanged += this.UnitSystem_OnUnitsChanged;
			RenderInfoTree += this.BuildResultTree;
		}

		private void UnitSystem_OnUnitsChanged(global::UnitsHelper.UnitSystem.UnitType oldUnits, global::UnitsHelper.UnitSystem.UnitType newUnits, global::UnitsHelper.UnitConverter converter)
		{
			this.RefreshResults();
		}

		public ResultList Results
		{
			get { return this.results; }
			set { this.results = value; }
		}

		public GarnonoGraph Graph
		{
			get
			{
				return this.garnonoGraph1;
			}
		}

		/// <summary>
		/// The newest result always gets rank 1 and every earlier one moves down by one: ranks 1,2
		/// become 2,3 and the new entry is 1. With refresh false only the list changes, and the
		/// caller must rebind later, for example through RebindGrid.
		/// </summary>
		public void AddResult(AtlasManaged.Result result, bool refresh)
		{
			foreach (AtlasManaged.Result existing in this.results)
			{
				existing.Rank++;
			}
			result.Rank = 1;
			this.results.Add(result);
			if (refresh)
			{
				if (ResultsChanged != null)
				{
					ResultsChanged();
				}
				// The handler is detached during the rebind so the grid's own reselection does not
				// call ShowResult; it is reattached before the selection is set explicitly below.
				gridEX1.SelectionChanged -= this.gridEX1_SelectionChanged;
				bindingSource.ResetBindings(false);
				gridEX1.SelectionChanged += this.gridEX1_SelectionChanged;
				// The new result is drawn when it is the only one or auto-best is on, and grid row
				// 0 is then selected and scrolled into view.
				if (this.results.Count <= 1 || this.uiCheckBoxAutoBest.Checked)
				{
					this.ShowResult(result, false);
					this.gridEX1.SelectedItems.Clear();
					this.gridEX1.SelectedItems.Add(0);
					GridEXRow row = this.gridEX1.SelectedItems[0].GetRow();
					if (row != null)
					{
						this.gridEX1.MoveTo(row);
					}
				}
			}
		}

		public void RefreshResults()
		{
			bindingSource.ResetBindings(false);
		}

		private void gridEX1_SelectionChanged(object sender, EventArgs e)
		{
			if (this.results.Count == 0 || gridEX1.SelectedItems.Count == 0)
			{
				return;
			}
			AtlasManaged.Result result = (AtlasManaged.Result)gridEX1.SelectedItems[0].GetRow().DataRow;
			// The first selection only records the result without drawing it, because AddResult or
			// the auto-best handler has already shown it; later selections redraw only when the
			// row actually changes.
			if (this.selectedResult != null && this.selectedResult != result)
			{
				this.ShowResult(result, false);
			}
			this.selectedResult = result;
		}

		/// <summary>
		/// Builds all top-level nodes in a detached list, copies expansion state from the current
		/// tree by position, then swaps the nodes in between BeginUpdate and EndUpdate.
		/// </summary>
		public void BuildResultTree(AtlasManaged.Result result)
		{
			treeView1.BeginUpdate();
			List<TreeNode> nodes = new List<TreeNode>();
			List<AtlasManaged.LayeredGeometry> placedParts = new List<AtlasManaged.LayeredGeometry>();
			List<int> placedIds = new List<int>();
			for (int i = 0; i < result.Layouts.Count; i++)
			{
				AtlasManaged.LayeredSheet sheet = result.Layouts[i];
				double utilisation = sheet.Utilisation * 100.0;
				string text = string.Empty;
				// Every sheet except the last shows one utilisation figure; the last also shows
				// utilisation against the length actually used.
				if (i < result.Layouts.Count - 1)
				{
					// NaN or infinite values are tested first because Convert.ToDecimal throws
					// OverflowException on them; those sheets get a label ending in the infinity
					// text and a question mark.
					if (!double.IsInfinity(utilisation) && !double.IsNaN(utilisation))
					{
						text = string.Format("Nest {0} (x{1}): '{2}' ({3}%, {4}{5})", new object[]
						{
							i + 1,
							sheet.NestQuantity,
							sheet.Sheet.Name,
							decimal.Round(Convert.ToDecimal(utilisation), 2).ToString(),
							global::UnitsHelper.UnitSystem.MMValToUnitValStr(sheet.NestLength),
							global::UnitsHelper.UnitSystem.CurrentUnitsLabel
						});
					}
					else
					{
						text = string.Format("Nest {0} (x{1}): '{2}', {3}{4}" + GeneralStrings.General_Str_Infinity + "?", new object[]
						{
							i + 1,
							sheet.NestQuantity,
							sheet.Sheet.Name,
							global::UnitsHelper.UnitSystem.MMValToUnitValStr(sheet.NestLength),
							global::UnitsHelper.UnitSystem.CurrentUnitsLabel
						});
					}
				}
				else
				{
					double partArea = 0.0;
					foreach (AtlasManaged.LayeredGeometry part in sheet.Parts)
					{
						partArea += part.NestGeometry.Area;
					}
					// Scales sheet area by the used fraction of its width. Example: area 2,000,000
					// and width 2000 with NestLength 500 gives 500,000; parts totalling 400,000
					// give 80%. A zero NestLength yields infinity or NaN, which the check below
					// catches.
					double usedSheetArea = sheet.Sheet.Area * (sheet.NestLength / sheet.Sheet.Width);
					double lengthUtilisation = partArea / usedSheetArea * 100.0;
					if (!double.IsInfinity(utilisation) && !double.IsNaN(utilisation) && !double.IsInfinity(lengthUtilisation) && !double.IsNaN(lengthUtilisation))
					{
						text = string.Format("Nest {0} (x{1}): '{2}' ({3}% / {4}%, {5}{6})", new object[]
						{
							i + 1,
							sheet.NestQuantity,
							sheet.Sheet.Name,
							decimal.Round(Convert.ToDecimal(utilisation), 2).ToString(),
							decimal.Round(Convert.ToDecimal(lengthUtilisation), 2).ToString(),
							global::UnitsHelper.UnitSystem.MMValToUnitValStr(sheet.NestLength),
							global::UnitsHelper.UnitSystem.CurrentUnitsLabel
						});
					}
					else
					{
						text = string.Format("Nest {0} (x{1}): '{2}', {3}{4}" + GeneralStrings.General_Str_Infinity + "?", new object[]
						{
							i + 1,
							sheet.NestQuantity,
							sheet.Sheet.Name,
							global::UnitsHelper.UnitSystem.MMValToUnitValStr(sheet.NestLength),
							global::UnitsHelper.UnitSystem.CurrentUnitsLabel
						});
					}
				}
				TreeNode sheetNode = new TreeNode(text);
				nodes.Add(sheetNode);
				sheetNode.Tag = sheet;
				// These two lists are parallel and follow the order in which child nodes are
				// added, so the loop at the end of the sheet can pair each child with its count by
				// index.
				List<int> sheetIds = new List<int>();
				List<int> sheetCounts = new List<int>();
				foreach (AtlasManaged.LayeredGeometry part in sheet.Parts)
				{
					if (!sheetIds.Contains(part.NestGeometry.GetGeomID()))
					{
						// placedIds spans all sheets, so the placed-parts node lists each geometry
						// once, taken from its first occurrence.
						if (!placedIds.Contains(part.NestGeometry.GetGeomID()))
						{
							placedParts.Add(part);
							placedIds.Add(part.NestGeometry.GetGeomID());
						}
						sheetIds.Add(part.NestGeometry.GetGeomID());
						sheetNode.Nodes.Add(string.Format("'{0}'", part.NestGeometry.Name)).Tag = part;
						sheetCounts.Add(1);
					}
					else
					{
						// The ID is known to be present, so this search always stops at a valid
						// index whose count is then incremented.
						int j;
						for (j = 0; j < sheetIds.Count; j++)
						{
							if (sheetIds[j] == part.NestGeometry.GetGeomID())
							{
								break;
							}
						}
						if (j != sheetIds.Count)
						{
							sheetCounts[j]++;
						}
					}
				}
				// Appends the tallies: three parts with one geometry ID on a sheet give a single
				// child "'Name' x 3".
				int index = 0;
				foreach (object obj in sheetNode.Nodes)
				{
					TreeNode partNode = (TreeNode)obj;
					partNode.Text = partNode.Text + string.Format(" x {0}", sheetCounts[index]);
					index++;
				}
			}
			TreeNode placedNode = new TreeNode(GeneralStrings.ResultsBrowser_Str_PlacedParts);
			nodes.Add(placedNode);
			foreach (AtlasManaged.LayeredGeometry part in placedParts)
			{
				placedNode.Nodes.Add(string.Format("'{0}'", part.NestGeometry.Name)).Tag = part;
			}
			List<AtlasManaged.LayeredGeometry> unplacedParts = new List<AtlasManaged.LayeredGeometry>();
			List<int> unplacedIds = new List<int>();
			List<int> unplacedCounts = new List<int>();
			// The first entry for an ID starts its count at NestGeometry.Quantity and each later
			// duplicate adds one. Example: Quantity 4 followed by two more entries shows x 6.
			foreach (AtlasManaged.LayeredGeometry part in result.UnplacedParts)
			{
				if (!unplacedIds.Contains(part.NestGeometry.GetGeomID()))
				{
					unplacedParts.Add(part);
					unplacedIds.Add(part.NestGeometry.GetGeomID());
					unplacedCounts.Add(part.NestGeometry.Quantity);
				}
				else
				{
					int j;
					for (j = 0; j < unplacedIds.Count; j++)
					{
						if (unplacedIds[j] == part.NestGeometry.GetGeomID())
						{
							break;
						}
					}
					if (j != unplacedIds.Count)
					{
						unplacedCounts[j]++;
					}
				}
			}
			// The unplaced node exists only when there are unplaced parts; its Name, and its
			// children's Name, are what treeView1_AfterSelect uses to recognise them.
			if (unplacedParts.Count > 0)
			{
				TreeNode unplacedNode = new TreeNode(GeneralStrings.ResultsBrowser_Str_UnplacedParts);
				unplacedNode.Name = "UnplacedNode";
				nodes.Add(unplacedNode);
				unplacedNode.ForeColor = Color.Red;
				int index = 0;
				foreach (AtlasManaged.LayeredGeometry part in unplacedParts)
				{
					TreeNode partNode = unplacedNode.Nodes.Add(string.Format("'{0}' x {1}", part.NestGeometry.Name, unplacedCounts[index]));
					partNode.Name = "UnplacedPartNode";
					partNode.Tag = part;
					index++;
				}
			}
			// Expansion is copied by index, not by node identity. The loop and the two checks
			// below together cover indices 0 to common-1 when common exceeds 2; when common is 2
			// or less nothing is restored. Example: old 4 nodes, new 5 nodes copies indices 0 to
			// 3.
			int common = Math.Min(nodes.Count, treeView1.Nodes.Count);
			for (int k = 0; k < common - 2; k++)
			{
				if (treeView1.Nodes[k].IsExpanded)
				{
					nodes[k].Expand();
				}
			}
			if (common > 2)
			{
				if (treeView1.Nodes[common - 2].IsExpanded)
				{
					nodes[common - 2].Expand();
				}
				if (treeView1.Nodes[common - 1].IsExpanded)
				{
					nodes[common - 1].Expand();
				}
			}
			treeView1.Nodes.Clear();
			foreach (TreeNode node in nodes)
			{
				treeView1.Nodes.Add(node);
			}
			treeView1.EndUpdate();
		}

		/// <summary>
		/// Top-level sheet nodes raise SheetSelected, and the unplaced heading raises
		/// UnplacedSelected with the distinct IDs from SelectedResult. Children of a sheet raise
		/// SheetPartSelected, and other part children raise PartSelected. Unplaced children also
		/// raise UnplacedSelected with their single ID.
		/// </summary>
		private void treeView1_AfterSelect(object sender, TreeViewEventArgs e)
		{
			if (e.Node.Parent == null)
			{
				if (e.Node.Tag is AtlasManaged.LayeredSheet)
				{
					AtlasManaged.LayeredSheet sheet = (AtlasManaged.LayeredSheet)e.Node.Tag;
					if (this.SheetSelected != null)
					{
						SheetSelected(sheet);
						return;
					}
				}
				else if (e.Node.Tag is AtlasManaged.LayeredGeometry)
				{
					if (this.PartSelected != null)
					{
						PartSelected((AtlasManaged.LayeredGeometry)e.Node.Tag);
						return;
					}
				}
				else if (e.Node.Name == "UnplacedNode")
				{
					List<int> ids = new List<int>();
					if (this.SelectedResult != null)
					{
						foreach (AtlasManaged.LayeredGeometry part in this.SelectedResult.UnplacedParts)
						{
							if (!ids.Contains(part.NestGeometry.GeomID))
							{
								ids.Add(part.NestGeometry.GeomID);
							}
						}
					}
					if (ids.Count > 0 && UnplacedSelected != null)
					{
						UnplacedSelected(ids);
						return;
					}
				}
			}
			else if (e.Node.Parent != null)
			{
				if (e.Node.Parent.Tag is AtlasManaged.LayeredSheet)
				{
					AtlasManaged.LayeredSheet sheet = (AtlasManaged.LayeredSheet)e.Node.Parent.Tag;
					AtlasManaged.LayeredGeometry part = (AtlasManaged.LayeredGeometry)e.Node.Tag;
					SheetPartSelectedHandler sheetPartSelected = this.SheetPartSelected;
					if (sheetPartSelected != null)
					{
						sheetPartSelected(sheet, part);
						return;
					}
				}
				else if (e.Node.Tag is AtlasManaged.LayeredGeometry)
				{
					PartSelectedHandler partSelected = this.PartSelected;
					if (partSelected != null)
					{
						partSelected((AtlasManaged.LayeredGeometry)e.Node.Tag);
					}
					if (e.Node.Name == "UnplacedPartNode")
					{
						List<int> ids = new List<int>();
						ids.Add(((AtlasManaged.LayeredGeometry)e.Node.Tag).NestGeometry.GeomID);
						UnplacedSelectedHandler unplacedSelected = this.UnplacedSelected;
						if (unplacedSelected != null)
						{
							unplacedSelected(ids);
						}
					}
				}
			}
		}

		/// <summary>
		/// Also clears graphInitialised, so the next tick with results re-bases the graph range on
		/// the first result.
		/// </summary>
		public void ResetBrowser()
		{
			if (timer.Enabled)
			{
				timer.Stop();
			}
			gridEX1.SelectedItems.Clear();
			this.results.Clear();
			this.selectedResult = null;
			treeView1.Nodes.Clear();
			treeView1.Update();
			garnonoGraph1.ClearPoints();
			garnonoGraph1.SetRange(0.0, 100.0);
			this.graphMinimum = 0.0;
			this.graphMaximum = 100.0;
			this.tickCount = 0;
			this.graphInitialised = false;
			if (this.ResultsChanged != null)
			{
				ResultsChanged();
			}
		}

		/// <summary>
		/// The timer fires every 500 ms, so tickCount counts half-seconds; it advances even while
		/// the list is empty.
		/// </summary>
		private void timer_Tick(object sender, EventArgs e)
		{
			this.tickCount++;
			if (this.results.Count == 0)
			{
				return;
			}
			double latest = this.results[this.results.Count - 1].StraightLineUtilisation;
			// On the first tick with results the range is based on the first result: 73.8% gives
			// minimum 73 and maximum 75, capped at 100. That value is plotted as a starting point
			// when it differs from the latest value.
			if (!this.graphInitialised && this.results.Count >= 1)
			{
				double straightLineUtilisation = this.results[0].StraightLineUtilisation;
				this.graphMinimum = (int)straightLineUtilisation;
				this.graphMaximum = Math.Min(this.graphMinimum + 2.0, 100.0);
				this.garnonoGraph1.SetRange(this.graphMinimum, this.graphMaximum);
				this.garnonoGraph1.SetMinimumText(((int)this.graphMinimum).ToString("F2") + "%");
				this.garnonoGraph1.SetMaximumText(((int)this.graphMaximum).ToString("F2") + "%");
				this.garnonoGraph1.SetValueText(latest.ToString("F2") + "%");
				if (straightLineUtilisation != latest)
				{
					this.garnonoGraph1.AddPoint(straightLineUtilisation, "");
				}
				this.graphInitialised = true;
			}
			else
			{
				this.garnonoGraph1.SetValueText(latest.ToString("F2") + "%");
				// Once the latest value comes within 1 of the maximum, the maximum becomes that
				// value plus 2, capped at 100. Example: maximum 75 and latest 74.2 give 76.2. The
				// minimum never moves after initialisation.
				if (latest > this.graphMaximum - 1.0)
				{
					this.graphMaximum = Math.Min(Math.Max(latest, this.graphMaximum) + 2.0, 100.0);
					this.garnonoGraph1.SetMaximum(this.graphMaximum);
					this.garnonoGraph1.SetMaximumText(((int)this.graphMaximum).ToString("F2") + "%");
				}
			}
			// Integer division turns half-second ticks into whole seconds: tickCount 7 labels the
			// point "3s".
			this.garnonoGraph1.AddPoint(latest, this.tickCount / 2 + "s");
		}

		public void StopTimer()
		{
			timer.Stop();
		}

		public void StartTimer()
		{
			timer.Start();
		}

		public void RebindGrid()
		{
			bindingSource.ResetBindings(false);
		}

		public AtlasManaged.Result GetSelectedResult()
		{
			if (this.results.Count == 0 || gridEX1.SelectedItems.Count == 0)
			{
				return null;
			}
			return (AtlasManaged.Result)gridEX1.SelectedItems[0].GetRow().DataRow;
		}

		/// <summary>
		/// Turning auto-best on selects and draws row 0 at once; turning it off leaves the current
		/// view as it is.
		/// </summary>
		private void uiCheckBoxAutoBest_CheckedChanged(object sender, EventArgs e)
		{
			if (this.uiCheckBoxAutoBest.Checked)
			{
				if (this.results.Count == 0)
				{
					return;
				}
				this.gridEX1.SelectedItems.Clear();
				this.gridEX1.SelectedItems.Add(0);
				GridEXRow row = this.gridEX1.SelectedItems[0].GetRow();
				if (row != null)
				{
					this.gridEX1.MoveTo(row);
				}
				AtlasManaged.Result result = (AtlasManaged.Result)gridEX1.SelectedItems[0].GetRow().DataRow;
				this.ShowResult(result, false);
			}
		}

		/// <summary>
		/// The setting is stored before redrawing because ShowResult reads it; keepView true
		/// redraws the same row without resetting the view.
		/// </summary>
		private void uiCheckBoxShowUniqueNests_CheckedChanged(object sender, EventArgs e)
		{
			Settings.CadView.ShowUniqueNestsOnly = this.uiCheckBoxShowUniqueNests.Checked;
			if (this.gridEX1.SelectedItems.Count > 0)
			{
				GridEXRow row = this.gridEX1.SelectedItems[0].GetRow();
				if (row != null)
				{
					this.gridEX1.MoveTo(row);
				}
				AtlasManaged.Result result = (AtlasManaged.Result)gridEX1.SelectedItems[0].GetRow().DataRow;
				this.ShowResult(result, true);
			}
		}

		/// <summary>
		/// Does nothing when ResultSelected has no subscriber, and in that case the tree is not
		/// rebuilt either. Unique mode adds each layout as stored; otherwise a clone is arranged
		/// horizontally and drawn. The tree is built from whichever result was drawn. SheetID is
		/// set from NestID before each sheet is added.
		/// </summary>
		private void ShowResult(AtlasManaged.Result result, bool keepView = false)
		{
			if (ResultSelected != null)
			{
				CadScene scene = new CadScene();
				if (Settings.CadView.ShowUniqueNestsOnly)
				{
					foreach (AtlasManaged.LayeredSheet sheet in result.Layouts)
					{
						sheet.Sheet.SheetID = sheet.NestID;
						scene.AddLayeredSheet(sheet, true, true, -1.0);
					}
					if (this.RenderInfoTree != null)
					{
						RenderInfoTree(result);
					}
				}
				else
				{
					AtlasManaged.Result expanded = result.Clone();
					AtlasManaged.Result.ArrangeLayouts(expanded, LayoutDirection.Horizontal, NestingStrategy.Individual);
					foreach (AtlasManaged.LayeredSheet sheet in expanded.Layouts)
					{
						sheet.Sheet.SheetID = sheet.NestID;
						scene.AddLayeredSheet(sheet, true, false, -1.0);
					}
					if (this.RenderInfoTree != null)
					{
						RenderInfoTree(expanded);
					}
				}
				this.selectedScene = scene;
				this.ResultSelected(scene, keepView);
			}
		}

		/// <summary>
		/// Makes the tree visible again on the next paint of its group box after HideTree hid it.
		/// </summary>
		private void uiGroupBox3_Paint(object sender, PaintEventArgs e)
		{
			if (!treeView1.Visible)
			{
				treeView1.Visible = true;
			}
		}

		public void HideTree()
		{
			this.treeView1.Visible = false;
		}

		private void ResultsBrowser_Load(object sender, EventArgs e)
		{
			this.uiCheckBoxShowUniqueNests.Checked = Settings.CadView.ShowUniqueNestsOnly;
		}

		/// <summary>
		/// Forces the stored setting to match: hiding sets it false, showing sets it true and
		/// checks the box. Checking the box can fire its CheckedChanged handler and redraw the
		/// selection. The NestCount column follows the same visibility.
		/// </summary>
		public void SetUniqueNestsVisible(bool visible)
		{
			this.uiCheckBoxShowUniqueNests.Visible = visible;
			if (!visible)
			{
				Settings.CadView.ShowUniqueNestsOnly = false;
			}
			else
			{
				Settings.CadView.ShowUniqueNestsOnly = true;
				this.uiCheckBoxShowUniqueNests.Checked = true;
			}
			this.gridEX1.RootTable.Columns["NestCount"].Visible = visible;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				global::UnitsHelper.UnitSystem.OnUnitsChanged -= this.UnitSystem_OnUnitsChanged;
			}
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The timer interval set here is what makes tickCount / 2 read as seconds in timer_Tick.
		/// </summary>
		private void InitializeComponent()
		{
			GridEXLayout gridEXLayout = new GridEXLayout();
			ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(ResultsBrowser));
			this.gridEX1 = new GridEX();
			this.bindingSource = new BindingSource();
			this.splitter1 = new Splitter();
			this.treeView1 = new TreeView();
			this.timer = new Timer();
			this.splitter2 = new Splitter();
			this.uiGroupBox1 = new UIGroupBox();
			this.uiGroupBox2 = new UIGroupBox();
			this.uiCheckBoxShowUniqueNests = new UICheckBox();
			this.uiCheckBoxAutoBest = new UICheckBox();
			this.uiGroupBox3 = new UIGroupBox();
			this.garnonoGraph1 = new GarnonoGraph();
			((ISupportInitialize)this.gridEX1).BeginInit();
			((ISupportInitialize)this.bindingSource).BeginInit();
			((ISupportInitialize)this.uiGroupBox1).BeginInit();
			this.uiGroupBox1.SuspendLayout();
			((ISupportInitialize)this.uiGroupBox2).BeginInit();
			this.uiGroupBox2.SuspendLayout();
			((ISupportInitialize)this.uiGroupBox3).BeginInit();
			this.uiGroupBox3.SuspendLayout();
			this.SuspendLayout();
			this.gridEX1.AllowEdit = InheritableBoolean.False;
			this.gridEX1.ColumnAutoResize = true;
			this.gridEX1.DataSource = this.bindingSource;
			componentResourceManager.ApplyResources(gridEXLayout, "gridEX1_DesignTimeLayout");
			this.gridEX1.DesignTimeLayout = gridEXLayout;
			componentResourceManager.ApplyResources(this.gridEX1, "gridEX1");
			this.gridEX1.GroupByBoxVisible = false;
			this.gridEX1.HeaderFormatStyle.TextAlignment = Janus.Windows.GridEX.TextAlignment.Center;
			this.gridEX1.HideSelection = HideSelection.Highlight;
			this.gridEX1.Name = "gridEX1";
			this.gridEX1.Office2007ColorScheme = Office2007ColorScheme.Custom;
			this.gridEX1.VisualStyle = VisualStyle.Office2007;
			this.gridEX1.SelectionChanged += this.gridEX1_SelectionChanged;
			this.bindingSource.DataSource = typeof(ResultList);
			this.splitter1.BackColor = Color.WhiteSmoke;
			componentResourceManager.ApplyResources(this.splitter1, "splitter1");
			this.splitter1.Name = "splitter1";
			this.splitter1.TabStop = false;
			this.treeView1.BackColor = Color.White;
			componentResourceManager.ApplyResources(this.treeView1, "treeView1");
			this.treeView1.Name = "treeView1";
			this.treeView1.AfterSelect += this.treeView1_AfterSelect;
			this.timer.Interval = 500;
			this.timer.Tick += this.timer_Tick;
			this.splitter2.BackColor = Color.WhiteSmoke;
			componentResourceManager.ApplyResources(this.splitter2, "splitter2");
			this.splitter2.Name = "splitter2";
			this.splitter2.TabStop = false;
			this.uiGroupBox1.BackgroundStyle = BackgroundStyle.ControlLight;
			this.uiGroupBox1.Controls.Add(this.gridEX1);
			this.uiGroupBox1.Controls.Add(this.uiGroupBox2);
			componentResourceManager.ApplyResources(this.uiGroupBox1, "uiGroupBox1");
			this.uiGroupBox1.FrameStyle = FrameStyle.None;
			this.uiGroupBox1.Name = "uiGroupBox1";
			this.uiGroupBox1.VisualStyle = global::Janus.Windows.UI.Dock.PanelVisualStyle.Office2007;
			this.uiGroupBox2.BackgroundStyle = BackgroundStyle.ControlLight;
			this.uiGroupBox2.Controls.Add(this.uiCheckBoxShowUniqueNests);
			this.uiGroupBox2.Controls.Add(this.uiCheckBoxAutoBest);
			componentResourceManager.ApplyResources(this.uiGroupBox2, "uiGroupBox2");
			this.uiGroupBox2.FrameStyle = FrameStyle.None;
			this.uiGroupBox2.Name = "uiGroupBox2";
			this.uiGroupBox2.Office2007ColorScheme = Janus.Windows.UI.Office2007ColorScheme.Custom;
			this.uiGroupBox2.VisualStyle = global::Janus.Windows.UI.Dock.PanelVisualStyle.Office2007;
			this.uiCheckBoxShowUniqueNests.BackColor = Color.Transparent;
			this.uiCheckBoxShowUniqueNests.Checked = true;
			this.uiCheckBoxShowUniqueNests.CheckState = CheckState.Checked;
			componentResourceManager.ApplyResources(this.uiCheckBoxShowUniqueNests, "uiCheckBoxShowUniqueNests");
			this.uiCheckBoxShowUniqueNests.Name = "uiCheckBoxShowUniqueNests";
			this.uiCheckBoxShowUniqueNests.ShowFocusRectangle = false;
			this.uiCheckBoxShowUniqueNests.TextAlignment = Janus.Windows.EditControls.TextAlignment.Far;
			this.uiCheckBoxShowUniqueNests.VisualStyle = global::Janus.Windows.UI.VisualStyle.Office2007;
			this.uiCheckBoxShowUniqueNests.CheckedChanged += this.uiCheckBoxShowUniqueNests_CheckedChanged;
			this.uiCheckBoxAutoBest.BackColor = Color.Transparent;
			this.uiCheckBoxAutoBest.Checked = true;
			this.uiCheckBoxAutoBest.CheckState = CheckState.Checked;
			componentResourceManager.ApplyResources(this.uiCheckBoxAutoBest, "uiCheckBoxAutoBest");
			this.uiCheckBoxAutoBest.Name = "uiCheckBoxAutoBest";
			this.uiCheckBoxAutoBest.ShowFocusRectangle = false;
			this.uiCheckBoxAutoBest.TextAlignment = Janus.Windows.EditControls.TextAlignment.Far;
			this.uiCheckBoxAutoBest.VisualStyle = global::Janus.Windows.UI.VisualStyle.Office2007;
			this.uiCheckBoxAutoBest.CheckedChanged += this.uiCheckBoxAutoBest_CheckedChanged;
			this.uiGroupBox3.BackColor = Color.White;
			this.uiGroupBox3.Controls.Add(this.treeView1);
			componentResourceManager.ApplyResources(this.uiGroupBox3, "uiGroupBox3");
			this.uiGroupBox3.FrameStyle = FrameStyle.None;
			this.uiGroupBox3.Name = "uiGroupBox3";
			this.uiGroupBox3.VisualStyle = global::Janus.Windows.UI.Dock.PanelVisualStyle.Office2007;
			this.uiGroupBox3.Paint += this.uiGroupBox3_Paint;
			this.garnonoGraph1.SetBorderColour(Color.FromArgb(0, 85, 0));
			this.garnonoGraph1.SetPlotInset(2);
			this.garnonoGraph1.SetValueText("");
			this.garnonoGraph1.Cursor = Cursors.Default;
			componentResourceManager.ApplyResources(this.garnonoGraph1, "garnonoGraph1");
			this.garnonoGraph1.SetGridColour(Color.FromArgb(0, 60, 0));
			this.garnonoGraph1.SetGridSize(12);
			this.garnonoGraph1.SetMaximumText("");
			this.garnonoGraph1.SetMaximum(100.0);
			this.garnonoGraph1.SetMinimumText("");
			this.garnonoGraph1.SetMinimum(0.0);
			this.garnonoGraph1.Name = "garnonoGraph1";
			this.garnonoGraph1.SetPointStep(3);
			this.garnonoGraph1.SetLineWidth(2);
			this.garnonoGraph1.SetTextColour(Color.White);
			base.AutoScaleMode = AutoScaleMode.None;
			this.BackColor = Color.Transparent;
			componentResourceManager.ApplyResources(this, "$this");
			base.Controls.Add(this.garnonoGraph1);
			base.Controls.Add(this.splitter2);
			base.Controls.Add(this.uiGroupBox3);
			base.Controls.Add(this.splitter1);
			base.Controls.Add(this.uiGroupBox1);
			base.DoubleBuffered = true;
			base.Name = "ResultsBrowser";
			base.Load += this.ResultsBrowser_Load;
			((ISupportInitialize)this.gridEX1).EndInit();
			((ISupportInitialize)this.bindingSource).EndInit();
			((ISupportInitialize)this.uiGroupBox1).EndInit();
			this.uiGroupBox1.ResumeLayout(false);
			((ISupportInitialize)this.uiGroupBox2).EndInit();
			this.uiGroupBox2.ResumeLayout(false);
			((ISupportInitialize)this.uiGroupBox3).EndInit();
			this.uiGroupBox3.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Stays false until the first tick that finds results; ResetBrowser clears it.
		/// </summary>
		private bool graphInitialised;

		private double graphMinimum;

		/// <summary>
		/// Starts at 100 to match the graph's design-time maximum; timer_Tick replaces it on
		/// initialisation.
		/// </summary>
		private double graphMaximum = 100.0;

		/// <summary>
		/// Reset only by ResetBrowser; stopping and restarting the timer keeps counting from the
		/// same value.
		/// </summary>
		private int tickCount;

		private AtlasManaged.Result selectedResult;

		private CadScene selectedScene;

		/// <summary>
		/// The grid's live data source; AddResult appends to it and ResetBrowser clears it.
		/// </summary>
		private ResultList results = new ResultList();

		private IContainer components;

		private GridEX gridEX1;

		private Splitter splitter1;

		private TreeView treeView1;

		private Timer timer;

		private BindingSource bindingSource;

		private GarnonoGraph garnonoGraph1;

		private Splitter splitter2;

		private UIGroupBox uiGroupBox1;

		private UICheckBox uiCheckBoxAutoBest;

		private UIGroupBox uiGroupBox2;

		private UIGroupBox uiGroupBox3;

		private UICheckBox uiCheckBoxShowUniqueNests;
	}
}
