/*
 * Wraps a caller-supplied BackgroundWorker in a dialog with a marquee progress bar. The
 * constructor subscribes to completion, Load starts the worker, and the completion handler fills
 * the bar and sets DialogResult. Setting DialogResult is what closes the form when it is shown
 * modally.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Nesting.SheetAllocation
{
    /// <summary>
    /// Modal dialog that runs a BackgroundWorker. Successful completion closes the dialog with OK,
    /// a failed run closes it with Abort, and Cancel closes it with Cancel.
    /// </summary>
    internal sealed class ProgressBarWindow : Form
    {
        private BackgroundWorker backgroundWorker;

        private IContainer components;

        private ProgressBar progressBar1;

        private Button buttonCancel;

        public ProgressBarWindow(BackgroundWorker worker, string title)
        {
            InitializeComponent();
            Text = title;
            backgroundWorker = worker;
            // The subscription happens in the constructor, before Load starts the worker, so
            // completion cannot be missed.
            backgroundWorker.RunWorkerCompleted += backgroundWorker_RunWorkerCompleted;
        }

        private void backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Switches from marquee to continuous so that a full bar shows the work is done.
            progressBar1.Style = ProgressBarStyle.Continuous;
            progressBar1.Value = progressBar1.Maximum;
            // A non-null e.Error means DoWork threw an exception, which gives Abort; every other
            // outcome gives OK.
            DialogResult = e.Error != null ? System.Windows.Forms.DialogResult.Abort : System.Windows.Forms.DialogResult.OK;
        }

        private void ProgressBarWindow_Load(object sender, EventArgs e)
        {
            progressBar1.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            progressBar1.MarqueeAnimationSpeed = 30;
            // Because the worker starts in Load, it runs only once the form is being shown. The
            // worker object itself is passed as the DoWork argument.
            backgroundWorker.RunWorkerAsync(backgroundWorker);
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // CancelAsync throws unless the worker has WorkerSupportsCancellation set. It only
            // requests a stop, and the dialog closes immediately without waiting for the worker to
            // finish.
            backgroundWorker.CancelAsync();
            DialogResult = System.Windows.Forms.DialogResult.Cancel;
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            progressBar1 = new ProgressBar();
            buttonCancel = new Button();
            SuspendLayout();
            progressBar1.Location = new Point(13, 13);
            progressBar1.Name = "progressBar1";
            progressBar1.Size = new Size(377, 23);
            progressBar1.Style = ProgressBarStyle.Continuous;
            progressBar1.TabIndex = 0;
            buttonCancel.Location = new Point(315, 43);
            buttonCancel.Name = "buttonCancel";
            buttonCancel.Size = new Size(75, 23);
            buttonCancel.TabIndex = 1;
            buttonCancel.Text = "Cancel";
            buttonCancel.UseVisualStyleBackColor = true;
            buttonCancel.Click += buttonCancel_Click;
            AutoScaleMode = AutoScaleMode.None;
            ClientSize = new Size(402, 78);
            ControlBox = false;
            Controls.Add(buttonCancel);
            Controls.Add(progressBar1);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Name = "ProgressBarWindow";
            Text = "Progress";
            Load += ProgressBarWindow_Load;
            ResumeLayout(false);
        }
    }
}
