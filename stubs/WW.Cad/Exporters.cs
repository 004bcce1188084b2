// Stand-in for the WW.Cad vector exporters (SvgExporter, PsExporter, PdfExporter) and WW.Drawing.PaperSizes:
// the model is flattened and written as SVG, PostScript or a PDF written directly (no PDF library needed).
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using WW.Cad.Drawing;
using WW.Cad.Model;
using WW.Drawing;
using WW.Drawing.Printing;
using WW.Math;

namespace WW.Drawing.Printing
{
	/// <summary>
	/// Converts millimetres to the hundredths of an inch that PaperSize uses, and provides three
	/// exporters that flatten the model with Flattener.Flatten and write it as text to the given
	/// stream: SVG in tenths of a millimetre, PostScript in points, or PDF. PdfExporter keeps each
	/// DrawPage result in memory and writes the whole file, with its object table and offsets, only
	/// when EndDocument is called.
	/// </summary>
	public static class PaperUnits
	{
		// System.Drawing paper sizes are in hundredths of an inch.
		public static int FromMillimeters(double mm)
		{
			return (int)System.Math.Round(mm / 25.4 * 100.0);
		}
	}
}

namespace WW.Drawing
{
	public static class PaperSizes
	{
		public static PaperSize GetPaperSize(PaperKind kind)
		{
			switch (kind)
			{
				case PaperKind.Letter:
					return new PaperSize(kind.ToString(), 850, 1100);
				case PaperKind.Legal:
					return new PaperSize(kind.ToString(), 850, 1400);
				case PaperKind.A3:
					return new PaperSize(kind.ToString(), PaperUnits.FromMillimeters(297), PaperUnits.FromMillimeters(420));
				case PaperKind.A5:
					return new PaperSize(kind.ToString(), PaperUnits.FromMillimeters(148), PaperUnits.FromMillimeters(210));
				default:
					return new PaperSize(PaperKind.A4.ToString(), PaperUnits.FromMillimeters(210), PaperUnits.FromMillimeters(297));
			}
		}
	}
}

namespace WW.Cad.IO
{
	internal static class VectorOutput
	{
		public static string N(double v)
		{
			return v.ToString("0.###", CultureInfo.InvariantCulture);
		}

		public static string Rgb(ArgbColor c, string separator)
		{
			return string.Join(separator, new[] { c.R, c.G, c.B }.Select(x => (x / 255.0).ToString("0.###", CultureInfo.InvariantCulture)));
		}

		public static double Angle(Vector3D axis)
		{
			return System.Math.Atan2(axis.Y, axis.X) * 180.0 / System.Math.PI;
		}
	}

	// The transform maps the model to tenths of a millimetre on the page, Y down.
	public sealed class SvgExporter
	{
		private readonly Stream stream;
		private readonly PaperSize paperSize;

		public SvgExporter(Stream stream, PaperSize paperSize)
		{
			this.stream = stream;
			this.paperSize = paperSize;
		}

