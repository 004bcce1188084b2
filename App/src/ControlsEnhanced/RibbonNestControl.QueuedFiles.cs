/*
 * Loads the current queued nesting file into the form. On any failure it pauses briefly, hands the
 * file back to the endpoint pool and tries whatever file the pool returns, until one loads or the
 * pool returns null. A separate handler restores the ribbon controls and timers once a nesting run
 * ends. Two structs hold per-item record values.
 */
using System;
using System.Threading;
using Telerik.WinControls.UI;
using AngleDialogs;
using App.Geometry.References;
using App.Geometry.Proximity;

namespace ControlsEnhanced
{
    public sealed partial class RibbonNestControl : RadRibbonForm, INestingHost
    {
        private static Mutex singleInstanceMutex = new Mutex();
        private static bool allowStart = true;

        #region OnNestingFinished()
        /// <summary>
        /// Puts the ribbon back in its idle state. Stop is disabled, Start and the CNS comparison
        /// are re-enabled, and the results and elapsed timers stop. The elapsed label is reset only
        /// while it is shown.
        /// </summary>
        private void OnNestingFinished(object state)
        {
            radLabelElementStatus.Text = "";
            radButtonElementStop.Enabled = false;
            radButtonElementStart.Enabled = true;
            this.layout1.ResultsBrowser.StopTimer();
            this.elapsedTimer.Stop();
            radButtonElementCompareCNS.Enabled = true;
            if (this.elapsedTimeVisible)
            {
                radLabelElementTimeElapsed.Text = "00:00:00";
            }
        }
        #endregion

        #region RetryUntilSent()
        /// <summary>
        /// Exits only when both load steps succeed in one pass, or when currentEndpoint is null; in
        /// the null case nothing is loaded.
        /// </summary>
        private void RetryUntilSent()
        {
            bool flag = false;
            while (!flag)
            {
                if (this.currentEndpoint == null)
                {
                    break;
                }
                try
                {
                    this.LoadNestingXml(this.currentEndpoint.FilePath);
                    this.LoadNestingProblem();
                    flag = true;
                    continue;
                }
                catch
                {
                    // Any exception from either load step lands here. So a file whose XML loaded
                    // but whose LoadNestingProblem threw is also requeued.
                    Thread.Sleep(50);
                    // The pool's return value becomes the next file to try; a null result ends the
                    // loop on the next check.
                    this.currentEndpoint = this.endpointPool.RequeueFile(this.currentEndpoint);
                    continue;
                }
            }
        }
        #endregion

        #region StartRetryLoop()
        private void StartRetryLoop()
        {
            // Runs the same retry loop as RetryUntilSent, but resets the nest session first so
            // each attempt starts from that reset state.
            ResetNestSession(true);
            bool flag = false;
            while (!flag)
            {
                if (this.currentEndpoint == null)
                {
                    break;
                }
                try
                {
                    this.LoadNestingXml(this.currentEndpoint.FilePath);
                    this.LoadNestingProblem();
                    flag = true;
                    continue;
                }
                catch
                {
                    Thread.Sleep(50);
                    this.currentEndpoint = this.endpointPool.RequeueFile(this.currentEndpoint);
                    continue;
                }
            }
        }
        #endregion

        internal struct ExportRecord
        {
            internal Guid Id;
            internal string Label;
            internal int Index;
            internal double Width;
            internal double Height;
            internal bool IsEnabled;
            internal int Quantity;
            internal int Rotation;
            internal bool IsSelected;
        }

        private struct CachedRecord
        {
            public System.Guid Key;
            public string Title;
            public string Description;
            public int Priority2;
            public double Scale2;
            public bool IsVisible;
            public int Level;
        }
    }
}
