/*
 * Dialog for typing standard part dimensions into one grid per shape type, with the type chosen
 * from a list on the left. The constructor registers three importers (rectangle, circle, ring)
 * with their dimension columns. On load, each importer's grid gets a name column, those dimension
 * columns and a quantity column, and is placed in the data group box. Choosing a list item shows
 * only the grid whose importer name equals the item text. CollectImportedGeometry gathers the
 * geometry built by every importer.
 */
using AtlasManaged;
using AngleSelection;
using Resources;
using System;

using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using Point = System.Drawing.Point;
using System.Windows.Forms;
using Telerik.WinControls.UI;
using Telerik.WinControls.UI.Data;

namespace DxfConversion
{
	internal sealed class CSVAndDirectEntry : RadForm
	{


		#region 字段

		private System.ComponentModel.IContainer components;
		private List<GridGeometryImporter> dataModles = new List<GridGeometryImporter>();

		private Panel panel1;
		private RadButton radButtonCancel;
		private RadButton radButtonImport;
		private Panel panel2;
		private RadGroupBox radGroupBoxGrids;
		private RadGroupBox radGroupBox1;
		private RadListControl radListControlPartType;

		#endregion

		#region Constructor

		public CSVAndDirectEntry()
		{
			InitializeComponent();
			// These names must equal the list item texts set in InitializeComponent, since the
			// selection handler matches on text.
			dataModles.Add(new GridGeometryImporter("矩形", new List<string>() { "X 尺寸", "Y 尺寸" }));
			dataModles.Add(new GridGeometryImporter("圆形", new List<string>() { "半径" }));
			dataModles.Add(new GridGeometryImporter("环形", new List<string>() { "外半径", "内半径" }));
		}

		#endregion


		#region 界面事件

		private void radButtonImport_Click(object sender, EventArgs e)
		{
			base.DialogResult = DialogResult.OK;
			Close();
		}

		private void radButtonCancel_Click(object sender, EventArgs e)
		{
			base.DialogResult = DialogResult.Cancel;
			Close();
		}

		#endregion


		#region 方法

		public List<ImportedGeometryInfo> CollectImportedGeometry()
		{
			List<ImportedGeometryInfo> l = new List<ImportedGeometryInfo>();
			foreach (GridGeometryImporter m in dataModles)
			{
				// Results come in importer order: rectangles, then circles, then rings.
				l.AddRange(m.BuildGeometries());
			}
			return l;
		}

		#endregion

		private void CSVAndDirectEntry_Load(object sender, EventArgs e)
		{
			foreach (GridGeometryImporter item in dataModles)
			{
				RadGridView m = item.Grid;
				GridViewDataColumn name = new GridViewTextBoxColumn("Name");
				name.Width = 1000;
				m.Columns.Add(name);
				GridViewDecimalColumn w;
				foreach (string item2 in item.Columns)
				{
					var dec = new GridViewDecimalColumn(item2);
					dec.DecimalPlaces = 5;
					dec.Minimum = 0;
					dec.ShowUpDownButtons = false;
					dec.Width = 1000;
					m.Columns.Add(dec);
				}
				w = new GridViewDecimalColumn("Quantity");
				w.Width = 1000;
				w.ShowUpDownButtons = false;
				w.DecimalPlaces = 0;
				w.Minimum = 0;
				m.Columns.Add(w);
				m.Dock = DockStyle.Fill;
				// Every grid gets 1000 blank rows up front, and adding rows is then switched off,
				// so entry is limited to those rows.
				for (int i = 0; i < 1000; i++)
				{
					m.Rows.AddNew();
				}
				m.AutoSizeColumnsMode = GridViewAutoSizeColumnsMode.Fill;
				m.AllowAddNewRow = false;
				m.EnableGrouping = false;
				radGroupBoxGrids.Controls.Add(m);
			}
			// Starts on the first type; the selection handler decides which grid is visible.
			radListControlPartType.SelectedItem = radListControlPartType.Items[0];
		}

		private void radListControlPartType_SelectedIndexChanged(object sender, PositionChangedEventArgs e)
		{
			foreach (GridGeometryImporter item in dataModles)
			{
				if (radListControlPartType.SelectedItem.Text == item.Name)
				{
					item.Grid.Visible = true;
				}
				else
				{
					item.Grid.Visible = false;
				}
			}
		}

		#region Dispose

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion;

		#region InitializeComponent

