// Stand-in for Telerik Reporting (Telerik.Reporting.Processing): ReportProcessor.RenderReport to "PDF" (each laid-out
// page drawn with System.Drawing to a picture and placed on a PDFsharp page) and "CSV" (the bound values, one line
// per innermost data row), and the painting of laid-out pages shared with the viewer and printing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using PdfSharp.Drawing;
using PdfSharp.Pdf;
using Telerik.Reporting.Drawing;

namespace Telerik.Reporting.Processing
{
	public class RenderingResult
	{
		internal RenderingResult(byte[] bytes, string mimeType, string extension, string name)
		{
			this.DocumentBytes = bytes;
			this.MimeType = mimeType;
			this.Extension = extension;
			this.DocumentName = name;
		}

		public byte[] DocumentBytes { get; }

		public string MimeType { get; }

		public string Extension { get; }

		public string DocumentName { get; }
	}

	public class ReportProcessor
	{
		// deviceInfo: "NoStaticText" = true leaves the literal texts out of a CSV.
		public RenderingResult RenderReport(string format, ReportSource reportSource, Hashtable deviceInfo)
		{
			Report report = ReportLayout.ReportOf(reportSource);
			ReportLayout layout = ReportLayout.Run(report);
			string name = string.IsNullOrEmpty(report.Name) ? "Report" : report.Name;
			// Only PDF and CSV render in this stub, and any other name throws
			// NotSupportedException, whereas Telerik Reporting also renders formats such as XLSX,
			// DOCX and images.
			switch ((format ?? "").ToUpperInvariant())
			{
				case "PDF":
					return new RenderingResult(Exporters.Pdf(layout.Pages, name), "application/pdf", "pdf", name);
				case "CSV":
					// NoStaticText is the only key read. Telerik's CSV settings such as NoHeader,
					// FieldDelimiter and Encoding are ignored, so this output always has a header
					// line, comma delimiters and UTF-8 with a byte order mark.
					bool noStatic = deviceInfo != null && deviceInfo.ContainsKey("NoStaticText") && Convert.ToBoolean(deviceInfo["NoStaticText"], CultureInfo.InvariantCulture);
					return new RenderingResult(Exporters.Csv(layout.Values, noStatic), "text/csv", "csv", name);
				default:
					throw new NotSupportedException("Rendering format '" + format + "' is not supported; use PDF or CSV.");
			}
		}
	}

	internal static class Exporters
	{
		public const float PdfDpi = 150f;

		public static byte[] Pdf(List<RenderedPage> pages, string title)
		{
			using (PdfDocument document = new PdfDocument())
			{
				document.Info.Title = title;
				foreach (RenderedPage page in pages)
				{
					PdfPage pdfPage = document.AddPage();
					pdfPage.Width = XUnit.FromPoint(page.Size.Width);
					pdfPage.Height = XUnit.FromPoint(page.Size.Height);
					// Each page goes into the PDF as one PNG at PdfDpi, so a 612 by 792 point page
					// becomes 1275 by 1650 pixels (612 × 150 / 72 = 1275). Its text therefore
					// cannot be selected or searched, unlike Telerik Reporting's PDF, which writes
					// text as text. Only links are added as PDF annotations.
					using (Bitmap bitmap = PagePainter.ToBitmap(page, PdfDpi))
					using (MemoryStream png = new MemoryStream())
					{
						bitmap.Save(png, ImageFormat.Png);
						png.Position = 0;
						using (XGraphics graphics = XGraphics.FromPdfPage(pdfPage))
						using (XImage image = XImage.FromStream(png))
						{
							graphics.DrawImage(image, 0, 0, page.Size.Width, page.Size.Height);
						}
						foreach (PageElement link in page.Elements.Where(e => !string.IsNullOrEmpty(e.Url)))
						{
							RectangleF r = link.Bounds;
							pdfPage.AddWebLink(new PdfRectangle(new XPoint(r.Left, page.Size.Height - r.Bottom), new XPoint(r.Right, page.Size.Height - r.Top)), link.Url);
						}
					}
				}
				using (MemoryStream output = new MemoryStream())
				{
					document.Save(output, false);
					return output.ToArray();
				}
			}
		}

