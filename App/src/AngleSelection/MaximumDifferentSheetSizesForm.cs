/*
 * Dialog that turns one signed sheet-size limit into a checkbox and a count when it loads; after
 * Start Nesting closes it, the caller reads the combined value back through GetMaxDifferentSheets.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace AngleSelection
{

internal sealed class MaximumDifferentSheetSizesForm : Form
{
	private IContainer components;
    private NumericUpDown numericUpDownMaxSheets;
    private CheckBox checkBoxRestrictSheets;

    private Button buttonStartNesting;

    public MaximumDifferentSheetSizesForm()
	{
		InitializeComponent();
	}

	private void buttonStartNesting_Click(object sender, EventArgs e)
	{
		Close();
	}

	private void checkBoxRestrictSheets_CheckedChanged(object sender, EventArgs e)
	{
		numericUpDownMaxSheets.Enabled = checkBoxRestrictSheets.Checked;
	}

	private void MaximumDifferentSheetSizesForm_Load(object sender, EventArgs e)
	{
		// The sign stores on/off and the magnitude stores the count, which is at least 1. A stored
		// -3 loads as unchecked with 3, and 0 loads as unchecked with 1.
		checkBoxRestrictSheets.Checked = Settings.NestSettings.MaximumDifferentSheetSizes > 0;
		numericUpDownMaxSheets.Value = Math.Max(1, Math.Abs(Settings.NestSettings.MaximumDifferentSheetSizes));
	}

	internal int GetMaxDifferentSheets()
	{
		if (!checkBoxRestrictSheets.Checked)
		{
			// A negated count keeps the number when the restriction is off, so the next load
			// restores it.
			return -(int)numericUpDownMaxSheets.Value;
		}
		return (int)numericUpDownMaxSheets.Value;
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
			this.numericUpDownMaxSheets = new System.Windows.Forms.NumericUpDown();
			this.checkBoxRestrictSheets = new System.Windows.Forms.CheckBox();
			this.buttonStartNesting = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownMaxSheets)).BeginInit();
			this.SuspendLayout();
			// 
			// numericUpDownMaxSheets
			// 
			this.numericUpDownMaxSheets.Location = new System.Drawing.Point(127, 14);
			this.numericUpDownMaxSheets.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.numericUpDownMaxSheets.Name = "numericUpDownMaxSheets";
			this.numericUpDownMaxSheets.Size = new System.Drawing.Size(65, 20);
			this.numericUpDownMaxSheets.TabIndex = 0;
			this.numericUpDownMaxSheets.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			// 
			// checkBoxRestrictSheets
			// 
			this.checkBoxRestrictSheets.AutoSize = true;
			this.checkBoxRestrictSheets.Checked = true;
			this.checkBoxRestrictSheets.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxRestrictSheets.Location = new System.Drawing.Point(12, 15);
			this.checkBoxRestrictSheets.Name = "checkBoxRestrictSheets";
			this.checkBoxRestrictSheets.Size = new System.Drawing.Size(98, 17);
			this.checkBoxRestrictSheets.TabIndex = 1;
			this.checkBoxRestrictSheets.Text = "Restrict Sheets";
			this.checkBoxRestrictSheets.UseVisualStyleBackColor = true;
			this.checkBoxRestrictSheets.CheckedChanged += new System.EventHandler(this.checkBoxRestrictSheets_CheckedChanged);
			// 
			// buttonStartNesting
			// 
			this.buttonStartNesting.Location = new System.Drawing.Point(60, 54);
			this.buttonStartNesting.Name = "buttonStartNesting";
			this.buttonStartNesting.Size = new System.Drawing.Size(85, 33);
			this.buttonStartNesting.TabIndex = 2;
			this.buttonStartNesting.Text = "Start Nesting";
			this.buttonStartNesting.UseVisualStyleBackColor = true;
			this.buttonStartNesting.Click += new System.EventHandler(this.buttonStartNesting_Click);
			// 
			// MaximumDifferentSheetSizesForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(204, 99);
			this.ControlBox = false;
			this.Controls.Add(this.buttonStartNesting);
			this.Controls.Add(this.checkBoxRestrictSheets);
			this.Controls.Add(this.numericUpDownMaxSheets);
			this.Name = "MaximumDifferentSheetSizesForm";
			this.Text = "Maximum Sheet Sizes Allowed";
			this.Load += new System.EventHandler(this.MaximumDifferentSheetSizesForm_Load);
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownMaxSheets)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

	}
}

}
