/*
 * Shows a summary report in a maximized Telerik print-preview window, binding rows from the passed
 * data object to the given report. A "Show File Path" checkbox controls whether file paths appear.
 * Its handler saves the choice to settings, rebuilds the rows, rebinds them and refreshes the
 * viewer. Load sets the checkbox from settings before it attaches the handler, so that first
 * assignment causes no rebuild.
 */
namespace PartEditing
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;
    using Transforms;
    using App.Resources;
    using Telerik.Reporting;
    using Telerik.Reporting.Drawing;
    using Telerik.ReportViewer.WinForms;

    internal sealed class SummaryReportViewer : Form
    {
        private SummaryReportData summaryData;
        private Report report;
        private IContainer components;
        private ReportViewer reportViewer1;
        private System.Windows.Forms.CheckBox checkBoxShowFilePath;

        public SummaryReportViewer(SummaryNestReport report, object data)
        {
            this.InitializeComponent();
            this.summaryData = data as SummaryReportData;
            // If data is not a SummaryReportData, a message box is shown and no report is bound.
            // Otherwise the rows are bound before the report goes to the viewer and is refreshed.
            if (this.summaryData == null)
            {
                MessageBox.Show("Not a SummaryNestReport - see SummaryReportViewer");
            }
            else
            {
                this.report = report;
                this.report.DataSource = this.summaryData.GetReportRows();
                this.reportViewer1.ReportSource = new InstanceReportSource { ReportDocument = this.report };
                this.reportViewer1.RefreshReport();
            }
        }

        private void checkBoxShowFilePath_CheckedChanged(object sender, EventArgs e)
        {
            Settings.ReportSettings.ShowFilePath = this.checkBoxShowFilePath.Checked;
            // The rows are rebuilt before GetReportRows is called, so the new data source reflects
            // the new checkbox state.
            this.summaryData.BuildReportRows(this.checkBoxShowFilePath.Checked);
            this.report.DataSource = this.summaryData.GetReportRows();
            this.reportViewer1.RefreshReport();
        }

        private void SummaryReportViewer_Load(object sender, EventArgs e)
        {
            this.checkBoxShowFilePath.Checked = Settings.ReportSettings.ShowFilePath;
            this.checkBoxShowFilePath.CheckedChanged += new EventHandler(this.checkBoxShowFilePath_CheckedChanged);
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
            this.reportViewer1 = new ReportViewer();
            this.checkBoxShowFilePath = new System.Windows.Forms.CheckBox();
            base.SuspendLayout();
            this.reportViewer1.Dock = DockStyle.Fill;
            this.reportViewer1.Location = new System.Drawing.Point(0, 0);
            this.reportViewer1.Name = "reportViewer1";
            this.reportViewer1.Size = new System.Drawing.Size(602, 476);
            this.reportViewer1.TabIndex = 0;
            this.reportViewer1.ViewMode = ViewMode.PrintPreview;
            this.checkBoxShowFilePath.BackColor = System.Drawing.Color.Transparent;
            this.checkBoxShowFilePath.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.checkBoxShowFilePath.Checked = true;
            this.checkBoxShowFilePath.CheckState = CheckState.Checked;
            this.checkBoxShowFilePath.Location = new System.Drawing.Point(493, 5);
            this.checkBoxShowFilePath.Name = "checkBoxShowFilePath";
            this.checkBoxShowFilePath.Size = new System.Drawing.Size(99, 16);
            this.checkBoxShowFilePath.TabIndex = 2;
            this.checkBoxShowFilePath.Text = "Show File Path";
            this.checkBoxShowFilePath.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.checkBoxShowFilePath.UseVisualStyleBackColor = false;
            base.AutoScaleMode = AutoScaleMode.None;
            base.ClientSize = new System.Drawing.Size(602, 476);
            base.Controls.Add(this.checkBoxShowFilePath);
            base.Controls.Add(this.reportViewer1);
            base.Name = "SummaryReportViewer";
            base.ShowIcon = false;
            this.Text = "Report Viewer";
            base.WindowState = FormWindowState.Maximized;
            base.Load += new EventHandler(this.SummaryReportViewer_Load);
            base.ResumeLayout(false);
        }
    }
}
