/*
 * Keeps a numeric edit box and a 0–100 track bar in step as two views of one tolerance, where
 * thumb position is tolerance × 100 (0.2 ↔ 20). Edits in either view raise ToleranceChanged;
 * track-bar moves, edit-box validation and auto toggles are written to Settings.DXFTolerance.
 * Checking the auto box disables manual entry, resets to 0.2 and raises AutoToleranceSelected.
 * Load applies saved settings, then a one-shot 100 ms timer raises AutoToleranceSelected once if
 * auto is on and the control is visible.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using App.Importing;
using Transforms;

namespace App.Editing
{
    internal sealed partial class ToleranceControl : UserControl
    {
        /// <summary>
        /// Static, so the advice message appears only once per process, across every instance of
        /// the control.
        /// </summary>
        private static Boolean showToleranceMsg = true;
        private Timer _timer;
        public event ToleranceCallback ToleranceChanged;
        public event TriggerCallback AutoToleranceSelected;

        public ToleranceControl()
        {
            InitializeComponent();
        }

        public Boolean AutoIsChecked
        {
            get { return uiCheckBoxAutoTolerance.Checked; }
        }

        public Double Tolerance
        {
            get { return (Double) editBoxTolerance.Value; }
            // Handlers are detached so a programmatic set neither raises ToleranceChanged nor
            // writes Settings, then reattached at the end.
            set
            {
                editBoxTolerance.Validating -= editBoxTolerance_Validating;
                editBoxTolerance.TextChanged -= editBoxTolerance_TextChanged;
                uiTrackBarTolerance.ValueChanged -= uiTrackBarTolerance_ValueChanged;
                // A negative value leaves the edit box as it was.
                if (value >= 0)
                {
                    editBoxTolerance.Value = value;
                }
                // The int cast truncates: 0.257 gives 25.7 and a thumb at 25; 1.5 gives 150, so
                // the thumb pins at Maximum while the box keeps 1.5.
                var valueTrack = value * 100;
                if (valueTrack <= 100)
                {
                    uiTrackBarTolerance.Value = (int) valueTrack;
                }
                else
                {
                    uiTrackBarTolerance.Value = uiTrackBarTolerance.Maximum;
                }
                editBoxTolerance.Validating += editBoxTolerance_Validating;
                editBoxTolerance.TextChanged += editBoxTolerance_TextChanged;
                uiTrackBarTolerance.ValueChanged += uiTrackBarTolerance_ValueChanged;
            }
        }

        private void uiCheckBoxAutoTolerance_CheckedChanged(object sender, EventArgs e)
        {
            if (uiCheckBoxAutoTolerance.Checked)
            {
                editBoxTolerance.Enabled = false;
                labelMaxTolerance.Enabled = false;
                labelMinTolerance.Enabled = false;
                labelToleranceTextBox.Enabled = false;
                uiTrackBarTolerance.Enabled = false;
                // The track bar's handler is attached here, so if this changes its value it also
                // raises ToleranceChanged and stores 0.2.
                uiTrackBarTolerance.Value = 20;
                editBoxTolerance.Value = 0.2;
                if (AutoToleranceSelected != null)
                {
                    AutoToleranceSelected();
                }
            }
            else
            {
                editBoxTolerance.Enabled = true;
                labelMaxTolerance.Enabled = true;
                labelMinTolerance.Enabled = true;
                labelToleranceTextBox.Enabled = true;
                uiTrackBarTolerance.Enabled = true;
            }
            // The auto state is saved on every toggle, in both directions.
            Settings.DXFTolerance.AutoOn = uiCheckBoxAutoTolerance.Checked;
        }

        private void uiTrackBarTolerance_ValueChanged(object sender, EventArgs e)
        {
            // Thumb to box: 37 becomes 0.37.
            Double val = uiTrackBarTolerance.Value;
            val /= 100.0;
            editBoxTolerance.Value = val;
            if (ToleranceChanged != null)
            {
                ToleranceChanged((Double) editBoxTolerance.Value);
            }
            Settings.DXFTolerance.Tolerance = (Double) editBoxTolerance.Value;
        }

        private void editBoxTolerance_TextChanged(object sender, EventArgs e)
        {
            // Skips partial input such as "." or an empty box, which Double.Parse could not read.
            if (editBoxTolerance.Value != null && editBoxTolerance.Text != "." && editBoxTolerance.Text != "")
            {
                var val = Double.Parse(editBoxTolerance.Text) * 100;
                // Detached so moving the thumb does not run the track handler and overwrite the
                // typed text with a truncated value.
                uiTrackBarTolerance.ValueChanged -= uiTrackBarTolerance_ValueChanged;
                if (val < uiTrackBarTolerance.Minimum)
                {
                    editBoxTolerance.Value = uiTrackBarTolerance.Minimum;
                }
                else if (val > uiTrackBarTolerance.Maximum)
                {
                    uiTrackBarTolerance.Value = uiTrackBarTolerance.Maximum;
                }
                else
                {
                    uiTrackBarTolerance.Value = (int) val;
                }
                uiTrackBarTolerance.ValueChanged += uiTrackBarTolerance_ValueChanged;
                // Settings are not written here; the typed value is stored on Validating.
                if (ToleranceChanged != null)
                {
                    ToleranceChanged((Double) editBoxTolerance.Value);
                }
            }
        }

        private void ToleranceControl_Load(object sender, EventArgs e)
        {
            // In the designer the saved settings are not read.
            if (!DesignMode)
            {
                Tolerance = Settings.DXFTolerance.Tolerance;
                // Assigning an unchanged Checked value raises no CheckedChanged, so the handler is
                // called directly to apply the enabled states.
                if (uiCheckBoxAutoTolerance.Checked == Settings.DXFTolerance.AutoOn)
                {
                    uiCheckBoxAutoTolerance_CheckedChanged(uiCheckBoxAutoTolerance, EventArgs.Empty);
                }
                uiCheckBoxAutoTolerance.Checked = Settings.DXFTolerance.AutoOn;
            }
            // The box is re-derived from the thumb, so after Load it shows at most 1.0.
            Double val = uiTrackBarTolerance.Value;
            val /= 100.0;
            editBoxTolerance.Value = val;
            // The first auto notification is deferred until about 100 ms after Load returns.
            _timer = new Timer();
            _timer.Interval = 100;
            _timer.Tick += timer_Tick;
            _timer.Start();
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            // Stopped at once, so the tick runs a single time.
            _timer.Stop();
            if (!Visible)
            {
                return;
            }
            if (uiCheckBoxAutoTolerance.Checked && AutoToleranceSelected != null)
            {
                AutoToleranceSelected();
            }
        }

        private void editBoxTolerance_Validating(object sender, CancelEventArgs e)
        {
            // Null, negative and a lone "." all become 0 before the value is saved.
            if (editBoxTolerance.Value == null)
            {
                editBoxTolerance.Value = 0;
            }
            if ((Double) editBoxTolerance.Value < 0)
            {
                editBoxTolerance.Value = 0;
            }
            if (editBoxTolerance.Text == ".")
            {
                editBoxTolerance.Value = 0;
            }
            Settings.DXFTolerance.Tolerance = (Double) editBoxTolerance.Value;
        }

        private void editBoxTolerance_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Shown on the first keypress in the box.
            if (showToleranceMsg)
            {
                MessageBox.Show(
                    "To import part geometry correctly, consider editing the dxf instead of setting higher custom tolerance values.");
            }
            showToleranceMsg = false;
            // Only the minus key is swallowed; all other keys pass through.
            if (e.KeyChar != '-')
            {
                return;
            }
            // Ignores minus sign for no negative tolerance
            e.Handled = true;
        }
    }
}
