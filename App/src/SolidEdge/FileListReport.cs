using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace SolidEdge
{
	/// <summary>
	/// The layout that NoFlatsReport and DuplicatesReport share: a caption over the list of files,
	/// and the buttons (caption, result) at the bottom right, the last one rightmost.
	/// </summary>
	internal abstract class FileListReport : Form
	{
		protected FileListReport(string title, string caption, List<string> files, params (string, DialogResult)[] buttons)
		{
			Label labelCaption = new Label();
			ListBox listBoxFiles = new ListBox();
			this.SuspendLayout();
			labelCaption.Location = new Point(12, 9);
			labelCaption.Size = new Size(536, 20);
			labelCaption.Text = caption;
			listBoxFiles.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			listBoxFiles.HorizontalScrollbar = true;
			listBoxFiles.Location = new Point(12, 32);
			listBoxFiles.Size = new Size(536, 238);
			listBoxFiles.Items.AddRange(files.ToArray());
			this.Controls.Add(labelCaption);
			this.Controls.Add(listBoxFiles);
			int x = 473 - 81 * (buttons.Length - 1);
			foreach ((string text, DialogResult result) in buttons)
			{
				Button button = new Button();
				button.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
				button.DialogResult = result;
				button.Location = new Point(x, 281);
				button.Size = new Size(75, 23);
				button.Text = text;
				this.Controls.Add(button);
				// The first button is the default, the last one answers Esc.
				if (this.AcceptButton == null)
				{
					this.AcceptButton = button;
				}
				this.CancelButton = button;
				x += 81;
			}
			this.AutoScaleMode = AutoScaleMode.None;
			this.ClientSize = new Size(560, 316);
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = title;
			this.ResumeLayout(false);
		}
	}
}
