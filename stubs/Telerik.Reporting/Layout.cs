// Stand-in for Telerik Reporting (Telerik.Reporting.Processing): lays a report out on pages. Items are placed at
// their locations or docked in the order of their containers (Top, Bottom, Left, Right, Fill; hidden items take no
// room); sub-reports and tables grow with their data and continue on the next pages, with the headers that
// print on every page repeated; a detail's PageBreak starts a new page; page headers and footers see PageNumber
// and PageCount. The bound values are kept too, for the CSV export.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Reflection;
using Telerik.Reporting.Drawing;

namespace Telerik.Reporting.Processing
{
	// What is drawn: a box (background and borders) with text or an image in it, in points.
	internal sealed class PageElement
	{
		public RectangleF Bounds;
		public Style Style;
		public string Text;
		public Image Image;
		public ImageSizeMode Sizing;
		public string Url;

		public PageElement MovedBy(float dx, float dy)
		{
			PageElement moved = (PageElement)this.MemberwiseClone();
			moved.Bounds.Offset(dx, dy);
			return moved;
		}
	}

	internal sealed class RenderedPage
	{
		public SizeF Size;
		public List<PageElement> Elements = new List<PageElement>();
	}

	// A slice of the report flow that is never split over two pages.
	internal sealed class Block
	{
		public float Height;
		public List<PageElement> Elements = new List<PageElement>();
		public bool BreakBefore;
		public bool BreakAfter;
		public bool KeepWithNext;
		public List<Block> Repeats = new List<Block>();
		public object DataObject;
		public object PageData;
	}

	// The bound values of one detail or table row; a row's children are the rows of its sub-reports and tables.
	internal sealed class ValueRecord
	{
		public List<KeyValuePair<string, string>> Values = new List<KeyValuePair<string, string>>();
		public List<bool> Static = new List<bool>();
		public List<ValueRecord> Children = new List<ValueRecord>();

		public ValueRecord AddChild()
		{
			ValueRecord child = new ValueRecord();
			this.Children.Add(child);
			return child;
		}
	}

	internal sealed class ReportLayout
	{
		private int pageNumber;
		private int pageCount;
		private float bodyWidth;

		public List<RenderedPage> Pages { get; } = new List<RenderedPage>();

		public ValueRecord Values { get; } = new ValueRecord();

		public static ReportLayout Run(Report report)
		{
			ReportLayout layout = new ReportLayout();
			layout.Lay(report);
			return layout;
		}

		public static Report ReportOf(ReportSource source)
		{
			Report report = (source as InstanceReportSource)?.ReportDocument;
			if (report == null)
			{
				throw new ArgumentException("The report source holds no report.");
			}
			return report;
		}

		public static SizeF PageSize(PageSettings settings)
		{
			SizeF size;
			switch (settings.PaperKind)
			{
				case PaperKind.Custom: size = new SizeF(settings.PaperSize.Width.Points, settings.PaperSize.Height.Points); break;
				case PaperKind.A3: size = Mm(297, 420); break;
				case PaperKind.A4: size = Mm(210, 297); break;
				case PaperKind.A5: size = Mm(148, 210); break;
				case PaperKind.Legal: size = new SizeF(612, 1008); break;
				// Paper kinds other than Custom, A3, A4, A5 and Legal get the Letter size here
				// (612 by 792 points), unlike Telerik Reporting, which gives each standard paper
				// kind its own size.
				default: size = new SizeF(612, 792); break;
			}
			if (size.Width <= 0 || size.Height <= 0)
			{
				size = new SizeF(612, 792);
			}
			bool wide = size.Width > size.Height;
			return settings.Landscape != wide ? new SizeF(size.Height, size.Width) : size;
		}

		private static SizeF Mm(float w, float h) => new SizeF(w * 72f / 25.4f, h * 72f / 25.4f);

