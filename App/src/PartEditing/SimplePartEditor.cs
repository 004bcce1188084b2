/*
 * A dialog that rotates or mirrors every part in the caller's list in place, while its CAD view
 * shows only the first part. The constructor keeps the caller's list itself, so every button
 * changes the caller's geometry at once; nothing here undoes those changes. Load shows the part
 * count, restores the saved rotation step and builds the first scene. Each rotate or flip handler
 * transforms all parts and then calls RefreshPreview. RefreshPreview re-anchors the parts,
 * re-renders their previews, saves the step and rebuilds the scene.
 */
using AtlasManaged;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace PartEditing
{
	internal sealed class SimplePartEditor : Form
	{
		public SimplePartEditor(ref List<ImportedGeometryInfo> partsToEdit)
		{
			InitializeComponent();
			// The list object is kept, not copied, so edits made here reach the caller.
			_part_lst = partsToEdit;
		}

		// Form overrides dispose to clean up the component list.
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		private List<ImportedGeometryInfo> _part_lst;
		private IContainer components;
		private ControlsAdvanced.CADControl cadControl1;
		private Janus.Windows.EditControls.UIGroupBox uiGroupBox1;
		private Janus.Windows.EditControls.UIGroupBox uiGroupBox3;
		private Janus.Windows.EditControls.UIGroupBox uiGroupBox2;
		private Janus.Windows.EditControls.UIButton uiButton2;
		private Janus.Windows.EditControls.UIButton uiButtonFlipHorizontal;
		private Janus.Windows.EditControls.UIGroupBox uiGroupBoxRotation;
		private Janus.Windows.EditControls.UIButton uiButtonFlipVertical;
		private Janus.Windows.UI.CommandBars.UICommandManager uicommandManager1;
		private Janus.Windows.UI.CommandBars.UIRebar BottomRebar1;
		private Janus.Windows.UI.CommandBars.UIRebar LeftRebar1;
		private Janus.Windows.UI.CommandBars.UIRebar RightRebar1;
		private Janus.Windows.UI.CommandBars.UIRebar TopRebar1;
		private Janus.Windows.EditControls.UIGroupBox uiGroupBox4;
		private Janus.Windows.EditControls.UIGroupBox uiGroupBox5;
		private Janus.Windows.GridEX.EditControls.NumericEditBox numericEditBox1;
		private Janus.Windows.EditControls.UIButton uiButtonRotatePartCW;
		private Label label2;
		private Label label3;
		private Janus.Windows.Ribbon.OfficeFormAdorner officeFormAdorner1;
		private Janus.Windows.EditControls.UIButton uiButtonRotatePartCCW;
		private Label labelTotalParts;
		private Janus.Windows.EditControls.UIGroupBox uiGroupBox6;
		private void SimplePartEditor_Load(object sender, EventArgs e)
		{
			// Load needs at least one part, because index 0 below throws on an empty list.
			labelTotalParts.Text = (_part_lst.Count.ToString() + "个 零件选中");
			numericEditBox1.Value = Settings.ModifyParts.Rot_Inc;
			CadScene cadScene = new CadScene();
			cadScene.AddLayeredGeometry(_part_lst[0].LayeredGeometry, true);
			cadControl1.Scene = cadScene;
		}

		private void uiButtonRotatePartCW_Click(object sender, EventArgs e)
		{
			// Converts the step from degrees to radians and negates it for the clockwise turn, so
			// 45 becomes about -0.785. The turn is about the origin, which RefreshPreview moves to
			// each part's reference point.
			double num = -(double)numericEditBox1.Value * 2.0 * Math.PI / 360.0;
			foreach (ImportedGeometryInfo importedGeometryInfo in _part_lst)
			{
				importedGeometryInfo.LayeredGeometry.Rotate(0.0, 0.0, num);
			}
			RefreshPreview();
		}

		private void uiButtonRotatePartCCW_Click(object sender, EventArgs e)
		{
			// Same conversion with a positive sign, so 45 becomes about +0.785 counter-clockwise.
			double num = (double)numericEditBox1.Value * 2.0 * Math.PI / 360.0;
			foreach (ImportedGeometryInfo importedGeometryInfo in _part_lst)
			{
				importedGeometryInfo.LayeredGeometry.Rotate(0.0, 0.0, num);
			}
			RefreshPreview();
		}

		private void uiButtonFlipHorizontal_Click(object sender, EventArgs e)
		{
			foreach (ImportedGeometryInfo importedGeometryInfo in _part_lst)
			{
				// Mirrors about the π/2 axis through the reference point, then clears IsMirrored
				// so the flag does not record the flip.
				importedGeometryInfo.LayeredGeometry.MirrorAboutReference(1.57079632679489661);
				importedGeometryInfo.LayeredGeometry.IsMirrored = false;
			}
			RefreshPreview();
		}

		private void uiButtonFlipVertical_Click(object sender, EventArgs e)
		{
			foreach (ImportedGeometryInfo importedGeometryInfo in _part_lst)
			{
				importedGeometryInfo.LayeredGeometry.MirrorAboutReference(1.57079632679489661);
				// A mirror about the vertical axis followed by a half turn gives a mirror about
				// the horizontal axis.
				importedGeometryInfo.LayeredGeometry.Rotate(0.0, 0.0, Math.PI);
				importedGeometryInfo.LayeredGeometry.IsMirrored = false;
			}
			RefreshPreview();
		}

		private void RefreshPreview()
		{
			CadScene cadScene = new CadScene();
			foreach (ImportedGeometryInfo importedGeometryInfo in _part_lst)
			{
				// Moves each part so its reference point sits at (0,0), which keeps the next
				// rotation centred on the part.
				importedGeometryInfo.LayeredGeometry.Translate(-importedGeometryInfo.LayeredGeometry.NestGeometry.GetReferencePoint().X, -importedGeometryInfo.LayeredGeometry.NestGeometry.GetReferencePoint().Y);
				PreviewHelper.RenderGeometryPreview(importedGeometryInfo.LayeredGeometry.NestGeometry, 29);
				// Resets the angle after rendering, because the rotation is already built into the
				// geometry.
				importedGeometryInfo.LayeredGeometry.NestGeometry.Angle = 0.0;
			}
			// Saves the step on every action, so the next dialog opens with it.
			Settings.ModifyParts.Rot_Inc = (double)numericEditBox1.Value;
			cadScene.AddLayeredGeometry(_part_lst[0].LayeredGeometry, true);
			cadControl1.Scene = cadScene;
		}

		// NOTE: The following procedure is required by the Windows Form Designer
		// It can be modified using the Windows Form Designer.  
		// Do not modify it using the code editor.
		private void InitializeComponent()
		{
            components = new System.ComponentModel.Container();
            uiGroupBox1 = new Janus.Windows.EditControls.UIGroupBox();
            uiGroupBox2 = new Janus.Windows.EditControls.UIGroupBox();
            uiButton2 = new Janus.Windows.EditControls.UIButton();
            uiGroupBox3 = new Janus.Windows.EditControls.UIGroupBox();
            labelTotalParts = new Label();
            uiGroupBox6 = new Janus.Windows.EditControls.UIGroupBox();
            uiGroupBox4 = new Janus.Windows.EditControls.UIGroupBox();
            uiButtonFlipHorizontal = new Janus.Windows.EditControls.UIButton();
            uiButtonFlipVertical = new Janus.Windows.EditControls.UIButton();
            uiGroupBox5 = new Janus.Windows.EditControls.UIGroupBox();
            uiGroupBoxRotation = new Janus.Windows.EditControls.UIGroupBox();
            uiButtonRotatePartCCW = new Janus.Windows.EditControls.UIButton();
            numericEditBox1 = new Janus.Windows.GridEX.EditControls.NumericEditBox();
            label3 = new Label();
            label2 = new Label();
            uiButtonRotatePartCW = new Janus.Windows.EditControls.UIButton();
            uicommandManager1 = new Janus.Windows.UI.CommandBars.UICommandManager(components);
            BottomRebar1 = new Janus.Windows.UI.CommandBars.UIRebar();
            LeftRebar1 = new Janus.Windows.UI.CommandBars.UIRebar();
            RightRebar1 = new Janus.Windows.UI.CommandBars.UIRebar();
            TopRebar1 = new Janus.Windows.UI.CommandBars.UIRebar();
            officeFormAdorner1 = new Janus.Windows.Ribbon.OfficeFormAdorner(components);
            cadControl1 = new ControlsAdvanced.CADControl();
            ((System.ComponentModel.ISupportInitialize)uiGroupBox1).BeginInit();
            uiGroupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)uiGroupBox2).BeginInit();
            uiGroupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)uiGroupBox3).BeginInit();
            uiGroupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)uiGroupBox6).BeginInit();
            ((System.ComponentModel.ISupportInitialize)uiGroupBox4).BeginInit();
            uiGroupBox4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)uiGroupBox5).BeginInit();
            ((System.ComponentModel.ISupportInitialize)uiGroupBoxRotation).BeginInit();
            uiGroupBoxRotation.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)uicommandManager1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)BottomRebar1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)LeftRebar1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)RightRebar1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)TopRebar1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)officeFormAdorner1).BeginInit();
            SuspendLayout();
            // 
            // uiGroupBox1
            // 
            uiGroupBox1.BackgroundStyle = Janus.Windows.EditControls.BackgroundStyle.PanelGroup;
            uiGroupBox1.Controls.Add(cadControl1);
            uiGroupBox1.Controls.Add(uiGroupBox2);
            uiGroupBox1.Controls.Add(uiGroupBox3);
            uiGroupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            uiGroupBox1.FrameStyle = Janus.Windows.EditControls.FrameStyle.None;
            uiGroupBox1.Location = new System.Drawing.Point(0, 0);
            uiGroupBox1.Name = "uiGroupBox1";
            uiGroupBox1.Office2007ColorScheme = Janus.Windows.UI.Office2007ColorScheme.Blue;
            uiGroupBox1.Size = new System.Drawing.Size(580, 448);
            uiGroupBox1.TabIndex = 1;
            // 
            // uiGroupBox2
            // 
            uiGroupBox2.BackColor = System.Drawing.Color.Transparent;
            uiGroupBox2.Controls.Add(uiButton2);
            uiGroupBox2.Dock = System.Windows.Forms.DockStyle.Bottom;
            uiGroupBox2.FrameStyle = Janus.Windows.EditControls.FrameStyle.None;
            uiGroupBox2.Location = new System.Drawing.Point(149, 407);
            uiGroupBox2.Name = "uiGroupBox2";
            uiGroupBox2.Size = new System.Drawing.Size(431, 41);
            uiGroupBox2.TabIndex = 1;
            // 
            // uiButton2
            // 
            uiButton2.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            uiButton2.DialogResult = System.Windows.Forms.DialogResult.OK;
            uiButton2.Location = new System.Drawing.Point(344, 9);
            uiButton2.Name = "uiButton2";
            uiButton2.Office2007ColorScheme = Janus.Windows.UI.Office2007ColorScheme.Blue;
            uiButton2.Size = new System.Drawing.Size(75, 23);
            uiButton2.TabIndex = 0;
            uiButton2.Text = "确定";
            // 
            // uiGroupBox3
            // 
            uiGroupBox3.BackColor = System.Drawing.Color.Transparent;
            uiGroupBox3.Controls.Add(labelTotalParts);
            uiGroupBox3.Controls.Add(uiGroupBox6);
            uiGroupBox3.Controls.Add(uiGroupBox4);
            uiGroupBox3.Controls.Add(uiGroupBox5);
            uiGroupBox3.Controls.Add(uiGroupBoxRotation);
            uiGroupBox3.Dock = System.Windows.Forms.DockStyle.Left;
            uiGroupBox3.FrameStyle = Janus.Windows.EditControls.FrameStyle.None;
            uiGroupBox3.Location = new System.Drawing.Point(0, 0);
            uiGroupBox3.Name = "uiGroupBox3";
            uiGroupBox3.Padding = new System.Windows.Forms.Padding(3, 5, 5, 5);
            uiGroupBox3.Size = new System.Drawing.Size(149, 448);
            uiGroupBox3.TabIndex = 2;
            // 
            // labelTotalParts
            // 
            labelTotalParts.Dock = System.Windows.Forms.DockStyle.Bottom;
            labelTotalParts.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            labelTotalParts.Location = new System.Drawing.Point(3, 430);
            labelTotalParts.Name = "labelTotalParts";
            labelTotalParts.Size = new System.Drawing.Size(141, 13);
            labelTotalParts.TabIndex = 6;
            labelTotalParts.Text = "xx parts under edit";
            labelTotalParts.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // uiGroupBox6
            // 
            uiGroupBox6.Dock = System.Windows.Forms.DockStyle.Top;
            uiGroupBox6.FrameStyle = Janus.Windows.EditControls.FrameStyle.None;
            uiGroupBox6.Location = new System.Drawing.Point(3, 160);
            uiGroupBox6.Name = "uiGroupBox6";
            uiGroupBox6.Office2007ColorScheme = Janus.Windows.UI.Office2007ColorScheme.Blue;
            uiGroupBox6.Size = new System.Drawing.Size(141, 10);
            uiGroupBox6.TabIndex = 5;
            uiGroupBox6.VisualStyle = Janus.Windows.UI.Dock.PanelVisualStyle.Office2003;
            // 
            // uiGroupBox4
            // 
            uiGroupBox4.Controls.Add(uiButtonFlipHorizontal);
            uiGroupBox4.Controls.Add(uiButtonFlipVertical);
            uiGroupBox4.Dock = System.Windows.Forms.DockStyle.Top;
            uiGroupBox4.Location = new System.Drawing.Point(3, 98);
            uiGroupBox4.Name = "uiGroupBox4";
            uiGroupBox4.Office2007ColorScheme = Janus.Windows.UI.Office2007ColorScheme.Blue;
            uiGroupBox4.Size = new System.Drawing.Size(141, 62);
            uiGroupBox4.TabIndex = 1;
            uiGroupBox4.Text = "镜像零件";
            uiGroupBox4.VisualStyle = Janus.Windows.UI.Dock.PanelVisualStyle.Office2003;
            // 
            // uiButtonFlipHorizontal
            // 
            uiButtonFlipHorizontal.Location = new System.Drawing.Point(11, 19);
            uiButtonFlipHorizontal.Name = "uiButtonFlipHorizontal";
            uiButtonFlipHorizontal.Office2007ColorScheme = Janus.Windows.UI.Office2007ColorScheme.Blue;
            uiButtonFlipHorizontal.Size = new System.Drawing.Size(57, 33);
            uiButtonFlipHorizontal.TabIndex = 0;
            uiButtonFlipHorizontal.Text = "水平翻转";
            uiButtonFlipHorizontal.Click += uiButtonFlipHorizontal_Click;
            // 
            // uiButtonFlipVertical
            // 
            uiButtonFlipVertical.Location = new System.Drawing.Point(74, 19);
            uiButtonFlipVertical.Name = "uiButtonFlipVertical";
            uiButtonFlipVertical.Office2007ColorScheme = Janus.Windows.UI.Office2007ColorScheme.Blue;
            uiButtonFlipVertical.Size = new System.Drawing.Size(57, 33);
            uiButtonFlipVertical.TabIndex = 1;
            uiButtonFlipVertical.Text = "垂直翻转";
            uiButtonFlipVertical.Click += uiButtonFlipVertical_Click;
            // 
            // uiGroupBox5
            // 
            uiGroupBox5.Dock = System.Windows.Forms.DockStyle.Top;
            uiGroupBox5.FrameStyle = Janus.Windows.EditControls.FrameStyle.None;
            uiGroupBox5.Location = new System.Drawing.Point(3, 88);
            uiGroupBox5.Name = "uiGroupBox5";
            uiGroupBox5.Office2007ColorScheme = Janus.Windows.UI.Office2007ColorScheme.Blue;
            uiGroupBox5.Size = new System.Drawing.Size(141, 10);
            uiGroupBox5.TabIndex = 4;
            uiGroupBox5.VisualStyle = Janus.Windows.UI.Dock.PanelVisualStyle.Office2003;
            // 
            // uiGroupBoxRotation
            // 
            uiGroupBoxRotation.Controls.Add(uiButtonRotatePartCCW);
            uiGroupBoxRotation.Controls.Add(numericEditBox1);
            uiGroupBoxRotation.Controls.Add(label3);
            uiGroupBoxRotation.Controls.Add(label2);
            uiGroupBoxRotation.Controls.Add(uiButtonRotatePartCW);
            uiGroupBoxRotation.Dock = System.Windows.Forms.DockStyle.Top;
            uiGroupBoxRotation.Location = new System.Drawing.Point(3, 5);
            uiGroupBoxRotation.Name = "uiGroupBoxRotation";
            uiGroupBoxRotation.Office2007ColorScheme = Janus.Windows.UI.Office2007ColorScheme.Blue;
            uiGroupBoxRotation.Size = new System.Drawing.Size(141, 83);
            uiGroupBoxRotation.TabIndex = 0;
            uiGroupBoxRotation.Text = "旋转零件";
            uiGroupBoxRotation.VisualStyle = Janus.Windows.UI.Dock.PanelVisualStyle.Office2003;
            // 
            // uiButtonRotatePartCCW
            // 
            uiButtonRotatePartCCW.Location = new System.Drawing.Point(10, 44);
            uiButtonRotatePartCCW.Name = "uiButtonRotatePartCCW";
            uiButtonRotatePartCCW.Office2007ColorScheme = Janus.Windows.UI.Office2007ColorScheme.Blue;
            uiButtonRotatePartCCW.Size = new System.Drawing.Size(57, 33);
            uiButtonRotatePartCCW.TabIndex = 6;
            uiButtonRotatePartCCW.Text = "左旋<----";
            uiButtonRotatePartCCW.Click += uiButtonRotatePartCCW_Click;
            // 
            // numericEditBox1
            // 
            numericEditBox1.DecimalDigits = 1;
            numericEditBox1.EditMode = Janus.Windows.GridEX.NumericEditMode.KeyDown;
            numericEditBox1.Location = new System.Drawing.Point(89, 17);
            numericEditBox1.Name = "numericEditBox1";
            numericEditBox1.Size = new System.Drawing.Size(32, 20);
            numericEditBox1.TabIndex = 0;
            numericEditBox1.Text = "45.0";
            numericEditBox1.Value = 45.0;
            numericEditBox1.ValueType = Janus.Windows.GridEX.NumericEditValueType.DoubleType;
            // 
            // label3
            // 
            label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            label3.Location = new System.Drawing.Point(115, 16);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(16, 20);
            label3.TabIndex = 5;
            label3.Text = "°";
            label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label2
            // 
            label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            label2.Location = new System.Drawing.Point(3, 16);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(85, 20);
            label2.TabIndex = 4;
            label2.Text = "旋转增量：";
            label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // uiButtonRotatePartCW
            // 
            uiButtonRotatePartCW.Location = new System.Drawing.Point(74, 44);
            uiButtonRotatePartCW.Name = "uiButtonRotatePartCW";
            uiButtonRotatePartCW.Office2007ColorScheme = Janus.Windows.UI.Office2007ColorScheme.Blue;
            uiButtonRotatePartCW.Size = new System.Drawing.Size(57, 33);
            uiButtonRotatePartCW.TabIndex = 1;
            uiButtonRotatePartCW.Text = "右旋---->";
            uiButtonRotatePartCW.Click += uiButtonRotatePartCW_Click;
            // 
            // uicommandManager1
            // 
            uicommandManager1.BottomRebar = BottomRebar1;
            uicommandManager1.ContainerControl = this;
            uicommandManager1.Id = new Guid("751157ca-505d-4f60-8b70-5a34f70213e7");
            uicommandManager1.LeftRebar = LeftRebar1;
            uicommandManager1.RightRebar = RightRebar1;
            uicommandManager1.TopRebar = TopRebar1;
            // 
            // BottomRebar1
            // 
            BottomRebar1.CommandManager = uicommandManager1;
            BottomRebar1.Dock = System.Windows.Forms.DockStyle.Bottom;
            BottomRebar1.Location = new System.Drawing.Point(0, 428);
            BottomRebar1.Name = "BottomRebar1";
            BottomRebar1.Size = new System.Drawing.Size(563, 0);
            // 
            // LeftRebar1
            // 
            LeftRebar1.CommandManager = uicommandManager1;
            LeftRebar1.Dock = System.Windows.Forms.DockStyle.Left;
            LeftRebar1.Location = new System.Drawing.Point(0, 0);
            LeftRebar1.Name = "LeftRebar1";
            LeftRebar1.Size = new System.Drawing.Size(0, 428);
            // 
            // RightRebar1
            // 
            RightRebar1.CommandManager = uicommandManager1;
            RightRebar1.Dock = System.Windows.Forms.DockStyle.Right;
            RightRebar1.Location = new System.Drawing.Point(563, 0);
            RightRebar1.Name = "RightRebar1";
            RightRebar1.Size = new System.Drawing.Size(0, 428);
            // 
            // TopRebar1
            // 
            TopRebar1.CommandManager = uicommandManager1;
            TopRebar1.Dock = System.Windows.Forms.DockStyle.Top;
            TopRebar1.Location = new System.Drawing.Point(0, 0);
            TopRebar1.Name = "TopRebar1";
            TopRebar1.Size = new System.Drawing.Size(580, 0);
            // 
            // officeFormAdorner1
            // 
            officeFormAdorner1.Form = this;
            officeFormAdorner1.Office2007ColorScheme = Janus.Windows.Ribbon.Office2007ColorScheme.Blue;
            officeFormAdorner1.Office2007CustomColor = System.Drawing.Color.Empty;
            // 
            // cadControl1
            // 
            cadControl1.Cursor = System.Windows.Forms.Cursors.Default;
            cadControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            cadControl1.Location = new System.Drawing.Point(149, 0);
            cadControl1.Name = "cadControl1";
            cadControl1.Scene = null;
            cadControl1.Size = new System.Drawing.Size(431, 407);
            cadControl1.TabIndex = 0;
            cadControl1.ZoomToPartsOnly = false;
            // 
            // SimplePartEditor
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(580, 448);
            ControlBox = false;
            Controls.Add(uiGroupBox1);
            Controls.Add(TopRebar1);
            Name = "SimplePartEditor";
            Text = "修改方向";
            Load += SimplePartEditor_Load;
            ((System.ComponentModel.ISupportInitialize)uiGroupBox1).EndInit();
            uiGroupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)uiGroupBox2).EndInit();
            uiGroupBox2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)uiGroupBox3).EndInit();
            uiGroupBox3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)uiGroupBox6).EndInit();
            ((System.ComponentModel.ISupportInitialize)uiGroupBox4).EndInit();
            uiGroupBox4.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)uiGroupBox5).EndInit();
            ((System.ComponentModel.ISupportInitialize)uiGroupBoxRotation).EndInit();
            uiGroupBoxRotation.ResumeLayout(false);
            uiGroupBoxRotation.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)uicommandManager1).EndInit();
            ((System.ComponentModel.ISupportInitialize)BottomRebar1).EndInit();
            ((System.ComponentModel.ISupportInitialize)LeftRebar1).EndInit();
            ((System.ComponentModel.ISupportInitialize)RightRebar1).EndInit();
            ((System.ComponentModel.ISupportInitialize)TopRebar1).EndInit();
            ((System.ComponentModel.ISupportInitialize)officeFormAdorner1).EndInit();
            ResumeLayout(false);

		}

    }
}
