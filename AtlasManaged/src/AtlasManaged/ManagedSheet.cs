/*
 * A sheet made of an outline geometry and a list of parts. The sheet's native pointer is the
 * outline's geometry, and the reference point, angle, area, segments and loops all come from the
 * outline. Translate, rotate, flip, scale and native transforms go to the outline first and then
 * to each part in order. Custom serialisation stores the outline under "Outline" and the parts as
 * Member0, Member1 and so on, and the deserialising constructor reads parts back until the first
 * missing index. XML Load and Save throw, and GetGraphicsPath and GetSubGeometry return null.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Globalization;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using ColourScheme;

namespace AtlasManaged
{
    [Serializable()]
    public class ManagedSheet : ManagedGeometry
    {
        public List<ManagedGeometry> Parts
        {
            get { return parts; }
            set { parts = value; }
        }

        /// <summary>
        /// List index i is the N in the "MemberN" name used when serialising.
        /// </summary>
        List<ManagedGeometry> parts; // contains the parts
        
        public ManagedGeometry Outline
        {
            get { return outline; }
            set { outline = value; }
        }
        
        /// <summary>
        /// The parameterless constructor leaves this null, while most overrides dereference it
        /// without a check, so an outline must be set before they are used.
        /// </summary>
        ManagedGeometry outline;

        /// <summary>
        /// Constructor to serialise from a file. Implementing this
        /// constructor allows a custom serialise and deserialise. This
        /// is needed because ManagedGeometry is not serialisable
        /// </summary>
        public unsafe ManagedSheet(SerializationInfo si, StreamingContext sc)
        {
            // The outline is read by name, and the parts are read as Member0, Member1 and so on
            // for as long as such entries exist.
            try
            {
                parts = new List<ManagedGeometry>();
                outline = (ManagedGeometry)si.GetValue("Outline", typeof(ManagedGeometry));
                // Names are collected first because SerializationInfo.GetValue throws for a name
                // that is not present. This way the loop can test whether a name exists before
                // reading it.
                HashSet<string> entryNames = new HashSet<string>();
                foreach (SerializationEntry entry in si)
                    entryNames.Add(entry.Name);
                int numberOfParts = 0;
                // Reading stops at the first gap. With Member0, Member1 and Member3 stored, only
                // two parts are loaded.
                while (entryNames.Contains("Member" + (numberOfParts).ToString()))
                {
                    parts.Add((ManagedGeometry)si.GetValue("Member" + (numberOfParts).ToString(), typeof(ManagedGeometry)));
                    numberOfParts++;
                }
                // The sheet has no native object of its own; it shares the outline's.
                m_pMember = outline.GetGeometry();
            }
            catch
            {
                base.Dispose(true);
                throw;
            }
        }

        public unsafe ManagedSheet(ManagedGeometry outline)
        {
            try
            {
                this.parts = new List<ManagedGeometry>();
                this.outline = outline;
                // The outline passed in is recoloured in place to the sheet colour, so the
                // caller's object changes too.
                outline.Colour = ColourScheme.ColourScheme.GSSheet;
                m_pMember = this.outline.GetGeometry();
            }
            catch
            {
                base.Dispose(true);
                throw;
            }
        }

        public unsafe ManagedSheet()
        {
            try
            {
                // Only an empty parts list is prepared here. Outline stays null and the native
                // pointer zero.
                m_pMember = (atlas.Geometry*)0;
                parts = new List<ManagedGeometry>();
            }
            catch
            {
                base.Dispose(true);
                throw;
            }

        }

        /// <summary>
        /// Custom serialisation. This implementation is needed because
        /// ManagedGeometry is not serialisable
        /// </summary>
        public override unsafe void GetObjectData(SerializationInfo si, StreamingContext sc)
        {

            // The outline first writes its own entries into the same SerializationInfo, so they
            // sit alongside the "Outline" and "MemberN" entries added below.
            outline.GetObjectData(si, sc);
            

            m_pMember = outline.GetGeometry();
            si.AddValue("Outline", outline);
            for (int i = 0; i < parts.Count; i++)
            {
                si.AddValue("Member" + i.ToString(), parts[i]);
            }
            
        }

        #region IManagedGeometry Members

        public override XmlSchema GetSchema()
        {
            return null;

        }

        public override void WriteXml(XmlWriter writer, CultureInfo writingCulture)
        {
            WriteXml(writer, false, writingCulture);
        }

        public override void Load(XmlNode XmlNode)
        {
            throw new ApplicationException("not implemented in managed sheet");
        }

        public override void Save(XmlDocument doc)
        {
            throw new ApplicationException("not implemented in managed sheet");
        }

        /// <summary>
        /// The outline moves first, then each part in list order, so the parts keep their positions
        /// relative to the outline.
        /// </summary>
        public override void Translate(double x, double y)
        {
            outline.Translate(x, y);

            for (int i = 0; i < parts.Count; i++)
            {
                parts[i].Translate(x, y);
            }
        }

        public override string GetACDName()
        {
            return "Sheet";
        }

        public override void Rotate(double x, double y, double angle)
        {
            outline.Rotate(x, y, angle);

            for (int i = 0; i < parts.Count; i++)
            {
                parts[i].Rotate(x, y, angle);
            }
        }

        public override void Flip(double x, double y, double angleInRadians)
        {
            outline.Flip(x, y, angleInRadians);
            for (int i = 0; i < parts.Count; i++)
            {
                parts[i].Flip(x, y, angleInRadians);
            }
        }

        public override void Scale(double factor)
        {
            outline.Scale(factor);

            for (int i = 0; i < parts.Count; i++)
            {
                parts[i].Scale(factor);
            }
        }

        #endregion

        #region IManagedGeometry Members


        public override void ApplyOverUnderCuts(double amount)
        {
            
        }

        #endregion

        #region IClonable Members

        public override unsafe ManagedGeometry Clone()
        {

            ManagedGeometry newOutline = this.outline.Clone();
            // Going through the constructor recolours the cloned outline to the sheet colour. Each
            // part is cloned separately, so the copy shares no part objects with this sheet.
            ManagedSheet sheetClone = new ManagedSheet(newOutline);
            for (int i = 0; i < parts.Count; i++)
            {
                sheetClone.parts.Add(parts[i].Clone());
            }

            // The pointer is set again to the cloned outline's geometry, and the geometry name is
            // copied across.
            sheetClone.m_pMember = newOutline.GetGeometry();
            sheetClone.m_GeomName = m_GeomName;
            return sheetClone;
        }

        #endregion
        
        public override GraphicsPath GetGraphicsPath()
        {
            // Returns null, so drawing code must check for it.
            return null;
        }


        public override List<ManagedGeometry> GetSubGeometry()
        {
            // Returns null, not an empty list.
            return null;
        }

        public override void Reverse()
        {
        }

        private void SheetMap()
        {}

        private void InverseSheetMap()
        {}

        /// <summary>
        /// Calls the Dispose method of the ManagedGeometry class.
        /// </summary>
        /// <param name="disposing">Indicates whether the method was called by user code or
        /// from within the runtimes finalizer.</param>
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}

        #region Kernel

        public override int GetGeomID()
        {
            return GeomID;
        }

        /// <summary>The sheet's place, angle, boundary and area are its outline's.</summary>
        public override Point GetReferencePoint()
        {
            return outline.GetReferencePoint();
        }

        public override double Angle
        {
            get { return outline.Angle; }
            // Setting the sheet's angle sets the outline's angle; the parts are not changed.
            set { outline.Angle = value; }
        }

        internal override void AddSegments(List<Seg> segments)
        {
            outline.AddSegments(segments);
        }

        internal override void AddLoops(List<List<Seg>> loops)
        {
            outline.AddLoops(loops);
        }

        public override double Area
        {
            get { return outline.Area; }
        }

        /// <summary>
        /// The outline gets the transform through ApplyXform, and the parts get the same transform
        /// and angle change through TransformMembers.
        /// </summary>
        internal override void TransformNative(Xform t, double angleDelta)
        {
            outline.ApplyXform(t, angleDelta);
            TransformMembers(parts, t, angleDelta);
        }

        #endregion

    }
}
