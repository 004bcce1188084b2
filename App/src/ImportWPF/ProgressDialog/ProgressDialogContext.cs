/*
 * Wraps a BackgroundWorker and its DoWork arguments so that code running inside DoWork can check
 * for cancellation and post status text through a single object.
 */
using System;
using System.ComponentModel;

namespace ImportWPF.ProgressDialog
{
	public sealed class ProgressDialogContext
	{
		private BackgroundWorker worker;

		private DoWorkEventArgs arguments;

		public BackgroundWorker Worker
		{
			get
			{
				return this.worker;
			}
			private set
			{
				this.worker = value;
			}
		}

		public DoWorkEventArgs Arguments
		{
			get
			{
				return this.arguments;
			}
			private set
			{
				this.arguments = value;
			}
		}

		public ProgressDialogContext(BackgroundWorker worker, DoWorkEventArgs arguments)
		{
			if (worker == null)
			{
				throw new ArgumentNullException("worker");
			}
			if (arguments == null)
			{
				throw new ArgumentNullException("arguments");
			}
			this.Worker = worker;
			this.Arguments = arguments;
		}

		/// <summary>
		/// Copies a pending cancellation request into Arguments.Cancel and returns that flag.
		/// Nothing here clears it, so once it is true it stays true, and the completed run reports
		/// as cancelled.
		/// </summary>
		public bool ShouldCancel()
		{
			if (this.Worker.WorkerSupportsCancellation && this.Worker.CancellationPending)
			{
				this.Arguments.Cancel = true;
			}
			return this.Arguments.Cancel;
		}

		public void ReportStatus(string status)
		{
			// ReportProgress throws when WorkerReportsProgress is false, so in that case the
			// status is silently dropped. The percentage is always 0, and the text travels as
			// UserState.
			if (this.Worker.WorkerReportsProgress)
			{
				this.Worker.ReportProgress(0, status);
			}
		}
	}
}
