/*
 * Presents the outcome of importing drawing files as a report: each file becomes a root node in
 * either a succeeded or a failed tree, with coloured child nodes for reasons and warnings, and
 * selecting any node previews that file's geometry in the CAD view alongside a checkable list of
 * its layers. Results come either from LoadImportResults, which takes a ready list, or from
 * ImportFiles, which runs the importer with the option properties (Files, LayerMappings,
 * IsMillimetres and the three flags) that must be set first. Every root node's Tag holds an
 * ImportedGeometryResult that the selection handler, the tooltip handler, the ignore button and
 * LoadedGeometry read back. Tab captions are the designer texts captured on Load followed by a
 * node count, so Load has to have run before results are shown or the base captions are empty.
 */
using AtlasManaged;
using Comparers;
using ImportExport;
using Resources;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using static ImportExport.Importer;

namespace CadLayerSelection
{
    /// <summary>
    /// User control hosting the two result trees, the CAD preview, the layer list and the
    /// ignore-failure button; both trees share one set of selection and mouse-move handlers.
    /// </summary>
    internal sealed class GarnonoWizardReport : UserControl
    {

        #region Fields 

        /// <summary>
        /// Base captions of the two tabs, captured from the designer text in the Load handler and
        /// reused whenever counts are appended, e.g. "Succeeded" becomes "Succeeded (3)".
        /// </summary>
        private string firstTabFinalText = "";
        private string secondTabFinalText = "";

        #endregion

        public GarnonoWizardReport()
        {
            InitializeComponent();
        }

        #region Properties 

        /// <summary>
        /// Gets or sets the keep parts together.
        /// </summary>
        /// <value>
        /// The keep parts together.
        /// </value>
        internal bool KeepPartsTogether { get; set; }

        /// <summary>
        /// Holds the list passed to SetLayerColors.
        /// </summary>
        List<Color> Colours = new List<Color>();

        /// <summary>
        /// Gets or sets a value indicating whether this instance is millimetres.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is millimetres; otherwise, <c>false</c>.
        /// </value>
        internal bool IsMillimetres { get; set; } = true;

