using System;
using Geometry;

namespace Transforms
{
    /// <summary>
    /// A rotation in the plane about a given origin
    /// </summary>
    public sealed class PlaneTransform
    {
        internal double originX;
        internal double originY;
        internal double cosine;
        internal double sine;
        /// <summary>
        /// Angle is in radians and is kept as given; Apply uses only the cached cosine and sine.
        /// </summary>
        internal double angle;

        public PlaneTransform(double x, double y, double rotation)
        {
            this.originX = x;
            this.originY = y;
            // Cosine and sine are computed once here so that applying the transform to many points
            // costs no trig calls.
            this.cosine = Math.Cos(rotation);
            this.sine = Math.Sin(rotation);
            this.angle = rotation;
        }

        /// <summary>
        /// Rotate the point about the origin
        /// </summary>
        /// <param name="point"></param>
        public void Apply(Point2 point)
        {
            // Counter-clockwise rotation about the origin: (2,1) about (1,1) by pi/2 gives (1,2).
            // Z is left unchanged.
            double dx = point.X - this.originX;
            double dy = point.Y - this.originY;

            double newX = dx * this.cosine - dy * this.sine + this.originX;
            double newY = dx * this.sine + dy * this.cosine + this.originY;

            point.X = newX;
            point.Y = newY;
        }
    }
}
