/*
 * A form that edits the automatic update-check settings. On load it copies AutoCheck and Days from
 * Settings.UpdateOptions into a checkbox and a six-item interval combo box. OK writes both values
 * back and calls PersistIniNow. The checkbox enables or disables the interval label and the combo
 * box together.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using App.Geometry.Proximity;

namespace App.PartExport
{
	internal sealed class UpdateOptionsForm : Form
	{
		private System.ComponentModel.IContainer components;

		private Janus.Windows.Common.VisualStyleManager visualStyleManager;

		private Janus.Windows.Ribbon.OfficeFormAdorner officeFormAdorner;

		private Janus.Windows.EditControls.UIGroupBox uiGroupBox1;

		private System.Windows.Forms.Label labelWhen;

		private Janus.Windows.EditControls.UIComboBox uiComboBox1;

		private Janus.Windows.EditControls.UICheckBox uiCheckBoxAutoCheck;

		private Janus.Windows.EditControls.UIButton uiButtonCancel;

		private Janus.Windows.EditControls.UIButton uiButtonOK;

		public UpdateOptionsForm()
		{
			InitializeComponent();
		}

		private void UpdateOptionsForm_Load(object sender, EventArgs e)
		{
			// Returns early at design time, so the designer never reads Settings or applies the
			// theme.
			if (DesignMode)
			{
				return;
			}
			// Needs visualStyleManager and officeFormAdorner, which InitializeComponent creates in
			// the constructor before Load runs.
			ThemeHelper.ApplyColourScheme(visualStyleManager, officeFormAdorner, this);
			uiCheckBoxAutoCheck.Checked = Settings.UpdateOptions.AutoCheck;
			// CheckedChanged fires only on a change, so the disabled state is set here too.
			if (!uiCheckBoxAutoCheck.Checked)
			{
				labelWhen.Enabled = false;
				uiComboBox1.Enabled = false;
			}
			int days = Settings.UpdateOptions.Days;
			// Maps Days to list position: 0→0, 1→1, 3→2, 7→3, 14→4, 30→5. Any other value keeps
			// index 0 from InitializeComponent. Keep this in step with the item order.
			switch (days)
			{
			case 0:
				uiComboBox1.SelectedItem = uiComboBox1.Items[0];
				break;
			case 1:
				uiComboBox1.SelectedItem = uiComboBox1.Items[1];
				break;
			case 3:
				uiComboBox1.SelectedItem = uiComboBox1.Items[2];
				break;
			case 7:
				uiComboBox1.SelectedItem = uiComboBox1.Items[3];
				break;
			case 14:
				uiComboBox1.SelectedItem = uiComboBox1.Items[4];
				break;
			case 30:
				uiComboBox1.SelectedItem = uiComboBox1.Items[5];
				break;
			}
		}

		private void uiButtonOK_Click(object sender, EventArgs e)
		{
			Settings.UpdateOptions.AutoCheck = uiCheckBoxAutoCheck.Checked;
			// Each item's Value must be integer text, or int.Parse throws before anything is
			// saved. The interval is stored even when auto-check is off.
			Settings.UpdateOptions.Days = int.Parse(uiComboBox1.SelectedItem.Value.ToString());
			// Cancel closes through its DialogResult and saves nothing.
			Settings.PersistIni.PersistIniNow();
			// Reached only after parsing and persisting finish without throwing.
			Close();
		}

		private void uiCheckBoxAutoCheck_CheckedChanged(object sender, EventArgs e)
		{
			// The label and the combo box always share the checkbox's state.
			if (uiCheckBoxAutoCheck.Checked)
			{
				labelWhen.Enabled = true;
				uiComboBox1.Enabled = true;
				return;
			}
			labelWhen.Enabled = false;
			uiComboBox1.Enabled = false;
		}

		/// <summary>
		/// The components container owns visualStyleManager and officeFormAdorner, since both were
		/// constructed with it.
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
		/// Each item's text and value come from resources. SelectedIndex 0 set here is the default
		/// Load keeps for an unmapped Days value.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			Janus.Windows.Common.JanusColorScheme janusColorScheme = new Janus.Windows.Common.JanusColorScheme();
			Janus.Windows.Common.JanusColorScheme janusColorScheme2 = new Janus.Windows.Common.JanusColorScheme();
			Janus.Windows.Common.JanusColorScheme janusColorScheme3 = new Janus.Windows.Common.JanusColorScheme();
			Janus.Windows.EditControls.UIComboBoxItem uiComboBoxItem = new Janus.Windows.EditControls.UIComboBoxItem();
			Janus.Windows.EditControls.UIComboBoxItem uiComboBoxItem2 = new Janus.Windows.EditControls.UIComboBoxItem();
			Janus.Windows.EditControls.UIComboBoxItem uiComboBoxItem3 = new Janus.Windows.EditControls.UIComboBoxItem();
			Janus.Windows.EditControls.UIComboBoxItem uiComboBoxItem4 = new Janus.Windows.EditControls.UIComboBoxItem();
			Janus.Windows.EditControls.UIComboBoxItem uiComboBoxItem5 = new Janus.Windows.EditControls.UIComboBoxItem();
			Janus.Windows.EditControls.UIComboBoxItem uiComboBoxItem6 = new Janus.Windows.EditControls.UIComboBoxItem();
			System.ComponentModel.ComponentResourceManager componentResourceManager = new System.ComponentModel.ComponentResourceManager(typeof(UpdateOptionsForm));
			visualStyleManager = new Janus.Windows.Common.VisualStyleManager(components);
			officeFormAdorner = new Janus.Windows.Ribbon.OfficeFormAdorner(components);
			uiGroupBox1 = new Janus.Windows.EditControls.UIGroupBox();
			labelWhen = new System.Windows.Forms.Label();
			uiComboBox1 = new Janus.Windows.EditControls.UIComboBox();
			uiCheckBoxAutoCheck = new Janus.Windows.EditControls.UICheckBox();
			uiButtonCancel = new Janus.Windows.EditControls.UIButton();
			uiButtonOK = new Janus.Windows.EditControls.UIButton();
			((ISupportInitialize)officeFormAdorner).BeginInit();
			((ISupportInitialize)uiGroupBox1).BeginInit();
			uiGroupBox1.SuspendLayout();
			SuspendLayout();
			janusColorScheme.HighlightTextColor = SystemColors.HighlightText;
			janusColorScheme.Name = "Blue";
			janusColorScheme.Office2007ColorScheme = Janus.Windows.Common.Office2007ColorScheme.Blue;
			janusColorScheme.Office2007CustomColor = Color.Empty;
			janusColorScheme.VisualStyle = Janus.Windows.Common.VisualStyle.Office2007;
			janusColorScheme2.HighlightTextColor = SystemColors.HighlightText;
			janusColorScheme2.Name = "Silver";
			janusColorScheme2.Office2007ColorScheme = Janus.Windows.Common.Office2007ColorScheme.Silver;
			janusColorScheme2.Office2007CustomColor = Color.Empty;
			janusColorScheme2.VisualStyle = Janus.Windows.Common.VisualStyle.Office2007;
			janusColorScheme3.HighlightTextColor = SystemColors.HighlightText;
			janusColorScheme3.Name = "Black";
			janusColorScheme3.Office2007ColorScheme = Janus.Windows.Common.Office2007ColorScheme.Black;
			janusColorScheme3.Office2007CustomColor = Color.Empty;
			janusColorScheme3.VisualStyle = Janus.Windows.Common.VisualStyle.Office2007;
			visualStyleManager.ColorSchemes.Add(janusColorScheme);
			visualStyleManager.ColorSchemes.Add(janusColorScheme2);
			visualStyleManager.ColorSchemes.Add(janusColorScheme3);
			visualStyleManager.DefaultColorScheme = "Blue";
			officeFormAdorner.Form = this;
			officeFormAdorner.Office2007CustomColor = Color.Empty;
			uiGroupBox1.BackgroundStyle = Janus.Windows.EditControls.BackgroundStyle.Panel;
			uiGroupBox1.Controls.Add(labelWhen);
			uiGroupBox1.Controls.Add(uiComboBox1);
			uiGroupBox1.Controls.Add(uiCheckBoxAutoCheck);
			uiGroupBox1.Controls.Add(uiButtonCancel);
			uiGroupBox1.Controls.Add(uiButtonOK);
			componentResourceManager.ApplyResources(uiGroupBox1, "uiGroupBox1");
			uiGroupBox1.FrameStyle = Janus.Windows.EditControls.FrameStyle.None;
			uiGroupBox1.Name = "uiGroupBox1";
			uiGroupBox1.Office2007ColorScheme = Janus.Windows.UI.Office2007ColorScheme.Blue;
			uiGroupBox1.VisualStyleManager = visualStyleManager;
			labelWhen.BackColor = Color.Transparent;
			componentResourceManager.ApplyResources(labelWhen, "labelWhen");
			labelWhen.Name = "labelWhen";
			uiComboBoxItem.FormatStyle.Alpha = 0;
			uiComboBoxItem.IsSeparator = false;
			componentResourceManager.ApplyResources(uiComboBoxItem, "uiComboBoxItem1");
			uiComboBoxItem2.FormatStyle.Alpha = 0;
			uiComboBoxItem2.IsSeparator = false;
			componentResourceManager.ApplyResources(uiComboBoxItem2, "uiComboBoxItem2");
			uiComboBoxItem3.FormatStyle.Alpha = 0;
			uiComboBoxItem3.IsSeparator = false;
			componentResourceManager.ApplyResources(uiComboBoxItem3, "uiComboBoxItem3");
			uiComboBoxItem4.FormatStyle.Alpha = 0;
			uiComboBoxItem4.IsSeparator = false;
			componentResourceManager.ApplyResources(uiComboBoxItem4, "uiComboBoxItem4");
			uiComboBoxItem5.FormatStyle.Alpha = 0;
			uiComboBoxItem5.IsSeparator = false;
			componentResourceManager.ApplyResources(uiComboBoxItem5, "uiComboBoxItem5");
			uiComboBoxItem6.FormatStyle.Alpha = 0;
			uiComboBoxItem6.IsSeparator = false;
			componentResourceManager.ApplyResources(uiComboBoxItem6, "uiComboBoxItem6");
			uiComboBox1.Items.AddRange(new Janus.Windows.EditControls.UIComboBoxItem[]
			{
				uiComboBoxItem,
				uiComboBoxItem2,
				uiComboBoxItem3,
				uiComboBoxItem4,
				uiComboBoxItem5,
				uiComboBoxItem6
			});
			componentResourceManager.ApplyResources(uiComboBox1, "uiComboBox1");
			uiComboBox1.Name = "uiComboBox1";
			uiComboBox1.Office2007ColorScheme = Janus.Windows.UI.Office2007ColorScheme.Blue;
			uiComboBox1.SelectedIndex = 0;
			uiComboBox1.VisualStyleManager = visualStyleManager;
			uiCheckBoxAutoCheck.BackColor = Color.Transparent;
			componentResourceManager.ApplyResources(uiCheckBoxAutoCheck, "uiCheckBoxAutoCheck");
			uiCheckBoxAutoCheck.Name = "uiCheckBoxAutoCheck";
			uiCheckBoxAutoCheck.Office2007ColorScheme = Janus.Windows.UI.Office2007ColorScheme.Blue;
			uiCheckBoxAutoCheck.TextAlignment = Janus.Windows.EditControls.TextAlignment.Near;
			uiCheckBoxAutoCheck.VisualStyleManager = visualStyleManager;
			uiCheckBoxAutoCheck.CheckedChanged += uiCheckBoxAutoCheck_CheckedChanged;
			uiButtonCancel.DialogResult = DialogResult.Cancel;
			uiButtonCancel.HighlightActiveButton = false;
			componentResourceManager.ApplyResources(uiButtonCancel, "uiButtonCancel");
			uiButtonCancel.Name = "uiButtonCancel";
			uiButtonCancel.Office2007ColorScheme = Janus.Windows.UI.Office2007ColorScheme.Blue;
			uiButtonCancel.VisualStyleManager = visualStyleManager;
			uiButtonOK.HighlightActiveButton = false;
			componentResourceManager.ApplyResources(uiButtonOK, "uiButtonOK");
			uiButtonOK.Name = "uiButtonOK";
			uiButtonOK.Office2007ColorScheme = Janus.Windows.UI.Office2007ColorScheme.Blue;
			uiButtonOK.VisualStyleManager = visualStyleManager;
			uiButtonOK.Click += uiButtonOK_Click;
			AutoScaleMode = AutoScaleMode.None;
			componentResourceManager.ApplyResources(this, "$this");
			ControlBox = false;
			Controls.Add(uiGroupBox1);
			FormBorderStyle = FormBorderStyle.FixedSingle;
			Name = "UpdateOptionsForm";
			ShowIcon = false;
			Load += UpdateOptionsForm_Load;
			((ISupportInitialize)officeFormAdorner).EndInit();
			((ISupportInitialize)uiGroupBox1).EndInit();
			uiGroupBox1.ResumeLayout(false);
			ResumeLayout(false);
		}
	}
}
