/*
 * Learns from the user's past choices whether a layer/colour item should be cut, attached or
 * ignored, and suggests that choice on later imports. RecordAssignment adds votes to a general
 * list and, when CustomerID is set, to a list kept for that customer. SuggestLayerType reads the
 * customer's list first and falls back to the general one. Entries are found with
 * LayerColorItem.MatchesLayer, and each holds three vote counts kept between 0 and 50 by Clamp.
 * Save and Load write and read both lists as one XML fragment, and Load replaces everything held
 * in memory.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.IO;
using App.Editing.Elements;

namespace Import
{
    public sealed class UserLayerManagement
    {
        /// <summary>
        /// Vote lists keyed by CustomerID; a key is added the first time an assignment is recorded
        /// for that customer or when Load reads it.
        /// </summary>
        private Dictionary<string, List<LayerColourItemWithStats>> customerStats = new Dictionary<string, List<LayerColourItemWithStats>>();
        /// <summary>
        /// Votes from every recorded assignment whatever the customer, used when the customer list
        /// has no match.
        /// </summary>
        private List<LayerColourItemWithStats> generalStats = new List<LayerColourItemWithStats>();

        private string customerId;
        public string CustomerID
        {
            get
            {
                return customerId;
            }
            set
            {
                customerId = value;
            }
        }

        public UserLayerManagement()
        {
        }

        /// <summary>
        /// Returns a new LayerSettings holding the item of each general entry in list order;
        /// customer entries and vote counts are left out.
        /// </summary>
        public LayerSettings GetGeneralLayerSettings()
        {
            LayerSettings layerSettings = new LayerSettings();
            layerSettings.LayerColorItems.AddRange(generalStats.Select(stats => stats.Item).ToList<LayerColorItem>());
            return layerSettings;
        }

        /// <summary>
        /// A match in the customer list stops the search, even when its votes name no winner, so
        /// the general list is never consulted then. A type is suggested only when its count is
        /// strictly greater than both others; any tie for the top, including all zeros, returns
        /// null, as does no match. Example: Cut 4, Attach 4, Ignore 1 gives null; Cut 5, Attach 4,
        /// Ignore 1 gives Cut.
        /// </summary>
        public LayerColorItem.LayerType? SuggestLayerType(LayerColorItem layerColorItem)
        {
            LayerColourItemWithStats layerColourItemWithStats = null;
            if (!string.IsNullOrEmpty(CustomerID) && customerStats.ContainsKey(CustomerID))
            {
                foreach (LayerColourItemWithStats current in customerStats[CustomerID])
                {
                    if (current.Item.MatchesLayer(layerColorItem))
                    {
                        layerColourItemWithStats = current;
                        break;
                    }
                }
            }
            if (layerColourItemWithStats == null)
            {
                foreach (LayerColourItemWithStats current2 in generalStats)
                {
                    if (current2.Item.MatchesLayer(layerColorItem))
                    {
                        layerColourItemWithStats = current2;
                        break;
                    }
                }
            }
            LayerColorItem.LayerType? result = null;
            if (layerColourItemWithStats != null)
            {
                if (layerColourItemWithStats.CutVotes > layerColourItemWithStats.AttachVotes && layerColourItemWithStats.CutVotes > layerColourItemWithStats.IgnoreVotes)
                {
                    result = new LayerColorItem.LayerType?(LayerColorItem.LayerType.Cut);
                }
                else if (layerColourItemWithStats.AttachVotes > layerColourItemWithStats.CutVotes && layerColourItemWithStats.AttachVotes > layerColourItemWithStats.IgnoreVotes)
                {
                    result = new LayerColorItem.LayerType?(LayerColorItem.LayerType.Attach);
                }
                else if (layerColourItemWithStats.IgnoreVotes > layerColourItemWithStats.CutVotes && layerColourItemWithStats.IgnoreVotes > layerColourItemWithStats.AttachVotes)
                {
                    result = new LayerColorItem.LayerType?(LayerColorItem.LayerType.Ignore);
                }
            }
            return result;
        }

        /// <summary>
        /// The chosen type gains 2 and the other two lose 1 each, then Clamp keeps all three in 0
        /// to 50. From a new entry at 0, 0, 0, one Cut gives Cut 2, Attach 0, Ignore 0; two Attach
        /// choices after that give Attach 4, Cut 0, Ignore 0, so SuggestLayerType then returns
        /// Attach. A null LayerAssignment still creates an entry but changes no votes.
        /// </summary>
        public void RecordAssignment(LayerColorItem layerColorItem)
        {
            if (!string.IsNullOrEmpty(CustomerID))
            {
                if (!customerStats.ContainsKey(CustomerID))
                {
                    customerStats.Add(CustomerID, new List<LayerColourItemWithStats>());
                }
                List<LayerColourItemWithStats> list = customerStats[CustomerID];
                LayerColourItemWithStats layerColourItemWithStats = null;
                foreach (LayerColourItemWithStats current in list)
                {
                    if (current.Item.MatchesLayer(layerColorItem))
                    {
                        layerColourItemWithStats = current;
                        break;
                    }
                }
                if (layerColourItemWithStats == null)
                {
                    layerColourItemWithStats = new LayerColourItemWithStats();
                    // A clone of the first item recorded for this layer becomes the entry's key
                    // for later MatchesLayer checks.
                    layerColourItemWithStats.Item = layerColorItem.Clone();
                    list.Add(layerColourItemWithStats);
                }
                LayerColorItem.LayerType? layerAssignment = layerColorItem.LayerAssignment;
                if (layerAssignment.GetValueOrDefault() == LayerColorItem.LayerType.Ignore && layerAssignment != null)
                {
                    layerColourItemWithStats.IgnoreVotes += 2;
                    layerColourItemWithStats.CutVotes--;
                    layerColourItemWithStats.AttachVotes--;
                }
                else
                {
                    layerAssignment = layerColorItem.LayerAssignment;
                    if (layerAssignment.GetValueOrDefault() == LayerColorItem.LayerType.Cut && layerAssignment != null)
                    {
                        layerColourItemWithStats.CutVotes += 2;
                        layerColourItemWithStats.IgnoreVotes--;
                        layerColourItemWithStats.AttachVotes--;
                    }
                    else
                    {
                        layerAssignment = layerColorItem.LayerAssignment;
                        if (layerAssignment.GetValueOrDefault() == LayerColorItem.LayerType.Attach && layerAssignment != null)
                        {
                            layerColourItemWithStats.AttachVotes += 2;
                            layerColourItemWithStats.CutVotes--;
                            layerColourItemWithStats.IgnoreVotes--;
                        }
                    }
                }
                layerColourItemWithStats.Clamp();
            }
            // The same voting is applied to the general list on every call, whether or not
            // CustomerID is set.
            LayerColourItemWithStats layerColourItemWithStats2 = null;
            foreach (LayerColourItemWithStats current2 in generalStats)
            {
                if (current2.Item.MatchesLayer(layerColorItem))
                {
                    layerColourItemWithStats2 = current2;
                    break;
                }
            }
            if (layerColourItemWithStats2 == null)
            {
                layerColourItemWithStats2 = new LayerColourItemWithStats();
                layerColourItemWithStats2.Item = layerColorItem.Clone();
                generalStats.Add(layerColourItemWithStats2);
            }
            LayerColorItem.LayerType? layerAssignment2 = layerColorItem.LayerAssignment;
            if (layerAssignment2.GetValueOrDefault() == LayerColorItem.LayerType.Ignore && layerAssignment2 != null)
            {
                layerColourItemWithStats2.IgnoreVotes += 2;
                layerColourItemWithStats2.CutVotes--;
                layerColourItemWithStats2.AttachVotes--;
            }
            else
            {
                layerAssignment2 = layerColorItem.LayerAssignment;
                if (layerAssignment2.GetValueOrDefault() == LayerColorItem.LayerType.Cut && layerAssignment2 != null)
                {
                    layerColourItemWithStats2.CutVotes += 2;
                    layerColourItemWithStats2.IgnoreVotes--;
                    layerColourItemWithStats2.AttachVotes--;
                }
                else
                {
                    layerAssignment2 = layerColorItem.LayerAssignment;
                    if (layerAssignment2.GetValueOrDefault() == LayerColorItem.LayerType.Attach && layerAssignment2 != null)
                    {
                        layerColourItemWithStats2.AttachVotes += 2;
                        layerColourItemWithStats2.CutVotes--;
                        layerColourItemWithStats2.IgnoreVotes--;
                    }
                }
            }
            layerColourItemWithStats2.Clamp();
        }

        /// <summary>
        /// Writes one LayerSettings element holding General with its Assignments, then Users with a
        /// User element per customer id, each holding its own Assignments. Each entry is written by
        /// LayerColourItemWithStats.WriteXml, and Load expects exactly this layout back.
        /// </summary>
        public void Save(Stream stream)
        {
            XmlWriterSettings xmlWriterSettings = new XmlWriterSettings();
            xmlWriterSettings.ConformanceLevel = ConformanceLevel.Fragment;
            using (XmlWriter xmlWriter = XmlWriter.Create(stream, xmlWriterSettings))
            {
                xmlWriter.WriteStartElement("LayerSettings");
                xmlWriter.WriteStartElement("General");
                xmlWriter.WriteStartElement("Assignments");
                foreach (LayerColourItemWithStats current in generalStats)
                {
                    current.WriteXml(xmlWriter);
                }
                xmlWriter.WriteEndElement();
                xmlWriter.WriteEndElement();
                xmlWriter.WriteStartElement("Users");
                foreach (string current2 in customerStats.Keys)
                {
                    xmlWriter.WriteStartElement("User");
                    xmlWriter.WriteAttributeString("id", current2);
                    List<LayerColourItemWithStats> list = customerStats[current2];
                    xmlWriter.WriteStartElement("Assignments");
                    foreach (LayerColourItemWithStats current3 in list)
                    {
                        current3.WriteXml(xmlWriter);
                    }
                    xmlWriter.WriteEndElement();
                    xmlWriter.WriteEndElement();
                }
                xmlWriter.WriteEndElement();
                xmlWriter.WriteEndElement();
            }
        }

        /// <summary>
        /// Both lists are cleared first, so if reading fails the object keeps only what was read
        /// before the failure. The reader advances by single Read calls that depend on the exact
        /// node order Save writes, with no whitespace or comments between elements: three reads
        /// reach General's Assignments.
        /// </summary>
        public void Load(Stream stream)
        {
            customerStats.Clear();
            generalStats.Clear();
            XmlReaderSettings xmlReaderSettings = new XmlReaderSettings();
            xmlReaderSettings.ConformanceLevel = ConformanceLevel.Fragment;
            using (XmlReader xmlReader = XmlReader.Create(stream, xmlReaderSettings))
            {
                xmlReader.Read();
                xmlReader.Read();
                xmlReader.Read();
                // An empty Assignments element has no children and no end tag, so the entry loop
                // is skipped.
                if (!xmlReader.IsEmptyElement)
                {
                    xmlReader.Read();
                    // The loop depends on ReadXml consuming one whole entry and leaving the reader
                    // on the next node.
                    while (xmlReader.NodeType != XmlNodeType.EndElement)
                    {
                        LayerColourItemWithStats layerColourItemWithStats = new LayerColourItemWithStats();
                        layerColourItemWithStats.ReadXml(xmlReader);
                        generalStats.Add(layerColourItemWithStats);
                    }
                }
                // These two reads step past the end of General and land on the Users element.
                xmlReader.Read();
                xmlReader.Read();
                if (!xmlReader.IsEmptyElement)
                {
                    xmlReader.Read();
                    while (xmlReader.NodeType != XmlNodeType.EndElement)
                    {
                        string attribute = xmlReader.GetAttribute("id");
                        // A repeated id adds its entries to the same list.
                        if (!customerStats.ContainsKey(attribute))
                        {
                            customerStats.Add(attribute, new List<LayerColourItemWithStats>());
                        }
                        xmlReader.Read();
                        if (!xmlReader.IsEmptyElement)
                        {
                            xmlReader.Read();
                            while (xmlReader.NodeType != XmlNodeType.EndElement)
                            {
                                LayerColourItemWithStats layerColourItemWithStats = new LayerColourItemWithStats();
                                layerColourItemWithStats.ReadXml(xmlReader);
                                customerStats[attribute].Add(layerColourItemWithStats);
                            }
                            // Steps past the closing Assignments tag; the read after it moves past
                            // the User end tag onto the next User or the closing Users tag.
                            xmlReader.Read();
                        }
                        xmlReader.Read();
                    }
                }
            }
        }
    }

    /// <summary>
    /// One learned entry: the layer item used for matching and its three vote counts.
    /// </summary>
    internal sealed class LayerColourItemWithStats
    {
        internal LayerColorItem Item;
        internal int CutVotes;
        internal int AttachVotes;
        internal int IgnoreVotes;

        /// <summary>
        /// Writes a LayerStat element with the counts as invariant-culture attributes and the item
        /// as its child; ReadXml has to stay in step with this layout.
        /// </summary>
        internal void WriteXml(XmlWriter xmlWriter)
        {
            xmlWriter.WriteStartElement("LayerStat");
            xmlWriter.WriteAttributeString("Cut", CutVotes.ToString(System.Globalization.CultureInfo.InvariantCulture));
            xmlWriter.WriteAttributeString("Attach", AttachVotes.ToString(System.Globalization.CultureInfo.InvariantCulture));
            xmlWriter.WriteAttributeString("Ignore", IgnoreVotes.ToString(System.Globalization.CultureInfo.InvariantCulture));
            Item.WriteXml(xmlWriter, false);
            xmlWriter.WriteEndElement();
        }

        /// <summary>
        /// Expects the reader on a LayerStat element; a missing count attribute makes int.Parse
        /// throw ArgumentNullException. One Read steps onto the item child for
        /// LayerColorItem.ReadXml and a final Read moves on.
        /// </summary>
        internal void ReadXml(XmlReader xmlReader)
        {
            string attribute = xmlReader.GetAttribute("Cut");
            string attribute2 = xmlReader.GetAttribute("Attach");
            string attribute3 = xmlReader.GetAttribute("Ignore");
            CutVotes = int.Parse(attribute, System.Globalization.CultureInfo.InvariantCulture);
            AttachVotes = int.Parse(attribute2, System.Globalization.CultureInfo.InvariantCulture);
            IgnoreVotes = int.Parse(attribute3, System.Globalization.CultureInfo.InvariantCulture);
            xmlReader.Read();
            LayerColorItem layerColorItem = new LayerColorItem();
            layerColorItem.ReadXml(xmlReader, false);
            Item = layerColorItem;
            xmlReader.Read();
        }

        /// <summary>
        /// Limits each count to 0 to 50 so one type cannot build an unbounded lead. For example,
        /// from Cut 50, Attach 0, Ignore 0, it takes 17 Attach choices for Attach (34) to pass Cut
        /// (33). The early return after capping Ignore only skips a below-zero test that cannot
        /// then hold.
        /// </summary>
        internal void Clamp()
        {
            if (CutVotes > 50)
            {
                CutVotes = 50;
            }
            else if (CutVotes < 0)
            {
                CutVotes = 0;
            }
            if (AttachVotes > 50)
            {
                AttachVotes = 50;
            }
            else if (AttachVotes < 0)
            {
                AttachVotes = 0;
            }
            if (IgnoreVotes > 50)
            {
                IgnoreVotes = 50;
                return;
            }
            if (IgnoreVotes < 0)
            {
                IgnoreVotes = 0;
            }
        }
    }
}
