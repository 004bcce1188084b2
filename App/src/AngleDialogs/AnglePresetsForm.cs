/*
 * Builds a dialog for choosing which rotation presets Settings.AngleSettings offers and which one
 * is the default. Each AddPreset call appends a check box, its angle and a setter to three lists
 * at the same index, and every later loop relies on that shared index. Any tick change rebuilds
 * the default list from the ticked boxes and keeps the chosen default if it is still ticked. The
 * setters and Settings.AngleSettings.Default are written only from the OK handler, and only when
 * at least one preset is ticked.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using AngleChoices;

namespace AngleDialogs
{
	/// <summary>
	/// Chooses which rotation presets are offered (Settings.AngleSettings) and the default one.
	/// The presets shown are those GetPresetAngles lists for the same allowAngleEdit: with angle
	/// editing, 0/180/90/45 and Any; without, 0/180/90/45 and the finer steps. OK stores the
	/// ticks and the default; Cancel stores nothing.
	/// </summary>
	internal sealed class AnglePresetsForm : Form
	{
		/// <summary>
		/// Parallel to values and stores: index i in all three lists describes one preset, in the
		/// order AddPreset was called.
		/// </summary>
		private readonly List<CheckBox> boxes = new List<CheckBox>();

		private readonly List<double> values = new List<double>();

		private readonly List<Action<bool>> stores = new List<Action<bool>>();

		private ComboBox comboBoxDefault;

		public AnglePresetsForm(bool allowAngleEdit)
		{
			this.Text = "Rotation Presets";
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.AddPreset(0.0, "0", Settings.AngleSettings.Zero, v => Settings.AngleSettings.Zero = v);
			this.AddPreset(180.0, "180", Settings.AngleSettings.OneEighty, v => Settings.AngleSettings.OneEighty = v);
			this.AddPreset(90.0, "90", Settings.AngleSettings.Ninety, v => Settings.AngleSettings.Ninety = v);
			this.AddPreset(45.0, "45", Settings.AngleSettings.FortyFive, v => Settings.AngleSettings.FortyFive = v);
			if (allowAngleEdit)
			{
				this.AddPreset(-1.0, "Any", Settings.AngleSettings.Any, v => Settings.AngleSettings.Any = v);
			}
			else
			{
				this.AddPreset(30.0, "30", Settings.AngleSettings.Thirty, v => Settings.AngleSettings.Thirty = v);
				this.AddPreset(15.0, "15", Settings.AngleSettings.Fifteen, v => Settings.AngleSettings.Fifteen = v);
				this.AddPreset(10.0, "10", Settings.AngleSettings.Ten, v => Settings.AngleSettings.Ten = v);
				this.AddPreset(5.0, "5", Settings.AngleSettings.Five, v => Settings.AngleSettings.Five = v);
				this.AddPreset(1.0, "1", Settings.AngleSettings.One, v => Settings.AngleSettings.One = v);
			}
			// The controls below start under the last check box. With the five presets of the edit
			// branch, y = 12 + 5 * 24 + 8 = 140, so the buttons sit at 176 and the client area is
			// 212 high.
			int y = 12 + this.boxes.Count * 24 + 8;
			Label label = new Label();
			label.Text = "Default:";
			label.Location = new Point(12, y + 3);
			label.AutoSize = true;
			this.comboBoxDefault = new ComboBox();
			this.comboBoxDefault.DropDownStyle = ComboBoxStyle.DropDownList;
			this.comboBoxDefault.Location = new Point(70, y);
			this.comboBoxDefault.Width = 100;
			Button buttonOK = new Button();
			buttonOK.Text = "OK";
			buttonOK.Location = new Point(12, y + 36);
			buttonOK.Click += new EventHandler(this.buttonOK_Click);
			Button buttonCancel = new Button();
			buttonCancel.Text = "Cancel";
			buttonCancel.DialogResult = DialogResult.Cancel;
			buttonCancel.Location = new Point(95, y + 36);
			this.Controls.Add(label);
			this.Controls.Add(this.comboBoxDefault);
			this.Controls.Add(buttonOK);
			this.Controls.Add(buttonCancel);
			this.AcceptButton = buttonOK;
			this.CancelButton = buttonCancel;
			this.ClientSize = new Size(190, y + 72);
			this.FillDefaults(Settings.AngleSettings.Default);
		}

		/// <summary>
		/// The presets the settings allow, as (angle, label) pairs; -1 stands for Any.
		/// </summary>
		public static List<Tuple<double, string>> GetPresetAngles(bool allowAngleEdit)
		{
			return AngleChoices2.GetAngleChoices(allowAngleEdit);
		}

		private void AddPreset(double value, string text, bool isChecked, Action<bool> store)
		{
			CheckBox box = new CheckBox();
			box.Text = text;
			// Checked is set before the handler is attached, so building the form fires no
			// preset_CheckedChanged. That handler reads comboBoxDefault, which does not exist yet
			// while the constructor adds presets.
			box.Checked = isChecked;
			box.AutoSize = true;
			// Each box sits 24 pixels below the previous one, starting at y = 12, so the fourth
			// box (index 3) is at 84.
			box.Location = new Point(12, 12 + this.boxes.Count * 24);
			box.CheckedChanged += new EventHandler(this.preset_CheckedChanged);
			this.boxes.Add(box);
			this.values.Add(value);
			this.stores.Add(store);
			this.Controls.Add(box);
		}

		/// <summary>
		/// The default list holds the ticked presets; the chosen one stays selected when still
		/// ticked, else the first ticked one is.
		/// </summary>
		private void FillDefaults(double selected)
		{
			this.comboBoxDefault.Items.Clear();
			for (int i = 0; i < this.boxes.Count; i++)
			{
				if (this.boxes[i].Checked)
				{
					int index = this.comboBoxDefault.Items.Add(this.boxes[i].Text);
					// Matched by exact value, so -1 selects Any. A default that equals no listed
					// preset leaves nothing selected here.
					if (this.values[i] == selected)
					{
						this.comboBoxDefault.SelectedIndex = index;
					}
				}
			}
			// With no box ticked the list stays empty and SelectedItem stays null, which the OK
			// handler refuses.
			if (this.comboBoxDefault.SelectedIndex < 0 && this.comboBoxDefault.Items.Count > 0)
			{
				this.comboBoxDefault.SelectedIndex = 0;
			}
		}

		private double GetValue(string text)
		{
			for (int i = 0; i < this.boxes.Count; i++)
			{
				if (this.boxes[i].Text == text)
				{
					return this.values[i];
				}
			}
			return Settings.AngleSettings.Default;
		}

		private void preset_CheckedChanged(object sender, EventArgs e)
		{
			// The current choice is read before FillDefaults clears Items, since clearing drops
			// the selection.
			double selected = Settings.AngleSettings.Default;
			if (this.comboBoxDefault.SelectedItem != null)
			{
				selected = this.GetValue((string)this.comboBoxDefault.SelectedItem);
			}
			this.FillDefaults(selected);
		}

		private void buttonOK_Click(object sender, EventArgs e)
		{
			// The OK button has no DialogResult of its own, so returning here keeps the dialog
			// open.
			if (this.comboBoxDefault.SelectedItem == null)
			{
				MessageBox.Show(this, "Tick at least one preset.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}
			for (int i = 0; i < this.boxes.Count; i++)
			{
				// Each setter writes its own Settings.AngleSettings flag, for unticked presets as
				// well as ticked ones.
				this.stores[i](this.boxes[i].Checked);
			}
			Settings.AngleSettings.Default = this.GetValue((string)this.comboBoxDefault.SelectedItem);
			this.DialogResult = DialogResult.OK;
		}
	}
}
