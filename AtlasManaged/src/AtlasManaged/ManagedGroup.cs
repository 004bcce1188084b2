/*
 * Wraps a native group geometry and keeps a managed list of child geometries alongside it, with
 * the native pointer coming from CreateUnmanaged when built from XML. Serialization, XML output,
 * cloning, path building and flattening each walk the members list in order and delegate to every
 * child, so they recurse through nested containers. ShouldSplit is read and written through the
 * native object rather than the list.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;
using System.Drawing.Drawing2D;
using atlas;
using System.Xml.Serialization;
using System.Xml;
using System.Xml.Schema;
using System.Globalization;
using System.Runtime.Serialization;

namespace AtlasManaged
{
	[Serializable]
	public partial class ManagedGroup : ManagedGeometry
	{
		/// <summary>
		/// Child geometries in drawing and output order; every member-walking method indexes it
		/// directly, so a null entry would throw at the first member access.
		/// </summary>
		private List<ManagedGeometry> members;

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

		public unsafe ManagedGroup(XmlNode XmlNode)
		{
			List<ManagedGeometry> geometries = new List<ManagedGeometry>();
			members = geometries;
			m_pMember = (Geometry*)CreateUnmanaged(XmlNode, geometries);
			Filled = true;
		}

		public unsafe ManagedGroup()
		{
			m_pMember = null;
			List<ManagedGeometry> geometries = new List<ManagedGeometry>();
			members = geometries;
			Filled = true;
		}

		[HandleProcessCorruptedStateExceptions]
		protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			// Explicit disposal runs Destruct, and the finally makes base.Dispose(true) run even
			// if Destruct throws; the finalizer path calls only FinalizeNative before the base
			// cleanup.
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
			int num = 0;
			if (num < members.Count)
			{
				do
				{
					// Keys combine index and short type name, e.g. a third child that is a
					// ManagedPath is stored as "Member2,ManagedPath"; the index keeps keys unique
					// when types repeat.
					si.AddValue("Member" + num.ToString() + "," + members[num].GetType().Name, members[num]);
					num++;
				}
				while (num < members.Count);
			}
		}

		public override XmlSchema GetSchema()
		{
			return null;
		}

		public override void WriteXml(XmlWriter writer, [MarshalAs(UnmanagedType.U1)] bool writeACD, CultureInfo writingCulture)
		{
			base.WriteXml(writer, writeACD, writingCulture);
			// In plain mode children sit inside a Members element, each named by its full type
			// name such as AtlasManaged.ManagedGroup; in ACD mode there is no wrapper and names
			// come from GetACDName, such as Group.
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
			return "Group";
		}

		public override unsafe ManagedGeometry Clone()
		{
			ManagedGroup g = new ManagedGroup();
			CloneProperties(g);
			bool flag;
			// The split flag lives on the native object, so it is read from this group's native
			// object and written to the clone's.
			flag = Module1.getShouldSplit((atlas.Group*)m_pMember);
			Module1.setShouldSplit((atlas.Group*)g.m_pMember, flag);
			int count = 0;
			if (count < members.Count)
			{
				do
				{
					g.members.Add(members[count].Clone());
					count++;
				}
				while (count < members.Count);
			}
			return g;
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
					// connect false starts a new figure for each child, so members stay separate
					// outlines instead of being joined end to end.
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

		public unsafe bool ShouldSplit
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return Module1.getShouldSplit((atlas.Group*)m_pMember);
			}
			[param: MarshalAs(UnmanagedType.U1)]
			set
			{
				Module1.setShouldSplit((atlas.Group*)m_pMember, value);
			}
		}
	}
}
