using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace SolidEdge
{
	/// <summary>
	/// Lists the chosen host files that hold no flat pattern and so cannot be imported.
	/// </summary>
	internal sealed class NoFlatsReport : Form
	{
		private Label labelCaption;

		private ListBox listBoxFiles;

		private Button buttonOK;

		public NoFlatsReport(List<string> files)
		{
			this.InitializeComponent();
			this.listBoxFiles.Items.AddRange(files.ToArray());
		}

		private void InitializeComponent()
		{
			this.labelCaption = new Label();
			this.listBoxFiles = new ListBox();
			this.buttonOK = new Button();
			this.SuspendLayout();
			this.labelCaption.Location = new Point(12, 9);
			this.labelCaption.Size = new Size(536, 20);
			this.labelCaption.Text = "These files have no flat pattern and will not be imported:";
			this.listBoxFiles.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.listBoxFiles.HorizontalScrollbar = true;
			this.listBoxFiles.Location = new Point(12, 32);
			this.listBoxFiles.Size = new Size(536, 238);
			this.buttonOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.buttonOK.DialogResult = DialogResult.OK;
			this.buttonOK.Location = new Point(473, 281);
			this.buttonOK.Size = new Size(75, 23);
			this.buttonOK.Text = "OK";
			this.AcceptButton = this.buttonOK;
			this.CancelButton = this.buttonOK;
			this.AutoScaleMode = AutoScaleMode.None;
			this.ClientSize = new Size(560, 316);
			this.Controls.Add(this.labelCaption);
			this.Controls.Add(this.listBoxFiles);
			this.Controls.Add(this.buttonOK);
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Files Without Flat Patterns";
			this.ResumeLayout(false);
		}
	}
}
