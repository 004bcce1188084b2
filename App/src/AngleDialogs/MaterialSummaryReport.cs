/*
 * Lays out a one-column A4 material report whose data source is bound to its parent item's
 * DataObject, so it renders inside another report. Everything visible sits in the report header: a
 * material table over DataObject.MaterialData, a Parts heading, then a parts table over
 * DataObject.PartData. The detail section is hidden.
 */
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
	/// Field numbers do not follow column order: the Area cells (textBox10, textBox11 and their
	/// parts-table twins) are fourth in each table. Columns come from SetCellContent indexes and
	/// ColumnGroups order.
	/// </summary>
	private TextBox textBox17;
	private TextBox textBox18;
	private TextBox textBox19;
	private TextBox textBox20;
	private TextBox textBox5;
	private TextBox textBox6;
	private TextBox textBox7;
	private TextBox textBox8;
	private ReportHeaderSection reportHeader;
	private TextBox titleTextBox;
	/// <summary>
	/// Prints one row per MaterialData item and repeats its column headers on every page.
	/// </summary>
	private Table table1;
	private TextBox textBox13;
	private TextBox textBox14;
	private TextBox textBox15;
	private TextBox textBox16;
	private Table table2;
	private TextBox textBox1;
	private TextBox textBox2;
	private TextBox textBox3;
	private TextBox textBox4;
	private TextBox textBox9;
	/// <summary>
	/// Hidden and near zero height, so the report's own rows add nothing and all rows come from the
	/// two tables.
	/// </summary>
	private DetailSection detail;
	private TextBox textBox10;
	private TextBox textBox11;
	private TextBox textBox12;
	private TextBox textBox21;

    /// <summary>
    /// InitializeComponent builds every item, binding and style rule, and without it the report is
    /// empty.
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
      this.textBox17  = new Telerik.Reporting.TextBox();
      this.textBox18  = new Telerik.Reporting.TextBox();
      this.textBox19  = new Telerik.Reporting.TextBox();
      this.textBox20  = new Telerik.Reporting.TextBox();
      this.textBox5 = new Telerik.Reporting.TextBox();
      this.textBox6 = new Telerik.Reporting.TextBox();
      this.textBox7 = new Telerik.Reporting.TextBox();
      this.textBox8 = new Telerik.Reporting.TextBox();
      this.reportHeader = new Telerik.Reporting.ReportHeaderSection();
      this.titleTextBox  = new Telerik.Reporting.TextBox();
      this.table1    = new Telerik.Reporting.Table();
      this.textBox13  = new Telerik.Reporting.TextBox();
      this.textBox14  = new Telerik.Reporting.TextBox();
      this.textBox15  = new Telerik.Reporting.TextBox();
      this.textBox16  = new Telerik.Reporting.TextBox();
      this.table2    = new Telerik.Reporting.Table();
      this.textBox1  = new Telerik.Reporting.TextBox();
      this.textBox2 = new Telerik.Reporting.TextBox();
      this.textBox3 = new Telerik.Reporting.TextBox();
      this.textBox4 = new Telerik.Reporting.TextBox();
      this.textBox9 = new Telerik.Reporting.TextBox();
      this.detail = new Telerik.Reporting.DetailSection();
      this.textBox10 = new Telerik.Reporting.TextBox();
      this.textBox11 = new Telerik.Reporting.TextBox();
      this.textBox12 = new Telerik.Reporting.TextBox();
      this.textBox21 = new Telerik.Reporting.TextBox();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			// 
			// textBox17
			// 
			this.textBox17.Name = "textBox17";
			this.textBox17.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Cm(3.7381372451782227D), Telerik.Reporting.Drawing.Unit.Cm(0.46274289488792419D));
			this.textBox17.Style.BorderStyle.Bottom = Telerik.Reporting.Drawing.BorderType.Solid;
			this.textBox17.Style.BorderStyle.Top = Telerik.Reporting.Drawing.BorderType.Dotted;
			this.textBox17.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
			this.textBox17.Style.Font.Bold = true;
			this.textBox17.Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(8D);
			this.textBox17.Style.Padding.Left = Telerik.Reporting.Drawing.Unit.Cm(0.10000000149011612D);
			this.textBox17.Style.TextAlign = Telerik.Reporting.Drawing.HorizontalAlign.Left;
			this.textBox17.Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
			this.textBox17.Value = "Material Name";
			// 
			// textBox18
			// 
			this.textBox18.Name = "textBox18";
			this.textBox18.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Cm(1.25D), Telerik.Reporting.Drawing.Unit.Cm(0.46274289488792419D));
			this.textBox18.Style.BorderStyle.Bottom = Telerik.Reporting.Drawing.BorderType.Solid;
			this.textBox18.Style.BorderStyle.Top = Telerik.Reporting.Drawing.BorderType.Dotted;
			this.textBox18.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
			this.textBox18.Style.Font.Bold = true;
			this.textBox18.Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(8D);
			this.textBox18.Style.TextAlign = Telerik.Reporting.Drawing.HorizontalAlign.Center;
			this.textBox18.Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
			this.textBox18.Value = "X Dim";
			// 
			// textBox19
			// 
			this.textBox19.Name = "textBox19";
			this.textBox19.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Cm(1.25D), Telerik.Reporting.Drawing.Unit.Cm(0.46274289488792419D));
			this.textBox19.Style.BorderStyle.Bottom = Telerik.Reporting.Drawing.BorderType.Solid;
			this.textBox19.Style.BorderStyle.Top = Telerik.Reporting.Drawing.BorderType.Dotted;
			this.textBox19.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
			this.textBox19.Style.Font.Bold = true;
			this.textBox19.Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(8D);
			this.textBox19.Style.TextAlign = Telerik.Reporting.Drawing.HorizontalAlign.Center;
			this.textBox19.Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
			this.textBox19.StyleName = "";
			this.textBox19.Value = "Y Dim";
			// 
			// textBox20
			// 
			this.textBox20.Name = "textBox20";
			this.textBox20.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Cm(1.25D), Telerik.Reporting.Drawing.Unit.Cm(0.46274289488792419D));
			this.textBox20.Style.BorderStyle.Bottom = Telerik.Reporting.Drawing.BorderType.Solid;
			this.textBox20.Style.BorderStyle.Top = Telerik.Reporting.Drawing.BorderType.Dotted;
			this.textBox20.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
			this.textBox20.Style.Font.Bold = true;
			this.textBox20.Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(8D);
			this.textBox20.Style.TextAlign = Telerik.Reporting.Drawing.HorizontalAlign.Center;
			this.textBox20.Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
			this.textBox20.Value = "Qty";
			// 
			// textBox5
			// 
			this.textBox5.Name = "textBox5";
			this.textBox5.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Cm(3.7388052940368652D), Telerik.Reporting.Drawing.Unit.Cm(0.46274289488792419D));
			this.textBox5.Style.BorderStyle.Bottom = Telerik.Reporting.Drawing.BorderType.Solid;
			this.textBox5.Style.BorderStyle.Top = Telerik.Reporting.Drawing.BorderType.Dotted;
			this.textBox5.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
			this.textBox5.Style.Font.Bold = true;
			this.textBox5.Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(8D);
			this.textBox5.Style.Padding.Left = Telerik.Reporting.Drawing.Unit.Cm(0.10000000149011612D);
			this.textBox5.Style.TextAlign = Telerik.Reporting.Drawing.HorizontalAlign.Left;
			this.textBox5.Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
			this.textBox5.Value = "Part Name";
			// 
			// textBox6
			// 
			this.textBox6.Name = "textBox6";
			this.textBox6.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Cm(1.25D), Telerik.Reporting.Drawing.Unit.Cm(0.46274289488792419D));
			this.textBox6.Style.BorderStyle.Bottom = Telerik.Reporting.Drawing.BorderType.Solid;
			this.textBox6.Style.BorderStyle.Top = Telerik.Reporting.Drawing.BorderType.Dotted;
			this.textBox6.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
			this.textBox6.Style.Font.Bold = true;
			this.textBox6.Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(8D);
			this.textBox6.Style.TextAlign = Telerik.Reporting.Drawing.HorizontalAlign.Center;
			this.textBox6.Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
			this.textBox6.Value = "X Dim";
			// 
			// textBox7
			// 
			this.textBox7.Name = "textBox7";
			this.textBox7.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Cm(1.25D), Telerik.Reporting.Drawing.Unit.Cm(0.46274289488792419D));
			this.textBox7.Style.BorderStyle.Bottom = Telerik.Reporting.Drawing.BorderType.Solid;
			this.textBox7.Style.BorderStyle.Top = Telerik.Reporting.Drawing.BorderType.Dotted;
			this.textBox7.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
			this.textBox7.Style.Font.Bold = true;
			this.textBox7.Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(8D);
			this.textBox7.Style.TextAlign = Telerik.Reporting.Drawing.HorizontalAlign.Center;
			this.textBox7.Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
			this.textBox7.StyleName = "";
			this.textBox7.Value = "Y Dim";
			// 
			// textBox8
			// 
			this.textBox8.Name = "textBox8";
			this.textBox8.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Cm(1.25D), Telerik.Reporting.Drawing.Unit.Cm(0.46274289488792419D));
			this.textBox8.Style.BorderStyle.Bottom = Telerik.Reporting.Drawing.BorderType.Solid;
			this.textBox8.Style.BorderStyle.Top = Telerik.Reporting.Drawing.BorderType.Dotted;
			this.textBox8.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
			this.textBox8.Style.Font.Bold = true;
			this.textBox8.Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(8D);
			this.textBox8.Style.TextAlign = Telerik.Reporting.Drawing.HorizontalAlign.Center;
			this.textBox8.Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
			this.textBox8.Value = "Qty";
			// 
			// reportHeader
			// 
			this.reportHeader.Height = Telerik.Reporting.Drawing.Unit.Cm(3.1300010681152344D);
			this.reportHeader.Items.AddRange(new Telerik.Reporting.ReportItemBase[] {
            this.titleTextBox,
            this.table1,
            this.table2,
            this.textBox9});
			this.reportHeader.Name = "reportHeader";
			// 
			// titleTextBox
			// 
			this.titleTextBox.Location = new Telerik.Reporting.Drawing.PointU(Telerik.Reporting.Drawing.Unit.Cm(0D), Telerik.Reporting.Drawing.Unit.Cm(0D));
			this.titleTextBox.Name = "titleTextBox";
			this.titleTextBox.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Cm(8.738137245178223D), Telerik.Reporting.Drawing.Unit.Cm(0.4999999403953552D));
			this.titleTextBox.Style.Font.Bold = true;
			this.titleTextBox.Style.Font.Name = "Arial";
			this.titleTextBox.Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(10D);
			this.titleTextBox.Style.Font.Underline = false;
			this.titleTextBox.StyleName = "Title";
			this.titleTextBox.Value = "Material Requirements";
			// 
			// table1
			// 
			this.table1.Bindings.Add(new Telerik.Reporting.Binding("DataSource", "=ReportItem.DataObject.MaterialData"));
			this.table1.Body.Columns.Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Cm(3.7381367683410645D)));
			this.table1.Body.Columns.Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Cm(1.2500001192092896D)));
			this.table1.Body.Columns.Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Cm(1.2500001192092896D)));
			this.table1.Body.Columns.Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Cm(1.25D)));
			this.table1.Body.Columns.Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Cm(1.25D)));
			this.table1.Body.Rows.Add(new Telerik.Reporting.TableBodyRow(Telerik.Reporting.Drawing.Unit.Cm(0.367258220911026D)));
			this.table1.Body.SetCellContent(0, 0, this.textBox13);
			this.table1.Body.SetCellContent(0, 1, this.textBox14);
			this.table1.Body.SetCellContent(0, 4, this.textBox15);
			this.table1.Body.SetCellContent(0, 2, this.textBox16);
			this.table1.Body.SetCellContent(0, 3, this.textBox11);
			tableGroup4.Name = "tableGroup";
			tableGroup4.ReportItem = this.textBox17;
			tableGroup5.Name = "tableGroup1";
			tableGroup5.ReportItem = this.textBox18;
			tableGroup6.Name = "group";
			tableGroup6.ReportItem = this.textBox19;
			tableGroup7.Name = "group1";
			tableGroup7.ReportItem = this.textBox10;
			tableGroup8.Name = "tableGroup2";
			tableGroup8.ReportItem = this.textBox20;
			this.table1.ColumnGroups.Add(tableGroup4);
			this.table1.ColumnGroups.Add(tableGroup5);
			this.table1.ColumnGroups.Add(tableGroup6);
			this.table1.ColumnGroups.Add(tableGroup7);
			this.table1.ColumnGroups.Add(tableGroup8);
			this.table1.ColumnHeadersPrintOnEveryPage = true;
			this.table1.Items.AddRange(new Telerik.Reporting.ReportItemBase[] {
            this.textBox13,
            this.textBox14,
            this.textBox16,
            this.textBox15,
            this.textBox17,
            this.textBox18,
            this.textBox19,
            this.textBox20,
            this.textBox10,
            this.textBox11});
			this.table1.Location = new Telerik.Reporting.Drawing.PointU(Telerik.Reporting.Drawing.Unit.Cm(0D), Telerik.Reporting.Drawing.Unit.Cm(0.6000000834465027D));
			this.table1.Name = "table1";
			tableGroup9.Groupings.Add(new Telerik.Reporting.Grouping(null));
			tableGroup9.Name = "detailTableGroup";
			this.table1.RowGroups.Add(tableGroup9);
			this.table1.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Cm(8.738137245178223D), Telerik.Reporting.Drawing.Unit.Cm(0.8300011157989502D));
			this.table1.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Solid;
			this.table1.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(1D);
			// 
			// textBox13
			// 
			this.textBox13.Name = "textBox13";
			this.textBox13.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Cm(3.7381372451782227D), Telerik.Reporting.Drawing.Unit.Cm(0.367258220911026D));
			this.textBox13.Style.BorderStyle.Bottom = Telerik.Reporting.Drawing.BorderType.Solid;
			this.textBox13.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
			this.textBox13.Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(8D);
			this.textBox13.Style.Padding.Left = Telerik.Reporting.Drawing.Unit.Cm(0.10000000149011612D);
			this.textBox13.Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
			this.textBox13.Value = "= Fields.SheetName";
			// 
			// textBox14
			// 
			this.textBox14.Format = "{0:N2}";
			this.textBox14.Name = "textBox14";
			this.textBox14.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Cm(1.25D), Telerik.Reporting.Drawing.Unit.Cm(0.367258220911026D));
			this.textBox14.Style.BorderStyle.Bottom = Telerik.Reporting.Drawing.BorderType.Solid;
			this.textBox14.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
			this.textBox14.Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(8D);
			this.textBox14.Style.TextAlign = Telerik.Reporting.Drawing.HorizontalAlign.Center;
			this.textBox14.Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
			this.textBox14.Value = "= Fields.SheetLength";
			// 
			// textBox15
			// 
			this.textBox15.Name = "textBox15";
			this.textBox15.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Cm(1.25D), Telerik.Reporting.Drawing.Unit.Cm(0.367258220911026D));
			this.textBox15.Style.BorderStyle.Bottom = Telerik.Reporting.Drawing.BorderType.Solid;
			this.textBox15.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
			this.textBox15.Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(8D);
			this.textBox15.Style.TextAlign = Telerik.Reporting.Drawing.HorizontalAlign.Center;
			this.textBox15.Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
			this.textBox15.Value = "= Fields.Quantity";
			// 
			// textBox16
			// 
			this.textBox16.Format = "{0:N2}";
			this.textBox16.Name = "textBox16";
			this.textBox16.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Cm(1.25D), Telerik.Reporting.Drawing.Unit.Cm(0.367258220911026D));
			this.textBox16.Style.BorderStyle.Bottom = Telerik.Reporting.Drawing.BorderType.Solid;
			this.textBox16.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
			this.textBox16.Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(8D);
			this.textBox16.Style.TextAlign = Telerik.Reporting.Drawing.HorizontalAlign.Center;
			this.textBox16.Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
			this.textBox16.StyleName = "";
			this.textBox16.Value = "= Fields.SheetWidth";
			// 
			// table2
			// 
			this.table2.Bindings.Add(new Telerik.Reporting.Binding("DataSource", "=ReportItem.DataObject.PartData"));
			this.table2.Body.Columns.Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Cm(3.7388057708740234D)));
			this.table2.Body.Columns.Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Cm(1.2499998807907104D)));
			this.table2.Body.Columns.Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Cm(1.249999761581421D)));
			this.table2.Body.Columns.Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Cm(1.2500001192092896D)));
			this.table2.Body.Columns.Add(new Telerik.Reporting.TableBodyColumn(Telerik.Reporting.Drawing.Unit.Cm(1.2500001192092896D)));
			this.table2.Body.Rows.Add(new Telerik.Reporting.TableBodyRow(Telerik.Reporting.Drawing.Unit.Cm(0.3672582507133484D)));
			this.table2.Body.SetCellContent(0, 0, this.textBox1);
			this.table2.Body.SetCellContent(0, 1, this.textBox2);
			this.table2.Body.SetCellContent(0, 4, this.textBox3);
			this.table2.Body.SetCellContent(0, 2, this.textBox4);
			this.table2.Body.SetCellContent(0, 3, this.textBox21);
			tableGroup10.Name = "tableGroup";
			tableGroup10.ReportItem = this.textBox5;
			tableGroup11.Name = "tableGroup1";
			tableGroup11.ReportItem = this.textBox6;
			tableGroup12.Name = "group";
			tableGroup12.ReportItem = this.textBox7;
			tableGroup13.Name = "group2";
			tableGroup13.ReportItem = this.textBox12;
			tableGroup14.Name = "tableGroup2";
			tableGroup14.ReportItem = this.textBox8;
			this.table2.ColumnGroups.Add(tableGroup10);
			this.table2.ColumnGroups.Add(tableGroup11);
			this.table2.ColumnGroups.Add(tableGroup12);
			this.table2.ColumnGroups.Add(tableGroup13);
			this.table2.ColumnGroups.Add(tableGroup14);
			this.table2.ColumnHeadersPrintOnEveryPage = true;
			this.table2.Items.AddRange(new Telerik.Reporting.ReportItemBase[] {
            this.textBox1,
            this.textBox2,
            this.textBox4,
            this.textBox3,
            this.textBox5,
            this.textBox6,
            this.textBox7,
            this.textBox8,
            this.textBox12,
            this.textBox21});
			this.table2.Location = new Telerik.Reporting.Drawing.PointU(Telerik.Reporting.Drawing.Unit.Cm(0D), Telerik.Reporting.Drawing.Unit.Cm(2.299999952316284D));
			this.table2.Name = "table2";
			tableGroup15.Groupings.Add(new Telerik.Reporting.Grouping(null));
			tableGroup15.Name = "detailTableGroup";
			this.table2.RowGroups.Add(tableGroup15);
			this.table2.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Cm(8.738805770874023D), Telerik.Reporting.Drawing.Unit.Cm(0.8300011157989502D));
			this.table2.Style.BorderStyle.Default = Telerik.Reporting.Drawing.BorderType.Solid;
			this.table2.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(1D);
			// 
			// textBox1
			// 
			this.textBox1.Name = "textBox1";
			this.textBox1.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Cm(3.7388052940368652D), Telerik.Reporting.Drawing.Unit.Cm(0.3672582507133484D));
			this.textBox1.Style.BorderStyle.Bottom = Telerik.Reporting.Drawing.BorderType.Solid;
			this.textBox1.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
			this.textBox1.Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(8D);
			this.textBox1.Style.Padding.Left = Telerik.Reporting.Drawing.Unit.Cm(0.10000000149011612D);
			this.textBox1.Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
			this.textBox1.Value = "= Fields.PartName";
			// 
			// textBox2
			// 
			this.textBox2.Format = "{0:N2}";
			this.textBox2.Name = "textBox2";
			this.textBox2.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Cm(1.25D), Telerik.Reporting.Drawing.Unit.Cm(0.3672582507133484D));
			this.textBox2.Style.BorderStyle.Bottom = Telerik.Reporting.Drawing.BorderType.Solid;
			this.textBox2.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
			this.textBox2.Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(8D);
			this.textBox2.Style.TextAlign = Telerik.Reporting.Drawing.HorizontalAlign.Center;
			this.textBox2.Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
			this.textBox2.Value = "= Fields.XDim";
			// 
			// textBox3
			// 
			this.textBox3.Name = "textBox3";
			this.textBox3.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Cm(1.25D), Telerik.Reporting.Drawing.Unit.Cm(0.3672582507133484D));
			this.textBox3.Style.BorderStyle.Bottom = Telerik.Reporting.Drawing.BorderType.Solid;
			this.textBox3.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
			this.textBox3.Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(8D);
			this.textBox3.Style.TextAlign = Telerik.Reporting.Drawing.HorizontalAlign.Center;
			this.textBox3.Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
			this.textBox3.Value = "= Fields.QtyProduced";
			// 
			// textBox4
			// 
			this.textBox4.Format = "{0:N2}";
			this.textBox4.Name = "textBox4";
			this.textBox4.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Cm(1.25D), Telerik.Reporting.Drawing.Unit.Cm(0.3672582507133484D));
			this.textBox4.Style.BorderStyle.Bottom = Telerik.Reporting.Drawing.BorderType.Solid;
			this.textBox4.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
			this.textBox4.Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(8D);
			this.textBox4.Style.TextAlign = Telerik.Reporting.Drawing.HorizontalAlign.Center;
			this.textBox4.Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
			this.textBox4.StyleName = "";
			this.textBox4.Value = "= Fields.YDim";
			// 
			// textBox9
			// 
			this.textBox9.Location = new Telerik.Reporting.Drawing.PointU(Telerik.Reporting.Drawing.Unit.Cm(0D), Telerik.Reporting.Drawing.Unit.Cm(1.6999999284744263D));
			this.textBox9.Name = "textBox9";
			this.textBox9.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Cm(8.738137245178223D), Telerik.Reporting.Drawing.Unit.Cm(0.4999999403953552D));
			this.textBox9.Style.Font.Bold = true;
			this.textBox9.Style.Font.Name = "Arial";
			this.textBox9.Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(10D);
			this.textBox9.Style.Font.Underline = false;
			this.textBox9.StyleName = "Title";
			this.textBox9.Value = "Parts";
			// 
			// detail
			// 
			this.detail.Height = Telerik.Reporting.Drawing.Unit.Cm(0.13229165971279144D);
			this.detail.Name = "detail";
			this.detail.Style.Visible = false;
			// 
			// textBox10
			// 
			this.textBox10.Name = "textBox10";
			this.textBox10.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Cm(1.2499998807907104D), Telerik.Reporting.Drawing.Unit.Cm(0.46274289488792419D));
			this.textBox10.Style.BorderStyle.Bottom = Telerik.Reporting.Drawing.BorderType.Solid;
			this.textBox10.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
			this.textBox10.Style.Font.Bold = true;
			this.textBox10.Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(8D);
			this.textBox10.Style.TextAlign = Telerik.Reporting.Drawing.HorizontalAlign.Center;
			this.textBox10.Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
			this.textBox10.StyleName = "";
			this.textBox10.Value = "Area";
			// 
			// textBox11
			// 
			this.textBox11.Name = "textBox11";
			this.textBox11.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Cm(1.2499998807907104D), Telerik.Reporting.Drawing.Unit.Cm(0.367258220911026D));
			this.textBox11.Style.BorderStyle.Bottom = Telerik.Reporting.Drawing.BorderType.Solid;
			this.textBox11.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
			this.textBox11.Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(8D);
			this.textBox11.Style.TextAlign = Telerik.Reporting.Drawing.HorizontalAlign.Center;
			this.textBox11.Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
			this.textBox11.StyleName = "";
			this.textBox11.Value = "= Fields.SheetArea";
			// 
			// textBox12
			// 
			this.textBox12.Name = "textBox12";
			this.textBox12.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Cm(1.2499998807907104D), Telerik.Reporting.Drawing.Unit.Cm(0.46274289488792419D));
			this.textBox12.Style.BorderStyle.Bottom = Telerik.Reporting.Drawing.BorderType.Solid;
			this.textBox12.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
			this.textBox12.Style.Font.Bold = true;
			this.textBox12.Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(8D);
			this.textBox12.Style.TextAlign = Telerik.Reporting.Drawing.HorizontalAlign.Center;
			this.textBox12.Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
			this.textBox12.StyleName = "";
			this.textBox12.Value = "Area";
			// 
			// textBox21
			// 
			this.textBox21.Name = "textBox21";
			this.textBox21.Size = new Telerik.Reporting.Drawing.SizeU(Telerik.Reporting.Drawing.Unit.Cm(1.2499998807907104D), Telerik.Reporting.Drawing.Unit.Cm(0.3672582507133484D));
			this.textBox21.Style.BorderStyle.Bottom = Telerik.Reporting.Drawing.BorderType.Solid;
			this.textBox21.Style.BorderWidth.Default = Telerik.Reporting.Drawing.Unit.Point(0.5D);
			this.textBox21.Style.Font.Size = Telerik.Reporting.Drawing.Unit.Point(8D);
			this.textBox21.Style.TextAlign = Telerik.Reporting.Drawing.HorizontalAlign.Center;
			this.textBox21.Style.VerticalAlign = Telerik.Reporting.Drawing.VerticalAlign.Middle;
			this.textBox21.StyleName = "";
			this.textBox21.Value = "= Fields.PartArea";
			// 
			// MaterialSummaryReport
			// 
			this.Bindings.Add(new Telerik.Reporting.Binding("DataSource", "=ReportItem.Parent.DataObject"));
			this.Items.AddRange(new Telerik.Reporting.ReportItemBase[] {
            this.reportHeader,
            this.detail});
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
