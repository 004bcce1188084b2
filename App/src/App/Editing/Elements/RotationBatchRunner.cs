/*
 * Searches rotation angles for one part on one sheet by running a PartRotationRunner per angle
 * over a trimmed clone of the nest problem. The constructor trims the clone and creates every
 * runner up front. StartSequential starts a first wave sized to the processor count. Each runner's
 * first result starts the next runner and retires the one that reported. OnRunnerResult and
 * StopAllRunners share one mutex, which guards the runner list, nextRunnerIndex and
 * bestPlacedCount. OnNewResult subscribers receive only results that beat or tie the best placed
 * count so far.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using AtlasManaged;
using Resources;
using App.CadControls;

namespace App.Editing.Elements
{
    internal sealed class RotationBatchRunner
    {
        /// <summary>
        /// Add and remove retry Delegate.Combine or Delegate.Remove with
        /// Interlocked.CompareExchange until no other thread has swapped the handler in between, so
        /// subscribing needs no lock.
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
        /// sourceProblem needs at least one part and one sheet, because index 0 of each is read
        /// before any trimming.
        /// </summary>
        public RotationBatchRunner(NestProblem sourceProblem, double partSpacing, double sheetSpacing, bool allowFlip = false)
        {
            this.problem = sourceProblem.CloneProblem(false);
            this.problem.PartSpacing = partSpacing;
            this.problem.SheetSpacing = sheetSpacing;
            // The kept sheet gets quantity 1, and the other sheets are removed below.
            this.problem.Sheets[0].LayeredSheet.Sheet.Quantity = 1;
            double area = this.problem.Sheets[0].LayeredSheet.Sheet.Area;
            double area2 = this.problem.Parts[0].LayeredGeometry.NestGeometry.Area;
            // The part quantity is the truncated ratio of sheet area to part area. For example, a
            // sheet area of 500000 and a part area of 2000 give 250 copies, which is as many as
            // could fit by area alone.
            int quantity = (int)(area / area2);
            this.problem.Parts[0].LayeredGeometry.NestGeometry.Quantity = quantity;
            // Only the first part and the first sheet survive. The values above were set on them
            // before the others are removed.
            if (this.problem.Parts.Count > 1)
            {
                this.problem.Parts.RemoveRange(1, this.problem.Parts.Count - 1);
            }
            if (this.problem.Sheets.Count > 1)
            {
                this.problem.Sheets.RemoveRange(1, this.problem.Sheets.Count - 1);
            }
            // index counts runners in the order they are added, so each runner's Index equals its
            // position in runners. OnRunnerResult relies on this to clear the runner's slot.
            int index = 0;
            // Without flipping the angles run from 0 to below 360 degrees. With allowFlip they run
            // from 0 to below 180.
            double maxAngle = 360.0;
            if (allowFlip)
            {
                maxAngle = 180.0;
            }
            // The five whole-degree loops step by 5 from offsets 0 to 4. Multiples of 5 come
            // first, then 1, 6, 11 and so on. Together the loops cover each whole degree once: 72
            // angles per loop at 360 degrees, 36 at 180. Adding 5.0 to whole numbers is exact in
            // double, so no angle is skipped or repeated.
            for (double angle = 0.0; angle < maxAngle; angle += 5.0)
            {
                PartRotationRunner runner = new PartRotationRunner(index++, this.problem, angle, allowFlip);
                runner.OnPartRotNewResult += this.OnRunnerResult;
                this.runners.Add(runner);
            }
            for (double angle = 1.0; angle < maxAngle; angle += 5.0)
            {
                PartRotationRunner runner = new PartRotationRunner(index++, this.problem, angle, allowFlip);
                runner.OnPartRotNewResult += this.OnRunnerResult;
                this.runners.Add(runner);
            }
            for (double angle = 2.0; angle < maxAngle; angle += 5.0)
            {
                PartRotationRunner runner = new PartRotationRunner(index++, this.problem, angle, allowFlip);
                runner.OnPartRotNewResult += this.OnRunnerResult;
                this.runners.Add(runner);
            }
            for (double angle = 3.0; angle < maxAngle; angle += 5.0)
            {
                PartRotationRunner runner = new PartRotationRunner(index++, this.problem, angle, allowFlip);
                runner.OnPartRotNewResult += this.OnRunnerResult;
                this.runners.Add(runner);
            }
            for (double angle = 4.0; angle < maxAngle; angle += 5.0)
            {
                PartRotationRunner runner = new PartRotationRunner(index++, this.problem, angle, allowFlip);
                runner.OnPartRotNewResult += this.OnRunnerResult;
                this.runners.Add(runner);
            }
            // Half degrees 0.5, 1.5 and so on come last, giving 720 runners in all, or 360 with
            // allowFlip. StartSequential starts runners in list order, so the coarser 5-degree
            // angles are tried first.
            for (double angle = 0.5; angle < maxAngle; angle += 1.0)
            {
                PartRotationRunner runner = new PartRotationRunner(index++, this.problem, angle, allowFlip);
                runner.OnPartRotNewResult += this.OnRunnerResult;
                this.runners.Add(runner);
            }
        }

        /// <summary>
        /// Runs on whatever thread the runner raises its event from, with the mutex serialising the
        /// whole handler. The first result from a runner also retires it: the runner is stopped,
        /// unsubscribed, its slot is set to null and it is disposed.
        /// </summary>
        private void OnRunnerResult(Result result, PartRotationRunner runner)
        {
            this.mutex.WaitOne();
            int totalPlacedCount = result.TotalPlacedCount;
            // A result is accepted when it places more parts than the best so far. It is also
            // accepted when it ties the best at a multiple of 90 degrees: AngleDegrees*100 % 9000
            // is zero for 0, 90, 180 and 270 but not for 45 or 0.5. Because bestPlacedCount starts
            // at 0, a 0-degree result that places nothing is still accepted.
            if (totalPlacedCount > this.bestPlacedCount || (totalPlacedCount == this.bestPlacedCount && runner.AngleDegrees * 100.0 % 9000.0 == 0.0))
            {
                this.bestPlacedCount = totalPlacedCount;
                // When a layout exists, the result is rewritten as complete for one sheet:
                // unplaced parts are cleared and the placed count becomes the first layout's part
                // count.
                if (result.Layouts.Count > 0)
                {
                    result.UnplacedParts.Clear();
                    result.TotalUnplacedCount = 0;
                    result.TotalPlacedCount = result.Layouts[0].Parts.Count;
                    foreach (LayeredGeometry layeredGeometry in result.Layouts[0].Parts)
                    {
                        // Each placed part's angle becomes 2π minus the runner's angle. For
                        // example, a 90-degree runner (π/2) gives 3π/2.
                        layeredGeometry.NestGeometry.Angle = 6.2831853071795862 - runner.AngleRadians;
                    }
                }
                // Subscribers run while the mutex is held. The event also fires for an accepted
                // result that has no layouts.
                if (this.newResult != null)
                {
                    this.newResult(result);
                }
            }
            // In sequential mode the next runner starts before this one is stopped, which keeps
            // the number of active runners steady.
            if (this.startNextOnFinish)
            {
                this.StartNextRunner();
            }
            runner.Stop();
            // The null slot tells StopAllRunners that this runner has already finished.
            this.runners[runner.Index].OnPartRotNewResult -= this.OnRunnerResult;
            this.runners[runner.Index] = null;
            ((IDisposable)runner).Dispose();
            this.mutex.ReleaseMutex();
        }

        /// <summary>
        /// nextRunnerIndex always advances, even past the end of the list. Once every runner has
        /// been started, further calls start nothing.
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
        /// Returns the largest width or height across all geometries. An empty list yields negative
        /// infinity.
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
        /// Sums the nest areas of the geometries, giving 0 for an empty list.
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
        /// Starts one fewer runner than there are processors, at least one and never more than
        /// exist. For example, 8 processors start runners 0 to 6 and set nextRunnerIndex to 7. The
        /// flag is set before the starts, so results that arrive early already trigger the next
        /// runner.
        /// </summary>
        public void StartSequential()
        {
            this.startNextOnFinish = true;
            int count = Math.Min(Math.Max(1, System.Environment.ProcessorCount - 1), this.runners.Count);
            for (int i = 0; i < count; i++)
            {
                this.runners[i].Start();
            }
            this.nextRunnerIndex = count;
        }

        /// <summary>
        /// Turns off chaining, so finished runners start no successors. It then stops all remaining
        /// runners on a new thread, so the caller never waits on the mutex.
        /// </summary>
        public void StartInBackground()
        {
            this.startNextOnFinish = false;
            Thread thread = new Thread(new ParameterizedThreadStart(RotationBatchRunner.StopAllRunners));
            thread.Start(this);
        }

        /// <summary>
        /// Holds the mutex for the whole loop, so no result handler can clear or start a runner in
        /// the middle of it. Null slots belong to runners that have already reported.
        /// </summary>
        internal static void StopAllRunners(object state)
        {
            RotationBatchRunner batch = (RotationBatchRunner)state;
            batch.mutex.WaitOne();
            foreach (PartRotationRunner runner in batch.runners)
            {
                if (runner != null)
                {
                    runner.Stop();
                }
            }
            batch.mutex.ReleaseMutex();
        }

        /// <summary>
        /// Backing delegate for OnNewResult, null while nobody is subscribed.
        /// </summary>
        private NewResultHandler newResult;

        private NestProblem problem;

        private List<PartRotationRunner> runners = new List<PartRotationRunner>();

        /// <summary>
        /// The highest placed count accepted so far. It starts at 0 and changes only under the
        /// mutex.
        /// </summary>
        private int bestPlacedCount;

        private Mutex mutex = new Mutex();

        /// <summary>
        /// Position in runners of the next runner that StartNextRunner will start.
        /// </summary>
        private int nextRunnerIndex;

        private bool startNextOnFinish;

        public delegate void BatchResultHandler(Result newResult);
    }
}
