using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace AngleSelection
{
	/// <summary>
	/// Picks one of the angle presets (value, label) for the selected parts; GetAngles returns the
	/// chosen preset's value, e.g. 90 or -1 for "Any".
	/// </summary>
	internal sealed class AngleEdit : Form
	{
		private List<Tuple<double, string>> presets;

		private ComboBox comboBoxAngles;

		private Label labelAngles;

		private Button buttonOK;

		private Button buttonCancel;

		public AngleEdit(List<Tuple<double, string>> presets)
		{
			this.presets = presets ?? new List<Tuple<double, string>>();
			this.InitializeComponent();
			foreach (Tuple<double, string> preset in this.presets)
			{
				this.comboBoxAngles.Items.Add(preset.Item2);
			}
			if (this.comboBoxAngles.Items.Count > 0)
			{
				this.comboBoxAngles.SelectedIndex = 0;
			}
			// With no presets there is nothing to apply.
			this.buttonOK.Enabled = this.comboBoxAngles.Items.Count > 0;
		}

		public double GetAngles()
		{
			return this.presets[this.comboBoxAngles.SelectedIndex].Item1;
		}

		private void InitializeComponent()
		{
			this.comboBoxAngles = new ComboBox();
			this.labelAngles = new Label();
			this.buttonOK = new Button();
			this.buttonCancel = new Button();
			this.SuspendLayout();
			this.labelAngles.Location = new Point(12, 26);
			this.labelAngles.Size = new Size(77, 20);
			this.labelAngles.Text = "Rotation";
			this.labelAngles.TextAlign = ContentAlignment.TopRight;
			this.comboBoxAngles.DropDownStyle = ComboBoxStyle.DropDownList;
			this.comboBoxAngles.Location = new Point(95, 23);
			this.comboBoxAngles.Size = new Size(100, 21);
			this.comboBoxAngles.TabIndex = 0;
			this.buttonOK.DialogResult = DialogResult.OK;
			this.buttonOK.Location = new Point(39, 64);
			this.buttonOK.Size = new Size(75, 23);
			this.buttonOK.TabIndex = 1;
			this.buttonOK.Text = "OK";
			this.buttonCancel.DialogResult = DialogResult.Cancel;
			this.buttonCancel.Location = new Point(120, 64);
			this.buttonCancel.Size = new Size(75, 23);
			this.buttonCancel.TabIndex = 2;
			this.buttonCancel.Text = "Cancel";
			this.AcceptButton = this.buttonOK;
			this.CancelButton = this.buttonCancel;
			this.AutoScaleMode = AutoScaleMode.None;
			this.ClientSize = new Size(217, 104);
			this.Controls.Add(this.labelAngles);
			this.Controls.Add(this.comboBoxAngles);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonCancel);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Edit Rotation";
			this.ResumeLayout(false);
		}
	}
}
