using System.Drawing;
using System.Windows.Forms;

namespace AngleSelection
{
	/// <summary>
	/// Asks for the tilt angle of the selected parts, held to 0-45 degrees like the ribbon's tilt
	/// box.
	/// </summary>
	internal sealed class TiltEdit : Form
	{
		private NumericUpDown numericTilt;

		private Label labelTilt;

		private Button buttonOK;

		private Button buttonCancel;

		public TiltEdit()
		{
			this.InitializeComponent();
		}

		public double GetTiltAngle()
		{
			return (double)this.numericTilt.Value;
		}

		private void InitializeComponent()
		{
			this.numericTilt = new NumericUpDown();
			this.labelTilt = new Label();
			this.buttonOK = new Button();
			this.buttonCancel = new Button();
			this.SuspendLayout();
			this.labelTilt.Location = new Point(12, 26);
			this.labelTilt.Size = new Size(77, 20);
			this.labelTilt.Text = "Tilt (deg)";
			this.labelTilt.TextAlign = ContentAlignment.TopRight;
			this.numericTilt.DecimalPlaces = 1;
			this.numericTilt.Minimum = 0;
			this.numericTilt.Maximum = 45;
			this.numericTilt.Location = new Point(95, 23);
			this.numericTilt.Size = new Size(100, 20);
			this.numericTilt.TabIndex = 0;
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
			this.Controls.Add(this.labelTilt);
			this.Controls.Add(this.numericTilt);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonCancel);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Edit Tilt";
			this.ResumeLayout(false);
		}
	}
}
