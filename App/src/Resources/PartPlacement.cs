/*
 * Holds a mutable X and Y coordinate pair.
 */
namespace Resources
{
	public class PartPlacement
	{
		public double X;

		public double Y;

		public PartPlacement(double x, double y)
		{
			this.X = x;
			this.Y = y;
		}
	}
}
