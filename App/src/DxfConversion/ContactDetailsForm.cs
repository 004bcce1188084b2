/*
 * Edits the contact details held in Settings.ContactDetails through a themed dialog. The
 * constructor builds the controls and wires the Load and OK click handlers. Load fills the boxes,
 * taking the name and organisation from program info when it has them. The OK handler copies every
 * box back before the dialog closes with an OK result, while Cancel closes it with no write.
 */
using System;
using System.Windows.Forms;
using App.Geometry.Proximity;

namespace DxfConversion
{
	/// <summary>
	/// Dialog that loads contact details from Settings.ContactDetails when it opens and writes them
	/// back only from the OK button's click handler.
	/// </summary>
	internal sealed class ContactDetailsForm : Form
	{
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Holds three colour schemes named Blue, Silver and Black, with Blue as the default; every
		/// group box, button and edit box points at this manager, and Load hands it to ThemeHelper.
		/// </summary>
		private Janus.Windows.Common.VisualStyleManager visualStyleManager;

		private Janus.Windows.EditControls.UIGroupBox uiGroupBox1;

		private Janus.Windows.EditControls.UIGroupBox uiGroupBox2;

		private Janus.Windows.GridEX.EditControls.EditBox editBoxCountry;

		private Janus.Windows.GridEX.EditControls.EditBox editBoxCounty;

		private Janus.Windows.GridEX.EditControls.EditBox editBoxPostcode;

		private Janus.Windows.GridEX.EditControls.EditBox editBoxAddress;

		private Janus.Windows.GridEX.EditControls.EditBox editBoxName;

		private Label label8;

		private Label label7;

		private Janus.Windows.GridEX.EditControls.EditBox editBoxMobile;

		private Label label6;

		private Label label5;

		private Label label4;

		private Label label3;

		private Label label2;

		private Label label1;

		private Janus.Windows.GridEX.EditControls.EditBox editBoxTelephone;

		private Janus.Windows.GridEX.EditControls.EditBox editBoxEmail;

		private Label label10;

		private Janus.Windows.GridEX.EditControls.EditBox editBoxOrganisation;

		private Label label9;

		private Janus.Windows.GridEX.EditControls.EditBox editBoxCity;

		private Label label11;

		private Janus.Windows.GridEX.EditControls.EditBox editBoxFax;

		private Janus.Windows.EditControls.UIButton uiButtonCancel;

		private Janus.Windows.EditControls.UIButton uiButtonOK;

		private Janus.Windows.EditControls.UIButton uiButton1;

		/// <summary>
		/// Attached to this form in InitializeComponent and passed with the style manager to
		/// ThemeHelper on Load.
		/// </summary>
		private Janus.Windows.Ribbon.OfficeFormAdorner officeFormAdorner;

		public ContactDetailsForm()
		{
			// Nothing is read from settings here; the boxes are filled only when the Load event
			// fires before the form is first shown.
			InitializeComponent();
		}

		private void ContactDetailsForm_Load(object sender, EventArgs e)
		{
			// Skipped in the designer so that theming and the reads of settings and program info
			// happen only at run time.
			if (!DesignMode)
			{
				ThemeHelper.ApplyColourScheme(visualStyleManager, officeFormAdorner, this);
				// Any value other than "" counts as licensed and locks the box. The designer
				// starts the box read-only, so the else branch must clear ReadOnly explicitly.
				if (GlobalStatic.ProgramInfo.name != "")
				{
					editBoxName.Text = GlobalStatic.ProgramInfo.name;
					editBoxName.ReadOnly = true;
				}
				else
				{
					editBoxName.Text = Settings.ContactDetails.Name;
					editBoxName.ReadOnly = false;
				}
				// Same rule as for the name, applied to the organisation.
				if (GlobalStatic.ProgramInfo.company != "")
				{
					editBoxOrganisation.Text = GlobalStatic.ProgramInfo.company;
					editBoxOrganisation.ReadOnly = true;
				}
				else
				{
					editBoxOrganisation.Text = Settings.ContactDetails.Organisation;
					editBoxOrganisation.ReadOnly = false;
				}
				// The remaining fields are always loaded from settings and keep whatever ReadOnly
				// state the designer gave them, which for these boxes is editable.
				editBoxAddress.Text = Settings.ContactDetails.Address;
				editBoxCity.Text = Settings.ContactDetails.City;
				editBoxCounty.Text = Settings.ContactDetails.County;
				editBoxPostcode.Text = Settings.ContactDetails.Postcode;
				editBoxCountry.Text = Settings.ContactDetails.Country;
				editBoxEmail.Text = Settings.ContactDetails.Email;
				editBoxTelephone.Text = Settings.ContactDetails.Telephone;
				editBoxMobile.Text = Settings.ContactDetails.Mobile;
				editBoxFax.Text = Settings.ContactDetails.Fax;
			}
		}

