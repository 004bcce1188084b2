/*
 * Wraps one imported item that is either a layered sheet or a layered geometry, with _bSheet
 * saying which of the two the name, XML writing and Clone use. The caller sets _bReadSheetsMode
 * before ReadXml to pick which kind the XML is read into, and a recognised version then sets
 * _bSheet to match. The XML carries a Version attribute, a Name element and a wrapper element
 * named after the content's runtime type, which GeometryFactory.CreateByName turns back into an
 * object. Version 2.0 numbers use the invariant culture and version 1.0 the current culture. Each
 * instance gets a fresh Guid unless ID is assigned.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using PartEditing;

namespace AtlasManaged
{
    public sealed class ImportedGeometryInfo : IXmlSerializable, ISerializable
    {
        /// <summary>
        /// Selects whether _layeredSheet or _layeredGeometry is the live content for the Name
        /// setter, WriteXml and Clone's null check.
        /// </summary>
        public bool _bSheet;
        /// <summary>
        /// Read only by ReadXml: true reads the content as a sheet, false as layered geometry, so
        /// it must be set before reading.
        /// </summary>
        public bool _bReadSheetsMode;

        public Guid ID
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
            }
        }

        public LayeredGeometry LayeredGeometry
        {
            get
            {
                return _layeredGeometry;
            }
            set
            {
                _layeredGeometry = value;
            }
        }

        public LayeredSheet LayeredSheet
        {
            get
            {
                return _layeredSheet;
            }
            set
            {
                _layeredSheet = value;
            }
        }

        /// <summary>
        /// Setting the name also renames the inner Sheet or NestGeometry, chosen by _bSheet; if
        /// that inner object is still null, only _name changes.
        /// </summary>
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;

                if (_bSheet)
                {
                    if (_layeredSheet != null && _layeredSheet.Sheet != null)
                    {
                        _layeredSheet.Sheet.Name = value;
                    }
                }
                else
                {
                    if (_layeredGeometry != null && _layeredGeometry.NestGeometry != null)
                    {
                        _layeredGeometry.NestGeometry.Name = value;
                    }
                }
            }
        }

        /// <summary>
        /// Defaults to an empty string, not null.
        /// </summary>
        public string Path
        {
            get
            {
                return _path;
            }
            set
            {
                _path = value;
            }
        }

        /// <summary>
        /// Returns a new list of every ManagedText, in layer then geometry order, whose first line
        /// is non-empty; texts with no lines or a blank first line are left out. _layeredSheet is
        /// never searched, so an item without layered geometry yields an empty list rather than
        /// null.
        /// </summary>
        public IEnumerable<ManagedText> GetText()
        {
            if (_layeredGeometry == null)
            {
                return new List<ManagedText>();
            }

            var list = new List<ManagedText>();

            foreach (Layer layer in _layeredGeometry.Layers)
            {
                foreach (ManagedGeometry managedGeometry in layer.Geometries)
                {
                    var managedText = managedGeometry as ManagedText;
                    if (managedText != null)
                    {
                        var text = managedText;
                        if (text.TextLines.Count > 0 && !string.IsNullOrEmpty(text.TextLines[0]))
                        {
                            list.Add(text);
                        }
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// Same filter as GetText but stops at the first match: if the first layer holds a text
        /// with a blank first line and then one whose first line is "A1", the result is "A1". Gives
        /// "-" when there is no layered geometry or no text qualifies.
        /// </summary>
        public string FirstLabel
        {
            get
            {
                string result = "-";
                if (_layeredGeometry != null)
                {
                    bool found = false;
                    foreach (Layer layer in _layeredGeometry.Layers)
                    {
                        foreach (ManagedGeometry managedGeometry in layer.Geometries)
                        {
                            var managedText = managedGeometry as ManagedText;
                            if (managedText != null)
                            {
                                var text = managedText;
                                if (text.TextLines.Count > 0 && !string.IsNullOrEmpty(text.TextLines[0]))
                                {
                                    result = text.TextLines[0];
                                    found = true;
                                    break;
                                }
                            }
                        }
                        // The inner break only leaves the geometry loop; found makes the layer
                        // loop stop as well.
                        if (found)
                        {
                            break;
                        }
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// Returns null when the member selected by _bSheet is missing. Otherwise copies whichever
        /// of sheet and geometry exist through Duplicate and Clone, plus name, mode and ID, so the
        /// copy has the same ID as the source; _path and _bReadSheetsMode keep their defaults in
        /// the copy.
        /// </summary>
        public ImportedGeometryInfo Clone()
        {
            if (!_bSheet && _layeredGeometry == null)
            {
                return null;
            }
            if (_bSheet && _layeredSheet == null)
            {
                return null;
            }

            var newIGI = new ImportedGeometryInfo();
            if (_layeredSheet != null)
            {
                newIGI._layeredSheet = _layeredSheet.Duplicate();
            }

            if (_layeredGeometry != null)
            {
                newIGI._layeredGeometry = _layeredGeometry.Clone();
            }
            newIGI._name = _name;
            newIGI._bSheet = _bSheet;
            newIGI.ID = _id;
            return newIGI;
        }

        public XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Expects the reader on the element that carries the Version attribute. Any version other
        /// than "1.0" or "2.0" leaves every field as it was and only advances the reader by one
        /// node.
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            string attribute = reader.GetAttribute("Version");
            if (attribute == "1.0")
            {
                // Steps onto the Name element; ReadElementString reads its text and moves past it,
                // and the following element's LocalName then picks the class to create.
                reader.Read();
                _name = reader.ReadElementString();

                if (_bReadSheetsMode)
                {
                    _bSheet = true;

                    ManagedGeometry igm = (ManagedGeometry)GeometryFactory.CreateByName(reader.LocalName);
                    // Version 1.0 content is parsed with the current culture, so how its numbers
                    // read depends on the machine's locale settings.
                    igm.ReadXml(reader, CultureInfo.CurrentCulture);
                    _layeredSheet = new LayeredSheet(igm);
                    // The sheet is built around the parsed geometry, then given the name read
                    // above.
                    _layeredSheet.Sheet.Name = _name;

                    reader.Read();
                }
                else
                {
                    _bSheet = false;
                    _layeredGeometry = (LayeredGeometry)GeometryFactory.CreateByName(reader.LocalName);
                    _layeredGeometry.ReadXml(reader, CultureInfo.CurrentCulture);
                    // Mirrors the Name setter, but without its null checks.
                    _layeredGeometry.NestGeometry.Name = _name;
                }
            }
            else if (attribute == "2.0")
            {
                reader.Read();
                _name = reader.ReadElementString();

                if (_bReadSheetsMode)
                {
                    _bSheet = true;

                    ManagedGeometry igm = (ManagedGeometry)GeometryFactory.CreateByName(reader.LocalName);
                    igm.ReadXml(reader, CultureInfo.InvariantCulture);
                    _layeredSheet = new LayeredSheet(igm);
                    _layeredSheet.Sheet.Name = _name;

                    reader.Read();
                }
                else
                {
                    _bSheet = false;
                    _layeredGeometry = (LayeredGeometry)GeometryFactory.CreateByName(reader.LocalName);
                    _layeredGeometry.ReadXml(reader, CultureInfo.InvariantCulture);
                    _layeredGeometry.NestGeometry.Name = _name;
                }
            }
            // Runs for every version, including unrecognised ones.
            reader.Read();
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("ImportedGeometryInfo");
            // Only version 2.0 is written, so content read as 1.0 is saved back with
            // invariant-culture numbers.
            writer.WriteAttributeString("Version", "2.0");
            writer.WriteElementString("Name", _name);

            if (_bSheet)
            {
                // The wrapper's name is the full type name from GetType().ToString(), the same
                // string ReadXml later passes to GeometryFactory.CreateByName through LocalName.
                writer.WriteStartElement(((object)_layeredSheet.Sheet).GetType().ToString());
                _layeredSheet.Sheet.WriteXml(writer, CultureInfo.InvariantCulture);
                writer.WriteEndElement();
            }
            else
            {
                writer.WriteStartElement(_layeredGeometry.GetType().ToString());
                _layeredGeometry.WriteXml(writer, CultureInfo.InvariantCulture);
            }

            writer.WriteEndElement();
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            throw new Exception("The method or operation is not implemented.");
        }


        private LayeredGeometry _layeredGeometry;
        private LayeredSheet _layeredSheet;
        private string _name;
        private string _path = "";
        /// <summary>
        /// A new Guid per instance, so separately created items have different IDs unless ID is set
        /// or the item comes from Clone.
        /// </summary>
        private Guid _id = Guid.NewGuid();
    }
}
