/*
 * Lays out a landscape Telerik report that prints one row per PartInfoRecord, with a silver header
 * band that repeats on every page. Each header text box shares its column's X position and width
 * with the matching detail item, so headers and values line up. The footer section has zero height
 * and is hidden. The whole layout is built only in InitializeComponent, which the constructor
 * runs.
 */
using System.Collections.Generic;
using Telerik.Reporting;
using Resources;
using Telerik.Reporting.Drawing;

namespace App.Editing.Elements
{
  internal sealed class PartInfoSubReport : global::Telerik.Reporting.Report
  {
    private global::Telerik.Reporting.DetailSection detail;
    /// <summary>
    /// Typed to PartInfoRecord, so expressions such as "=Fields.PartName" resolve against that
    /// type's members.
    /// </summary>
    private global::Telerik.Reporting.ObjectDataSource objectDataSource;
    private global::Telerik.Reporting.TextBox partNameTextBox;
    private global::Telerik.Reporting.TextBox partNameHeaderTextBox;
    private global::Telerik.Reporting.TextBox partQtyInNestHeaderTextBox;
    private global::Telerik.Reporting.TextBox partQtyInNestTextBox;
    private global::Telerik.Reporting.Panel headerPanel;
    private global::Telerik.Reporting.GroupFooterSection groupFooterSection;
    private global::Telerik.Reporting.GroupHeaderSection groupHeaderSection;
    private global::Telerik.Reporting.PictureBox partPreviewPictureBox;
    /// <summary>
    /// Width, Length and Area use the format "{0:#.00}", so 3.5 prints as "3.50" and 0.5 as ".50".
    /// </summary>
    private global::Telerik.Reporting.TextBox partWidthTextBox;
    private global::Telerik.Reporting.TextBox partLengthTextBox;
    private global::Telerik.Reporting.TextBox partWidthHeaderTextBox;
    private global::Telerik.Reporting.TextBox partLengthHeaderTextBox;
    private global::Telerik.Reporting.TextBox partIdHeaderTextBox;
    private global::Telerik.Reporting.TextBox partPreviewHeaderTextBox;
    private global::Telerik.Reporting.PictureBox partIdPictureBox;
    private global::Telerik.Reporting.TextBox partProdByNestHeaderTextBox;
    private global::Telerik.Reporting.TextBox partProdByNestTextBox;
    private global::Telerik.Reporting.TextBox partTotalInJobHeaderTextBox;
    private global::Telerik.Reporting.TextBox partTotalInJobTextBox;
    /// <summary>
    /// Bound to Fields.Priority but set invisible, and placed past the 24.7 cm report width.
    /// </summary>
    private global::Telerik.Reporting.TextBox priorityTextBox;
    private global::Telerik.Reporting.Panel detailPanel;
    private global::Telerik.Reporting.TextBox partAreaHeaderTextBox;
    private global::Telerik.Reporting.TextBox partAreaTextBox;

    public PartInfoSubReport()
    {
      // Every report item field stays null until this call creates it.
      this.InitializeComponent();
    }

    #region Component Designer generated code

