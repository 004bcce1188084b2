/*
 * Displays a nest report in a maximized Telerik print-preview form and provides a static export
 * that renders a report to a PDF or CSV file. The data object must be a NestReportDataProvider,
 * and whatever GetSheetReportsOrSample returns becomes the report's data source. The file-path
 * checkbox, the part-label combo and a hidden full-page checkbox each store their value and then
 * call RefreshReportData. That method rebuilds the provider's sheet reports from all three
 * options, rebinds them, and for a NestReport resizes the nest image panel and applies the
 * parts-list setting. CSV exports, whether from the viewer or from ExportReport, pass NoStaticText
 * in the device info.
 */
namespace ReportLibrary
{
    using Transforms;
    using App.Geometry.Proximity;
    using PersistSettings;
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.IO;
    using System.Windows.Forms;
    using Telerik.Reporting;
    using Telerik.Reporting.Drawing;
    using Telerik.ReportViewer.Common;
    using Telerik.ReportViewer.WinForms;

    public sealed class ReportViewer : Form
    {
        private NestReportDataProvider dataProvider;
        private Report report;
        private IContainer components;
        private Telerik.ReportViewer.WinForms.ReportViewer reportViewer1;
        private System.Windows.Forms.CheckBox checkBoxShowFilePath;
        private ComboBox comboBoxPartLabel;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox checkBoxFullPageNest;

        public ReportViewer(Report report, object provider)
        {
            this.InitializeComponent();
            this.dataProvider = provider as NestReportDataProvider;
            if (this.dataProvider == null)
            {
                MessageBox.Show("Not a NestReport - see ReportViewer");
            }
            else
            {
                this.report = report;
                this.report.DataSource = this.dataProvider.GetSheetReportsOrSample();
                this.reportViewer1.ReportSource = new InstanceReportSource { ReportDocument = this.report };
                this.reportViewer1.RefreshReport();
                this.reportViewer1.ExportBegin += new ExportBeginEventHandler(this.reportViewer1_ExportBegin);
            }
        }

        /// <summary>
        /// The format is compared exactly with "CSV", so only that export gets NoStaticText. This
        /// matches what ExportReport does for ReportType.CSV. Other formats pass through unchanged.
        /// </summary>
        private void reportViewer1_ExportBegin(object sender, ExportBeginEventArgs e)
        {
            string format = e.Format;
            if ((format != null) && (format == "CSV"))
            {
                e.DeviceInfo.Add("NoStaticText", true);
            }
        }

        /// <summary>
        /// Renders the report without showing any UI and writes the resulting bytes to filePath.
        /// FileMode.Create makes a new file or overwrites an existing one.
        /// </summary>
        public static void ExportReport(Report report, object dataSource, string filePath, ReportType reportType)
        {
            Telerik.Reporting.Processing.ReportProcessor processor = new Telerik.Reporting.Processing.ReportProcessor();
            InstanceReportSource reportSource = new InstanceReportSource {
                ReportDocument = report
            };
            Hashtable deviceInfo = new Hashtable();
            if (reportType == ReportType.CSV)
            {
                deviceInfo.Add("NoStaticText", true);
            }
            // reportType.ToString() yields "PDF" or "CSV", and that string is passed to the
            // processor as the rendering format name.
            Telerik.Reporting.Processing.RenderingResult result = processor.RenderReport(reportType.ToString(), reportSource, deviceInfo);
            using (FileStream stream = new FileStream(filePath, FileMode.Create))
            {
                stream.Write(result.DocumentBytes, 0, result.DocumentBytes.Length);
            }
        }

        private void checkBoxShowFilePath_CheckedChanged(object sender, EventArgs e)
        {
            Settings.ReportSettings.ShowFilePath = this.checkBoxShowFilePath.Checked;
            this.RefreshReportData();
        }

        /// <summary>
        /// The part-label type is read from settings, while the file-path and full-page flags are
        /// read from the current checkbox states. Callers therefore store PartLabelType before
        /// calling this method.
        /// </summary>
        private void RefreshReportData()
        {
            this.dataProvider.BuildSheetReports(NestReportDataProvider.ToPartLabelType(Settings.ReportSettings.PartLabelType), this.checkBoxShowFilePath.Checked, this.checkBoxFullPageNest.Checked);
            this.report.DataSource = this.dataProvider.GetSheetReportsOrSample();
            // Image height and parts-list visibility are applied only when the report is a
            // NestReport; any other Report is just rebound and refreshed.
            NestReport nestReport = this.report as NestReport;
            if (nestReport != null)
            {
                // NestImageHeightCm is read after BuildSheetReports, so it comes from the
                // provider's rebuilt state.
                SetNestImageHeight(nestReport, this.dataProvider.NestImageHeightCm);
                nestReport.PartInfoSubReport.Visible = Persister.GetSettingBoolean("ReportSettings", "ShowPartsList", true);
            }
            this.reportViewer1.RefreshReport();
        }

        /// <summary>
        /// Assumes the report's first item contains a Panel named "panel4" and sets its height in
        /// centimetres.
        /// </summary>
        public static void SetNestImageHeight(NestReport nestReport, double heightCm)
        {
            (nestReport.Items[0].Items["panel4"] as Telerik.Reporting.Panel).Height = new Unit(heightCm, UnitType.Cm);
        }

        public static void SetPartsListVisible(NestReport nestReport, bool visible)
        {
            nestReport.PartInfoSubReport.Visible = visible;
        }

