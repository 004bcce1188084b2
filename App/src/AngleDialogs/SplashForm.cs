/*
 * Shows a borderless, centred splash form with a version label, an optional background image, an
 * optional full progress bar and optional registration details. The constructor sets the version,
 * image and progress state. SetRegistrationDetails then fills or hides the serial and registration
 * labels, and Load applies the progress bar colours from ProgramInfo. Every control's Click event
 * is wired to one handler that closes the form, so a click anywhere dismisses it.
 */
using GlobalStatic;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
namespace AngleDialogs
{
    internal sealed partial class SplashForm : Form
    {
        public static int ProgressCurrent;
        public static int ProgressTotal;
        public static Queue<string> StatusMessages = new Queue<string>();

        private bool doExit;

        /// <summary>
        /// With completeProgress true the bar starts at 100. A null splashImage keeps the
        /// designer's background image.
        /// </summary>
        public SplashForm(Image splashImage, string version, bool completeProgress)
        {
            InitializeComponent();
            labelVersion.Text = "v" + version;

            doExit = completeProgress;

            if (doExit)
            {
                uiProgressBar1.Value = 100;
            }

            if (splashImage != null)
            {
                uiGroupBox1.BackgroundImage = splashImage;
            }

        }

        /// <summary>
        /// Absent values are marked by empty strings, not null. A null serialNumber is not equal to
        /// "", so it takes the first branch and shows "SN: ". An empty machHash leaves the
        /// placeholder CID text in place. The registration block is hidden only when both of the
        /// first two name lines are empty. Otherwise all four lines follow the header, and any
        /// empty line shows as a blank line.
        /// </summary>
        public void SetRegistrationDetails(String serialNumber, String machHash, String nameLine1, String nameLine2, String nameLine3, String nameLine4)
        {
            if (serialNumber != "")
            {
                labelSerialNumber.Text = "SN: " + serialNumber;
                if (machHash != "") labelMachHash.Text = "CID: " + machHash;
            }
            else
            {//No serial number label
                labelMachHash.Visible = false;
                labelSerialNumber.Visible = false;
                labelSerialHeader.Visible = false;
            }

            if (nameLine1 == "" && nameLine2 == "")
            {//No registration label
                labelRegistrationInfo.Visible = false;
                labelRegWarning.Visible = false;
                return;//No text to put in label
            }

            labelRegistrationInfo.Text = "REGISTERED TO:" + Environment.NewLine +
                  nameLine1 + Environment.NewLine +
                  nameLine2 + Environment.NewLine +
                  nameLine3 + Environment.NewLine +
                  nameLine4;
        }

        private void uiProgressBar1_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Load runs after the designer colours have been set, so the ProgramInfo colours replace
        /// them.
        /// </summary>
        private void SplashForm_Load(object sender, EventArgs e)
        {
            uiProgressBar1.ProgressFormatStyle.BackColor = ProgramInfo.splashProgressColour;
            uiProgressBar1.BackgroundFormatStyle.BackColor = ProgramInfo.splashProgressBackColour;

        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
