/*
 * Captures the outcome of a finished BackgroundWorker run as exactly one of three states:
 * cancelled, failed, or completed with a result.
 */
using System;
using System.ComponentModel;

namespace ImportWPF.ProgressDialog
{
	public sealed class ProgressDialogResult
	{
		private object result;

		private bool cancelled;

		private Exception error;

		private object Result
		{
			set
			{
				this.result = value;
			}
		}

		public bool Cancelled
		{
			get
			{
				return this.cancelled;
			}
			private set
			{
				this.cancelled = value;
			}
		}

		public Exception Error
		{
			get
			{
				return this.error;
			}
			private set
			{
				this.error = value;
			}
		}

		public bool HasError
		{
			get
			{
				return this.Error != null;
			}
		}

		public ProgressDialogResult(RunWorkerCompletedEventArgs completedArgs)
		{
			// Cancellation is checked first and then the error. Reading completedArgs.Result in
			// either of those cases would throw, so it is only read when both are clear.
			if (completedArgs.Cancelled)
			{
				this.Cancelled = true;
				return;
			}
			if (completedArgs.Error != null)
			{
				this.Error = completedArgs.Error;
				return;
			}
			this.Result = completedArgs.Result;
		}
	}
}
