/*
 * Runs a second nest of the same problem in a dialog and fills a three-row table: sheets, parts
 * and nest length. It shows the standard result given to the constructor and the newest Ultra
 * result. The constructor fixes the time limit, and OnShown starts the engine and the timer. The
 * engine's events come through RunOnWindow, which posts them to the UI thread. The Stop button,
 * the timer tick and closing all stop the engine through buttonStop_Click, and the engine's
 * Stopped event then disables Stop and shows "Finished".
 */
using System;
using System.Drawing;
using Point = System.Drawing.Point;
using System.Windows.Forms;
using AtlasManaged;
using UnitsHelper;

namespace ControlsEnhanced
{
	/// <summary>
	/// Compares a standard nest with an Ultra nest of the same problem. When shown, it nests the
	/// problem with the Ultra engine options for as long as the standard nest took to find its
	/// result (or the fixed nesting duration when that is not known, at least 10 s) in the given
	/// direction, and shows sheets used, parts placed and nest length of both side by side. Only
	/// these figures are shown: the Ultra result is not handed back to the main window.
	/// </summary>
	internal sealed class NestingComparisonWindow : Form
	{
		private readonly NestProblem problem;

		private readonly double direction;

		/// <summary>
		/// Index 0 is sheets, 1 is parts and 2 is nest length, matching rowTitles and ShowResult;
		/// ultraLabels uses the same order.
		/// </summary>
		private readonly Label[] standardLabels = new Label[3];

		private readonly Label[] ultraLabels = new Label[3];

		private readonly Label statusLabel;

		private readonly Button buttonStop;

		/// <summary>
		/// A Windows Forms timer, so its Tick runs on the UI thread. Its Interval is the time limit
		/// of the Ultra run.
		/// </summary>
		private readonly Timer stopTimer = new Timer();

		/// <summary>
		/// Null until OnShown, which is why buttonStop_Click checks it when the form closes before
		/// it is shown.
		/// </summary>
		private MercuryEnhanced engine;

		public NestingComparisonWindow(NestProblem problem, Result standardResult, string standardTitle, double direction)
		{
			this.problem = problem;
			this.direction = direction;
			this.Text = "Nest Comparison";
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			string[] rowTitles = new string[] { "Sheets used", "Parts placed", "Nest length (" + UnitSystem.CurrentUnitsLabel + ")" };
			this.AddLabel(standardTitle, 150, 12, true);
			this.AddLabel("Ultra", 280, 12, true);
			for (int i = 0; i < rowTitles.Length; i++)
			{
				this.AddLabel(rowTitles[i], 12, 40 + i * 24, false);
				this.standardLabels[i] = this.AddLabel("-", 150, 40 + i * 24, false);
				this.ultraLabels[i] = this.AddLabel("-", 280, 40 + i * 24, false);
			}
			NestingComparisonWindow.ShowResult(this.standardLabels, standardResult);
			this.statusLabel = this.AddLabel("", 12, 120, false);
			this.statusLabel.Size = new Size(396, 20);
			this.buttonStop = new Button();
			this.buttonStop.Text = "Stop";
			this.buttonStop.Location = new Point(252, 150);
			this.buttonStop.Click += new EventHandler(this.buttonStop_Click);
			Button buttonClose = new Button();
			buttonClose.Text = "Close";
			buttonClose.DialogResult = DialogResult.Cancel;
			buttonClose.Location = new Point(333, 150);
			this.Controls.Add(this.buttonStop);
			this.Controls.Add(buttonClose);
			this.CancelButton = buttonClose;
			this.ClientSize = new Size(420, 185);
			int seconds = Settings.NestSettings.Duration;
			if (standardResult != null)
			{
				// The time from the problem's start to the standard result's timestamp. It is used
				// only when it lies in (0, 3600] seconds, and it is rounded up, so 42.3 s becomes
				// 43 s.
				double elapsed = (standardResult.TimeStampDateTime - problem.StartTime).TotalSeconds;
				if (elapsed > 0.0 && elapsed <= 3600.0)
				{
					seconds = (int)Math.Ceiling(elapsed);
				}
			}
			// Never under 10 s: a 4 s standard nest still gives an Interval of 10000 ms.
			this.stopTimer.Interval = Math.Max(10, seconds) * 1000;
			this.stopTimer.Tick += new EventHandler(this.buttonStop_Click);
		}

		private Label AddLabel(string text, int x, int y, bool bold)
		{
			Label label = new Label();
			label.Text = text;
			label.Location = new Point(x, y);
			label.Size = new Size(125, 20);
			if (bold)
			{
				label.Font = new Font(this.Font, FontStyle.Bold);
			}
			this.Controls.Add(label);
			return label;
		}

		private static void ShowResult(Label[] labels, Result result)
		{
			if (result != null)
			{
				labels[0].Text = result.TotalSheetsString;
				labels[1].Text = result.TotalPlacedString;
				labels[2].Text = result.TotalNestLengthStr;
			}
		}

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			this.engine = new MercuryEnhanced();
			// Each new Ultra result overwrites all three cells, so the column shows the latest
			// result found.
			this.engine.NewResultFound += result => this.RunOnWindow(() => NestingComparisonWindow.ShowResult(this.ultraLabels, result));
			this.engine.StatusChanged += status => this.RunOnWindow(() => this.statusLabel.Text = status);
			this.engine.ErrorOccurred += error => this.RunOnWindow(() => this.statusLabel.Text = error);
			this.engine.Stopped += message => this.RunOnWindow(this.OnEngineStopped);
			this.stopTimer.Start();
			this.engine.AnalyseProblem(this.problem, this.direction, this.problem.PartSpacing, this.problem.SheetSpacing, this.problem.SheetSpacing, this.problem.SheetSpacing, this.problem.SheetSpacing, false, 10, 10, false, true, true, true);
			this.engine.PrepareNest();
		}

		private void RunOnWindow(Action action)
		{
			// BeginInvoke needs a live handle, so events that arrive before the handle exists or
			// after disposal are dropped.
			if (this.IsHandleCreated && !this.IsDisposed)
			{
				this.BeginInvoke(action);
			}
		}

		private void OnEngineStopped()
		{
			this.stopTimer.Stop();
			this.buttonStop.Enabled = false;
			this.statusLabel.Text = "Finished";
		}

		private void buttonStop_Click(object sender, EventArgs e)
		{
			// The timer is stopped first, so a manual stop is not followed by a second StopNesting
			// from a later tick.
			this.stopTimer.Stop();
			if (this.engine != null)
			{
				this.engine.StopNesting();
			}
		}

		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			// Closing stops the engine so it does not keep nesting after the window has gone.
			// Later engine events are then dropped by RunOnWindow.
			this.buttonStop_Click(this, EventArgs.Empty);
			base.OnFormClosing(e);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// The timer is a field, not a control on the form, so it is disposed here along
				// with the form.
				this.stopTimer.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
