using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using Telerik.Reporting;
using Telerik.Reporting.Drawing;

namespace AngleDialogs
{
  /// <summary>
  /// Summary description for SummaryMaterialReport.
  /// </summary>
  internal sealed class MaterialSummaryReport : Report
  {
	/// <summary>
	/// Field numbers do not follow column order: the Area cells (textBox_19, textBox_18 and their
	/// parts-table twins) are fourth in each table. Columns come from SetCellContent indexes and
	/// ColumnGroups order.
	/// </summary>
	private TextBox textBox_5;
	private TextBox textBox_6;
	private TextBox textBox_7;
	private TextBox textBox_8;
	private TextBox textBox_13;
	private TextBox textBox_14;
	private TextBox textBox_15;
	private TextBox textBox_16;
	private ReportHeaderSection reportHeaderSection_0;
	private TextBox textBox_0;
	private Table table_0;
	private TextBox textBox_1;
	private TextBox textBox_2;
	private TextBox textBox_3;
	private TextBox textBox_4;
	private Table table_1;
	private TextBox textBox_9;
	private TextBox textBox_10;
	private TextBox textBox_11;
	private TextBox textBox_12;
	private TextBox textBox_17;
	private DetailSection detailSection_0;
	private TextBox textBox_19;
	private TextBox textBox_18;
	private TextBox textBox_21;
	private TextBox textBox_20;

    /// <summary>
    /// Data arrive only through bindings: the report takes its parent's DataObject, and the tables
    /// read its MaterialData and PartData.
    /// </summary>
    public MaterialSummaryReport()
    {
        //
        // Required for telerik Reporting designer support
        //
        InitializeComponent();
    }

