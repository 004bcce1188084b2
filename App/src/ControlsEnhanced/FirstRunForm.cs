/*
 * Builds a small fixed dialog by hand: a prompt, two radio buttons and an OK button. Because both
 * radio buttons sit directly in the form, WinForms lets only one be checked at a time, and
 * OnFormClosed reads that state.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using UnitsHelper;

namespace ControlsEnhanced
{
	/// <summary>
	/// Asks for the program units when none are stored. The choice (millimetres unless inches is
	/// ticked) is set on UnitSystem.CurrentUnits however the window closes, so the units are set
	/// afterwards.
	/// </summary>
	internal sealed class FirstRunForm : Form
	{
		private RadioButton radioButtonMM;

		private RadioButton radioButtonInches;

		public FirstRunForm()
		{
			this.Text = "Welcome";
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			Label label = new Label();
			label.Location = new Point(12, 12);
			label.Size = new Size(260, 20);
			label.Text = "Choose the units to work in:";
			this.radioButtonMM = new RadioButton();
			this.radioButtonMM.Text = "Millimetres";
			// Millimetres starts checked, so closing the window without touching anything stores
			// millimetres.
			this.radioButtonMM.Checked = true;
			this.radioButtonMM.Location = new Point(24, 38);
			this.radioButtonMM.AutoSize = true;
			this.radioButtonInches = new RadioButton();
			this.radioButtonInches.Text = "Inches";
			this.radioButtonInches.Location = new Point(24, 62);
			this.radioButtonInches.AutoSize = true;
			Button buttonOK = new Button();
			buttonOK.Text = "OK";
			// When the form is shown with ShowDialog, clicking the button closes it with OK and so
			// reaches OnFormClosed.
			buttonOK.DialogResult = DialogResult.OK;
			buttonOK.Location = new Point(197, 92);
			this.Controls.Add(label);
			this.Controls.Add(this.radioButtonMM);
			this.Controls.Add(this.radioButtonInches);
			this.Controls.Add(buttonOK);
			// Enter also presses OK.
			this.AcceptButton = buttonOK;
			this.ClientSize = new Size(284, 127);
		}

		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			// Set before the base call, so handlers of FormClosed already see the new units.
			UnitSystem.CurrentUnits = this.radioButtonInches.Checked ? UnitSystem.UnitType.INCHES : UnitSystem.UnitType.MM;
			base.OnFormClosed(e);
		}
	}
}
