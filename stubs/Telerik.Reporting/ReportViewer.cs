// Stand-in for the Telerik WinForms report viewer (Telerik.ReportViewer.WinForms, Telerik.ReportViewer.Common):
// a UserControl that lays out its ReportSource and shows the pages one under another, with a tool strip to
// print them and to export the report to PDF or CSV (raising ExportBegin first). Plain System.Windows.Forms.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Telerik.Reporting;
using Telerik.Reporting.Processing;
using Telerik.ReportViewer.Common;

namespace Telerik.ReportViewer.Common
{
	public class ExportBeginEventArgs : EventArgs
	{
		public ExportBeginEventArgs(string format, Hashtable deviceInfo)
		{
			this.Format = format;
			this.DeviceInfo = deviceInfo;
		}

		public string Format { get; }

		public Hashtable DeviceInfo { get; }

		public bool Cancel { get; set; }
	}

	public delegate void ExportBeginEventHandler(object sender, ExportBeginEventArgs e);
}

namespace Telerik.ReportViewer.WinForms
{
	public enum ViewMode
	{
		Interactive,
		PrintPreview
	}

	/// <summary>
	/// This stub lays the report out and paints it on the UI thread, inside RefreshReport and the
	/// paint handler. The Telerik viewer processes and renders the report in the background
	/// instead.
	/// </summary>
	public class ReportViewer : UserControl
	{
		private const float Gap = 16f;
		private const float PrintDpi = 300f;
		private readonly ToolStrip toolStrip;
		private readonly ToolStripLabel pageLabel;
		private readonly PagesPanel pagesPanel;
		private readonly Dictionary<int, Bitmap> pageBitmaps = new Dictionary<int, Bitmap>();
		private List<RenderedPage> pages = new List<RenderedPage>();
		private string error;
		private float zoom = 1f;
		private bool fitWidth = true;

		public ReportViewer()
		{
			this.pagesPanel = new PagesPanel { Dock = DockStyle.Fill, BackColor = SystemColors.AppWorkspace, AutoScroll = true };
			this.pagesPanel.Paint += this.PagesPanel_Paint;
			this.pagesPanel.MouseClick += this.PagesPanel_MouseClick;
			this.pagesPanel.Resize += (s, e) =>
			{
				if (this.fitWidth)
				{
					this.SetZoom(this.zoom, true);
				}
			};
			this.toolStrip = new ToolStrip { Dock = DockStyle.Top, GripStyle = ToolStripGripStyle.Hidden };
			this.pageLabel = new ToolStripLabel();
			// This stub offers only PDF and CSV in the export menu. The Telerik viewer lists more
			// rendering formats there, such as Excel and Word documents.
			ToolStripDropDownButton export = new ToolStripDropDownButton("Export");
			export.DropDownItems.Add("PDF...", null, (s, e) => this.Export("PDF"));
			export.DropDownItems.Add("CSV...", null, (s, e) => this.Export("CSV"));
			this.toolStrip.Items.AddRange(new ToolStripItem[]
			{
				new ToolStripButton("Refresh", null, (s, e) => this.RefreshReport()),
				new ToolStripButton("Print...", null, (s, e) => this.Print()),
				export,
				new ToolStripSeparator(),
				new ToolStripButton("-", null, (s, e) => this.SetZoom(this.PixelsPerPoint * 72f / 96f / 1.25f, false)),
				new ToolStripButton("+", null, (s, e) => this.SetZoom(this.PixelsPerPoint * 72f / 96f * 1.25f, false)),
				new ToolStripButton("Page width", null, (s, e) => this.SetZoom(this.zoom, true)),
				new ToolStripSeparator(),
				this.pageLabel
			});
			this.Controls.Add(this.pagesPanel);
			this.Controls.Add(this.toolStrip);
		}

		public event ExportBeginEventHandler ExportBegin;

		public ReportSource ReportSource { get; set; }

		public ViewMode ViewMode { get; set; }

		/// <summary>
		/// This stub only stores the key map and never reads it. In the Telerik viewer it sets the
		/// keyboard shortcuts used for accessible navigation of the report.
		/// </summary>
		public object AccessibilityKeyMap { get; set; }

		internal int PageCount => this.pages.Count;

