using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using AngleDialogs;

namespace ControlsEnhanced
{
	/// <summary>
	/// The nesting direction dial on the Nesting tab: a ring with ticks every 45 degrees (longer
	/// every 90, as on AngleSelectionControl) and an arrow from the centre. Angles are degrees in
	/// [0, 360), 0 pointing right and counting anticlockwise. A click or drag sets the angle,
	/// whole degrees, or the nearest 45 when the direction is fixed, and raises AngleChanged;
	/// SetAngle does not raise it.
	/// </summary>
	internal sealed class AngleDirectionControl : Control
	{
		private readonly bool fixedDirection;

		private double angle;

		public event AngleChangedHandler AngleChanged;

		public AngleDirectionControl(bool fixedDirection)
		{
			this.fixedDirection = fixedDirection;
			this.DoubleBuffered = true;
			this.ResizeRedraw = true;
			this.Size = new Size(50, 50);
			this.MinimumSize = new Size(50, 50);
		}

		public void SetAngle(double degrees)
		{
			degrees %= 360.0;
			if (degrees < 0.0)
			{
				degrees += 360.0;
			}
			this.angle = degrees;
			this.Invalidate();
		}

		public double GetAngle()
		{
			return this.angle;
		}

		public double GetDirection()
		{
			return this.angle;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Graphics graphics = e.Graphics;
			graphics.SmoothingMode = SmoothingMode.AntiAlias;
			float centerX = this.ClientSize.Width / 2f;
			float centerY = this.ClientSize.Height / 2f;
			float radius = Math.Min(centerX, centerY) - 2f;
			if (radius <= 4f)
			{
				return;
			}
			using (Pen pen = new Pen(this.Enabled ? Color.Black : Color.Gray, 1f))
			{
				graphics.DrawEllipse(pen, centerX - radius, centerY - radius, radius * 2f, radius * 2f);
				for (int i = 0; i < 8; i++)
				{
					double tick = i * Math.PI / 4.0;
					float inner = radius * (i % 2 == 0 ? 0.75f : 0.85f);
					graphics.DrawLine(pen, centerX + inner * (float)Math.Cos(tick), centerY - inner * (float)Math.Sin(tick), centerX + radius * (float)Math.Cos(tick), centerY - radius * (float)Math.Sin(tick));
				}
			}
			using (Pen arrow = new Pen(this.Enabled ? Color.Red : Color.Gray, 2f))
			{
				arrow.CustomEndCap = new AdjustableArrowCap(4f, 4f);
				double radians = this.angle * Math.PI / 180.0;
				float length = radius * 0.7f;
				graphics.DrawLine(arrow, centerX, centerY, centerX + length * (float)Math.Cos(radians), centerY - length * (float)Math.Sin(radians));
			}
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			if (e.Button == MouseButtons.Left)
			{
				this.PickAngle(e.X, e.Y);
			}
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if (e.Button == MouseButtons.Left)
			{
				this.PickAngle(e.X, e.Y);
			}
		}

		/// <summary>
		/// The point's angle about the centre (y grows downward on screen, so it is negated),
		/// rounded, and passed on only when it differs from the current one.
		/// </summary>
		private void PickAngle(int x, int y)
		{
			double dx = x - this.ClientSize.Width / 2.0;
			double dy = this.ClientSize.Height / 2.0 - y;
			if (dx == 0.0 && dy == 0.0)
			{
				return;
			}
			double degrees = Math.Atan2(dy, dx) * 180.0 / Math.PI;
			double step = this.fixedDirection ? 45.0 : 1.0;
			degrees = Math.Round(degrees / step) * step;
			degrees %= 360.0;
			if (degrees < 0.0)
			{
				degrees += 360.0;
			}
			if (degrees == this.angle)
			{
				return;
			}
			this.SetAngle(degrees);
			if (this.AngleChanged != null)
			{
				this.AngleChanged(this.angle);
			}
		}
	}
}
