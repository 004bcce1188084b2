using App.Editing.Elements;
using System;
using System.Collections.Generic;
using System.Xml;
using App.CadControls;

namespace Import
{
    public sealed class PartsModel
    {
        System.Collections.Generic.List<Part2> parts = new System.Collections.Generic.List<Part2>();
        /// <summary>
        /// Setting this replaces the whole list; the old list is not copied.
        /// </summary>
        public System.Collections.Generic.List<Part2> Parts
        {
            get { return parts; }
            set { parts = value; }
        }

        System.Collections.Generic.List<DrawingEntity> unusedGeometry = new System.Collections.Generic.List<DrawingEntity>();

        /// <summary>
        /// The list of Unused Geometry that's outside the bounds of any shape
        /// </summary>
        public System.Collections.Generic.List<DrawingEntity> UnusedGeometry
        {
            get { return unusedGeometry; }
            set { unusedGeometry = value; }
        }

        private LayerSettings settingsUsedToImport;

        /// <summary>
        /// Store the settings used to import the file for reference purposes
        /// </summary>
        public LayerSettings SettingsUsedToImport
        {
            get { return settingsUsedToImport; }
            set { settingsUsedToImport = value; }
        }

        /// <summary>
        /// The root element holds only Parts; UnusedGeometry and SettingsUsedToImport are not
        /// written.
        /// </summary>
        public void WriteXml(System.Xml.XmlWriter writer)
        {
            // Begin our document
            writer.WriteStartElement("GarnonoImport");

            // Our Version of the file
            writer.WriteAttributeString("Version", "1");
            writer.WriteStartElement("Parts");

            // add each part
            foreach (var part in this.Parts)
            {
                // Each part writes its own Part element, which is the layout Part2.ReadXml reads.
                part.WriteXml(writer);
            }

            // End parts
            writer.WriteEndElement();

            // End Doc
            writer.WriteEndElement();
        }

        /// <summary>
        /// Calculate and return the extents for the items
        /// </summary>
        /// <param name="minX"></param>
        /// <param name="minY"></param>
        /// <param name="maxX"></param>
        /// <param name="maxY"></param>
        public void GetBounds(out double minX, out double minY, out double maxX, out double maxY)
        {
            // Starts at the opposite infinities, so with no parts the bounds stay at +inf/-inf
            // (min > max) and no part is needed to seed them.
            minX = double.PositiveInfinity;
            minY = double.PositiveInfinity;
            maxX = double.NegativeInfinity;
            maxY = double.NegativeInfinity;

            foreach (var shape in this.Parts)
            {
                // Uses only the outer loops, because holes and attached items lie inside them; a
                // part with a null external loop throws here.
                if (shape.ExternalLoop.MinX < minX)
                {
                    minX = shape.ExternalLoop.MinX;
                }
                if (shape.ExternalLoop.MinY < minY)
                {
                    minY = shape.ExternalLoop.MinY;
                }
                if (shape.ExternalLoop.MaxX > maxX)
                {
                    maxX = shape.ExternalLoop.MaxX;
                }
                if (shape.ExternalLoop.MaxY > maxY)
                {
                    maxY = shape.ExternalLoop.MaxY;
                }
            }
        }
    }
}
