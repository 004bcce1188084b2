/*
 * Holds one nestable part as three groups of geometry: a single nesting geometry, a list of framed
 * geometries, and named layers kept in a dictionary, plus an external reference point and
 * identifying flags. Rotate, Translate, Scale and Flip apply the same transform to all three
 * groups and to the reference point so they stay aligned. Geometry arrives through the
 * constructors, AddGeometry and AddFramedGeometry. It can also arrive through one of two
 * persistence paths: ISerializable, which stores the layers as one embedded XML string, and the
 * ReadXml/WriteXml pair, whose reader steps mirror the element layout the writer emits.
 * GetSubGeometries and GetPerimeterByDxfLayer flatten the nesting geometry and layers for callers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using UnitsHelper;
using CadLayerSelection;
using PartEditing;

namespace AtlasManaged
{
    /// <summary>
    /// MAIN PART GEOMETRY OBJECT TYPE
    /// </summary>
    [Serializable]
    public sealed class LayeredGeometry : ISerializable
    {
        #region Variables and Properties
        /// <summary>
        /// list of framed geometry for the part.
        /// </summary>
        List<ManagedGeometry> listFramedNestGeometry = new List<ManagedGeometry>();
        /// <summary>
        /// Unframed geometry for the part.
        /// the non-framed geometry is the actual nest-able geometry that will be sent to the nesting adapter.
        /// </summary>
        ManagedGeometry nestGeometry;

        /// <summary>
        /// The KitID for the part in the catalog
        /// </summary>
        public string KitID { get { return kitID; } set { kitID = value; } }
        /// <summary>
        /// Empty until assigned through the property, the copy constructor, or a non-empty KitID
        /// attribute read by ReadXml.
        /// </summary>
        string kitID = "";
        /// <summary>
        /// The KitInstanceID for the part in the parts bin
        /// </summary>
        public int KitInstance { get { return kitInstance; } set { kitInstance = value; } }
        /// <summary>
        /// Starts at -1 and changes only through the property or the copy constructor.
        /// </summary>
        int kitInstance = -1;

        /// <summary>
        /// "FillBin" parts can be filled with anything. 
        /// We need to consider those as different instances of the part.
        /// </summary>
        public bool AnyAngle { get => anyAngle; set => anyAngle = value; }
        bool anyAngle = false;

        /// <summary>
        /// Starts at -1; like KitInstance it is set only through the property or the copy
        /// constructor.
        /// </summary>
        int partInstanceID = -1;
        public int PartInstanceID { get => partInstanceID; set => partInstanceID = value; }


        public ManagedGeometry NestGeometry { get { return nestGeometry; } set { nestGeometry = value; } }
        /// <summary>
        /// Reads through to the nesting geometry, so it throws if NestGeometry is still null, as
        /// after the parameterless constructor.
        /// </summary>
        public string DimensionsString { get { return nestGeometry.DimensionsString; } }
        /// <summary>
        /// Passes the nesting geometry's Width through UnitSystem.MMValToUnitValStr and parses the
        /// string back with Double.Parse, which uses the current culture; YDim does the same with
        /// Height.
        /// </summary>
        public double XDim { get { return Double.Parse(UnitSystem.MMValToUnitValStr(this.nestGeometry.Width)); } }
        public double YDim { get { return Double.Parse(UnitSystem.MMValToUnitValStr(this.nestGeometry.Height)); } }
        public string AreaString { get { return nestGeometry.AreaString; } }
        public List<ManagedGeometry> FramedNestGeometry { get { return listFramedNestGeometry;} }
        /// <summary>
        /// Builds a new list from the dictionary values on each call, so adding to or removing from
        /// the returned list leaves the dictionary unchanged, while the Layer objects themselves
        /// are shared.
        /// </summary>
        public List<Layer> Layers { get { List<Layer> layers = new List<Layer>(); foreach (Layer Layer in LayersDictionary.Values) { layers.Add(Layer); } return layers; } }
        /// <summary>
        /// Keyed by layer name; AddGeometry and ReadXml insert entries by name, and the
        /// deserialization constructor replaces the whole dictionary.
        /// </summary>
        Dictionary<string, Layer> dictLayers = new Dictionary<string, Layer>();
        public Dictionary<string,Layer> LayersDictionary { get { return dictLayers; } }

        /// <summary>
        /// Toggled each time the part is flipped.
        /// </summary>
        public bool IsMirrored { get => isMirrored; set => isMirrored = value; }
        bool isMirrored = false;

        /// <summary>
        /// If this is true, we will not include this part in the optimized selection of the cutting path.
        /// </summary>
        public bool IsFiller { get => isFiller; set => isFiller = value; }
        bool isFiller = false;

        /// <summary>
        /// ExtRefPt.
        /// This is the point in the geometry, that "sticks to" the side of the sheet.
        /// </summary>
        public Point ExtRefPoint { get => extRefPoint; set => extRefPoint = value; }
        /// <summary>
        /// Starts at the origin and is moved by every transform together with the geometry.
        /// </summary>
        Point extRefPoint = new Point(0, 0);

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="nestingGeom"></param>
        public LayeredGeometry(ManagedGeometry nestingGeom)
        {
            // Stores the result of Clone rather than the argument itself; the framed list and
            // layers start empty.
            this.nestGeometry = nestingGeom.Clone();
            
        }
        /// <summary>
        /// Leaves the nesting geometry null; it must be set through NestGeometry or ReadXml before
        /// the transforms, dimension properties or GetSubGeometries are used.
        /// </summary>
        public LayeredGeometry()
        {
        }

        /// <summary>
        /// Copy Constructor
        /// </summary>
        /// <param name="part"></param>
        public LayeredGeometry(LayeredGeometry part)
        {
            // Clones the nesting geometry, then each layer through Layer's copy constructor, which
            // clones every geometry in it, so the copy's layers can be edited independently.
            nestGeometry = part.nestGeometry.Clone();
            foreach (string name in part.dictLayers.Keys)
                this.dictLayers.Add(name, new Layer(part.dictLayers[name]));
            // Copies the mirror state, kit and part identifiers and the AnyAngle flag as plain
            // values.
            isMirrored = part.isMirrored;
            kitID = part.kitID;
            kitInstance = part.kitInstance;
            anyAngle = part.anyAngle;
            partInstanceID = part.partInstanceID;
            // Builds a new Point from the source's X and Y for the copy.
            extRefPoint = new Point(part.extRefPoint.X, part.extRefPoint.Y);
        }

        /// <summary>
        /// DESERIALIZATION CONSTRUCTOR
        /// </summary>
        /// <param name="si"></param>
        /// <param name="sc"></param>
        public LayeredGeometry(SerializationInfo si, StreamingContext sc)
        {
            // Any failure while reading entries, including a bad cast, is rethrown as
            // SerializationException with the original as the inner exception.
            try
            {
                
                // Field initializers have already run, so the framed list and layer dictionary
                // exist before entries are added; only the nesting geometry, framed geometries and
                // layers are read back, matching what GetObjectData writes.
                SerializationInfoEnumerator serInfEnum = si.GetEnumerator();
                while (serInfEnum.MoveNext())
                {
                    // Checked before the type test: "NestingGeometry" is also a ManagedGeometry
                    // and would otherwise land in the framed list. Only the exact key matches, so
                    // "FramedNestingGeometry…" entries fall through to the framed list.
                    if (serInfEnum.Name == "NestingGeometry")
                    {
                        this.nestGeometry = (ManagedGeometry)serInfEnum.Value;
                    }
                    else if (serInfEnum.Value is ManagedGeometry)
                    {
                        this.listFramedNestGeometry.Add((ManagedGeometry)serInfEnum.Value);
                    }
                    else if (serInfEnum.Name.Contains("LayersDictionary"))
                    {
                        // The layers arrive as one XML string built by GetObjectData, parsed by
                        // DictionarySerializer and assigned over the empty dictionary from the
                        // field initializer.
                        DictionarySerializer<string, Layer> persister = new DictionarySerializer<string, Layer>();
                        System.IO.StringReader sr = new System.IO.StringReader((string)serInfEnum.Value);
                        XmlReader reader = XmlReader.Create(sr);

                        this.dictLayers = persister.Deserialize(reader);
                    }
                }
            }
            catch (Exception ex)
            {
                throw new SerializationException(ex.Message, ex);
            }
        }

        /// <summary>
        /// Add geometry to a specific layer of the dictionary.
        /// Handles priming.
        /// </summary>
        /// <param name="layerName"></param>
        /// <param name="geom"></param>
        public void AddGeometry(string layerName, ManagedGeometry geom)
        {
            // A layer is created visible on first use, so two calls with the name "Cut" give one
            // "Cut" layer holding both geometries.
            if (!this.LayersDictionary.ContainsKey(layerName))
            {
                Layer layer = new Layer(layerName, true);
                this.LayersDictionary.Add(layerName, layer);
            }
            // The geometry is added as passed, not cloned, and duplicates are not checked.
            this.LayersDictionary[layerName].Geometries.Add(geom);
        }

        /// <summary>
        /// Remove a specific ManagedText from the LayeredGeom to prevent adding the same text multiple times.
        /// </summary>
        /// <param name="txt"></param>
        public void RemoveText(ManagedText txt)
        {
            // Matches by reference, not by equality, and removes only the first hit in dictionary
            // enumeration order; the nesting geometry and framed list are not searched.
            foreach (Layer layer in this.LayersDictionary.Values)
            {
                for (int index = 0; index < layer.Geometries.Count; index++)
                {
                    if (ReferenceEquals(layer.Geometries[index], txt))
                    {
                        layer.Geometries.RemoveAt(index);
                        // Stops after the first removal, so a text added twice needs two calls.
                        return;
                    }
                }
            }
        }


        /// <summary>
        /// Remove a layer.
        /// </summary>
        /// <param name="layerName"></param>
        public void RemoveLayer(string layerName)
        {
            foreach (Layer layer in this.LayersDictionary.Values)
            {
                if (layer.LayerName == layerName)
                {
                    for (int index = 0; index < layer.Geometries.Count; index++)
                    {
                        layer.Geometries.RemoveAt(index);
                    }
                }
            }
            // Removal by key drops the layer from LayersDictionary; a name that is not present is
            // ignored.
            LayersDictionary.Remove(layerName);
        }

        /// <summary>
        /// Copy Method
        /// </summary>
        /// <returns></returns>
        public LayeredGeometry Clone()
        {
            // Goes through the copy constructor, so it copies exactly the fields that constructor
            // copies.
            return new LayeredGeometry(this);
        }

        /// <summary>
        /// Rotate
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="degree"></param>
        public void Rotate(double x, double y, double degree)
        {
            // The nesting geometry, every framed geometry, every layer geometry and the reference
            // point all turn by the same angle about (x, y), keeping them aligned; Translate,
            // Scale and Flip follow the same order.
            nestGeometry.Rotate(x, y, degree);
            foreach (ManagedGeometry managedGeometry in this.listFramedNestGeometry)
                managedGeometry.Rotate(x, y, degree);
            foreach (Layer layer in this.LayersDictionary.Values)
                foreach (ManagedGeometry managedGeometry in layer.Geometries)
                    managedGeometry.Rotate(x,y,degree);

            extRefPoint.Rotate(x, y, degree);
        }

        /// <summary>
        /// Translate
        /// </summary>
        public void Translate(double x, double y)
        {
            nestGeometry.Translate(x, y);
            foreach (ManagedGeometry managedGeometry in this.listFramedNestGeometry)
                managedGeometry.Translate(x, y);
            foreach (Layer layer in this.LayersDictionary.Values)
                foreach (ManagedGeometry managedGeometry in layer.Geometries)
                    managedGeometry.Translate( x, y);
        
            extRefPoint.Translate(x, y);
        }

        /// <summary>
        /// Over-Under cuts (dialation/erosion)
        /// </summary>
        /// <param name="resolution"></param>
        /// <param name="layerName"></param>
        public void ApplyOverUnderCutsToLayer(double resolution, string layerName)
        {
            // The reserved name "--Nested Parts--" targets the nesting geometry instead of a
            // dictionary layer; an unknown layer name does nothing, and framed geometries are
            // never touched.
            if(layerName== "--Nested Parts--")
            {
                nestGeometry.ApplyOverUnderCuts(resolution);
            }
            else
            {
                if (this.LayersDictionary.ContainsKey(layerName))
                {
                    foreach (ManagedGeometry managedGeometry in this.LayersDictionary[layerName].Geometries)
                        managedGeometry.ApplyOverUnderCuts(resolution);
                }
            }
        }
        
        public void Scale(double dblPercentage)
        {
            // Scales the same four parts as Rotate, passing dblPercentage unchanged to each
            // ManagedGeometry.Scale and to Point.Scale.
            nestGeometry.Scale(dblPercentage);
            foreach (ManagedGeometry managedGeometry in this.listFramedNestGeometry)
                managedGeometry.Scale(dblPercentage);
            foreach (Layer layer in this.LayersDictionary.Values)
                foreach (ManagedGeometry managedGeometry in layer.Geometries)
                    managedGeometry.Scale(dblPercentage);
            extRefPoint.Scale(dblPercentage);
        }

        /// <summary>
        /// Flip about the reference point of the nesting geometry.
        /// </summary>
        /// <param name="mirrorAngle"></param>
        public void MirrorAboutReference(double mirrorAngle)
        {
            // Uses the nesting geometry's reference point as the centre passed to Flip.
            Flip(this.nestGeometry.GetReferencePoint().X, this.nestGeometry.GetReferencePoint().Y, mirrorAngle);
        }

        public void Flip(double x, double y, double mirrorAngle)
        {
            nestGeometry.Flip(x, y, mirrorAngle);
            foreach (ManagedGeometry managedGeometry in this.listFramedNestGeometry)
                managedGeometry.Flip(x, y, mirrorAngle);
            foreach (Layer layer in this.LayersDictionary.Values)
                foreach (ManagedGeometry managedGeometry in layer.Geometries)
                    managedGeometry.Flip(x, y, mirrorAngle);
            extRefPoint.Mirror(x, y, mirrorAngle);
            // Toggled on each call, so after two flips IsMirrored is back to its starting value.
            this.IsMirrored = !this.IsMirrored;
        }

        /// <summary>
        /// Add geometry to framing geometry.
        /// </summary>
        /// <param name="managedGeometry"></param>
        public void AddFramedGeometry(ManagedGeometry managedGeometry)
        {
            // Adds the geometry as passed without cloning; framed geometries take part in
            // transforms and serialization but not in GetSubGeometries or GetPerimeterByDxfLayer.
            listFramedNestGeometry.Add(managedGeometry);
        }

        /// <summary>
        /// XmlSchema
        /// returns null
        /// </summary>
        /// <returns></returns>
        public XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Reads object from XmlReader
        /// </summary>
        /// <param name="xmlReader"></param>
        /// <param name="cultureInfo"></param>
        public void ReadXml(XmlReader xmlReader, System.Globalization.CultureInfo cultureInfo)
        {
            // The first Read moves onto the element whose IsMirrored, IsFiller, NameID and KitID
            // attributes are read next.
            xmlReader.Read();
            string isMirroredString = xmlReader.GetAttribute("IsMirrored");
            this.isMirrored = false;
            // TryParse sets the field to false when the attribute is missing or not a boolean, so
            // absent flags read back as false.
            bool.TryParse(isMirroredString, out isMirrored);
            string isFillerString = xmlReader.GetAttribute("IsFiller");
            this.isFiller = false;
            bool.TryParse(isFillerString, out this.isFiller);

            // NameID, when present, later overrides the name of the nesting geometry; an empty or
            // missing KitID leaves the current kitID unchanged.
            string name = xmlReader.GetAttribute("NameID");
            string kitItem = xmlReader.GetAttribute("KitID");
            if (!string.IsNullOrEmpty(kitItem))
            {
                this.kitID = kitItem;
            }

            xmlReader.Read();
            if (xmlReader.MoveToContent() == XmlNodeType.Element)
            {
                // The element's local name is the type name WriteXml wrote with
                // GetType().ToString(), and GeometryFactory.CreateByName turns it back into an
                // instance.
                this.nestGeometry = (ManagedGeometry)GeometryFactory.CreateByName(xmlReader.LocalName);
                nestGeometry.ReadXml(xmlReader, cultureInfo);
            }
            if (!string.IsNullOrEmpty(name) && this.nestGeometry != null)
            {
                this.nestGeometry.Name = name;
            }
            // These Read calls and the ones below step through the node sequence WriteXml
            // produces, so a change to the element layout on either side needs a matching change
            // on the other.
            xmlReader.Read();
            xmlReader.Read();
            while (xmlReader.MoveToContent() == XmlNodeType.Element)
            {
                // The loop ends at the first empty element or at the first node that is not an
                // element, such as the closing FramedNestGeometry tag.
                if (xmlReader.IsEmptyElement)
                    break;

                ManagedGeometry managedGeometry = (ManagedGeometry)GeometryFactory.CreateByName(xmlReader.LocalName);
                managedGeometry.ReadXml(xmlReader, cultureInfo);
                this.listFramedNestGeometry.Add(managedGeometry);
            }
            xmlReader.Read();
            // WriteXml skips layers with no geometry; with none left, XmlWriter emits
            // LayersDictionary as an empty element, which this check skips.
            if(!xmlReader.IsEmptyElement)
            {
                xmlReader.Read();
                while (xmlReader.MoveToContent() == XmlNodeType.Element)
                {
                    // Empty child elements are stepped over one Read at a time instead of becoming
                    // layers.
                    if (xmlReader.IsEmptyElement)
                        xmlReader.Read();
                    else
                    {
                        Layer layer = (Layer)GeometryFactory.CreateByName(xmlReader.LocalName);
                        layer.ReadXml(xmlReader, cultureInfo);

                        // Dictionary.Add throws ArgumentException on a repeated layer name, and
                        // entries already in LayersDictionary stay, so reading into a non-empty
                        // object can fail on a name clash.
                        this.LayersDictionary.Add(layer.LayerName, layer);
                    }
                }
            }
            xmlReader.Read();
            xmlReader.Read();
        }

        /// <summary>
        /// writes object to XmlStream
        /// </summary>
        /// <param name="xmlWriter"></param>
        /// <param name="cultureInfo"></param>
        public void WriteXml(XmlWriter xmlWriter, System.Globalization.CultureInfo cultureInfo)
        {

            // Both flags are written as attributes of the element that was open on entry, before
            // any child element starts.
            xmlWriter.WriteAttributeString("IsMirrored", this.isMirrored.ToString());
            xmlWriter.WriteAttributeString("IsFiller", this.isFiller.ToString());
            xmlWriter.WriteStartElement("NestingGeometry");
            // KitID goes on the NestingGeometry element, whose single child is the nesting
            // geometry under its type name.
            xmlWriter.WriteAttributeString("KitID", this.kitID);
            xmlWriter.WriteStartElement(nestGeometry.GetType().ToString());
            nestGeometry.WriteXml(xmlWriter, cultureInfo);
            xmlWriter.WriteEndElement();
            xmlWriter.WriteEndElement();
            xmlWriter.WriteStartElement("FramedNestGeometry");
            foreach (ManagedGeometry managedGeometry in this.listFramedNestGeometry)
            {
                xmlWriter.WriteStartElement(managedGeometry.GetType().ToString());
                managedGeometry.WriteXml(xmlWriter, cultureInfo);
                xmlWriter.WriteEndElement();
            }
            xmlWriter.WriteEndElement();
            xmlWriter.WriteStartElement("LayersDictionary");

            var enumerator = this.LayersDictionary.GetEnumerator();
            while (enumerator.MoveNext())
            {
                // Layers with no geometry are not written, so a write-then-read round trip drops
                // empty layers.
                if(enumerator.Current.Value.Geometries.Count>0)
                {
                    xmlWriter.WriteStartElement(enumerator.Current.Value.GetType().ToString());
                    enumerator.Current.Value.WriteXml(xmlWriter, cultureInfo);
                    xmlWriter.WriteEndElement();
                }
            }
            xmlWriter.WriteEndElement();
            // This extra end closes the element that was open on entry, the one holding IsMirrored
            // and IsFiller.
            xmlWriter.WriteEndElement();
        }

        #endregion

        #region ISerializable Members

        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // The key name must stay "NestingGeometry", because the deserialization constructor
            // matches on that.
            info.AddValue("NestingGeometry", this.nestGeometry);
            // Framed geometries get keys FramedNestingGeometry0, FramedNestingGeometry1 and so on;
            // the deserializer sends any ManagedGeometry value not keyed exactly NestingGeometry
            // to the framed list.
            for (int i = 0; i < this.listFramedNestGeometry.Count; i++)
                info.AddValue("FramedNestingGeometry" + i.ToString(), this.listFramedNestGeometry[i]);
            // Layers go in not as separate entries but as one XML string from
            // DictionarySerializer, which the deserialization constructor parses back.
            DictionarySerializer<string, Layer> persister = new DictionarySerializer<string, Layer>();
            StringBuilder sbXmlString = new StringBuilder();
            XmlWriter writer = XmlWriter.Create(sbXmlString);
            persister.Serialize(this.dictLayers, writer);
            info.AddValue("LayersDictionary", sbXmlString.ToString());
        }

        /// <summary>
        /// Gets all of the geometry for this part.
        /// </summary>
        /// <returns></returns>
        public List<ManagedGeometry> GetSubGeometries()
        {
            // Collects sub-geometries of the nesting geometry first, then those of each layer in
            // dictionary order; framed geometries are left out.
            List<ManagedGeometry> geometries = new List<ManagedGeometry>();
            geometries.AddRange(nestGeometry.GetSubGeometry());
            foreach (string layerName in this.LayersDictionary.Keys)
                foreach (ManagedGeometry managedGeometry in this.LayersDictionary[layerName].Geometries)
                    geometries.AddRange(managedGeometry.GetSubGeometry());

            return geometries;
        }

        /// <summary>
        /// Returns a dictionary of the perimeter of the managed geometry by layer name
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, double> GetPerimeterByDxfLayer()
        {
            // Groups by each sub-geometry's own DxfLayerName, not the dictionary key:
            // sub-geometries on "CUT" with perimeters 10 and 5 give {"CUT": 15}, whichever layers
            // hold them; the nesting geometry is included and framed geometries are not.
            Dictionary<string, double> dictLengthByLayer = new Dictionary<string, double>();
            List<ManagedGeometry> geometries = new List<ManagedGeometry>();
            foreach (string layerName in this.LayersDictionary.Keys)
                foreach (ManagedGeometry managedGeometry in this.LayersDictionary[layerName].Geometries)
                    geometries.AddRange(managedGeometry.GetSubGeometry());
            geometries.AddRange(nestGeometry.GetSubGeometry());

            foreach (ManagedGeometry managedGeometry in geometries)
            {
                if (!dictLengthByLayer.ContainsKey(managedGeometry.DxfLayerName))
                    dictLengthByLayer.Add(managedGeometry.DxfLayerName, 0.0);
                dictLengthByLayer[managedGeometry.DxfLayerName] += managedGeometry.PerimeterLength;
            }
            return dictLengthByLayer;
        }

        
        #endregion
    }


}
