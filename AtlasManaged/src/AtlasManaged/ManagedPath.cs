/*
 * Wraps a native path geometry whose managed members list holds its pieces, such as lines, arcs
 * and nested paths. The default constructor builds the native object itself, while the XML
 * constructor and Load obtain it from CreateUnmanaged together with the members list. Rendering
 * chains each member's outline onto the previous one, while serialization, cloning and flattening
 * recurse into members in list order.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;
using System.Drawing.Drawing2D;
using System.Xml.Serialization;
using System.Xml;
using System.Xml.Schema;
using System.Globalization;
using System.Runtime.Serialization;
using atlas;

namespace AtlasManaged
{
	[Serializable]
	public partial class ManagedPath : ManagedGeometry
	{
		private List<ManagedGeometry> members;

		public unsafe ManagedPath(XmlNode XmlNode)
		{
			List<ManagedGeometry> geometries = new List<ManagedGeometry>();
			members = geometries;
			m_pMember = (Geometry*)CreateUnmanaged(XmlNode, geometries);
		}

		public unsafe ManagedPath()
		{
			// Allocates 144 bytes of native memory and constructs an atlas Path in place; if
			// allocation yields null the pointer stays null, and if construction throws the raw
			// block is freed with the same size before rethrowing.
			atlas.Path* memory = (atlas.Path*)Module1.@new(144uL);
			atlas.Path* path;
			try
			{
				path = memory != null ? Module1.ConstructPath(memory) : null;
			}
			catch
			{
				Module1.delete(memory, 144uL);
				throw;
			}
			// Filled is left unset here, unlike the group, polygon and shape wrappers.
			m_pMember = (Geometry*)path;
			List<ManagedGeometry> geometries = new List<ManagedGeometry>();
			members = geometries;
		}

		[HandleProcessCorruptedStateExceptions]
		protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				try
				{
					Destruct();
				}
				finally
				{
					base.Dispose(true);
				}
			}
			else
			{
				try
				{
					FinalizeNative();
				}
				finally
				{
					base.Dispose(false);
				}
			}
		}

		public override void GetObjectData(SerializationInfo si, StreamingContext sc)
		{
			base.GetObjectData(si, sc);
			int count = 0;
			if (count < members.Count)
			{
				do
				{
					// Same key scheme as groups: index plus short type name, e.g.
					// "Member0,ManagedArc".
					si.AddValue("Member" + count.ToString() + "," + members[count].GetType().Name, members[count]);
					count++;
				}
				while (count < members.Count);
			}
		}

		public override XmlSchema GetSchema()
		{
			return null;
		}

		public override void WriteXml(XmlWriter writer, [MarshalAs(UnmanagedType.U1)] bool writeACD, CultureInfo writingCulture)
		{
			base.WriteXml(writer, writeACD, writingCulture);
			// Plain mode wraps children in a Members element and names each by full type name; ACD
			// mode writes them without a wrapper under their ACD names.
			if (!writeACD)
			{
				writer.WriteStartElement("Members");
			}
			int count = 0;
			if (count < members.Count)
			{
				do
				{
					string type;
					if (writeACD)
					{
						type = members[count].GetACDName();
					}
					else
					{
						type = members[count].GetType().ToString();
					}
					writer.WriteStartElement(type);
					members[count].WriteXml(writer, writeACD, writingCulture);
					writer.WriteEndElement();
					count++;
				}
				while (count < members.Count);
			}
			if (!writeACD)
			{
				writer.WriteEndElement();
			}
		}

		public override void WriteXml(XmlWriter writer, CultureInfo writingCulture)
		{
			WriteXml(writer, false, writingCulture);
		}

		public List<ManagedGeometry> Members
		{
			get
			{
				return members;
			}
			set
			{
				members = value;
			}
		}

		public override unsafe void Load(XmlNode XmlNode)
		{
			List<ManagedGeometry> geometries = members;
			m_pMember = (Geometry*)CreateUnmanaged(XmlNode, geometries);
		}

		public override void Save(XmlDocument doc)
		{
		}

		public override string GetACDName()
		{
			return "Path";
		}

		public void AddMember(ManagedGeometry geometry)
		{
			// Dispatches on the ACD name to the matching typed overload; a geometry whose name is
			// not Line, Arc or Path is ignored without error.
			string type = geometry.GetACDName();
			if (type == "Line")
			{
				AddMember((ManagedLine)geometry);
			}
			else if (type == "Arc")
			{
				AddMember((ManagedArc)geometry);
			}
			else if (type == "Path")
			{
				AddMember((ManagedPath)geometry);
			}
		}

		public override ManagedGeometry Clone()
		{
			ManagedPath p = new ManagedPath();
			CloneProperties(p);
			int count = 0;
			if (count < members.Count)
			{
				do
				{
					p.members.Add(members[count].Clone());
					count++;
				}
				while (count < members.Count);
			}
			return p;
		}

		public override GraphicsPath GetGraphicsPath()
		{
			int num;
			int count;
			GraphicsPath out1 = new GraphicsPath();
			count = members.Count;
			num = 0;
			if (0 < count)
			{
				do
				{
					GraphicsPath graph = members[num].GetGraphicsPath();
					// connect true joins each member's first figure to the previous figure where
					// possible, so consecutive segments form one continuous outline; an empty
					// members list gives an empty path.
					out1.AddPath(graph, true);
					num++;
				}
				while (num < count);
			}
			return out1;
		}

		public override List<ManagedGeometry> GetSubGeometry()
		{
			int num;
			int count;
			List<ManagedGeometry> shapes = new List<ManagedGeometry>();
			count = members.Count;
			num = 0;
			if (0 < count)
			{
				do
				{
					ManagedGeometry mg = members[num];
					shapes.AddRange(mg.GetSubGeometry());
					num++;
				}
				while (num < count);
			}
			return shapes;
		}
	}
}