		private void Lay(Report report)
		{
			SizeF pageSize = PageSize(report.PageSettings);
			MarginsU margins = report.PageSettings.Margins;
			RectangleF body = RectangleF.FromLTRB(margins.Left.Points, margins.Top.Points, pageSize.Width - margins.Right.Points, pageSize.Height - margins.Bottom.Points);
			PageHeaderSection pageHeader = report.Items.OfType<PageHeaderSection>().FirstOrDefault(s => s.Visible);
			PageFooterSection pageFooter = report.Items.OfType<PageFooterSection>().FirstOrDefault(s => s.Visible);
			float headerHeight = pageHeader?.Height.Points ?? 0;
			float footerHeight = pageFooter?.Height.Points ?? 0;
			float available = body.Height - headerHeight - footerHeight;
			this.bodyWidth = body.Width;

			List<Block> flow = this.ProcessReport(report, null, 0, new List<Block>(), this.Values);
			List<List<KeyValuePair<Block, float>>> placed = Paginate(flow, available);

			this.pageCount = placed.Count;
			for (int i = 0; i < placed.Count; i++)
			{
				this.pageNumber = i + 1;
				RenderedPage page = new RenderedPage { Size = pageSize };
				object pageData = placed[i].Select(p => p.Key.PageData ?? p.Key.DataObject).FirstOrDefault(d => d != null);
				foreach (KeyValuePair<Block, float> entry in placed[i])
				{
					foreach (PageElement element in entry.Key.Elements)
					{
						page.Elements.Add(element.MovedBy(body.Left, body.Top + headerHeight + entry.Value));
					}
				}
				if (pageHeader != null)
				{
					this.AddPageSection(page, pageHeader, report, pageData, body.Left, body.Top);
				}
				if (pageFooter != null)
				{
					this.AddPageSection(page, pageFooter, report, pageData, body.Left, body.Bottom - footerHeight);
				}
				SideValues<BorderType> border = report.PageSettings.BorderStyle;
				if (border.Get(0, true).HasValue || border.Get(1, true).HasValue || border.Get(2, true).HasValue || border.Get(3, true).HasValue)
				{
					Style style = new Style();
					style.BorderStyle.MergeFrom(border);
					page.Elements.Add(new PageElement { Bounds = body, Style = style });
				}
				this.Pages.Add(page);
			}
		}

		private void AddPageSection(RenderedPage page, ReportSectionBase section, Report report, object data, float x, float y)
		{
			ProcessingElement reportElement = new ProcessingElement(report, data, null);
			foreach (Block block in this.LaySection(section, new ProcessingElement(section, data, reportElement), 0, new List<Block>(), null))
			{
				foreach (PageElement element in block.Elements)
				{
					page.Elements.Add(element.MovedBy(x, y));
				}
				y += block.Height;
			}
		}

		// Places the blocks top-down; a block that does not fit starts a new page, which first repeats the headers
		// that the block carries. A header kept with the next block moves on with it.
		private static List<List<KeyValuePair<Block, float>>> Paginate(List<Block> flow, float available)
		{
			List<List<KeyValuePair<Block, float>>> pages = new List<List<KeyValuePair<Block, float>>>();
			List<KeyValuePair<Block, float>> page = new List<KeyValuePair<Block, float>>();
			float y = 0;
			bool hasBody = false;
			for (int i = 0; i < flow.Count; i++)
			{
				Block block = flow[i];
				float need = block.Height + (block.KeepWithNext && i + 1 < flow.Count ? flow[i + 1].Height : 0);
				if (hasBody && (block.BreakBefore || y + need > available + 0.01f))
				{
					pages.Add(page);
					page = new List<KeyValuePair<Block, float>>();
					y = 0;
					hasBody = false;
					foreach (Block header in block.Repeats)
					{
						page.Add(new KeyValuePair<Block, float>(header, y));
						y += header.Height;
					}
				}
				page.Add(new KeyValuePair<Block, float>(block, y));
				y += block.Height;
				hasBody = true;
				if (block.BreakAfter && i + 1 < flow.Count)
				{
					pages.Add(page);
					page = new List<KeyValuePair<Block, float>>();
					y = 0;
					hasBody = false;
				}
			}
			if (page.Count > 0 || pages.Count == 0)
			{
				pages.Add(page);
			}
			return pages;
		}