		/// <summary>
		/// Every field is copied, including locked ones, so a licensed name or organisation is
		/// saved exactly as shown.
		/// </summary>
		private void uiButtonOK_Click(object sender, EventArgs e)
		{
			Settings.ContactDetails.Name = editBoxName.Text;
			Settings.ContactDetails.Organisation = editBoxOrganisation.Text;
			Settings.ContactDetails.Address = editBoxAddress.Text;
			Settings.ContactDetails.City = editBoxCity.Text;
			Settings.ContactDetails.County = editBoxCounty.Text;
			Settings.ContactDetails.Postcode = editBoxPostcode.Text;
			Settings.ContactDetails.Country = editBoxCountry.Text;
			Settings.ContactDetails.Email = editBoxEmail.Text;
			Settings.ContactDetails.Telephone = editBoxTelephone.Text;
			Settings.ContactDetails.Mobile = editBoxMobile.Text;
			Settings.ContactDetails.Fax = editBoxFax.Text;
		}

		/// <summary>
		/// Disposing the container also disposes the style manager and the form adorner, both
		/// created with it.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Creates every control, then brackets all property and resource assignments with
		/// BeginInit/SuspendLayout and EndInit/ResumeLayout so layout runs once at the end. Sizes,
		/// positions and texts come from resources keyed by each control's name, with "$this" for
		/// the form itself. The address box is multiline, the title-bar control box is hidden, and
		/// the name and organisation boxes start read-only until Load decides otherwise.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			Janus.Windows.Common.JanusColorScheme janusColorScheme = new Janus.Windows.Common.JanusColorScheme();
			Janus.Windows.Common.JanusColorScheme janusColorScheme2 = new Janus.Windows.Common.JanusColorScheme();
			Janus.Windows.Common.JanusColorScheme janusColorScheme3 = new Janus.Windows.Common.JanusColorScheme();
			System.ComponentModel.ComponentResourceManager componentResourceManager = new System.ComponentModel.ComponentResourceManager(typeof(ContactDetailsForm));
			visualStyleManager = new Janus.Windows.Common.VisualStyleManager(components);
			uiGroupBox1 = new Janus.Windows.EditControls.UIGroupBox();
			uiButton1 = new Janus.Windows.EditControls.UIButton();
			uiButtonCancel = new Janus.Windows.EditControls.UIButton();
			uiButtonOK = new Janus.Windows.EditControls.UIButton();
			uiGroupBox2 = new Janus.Windows.EditControls.UIGroupBox();
			label11 = new Label();
			editBoxFax = new Janus.Windows.GridEX.EditControls.EditBox();
			label10 = new Label();
			editBoxOrganisation = new Janus.Windows.GridEX.EditControls.EditBox();
			label9 = new Label();
			editBoxCity = new Janus.Windows.GridEX.EditControls.EditBox();
			label8 = new Label();
			label7 = new Label();
			editBoxMobile = new Janus.Windows.GridEX.EditControls.EditBox();
			label6 = new Label();
			label5 = new Label();
			label4 = new Label();
			label3 = new Label();
			label2 = new Label();
			label1 = new Label();
			editBoxTelephone = new Janus.Windows.GridEX.EditControls.EditBox();
			editBoxEmail = new Janus.Windows.GridEX.EditControls.EditBox();
			editBoxCountry = new Janus.Windows.GridEX.EditControls.EditBox();
			editBoxCounty = new Janus.Windows.GridEX.EditControls.EditBox();
			editBoxPostcode = new Janus.Windows.GridEX.EditControls.EditBox();
			editBoxAddress = new Janus.Windows.GridEX.EditControls.EditBox();
			editBoxName = new Janus.Windows.GridEX.EditControls.EditBox();
			officeFormAdorner = new Janus.Windows.Ribbon.OfficeFormAdorner(components);
			uiGroupBox1.BeginInit();
			uiGroupBox1.SuspendLayout();
			uiGroupBox2.BeginInit();
			uiGroupBox2.SuspendLayout();
			officeFormAdorner.BeginInit();
			SuspendLayout();
			janusColorScheme.HighlightTextColor = System.Drawing.SystemColors.HighlightText;
			janusColorScheme.Name = "Blue";
			janusColorScheme.Office2007ColorScheme = Janus.Windows.Common.Office2007ColorScheme.Blue;
			janusColorScheme.Office2007CustomColor = System.Drawing.Color.Empty;
			janusColorScheme.VisualStyle = Janus.Windows.Common.VisualStyle.Office2007;
			janusColorScheme2.HighlightTextColor = System.Drawing.SystemColors.HighlightText;
			janusColorScheme2.Name = "Silver";
			janusColorScheme2.Office2007ColorScheme = Janus.Windows.Common.Office2007ColorScheme.Silver;
			janusColorScheme2.Office2007CustomColor = System.Drawing.Color.Empty;
			janusColorScheme2.VisualStyle = Janus.Windows.Common.VisualStyle.Office2007;
			janusColorScheme3.HighlightTextColor = System.Drawing.SystemColors.HighlightText;
			janusColorScheme3.Name = "Black";
			janusColorScheme3.Office2007ColorScheme = Janus.Windows.Common.Office2007ColorScheme.Black;
			janusColorScheme3.Office2007CustomColor = System.Drawing.Color.Empty;
			janusColorScheme3.VisualStyle = Janus.Windows.Common.VisualStyle.Office2007;
			visualStyleManager.ColorSchemes.Add(janusColorScheme);
			visualStyleManager.ColorSchemes.Add(janusColorScheme2);
			visualStyleManager.ColorSchemes.Add(janusColorScheme3);
			visualStyleManager.DefaultColorScheme = "Blue";
			componentResourceManager.ApplyResources(uiGroupBox1, "uiGroupBox1");
			uiGroupBox1.BackgroundStyle = Janus.Windows.EditControls.BackgroundStyle.Panel;
			uiGroupBox1.Controls.Add(uiButton1);
			uiGroupBox1.Controls.Add(uiButtonCancel);
			uiGroupBox1.Controls.Add(uiButtonOK);
			uiGroupBox1.Controls.Add(uiGroupBox2);
			uiGroupBox1.FrameStyle = Janus.Windows.EditControls.FrameStyle.None;
			uiGroupBox1.Name = "uiGroupBox1";
			uiGroupBox1.Office2007ColorScheme = Janus.Windows.UI.Office2007ColorScheme.Blue;
			uiGroupBox1.VisualStyle = Janus.Windows.UI.Dock.PanelVisualStyle.Office2007;
			uiGroupBox1.VisualStyleManager = visualStyleManager;
			componentResourceManager.ApplyResources(uiButton1, "uiButton1");
			uiButton1.DialogResult = System.Windows.Forms.DialogResult.OK;
			uiButton1.Name = "uiButton1";
			uiButton1.Office2007ColorScheme = Janus.Windows.UI.Office2007ColorScheme.Blue;
			uiButton1.VisualStyleManager = visualStyleManager;
			componentResourceManager.ApplyResources(uiButtonCancel, "uiButtonCancel");
			uiButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			uiButtonCancel.Name = "uiButtonCancel";
			uiButtonCancel.Office2007ColorScheme = Janus.Windows.UI.Office2007ColorScheme.Blue;
			uiButtonCancel.VisualStyleManager = visualStyleManager;
			componentResourceManager.ApplyResources(uiButtonOK, "uiButtonOK");
			uiButtonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			uiButtonOK.Name = "uiButtonOK";
			uiButtonOK.Office2007ColorScheme = Janus.Windows.UI.Office2007ColorScheme.Blue;
			uiButtonOK.VisualStyleManager = visualStyleManager;
			uiButtonOK.Click += new System.EventHandler(uiButtonOK_Click);
			componentResourceManager.ApplyResources(uiGroupBox2, "uiGroupBox2");
			uiGroupBox2.BackColor = System.Drawing.Color.Transparent;
			uiGroupBox2.Controls.Add(label11);
			uiGroupBox2.Controls.Add(editBoxFax);
			uiGroupBox2.Controls.Add(label10);
			uiGroupBox2.Controls.Add(editBoxOrganisation);
			uiGroupBox2.Controls.Add(label9);
			uiGroupBox2.Controls.Add(editBoxCity);
			uiGroupBox2.Controls.Add(label8);
			uiGroupBox2.Controls.Add(label7);
			uiGroupBox2.Controls.Add(editBoxMobile);
			uiGroupBox2.Controls.Add(label6);
			uiGroupBox2.Controls.Add(label5);
			uiGroupBox2.Controls.Add(label4);
			uiGroupBox2.Controls.Add(label3);
			uiGroupBox2.Controls.Add(label2);
			uiGroupBox2.Controls.Add(label1);
			uiGroupBox2.Controls.Add(editBoxTelephone);
			uiGroupBox2.Controls.Add(editBoxEmail);
			uiGroupBox2.Controls.Add(editBoxCountry);
			uiGroupBox2.Controls.Add(editBoxCounty);
			uiGroupBox2.Controls.Add(editBoxPostcode);
			uiGroupBox2.Controls.Add(editBoxAddress);
			uiGroupBox2.Controls.Add(editBoxName);
			uiGroupBox2.Name = "uiGroupBox2";
			uiGroupBox2.Office2007ColorScheme = Janus.Windows.UI.Office2007ColorScheme.Blue;
			uiGroupBox2.VisualStyleManager = visualStyleManager;
			componentResourceManager.ApplyResources(label11, "label11");
			label11.Name = "label11";
			componentResourceManager.ApplyResources(editBoxFax, "editBoxFax");
			editBoxFax.Name = "editBoxFax";
			editBoxFax.VisualStyleManager = visualStyleManager;
			componentResourceManager.ApplyResources(label10, "label10");
			label10.Name = "label10";
			componentResourceManager.ApplyResources(editBoxOrganisation, "editBoxOrganisation");
			editBoxOrganisation.Name = "editBoxOrganisation";
			editBoxOrganisation.ReadOnly = true;
			editBoxOrganisation.VisualStyleManager = visualStyleManager;
			componentResourceManager.ApplyResources(label9, "label9");
			label9.Name = "label9";
			componentResourceManager.ApplyResources(editBoxCity, "editBoxCity");
			editBoxCity.Name = "editBoxCity";
			editBoxCity.VisualStyleManager = visualStyleManager;
			componentResourceManager.ApplyResources(label8, "label8");
			label8.Name = "label8";
			componentResourceManager.ApplyResources(label7, "label7");
			label7.Name = "label7";
			componentResourceManager.ApplyResources(editBoxMobile, "editBoxMobile");
			editBoxMobile.Name = "editBoxMobile";
			editBoxMobile.VisualStyleManager = visualStyleManager;
			componentResourceManager.ApplyResources(label6, "label6");
			label6.Name = "label6";
			componentResourceManager.ApplyResources(label5, "label5");
			label5.Name = "label5";
			componentResourceManager.ApplyResources(label4, "label4");
			label4.Name = "label4";
			componentResourceManager.ApplyResources(label3, "label3");
			label3.Name = "label3";
			componentResourceManager.ApplyResources(label2, "label2");
			label2.Name = "label2";
			componentResourceManager.ApplyResources(label1, "label1");
			label1.Name = "label1";
			componentResourceManager.ApplyResources(editBoxTelephone, "editBoxTelephone");
			editBoxTelephone.Name = "editBoxTelephone";
			editBoxTelephone.VisualStyleManager = visualStyleManager;
			componentResourceManager.ApplyResources(editBoxEmail, "editBoxEmail");
			editBoxEmail.Name = "editBoxEmail";
			editBoxEmail.VisualStyleManager = visualStyleManager;
			componentResourceManager.ApplyResources(editBoxCountry, "editBoxCountry");
			editBoxCountry.Name = "editBoxCountry";
			editBoxCountry.VisualStyleManager = visualStyleManager;
			componentResourceManager.ApplyResources(editBoxCounty, "editBoxCounty");
			editBoxCounty.Name = "editBoxCounty";
			editBoxCounty.VisualStyleManager = visualStyleManager;
			componentResourceManager.ApplyResources(editBoxPostcode, "editBoxPostcode");
			editBoxPostcode.Name = "editBoxPostcode";
			editBoxPostcode.VisualStyleManager = visualStyleManager;
			componentResourceManager.ApplyResources(editBoxAddress, "editBoxAddress");
			editBoxAddress.Multiline = true;
			editBoxAddress.Name = "editBoxAddress";
			editBoxAddress.VisualStyleManager = visualStyleManager;
			componentResourceManager.ApplyResources(editBoxName, "editBoxName");
			editBoxName.Name = "editBoxName";
			editBoxName.ReadOnly = true;
			editBoxName.VisualStyleManager = visualStyleManager;
			componentResourceManager.ApplyResources(officeFormAdorner, "officeFormAdorner1");
			officeFormAdorner.Form = this;
			officeFormAdorner.Office2007CustomColor = System.Drawing.Color.Empty;
			componentResourceManager.ApplyResources(this, "$this");
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			ControlBox = false;
			Controls.Add(uiGroupBox1);
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "ContactDetailsForm";
			Load += new System.EventHandler(ContactDetailsForm_Load);
			uiGroupBox1.EndInit();
			uiGroupBox1.ResumeLayout(false);
			uiGroupBox2.EndInit();
			uiGroupBox2.ResumeLayout(false);
			uiGroupBox2.PerformLayout();
			officeFormAdorner.EndInit();
			ResumeLayout(false);
		}
	}
}
