/*
 * Shows an export dialog that previews and writes one DXF file per imported part. The constructor
 * pairs each part's geometry with a file name. Load and each change of an option call
 * RebuildModels, which clones each geometry, scales and orients the clone, and caches a new DXF
 * model per name in modelsByFile. Selecting a name in the list shows its cached model. The export
 * button saves the chosen options to DXFExportOptions and writes every cached model into a chosen
 * folder, stopping at the first file that fails.
 */
using AtlasManaged;
using App.Geometry.Proximity;
using App.Importing;
using GlobalStatic;
using Nesting.SheetAllocation;
using Settings;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using UnitsHelper;
using WW.Cad.Model;

namespace Comparers
{
    internal sealed class DxfExportPart : Form
    {
        /// <summary>
        /// Source geometry per file name. RebuildModels clones each entry instead of editing it, so
        /// these keep their original units and loop order across rebuilds.
        /// </summary>
        private Dictionary<string, ImportedGeometryInfo> geometryInfoByFile = new Dictionary<string, ImportedGeometryInfo>();

        /// <summary>
        /// DXF model last built for each file name. The constructor fills it with nulls so the keys
        /// exist, and every RebuildModels call replaces them.
        /// </summary>
        private Dictionary<string, DxfModel> modelsByFile = new Dictionary<string, DxfModel>();

        private IContainer components = null;

        private GroupBox groupBoxExportUnits;

        private RadioButton radioButtonMillimeters;

        private RadioButton radioButtonInches;

        private GroupBox groupBox3;

        private ComboBox comboBoxDxfVersion;

        private GroupBox groupBox2;

        private Label label4;

        private ComboBox comboBoxPolylines;

        private GroupBox groupBoxFilePreview;

        private ViewControl viewControl1;

        private Panel panel2;

        private Button uiButtonCancel;

        private Button uiButtonExport;

        private Panel panel1;

        private ListBox listBoxFiles;

        private Label label1;

        private GroupBox groupBoxLoopDirection;

        private Panel panel5;

        private ComboBox comboBoxInnerDirection;

        private Label labelInnerDirection;

        private Panel panel4;

        private ComboBox comboBoxOuterDirection;

        private Label labelOuterDirection;

        /// <summary>
        /// geometryInfo and filenames are parallel lists, so entry i of each belongs together.
        /// filenames needs at least as many entries as geometryInfo, and a repeated file name
        /// throws from Dictionary.Add.
        /// </summary>
        public DxfExportPart(List<ImportedGeometryInfo> geometryInfo, List<string> filenames)
        {
            InitializeComponent();
            for (int i = 0; i < geometryInfo.Count; i++)
            {
                geometryInfoByFile.Add(filenames[i], geometryInfo[i]);
                modelsByFile.Add(filenames[i], null);
            }
        }

        /// <summary>
        /// Each assignment below that changes a control's value raises that control's change
        /// handler and so rebuilds all models. The explicit RebuildModels near the end covers the
        /// case where no value changed. With no files, setting SelectedIndex to 0 throws.
        /// </summary>
        private void DxfExportPart_Load(object sender, EventArgs e)
        {
            string[] names = Enum.GetNames(typeof(DxfVersion));
            foreach (string text in names)
            {
                // Unknown and Current are left out of the version list.
                if (text != "Unknown" && text != "Current")
                {
                    string item = Utility.ConvertWoutStringToUserString(text);
                    comboBoxDxfVersion.Items.Add(item);
                }
            }
            // Runs before the other choices, each of which runs RebuildModels, which reads SelectedItem
            // for the version.
            comboBoxDxfVersion.SelectedItem = Utility.ConvertWoutStringToUserString(DXFExportOptions.DxfVersion);
            if (DXFExportOptions.OuterLoopClockwise)
            {
                comboBoxOuterDirection.Text = "顺时针";
            }
            else
            {
                comboBoxOuterDirection.Text = "逆时针";
            }
            if (DXFExportOptions.InnerLoopClockwise)
            {
                comboBoxInnerDirection.Text = "顺时针";
            }
            else
            {
                comboBoxInnerDirection.Text = "逆时针";
            }
            comboBoxPolylines.Text = DXFExportOptions.CompatibilityPolylines;
            // Only ever switches to millimeters; otherwise the designer default, inches, stays
            // checked. Checking millimeters unchecks inches, which fires
            // radioButtonInches_CheckedChanged and rebuilds.
            if (UnitSystem.CurrentUnits == UnitSystem.UnitType.eMillimeters)
            {
                radioButtonMillimeters.Checked = true;
                radioButtonInches.Checked = false;
            }
            foreach (string key in modelsByFile.Keys)
            {
                listBoxFiles.Items.Add(key);
            }
            RebuildModels();
            // Raises listBoxFiles_SelectedIndexChanged, which puts the first file's model in the
            // preview.
            listBoxFiles.SelectedIndex = 0;
        }