		// One line per innermost data row, its values after those of the rows around it; the first line names the
		// columns (the text boxes' names).
		public static byte[] Csv(ValueRecord root, bool noStaticText)
		{
			List<List<KeyValuePair<string, string>>> rows = new List<List<KeyValuePair<string, string>>>();
			Collect(root, new List<KeyValuePair<string, string>>(), noStaticText, rows);
			List<string> columns = new List<string>();
			foreach (KeyValuePair<string, string> cell in rows.SelectMany(r => r))
			{
				if (!columns.Contains(cell.Key))
				{
					columns.Add(cell.Key);
				}
			}
			StringBuilder sb = new StringBuilder();
			sb.AppendLine(string.Join(",", columns.Select(Quote)));
			foreach (List<KeyValuePair<string, string>> row in rows)
			{
				sb.AppendLine(string.Join(",", columns.Select(c => Quote(row.LastOrDefault(v => v.Key == c).Value ?? ""))));
			}
			return new UTF8Encoding(true).GetPreamble().Concat(Encoding.UTF8.GetBytes(sb.ToString())).ToArray();
		}

		private static void Collect(ValueRecord record, List<KeyValuePair<string, string>> outer, bool noStaticText, List<List<KeyValuePair<string, string>>> rows)
		{
			List<KeyValuePair<string, string>> values = new List<KeyValuePair<string, string>>(outer);
			for (int i = 0; i < record.Values.Count; i++)
			{
				if (!(noStaticText && record.Static[i]))
				{
					values.Add(record.Values[i]);
				}
			}
			if (record.Children.Count == 0)
			{
				if (values.Count > 0)
				{
					rows.Add(values);
				}
				return;
			}
			foreach (ValueRecord child in record.Children)
			{
				Collect(child, values, noStaticText, rows);
			}
		}

		private static string Quote(string value) =>
			value.IndexOfAny(new[] { ',', '"', '\r', '\n' }) >= 0 ? "\"" + value.Replace("\"", "\"\"") + "\"" : value;
	}

	// Draws laid-out pages to pictures (text through fonts sized in world units, one world unit being a point).
	internal static class PagePainter
	{
		public static Bitmap ToBitmap(RenderedPage page, float dpi)
		{
			Bitmap bitmap = new Bitmap(Math.Max(1, (int)Math.Ceiling(page.Size.Width * dpi / 72f)), Math.Max(1, (int)Math.Ceiling(page.Size.Height * dpi / 72f)));
			bitmap.SetResolution(dpi, dpi);
			using (Graphics g = Graphics.FromImage(bitmap))
			{
				g.Clear(Color.White);
				g.PageUnit = GraphicsUnit.Pixel;
				g.ScaleTransform(dpi / 72f, dpi / 72f);
				Paint(g, page);
			}
			return bitmap;
		}

		private static void Paint(Graphics g, RenderedPage page)
		{
			g.SmoothingMode = SmoothingMode.AntiAlias;
			g.TextRenderingHint = TextRenderingHint.AntiAlias;
			g.InterpolationMode = InterpolationMode.HighQualityBicubic;
			foreach (PageElement element in page.Elements)
			{
				PaintElement(g, element);
			}
		}

		private static void PaintElement(Graphics g, PageElement element)
		{
			Style style = element.Style;
			RectangleF bounds = element.Bounds;
			if (style.BackgroundColor.A > 0)
			{
				using (SolidBrush brush = new SolidBrush(style.BackgroundColor))
				{
					g.FillRectangle(brush, bounds);
				}
			}
			RectangleF content = ReportLayout.Inset(bounds, style);
			if (element.Image != null)
			{
				PaintImage(g, element.Image, content, element.Sizing);
			}
			if (!string.IsNullOrEmpty(element.Text))
			{
				PaintText(g, element.Text, content, style, element.Url != null);
			}
			PaintBorders(g, bounds, style);
		}

