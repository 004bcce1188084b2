/*
 * Wraps a native shape geometry with a managed list of member geometries, built from XML through
 * CreateUnmanaged or left empty. Like the group wrapper, it draws members as separate figures,
 * serializes and writes them in list order, clones each of them when copied and flattens them
 * recursively. Its Reverse changes neither the members nor their order.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;
using System.Drawing.Drawing2D;

using atlas;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Globalization;
using System.Runtime.Serialization;

namespace AtlasManaged
{
	[Serializable]
	public partial class ManagedShape : ManagedGeometry
	{
		/// <summary>
		/// Ordered child geometries; the XML constructor and Load both pass this list to
		/// CreateUnmanaged.
		/// </summary>
		private List<ManagedGeometry> members;

		public unsafe ManagedShape(XmlNode XmlNode)
		{
			List<ManagedGeometry> geometries = new List<ManagedGeometry>();
			members = geometries;
			m_pMember = (Geometry*)CreateUnmanaged(XmlNode, geometries);
			Filled = true;
		}

		public unsafe ManagedShape()
		{
			m_pMember = null;
			List<ManagedGeometry> geometries = new List<ManagedGeometry>();
			members = geometries;
			Filled = true;
		}

		[HandleProcessCorruptedStateExceptions]
		protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			// Explicit disposal runs Destruct, then base cleanup that the finally guarantees; the
			// finalizer path runs FinalizeNative only.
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
					// The key is index plus short type name, e.g. "Member1,ManagedPolygon", so
					// repeated types stay distinct.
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
			// In plain mode a Members element wraps the children, each named by full type name
			// such as AtlasManaged.ManagedPolygon; in ACD mode children are written without a
			// wrapper under names like Polygon.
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
			return "Shape";
		}

		public override ManagedGeometry Clone()
		{
			ManagedShape p = new ManagedShape();
			CloneProperties(p);
			int count = 0;
			if (count < members.Count)
			{
				do
				{
					// Each child's Clone result is added, not the child itself.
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
					// connect false keeps every member as its own figure, so two members yield two
					// figures with no segment drawn between them.
					out1.AddPath(graph, false);
					num++;
				}
				while (num < count);
			}
			return out1;
		}

		public override List<ManagedGeometry> GetSubGeometry()
		{
			int member_loop;
			int count;
			List<ManagedGeometry> shapes = new List<ManagedGeometry>();
			count = members.Count;
			member_loop = 0;
			if (0 < count)
			{
				do
				{
					ManagedGeometry mg = members[member_loop];
					// The children's own GetSubGeometry results are concatenated, so nested
					// containers collapse to their leaf geometries in order.
					shapes.AddRange(mg.GetSubGeometry());
					member_loop++;
				}
				while (member_loop < count);
			}
			return shapes;
		}

		public override void Reverse()
		{
		}
	}
}
