using System.Drawing;
using System.Windows.Forms;
using Nesting.SheetAllocation;

namespace App.Grid
{
	/// <summary>
	/// A label that, with TextOrientation Rotate, draws its text turned by RotationAngle degrees about
	/// its centre, clockwise or anticlockwise as TextDirection says; otherwise it draws it level.
	/// </summary>
	internal sealed class OrientedTextLabel : Label
	{
		private int rotationAngle;

		private TextDirectionKind textDirection = TextDirectionKind.Clockwise;

		private TextOrientationKind textOrientation = TextOrientationKind.Rotate;

		public int RotationAngle
		{
			get { return this.rotationAngle; }
			set
			{
				this.rotationAngle = value;
				this.Invalidate();
			}
		}

		public TextDirectionKind TextDirection
		{
			get { return this.textDirection; }
			set
			{
				this.textDirection = value;
				this.Invalidate();
			}
		}

		public TextOrientationKind TextOrientation
		{
			get { return this.textOrientation; }
			set
			{
				this.textOrientation = value;
				this.Invalidate();
			}
		}

		// A quarter turn swaps the width and height that AutoSize gives the label.
		public override Size GetPreferredSize(Size proposedSize)
		{
			Size size = base.GetPreferredSize(proposedSize);
			if (this.textOrientation == TextOrientationKind.Rotate && ((this.rotationAngle % 180) + 180) % 180 == 90)
			{
				return new Size(size.Height, size.Width);
			}
			return size;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			float angle = 0f;
			if (this.textOrientation == TextOrientationKind.Rotate)
			{
				angle = this.textDirection == TextDirectionKind.Clockwise ? this.rotationAngle : -this.rotationAngle;
			}
			Graphics g = e.Graphics;
			g.TranslateTransform(this.ClientSize.Width / 2f, this.ClientSize.Height / 2f);
			g.RotateTransform(angle);
			SizeF size = g.MeasureString(this.Text, this.Font);
			using (SolidBrush brush = new SolidBrush(this.Enabled ? this.ForeColor : SystemColors.GrayText))
			{
				g.DrawString(this.Text, this.Font, brush, -size.Width / 2f, -size.Height / 2f);
			}
			g.ResetTransform();
		}
	}
}
