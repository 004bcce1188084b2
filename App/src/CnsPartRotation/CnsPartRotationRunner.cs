/*
 * Runs one MercuryEnhanced nest of a single part at one fixed angle and reports back to its owner.
 * The constructor clones the problem, rotates the part geometry itself by the angle, analyses the
 * problem and subscribes to the nester's result and stopped events. Start and Stop then drive the
 * nester. Results with exactly one layout are forwarded together with the runner itself, and so is
 * the stop. This lets CnsRotationBatchRunner use Index to find the runner's slot, judge the result
 * and release the runner.
 */
using System;
using System.Threading;
using AtlasManaged;
using CadLayerSelection;
using App.Editing.Elements;
using App.CadControls;

namespace CnsPartRotation
{
    internal sealed class CnsPartRotationRunner : IDisposable
    {
        /// <summary>
        /// Both accessors retry Delegate.Combine or Delegate.Remove through
        /// Interlocked.CompareExchange until no other thread changed the handler in between.
        /// </summary>
        internal event CnsRotationResultHandler OnPartRotCNSNewResult
        {
            add
            {
                CnsPartRotationRunner.CnsRotationResultHandler @delegate = this.partRotCnsNewResult;
                CnsPartRotationRunner.CnsRotationResultHandler delegate2;
                do
                {
                    delegate2 = @delegate;
                    CnsPartRotationRunner.CnsRotationResultHandler value2 = (CnsPartRotationRunner.CnsRotationResultHandler)Delegate.Combine(delegate2, value);
                    @delegate = System.Threading.Interlocked.CompareExchange<CnsPartRotationRunner.CnsRotationResultHandler>(ref this.partRotCnsNewResult, value2, delegate2);
                }
                while (@delegate != delegate2);
            }
            remove
            {
                CnsPartRotationRunner.CnsRotationResultHandler @delegate = this.partRotCnsNewResult;
                CnsPartRotationRunner.CnsRotationResultHandler delegate2;
                do
                {
                    delegate2 = @delegate;
                    CnsPartRotationRunner.CnsRotationResultHandler value2 = (CnsPartRotationRunner.CnsRotationResultHandler)Delegate.Remove(delegate2, value);
                    @delegate = System.Threading.Interlocked.CompareExchange<CnsPartRotationRunner.CnsRotationResultHandler>(ref this.partRotCnsNewResult, value2, delegate2);
                }
                while (@delegate != delegate2);
            }
        }

        /// <summary>
        /// Uses the same lock-free retry loop for the stopped handler.
        /// </summary>
        internal event CnsRotationStoppedHandler OnPartRotCNSStopped
        {
            add
            {
                CnsPartRotationRunner.CnsRotationStoppedHandler @delegate = this.partRotCnsStopped;
                CnsPartRotationRunner.CnsRotationStoppedHandler delegate2;
                do
                {
                    delegate2 = @delegate;
                    CnsPartRotationRunner.CnsRotationStoppedHandler value2 = (CnsPartRotationRunner.CnsRotationStoppedHandler)Delegate.Combine(delegate2, value);
                    @delegate = System.Threading.Interlocked.CompareExchange<CnsPartRotationRunner.CnsRotationStoppedHandler>(ref this.partRotCnsStopped, value2, delegate2);
                }
                while (@delegate != delegate2);
            }
            remove
            {
                CnsPartRotationRunner.CnsRotationStoppedHandler @delegate = this.partRotCnsStopped;
                CnsPartRotationRunner.CnsRotationStoppedHandler delegate2;
                do
                {
                    delegate2 = @delegate;
                    CnsPartRotationRunner.CnsRotationStoppedHandler value2 = (CnsPartRotationRunner.CnsRotationStoppedHandler)Delegate.Remove(delegate2, value);
                    @delegate = System.Threading.Interlocked.CompareExchange<CnsPartRotationRunner.CnsRotationStoppedHandler>(ref this.partRotCnsStopped, value2, delegate2);
                }
                while (@delegate != delegate2);
            }
        }

