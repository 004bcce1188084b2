/*
 * Holds one rectangular part's x and y position and whether its length and width are swapped.
 */
namespace App.CadControls
{
    internal struct RectPlacement
    {
        public double X;

        public double Y;

        public bool Rotated;

        public RectPlacement(double x, double y, bool rotated)
        {
            this.X = x;
            this.Y = y;
            this.Rotated = rotated;
        }
    }
}
