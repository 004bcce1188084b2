using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace SolidEdge
{
	/// <summary>
	/// Lists files that occur more than once in the chosen files (or assemblies that are also
	/// sub-assemblies of others) and asks whether to go on: Yes continues, No stops the import.
	/// </summary>
	internal sealed class DuplicatesReport : Form
	{
		private Label labelCaption;

		private ListBox listBoxFiles;

		private Button buttonYes;

		private Button buttonNo;

		public DuplicatesReport(List<string> files)
		{
			this.InitializeComponent();
			this.listBoxFiles.Items.AddRange(files.ToArray());
		}

		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			// Closing the window any other way counts as No.
			if (this.DialogResult != DialogResult.Yes)
			{
				this.DialogResult = DialogResult.No;
			}
			base.OnFormClosing(e);
		}

		private void InitializeComponent()
		{
			this.labelCaption = new Label();
			this.listBoxFiles = new ListBox();
			this.buttonYes = new Button();
			this.buttonNo = new Button();
			this.SuspendLayout();
			this.labelCaption.Location = new Point(12, 9);
			this.labelCaption.Size = new Size(536, 20);
			this.labelCaption.Text = "These files occur more than once in the selection. Continue?";
			this.listBoxFiles.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.listBoxFiles.HorizontalScrollbar = true;
			this.listBoxFiles.Location = new Point(12, 32);
			this.listBoxFiles.Size = new Size(536, 238);
			this.buttonYes.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.buttonYes.DialogResult = DialogResult.Yes;
			this.buttonYes.Location = new Point(392, 281);
			this.buttonYes.Size = new Size(75, 23);
			this.buttonYes.Text = "Yes";
			this.buttonNo.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.buttonNo.DialogResult = DialogResult.No;
			this.buttonNo.Location = new Point(473, 281);
			this.buttonNo.Size = new Size(75, 23);
			this.buttonNo.Text = "No";
			this.AcceptButton = this.buttonYes;
			this.CancelButton = this.buttonNo;
			this.AutoScaleMode = AutoScaleMode.None;
			this.ClientSize = new Size(560, 316);
			this.Controls.Add(this.labelCaption);
			this.Controls.Add(this.listBoxFiles);
			this.Controls.Add(this.buttonYes);
			this.Controls.Add(this.buttonNo);
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Duplicate Files";
			this.ResumeLayout(false);
		}
	}
}
