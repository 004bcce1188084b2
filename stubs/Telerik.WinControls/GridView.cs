// Stand-in for Telerik WinControls (Telerik.WinControls.UI): the grid view, over DataGridView. Rows enumerate as
// GridViewRowInfo, a decimal column stores decimals, and the row and cell formatting events colour the cells.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace Telerik.WinControls.UI
{
	/// <summary>
	/// The grid and its columns are DataGridView types here, so they carry DataGridView members and
	/// behaviour that Telerik's RadGridView lacks, since the real control is a RadControl with its
	/// own column classes; many Telerik settings are only stored.
	/// </summary>
	public enum GridViewAutoSizeColumnsMode
	{
		None,
		Fill
	}

	public enum GridViewSelectionMode
	{
		FullRowSelect,
		CellSelect
	}

	public enum RadGridViewEnterKeyMode
	{
		None,
		EnterMovesToNextCell,
		EnterMovesToNextRow
	}

	public enum SystemRowPosition
	{
		Top,
		Bottom
	}

	public class TableViewDefinition
	{
	}

	public class GridViewDataColumn : DataGridViewTextBoxColumn
	{
		public GridViewDataColumn()
		{
		}

		public GridViewDataColumn(string fieldName)
		{
			this.Name = fieldName;
			this.HeaderText = fieldName;
		}

		public ContentAlignment TextAlignment
		{
			get { return GridViewDataColumn.ToContentAlignment(this.DefaultCellStyle.Alignment); }
			set { this.DefaultCellStyle.Alignment = GridViewDataColumn.ToCellAlignment(value); }
		}

		public bool AllowSort
		{
			get { return this.SortMode != DataGridViewColumnSortMode.NotSortable; }
			set { this.SortMode = value ? DataGridViewColumnSortMode.Automatic : DataGridViewColumnSortMode.NotSortable; }
		}

		private static DataGridViewContentAlignment ToCellAlignment(ContentAlignment alignment)
		{
			// Both enums give the nine positions as the same single bits, top-left first.
			return (DataGridViewContentAlignment)(int)alignment;
		}

		private static ContentAlignment ToContentAlignment(DataGridViewContentAlignment alignment)
		{
			return alignment == DataGridViewContentAlignment.NotSet ? ContentAlignment.MiddleLeft : (ContentAlignment)(int)alignment;
		}
	}

	public class GridViewTextBoxColumn : GridViewDataColumn
	{
		public GridViewTextBoxColumn()
		{
		}

		public GridViewTextBoxColumn(string fieldName) : base(fieldName)
		{
		}
	}

	/// <summary>A column of decimals: whatever is stored in its cells is converted to decimal, no lower than Minimum.</summary>
	public class GridViewDecimalColumn : GridViewDataColumn
	{
		private int decimalPlaces;

		public GridViewDecimalColumn()
		{
			this.Init();
		}

		public GridViewDecimalColumn(string fieldName) : base(fieldName)
		{
			this.Init();
		}

		public int DecimalPlaces
		{
			get { return this.decimalPlaces; }
			set
			{
				this.decimalPlaces = value;
				this.DefaultCellStyle.Format = "F" + value.ToString(CultureInfo.InvariantCulture);
			}
		}

		public decimal Minimum { get; set; }

		public bool ShowUpDownButtons { get; set; }

		private void Init()
		{
			this.CellTemplate = new GridViewDecimalCell();
			this.ValueType = typeof(decimal);
			this.Minimum = decimal.MinValue;
			this.DecimalPlaces = 2;
		}
	}

	internal class GridViewDecimalCell : DataGridViewTextBoxCell
	{
		public GridViewDecimalCell()
		{
			this.ValueType = typeof(decimal);
		}

		protected override bool SetValue(int rowIndex, object value)
		{
			return base.SetValue(rowIndex, this.ToDecimal(value));
		}

		private object ToDecimal(object value)
		{
			if (value == null || value is DBNull || value is decimal)
			{
				return value is DBNull ? null : value;
			}
			decimal result;
			string text = value as string;
			if (text != null)
			{
				if (text.Trim().Length == 0)
				{
					return null;
				}
				if (!decimal.TryParse(text, NumberStyles.Number, CultureInfo.CurrentCulture, out result))
				{
					return value;
				}
			}
			else
			{
				try
				{
					result = Convert.ToDecimal(value, CultureInfo.InvariantCulture);
				}
				catch (Exception ex) when (ex is InvalidCastException || ex is OverflowException || ex is FormatException)
				{
					return value;
				}
			}
			GridViewDecimalColumn column = this.OwningColumn as GridViewDecimalColumn;
			if (column != null && result < column.Minimum)
			{
				result = column.Minimum;
			}
			return result;
		}
	}

	public class GridViewCellInfo
	{
		private readonly DataGridViewCell cell;

		internal GridViewCellInfo(DataGridViewCell cell)
		{
			this.cell = cell;
		}

		public object Value
		{
			get { return this.cell.Value; }
			set { this.cell.Value = value; }
		}
	}

	public class GridViewCellInfoCollection
	{
		private readonly DataGridViewRow row;

		internal GridViewCellInfoCollection(DataGridViewRow row)
		{
			this.row = row;
		}

		public GridViewCellInfo this[int index]
		{
			get { return new GridViewCellInfo(this.row.Cells[index]); }
		}
	}

	/// <summary>A row of the grid (a DataGridViewRow).</summary>
	public class GridViewRowInfo
	{
		internal GridViewRowInfo(DataGridViewRow row)
		{
			this.Row = row;
			this.Cells = new GridViewCellInfoCollection(row);
		}

		public GridViewCellInfoCollection Cells { get; private set; }

		internal DataGridViewRow Row { get; private set; }
	}

	/// <summary>The grid's data rows; the empty row for adding a new one is not among them.</summary>
	public class GridViewRowCollection : IEnumerable<GridViewRowInfo>
	{
		private readonly RadGridView grid;

		internal GridViewRowCollection(RadGridView grid)
		{
			this.grid = grid;
		}

		public int Count
		{
			get
			{
				DataGridViewRowCollection rows = this.grid.BaseRows;
				return rows.Count > 0 && rows[rows.Count - 1].IsNewRow ? rows.Count - 1 : rows.Count;
			}
		}

		public GridViewRowInfo this[int index]
		{
			get { return new GridViewRowInfo(this.grid.BaseRows[index]); }
		}

		public GridViewRowInfo Add(params object[] values)
		{
			return this[this.grid.BaseRows.Add(values)];
		}

		public GridViewRowInfo AddNew()
		{
			return this[this.grid.BaseRows.Add()];
		}

		public void Clear()
		{
			this.grid.BaseRows.Clear();
		}

		public IEnumerator<GridViewRowInfo> GetEnumerator()
		{
			int count = this.Count;
			for (int i = 0; i < count; i++)
			{
				yield return this[i];
			}
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}
	}

	/// <summary>The grid's settings for its rows and columns, applied to the DataGridView.</summary>
	public class GridViewTemplate : ISupportInitialize
	{
		private readonly RadGridView grid;
		private bool enableSorting = true;

		internal GridViewTemplate(RadGridView grid)
		{
			this.grid = grid;
		}

		public DataGridViewColumnCollection Columns
		{
			get { return this.grid.Columns; }
		}

		public bool AllowAddNewRow
		{
			get { return this.grid.AllowUserToAddRows; }
			set { this.grid.AllowUserToAddRows = value; }
		}

		public bool AllowDeleteRow
		{
			get { return this.grid.AllowUserToDeleteRows; }
			set { this.grid.AllowUserToDeleteRows = value; }
		}

		public bool AllowEditRow
		{
			get { return !this.grid.ReadOnly; }
			set { this.grid.ReadOnly = !value; }
		}

		public bool AllowColumnReorder
		{
			get { return this.grid.AllowUserToOrderColumns; }
			set { this.grid.AllowUserToOrderColumns = value; }
		}

		public bool AllowColumnResize
		{
			get { return this.grid.AllowUserToResizeColumns; }
			set { this.grid.AllowUserToResizeColumns = value; }
		}

		public bool AllowRowResize
		{
			get { return this.grid.AllowUserToResizeRows; }
			set { this.grid.AllowUserToResizeRows = value; }
		}

		public bool AutoGenerateColumns
		{
			get { return this.grid.AutoGenerateColumns; }
			set { this.grid.AutoGenerateColumns = value; }
		}

		public GridViewAutoSizeColumnsMode AutoSizeColumnsMode
		{
			get { return this.grid.AutoSizeColumnsMode; }
			set { this.grid.AutoSizeColumnsMode = value; }
		}

		public bool MultiSelect
		{
			get { return this.grid.MultiSelect; }
			set { this.grid.MultiSelect = value; }
		}

		public GridViewSelectionMode SelectionMode
		{
			get { return this.grid.SelectionMode == DataGridViewSelectionMode.FullRowSelect ? GridViewSelectionMode.FullRowSelect : GridViewSelectionMode.CellSelect; }
			set { this.grid.SelectionMode = value == GridViewSelectionMode.FullRowSelect ? DataGridViewSelectionMode.FullRowSelect : DataGridViewSelectionMode.CellSelect; }
		}

		public bool ShowRowHeaderColumn
		{
			get { return this.grid.RowHeadersVisible; }
			set { this.grid.RowHeadersVisible = value; }
		}

		public bool EnableSorting
		{
			get { return this.enableSorting; }
			set
			{
				this.enableSorting = value;
				foreach (DataGridViewColumn column in this.grid.Columns)
				{
					column.SortMode = value ? DataGridViewColumnSortMode.Automatic : DataGridViewColumnSortMode.NotSortable;
				}
			}
		}

		public bool EnableGrouping
		{
			get { return this.grid.EnableGrouping; }
			set { this.grid.EnableGrouping = value; }
		}

		/// <summary>
		/// AddNewRowPosition is only stored: the row for adding a new one always stays last, unlike
		/// Telerik, which can put it on top.
		/// </summary>
		public SystemRowPosition AddNewRowPosition { get; set; }

		public bool AllowCellContextMenu { get; set; }

		public bool AllowColumnChooser { get; set; }

		public bool AllowColumnHeaderContextMenu { get; set; }

		public bool AllowDragToGroup { get; set; }

		public bool AllowRowHeaderContextMenu { get; set; }

		/// <summary>
		/// ShowFilteringRow, AllowDragToGroup and the context-menu and column-chooser switches are
		/// only stored and change nothing in this stub.
		/// </summary>
		public bool ShowFilteringRow { get; set; }

		public TableViewDefinition ViewDefinition { get; set; }

		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}
	}

	/// <summary>The grid's table: its colours are the cells' and the background's.</summary>
	public class GridTableElement : LightVisualElement
	{
		private readonly RadGridView grid;

		internal GridTableElement(RadGridView grid)
		{
			this.grid = grid;
		}

		internal override void UpdateControl()
		{
			if (!this.BackColor.IsEmpty)
			{
				this.grid.BackgroundColor = this.BackColor;
				this.grid.DefaultCellStyle.BackColor = this.BackColor;
			}
			if (!this.ForeColor.IsEmpty)
			{
				this.grid.DefaultCellStyle.ForeColor = this.ForeColor;
			}
		}
	}

	/// <summary>The look of a row being formatted; the colours given are painted on its cells.</summary>
	public class RowFormattingEventArgs : EventArgs
	{
		public RowFormattingEventArgs(LightVisualElement rowElement)
		{
			this.RowElement = rowElement;
		}

		public LightVisualElement RowElement { get; private set; }
	}

	/// <summary>The look of a cell being formatted; the colours given are painted on it.</summary>
	public class CellFormattingEventArgs : EventArgs
	{
		public CellFormattingEventArgs(LightVisualElement cellElement)
		{
			this.CellElement = cellElement;
		}

		public LightVisualElement CellElement { get; private set; }
	}

	/// <summary>
	/// These args carry only Cancel, with no current or new row, unlike Telerik's.
	/// </summary>
	public class CurrentRowChangingEventArgs : CancelEventArgs
	{
	}

	public class GridViewRowEventArgs : EventArgs
	{
		public GridViewRowEventArgs(GridViewRowInfo row)
		{
			this.Row = row;
		}

		public GridViewRowInfo Row { get; private set; }
	}

	/// <summary>
	/// The grid view, a DataGridView. RowFormatting and CellFormatting are raised as each cell is formatted, and the
	/// colours they give are painted; CurrentRowChanging can keep the current row from moving to another row.
	/// </summary>
	public class RadGridView : DataGridView
	{
		private readonly GridViewRowCollection rows;
		private readonly GridViewTemplate masterTemplate;
		private readonly GridTableElement tableElement;

		public RadGridView()
		{
			this.rows = new GridViewRowCollection(this);
			this.masterTemplate = new GridViewTemplate(this);
			this.tableElement = new GridTableElement(this);
			// Grouping and the group panel are only flags here: no group panel is shown and rows
			// cannot be grouped, unlike Telerik.
			this.EnableGrouping = true;
			this.ShowGroupPanel = true;
		}

		public event EventHandler<RowFormattingEventArgs> RowFormatting;

		public new event EventHandler<CellFormattingEventArgs> CellFormatting;

		public event EventHandler<CurrentRowChangingEventArgs> CurrentRowChanging;

		public new event EventHandler<GridViewRowEventArgs> UserDeletedRow;

		public new GridViewRowCollection Rows
		{
			get { return this.rows; }
		}

		internal DataGridViewRowCollection BaseRows
		{
			get { return base.Rows; }
		}

		public GridViewTemplate MasterTemplate
		{
			get { return this.masterTemplate; }
		}

		public GridTableElement TableElement
		{
			get { return this.tableElement; }
		}

		public new GridViewAutoSizeColumnsMode AutoSizeColumnsMode
		{
			get { return base.AutoSizeColumnsMode == DataGridViewAutoSizeColumnsMode.Fill ? GridViewAutoSizeColumnsMode.Fill : GridViewAutoSizeColumnsMode.None; }
			set { base.AutoSizeColumnsMode = value == GridViewAutoSizeColumnsMode.Fill ? DataGridViewAutoSizeColumnsMode.Fill : DataGridViewAutoSizeColumnsMode.None; }
		}

		public bool AllowAddNewRow
		{
			get { return this.AllowUserToAddRows; }
			set { this.AllowUserToAddRows = value; }
		}

		public RadGridViewEnterKeyMode EnterKeyMode { get; set; }

		public bool EnableGrouping { get; set; }

		public bool ShowGroupPanel { get; set; }

		public bool EnableAnalytics { get; set; }

		public bool EnableGestures { get; set; }

		/// <summary>
		/// ThemeName is only stored; no theme is applied, unlike Telerik.
		/// </summary>
		public string ThemeName { get; set; }

		public void BeginInit()
		{
			((ISupportInitialize)this).BeginInit();
		}

		public void EndInit()
		{
			((ISupportInitialize)this).EndInit();
		}

		protected override void OnCellFormatting(DataGridViewCellFormattingEventArgs e)
		{
			base.OnCellFormatting(e);
			if (e.RowIndex < 0 || e.ColumnIndex < 0 || (this.RowFormatting == null && this.CellFormatting == null))
			{
				return;
			}
			// Each cell gets fresh elements that know nothing of the row, column or value, unlike
			// Telerik's cell elements. RowFormatting is raised once per formatted cell rather than
			// once per row. Only the back and fore colours the handlers set take effect, and a
			// cell's colour wins over its row's.
			LightVisualElement rowElement = new LightVisualElement();
			LightVisualElement cellElement = new LightVisualElement();
			if (this.RowFormatting != null)
			{
				this.RowFormatting(this, new RowFormattingEventArgs(rowElement));
			}
			if (this.CellFormatting != null)
			{
				this.CellFormatting(this, new CellFormattingEventArgs(cellElement));
			}
			Color back = !cellElement.BackColor.IsEmpty ? cellElement.BackColor : rowElement.BackColor;
			Color fore = !cellElement.ForeColor.IsEmpty ? cellElement.ForeColor : rowElement.ForeColor;
			if (!back.IsEmpty)
			{
				e.CellStyle.BackColor = back;
			}
			if (!fore.IsEmpty)
			{
				e.CellStyle.ForeColor = fore;
			}
		}

		protected override void OnUserDeletedRow(DataGridViewRowEventArgs e)
		{
			base.OnUserDeletedRow(e);
			EventHandler<GridViewRowEventArgs> handler = this.UserDeletedRow;
			if (handler != null)
			{
				handler(this, new GridViewRowEventArgs(new GridViewRowInfo(e.Row)));
			}
		}

		/// <summary>A move of the current cell from one row to another asks CurrentRowChanging first.</summary>
		protected override bool SetCurrentCellAddressCore(int columnIndex, int rowIndex, bool setAnchorCellAddress, bool validateCurrentCell, bool throughMouseClick)
		{
			int currentRow = this.CurrentCellAddress.Y;
			EventHandler<CurrentRowChangingEventArgs> handler = this.CurrentRowChanging;
			if (handler != null && currentRow >= 0 && rowIndex >= 0 && rowIndex != currentRow)
			{
				CurrentRowChangingEventArgs args = new CurrentRowChangingEventArgs();
				handler(this, args);
				if (args.Cancel)
				{
					return false;
				}
			}
			return base.SetCurrentCellAddressCore(columnIndex, rowIndex, setAnchorCellAddress, validateCurrentCell, throughMouseClick);
		}

		protected override bool ProcessDialogKey(Keys keyData)
		{
			if ((keyData & Keys.KeyCode) == Keys.Enter && this.MoveOnEnter())
			{
				return true;
			}
			return base.ProcessDialogKey(keyData);
		}

		protected override bool ProcessDataGridViewKey(KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Enter && this.MoveOnEnter())
			{
				return true;
			}
			return base.ProcessDataGridViewKey(e);
		}

		/// <summary>With EnterMovesToNextCell, Enter commits the edit and goes to the next cell, wrapping to the next row.</summary>
		private bool MoveOnEnter()
		{
			if (this.EnterKeyMode != RadGridViewEnterKeyMode.EnterMovesToNextCell || this.CurrentCell == null)
			{
				return false;
			}
			this.EndEdit();
			int column = this.CurrentCell.ColumnIndex;
			int row = this.CurrentCell.RowIndex;
			do
			{
				column++;
				if (column >= this.ColumnCount)
				{
					column = 0;
					row++;
				}
			}
			while (row < base.Rows.Count && !this.Columns[column].Visible);
			if (row < base.Rows.Count)
			{
				this.CurrentCell = base.Rows[row].Cells[column];
			}
			return true;
		}
	}
}