        /// <summary>
        /// Gets or sets a value indicating whether [remove duplicates].
        /// </summary>
        /// <value>
        /// <c>true</c> if [remove duplicates]; otherwise, <c>false</c>.
        /// </value>
        internal bool RemoveDuplicates { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [trim layers].
        /// </summary>
        /// <value>
        /// <c>true</c> if [trim layers]; otherwise, <c>false</c>.
        /// </value>
        internal bool TrimLayers { get; set; }

        /// <summary>
        /// Gets or sets the layer mappings.
        /// </summary>
        /// <value>
        /// The layer mappings.
        /// </value>
        internal Dictionary<string, ImportOption> LayerMappings { get; set; }

        /// <summary>
        /// Gets the loaded geometry.
        /// </summary>
        /// <value>
        /// The loaded geometry.
        /// </value>
        internal List<ImportedGeometryInfo> LoadedGeometry
        {
            get
            {
                // Reads only the top-level nodes of the succeeded tree, so files moved there by
                // the ignore button are included, and any file left in the failed tree is not.
                List<ImportedGeometryInfo> objects = new List<ImportedGeometryInfo>();
                foreach(TreeNode node in this.treeViewSucceeded.Nodes)
                {
                    // Each root node's Tag must be an ImportedGeometryResult; both builders and
                    // the ignore button set it that way, and child nodes are not visited here.
                    ImportedGeometryResult files = (ImportedGeometryResult)node.Tag;
                    // Only primary geometries are gathered; the open-path extras kept in
                    // SecondaryGeometries are left out of the result.
                    objects.AddRange(files.PrimaryGeometries);
                }
                return objects;
            }
        }

        /// <summary>
        /// Gets or sets the files.
        /// </summary>
        /// <value>
        /// The files.
        /// </value>
        internal List<string> Files { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Loads the import results into the report.
        /// </summary>
        internal void LoadImportResults(List<ImportResult> results)
        {
            // Starts from an empty preview and bare tab captions so that nothing from a previous
            // run stays visible while the trees are rebuilt.
            this.cadControl1.Scene = new CadScene();
            this.cadControl1.Refresh();
            this.uiTabPageSucceeded.Text = this.firstTabFinalText;
            this.uiTabPageFailed.Text = this.secondTabFinalText;
            // Both trees are cleared before rebuilding, so calling this again replaces the report
            // rather than appending to it.
            this.treeViewFailed.Nodes.Clear();
            this.treeViewSucceeded.Nodes.Clear();

            foreach (ImportResult result in results)
            {
                // Invalid results go to the failed tree with a red child holding the importer's
                // reason; valid ones go to the succeeded tree.
                if (!result.IsValid)
                {
                    // The node shows only the file name taken from the label, while the tooltip
                    // keeps the full label.
                    TreeNode treeNode = new TreeNode(Path.GetFileName(result.Source.Label));
                    treeNode.ToolTipText = result.Source.Label;
                    // The tag keeps both geometry lists, so the failed file can still be previewed
                    // and later moved by the ignore button without importing it again.
                    ImportedGeometryResult clsFiles = new ImportedGeometryResult();
                    clsFiles.PrimaryGeometries = result.Source.PrimaryGeometries;
                    clsFiles.SecondaryGeometries = result.Extras;
                    clsFiles.Label = result.Source.Label;
                    treeNode.Tag = clsFiles;
                    TreeNode treeNode2 = new TreeNode(result.Reason);
                    treeNode2.ForeColor = Color.Red;
                    treeNode2.ToolTipText = "";
                    treeNode.Nodes.Add(treeNode2);
                    // Each extra geometry gets an orange-red child node tagged with its
                    // ImportedGeometryInfo; the selection handler uses that colour and tag to zoom
                    // to the item.
                    foreach (ImportedGeometryInfo current in result.Extras)
                    {
                        TreeNode treeNode3 = new TreeNode(string.Format(GeneralStrings.GarnonoWizardReport_Str_OpenPathsWarning, new object[]
                        {
                            current.LayeredGeometry.NestGeometry.GetACDName()
                        }));
                        treeNode3.ForeColor = Color.OrangeRed;
                        treeNode3.ToolTipText = "";
                        treeNode3.Tag = current;
                        treeNode.Nodes.Add(treeNode3);
                    }
                    this.treeViewFailed.Nodes.Add(treeNode);
                }
                else
                {
                    // Set when any primary geometry exceeds the size limits; the check runs only
                    // when IsMillimetres is false.
                    bool flag = false;
                    if (!this.IsMillimetres)
                    {
                        foreach (ImportedGeometryInfo current in result.Source.PrimaryGeometries)
                        {
                            // A sheet counts as too large above 60000 in width or height, a part
                            // above 5000; for example, with IsMillimetres false a part 5200 wide
                            // sets the flag, while the same part in millimetre mode adds no
                            // warning.
                            if ((current.LayeredSheet != null && current.LayeredSheet.Sheet != null && (current.LayeredSheet.Sheet.Width > 60000.0 || current.LayeredSheet.Sheet.Height > 60000.0)) || (current.LayeredGeometry != null && current.LayeredGeometry.NestGeometry != null && (current.LayeredGeometry.NestGeometry.Width > 5000.0 || current.LayeredGeometry.NestGeometry.Height > 5000.0)))
                            {
                                flag = true;
                            }
                        }
                    }
                    TreeNode treeNode = new TreeNode(Path.GetFileName(result.Source.Label));
                    treeNode.ToolTipText = result.Source.Label;
                    ImportedGeometryResult clsFiles = new ImportedGeometryResult();
                    clsFiles.PrimaryGeometries = result.Source.PrimaryGeometries;
                    clsFiles.SecondaryGeometries = result.Extras;
                    clsFiles.Label = result.Source.Label;
                    treeNode.Tag = clsFiles;
                    // The size warning is a single untagged child node, so selecting it previews
                    // the file without zooming.
                    if (flag)
                    {
                        TreeNode treeNode4 = new TreeNode(GeneralStrings.GarnonoWizardReport_Str_PartsLargeWarning);
                        treeNode4.ForeColor = Color.OrangeRed;
                        treeNode4.ToolTipText = "";
                        treeNode.Nodes.Add(treeNode4);
                    }
                    foreach (ImportedGeometryInfo current2 in result.Extras)
                    {
                        TreeNode treeNode5 = new TreeNode(string.Format(GeneralStrings.GarnonoWizardReport_Str_OpenPathsWarning, new object[]
                        {
                            current2.LayeredGeometry.NestGeometry.GetACDName()
                        }));
                        treeNode5.ForeColor = Color.OrangeRed;
                        treeNode5.ToolTipText = "";
                        treeNode5.Tag = current2;
                        treeNode.Nodes.Add(treeNode5);
                    }
                    this.treeViewSucceeded.Nodes.Add(treeNode);
                }
            }
            // Counts are taken from the top-level nodes only, e.g. three valid and one invalid
            // file give "Succeeded (3)" and "Failed (1)".
            this.uiTabPageSucceeded.Text = string.Format("{0} ({1})", this.firstTabFinalText, this.treeViewSucceeded.Nodes.Count.ToString());
            this.uiTabPageFailed.Text = string.Format("{0} ({1})", this.secondTabFinalText, this.treeViewFailed.Nodes.Count.ToString());
            // Expanding both trees makes the reason and warning children visible without extra
            // clicks.
            this.treeViewFailed.ExpandAll();
            this.treeViewSucceeded.ExpandAll();
        }

        /// <summary>
        /// Imports the files and rebuilds the report.
        /// </summary>
        /// <param name="worker">The worker.</param>
        internal void ImportFiles(BackgroundWorker worker = null)
        {
            // Same reset and tree-building steps as LoadImportResults; only the source of the
            // results differs.
            this.cadControl1.Scene = new CadScene();
            this.cadControl1.Refresh();
            this.uiTabPageSucceeded.Text = this.firstTabFinalText;
            this.uiTabPageFailed.Text = this.secondTabFinalText;
            this.treeViewFailed.Nodes.Clear();
            this.treeViewSucceeded.Nodes.Clear();

            // Runs the importer over Files with the current mapping, unit and option properties;
            // the optional worker is passed straight through, and the call blocks until the
            // results are returned.
            foreach(ImportResult result in Importer.ImportFiles(this.Files, this.LayerMappings, this.IsMillimetres, this.KeepPartsTogether, this.RemoveDuplicates, this.TrimLayers, worker, null))
            {
                if (!result.IsValid)
                {
                    TreeNode treeNode = new TreeNode(Path.GetFileName(result.Source.Label));
                    treeNode.ToolTipText = result.Source.Label;
                    ImportedGeometryResult clsFiles = new ImportedGeometryResult();
                    clsFiles.PrimaryGeometries = result.Source.PrimaryGeometries;
                    clsFiles.SecondaryGeometries = result.Extras;
                    clsFiles.Label = result.Source.Label;
                    treeNode.Tag = clsFiles;
                    TreeNode treeNode2 = new TreeNode(result.Reason);
                    treeNode2.ForeColor = Color.Red;
                    treeNode2.ToolTipText = "";
                    treeNode.Nodes.Add(treeNode2);
                    foreach (ImportedGeometryInfo current in result.Extras)
                    {
                        TreeNode treeNode3 = new TreeNode(string.Format(GeneralStrings.GarnonoWizardReport_Str_OpenPathsWarning, new object[]
                        {
                            current.LayeredGeometry.NestGeometry.GetACDName()
                        }));
                        treeNode3.ForeColor = Color.OrangeRed;
                        treeNode3.ToolTipText = "";
                        treeNode3.Tag = current;
                        treeNode.Nodes.Add(treeNode3);
                    }
                    this.treeViewFailed.Nodes.Add(treeNode);
                }
                else
                {
                    bool flag = false;
                    if (!this.IsMillimetres)
                    {
                        foreach (ImportedGeometryInfo current in result.Source.PrimaryGeometries)
                        {
                            if ((current.LayeredSheet != null && current.LayeredSheet.Sheet != null && (current.LayeredSheet.Sheet.Width > 60000.0 || current.LayeredSheet.Sheet.Height > 60000.0)) || (current.LayeredGeometry != null && current.LayeredGeometry.NestGeometry != null && (current.LayeredGeometry.NestGeometry.Width > 5000.0 || current.LayeredGeometry.NestGeometry.Height > 5000.0)))
                            {
                                flag = true;
                            }
                        }
                    }
                    TreeNode treeNode = new TreeNode(Path.GetFileName(result.Source.Label));
                    treeNode.ToolTipText = result.Source.Label;
                    ImportedGeometryResult clsFiles = new ImportedGeometryResult();
                    clsFiles.PrimaryGeometries = result.Source.PrimaryGeometries;
                    clsFiles.SecondaryGeometries = result.Extras;
                    clsFiles.Label = result.Source.Label;
                    treeNode.Tag = clsFiles;
                    if (flag)
                    {
                        TreeNode treeNode4 = new TreeNode(GeneralStrings.GarnonoWizardReport_Str_PartsLargeWarning);
                        treeNode4.ForeColor = Color.OrangeRed;
                        treeNode4.ToolTipText = "";
                        treeNode.Nodes.Add(treeNode4);
                    }
                    foreach (ImportedGeometryInfo current2 in result.Extras)
                    {
                        TreeNode treeNode5 = new TreeNode(string.Format(GeneralStrings.GarnonoWizardReport_Str_OpenPathsWarning, new object[]
                        {
                            current2.LayeredGeometry.NestGeometry.GetACDName()
                        }));
                        treeNode5.ForeColor = Color.OrangeRed;
                        treeNode5.ToolTipText = "";
                        treeNode5.Tag = current2;
                        treeNode.Nodes.Add(treeNode5);
                    }
                    this.treeViewSucceeded.Nodes.Add(treeNode);
                }
            }
            this.uiTabPageSucceeded.Text = string.Format("{0} ({1})", this.firstTabFinalText, this.treeViewSucceeded.Nodes.Count.ToString());
            this.uiTabPageFailed.Text = string.Format("{0} ({1})", this.secondTabFinalText, this.treeViewFailed.Nodes.Count.ToString());
            this.treeViewFailed.ExpandAll();
            this.treeViewSucceeded.ExpandAll();
        }

        /// <summary>
        /// Sets the layer mappings.
        /// </summary>
        /// <param name="LayerMappings">The layer mappings.</param>
        internal void SetLayerMappings(Dictionary<string, ImportOption> LayerMappings)
        {
            // Stores the mapping that ImportFiles later hands to the importer.
            this.LayerMappings = LayerMappings;
        }

        /// <summary>
        /// Sets the layer colours.
        /// </summary>
        /// <param name="Colours">The colours.</param>
        internal void SetLayerColors(List<Color> Colours)
        {
            this.Colours = Colours;
        }

        /// <summary>
        /// Sets the file paths and clears the report.
        /// </summary>
        /// <param name="files">The files.</param>
        internal void SetFilePaths(List<string> files)
        {
            // Clears both trees but leaves the tab captions and the preview as they were until the
            // next import.
            this.Files = files;
            this.treeViewSucceeded.Nodes.Clear();
            this.treeViewFailed.Nodes.Clear();
        }

        /// <summary>
        /// Treeviews the failed_ after select.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="TreeViewEventArgs"/> instance containing the event data.</param>
        private void treeViewFailed_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Handles selection for both trees, building a new scene for the file owning the
            // selected node.
            CadScene cadScene = new CadScene();
            ImportedGeometryResult clsFiles = null;
            if (e.Node != null)
            {
                // A root node carries the file's result directly; a child node uses its parent's,
                // so clicking a warning still previews the whole file.
                if (e.Node.Parent == null)
                {
                    clsFiles = (ImportedGeometryResult)e.Node.Tag;
                }
                else
                {
                    clsFiles = (ImportedGeometryResult)e.Node.Parent.Tag;
                }
                foreach (ImportedGeometryInfo current in clsFiles.PrimaryGeometries)
                {
                    // Sheets and plain geometries go through different scene calls, chosen by the
                    // entry's sheet flag.
                    if (!current._bSheet)
                    {
                        cadScene.AddLayeredGeometry(current.LayeredGeometry, true);
                    }
                    else if (current._bSheet)
                    {
                        cadScene.AddLayeredSheet(current.LayeredSheet, true, false, -1.0);
                    }
                }
                foreach (ImportedGeometryInfo current2 in clsFiles.SecondaryGeometries)
                {
                    // All extra open-path geometries share one named layer, so they can be hidden
                    // or shown together from the layer list.
                    cadScene.AddToLayer(GeneralStrings.GarnonoWizardReport_Str_OpenPathsLayerName, current2.LayeredGeometry.NestGeometry, true);
                }
            }
            // The layer list is rebuilt from the new scene's layer names, each starting checked to
            // match a fully visible preview.
            this.listViewDXFLayers.Items.Clear();
            List<string> list = cadScene.GetLayerNames();
            foreach (string current3 in list)
            {
                ListViewItem listViewItem = new ListViewItem(current3);
                listViewItem.Checked = true;
                this.listViewDXFLayers.Items.Add(listViewItem);
            }
            // The preview is updated after the layer list is filled.
            this.cadControl1.UpdateScene(cadScene);
            // The ignore button is enabled only for a selection in the failed tree; selecting in
            // the succeeded tree disables it.
            if (sender as TreeView == this.treeViewFailed && e.Node != null)
            {
                this.uiButtonIgnoreFail.Enabled = true;
            }
            else
            {
                this.uiButtonIgnoreFail.Enabled = false;
            }
            // Only child nodes coloured orange-red and carrying a tag are the open-path entries,
            // whose tag is an ImportedGeometryInfo; the untagged size warning is excluded by the
            // tag check.
            if (e.Node.Parent != null && e.Node.ForeColor == Color.OrangeRed && e.Node.Tag != null)
            {
                this.cadControl1.ZoomToGeometry(((ImportedGeometryInfo)e.Node.Tag).LayeredGeometry);
            }
        }

        /// <summary>
        /// Lists the view DXF layers_ selected index changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void listViewDXFLayers_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Aptias the wizard report_ load.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void GarnonoWizardReport_Load(object sender, EventArgs e)
        {
            // Gives the CAD control an empty scene, since the designer leaves it null and the
            // checkbox and fill handlers call into the scene.
            cadControl1.Scene = new CadScene();
            // The designer captions are read here before anything appends counts to them; reading
            // them after a load would capture the counted text.
            this.secondTabFinalText = this.uiTabPageFailed.Text;
            this.firstTabFinalText = this.uiTabPageSucceeded.Text;
        }

        /// <summary>
        /// Listviews the d x f layers_ item checked.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="ItemCheckedEventArgs"/> instance containing the event data.</param>
        private void listViewDXFLayers_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            // The list item's text is the layer name, so unchecking an item hides that layer in
            // the current scene.
            this.cadControl1.Scene.SetLayerVisible(e.Item.Text, e.Item.Checked);
            this.cadControl1.Refresh();
        }

