/*
 * The constructor builds the text columns and the checkbox column, adds one ticked row per file
 * with the file in the row's Tag, and restores the saved size and place. The Select all box
 * rewrites every tick. OK copies each row's tick to its file, optionally logs, and closes.
 * OnFormClosing saves bounds and column widths on every close, Cancel included.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using SolidEdgeFileConverter;

namespace SolidEdge
{
	/// <summary>
	/// Grid of the host files that have a flat pattern, one row each; the user ticks the ones to
	/// convert (all start ticked). OK writes the ticks to Selected and, when logging, appends the
	/// chosen files to the import log. The dialog's place, size and column widths are kept in
	/// Settings.SolidEdgeSettings (-1 = not saved yet).
	/// </summary>
	internal sealed class SolidEdgeFileSelector : Form
	{
		/// <summary>
		/// Kept so OK can log the chosen files after the ticks are written back.
		/// </summary>
		private List<FilesWithMaterialThicknessAndQuantity> files;

		private bool log;

		private string logPath;

		private DataGridView dataGridViewFiles;

		private CheckBox checkBoxAll;

		private Button buttonOK;

		private Button buttonCancel;

		public SolidEdgeFileSelector(List<FilesWithMaterialThicknessAndQuantity> files, bool log, string logPath)
		{
			this.files = files;
			this.log = log;
			this.logPath = logPath;
			this.InitializeComponent();
			// These column names are the keys OnFormClosing uses to save widths. A width of 0 or
			// less keeps the grid's default.
			this.AddColumn("DocumentName", "Document Name", Settings.SolidEdgeSettings.DocumentNameWidth);
			this.AddColumn("Address", "Address", Settings.SolidEdgeSettings.AddressWidth);
			this.AddColumn("Title", "Title", Settings.SolidEdgeSettings.TitleWidth);
			this.AddColumn("DocumentNumber", "Document Number", Settings.SolidEdgeSettings.DocumentNumberWidth);
			this.AddColumn("Material", "Material", Settings.SolidEdgeSettings.MaterialWidth);
			this.AddColumn("Thickness", "Thickness", Settings.SolidEdgeSettings.ThicknessWidth);
			this.AddColumn("Quantity", "Part Count", Settings.SolidEdgeSettings.PartCountWidth);
			DataGridViewCheckBoxColumn selected = new DataGridViewCheckBoxColumn();
			selected.Name = "Selected";
			selected.HeaderText = "Selected";
			if (Settings.SolidEdgeSettings.SelectedWidth > 0)
			{
				selected.Width = Settings.SolidEdgeSettings.SelectedWidth;
			}
			this.dataGridViewFiles.Columns.Add(selected);
			foreach (FilesWithMaterialThicknessAndQuantity file in files)
			{
				// Cell values follow the column order added above. The final true ticks the
				// Selected column.
				int index = this.dataGridViewFiles.Rows.Add(file.DocumentName, file.Address, file.Title, file.DocumentNumber, file.Material, file.Thickness, file.Quantity, true);
				// The Tag links each row to its file, so OK maps ticks back whatever the row
				// order.
				this.dataGridViewFiles.Rows[index].Tag = file;
			}
			// Size is restored only when both values are positive, and place only when both are at
			// least 0. The -1 "not saved" value keeps the default size and the centred start.
			if (Settings.SolidEdgeSettings.SelectorDialogWidth > 0 && Settings.SolidEdgeSettings.SelectorDialogHeight > 0)
			{
				this.Size = new Size(Settings.SolidEdgeSettings.SelectorDialogWidth, Settings.SolidEdgeSettings.SelectorDialogHeight);
			}
			if (Settings.SolidEdgeSettings.SelectorDialogLeftPosition >= 0 && Settings.SolidEdgeSettings.SelectorDialogTopPosition >= 0)
			{
				// Manual is needed for Location to take effect instead of CenterParent.
				this.StartPosition = FormStartPosition.Manual;
				this.Location = new Point(Settings.SolidEdgeSettings.SelectorDialogLeftPosition, Settings.SolidEdgeSettings.SelectorDialogTopPosition);
			}
		}

		private void AddColumn(string name, string header, int width)
		{
			DataGridViewTextBoxColumn column = new DataGridViewTextBoxColumn();
			column.Name = name;
			column.HeaderText = header;
			column.ReadOnly = true;
			if (width > 0)
			{
				column.Width = width;
			}
			this.dataGridViewFiles.Columns.Add(column);
		}

		private void checkBoxAll_CheckedChanged(object sender, EventArgs e)
		{
			// Commits any pending cell edit first, so it does not sit on top of the values set
			// below.
			this.dataGridViewFiles.EndEdit();
			foreach (DataGridViewRow row in this.dataGridViewFiles.Rows)
			{
				row.Cells["Selected"].Value = this.checkBoxAll.Checked;
			}
		}

		private void buttonOK_Click(object sender, EventArgs e)
		{
			// A tick just clicked stays in edit mode until committed. Without EndEdit its cell
			// Value would not yet hold it.
			this.dataGridViewFiles.EndEdit();
			foreach (DataGridViewRow row in this.dataGridViewFiles.Rows)
			{
				FilesWithMaterialThicknessAndQuantity file = (FilesWithMaterialThicknessAndQuantity)row.Tag;
				// A null cell value converts to false.
				file.Selected = Convert.ToBoolean(row.Cells["Selected"].Value);
			}
			// Lines are appended to the existing log. IO and access errors are swallowed, so a
			// failed log still lets OK close the dialog.
			if (this.log && !string.IsNullOrEmpty(this.logPath))
			{
				try
				{
					using (StreamWriter writer = new StreamWriter(this.logPath, true))
					{
						foreach (FilesWithMaterialThicknessAndQuantity file in this.files)
						{
							if (file.Selected)
							{
								writer.WriteLine("Selected for import: {0}/{1}/{2}/{3}/{4} x{5}", file.SourcePath, file.Title, file.DocumentNumber, file.Material, file.Thickness, file.Quantity);
							}
						}
					}
				}
				catch (IOException)
				{
				}
				catch (UnauthorizedAccessException)
				{
				}
			}
			// The OK button has no DialogResult of its own. Setting it here closes the modal
			// dialog only after the ticks are written.
			this.DialogResult = DialogResult.OK;
		}

		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			// When minimized or maximized, RestoreBounds gives the normal-state bounds, so those
			// are what is saved.
			Rectangle bounds = this.WindowState == FormWindowState.Normal ? this.Bounds : this.RestoreBounds;
			Settings.SolidEdgeSettings.SelectorDialogLeftPosition = bounds.Left;
			Settings.SolidEdgeSettings.SelectorDialogTopPosition = bounds.Top;
			Settings.SolidEdgeSettings.SelectorDialogWidth = bounds.Width;
			Settings.SolidEdgeSettings.SelectorDialogHeight = bounds.Height;
			Settings.SolidEdgeSettings.DocumentNameWidth = this.dataGridViewFiles.Columns["DocumentName"].Width;
			Settings.SolidEdgeSettings.AddressWidth = this.dataGridViewFiles.Columns["Address"].Width;
			Settings.SolidEdgeSettings.TitleWidth = this.dataGridViewFiles.Columns["Title"].Width;
			Settings.SolidEdgeSettings.DocumentNumberWidth = this.dataGridViewFiles.Columns["DocumentNumber"].Width;
			Settings.SolidEdgeSettings.MaterialWidth = this.dataGridViewFiles.Columns["Material"].Width;
			Settings.SolidEdgeSettings.ThicknessWidth = this.dataGridViewFiles.Columns["Thickness"].Width;
			Settings.SolidEdgeSettings.PartCountWidth = this.dataGridViewFiles.Columns["Quantity"].Width;
			Settings.SolidEdgeSettings.SelectedWidth = this.dataGridViewFiles.Columns["Selected"].Width;
			base.OnFormClosing(e);
		}

		/// <summary>
		/// checkBoxAll is set Checked before its CheckedChanged handler is attached, so setup does
		/// not run the select-all loop.
		/// </summary>
		private void InitializeComponent()
		{
			this.dataGridViewFiles = new DataGridView();
			this.checkBoxAll = new CheckBox();
			this.buttonOK = new Button();
			this.buttonCancel = new Button();
			((ISupportInitialize)this.dataGridViewFiles).BeginInit();
			this.SuspendLayout();
			this.dataGridViewFiles.AllowUserToAddRows = false;
			this.dataGridViewFiles.AllowUserToDeleteRows = false;
			this.dataGridViewFiles.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.dataGridViewFiles.Location = new Point(12, 12);
			this.dataGridViewFiles.RowHeadersVisible = false;
			this.dataGridViewFiles.Size = new Size(776, 386);
			this.dataGridViewFiles.TabIndex = 0;
			this.checkBoxAll.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.checkBoxAll.Checked = true;
			this.checkBoxAll.Location = new Point(12, 409);
			this.checkBoxAll.Size = new Size(200, 24);
			this.checkBoxAll.TabIndex = 1;
			this.checkBoxAll.Text = "Select all";
			this.checkBoxAll.CheckedChanged += new EventHandler(this.checkBoxAll_CheckedChanged);
			this.buttonOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.buttonOK.Location = new Point(632, 409);
			this.buttonOK.Size = new Size(75, 23);
			this.buttonOK.TabIndex = 2;
			this.buttonOK.Text = "OK";
			this.buttonOK.Click += new EventHandler(this.buttonOK_Click);
			this.buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.buttonCancel.DialogResult = DialogResult.Cancel;
			this.buttonCancel.Location = new Point(713, 409);
			this.buttonCancel.Size = new Size(75, 23);
			this.buttonCancel.TabIndex = 3;
			this.buttonCancel.Text = "Cancel";
			this.AcceptButton = this.buttonOK;
			this.CancelButton = this.buttonCancel;
			this.AutoScaleMode = AutoScaleMode.None;
			this.ClientSize = new Size(800, 444);
			this.Controls.Add(this.dataGridViewFiles);
			this.Controls.Add(this.checkBoxAll);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonCancel);
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Select Files to Import";
			((ISupportInitialize)this.dataGridViewFiles).EndInit();
			this.ResumeLayout(false);
		}
	}
}