        /// <summary>
        /// AngleRadians is degrees × 2π / 360, so 90 gives π/2 and 0.5 gives about 0.00873.
        /// </summary>
        internal CnsPartRotationRunner(int index, NestProblem sourceProblem, double angleDegrees, bool allowFlip)
        {
            this.Index = index;
            this.AngleDegrees = angleDegrees;
            this.AngleRadians = (angleDegrees * 2.0 * Math.PI) / 360.0;
            this.problem = sourceProblem.CloneProblem(false);
            // The geometry is turned about its reference point by AngleRadians, and its Angle is
            // then reset to 0. The nester therefore receives a shape that is already rotated, with
            // no angle setting.
            this.problem.Parts[0].LayeredGeometry.Rotate(this.problem.Parts[0].LayeredGeometry.NestGeometry.GetReferencePoint().X, this.problem.Parts[0].LayeredGeometry.NestGeometry.GetReferencePoint().Y, this.AngleRadians);
            this.problem.Parts[0].LayeredGeometry.NestGeometry.Angle = 0.0;
            // AvailableAngles is 180 when flipping is allowed and 0 otherwise. The batch pairs
            // allowFlip with a 0 to 180 degree range.
            if (allowFlip)
            {
                this.problem.Parts[0].LayeredGeometry.NestGeometry.AvailableAngles = 180.0;
            }
            else
            {
                this.problem.Parts[0].LayeredGeometry.NestGeometry.AvailableAngles = 0.0;
            }
            // Spacing is copied from sourceProblem onto the clone. The AnalyseProblem call below
            // takes its spacing arguments from Settings.NestSettings.
            this.problem.PartSpacing = sourceProblem.PartSpacing;
            this.problem.SheetSpacing = sourceProblem.SheetSpacing;
            this.nester.AnalyseProblem(this.problem, 0.0, Settings.NestSettings.MinSpacing, Settings.NestSettings.SheetSpacing, Settings.NestSettings.SheetSpacing, Settings.NestSettings.SheetSpacing, Settings.NestSettings.SheetSpacing, false, 10, 10, false, true, true, true, true, 5, "nest-user", "203.0.113.17", false, true);
            // The nester's events reach this runner only after these subscriptions, which come
            // after AnalyseProblem.
            this.nester.NewResultFound += this.OnNewResultFound;
            this.nester.Stopped += this.OnNesterStopped;
            this.nester.NoSingleRectangular = true;
        }

        /// <summary>
        /// The nester's message is discarded. Only the runner is passed on, which
        /// CnsRotationBatchRunner uses to start the next runner and release this one.
        /// </summary>
        private void OnNesterStopped(string message)
        {
            if (this.partRotCnsStopped != null)
            {
                this.partRotCnsStopped(this);
            }
        }

        /// <summary>
        /// Results with zero layouts or with several layouts are dropped. lastResult keeps the
        /// latest single-layout result, and the handler receives this runner so it can read Index
        /// and the angle.
        /// </summary>
        private void OnNewResultFound(Result newResult)
        {
            if (newResult.Layouts.Count == 1)
            {
                this.lastResult = newResult;
                if (this.partRotCnsNewResult != null)
                {
                    this.partRotCnsNewResult(this.lastResult, this);
                }
            }
        }

        /// <summary>
        /// Called by the batch once per runner, either in the first wave of StartSequential or when
        /// an earlier runner stops.
        /// </summary>
        internal void Start()
        {
            this.nester.PrepareNest();
        }

        internal void Stop()
        {
            this.nester.StopNesting();
        }

        void IDisposable.Dispose()
        {
        }

        private CnsRotationResultHandler partRotCnsNewResult;

        private CnsRotationStoppedHandler partRotCnsStopped;

        /// <summary>
        /// Each runner builds its own nester in this initializer, paired with its own cloned
        /// problem.
        /// </summary>
        private MercuryEnhanced nester = new MercuryEnhanced(LayoutDirection.Horizontal, NestingStrategy.Grouped, false, 2, true);

        private NestProblem problem;

        private Result lastResult;

        /// <summary>
        /// The batch reads AngleDegrees for its 90-degree tie rule and AngleRadians for the angle
        /// written to result parts.
        /// </summary>
        internal double AngleDegrees;

        internal double AngleRadians;

        internal int Index;

        /// <summary>
        /// The runner passes itself as self, so one handler can serve every runner in a batch.
        /// </summary>
        internal delegate void CnsRotationResultHandler(Result result, CnsPartRotationRunner self);

        internal delegate void CnsRotationStoppedHandler(CnsPartRotationRunner self);
    }
}
