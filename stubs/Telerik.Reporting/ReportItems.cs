// Stand-in for Telerik Reporting (Telerik.Reporting): the report model, i.e. the report and its sections,
// text boxes, pictures, panels, sub-reports, tables, bindings, data sources, formatting rules and page settings.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing.Printing;
using Telerik.Reporting.Drawing;

namespace Telerik.Reporting
{
	public enum DockingStyle
	{
		None,
		Top,
		Bottom,
		Left,
		Right,
		Fill
	}

	public enum PageBreak
	{
		None,
		Before,
		After,
		BeforeAndAfter
	}

	public enum FilterOperator
	{
		Equal,
		NotEqual,
		LessThan,
		LessOrEqual,
		GreaterThan,
		GreaterOrEqual
	}

	// Children of a report item; adding an item makes this collection's owner its parent.
	public class ItemCollection : Collection<ReportItemBase>
	{
		private readonly ReportItemBase owner;

		internal ItemCollection(ReportItemBase owner)
		{
			this.owner = owner;
		}

		public ReportItemBase this[string name]
		{
			get
			{
				foreach (ReportItemBase item in this)
				{
					if (string.Equals(item.Name, name, StringComparison.OrdinalIgnoreCase))
					{
						return item;
					}
				}
				return null;
			}
		}

		public void AddRange(ReportItemBase[] items)
		{
			foreach (ReportItemBase item in items)
			{
				this.Add(item);
			}
		}

		protected override void InsertItem(int index, ReportItemBase item)
		{
			item.Parent = this.owner;
			base.InsertItem(index, item);
		}
	}

	public class Binding
	{
		public Binding(string propertyPath, string expression)
		{
			this.PropertyPath = propertyPath;
			this.Expression = expression;
		}

		public string PropertyPath { get; set; }

		public string Expression { get; set; }
	}

	public class Filter
	{
		public Filter(string expression, FilterOperator @operator, string value)
		{
			this.Expression = expression;
			this.Operator = @operator;
			this.Value = value;
		}

		public string Expression { get; set; }

		public FilterOperator Operator { get; set; }

		public string Value { get; set; }
	}

	// When every filter holds for the item's data, the rule's style is laid over the item's own.
	public class FormattingRule
	{
		public List<Filter> Filters { get; } = new List<Filter>();

		public Style Style { get; } = new Style();
	}

	public abstract class ReportItemBase
	{
		protected ReportItemBase()
		{
			this.Items = new ItemCollection(this);
		}

		public string Name { get; set; }

		public ItemCollection Items { get; }

		public ReportItemBase Parent { get; internal set; }

		public Style Style { get; } = new Style();

		public string StyleName { get; set; }

		public List<Binding> Bindings { get; } = new List<Binding>();

		public List<FormattingRule> ConditionalFormatting { get; } = new List<FormattingRule>();

		public bool Visible { get => this.Style.Visible; set => this.Style.Visible = value; }

		internal Report Report
		{
			get
			{
				ReportItemBase item = this;
				while (item != null && !(item is Report))
				{
					item = item.Parent;
				}
				return (Report)item;
			}
		}

		public override string ToString() => this.GetType().Name + " " + this.Name;
	}

	public abstract class ReportItem : ReportItemBase
	{
		public PointU Location { get; set; }

		public SizeU Size { get; set; }

		public DockingStyle Docking { get; set; }

		public Unit Left { get => this.Location.X; set => this.Location = new PointU(value, this.Location.Y); }

		public Unit Top { get => this.Location.Y; set => this.Location = new PointU(this.Location.X, value); }

		public Unit Width { get => this.Size.Width; set => this.Size = new SizeU(value, this.Size.Height); }

		public Unit Height { get => this.Size.Height; set => this.Size = new SizeU(this.Size.Width, value); }
	}

	public abstract class ReportAction
	{
	}

	public class NavigateToUrlAction : ReportAction
	{
		public string Url { get; set; }
	}

	public class TextBox : ReportItem
	{
		// A value starting with '=' is an expression; any other text is shown as it is, with each {expression} in it
		// replaced by its value.
		public string Value { get; set; } = "";

		public string Format { get; set; }

		public bool Multiline { get; set; } = true;

		public bool TextWrap { get; set; } = true;

		public bool CanGrow { get; set; } = true;

		public bool CanShrink { get; set; }

		public ReportAction Action { get; set; }
	}

	public class PictureBox : ReportItem
	{
		// An Image, image bytes, a file name, or an expression (string starting with '=') giving one of these.
		public object Value { get; set; }

		public string MimeType { get; set; }

		public ImageSizeMode Sizing { get; set; } = ImageSizeMode.ScaleProportional;

		public ReportAction Action { get; set; }
	}