    /// <summary>
    /// Required method for telerik Reporting designer support
    /// - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      Telerik.Reporting.Group group1 = new Telerik.Reporting.Group();
      Telerik.Reporting.Drawing.StyleRule styleRule1 = new Telerik.Reporting.Drawing.StyleRule();
      Telerik.Reporting.Drawing.StyleRule styleRule2 = new Telerik.Reporting.Drawing.StyleRule();
      Telerik.Reporting.Drawing.DescendantSelector descendantSelector1 = new Telerik.Reporting.Drawing.DescendantSelector();
      Telerik.Reporting.Drawing.StyleRule styleRule3 = new Telerik.Reporting.Drawing.StyleRule();
      Telerik.Reporting.Drawing.DescendantSelector descendantSelector2 = new Telerik.Reporting.Drawing.DescendantSelector();
      Telerik.Reporting.Drawing.StyleRule styleRule4 = new Telerik.Reporting.Drawing.StyleRule();
      Telerik.Reporting.Drawing.StyleRule styleRule5 = new Telerik.Reporting.Drawing.StyleRule();
      Telerik.Reporting.Drawing.DescendantSelector descendantSelector3 = new Telerik.Reporting.Drawing.DescendantSelector();
      Telerik.Reporting.Drawing.StyleRule styleRule6 = new Telerik.Reporting.Drawing.StyleRule();
      Telerik.Reporting.Drawing.DescendantSelector descendantSelector4 = new Telerik.Reporting.Drawing.DescendantSelector();
      this.groupFooterSection = new Telerik.Reporting.GroupFooterSection();
      this.groupHeaderSection = new Telerik.Reporting.GroupHeaderSection();
      this.headerPanel = new Telerik.Reporting.Panel();
      this.partNameHeaderTextBox = new Telerik.Reporting.TextBox();
      this.partQtyInNestHeaderTextBox = new Telerik.Reporting.TextBox();
      this.partWidthHeaderTextBox = new Telerik.Reporting.TextBox();
      this.partLengthHeaderTextBox = new Telerik.Reporting.TextBox();
      this.partIdHeaderTextBox = new Telerik.Reporting.TextBox();
      this.partPreviewHeaderTextBox = new Telerik.Reporting.TextBox();
      this.partProdByNestHeaderTextBox = new Telerik.Reporting.TextBox();
      this.partTotalInJobHeaderTextBox = new Telerik.Reporting.TextBox();
      this.partAreaHeaderTextBox = new Telerik.Reporting.TextBox();
      this.detail = new Telerik.Reporting.DetailSection();
      this.partIdPictureBox = new Telerik.Reporting.PictureBox();
      this.partPreviewPictureBox = new Telerik.Reporting.PictureBox();
      this.partNameTextBox = new Telerik.Reporting.TextBox();
      this.partWidthTextBox = new Telerik.Reporting.TextBox();
      this.partLengthTextBox = new Telerik.Reporting.TextBox();
      this.partQtyInNestTextBox = new Telerik.Reporting.TextBox();
      this.partProdByNestTextBox = new Telerik.Reporting.TextBox();
      this.partTotalInJobTextBox = new Telerik.Reporting.TextBox();
      this.priorityTextBox = new Telerik.Reporting.TextBox();
      this.partAreaTextBox = new Telerik.Reporting.TextBox();
      this.detailPanel = new Telerik.Reporting.Panel();
      this.objectDataSource = new Telerik.Reporting.ObjectDataSource();
      ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
      // 
      // groupFooterSection
      // 
      this.groupFooterSection.Height = Telerik.Reporting.Drawing.Unit.Cm(0D);
      this.groupFooterSection.Name = "groupFooterSection2";
      this.groupFooterSection.Style.Visible = false;
      // 
      // groupHeaderSection
      // 
      this.groupHeaderSection.Height = Telerik.Reporting.Drawing.Unit.Cm(0.60000002384185791D);
      this.groupHeaderSection.Items.AddRange(new Telerik.Reporting.ReportItemBase[] {
            this.headerPanel});
      this.groupHeaderSection.Name = "groupHeaderSection2";
      this.groupHeaderSection.PrintOnEveryPage = true;
      this.groupHeaderSection.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
      // 
      // headerPanel
      // 
      this.headerPanel.Items.AddRange(new Telerik.Reporting.ReportItemBase[] {
            this.partIdHeaderTextBox,
            this.partPreviewHeaderTextBox,
            this.partNameHeaderTextBox,
            this.partWidthHeaderTextBox,
            this.partLengthHeaderTextBox,
            this.partAreaHeaderTextBox,
            this.partQtyInNestHeaderTextBox,
            this.partProdByNestHeaderTextBox,
            this.partTotalInJobHeaderTextBox});
      this.headerPanel.Location = new Telerik.Reporting.Drawing.PointU(Telerik.Reporting.Drawing.Unit.Cm(0D), Telerik.Reporting.Drawing.Unit.Cm(0D));
      this.headerPanel.Name = "panel1";
      this.headerPanel.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Cm(24.699D), Telerik.Reporting.Drawing.Unit.Cm(0.60000002384185791D));
      this.headerPanel.Style.BackgroundColor = System.Drawing.Color.Silver;
      this.headerPanel.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Solid;
      this.headerPanel.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
      // 
      // partNameHeaderTextBox
      // 
      this.partNameHeaderTextBox.Docking = Telerik.Reporting.DockingStyle.Left;
      this.partNameHeaderTextBox.Location = new Telerik.Reporting.Drawing.PointU(Telerik.Reporting.Drawing.Unit.Cm(2.1300001144409181D), Telerik.Reporting.Drawing.Unit.Cm(0D));
      this.partNameHeaderTextBox.Name = "PartNameHeader";
      this.partNameHeaderTextBox.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Cm(7.5660002231597905D), Telerik.Reporting.Drawing.Unit.Cm(0.60000002384185791D));
      this.partNameHeaderTextBox.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dotted;
      this.partNameHeaderTextBox.Style.BorderStyle.Right = Telerik.Reporting.Drawing.BorderType.Solid;
      this.partNameHeaderTextBox.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
      this.partNameHeaderTextBox.Style.Font.Bold = true;
      this.partNameHeaderTextBox.Style.Font.Name = "Tahoma";
      this.partNameHeaderTextBox.Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(8D);
      this.partNameHeaderTextBox.Style.Padding.Left = Telerik.Reporting.Drawing.Unit.Cm(0.10000000149011612D);
      this.partNameHeaderTextBox.Style.TextAlign = Telerik.Reporting.Drawing.HorizontalAlign.Left;
      this.partNameHeaderTextBox.Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
      this.partNameHeaderTextBox.Value = "Part Name";
      // 
      // partQtyInNestHeaderTextBox
      // 
      this.partQtyInNestHeaderTextBox.Docking = Telerik.Reporting.DockingStyle.Left;
      this.partQtyInNestHeaderTextBox.Location = new Telerik.Reporting.Drawing.PointU(Telerik.Reporting.Drawing.Unit.Cm(17.19904899597168D), Telerik.Reporting.Drawing.Unit.Cm(0D));
      this.partQtyInNestHeaderTextBox.Name = "PartQtyInNestHeader";
      this.partQtyInNestHeaderTextBox.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Cm(2.5D), Telerik.Reporting.Drawing.Unit.Cm(0.60000002384185791D));
      this.partQtyInNestHeaderTextBox.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Solid;
      this.partQtyInNestHeaderTextBox.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
      this.partQtyInNestHeaderTextBox.Style.Font.Bold = true;
      this.partQtyInNestHeaderTextBox.Style.Font.Name = "Tahoma";
      this.partQtyInNestHeaderTextBox.Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(8D);
      this.partQtyInNestHeaderTextBox.Style.TextAlign = Telerik.Reporting.Drawing.HorizontalAlign.Center;
      this.partQtyInNestHeaderTextBox.Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
      this.partQtyInNestHeaderTextBox.Value = "Qty in Nest";
      // 
      // partWidthHeaderTextBox
      // 
      this.partWidthHeaderTextBox.Docking = Telerik.Reporting.DockingStyle.Left;
      this.partWidthHeaderTextBox.Location = new Telerik.Reporting.Drawing.PointU(Telerik.Reporting.Drawing.Unit.Cm(9.6959648132324219D), Telerik.Reporting.Drawing.Unit.Cm(0D));
      this.partWidthHeaderTextBox.Name = "PartWidthHeader";
      this.partWidthHeaderTextBox.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Cm(2.5029995441436768D), Telerik.Reporting.Drawing.Unit.Cm(0.60000002384185791D));
      this.partWidthHeaderTextBox.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dotted;
      this.partWidthHeaderTextBox.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
      this.partWidthHeaderTextBox.Style.Font.Bold = true;
      this.partWidthHeaderTextBox.Style.Font.Name = "Tahoma";
      this.partWidthHeaderTextBox.Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(8D);
      this.partWidthHeaderTextBox.Style.TextAlign = Telerik.Reporting.Drawing.HorizontalAlign.Center;
      this.partWidthHeaderTextBox.Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
      this.partWidthHeaderTextBox.Value = "Width";
      // 
      // partLengthHeaderTextBox
      // 
      this.partLengthHeaderTextBox.Docking = Telerik.Reporting.DockingStyle.Left;
      this.partLengthHeaderTextBox.Location = new Telerik.Reporting.Drawing.PointU(Telerik.Reporting.Drawing.Unit.Cm(12.199D), Telerik.Reporting.Drawing.Unit.Cm(0D));
      this.partLengthHeaderTextBox.Name = "PartLengthHeader";
      this.partLengthHeaderTextBox.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Cm(2.5D), Telerik.Reporting.Drawing.Unit.Cm(0.60000002384185791D));
      this.partLengthHeaderTextBox.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Solid;
      this.partLengthHeaderTextBox.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
      this.partLengthHeaderTextBox.Style.Font.Bold = true;
      this.partLengthHeaderTextBox.Style.Font.Name = "Tahoma";
      this.partLengthHeaderTextBox.Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(8D);
      this.partLengthHeaderTextBox.Style.TextAlign = Telerik.Reporting.Drawing.HorizontalAlign.Center;
      this.partLengthHeaderTextBox.Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
      this.partLengthHeaderTextBox.Value = "Length";
      // 
      // partIdHeaderTextBox
      // 
      this.partIdHeaderTextBox.Docking = Telerik.Reporting.DockingStyle.Left;
      this.partIdHeaderTextBox.Location = new Telerik.Reporting.Drawing.PointU(Telerik.Reporting.Drawing.Unit.Cm(0D), Telerik.Reporting.Drawing.Unit.Cm(0D));
      this.partIdHeaderTextBox.Name = "PartIDHeader";
      this.partIdHeaderTextBox.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Cm(0.71799993515014648D), Telerik.Reporting.Drawing.Unit.Cm(0.60000002384185791D));
      this.partIdHeaderTextBox.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dotted;
      this.partIdHeaderTextBox.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
      this.partIdHeaderTextBox.Style.Font.Bold = true;
      this.partIdHeaderTextBox.Style.Font.Name = "Tahoma";
      this.partIdHeaderTextBox.Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(8D);
      this.partIdHeaderTextBox.Style.TextAlign = Telerik.Reporting.Drawing.HorizontalAlign.Center;
      this.partIdHeaderTextBox.Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
      this.partIdHeaderTextBox.Value = "ID";
      // 
      // partPreviewHeaderTextBox
      // 
      this.partPreviewHeaderTextBox.Docking = Telerik.Reporting.DockingStyle.Left;
      this.partPreviewHeaderTextBox.Location = new Telerik.Reporting.Drawing.PointU(Telerik.Reporting.Drawing.Unit.Cm(0.71799993515014648D), Telerik.Reporting.Drawing.Unit.Cm(0D));
      this.partPreviewHeaderTextBox.Name = "PartPreviewHeader";
      this.partPreviewHeaderTextBox.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Cm(1.4109998941421509D), Telerik.Reporting.Drawing.Unit.Cm(0.60000002384185791D));
      this.partPreviewHeaderTextBox.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Dotted;
      this.partPreviewHeaderTextBox.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
      this.partPreviewHeaderTextBox.Style.Font.Bold = true;
      this.partPreviewHeaderTextBox.Style.Font.Name = "Tahoma";
      this.partPreviewHeaderTextBox.Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(8D);
      this.partPreviewHeaderTextBox.Style.TextAlign = Telerik.Reporting.Drawing.HorizontalAlign.Center;
      this.partPreviewHeaderTextBox.Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
      this.partPreviewHeaderTextBox.Value = "Preview";
      // 
      // partProdByNestHeaderTextBox
      // 
      this.partProdByNestHeaderTextBox.Docking = Telerik.Reporting.DockingStyle.Left;
      this.partProdByNestHeaderTextBox.Location = new Telerik.Reporting.Drawing.PointU(Telerik.Reporting.Drawing.Unit.Cm(19.699047088623047D), Telerik.Reporting.Drawing.Unit.Cm(0D));
      this.partProdByNestHeaderTextBox.Name = "PartProdByNestHeader";
      this.partProdByNestHeaderTextBox.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Cm(2.5D), Telerik.Reporting.Drawing.Unit.Cm(0.60000002384185791D));
      this.partProdByNestHeaderTextBox.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Solid;
      this.partProdByNestHeaderTextBox.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
      this.partProdByNestHeaderTextBox.Style.Font.Bold = true;
      this.partProdByNestHeaderTextBox.Style.Font.Name = "Tahoma";
      this.partProdByNestHeaderTextBox.Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(8D);
      this.partProdByNestHeaderTextBox.Style.TextAlign = Telerik.Reporting.Drawing.HorizontalAlign.Center;
      this.partProdByNestHeaderTextBox.Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
      this.partProdByNestHeaderTextBox.Value = "Prod by Nest";
      // 
      // partTotalInJobHeaderTextBox
      // 
      this.partTotalInJobHeaderTextBox.Docking = Telerik.Reporting.DockingStyle.Left;
      this.partTotalInJobHeaderTextBox.Location = new Telerik.Reporting.Drawing.PointU(Telerik.Reporting.Drawing.Unit.Cm(22.198900222778321D), Telerik.Reporting.Drawing.Unit.Cm(0D));
      this.partTotalInJobHeaderTextBox.Name = "PartTotalInJobHeader";
      this.partTotalInJobHeaderTextBox.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Cm(2.5D), Telerik.Reporting.Drawing.Unit.Cm(0.60000002384185791D));
      this.partTotalInJobHeaderTextBox.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Solid;
      this.partTotalInJobHeaderTextBox.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
      this.partTotalInJobHeaderTextBox.Style.Font.Bold = true;
      this.partTotalInJobHeaderTextBox.Style.Font.Name = "Tahoma";
      this.partTotalInJobHeaderTextBox.Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(8D);
      this.partTotalInJobHeaderTextBox.Style.TextAlign = Telerik.Reporting.Drawing.HorizontalAlign.Center;
      this.partTotalInJobHeaderTextBox.Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
      this.partTotalInJobHeaderTextBox.Value = "Total in Job";
      // 
      // partAreaHeaderTextBox
      // 
      this.partAreaHeaderTextBox.Docking = Telerik.Reporting.DockingStyle.Left;
      this.partAreaHeaderTextBox.Location = new Telerik.Reporting.Drawing.PointU(Telerik.Reporting.Drawing.Unit.Cm(14.699040412902829D), Telerik.Reporting.Drawing.Unit.Cm(0D));
      this.partAreaHeaderTextBox.Name = "PartAreaHeader";
      this.partAreaHeaderTextBox.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Cm(2.5D), Telerik.Reporting.Drawing.Unit.Cm(0.60000002384185791D));
      this.partAreaHeaderTextBox.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Solid;
      this.partAreaHeaderTextBox.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
      this.partAreaHeaderTextBox.Style.Font.Bold = true;
      this.partAreaHeaderTextBox.Style.Font.Name = "Tahoma";
      this.partAreaHeaderTextBox.Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(8D);
      this.partAreaHeaderTextBox.Style.TextAlign = Telerik.Reporting.Drawing.HorizontalAlign.Center;
      this.partAreaHeaderTextBox.Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
      this.partAreaHeaderTextBox.Value = "Area";
      // 
      // detail
      // 
      this.detail.Height = Telerik.Reporting.Drawing.Unit.Cm(0.69999980926513672D);
      this.detail.Items.AddRange(new Telerik.Reporting.ReportItemBase[] {
            this.partIdPictureBox,
            this.partPreviewPictureBox,
            this.partNameTextBox,
            this.partWidthTextBox,
            this.partLengthTextBox,
            this.priorityTextBox,
            this.partAreaTextBox,
            this.partQtyInNestTextBox,
            this.partProdByNestTextBox,
            this.partTotalInJobTextBox});
      this.detail.Name = "detail";
      this.detail.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Solid;
      this.detail.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0D);
      // 
      // partIdPictureBox
      // 
      this.partIdPictureBox.Docking = Telerik.Reporting.DockingStyle.Left;
      this.partIdPictureBox.Location = new Telerik.Reporting.Drawing.PointU(Telerik.Reporting.Drawing.Unit.Cm(0D), Telerik.Reporting.Drawing.Unit.Cm(0D));
      this.partIdPictureBox.MimeType = "";
      this.partIdPictureBox.Name = "PartID";
      this.partIdPictureBox.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Cm(0.71799993515014648D), Telerik.Reporting.Drawing.Unit.Cm(0.7D));
      this.partIdPictureBox.Sizing = Telerik.Reporting.Drawing.ImageSizeMode.AutoSize;
      this.partIdPictureBox.Style.BorderStyle.Bottom = Telerik.Reporting.Drawing.BorderType.Solid;
      this.partIdPictureBox.Style.BorderStyle.Left = Telerik.Reporting.Drawing.BorderType.Solid;
      this.partIdPictureBox.Style.BorderStyle.Top = Telerik.Reporting.Drawing.BorderType.Solid;
      this.partIdPictureBox.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
      this.partIdPictureBox.Style.LineWidth = Telerik.Reporting.Drawing.Unit.Point(0D);
      this.partIdPictureBox.Value = "= Fields.IDBox";
      // 
      // partPreviewPictureBox
      // 
      this.partPreviewPictureBox.Docking = Telerik.Reporting.DockingStyle.Left;
      this.partPreviewPictureBox.Location = new Telerik.Reporting.Drawing.PointU(Telerik.Reporting.Drawing.Unit.Cm(0.71799993515014648D), Telerik.Reporting.Drawing.Unit.Cm(0D));
      this.partPreviewPictureBox.MimeType = "";
      this.partPreviewPictureBox.Name = "PartPreview";
      this.partPreviewPictureBox.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Cm(1.4109998941421509D), Telerik.Reporting.Drawing.Unit.Cm(0.7D));
      this.partPreviewPictureBox.Sizing = Telerik.Reporting.Drawing.ImageSizeMode.ScaleProportional;
      this.partPreviewPictureBox.Style.BorderStyle.Bottom = Telerik.Reporting.Drawing.BorderType.Solid;
      this.partPreviewPictureBox.Style.BorderStyle.Top = Telerik.Reporting.Drawing.BorderType.Solid;
      this.partPreviewPictureBox.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
      this.partPreviewPictureBox.Style.LineWidth = Telerik.Reporting.Drawing.Unit.Point(0D);
      this.partPreviewPictureBox.Style.Padding.Bottom = Telerik.Reporting.Drawing.Unit.Cm(0.050000000745058063D);
      this.partPreviewPictureBox.Style.Padding.Top = Telerik.Reporting.Drawing.Unit.Cm(0.050000000745058063D);
      this.partPreviewPictureBox.Value = "= Fields.PartPreview";
      // 
      // partNameTextBox
      // 
      this.partNameTextBox.Docking = Telerik.Reporting.DockingStyle.Left;
      this.partNameTextBox.Location = new Telerik.Reporting.Drawing.PointU(Telerik.Reporting.Drawing.Unit.Cm(2.1300001144409181D), Telerik.Reporting.Drawing.Unit.Cm(0D));
      this.partNameTextBox.Name = "PartName";
      this.partNameTextBox.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Cm(7.5660002231597905D), Telerik.Reporting.Drawing.Unit.Cm(0.69999980926513672D));
      this.partNameTextBox.Style.BorderStyle.Bottom = Telerik.Reporting.Drawing.BorderType.Solid;
      this.partNameTextBox.Style.BorderStyle.Right = Telerik.Reporting.Drawing.BorderType.Solid;
      this.partNameTextBox.Style.BorderStyle.Top = Telerik.Reporting.Drawing.BorderType.Solid;
      this.partNameTextBox.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
      this.partNameTextBox.Style.Font.Name = "Tahoma";
      this.partNameTextBox.Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(8D);
      this.partNameTextBox.Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
      this.partNameTextBox.Value = "=Fields.PartName";
      // 
      // partWidthTextBox
      // 
      this.partWidthTextBox.Docking = Telerik.Reporting.DockingStyle.Left;
      this.partWidthTextBox.Format = "{0:#.00}";
      this.partWidthTextBox.Location = new Telerik.Reporting.Drawing.PointU(Telerik.Reporting.Drawing.Unit.Cm(9.6959648132324219D), Telerik.Reporting.Drawing.Unit.Cm(0D));
      this.partWidthTextBox.Name = "PartWidth";
      this.partWidthTextBox.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Cm(2.5029995441436768D), Telerik.Reporting.Drawing.Unit.Cm(0.69999980926513672D));
      this.partWidthTextBox.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Solid;
      this.partWidthTextBox.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
      this.partWidthTextBox.Style.Font.Name = "Tahoma";
      this.partWidthTextBox.Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(8D);
      this.partWidthTextBox.Style.TextAlign = Telerik.Reporting.Drawing.HorizontalAlign.Center;
      this.partWidthTextBox.Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
      this.partWidthTextBox.Value = "= Fields.Width";
      // 
      // partLengthTextBox
      // 
      this.partLengthTextBox.Docking = Telerik.Reporting.DockingStyle.Left;
      this.partLengthTextBox.Format = "{0:#.00}";
      this.partLengthTextBox.Location = new Telerik.Reporting.Drawing.PointU(Telerik.Reporting.Drawing.Unit.Cm(12.199D), Telerik.Reporting.Drawing.Unit.Cm(0D));
      this.partLengthTextBox.Name = "PartLength";
      this.partLengthTextBox.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Cm(2.5D), Telerik.Reporting.Drawing.Unit.Cm(0.69999980926513672D));
      this.partLengthTextBox.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Solid;
      this.partLengthTextBox.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
      this.partLengthTextBox.Style.Font.Name = "Tahoma";
      this.partLengthTextBox.Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(8D);
      this.partLengthTextBox.Style.TextAlign = Telerik.Reporting.Drawing.HorizontalAlign.Center;
      this.partLengthTextBox.Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
      this.partLengthTextBox.Value = "= Fields.Length";
      // 
      // partQtyInNestTextBox
      // 
      this.partQtyInNestTextBox.Docking = Telerik.Reporting.DockingStyle.Left;
      this.partQtyInNestTextBox.Location = new Telerik.Reporting.Drawing.PointU(Telerik.Reporting.Drawing.Unit.Cm(17.19904899597168D), Telerik.Reporting.Drawing.Unit.Cm(0D));
      this.partQtyInNestTextBox.Name = "PartQtyInNest";
      this.partQtyInNestTextBox.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Cm(2.5D), Telerik.Reporting.Drawing.Unit.Cm(0.69999980926513672D));
      this.partQtyInNestTextBox.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Solid;
      this.partQtyInNestTextBox.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
      this.partQtyInNestTextBox.Style.Font.Name = "Tahoma";
      this.partQtyInNestTextBox.Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(8D);
      this.partQtyInNestTextBox.Style.TextAlign = Telerik.Reporting.Drawing.HorizontalAlign.Center;
      this.partQtyInNestTextBox.Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
      this.partQtyInNestTextBox.Value = "=Fields.QuantityOnNest";
      // 
      // partProdByNestTextBox
      // 
      this.partProdByNestTextBox.Docking = Telerik.Reporting.DockingStyle.Left;
      this.partProdByNestTextBox.Location = new Telerik.Reporting.Drawing.PointU(Telerik.Reporting.Drawing.Unit.Cm(19.699047088623047D), Telerik.Reporting.Drawing.Unit.Cm(0D));
      this.partProdByNestTextBox.Name = "PartProdByNest";
      this.partProdByNestTextBox.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Cm(2.5D), Telerik.Reporting.Drawing.Unit.Cm(0.69999980926513672D));
      this.partProdByNestTextBox.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Solid;
      this.partProdByNestTextBox.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
      this.partProdByNestTextBox.Style.Font.Name = "Tahoma";
      this.partProdByNestTextBox.Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(8D);
      this.partProdByNestTextBox.Style.TextAlign = Telerik.Reporting.Drawing.HorizontalAlign.Center;
      this.partProdByNestTextBox.Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
      this.partProdByNestTextBox.Value = "=Fields.QuantityOnNestProduced";
      // 
      // partTotalInJobTextBox
      // 
      this.partTotalInJobTextBox.Docking = Telerik.Reporting.DockingStyle.Left;
      this.partTotalInJobTextBox.Location = new Telerik.Reporting.Drawing.PointU(Telerik.Reporting.Drawing.Unit.Cm(22.198900222778321D), Telerik.Reporting.Drawing.Unit.Cm(0D));
      this.partTotalInJobTextBox.Name = "PartTotalInJob";
      this.partTotalInJobTextBox.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Cm(2.5D), Telerik.Reporting.Drawing.Unit.Cm(0.69999980926513672D));
      this.partTotalInJobTextBox.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Solid;
      this.partTotalInJobTextBox.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
      this.partTotalInJobTextBox.Style.Font.Name = "Tahoma";
      this.partTotalInJobTextBox.Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(8D);
      this.partTotalInJobTextBox.Style.TextAlign = Telerik.Reporting.Drawing.HorizontalAlign.Center;
      this.partTotalInJobTextBox.Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
      this.partTotalInJobTextBox.Value = "= Fields.TotalInJob";
      // 
      // priorityTextBox
      // 
      this.priorityTextBox.CanGrow = false;
      this.priorityTextBox.Location = new Telerik.Reporting.Drawing.PointU(Telerik.Reporting.Drawing.Unit.Cm(25.303049087524411D), Telerik.Reporting.Drawing.Unit.Cm(0.265D));
      this.priorityTextBox.Multiline = false;
      this.priorityTextBox.Name = "Priority";
      this.priorityTextBox.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Cm(0.1320343017578125D), Telerik.Reporting.Drawing.Unit.Cm(0.17096562683582306D));
      this.priorityTextBox.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Solid;
      this.priorityTextBox.Style.BorderStyle.Left = Telerik.Reporting.Drawing.BorderType.Dotted;
      this.priorityTextBox.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
      this.priorityTextBox.Style.Font.Name = "Tahoma";
      this.priorityTextBox.Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(8D);
      this.priorityTextBox.Style.Padding.Left = Telerik.Reporting.Drawing.Unit.Cm(0.10000000149011612D);
      this.priorityTextBox.Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
      this.priorityTextBox.Style.Visible = false;
      this.priorityTextBox.TextWrap = false;
      this.priorityTextBox.Value = "=Fields.Priority";
      // 
      // partAreaTextBox
      // 
      this.partAreaTextBox.Docking = Telerik.Reporting.DockingStyle.Left;
      this.partAreaTextBox.Format = "{0:#.00}";
      this.partAreaTextBox.Location = new Telerik.Reporting.Drawing.PointU(Telerik.Reporting.Drawing.Unit.Cm(14.699040412902829D), Telerik.Reporting.Drawing.Unit.Cm(0D));
      this.partAreaTextBox.Name = "PartArea";
      this.partAreaTextBox.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Cm(2.5D), Telerik.Reporting.Drawing.Unit.Cm(0.69999980926513672D));
      this.partAreaTextBox.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Solid;
      this.partAreaTextBox.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
      this.partAreaTextBox.Style.Font.Name = "Tahoma";
      this.partAreaTextBox.Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(8D);
      this.partAreaTextBox.Style.TextAlign = Telerik.Reporting.Drawing.HorizontalAlign.Center;
      this.partAreaTextBox.Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
      this.partAreaTextBox.Value = "= Fields.PartArea";
      // 
      // detailPanel
      // 
      this.detailPanel.Location = new Telerik.Reporting.Drawing.PointU(Telerik.Reporting.Drawing.Unit.Cm(0D), Telerik.Reporting.Drawing.Unit.Cm(0D));
      this.detailPanel.Name = "panel2";
      this.detailPanel.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Cm(10.098449707031259D), Telerik.Reporting.Drawing.Unit.Cm(0.69999980926513672D));
      this.detailPanel.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Solid;
      this.detailPanel.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
      // 
      // objectDataSource
      // 
      this.objectDataSource.DataSource = typeof(global::Resources.PartInfoRecord);
      this.objectDataSource.Name = "objectDataSource1";
      // 
      // PartInfoSubReport
      // 
      group1.GroupFooter = this.groupFooterSection;
      group1.GroupHeader = this.groupHeaderSection;
      group1.Name = "group2";
      this.DataSource = this.objectDataSource;
      this.Groups.AddRange(new Telerik.Reporting.Group[] {
            group1});
      this.Items.AddRange(new Telerik.Reporting.ReportItemBase[] {
            this.groupHeaderSection,
            this.groupFooterSection,
            this.detail});
      this.Name = "PartInfoSubReport";
      this.PageSettings.Landscape = true;
      this.PageSettings.Margins = new Telerik.Reporting.Drawing.MarginsU(Telerik.Reporting.Drawing.Unit.Mm(25.4D), Telerik.Reporting.Drawing.Unit.Mm(25.4D), Telerik.Reporting.Drawing.Unit.Mm(15D), Telerik.Reporting.Drawing.Unit.Mm(15D));
      this.PageSettings.PaperKind = System.Drawing.Printing.PaperKind.Custom;
      this.PageSettings.PaperSize = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Mm(210D), Telerik.Reporting.Drawing.Unit.Mm(279D));
      this.Style.BackgroundColor = System.Drawing.Color.White;
      styleRule1.Selectors.AddRange(new Telerik.Reporting.Drawing.ISelector[] {
            new Telerik.Reporting.Drawing.StyleSelector(typeof(Telerik.Reporting.Table), "Normal.TableNormal")});
      styleRule1.Style.BackgroundColor = System.Drawing.Color.White;
      styleRule1.Style.BorderColor.Default = System.Drawing.Color.Black;
      styleRule1.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Solid;
      styleRule1.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Pixel(1D);
      styleRule1.Style.Color = System.Drawing.Color.Black;
      styleRule1.Style.Font.Name = "Tahoma";
      styleRule1.Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(8D);
      descendantSelector1.Selectors.AddRange(new Telerik.Reporting.Drawing.ISelector[] {
            new Telerik.Reporting.Drawing.TypeSelector(typeof(Telerik.Reporting.Table)),
            new Telerik.Reporting.Drawing.StyleSelector(typeof(Telerik.Reporting.ReportItem), "Normal.TableHeader")});
      styleRule2.Selectors.AddRange(new Telerik.Reporting.Drawing.ISelector[] {
            descendantSelector1});
      styleRule2.Style.BorderColor.Default = System.Drawing.Color.Black;
      styleRule2.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Solid;
      styleRule2.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Pixel(1D);
      styleRule2.Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
      descendantSelector2.Selectors.AddRange(new Telerik.Reporting.Drawing.ISelector[] {
            new Telerik.Reporting.Drawing.TypeSelector(typeof(Telerik.Reporting.Table)),
            new Telerik.Reporting.Drawing.StyleSelector(typeof(Telerik.Reporting.ReportItem), "Normal.TableBody")});
      styleRule3.Selectors.AddRange(new Telerik.Reporting.Drawing.ISelector[] {
            descendantSelector2});
      styleRule3.Style.BorderColor.Default = System.Drawing.Color.Black;
      styleRule3.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Solid;
      styleRule3.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Pixel(1D);
      styleRule4.Selectors.AddRange(new Telerik.Reporting.Drawing.ISelector[] {
            new Telerik.Reporting.Drawing.StyleSelector(typeof(Telerik.Reporting.Table), "Apex.TableNormal")});
      styleRule4.Style.BackgroundColor = System.Drawing.Color.White;
      styleRule4.Style.BorderColor.Default = System.Drawing.Color.Black;
      styleRule4.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Solid;
      styleRule4.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Pixel(1D);
      styleRule4.Style.Color = System.Drawing.Color.Black;
      styleRule4.Style.Font.Name = "Book Antiqua";
      styleRule4.Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(8D);
      descendantSelector3.Selectors.AddRange(new Telerik.Reporting.Drawing.ISelector[] {
            new Telerik.Reporting.Drawing.TypeSelector(typeof(Telerik.Reporting.Table)),
            new Telerik.Reporting.Drawing.StyleSelector(typeof(Telerik.Reporting.ReportItem), "Apex.TableHeader")});
      styleRule5.Selectors.AddRange(new Telerik.Reporting.Drawing.ISelector[] {
            descendantSelector3});
      styleRule5.Style.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(105)))), ((int)(((byte)(103)))), ((int)(((byte)(109)))));
      styleRule5.Style.BorderColor.Default = System.Drawing.Color.Black;
      styleRule5.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Solid;
      styleRule5.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Pixel(1D);
      styleRule5.Style.Color = System.Drawing.Color.White;
      styleRule5.Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
      descendantSelector4.Selectors.AddRange(new Telerik.Reporting.Drawing.ISelector[] {
            new Telerik.Reporting.Drawing.TypeSelector(typeof(Telerik.Reporting.Table)),
            new Telerik.Reporting.Drawing.StyleSelector(typeof(Telerik.Reporting.ReportItem), "Apex.TableBody")});
      styleRule6.Selectors.AddRange(new Telerik.Reporting.Drawing.ISelector[] {
            descendantSelector4});
      styleRule6.Style.BorderColor.Default = System.Drawing.Color.Black;
      styleRule6.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Solid;
      styleRule6.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Pixel(1D);
      this.StyleSheet.AddRange(new Telerik.Reporting.Drawing.StyleRule[] {
            styleRule1,
            styleRule2,
            styleRule3,
            styleRule4,
            styleRule5,
            styleRule6});
      this.Width = Telerik.Reporting.Drawing.Unit.Cm(24.699999809265137D);
      ((System.ComponentModel.ISupportInitialize)(this)).EndInit();

    }
    #endregion
  }
}
