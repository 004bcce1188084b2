/*
 * Builds a landscape Telerik report that breaks the page after each bound record. Each record
 * shows two rows of nest and sheet statistics, an optional filename row, and the nest image with
 * its quantity drawn faintly over it. Below that, a part-info subreport is bound to the record's
 * PartInfo. By default, data comes from GetNestReportData on an object data source.
 */
namespace App.Geometry.Proximity
{
    using System;
    using System.Drawing;
    using System.Drawing.Printing;
    using Telerik.Reporting;
    using Telerik.Reporting.Drawing;

    public sealed class NestReport : Telerik.Reporting.Report
    {
        private DetailSection detail;
        private ObjectDataSource objectDataSource1;
        public PictureBox PartImage;
        private App.Editing.Elements.PartInfoSubReport partInfoSubReport1;
        private TextBox NestNumberLabel;
        private PageFooterSection pageFooterSection1;
        private TextBox PageNumber;
        private TextBox NestNumber;
        private TextBox ProjectTitle;
        private TextBox NestQuantityPreview;
        private Panel panel1;
        private TextBox TimeStamp;
        private Panel panel2;
        private TextBox SheetLabel;
        private TextBox SheetName;
        private TextBox SheetArea;
        private TextBox SheetAreaLabel;
        private TextBox SheetDimsLabel;
        private TextBox SheetDims;
        private TextBox NestQuantityLabel;
        private TextBox NestQuantity;
        private TextBox TotalPartAreaLabel;
        private TextBox TotalPartArea;
        private TextBox PartsInNest;
        private TextBox PartsInNestLabel;
        private TextBox SheetUtilization;
        private TextBox SheetUtilizationLabel;
        private TextBox NestEfficiency;
        private TextBox NestEfficiencyLabel;
        private TextBox NestLength;
        private TextBox NestLengthLabel;
        private Panel panelFilePath;
        private TextBox NestFilepathLabel;
        private TextBox NestFilepath;
        private Panel panel4;
        internal SubReport PartInfoSubReport;

        public NestReport()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Hides the footer's project title only when DataSource is a NestSheetReport whose
        /// ProjectTitle is null or empty. With the default ObjectDataSource the cast yields null,
        /// so the title stays visible.
        /// </summary>
        private void NestReport_ItemDataBound(object sender, EventArgs e)
        {
            var dataSourceModel = DataSource as App.Geometry.References.NestSheetReport;
            if (dataSourceModel != null && string.IsNullOrEmpty(dataSourceModel.ProjectTitle))
            {
                this.ProjectTitle.Visible = false;
            }
        }