		private List<Block> ProcessReport(Report report, ProcessingElement parent, float x, List<Block> repeats, ValueRecord record)
		{
			ProcessingElement reportElement = new ProcessingElement(report, parent?.DataObject, parent);
			this.ApplyBindings(report, reportElement);
			List<object> rows = ResolveData(report.DataSource);
			ProcessingElement scope = new ProcessingElement(report, rows.FirstOrDefault(), parent);
			report.OnItemDataBound(scope);

			List<Block> flow = new List<Block>();
			foreach (ReportHeaderSection header in report.Items.OfType<ReportHeaderSection>())
			{
				flow.AddRange(this.LaySection(header, new ProcessingElement(header, scope.DataObject, scope), x, repeats, record));
			}
			List<Block> innerRepeats = new List<Block>(repeats);
			if (rows.Count > 0)
			{
				foreach (Group group in report.Groups)
				{
					if (group.GroupHeader != null)
					{
						List<Block> headerBlocks = this.LaySection(group.GroupHeader, new ProcessingElement(group.GroupHeader, scope.DataObject, scope), x, repeats, record);
						headerBlocks.ForEach(b => b.KeepWithNext = true);
						flow.AddRange(headerBlocks);
						if (group.GroupHeader.PrintOnEveryPage)
						{
							innerRepeats.AddRange(headerBlocks);
						}
					}
				}
				DetailSection detail = report.Items.OfType<DetailSection>().FirstOrDefault();
				if (detail != null)
				{
					foreach (object row in rows)
					{
						ValueRecord rowRecord = record?.AddChild();
						List<Block> blocks = this.LaySection(detail, new ProcessingElement(detail, row, scope), x, innerRepeats, rowRecord);
						if (blocks.Count > 0)
						{
							blocks[0].BreakBefore |= detail.PageBreak == PageBreak.Before || detail.PageBreak == PageBreak.BeforeAndAfter;
							blocks[blocks.Count - 1].BreakAfter |= detail.PageBreak == PageBreak.After || detail.PageBreak == PageBreak.BeforeAndAfter;
						}
						if (parent == null)
						{
							blocks.ForEach(b => b.PageData = row);
						}
						flow.AddRange(blocks);
					}
				}
				foreach (Group group in Enumerable.Reverse(report.Groups))
				{
					if (group.GroupFooter != null)
					{
						flow.AddRange(this.LaySection(group.GroupFooter, new ProcessingElement(group.GroupFooter, scope.DataObject, scope), x, repeats, record));
					}
				}
			}
			foreach (ReportFooterSection footer in report.Items.OfType<ReportFooterSection>())
			{
				flow.AddRange(this.LaySection(footer, new ProcessingElement(footer, scope.DataObject, scope), x, repeats, record));
			}
			return flow;
		}

		// Rows of a data source: a list gives its items, an ObjectDataSource the result of its member, no source one
		// empty row, any other object itself.
		internal static List<object> ResolveData(object source)
		{
			if (source is ObjectDataSource objectSource)
			{
				object data = objectSource.DataSource;
				if (data is Type type)
				{
					MethodInfo method = string.IsNullOrEmpty(objectSource.DataMember) ? null : type.GetMethod(objectSource.DataMember, Type.EmptyTypes);
					if (method == null)
					{
						return new List<object>();
					}
					data = method.Invoke(method.IsStatic ? null : Activator.CreateInstance(type), null);
				}
				else if (data != null && !string.IsNullOrEmpty(objectSource.DataMember))
				{
					data = Expressions.GetMember(data, objectSource.DataMember);
				}
				return ResolveData(data);
			}
			if (source is IListSource listSource)
			{
				source = listSource.GetList();
			}
			if (source is IEnumerable items && !(source is string))
			{
				return items.Cast<object>().ToList();
			}
			return new List<object> { source };
		}

		/// <summary>
		/// Bindings are applied here only to reports, sub-reports and tables, the items that
		/// ProcessReport and Grow pass in. Those on text boxes, pictures, panels and sections are
		/// never evaluated, whereas Telerik Reporting applies the bindings of every item it
		/// processes.
		/// </summary>
		private void ApplyBindings(ReportItemBase item, ProcessingElement element)
		{
			foreach (Binding binding in item.Bindings)
			{
				Expressions.SetPath(item, binding.PropertyPath, Expressions.Evaluate(binding.Expression, this.Context(element)));
			}
		}

