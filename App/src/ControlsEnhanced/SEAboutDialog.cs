using System;
using System.Diagnostics;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using GlobalStatic;

namespace ControlsEnhanced
{
	/// <summary>
	/// The About box of the SE backstage: product name, version, serial and the support contact
	/// from ProgramInfo, with the file version of the running program as the main window shows it.
	/// </summary>
	internal sealed class SEAboutDialog : Form
	{
		public SEAboutDialog()
		{
			this.Text = "About " + ProgramInfo.productName;
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			Assembly assembly = Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly();
			Label label = new Label();
			label.Location = new Point(12, 12);
			label.Size = new Size(360, 130);
			label.Text = ProgramInfo.productName + Environment.NewLine
				+ "Version " + ProgramInfo.version + " (" + FileVersionInfo.GetVersionInfo(assembly.Location).FileVersion + ")" + Environment.NewLine
				+ "Serial number: " + ProgramInfo.serialNo + Environment.NewLine + Environment.NewLine
				+ ProgramInfo.supportInfoCompany + Environment.NewLine
				+ ProgramInfo.supportInfoWeb + Environment.NewLine
				+ ProgramInfo.supportInfoEmail + Environment.NewLine
				+ ProgramInfo.supportInfoPhone;
			Button buttonOK = new Button();
			buttonOK.Text = "OK";
			buttonOK.DialogResult = DialogResult.OK;
			buttonOK.Location = new Point(297, 150);
			this.Controls.Add(label);
			this.Controls.Add(buttonOK);
			this.AcceptButton = buttonOK;
			this.CancelButton = buttonOK;
			this.ClientSize = new Size(384, 185);
		}
	}
}
