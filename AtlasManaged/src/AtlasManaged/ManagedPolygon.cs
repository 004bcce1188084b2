/*
 * Wraps a native polygon whose boundary is the ordered list of member geometries. The members are
 * chained into one outline that is then closed, and Reverse flips the direction of the whole
 * boundary by reversing each member and then their order. XML loading, serialization and cloning
 * follow the same pattern as the other container wrappers.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;
using System.Drawing.Drawing2D;
using atlas;
using System.Globalization;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Runtime.Serialization;

namespace AtlasManaged
{
	[Serializable]
	public partial class ManagedPolygon : ManagedGeometry
	{
		private List<ManagedGeometry> members;

		public unsafe ManagedPolygon(XmlNode XmlNode)
		{
			List<ManagedGeometry> geometries = new List<ManagedGeometry>();
			members = geometries;
			m_pMember = (Geometry*)CreateUnmanaged(XmlNode, geometries);
			Filled = true;
		}

		public unsafe ManagedPolygon()
		{
			m_pMember = null;
			List<ManagedGeometry> geometries = new List<ManagedGeometry>();
			members = geometries;
			Filled = true;
		}

		[HandleProcessCorruptedStateExceptions]
		protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			// Destruct plus base cleanup when disposing, FinalizeNative otherwise, with
			// base.Dispose placed in finally so it runs even if the native teardown throws.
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
					// Unlike the group, path and shape wrappers, keys carry only the index, e.g.
					// "Member0", with no type name.
					si.AddValue("Member" + count.ToString(), members[count]);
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
			// Plain mode uses a Members wrapper with children named by full type name; ACD mode
			// has no wrapper and names children by GetACDName.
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
			return "Polygon";
		}

		public override ManagedGeometry Clone()
		{
			ManagedPolygon p = new ManagedPolygon();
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
			int polygon_loop;
			int num;
			GraphicsPath out1 = new GraphicsPath();
			num = members.Count;
			polygon_loop = 0;
			if (0 < num)
			{
				do
				{
					GraphicsPath graph = members[polygon_loop].GetGraphicsPath();
					// connect true chains the member outlines into one figure, and CloseFigure
					// then joins the last point back to the first, e.g. edges A→B, B→C, C→D become
					// the closed outline A-B-C-D-A.
					out1.AddPath(graph, true);
					polygon_loop++;
				}
				while (polygon_loop < num);
			}
			out1.CloseFigure();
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
					shapes.AddRange(mg.GetSubGeometry());
					member_loop++;
				}
				while (member_loop < count);
			}
			return shapes;
		}

		public override void Reverse()
		{
			int count = 0;
			if (count < members.Count)
			{
				do
				{
					// Each member is reversed first, then the list order: edges [p→q, q→r] become
					// [r→q, q→p], so the boundary runs the other way while staying connected.
					// Either step alone would leave consecutive edges unjoined.
					members[count].Reverse();
					count++;
				}
				while (count < members.Count);
			}
			members.Reverse();
		}
	}
}
