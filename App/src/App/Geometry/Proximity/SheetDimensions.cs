/*
 * Dialog that asks for a sheet's length and width. The boxes show the current display unit, while
 * SheetLength and SheetWidth read and write millimetres. Positive sizes passed to the constructor
 * select edit mode; anything else selects add mode. On load, edit mode fills the boxes from the
 * passed sizes, and add mode from the last sizes kept on AddSheetWizard, with 1000 by 1000 as a
 * fallback. Both boxes share one handler that gates the OK button. OK either rewrites the size
 * text inside the sheet name (edit mode) or saves the entered sizes for next time (add mode).
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.Ribbon;
using Settings;
using App.Grid;
using AngleSelection;
using Resources;
using Nesting.SheetAllocation;
using UnitsHelper;

namespace App.Geometry.Proximity
{
	internal sealed class SheetDimensions : Form
	{
		#region Constructor

		/// <summary>
		/// Both sizes must be above zero to enter edit mode. The defaults of -1 keep add mode, and
		/// the name is only applied in edit mode.
		/// </summary>
		public SheetDimensions(double editSheetLength = -1, double editSheetWidth = -1, string editSheetName = "")
		{
			InitializeComponent();

			//初始化数据,编辑图版模式
			if (editSheetLength > 0 && editSheetWidth > 0)
			{
				length = lengthOrginal = editSheetLength;
				width = widthOrginal = editSheetWidth;
				SheetName = sheetName = editSheetName;
				editMode = true;
			}
		}

		#endregion

		/// <summary>
		/// Converts the box value from the current unit to millimetres on read and back on write,
		/// so callers of this property work in millimetres.
		/// </summary>
		public double SheetLength
		{
			get { return UnitSystem.UnitValToMMVal((double)textBoxLength.Value); }
			set { textBoxLength.Value = UnitSystem.MMValToUnitVal(value); }
		}

		public double SheetWidth
		{
			get { return UnitSystem.UnitValToMMVal((double)textBoxWidth.Value); }
			set { textBoxWidth.Value = UnitSystem.MMValToUnitVal(value); }
		}

		public string SheetName
		{
			get { return editBox1.Text; }
			set { editBox1.Text = value; }
		}



		#region 字段

		private IContainer components;
		/// <summary>
		/// Millimetre sizes passed to the constructor; Load copies them into the boxes.
		/// </summary>
		private double length = 0;
		private double width = 0;
		private string sheetName = "";
		private bool editMode = false;

		//编辑模式下原始的尺寸
		private double lengthOrginal = 0;
		//编辑模式下原始的尺寸
		private double widthOrginal = 0;

		private Janus.Windows.EditControls.UIGroupBox uiGroupBox1;
		private OfficeFormAdorner officeFormAdorner1;
		private OrientedTextLabel orientedTextLabelPicWidth;
		private Label labelPicLength;
		private Label labelSheetName;
		private Janus.Windows.GridEX.EditControls.EditBox editBox1;
		private PictureBox pictureBox1;
		private Janus.Windows.EditControls.UIButton uiButtonOK;
		private Janus.Windows.EditControls.UIButton uiButtonCancel;
		private Label labelWidth;
		private Label labelLength;
		private Janus.Windows.GridEX.EditControls.NumericEditBox textBoxLength;
		private Janus.Windows.GridEX.EditControls.NumericEditBox textBoxWidth;

		#endregion

		#region 界面事件

		private void uiButtonOK_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.OK;

			//编辑模式
			if (editMode)
			{
				// The size text is searched as the original width, then the length, in the current
				// unit; for example, 1250 and 2500 give "1250x2500". If the name lacks that text,
				// the name stays as typed.
				string sizeOrginalStr =
					string.Format("{0}x{1}", UnitSystem.MMValToUnitVal(widthOrginal), UnitSystem.MMValToUnitVal(lengthOrginal));
				if (SheetName.Contains(sizeOrginalStr))
				{
					int _index = SheetName.IndexOf(sizeOrginalStr);
					SheetName = SheetName.Remove(_index, sizeOrginalStr.Length);
					SheetName = SheetName.Insert(_index, string.Format("{0}x{1}", UnitSystem.MMValToUnitVal(SheetLength),
						UnitSystem.MMValToUnitVal(SheetWidth)));
				}
			} //增加图版模式
			else
			{
				//记录下用户上次设置的尺寸
				AddSheetWizard.LastSheetWidth = SheetWidth;
				// These remembered sizes are written out immediately through PersistIni.
				AddSheetWizard.LastSheetLength = SheetLength;
				PersistIni.PersistIniNow();

			}

			Close();
		}

		private void textBoxWidth_ValueChanged(object sender, EventArgs e)
		{
			// Shared by both boxes: OK is enabled only while both hold a value above zero, and
			// clearing either box disables it.
			if (textBoxLength.Value != null && textBoxWidth.Value != null && !((double)textBoxLength.Value <= 0) && (double)textBoxWidth.Value > 0)
			{
				uiButtonOK.Enabled = true;
				return;
			}
			uiButtonOK.Enabled = false;
		}

		private void SheetDimensions_Load(object sender, EventArgs e)
		{
			labelLength.Text = GeneralStrings.General_Str_Length + " (" + UnitSystem.CurrentUnitsLabel + ")";
			labelWidth.Text = GeneralStrings.General_Str_Width + " (" + UnitSystem.CurrentUnitsLabel + ")";

			//编辑模式
			if (editMode)
			{
				SheetWidth = length;
				SheetLength = width;
			} //增加图版模式
			else
			{
				#region 恢复用户上次设置的尺寸,转换到当前单位

				SheetWidth = AddSheetWizard.LastSheetWidth;
				SheetLength = AddSheetWizard.LastSheetLength;

				#endregion 恢复用户上次设置的尺寸,转换到当前单位
			}

			// Covers an unset memory: if either size is not positive, both become 1000 mm.
			if (SheetWidth <= 0 || SheetLength <= 0)
			{
				SheetWidth = 1000;
				SheetLength = 1000;
			}

			// Rewrites both boxes with the unit formatter so the shown text matches the unit
			// conversion.
			RefreshText();
		}

		private void RefreshText()
		{
			textBoxWidth.Text = UnitSystem.MMValToUnitValStr(SheetWidth);
			textBoxLength.Text = UnitSystem.MMValToUnitValStr(SheetLength);
		}

		private void uiButtonCancel_Click(object sender, EventArgs e)
		{
			Close();
		}

		#endregion

		#region Dispose

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion

		#region InitializeComponent

		private void InitializeComponent()
		{
			components = new Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(SheetDimensions));
			uiGroupBox1 = new Janus.Windows.EditControls.UIGroupBox();
			orientedTextLabelPicWidth = new OrientedTextLabel();
			labelPicLength = new Label();
			labelSheetName = new Label();
			editBox1 = new Janus.Windows.GridEX.EditControls.EditBox();
			pictureBox1 = new PictureBox();
			uiButtonOK = new Janus.Windows.EditControls.UIButton();
			uiButtonCancel = new Janus.Windows.EditControls.UIButton();
			labelWidth = new Label();
			labelLength = new Label();
			textBoxLength = new Janus.Windows.GridEX.EditControls.NumericEditBox();
			textBoxWidth = new Janus.Windows.GridEX.EditControls.NumericEditBox();
			officeFormAdorner1 = new OfficeFormAdorner(components);
			((ISupportInitialize)uiGroupBox1).BeginInit();
			uiGroupBox1.SuspendLayout();
			((ISupportInitialize)pictureBox1).BeginInit();
			((ISupportInitialize)officeFormAdorner1).BeginInit();
			SuspendLayout();
			//
			// uiGroupBox1
			//
			uiGroupBox1.Controls.Add(orientedTextLabelPicWidth);
			uiGroupBox1.Controls.Add(labelPicLength);
			uiGroupBox1.Controls.Add(labelSheetName);
			uiGroupBox1.Controls.Add(editBox1);
			uiGroupBox1.Controls.Add(pictureBox1);
			uiGroupBox1.Controls.Add(uiButtonOK);
			uiGroupBox1.Controls.Add(uiButtonCancel);
			uiGroupBox1.Controls.Add(labelWidth);
			uiGroupBox1.Controls.Add(labelLength);
			uiGroupBox1.Controls.Add(textBoxLength);
			uiGroupBox1.Controls.Add(textBoxWidth);
			resources.ApplyResources(uiGroupBox1, "uiGroupBox1");
			uiGroupBox1.FrameStyle = Janus.Windows.EditControls.FrameStyle.None;
			uiGroupBox1.Name = "uiGroupBox1";
			uiGroupBox1.Office2007ColorScheme = Janus.Windows.UI.Office2007ColorScheme.Silver;
			uiGroupBox1.VisualStyle = Janus.Windows.UI.Dock.PanelVisualStyle.Office2010;
			//
			// orientedTextLabelPicWidth
			//
			orientedTextLabelPicWidth.BackColor = Color.Transparent;
			resources.ApplyResources(orientedTextLabelPicWidth, "orientedTextLabelPicWidth");
			orientedTextLabelPicWidth.Name = "orientedTextLabelPicWidth";
			orientedTextLabelPicWidth.RotationAngle = 90;
			orientedTextLabelPicWidth.TextDirection = TextDirectionKind.Clockwise;
			orientedTextLabelPicWidth.TextOrientation = TextOrientationKind.Rotate;
			//
			// labelPicLength
			//
			resources.ApplyResources(labelPicLength, "labelPicLength");
			labelPicLength.BackColor = Color.Transparent;
			labelPicLength.Name = "labelPicLength";
			//
			// labelSheetName
			//
			resources.ApplyResources(labelSheetName, "labelSheetName");
			labelSheetName.BackColor = Color.Transparent;
			labelSheetName.Name = "labelSheetName";
			//
			// editBox1
			//
			resources.ApplyResources(editBox1, "editBox1");
			editBox1.Name = "editBox1";
			//
			// pictureBox1
			//
			pictureBox1.BackColor = Color.Gray;
			pictureBox1.BorderStyle = BorderStyle.FixedSingle;
			resources.ApplyResources(pictureBox1, "pictureBox1");
			pictureBox1.Name = "pictureBox1";
			pictureBox1.TabStop = false;
			//
			// uiButtonOK
			//
			resources.ApplyResources(uiButtonOK, "uiButtonOK");
			uiButtonOK.HighlightActiveButton = false;
			uiButtonOK.Name = "uiButtonOK";
			uiButtonOK.Office2007ColorScheme = Janus.Windows.UI.Office2007ColorScheme.Silver;
			uiButtonOK.VisualStyle = Janus.Windows.UI.VisualStyle.Office2010;
			uiButtonOK.Click += uiButtonOK_Click;
			//
			// uiButtonCancel
			//
			uiButtonCancel.DialogResult = DialogResult.Cancel;
			uiButtonCancel.HighlightActiveButton = false;
			resources.ApplyResources(uiButtonCancel, "uiButtonCancel");
			uiButtonCancel.Name = "uiButtonCancel";
			uiButtonCancel.Office2007ColorScheme = Janus.Windows.UI.Office2007ColorScheme.Silver;
			uiButtonCancel.VisualStyle = Janus.Windows.UI.VisualStyle.Office2010;
			uiButtonCancel.Click += uiButtonCancel_Click;
			//
			// labelWidth
			//
			resources.ApplyResources(labelWidth, "labelWidth");
			labelWidth.BackColor = Color.Transparent;
			labelWidth.Name = "labelWidth";
			//
			// labelLength
			//
			resources.ApplyResources(labelLength, "labelLength");
			labelLength.BackColor = Color.Transparent;
			labelLength.Name = "labelLength";
			//
			// textBoxLength
			//
			textBoxLength.FormatMask = Janus.Windows.GridEX.NumericEditFormatMask.General;
			textBoxLength.FormatString = "g";
			resources.ApplyResources(textBoxLength, "textBoxLength");
			textBoxLength.Name = "textBoxLength";
			textBoxLength.NullBehavior = Janus.Windows.GridEX.NumericEditNullBehavior.AllowNull;
			textBoxLength.TextAlignment = Janus.Windows.GridEX.TextAlignment.Near;
			textBoxLength.Value = null;
			textBoxLength.ValueType = Janus.Windows.GridEX.NumericEditValueType.Double;
			textBoxLength.ValueChanged += textBoxWidth_ValueChanged;
			//
			// textBoxWidth
			//
			textBoxWidth.FormatMask = Janus.Windows.GridEX.NumericEditFormatMask.General;
			textBoxWidth.FormatString = "g";
			resources.ApplyResources(textBoxWidth, "textBoxWidth");
			textBoxWidth.Name = "textBoxWidth";
			textBoxWidth.NullBehavior = Janus.Windows.GridEX.NumericEditNullBehavior.AllowNull;
			textBoxWidth.TextAlignment = Janus.Windows.GridEX.TextAlignment.Near;
			textBoxWidth.Value = null;
			textBoxWidth.ValueType = Janus.Windows.GridEX.NumericEditValueType.Double;
			textBoxWidth.ValueChanged += textBoxWidth_ValueChanged;
			//
			// officeFormAdorner1
			//
			officeFormAdorner1.Form = this;
			officeFormAdorner1.Office2007ColorScheme = Janus.Windows.Ribbon.Office2007ColorScheme.Silver;
			officeFormAdorner1.Office2007CustomColor = Color.Empty;
			//
			// SheetDimensions
			//
			AutoScaleMode = AutoScaleMode.None;
			resources.ApplyResources(this, "$this");
			ControlBox = false;
			Controls.Add(uiGroupBox1);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "SheetDimensions";
			Load += SheetDimensions_Load;
			((ISupportInitialize)uiGroupBox1).EndInit();
			uiGroupBox1.ResumeLayout(false);
			uiGroupBox1.PerformLayout();
			((ISupportInitialize)pictureBox1).EndInit();
			((ISupportInitialize)officeFormAdorner1).EndInit();
			ResumeLayout(false);
		}

		#endregion
	}
}
