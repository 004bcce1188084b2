using System.Windows.Forms;

namespace AngleSelection
{
	/// <summary>
	/// Asks for the tilt angle of the selected parts, held to 0-45 degrees like the ribbon's tilt
	/// box.
	/// </summary>
	internal sealed class TiltEdit : ValueEditForm
	{
		private NumericUpDown numericTilt;

		public TiltEdit()
			: this(new NumericUpDown())
		{
		}

		private TiltEdit(NumericUpDown numericTilt)
			: base("Edit Tilt", "Tilt (deg)", numericTilt)
		{
			this.numericTilt = numericTilt;
			this.numericTilt.DecimalPlaces = 1;
			this.numericTilt.Minimum = 0;
			this.numericTilt.Maximum = 45;
		}

		public double GetTiltAngle()
		{
			return (double)this.numericTilt.Value;
		}
	}
}
