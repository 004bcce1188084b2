using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace AngleSelection
{
	/// <summary>
	/// Picks one of the angle presets (value, label) for the selected parts; GetAngles returns the
	/// chosen preset's value, e.g. 90 or -1 for "Any".
	/// </summary>
	internal sealed class AngleEdit : ValueEditForm
	{
		private List<Tuple<double, string>> presets;

		private ComboBox comboBoxAngles;

		public AngleEdit(List<Tuple<double, string>> presets)
			: this(presets ?? new List<Tuple<double, string>>(), new ComboBox())
		{
		}

		private AngleEdit(List<Tuple<double, string>> presets, ComboBox comboBoxAngles)
			: base("Edit Rotation", "Rotation", comboBoxAngles)
		{
			this.presets = presets;
			this.comboBoxAngles = comboBoxAngles;
			this.comboBoxAngles.DropDownStyle = ComboBoxStyle.DropDownList;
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
	}
}
