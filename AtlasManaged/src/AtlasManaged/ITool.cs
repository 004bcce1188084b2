using System.Windows.Forms;

namespace AtlasManaged
{
	/// <summary>
	/// An interactive tool of the CAD view: CadView forwards the mouse events of its control to
	/// the current tool, next to the undo/redo Commands.
	/// </summary>
	public interface ITool
	{
		void MouseClick(object sender, MouseEventArgs e);
		void MouseDoubleClick(object sender, MouseEventArgs e);
		void MouseDown(object sender, MouseEventArgs e);
		void MouseMove(object sender, MouseEventArgs e);
		void MouseUp(object sender, MouseEventArgs e);
	}
}
