using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace AngleDialogs
{
	/// <summary>
	/// The utilisation graph of the results browser: a line of the added values, newest at the right,
	/// scrolling left over a grid, between a minimum and a maximum, with the range and the latest
	/// value written in the corners and the newest point's label at the bottom right.
	/// </summary>
	internal sealed class GarnonoGraph : Control
	{
		private readonly List<double> values = new List<double>();

		private string lastLabel = "";

		private Color plotBackColour = Color.Black;

		private Color borderColour = Color.DarkGreen;

		private Color gridColour = Color.DarkGreen;

		private Color lineColour = Color.Lime;

		private Color textColour = Color.White;

		private int gridSize = 12;

		private int pointStep = 3;

		private int lineWidth = 2;

		private int plotInset = 2;

		private double minimum;

		private double maximum = 100.0;

		private string minimumText = "";

		private string maximumText = "";

		private string valueText = "";

		public GarnonoGraph()
		{
			this.DoubleBuffered = true;
			this.ResizeRedraw = true;
		}

		// Background colour of the plot.
		public void SetPlotBackColour(Color colour)
		{
			this.plotBackColour = colour;
			this.Invalidate();
		}

		// Border colour of the plot.
		public void SetBorderColour(Color colour)
		{
			this.borderColour = colour;
			this.Invalidate();
		}

		// Grid colour.
		public void SetGridColour(Color colour)
		{
			this.gridColour = colour;
			this.Invalidate();
		}

		// Line colour.
		public void SetLineColour(Color colour)
		{
			this.lineColour = colour;
			this.Invalidate();
		}

		// Text colour.
		public void SetTextColour(Color colour)
		{
			this.textColour = colour;
			this.Invalidate();
		}

		// Grid cell size in pixels.
		public void SetGridSize(int size)
		{
			this.gridSize = Math.Max(1, size);
			this.Invalidate();
		}

		// Horizontal distance between two points in pixels.
		public void SetPointStep(int step)
		{
			this.pointStep = Math.Max(1, step);
			this.Invalidate();
		}

		public void SetMinimum(double value)
		{
			this.minimum = value;
			this.Invalidate();
		}

		public void SetMaximum(double value)
		{
			this.maximum = value;
			this.Invalidate();
		}

		// Text at the bottom left (the minimum).
		public void SetMinimumText(string text)
		{
			this.minimumText = text ?? "";
			this.Invalidate();
		}

		// Text at the top left (the maximum).
		public void SetMaximumText(string text)
		{
			this.maximumText = text ?? "";
			this.Invalidate();
		}

		// Text at the top right (the latest value).
		public void SetValueText(string text)
		{
			this.valueText = text ?? "";
			this.Invalidate();
		}

		// Line width in pixels.
		public void SetLineWidth(int width)
		{
			this.lineWidth = Math.Max(1, width);
			this.Invalidate();
		}

		// Space between the control's edge and the plot in pixels.
		public void SetPlotInset(int space)
		{
			this.plotInset = Math.Max(0, space);
			this.Invalidate();
		}

		// Removes every point.
		public void ClearPoints()
		{
			this.values.Clear();
			this.lastLabel = "";
			this.Invalidate();
		}

		// Adds a point at the right; older points that no longer fit are dropped.
		public void AddPoint(double value, string label)
		{
			this.values.Add(value);
			this.lastLabel = label ?? "";
			int fit = this.ClientSize.Width / this.pointStep + 2;
			if (fit > 2 && this.values.Count > fit)
			{
				this.values.RemoveRange(0, this.values.Count - fit);
			}
			this.Invalidate();
		}

		public void SetRange(double min, double max)
		{
			this.minimum = min;
			this.maximum = max;
			this.Invalidate();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Graphics g = e.Graphics;
			Rectangle plot = new Rectangle(this.plotInset, this.plotInset, this.ClientSize.Width - 2 * this.plotInset - 1, this.ClientSize.Height - 2 * this.plotInset - 1);
			if (plot.Width <= 0 || plot.Height <= 0)
			{
				return;
			}
			using (SolidBrush back = new SolidBrush(this.plotBackColour))
			{
				g.FillRectangle(back, plot);
			}
			// The vertical grid lines move left with the points, one step per added point.
			using (Pen gridPen = new Pen(this.gridColour))
			{
				for (int y = plot.Bottom - this.gridSize; y > plot.Top; y -= this.gridSize)
				{
					g.DrawLine(gridPen, plot.Left, y, plot.Right, y);
				}
				int shift = this.values.Count * this.pointStep % this.gridSize;
				for (int x = plot.Right - this.gridSize + shift; x > plot.Left; x -= this.gridSize)
				{
					if (x < plot.Right)
					{
						g.DrawLine(gridPen, x, plot.Top, x, plot.Bottom);
					}
				}
			}
			if (this.values.Count > 0)
			{
				double range = this.maximum - this.minimum;
				PointF[] points = new PointF[this.values.Count];
				for (int i = 0; i < this.values.Count; i++)
				{
					double fraction = range > 0.0 ? (this.values[i] - this.minimum) / range : 0.0;
					fraction = Math.Max(0.0, Math.Min(1.0, fraction));
					float x = plot.Right - (this.values.Count - 1 - i) * this.pointStep;
					float y = (float)(plot.Bottom - fraction * plot.Height);
					points[i] = new PointF(x, y);
				}
				g.SetClip(plot);
				using (Pen linePen = new Pen(this.lineColour, this.lineWidth))
				{
					if (points.Length == 1)
					{
						g.DrawLine(linePen, plot.Right - this.pointStep, points[0].Y, plot.Right, points[0].Y);
					}
					else
					{
						g.DrawLines(linePen, points);
					}
				}
				g.ResetClip();
			}
			using (Pen borderPen = new Pen(this.borderColour))
			{
				g.DrawRectangle(borderPen, plot);
			}
			using (SolidBrush textBrush = new SolidBrush(this.textColour))
			{
				float textHeight = this.Font.GetHeight(g);
				float right = plot.Right - 2;
				g.DrawString(this.maximumText, this.Font, textBrush, plot.Left + 2, plot.Top + 2);
				g.DrawString(this.minimumText, this.Font, textBrush, plot.Left + 2, plot.Bottom - textHeight - 2);
				g.DrawString(this.valueText, this.Font, textBrush, right - g.MeasureString(this.valueText, this.Font).Width, plot.Top + 2);
				g.DrawString(this.lastLabel, this.Font, textBrush, right - g.MeasureString(this.lastLabel, this.Font).Width, plot.Bottom - textHeight - 2);
			}
		}
	}
}
