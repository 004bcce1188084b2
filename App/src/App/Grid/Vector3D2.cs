/*
 * Holds three public doubles and formats them as "X,Y,Z" with the invariant culture, so the text
 * never depends on locale.
 */
using System.Globalization;

namespace App.Grid
{
    public struct Vector3D2
    {
        public double X;
        public double Y;
        public double Z;

        public override string ToString()
        {
            return
                
                X.ToString(CultureInfo.InvariantCulture) + "," +
                Y.ToString(CultureInfo.InvariantCulture) + "," +
                Z.ToString(CultureInfo.InvariantCulture);
        }
    }
}