        /// <summary>
        /// Treeviews the failed_ mouse move.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="MouseEventArgs"/> instance containing the event data.</param>
        private void treeViewFailed_MouseMove(object sender, MouseEventArgs e)
        {
            // Shared by both trees; the sender decides which tree's tooltip is changed.
            TreeView treeView = (TreeView)sender;
            TreeNode nodeAt = treeView.GetNodeAt(e.X, e.Y);
            if (nodeAt != null)
            {
                // Only root nodes with a tag show the file's full label; children and empty space
                // clear the tooltip.
                if (nodeAt.Parent == null && nodeAt.Tag != null)
                {
                    // The tooltip is set only when the label differs from the one already shown,
                    // so it is not reset on every mouse move over the same node.
                    if (((ImportedGeometryResult)nodeAt.Tag).Label != this.toolTip.GetToolTip(treeView))
                    {
                        this.toolTip.SetToolTip(treeView, ((ImportedGeometryResult)nodeAt.Tag).Label);
                        return;
                    }
                }
                else
                {
                    this.toolTip.SetToolTip(treeView, "");
                    return;
                }
            }
            else
            {
                this.toolTip.SetToolTip(treeView, "");
            }
        }

        /// <summary>
        /// Uis the button ignore fail_ click.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void uiButtonIgnoreFail_Click(object sender, EventArgs e)
        {
            // Works only on a selected root node; selecting a reason or warning child leaves the
            // button without effect.
            if (this.treeViewFailed.SelectedNode != null && this.treeViewFailed.SelectedNode.Parent == null)
            {
                // A new node copies the text, tooltip and tag but no children, so the red reason
                // and the open-path warnings are dropped when the file moves.
                TreeNode treeNode = new TreeNode(this.treeViewFailed.SelectedNode.Text);
                treeNode.ToolTipText = this.treeViewFailed.SelectedNode.ToolTipText;
                treeNode.Tag = this.treeViewFailed.SelectedNode.Tag;
                // Removing the selected node changes the failed tree's selection, which can raise
                // the selection handler before the move finishes.
                this.treeViewFailed.Nodes.Remove(this.treeViewFailed.SelectedNode);
                bool flag = false;
                // Repeats the size check used for valid results, with the same thresholds, because
                // a failed file never had it applied.
                if (!this.IsMillimetres)
                {
                    foreach (ImportedGeometryInfo current in ((ImportedGeometryResult)treeNode.Tag).PrimaryGeometries)
                    {
                        if (current.LayeredSheet != null && current.LayeredSheet.Sheet != null)
                        {
                            if (current.LayeredSheet.Sheet.Width > 60000.0 || current.LayeredSheet.Sheet.Height > 60000.0)
                            {
                                flag = true;
                            }
                        }
                        // Once a sheet has set the flag the part check is skipped; the outcome
                        // equals the combined condition used when building the trees.
                        if (!flag && current.LayeredGeometry != null && current.LayeredGeometry.NestGeometry != null)
                        {
                            if (current.LayeredGeometry.NestGeometry.Width > 5000.0 || current.LayeredGeometry.NestGeometry.Height > 5000.0)
                            {
                                flag = true;
                            }
                        }
                    }
                }
                if (flag)
                {
                    TreeNode treeNode2 = new TreeNode(GeneralStrings.GarnonoWizardReport_Str_PartsLargeWarning);
                    treeNode2.ForeColor = Color.OrangeRed;
                    treeNode2.ToolTipText = "";
                    treeNode.Nodes.Add(treeNode2);
                }
                // The file now counts in LoadedGeometry, since that property reads every root of
                // the succeeded tree.
                this.treeViewSucceeded.Nodes.Add(treeNode);
                this.uiButtonIgnoreFail.Enabled = false;
                // Both captions are recomputed from the new node counts, e.g. "Succeeded (3)" and
                // "Failed (1)" become "Succeeded (4)" and "Failed (0)".
                this.uiTabPageSucceeded.Text = string.Format("{0} ({1})", this.firstTabFinalText, this.treeViewSucceeded.Nodes.Count.ToString());
                this.uiTabPageFailed.Text = string.Format("{0} ({1})", this.secondTabFinalText, this.treeViewFailed.Nodes.Count.ToString());
            }
        }