		public void Draw(DxfModel model, GraphicsConfig config, Matrix4D transform)
		{
			double w = this.paperSize.Width * 0.254;
			double h = this.paperSize.Height * 0.254;
			StringBuilder sb = new StringBuilder();
			sb.AppendFormat(CultureInfo.InvariantCulture, "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n<svg xmlns=\"http://www.w3.org/2000/svg\" width=\"{0}mm\" height=\"{1}mm\" viewBox=\"0 0 {2} {3}\">\n", VectorOutput.N(w), VectorOutput.N(h), VectorOutput.N(w * 10.0), VectorOutput.N(h * 10.0));
			sb.AppendFormat("<rect width=\"100%\" height=\"100%\" fill=\"#{0:X6}\"/>\n", config.BackColor.Rgb);
			foreach (Primitive p in Flattener.Flatten(model, config, transform))
			{
				string color = string.Format("#{0:X6}", p.Color.Rgb);
				List<Point3D> points = p.Points;
				if (p.Text != null)
				{
					double size = p.TextUp.Length;
					sb.AppendFormat(CultureInfo.InvariantCulture, "<text x=\"{0}\" y=\"{1}\" font-family=\"sans-serif\" font-size=\"{2}\" fill=\"{3}\" transform=\"rotate({4} {0} {1})\">{5}</text>\n",
						VectorOutput.N(points[0].X), VectorOutput.N(points[0].Y), VectorOutput.N(size), color, VectorOutput.N(VectorOutput.Angle(p.TextAxis)), System.Security.SecurityElement.Escape(p.Text));
				}
				else if (p.IsPoint)
				{
					sb.AppendFormat("<circle cx=\"{0}\" cy=\"{1}\" r=\"1\" fill=\"{2}\"/>\n", VectorOutput.N(points[0].X), VectorOutput.N(points[0].Y), color);
				}
				else if (points.Count > 1)
				{
					sb.AppendFormat("<{0} fill=\"none\" stroke=\"{1}\" stroke-width=\"1\" points=\"{2}\"/>\n", p.Closed ? "polygon" : "polyline", color,
						string.Join(" ", points.Select(q => VectorOutput.N(q.X) + "," + VectorOutput.N(q.Y))));
				}
			}
			sb.Append("</svg>\n");
			byte[] bytes = Encoding.UTF8.GetBytes(sb.ToString());
			this.stream.Write(bytes, 0, bytes.Length);
		}
	}

	// The same page coordinates as SvgExporter (tenths of a millimetre, Y down), written in PostScript points.
	public sealed class PsExporter
	{
		private readonly Stream stream;
		private readonly PaperSize paperSize;

		public PsExporter(Stream stream, PaperSize paperSize)
		{
			this.stream = stream;
			this.paperSize = paperSize;
		}

