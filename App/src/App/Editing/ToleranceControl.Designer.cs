namespace App.Editing
{
    sealed partial class ToleranceControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ToleranceControl));
            this.uiGroupBox1 = new Janus.Windows.EditControls.UIGroupBox();
            this.editBoxTolerance = new Janus.Windows.GridEX.EditControls.NumericEditBox();
            this.labelToleranceTextBox = new System.Windows.Forms.Label();
            this.labelMaxTolerance = new System.Windows.Forms.Label();
            this.labelMinTolerance = new System.Windows.Forms.Label();
            this.uiCheckBoxAutoTolerance = new Janus.Windows.EditControls.UICheckBox();
            this.uiTrackBarTolerance = new Janus.Windows.EditControls.UITrackBar();
            ((System.ComponentModel.ISupportInitialize)(this.uiGroupBox1)).BeginInit();
            this.uiGroupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // uiGroupBox1
            // 
            this.uiGroupBox1.BackgroundStyle = Janus.Windows.EditControls.BackgroundStyle.PanelInformation;
            this.uiGroupBox1.Controls.Add(this.editBoxTolerance);
            this.uiGroupBox1.Controls.Add(this.labelToleranceTextBox);
            this.uiGroupBox1.Controls.Add(this.labelMaxTolerance);
            this.uiGroupBox1.Controls.Add(this.labelMinTolerance);
            this.uiGroupBox1.Controls.Add(this.uiCheckBoxAutoTolerance);
            this.uiGroupBox1.Controls.Add(this.uiTrackBarTolerance);
            resources.ApplyResources(this.uiGroupBox1, "uiGroupBox1");
            this.uiGroupBox1.FrameStyle = Janus.Windows.EditControls.FrameStyle.None;
            this.uiGroupBox1.Name = "uiGroupBox1";
            this.uiGroupBox1.VisualStyle = Janus.Windows.UI.Dock.PanelVisualStyle.Office2007;
            // 
            // editBoxTolerance
            // 
            this.editBoxTolerance.FormatMask = Janus.Windows.GridEX.NumericEditFormatMask.Number;
            this.editBoxTolerance.MaxLength = 4;
            this.editBoxTolerance.Name = "editBoxTolerance";
            this.editBoxTolerance.NullBehavior = Janus.Windows.GridEX.NumericEditNullBehavior.ValueIsZero;
            resources.ApplyResources(this.editBoxTolerance, "editBoxTolerance");
            this.editBoxTolerance.TextAlignment = Janus.Windows.GridEX.TextAlignment.Far;
            this.editBoxTolerance.ValueType = Janus.Windows.GridEX.NumericEditValueType.Double;
            this.editBoxTolerance.VisualStyle = Janus.Windows.GridEX.VisualStyle.Office2007;
            this.editBoxTolerance.Value = 0.2;
            this.editBoxTolerance.TextChanged += new System.EventHandler(this.editBoxTolerance_TextChanged);
            this.editBoxTolerance.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.editBoxTolerance_KeyPress);
            this.editBoxTolerance.Validating += new System.ComponentModel.CancelEventHandler(this.editBoxTolerance_Validating);
            // 
            // labelToleranceTextBox
            // 
            this.labelToleranceTextBox.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.labelToleranceTextBox, "labelToleranceTextBox");
            this.labelToleranceTextBox.Name = "labelToleranceTextBox";
            // 
            // labelMaxTolerance
            // 
            this.labelMaxTolerance.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.labelMaxTolerance, "labelMaxTolerance");
            this.labelMaxTolerance.Name = "labelMaxTolerance";
            // 
            // labelMinTolerance
            // 
            this.labelMinTolerance.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.labelMinTolerance, "labelMinTolerance");
            this.labelMinTolerance.Name = "labelMinTolerance";
            // 
            // uiCheckBoxAutoTolerance
            // 
            this.uiCheckBoxAutoTolerance.BackColor = System.Drawing.Color.Transparent;
            this.uiCheckBoxAutoTolerance.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.uiCheckBoxAutoTolerance.Checked = true;
            this.uiCheckBoxAutoTolerance.CheckState = System.Windows.Forms.CheckState.Checked;
            resources.ApplyResources(this.uiCheckBoxAutoTolerance, "uiCheckBoxAutoTolerance");
            this.uiCheckBoxAutoTolerance.Name = "uiCheckBoxAutoTolerance";
            this.uiCheckBoxAutoTolerance.ShowFocusRectangle = false;
            this.uiCheckBoxAutoTolerance.VisualStyle = Janus.Windows.UI.VisualStyle.Office2007;
            this.uiCheckBoxAutoTolerance.CheckedChanged += new System.EventHandler(this.uiCheckBoxAutoTolerance_CheckedChanged);
            // 
            // uiTrackBarTolerance
            // 
            this.uiTrackBarTolerance.BackColor = System.Drawing.Color.Transparent;
            this.uiTrackBarTolerance.ForeColor = System.Drawing.SystemColors.ControlText;
            this.uiTrackBarTolerance.Maximum = 100;
            resources.ApplyResources(this.uiTrackBarTolerance, "uiTrackBarTolerance");
            this.uiTrackBarTolerance.Name = "uiTrackBarTolerance";
            this.uiTrackBarTolerance.ShowFocusRectangle = false;
            this.uiTrackBarTolerance.ThumbColor = System.Drawing.SystemColors.Control;
            this.uiTrackBarTolerance.Value = 20;
            this.uiTrackBarTolerance.ValueChanged += new System.EventHandler(this.uiTrackBarTolerance_ValueChanged);
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.uiGroupBox1);
            this.Name = "ToleranceControl";
            this.Load += new System.EventHandler(this.ToleranceControl_Load);
            ((System.ComponentModel.ISupportInitialize)(this.uiGroupBox1)).EndInit();
            this.uiGroupBox1.ResumeLayout(false);
            this.uiGroupBox1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        public Janus.Windows.EditControls.UIGroupBox uiGroupBox1;
        private Janus.Windows.EditControls.UICheckBox uiCheckBoxAutoTolerance;
        private Janus.Windows.EditControls.UITrackBar uiTrackBarTolerance;
        private System.Windows.Forms.Label labelMaxTolerance;
        private System.Windows.Forms.Label labelMinTolerance;
        private System.Windows.Forms.Label labelToleranceTextBox;
        private Janus.Windows.GridEX.EditControls.NumericEditBox editBoxTolerance;
    }
}
