/*
 * Wraps a native rectangle geometry, created from XML, taken from an existing native Rect pointer,
 * or left without a native object. It has no members and acts as a leaf when containers flatten
 * their sub-geometry, and it can be turned into a polygon wrapper that keeps its colours.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Globalization;
using System.Dynamic;
using atlas;

namespace AtlasManaged
{
	[Serializable]
	public partial class ManagedRectangle : ManagedGeometry
	{
		public unsafe ManagedRectangle(XmlNode XmlNode)
		{
			m_pMember = (Geometry*)CreateUnmanaged(XmlNode);
			Filled = true;
		}

		public unsafe ManagedRectangle(Rect* pRect)
		{
			// The given pointer is stored as is; no native copy is made here.
			m_pMember = (Geometry*)pRect;
			Filled = true;
		}

		public unsafe ManagedRectangle()
		{
			m_pMember = null;
			Filled = true;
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

		public override XmlSchema GetSchema()
		{
			return null;
		}

		public unsafe ManagedPolygon GetPolygon()
		{
			// The polygon is built from the result of native MakePolygon on this rectangle, and
			// only the fill and line colours are copied over.
			ManagedPolygon managedPolygon = new ManagedPolygon(Module1.MakePolygon((Rect*)m_pMember));
			Color colour = Colour;
			managedPolygon.Colour = colour;
			Color lineColour = LineColour;
			managedPolygon.LineColour = lineColour;
			return managedPolygon;
		}

		public override void WriteXml(XmlWriter writer, CultureInfo writingCulture)
		{
			WriteXml(writer, false, writingCulture);
		}

		public override unsafe void Load(XmlNode XmlNode)
		{
			m_pMember = (Geometry*)CreateUnmanaged(XmlNode);
		}

		public override void Save(XmlDocument doc)
		{
		}

		public override string GetACDName()
		{
			return "Rectangle";
		}

		public override ManagedGeometry Clone()
		{
			// Only what CloneProperties copies carries over to the new rectangle.
			ManagedRectangle r = new ManagedRectangle();
			CloneProperties(r);
			return r;
		}

		public override List<ManagedGeometry> GetSubGeometry()
		{
			List<ManagedGeometry> shapes = new List<ManagedGeometry>();
			// A leaf returns itself, which ends the recursion in container GetSubGeometry calls.
			shapes.Add(this);
			return shapes;
		}
	}
}
