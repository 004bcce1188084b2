/*
 * Lays out a fixed-size dialog with a caption label, the editor control a subclass passes in, and
 * OK and Cancel buttons that close the dialog through their DialogResult values.
 */
using System.Drawing;
using System.Windows.Forms;

namespace AngleSelection
{
	/// <summary>
	/// The layout that AngleEdit and TiltEdit share: a label, the editor beside it, and OK and Cancel.
	/// </summary>
	internal abstract class ValueEditForm : Form
	{
		/// <summary>
		/// Protected so that a subclass can disable OK, as AngleEdit does when it has no presets.
		/// </summary>
		protected readonly Button buttonOK;

		protected ValueEditForm(string title, string caption, Control editor)
		{
			Label label = new Label();
			this.buttonOK = new Button();
			Button buttonCancel = new Button();
			this.SuspendLayout();
			label.Location = new Point(12, 26);
			label.Size = new Size(77, 20);
			label.Text = caption;
			label.TextAlign = ContentAlignment.TopRight;
			// The editor is placed and given the first tab stop here, so subclasses only set its
			// range or items.
			editor.Location = new Point(95, 23);
			editor.Size = new Size(100, 21);
			editor.TabIndex = 0;
			this.buttonOK.DialogResult = DialogResult.OK;
			this.buttonOK.Location = new Point(39, 64);
			this.buttonOK.Size = new Size(75, 23);
			this.buttonOK.TabIndex = 1;
			this.buttonOK.Text = "OK";
			buttonCancel.DialogResult = DialogResult.Cancel;
			buttonCancel.Location = new Point(120, 64);
			buttonCancel.Size = new Size(75, 23);
			buttonCancel.TabIndex = 2;
			buttonCancel.Text = "Cancel";
			this.AcceptButton = this.buttonOK;
			this.CancelButton = buttonCancel;
			// Scaling is off, so the fixed pixel positions above stay as set.
			this.AutoScaleMode = AutoScaleMode.None;
			this.ClientSize = new Size(217, 104);
			this.Controls.Add(label);
			this.Controls.Add(editor);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(buttonCancel);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = title;
			this.ResumeLayout(false);
		}
	}
}