		private static void PaintText(Graphics g, string text, RectangleF rect, Style style, bool link)
		{
			FontStyle fontStyle = style.Font.FontStyle | (link ? FontStyle.Underline : 0);
			using (Font font = new Font(FamilyName(style.Font.Name), Math.Max(1f, style.Font.Size.Points), fontStyle, GraphicsUnit.World))
			using (SolidBrush brush = new SolidBrush(link ? Color.Blue : style.Color))
			using (StringFormat format = new StringFormat())
			{
				format.Alignment = style.TextAlign == HorizontalAlign.Center ? StringAlignment.Center : style.TextAlign == HorizontalAlign.Right ? StringAlignment.Far : StringAlignment.Near;
				format.LineAlignment = style.VerticalAlign == VerticalAlign.Middle ? StringAlignment.Center : style.VerticalAlign == VerticalAlign.Bottom ? StringAlignment.Far : StringAlignment.Near;
				g.DrawString(text, font, brush, rect, format);
			}
		}

		// A family that is not installed is drawn with Arial, which the system maps to a face of the same metrics.
		private static string FamilyName(string name)
		{
			if (installedFamilies == null)
			{
				using (InstalledFontCollection fonts = new InstalledFontCollection())
				{
					installedFamilies = new HashSet<string>(fonts.Families.Select(f => f.Name), StringComparer.OrdinalIgnoreCase);
				}
			}
			return installedFamilies.Contains(name) ? name : "Arial";
		}

		private static HashSet<string> installedFamilies;

		private static void PaintImage(Graphics g, Image image, RectangleF rect, ImageSizeMode sizing)
		{
			float naturalW = image.Width * 72f / (image.HorizontalResolution > 0 ? image.HorizontalResolution : 96f);
			float naturalH = image.Height * 72f / (image.VerticalResolution > 0 ? image.VerticalResolution : 96f);
			RectangleF target;
			switch (sizing)
			{
				case ImageSizeMode.Stretch:
					target = rect;
					break;
				case ImageSizeMode.ScaleProportional:
					float scale = Math.Min(rect.Width / naturalW, rect.Height / naturalH);
					target = new RectangleF(rect.X + (rect.Width - naturalW * scale) / 2, rect.Y + (rect.Height - naturalH * scale) / 2, naturalW * scale, naturalH * scale);
					break;
				default:
					target = new RectangleF(rect.X, rect.Y, naturalW, naturalH);
					break;
			}
			if (target.Width <= 0 || target.Height <= 0)
			{
				return;
			}
			GraphicsState state = g.Save();
			if (sizing == ImageSizeMode.Normal)
			{
				g.IntersectClip(rect);
			}
			g.DrawImage(image, target);
			g.Restore(state);
		}

		private static void PaintBorders(Graphics g, RectangleF r, Style style)
		{
			PointF[][] sides =
			{
				new[] { new PointF(r.Left, r.Top), new PointF(r.Left, r.Bottom) },
				new[] { new PointF(r.Left, r.Top), new PointF(r.Right, r.Top) },
				new[] { new PointF(r.Right, r.Top), new PointF(r.Right, r.Bottom) },
				new[] { new PointF(r.Left, r.Bottom), new PointF(r.Right, r.Bottom) }
			};
			for (int side = 0; side < 4; side++)
			{
				BorderType type = style.BorderStyle.Get(side, true) ?? BorderType.None;
				if (type == BorderType.None)
				{
					continue;
				}
				float width = (style.BorderWidth.Get(side, true) ?? Unit.Point(1)).Points;
				if (width <= 0)
				{
					continue;
				}
				Color color = style.BorderColor.Get(side, true) ?? Color.Black;
				using (Pen pen = new Pen(color.IsEmpty ? Color.Black : color, width))
				{
					pen.DashStyle = type == BorderType.Dotted ? DashStyle.Dot : type == BorderType.Dashed ? DashStyle.Dash : DashStyle.Solid;
					g.DrawLine(pen, sides[side][0], sides[side][1]);
				}
			}
		}
	}
}
