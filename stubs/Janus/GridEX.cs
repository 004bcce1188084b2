// Stand-in for the Janus WinForms controls (Janus.Windows.GridEX): the GridEX grid over a virtual-mode DataGridView.
// Rows are the items of DataSource (a list, a BindingSource...), columns come from the layout and may be bound to
// nested properties ("LayeredGeometry.NestGeometry.Quantity"), and the overridable hooks run at the matching
// DataGridView moments (current cell change, begin edit, validating, value pushed, Esc, drop-down).
//
// GridEXLayout.LayoutString (set through the form's resources, "<grid>_DesignTimeLayout.LayoutString") holds one
// column per line:  Key|DataMember|Caption|Width[|option]...   with the options
//   ReadOnly, Hidden, Check (a check box), List (a drop-down over ValueList), List=1:Low,2:High (with its items),
//   Sort (the rows are kept in the ascending order of this column's values, as a layout's sort key).
// Without a layout the grid shows one column per simple public property of the items.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace Janus.Windows.GridEX
{
	public enum InheritableBoolean { True, False }

	public enum BorderStyle { None, Flat }

	public enum TextAlignment { Near, Center, Far }

	public enum VisualStyle { Office2003, Office2007, Office2010, VisualStudio2005 }

	public enum Office2007ColorScheme { Blue, Silver, Black, Custom }

	public enum HideSelection { Highlight, HighlightInactive }

	public enum SelectionMode { SingleSelection, MultipleSelection }

	public enum GridArea { None, Rows }

	public class GridEXLayout
	{
		public string LayoutString { get; set; }
	}

	public class GridEXValueListItem
	{
		public GridEXValueListItem(object value, string text)
		{
			this.Value = value;
			this.Text = text;
		}

		public object Value { get; }

		public string Text { get; }

		public override string ToString()
		{
			return this.Text;
		}
	}

	public class GridEXValueListItemCollection : IEnumerable
	{
		private readonly List<GridEXValueListItem> items = new List<GridEXValueListItem>();
		private readonly GridEXColumn column;

		internal GridEXValueListItemCollection(GridEXColumn column)
		{
			this.column = column;
		}

		public GridEXValueListItem this[int index] => this.items[index];

		public void Add(GridEXValueListItem item)
		{
			this.items.Add(item);
			(this.column.Column as DataGridViewComboBoxColumn)?.Items.Add(item);
		}

		public void Clear()
		{
			this.items.Clear();
			(this.column.Column as DataGridViewComboBoxColumn)?.Items.Clear();
		}

		internal GridEXValueListItem Find(object value)
		{
			return this.items.Find(i => object.Equals(i.Value, value));
		}

		public IEnumerator GetEnumerator()
		{
			return this.items.GetEnumerator();
		}
	}

	public class GridEXColumn
	{
		internal GridEXColumn(string key, string dataMember, DataGridViewColumn column)
		{
			this.Key = key;
			this.DataMember = dataMember;
			this.Column = column;
			this.ValueList = new GridEXValueListItemCollection(this);
		}

		internal DataGridViewColumn Column { get; }

		internal string DataMember { get; }

		public string Key { get; }

		public bool Visible
		{
			get { return this.Column.Visible; }
			set { this.Column.Visible = value; }
		}

		public int Width
		{
			get { return this.Column.Width; }
			set { this.Column.Width = value; }
		}

		public GridEXValueListItemCollection ValueList { get; }
	}

	public class GridEXColumnCollection : IEnumerable
	{
		internal readonly List<GridEXColumn> Items = new List<GridEXColumn>();

		public GridEXColumn this[string key] => this.Items.Find(c => c.Key == key);

		internal GridEXColumn this[DataGridViewColumn column] => this.Items.Find(c => c.Column == column);

		public IEnumerator GetEnumerator()
		{
			return this.Items.GetEnumerator();
		}
	}

	public class GridEXTable
	{
		internal GridEXTable()
		{
			this.Columns = new GridEXColumnCollection();
		}

		public GridEXColumnCollection Columns { get; }
	}

	public class GridEXFormatStyle
	{
		private readonly DataGridViewCellStyle style;

		internal GridEXFormatStyle(DataGridViewCellStyle style)
		{
			this.style = style;
		}

		public Color BackColor
		{
			get { return this.style.BackColor; }
			set { this.style.BackColor = value; }
		}

		public Color ForeColor
		{
			get { return this.style.ForeColor; }
			set { this.style.ForeColor = value; }
		}

		public TextAlignment TextAlignment
		{
			get { return this.style.Alignment == DataGridViewContentAlignment.MiddleCenter ? TextAlignment.Center : this.style.Alignment == DataGridViewContentAlignment.MiddleRight ? TextAlignment.Far : TextAlignment.Near; }
			set { this.style.Alignment = value == TextAlignment.Center ? DataGridViewContentAlignment.MiddleCenter : value == TextAlignment.Far ? DataGridViewContentAlignment.MiddleRight : DataGridViewContentAlignment.MiddleLeft; }
		}
	}

	public class GridEXCell
	{
		private readonly GridEX grid;
		private readonly int position;
		private readonly GridEXColumn column;

		internal GridEXCell(GridEX grid, int position, GridEXColumn column)
		{
			this.grid = grid;
			this.position = position;
			this.column = column;
		}

		public object Value => this.grid.ReadValue(this.position, this.column);

		// The shown text: a text set here until the rows are reloaded, else the value-list text or the value as text.
		public string Text
		{
			get
			{
				string text;
				if (this.grid.TextOverrides.TryGetValue(this.Id, out text))
				{
					return text;
				}
				object value = this.Value;
				GridEXValueListItem item = this.column.ValueList.Find(value);
				return item != null ? item.Text : Convert.ToString(value, CultureInfo.CurrentCulture) ?? "";
			}
			set
			{
				this.grid.TextOverrides[this.Id] = value;
				this.grid.InvalidateCell(this.column.Column.Index, this.position);
			}
		}

		public string ToolTipText
		{
			get
			{
				string text;
				return this.grid.ToolTips.TryGetValue(this.Id, out text) ? text : null;
			}
			set { this.grid.ToolTips[this.Id] = value; }
		}

		private KeyValuePair<int, GridEXColumn> Id => new KeyValuePair<int, GridEXColumn>(this.position, this.column);
	}

	public class GridEXCellCollection
	{
		private readonly GridEX grid;
		private readonly int position;

		internal GridEXCellCollection(GridEX grid, int position)
		{
			this.grid = grid;
			this.position = position;
		}

		public GridEXCell this[string key] => this[this.grid.RootTable.Columns[key]];

		public GridEXCell this[GridEXColumn column] => column == null ? null : new GridEXCell(this.grid, this.position, column);
	}

	public class GridEXRow
	{
		private readonly GridEX grid;

		internal GridEXRow(GridEX grid, int position)
		{
			this.grid = grid;
			this.Position = position;
			this.Cells = new GridEXCellCollection(grid, position);
		}

		public int Position { get; }

		public object DataRow => this.grid.Item(this.Position);

		public bool Selected => this.Position < this.grid.Rows.Count && this.grid.Rows[this.Position].Selected;

		public GridEXCellCollection Cells { get; }
	}

	public class GridEXSelectedItem
	{
		private readonly GridEX grid;

		internal GridEXSelectedItem(GridEX grid, int position)
		{
			this.grid = grid;
			this.Position = position;
		}

		public int Position { get; }

		public GridEXRow GetRow()
		{
			return this.grid.GetRow(this.Position);
		}
	}

	// The selected rows in row order.
	public class GridEXSelectedItemCollection : IEnumerable
	{
		private readonly GridEX grid;

		internal GridEXSelectedItemCollection(GridEX grid)
		{
			this.grid = grid;
		}

		private List<int> Positions
		{
			get
			{
				List<int> positions = new List<int>();
				foreach (DataGridViewRow row in this.grid.SelectedRows)
				{
					positions.Add(row.Index);
				}
				positions.Sort();
				return positions;
			}
		}

		public int Count => this.grid.SelectedRows.Count;

		public GridEXSelectedItem this[int index] => new GridEXSelectedItem(this.grid, this.Positions[index]);

		public void Add(int position)
		{
			if (position >= 0 && position < this.grid.Rows.Count)
			{
				this.grid.Rows[position].Selected = true;
			}
		}

		public void Clear()
		{
			this.grid.ClearSelection();
		}

		public IEnumerator GetEnumerator()
		{
			foreach (int position in this.Positions)
			{
				yield return new GridEXSelectedItem(this.grid, position);
			}
		}
	}

	public class ColumnActionEventArgs : EventArgs
	{
		public ColumnActionEventArgs(GridEXColumn column)
		{
			this.Column = column;
		}

		public GridEXColumn Column { get; }
	}

	public class ColumnActionCancelEventArgs : CancelEventArgs
	{
		public ColumnActionCancelEventArgs(GridEXColumn column)
		{
			this.Column = column;
		}

		public GridEXColumn Column { get; }
	}

	public class UpdatingCellEventArgs : CancelEventArgs
	{
		public UpdatingCellEventArgs(GridEXColumn column)
		{
			this.Column = column;
		}

		public GridEXColumn Column { get; }
	}

	public class EditingCellEventArgs : CancelEventArgs
	{
		public EditingCellEventArgs(GridEXColumn column)
		{
			this.Column = column;
		}

		public GridEXColumn Column { get; }
	}

	public class CurrentCellChangingEventArgs : CancelEventArgs
	{
		public CurrentCellChangingEventArgs(GridEXRow row)
		{
			this.Row = row;
		}

		public GridEXRow Row { get; }
	}

	public class RowLoadEventArgs : EventArgs
	{
		public RowLoadEventArgs(GridEXRow row)
		{
			this.Row = row;
		}

		public GridEXRow Row { get; }
	}

	public class RowActionEventArgs : EventArgs
	{
		public RowActionEventArgs(GridEXRow row)
		{
			this.Row = row;
		}

		public GridEXRow Row { get; }
	}

	public delegate void ColumnActionEventHandler(object sender, ColumnActionEventArgs e);

	public delegate void RowLoadEventHandler(object sender, RowLoadEventArgs e);

	public delegate void RowActionEventHandler(object sender, RowActionEventArgs e);

	public class GridEX : DataGridView
	{
		internal readonly Dictionary<KeyValuePair<int, GridEXColumn>, string> TextOverrides = new Dictionary<KeyValuePair<int, GridEXColumn>, string>();
		internal readonly Dictionary<KeyValuePair<int, GridEXColumn>, string> ToolTips = new Dictionary<KeyValuePair<int, GridEXColumn>, string>();
		private object dataSource;
		private IList list;
		private GridEXLayout layout;
		private Control editingControl;
		private bool cancelling;
		private bool mouseChanging;
		private bool deleting;
		private GridEXColumn sortColumn;
		// The list index of each row while a column sorts the rows.
		private int[] order;

		public GridEX()
		{
			this.VirtualMode = true;
			this.AllowUserToAddRows = false;
			this.AllowUserToDeleteRows = false;
			this.AutoGenerateColumns = false;
			base.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			this.MultiSelect = false;
			this.RootTable = new GridEXTable();
			this.RowFormatStyle = new GridEXFormatStyle(this.DefaultCellStyle);
			this.HeaderFormatStyle = new GridEXFormatStyle(this.ColumnHeadersDefaultCellStyle);
			this.SelectedItems = new GridEXSelectedItemCollection(this);
			this.AllowDelete = InheritableBoolean.False;
			this.AcceptsEscape = true;
		}

		public event ColumnActionEventHandler CellEdited;

		public new event ColumnActionEventHandler CellValueChanged;

		public event RowLoadEventHandler FormattingRow;

		public event EventHandler RowCountChanged;

		public event EventHandler RecordsDeleted;

		public event RowActionEventHandler RowDoubleClick;

		public GridEXTable RootTable { get; }

		public GridEXFormatStyle RowFormatStyle { get; }

		public GridEXFormatStyle HeaderFormatStyle { get; }

		public GridEXSelectedItemCollection SelectedItems { get; }

		public InheritableBoolean AllowEdit
		{
			get { return this.ReadOnly ? InheritableBoolean.False : InheritableBoolean.True; }
			set { this.ReadOnly = value == InheritableBoolean.False; }
		}

		public InheritableBoolean AllowDelete { get; set; }

		public InheritableBoolean RowHeaders
		{
			get { return this.RowHeadersVisible ? InheritableBoolean.True : InheritableBoolean.False; }
			set { this.RowHeadersVisible = value == InheritableBoolean.True; }
		}

		public new BorderStyle BorderStyle
		{
			get { return base.BorderStyle == System.Windows.Forms.BorderStyle.None ? Janus.Windows.GridEX.BorderStyle.None : Janus.Windows.GridEX.BorderStyle.Flat; }
			set { base.BorderStyle = value == Janus.Windows.GridEX.BorderStyle.None ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle; }
		}

		public new SelectionMode SelectionMode
		{
			get { return this.MultiSelect ? Janus.Windows.GridEX.SelectionMode.MultipleSelection : Janus.Windows.GridEX.SelectionMode.SingleSelection; }
			set { this.MultiSelect = value == Janus.Windows.GridEX.SelectionMode.MultipleSelection; }
		}

		public bool ColumnAutoResize
		{
			get { return this.AutoSizeColumnsMode == DataGridViewAutoSizeColumnsMode.Fill; }
			set { this.AutoSizeColumnsMode = value ? DataGridViewAutoSizeColumnsMode.Fill : DataGridViewAutoSizeColumnsMode.None; }
		}

		public bool AcceptsEscape { get; set; }

		/// <summary>
		/// Only stored in this stub: no group-by box is ever shown, unlike Janus GridEX, which
		/// shows it above the rows when this is true.
		/// </summary>
		public bool GroupByBoxVisible { get; set; }

		public HideSelection HideSelection { get; set; }

		/// <summary>
		/// VisualStyle and Office2007ColorScheme are only stored in this stub and the grid keeps
		/// the plain DataGridView look, unlike Janus, where they set the grid's colours and
		/// drawing.
		/// </summary>
		public VisualStyle VisualStyle { get; set; }

		public Office2007ColorScheme Office2007ColorScheme { get; set; }

		public override Color BackColor
		{
			get { return this.BackgroundColor; }
			set { base.BackColor = value; this.BackgroundColor = value; }
		}

		public new object DataSource
		{
			get { return this.dataSource; }
			set
			{
				if (this.dataSource is IBindingList oldList)
				{
					oldList.ListChanged -= this.OnListChanged;
				}
				this.dataSource = value;
				this.list = value is IListSource source ? source.GetList() : value as IList;
				if (value is IBindingList newList)
				{
					newList.ListChanged += this.OnListChanged;
				}
				this.BuildColumns();
			}
		}

		public GridEXLayout DesignTimeLayout
		{
			get { return this.layout; }
			set { this.layout = value; this.BuildColumns(); }
		}

		public new GridEXRow CurrentRow => this.GetRow();

		public void BeginInit()
		{
			((ISupportInitialize)this).BeginInit();
		}

		public void EndInit()
		{
			((ISupportInitialize)this).EndInit();
		}

		public GridEXRow GetRow()
		{
			int position = this.CurrentCellAddress.Y;
			return position >= 0 && position < this.Rows.Count ? new GridEXRow(this, position) : null;
		}

		public GridEXRow GetRow(int position)
		{
			return position >= 0 && position < this.Rows.Count ? new GridEXRow(this, position) : null;
		}

		public GridEXRow[] GetRows()
		{
			GridEXRow[] rows = new GridEXRow[this.Rows.Count];
			for (int i = 0; i < rows.Length; i++)
			{
				rows[i] = new GridEXRow(this, i);
			}
			return rows;
		}

		// The current row's value in the column; while that cell is being edited, the value in the editor.
		public object GetValue(GridEXColumn column)
		{
			GridEXRow row = this.GetRow();
			if (row == null || column == null)
			{
				return null;
			}
			if (this.IsCurrentCellInEditMode && this.CurrentCell.OwningColumn == column.Column)
			{
				if (this.EditingControl is ComboBox combo)
				{
					return (combo.SelectedItem as GridEXValueListItem)?.Value;
				}
				return this.CurrentCell.EditedFormattedValue;
			}
			return this.ReadValue(row.Position, column);
		}

		public object GetValue(string key)
		{
			return this.GetValue(this.RootTable.Columns[key]);
		}

		public void MoveTo(GridEXRow row)
		{
			if (row == null || row.Position >= this.Rows.Count)
			{
				return;
			}
			foreach (DataGridViewColumn column in this.Columns)
			{
				if (column.Visible)
				{
					this.CurrentCell = this.Rows[row.Position].Cells[column.Index];
					return;
				}
			}
		}

		// Rows for the row and cell area (including the empty room below the last row), None for the headers.
		public new GridArea HitTest(int x, int y)
		{
			DataGridViewHitTestType type = base.HitTest(x, y).Type;
			return type == DataGridViewHitTestType.Cell || type == DataGridViewHitTestType.RowHeader || type == DataGridViewHitTestType.None ? GridArea.Rows : GridArea.None;
		}

		// The position of the row under the point, or -3 when no row is there.
		public int RowPositionFromPoint(int x, int y)
		{
			int position = base.HitTest(x, y).RowIndex;
			return position >= 0 ? position : -3;
		}

		protected virtual void OnCurrentCellChanging(CurrentCellChangingEventArgs e)
		{
		}

		protected virtual void OnEditingCell(EditingCellEventArgs e)
		{
		}

		protected virtual void OnUpdatingCell(UpdatingCellEventArgs e)
		{
		}

		protected virtual void OnCellUpdated(ColumnActionEventArgs e)
		{
		}

		protected virtual void OnCancelingCellEdit(ColumnActionCancelEventArgs e)
		{
		}

		protected virtual void OnCellEditCanceled(ColumnActionEventArgs e)
		{
		}

		protected virtual void OnDropDown(ColumnActionEventArgs e)
		{
		}

		internal object Item(int position)
		{
			return this.list != null && position >= 0 && position < this.list.Count ? this.list[this.order != null && position < this.order.Length ? this.order[position] : position] : null;
		}

		internal object ReadValue(int position, GridEXColumn column)
		{
			return this.ReadMember(this.Item(position), column);
		}

		private object ReadMember(object value, GridEXColumn column)
		{
			if (column.DataMember == null)
			{
				return null;
			}
			foreach (string part in column.DataMember.Split('.'))
			{
				PropertyDescriptor property = value == null ? null : TypeDescriptor.GetProperties(value)[part];
				if (property == null)
				{
					return null;
				}
				value = property.GetValue(value);
			}
			return value;
		}

		// The property at the end of the column's path on the item at the position, and the object that holds it.
		private PropertyDescriptor Target(int position, GridEXColumn column, out object owner)
		{
			owner = this.Item(position);
			if (column.DataMember == null)
			{
				return null;
			}
			string[] parts = column.DataMember.Split('.');
			for (int i = 0; i < parts.Length; i++)
			{
				PropertyDescriptor property = owner == null ? null : TypeDescriptor.GetProperties(owner)[parts[i]];
				if (property == null || i == parts.Length - 1)
				{
					return property;
				}
				owner = property.GetValue(owner);
			}
			return null;
		}

		// An empty entry becomes the type's empty value (0 for numbers); false when the text does not convert.
		private static bool TryConvert(object value, Type type, out object result)
		{
			result = null;
			try
			{
				if (value == null || value is DBNull || (value is string text && text.Trim().Length == 0))
				{
					result = type.IsValueType ? Activator.CreateInstance(type) : null;
				}
				else if (type.IsInstanceOfType(value))
				{
					result = value;
				}
				else if (value is string)
				{
					result = TypeDescriptor.GetConverter(type).ConvertFrom(null, CultureInfo.CurrentCulture, value);
				}
				else
				{
					result = Convert.ChangeType(value, Nullable.GetUnderlyingType(type) ?? type, CultureInfo.CurrentCulture);
				}
				return true;
			}
			catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is NotSupportedException || ex is OverflowException || ex.InnerException is FormatException)
			{
				return false;
			}
		}

		private void BuildColumns()
		{
			this.CancelAndEndEdit();
			base.Columns.Clear();
			this.RootTable.Columns.Items.Clear();
			string text = this.layout?.LayoutString;
			if (!string.IsNullOrEmpty(text))
			{
				foreach (string line in text.Split('\n'))
				{
					string[] fields = line.Trim().Split('|');
					if (fields.Length >= 2 && fields[0].Length > 0)
					{
						this.AddColumn(fields);
					}
				}
			}
			else if (this.dataSource != null)
			{
				foreach (PropertyDescriptor property in ListBindingHelper.GetListItemProperties(this.dataSource))
				{
					Type type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
					if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal) || type == typeof(DateTime))
					{
						this.AddColumn(new[] { property.Name, property.Name, property.DisplayName, "", type == typeof(bool) ? "Check" : "", property.IsReadOnly ? "ReadOnly" : "" });
					}
				}
			}
			this.RefreshRows();
		}

		private void AddColumn(string[] fields)
		{
			List<string> options = new List<string>();
			for (int i = 4; i < fields.Length; i++)
			{
				options.Add(fields[i].Trim());
			}
			string list = options.Find(o => o.StartsWith("List", StringComparison.Ordinal));
			DataGridViewColumn column;
			if (list != null)
			{
				column = new DataGridViewComboBoxColumn { DisplayMember = "Text", ValueMember = "Value", DisplayStyleForCurrentCellOnly = true };
			}
			else if (options.Contains("Check"))
			{
				column = new DataGridViewCheckBoxColumn();
			}
			else
			{
				column = new DataGridViewTextBoxColumn();
			}
			column.Name = fields[0].Trim();
			column.HeaderText = fields.Length > 2 && fields[2].Length > 0 ? fields[2] : column.Name;
			column.ReadOnly = options.Contains("ReadOnly");
			column.Visible = !options.Contains("Hidden");
			int width;
			if (fields.Length > 3 && int.TryParse(fields[3], out width) && width > 0)
			{
				column.Width = width;
			}
			GridEXColumn gridColumn = new GridEXColumn(column.Name, fields[1].Trim().Length > 0 ? fields[1].Trim() : null, column);
			this.RootTable.Columns.Items.Add(gridColumn);
			base.Columns.Add(column);
			if (options.Contains("Sort"))
			{
				this.sortColumn = gridColumn;
			}
			if (list != null && list.StartsWith("List=", StringComparison.Ordinal))
			{
				foreach (string entry in list.Substring(5).Split(','))
				{
					string[] pair = entry.Split(new[] { ':' }, 2);
					gridColumn.ValueList.Add(new GridEXValueListItem(ParseListValue(pair[0]), pair.Length > 1 ? pair[1] : pair[0]));
				}
			}
		}

		private static object ParseListValue(string text)
		{
			int whole;
			double real;
			if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out whole))
			{
				return whole;
			}
			return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out real) ? (object)real : text;
		}

		private void OnListChanged(object sender, ListChangedEventArgs e)
		{
			if (this.list == null && this.dataSource is IListSource source)
			{
				this.list = source.GetList();
			}
			if (this.deleting)
			{
				return;
			}
			if (base.Columns.Count == 0 && (e.ListChangedType == ListChangedType.Reset || e.ListChangedType == ListChangedType.PropertyDescriptorChanged))
			{
				this.BuildColumns();
				return;
			}
			this.RefreshRows();
		}

		// Reloads the rows from the list: the row count follows the list, set texts and tool tips are dropped.
		private void RefreshRows()
		{
			this.TextOverrides.Clear();
			this.ToolTips.Clear();
			int count = this.list?.Count ?? 0;
			if (this.sortColumn != null)
			{
				this.order = Enumerable.Range(0, count).OrderBy(i => this.ReadMember(this.list[i], this.sortColumn), Comparer<object>.Default).ToArray();
			}
			int old = this.Rows.Count;
			if (base.Columns.Count == 0 || old == count)
			{
				this.Invalidate();
				return;
			}
			this.CancelAndEndEdit();
			this.RowCount = count;
			this.Invalidate();
			this.RowCountChanged?.Invoke(this, EventArgs.Empty);
		}

		private void CancelAndEndEdit()
		{
			if (this.IsCurrentCellInEditMode)
			{
				this.cancelling = true;
				try
				{
					this.CancelEdit();
					this.EndEdit();
				}
				finally
				{
					this.cancelling = false;
				}
			}
		}

		private GridEXColumn ColumnAt(int index)
		{
			return index >= 0 && index < base.Columns.Count ? this.RootTable.Columns[base.Columns[index]] : null;
		}

		protected override void OnCellValueNeeded(DataGridViewCellValueEventArgs e)
		{
			GridEXColumn column = this.ColumnAt(e.ColumnIndex);
			if (column != null)
			{
				object value = this.ReadValue(e.RowIndex, column);
				e.Value = value == null && column.Column is DataGridViewCheckBoxColumn ? (object)false : value;
			}
			base.OnCellValueNeeded(e);
		}

		protected override void OnCellValuePushed(DataGridViewCellValueEventArgs e)
		{
			base.OnCellValuePushed(e);
			GridEXColumn column = this.ColumnAt(e.ColumnIndex);
			object owner = null;
			PropertyDescriptor property = column == null ? null : this.Target(e.RowIndex, column, out owner);
			object value;
			if (property == null || property.IsReadOnly || !TryConvert(e.Value, property.PropertyType, out value))
			{
				return;
			}
			property.SetValue(owner, value);
			this.TextOverrides.Remove(new KeyValuePair<int, GridEXColumn>(e.RowIndex, column));
			this.OnCellUpdated(new ColumnActionEventArgs(column));
		}

		protected override void OnCellFormatting(DataGridViewCellFormattingEventArgs e)
		{
			GridEXColumn column = this.ColumnAt(e.ColumnIndex);
			GridEXValueListItem item = column?.ValueList.Find(e.Value);
			if (item != null)
			{
				e.Value = item.Text;
				e.FormattingApplied = true;
			}
			string text;
			if (column != null && !(column.Column is DataGridViewComboBoxColumn) && !(column.Column is DataGridViewCheckBoxColumn)
				&& this.TextOverrides.TryGetValue(new KeyValuePair<int, GridEXColumn>(e.RowIndex, column), out text))
			{
				e.Value = text;
				e.FormattingApplied = true;
			}
			base.OnCellFormatting(e);
		}

		protected override void OnCellToolTipTextNeeded(DataGridViewCellToolTipTextNeededEventArgs e)
		{
			GridEXColumn column = this.ColumnAt(e.ColumnIndex);
			string text;
			if (column != null && this.ToolTips.TryGetValue(new KeyValuePair<int, GridEXColumn>(e.RowIndex, column), out text))
			{
				e.ToolTipText = text;
			}
			base.OnCellToolTipTextNeeded(e);
		}

		protected override void OnRowPrePaint(DataGridViewRowPrePaintEventArgs e)
		{
			GridEXRow row = this.GetRow(e.RowIndex);
			if (row != null)
			{
				this.FormattingRow?.Invoke(this, new RowLoadEventArgs(row));
			}
			base.OnRowPrePaint(e);
		}

		protected override void OnDataError(bool displayErrorDialogIfNoHandler, DataGridViewDataErrorEventArgs e)
		{
			// A value missing from a drop-down's value list is shown blank rather than reported.
			if ((e.Context & (DataGridViewDataErrorContexts.Formatting | DataGridViewDataErrorContexts.Display)) != 0)
			{
				e.ThrowException = false;
				return;
			}
			base.OnDataError(displayErrorDialogIfNoHandler, e);
		}

		protected override void OnCellMouseDown(DataGridViewCellMouseEventArgs e)
		{
			if (e.RowIndex >= 0 && e.ColumnIndex >= 0 && (e.RowIndex != this.CurrentCellAddress.Y || e.ColumnIndex != this.CurrentCellAddress.X))
			{
				this.OnCurrentCellChanging(new CurrentCellChangingEventArgs(this.GetRow(e.RowIndex)));
			}
			this.mouseChanging = true;
			try
			{
				base.OnCellMouseDown(e);
			}
			finally
			{
				this.mouseChanging = false;
			}
		}

		protected override bool SetCurrentCellAddressCore(int columnIndex, int rowIndex, bool setAnchorCellAddress, bool validateCurrentCell, bool throughMouseClick)
		{
			if (!throughMouseClick && !this.mouseChanging && rowIndex >= 0 && rowIndex < this.Rows.Count
				&& (rowIndex != this.CurrentCellAddress.Y || columnIndex != this.CurrentCellAddress.X))
			{
				this.OnCurrentCellChanging(new CurrentCellChangingEventArgs(this.GetRow(rowIndex)));
			}
			return base.SetCurrentCellAddressCore(columnIndex, rowIndex, setAnchorCellAddress, validateCurrentCell, throughMouseClick);
		}

		protected override void OnCellBeginEdit(DataGridViewCellCancelEventArgs e)
		{
			GridEXColumn column = this.ColumnAt(e.ColumnIndex);
			if (column != null)
			{
				EditingCellEventArgs args = new EditingCellEventArgs(column);
				this.OnEditingCell(args);
				e.Cancel |= args.Cancel;
			}
			base.OnCellBeginEdit(e);
		}

		protected override void OnEditingControlShowing(DataGridViewEditingControlShowingEventArgs e)
		{
			this.DetachEditingControl();
			this.editingControl = e.Control;
			if (e.Control is ComboBox combo)
			{
				combo.DropDown += this.OnEditorDropDown;
				combo.SelectionChangeCommitted += this.OnEditorValueChanged;
			}
			else
			{
				e.Control.TextChanged += this.OnEditorValueChanged;
			}
			base.OnEditingControlShowing(e);
		}

		private void DetachEditingControl()
		{
			if (this.editingControl is ComboBox combo)
			{
				combo.DropDown -= this.OnEditorDropDown;
				combo.SelectionChangeCommitted -= this.OnEditorValueChanged;
			}
			else if (this.editingControl != null)
			{
				this.editingControl.TextChanged -= this.OnEditorValueChanged;
			}
			this.editingControl = null;
		}

		private void OnEditorDropDown(object sender, EventArgs e)
		{
			GridEXColumn column = this.ColumnAt(this.CurrentCellAddress.X);
			if (column != null)
			{
				this.OnDropDown(new ColumnActionEventArgs(column));
			}
		}

		private void OnEditorValueChanged(object sender, EventArgs e)
		{
			GridEXColumn column = this.ColumnAt(this.CurrentCellAddress.X);
			if (column != null && this.IsCurrentCellInEditMode)
			{
				this.CellValueChanged?.Invoke(this, new ColumnActionEventArgs(column));
			}
		}

		protected override void OnCurrentCellDirtyStateChanged(EventArgs e)
		{
			base.OnCurrentCellDirtyStateChanged(e);
			GridEXColumn column = this.ColumnAt(this.CurrentCellAddress.X);
			if (column != null && column.Column is DataGridViewCheckBoxColumn && this.IsCurrentCellDirty && !this.cancelling)
			{
				// A check box takes effect at once.
				this.CellValueChanged?.Invoke(this, new ColumnActionEventArgs(column));
				this.OnUpdatingCell(new UpdatingCellEventArgs(column));
				this.CommitEdit(DataGridViewDataErrorContexts.Commit);
			}
		}

		protected override void OnCellValidating(DataGridViewCellValidatingEventArgs e)
		{
			GridEXColumn column = this.ColumnAt(e.ColumnIndex);
			if (column != null && this.IsCurrentCellInEditMode && !this.cancelling)
			{
				UpdatingCellEventArgs args = new UpdatingCellEventArgs(column);
				this.OnUpdatingCell(args);
				object owner;
				object value;
				PropertyDescriptor property = this.Target(e.RowIndex, column, out owner);
				if (args.Cancel || (property != null && !(column.Column is DataGridViewComboBoxColumn) && !TryConvert(e.FormattedValue, property.PropertyType, out value)))
				{
					e.Cancel = true;
				}
			}
			base.OnCellValidating(e);
		}

		protected override void OnCellEndEdit(DataGridViewCellEventArgs e)
		{
			this.DetachEditingControl();
			GridEXColumn column = this.ColumnAt(e.ColumnIndex);
			base.OnCellEndEdit(e);
			if (column != null && !this.cancelling)
			{
				this.CellEdited?.Invoke(this, new ColumnActionEventArgs(column));
			}
		}

		protected override void OnCellDoubleClick(DataGridViewCellEventArgs e)
		{
			base.OnCellDoubleClick(e);
			GridEXRow row = this.GetRow(e.RowIndex);
			if (row != null)
			{
				this.RowDoubleClick?.Invoke(this, new RowActionEventArgs(row));
			}
		}

		protected override bool IsInputKey(Keys keyData)
		{
			return (keyData & Keys.KeyCode) == Keys.Escape ? this.AcceptsEscape : base.IsInputKey(keyData);
		}

		protected override bool ProcessDialogKey(Keys keyData)
		{
			if ((keyData & Keys.KeyCode) == Keys.Escape && this.IsCurrentCellInEditMode)
			{
				GridEXColumn column = this.ColumnAt(this.CurrentCellAddress.X);
				ColumnActionCancelEventArgs args = new ColumnActionCancelEventArgs(column);
				this.OnCancelingCellEdit(args);
				if (!args.Cancel)
				{
					this.CancelAndEndEdit();
					this.OnCellEditCanceled(new ColumnActionEventArgs(column));
				}
				return true;
			}
			return base.ProcessDialogKey(keyData);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Delete && this.AllowDelete == InheritableBoolean.True && !this.IsCurrentCellInEditMode && this.list != null && this.SelectedRows.Count > 0)
			{
				this.DeleteSelectedRecords();
				e.Handled = true;
			}
			base.OnKeyDown(e);
		}

		private void DeleteSelectedRecords()
		{
			List<object> items = new List<object>();
			foreach (GridEXSelectedItem item in this.SelectedItems)
			{
				items.Add(this.Item(item.Position));
			}
			this.deleting = true;
			try
			{
				foreach (object item in items)
				{
					this.list.Remove(item);
				}
			}
			finally
			{
				this.deleting = false;
			}
			this.RefreshRows();
			this.RecordsDeleted?.Invoke(this, EventArgs.Empty);
		}
	}
}
