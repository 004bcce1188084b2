/*
 * Parses an XML string into an XmlDocument and returns the geometries a new GeometryFactory builds
 * from it.
 */
using System.Collections.Generic;
using System.Xml;
using AtlasManaged;

namespace Geometry {

    internal sealed class GeometryXmlLoader
    {
		public static List<ManagedGeometry> LoadGeometries(string xml)
		{
			XmlDocument xmlDocument = new XmlDocument();
			xmlDocument.LoadXml(xml);
			GeometryFactory geometryFactory = new GeometryFactory();
			return geometryFactory.GetGeometry(xmlDocument);
		}
	}
}
