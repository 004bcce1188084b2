/*
 * Runs one MercuryEnhanced nest of a single part at one fixed angle for RotationBatchRunner. The
 * angle is applied by setting NestGeometry.Angle on a cloned problem, not by rotating the
 * geometry. Only single-layout results are forwarded, together with the runner itself, so the
 * batch can judge the result and release the runner by Index.
 */
using System;
using System.Threading;
using AtlasManaged;
using CadLayerSelection;
using App.Editing.Elements;
using App.CadControls;

namespace Resources
{
    internal sealed class PartRotationRunner : IDisposable
    {
        /// <summary>
        /// Subscriptions are stored with a CompareExchange retry loop, so concurrent add and remove
        /// need no lock.
        /// </summary>
        internal event PartRotationRunner.RotationResultHandler OnPartRotNewResult
        {
            add
            {
                PartRotationRunner.RotationResultHandler @delegate = this.partRotNewResult;
                PartRotationRunner.RotationResultHandler delegate2;
                do
                {
                    delegate2 = @delegate;
                    PartRotationRunner.RotationResultHandler value2 = (PartRotationRunner.RotationResultHandler)Delegate.Combine(delegate2, value);
                    @delegate = System.Threading.Interlocked.CompareExchange<PartRotationRunner.RotationResultHandler>(ref this.partRotNewResult, value2, delegate2);
                }
                while (@delegate != delegate2);
            }
            remove
            {
                PartRotationRunner.RotationResultHandler @delegate = this.partRotNewResult;
                PartRotationRunner.RotationResultHandler delegate2;
                do
                {
                    delegate2 = @delegate;
                    PartRotationRunner.RotationResultHandler value2 = (PartRotationRunner.RotationResultHandler)Delegate.Remove(delegate2, value);
                    @delegate = System.Threading.Interlocked.CompareExchange<PartRotationRunner.RotationResultHandler>(ref this.partRotNewResult, value2, delegate2);
                }
                while (@delegate != delegate2);
            }
        }

        /// <summary>
        /// AngleRadians is degrees × 2π / 360; for example, 270 gives 3π/2.
        /// </summary>
        internal PartRotationRunner(int index, NestProblem sourceProblem, double angleDegrees, bool allowFlip)
        {
            this.Index = index;
            this.AngleDegrees = angleDegrees;
            this.AngleRadians = (angleDegrees * 2.0 * Math.PI) / 360.0;
            this.problem = sourceProblem.CloneProblem(false);
            // The part geometry stays unrotated and only its Angle property carries the rotation.
            // RotationBatchRunner later writes 2π minus this value onto the result parts.
            this.problem.Parts[0].LayeredGeometry.NestGeometry.Angle = this.AngleRadians;
            // AvailableAngles is 180 with allowFlip and 0 without. The batch limits the angle
            // range to below 180 degrees when allowFlip is set.
            if (allowFlip)
            {
                this.problem.Parts[0].LayeredGeometry.NestGeometry.AvailableAngles = 180.0;
            }
            else
            {
                this.problem.Parts[0].LayeredGeometry.NestGeometry.AvailableAngles = 0.0;
            }
            // Spacing is copied from sourceProblem onto the clone. The AnalyseProblem call below
            // reads its own spacing values from Settings.NestSettings.
            this.problem.PartSpacing = sourceProblem.PartSpacing;
            this.problem.SheetSpacing = sourceProblem.SheetSpacing;
            this.nester.AnalyseProblem(this.problem, 0.0, Settings.NestSettings.MinSpacing, Settings.NestSettings.SheetSpacing, Settings.NestSettings.SheetSpacing, Settings.NestSettings.SheetSpacing, Settings.NestSettings.SheetSpacing, false, 10, 10, false, false, false, true, false, 30, "", "", false, true);
            this.nester.NewResultFound += this.OnNewResultFound;
            this.nester.NoSingleRectangular = true;
        }

        /// <summary>
        /// Only results holding exactly one layout are stored in lastResult and forwarded; all
        /// others are dropped.
        /// </summary>
        private void OnNewResultFound(Result newResult)
        {
            if (newResult.Layouts.Count == 1)
            {
                this.lastResult = newResult;
                if (this.partRotNewResult != null)
                {
                    this.partRotNewResult(this.lastResult, this);
                }
            }
        }

        /// <summary>
        /// RotationBatchRunner starts each runner once, either in the first wave or after an
        /// earlier runner reports.
        /// </summary>
        internal void Start()
        {
            this.nester.PrepareNest();
        }

        /// <summary>
        /// Called by RotationBatchRunner after this runner's first accepted callback, or by
        /// StopAllRunners for runners still in the list.
        /// </summary>
        internal void Stop()
        {
            this.nester.StopNesting();
        }

        void IDisposable.Dispose()
        {
        }

        private PartRotationRunner.RotationResultHandler partRotNewResult;

        /// <summary>
        /// Each runner owns a separate nester created here, working on its own cloned problem.
        /// </summary>
        private MercuryEnhanced nester = new MercuryEnhanced(LayoutDirection.Horizontal, NestingStrategy.Grouped, false, 1, true);

        private NestProblem problem;

        private Result lastResult;

        internal double AngleDegrees;

        internal double AngleRadians;

        internal int Index;

        /// <summary>
        /// The runner passes itself as self, which lets the batch read Index and the angle from the
        /// callback.
        /// </summary>
        internal delegate void RotationResultHandler(Result result, PartRotationRunner self);
    }
}
