/*
 * Collects circle centre placements and keeps Extent, the largest centre x plus the radius, which
 * is how far the circles reach along x.
 */
using System.Collections.Generic;
using Resources;

namespace AngleDialogs
{
    internal sealed class CircleStrip
    {
        public List<PartPlacement> Placements
        {
            get
            {
                return this.placements;
            }
        }

        /// <summary>
        /// Extent only grows here; from 0, a centre at x = 10 with radius 10 raises it to 20.
        /// </summary>
        internal void AddPlacement(double x, double y)
        {
            this.placements.Add(new PartPlacement(x, y));
            double num = x + this.radius;
            if (num > this.Extent)
            {
                this.Extent = num;
            }
        }

        private List<PartPlacement> placements = new List<PartPlacement>();

        private double radius;

        private double width;

        private double length;

        public double Extent;

        public CircleStrip(double radius, double width, double length)
        {
            this.radius = radius;
            this.width = width;
            this.length = length;
        }

        /// <summary>
        /// Recomputes Extent from the current list, which callers can change through Placements
        /// without AddPlacement; an empty list gives 0.
        /// </summary>
        public void UpdateExtent()
        {
            this.Extent = 0.0;
            foreach (PartPlacement current in this.placements)
            {
                double num = current.X + this.radius;
                if (num > this.Extent)
                {
                    this.Extent = num;
                }
            }
        }
    }
}
