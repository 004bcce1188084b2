/*
 * Draws a circular angle dial and lets the user mark angles on it by clicking. Paint draws 24
 * ticks around the group box centre, then the stored marks and a hover ring. MouseClick and
 * MouseMove turn the pointer position into an angle through GetAngle and place a marker 120 pixels
 * from the centre along that angle. A click adds to selectedPoints and a move updates hoverPoint;
 * each handler then calls Refresh so that Paint redraws from this shared state.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.EditControls;
using FrameStyle = Janus.Windows.EditControls.FrameStyle;

namespace AngleSelection
{
	internal sealed class AngleSelectionControl : UserControl
	{
		private IContainer components;

		private UIGroupBox uiGroupBox1;

		/// <summary>
		/// Marker centres in client pixels, each 120 pixels from the centre at a clicked angle;
		/// Paint draws them in the order they were added.
		/// </summary>
		private System.Collections.Generic.List<PointF> selectedPoints = new System.Collections.Generic.List<PointF>();

		/// <summary>
		/// An X of zero or less hides the hover ring; MouseMove and MouseLeave set X to 0 to do
		/// that.
		/// </summary>
		private PointF hoverPoint = new PointF(0f, 0f);

		public AngleSelectionControl()
		{
			InitializeComponent();
		}

		private void uiGroupBox1_Paint(object sender, PaintEventArgs e)
		{
			Graphics graphics = e.Graphics;
			graphics.Transform.Reset();
			graphics.Transform.Multiply(new System.Drawing.Drawing2D.Matrix(1f, 0f, 0f, -1f, 0f, 0f));
			// Integer division happens before the cast, so a width of 255 gives a centre of 127,
			// not 127.5.
			float centerX = (float)(uiGroupBox1.ClientSize.Width / 2);
			float centerY = (float)(uiGroupBox1.ClientSize.Height / 2);
			float innerX = centerX + 90f;
			float innerY = centerY;
			float outerX = centerX + 100f;
			float outerY = centerY;
			// PI/12 is 15 degrees, so 24 steps make one full turn.
			float step = (float)Math.PI / 12f;
			float angle = 0f;
			Pen pen = new Pen(Color.Black, 2f);
			Pen pen2 = new Pen(Color.Black, 4f);
			for (int i = 0; i < 24; i++)
			{
				bool major = false;
				// Every sixth tick (0, 90, 180 and 270 degrees) is thick and reaches radius 110.
				// Other multiples of three (45, 135 and so on) reach 105, and the rest reach 100.
				if (i % 6 == 0)
				{
					major = true;
					outerX = centerX + 110f;
				}
				else if (i % 3 == 0)
				{
					outerX = centerX + 105f;
				}
				else
				{
					outerX = centerX + 100f;
				}
				float cos = (float)Math.Cos(angle);
				float sin = (float)Math.Sin(angle);
				// Rotates the point about the centre. Because innerY equals centerY, this reduces
				// to (centerX + 90·cos, centerY + 90·sin).
				float startX = innerX * cos + innerY * -sin + -centerX * cos + centerY * sin + centerX;
				float startY = innerX * sin + innerY * cos + -centerX * sin + -centerY * cos + centerY;
				float endX = outerX * cos + outerY * -sin + -centerX * cos + centerY * sin + centerX;
				float endY = outerX * sin + outerY * cos + -centerX * sin + -centerY * cos + centerY;
				if (major)
				{
					graphics.DrawLine(pen2, new PointF(startX, startY), new PointF(endX, endY));
				}
				else
				{
					graphics.DrawLine(pen, new PointF(startX, startY), new PointF(endX, endY));
				}
				angle += step;
			}
			foreach (PointF current in this.selectedPoints)
			{
				graphics.FillEllipse(Brushes.Red, current.X - 6f, current.Y - 6f, 12f, 12f);
				graphics.DrawEllipse(Pens.Black, current.X - 6f, current.Y - 6f, 12f, 12f);
			}
			if (this.hoverPoint.X > 0f)
			{
				graphics.DrawEllipse(Pens.Black, this.hoverPoint.X - 8f, this.hoverPoint.Y - 8f, 16f, 16f);
			}
		}

		private void uiGroupBox1_MouseClick(object sender, MouseEventArgs e)
		{
			// Only a left click adds a mark, but any button triggers the redraw below.
			if (e.Button == MouseButtons.Left)
			{
				float angle = this.GetAngle(e.X, e.Y);
				float centerX = (float)(uiGroupBox1.ClientSize.Width / 2);
				float centerY = (float)(uiGroupBox1.ClientSize.Height / 2);
				float markX = centerX + 120f;
				float markY = centerY;
				float cos = (float)Math.Cos((double)angle);
				float sin = (float)Math.Sin((double)angle);
				float x = markX * cos + markY * -sin + -centerX * cos + centerY * sin + centerX;
				float y = markX * sin + markY * cos + -centerX * sin + -centerY * cos + centerY;
				this.selectedPoints.Add(new PointF(x, y));
			}
			base.Refresh();
		}

		/// <summary>
		/// Returns the pointer's angle from the centre in radians, in the range [0, 2π). Y grows
		/// downward, so angles run clockwise on screen. A point straight below the centre gives
		/// π/2, and a point straight above gives −π/2, which is lifted to 3π/2.
		/// </summary>
		private float GetAngle(int x, int y)
		{
			float centerX = (float)(uiGroupBox1.ClientSize.Width / 2);
			float centerY = (float)(uiGroupBox1.ClientSize.Height / 2);
			double dx = (double)((float)x - centerX);
			double angle = Math.Atan2((double)((float)y - centerY), dx);
			if (angle < 0.0)
			{
				angle += 6.2831853071795862;
			}
			return (float)angle;
		}

		private void uiGroupBox1_MouseMove(object sender, MouseEventArgs e)
		{
			float centerX = (float)(uiGroupBox1.ClientSize.Width / 2);
			float centerY = (float)(uiGroupBox1.ClientSize.Height / 2);
			// 6400 and 19600 are 80² and 140², so the ring follows the pointer only between 80 and
			// 140 pixels from the centre. Comparing squares avoids a square root.
			double distanceSquared = (double)((centerX - (float)e.X) * (centerX - (float)e.X) + (centerY - (float)e.Y) * (centerY - (float)e.Y));
			if (distanceSquared > 6400.0 && distanceSquared < 19600.0)
			{
				float angle = this.GetAngle(e.X, e.Y);
				float markX = centerX + 120f;
				float markY = centerY;
				float cos = (float)Math.Cos((double)angle);
				float sin = (float)Math.Sin((double)angle);
				float x = markX * cos + markY * -sin + -centerX * cos + centerY * sin + centerX;
				float y = markX * sin + markY * cos + -centerX * sin + -centerY * cos + centerY;
				this.hoverPoint.X = x;
				this.hoverPoint.Y = y;
			}
			else
			{
				this.hoverPoint.X = 0f;
			}
			base.Refresh();
		}

		/// <summary>
		/// Clears the hover ring when the pointer leaves the group box.
		/// </summary>
		private void uiGroupBox1_MouseLeave(object sender, EventArgs e)
		{
			this.hoverPoint.X = 0f;
			base.Refresh();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Docks the group box over the whole control, wires the paint and mouse handlers to it,
		/// and turns on double buffering for the control.
		/// </summary>
		private void InitializeComponent()
		{
			this.uiGroupBox1 = new UIGroupBox();
			((ISupportInitialize)this.uiGroupBox1).BeginInit();
			base.SuspendLayout();
			this.uiGroupBox1.BackgroundStyle = BackgroundStyle.LabelShadow;
			this.uiGroupBox1.Dock = DockStyle.Fill;
			this.uiGroupBox1.FrameStyle = FrameStyle.None;
			this.uiGroupBox1.Location = new Point(0, 0);
			this.uiGroupBox1.Name = "uiGroupBox1";
			this.uiGroupBox1.Size = new Size(256, 256);
			this.uiGroupBox1.TabIndex = 0;
			this.uiGroupBox1.VisualStyle = Janus.Windows.UI.Dock.PanelVisualStyle.Office2010;
			this.uiGroupBox1.MouseLeave += new EventHandler(this.uiGroupBox1_MouseLeave);
			this.uiGroupBox1.Paint += new PaintEventHandler(this.uiGroupBox1_Paint);
			this.uiGroupBox1.MouseMove += new MouseEventHandler(this.uiGroupBox1_MouseMove);
			this.uiGroupBox1.MouseClick += new MouseEventHandler(this.uiGroupBox1_MouseClick);
			base.AutoScaleDimensions = new SizeF(6f, 13f);
			base.AutoScaleMode = AutoScaleMode.None;
			base.Controls.Add(this.uiGroupBox1);
			this.DoubleBuffered = true;
			base.Name = "AngleSelectionControl";
			base.Size = new Size(256, 256);
			((ISupportInitialize)this.uiGroupBox1).EndInit();
			base.ResumeLayout(false);
		}
	}
}
