using System.Collections.Generic;
using System.Windows.Forms;

namespace SolidEdge
{
	/// <summary>
	/// Lists files that occur more than once in the chosen files (or assemblies that are also
	/// sub-assemblies of others) and asks whether to go on: Yes continues, No stops the import.
	/// </summary>
	internal sealed class DuplicatesReport : FileListReport
	{
		public DuplicatesReport(List<string> files)
			: base("Duplicate Files", "These files occur more than once in the selection. Continue?", files, ("Yes", DialogResult.Yes), ("No", DialogResult.No))
		{
		}

		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			// Closing the window any other way counts as No.
			if (this.DialogResult != DialogResult.Yes)
			{
				this.DialogResult = DialogResult.No;
			}
			base.OnFormClosing(e);
		}
	}
}
