using System;
using System.Drawing;
using System.Windows.Forms;

namespace ControlsEnhanced
{
	/// <summary>
	/// Offered at the lowest licence level: go on with standard nesting, or try the Ultra
	/// nesting for this session. TrialUltra is true only when the Ultra button was pressed;
	/// closing the window in any other way keeps standard nesting.
	/// </summary>
	internal sealed class TrialNestingModeForm : Form
	{
		public bool TrialUltra { get; private set; }

		public TrialNestingModeForm(Image logo)
		{
			this.Text = "Choose Nesting Mode";
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			int y = 12;
			if (logo != null)
			{
				PictureBox pictureBox = new PictureBox();
				pictureBox.Image = logo;
				pictureBox.SizeMode = PictureBoxSizeMode.Zoom;
				pictureBox.Location = new Point(12, y);
				pictureBox.Size = new Size(360, 80);
				this.Controls.Add(pictureBox);
				y += 90;
			}
			Label label = new Label();
			label.Location = new Point(12, y);
			label.Size = new Size(360, 40);
			label.Text = "This copy is not licensed for Ultra nesting. Continue with standard nesting, or try Ultra nesting for this session.";
			Button buttonStandard = new Button();
			buttonStandard.Text = "Standard";
			buttonStandard.DialogResult = DialogResult.Cancel;
			buttonStandard.Location = new Point(12, y + 50);
			buttonStandard.Size = new Size(170, 28);
			Button buttonUltra = new Button();
			buttonUltra.Text = "Try Ultra";
			buttonUltra.Location = new Point(202, y + 50);
			buttonUltra.Size = new Size(170, 28);
			buttonUltra.Click += new EventHandler(this.buttonUltra_Click);
			this.Controls.Add(label);
			this.Controls.Add(buttonStandard);
			this.Controls.Add(buttonUltra);
			this.CancelButton = buttonStandard;
			this.ClientSize = new Size(384, y + 90);
		}

		private void buttonUltra_Click(object sender, EventArgs e)
		{
			this.TrialUltra = true;
			this.DialogResult = DialogResult.OK;
		}
	}
}