        /// <summary>
        /// The filename panel starts hidden, and a formatting rule shows it whenever NestFilename
        /// differs from ''.
        /// </summary>
        private void InitializeComponent()
        {
            FormattingRule formattingRule1 = new FormattingRule();
            NavigateToUrlAction navigateToUrlAction1 = new NavigateToUrlAction();
            InstanceReportSource instanceReportSource1 = new InstanceReportSource();
            this.partInfoSubReport1 = new App.Editing.Elements.PartInfoSubReport();
            this.PartImage = new PictureBox();
            this.detail = new DetailSection();
            this.panel2 = new Panel();
            this.NestNumberLabel = new TextBox();
            this.NestNumber = new TextBox();
            this.NestQuantityLabel = new TextBox();
            this.NestQuantity = new TextBox();
            this.SheetUtilization = new TextBox();
            this.SheetUtilizationLabel = new TextBox();
            this.NestEfficiency = new TextBox();
            this.NestEfficiencyLabel = new TextBox();
            this.NestLength = new TextBox();
            this.NestLengthLabel = new TextBox();
            this.panel1 = new Panel();
            this.SheetLabel = new TextBox();
            this.SheetName = new TextBox();
            this.SheetDimsLabel = new TextBox();
            this.SheetDims = new TextBox();
            this.SheetAreaLabel = new TextBox();
            this.SheetArea = new TextBox();
            this.TotalPartAreaLabel = new TextBox();
            this.TotalPartArea = new TextBox();
            this.PartsInNest = new TextBox();
            this.PartsInNestLabel = new TextBox();
            this.panelFilePath = new Panel();
            this.NestFilepathLabel = new TextBox();
            this.NestFilepath = new TextBox();
            this.panel4 = new Panel();
            this.NestQuantityPreview = new TextBox();
            this.PartInfoSubReport = new SubReport();
            this.TimeStamp = new TextBox();
            this.pageFooterSection1 = new PageFooterSection();
            this.PageNumber = new TextBox();
            this.ProjectTitle = new TextBox();
            this.objectDataSource1 = new ObjectDataSource();
            ((System.ComponentModel.ISupportInitialize)this.partInfoSubReport1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this).BeginInit();
            // 
            // partInfoSubReport1
            // 
            this.partInfoSubReport1.Name = "partInfoSubReport1";
            // 
            // PartImage
            // 
            this.PartImage.Docking = DockingStyle.Fill;
            this.PartImage.Location = new PointU(Unit.Cm(0D), Unit.Cm(0D));
            this.PartImage.MimeType = "";
            this.PartImage.Name = "pictureBox1";
            this.PartImage.Size = new SizeU(Unit.Cm(23.8D), Unit.Cm(7.8D));
            this.PartImage.Sizing = ImageSizeMode.ScaleProportional;
            this.PartImage.Style.BorderColor.Default = Color.DarkBlue;
            this.PartImage.Style.BorderStyle.Default = BorderType.Solid;
            this.PartImage.Value = "=Fields.Image";
            // 
            // detail
            // 
            this.detail.Height = Unit.Cm(12D);
            this.detail.Items.AddRange(new ReportItemBase[] {
                this.panel2,
                this.panel1,
                this.panelFilePath,
                this.panel4,
                this.PartInfoSubReport});
            this.detail.Name = "detail";
            this.detail.PageBreak = PageBreak.After;
            // 
            // panel2
            // 
            this.panel2.Docking = DockingStyle.Top;
            this.panel2.Items.AddRange(new ReportItemBase[] {
                this.NestNumberLabel,
                this.NestNumber,
                this.NestQuantityLabel,
                this.NestQuantity,
                this.SheetUtilization,
                this.SheetUtilizationLabel,
                this.NestEfficiency,
                this.NestEfficiencyLabel,
                this.NestLength,
                this.NestLengthLabel});
            this.panel2.Location = new PointU(Unit.Cm(0D), Unit.Cm(0D));
            this.panel2.Name = "panel2";
            this.panel2.Size = new SizeU(Unit.Cm(24D), Unit.Cm(0.45D));
            this.panel2.Style.Padding.Top = Unit.Cm(0D);
            // 
            // NestNumberLabel
            // 
            this.NestNumberLabel.Docking = DockingStyle.Left;
            this.NestNumberLabel.Location = new PointU(Unit.Cm(0D), Unit.Cm(0D));
            this.NestNumberLabel.Name = "NestNumberLabel";
            this.NestNumberLabel.Size = new SizeU(Unit.Cm(1.5D), Unit.Cm(0.45D));
            this.NestNumberLabel.Style.Font.Bold = true;
            this.NestNumberLabel.Style.Font.Name = "Tahoma";
            this.NestNumberLabel.Style.Font.Size = Unit.Point(8D);
            this.NestNumberLabel.Style.Padding.Left = Unit.Cm(0.1D);
            this.NestNumberLabel.Style.Padding.Right = Unit.Cm(0.1D);
            this.NestNumberLabel.Style.TextAlign = HorizontalAlign.Left;
            this.NestNumberLabel.Style.VerticalAlign = VerticalAlign.Top;
            this.NestNumberLabel.Value = "Nest No:";
            // 
            // NestNumber
            // 
            this.NestNumber.Docking = DockingStyle.Left;
            this.NestNumber.Location = new PointU(Unit.Cm(1.5D), Unit.Cm(0D));
            this.NestNumber.Multiline = false;
            this.NestNumber.Name = "NestNumber";
            this.NestNumber.Size = new SizeU(Unit.Cm(2D), Unit.Cm(0.45D));
            this.NestNumber.Style.Font.Name = "Tahoma";
            this.NestNumber.Style.Font.Size = Unit.Point(8D);
            this.NestNumber.Style.TextAlign = HorizontalAlign.Left;
            this.NestNumber.Style.VerticalAlign = VerticalAlign.Top;
            this.NestNumber.Value = "= Fields.NestNoStr";
            // 
            // NestQuantityLabel
            // 
            this.NestQuantityLabel.Docking = DockingStyle.Left;
            this.NestQuantityLabel.Location = new PointU(Unit.Cm(3.5D), Unit.Cm(0D));
            this.NestQuantityLabel.Name = "NestQuantityLabel";
            this.NestQuantityLabel.Size = new SizeU(Unit.Cm(1.7D), Unit.Cm(0.45D));
            this.NestQuantityLabel.Style.Font.Bold = true;
            this.NestQuantityLabel.Style.Font.Name = "Tahoma";
            this.NestQuantityLabel.Style.Font.Size = Unit.Point(8D);
            this.NestQuantityLabel.Style.Padding.Left = Unit.Cm(0.1D);
            this.NestQuantityLabel.Style.Padding.Right = Unit.Cm(0.1D);
            this.NestQuantityLabel.Style.TextAlign = HorizontalAlign.Right;
            this.NestQuantityLabel.Style.VerticalAlign = VerticalAlign.Top;
            this.NestQuantityLabel.Value = "Quantity:";
            // 
            // NestQuantity
            // 
            this.NestQuantity.Docking = DockingStyle.Left;
            this.NestQuantity.Location = new PointU(Unit.Cm(5.2D), Unit.Cm(0D));
            this.NestQuantity.Name = "NestQuantity";
            this.NestQuantity.Size = new SizeU(Unit.Cm(2D), Unit.Cm(0.45D));
            this.NestQuantity.Style.Font.Name = "Tahoma";
            this.NestQuantity.Style.Font.Size = Unit.Point(8D);
            this.NestQuantity.Style.TextAlign = HorizontalAlign.Left;
            this.NestQuantity.Style.VerticalAlign = VerticalAlign.Top;
            this.NestQuantity.Value = "= Fields.NestQuantity";
            // 
            // SheetUtilization
            // 
            this.SheetUtilization.Docking = DockingStyle.Right;
            this.SheetUtilization.Format = "{0:P2}";
            this.SheetUtilization.Location = new PointU(Unit.Cm(22.5D), Unit.Cm(0D));
            this.SheetUtilization.Multiline = true;
            this.SheetUtilization.Name = "SheetUtilization";
            this.SheetUtilization.Size = new SizeU(Unit.Cm(1.5D), Unit.Cm(0.45D));
            this.SheetUtilization.Style.Font.Name = "Tahoma";
            this.SheetUtilization.Style.Font.Size = Unit.Point(8D);
            this.SheetUtilization.Style.Padding.Left = Unit.Cm(0.1D);
            this.SheetUtilization.Style.Padding.Right = Unit.Cm(0.1D);
            this.SheetUtilization.Style.VerticalAlign = VerticalAlign.Top;
            this.SheetUtilization.Value = "=Fields.Utilisation";
            // 
            // SheetUtilizationLabel
            // 
            this.SheetUtilizationLabel.Docking = DockingStyle.Right;
            this.SheetUtilizationLabel.Location = new PointU(Unit.Cm(19.8D), Unit.Cm(0D));
            this.SheetUtilizationLabel.Name = "SheetUtilizationLabel";
            this.SheetUtilizationLabel.Size = new SizeU(Unit.Cm(2.7D), Unit.Cm(0.45D));
            this.SheetUtilizationLabel.Style.Font.Bold = true;
            this.SheetUtilizationLabel.Style.Font.Name = "Tahoma";
            this.SheetUtilizationLabel.Style.Font.Size = Unit.Point(8D);
            this.SheetUtilizationLabel.Style.Padding.Left = Unit.Cm(0.1D);
            this.SheetUtilizationLabel.Style.Padding.Right = Unit.Cm(0.1D);
            this.SheetUtilizationLabel.Style.TextAlign = HorizontalAlign.Right;
            this.SheetUtilizationLabel.Style.VerticalAlign = VerticalAlign.Top;
            this.SheetUtilizationLabel.Value = "Sheet Utilization:";
            // 
            // NestEfficiency
            // 
            this.NestEfficiency.Docking = DockingStyle.Right;
            this.NestEfficiency.Format = "{0:P2}";
            this.NestEfficiency.Location = new PointU(Unit.Cm(18.2D), Unit.Cm(0D));
            this.NestEfficiency.Name = "NestEfficiency";
            this.NestEfficiency.Size = new SizeU(Unit.Cm(1.6D), Unit.Cm(0.45D));
            this.NestEfficiency.Style.Font.Name = "Tahoma";
            this.NestEfficiency.Style.Font.Size = Unit.Point(8D);
            this.NestEfficiency.Style.Padding.Left = Unit.Cm(0.1D);
            this.NestEfficiency.Style.Padding.Right = Unit.Cm(0.1D);
            this.NestEfficiency.Style.VerticalAlign = VerticalAlign.Top;
            this.NestEfficiency.Value = "=Fields.StraightLineUtilisation";
            // 
            // NestEfficiencyLabel
            // 
            this.NestEfficiencyLabel.Docking = DockingStyle.Right;
            this.NestEfficiencyLabel.Location = new PointU(Unit.Cm(15.7D), Unit.Cm(0D));
            this.NestEfficiencyLabel.Name = "NestEfficiencyLabel";
            this.NestEfficiencyLabel.Size = new SizeU(Unit.Cm(2.5D), Unit.Cm(0.45D));
            this.NestEfficiencyLabel.Style.Font.Bold = true;
            this.NestEfficiencyLabel.Style.Font.Name = "Tahoma";
            this.NestEfficiencyLabel.Style.Font.Size = Unit.Point(8D);
            this.NestEfficiencyLabel.Style.Padding.Left = Unit.Cm(0.1D);
            this.NestEfficiencyLabel.Style.Padding.Right = Unit.Cm(0.1D);
            this.NestEfficiencyLabel.Style.TextAlign = HorizontalAlign.Right;
            this.NestEfficiencyLabel.Style.VerticalAlign = VerticalAlign.Top;
            this.NestEfficiencyLabel.Value = "Nest Efficiency:";
            // 
            // NestLength
            // 
            this.NestLength.Docking = DockingStyle.Right;
            this.NestLength.Format = "{0:#.00}";
            this.NestLength.Location = new PointU(Unit.Cm(13.8D), Unit.Cm(0D));
            this.NestLength.Name = "NestLength";
            this.NestLength.Size = new SizeU(Unit.Cm(1.9D), Unit.Cm(0.45D));
            this.NestLength.Style.Font.Name = "Tahoma";
            this.NestLength.Style.Font.Size = Unit.Point(8D);
            this.NestLength.Style.Padding.Left = Unit.Cm(0.1D);
            this.NestLength.Style.Padding.Right = Unit.Cm(0.1D);
            this.NestLength.Style.VerticalAlign = VerticalAlign.Top;
            this.NestLength.Value = "=Fields.NestedLength";
            // 
            // NestLengthLabel
            // 
            this.NestLengthLabel.Docking = DockingStyle.Right;
            this.NestLengthLabel.Location = new PointU(Unit.Cm(11.6D), Unit.Cm(0D));
            this.NestLengthLabel.Name = "NestLengthLabel";
            this.NestLengthLabel.Size = new SizeU(Unit.Cm(2.2D), Unit.Cm(0.45D));
            this.NestLengthLabel.Style.Font.Bold = true;
            this.NestLengthLabel.Style.Font.Name = "Tahoma";
            this.NestLengthLabel.Style.Font.Size = Unit.Point(8D);
            this.NestLengthLabel.Style.Padding.Left = Unit.Cm(0.1D);
            this.NestLengthLabel.Style.Padding.Right = Unit.Cm(0.1D);
            this.NestLengthLabel.Style.TextAlign = HorizontalAlign.Right;
            this.NestLengthLabel.Style.VerticalAlign = VerticalAlign.Top;
            this.NestLengthLabel.Value = "Nest Length:";
            // 
            // panel1
            // 
            this.panel1.Docking = DockingStyle.Top;
            this.panel1.Items.AddRange(new ReportItemBase[] {
                this.SheetLabel,
                this.SheetName,
                this.SheetDimsLabel,
                this.SheetDims,
                this.SheetAreaLabel,
                this.SheetArea,
                this.TotalPartAreaLabel,
                this.TotalPartArea,
                this.PartsInNest,
                this.PartsInNestLabel});
            this.panel1.Location = new PointU(Unit.Cm(0D), Unit.Cm(0.45D));
            this.panel1.Name = "panel1";
            this.panel1.Size = new SizeU(Unit.Cm(24D), Unit.Cm(0.45D));
            // 
            // SheetLabel
            // 
            this.SheetLabel.Docking = DockingStyle.Left;
            this.SheetLabel.Location = new PointU(Unit.Cm(0D), Unit.Cm(0D));
            this.SheetLabel.Name = "SheetLabel";
            this.SheetLabel.Size = new SizeU(Unit.Cm(1.2D), Unit.Cm(0.45D));
            this.SheetLabel.Style.Font.Bold = true;
            this.SheetLabel.Style.Font.Name = "Tahoma";
            this.SheetLabel.Style.Font.Size = Unit.Point(8D);
            this.SheetLabel.Style.Padding.Left = Unit.Cm(0.1D);
            this.SheetLabel.Style.Padding.Right = Unit.Cm(0.1D);
            this.SheetLabel.Style.TextAlign = HorizontalAlign.Left;
            this.SheetLabel.Style.VerticalAlign = VerticalAlign.Top;
            this.SheetLabel.Value = "Sheet:";
            // 
            // SheetName
            // 
            this.SheetName.Docking = DockingStyle.Left;
            this.SheetName.Location = new PointU(Unit.Cm(1.2D), Unit.Cm(0D));
            this.SheetName.Name = "SheetName";
            this.SheetName.Size = new SizeU(Unit.Cm(5.2D), Unit.Cm(0.45D));
            this.SheetName.Style.Font.Name = "Tahoma";
            this.SheetName.Style.Font.Size = Unit.Point(8D);
            this.SheetName.Style.Padding.Left = Unit.Cm(0.1D);
            this.SheetName.Style.TextAlign = HorizontalAlign.Left;
            this.SheetName.Style.VerticalAlign = VerticalAlign.Top;
            this.SheetName.Value = "=Fields.SheetName";
            // 
            // SheetDimsLabel
            // 
            this.SheetDimsLabel.Docking = DockingStyle.Left;
            this.SheetDimsLabel.Location = new PointU(Unit.Cm(6.4D), Unit.Cm(0D));
            this.SheetDimsLabel.Name = "SheetDimsLabel";
            this.SheetDimsLabel.Size = new SizeU(Unit.Cm(2D), Unit.Cm(0.45D));
            this.SheetDimsLabel.Style.Font.Bold = true;
            this.SheetDimsLabel.Style.Font.Name = "Tahoma";
            this.SheetDimsLabel.Style.Font.Size = Unit.Point(8D);
            this.SheetDimsLabel.Style.Padding.Left = Unit.Cm(0D);
            this.SheetDimsLabel.Style.Padding.Right = Unit.Cm(0.1D);
            this.SheetDimsLabel.Style.TextAlign = HorizontalAlign.Right;
            this.SheetDimsLabel.Style.VerticalAlign = VerticalAlign.Top;
            this.SheetDimsLabel.Value = "Sheet Dims:";
            // 
            // SheetDims
            // 
            this.SheetDims.Docking = DockingStyle.Left;
            this.SheetDims.Location = new PointU(Unit.Cm(8.4D), Unit.Cm(0D));
            this.SheetDims.Name = "SheetDims";
            this.SheetDims.Size = new SizeU(Unit.Cm(3.7D), Unit.Cm(0.45D));
            this.SheetDims.Style.Font.Name = "Tahoma";
            this.SheetDims.Style.Font.Size = Unit.Point(8D);
            this.SheetDims.Style.Padding.Left = Unit.Cm(0.1D);
            this.SheetDims.Style.VerticalAlign = VerticalAlign.Top;
            this.SheetDims.Value = "=Fields.SheetDimensions";
            // 
            // SheetAreaLabel
            // 
            this.SheetAreaLabel.Docking = DockingStyle.Left;
            this.SheetAreaLabel.Location = new PointU(Unit.Cm(12.1D), Unit.Cm(0D));
            this.SheetAreaLabel.Name = "SheetAreaLabel";
            this.SheetAreaLabel.Size = new SizeU(Unit.Cm(1.85D), Unit.Cm(0.45D));
            this.SheetAreaLabel.Style.Font.Bold = true;
            this.SheetAreaLabel.Style.Font.Name = "Tahoma";
            this.SheetAreaLabel.Style.Font.Size = Unit.Point(8D);
            this.SheetAreaLabel.Style.Padding.Left = Unit.Cm(0.1D);
            this.SheetAreaLabel.Style.Padding.Right = Unit.Cm(0.1D);
            this.SheetAreaLabel.Style.TextAlign = HorizontalAlign.Right;
            this.SheetAreaLabel.Style.VerticalAlign = VerticalAlign.Top;
            this.SheetAreaLabel.Value = "Sheet Area:";
            // 
            // SheetArea
            // 
            this.SheetArea.Docking = DockingStyle.Left;
            this.SheetArea.Location = new PointU(Unit.Cm(13.95D), Unit.Cm(0D));
            this.SheetArea.Name = "SheetArea";
            this.SheetArea.Size = new SizeU(Unit.Cm(1.9D), Unit.Cm(0.45D));
            this.SheetArea.Style.Font.Name = "Tahoma";
            this.SheetArea.Style.Font.Size = Unit.Point(8D);
            this.SheetArea.Style.VerticalAlign = VerticalAlign.Top;
            this.SheetArea.Value = "= Fields.SheetArea";
            // 
            // TotalPartAreaLabel
            // 
            this.TotalPartAreaLabel.Docking = DockingStyle.Left;
            this.TotalPartAreaLabel.Location = new PointU(Unit.Cm(15.85D), Unit.Cm(0D));
            this.TotalPartAreaLabel.Name = "TotalPartAreaLabel";
            this.TotalPartAreaLabel.Size = new SizeU(Unit.Cm(2.5D), Unit.Cm(0.45D));
            this.TotalPartAreaLabel.Style.Font.Bold = true;
            this.TotalPartAreaLabel.Style.Font.Name = "Tahoma";
            this.TotalPartAreaLabel.Style.Font.Size = Unit.Point(8D);
            this.TotalPartAreaLabel.Style.Padding.Left = Unit.Cm(0.1D);
            this.TotalPartAreaLabel.Style.Padding.Right = Unit.Cm(0.1D);
            this.TotalPartAreaLabel.Style.TextAlign = HorizontalAlign.Right;
            this.TotalPartAreaLabel.Style.VerticalAlign = VerticalAlign.Top;
            this.TotalPartAreaLabel.Value = "Total Part Area:";
            // 
            // TotalPartArea
            // 
            this.TotalPartArea.Docking = DockingStyle.Left;
            this.TotalPartArea.Location = new PointU(Unit.Cm(18.35D), Unit.Cm(0D));
            this.TotalPartArea.Name = "TotalPartArea";
            this.TotalPartArea.Size = new SizeU(Unit.Cm(1.9D), Unit.Cm(0.45D));
            this.TotalPartArea.Style.Font.Name = "Tahoma";
            this.TotalPartArea.Style.Font.Size = Unit.Point(8D);
            this.TotalPartArea.Style.VerticalAlign = VerticalAlign.Top;
            this.TotalPartArea.Value = "= Fields.TotalPartArea";
            // 
            // PartsInNest
            // 
            this.PartsInNest.Docking = DockingStyle.Right;
            this.PartsInNest.Location = new PointU(Unit.Cm(22.5D), Unit.Cm(0D));
            this.PartsInNest.Name = "PartsInNest";
            this.PartsInNest.Size = new SizeU(Unit.Cm(1.5D), Unit.Cm(0.45D));
            this.PartsInNest.Style.Font.Name = "Tahoma";
            this.PartsInNest.Style.Font.Size = Unit.Point(8D);
            this.PartsInNest.Style.Padding.Left = Unit.Cm(0.1D);
            this.PartsInNest.Style.Padding.Right = Unit.Cm(0.1D);
            this.PartsInNest.Style.VerticalAlign = VerticalAlign.Top;
            this.PartsInNest.Value = "=Fields.PartCount";
            // 
            // PartsInNestLabel
            // 
            this.PartsInNestLabel.Docking = DockingStyle.Right;
            this.PartsInNestLabel.Location = new PointU(Unit.Cm(20.2D), Unit.Cm(0D));
            this.PartsInNestLabel.Name = "PartsInNestLabel";
            this.PartsInNestLabel.Size = new SizeU(Unit.Cm(2.3D), Unit.Cm(0.45D));
            this.PartsInNestLabel.Style.Font.Bold = true;
            this.PartsInNestLabel.Style.Font.Name = "Tahoma";
            this.PartsInNestLabel.Style.Font.Size = Unit.Point(8D);
            this.PartsInNestLabel.Style.Padding.Left = Unit.Cm(0.1D);
            this.PartsInNestLabel.Style.Padding.Right = Unit.Cm(0.1D);
            this.PartsInNestLabel.Style.TextAlign = HorizontalAlign.Right;
            this.PartsInNestLabel.Style.VerticalAlign = VerticalAlign.Top;
            this.PartsInNestLabel.Value = "Parts Nested:";
            // 
            // panelFilePath
            // 
            this.panelFilePath.CanShrink = false;
            formattingRule1.Filters.Add(new Filter("= Fields.NestFilename", FilterOperator.NotEqual, "''"));
            formattingRule1.Style.Visible = true;
            this.panelFilePath.ConditionalFormatting.AddRange(new FormattingRule[] {
                formattingRule1});
            this.panelFilePath.Docking = DockingStyle.Top;
            this.panelFilePath.Items.AddRange(new ReportItemBase[] {
                this.NestFilepathLabel,
                this.NestFilepath});
            this.panelFilePath.Location = new PointU(Unit.Cm(0D), Unit.Cm(0.9D));
            this.panelFilePath.Name = "panelFilePath";
            this.panelFilePath.Size = new SizeU(Unit.Cm(24D), Unit.Cm(0.45D));
            this.panelFilePath.Style.Visible = false;
            // 
            // NestFilepathLabel
            // 
            this.NestFilepathLabel.Docking = DockingStyle.Left;
            this.NestFilepathLabel.Location = new PointU(Unit.Cm(0D), Unit.Cm(0D));
            this.NestFilepathLabel.Name = "NestFilepathLabel";
            this.NestFilepathLabel.Size = new SizeU(Unit.Cm(1.65D), Unit.Cm(0.45D));
            this.NestFilepathLabel.Style.Font.Bold = true;
            this.NestFilepathLabel.Style.Font.Name = "Tahoma";
            this.NestFilepathLabel.Style.Font.Size = Unit.Point(8D);
            this.NestFilepathLabel.Style.Padding.Left = Unit.Cm(0.1D);
            this.NestFilepathLabel.Style.Padding.Right = Unit.Cm(0.1D);
            this.NestFilepathLabel.Style.TextAlign = HorizontalAlign.Left;
            this.NestFilepathLabel.Style.VerticalAlign = VerticalAlign.Top;
            this.NestFilepathLabel.Value = "Filename:";
            // 
            // NestFilepath
            // 
            navigateToUrlAction1.Url = "= Fields.NestFilename";
            this.NestFilepath.Action = navigateToUrlAction1;
            this.NestFilepath.CanShrink = false;
            this.NestFilepath.Docking = DockingStyle.Left;
            this.NestFilepath.Location = new PointU(Unit.Cm(1.65D), Unit.Cm(0D));
            this.NestFilepath.Multiline = false;
            this.NestFilepath.Name = "NestFilepath";
            this.NestFilepath.Size = new SizeU(Unit.Cm(22D), Unit.Cm(0.45D));
            this.NestFilepath.Style.Font.Name = "Tahoma";
            this.NestFilepath.Style.Font.Size = Unit.Point(8D);
            this.NestFilepath.Style.Padding.Left = Unit.Cm(0.1D);
            this.NestFilepath.Style.TextAlign = HorizontalAlign.Left;
            this.NestFilepath.Style.VerticalAlign = VerticalAlign.Top;
            this.NestFilepath.TextWrap = false;
            this.NestFilepath.Value = "=Fields.NestFilename";
            // 
            // panel4
            // 
            this.panel4.CanShrink = true;
            this.panel4.Docking = DockingStyle.Top;
            this.panel4.Items.AddRange(new ReportItemBase[] {
                this.NestQuantityPreview,
                this.PartImage});
            this.panel4.Location = new PointU(Unit.Cm(0D), Unit.Cm(1.35D));
            this.panel4.Name = "panel4";
            this.panel4.Size = new SizeU(Unit.Cm(24D), Unit.Cm(8D));
            this.panel4.Style.Padding.Bottom = Unit.Cm(0.1D);
            this.panel4.Style.Padding.Left = Unit.Cm(0.1D);
            this.panel4.Style.Padding.Right = Unit.Cm(0.1D);
            this.panel4.Style.Padding.Top = Unit.Cm(0.1D);
            // 
            // NestQuantityPreview
            // 
            this.NestQuantityPreview.Docking = DockingStyle.Fill;
            this.NestQuantityPreview.Location = new PointU(Unit.Cm(0D), Unit.Cm(0D));
            this.NestQuantityPreview.Name = "NestQuantityPreview";
            this.NestQuantityPreview.Size = new SizeU(Unit.Cm(23.8D), Unit.Cm(7.8D));
            this.NestQuantityPreview.Style.BackgroundColor = Color.Transparent;
            this.NestQuantityPreview.Style.Color = Color.FromArgb(16, 0, 0, 0);
            this.NestQuantityPreview.Style.Font.Bold = true;
            this.NestQuantityPreview.Style.Font.Name = "Tahoma";
            this.NestQuantityPreview.Style.Font.Size = Unit.Cm(4D);
            this.NestQuantityPreview.Style.LineColor = Color.Black;
            this.NestQuantityPreview.Style.LineWidth = Unit.Point(1D);
            this.NestQuantityPreview.Style.TextAlign = HorizontalAlign.Center;
            this.NestQuantityPreview.Style.VerticalAlign = VerticalAlign.Middle;
            this.NestQuantityPreview.Value = "x{Fields.NestQuantity}";
            // 
            // PartInfoSubReport
            // 
            this.PartInfoSubReport.Bindings.Add(new Binding("ReportSource.ReportDocument.DataSource", "=Fields.PartInfo"));
            this.PartInfoSubReport.Docking = DockingStyle.Fill;
            this.PartInfoSubReport.KeepTogether = false;
            this.PartInfoSubReport.Location = new PointU(Unit.Cm(0D), Unit.Cm(9.35D));
            this.PartInfoSubReport.Name = "subReport1";
            instanceReportSource1.ReportDocument = this.partInfoSubReport1;
            this.PartInfoSubReport.ReportSource = instanceReportSource1;
            this.PartInfoSubReport.Size = new SizeU(Unit.Cm(24D), Unit.Cm(2.65D));
            this.PartInfoSubReport.Style.TextAlign = HorizontalAlign.Left;
            // 
            // TimeStamp
            // 
            this.TimeStamp.Docking = DockingStyle.Left;
            this.TimeStamp.Location = new PointU(Unit.Cm(0D), Unit.Cm(0D));
            this.TimeStamp.Name = "TimeStamp";
            this.TimeStamp.Size = new SizeU(Unit.Cm(2.7D), Unit.Cm(0.4D));
            this.TimeStamp.Style.Font.Name = "Tahoma";
            this.TimeStamp.Style.Font.Size = Unit.Point(7D);
            this.TimeStamp.Style.Padding.Right = Unit.Cm(0.1D);
            this.TimeStamp.Style.TextAlign = HorizontalAlign.Left;
            this.TimeStamp.Style.VerticalAlign = VerticalAlign.Middle;
            this.TimeStamp.Value = "= Now()";
            // 
            // pageFooterSection1
            // 
            this.pageFooterSection1.Height = Unit.Cm(0.4D);
            this.pageFooterSection1.Items.AddRange(new ReportItemBase[] {
                this.PageNumber,
                this.TimeStamp,
                this.ProjectTitle});
            this.pageFooterSection1.Name = "pageFooterSection1";
            // 
            // PageNumber
            // 
            this.PageNumber.Docking = DockingStyle.Right;
            this.PageNumber.Location = new PointU(Unit.Cm(21D), Unit.Cm(0D));
            this.PageNumber.Name = "PageNumber";
            this.PageNumber.Size = new SizeU(Unit.Cm(3D), Unit.Cm(0.4D));
            this.PageNumber.Style.Font.Size = Unit.Point(7D);
            this.PageNumber.Style.TextAlign = HorizontalAlign.Right;
            this.PageNumber.Style.VerticalAlign = VerticalAlign.Middle;
            this.PageNumber.Value = "= \"Page \" + PageNumber + \" of \" + PageCount";
            // 
            // ProjectTitle
            // 
            this.ProjectTitle.Docking = DockingStyle.Left;
            this.ProjectTitle.Location = new PointU(Unit.Cm(2.7D), Unit.Cm(0D));
            this.ProjectTitle.Name = "ProjectTitle";
            this.ProjectTitle.Size = new SizeU(Unit.Cm(19.4D), Unit.Cm(0.4D));
            this.ProjectTitle.Style.Font.Bold = false;
            this.ProjectTitle.Style.Font.Name = "Arial";
            this.ProjectTitle.Style.Font.Size = Unit.Point(7D);
            this.ProjectTitle.Style.TextAlign = HorizontalAlign.Center;
            this.ProjectTitle.Style.VerticalAlign = VerticalAlign.Middle;
            this.ProjectTitle.Value = "= Fields.ProjectTitle";
            // 
            // objectDataSource1
            // 
            this.objectDataSource1.DataMember = "GetNestReportData";
            this.objectDataSource1.DataSource = typeof(ReportLibrary.NestReportDataProvider);
            this.objectDataSource1.Name = "objectDataSource1";
            // 
            // NestReport
            // 
            this.DataSource = this.objectDataSource1;
            this.Items.AddRange(new ReportItemBase[] {
                this.detail,
                this.pageFooterSection1});
            this.Name = "NestReport";
            this.PageSettings.ContinuousPaper = false;
            this.PageSettings.Landscape = true;
            this.PageSettings.Margins = new MarginsU(Unit.Mm(15D), Unit.Mm(15D), Unit.Mm(20D), Unit.Mm(20D));
            this.PageSettings.PaperKind = PaperKind.Custom;
            this.PageSettings.PaperSize = new SizeU(Unit.Mm(210D), Unit.Mm(279D));
            this.Style.BackgroundColor = Color.White;
            this.Width = Unit.Cm(24D);
            this.ItemDataBound += new EventHandler(this.NestReport_ItemDataBound);
            ((System.ComponentModel.ISupportInitialize)this.partInfoSubReport1).EndInit();
            ((System.ComponentModel.ISupportInitialize)this).EndInit();
        }
    }
}
