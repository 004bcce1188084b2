using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace AngleDialogs
{
    partial class SplashForm
    {
        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SplashForm));
            this.uiGroupBox1 = new Janus.Windows.EditControls.UIGroupBox();
            this.labelSerialNumber = new System.Windows.Forms.Label();
            this.labelMachHash = new System.Windows.Forms.Label();
            this.labelVersion = new System.Windows.Forms.Label();
            this.labelRegistrationInfo = new System.Windows.Forms.Label();
            this.labelSerialHeader = new System.Windows.Forms.Label();
            this.labelRegWarning = new System.Windows.Forms.Label();
            this.labelCopyright = new System.Windows.Forms.Label();
            this.uiProgressBar1 = new Janus.Windows.EditControls.UIProgressBar();
            ((System.ComponentModel.ISupportInitialize)(this.uiGroupBox1)).BeginInit();
            this.uiGroupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // uiGroupBox1
            // 
            this.uiGroupBox1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("uiGroupBox1.BackgroundImage")));
            this.uiGroupBox1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.uiGroupBox1.Controls.Add(this.labelSerialNumber);
            this.uiGroupBox1.Controls.Add(this.labelMachHash);
            this.uiGroupBox1.Controls.Add(this.labelVersion);
            this.uiGroupBox1.Controls.Add(this.labelRegistrationInfo);
            this.uiGroupBox1.Controls.Add(this.labelSerialHeader);
            this.uiGroupBox1.Controls.Add(this.labelRegWarning);
            this.uiGroupBox1.Controls.Add(this.labelCopyright);
            this.uiGroupBox1.Controls.Add(this.uiProgressBar1);
            this.uiGroupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.uiGroupBox1.FrameStyle = Janus.Windows.EditControls.FrameStyle.None;
            this.uiGroupBox1.Location = new System.Drawing.Point(0, 0);
            this.uiGroupBox1.Name = "uiGroupBox1";
            this.uiGroupBox1.Size = new System.Drawing.Size(399, 300);
            this.uiGroupBox1.TabIndex = 2;
            this.uiGroupBox1.Click += new System.EventHandler(this.uiProgressBar1_Click);
            // 
            // labelSerialNumber
            // 
            this.labelSerialNumber.AutoSize = true;
            this.labelSerialNumber.BackColor = System.Drawing.Color.Transparent;
            this.labelSerialNumber.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelSerialNumber.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(30)))), ((int)(((byte)(63)))));
            this.labelSerialNumber.Location = new System.Drawing.Point(5, 75);
            this.labelSerialNumber.Name = "labelSerialNumber";
            this.labelSerialNumber.Size = new System.Drawing.Size(366, 14);
            this.labelSerialNumber.TabIndex = 8;
            this.labelSerialNumber.Text = "SN: AAAAAAAA-AAAAAA-AAAAA-AAAAA-AAAAA-AAAAA-AAAAA";
            this.labelSerialNumber.Visible = false;
            this.labelSerialNumber.Click += new System.EventHandler(this.uiProgressBar1_Click);
            // 
            // labelMachHash
            // 
            this.labelMachHash.AutoSize = true;
            this.labelMachHash.BackColor = System.Drawing.Color.Transparent;
            this.labelMachHash.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelMachHash.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(30)))), ((int)(((byte)(63)))));
            this.labelMachHash.Location = new System.Drawing.Point(5, 89);
            this.labelMachHash.Name = "labelMachHash";
            this.labelMachHash.Size = new System.Drawing.Size(294, 14);
            this.labelMachHash.TabIndex = 10;
            this.labelMachHash.Text = "CID: AAAAA-AAAAA-AAAAA-AAAAA-AAAAA-AAAAA";
            this.labelMachHash.Visible = false;
            this.labelMachHash.Click += new System.EventHandler(this.uiProgressBar1_Click);
            // 
            // labelVersion
            // 
            this.labelVersion.BackColor = System.Drawing.Color.Transparent;
            this.labelVersion.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelVersion.ForeColor = System.Drawing.Color.Gainsboro;
            this.labelVersion.Location = new System.Drawing.Point(245, 56);
            this.labelVersion.Name = "labelVersion";
            this.labelVersion.Size = new System.Drawing.Size(147, 18);
            this.labelVersion.TabIndex = 3;
            this.labelVersion.Text = "vx.x.x.x";
            this.labelVersion.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.labelVersion.Click += new System.EventHandler(this.uiProgressBar1_Click);
            // 
            // labelRegistrationInfo
            // 
            this.labelRegistrationInfo.BackColor = System.Drawing.Color.Transparent;
            this.labelRegistrationInfo.Font = new System.Drawing.Font("Tahoma", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelRegistrationInfo.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(30)))), ((int)(((byte)(63)))));
            this.labelRegistrationInfo.Location = new System.Drawing.Point(6, 196);
            this.labelRegistrationInfo.Name = "labelRegistrationInfo";
            this.labelRegistrationInfo.Size = new System.Drawing.Size(300, 55);
            this.labelRegistrationInfo.TabIndex = 5;
            this.labelRegistrationInfo.Text = "REGISTERED TO:\r\nA N Other\r\nCompany Limited\r\nanother@company\r\n01234 567890\r\n" +
                "";
            this.labelRegistrationInfo.Click += new System.EventHandler(this.uiProgressBar1_Click);
            // 
            // labelSerialHeader
            // 
            this.labelSerialHeader.BackColor = System.Drawing.Color.Transparent;
            this.labelSerialHeader.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelSerialHeader.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.labelSerialHeader.Location = new System.Drawing.Point(13, 111);
            this.labelSerialHeader.Name = "labelSerialHeader";
            this.labelSerialHeader.Size = new System.Drawing.Size(71, 19);
            this.labelSerialHeader.TabIndex = 9;
            this.labelSerialHeader.Text = "Serial No:";
            this.labelSerialHeader.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.labelSerialHeader.Visible = false;
            this.labelSerialHeader.Click += new System.EventHandler(this.uiProgressBar1_Click);
            // 
            // labelRegWarning
            // 
            this.labelRegWarning.AutoSize = true;
            this.labelRegWarning.BackColor = System.Drawing.Color.Transparent;
            this.labelRegWarning.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelRegWarning.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.labelRegWarning.Location = new System.Drawing.Point(13, 130);
            this.labelRegWarning.Name = "labelRegWarning";
            this.labelRegWarning.Size = new System.Drawing.Size(360, 13);
            this.labelRegWarning.TabIndex = 6;
            this.labelRegWarning.Text = "Please notify Garnono Solutions if the above registration details are incorrect\r\n";
            this.labelRegWarning.Visible = false;
            this.labelRegWarning.Click += new System.EventHandler(this.uiProgressBar1_Click);
            // 
            // labelCopyright
            // 
            this.labelCopyright.AutoSize = true;
            this.labelCopyright.BackColor = System.Drawing.Color.Transparent;
            this.labelCopyright.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelCopyright.ForeColor = System.Drawing.Color.White;
            this.labelCopyright.Location = new System.Drawing.Point(5, 280);
            this.labelCopyright.Name = "labelCopyright";
            this.labelCopyright.Size = new System.Drawing.Size(391, 13);
            this.labelCopyright.TabIndex = 2;
            this.labelCopyright.Text = "Copyright © 2004-2011 Garnono Solutions Limited. All Rights Reserved.";
            this.labelCopyright.Click += new System.EventHandler(this.uiProgressBar1_Click);
            // 
            // uiProgressBar1
            // 
            this.uiProgressBar1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.uiProgressBar1.BackgroundFormatStyle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(80)))), ((int)(((byte)(80)))), ((int)(((byte)(80)))));
            this.uiProgressBar1.BackgroundFormatStyle.ForeColor = System.Drawing.Color.White;
            this.uiProgressBar1.BorderStyle = Janus.Windows.UI.BorderStyle.Flat;
            this.uiProgressBar1.FlatBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(30)))), ((int)(((byte)(63)))));
            this.uiProgressBar1.Font = new System.Drawing.Font("Tahoma", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.uiProgressBar1.Location = new System.Drawing.Point(7, 258);
            this.uiProgressBar1.Margin = new System.Windows.Forms.Padding(0);
            this.uiProgressBar1.Name = "uiProgressBar1";
            this.uiProgressBar1.ProgressFormatStyle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(225)))), ((int)(((byte)(38)))), ((int)(((byte)(50)))));
            this.uiProgressBar1.ProgressFormatStyle.FontBold = Janus.Windows.UI.TriState.True;
            this.uiProgressBar1.ProgressFormatStyle.ForeColor = System.Drawing.Color.Black;
            this.uiProgressBar1.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.uiProgressBar1.ShowPercentage = true;
            this.uiProgressBar1.Size = new System.Drawing.Size(385, 17);
            this.uiProgressBar1.TabIndex = 1;
            this.uiProgressBar1.TabStop = false;
            this.uiProgressBar1.UseThemes = false;
            this.uiProgressBar1.Click += new System.EventHandler(this.uiProgressBar1_Click);
            // 
            // SplashForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(399, 300);
            this.ControlBox = false;
            this.Controls.Add(this.uiGroupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "SplashForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Load += new System.EventHandler(this.SplashForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.uiGroupBox1)).EndInit();
            this.uiGroupBox1.ResumeLayout(false);
            this.uiGroupBox1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private IContainer components;
        public Janus.Windows.EditControls.UIProgressBar uiProgressBar1;
        private Janus.Windows.EditControls.UIGroupBox uiGroupBox1;
        private System.Windows.Forms.Label labelCopyright;
        private System.Windows.Forms.Label labelVersion;
        private System.Windows.Forms.Label labelRegWarning;
        private System.Windows.Forms.Label labelRegistrationInfo;
        private System.Windows.Forms.Label labelSerialNumber;
        private System.Windows.Forms.Label labelSerialHeader;
        private System.Windows.Forms.Label labelMachHash;
    }
}
