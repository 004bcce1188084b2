/*
 * Pairs a geometry with a placed flag and its width and height, rounded once at construction to
 * the given number of decimals.
 */
using System;
using AtlasManaged;

namespace App.Editing
{
    internal sealed class AngleCandidate
    {
        public ManagedGeometry Geometry;

        public bool IsPlaced;

        public double RoundedWidth;

        public double RoundedHeight;

        public AngleCandidate(ManagedGeometry geometry, int decimals)
        {
            Geometry = geometry;
            IsPlaced = false;
            RoundedWidth = Math.Round(geometry.Width, decimals);
            RoundedHeight = Math.Round(geometry.Height, decimals);
        }
    }
}
