using System.Collections.Generic;
using System.Xml;
using AtlasManaged;

namespace Geometry
{
	// Reads geometry as CadScene.WriteGeometryXml writes it: one element per geometry, named by its ACD name, under the root.
	internal sealed class GeometryFactory
	{
		public List<ManagedGeometry> GetGeometry(XmlDocument document)
		{
			List<ManagedGeometry> list = new List<ManagedGeometry>();
			foreach (XmlNode node in document.DocumentElement.ChildNodes)
			{
				if (node.NodeType == XmlNodeType.Element)
				{
					ManagedGeometry geometry = ManagedGeometry.CreateByName(node.LocalName);
					geometry.Load(node);
					list.Add(geometry);
				}
			}
			return list;
		}
	}
}
