/*
 * Plain property bag for one sheet: its name, length, width, quantity and efficiency, with the
 * area kept as a string.
 */
namespace App.Editing.Elements
{
    internal sealed class SheetInfo
    {
        public string SheetName { get; set; }

        public double SheetLength { get; set; }

        public double SheetWidth { get; set; }

        public string SheetArea { get; set; }

        public int Quantity { get; set; }

        public double OverallEfficiency { get; set; }
    }
}
