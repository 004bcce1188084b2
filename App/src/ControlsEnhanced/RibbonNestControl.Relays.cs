using System.Windows.Forms;

namespace ControlsEnhanced
{
	public sealed partial class RibbonNestControl
	{
		/// <summary>
		/// Shows an engine error message on the UI thread.
		/// </summary>
		private sealed class ErrorRelay
		{
			public string Text;

			public void ShowMessage(object state)
			{
				MessageBox.Show(this.Text);
			}
		}

		/// <summary>
		/// Puts an engine status message into the status bar on the UI thread.
		/// </summary>
		private sealed class StatusRelay
		{
			public RibbonNestControl owner;

			public string statusText;

			public void SetStatusText(object state)
			{
				this.owner.radLabelElementStatus.Text = this.statusText;
			}
		}

		/// <summary>
		/// Runs the update check for the serial (or the trial value) in path, on its own thread.
		/// </summary>
		private sealed class PathOpenAction
		{
			public string path;

			public void OpenPath()
			{
				RibbonNestControl.CheckForUpdates(this.path, true);
			}
		}
	}
}
