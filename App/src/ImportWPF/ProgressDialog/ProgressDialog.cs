using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace ImportWPF.ProgressDialog
{
	/// <summary>
	/// A small modal window that runs one job on a background worker and closes when it ends; the job can
	/// show a line of text through Current.SetMessage.
	/// </summary>
	public sealed class ProgressDialog : Window
	{
		private readonly TextBlock messageText = new TextBlock();

		public static ProgressDialog Current { get; private set; }

		private ProgressDialog(string label)
		{
			this.Title = label;
			this.Width = 360;
			this.SizeToContent = SizeToContent.Height;
			this.ResizeMode = ResizeMode.NoResize;
			this.WindowStartupLocation = WindowStartupLocation.CenterOwner;
			StackPanel panel = new StackPanel();
			panel.Margin = new Thickness(10);
			panel.Children.Add(new TextBlock { Text = label });
			this.messageText.Margin = new Thickness(0, 6, 0, 6);
			panel.Children.Add(this.messageText);
			panel.Children.Add(new ProgressBar { IsIndeterminate = true, Height = 16 });
			this.Content = panel;
		}

		public void SetMessage(string message)
		{
			this.Dispatcher.BeginInvoke(new Action(() => this.messageText.Text = message));
		}

		/// <summary>
		/// Shows the dialog over the owner and returns when the operation has ended; an exception it threw is
		/// in the result's Error.
		/// </summary>
		public static ProgressDialogResult Execute(Window owner, string label, Action operation, App.Nesting.RotationOptions settings)
		{
			ProgressDialog dialog = new ProgressDialog(label);
			dialog.Owner = owner;
			ProgressDialogResult result = null;
			BackgroundWorker worker = new BackgroundWorker();
			worker.DoWork += (sender, e) => operation();
			worker.RunWorkerCompleted += (sender, e) =>
			{
				result = new ProgressDialogResult(e);
				dialog.Close();
			};
			dialog.Loaded += (sender, e) => worker.RunWorkerAsync();
			dialog.Closing += (sender, e) => e.Cancel = worker.IsBusy;
			ProgressDialog.Current = dialog;
			try
			{
				dialog.ShowDialog();
			}
			finally
			{
				ProgressDialog.Current = null;
			}
			return result;
		}
	}
}
