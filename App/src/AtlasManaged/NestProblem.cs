/*
 * Holds a nesting job (parts, sheets, results, kits, spacing and global transform values, and a
 * name/value settings bag) and moves it to and from gzip-compressed XML, optionally passed through
 * a cipher. Saving runs SaveToFile, then SerializeToCompressedStream, then XmlSerializer, which
 * calls WriteXml and WriteProblem. Loading runs LoadFromFile, then LoadFromStream, then
 * XmlSerializer, which calls ReadXml and one of three version readers, and then RenumberGeomIds.
 * Geometry IDs are tied to the shared SequenceCounter: loading and adding kits pass it one past
 * the highest ID found and give duplicate part IDs fresh ones, and AddSheet draws new IDs from it.
 * Kits are linked to parts by matching each part's KitID string to the kit's ID, and that link is
 * rebuilt when reading and when cloning.
 */
using AngleChoices;
using App.Editing;
using App.PartExport;
using PartEditing;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using UnitsHelper;

namespace AtlasManaged
{
    /// <summary>
    /// XmlSerializer hands this type to its ReadXml and WriteXml, so the stored XML layout is the
    /// one WriteProblem writes, not one derived from the public properties.
    /// </summary>
    [Serializable]
    public sealed class NestProblem : IXmlSerializable, ISerializable
    {
        private string appName = "";
        private string appVersion = "";
        private double nestingAngle;
        /// <summary>
        /// Parts and sheets share the ImportedGeometryInfo type. The readers set _bReadSheetsMode
        /// to tell them apart, and the code reaches parts through LayeredGeometry and sheets
        /// through LayeredSheet.
        /// </summary>
        private List<ImportedGeometryInfo> parts = new List<ImportedGeometryInfo>();
        private List<ImportedGeometryInfo> sheets = new List<ImportedGeometryInfo>();
        /// <summary>
        /// Results are written in list order, and HasOverlappingParts looks only at the last one.
        /// </summary>
        private ResultList results = new ResultList();
        private NameValueCollection settings = new NameValueCollection();
        /// <summary>
        /// Kits are written and read by hand in WriteProblem and ReadVersion3. A kit's parts are
        /// the entries of parts whose KitID equals the kit's ID.
        /// </summary>
        private List<Kit> kits = new List<Kit>();
        /// <summary>
        /// The spacing and global transform values start at -1.0. ReadVersion3 overwrites each one
        /// only when its attribute is present and non-empty, so a file without an attribute keeps
        /// this start value.
        /// </summary>
        private double partSpacing = -1.0;
        private double sheetSpacing = -1.0;
        private double sheetSpacingLeft = -1.0;
        private double sheetSpacingRight = -1.0;
        private double sheetSpacingTop = -1.0;
        private double sheetSpacingBottom = -1.0;
        private bool usingCommonLines = true;
        private double globalRotation = -1.0;
        private bool globalMirror;
        private double globalTilt = -1.0;
        /// <summary>
        /// Set when the object is built. CloneProblem does not copy it, so a clone gets its own
        /// creation time, and WriteProblem does not write it.
        /// </summary>
        private DateTime startTime = DateTime.Now;
        public double PartSpacing
        {
            get
            {
                return this.partSpacing;
            }
            set
            {
                this.partSpacing = value;
            }
        }
        public double SheetSpacing
        {
            get
            {
                return this.sheetSpacing;
            }
            // Setting SheetSpacing writes the same value to all four sides. Setting one side
            // afterwards changes only that side, while this getter still returns the last overall
            // value.
            set
            {
                this.sheetSpacing = (this.sheetSpacingLeft = (this.sheetSpacingRight = (this.sheetSpacingTop = (this.sheetSpacingBottom = value))));
            }
        }
        public double SheetSpacingLeft
        {
            get
            {
                return this.sheetSpacingLeft;
            }
            set
            {
                this.sheetSpacingLeft = value;
            }
        }
        public double SheetSpacingRight
        {
            get
            {
                return this.sheetSpacingRight;
            }
            set
            {
                this.sheetSpacingRight = value;
            }
        }
        public double SheetSpacingTop
        {
            get
            {
                return this.sheetSpacingTop;
            }
            set
            {
                this.sheetSpacingTop = value;
            }
        }
        public double SheetSpacingBottom
        {
            get
            {
                return this.sheetSpacingBottom;
            }
            set
            {
                this.sheetSpacingBottom = value;
            }
        }
        public bool UsingCommonLines
        {
            get
            {
                return this.usingCommonLines;
            }
            set
            {
                this.usingCommonLines = value;
            }
        }
        public double GlobalRotation
        {
            get
            {
                return this.globalRotation;
            }
            set
            {
                this.globalRotation = value;
            }
        }
        public bool GlobalMirror
        {
            get
            {
                return this.globalMirror;
            }
            set
            {
                this.globalMirror = value;
            }
        }
        public double GlobalTilt
        {
            get
            {
                return this.globalTilt;
            }
            set
            {
                this.globalTilt = value;
            }
        }
        public DateTime StartTime
        {
            get
            {
                return this.startTime;
            }
            set
            {
                this.startTime = value;
            }
        }
        public double NestingAngle
        {
            get
            {
                return this.nestingAngle;
            }
            // Wraps the value into 0..2π by adding or subtracting whole turns: -π/2 becomes 3π/2,
            // and 7.0 becomes about 0.7168. The upper test is strict, so exactly 2π is stored
            // unchanged. The angle is not among the attributes WriteProblem writes.
            set
            {
                double fullTurn = 6.2831853071795862;
                this.nestingAngle = value;
                while (this.nestingAngle < 0.0)
                {
                    this.nestingAngle += fullTurn;
                }
                while (this.nestingAngle > fullTurn)
                {
                    this.nestingAngle -= fullTurn;
                }
            }
        }
        /// <summary>
        /// Write-only. WriteProblem writes the entry assembly's file name and version rather than
        /// this field or AppVersion.
        /// </summary>
        public string AppName
        {
            set
            {
                this.appName = value;
            }
        }
        public string AppVersion
        {
            set
            {
                this.appVersion = value;
            }
        }
        public List<ImportedGeometryInfo> Parts
        {
            get
            {
                return this.parts;
            }
            set
            {
                this.parts = value;
            }
        }
        /// <summary>
        /// Builds a new list on each read, one entry per part in parts order, so adding to or
        /// removing from the returned list leaves parts as it is.
        /// </summary>
        public List<ManagedGeometry> NestGeometry
        {
            get
            {
                List<ManagedGeometry> list = new List<ManagedGeometry>();
                foreach (ImportedGeometryInfo part in this.parts)
                {
                    list.Add(part.LayeredGeometry.NestGeometry);
                }
                return list;
            }
        }
        /// <summary>
        /// Builds a new list on each read, one sheet geometry per entry in sheets order, so
        /// changing the returned list does not change sheets.
        /// </summary>
        public List<ManagedGeometry> NestSheets
        {
            get
            {
                List<ManagedGeometry> list = new List<ManagedGeometry>();
                foreach (ImportedGeometryInfo sheet in this.sheets)
                {
                    list.Add(sheet.LayeredSheet.Sheet);
                }
                return list;
            }
        }
        public List<ImportedGeometryInfo> Sheets
        {
            get
            {
                return this.sheets;
            }
            set
            {
                this.sheets = value;
            }
        }
        public ResultList Results
        {
            get
            {
                return this.results;
            }
            set
            {
                this.results = value;
            }
        }
        /// <summary>
        /// Written in WriteProblem as one element per key, named after the key, with the value in a
        /// Value attribute, and read back the same way by all three version readers.
        /// </summary>
        [XmlIgnore]
        public NameValueCollection Settings
        {
            get
            {
                return this.settings;
            }
            set
            {
                this.settings = value;
            }
        }
        /// <summary>
        /// Has no setter. Callers change the list in place, or use AddKit and AddKitFromProblem,
        /// which also append the kit's parts to parts.
        /// </summary>
        [XmlIgnore]
        public List<Kit> Kits
        {
            get
            {
                return this.kits;
            }
        }
        /// <summary>
        /// No schema is supplied, which is the usual IXmlSerializable answer.
        /// </summary>
        XmlSchema IXmlSerializable.GetSchema()
        {
            return null;
        }
        /// <summary>
        /// The reader starts on the outer element XmlSerializer opened. The first Read moves onto
        /// the inner NestProblem element written by WriteProblem, and its Version attribute picks
        /// the reader. A missing or unrecognised version reads nothing further and leaves the
        /// object at its defaults.
        /// </summary>
        void IXmlSerializable.ReadXml(XmlReader reader)
        {
            reader.Read();
            string version = reader.GetAttribute("Version");
            if (version != null)
            {
                if (version == "1.0")
                {
                    this.ReadVersion1(reader);
                    return;
                }
                if (version == "2.0")
                {
                    this.ReadVersion2(reader);
                    return;
                }
                if (version == "3.0")
                {
                    this.ReadVersion3(reader);
                }
            }
        }
        /// <summary>
        /// Reads four sibling sections in fixed order: Parts, Sheets, Results, Settings. Each
        /// follows one pattern: Read onto the section element, and if it has children, Read into
        /// them and loop while the current node is an element. That leaves the reader on the
        /// section's end tag, ready for the next Read. Version 1 files carry no spacing attributes
        /// and no Kits section.
        /// </summary>
        private void ReadVersion1(XmlReader reader)
        {
            reader.Read();
            if (!reader.IsEmptyElement)
            {
                reader.Read();
                while (reader.MoveToContent() == System.Xml.XmlNodeType.Element)
                {
                    // ImportedGeometryInfo.ReadXml must leave the reader past its own element,
                    // because this loop adds no Read of its own, unlike the results and settings
                    // loops.
                    ImportedGeometryInfo partInfo = new ImportedGeometryInfo();
                    partInfo._bReadSheetsMode = false;
                    partInfo.ReadXml(reader);
                    this.parts.Add(partInfo);
                }
            }
            reader.Read();
            if (!reader.IsEmptyElement)
            {
                reader.Read();
                while (reader.MoveToContent() == System.Xml.XmlNodeType.Element)
                {
                    ImportedGeometryInfo sheetInfo = new ImportedGeometryInfo();
                    sheetInfo._bReadSheetsMode = true;
                    sheetInfo.ReadXml(reader);
                    this.sheets.Add(sheetInfo);
                }
            }
            reader.Read();
            if (!reader.IsEmptyElement)
            {
                reader.Read();
                while (reader.MoveToContent() == System.Xml.XmlNodeType.Element)
                {
                    // The element name is the result's type name as WriteProblem writes it, and
                    // GeometryFactory.CreateByName builds the instance from it. NestProblem is set
                    // before the result's ReadXml runs, and the Read after it moves on to the next
                    // sibling.
                    Result result = (Result)GeometryFactory.CreateByName(reader.LocalName);
                    result.NestProblem = this;
                    ((IXmlSerializable)result).ReadXml(reader);
                    this.results.Add(result);
                    reader.Read();
                }
            }
            reader.Read();
            if (!reader.IsEmptyElement)
            {
                reader.Read();
                while (reader.MoveToContent() == System.Xml.XmlNodeType.Element)
                {
                    // Add appends, so a key that appears twice gains a second value rather than
                    // replacing the first.
                    string name = reader.Name;
                    string value = reader["Value"];
                    this.settings.Add(name, value);
                    reader.Read();
                }
            }
            reader.Read();
        }
        /// <summary>
        /// Reads the same four sections, in the same order and the same way, as ReadVersion1.
        /// </summary>
        private void ReadVersion2(XmlReader reader)
        {
            reader.Read();
            if (!reader.IsEmptyElement)
            {
                reader.Read();
                while (reader.MoveToContent() == System.Xml.XmlNodeType.Element)
                {
                    ImportedGeometryInfo partInfo = new ImportedGeometryInfo();
                    partInfo._bReadSheetsMode = false;
                    partInfo.ReadXml(reader);
                    this.parts.Add(partInfo);
                }
            }
            reader.Read();
            if (!reader.IsEmptyElement)
            {
                reader.Read();
                while (reader.MoveToContent() == System.Xml.XmlNodeType.Element)
                {
                    ImportedGeometryInfo sheetInfo = new ImportedGeometryInfo();
                    sheetInfo._bReadSheetsMode = true;
                    sheetInfo.ReadXml(reader);
                    this.sheets.Add(sheetInfo);
                }
            }
            reader.Read();
            if (!reader.IsEmptyElement)
            {
                reader.Read();
                while (reader.MoveToContent() == System.Xml.XmlNodeType.Element)
                {
                    Result result = (Result)GeometryFactory.CreateByName(reader.LocalName);
                    result.NestProblem = this;
                    ((IXmlSerializable)result).ReadXml(reader);
                    this.results.Add(result);
                    reader.Read();
                }
            }
            reader.Read();
            if (!reader.IsEmptyElement)
            {
                reader.Read();
                while (reader.MoveToContent() == System.Xml.XmlNodeType.Element)
                {
                    string name = reader.Name;
                    string value = reader["Value"];
                    this.settings.Add(name, value);
                    reader.Read();
                }
            }
            reader.Read();
        }
        /// <summary>
        /// Parses the spacing, global transform and common-line attributes while the reader is
        /// still on the inner NestProblem element. It then reads Parts, Sheets, Results, Kits and
        /// Settings in that order, which is the order WriteProblem writes them.
        /// </summary>
        private void ReadVersion3(XmlReader reader)
        {
            string partSpacingText = reader.GetAttribute("PartSpacing");
            string sheetSpacingText = reader.GetAttribute("SheetSpacing");
            string sheetSpacingLeftText = reader.GetAttribute("SheetSpacingLeft");
            string sheetSpacingRightText = reader.GetAttribute("SheetSpacingRight");
            string sheetSpacingTopText = reader.GetAttribute("SheetSpacingTop");
            string sheetSpacingBottomText = reader.GetAttribute("SheetSpacingBottom");
            string usingCommonLinesText = reader.GetAttribute("UsingCommonLines");
            string globalRotationText = reader.GetAttribute("GlobalRotation");
            string globalMirrorText = reader.GetAttribute("GlobalMirror");
            string globalTiltText = reader.GetAttribute("GlobalTilt");
            // Numbers are parsed with the invariant culture, matching how WriteProblem writes
            // them. A non-numeric value throws FormatException out of the deserializer.
            if (!string.IsNullOrEmpty(partSpacingText))
            {
                this.PartSpacing = double.Parse(partSpacingText, CultureInfo.InvariantCulture);
            }
            // SheetSpacing is applied before the four side values because its setter overwrites
            // all four sides. With SheetSpacing="5" and SheetSpacingLeft="2", left ends at 2 and
            // the other sides at 5. Moving this block below the side blocks would discard the side
            // values.
            if (!string.IsNullOrEmpty(sheetSpacingText))
            {
                this.SheetSpacing = double.Parse(sheetSpacingText, CultureInfo.InvariantCulture);
            }
            if (!string.IsNullOrEmpty(sheetSpacingLeftText))
            {
                this.SheetSpacingLeft = double.Parse(sheetSpacingLeftText, CultureInfo.InvariantCulture);
            }
            if (!string.IsNullOrEmpty(sheetSpacingRightText))
            {
                this.SheetSpacingRight = double.Parse(sheetSpacingRightText, CultureInfo.InvariantCulture);
            }
            if (!string.IsNullOrEmpty(sheetSpacingTopText))
            {
                this.SheetSpacingTop = double.Parse(sheetSpacingTopText, CultureInfo.InvariantCulture);
            }
            if (!string.IsNullOrEmpty(sheetSpacingBottomText))
            {
                this.SheetSpacingBottom = double.Parse(sheetSpacingBottomText, CultureInfo.InvariantCulture);
            }
            if (!string.IsNullOrEmpty(globalRotationText))
            {
                this.GlobalRotation = double.Parse(globalRotationText, CultureInfo.InvariantCulture);
            }
            // bool.Parse accepts True and False in any letter case, which covers the text
            // WriteProblem writes.
            if (!string.IsNullOrEmpty(globalMirrorText))
            {
                this.GlobalMirror = bool.Parse(globalMirrorText);
            }
            if (!string.IsNullOrEmpty(globalTiltText))
            {
                this.GlobalTilt = double.Parse(globalTiltText, CultureInfo.InvariantCulture);
            }
            if (!string.IsNullOrEmpty(usingCommonLinesText))
            {
                this.UsingCommonLines = bool.Parse(usingCommonLinesText);
            }
            // WriteProblem writes the NestProblem element empty, so one Read steps from it to the
            // Parts element.
            reader.Read();
            if (!reader.IsEmptyElement)
            {
                reader.Read();
                while (reader.MoveToContent() == System.Xml.XmlNodeType.Element)
                {
                    ImportedGeometryInfo partInfo = new ImportedGeometryInfo();
                    partInfo._bReadSheetsMode = false;
                    partInfo.ReadXml(reader);
                    this.parts.Add(partInfo);
                }
            }
            reader.Read();
            if (!reader.IsEmptyElement)
            {
                reader.Read();
                while (reader.MoveToContent() == System.Xml.XmlNodeType.Element)
                {
                    ImportedGeometryInfo sheetInfo = new ImportedGeometryInfo();
                    sheetInfo._bReadSheetsMode = true;
                    sheetInfo.ReadXml(reader);
                    this.sheets.Add(sheetInfo);
                }
            }
            reader.Read();
            if (!reader.IsEmptyElement)
            {
                reader.Read();
                while (reader.MoveToContent() == System.Xml.XmlNodeType.Element)
                {
                    Result result = (Result)GeometryFactory.CreateByName(reader.LocalName);
                    result.NestProblem = this;
                    ((IXmlSerializable)result).ReadXml(reader);
                    this.results.Add(result);
                    reader.Read();
                }
            }
            reader.Read();
            if (!reader.IsEmptyElement)
            {
                reader.Read();
                while (reader.MoveToContent() == System.Xml.XmlNodeType.Element)
                {
                    // Kits are read after Parts so this lookup can find them: each kit collects
                    // the already loaded parts whose KitID equals the kit's ID attribute. FindAll
                    // runs at once, so the captured reader is still on the kit element. A missing
                    // Quantity attribute makes int.Parse throw.
                    List<ImportedGeometryInfo> list = this.parts.FindAll((ImportedGeometryInfo partInfo) => partInfo.LayeredGeometry.KitID == reader["ID"]);
                    Kit item = new Kit(reader["Name"], list, reader["Material"], reader["ID"], int.Parse(reader["Quantity"], CultureInfo.InvariantCulture));
                    this.kits.Add(item);
                    reader.Read();
                }
            }
            reader.Read();
            if (!reader.IsEmptyElement)
            {
                reader.Read();
                while (reader.MoveToContent() == System.Xml.XmlNodeType.Element)
                {
                    string name = reader.Name;
                    string value = reader["Value"];
                    this.settings.Add(name, value);
                    reader.Read();
                }
            }
            reader.Read();
        }
        /// <summary>
        /// Passes compact as false. Callers that want compact result output call WriteProblem
        /// directly.
        /// </summary>
        void IXmlSerializable.WriteXml(XmlWriter writer)
        {
            this.WriteProblem(writer, false);
        }
        /// <summary>
        /// Writes an empty NestProblem element carrying the version and every scalar setting, then
        /// Parts, Sheets, Results, Kits and Settings as its siblings, all inside the outer element
        /// the caller opened. ReadVersion3 reads these back in exactly this order, so adding or
        /// moving a section needs a matching change there.
        /// </summary>
        public void WriteProblem(XmlWriter writer, bool compact)
        {
            // GetEntryAssembly can return null. In that case an empty name and version are
            // written.
            Assembly entryAssembly = Assembly.GetEntryAssembly();
            string entryName = "";
            string entryVersion = "";
            if (entryAssembly != null)
            {
                entryName = System.IO.Path.GetFileName(entryAssembly.Location);
                entryVersion = entryAssembly.GetName().Version.ToString();
            }
            writer.WriteStartElement("NestProblem");
            writer.WriteAttributeString("Version", "3.0");
            writer.WriteAttributeString("AppName", entryName);
            writer.WriteAttributeString("AppVersion", entryVersion);
            // No reader here reads UserCulture back. Numbers use the invariant culture so they
            // read the same under any culture; for example 2.5 is written as "2.5", never "2,5".
            writer.WriteAttributeString("UserCulture", CultureInfo.CurrentCulture.ToString());
            writer.WriteAttributeString("PartSpacing", this.PartSpacing.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("SheetSpacing", this.SheetSpacing.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("SheetSpacingLeft", this.SheetSpacingLeft.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("SheetSpacingRight", this.SheetSpacingRight.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("SheetSpacingTop", this.SheetSpacingTop.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("SheetSpacingBottom", this.SheetSpacingBottom.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("GlobalRotation", this.GlobalRotation.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("GlobalMirror", this.GlobalMirror.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("GlobalTilt", this.GlobalTilt.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("UsingCommonLines", this.UsingCommonLines.ToString(CultureInfo.InvariantCulture));
            writer.WriteEndElement();
            writer.WriteStartElement("Parts");
            foreach (ImportedGeometryInfo part in this.parts)
            {
                part.WriteXml(writer);
            }
            writer.WriteEndElement();
            writer.WriteStartElement("Sheets");
            foreach (ImportedGeometryInfo sheet in this.sheets)
            {
                sheet.WriteXml(writer);
            }
            writer.WriteEndElement();
            writer.WriteStartElement("Results");
            foreach (Result item in this.results)
            {
                // Each result is pointed back at this problem before it is written. Its element is
                // named with the full type name that CreateByName receives on reading, and compact
                // is passed on to the result.
                item.NestProblem = this;
                writer.WriteStartElement(item.GetType().ToString());
                item.WriteVersionedXml(writer, compact);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
            writer.WriteStartElement("Kits");
            foreach (Kit kit in this.kits)
            {
                // Kits are written as empty elements with four attributes. Their parts are not
                // repeated, because ReadVersion3 finds them again by KitID.
                writer.WriteStartElement(kit.GetType().ToString());
                writer.WriteAttributeString("Name", kit.Name);
                writer.WriteAttributeString("ID", kit.ID.ToString());
                writer.WriteAttributeString("Material", kit.Material);
                writer.WriteAttributeString("Quantity", kit.Quantity.ToString(CultureInfo.InvariantCulture));
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
            writer.WriteStartElement("Settings");
            // NameValueCollection's indexer joins several values under one key with commas. A key
            // holding "a" and "b" is therefore written as "a,b" and read back as one value.
            string[] allKeys = this.settings.AllKeys;
            for (int i = 0; i < allKeys.Length; i++)
            {
                string name = allKeys[i];
                writer.WriteStartElement(name);
                writer.WriteAttributeString("Value", this.settings[name]);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }
        private NestProblem(SerializationInfo si, StreamingContext sc)
        {
            throw new Exception("The method or operation is not implemented.");
        }
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            throw new Exception("The method or operation is not implemented.");
        }
        public NestProblem()
        {
        }
        /// <summary>
        /// Renders a preview of each part's nest geometry and then of each sheet, at the given
        /// size.
        /// </summary>
        public void RenderPreviews(int size)
        {
            foreach (ImportedGeometryInfo part in this.parts)
            {
                PreviewHelper.RenderGeometryPreview(part.LayeredGeometry.NestGeometry, size);
            }
            foreach (ImportedGeometryInfo sheet in this.sheets)
            {
                PreviewHelper.RenderGeometryPreview(sheet.LayeredSheet.Sheet, size);
            }
        }
        /// <summary>
        /// The colours are set on each geometry before rendering and stay there afterwards, so
        /// later renders and anything else reading those properties see the new values.
        /// </summary>
        public void RenderWithColours(System.Drawing.Color lineColour, System.Drawing.Color fillColour, int size)
        {
            foreach (ImportedGeometryInfo part in this.parts)
            {
                part.LayeredGeometry.NestGeometry.LineColour = lineColour;
                part.LayeredGeometry.NestGeometry.Colour = fillColour;
                PreviewHelper.RenderGeometryPreview(part.LayeredGeometry.NestGeometry, size);
            }
            foreach (ImportedGeometryInfo sheet in this.sheets)
            {
                sheet.LayeredSheet.Sheet.LineColour = lineColour;
                sheet.LayeredSheet.Sheet.Colour = fillColour;
                PreviewHelper.RenderGeometryPreview(sheet.LayeredSheet.Sheet, size);
            }
        }
        /// <summary>
        /// Copies the scalar settings into the new problem and gives it its own settings
        /// collection. It clones every part and sheet, then rebuilds each kit against the cloned
        /// parts by KitID, so the new kits hold the clone's parts, not the originals. Results are
        /// cloned only when includeResults is true; otherwise the clone starts with an empty result
        /// list.
        /// </summary>
        public NestProblem CloneProblem(bool includeResults = false)
        {
            NestProblem nestProblem = new NestProblem();
            nestProblem.partSpacing = this.partSpacing;
            nestProblem.sheetSpacing = this.sheetSpacing;
            nestProblem.sheetSpacingLeft = this.sheetSpacingLeft;
            nestProblem.sheetSpacingRight = this.sheetSpacingRight;
            nestProblem.sheetSpacingTop = this.sheetSpacingTop;
            nestProblem.sheetSpacingBottom = this.sheetSpacingBottom;
            nestProblem.usingCommonLines = this.usingCommonLines;
            nestProblem.globalRotation = this.globalRotation;
            nestProblem.globalMirror = this.globalMirror;
            nestProblem.globalTilt = this.globalTilt;
            nestProblem.nestingAngle = this.nestingAngle;
            nestProblem.settings = new NameValueCollection(this.settings);
            foreach (ImportedGeometryInfo part in this.parts)
            {
                nestProblem.parts.Add(part.Clone());
            }
            foreach (ImportedGeometryInfo sheet in this.sheets)
            {
                nestProblem.sheets.Add(sheet.Clone());
            }
            foreach (Kit kit in this.kits)
            {
                Kit item = new Kit(kit.Name, nestProblem.parts.FindAll((ImportedGeometryInfo partInfo) => partInfo.LayeredGeometry.KitID == kit.ID.ToString()), kit.Material, kit.ID.ToString(), kit.Quantity);
                nestProblem.kits.Add(item);
            }
            if (includeResults)
            {
                foreach (Result result in this.results)
                {
                    nestProblem.results.Add(result.Clone());
                }
            }
            return nestProblem;
        }
        /// <summary>
        /// IDs come in parts order, and duplicates are possible until RenumberGeomIds has run.
        /// </summary>
        public List<int> GetPartGeomIds()
        {
            List<int> list = new List<int>();
            foreach (ImportedGeometryInfo part in this.parts)
            {
                list.Add(part.LayeredGeometry.NestGeometry.GeomID);
            }
            return list;
        }
        /// <summary>
        /// Returns the first part with the given ID. It throws ApplicationException when none
        /// matches, so callers that may pass an unknown ID must catch it or check GetPartGeomIds
        /// first.
        /// </summary>
        public ImportedGeometryInfo FindPartByGeomId(int geomId)
        {
            foreach (ImportedGeometryInfo part in this.Parts)
            {
                if (part.LayeredGeometry.NestGeometry.GetGeomID() == geomId)
                {
                    return part;
                }
            }
            throw new ApplicationException("could not find shape");
        }
        public List<int> GetSheetGeomIds()
        {
            List<int> list = new List<int>();
            foreach (ImportedGeometryInfo sheet in this.sheets)
            {
                list.Add(sheet.LayeredSheet.Sheet.GeomID);
            }
            return list;
        }
        /// <summary>
        /// Turns every sheet and then every part by nestingAngle about its own geometry's reference
        /// point, so each piece turns in place rather than about a shared origin. Both coordinates
        /// are read before Rotate runs.
        /// </summary>
        public void RotateAroundReferencePoints()
        {
            foreach (ImportedGeometryInfo sheet in this.sheets)
            {
                sheet.LayeredSheet.Rotate(sheet.LayeredSheet.Sheet.GetReferencePoint().X, sheet.LayeredSheet.Sheet.GetReferencePoint().Y, this.nestingAngle);
            }
            foreach (ImportedGeometryInfo part in this.parts)
            {
                part.LayeredGeometry.Rotate(part.LayeredGeometry.NestGeometry.GetReferencePoint().X, part.LayeredGeometry.NestGeometry.GetReferencePoint().Y, this.nestingAngle);
            }
        }
        /// <summary>
        /// Checks only the last result. For each layout it tests every part against every other
        /// part, in both orders, with DoIntersect. The inner loop always runs to its end, and the
        /// method returns true after the first part found to intersect any other; if nothing
        /// intersects it returns false.
        /// </summary>
        public bool HasOverlappingParts()
        {
            bool result = false;
            foreach (LayeredSheet layout in this.results[this.results.Count - 1].Layouts)
            {
                foreach (LayeredGeometry first in layout.Parts)
                {
                    using (List<LayeredGeometry>.Enumerator enumerator = layout.Parts.GetEnumerator())
                    {
                        while (enumerator.MoveNext())
                        {
                            LayeredGeometry second = enumerator.Current;
                            if (first != second && ManagedGeometricAlgorithms.DoIntersect(first.NestGeometry, second.NestGeometry))
                            {
                                result = true;
                            }
                        }
                    }
                    if (result)
                    {
                        return result;
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Serializes fully into memory first, so the file is created or truncated only when
        /// serialization succeeded. On failure the file is left alone and the serializer's message
        /// comes back. Errors while writing the file are caught and reported through message with a
        /// false result.
        /// </summary>
        public static bool SaveToFile(string fileName, NestProblem nestProblem, out string message, ICipherProvider cipher = null)
        {
            bool succeeded = false;
            message = "";
            bool result;
            try
            {
                MemoryStream memoryStream = NestProblem.SerializeToCompressedStream(nestProblem, out succeeded, out message, cipher);
                if (succeeded)
                {
                    using (System.IO.FileStream fileStream = new System.IO.FileStream(fileName, System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite))
                    {
                        fileStream.Write(memoryStream.ToArray(), 0, (int)memoryStream.Length);
                    }
                }
            }
            catch (Exception ex)
            {
                message = ex.Message;
                result = false;
                return result;
            }
            return succeeded;
        }
        /// <summary>
        /// XmlSerializer writes into a GZipStream over a memory buffer, and the compressed bytes
        /// are then optionally passed through cipher.Encode. The method returns a stream positioned
        /// at 0, or null with succeeded false and the exception message.
        /// </summary>
        public static MemoryStream SerializeToCompressedStream(NestProblem nestProblem, out bool succeeded, out string message, ICipherProvider cipher = null)
        {
            message = "";
            succeeded = true;
            MemoryStream memoryStream = null;
            MemoryStream result;
            try
            {
                MemoryStream compressedStream = new MemoryStream();
                using (GZipStream gZipStream = new GZipStream(compressedStream, CompressionMode.Compress))
                {
                    XmlSerializer xmlSerializer = new XmlSerializer(nestProblem.GetType());
                    xmlSerializer.Serialize(gZipStream, nestProblem);
                }
                // The GZipStream is disposed before ToArray so that the final compressed block and
                // the gzip footer are flushed into the buffer. Reading earlier would give a
                // truncated archive.
                memoryStream = new MemoryStream(compressedStream.ToArray());
                memoryStream.Position = 0L;
                if (cipher != null)
                {
                    // The encoded data is copied into a new MemoryStream positioned at 0, so the
                    // returned stream does not depend on the position cipher.Encode left.
                    MemoryStream encryptedStream = cipher.Encode(memoryStream);
                    memoryStream.Dispose();
                    memoryStream = new MemoryStream(encryptedStream.ToArray());
                    memoryStream.Position = 0L;
                }
                result = memoryStream;
            }
            catch (Exception ex)
            {
                succeeded = false;
                message = ex.Message;
                return null;
            }
            return result;
        }
        /// <summary>
        /// Errors while opening the file are not caught here and reach the caller. Read and parse
        /// errors come back as false with a message.
        /// </summary>
        public static bool LoadFromFile(string fileName, out NestProblem nestProblem, out string message, ICipherProvider cipher = null)
        {
            nestProblem = null;
            System.IO.FileStream fileStream = new System.IO.FileStream(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read);
            bool result = NestProblem.LoadFromStream(fileStream, out nestProblem, out message, cipher);
            fileStream.Close();
            return result;
        }
        public static bool LoadFromStream(System.IO.Stream stream, out NestProblem nestProblem, out string message, ICipherProvider cipher = null)
        {
            message = "";
            nestProblem = null;
            if (cipher != null)
            {
                // With a cipher, the whole input is copied to memory and decoded. Position is
                // reset to 0 before decoding, so if decoding throws, the plain gzip load that
                // follows reads the stream from its start. This needs a seekable stream.
                try
                {
                    MemoryStream memoryStream = new MemoryStream();
                    stream.CopyTo(memoryStream);
                    stream.Position = 0L;
                    MemoryStream decryptedStream = cipher.Decode(memoryStream);
                    decryptedStream.Position = 0L;
                    stream.Dispose();
                    stream = decryptedStream;
                }
                catch (Exception ex)
                {
                    // The decryption error is kept in message and loading continues, so message
                    // can be non-empty even when the method returns true.
                    message = "Error could not load encrypted, will try unencrypted load: " + ex.Message + Environment.NewLine;
                }
            }
            // Deserialization reads through gzip decompression, so input that is not gzip data
            // fails inside Deserialize and is reported through message.
            GZipStream gZipStream = new GZipStream(stream, CompressionMode.Decompress);
            NestProblem loaded = new NestProblem();
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(NestProblem));
            try
            {
                loaded = (NestProblem)xmlSerializer.Deserialize(gZipStream);
            }
            catch (Exception ex2)
            {
                message += ex2.Message;
                bool result = false;
                return result;
            }
            gZipStream.Close();
            // Renumbering runs only after a successful load. It gives duplicate part IDs fresh
            // ones and passes one past the highest ID found to SequenceCounter.
            NestProblem.RenumberGeomIds(loaded);
            nestProblem = loaded;
            return true;
        }
        /// <summary>
        /// Finds the highest GeomID among parts, sheets, and every layout sheet and layout part of
        /// every result, and passes one more than it to SequenceCounter.RaiseTo. It then walks the
        /// parts in order: the first part with a given ID keeps it, and each later duplicate gets
        /// SequenceCounter.Next(). Example: parts 4, 7, 4 and a sheet 9 give RaiseTo(10), and the
        /// third part gets the next counter value. Sheets and result layouts are only scanned,
        /// never renumbered.
        /// </summary>
        private static void RenumberGeomIds(NestProblem nestProblem)
        {
            // Starting at 0 means negative IDs never lower the raise value. With no geometry at
            // all, RaiseTo receives 1.
            int i = 0;
            foreach (ImportedGeometryInfo part in nestProblem.Parts)
            {
                if (part.LayeredGeometry.NestGeometry.GeomID > i)
                {
                    i = part.LayeredGeometry.NestGeometry.GeomID;
                }
            }
            foreach (ImportedGeometryInfo sheet in nestProblem.Sheets)
            {
                if (sheet.LayeredSheet.Sheet.GeomID > i)
                {
                    i = sheet.LayeredSheet.Sheet.GeomID;
                }
            }
            foreach (Result result in nestProblem.Results)
            {
                foreach (LayeredSheet layout in result.Layouts)
                {
                    if (layout.Sheet.GeomID > i)
                    {
                        i = layout.Sheet.GeomID;
                    }
                    foreach (LayeredGeometry layoutPart in layout.Parts)
                    {
                        if (layoutPart.NestGeometry.GeomID > i)
                        {
                            i = layoutPart.NestGeometry.GeomID;
                        }
                    }
                }
            }
            i++;
            SequenceCounter.RaiseTo(i);
            List<int> list = new List<int>();
            foreach (ImportedGeometryInfo part in nestProblem.Parts)
            {
                if (list.Contains(part.LayeredGeometry.NestGeometry.GeomID))
                {
                    part.LayeredGeometry.NestGeometry.GeomID = SequenceCounter.Next();
                }
                list.Add(part.LayeredGeometry.NestGeometry.GeomID);
            }
        }
        /// <summary>
        /// Material comes from the other problem's Material setting, which is null when that key is
        /// absent. The kit gets an empty ID and quantity 1. Its parts are appended to parts, then
        /// IDs are renumbered, so clashes with existing parts get fresh IDs.
        /// </summary>
        public void AddKitFromProblem(string kitName, NestProblem nestProblem)
        {
            this.kits.Add(new Kit(kitName, nestProblem.Parts, nestProblem.Settings["Material"], "", 1));
            this.parts.AddRange(nestProblem.Parts);
            NestProblem.RenumberGeomIds(this);
        }
        /// <summary>
        /// Adds the kit, appends its parts, then renumbers part IDs so that duplicates among the
        /// combined parts are replaced.
        /// </summary>
        public void AddKit(Kit kit)
        {
            this.kits.Add(kit);
            this.parts.AddRange(kit.Parts);
            NestProblem.RenumberGeomIds(this);
        }
        /// <summary>
        /// Multiplies in place, so each call compounds: a part of quantity 3 in a kit of quantity 4
        /// becomes 12, and a second call makes it 48. A part listed in two kits is multiplied by
        /// both quantities.
        /// </summary>
        public void ApplyKitQuantities()
        {
            foreach (Kit kit in this.kits)
            {
                foreach (ImportedGeometryInfo part in kit.Parts)
                {
                    part.LayeredGeometry.NestGeometry.Quantity *= kit.Quantity;
                }
            }
        }
        /// <summary>
        /// Builds a width by height rectangle with a new ID from SequenceCounter and stores its
        /// polygon clone as the sheet, carrying the same ID, with quantity 100. With no name given,
        /// the name is "{width}x{height}" after both values pass through
        /// UnitsHelper.UnitSystem.MMValToUnitVal.
        /// </summary>
        public void AddSheet(double width, double height, string name, System.Drawing.Color colour)
        {
            ManagedRectangle managedRectangle = new ManagedRectangle(width, height, SequenceCounter.Next());
            ManagedGeometry polygonClone = managedRectangle.GetPolygonClone();
            polygonClone.GeomID = managedRectangle.GeomID;
            ImportedGeometryInfo importedGeometryInfo = new ImportedGeometryInfo();
            importedGeometryInfo._bSheet = true;
            importedGeometryInfo.LayeredSheet = new LayeredSheet(polygonClone);
            importedGeometryInfo.LayeredSheet.Sheet.Quantity = 100;
            importedGeometryInfo.Name = name;
            if (string.IsNullOrEmpty(importedGeometryInfo.Name))
            {
                importedGeometryInfo.Name = string.Format("{0}x{1}", UnitsHelper.UnitSystem.MMValToUnitVal(width), UnitsHelper.UnitSystem.MMValToUnitVal(height));
            }
            this.Sheets.Add(importedGeometryInfo);
        }
        /// <summary>
        /// Collects every ManagedText in any layer of any part, in part and layer order. Sheets are
        /// not searched.
        /// </summary>
        public List<ManagedText> GetTexts()
        {
            List<ManagedText> list = new List<ManagedText>();
            foreach (ImportedGeometryInfo part in this.Parts)
            {
                foreach (Layer layer in part.LayeredGeometry.Layers)
                {
                    foreach (ManagedGeometry geometry in layer.Geometries)
                    {
                        if (geometry is ManagedText)
                        {
                            list.Add((ManagedText)geometry);
                        }
                    }
                }
            }
            return list;
        }
        /// <summary>
        /// Uses the largest area among part nest geometries and sheets. Below 1,000,000 the factor
        /// is sqrt(area)/1000; otherwise it is 1.0. For example, an area of 250,000 gives sqrt =
        /// 500, and 500 / 1000 = 0.5. At exactly 1,000,000 both branches give 1.0, and with no
        /// parts or sheets the area and the factor are 0.
        /// </summary>
        public double CalculateScaleFactor()
        {
            double result = 1.0;
            double largestPartArea = 0.0;
            foreach (ManagedGeometry geometry in this.NestGeometry)
            {
                if (geometry.Area > largestPartArea)
                {
                    largestPartArea = geometry.Area;
                }
            }
            double largestSheetArea = 0.0;
            foreach (ImportedGeometryInfo sheet in this.Sheets)
            {
                if (sheet.LayeredSheet.Sheet.Area > largestSheetArea)
                {
                    largestSheetArea = sheet.LayeredSheet.Sheet.Area;
                }
            }
            double largestArea = Math.Max(largestPartArea, largestSheetArea);
            if (largestArea < 1000000.0)
            {
                result = Math.Sqrt(largestArea) / 1000.0;
            }
            return result;
        }
    }
}
