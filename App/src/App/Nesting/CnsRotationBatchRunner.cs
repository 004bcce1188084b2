/*
 * Searches rotation angles for one part on one sheet, using a CnsPartRotationRunner per angle over
 * a trimmed clone of the nest problem. The constructor creates every runner up front and
 * subscribes to both its result event and its stopped event. StartSequential starts a first wave
 * sized to the processor count. Improving or tying results are rewritten and passed to OnNewResult
 * subscribers. A runner is released only when its stopped event fires, which also starts the next
 * runner, so a runner can report several results first. One mutex serialises both callbacks.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using AtlasManaged;
using CnsPartRotation;
using App.CadControls;

namespace App.Nesting
{
    internal sealed class CnsRotationBatchRunner
    {
        /// <summary>
        /// Both accessors loop on Interlocked.CompareExchange until the combined or reduced
        /// delegate is stored without another thread having changed it in between.
        /// </summary>
        public event NewResultHandler OnNewResult
        {
            add
            {
                NewResultHandler @delegate = this.newResult;
                NewResultHandler delegate2;
                do
                {
                    delegate2 = @delegate;
                    NewResultHandler value2 = (NewResultHandler)Delegate.Combine(delegate2, value);
                    @delegate = System.Threading.Interlocked.CompareExchange<NewResultHandler>(ref this.newResult, value2, delegate2);
                }
                while (@delegate != delegate2);
            }
            remove
            {
                NewResultHandler @delegate = this.newResult;
                NewResultHandler delegate2;
                do
                {
                    delegate2 = @delegate;
                    NewResultHandler value2 = (NewResultHandler)Delegate.Remove(delegate2, value);
                    @delegate = System.Threading.Interlocked.CompareExchange<NewResultHandler>(ref this.newResult, value2, delegate2);
                }
                while (@delegate != delegate2);
            }
        }

        /// <summary>
        /// Requires at least one part and one sheet. The first sheet's quantity becomes 1, and the
        /// first part's quantity becomes the truncated sheet-to-part area ratio; for example,
        /// 500000 / 2000 gives 250.
        /// </summary>
        public CnsRotationBatchRunner(NestProblem sourceProblem, double partSpacing, double sheetSpacing, bool allowFlip = false)
        {
            this.problem = sourceProblem.CloneProblem(false);
            this.problem.PartSpacing = partSpacing;
            this.problem.SheetSpacing = sheetSpacing;
            this.problem.Sheets[0].LayeredSheet.Sheet.Quantity = 1;
            double area = this.problem.Sheets[0].LayeredSheet.Sheet.Area;
            double area2 = this.problem.Parts[0].LayeredGeometry.NestGeometry.Area;
            int quantity = (int)(area / area2);
            this.problem.Parts[0].LayeredGeometry.NestGeometry.Quantity = quantity;
            // The extra parts and sheets are dropped only after the values above have been set on
            // the first of each.
            if (this.problem.Parts.Count > 1)
            {
                this.problem.Parts.RemoveRange(1, this.problem.Parts.Count - 1);
            }
            if (this.problem.Sheets.Count > 1)
            {
                this.problem.Sheets.RemoveRange(1, this.problem.Sheets.Count - 1);
            }
            // Index follows the order of insertion, so runners[runner.Index] in OnRunnerStopped
            // finds the runner's own slot.
            int index = 0;
            double maxAngle = 360.0;
            if (allowFlip)
            {
                maxAngle = 180.0;
            }
            // Steps of 5 degrees from offsets 0 to 4 cover every whole degree below maxAngle once,
            // with multiples of 5 first; the half degrees follow. That gives 720 runners at 360
            // degrees, or 360 with allowFlip.
            for (double angle = 0.0; angle < maxAngle; angle += 5.0)
            {
                CnsPartRotationRunner runner = new CnsPartRotationRunner(index++, this.problem, angle, allowFlip);
                runner.OnPartRotCNSNewResult += this.OnRunnerResult;
                // The stopped handler is the only place a runner's slot is cleared and its
                // successor started, so both subscriptions are needed.
                runner.OnPartRotCNSStopped += this.OnRunnerStopped;
                this.runners.Add(runner);
            }
            for (double angle = 1.0; angle < maxAngle; angle += 5.0)
            {
                CnsPartRotationRunner runner = new CnsPartRotationRunner(index++, this.problem, angle, allowFlip);
                runner.OnPartRotCNSNewResult += this.OnRunnerResult;
                runner.OnPartRotCNSStopped += this.OnRunnerStopped;
                this.runners.Add(runner);
            }
            for (double angle = 2.0; angle < maxAngle; angle += 5.0)
            {
                CnsPartRotationRunner runner = new CnsPartRotationRunner(index++, this.problem, angle, allowFlip);
                runner.OnPartRotCNSNewResult += this.OnRunnerResult;
                runner.OnPartRotCNSStopped += this.OnRunnerStopped;
                this.runners.Add(runner);
            }
            for (double angle = 3.0; angle < maxAngle; angle += 5.0)
            {
                CnsPartRotationRunner runner = new CnsPartRotationRunner(index++, this.problem, angle, allowFlip);
                runner.OnPartRotCNSNewResult += this.OnRunnerResult;
                runner.OnPartRotCNSStopped += this.OnRunnerStopped;
                this.runners.Add(runner);
            }
            for (double angle = 4.0; angle < maxAngle; angle += 5.0)
            {
                CnsPartRotationRunner runner = new CnsPartRotationRunner(index++, this.problem, angle, allowFlip);
                runner.OnPartRotCNSNewResult += this.OnRunnerResult;
                runner.OnPartRotCNSStopped += this.OnRunnerStopped;
                this.runners.Add(runner);
            }
            for (double angle = 0.5; angle < maxAngle; angle += 1.0)
            {
                CnsPartRotationRunner runner = new CnsPartRotationRunner(index++, this.problem, angle, allowFlip);
                runner.OnPartRotCNSNewResult += this.OnRunnerResult;
                runner.OnPartRotCNSStopped += this.OnRunnerStopped;
                this.runners.Add(runner);
            }
        }

        /// <summary>
        /// In sequential mode the next runner is started first. The stopped runner's handlers are
        /// then removed, its slot is set to null and it is disposed, all under the mutex.
        /// </summary>
        private void OnRunnerStopped(CnsPartRotationRunner runner)
        {
            this.mutex.WaitOne();
            if (this.startNextOnFinish)
            {
                this.StartNextRunner();
            }
            this.runners[runner.Index].OnPartRotCNSNewResult -= this.OnRunnerResult;
            this.runners[runner.Index].OnPartRotCNSStopped -= this.OnRunnerStopped;
            this.runners[runner.Index] = null;
            ((IDisposable)runner).Dispose();
            this.mutex.ReleaseMutex();
        }

        /// <summary>
        /// Does not stop or release the runner, so the same runner can deliver further results that
        /// are judged again.
        /// </summary>
        private void OnRunnerResult(Result result, CnsPartRotationRunner runner)
        {
            this.mutex.WaitOne();
            int totalPlacedCount = result.TotalPlacedCount;
            // Accepts a result with a higher placed count, or an equal count at a multiple of 90
            // degrees. For example, a tie at 90 degrees passes because 9000 % 9000 is 0, while a
            // tie at 0.5 degrees gives 50 and fails.
            if (totalPlacedCount > this.bestPlacedCount || (totalPlacedCount == this.bestPlacedCount && runner.AngleDegrees * 100.0 % 9000.0 == 0.0))
            {
                this.bestPlacedCount = totalPlacedCount;
                if (result.Layouts.Count > 0)
                {
                    // With a layout present, unplaced parts are cleared and the placed count is
                    // reset to the part count of the first layout.
                    result.UnplacedParts.Clear();
                    result.TotalUnplacedCount = 0;
                    result.TotalPlacedCount = result.Layouts[0].Parts.Count;
                    foreach (LayeredGeometry layeredGeometry in result.Layouts[0].Parts)
                    {
                        // Parts receive the runner's own angle in radians; for example, 90 degrees
                        // gives π/2. This is the same value the runner used to rotate the part
                        // geometry before nesting.
                        layeredGeometry.NestGeometry.Angle = runner.AngleRadians;
                    }
                }
                // Subscribers are called while the mutex is held, including for an accepted result
                // with no layouts.
                if (this.newResult != null)
                {
                    this.newResult(result);
                }
            }
            this.mutex.ReleaseMutex();
        }

        /// <summary>
        /// The bounds check lets nextRunnerIndex run past the list end once every runner has
        /// started, without any further starts.
        /// </summary>
        private void StartNextRunner()
        {
            if (this.runners.Count > this.nextRunnerIndex)
            {
                this.runners[this.nextRunnerIndex].Start();
            }
            this.nextRunnerIndex++;
        }

        /// <summary>
        /// Largest width or height across the geometries, or negative infinity for an empty list.
        /// </summary>
        private double GetLargestDimension(List<ImportedGeometryInfo> geometries)
        {
            double largest = double.NegativeInfinity;
            foreach (ImportedGeometryInfo importedGeometryInfo in geometries)
            {
                double dimension = Math.Max(importedGeometryInfo.LayeredGeometry.NestGeometry.Width, importedGeometryInfo.LayeredGeometry.NestGeometry.Height);
                if (dimension > largest)
                {
                    largest = dimension;
                }
            }
            return largest;
        }

        /// <summary>
        /// Total nest area of the geometries, or 0 for an empty list.
        /// </summary>
        private double GetTotalArea(List<ImportedGeometryInfo> geometries)
        {
            double total = 0.0;
            foreach (ImportedGeometryInfo importedGeometryInfo in geometries)
            {
                total += importedGeometryInfo.LayeredGeometry.NestGeometry.Area;
            }
            return total;
        }

        /// <summary>
        /// Starts the processor count minus one runners, at least one and capped at the runner
        /// count. For example, 4 processors start runners 0 to 2 and leave nextRunnerIndex at 3.
        /// </summary>
        public void StartSequential()
        {
            this.startNextOnFinish = true;
            int count = Math.Min(Math.Max(1, Environment.ProcessorCount - 1), this.runners.Count);
            for (int i = 0; i < count; i++)
            {
                this.runners[i].Start();
            }
            this.nextRunnerIndex = count;
        }

        /// <summary>
        /// After this, stopped runners no longer start successors, though they are still released
        /// in OnRunnerStopped.
        /// </summary>
        public void DisableSequentialStart()
        {
            this.startNextOnFinish = false;
        }

        internal static void HandleBackgroundStart(object state)
        {
        }

        private NewResultHandler newResult;

        private NestProblem problem;

        private List<CnsPartRotationRunner> runners = new List<CnsPartRotationRunner>();

        /// <summary>
        /// Best placed count accepted so far, starting at 0 and read and written only under the
        /// mutex.
        /// </summary>
        private int bestPlacedCount;

        private Mutex mutex = new Mutex();

        private int nextRunnerIndex;

        private bool startNextOnFinish;

        public delegate void CnsBatchResultHandler(Result newResult);
    }
}