		// Lays the report out again from its current data and shows the new pages.
		public void RefreshReport()
		{
			this.ClearBitmaps();
			this.error = null;
			this.pages = new List<RenderedPage>();
			if (this.ReportSource != null)
			{
				try
				{
					this.pages = ReportLayout.Run(ReportLayout.ReportOf(this.ReportSource)).Pages;
				}
				catch (Exception e)
				{
					this.error = "The report could not be shown: " + (e.InnerException ?? e).Message;
				}
			}
			this.pageLabel.Text = this.pages.Count == 1 ? "1 page" : this.pages.Count + " pages";
			this.UpdateScrollSize();
			this.pagesPanel.Invalidate();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				this.ClearBitmaps();
			}
			base.Dispose(disposing);
		}

		private void ClearBitmaps()
		{
			foreach (Bitmap bitmap in this.pageBitmaps.Values)
			{
				bitmap.Dispose();
			}
			this.pageBitmaps.Clear();
		}

		private void SetZoom(float value, bool fit)
		{
			this.fitWidth = fit;
			this.zoom = Math.Max(0.25f, Math.Min(4f, value));
			this.ClearBitmaps();
			this.UpdateScrollSize();
			this.pagesPanel.Invalidate();
		}

		// Pixels per point on screen: the zoom, or what makes the widest page fill the width of the view.
		private float PixelsPerPoint
		{
			get
			{
				if (this.fitWidth && this.pages.Count > 0)
				{
					float room = this.pagesPanel.Width - SystemInformation.VerticalScrollBarWidth - 2 * Gap;
					return Math.Max(0.2f, room / this.pages.Max(p => p.Size.Width));
				}
				return this.zoom * 96f / 72f;
			}
		}

		// Where each page is shown, in scrolled panel coordinates without the scroll offset.
		private List<RectangleF> PageRects()
		{
			List<RectangleF> rects = new List<RectangleF>();
			float width = this.pages.Count == 0 ? 0 : this.pages.Max(p => p.Size.Width) * this.PixelsPerPoint;
			float y = this.ViewMode == ViewMode.PrintPreview ? Gap : 0;
			foreach (RenderedPage page in this.pages)
			{
				float w = page.Size.Width * this.PixelsPerPoint;
				float x = Math.Max(Gap, (Math.Max(this.pagesPanel.ClientSize.Width, width + 2 * Gap) - w) / 2);
				rects.Add(new RectangleF(x, y, w, page.Size.Height * this.PixelsPerPoint));
				y += page.Size.Height * this.PixelsPerPoint + (this.ViewMode == ViewMode.PrintPreview ? Gap : 1);
			}
			return rects;
		}

		private void UpdateScrollSize()
		{
			List<RectangleF> rects = this.PageRects();
			this.pagesPanel.AutoScrollMinSize = rects.Count == 0 ? Size.Empty :
				new Size((int)(rects.Max(r => r.Width) + 2 * Gap), (int)(rects.Last().Bottom + Gap));
		}

		private void PagesPanel_Paint(object sender, PaintEventArgs e)
		{
			if (this.error != null)
			{
				e.Graphics.DrawString(this.error, this.Font, Brushes.DarkRed, 10, 10);
				return;
			}
			e.Graphics.TranslateTransform(this.pagesPanel.AutoScrollPosition.X, this.pagesPanel.AutoScrollPosition.Y);
			List<RectangleF> rects = this.PageRects();
			RectangleF visible = new RectangleF(-this.pagesPanel.AutoScrollPosition.X, -this.pagesPanel.AutoScrollPosition.Y, this.pagesPanel.ClientSize.Width, this.pagesPanel.ClientSize.Height);
			for (int i = 0; i < rects.Count; i++)
			{
				if (!rects[i].IntersectsWith(visible))
				{
					continue;
				}
				if (!this.pageBitmaps.TryGetValue(i, out Bitmap bitmap))
				{
					bitmap = PagePainter.ToBitmap(this.pages[i], 72f * this.PixelsPerPoint);
					this.pageBitmaps[i] = bitmap;
				}
				if (this.ViewMode == ViewMode.PrintPreview)
				{
					e.Graphics.FillRectangle(Brushes.DimGray, rects[i].X + 3, rects[i].Y + 3, rects[i].Width, rects[i].Height);
				}
				e.Graphics.DrawImage(bitmap, rects[i].X, rects[i].Y, rects[i].Width, rects[i].Height);
				e.Graphics.DrawRectangle(Pens.Black, rects[i].X, rects[i].Y, rects[i].Width, rects[i].Height);
			}
		}