        private void ReportViewer_Load(object sender, EventArgs e)
        {
            // When ShowPartLabels is set, it is turned into PartLabelType "ID Number" and then
            // cleared, so this conversion runs only once.
            if (Settings.ReportSettings.ShowPartLabels)
            {
                Settings.ReportSettings.PartLabelType = "ID Number";
                Settings.ReportSettings.ShowPartLabels = false;
            }
            this.checkBoxFullPageNest.Checked = Persister.GetSettingBoolean("ReportSettings", "FullPageNest", false);
            // The stored value is assigned before the CheckedChanged handler is attached, so this
            // assignment does not rebuild the report.
            this.checkBoxShowFilePath.Checked = Settings.ReportSettings.ShowFilePath;
            this.checkBoxShowFilePath.CheckedChanged += new EventHandler(this.checkBoxShowFilePath_CheckedChanged);
            this.checkBoxFullPageNest.CheckedChanged += new EventHandler(this.checkBoxFullPageNest_CheckedChanged);
            // SelectedIndexChanged was already wired in InitializeComponent. If the stored type
            // matches "None", "ID Number" or "Part Name", this assignment fires the handler and
            // performs the first RefreshReportData.
            this.comboBoxPartLabel.SelectedItem = Settings.ReportSettings.PartLabelType;
        }

        private void comboBoxPartLabel_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The setting is written first because RefreshReportData reads the label type from
            // settings, not from the combo.
            Settings.ReportSettings.PartLabelType = this.comboBoxPartLabel.SelectedItem.ToString();
            this.RefreshReportData();
        }

        private void checkBoxFullPageNest_CheckedChanged(object sender, EventArgs e)
        {
            Persister.StoreSettingBoolean("ReportSettings", "FullPageNest", this.checkBoxFullPageNest.Checked);
            this.RefreshReportData();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.reportViewer1 = new Telerik.ReportViewer.WinForms.ReportViewer();
            this.checkBoxShowFilePath = new System.Windows.Forms.CheckBox();
            this.comboBoxPartLabel = new ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.checkBoxFullPageNest = new System.Windows.Forms.CheckBox();
            base.SuspendLayout();
            this.reportViewer1.AccessibilityKeyMap = null;
            this.reportViewer1.Dock = DockStyle.Fill;
            this.reportViewer1.Location = new System.Drawing.Point(0, 0);
            this.reportViewer1.Name = "reportViewer1";
            this.reportViewer1.Size = new System.Drawing.Size(979, 476);
            this.reportViewer1.TabIndex = 0;
            this.reportViewer1.ViewMode = ViewMode.PrintPreview;
            this.checkBoxShowFilePath.BackColor = System.Drawing.Color.Transparent;
            this.checkBoxShowFilePath.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.checkBoxShowFilePath.Checked = true;
            this.checkBoxShowFilePath.CheckState = CheckState.Checked;
            this.checkBoxShowFilePath.Location = new System.Drawing.Point(711, 4);
            this.checkBoxShowFilePath.Name = "checkBoxShowFilePath";
            this.checkBoxShowFilePath.Size = new System.Drawing.Size(99, 16);
            this.checkBoxShowFilePath.TabIndex = 1;
            this.checkBoxShowFilePath.Text = "Show File Path";
            this.checkBoxShowFilePath.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.checkBoxShowFilePath.UseVisualStyleBackColor = false;
            this.comboBoxPartLabel.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxPartLabel.FormattingEnabled = true;
            this.comboBoxPartLabel.Items.AddRange(new object[] { "None", "ID Number", "Part Name" });
            this.comboBoxPartLabel.Location = new System.Drawing.Point(589, 1);
            this.comboBoxPartLabel.Name = "comboBoxPartLabel";
            this.comboBoxPartLabel.Size = new System.Drawing.Size(106, 21);
            this.comboBoxPartLabel.TabIndex = 2;
            this.comboBoxPartLabel.SelectedIndexChanged += new EventHandler(this.comboBoxPartLabel_SelectedIndexChanged);
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(528, 5);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(58, 13);
            this.label1.TabIndex = 3;
            this.label1.Text = "Part Label:";
            this.checkBoxFullPageNest.BackColor = System.Drawing.Color.Transparent;
            this.checkBoxFullPageNest.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.checkBoxFullPageNest.Checked = true;
            this.checkBoxFullPageNest.CheckState = CheckState.Checked;
            this.checkBoxFullPageNest.Location = new System.Drawing.Point(829, 3);
            this.checkBoxFullPageNest.Name = "checkBoxFullPageNest";
            this.checkBoxFullPageNest.Size = new System.Drawing.Size(95, 18);
            this.checkBoxFullPageNest.TabIndex = 4;
            this.checkBoxFullPageNest.Text = "Full Page Nest";
            this.checkBoxFullPageNest.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.checkBoxFullPageNest.UseVisualStyleBackColor = false;
            this.checkBoxFullPageNest.Visible = false;
            this.checkBoxFullPageNest.CheckedChanged += new EventHandler(this.checkBoxFullPageNest_CheckedChanged);
            base.AutoScaleMode = AutoScaleMode.None;
            base.ClientSize = new System.Drawing.Size(979, 476);
            base.Controls.Add(this.checkBoxFullPageNest);
            base.Controls.Add(this.label1);
            base.Controls.Add(this.comboBoxPartLabel);
            base.Controls.Add(this.checkBoxShowFilePath);
            base.Controls.Add(this.reportViewer1);
            base.Name = "ReportViewer";
            base.ShowIcon = false;
            this.Text = "Report Viewer";
            base.WindowState = FormWindowState.Maximized;
            base.Load += new EventHandler(this.ReportViewer_Load);
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        /// <summary>
        /// The member names also serve as the Telerik rendering format names in ExportReport.
        /// </summary>
        public enum ReportType
        {
            PDF,
            CSV
        }
    }
}
