namespace App.Resources
{
    sealed partial class NestLayoutSettings
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NestLayoutSettings));
            Janus.Windows.EditControls.UIComboBoxItem uiComboBoxItem1 = new Janus.Windows.EditControls.UIComboBoxItem();
            Janus.Windows.EditControls.UIComboBoxItem uiComboBoxItem2 = new Janus.Windows.EditControls.UIComboBoxItem();
            Janus.Windows.Common.SuperTipSettings superTipSettings1 = new Janus.Windows.Common.SuperTipSettings();
            Janus.Windows.Common.SuperTipSettings superTipSettings2 = new Janus.Windows.Common.SuperTipSettings();
            Janus.Windows.Common.SuperTipSettings superTipSettings3 = new Janus.Windows.Common.SuperTipSettings();
            this.textBoxPartSpacing = new Janus.Windows.GridEX.EditControls.EditBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.uiGroupBox1 = new Janus.Windows.EditControls.UIGroupBox();
            this.uiComboBoxCommonLining = new Janus.Windows.EditControls.UIComboBox();
            this.labelCommonLine = new System.Windows.Forms.Label();
            this.labelUnits = new System.Windows.Forms.Label();
            this.uiCheckBoxFlexiblePriorities = new Janus.Windows.EditControls.UICheckBox();
            this.textBoxSheetSpacing = new Janus.Windows.GridEX.EditControls.EditBox();
            this.janusSuperTip = new Janus.Windows.Common.JanusSuperTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.uiGroupBox1)).BeginInit();
            this.uiGroupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // textBoxPartSpacing
            // 
            resources.ApplyResources(this.textBoxPartSpacing, "textBoxPartSpacing");
            this.textBoxPartSpacing.Name = "textBoxPartSpacing";
            this.textBoxPartSpacing.VisualStyle = Janus.Windows.GridEX.VisualStyle.Office2003;
            this.textBoxPartSpacing.TextChanged += new System.EventHandler(this.textBoxPartSpacing_TextChanged);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Name = "label2";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.BackColor = System.Drawing.Color.Transparent;
            this.label3.Name = "label3";
            // 
            // uiGroupBox1
            // 
            this.uiGroupBox1.BackgroundStyle = Janus.Windows.EditControls.BackgroundStyle.Panel;
            this.uiGroupBox1.Controls.Add(this.uiComboBoxCommonLining);
            this.uiGroupBox1.Controls.Add(this.labelCommonLine);
            this.uiGroupBox1.Controls.Add(this.labelUnits);
            this.uiGroupBox1.Controls.Add(this.uiCheckBoxFlexiblePriorities);
            this.uiGroupBox1.Controls.Add(this.label3);
            this.uiGroupBox1.Controls.Add(this.textBoxSheetSpacing);
            this.uiGroupBox1.Controls.Add(this.label2);
            this.uiGroupBox1.Controls.Add(this.textBoxPartSpacing);
            resources.ApplyResources(this.uiGroupBox1, "uiGroupBox1");
            this.uiGroupBox1.FrameStyle = Janus.Windows.EditControls.FrameStyle.None;
            this.uiGroupBox1.Name = "uiGroupBox1";
            this.uiGroupBox1.VisualStyle = Janus.Windows.UI.Dock.PanelVisualStyle.VS2005;
            // 
            // uiComboBoxCommonLining
            // 
            this.uiComboBoxCommonLining.ComboStyle = Janus.Windows.EditControls.ComboStyle.DropDownList;
            uiComboBoxItem1.FormatStyle.Alpha = 0;
            uiComboBoxItem1.IsSeparator = false;
            resources.ApplyResources(uiComboBoxItem1, "uiComboBoxItem1");
            uiComboBoxItem2.FormatStyle.Alpha = 0;
            uiComboBoxItem2.IsSeparator = false;
            resources.ApplyResources(uiComboBoxItem2, "uiComboBoxItem2");
            this.uiComboBoxCommonLining.Items.AddRange(new Janus.Windows.EditControls.UIComboBoxItem[] {
            uiComboBoxItem1,
            uiComboBoxItem2});
            resources.ApplyResources(this.uiComboBoxCommonLining, "uiComboBoxCommonLining");
            this.uiComboBoxCommonLining.Name = "uiComboBoxCommonLining";
            this.uiComboBoxCommonLining.SelectedIndex = 0;
            resources.ApplyResources(superTipSettings1, "superTipSettings1");
            superTipSettings1.ImageListProvider = null;
            this.janusSuperTip.SetSuperTip(this.uiComboBoxCommonLining, superTipSettings1);
            this.uiComboBoxCommonLining.VisualStyle = Janus.Windows.UI.VisualStyle.VisualStudio2005;
            this.uiComboBoxCommonLining.SelectedItemChanged += new System.EventHandler(this.uiComboBoxCommonLining_SelectedItemChanged);
            // 
            // labelCommonLine
            // 
            resources.ApplyResources(this.labelCommonLine, "labelCommonLine");
            this.labelCommonLine.BackColor = System.Drawing.Color.Transparent;
            this.labelCommonLine.Name = "labelCommonLine";
            // 
            // superTipSettings2
            // 
            resources.ApplyResources(superTipSettings2, "superTipSettings2");
            superTipSettings2.ImageListProvider = null;
            this.janusSuperTip.SetSuperTip(this.labelCommonLine, superTipSettings2);
            // 
            // labelUnits
            // 
            resources.ApplyResources(this.labelUnits, "labelUnits");
            this.labelUnits.BackColor = System.Drawing.Color.Transparent;
            this.labelUnits.Name = "labelUnits";
            // 
            // uiCheckBoxFlexiblePriorities
            // 
            this.uiCheckBoxFlexiblePriorities.BackColor = System.Drawing.Color.Transparent;
            this.uiCheckBoxFlexiblePriorities.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            resources.ApplyResources(this.uiCheckBoxFlexiblePriorities, "uiCheckBoxFlexiblePriorities");
            this.uiCheckBoxFlexiblePriorities.Name = "uiCheckBoxFlexiblePriorities";
            superTipSettings3.ImageListProvider = null;
            resources.ApplyResources(superTipSettings3, "superTipSettings3");
            this.janusSuperTip.SetSuperTip(this.uiCheckBoxFlexiblePriorities, superTipSettings3);
            this.uiCheckBoxFlexiblePriorities.VisualStyle = Janus.Windows.UI.VisualStyle.VisualStudio2005;
            this.uiCheckBoxFlexiblePriorities.CheckedChanged += new System.EventHandler(this.uiCheckBoxFlexiblePriorities_CheckedChanged);
            // 
            // textBoxSheetSpacing
            // 
            resources.ApplyResources(this.textBoxSheetSpacing, "textBoxSheetSpacing");
            this.textBoxSheetSpacing.Name = "textBoxSheetSpacing";
            this.textBoxSheetSpacing.VisualStyle = Janus.Windows.GridEX.VisualStyle.Office2003;
            this.textBoxSheetSpacing.TextChanged += new System.EventHandler(this.textBoxSheetSpacing_TextChanged);
            // 
            // janusSuperTip
            // 
            this.janusSuperTip.AutoPopDelay = 6000;
            this.janusSuperTip.ImageList = null;
            // 
            // NestLayoutSettings
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.uiGroupBox1);
            this.Name = "NestLayoutSettings";
            resources.ApplyResources(this, "$this");
            this.Load += new System.EventHandler(this.NestLayoutSettings_Load);
            ((System.ComponentModel.ISupportInitialize)(this.uiGroupBox1)).EndInit();
            this.uiGroupBox1.ResumeLayout(false);
            this.uiGroupBox1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private Janus.Windows.GridEX.EditControls.EditBox textBoxPartSpacing;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private Janus.Windows.EditControls.UIGroupBox uiGroupBox1;
        private Janus.Windows.EditControls.UICheckBox uiCheckBoxFlexiblePriorities;
        private Janus.Windows.GridEX.EditControls.EditBox textBoxSheetSpacing;
        private System.Windows.Forms.Label labelUnits;
        private System.Windows.Forms.Label labelCommonLine;
        private Janus.Windows.EditControls.UIComboBox uiComboBoxCommonLining;
        private Janus.Windows.Common.JanusSuperTip janusSuperTip;
    }
}
