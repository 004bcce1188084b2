/*
 * Wraps a CAD view with a checkable list of scene layers and a black side panel holding
 * selection-mode radio buttons and a button. Each SceneModified event from the CAD control
 * rebuilds the layer list, and checking or unchecking an item toggles that layer's visibility and
 * redraws. The chosen selection mode lives in _selectionMode and is copied to the CAD control when
 * it loads and on every radio change. The button sorts filled parts of the current sheets by kit
 * and instance and hands them to UserSavingPartial subscribers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using AtlasManaged;
using ControlsAdvanced;
using App.Editing;
using SelectionMode = ControlsAdvanced.SelectionMode;

namespace CadLayerSelection
{
    internal sealed class CadControlLayerSelector : UserControl
    {
        private IContainer components;
        private CADControl cadControl1;
        private CheckedListBox layersList;
        private Panel panel1;
        private RadioButton radioButtonSelectPart;
        private RadioButton radioButtonSelectionRight;
        private RadioButton radioButtonSelectionLeft;
        private Label labelSelectionMode;
        private Button buttonRenestSelection;

        /// <summary>
        /// Setting the SelectionMode property only writes this field; the CAD control picks it up
        /// on its Load or at the next radio change.
        /// </summary>
        private SelectionMode _selectionMode = SelectionMode.RightOf;

        #region Constructor
        public CadControlLayerSelector()
        {
            InitializeComponent();
            // Subscribed after InitializeComponent because cadControl1 is created there.
            cadControl1.SceneModified += RefreshLayers;
        }
        #endregion

        #region public override
        public CADControl CadControl
        {
            get { return cadControl1; }
        }

        [DefaultValue(SelectionMode.RightOf)]
        public SelectionMode SelectionMode
        {
            get { return _selectionMode; }
            set { _selectionMode = value; }
        }
        #endregion

        #region Private/Internal stuff
        // Layers control
        private void layersList_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            // ItemCheck fires before the item's state changes, so e.NewValue rather than the
            // list's current state gives the state being applied.
            string name = (string)layersList.Items[e.Index];
            cadControl1.Scene.SetLayerVisible(name, e.NewValue == CheckState.Checked);
            cadControl1.Refresh();
        }

        public void RefreshLayers()
        {
            // After every rebuild all layers appear checked, whatever visibility they had before.
            layersList.Items.Clear();
            foreach (string layer in cadControl1.Scene.GetLayerNames())
            {
                layersList.Items.Add(layer, true); // All layers checked by default
            }
        }

        private void cadControl1_Load(object sender, EventArgs e)
        {
            cadControl1.SelectionMode = _selectionMode;
        }

        #endregion

        private void radioButtonSelectionLeft_CheckedChanged(object sender, EventArgs e)
        {
            // All three radio buttons share this handler, and a switch raises it twice (old
            // unchecked, new checked). Reading the Checked states instead of the sender lets both
            // calls set the same mode.
            if (radioButtonSelectionRight.Checked)
            {
                _selectionMode = SelectionMode.RightOf;
            }
            else if (radioButtonSelectionLeft.Checked)
            {
                _selectionMode = SelectionMode.LeftOf;
            }
            else if(radioButtonSelectPart.Checked)
            {
                _selectionMode = SelectionMode.Part;
            }
            cadControl1.SelectionMode = _selectionMode;
        }

        internal void AddToSidePanel(Control control)
        {
            panel1.Controls.Add(control);
            // BringToFront moves the added control in the panel's z-order, which sets where it
            // docks relative to the panel's other right-docked controls.
            control.Dock = DockStyle.Right;
            control.ForeColor = Color.White;
            control.BringToFront();
        }

        public event RenestHandler UserSavingPartial;

        private void buttonRenestSelection_Click(object sender, EventArgs e)
        {
            // With no subscribers nothing is gathered.
            if (UserSavingPartial == null)
                return;

            NestProblem nestProblem = new NestProblem();

            // Two kit parts "A" with instance 1 and one with instance 2 give A → {1: [g1, g2], 2:
            // [g3]}. Parts with an empty or null KitID go to parts instead.
            Dictionary<string, Dictionary<int, List<LayeredGeometry>>> kit_parts =
                new Dictionary<string, Dictionary<int, List<LayeredGeometry>>>();

            List<LayeredGeometry> parts =
                new List<LayeredGeometry>();

            foreach (LayeredSheet sheet in cadControl1.CurrentSheets)
            {
                foreach (LayeredGeometry geom in sheet.Parts)
                {
                    // Only geometries whose NestGeometry.Filled is true are passed on.
                    if (!geom.NestGeometry.Filled)
                        continue;

                    if (!string.IsNullOrEmpty(geom.KitID))
                    {
                        if (!kit_parts.ContainsKey(geom.KitID))
                            kit_parts.Add(geom.KitID, new Dictionary<int, List<LayeredGeometry>>());
                        if (!kit_parts[geom.KitID].ContainsKey(geom.KitInstance))
                            kit_parts[geom.KitID].Add(geom.KitInstance, new List<LayeredGeometry>());

                        kit_parts[geom.KitID][geom.KitInstance].Add(geom);
                    }
                    else
                        parts.Add(geom);
                }
            }

            UserSavingPartial(kit_parts, parts);
        }

        protected override void Dispose(bool disposing)
        {
            // components is disposed only on an explicit Dispose, not from a finalizer.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// radioButtonSelectionRight is checked before its handler is attached, so no event fires
        /// at setup. This matches the RightOf default in _selectionMode and on cadControl1.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(CadControlLayerSelector));
            layersList = new CheckedListBox();
            panel1 = new Panel();
            radioButtonSelectPart = new RadioButton();
            radioButtonSelectionRight = new RadioButton();
            radioButtonSelectionLeft = new RadioButton();
            labelSelectionMode = new Label();
            cadControl1 = new CADControl();
            buttonRenestSelection = new Button();
            panel1.SuspendLayout();
            SuspendLayout();
            // 
            // layersList
            // 
            layersList.BackColor = Color.FromArgb(253, 253, 253);
            layersList.CheckOnClick = true;
            resources.ApplyResources(layersList, "layersList");
            layersList.FormattingEnabled = true;
            layersList.Name = "layersList";
            layersList.ItemCheck += new ItemCheckEventHandler(layersList_ItemCheck);
            // 
            // panel1
            // 
            panel1.BackColor = Color.Black;
            panel1.Controls.Add(buttonRenestSelection);
            panel1.Controls.Add(radioButtonSelectPart);
            panel1.Controls.Add(radioButtonSelectionLeft);
            panel1.Controls.Add(radioButtonSelectionRight);
            panel1.Controls.Add(labelSelectionMode);
            resources.ApplyResources(panel1, "panel1");
            panel1.Name = "panel1";
            // 
            // radioButtonSelectPart
            // 
            resources.ApplyResources(radioButtonSelectPart, "radioButtonSelectPart");
            radioButtonSelectPart.ForeColor = Color.White;
            radioButtonSelectPart.Name = "radioButtonSelectPart";
            radioButtonSelectPart.UseVisualStyleBackColor = true;
            radioButtonSelectPart.CheckedChanged += new EventHandler(radioButtonSelectionLeft_CheckedChanged);
            // 
            // radioButtonSelectionRight
            // 
            radioButtonSelectionRight.Checked = true;
            resources.ApplyResources(radioButtonSelectionRight, "radioButtonSelectionRight");
            radioButtonSelectionRight.ForeColor = Color.White;
            radioButtonSelectionRight.Name = "radioButtonSelectionRight";
            radioButtonSelectionRight.TabStop = true;
            radioButtonSelectionRight.UseVisualStyleBackColor = true;
            radioButtonSelectionRight.CheckedChanged += new EventHandler(radioButtonSelectionLeft_CheckedChanged);
            // 
            // radioButtonSelectionLeft
            // 
            radioButtonSelectionLeft.Checked = false;
            resources.ApplyResources(radioButtonSelectionLeft, "radioButtonSelectionLeft");
            radioButtonSelectionLeft.ForeColor = Color.White;
            radioButtonSelectionLeft.Name = "radioButtonSelectionLeft";
            radioButtonSelectionLeft.TabStop = true;
            radioButtonSelectionLeft.UseVisualStyleBackColor = true;
            radioButtonSelectionLeft.CheckedChanged += new EventHandler(radioButtonSelectionLeft_CheckedChanged);
            // 
            // labelSelectionMode
            // 
            resources.ApplyResources(labelSelectionMode, "labelSelectionMode");
            labelSelectionMode.ForeColor = Color.White;
            labelSelectionMode.Name = "labelSelectionMode";
            // 
            // cadControl1
            // 
            cadControl1.BackColor = Color.FromArgb(240, 240, 240);
            cadControl1.Cursor = Cursors.Default;
            resources.ApplyResources(cadControl1, "cadControl1");
            cadControl1.Name = "cadControl1";
            cadControl1.Scene = null;
            cadControl1.SelectionMode = SelectionMode.RightOf;
            cadControl1.Load += new EventHandler(cadControl1_Load);
            // 
            // buttonRenestSelection
            // 
            resources.ApplyResources(buttonRenestSelection, "buttonRenestSelection");
            buttonRenestSelection.Name = "buttonRenestSelection";
            buttonRenestSelection.UseVisualStyleBackColor = true;
            buttonRenestSelection.Click += new EventHandler(buttonRenestSelection_Click);
            // 
            // CadControlLayerSelector
            // 
            AutoScaleMode = AutoScaleMode.None;
            BackColor = Color.FromArgb(240, 240, 240);
            Controls.Add(cadControl1);
            Controls.Add(panel1);
            Controls.Add(layersList);
            Name = "CadControlLayerSelector";
            resources.ApplyResources(this, "$this");
            panel1.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
