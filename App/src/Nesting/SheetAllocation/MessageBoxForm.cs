using System;
using System.Drawing;
using System.Windows.Forms;

namespace Nesting.SheetAllocation
{
	/// <summary>
	/// Message dialog with a title, a text and up to three buttons; a button whose caption is empty
	/// is hidden. The buttons close the dialog with Yes, No and OK, in that order.
	/// </summary>
	internal sealed class MessageBoxForm : Form
	{
		private Label labelText;

		private FlowLayoutPanel panelButtons;

		public MessageBoxForm(string title, string text, string button1, string button2, string button3)
		{
			this.InitializeComponent();
			this.Text = title;
			this.labelText.Text = text;
			// Added right to left, so button3 ends up rightmost.
			this.AddButton(button3, DialogResult.OK);
			this.AddButton(button2, DialogResult.No);
			this.AddButton(button1, DialogResult.Yes);
			// The form grows to the wrapped height of the text.
			int textHeight = TextRenderer.MeasureText(text ?? "", this.labelText.Font, new Size(this.ClientSize.Width - 24, 0), TextFormatFlags.WordBreak).Height;
			this.ClientSize = new Size(this.ClientSize.Width, Math.Max(textHeight, 40) + 24 + this.panelButtons.Height);
		}

		private void AddButton(string caption, DialogResult result)
		{
			if (string.IsNullOrEmpty(caption))
			{
				return;
			}
			Button button = new Button();
			button.Text = caption;
			button.DialogResult = result;
			button.Size = new Size(75, 23);
			this.panelButtons.Controls.Add(button);
			if (this.AcceptButton == null)
			{
				this.AcceptButton = button;
			}
			this.CancelButton = button;
		}

		private void InitializeComponent()
		{
			this.labelText = new Label();
			this.panelButtons = new FlowLayoutPanel();
			this.SuspendLayout();
			this.labelText.Dock = DockStyle.Fill;
			this.labelText.Padding = new Padding(12, 0, 12, 0);
			this.panelButtons.Dock = DockStyle.Bottom;
			this.panelButtons.FlowDirection = FlowDirection.RightToLeft;
			this.panelButtons.Height = 36;
			this.panelButtons.Padding = new Padding(6);
			this.AutoScaleMode = AutoScaleMode.None;
			this.ClientSize = new Size(420, 120);
			this.Controls.Add(this.labelText);
			this.Controls.Add(this.panelButtons);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.ResumeLayout(false);
		}
	}
}