		// A click on a text box with a link opens it.
		private void PagesPanel_MouseClick(object sender, MouseEventArgs e)
		{
			List<RectangleF> rects = this.PageRects();
			PointF at = new PointF(e.X - this.pagesPanel.AutoScrollPosition.X, e.Y - this.pagesPanel.AutoScrollPosition.Y);
			for (int i = 0; i < rects.Count; i++)
			{
				if (rects[i].Contains(at))
				{
					PointF point = new PointF((at.X - rects[i].X) / this.PixelsPerPoint, (at.Y - rects[i].Y) / this.PixelsPerPoint);
					PageElement link = this.pages[i].Elements.LastOrDefault(el => !string.IsNullOrEmpty(el.Url) && el.Bounds.Contains(point));
					if (link != null)
					{
						try
						{
							Process.Start(link.Url);
						}
						catch (Exception ex)
						{
							MessageBox.Show(this, ex.Message, "Open link");
						}
					}
				}
			}
		}

		private void Export(string format)
		{
			if (this.ReportSource == null)
			{
				return;
			}
			ExportBeginEventArgs args = new ExportBeginEventArgs(format, new Hashtable());
			this.ExportBegin?.Invoke(this, args);
			if (args.Cancel)
			{
				return;
			}
			using (SaveFileDialog dialog = new SaveFileDialog())
			{
				string extension = format.ToLowerInvariant();
				dialog.Filter = format + " files (*." + extension + ")|*." + extension + "|All files (*.*)|*.*";
				dialog.DefaultExt = extension;
				Report report = ReportLayout.ReportOf(this.ReportSource);
				dialog.FileName = (string.IsNullOrEmpty(report.Name) ? "Report" : report.Name) + "." + extension;
				if (dialog.ShowDialog(this) != DialogResult.OK)
				{
					return;
				}
				try
				{
					RenderingResult result = new ReportProcessor().RenderReport(format, this.ReportSource, args.DeviceInfo);
					File.WriteAllBytes(dialog.FileName, result.DocumentBytes);
				}
				catch (Exception e)
				{
					MessageBox.Show(this, (e.InnerException ?? e).Message, "Export");
				}
			}
		}

		private void Print()
		{
			if (this.pages.Count == 0)
			{
				return;
			}
			List<RenderedPage> printed = this.pages;
			using (PrintDocument document = new PrintDocument())
			using (PrintDialog dialog = new PrintDialog { Document = document, UseEXDialog = true, AllowSomePages = true })
			{
				SizeF first = printed[0].Size;
				document.DefaultPageSettings.Landscape = first.Width > first.Height;
				document.DocumentName = ReportLayout.ReportOf(this.ReportSource).Name ?? "Report";
				document.PrinterSettings.FromPage = 1;
				document.PrinterSettings.ToPage = printed.Count;
				int index = 0;
				document.BeginPrint += (s, e) => index = document.PrinterSettings.PrintRange == PrintRange.SomePages ? Math.Max(0, document.PrinterSettings.FromPage - 1) : 0;
				document.PrintPage += (s, e) =>
				{
					int last = document.PrinterSettings.PrintRange == PrintRange.SomePages ? Math.Min(printed.Count, document.PrinterSettings.ToPage) : printed.Count;
					e.Graphics.PageUnit = GraphicsUnit.Point;
					e.Graphics.TranslateTransform(-e.PageSettings.HardMarginX * 0.72f, -e.PageSettings.HardMarginY * 0.72f);
					using (Bitmap bitmap = PagePainter.ToBitmap(printed[index], PrintDpi))
					{
						e.Graphics.DrawImage(bitmap, 0, 0, printed[index].Size.Width, printed[index].Size.Height);
					}
					index++;
					e.HasMorePages = index < last;
				};
				try
				{
					if (dialog.ShowDialog(this) == DialogResult.OK)
					{
						document.Print();
					}
				}
				catch (Exception e)
				{
					MessageBox.Show(this, e.Message, "Print");
				}
			}
		}

		private sealed class PagesPanel : System.Windows.Forms.Panel
		{
			public PagesPanel()
			{
				this.DoubleBuffered = true;
				this.ResizeRedraw = true;
			}

			protected override void OnScroll(ScrollEventArgs se)
			{
				base.OnScroll(se);
				this.Invalidate();
			}

			protected override void OnMouseWheel(MouseEventArgs e)
			{
				base.OnMouseWheel(e);
				this.Invalidate();
			}
		}
	}
}
