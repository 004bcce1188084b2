/*
 * Page setup is A4 portrait with 20 mm margins. Each detail section prints the project title over
 * the materials subreport and then breaks to a new page.
 */
using System.Drawing.Printing;
using AngleDialogs;
using Telerik.Reporting;
using Telerik.Reporting.Drawing;

namespace PartEditing
{
	/// <summary>
	/// The summary report: per row of SummaryReportData the project path and the material and parts
	/// tables of MaterialSummaryReport, which binds itself to the row.
	/// </summary>
	internal sealed class SummaryNestReport : Report
	{
		private DetailSection detail;

		private TextBox textBoxProjectTitle;

		private SubReport subReportMaterials;

		public SummaryNestReport()
		{
			this.InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.detail = new DetailSection();
			this.textBoxProjectTitle = new TextBox();
			this.subReportMaterials = new SubReport();
			this.textBoxProjectTitle.Location = new PointU(Unit.Cm(0D), Unit.Cm(0D));
			this.textBoxProjectTitle.Size = new SizeU(Unit.Cm(17D), Unit.Cm(0.6D));
			this.textBoxProjectTitle.Name = "textBoxProjectTitle";
			this.textBoxProjectTitle.Value = "= Fields.ProjectTitle";
			this.textBoxProjectTitle.Style.Font.Size = Unit.Point(8D);
			this.subReportMaterials.Location = new PointU(Unit.Cm(0D), Unit.Cm(0.8D));
			this.subReportMaterials.Size = new SizeU(Unit.Cm(17D), Unit.Cm(4D));
			this.subReportMaterials.Name = "subReportMaterials";
			this.subReportMaterials.ReportSource = new InstanceReportSource { ReportDocument = new MaterialSummaryReport() };
			this.detail.Height = Unit.Cm(4.8D);
			this.detail.Name = "detail";
			this.detail.PageBreak = PageBreak.After;
			this.detail.Items.AddRange(new ReportItemBase[] { this.textBoxProjectTitle, this.subReportMaterials });
			this.Items.AddRange(new ReportItemBase[] { this.detail });
			this.Name = "SummaryNestReport";
			this.PageSettings.Landscape = false;
			this.PageSettings.Margins = new MarginsU(Unit.Mm(20D), Unit.Mm(20D), Unit.Mm(20D), Unit.Mm(20D));
			this.PageSettings.PaperKind = PaperKind.A4;
			this.Width = Unit.Cm(17D);
		}
	}
}