        /// <summary>
        /// Selects the first succeeded node.
        /// </summary>
        internal void SelectFirstSucceededNode()
        {
            // Setting SelectedNode raises the tree's selection handler, so this also refreshes the
            // preview and layer list; an empty tree is left alone.
            if (this.treeViewSucceeded.Nodes.Count > 0)
            {
                this.treeViewSucceeded.SelectedNode = this.treeViewSucceeded.Nodes[0];
            }
        }

        /// <summary>
        /// Selects the first failed node.
        /// </summary>
        internal void SelectFirstFailedNode()
        {
            if (this.treeViewFailed.Nodes.Count > 0)
            {
                this.treeViewFailed.SelectedNode = this.treeViewFailed.Nodes[0];
            }
        }

        private void buttonSelectAll_Click(object sender, EventArgs e)
        {
            // Applies fill to the whole preview scene, then redraws so the change shows.
            this.cadControl1.Scene.FillAll();
            this.cadControl1.Refresh();
        }

        private void buttonSelectNone_Click(object sender, EventArgs e)
        {
            // Removes the fill from the whole preview scene, then redraws.
            this.cadControl1.Scene.UnfillAll();
            this.cadControl1.Refresh();
        }

        private void uiTabReport_SelectedTabChanged(object sender, Janus.Windows.UI.Tab.TabEventArgs e)
        {
            // Both selections are cleared first so that selecting the first node of the newly
            // shown tree is a real change and its preview is rebuilt.
            this.treeViewSucceeded.SelectedNode = null;
            this.treeViewFailed.SelectedNode = null;
            // Any page other than the succeeded page is treated as the failed page.
            if (e.Page == uiTabPageSucceeded)
            {
                SelectFirstSucceededNode();
                this.treeViewSucceeded.Select();
            }
            else
            {
                SelectFirstFailedNode();
                this.treeViewFailed.Select();
            }
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Container that owns the tooltip, so disposing it in Dispose also releases the tooltip.
        /// </summary>
        private System.ComponentModel.IContainer _components;
        private Janus.Windows.EditControls.UIGroupBox uiGroupBoxBuildDXFParts;
        private Janus.Windows.UI.Tab.UITab uiTabReport;
        private Janus.Windows.UI.Tab.UITabPage uiTabPageSucceeded;
        private Janus.Windows.UI.Tab.UITabPage uiTabPageFailed;
        private Janus.Windows.EditControls.UIGroupBox uiGroupBoxConfirmationView;
        /// <summary>
        /// Preview view whose scene is replaced by the selection handler and reset on Load and at
        /// the start of each import.
        /// </summary>
        private ControlsAdvanced.CADControl cadControl1;
        private Label labelAdditionalLayers;
        private ListView listViewDXFLayers;
        private TreeView treeViewSucceeded;
        private TreeView treeViewFailed;
        private Janus.Windows.EditControls.UIGroupBox uiGroupBox1;
        private Janus.Windows.EditControls.UIGroupBox uiGroupBox4;
        private ToolTip toolTip;
        private Janus.Windows.EditControls.UIButton uiButtonIgnoreFail;
        private Janus.Windows.EditControls.UIGroupBox uiGroupBox5;
        private Panel panel1;
        private Label label1;
        private Button buttonSelectNone;
        private Button buttonSelectAll;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Managed components are released only on an explicit dispose, not when called from a
            // finalizer.
            if (disposing)
            {
                if (_components != null)
                    _components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls, applies their localized layout from resources and wires both trees
        /// to the same AfterSelect and MouseMove handlers.
        /// </summary>
        private void InitializeComponent()
        {
            _components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GarnonoWizardReport));
            uiGroupBoxBuildDXFParts = new Janus.Windows.EditControls.UIGroupBox();
            uiTabReport = new Janus.Windows.UI.Tab.UITab();
            uiTabPageSucceeded = new Janus.Windows.UI.Tab.UITabPage();
            treeViewSucceeded = new System.Windows.Forms.TreeView();
            uiGroupBox1 = new Janus.Windows.EditControls.UIGroupBox();
            uiTabPageFailed = new Janus.Windows.UI.Tab.UITabPage();
            treeViewFailed = new System.Windows.Forms.TreeView();
            uiGroupBox4 = new Janus.Windows.EditControls.UIGroupBox();
            uiGroupBox5 = new Janus.Windows.EditControls.UIGroupBox();
            uiButtonIgnoreFail = new Janus.Windows.EditControls.UIButton();
            uiGroupBoxConfirmationView = new Janus.Windows.EditControls.UIGroupBox();
            cadControl1 = new ControlsAdvanced.CADControl();
            panel1 = new Panel();
            label1 = new Label();
            buttonSelectNone = new Button();
            buttonSelectAll = new Button();
            labelAdditionalLayers = new Label();
            listViewDXFLayers = new ListView();
            toolTip = new System.Windows.Forms.ToolTip(_components);
            ((System.ComponentModel.ISupportInitialize)uiGroupBoxBuildDXFParts).BeginInit();
            uiGroupBoxBuildDXFParts.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)uiTabReport).BeginInit();
            uiTabReport.SuspendLayout();
            uiTabPageSucceeded.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)uiGroupBox1).BeginInit();
            uiTabPageFailed.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)uiGroupBox4).BeginInit();
            ((System.ComponentModel.ISupportInitialize)uiGroupBox5).BeginInit();
            uiGroupBox5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)uiGroupBoxConfirmationView).BeginInit();
            uiGroupBoxConfirmationView.SuspendLayout();
            panel1.SuspendLayout();
            SuspendLayout();
            // 
            // uiGroupBoxBuildDXFParts
            // 
            uiGroupBoxBuildDXFParts.BackgroundStyle = Janus.Windows.EditControls.BackgroundStyle.Panel;
            uiGroupBoxBuildDXFParts.Controls.Add(uiTabReport);
            uiGroupBoxBuildDXFParts.Controls.Add(uiGroupBoxConfirmationView);
            resources.ApplyResources(uiGroupBoxBuildDXFParts, "uiGroupBoxBuildDXFParts");
            uiGroupBoxBuildDXFParts.Name = "uiGroupBoxBuildDXFParts";
            uiGroupBoxBuildDXFParts.VisualStyle = Janus.Windows.UI.Dock.PanelVisualStyle.Office2003;
            // 
            // uiTabReport
            // 
            resources.ApplyResources(uiTabReport, "uiTabReport");
            uiTabReport.Name = "uiTabReport";
            uiTabReport.TabPages.AddRange(new Janus.Windows.UI.Tab.UITabPage[] { uiTabPageSucceeded, uiTabPageFailed });
            uiTabReport.TabStripAlignment = Janus.Windows.UI.Tab.TabStripAlignment.Left;
            uiTabReport.VisualStyle = Janus.Windows.UI.Tab.TabVisualStyle.Office2003;
            uiTabReport.SelectedTabChanged += uiTabReport_SelectedTabChanged;
            // 
            // uiTabPageSucceeded
            // 
            uiTabPageSucceeded.Controls.Add(treeViewSucceeded);
            uiTabPageSucceeded.Controls.Add(uiGroupBox1);
            uiTabPageSucceeded.Key = "Succeeded";
            resources.ApplyResources(uiTabPageSucceeded, "uiTabPageSucceeded");
            uiTabPageSucceeded.Name = "uiTabPageSucceeded";
            uiTabPageSucceeded.TabStop = true;
            // 
            // treeViewSucceeded
            // 
            resources.ApplyResources(treeViewSucceeded, "treeViewSucceeded");
            treeViewSucceeded.Name = "treeViewSucceeded";
            treeViewSucceeded.ShowRootLines = false;
            treeViewSucceeded.AfterSelect += treeViewFailed_AfterSelect;
            treeViewSucceeded.MouseMove += treeViewFailed_MouseMove;
            // 
            // uiGroupBox1
            // 
            uiGroupBox1.BackColor = Color.Transparent;
            resources.ApplyResources(uiGroupBox1, "uiGroupBox1");
            uiGroupBox1.FrameStyle = Janus.Windows.EditControls.FrameStyle.None;
            uiGroupBox1.Name = "uiGroupBox1";
            // 
            // uiTabPageFailed
            // 
            uiTabPageFailed.Controls.Add(treeViewFailed);
            uiTabPageFailed.Controls.Add(uiGroupBox4);
            uiTabPageFailed.Controls.Add(uiGroupBox5);
            uiTabPageFailed.Key = "Failed";
            resources.ApplyResources(uiTabPageFailed, "uiTabPageFailed");
            uiTabPageFailed.Name = "uiTabPageFailed";
            uiTabPageFailed.TabStop = true;
            // 
            // treeViewFailed
            // 
            resources.ApplyResources(treeViewFailed, "treeViewFailed");
            treeViewFailed.Name = "treeViewFailed";
            treeViewFailed.ShowRootLines = false;
            treeViewFailed.AfterSelect += treeViewFailed_AfterSelect;
            treeViewFailed.MouseMove += treeViewFailed_MouseMove;
            // 
            // uiGroupBox4
            // 
            uiGroupBox4.BackColor = Color.Transparent;
            resources.ApplyResources(uiGroupBox4, "uiGroupBox4");
            uiGroupBox4.FrameStyle = Janus.Windows.EditControls.FrameStyle.None;
            uiGroupBox4.Name = "uiGroupBox4";
            // 
            // uiGroupBox5
            // 
            uiGroupBox5.BackColor = Color.Transparent;
            uiGroupBox5.Controls.Add(uiButtonIgnoreFail);
            resources.ApplyResources(uiGroupBox5, "uiGroupBox5");
            uiGroupBox5.FrameStyle = Janus.Windows.EditControls.FrameStyle.None;
            uiGroupBox5.Name = "uiGroupBox5";
            // 
            // uiButtonIgnoreFail
            // 
            resources.ApplyResources(uiButtonIgnoreFail, "uiButtonIgnoreFail");
            uiButtonIgnoreFail.HighlightActiveButton = false;
            uiButtonIgnoreFail.Name = "uiButtonIgnoreFail";
            uiButtonIgnoreFail.VisualStyle = Janus.Windows.UI.VisualStyle.Office2003;
            uiButtonIgnoreFail.Click += uiButtonIgnoreFail_Click;
            // 
            // uiGroupBoxConfirmationView
            // 
            uiGroupBoxConfirmationView.BackColor = Color.Transparent;
            uiGroupBoxConfirmationView.Controls.Add(cadControl1);
            uiGroupBoxConfirmationView.Controls.Add(panel1);
            uiGroupBoxConfirmationView.Controls.Add(labelAdditionalLayers);
            uiGroupBoxConfirmationView.Controls.Add(listViewDXFLayers);
            resources.ApplyResources(uiGroupBoxConfirmationView, "uiGroupBoxConfirmationView");
            uiGroupBoxConfirmationView.Name = "uiGroupBoxConfirmationView";
            uiGroupBoxConfirmationView.Office2007ColorScheme = Janus.Windows.UI.Office2007ColorScheme.Black;
            uiGroupBoxConfirmationView.VisualStyle = Janus.Windows.UI.Dock.PanelVisualStyle.Office2003;
            // 
            // cadControl1
            // 
            cadControl1.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(cadControl1, "cadControl1");
            cadControl1.Name = "cadControl1";
            cadControl1.Scene = null;
            cadControl1.SelectionMode = ControlsAdvanced.SelectionMode.Disabled;
            // 
            // panel1
            // 
            panel1.BackColor = Color.Black;
            panel1.Controls.Add(label1);
            panel1.Controls.Add(buttonSelectNone);
            panel1.Controls.Add(buttonSelectAll);
            resources.ApplyResources(panel1, "panel1");
            panel1.Name = "panel1";
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.BackColor = Color.Black;
            label1.ForeColor = Color.White;
            label1.Name = "label1";
            // 
            // buttonSelectNone
            // 
            buttonSelectNone.BackColor = Color.White;
            resources.ApplyResources(buttonSelectNone, "buttonSelectNone");
            buttonSelectNone.Name = "buttonSelectNone";
            buttonSelectNone.UseVisualStyleBackColor = false;
            buttonSelectNone.Click += buttonSelectNone_Click;
            // 
            // buttonSelectAll
            // 
            buttonSelectAll.BackColor = Color.White;
            resources.ApplyResources(buttonSelectAll, "buttonSelectAll");
            buttonSelectAll.Name = "buttonSelectAll";
            buttonSelectAll.UseVisualStyleBackColor = false;
            buttonSelectAll.Click += buttonSelectAll_Click;
            // 
            // labelAdditionalLayers
            // 
            resources.ApplyResources(labelAdditionalLayers, "labelAdditionalLayers");
            labelAdditionalLayers.Name = "labelAdditionalLayers";
            // 
            // listViewDXFLayers
            // 
            listViewDXFLayers.CheckBoxes = true;
            resources.ApplyResources(listViewDXFLayers, "listViewDXFLayers");
            listViewDXFLayers.FullRowSelect = true;
            listViewDXFLayers.HeaderStyle = ColumnHeaderStyle.None;
            listViewDXFLayers.Name = "listViewDXFLayers";
            listViewDXFLayers.UseCompatibleStateImageBehavior = false;
            listViewDXFLayers.View = View.List;
            listViewDXFLayers.ItemChecked += listViewDXFLayers_ItemChecked;
            listViewDXFLayers.SelectedIndexChanged += listViewDXFLayers_SelectedIndexChanged;
            // 
            // GarnonoWizardReport
            // 
            AutoScaleMode = AutoScaleMode.None;
            Controls.Add(uiGroupBoxBuildDXFParts);
            Name = "GarnonoWizardReport";
            resources.ApplyResources(this, "$this");
            Load += GarnonoWizardReport_Load;
            ((System.ComponentModel.ISupportInitialize)uiGroupBoxBuildDXFParts).EndInit();
            uiGroupBoxBuildDXFParts.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)uiTabReport).EndInit();
            uiTabReport.ResumeLayout(false);
            uiTabPageSucceeded.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)uiGroupBox1).EndInit();
            uiTabPageFailed.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)uiGroupBox4).EndInit();
            ((System.ComponentModel.ISupportInitialize)uiGroupBox5).EndInit();
            uiGroupBox5.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)uiGroupBoxConfirmationView).EndInit();
            uiGroupBoxConfirmationView.ResumeLayout(false);
            uiGroupBoxConfirmationView.PerformLayout();
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            ResumeLayout(false);



        }



        #endregion
       #endregion


    }
}
