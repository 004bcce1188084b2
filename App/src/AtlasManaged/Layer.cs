using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using PartEditing;

namespace AtlasManaged
{
    /// <summary>
    /// Organizes the geometry of a given nested part.
    /// </summary>
    [Serializable]
    public sealed class Layer : ISerializable
    {
        /// <summary>
        /// Name of the layer
        /// </summary>
        [XmlAttribute]
        public string LayerName;

        /// <summary>
        /// List of geometries in the layer
        /// </summary>
        public List<ManagedGeometry> Geometries;

        /// <summary>
        /// Determines the visibility of the layer.
        /// </summary>
        [XmlAttribute]
        public bool Visible = true;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name"></param>
        /// <param name="visible"></param>
        public Layer(string name, bool visible)
        {
            LayerName = name;
            this.Visible = visible;
            Geometries = new List<ManagedGeometry>();
        }

        /// <summary>
        /// Default Constructor
        /// </summary>
        public Layer()
        {

            Geometries = new List<ManagedGeometry>();
        }

        /// <summary>
        /// Copy Constructor
        /// </summary>
        /// <param name="layer"></param>
        public Layer(Layer layer)
        {
            this.LayerName = layer.LayerName;
            this.Visible = layer.Visible;
            Geometries = new List<ManagedGeometry>();
            foreach (ManagedGeometry geom in layer.Geometries)
                this.Geometries.Add(geom.Clone());
        }

        /// <summary>
        /// Deserialization Constructor
        /// </summary>
        /// <param name="si"></param>
        /// <param name="sc"></param>
        public Layer(SerializationInfo si, StreamingContext sc)
        {
            Geometries = new List<ManagedGeometry>();
            try
            {
                
                SerializationInfoEnumerator serInfEnum = si.GetEnumerator();
                while (serInfEnum.MoveNext())
                {
                    // Geometry entries are matched by their runtime type rather than by key,
                    // so their "Geometry0", "Geometry1" keys only set the order they come back in.
                    // Name checks use Contains, so a key that merely includes "Visible" or
                    // "LayerName" also matches.
                    if (serInfEnum.Value is ManagedGeometry)
                        this.Geometries.Add((ManagedGeometry)serInfEnum.Value);
                    else if (serInfEnum.Name.Contains("Visible"))
                        this.Visible = (bool)serInfEnum.Value;
                    else if (serInfEnum.Name.Contains("LayerName"))
                        this.LayerName = (string)serInfEnum.Value;
                }
            }
            catch (Exception ex)
            {
                throw new SerializationException(ex.Message, ex);
            }
        }

        /// <summary>
        /// XmlSchema.
        /// Returns null
        /// </summary>
        /// <returns></returns>
        public XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Reads XML as object
        /// </summary>
        /// <param name="xmlReader"></param>
        /// <param name="cultureInfo"></param>
        public void ReadXml(XmlReader xmlReader, System.Globalization.CultureInfo cultureInfo)
        {
            // Expects the reader to sit on the layer's start element; a missing Visible attribute
            // makes bool.Parse throw.
            LayerName = xmlReader.GetAttribute("LayerName");
            Visible = bool.Parse(xmlReader.GetAttribute("Visible"));
            xmlReader.Read();
            while (xmlReader.MoveToContent() == XmlNodeType.Element)
            {
                // The element name is the full type name written by WriteXml, and the factory maps
                // it back to a geometry type.
                ManagedGeometry managedGeometry = (ManagedGeometry)GeometryFactory.CreateByName(xmlReader.LocalName);
                managedGeometry.ReadXml(xmlReader, cultureInfo);
                // Geometry read from XML is always set to unfilled, whatever the saved state.
                managedGeometry.Filled = false;
                xmlReader.Read();
                // Text with no lines is dropped on load, matching WriteXml, which never writes it.
                if (managedGeometry.GetACDName()=="Text")
                {
                    ManagedText managedText = (ManagedText)(managedGeometry);
                    if (managedText.TextLines.Count==0)
                        continue;
                }

                Geometries.Add(managedGeometry);
            }
            // Consumes the layer's end element so the caller's reader is left on the next sibling.
            xmlReader.Read();
        }

        /// <summary>
        /// Writes an object as XML
        /// </summary>
        /// <param name="xmlWriter"></param>
        /// <param name="cultureInfo"></param>
        public void WriteXml(XmlWriter xmlWriter, System.Globalization.CultureInfo cultureInfo)
        {
            xmlWriter.WriteAttributeString("LayerName", this.LayerName);
            xmlWriter.WriteAttributeString("Visible", this.Visible.ToString());
            foreach (ManagedGeometry managedGeometry in Geometries)
            {
                // Empty text entries are skipped so that saved files never carry text without
                // lines.
                if(managedGeometry.GetACDName()=="Text")
                {
                    ManagedText managedText = (ManagedText)(managedGeometry);
                    if (managedText.TextLines.Count == 0)
                        continue;
                }

                // The element is named by the full .NET type name, which ReadXml passes to
                // GeometryFactory.CreateByName; renaming or moving a geometry class breaks loading
                // of existing files.
                xmlWriter.WriteStartElement(managedGeometry.GetType().ToString());
                managedGeometry.WriteXml(xmlWriter, cultureInfo);
                xmlWriter.WriteEndElement();
            }
        }

        #region ISerializable Members

        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // One entry per geometry with an indexed key, since SerializationInfo rejects
            // duplicate names.
            for (int i = 0; i < this.Geometries.Count; i++)
                info.AddValue("Geometry" + i.ToString(), Geometries[i]);
            info.AddValue("LayerName", this.LayerName);
            info.AddValue("Visible", this.Visible);
        }

        #endregion

    }
}