		private EvalContext Context(ProcessingElement element) =>
			new EvalContext { Element = element, PageNumber = this.pageNumber, PageCount = this.pageCount };

		// The style an item is drawn with: the matching style sheet rules, then its own style, then the formatting
		// rules whose filters hold.
		private Style EffectiveStyle(ReportItemBase item, ProcessingElement element)
		{
			Style style = new Style();
			Report report = item.Report;
			if (report != null)
			{
				foreach (StyleRule rule in report.StyleSheet)
				{
					if (rule.Selectors.Any(s => s.Matches(item)))
					{
						style.MergeFrom(rule.Style);
					}
				}
			}
			style.MergeFrom(item.Style);
			foreach (FormattingRule rule in item.ConditionalFormatting)
			{
				if (rule.Filters.All(f => this.Holds(f, element)))
				{
					style.MergeFrom(rule.Style);
				}
			}
			return style;
		}

		// A filter that cannot be evaluated (a field the data lacks) does not hold.
		private bool Holds(Filter filter, ProcessingElement element)
		{
			try
			{
				return Expressions.Holds(filter, this.Context(element));
			}
			catch (Exception)
			{
				return false;
			}
		}

		private sealed class Laid
		{
			public ReportItem Item;
			public RectangleF Rect;
			public Style Style;
			public ProcessingElement Element;
			public bool Grows => this.Item is SubReport || this.Item is Table;
		}

		// Docks or places the visible items of a container inside `area`.
		private List<Laid> Arrange(IEnumerable<ReportItemBase> items, RectangleF area, ProcessingElement parent)
		{
			List<Laid> laid = new List<Laid>();
			RectangleF rest = area;
			foreach (ReportItem item in items.OfType<ReportItem>())
			{
				ProcessingElement element = new ProcessingElement(item, parent.DataObject, parent);
				Style style = this.EffectiveStyle(item, element);
				if (!style.Visible)
				{
					continue;
				}
				float w = item.Width.Points;
				float h = item.Height.Points;
				RectangleF rect;
				switch (item.Docking)
				{
					case DockingStyle.Top:
						rect = new RectangleF(rest.X, rest.Y, rest.Width, h);
						rest = RectangleF.FromLTRB(rest.Left, rest.Top + h, rest.Right, Math.Max(rest.Top + h, rest.Bottom));
						break;
					case DockingStyle.Bottom:
						rect = new RectangleF(rest.X, rest.Bottom - h, rest.Width, h);
						rest.Height = Math.Max(0, rest.Height - h);
						break;
					case DockingStyle.Left:
						rect = new RectangleF(rest.X, rest.Y, w, rest.Height);
						rest = RectangleF.FromLTRB(rest.Left + w, rest.Top, Math.Max(rest.Left + w, rest.Right), rest.Bottom);
						break;
					case DockingStyle.Right:
						rect = new RectangleF(rest.Right - w, rest.Y, w, rest.Height);
						rest.Width = Math.Max(0, rest.Width - w);
						break;
					case DockingStyle.Fill:
						rect = rest;
						break;
					default:
						rect = new RectangleF(area.X + item.Left.Points, area.Y + item.Top.Points, w, h);
						break;
				}
				laid.Add(new Laid { Item = item, Rect = rect, Style = style, Element = element });
			}
			return laid;
		}

