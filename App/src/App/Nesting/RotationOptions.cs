/*
 * Holds three independent switches for rotating, flipping and snapping. Snapping is on and the
 * other two are off unless set otherwise.
 */
namespace App.Nesting
{
	public sealed class RotationOptions
	{
		private bool allowRotate;

		private bool allowFlip;

		private bool allowSnap;

		public bool AllowRotate
		{
			get
			{
				return this.allowRotate;
			}
			set
			{
				this.allowRotate = value;
			}
		}

		public bool AllowFlip
		{
			get
			{
				return this.allowFlip;
			}
			set
			{
				this.allowFlip = value;
			}
		}

		public bool AllowSnap
		{
			get
			{
				return this.allowSnap;
			}
			set
			{
				this.allowSnap = value;
			}
		}

		public RotationOptions()
		{
			AllowRotate = false;
			AllowFlip = false;
			AllowSnap = true;
		}

		public RotationOptions(bool allowRotate, bool allowFlip, bool allowSnap)
		{
			AllowRotate = allowRotate;
			AllowFlip = allowFlip;
			AllowSnap = allowSnap;
		}

		/// <summary>
		/// These shared instances have settable properties, so changing a property through a static
		/// field changes it for every caller that reads that field. Default matches the
		/// parameterless constructor.
		/// </summary>
		public static RotationOptions Default = new RotationOptions(false, false, true);

		public static RotationOptions RotateOnly = new RotationOptions(true, false, true);

		public static RotationOptions Unrestricted = new RotationOptions(true, true, true);
	}
}