		private void InitializeComponent()
		{
			RadListDataItem radListDataItem1 = new RadListDataItem();
			RadListDataItem radListDataItem2 = new RadListDataItem();
			RadListDataItem radListDataItem3 = new RadListDataItem();
			panel1 = new Panel();
			radButtonCancel = new RadButton();
			radButtonImport = new RadButton();
			panel2 = new Panel();
			radGroupBoxGrids = new RadGroupBox();
			radGroupBox1 = new RadGroupBox();
			radListControlPartType = new RadListControl();
			panel1.SuspendLayout();
			((ISupportInitialize)radButtonCancel).BeginInit();
			((ISupportInitialize)radButtonImport).BeginInit();
			panel2.SuspendLayout();
			((ISupportInitialize)radGroupBoxGrids).BeginInit();
			((ISupportInitialize)radGroupBox1).BeginInit();
			radGroupBox1.SuspendLayout();
			((ISupportInitialize)radListControlPartType).BeginInit();
			((ISupportInitialize)this).BeginInit();
			SuspendLayout();
			//
			// panel1
			//
			panel1.BackColor = Color.Transparent;
			panel1.Controls.Add(radButtonCancel);
			panel1.Controls.Add(radButtonImport);
			panel1.Dock = DockStyle.Bottom;
			panel1.Location = new Point(5, 629);
			panel1.Name = "panel1";
			panel1.Size = new Size(931, 36);
			panel1.TabIndex = 1;
			//
			// radButtonCancel
			//
			radButtonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			radButtonCancel.Location = new Point(850, 5);
			radButtonCancel.Name = "radButtonCancel";
			radButtonCancel.Size = new Size(78, 28);
			radButtonCancel.TabIndex = 23;
			radButtonCancel.Text = "取消";
			radButtonCancel.ThemeName = "Office2010Silver";
			radButtonCancel.Click += radButtonCancel_Click;
			//
			// radButtonImport
			//
			radButtonImport.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			radButtonImport.Location = new Point(766, 5);
			radButtonImport.Name = "radButtonImport";
			radButtonImport.Size = new Size(78, 28);
			radButtonImport.TabIndex = 22;
			radButtonImport.Text = "保存零件";
			radButtonImport.ThemeName = "Office2010Silver";
			radButtonImport.Click += radButtonImport_Click;
			//
			// panel2
			//
			panel2.Controls.Add(radGroupBoxGrids);
			panel2.Controls.Add(radGroupBox1);
			panel2.Dock = DockStyle.Fill;
			panel2.Location = new Point(5, 5);
			panel2.Name = "panel2";
			panel2.Size = new Size(931, 624);
			panel2.TabIndex = 2;
			panel2.Text = "radPanel1";
			//
			// radGroupBoxGrids
			//
			radGroupBoxGrids.AccessibleRole = AccessibleRole.Grouping;
			radGroupBoxGrids.BackColor = Color.Transparent;
			radGroupBoxGrids.Dock = DockStyle.Fill;
			radGroupBoxGrids.HeaderText = "Enter Data";
			radGroupBoxGrids.Location = new Point(126, 0);
			radGroupBoxGrids.Name = "radGroupBoxGrids";
			radGroupBoxGrids.Size = new Size(805, 624);
			radGroupBoxGrids.TabIndex = 2;
			radGroupBoxGrids.Text = "输入数据";
			radGroupBoxGrids.ThemeName = "Office2010Silver";
			//
			// radGroupBox1
			//
			radGroupBox1.AccessibleRole = AccessibleRole.Grouping;
			radGroupBox1.Controls.Add(radListControlPartType);
			radGroupBox1.Dock = DockStyle.Left;
			radGroupBox1.HeaderText = "Choose Type";
			radGroupBox1.Location = new Point(0, 0);
			radGroupBox1.Name = "radGroupBox1";
			radGroupBox1.Size = new Size(126, 624);
			radGroupBox1.TabIndex = 1;
			radGroupBox1.Text = "选择类型";
			radGroupBox1.ThemeName = "Office2010Silver";
			//
			// radListControlPartType
			//
			radListControlPartType.Dock = DockStyle.Fill;
			radListDataItem1.ImageAlignment = ContentAlignment.MiddleCenter;
			radListDataItem1.Text = "矩形";
			radListDataItem2.Text = "圆形";
			radListDataItem3.Text = "环形";
			radListControlPartType.Items.Add(radListDataItem1);
			radListControlPartType.Items.Add(radListDataItem2);
			radListControlPartType.Items.Add(radListDataItem3);
			radListControlPartType.Location = new Point(2, 18);
			radListControlPartType.Name = "radListControlPartType";
			radListControlPartType.Size = new Size(122, 604);
			radListControlPartType.TabIndex = 0;
			radListControlPartType.Text = "radListControl1";
			radListControlPartType.ThemeName = "Office2010Silver";
			radListControlPartType.SelectedIndexChanged += radListControlPartType_SelectedIndexChanged;
			//
			// CSVAndDirectEntry
			//
			AutoScaleMode = AutoScaleMode.None;
			BackColor = SystemColors.Control;
			ClientSize = new Size(941, 670);
			ControlBox = false;
			Controls.Add(panel2);
			Controls.Add(panel1);
			Name = "CSVAndDirectEntry";
			Padding = new Padding(5);
			RootElement.ApplyShapeToControl = true;
			ShowIcon = false;
			Text = "标准零件";
			ThemeName = "Office2010Silver";
			Load += CSVAndDirectEntry_Load;
			panel1.ResumeLayout(false);
			((ISupportInitialize)radButtonCancel).EndInit();
			((ISupportInitialize)radButtonImport).EndInit();
			panel2.ResumeLayout(false);
			((ISupportInitialize)radGroupBoxGrids).EndInit();
			((ISupportInitialize)radGroupBox1).EndInit();
			radGroupBox1.ResumeLayout(false);
			((ISupportInitialize)radListControlPartType).EndInit();
			((ISupportInitialize)this).EndInit();
			ResumeLayout(false);
		}

		#endregion
	}
}
