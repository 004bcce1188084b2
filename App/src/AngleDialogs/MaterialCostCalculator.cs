/*
 * Lists each layout of a result with its sheet name, nest quantity and sheet area times quantity.
 * It sums those areas, converted once in the constructor, into totalAreaInUnits. The total cost
 * label is recomputed from that sum whenever the cost per area changes, and the sheet list never
 * changes after construction.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using AtlasManaged;
using UnitsHelper;
using Point = System.Drawing.Point;

namespace AngleDialogs
{
	/// <summary>
	/// Estimates the material cost of a result: the area of every sheet used (sheet area times nest
	/// quantity) times a cost per unit area that the user enters.
	/// </summary>
	internal sealed class MaterialCostCalculator : Form
	{
		private readonly ListView listViewSheets = new ListView();

		private readonly NumericUpDown numericCost = new NumericUpDown();

		private readonly Label labelTotal = new Label();

		/// <summary>
		/// Filled only by the constructor loop, which converts each layout's area with
		/// ConvertAreaInMM2ToUnits before adding it.
		/// </summary>
		private readonly double totalAreaInUnits;

		public MaterialCostCalculator(Result result)
		{
			this.Text = "Material Cost";
			this.ClientSize = new Size(480, 320);
			this.StartPosition = FormStartPosition.CenterParent;
			this.listViewSheets.View = View.Details;
			this.listViewSheets.FullRowSelect = true;
			this.listViewSheets.Dock = DockStyle.Fill;
			this.listViewSheets.Columns.Add("Sheet", 200);
			this.listViewSheets.Columns.Add("Quantity", 80);
			this.listViewSheets.Columns.Add("Area (" + UnitSystem.GetAreaUnitString() + ")", 160);
			foreach (LayeredSheet layout in result.Layouts)
			{
				// The area of one sheet times how many times that nest is cut: 2 sheets of
				// 3,000,000 mm² add 6,000,000 mm².
				double area = layout.Sheet.Area * layout.NestQuantity;
				this.totalAreaInUnits += UnitSystem.ConvertAreaInMM2ToUnits(area);
				this.listViewSheets.Items.Add(new ListViewItem(new string[]
				{
					layout.Sheet.Name,
					layout.NestQuantity.ToString(CultureInfo.CurrentCulture),
					UnitSystem.ConvertAreaInMM2ToUnitStr(area)
				}));
			}
			Label labelCost = new Label();
			// ConvertAreaInMM2ToUnits always gives m² or in², whatever the display area unit.
			labelCost.Text = "Cost per " + (UnitSystem.CurrentUnits == UnitSystem.UnitType.INCHES ? "in²" : "m²") + ":";
			labelCost.AutoSize = true;
			labelCost.Location = new Point(8, 12);
			this.numericCost.DecimalPlaces = 4;
			// Four decimal places and a ceiling of one billion bound the cost that can be entered.
			this.numericCost.Maximum = 1000000000m;
			this.numericCost.Location = new Point(140, 8);
			this.numericCost.Width = 120;
			this.numericCost.ValueChanged += this.OnCostChanged;
			this.labelTotal.AutoSize = true;
			this.labelTotal.Location = new Point(280, 12);
			Panel panel = new Panel();
			panel.Dock = DockStyle.Bottom;
			panel.Height = 40;
			panel.Controls.Add(labelCost);
			panel.Controls.Add(this.numericCost);
			panel.Controls.Add(this.labelTotal);
			this.Controls.Add(this.listViewSheets);
			this.Controls.Add(panel);
			// ValueChanged does not fire for the starting value, so the label is filled once here.
			// With a total of 6 and a cost of 12.5 it reads Total: 75.00, formatted in the current
			// culture.
			this.OnCostChanged(this, EventArgs.Empty);
		}

		private void OnCostChanged(object sender, EventArgs e)
		{
			double total = this.totalAreaInUnits * (double)this.numericCost.Value;
			this.labelTotal.Text = "Total: " + total.ToString("0.00", CultureInfo.CurrentCulture);
		}
	}
}
