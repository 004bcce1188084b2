/*
 * Lets the user choose a Blue, Silver, Black or Custom colour scheme, plus a custom colour, and
 * previews the choice on the form itself. A theme change in the combo box, a colour change and the
 * form's Load event all call ApplySelectedColourScheme. That method sets the preview picture, the
 * form adorner's scheme and the visual style manager's default scheme, which every styled control
 * here shares. SelectedTheme, CustomColour and CustomColourString let a caller seed the choice and
 * read it back.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using Settings;
using Resources;
using Janus.Windows.Common;
using Janus.Windows.EditControls;
using Janus.Windows.Ribbon;

namespace App.PartExport
{
	internal sealed class ColourPreferencesForm : Form
	{
		private IContainer components;

		private UIButton uiButtonOK;

		private UIGroupBox uiGroupBox1;

		private PictureBox pictureBoxPreview;

		private Label labelColourScheme;

		private UIComboBox uiComboBoxTheme;

		private VisualStyleManager visualStyleManager;

		private OfficeFormAdorner officeFormAdorner;

		private UIColorButton uiColorButton1;

		private Label label1;

		public ColourPreferencesForm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The getter maps SelectedValue 0 to 3 onto the four scheme names; any other value takes
		/// the default branch, which returns the value cast to string.
		/// </summary>
		public string SelectedTheme
		{
			get
			{
				switch ((int)uiComboBoxTheme.SelectedValue)
				{
				default:
					return (string)uiComboBoxTheme.SelectedValue;
				case 0:
					return "Blue";
				case 1:
					return "Silver";
				case 2:
					return "Black";
				case 3:
					return "Custom";
				}
			}
			set
			{
				// Names other than the four known schemes are ignored, leaving both the combo
				// selection and the default scheme unchanged.
				if (value == "Blue" || value == "Silver" || value == "Black" || value == "Custom")
				{
					switch (value)
					{
					case "Blue":
						uiComboBoxTheme.SelectedIndex = 0;
						break;
					case "Silver":
						uiComboBoxTheme.SelectedIndex = 1;
						break;
					case "Black":
						uiComboBoxTheme.SelectedIndex = 2;
						break;
					case "Custom":
						uiComboBoxTheme.SelectedIndex = 3;
						break;
					}
					visualStyleManager.DefaultColorScheme = value;
				}
			}
		}

		/// <summary>
		/// The button's DialogResult is OK, so a ShowDialog caller sees OK after PersistIniNow runs
		/// and the form closes.
		/// </summary>
		private void uiButtonOK_Click(object sender, EventArgs e)
		{
			PersistIni.PersistIniNow();
			Close();
		}

		private void uiComboBoxTheme_SelectedIndexChanged(object sender, EventArgs e)
		{
			ApplySelectedColourScheme();
		}

		/// <summary>
		/// Index 2 and any unlisted value take the default Black branch; Custom reuses the black
		/// preview image but applies CustomColour.
		/// </summary>
		private void ApplySelectedColourScheme()
		{
			switch ((int)uiComboBoxTheme.SelectedItem.Value)
			{
			case 0:
				pictureBoxPreview.Image = GeneralStrings.blueschemesmallnologo;
				officeFormAdorner.Office2007ColorScheme = Janus.Windows.Ribbon.Office2007ColorScheme.Blue;
				visualStyleManager.DefaultColorScheme = "Blue";
				break;
			case 1:
				pictureBoxPreview.Image = GeneralStrings.silverschemesmallnologo;
				officeFormAdorner.Office2007ColorScheme = Janus.Windows.Ribbon.Office2007ColorScheme.Silver;
				visualStyleManager.DefaultColorScheme = "Silver";
				break;
			default:
				pictureBoxPreview.Image = GeneralStrings.blackschemesmallnologo;
				officeFormAdorner.Office2007ColorScheme = Janus.Windows.Ribbon.Office2007ColorScheme.Black;
				visualStyleManager.DefaultColorScheme = "Black";
				break;
			case 3:
				pictureBoxPreview.Image = GeneralStrings.blackschemesmallnologo;
				officeFormAdorner.Office2007ColorScheme = Janus.Windows.Ribbon.Office2007ColorScheme.Custom;
				officeFormAdorner.Office2007CustomColor = CustomColour;
				// The Custom scheme is added to the manager only once, on first use, while its
				// colour is refreshed on every call so a new pick takes effect.
				if (!visualStyleManager.ColorSchemes.Contains("Custom"))
				{
					visualStyleManager.ColorSchemes.Add(new JanusColorScheme("Custom"));
					visualStyleManager.ColorSchemes["Custom"].VisualStyle = Janus.Windows.Common.VisualStyle.Office2007;
				}
				visualStyleManager.ColorSchemes["Custom"].Office2007CustomColor = CustomColour;
				visualStyleManager.ColorSchemes["Custom"].Office2007ColorScheme = Janus.Windows.Common.Office2007ColorScheme.Custom;
				visualStyleManager.DefaultColorScheme = "Custom";
				break;
			}
		}

		private void ColourPreferencesForm_Load(object sender, EventArgs e)
		{
			ApplySelectedColourScheme();
		}

		public Color CustomColour
		{
			get
			{
				return uiColorButton1.SelectedColor;
			}
			set
			{
				uiColorButton1.SelectedColor = value;
			}
		}

		/// <summary>
		/// Alpha is dropped; for example, a colour of (255, 128, 0) gives "255,128,0".
		/// </summary>
		public string CustomColourString => $"{uiColorButton1.SelectedColor.R},{uiColorButton1.SelectedColor.G},{uiColorButton1.SelectedColor.B}";

		private void uiColorButton1_SelectedColorChanged(object sender, EventArgs e)
		{
			ApplySelectedColourScheme();
		}

		private void uiColorButton1_MoreColorsButtonClick(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// The components container owns visualStyleManager and officeFormAdorner, which were
		/// constructed with it, so disposing it releases them too.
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
		/// Most layout and text come from the resource file; the combo starts at index 0 with Blue
		/// as the default scheme until Load reapplies the selection.
		/// </summary>
		private void InitializeComponent()
		{
			components = new Container();
			ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(ColourPreferencesForm));
			JanusColorScheme janusColorScheme = new JanusColorScheme();
			JanusColorScheme janusColorScheme2 = new JanusColorScheme();
			JanusColorScheme janusColorScheme3 = new JanusColorScheme();
			UIComboBoxItem uiComboBoxItem = new UIComboBoxItem();
			UIComboBoxItem uiComboBoxItem2 = new UIComboBoxItem();
			UIComboBoxItem uiComboBoxItem3 = new UIComboBoxItem();
			UIComboBoxItem uiComboBoxItem4 = new UIComboBoxItem();
			uiButtonOK = new UIButton();
			visualStyleManager = new VisualStyleManager(components);
			uiGroupBox1 = new UIGroupBox();
			uiColorButton1 = new UIColorButton();
			pictureBoxPreview = new PictureBox();
			label1 = new Label();
			labelColourScheme = new Label();
			uiComboBoxTheme = new UIComboBox();
			officeFormAdorner = new OfficeFormAdorner(components);
			((ISupportInitialize)uiGroupBox1).BeginInit();
			uiGroupBox1.SuspendLayout();
			((ISupportInitialize)pictureBoxPreview).BeginInit();
			((ISupportInitialize)officeFormAdorner).BeginInit();
			SuspendLayout();
			componentResourceManager.ApplyResources(uiButtonOK, "uiButtonOK");
			uiButtonOK.DialogResult = DialogResult.OK;
			uiButtonOK.Name = "uiButtonOK";
			uiButtonOK.Office2007ColorScheme = Janus.Windows.UI.Office2007ColorScheme.Blue;
			uiButtonOK.VisualStyle = Janus.Windows.UI.VisualStyle.Office2007;
			uiButtonOK.VisualStyleManager = visualStyleManager;
			uiButtonOK.Click += uiButtonOK_Click;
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
			componentResourceManager.ApplyResources(uiGroupBox1, "uiGroupBox1");
			uiGroupBox1.BackgroundStyle = Janus.Windows.EditControls.BackgroundStyle.ControlContainer;
			uiGroupBox1.Controls.Add(uiColorButton1);
			uiGroupBox1.Controls.Add(uiButtonOK);
			uiGroupBox1.Controls.Add(pictureBoxPreview);
			uiGroupBox1.Controls.Add(label1);
			uiGroupBox1.Controls.Add(labelColourScheme);
			uiGroupBox1.Controls.Add(uiComboBoxTheme);
			uiGroupBox1.FrameStyle = Janus.Windows.EditControls.FrameStyle.None;
			uiGroupBox1.Name = "uiGroupBox1";
			uiGroupBox1.Office2007ColorScheme = Janus.Windows.UI.Office2007ColorScheme.Blue;
			uiGroupBox1.VisualStyle = Janus.Windows.UI.Dock.PanelVisualStyle.Office2007;
			uiGroupBox1.VisualStyleManager = visualStyleManager;
			uiColorButton1.ColorPicker.BorderStyle = Janus.Windows.UI.BorderStyle.None;
			uiColorButton1.ColorPicker.Location = (Point)componentResourceManager.GetObject("uiColorButton1.ColorPicker.Location");
			uiColorButton1.ColorPicker.Name = "PowderBlue";
			uiColorButton1.ColorPicker.Office2007ColorScheme = Janus.Windows.UI.Office2007ColorScheme.Blue;
			uiColorButton1.ColorPicker.ShowAutomaticButton = ((bool)componentResourceManager.GetObject("uiColorButton1.ColorPicker.ShowAutomaticButton"));
			uiColorButton1.ColorPicker.ShowMoreColorsButton = ((bool)componentResourceManager.GetObject("uiColorButton1.ColorPicker.ShowMoreColorsButton"));
			uiColorButton1.ColorPicker.Size = (Size)componentResourceManager.GetObject("uiColorButton1.ColorPicker.Size");
			uiColorButton1.ColorPicker.TabIndex = (int)componentResourceManager.GetObject("uiColorButton1.ColorPicker.TabIndex");
			uiColorButton1.ColorPicker.VisualStyle = Janus.Windows.UI.VisualStyle.Office2007;
			uiColorButton1.ColorPicker.VisualStyleManager = visualStyleManager;
			uiColorButton1.ColorPicker.MoreColorsButtonClick += uiColorButton1_MoreColorsButtonClick;
			uiColorButton1.ColorPicker.SelectedColorChanged += uiColorButton1_SelectedColorChanged;
			componentResourceManager.ApplyResources(uiColorButton1, "uiColorButton1");
			uiColorButton1.Name = "uiColorButton1";
			uiColorButton1.Office2007ColorScheme = Janus.Windows.UI.Office2007ColorScheme.Blue;
			uiColorButton1.UseColorName = false;
			uiColorButton1.VisualStyle = Janus.Windows.UI.VisualStyle.Office2007;
			uiColorButton1.VisualStyleManager = visualStyleManager;
			pictureBoxPreview.BackColor = Color.White;
			pictureBoxPreview.BorderStyle = BorderStyle.FixedSingle;
			pictureBoxPreview.Image = GeneralStrings.blueschemesmallnologo;
			componentResourceManager.ApplyResources(pictureBoxPreview, "pictureBoxPreview");
			pictureBoxPreview.Name = "pictureBoxPreview";
			pictureBoxPreview.TabStop = false;
			label1.BackColor = Color.Transparent;
			label1.ForeColor = Color.Black;
			componentResourceManager.ApplyResources(label1, "label1");
			label1.Name = "label1";
			labelColourScheme.BackColor = Color.Transparent;
			labelColourScheme.ForeColor = Color.Black;
			componentResourceManager.ApplyResources(labelColourScheme, "labelColourScheme");
			labelColourScheme.Name = "labelColourScheme";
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
			uiComboBoxTheme.Items.AddRange(new UIComboBoxItem[4]
			{
				uiComboBoxItem,
				uiComboBoxItem2,
				uiComboBoxItem3,
				uiComboBoxItem4
			});
			componentResourceManager.ApplyResources(uiComboBoxTheme, "uiComboBoxTheme");
			uiComboBoxTheme.MaxDropDownItems = 5;
			uiComboBoxTheme.Name = "uiComboBoxTheme";
			uiComboBoxTheme.Office2007ColorScheme = Janus.Windows.UI.Office2007ColorScheme.Blue;
			uiComboBoxTheme.SelectedIndex = 0;
			uiComboBoxTheme.VisualStyle = Janus.Windows.UI.VisualStyle.Office2007;
			uiComboBoxTheme.VisualStyleManager = visualStyleManager;
			uiComboBoxTheme.SelectedIndexChanged += uiComboBoxTheme_SelectedIndexChanged;
			officeFormAdorner.Form = this;
			officeFormAdorner.Office2007CustomColor = Color.Empty;
			AutoScaleMode = AutoScaleMode.None;
			componentResourceManager.ApplyResources(this, "$this");
			Controls.Add(uiGroupBox1);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "ColourPreferencesForm";
			ShowIcon = false;
			Load += ColourPreferencesForm_Load;
			((ISupportInitialize)uiGroupBox1).EndInit();
			uiGroupBox1.ResumeLayout(false);
			((ISupportInitialize)pictureBoxPreview).EndInit();
			((ISupportInitialize)officeFormAdorner).EndInit();
			ResumeLayout(false);
		}
	}
}