		// A section instance as blocks: the part above each growing item, the blocks of that item, and the rest.
		private List<Block> LaySection(ReportSectionBase section, ProcessingElement element, float x, List<Block> repeats, ValueRecord record)
		{
			List<Block> blocks = new List<Block>();
			Style sectionStyle = this.EffectiveStyle(section, element);
			if (!sectionStyle.Visible)
			{
				return blocks;
			}
			Report report = section.Report;
			float width = report != null && report.Width.Points > 0 ? report.Width.Points : this.bodyWidth;
			float height = section.Height.Points;
			List<Laid> laid = this.Arrange(section.Items, new RectangleF(0, 0, width, height), element);
			float sectionHeight = laid.Count == 0 ? height : Math.Max(height, laid.Max(l => l.Rect.Bottom));
			List<Laid> growing = laid.Where(l => l.Grows).OrderBy(l => l.Rect.Top).ToList();
			List<Laid> fixedItems = laid.Where(l => !l.Grows).ToList();

			float cursor = 0;
			Block current = new Block { DataObject = element.DataObject, Repeats = repeats };
			if (growing.Count == 0)
			{
				current.Elements.Add(new PageElement { Bounds = new RectangleF(x, 0, width, sectionHeight), Style = sectionStyle });
			}
			for (int g = 0; g <= growing.Count; g++)
			{
				float end = g < growing.Count ? growing[g].Rect.Top : sectionHeight;
				float nextStart = g + 1 < growing.Count ? growing[g + 1].Rect.Top : float.MaxValue;
				foreach (Laid item in fixedItems.Where(l => g == growing.Count || (l.Rect.Top >= cursor - 0.01f && l.Rect.Top < Math.Max(end, Math.Min(growing[g].Rect.Bottom, nextStart)))).ToList())
				{
					this.Emit(item, x, -cursor, current.Elements, record);
					fixedItems.Remove(item);
				}
				current.Height = Math.Max(0, end - cursor);
				if (current.Height > 0 || current.Elements.Count > 0)
				{
					blocks.Add(current);
				}
				if (g == growing.Count)
				{
					break;
				}
				blocks.AddRange(this.Grow(growing[g], x + growing[g].Rect.X, repeats, record));
				cursor = growing[g].Rect.Bottom;
				current = new Block { DataObject = element.DataObject, Repeats = repeats };
			}
			return blocks;
		}

		// The blocks of a sub-report or table, which grow with their rows.
		private List<Block> Grow(Laid laid, float x, List<Block> repeats, ValueRecord record)
		{
			this.ApplyBindings(laid.Item, laid.Element);
			if (laid.Item is SubReport subReport)
			{
				Report inner = (subReport.ReportSource as InstanceReportSource)?.ReportDocument;
				return inner == null ? new List<Block>() : this.ProcessReport(inner, laid.Element, x, repeats, record);
			}
			return this.LayTable((Table)laid.Item, laid.Element, x, repeats, record);
		}

		private List<Block> LayTable(Table table, ProcessingElement element, float x, List<Block> repeats, ValueRecord record)
		{
			List<Block> blocks = new List<Block>();
			float[] columnX = new float[table.Body.Columns.Count + 1];
			for (int c = 0; c < table.Body.Columns.Count; c++)
			{
				columnX[c + 1] = columnX[c] + table.Body.Columns[c].Width.Points;
			}
			List<Block> rowRepeats = repeats;
			// Each column group gives at most one header cell here, and every data row repeats all
			// body rows in order. The row and column groupings of Telerik Reporting's Table are
			// not applied, so no grouped or nested rows come out.
			List<ReportItem> headers = table.ColumnGroups.Select(g => g.ReportItem).ToList();
			if (headers.Any(h => h != null))
			{
				Block header = new Block { DataObject = element.DataObject, Repeats = repeats, KeepWithNext = true };
				header.Height = headers.Where(h => h != null).Max(h => h.Height.Points);
				for (int c = 0; c < headers.Count && c < table.Body.Columns.Count; c++)
				{
					if (headers[c] != null)
					{
						this.EmitCell(headers[c], new RectangleF(x + columnX[c], 0, columnX[c + 1] - columnX[c], header.Height), element, header.Elements, record);
					}
				}
				blocks.Add(header);
				if (table.ColumnHeadersPrintOnEveryPage)
				{
					rowRepeats = new List<Block>(repeats) { header };
				}
			}
			foreach (object row in table.DataSource == null ? new List<object>() : ResolveData(table.DataSource))
			{
				ProcessingElement rowElement = new ProcessingElement(table, row, element);
				ValueRecord rowRecord = record?.AddChild();
				for (int r = 0; r < table.Body.Rows.Count; r++)
				{
					Block block = new Block { DataObject = row, Repeats = rowRepeats, Height = table.Body.Rows[r].Height.Points };
					for (int c = 0; c < table.Body.Columns.Count; c++)
					{
						ReportItem cell = table.Body.GetCellContent(r, c);
						if (cell != null)
						{
							this.EmitCell(cell, new RectangleF(x + columnX[c], 0, columnX[c + 1] - columnX[c], block.Height), rowElement, block.Elements, rowRecord);
						}
					}
					blocks.Add(block);
				}
			}
			return blocks;
		}

