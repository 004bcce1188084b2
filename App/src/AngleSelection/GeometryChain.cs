/*
 * Holds an ordered run of geometries whose ends are the start point of its first member and the
 * end point of its last. The chain grows at either end by single geometries or by whole chains.
 * Reverse turns the run around by reversing every member as well as their order.
 */
using AtlasManaged;
using System;
using System.Collections.Generic;
using System.Linq;

namespace AngleSelection
{
    internal sealed class GeometryChain
    {
        internal bool IsFlipped;

        /// <summary>
        /// Returns the live list rather than a copy, so edits made through it change this chain.
        /// </summary>
        public List<ManagedGeometry> GeometryList
        {
            get
            {
                return geometries;
            }
        }

        private List<ManagedGeometry> geometries = new List<ManagedGeometry>();

        public GeometryChain(ManagedGeometry geometry)
        {
            geometries.Add(geometry);
        }

        /// <summary>
        /// Example: members [A, B] become [B', A'], where ' marks a reversed member, so the old end
        /// point becomes the new start point.
        /// </summary>
        public void Reverse()
        {
            foreach (ManagedGeometry item in geometries)
            {
                item.Reverse();
            }
            geometries.Reverse();
        }

        public void Prepend(ManagedGeometry geometry)
        {
            geometries.Insert(0, geometry);
        }

        public void PrependChain(GeometryChain chain)
        {
            geometries.InsertRange(0, chain.GeometryList);
        }

        public void Append(ManagedGeometry geometry)
        {
            geometries.Add(geometry);
        }

        public void AppendChain(GeometryChain chain)
        {
            geometries.AddRange(chain.GeometryList);
        }

        public Point GetStartPoint()
        {
            if (geometries.Count == 0)
            {
                return null;
            }
            return geometries[0].StartPoint;
        }

        public Point GetEndPoint()
        {
            if (geometries.Count == 0)
            {
                return null;
            }
            return geometries[geometries.Count - 1].EndPoint;
        }
    }
}