        /// <summary>
        /// True only when the combo shows the clockwise entry. Any other text, including empty text
        /// before Load sets a value, counts as counterclockwise.
        /// </summary>
        public bool IsOuterLoopClockwise()
        {
            return comboBoxOuterDirection.Text == "顺时针";
        }

        public bool IsInnerLoopClockwise()
        {
            return comboBoxInnerDirection.Text == "顺时针";
        }

        private void RebuildModels()
        {
            bool flag = IsOuterLoopClockwise();
            bool flag2 = IsInnerLoopClockwise();
            foreach (string key in geometryInfoByFile.Keys)
            {
                ImportedGeometryInfo importedGeometryInfo = geometryInfoByFile[key];
                // Working on a clone keeps the stored geometry untouched, so switching units back
                // and forth never compounds the scaling.
                importedGeometryInfo = importedGeometryInfo.Clone();
                if (radioButtonInches.Checked)
                {
                    // Inches divide every coordinate by 25.4, so a length of 254 becomes 10.
                    importedGeometryInfo.LayeredGeometry.Scale(1.0 / 25.4);
                }
                DxfExporter.OrientLoops(importedGeometryInfo.LayeredGeometry, flag, flag2);
                // The polyline flag is true only for the second polyline entry. The version is
                // SelectedItem converted back with ConvertStringToWoutString.
                modelsByFile[key] = DxfExporter.CreateDxfModel(importedGeometryInfo, Utility.ConvertStringToWoutString((string)comboBoxDxfVersion.SelectedItem), comboBoxPolylines.Text == "多段线", radioButtonMillimeters.Checked, false);
            }
        }

        /// <summary>
        /// Shows the cached model without rebuilding, so the preview reflects the options as of the
        /// last RebuildModels.
        /// </summary>
        private void listBoxFiles_SelectedIndexChanged(object sender, EventArgs e)
        {
            viewControl1.SetModel(modelsByFile[listBoxFiles.SelectedItem.ToString()]);
            viewControl1.Rebuild();
        }

        /// <summary>
        /// Options are saved to DXFExportOptions before the folder prompt, so they are kept even if
        /// the prompt is cancelled; the units choice is not saved here. Because the button's
        /// DialogResult is OK, a form shown with ShowDialog closes after this handler returns,
        /// whatever the write result.
        /// </summary>
        private void uiButtonExport_Click(object sender, EventArgs e)
        {
            DXFExportOptions.CompatibilityPolylines = comboBoxPolylines.Text;
            DXFExportOptions.DxfVersion = Utility.ConvertStringToWoutString(comboBoxDxfVersion.Text);
            DXFExportOptions.OuterLoopClockwise = (comboBoxOuterDirection.Text == "顺时针");
            DXFExportOptions.InnerLoopClockwise = (comboBoxInnerDirection.Text == "顺时针");
            FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();
            if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
            {
                // Holds the name being written, so after a failed write it names the file to
                // report.
                string text = "";
                bool flag = true;
                foreach (string fileName in modelsByFile.Keys)
                {
                    text = fileName;
                    // Each model goes into the chosen folder as its key plus .dxf, and the inches
                    // flag is passed along with the already scaled model.
                    flag = DxfExporter.WriteDrawing("dxf", radioButtonInches.Checked, modelsByFile[fileName], Path.Combine(folderBrowserDialog.SelectedPath, text + ".dxf"));
                    // Stops at the first failed write; later files are not attempted.
                    if (!flag)
                    {
                        break;
                    }
                }
                if (!flag)
                {
                    new MessageBoxForm("Cannot Save to " + text, Environment.NewLine + Environment.NewLine + "Please check that the file is not already open or in use by another application and try again.", "", "", "OK")
                    {
                        StartPosition = FormStartPosition.CenterParent
                    }.ShowDialog();
                }
            }
        }

