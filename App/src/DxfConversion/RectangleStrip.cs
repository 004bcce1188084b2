/*
 * Holds the placements of one rectangle layout together with Extent, the furthest x any part
 * reaches. A part spans partWidth in x when upright and partLength when rotated, and AddPlacement
 * and UpdateExtent both use that rule.
 */
using System.Collections.Generic;
using App.CadControls;

namespace DxfConversion
{
    internal sealed class RectangleStrip
    {
        public List<RectPlacement> Placements
        {
            get
            {
                return this.placements;
            }
        }

        /// <summary>
        /// Extent only grows here: a rotated part at x = 20 with partLength 30 raises it to 50 if
        /// it was lower.
        /// </summary>
        internal void AddPlacement(double x, double y, bool rotated)
        {
            this.placements.Add(new RectPlacement(x, y, rotated));
            double num = x;
            if (rotated)
            {
                num += this.partLength;
            }
            else
            {
                num += this.partWidth;
            }
            if (num > this.Extent)
            {
                this.Extent = num;
            }
        }

        private List<RectPlacement> placements = new List<RectPlacement>();

        private double partLength;

        private double partWidth;

        private double areaLength;

        private double areaWidth;

        public double Extent;

        public RectangleStrip(double partLength, double partWidth, double areaLength, double areaWidth)
        {
            this.partLength = partLength;
            this.partWidth = partWidth;
            this.areaLength = areaLength;
            this.areaWidth = areaWidth;
        }

        /// <summary>
        /// Rebuilds Extent from the current list; this is the only way it comes back down after
        /// placements are removed, since AddPlacement never lowers it. An empty list yields 0.
        /// </summary>
        internal void UpdateExtent()
        {
            this.Extent = 0.0;
            foreach (RectPlacement current in this.placements)
            {
                double num = current.X;
                if (current.Rotated)
                {
                    num += this.partLength;
                }
                else
                {
                    num += this.partWidth;
                }
                if (num > this.Extent)
                {
                    this.Extent = num;
                }
            }
        }
    }
}
