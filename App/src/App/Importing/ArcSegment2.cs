/*
 * Holds a curve as lists of control points, weights, angles and endpoints, with an ordinal, a
 * closed flag and a reversed flag. The main constructor keeps the caller's lists. The copy
 * constructor builds new lists and copies each point through Clone3, then copies the base geometry
 * with CopyFrom. Every transformation moves only ControlPoints and Endpoints and then calls the
 * base method, so Weights, Angles and the flags stay unchanged.
 */
using System.Collections.Generic;
using System.Windows.Threading;
using App.Editing.Elements;
using Transforms;
using PartEditing;

namespace App.Importing
{
    /// <summary>
    /// A curve segment described by control points, weights, angles and end points
    /// </summary>
    public sealed class ArcSegment2: DrawingEntity
    {
        public int Ordinal = -1;

        public bool IsClosed;

        public System.Collections.Generic.List<Vertex2> ControlPoints;

        public System.Collections.Generic.List<double> Weights;

        public System.Collections.Generic.List<double> Angles;

        public bool IsReversed = false;

        public System.Collections.Generic.List<Vertex2> Endpoints;

        /// <summary>
        /// Stores the given lists by reference, so later changes the caller makes to those lists
        /// show up in this segment.
        /// </summary>
        public ArcSegment2(
            int ordinal, 
            System.Collections.Generic.List<Vertex2> controlPoints, 
            System.Collections.Generic.List<double> weights, bool isReversed, 
            System.Collections.Generic.List<double> angles, 
            System.Collections.Generic.List<Vertex2> endpoints, bool isClosed)
        {
            this.Ordinal = ordinal;
            this.ControlPoints = controlPoints;
            this.Weights = weights;
            this.IsReversed = isReversed;
            this.Angles = angles;
            this.Endpoints = endpoints;
            this.IsClosed = isClosed;
        }

        public ArcSegment2(ArcSegment2 original)
        {
            this.Ordinal = original.Ordinal;
            this.IsClosed = original.IsClosed;

            // Fresh lists mean a clone and its original share no list, so transforming one leaves
            // the other untouched.
            this.ControlPoints = new System.Collections.Generic.List<Vertex2>();
            this.Weights = new System.Collections.Generic.List<double>();
            this.Angles = new System.Collections.Generic.List<double>();
            this.Endpoints = new System.Collections.Generic.List<Vertex2>();

            // Clone the extra details
            foreach (var item in original.ControlPoints)
            { this.ControlPoints.Add(item.Clone3()); }
            foreach (var item in original.Weights)
            { this.Weights.Add(item); }
            this.IsReversed = original.IsReversed;
            foreach (var item in original.Angles)
            { this.Angles.Add(item); }
            foreach (var item in original.Endpoints)
            { this.Endpoints.Add(item.Clone3()); }

            // Copy Geometry

            this.CopyFrom(original);
        }

        /// <summary>
        /// Create a copy of this segment
        /// </summary>
        /// <returns></returns>
        public ArcSegment2 Clone()
        {
            return new ArcSegment2(this);
        }

        #region << Transformations >>

        /// <summary>
        /// Each point gets x, y and z added, so Z moves too.
        /// </summary>
        public override void Translate(double x, double y, double z)
        {
            // All of our geometry lists

            foreach (var g in ControlPoints)
            {
                g.Translate(x, y, z);
            }

            foreach (var g in Endpoints)
            {
                g.Translate(x, y, z);
            }

            base.Translate(x, y, z);
        }

        /// <summary>
        /// Each point is rotated in place about the transform's origin, for example (1,0) about
        /// (0,0) by a quarter turn becomes (0,1).
        /// </summary>
        public override void CollectPoints(PlaneTransform transform)
        {
            // Run each of the lists through the transformation engine
            foreach (var item in ControlPoints)
            {
                transform.Apply(item);
            }

            foreach (var item in Endpoints)
            {
                transform.Apply(item);
            }

            base.CollectPoints(transform);
        }

        /// <summary>
        /// Point2.Scale multiplies only X and Y, so the Z of each point is left as it was.
        /// </summary>
        public override void Scale(double value)
        {
            // all of our geometry lists

            foreach (var g in ControlPoints)
            {
                g.Scale(value);
            }

            foreach (var g in Endpoints)
            {
                g.Scale(value);
            }

            base.Scale(value);
        }

        /// <summary>
        /// Each point is reflected about the vertical line at value, for example X 3 with value 1
        /// becomes -1.
        /// </summary>
        public override void MirrorX(double value)
        {
            // all of our geometry lists

            foreach (var g in ControlPoints)
            {
                g.MirrorX(value);
            }

            foreach (var g in Endpoints)
            {
                g.MirrorX(value);
            }

            base.MirrorX(value);
        }

        /// <summary>
        /// Reflects Y about the horizontal line at value, for example Y 5 with value 2 becomes -1.
        /// </summary>
        public override void MirrorY(double value)
        {
            // all of our geometry lists

            foreach (var g in ControlPoints)
            {
                g.MirrorY(value);
            }

            foreach (var g in Endpoints)
            {
                g.MirrorY(value);
            }

            base.MirrorY(value);
        }

        #endregion
    }
}
