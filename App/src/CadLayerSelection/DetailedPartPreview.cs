/*
 * Hosts one CAD viewer that fills the control with selection disabled and exposes it through
 * Preview.
 */
using System.Windows.Forms;
using System.ComponentModel;

namespace CadLayerSelection
{
	internal sealed class DetailedPartPreview : UserControl
	{
		private IContainer components;

		private ControlsAdvanced.CADControl cadControl1;

		public ControlsAdvanced.CADControl Preview
		{
			get
			{
				return cadControl1;
			}
		}

		/// <summary>
		/// Write-only: the value goes straight into the viewer's MoveDrawingNotCamera setting and
		/// is not kept here.
		/// </summary>
		public bool MoveWork
		{
			set
			{
				cadControl1.MoveDrawingNotCamera = value;
			}
		}

		public DetailedPartPreview()
		{
			InitializeComponent();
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
			cadControl1 = new ControlsAdvanced.CADControl();
			SuspendLayout();
			//
			//cadControl1
			//
			cadControl1.Cursor = System.Windows.Forms.Cursors.Default;
			cadControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			cadControl1.SelectionMode = ControlsAdvanced.SelectionMode.Disabled;
			cadControl1.Location = new System.Drawing.Point(0, 0);
			cadControl1.Name = "cadControl1";
			cadControl1.Scene = null;
			cadControl1.Size = new System.Drawing.Size(480, 420);
			cadControl1.TabIndex = 1;
			//
			//DetailedPartPreview
			//
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			Controls.Add(cadControl1);
			Name = "DetailedPartPreview";
			Size = new System.Drawing.Size(480, 420);
			ResumeLayout(false);
		}
	}
}
