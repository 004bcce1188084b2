using System.Collections.Generic;
using System.Windows.Forms;

namespace SolidEdge
{
	/// <summary>
	/// Lists the chosen host files that hold no flat pattern and so cannot be imported.
	/// </summary>
	internal sealed class NoFlatsReport : FileListReport
	{
		public NoFlatsReport(List<string> files)
			: base("Files Without Flat Patterns", "These files have no flat pattern and will not be imported:", files, ("OK", DialogResult.OK))
		{
		}
	}
}
