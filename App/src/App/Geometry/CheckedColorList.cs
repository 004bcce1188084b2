using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace App.Geometry
{
	/// <summary>
	/// A list of colours, each with a check box and a swatch of the colour; new colours come checked.
	/// </summary>
	internal sealed class CheckedColorList : ListView
	{
		private readonly ImageList swatches = new ImageList();

		public CheckedColorList()
		{
			this.CheckBoxes = true;
			this.View = View.List;
			this.MultiSelect = false;
			this.swatches.ImageSize = new Size(16, 16);
			this.SmallImageList = this.swatches;
		}

		public void AddColours(List<Color> colours)
		{
			foreach (Color colour in colours)
			{
				Bitmap swatch = new Bitmap(16, 16);
				using (Graphics g = Graphics.FromImage(swatch))
				{
					using (SolidBrush brush = new SolidBrush(colour))
					{
						g.FillRectangle(brush, 1, 1, 14, 14);
					}
					g.DrawRectangle(Pens.Black, 1, 1, 13, 13);
				}
				this.swatches.Images.Add(swatch);
				string text = colour.IsNamedColor ? colour.Name : string.Format("{0}, {1}, {2}", colour.R, colour.G, colour.B);
				ListViewItem item = new ListViewItem(text, this.swatches.Images.Count - 1);
				item.Tag = colour;
				item.Checked = true;
				this.Items.Add(item);
			}
		}

		public void ClearColours()
		{
			this.Items.Clear();
			this.swatches.Images.Clear();
		}

		// The colours whose check box is in the given state (true: the checked ones).
		public List<Color> GetCheckedColours(bool isChecked)
		{
			List<Color> colours = new List<Color>();
			foreach (ListViewItem item in this.Items)
			{
				if (item.Checked == isChecked)
				{
					colours.Add((Color)item.Tag);
				}
			}
			return colours;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				this.swatches.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
