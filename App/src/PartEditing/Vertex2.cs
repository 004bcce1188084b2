/*
 * A Point2 with a mark flag and helpers that copy, scale, add, set and measure points. Clone3 and
 * Scaled return new vertices, while Add and SetCoordinates change this one in place.
 */
using System;
using System.Windows.Threading;

using Geometry;

namespace PartEditing
{
    public sealed class Vertex2: Point2
    {
        internal bool isMarked;

        public Vertex2() : base(0, 0, 0) {}

        public Vertex2(double x, double y, double z) : base(x, y, z) {}

        #region << Transformation Methods >>

        public Vertex2 Clone3()
        {
            return new Vertex2(this.X, this.Y, this.Z);
        }

        /// <summary>
        /// Unlike Scale, this also multiplies Z and leaves this vertex unchanged.
        /// </summary>
        internal Vertex2 Scaled(double factor)
        {
            Vertex2 result = new Vertex2(this.X * factor, this.Y * factor, this.Z * factor);
            return result;
        }

        internal void Add(Vertex2 other)
        {
            this.X += other.X;
            this.Y += other.Y;
            this.Z += other.Z;
        }

        internal void SetCoordinates(double x, double y, double z)
        {
            this.X = x;
            this.Y = y;
            this.Z = z;
        }

        #endregion

        /// <summary>
        /// Return a right angle triangle hypotenuse distance calculation
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        internal double Distance2D(Vertex2 other)
        {
            double dx = this.X - other.X;
            double dy = this.Y - other.Y;

            return Math.Sqrt(dx * dx + dy * dy);
        }
    }
}