		private void EmitCell(ReportItem cell, RectangleF rect, ProcessingElement parent, List<PageElement> output, ValueRecord record)
		{
			ProcessingElement element = new ProcessingElement(cell, parent.DataObject, parent);
			Style style = this.EffectiveStyle(cell, element);
			if (style.Visible)
			{
				this.Emit(new Laid { Item = cell, Rect = rect, Style = style, Element = element }, 0, 0, output, record);
			}
		}

		// The page elements of one placed item (a panel with its children; a growing item nested in a panel is
		// stacked inside it without page breaks).
		private void Emit(Laid laid, float dx, float dy, List<PageElement> output, ValueRecord record)
		{
			RectangleF rect = laid.Rect;
			rect.Offset(dx, dy);
			PageElement element = new PageElement { Bounds = rect, Style = laid.Style };
			EvalContext ctx = this.Context(laid.Element);
			switch (laid.Item)
			{
				case TextBox textBox:
					try
					{
						element.Text = Expressions.EvaluateText(textBox.Value, textBox.Format, ctx);
						if (textBox.Action is NavigateToUrlAction link)
						{
							element.Url = Expressions.FormatValue(Expressions.Evaluate(link.Url, ctx), null);
						}
					}
					catch (Exception e)
					{
						element.Text = "#ERROR# " + (e.InnerException ?? e).Message;
					}
					if (!textBox.Multiline && element.Text != null)
					{
						element.Text = element.Text.Replace("\r\n", " ").Replace('\n', ' ');
					}
					if (record != null)
					{
						record.Values.Add(new KeyValuePair<string, string>(textBox.Name ?? "", element.Text));
						record.Static.Add(!Expressions.IsExpression(textBox.Value) && (textBox.Value ?? "").IndexOf('{') < 0);
					}
					output.Add(element);
					break;
				case PictureBox pictureBox:
					try
					{
						element.Image = ToImage(pictureBox.Value is string s ? Expressions.Evaluate(s, ctx) : pictureBox.Value);
					}
					catch (Exception e)
					{
						element.Text = "#ERROR# " + (e.InnerException ?? e).Message;
					}
					element.Sizing = pictureBox.Sizing;
					output.Add(element);
					break;
				case Panel panel:
					output.Add(element);
					RectangleF inner = Inset(rect, laid.Style);
					foreach (Laid child in this.Arrange(panel.Items, inner, laid.Element))
					{
						if (child.Grows)
						{
							float y = child.Rect.Y;
							foreach (Block block in this.Grow(child, child.Rect.X, new List<Block>(), record))
							{
								output.AddRange(block.Elements.Select(e => e.MovedBy(0, y)));
								y += block.Height;
							}
						}
						else
						{
							this.Emit(child, 0, 0, output, record);
						}
					}
					break;
				default:
					output.Add(element);
					break;
			}
		}

		internal static RectangleF Inset(RectangleF rect, Style style) =>
			RectangleF.FromLTRB(rect.Left + style.Padding.Left.Points, rect.Top + style.Padding.Top.Points,
				Math.Max(rect.Left + style.Padding.Left.Points, rect.Right - style.Padding.Right.Points),
				Math.Max(rect.Top + style.Padding.Top.Points, rect.Bottom - style.Padding.Bottom.Points));

		private static Image ToImage(object value)
		{
			switch (value)
			{
				case null: return null;
				case Image image: return image;
				case byte[] bytes: return Image.FromStream(new MemoryStream(bytes));
				// A string that names no existing file, such as a web address, gives no image in
				// this stub, while Telerik Reporting's PictureBox also loads images from URLs.
				case string path when path.Length > 0: return File.Exists(path) ? Image.FromFile(path) : null;
				default: return null;
			}
		}
	}
}
