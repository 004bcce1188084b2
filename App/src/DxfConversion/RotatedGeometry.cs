/*
 * Pairs a ManagedGeometry with the angle it was measured at and two bounding-box sizes, which
 * GeometryPacker and WidthComparer read when ordering pieces.
 */
using AtlasManaged;

namespace DxfConversion
{
	internal sealed class RotatedGeometry
	{
		private ManagedGeometry geometry;

		private double drawnAngle;

		public ManagedGeometry Geom
		{
			get
			{
				return this.geometry;
			}
		}

		public double DrawnAngle
		{
			get
			{
				return this.drawnAngle;
			}
			set
			{
				this.drawnAngle = value;
			}
		}

		public double WidthMinBounding
		{
			get
			{
				return this.widthMinBounding;
			}
			set
			{
				this.widthMinBounding = value;
			}
		}

		public double LengthMinBounding
		{
			get
			{
				return this.lengthMinBounding;
			}
			set
			{
				this.lengthMinBounding = value;
			}
		}

		private double widthMinBounding = 10000.0;

		private double lengthMinBounding = 10000.0;

		/// <summary>
		/// Values are stored exactly as given. GeometryPacker passes a whole-degree angle followed
		/// by its height and then its width, so WidthMinBounding ends up holding the height.
		/// </summary>
		internal RotatedGeometry(ManagedGeometry geometry, double drawnAngle, double widthMinBounding, double lengthMinBounding)
		{
			this.geometry = geometry;
			this.drawnAngle = drawnAngle;
			this.widthMinBounding = widthMinBounding;
			this.lengthMinBounding = lengthMinBounding;
		}
	}
}