		public void Draw(DxfModel model, GraphicsConfig config, Matrix4D transform)
		{
			double pageW = this.paperSize.Width * 0.72;
			double pageH = this.paperSize.Height * 0.72;
			double k = 72.0 / 254.0;
			Func<Point3D, string> xy = q => VectorOutput.N(q.X * k) + " " + VectorOutput.N(pageH - q.Y * k);
			StringBuilder sb = new StringBuilder();
			sb.AppendFormat(CultureInfo.InvariantCulture, "%!PS-Adobe-3.0\n%%BoundingBox: 0 0 {0} {1}\n%%Pages: 1\n%%EndComments\n%%Page: 1 1\n0.5 setlinewidth\n", (int)pageW, (int)pageH);
			foreach (Primitive p in Flattener.Flatten(model, config, transform))
			{
				sb.Append(VectorOutput.Rgb(p.Color, " ")).Append(" setrgbcolor\n");
				if (p.Text != null)
				{
					string escaped = new string(p.Text.Select(c => c < 128 ? c : '?').ToArray()).Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)");
					sb.AppendFormat("gsave {0} translate {1} rotate /Helvetica findfont {2} scalefont setfont 0 0 moveto ({3}) show grestore\n",
						xy(p.Points[0]), VectorOutput.N(-VectorOutput.Angle(p.TextAxis)), VectorOutput.N(p.TextUp.Length * k), escaped);
				}
				else if (p.Points.Count > 0)
				{
					sb.Append("newpath ").Append(xy(p.Points[0])).Append(" moveto\n");
					foreach (Point3D q in p.Points.Skip(1))
					{
						sb.Append(xy(q)).Append(" lineto\n");
					}
					if (p.IsPoint)
					{
						sb.Append("0.5 0 rlineto\n");
					}
					sb.Append(p.Closed ? "closepath stroke\n" : "stroke\n");
				}
			}
			sb.Append("showpage\n%%EOF\n");
			byte[] bytes = Encoding.ASCII.GetBytes(sb.ToString());
			this.stream.Write(bytes, 0, bytes.Length);
		}
	}

	// Writes a PDF directly: one content stream per page (coordinates in points, Y up) and Helvetica for text.
	public sealed class PdfExporter
	{
		private readonly Stream stream;
		private readonly List<KeyValuePair<string, PaperSize>> pages = new List<KeyValuePair<string, PaperSize>>();

		public PdfExporter(Stream stream)
		{
			this.stream = stream;
		}

		public void DrawPage(DxfModel model, GraphicsConfig config, Matrix4D transform, PaperSize paperSize)
		{
			StringBuilder sb = new StringBuilder("0.5 w\n");
			foreach (Primitive p in Flattener.Flatten(model, config, transform))
			{
				string rgb = VectorOutput.Rgb(p.Color, " ");
				if (p.Text != null)
				{
					double angle = System.Math.Atan2(p.TextAxis.Y, p.TextAxis.X);
					string escaped = new string(p.Text.Select(c => c < 128 ? c : '?').ToArray()).Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)");
					sb.AppendFormat("{0} rg BT /F1 {1} Tf {2} {3} {4} {2} {5} {6} Tm ({7}) Tj ET\n", rgb, VectorOutput.N(p.TextUp.Length),
						VectorOutput.N(System.Math.Cos(angle)), VectorOutput.N(System.Math.Sin(angle)), VectorOutput.N(-System.Math.Sin(angle)), VectorOutput.N(p.Points[0].X), VectorOutput.N(p.Points[0].Y), escaped);
				}
				else if (p.Points.Count > 0)
				{
					sb.Append(rgb).Append(" RG ").Append(VectorOutput.N(p.Points[0].X)).Append(' ').Append(VectorOutput.N(p.Points[0].Y)).Append(" m");
					foreach (Point3D q in p.Points.Skip(1))
					{
						sb.Append(' ').Append(VectorOutput.N(q.X)).Append(' ').Append(VectorOutput.N(q.Y)).Append(" l");
					}
					if (p.IsPoint)
					{
						sb.Append(' ').Append(VectorOutput.N(p.Points[0].X + 0.5)).Append(' ').Append(VectorOutput.N(p.Points[0].Y)).Append(" l");
					}
					sb.Append(p.Closed ? " h S\n" : " S\n");
				}
			}
			this.pages.Add(new KeyValuePair<string, PaperSize>(sb.ToString(), paperSize));
		}

		public void EndDocument()
		{
			List<string> objects = new List<string>();
			objects.Add("<< /Type /Catalog /Pages 2 0 R >>");
			objects.Add(null);
			objects.Add("<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>");
			List<string> kids = new List<string>();
			foreach (KeyValuePair<string, PaperSize> page in this.pages)
			{
				int content = objects.Count + 2;
				kids.Add((objects.Count + 1) + " 0 R");
				objects.Add(string.Format(CultureInfo.InvariantCulture, "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 {0} {1}] /Resources << /Font << /F1 3 0 R >> >> /Contents {2} 0 R >>",
					VectorOutput.N(page.Value.Width * 0.72), VectorOutput.N(page.Value.Height * 0.72), content));
				objects.Add(string.Format("<< /Length {0} >>\nstream\n{1}endstream", Encoding.ASCII.GetByteCount(page.Key), page.Key));
			}
			objects[1] = string.Format("<< /Type /Pages /Kids [{0}] /Count {1} >>", string.Join(" ", kids), kids.Count);
			StringBuilder pdf = new StringBuilder("%PDF-1.4\n");
			List<int> offsets = new List<int>();
			for (int i = 0; i < objects.Count; i++)
			{
				offsets.Add(pdf.Length);
				pdf.AppendFormat("{0} 0 obj\n{1}\nendobj\n", i + 1, objects[i]);
			}
			int xref = pdf.Length;
			pdf.AppendFormat("xref\n0 {0}\n0000000000 65535 f \n", objects.Count + 1);
			offsets.ForEach(o => pdf.AppendFormat("{0:D10} 00000 n \n", o));
			pdf.AppendFormat("trailer\n<< /Size {0} /Root 1 0 R >>\nstartxref\n{1}\n%%EOF\n", objects.Count + 1, xref);
			byte[] bytes = Encoding.ASCII.GetBytes(pdf.ToString());
			this.stream.Write(bytes, 0, bytes.Length);
		}
	}
}
