/*
 * Opens on the labels currently in the part. Add builds a new ManagedText from the trimmed text
 * box and reloads the list. Remove deletes the label at the selected list index, then reloads. The
 * list and the labels field are always rebuilt together, so both stay in step.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using AtlasManaged;
using Resources;
using Point = System.Drawing.Point;

namespace PartEditing
{
	/// <summary>
	/// Lists the text labels of one part and adds or removes them. Changes go straight into the
	/// part's geometry; new labels go on the user-labels layer, centred on the part and sized to
	/// fit inside its bounds.
	/// </summary>
	internal sealed class AddTextLabelForm : Form
	{
		private LayeredGeometry part;

		/// <summary>
		/// Holds the ManagedText objects in the same order as listBoxLabels items, so a list index
		/// picks the matching label.
		/// </summary>
		private List<ManagedText> labels = new List<ManagedText>();

		private ListBox listBoxLabels;

		private TextBox textBoxLabel;

		private Button buttonAdd;

		private Button buttonRemove;

		private Button buttonClose;

		public AddTextLabelForm(LayeredGeometry part)
		{
			this.part = part;
			this.InitializeComponent();
			this.ReloadLabels();
		}

		private void ReloadLabels()
		{
			this.labels.Clear();
			this.listBoxLabels.Items.Clear();
			foreach (Layer layer in this.part.Layers)
			{
				foreach (ManagedGeometry geometry in layer.Geometries)
				{
					ManagedText text = geometry as ManagedText;
					if (text != null)
					{
						this.labels.Add(text);
						// A label with no text gets a placeholder entry. Line breaks become spaces
						// so each label takes one list line.
						this.listBoxLabels.Items.Add(string.IsNullOrEmpty(text.Text) ? GeneralStrings.AddTextLabelForm_Str_Empty : text.Text.Replace(Environment.NewLine, " "));
					}
				}
			}
			// Clearing the items drops the selection, so Remove stays disabled until a new pick.
			this.buttonRemove.Enabled = false;
		}

		private void buttonAdd_Click(object sender, EventArgs e)
		{
			string text = this.textBoxLabel.Text.Trim();
			if (text.Length == 0)
			{
				return;
			}
			ManagedGeometry outline = this.part.NestGeometry;
			// Character width is taken as 0.6 of the height, as ManagedText measures it.
			double height = Math.Min(outline.Height / 4.0, outline.Width / (0.6 * text.Length));
			// Outline 100 wide and 40 high with "ABCDE": min(40/4 = 10, 100/(0.6×5) ≈ 33.3) gives
			// a height of 10. A zero or negative outline size falls back to 1.
			if (height <= 0.0)
			{
				height = 1.0;
			}
			// In the example, 0.6×10×5 = 30 wide, so x = MinX + 35 and y = MinY + (40 − 10)/2 =
			// MinY + 15.
			double x = outline.MinX + (outline.Width - 0.6 * height * text.Length) / 2.0;
			double y = outline.MinY + (outline.Height - height) / 2.0;
			ManagedText label = new ManagedText(text, FontFamily.GenericSansSerif, height, 1.0, x, y, 0.0, false);
			label.DrawLine = false;
			this.part.AddGeometry(GeneralStrings.AddTextLabelForm_Str_User_Labels, label);
			this.textBoxLabel.Clear();
			this.ReloadLabels();
		}

		private void buttonRemove_Click(object sender, EventArgs e)
		{
			int index = this.listBoxLabels.SelectedIndex;
			if (index < 0)
			{
				return;
			}
			// Relies on labels matching the list order that ReloadLabels built.
			this.part.RemoveText(this.labels[index]);
			this.ReloadLabels();
		}

		private void listBoxLabels_SelectedIndexChanged(object sender, EventArgs e)
		{
			this.buttonRemove.Enabled = this.listBoxLabels.SelectedIndex >= 0;
		}

		private void InitializeComponent()
		{
			this.listBoxLabels = new ListBox();
			this.textBoxLabel = new TextBox();
			this.buttonAdd = new Button();
			this.buttonRemove = new Button();
			this.buttonClose = new Button();
			this.SuspendLayout();
			this.textBoxLabel.Location = new Point(12, 12);
			this.textBoxLabel.Size = new Size(220, 20);
			this.textBoxLabel.TabIndex = 0;
			this.buttonAdd.Location = new Point(238, 10);
			this.buttonAdd.Size = new Size(75, 23);
			this.buttonAdd.TabIndex = 1;
			this.buttonAdd.Text = "Add";
			this.buttonAdd.Click += new EventHandler(this.buttonAdd_Click);
			this.listBoxLabels.Location = new Point(12, 42);
			this.listBoxLabels.Size = new Size(220, 134);
			this.listBoxLabels.TabIndex = 2;
			this.listBoxLabels.SelectedIndexChanged += new EventHandler(this.listBoxLabels_SelectedIndexChanged);
			this.buttonRemove.Location = new Point(238, 42);
			this.buttonRemove.Size = new Size(75, 23);
			this.buttonRemove.TabIndex = 3;
			this.buttonRemove.Text = "Remove";
			this.buttonRemove.Click += new EventHandler(this.buttonRemove_Click);
			this.buttonClose.DialogResult = DialogResult.OK;
			this.buttonClose.Location = new Point(238, 153);
			this.buttonClose.Size = new Size(75, 23);
			this.buttonClose.TabIndex = 4;
			this.buttonClose.Text = "Close";
			this.AcceptButton = this.buttonAdd;
			this.CancelButton = this.buttonClose;
			this.AutoScaleMode = AutoScaleMode.None;
			this.ClientSize = new Size(325, 188);
			this.Controls.Add(this.textBoxLabel);
			this.Controls.Add(this.buttonAdd);
			this.Controls.Add(this.listBoxLabels);
			this.Controls.Add(this.buttonRemove);
			this.Controls.Add(this.buttonClose);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.Text = "Text Labels";
			this.ResumeLayout(false);
		}
	}
}
