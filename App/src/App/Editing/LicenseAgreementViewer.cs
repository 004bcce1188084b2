/*
 * Shows a read-only license text in a themed form. The caller sets the file path before the form
 * loads. On load, the adorner's colour scheme is matched to the current theme name, and then the
 * file is read into the rich text box. If the read fails, a message is shown that mentions the
 * product folder instead.
 */
using ColourScheme;
using GlobalStatic;
using Janus.Windows.Ribbon;
using App.Geometry.Proximity;
using Resources;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace App.Editing
{
	internal sealed class LicenseAgreementViewer : Form
	{
		private IContainer components;

		private RichTextBox richTextBox1;

		private OfficeFormAdorner officeFormAdorner;

		/// <summary>
		/// Write-only. It must be set before Load fires, because the load handler reads the stored
		/// path.
		/// </summary>
		public string LicenseAgreementPath
		{
			set
			{
				licenseAgreementPath = value;
			}
		}

		private string licenseAgreementPath = "";

		public LicenseAgreementViewer()
		{
			InitializeComponent();
		}

		private void LicenseAgreementViewer_Load(object sender, EventArgs e)
		{
			// A null theme or any name other than the four listed leaves the adorner's designer
			// colour scheme unchanged.
			string gSTheme = ColourScheme.ColourScheme.GSTheme;
			if (gSTheme != null)
			{
				if (!(gSTheme == "Blue"))
				{
					if (!(gSTheme == "Silver"))
					{
						if (!(gSTheme == "Black"))
						{
							if (gSTheme == "Custom")
							{
								officeFormAdorner.Office2007ColorScheme = Office2007ColorScheme.Custom;
								officeFormAdorner.Office2007CustomColor = ThemeHelper.GetCustomColour();
							}
						}
						else
						{
							officeFormAdorner.Office2007ColorScheme = Office2007ColorScheme.Black;
						}
					}
					else
					{
						officeFormAdorner.Office2007ColorScheme = Office2007ColorScheme.Silver;
					}
				}
				else
				{
					officeFormAdorner.Office2007ColorScheme = Office2007ColorScheme.Blue;
				}
			}
			try
			{
				// LoadFile with only a path expects rich text format. A missing file or non-RTF
				// content throws and lands in the catch.
				richTextBox1.LoadFile(licenseAgreementPath);
			}
			catch
			{
				MessageBox.Show(GeneralStrings.LicenseAgreementViewer_Str_BrowseToEULAText + " " + ProgramInfo.productName + " " + GeneralStrings.General_Str_Folder + ".", GeneralStrings.LicenseAgreementViewer_Str_BrowseToEULATitle);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				((IDisposable)components).Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The adorner is created with the components container, so Dispose releases it along with
		/// the form.
		/// </summary>
		private void InitializeComponent()
		{
			components = new global::System.ComponentModel.Container();
			global::System.ComponentModel.ComponentResourceManager resources = new global::System.ComponentModel.ComponentResourceManager(typeof(App.Editing.LicenseAgreementViewer));
			richTextBox1 = new global::System.Windows.Forms.RichTextBox();
			officeFormAdorner = new global::Janus.Windows.Ribbon.OfficeFormAdorner(components);
			((global::System.ComponentModel.ISupportInitialize)officeFormAdorner).BeginInit();
			base.SuspendLayout();
			resources.ApplyResources(richTextBox1, "richTextBox1");
			richTextBox1.Name = "richTextBox1";
			richTextBox1.ReadOnly = true;
			officeFormAdorner.Form = this;
			officeFormAdorner.Office2007CustomColor = global::System.Drawing.Color.Empty;
			base.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.None;
			resources.ApplyResources(this, "$this");
			base.Controls.Add(richTextBox1);
			base.Name = "LicenseAgreementViewer";
			base.Load += new global::System.EventHandler(LicenseAgreementViewer_Load);
			((global::System.ComponentModel.ISupportInitialize)officeFormAdorner).EndInit();
			base.ResumeLayout(false);
		}
	}
}