	public class Panel : ReportItem
	{
		public bool CanShrink { get; set; }
	}

	public abstract class ReportSource
	{
	}

	public class InstanceReportSource : ReportSource
	{
		public Report ReportDocument { get; set; }
	}

	public class SubReport : ReportItem
	{
		public ReportSource ReportSource { get; set; }

		public bool KeepTogether { get; set; } = true;
	}

	public class Grouping
	{
		public Grouping(string expression)
		{
			this.Expression = expression;
		}

		public string Expression { get; set; }
	}

	public class TableGroup
	{
		public string Name { get; set; }

		// The header cell of a column group.
		public ReportItem ReportItem { get; set; }

		public List<Grouping> Groupings { get; } = new List<Grouping>();
	}

	public class TableBodyColumn
	{
		public TableBodyColumn(Unit width)
		{
			this.Width = width;
		}

		public Unit Width { get; set; }
	}

	public class TableBodyRow
	{
		public TableBodyRow(Unit height)
		{
			this.Height = height;
		}

		public Unit Height { get; set; }
	}

	public class TableBody
	{
		private readonly Dictionary<long, ReportItem> cells = new Dictionary<long, ReportItem>();

		public List<TableBodyColumn> Columns { get; } = new List<TableBodyColumn>();

		public List<TableBodyRow> Rows { get; } = new List<TableBodyRow>();

		public void SetCellContent(int rowIndex, int columnIndex, ReportItem item) => this.cells[((long)rowIndex << 32) | (uint)columnIndex] = item;

		public ReportItem GetCellContent(int rowIndex, int columnIndex)
		{
			this.cells.TryGetValue(((long)rowIndex << 32) | (uint)columnIndex, out ReportItem item);
			return item;
		}
	}

	// A simple table: one header row from the column groups' items, then the body rows once per data item.
	public class Table : ReportItem
	{
		public TableBody Body { get; } = new TableBody();

		public List<TableGroup> ColumnGroups { get; } = new List<TableGroup>();

		public List<TableGroup> RowGroups { get; } = new List<TableGroup>();

		public bool ColumnHeadersPrintOnEveryPage { get; set; }

		public object DataSource { get; set; }
	}

	public abstract class ReportSectionBase : ReportItemBase
	{
		public Unit Height { get; set; }
	}

	public class DetailSection : ReportSectionBase
	{
		public PageBreak PageBreak { get; set; }
	}

	public class PageHeaderSection : ReportSectionBase
	{
	}

	public class PageFooterSection : ReportSectionBase
	{
	}

	public class ReportHeaderSection : ReportSectionBase
	{
	}

	public class ReportFooterSection : ReportSectionBase
	{
	}

	public class GroupHeaderSection : ReportSectionBase
	{
		public bool PrintOnEveryPage { get; set; }
	}

	public class GroupFooterSection : ReportSectionBase
	{
		public bool PrintOnEveryPage { get; set; }
	}

	// A group without groupings holds all the data rows once: its header comes before them and its footer after.
	public class Group
	{
		public string Name { get; set; }

		public GroupHeaderSection GroupHeader { get; set; }

		public GroupFooterSection GroupFooter { get; set; }

		public List<Grouping> Groupings { get; } = new List<Grouping>();
	}

	// DataSource is a Type (created, then DataMember is called on it if it has such a method) or an object or list.
	public class ObjectDataSource
	{
		public object DataSource { get; set; }

		public string DataMember { get; set; }

		public string Name { get; set; }
	}

	public class PageSettings
	{
		public bool Landscape { get; set; }

		public bool ContinuousPaper { get; set; }

		public MarginsU Margins { get; set; } = new MarginsU(Unit.Inch(1), Unit.Inch(1), Unit.Inch(1), Unit.Inch(1));

		public PaperKind PaperKind { get; set; } = PaperKind.Letter;

		// Used when PaperKind is Custom; given portrait (Landscape turns it).
		public SizeU PaperSize { get; set; }

		public int ColumnCount { get; set; } = 1;

		public Unit ColumnSpacing { get; set; }

		public SideValues<BorderType> BorderStyle { get; } = new SideValues<BorderType>();
	}

	public class Report : ReportItemBase, ISupportInitialize
	{
		public object DataSource { get; set; }

		public PageSettings PageSettings { get; } = new PageSettings();

		public List<StyleRule> StyleSheet { get; } = new List<StyleRule>();

		public Unit Width { get; set; }

		public List<Group> Groups { get; } = new List<Group>();

		public event EventHandler ItemDataBound;

		internal void OnItemDataBound(object processingItem) => this.ItemDataBound?.Invoke(processingItem ?? this, EventArgs.Empty);

		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}
	}
}
