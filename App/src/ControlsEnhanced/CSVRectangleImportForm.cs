/*
 * Shows the parsed CSV rows in a read-only grid with four column pickers, and turns the chosen
 * columns into part or sheet geometry. The constructor sizes every picker from the widest row. It
 * calls GuessColumns last, once the checkbox and pickers exist. GetImportedGeometry reads the
 * pickers' indexes and the header checkbox, and reads each cell's number through TryGetNumber. The
 * Import button closes the form with OK only once the width and length columns are chosen.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Point = System.Drawing.Point;
using System.Globalization;
using System.Windows.Forms;
using App.PartExport;
using AtlasManaged;
using UnitsHelper;

namespace ControlsEnhanced
{
	/// <summary>
	/// Imports rectangles from a CSV of up to four columns. The rows are shown as read; the user
	/// says which column holds the name, width, length and quantity, and whether the first row is
	/// a header. Widths and lengths are in program units. The first guess: a first row with no
	/// number in it is a header; in the first data row the text column is the name and the number
	/// columns are width, length and quantity in that order.
	/// </summary>
	internal sealed class CSVRectangleImportForm : Form
	{
		/// <summary>
		/// The index of each entry is also the index of its picker in columnBoxes: 0 is the name, 1
		/// the width, 2 the length and 3 the quantity. GuessColumns and GetImportedGeometry both
		/// rely on that order.
		/// </summary>
		private static readonly string[] Fields = new string[] { "Name", "Width", "Length", "Quantity" };

		private readonly List<List<string>> rows;

		/// <summary>
		/// The length of the longest row, so short rows still fit the grid. It is zero when there
		/// are no rows, which leaves each picker with only "(none)" and the grid with no columns.
		/// </summary>
		private readonly int columnCount;

		private readonly ComboBox[] columnBoxes = new ComboBox[4];

		private CheckBox checkBoxHeader;

		private DataGridView grid;

		public CSVRectangleImportForm(List<List<string>> rows)
		{
			this.rows = rows;
			foreach (List<string> row in rows)
			{
				this.columnCount = Math.Max(this.columnCount, row.Count);
			}
			this.Text = "Import Rectangles from CSV";
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.ClientSize = new Size(480, 400);
			for (int i = 0; i < Fields.Length; i++)
			{
				Label label = new Label();
				label.Text = Fields[i] + ":";
				label.Location = new Point(12 + i * 115, 12);
				label.AutoSize = true;
				ComboBox box = new ComboBox();
				box.DropDownStyle = ComboBoxStyle.DropDownList;
				box.Location = new Point(12 + i * 115, 30);
				box.Width = 105;
				// Item 0 is "(none)", so a picker's SelectedIndex minus one is the zero-based CSV
				// column, and -1 means no column. For example, "Column 3" is index 3, which is
				// column 2.
				box.Items.Add("(none)");
				for (int c = 0; c < this.columnCount; c++)
				{
					box.Items.Add("Column " + (c + 1));
				}
				this.columnBoxes[i] = box;
				this.Controls.Add(label);
				this.Controls.Add(box);
			}
			this.checkBoxHeader = new CheckBox();
			this.checkBoxHeader.Text = "First row holds column titles";
			this.checkBoxHeader.Location = new Point(12, 60);
			this.checkBoxHeader.AutoSize = true;
			this.grid = new DataGridView();
			this.grid.Location = new Point(12, 86);
			this.grid.Size = new Size(456, 266);
			this.grid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.grid.ReadOnly = true;
			this.grid.AllowUserToAddRows = false;
			this.grid.AllowUserToDeleteRows = false;
			this.grid.RowHeadersVisible = false;
			for (int c = 0; c < this.columnCount; c++)
			{
				this.grid.Columns.Add("Column" + (c + 1), "Column " + (c + 1));
			}
			foreach (List<string> row in rows)
			{
				// A row shorter than columnCount fills only its leading cells.
				this.grid.Rows.Add(row.ToArray());
			}
			Button buttonOK = new Button();
			buttonOK.Text = "Import";
			buttonOK.Location = new Point(312, 364);
			buttonOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			buttonOK.Click += new EventHandler(this.buttonOK_Click);
			Button buttonCancel = new Button();
			buttonCancel.Text = "Cancel";
			buttonCancel.DialogResult = DialogResult.Cancel;
			buttonCancel.Location = new Point(393, 364);
			buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.Controls.Add(this.checkBoxHeader);
			this.Controls.Add(this.grid);
			this.Controls.Add(buttonOK);
			this.Controls.Add(buttonCancel);
			this.AcceptButton = buttonOK;
			this.CancelButton = buttonCancel;
			// This has to come after the checkbox and pickers are created, because it sets both.
			this.GuessColumns();
		}

		/// <summary>
		/// One rectangle per data row with a width and length above zero (other rows are
		/// skipped), as parts or as sheets. A missing or unreadable quantity counts as 1; an
		/// unnamed sheet is named from its size.
		/// </summary>
		public List<ImportedGeometryInfo> GetImportedGeometry(bool asParts)
		{
			List<ImportedGeometryInfo> list = new List<ImportedGeometryInfo>();
			// "(none)" gives -1 here, and TryGetNumber and the name check treat any negative
			// column as absent.
			int nameColumn = this.columnBoxes[0].SelectedIndex - 1;
			int widthColumn = this.columnBoxes[1].SelectedIndex - 1;
			int lengthColumn = this.columnBoxes[2].SelectedIndex - 1;
			int quantityColumn = this.columnBoxes[3].SelectedIndex - 1;
			// Row 0 is skipped only when the header box is checked.
			for (int r = this.checkBoxHeader.Checked ? 1 : 0; r < this.rows.Count; r++)
			{
				List<string> row = this.rows[r];
				double width;
				double length;
				// A row is dropped if either cell is missing or unreadable, or if either value is
				// zero or negative; for example a width of "0" skips the row.
				if (!CSVRectangleImportForm.TryGetNumber(row, widthColumn, out width) || !CSVRectangleImportForm.TryGetNumber(row, lengthColumn, out length) || width <= 0.0 || length <= 0.0)
				{
					continue;
				}
				double quantity;
				// An unreadable quantity or one below 1 becomes 1. A fractional quantity such as
				// 2.7 is cut to 2 by the cast further down.
				if (!CSVRectangleImportForm.TryGetNumber(row, quantityColumn, out quantity) || quantity < 1.0)
				{
					quantity = 1.0;
				}
				string name = nameColumn >= 0 && nameColumn < row.Count ? row[nameColumn].Trim() : "";
				ManagedRectangle rectangle = new ManagedRectangle(UnitSystem.UnitValToMMVal(width), UnitSystem.UnitValToMMVal(length), SequenceCounter.Next());
				ManagedGeometry geometry = rectangle.GetPolygonClone();
				geometry.GeomID = rectangle.GeomID;
				// Moves the polygon so that the lower-left corner of its bounds sits at the
				// origin.
				geometry.Translate(-geometry.MinX, -geometry.MinY);
				geometry.Quantity = (int)quantity;
				ImportedGeometryInfo info = new ImportedGeometryInfo();
				info._bSheet = !asParts;
				if (asParts)
				{
					info.Name = name;
					geometry.LineColour = ColourScheme.ColourScheme.GSPartOutline;
					geometry.Colour = ColourScheme.ColourScheme.GSPart;
					info.LayeredGeometry = new LayeredGeometry(geometry);
				}
				else
				{
					// The generated name uses the values in program units, formatted in the
					// current culture; width 1200 and length 600 give "Sheet (1200 x 600)".
					info.Name = string.IsNullOrEmpty(name) ? string.Format("Sheet ({0} x {1})", width, length) : name;
					geometry.LineColour = ColourScheme.ColourScheme.GSSheetOutline;
					geometry.Colour = ColourScheme.ColourScheme.GSSheet;
					info.LayeredSheet = new LayeredSheet(geometry);
				}
				geometry.Name = info.Name;
				PreviewHelper.RenderGeometryPreview(geometry, 23);
				list.Add(info);
			}
			return list;
		}

		private static bool TryGetNumber(List<string> row, int column, out double value)
		{
			value = 0.0;
			if (column < 0 || column >= row.Count)
			{
				return false;
			}
			string text = row[column].Trim();
			// The current culture is tried first, then the invariant one, so a comma-decimal
			// locale still reads "2.5". NumberStyles.Float accepts no thousands separators, and a
			// blank cell fails both tries.
			return double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out value) || double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
		}

		private void GuessColumns()
		{
			// With no rows at all, nothing parses: the header box stays unchecked and every picker
			// stays at "(none)".
			List<string> first = this.rows.Count > 0 ? this.rows[0] : new List<string>();
			bool header = first.Count > 0;
			double number;
			for (int c = 0; c < first.Count; c++)
			{
				if (CSVRectangleImportForm.TryGetNumber(first, c, out number))
				{
					// The first row counts as a header only if it has cells and none of them is a
					// number. "Name, W, L, Qty" is a header; "A, 100, 50, 2" is not.
					header = false;
				}
			}
			this.checkBoxHeader.Checked = header;
			for (int i = 0; i < Fields.Length; i++)
			{
				this.columnBoxes[i].SelectedIndex = 0;
			}
			// Guesses are made from the first data row. If a header is the only row, the header
			// row itself is used, and with no numbers in it only the name gets a guess.
			List<string> data = this.rows.Count > (header ? 1 : 0) ? this.rows[header ? 1 : 0] : first;
			// Starts at 1, so number columns fill width, length and quantity in that order, and a
			// fourth number is ignored. For "A, 100, 50, 2" the guesses are name Column 1, width
			// Column 2, length Column 3, quantity Column 4.
			int nextNumber = 1;
			for (int c = 0; c < data.Count; c++)
			{
				if (CSVRectangleImportForm.TryGetNumber(data, c, out number))
				{
					if (nextNumber < Fields.Length)
					{
						this.columnBoxes[nextNumber++].SelectedIndex = c + 1;
					}
				}
				else if (this.columnBoxes[0].SelectedIndex == 0)
				{
					this.columnBoxes[0].SelectedIndex = c + 1;
				}
			}
		}

		private void buttonOK_Click(object sender, EventArgs e)
		{
			// Name and quantity may stay at "(none)". Without width and length columns,
			// GetImportedGeometry would skip every row.
			if (this.columnBoxes[1].SelectedIndex <= 0 || this.columnBoxes[2].SelectedIndex <= 0)
			{
				MessageBox.Show(this, "Choose the width and length columns.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}
			this.DialogResult = DialogResult.OK;
		}
	}
}
