/*
 * Tag payload for a tree row that describes either a color or a layer name. The color constructor
 * clears isLayer, while the name constructor keeps it true, and IsLayer tells readers which of the
 * two values is meaningful.
 */
namespace App.Editing
{
	internal sealed class TreeNodeInfo
	{
		private System.Windows.Media.Color color = System.Windows.Media.Colors.Black;

		private string name = "";

		private bool isLayer = true;

		public System.Windows.Media.Color Color()
		{
			return color;
		}

		public string Name()
		{
			return name;
		}

		public bool IsLayer()
		{
			return isLayer;
		}

		internal TreeNodeInfo(System.Windows.Media.Color color)
		{
			this.color = color;
			isLayer = false;
		}

		internal TreeNodeInfo(string name)
		{
			this.name = name;
		}
	}
}