        /// <summary>
        /// Like each option handler here, this rebuilds every file's model, not just the selected
        /// one.
        /// </summary>
        private void comboBoxPolylines_SelectedIndexChanged(object sender, EventArgs e)
        {
            RebuildModels();
        }

        private void comboBoxDxfVersion_SelectedIndexChanged(object sender, EventArgs e)
        {
            RebuildModels();
        }

        private void radioButtonInches_CheckedChanged(object sender, EventArgs e)
        {
            RebuildModels();
        }

        private void comboBoxOuterDirection_SelectedIndexChanged(object sender, EventArgs e)
        {
            RebuildModels();
        }

        private void comboBoxInnerDirection_SelectedIndexChanged(object sender, EventArgs e)
        {
            RebuildModels();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. Inches starts checked here, and Load overrides that only when the
        /// current units are millimeters.
        /// </summary>
        private void InitializeComponent()
        {
            groupBoxExportUnits = new System.Windows.Forms.GroupBox();
            radioButtonMillimeters = new System.Windows.Forms.RadioButton();
            radioButtonInches = new System.Windows.Forms.RadioButton();
            groupBox3 = new System.Windows.Forms.GroupBox();
            comboBoxDxfVersion = new System.Windows.Forms.ComboBox();
            groupBox2 = new System.Windows.Forms.GroupBox();
            label4 = new System.Windows.Forms.Label();
            comboBoxPolylines = new System.Windows.Forms.ComboBox();
            groupBoxFilePreview = new System.Windows.Forms.GroupBox();
            viewControl1 = new App.Importing.ViewControl();
            panel2 = new System.Windows.Forms.Panel();
            uiButtonCancel = new System.Windows.Forms.Button();
            uiButtonExport = new System.Windows.Forms.Button();
            panel1 = new System.Windows.Forms.Panel();
            listBoxFiles = new System.Windows.Forms.ListBox();
            label1 = new System.Windows.Forms.Label();
            groupBoxLoopDirection = new System.Windows.Forms.GroupBox();
            panel5 = new System.Windows.Forms.Panel();
            comboBoxInnerDirection = new System.Windows.Forms.ComboBox();
            labelInnerDirection = new System.Windows.Forms.Label();
            panel4 = new System.Windows.Forms.Panel();
            comboBoxOuterDirection = new System.Windows.Forms.ComboBox();
            labelOuterDirection = new System.Windows.Forms.Label();
            groupBoxExportUnits.SuspendLayout();
            groupBox3.SuspendLayout();
            groupBox2.SuspendLayout();
            groupBoxFilePreview.SuspendLayout();
            panel2.SuspendLayout();
            panel1.SuspendLayout();
            groupBoxLoopDirection.SuspendLayout();
            panel5.SuspendLayout();
            panel4.SuspendLayout();
            SuspendLayout();
            // 
            // groupBoxExportUnits
            // 
            groupBoxExportUnits.Controls.Add(radioButtonMillimeters);
            groupBoxExportUnits.Controls.Add(radioButtonInches);
            groupBoxExportUnits.Dock = System.Windows.Forms.DockStyle.Top;
            groupBoxExportUnits.Location = new System.Drawing.Point(0, 181);
            groupBoxExportUnits.Name = "groupBoxExportUnits";
            groupBoxExportUnits.Size = new System.Drawing.Size(237, 50);
            groupBoxExportUnits.TabIndex = 4;
            groupBoxExportUnits.TabStop = false;
            groupBoxExportUnits.Text = "导出单位";
            // 
            // radioButtonMillimeters
            // 
            radioButtonMillimeters.AutoSize = true;
            radioButtonMillimeters.Location = new System.Drawing.Point(104, 23);
            radioButtonMillimeters.Name = "radioButtonMillimeters";
            radioButtonMillimeters.Size = new System.Drawing.Size(73, 17);
            radioButtonMillimeters.TabIndex = 1;
            radioButtonMillimeters.Text = "毫米";
            radioButtonMillimeters.UseVisualStyleBackColor = true;
            // 
            // radioButtonInches
            // 
            radioButtonInches.AutoSize = true;
            radioButtonInches.Checked = true;
            radioButtonInches.Location = new System.Drawing.Point(16, 22);
            radioButtonInches.Name = "radioButtonInches";
            radioButtonInches.Size = new System.Drawing.Size(57, 17);
            radioButtonInches.TabIndex = 0;
            radioButtonInches.TabStop = true;
            radioButtonInches.Text = "英寸";
            radioButtonInches.UseVisualStyleBackColor = true;
            radioButtonInches.CheckedChanged += new System.EventHandler(radioButtonInches_CheckedChanged);
            // 
            // groupBox3
            // 
            groupBox3.Controls.Add(comboBoxDxfVersion);
            groupBox3.Dock = System.Windows.Forms.DockStyle.Top;
            groupBox3.Location = new System.Drawing.Point(0, 127);
            groupBox3.Name = "groupBox3";
            groupBox3.Size = new System.Drawing.Size(237, 54);
            groupBox3.TabIndex = 3;
            groupBox3.TabStop = false;
            groupBox3.Text = "Dxf版本";
            // 
            // comboBoxDxfVersion
            // 
            comboBoxDxfVersion.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            comboBoxDxfVersion.FormattingEnabled = true;
            comboBoxDxfVersion.Location = new System.Drawing.Point(16, 21);
            comboBoxDxfVersion.Name = "comboBoxDxfVersion";
            comboBoxDxfVersion.Size = new System.Drawing.Size(193, 21);
            comboBoxDxfVersion.TabIndex = 0;
            comboBoxDxfVersion.SelectedIndexChanged += new System.EventHandler(comboBoxDxfVersion_SelectedIndexChanged);
            // 
            // groupBox2
            // 
            groupBox2.Controls.Add(label4);
            groupBox2.Controls.Add(comboBoxPolylines);
            groupBox2.Dock = System.Windows.Forms.DockStyle.Top;
            groupBox2.Location = new System.Drawing.Point(0, 0);
            groupBox2.Name = "groupBox2";
            groupBox2.Size = new System.Drawing.Size(237, 52);
            groupBox2.TabIndex = 1;
            groupBox2.TabStop = false;
            groupBox2.Text = "兼容性选项";
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Location = new System.Drawing.Point(13, 22);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(70, 13);
            label4.TabIndex = 5;
            label4.Text = "导出时使用：";
            // 
            // comboBoxPolylines
            // 
            comboBoxPolylines.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            comboBoxPolylines.FormattingEnabled = true;
            comboBoxPolylines.Items.AddRange(new object[] { "基本直线/圆弧", "多段线" });
            comboBoxPolylines.Location = new System.Drawing.Point(89, 19);
            comboBoxPolylines.Name = "comboBoxPolylines";
            comboBoxPolylines.Size = new System.Drawing.Size(120, 21);
            comboBoxPolylines.TabIndex = 0;
            comboBoxPolylines.SelectedIndexChanged += new System.EventHandler(comboBoxPolylines_SelectedIndexChanged);
            // 
            // groupBoxFilePreview
            // 
            groupBoxFilePreview.Controls.Add(viewControl1);
            groupBoxFilePreview.Dock = System.Windows.Forms.DockStyle.Fill;
            groupBoxFilePreview.Location = new System.Drawing.Point(247, 10);
            groupBoxFilePreview.Name = "groupBoxFilePreview";
            groupBoxFilePreview.Size = new System.Drawing.Size(484, 490);
            groupBoxFilePreview.TabIndex = 6;
            groupBoxFilePreview.TabStop = false;
            groupBoxFilePreview.Text = "预览";
            // 
            // viewControl1
            // 
            viewControl1.BackColor = System.Drawing.Color.Black;
            viewControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            viewControl1.Location = new System.Drawing.Point(3, 16);
            viewControl1.SetModel(null);
            viewControl1.Name = "viewControl1";
            viewControl1.Size = new System.Drawing.Size(478, 471);
            viewControl1.TabIndex = 0;
            // 
            // panel2
            // 
            panel2.Controls.Add(uiButtonCancel);
            panel2.Controls.Add(uiButtonExport);
            panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
            panel2.Location = new System.Drawing.Point(10, 500);
            panel2.Name = "panel2";
            panel2.Size = new System.Drawing.Size(721, 32);
            panel2.TabIndex = 0;
            // 
            // uiButtonCancel
            // 
            uiButtonCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            uiButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            uiButtonCancel.Location = new System.Drawing.Point(630, 4);
            uiButtonCancel.Name = "uiButtonCancel";
            uiButtonCancel.Size = new System.Drawing.Size(84, 23);
            uiButtonCancel.TabIndex = 1;
            uiButtonCancel.Text = "取消";
            uiButtonCancel.UseVisualStyleBackColor = true;
            // 
            // uiButtonExport
            // 
            uiButtonExport.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            uiButtonExport.DialogResult = System.Windows.Forms.DialogResult.OK;
            uiButtonExport.Location = new System.Drawing.Point(540, 4);
            uiButtonExport.Name = "uiButtonExport";
            uiButtonExport.Size = new System.Drawing.Size(84, 23);
            uiButtonExport.TabIndex = 0;
            uiButtonExport.Text = "导出";
            uiButtonExport.UseVisualStyleBackColor = true;
            uiButtonExport.Click += new System.EventHandler(uiButtonExport_Click);
            // 
            // panel1
            // 
            panel1.Controls.Add(listBoxFiles);
            panel1.Controls.Add(label1);
            panel1.Controls.Add(groupBoxExportUnits);
            panel1.Controls.Add(groupBox3);
            panel1.Controls.Add(groupBoxLoopDirection);
            panel1.Controls.Add(groupBox2);
            panel1.Dock = System.Windows.Forms.DockStyle.Left;
            panel1.Location = new System.Drawing.Point(10, 10);
            panel1.Name = "panel1";
            panel1.Size = new System.Drawing.Size(237, 490);
            panel1.TabIndex = 1;
            // 
            // listBoxFiles
            // 
            listBoxFiles.Dock = System.Windows.Forms.DockStyle.Fill;
            listBoxFiles.FormattingEnabled = true;
            listBoxFiles.Location = new System.Drawing.Point(0, 244);
            listBoxFiles.Name = "listBoxFiles";
            listBoxFiles.Size = new System.Drawing.Size(237, 246);
            listBoxFiles.TabIndex = 0;
            listBoxFiles.SelectedIndexChanged += new System.EventHandler(listBoxFiles_SelectedIndexChanged);
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Dock = System.Windows.Forms.DockStyle.Top;
            label1.Location = new System.Drawing.Point(0, 231);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(28, 13);
            label1.TabIndex = 5;
            label1.Text = "文件";
            // 
            // groupBoxLoopDirection
            // 
            groupBoxLoopDirection.Controls.Add(panel5);
            groupBoxLoopDirection.Controls.Add(panel4);
            groupBoxLoopDirection.Dock = System.Windows.Forms.DockStyle.Top;
            groupBoxLoopDirection.Location = new System.Drawing.Point(0, 52);
            groupBoxLoopDirection.Name = "groupBoxLoopDirection";
            groupBoxLoopDirection.Size = new System.Drawing.Size(237, 75);
            groupBoxLoopDirection.TabIndex = 2;
            groupBoxLoopDirection.TabStop = false;
            groupBoxLoopDirection.Text = "循环方向";
            // 
            // panel5
            // 
            panel5.Controls.Add(comboBoxInnerDirection);
            panel5.Controls.Add(labelInnerDirection);
            panel5.Location = new System.Drawing.Point(7, 46);
            panel5.Name = "panel5";
            panel5.Size = new System.Drawing.Size(200, 26);
            panel5.TabIndex = 1;
            // 
            // comboBoxInnerDirection
            // 
            comboBoxInnerDirection.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            comboBoxInnerDirection.FormattingEnabled = true;
            comboBoxInnerDirection.Items.AddRange(new object[] { "顺时针", "逆时针" });
            comboBoxInnerDirection.Location = new System.Drawing.Point(53, 2);
            comboBoxInnerDirection.Name = "comboBoxInnerDirection";
            comboBoxInnerDirection.Size = new System.Drawing.Size(143, 21);
            comboBoxInnerDirection.TabIndex = 1;
            comboBoxInnerDirection.SelectedIndexChanged += new System.EventHandler(comboBoxInnerDirection_SelectedIndexChanged);
            // 
            // labelInnerDirection
            // 
            labelInnerDirection.AutoSize = true;
            labelInnerDirection.Location = new System.Drawing.Point(6, 5);
            labelInnerDirection.Name = "labelInnerDirection";
            labelInnerDirection.Size = new System.Drawing.Size(39, 13);
            labelInnerDirection.TabIndex = 0;
            labelInnerDirection.Text = "内部：";
            // 
            // panel4
            // 
            panel4.Controls.Add(comboBoxOuterDirection);
            panel4.Controls.Add(labelOuterDirection);
            panel4.Location = new System.Drawing.Point(7, 18);
            panel4.Name = "panel4";
            panel4.Size = new System.Drawing.Size(200, 28);
            panel4.TabIndex = 0;
            // 
            // comboBoxOuterDirection
            // 
            comboBoxOuterDirection.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            comboBoxOuterDirection.FormattingEnabled = true;
            comboBoxOuterDirection.Items.AddRange(new object[] { "顺时针", "逆时针" });
            comboBoxOuterDirection.Location = new System.Drawing.Point(53, 4);
            comboBoxOuterDirection.Name = "comboBoxOuterDirection";
            comboBoxOuterDirection.Size = new System.Drawing.Size(143, 21);
            comboBoxOuterDirection.TabIndex = 1;
            comboBoxOuterDirection.SelectedIndexChanged += new System.EventHandler(comboBoxOuterDirection_SelectedIndexChanged);
            // 
            // labelOuterDirection
            // 
            labelOuterDirection.AutoSize = true;
            labelOuterDirection.Location = new System.Drawing.Point(6, 7);
            labelOuterDirection.Name = "labelOuterDirection";
            labelOuterDirection.Size = new System.Drawing.Size(41, 13);
            labelOuterDirection.TabIndex = 0;
            labelOuterDirection.Text = "外部：";
            // 
            // DxfExportPart
            // 
            AcceptButton = uiButtonExport;
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            CancelButton = uiButtonCancel;
            ClientSize = new System.Drawing.Size(741, 542);
            Controls.Add(groupBoxFilePreview);
            Controls.Add(panel1);
            Controls.Add(panel2);
            Name = "DxfExportPart";
            Padding = new System.Windows.Forms.Padding(10);
            Text = "导出零件";
            Load += new System.EventHandler(DxfExportPart_Load);
            groupBoxExportUnits.ResumeLayout(false);
            groupBoxExportUnits.PerformLayout();
            groupBox3.ResumeLayout(false);
            groupBox2.ResumeLayout(false);
            groupBox2.PerformLayout();
            groupBoxFilePreview.ResumeLayout(false);
            panel2.ResumeLayout(false);
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            groupBoxLoopDirection.ResumeLayout(false);
            panel5.ResumeLayout(false);
            panel5.PerformLayout();
            panel4.ResumeLayout(false);
            panel4.PerformLayout();
            ResumeLayout(false);
        }
    }
}
