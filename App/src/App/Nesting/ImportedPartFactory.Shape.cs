using AtlasManaged;
using App.Importing;

namespace App.Nesting
{
	internal static partial class ImportedPartFactory
	{
		/// <summary>
		/// The first loop is the outline and the others are holes, as for a part.
		/// </summary>
		private static ManagedGeometry ConvertShape(App.Resources.Shape shape)
		{
			return BuildLoopGeometry(shape.Loops[0], shape.Loops.GetRange(1, shape.Loops.Count - 1));
		}
	}
}