    #region Component Designer generated code
    /// <summary>
    /// Required method for telerik Reporting designer support - do not modify
    /// the following code.
    /// </summary>
    private void InitializeComponent()
    {
      TableGroup tableGroup4 = new TableGroup();
      TableGroup tableGroup5 = new TableGroup();
      TableGroup tableGroup6 = new TableGroup();
      TableGroup tableGroup7 = new TableGroup();
      TableGroup tableGroup8 = new TableGroup();
      TableGroup tableGroup9 = new TableGroup();
      TableGroup tableGroup10 = new TableGroup();
      TableGroup tableGroup11 = new TableGroup();
      TableGroup tableGroup12 = new TableGroup();
      TableGroup tableGroup13 = new TableGroup();
      TableGroup tableGroup14 = new TableGroup();
      TableGroup tableGroup15 = new TableGroup();
      Telerik.Reporting.Drawing.StyleRule styleRule1 = new Telerik.Reporting.Drawing.StyleRule();
      Telerik.Reporting.Drawing.StyleRule styleRule2 = new Telerik.Reporting.Drawing.StyleRule();
      Telerik.Reporting.Drawing.StyleRule styleRule3 = new Telerik.Reporting.Drawing.StyleRule();
      Telerik.Reporting.Drawing.StyleRule styleRule4 = new Telerik.Reporting.Drawing.StyleRule();
      this.textBox_5  = new Telerik.Reporting.TextBox();
      this.textBox_6  = new Telerik.Reporting.TextBox();
      this.textBox_7  = new Telerik.Reporting.TextBox();
      this.textBox_8  = new Telerik.Reporting.TextBox();
      this.textBox_13 = new Telerik.Reporting.TextBox();
      this.textBox_14 = new Telerik.Reporting.TextBox();
      this.textBox_15 = new Telerik.Reporting.TextBox();
      this.textBox_16 = new Telerik.Reporting.TextBox();
      this.reportHeaderSection_0 = new Telerik.Reporting.ReportHeaderSection();
      this.textBox_0  = new Telerik.Reporting.TextBox();
      this.table_0    = new Telerik.Reporting.Table();
      this.textBox_1  = new Telerik.Reporting.TextBox();
      this.textBox_2  = new Telerik.Reporting.TextBox();
      this.textBox_3  = new Telerik.Reporting.TextBox();
      this.textBox_4  = new Telerik.Reporting.TextBox();
      this.table_1    = new Telerik.Reporting.Table();
      this.textBox_9  = new Telerik.Reporting.TextBox();
      this.textBox_10 = new Telerik.Reporting.TextBox();
      this.textBox_11 = new Telerik.Reporting.TextBox();
      this.textBox_12 = new Telerik.Reporting.TextBox();
      this.textBox_17 = new Telerik.Reporting.TextBox();
      this.detailSection_0 = new Telerik.Reporting.DetailSection();
      this.textBox_19 = new Telerik.Reporting.TextBox();
      this.textBox_18 = new Telerik.Reporting.TextBox();
      this.textBox_21 = new Telerik.Reporting.TextBox();
      this.textBox_20 = new Telerik.Reporting.TextBox();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			// 
			// textBox17
			// 
			this.textBox_5.Name = "textBox17";
			this.textBox_5.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Cm(3.7381372451782227D), Telerik.Reporting.Drawing.Unit.Cm(0.46274289488792419D));
			this.textBox_5.Style.BorderStyle.Bottom = Telerik.Reporting.Drawing.BorderType.Solid;
			this.textBox_5.Style.BorderStyle.Top = Telerik.Reporting.Drawing.BorderType.Dotted;
			this.textBox_5.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
			this.textBox_5.Style.Font.Bold = true;
			this.textBox_5.Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(8D);
			this.textBox_5.Style.Padding.Left = Telerik.Reporting.Drawing.Unit.Cm(0.10000000149011612D);
			this.textBox_5.Style.TextAlign = Telerik.Reporting.Drawing.HorizontalAlign.Left;
			this.textBox_5.Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
			this.textBox_5.Value = "Material Name";
			// 
			// textBox18
			// 
			this.textBox_6.Name = "textBox18";
			this.textBox_6.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Cm(1.25D), Telerik.Reporting.Drawing.Unit.Cm(0.46274289488792419D));
			this.textBox_6.Style.BorderStyle.Bottom = Telerik.Reporting.Drawing.BorderType.Solid;
			this.textBox_6.Style.BorderStyle.Top = Telerik.Reporting.Drawing.BorderType.Dotted;
			this.textBox_6.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
			this.textBox_6.Style.Font.Bold = true;
			this.textBox_6.Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(8D);
			this.textBox_6.Style.TextAlign = Telerik.Reporting.Drawing.HorizontalAlign.Center;
			this.textBox_6.Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
			this.textBox_6.Value = "X Dim";
			// 
			// textBox19
			// 
			this.textBox_7.Name = "textBox19";
			this.textBox_7.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Cm(1.25D), Telerik.Reporting.Drawing.Unit.Cm(0.46274289488792419D));
			this.textBox_7.Style.BorderStyle.Bottom = Telerik.Reporting.Drawing.BorderType.Solid;
			this.textBox_7.Style.BorderStyle.Top = Telerik.Reporting.Drawing.BorderType.Dotted;
			this.textBox_7.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
			this.textBox_7.Style.Font.Bold = true;
			this.textBox_7.Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(8D);
			this.textBox_7.Style.TextAlign = Telerik.Reporting.Drawing.HorizontalAlign.Center;
			this.textBox_7.Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
			this.textBox_7.StyleName = "";
			this.textBox_7.Value = "Y Dim";
			// 
			// textBox20
			// 
			this.textBox_8.Name = "textBox20";
			this.textBox_8.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Cm(1.25D), Telerik.Reporting.Drawing.Unit.Cm(0.46274289488792419D));
			this.textBox_8.Style.BorderStyle.Bottom = Telerik.Reporting.Drawing.BorderType.Solid;
			this.textBox_8.Style.BorderStyle.Top = Telerik.Reporting.Drawing.BorderType.Dotted;
			this.textBox_8.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
			this.textBox_8.Style.Font.Bold = true;
			this.textBox_8.Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(8D);
			this.textBox_8.Style.TextAlign = Telerik.Reporting.Drawing.HorizontalAlign.Center;
			this.textBox_8.Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
			this.textBox_8.Value = "Qty";
			// 
			// textBox5
			// 
			this.textBox_13.Name = "textBox5";
			this.textBox_13.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Cm(3.7388052940368652D), Telerik.Reporting.Drawing.Unit.Cm(0.46274289488792419D));
			this.textBox_13.Style.BorderStyle.Bottom = Telerik.Reporting.Drawing.BorderType.Solid;
			this.textBox_13.Style.BorderStyle.Top = Telerik.Reporting.Drawing.BorderType.Dotted;
			this.textBox_13.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
			this.textBox_13.Style.Font.Bold = true;
			this.textBox_13.Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(8D);
			this.textBox_13.Style.Padding.Left = Telerik.Reporting.Drawing.Unit.Cm(0.10000000149011612D);
			this.textBox_13.Style.TextAlign = Telerik.Reporting.Drawing.HorizontalAlign.Left;
			this.textBox_13.Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
			this.textBox_13.Value = "Part Name";
			// 
			// textBox6
			// 
			this.textBox_14.Name = "textBox6";
			this.textBox_14.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Cm(1.25D), Telerik.Reporting.Drawing.Unit.Cm(0.46274289488792419D));
			this.textBox_14.Style.BorderStyle.Bottom = Telerik.Reporting.Drawing.BorderType.Solid;
			this.textBox_14.Style.BorderStyle.Top = Telerik.Reporting.Drawing.BorderType.Dotted;
			this.textBox_14.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
			this.textBox_14.Style.Font.Bold = true;
			this.textBox_14.Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(8D);
			this.textBox_14.Style.TextAlign = Telerik.Reporting.Drawing.HorizontalAlign.Center;
			this.textBox_14.Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
			this.textBox_14.Value = "X Dim";
			// 
			// textBox7
			// 
			this.textBox_15.Name = "textBox7";
			this.textBox_15.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Cm(1.25D), Telerik.Reporting.Drawing.Unit.Cm(0.46274289488792419D));
			this.textBox_15.Style.BorderStyle.Bottom = Telerik.Reporting.Drawing.BorderType.Solid;
			this.textBox_15.Style.BorderStyle.Top = Telerik.Reporting.Drawing.BorderType.Dotted;
			this.textBox_15.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
			this.textBox_15.Style.Font.Bold = true;
			this.textBox_15.Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(8D);
			this.textBox_15.Style.TextAlign = Telerik.Reporting.Drawing.HorizontalAlign.Center;
			this.textBox_15.Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
			this.textBox_15.StyleName = "";
			this.textBox_15.Value = "Y Dim";
			// 
			// textBox8
			// 
			this.textBox_16.Name = "textBox8";
			this.textBox_16.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Cm(1.25D), Telerik.Reporting.Drawing.Unit.Cm(0.46274289488792419D));
			this.textBox_16.Style.BorderStyle.Bottom = Telerik.Reporting.Drawing.BorderType.Solid;
			this.textBox_16.Style.BorderStyle.Top = Telerik.Reporting.Drawing.BorderType.Dotted;
			this.textBox_16.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
			this.textBox_16.Style.Font.Bold = true;
			this.textBox_16.Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(8D);
			this.textBox_16.Style.TextAlign = Telerik.Reporting.Drawing.HorizontalAlign.Center;
			this.textBox_16.Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
			this.textBox_16.Value = "Qty";
			// 
			// reportHeaderSection_0
			// 
			this.reportHeaderSection_0.Height = Telerik.Reporting.Drawing.Unit.Cm(3.1300010681152344D);
			this.reportHeaderSection_0.Items.AddRange(new Telerik.Reporting.ReportItemBase[] {
            this.textBox_0,
            this.table_0,
            this.table_1,
            this.textBox_17});
			this.reportHeaderSection_0.Name = "reportHeader";
			// 
			// textBox_0
			// 
			this.textBox_0.Location = new Telerik.Reporting.Drawing.PointU(Telerik.Reporting.Drawing.Unit.Cm(0D), Telerik.Reporting.Drawing.Unit.Cm(0D));
			this.textBox_0.Name = "titleTextBox";
			this.textBox_0.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Cm(8.738137245178223D), Telerik.Reporting.Drawing.Unit.Cm(0.4999999403953552D));
			this.textBox_0.Style.Font.Bold = true;
			this.textBox_0.Style.Font.Name = "Arial";
			this.textBox_0.Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(10D);
			this.textBox_0.Style.Font.Underline = false;
			this.textBox_0.StyleName = "Title";
			this.textBox_0.Value = "Material Requirements";
			// 
			// table_0
			// 
			this.table_0.Bindings.Add(new Telerik.Reporting.Binding("DataSource", "=ReportItem.DataObject.MaterialData"));
			this.table_0.Body.Columns.Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Cm(3.7381367683410645D)));
			this.table_0.Body.Columns.Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Cm(1.2500001192092896D)));
			this.table_0.Body.Columns.Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Cm(1.2500001192092896D)));
			this.table_0.Body.Columns.Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Cm(1.25D)));
			this.table_0.Body.Columns.Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Cm(1.25D)));
			this.table_0.Body.Rows.Add(new Telerik.Reporting.TableBodyRow(Telerik.Reporting.Drawing.Unit.Cm(0.367258220911026D)));
			this.table_0.Body.SetCellContent(0, 0, this.textBox_1);
			this.table_0.Body.SetCellContent(0, 1, this.textBox_2);
			this.table_0.Body.SetCellContent(0, 4, this.textBox_3);
			this.table_0.Body.SetCellContent(0, 2, this.textBox_4);
			this.table_0.Body.SetCellContent(0, 3, this.textBox_18);
			tableGroup4.Name = "tableGroup";
			tableGroup4.ReportItem = this.textBox_5;
			tableGroup5.Name = "tableGroup1";
			tableGroup5.ReportItem = this.textBox_6;
			tableGroup6.Name = "group";
			tableGroup6.ReportItem = this.textBox_7;
			tableGroup7.Name = "group1";
			tableGroup7.ReportItem = this.textBox_19;
			tableGroup8.Name = "tableGroup2";
			tableGroup8.ReportItem = this.textBox_8;
			this.table_0.ColumnGroups.Add(tableGroup4);
			this.table_0.ColumnGroups.Add(tableGroup5);
			this.table_0.ColumnGroups.Add(tableGroup6);
			this.table_0.ColumnGroups.Add(tableGroup7);
			this.table_0.ColumnGroups.Add(tableGroup8);
			this.table_0.ColumnHeadersPrintOnEveryPage = true;
			this.table_0.Items.AddRange(new Telerik.Reporting.ReportItemBase[] {
            this.textBox_1,
            this.textBox_2,
            this.textBox_4,
            this.textBox_3,
            this.textBox_5,
            this.textBox_6,
            this.textBox_7,
            this.textBox_8,
            this.textBox_19,
            this.textBox_18});
			this.table_0.Location = new Telerik.Reporting.Drawing.PointU(Telerik.Reporting.Drawing.Unit.Cm(0D), Telerik.Reporting.Drawing.Unit.Cm(0.6000000834465027D));
			this.table_0.Name = "table1";
			tableGroup9.Groupings.Add(new Telerik.Reporting.Grouping(null));
			tableGroup9.Name = "detailTableGroup";
			this.table_0.RowGroups.Add(tableGroup9);
			this.table_0.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Cm(8.738137245178223D), Telerik.Reporting.Drawing.Unit.Cm(0.8300011157989502D));
			this.table_0.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Solid;
			this.table_0.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(1D);
			// 
			// textBox_1
			// 
			this.textBox_1.Name = "textBox13";
			this.textBox_1.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Cm(3.7381372451782227D), Telerik.Reporting.Drawing.Unit.Cm(0.367258220911026D));
			this.textBox_1.Style.BorderStyle.Bottom = Telerik.Reporting.Drawing.BorderType.Solid;
			this.textBox_1.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
			this.textBox_1.Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(8D);
			this.textBox_1.Style.Padding.Left = Telerik.Reporting.Drawing.Unit.Cm(0.10000000149011612D);
			this.textBox_1.Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
			this.textBox_1.Value = "= Fields.SheetName";
			// 
			// textBox_2
			// 
			this.textBox_2.Format = "{0:N2}";
			this.textBox_2.Name = "textBox14";
			this.textBox_2.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Cm(1.25D), Telerik.Reporting.Drawing.Unit.Cm(0.367258220911026D));
			this.textBox_2.Style.BorderStyle.Bottom = Telerik.Reporting.Drawing.BorderType.Solid;
			this.textBox_2.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
			this.textBox_2.Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(8D);
			this.textBox_2.Style.TextAlign = Telerik.Reporting.Drawing.HorizontalAlign.Center;
			this.textBox_2.Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
			this.textBox_2.Value = "= Fields.SheetLength";
			// 
			// textBox_3
			// 
			this.textBox_3.Name = "textBox15";
			this.textBox_3.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Cm(1.25D), Telerik.Reporting.Drawing.Unit.Cm(0.367258220911026D));
			this.textBox_3.Style.BorderStyle.Bottom = Telerik.Reporting.Drawing.BorderType.Solid;
			this.textBox_3.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
			this.textBox_3.Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(8D);
			this.textBox_3.Style.TextAlign = Telerik.Reporting.Drawing.HorizontalAlign.Center;
			this.textBox_3.Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
			this.textBox_3.Value = "= Fields.Quantity";
			// 
			// textBox_4
			// 
			this.textBox_4.Format = "{0:N2}";
			this.textBox_4.Name = "textBox16";
			this.textBox_4.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Cm(1.25D), Telerik.Reporting.Drawing.Unit.Cm(0.367258220911026D));
			this.textBox_4.Style.BorderStyle.Bottom = Telerik.Reporting.Drawing.BorderType.Solid;
			this.textBox_4.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
			this.textBox_4.Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(8D);
			this.textBox_4.Style.TextAlign = Telerik.Reporting.Drawing.HorizontalAlign.Center;
			this.textBox_4.Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
			this.textBox_4.StyleName = "";
			this.textBox_4.Value = "= Fields.SheetWidth";
			// 
			// table_1
			// 
			this.table_1.Bindings.Add(new Telerik.Reporting.Binding("DataSource", "=ReportItem.DataObject.PartData"));
			this.table_1.Body.Columns.Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Cm(3.7388057708740234D)));
			this.table_1.Body.Columns.Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Cm(1.2499998807907104D)));
			this.table_1.Body.Columns.Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Cm(1.249999761581421D)));
			this.table_1.Body.Columns.Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Cm(1.2500001192092896D)));
			this.table_1.Body.Columns.Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Cm(1.2500001192092896D)));
			this.table_1.Body.Rows.Add(new Telerik.Reporting.TableBodyRow(Telerik.Reporting.Drawing.Unit.Cm(0.3672582507133484D)));
			this.table_1.Body.SetCellContent(0, 0, this.textBox_9);
			this.table_1.Body.SetCellContent(0, 1, this.textBox_10);
			this.table_1.Body.SetCellContent(0, 4, this.textBox_11);
			this.table_1.Body.SetCellContent(0, 2, this.textBox_12);
			this.table_1.Body.SetCellContent(0, 3, this.textBox_20);
			tableGroup10.Name = "tableGroup";
			tableGroup10.ReportItem = this.textBox_13;
			tableGroup11.Name = "tableGroup1";
			tableGroup11.ReportItem = this.textBox_14;
			tableGroup12.Name = "group";
			tableGroup12.ReportItem = this.textBox_15;
			tableGroup13.Name = "group2";
			tableGroup13.ReportItem = this.textBox_21;
			tableGroup14.Name = "tableGroup2";
			tableGroup14.ReportItem = this.textBox_16;
			this.table_1.ColumnGroups.Add(tableGroup10);
			this.table_1.ColumnGroups.Add(tableGroup11);
			this.table_1.ColumnGroups.Add(tableGroup12);
			this.table_1.ColumnGroups.Add(tableGroup13);
			this.table_1.ColumnGroups.Add(tableGroup14);
			this.table_1.ColumnHeadersPrintOnEveryPage = true;
			this.table_1.Items.AddRange(new Telerik.Reporting.ReportItemBase[] {
            this.textBox_9,
            this.textBox_10,
            this.textBox_12,
            this.textBox_11,
            this.textBox_13,
            this.textBox_14,
            this.textBox_15,
            this.textBox_16,
            this.textBox_21,
            this.textBox_20});
			this.table_1.Location = new Telerik.Reporting.Drawing.PointU(Telerik.Reporting.Drawing.Unit.Cm(0D), Telerik.Reporting.Drawing.Unit.Cm(2.299999952316284D));
			this.table_1.Name = "table2";
			tableGroup15.Groupings.Add(new Telerik.Reporting.Grouping(null));
			tableGroup15.Name = "detailTableGroup";
			this.table_1.RowGroups.Add(tableGroup15);
			this.table_1.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Cm(8.738805770874023D), Telerik.Reporting.Drawing.Unit.Cm(0.8300011157989502D));
			this.table_1.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Solid;
			this.table_1.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(1D);
			// 
			// textBox_9
			// 
			this.textBox_9.Name = "textBox1";
			this.textBox_9.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Cm(3.7388052940368652D), Telerik.Reporting.Drawing.Unit.Cm(0.3672582507133484D));
			this.textBox_9.Style.BorderStyle.Bottom = Telerik.Reporting.Drawing.BorderType.Solid;
			this.textBox_9.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
			this.textBox_9.Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(8D);
			this.textBox_9.Style.Padding.Left = Telerik.Reporting.Drawing.Unit.Cm(0.10000000149011612D);
			this.textBox_9.Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
			this.textBox_9.Value = "= Fields.PartName";
			// 
			// textBox_10
			// 
			this.textBox_10.Format = "{0:N2}";
			this.textBox_10.Name = "textBox2";
			this.textBox_10.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Cm(1.25D), Telerik.Reporting.Drawing.Unit.Cm(0.3672582507133484D));
			this.textBox_10.Style.BorderStyle.Bottom = Telerik.Reporting.Drawing.BorderType.Solid;
			this.textBox_10.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
			this.textBox_10.Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(8D);
			this.textBox_10.Style.TextAlign = Telerik.Reporting.Drawing.HorizontalAlign.Center;
			this.textBox_10.Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
			this.textBox_10.Value = "= Fields.XDim";
			// 
			// textBox_11
			// 
			this.textBox_11.Name = "textBox3";
			this.textBox_11.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Cm(1.25D), Telerik.Reporting.Drawing.Unit.Cm(0.3672582507133484D));
			this.textBox_11.Style.BorderStyle.Bottom = Telerik.Reporting.Drawing.BorderType.Solid;
			this.textBox_11.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
			this.textBox_11.Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(8D);
			this.textBox_11.Style.TextAlign = Telerik.Reporting.Drawing.HorizontalAlign.Center;
			this.textBox_11.Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
			this.textBox_11.Value = "= Fields.QtyProduced";
			// 
			// textBox_12
			// 
			this.textBox_12.Format = "{0:N2}";
			this.textBox_12.Name = "textBox4";
			this.textBox_12.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Cm(1.25D), Telerik.Reporting.Drawing.Unit.Cm(0.3672582507133484D));
			this.textBox_12.Style.BorderStyle.Bottom = Telerik.Reporting.Drawing.BorderType.Solid;
			this.textBox_12.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
			this.textBox_12.Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(8D);
			this.textBox_12.Style.TextAlign = Telerik.Reporting.Drawing.HorizontalAlign.Center;
			this.textBox_12.Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
			this.textBox_12.StyleName = "";
			this.textBox_12.Value = "= Fields.YDim";
			// 
			// textBox_17
			// 
			this.textBox_17.Location = new Telerik.Reporting.Drawing.PointU(Telerik.Reporting.Drawing.Unit.Cm(0D), Telerik.Reporting.Drawing.Unit.Cm(1.6999999284744263D));
			this.textBox_17.Name = "textBox9";
			this.textBox_17.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Cm(8.738137245178223D), Telerik.Reporting.Drawing.Unit.Cm(0.4999999403953552D));
			this.textBox_17.Style.Font.Bold = true;
			this.textBox_17.Style.Font.Name = "Arial";
			this.textBox_17.Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(10D);
			this.textBox_17.Style.Font.Underline = false;
			this.textBox_17.StyleName = "Title";
			this.textBox_17.Value = "Parts";
			// 
			// detailSection_0
			// 
			this.detailSection_0.Height = Telerik.Reporting.Drawing.Unit.Cm(0.13229165971279144D);
			this.detailSection_0.Name = "detail";
			this.detailSection_0.Style.Visible = false;
			// 
			// textBox_19
			// 
			this.textBox_19.Name = "textBox10";
			this.textBox_19.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Cm(1.2499998807907104D), Telerik.Reporting.Drawing.Unit.Cm(0.46274289488792419D));
			this.textBox_19.Style.BorderStyle.Bottom = Telerik.Reporting.Drawing.BorderType.Solid;
			this.textBox_19.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
			this.textBox_19.Style.Font.Bold = true;
			this.textBox_19.Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(8D);
			this.textBox_19.Style.TextAlign = Telerik.Reporting.Drawing.HorizontalAlign.Center;
			this.textBox_19.Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
			this.textBox_19.StyleName = "";
			this.textBox_19.Value = "Area";
			// 
			// textBox_18
			// 
			this.textBox_18.Name = "textBox11";
			this.textBox_18.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Cm(1.2499998807907104D), Telerik.Reporting.Drawing.Unit.Cm(0.367258220911026D));
			this.textBox_18.Style.BorderStyle.Bottom = Telerik.Reporting.Drawing.BorderType.Solid;
			this.textBox_18.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
			this.textBox_18.Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(8D);
			this.textBox_18.Style.TextAlign = Telerik.Reporting.Drawing.HorizontalAlign.Center;
			this.textBox_18.Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
			this.textBox_18.StyleName = "";
			this.textBox_18.Value = "= Fields.SheetArea";
			// 
			// textBox_21
			// 
			this.textBox_21.Name = "textBox12";
			this.textBox_21.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Cm(1.2499998807907104D), Telerik.Reporting.Drawing.Unit.Cm(0.46274289488792419D));
			this.textBox_21.Style.BorderStyle.Bottom = Telerik.Reporting.Drawing.BorderType.Solid;
			this.textBox_21.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
			this.textBox_21.Style.Font.Bold = true;
			this.textBox_21.Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(8D);
			this.textBox_21.Style.TextAlign = Telerik.Reporting.Drawing.HorizontalAlign.Center;
			this.textBox_21.Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
			this.textBox_21.StyleName = "";
			this.textBox_21.Value = "Area";
			// 
			// textBox_20
			// 
			this.textBox_20.Name = "textBox21";
			this.textBox_20.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Cm(1.2499998807907104D), Telerik.Reporting.Drawing.Unit.Cm(0.3672582507133484D));
			this.textBox_20.Style.BorderStyle.Bottom = Telerik.Reporting.Drawing.BorderType.Solid;
			this.textBox_20.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
			this.textBox_20.Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(8D);
			this.textBox_20.Style.TextAlign = Telerik.Reporting.Drawing.HorizontalAlign.Center;
			this.textBox_20.Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
			this.textBox_20.StyleName = "";
			this.textBox_20.Value = "= Fields.PartArea";
			// 
			// MaterialSummaryReport
			// 
			this.Bindings.Add(new Telerik.Reporting.Binding("DataSource", "=ReportItem.Parent.DataObject"));
			this.Items.AddRange(new Telerik.Reporting.ReportItemBase[] {
            this.reportHeaderSection_0,
            this.detailSection_0});
			this.Name = "SummaryMaterialReport";
			this.PageSettings.BorderStyle.Right = Telerik.Reporting.Drawing.BorderType.Dotted;
			this.PageSettings.ColumnCount = 1;
			this.PageSettings.ColumnSpacing = Telerik.Reporting.Drawing.Unit.Cm(0.30000001192092896D);
			this.PageSettings.Landscape = false;
			this.PageSettings.Margins = new Telerik.Reporting.Drawing.MarginsU(Telerik.Reporting.Drawing.Unit.Mm(20D), Telerik.Reporting.Drawing.Unit.Mm(20D), Telerik.Reporting.Drawing.Unit.Mm(20D), Telerik.Reporting.Drawing.Unit.Mm(20D));
			this.PageSettings.PaperKind = System.Drawing.Printing.PaperKind.A4;
			this.Style.BackgroundColor = System.Drawing.Color.White;
			styleRule1.Selectors.AddRange(new Telerik.Reporting.Drawing.ISelector[] {
            new Telerik.Reporting.Drawing.StyleSelector("Title")});
			styleRule1.Style.Color = System.Drawing.Color.Black;
			styleRule1.Style.Font.Bold = true;
			styleRule1.Style.Font.Italic = false;
			styleRule1.Style.Font.Name = "Tahoma";
			styleRule1.Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(18D);
			styleRule1.Style.Font.Strikeout = false;
			styleRule1.Style.Font.Underline = false;
			styleRule2.Selectors.AddRange(new Telerik.Reporting.Drawing.ISelector[] {
            new Telerik.Reporting.Drawing.StyleSelector("Caption")});
			styleRule2.Style.Color = System.Drawing.Color.Black;
			styleRule2.Style.Font.Name = "Tahoma";
			styleRule2.Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(10D);
			styleRule2.Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
			styleRule3.Selectors.AddRange(new Telerik.Reporting.Drawing.ISelector[] {
            new Telerik.Reporting.Drawing.StyleSelector("Data")});
			styleRule3.Style.Font.Name = "Tahoma";
			styleRule3.Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(9D);
			styleRule3.Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
			styleRule4.Selectors.AddRange(new Telerik.Reporting.Drawing.ISelector[] {
            new Telerik.Reporting.Drawing.StyleSelector("PageInfo")});
			styleRule4.Style.Font.Name = "Tahoma";
			styleRule4.Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(8D);
			styleRule4.Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
			this.StyleSheet.AddRange(new Telerik.Reporting.Drawing.StyleRule[] {
            styleRule1,
            styleRule2,
            styleRule3,
            styleRule4});
			this.Width = Telerik.Reporting.Drawing.Unit.Cm(8.905526161193848D);
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();

    }
    #endregion
  }
}
