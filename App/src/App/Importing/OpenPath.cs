/*
 * Treats an ordered chain of segments as one drawing entity. Each geometric operation is passed to
 * every segment in list order and then to the base entity, while Area and Length add up the
 * segments' own values. The path writes and reads itself as an OpenPath XML element that nests
 * each segment's element. Its bounds are the union of the segment bounds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace App.Importing
{
	public sealed class OpenPath : App.Editing.Elements.DrawingEntity
	{
		/// <summary>
		/// The order matters: Reverse flips it, XML output follows it, and Area sums
		/// direction-dependent terms.
		/// </summary>
		public List<App.Editing.Elements.Segment> Segments = new List<App.Editing.Elements.Segment>();

		public void AddLine(App.Resources.LineSegment2 line)
		{
			this.Segments.Add(line);
		}

		public void AddRegion(AngleChoices.ArcPrimitive arc)
		{
			this.Segments.Add(arc);
		}

		public void AddEntity(App.Editing.Elements.Segment segment)
		{
			this.Segments.Add(segment);
		}

		/// <summary>
		/// Makes a deep copy: each segment is cloned, so moving the copy leaves this path's
		/// segments in place. CopyFrom then brings over the base entity's shared attributes.
		/// </summary>
		public OpenPath Clone()
		{
			OpenPath copy = new OpenPath();
			foreach (App.Editing.Elements.Segment segment in this.Segments)
			{
				copy.Segments.Add(segment.Clone());
			}
			copy.CopyFrom(this);
			return copy;
		}

		public override void Translate(double dx, double dy, double dz)
		{
			foreach (App.Editing.Elements.Segment segment in this.Segments)
			{
				segment.Translate(dx, dy, dz);
			}
			base.Translate(dx, dy, dz);
		}

		public override void CollectPoints(Transforms.PlaneTransform transform)
		{
			foreach (App.Editing.Elements.Segment segment in this.Segments)
			{
				segment.CollectPoints(transform);
			}
			base.CollectPoints(transform);
		}

		public override void Scale(double factor)
		{
			foreach (App.Editing.Elements.Segment segment in this.Segments)
			{
				segment.Scale(factor);
			}
			base.Scale(factor);
		}

		public override void MirrorX(double axis)
		{
			foreach (App.Editing.Elements.Segment segment in this.Segments)
			{
				segment.MirrorX(axis);
			}
			base.MirrorX(axis);
		}

		public override void MirrorY(double axis)
		{
			foreach (App.Editing.Elements.Segment segment in this.Segments)
			{
				segment.MirrorY(axis);
			}
			base.MirrorY(axis);
		}

		/// <summary>
		/// Reverses each segment's direction and then the list order, so a path A→B→C becomes C→B→A
		/// with every segment running backward. Unlike the other overrides here, this one does not
		/// call the base method.
		/// </summary>
		public override void Reverse()
		{
			foreach (App.Editing.Elements.Segment segment in this.Segments)
			{
				segment.Reverse();
			}
			this.Segments.Reverse();
		}

		/// <summary>
		/// Adds the segments' signed area terms, so the sign follows the direction of travel. An
		/// empty path gives 0.
		/// </summary>
		public override double Area()
		{
			double num = 0.0;
			foreach (App.Editing.Elements.Segment segment in this.Segments)
			{
				num += segment.Area();
			}
			return num;
		}

		public override double Length()
		{
			double num = 0.0;
			foreach (App.Editing.Elements.Segment segment in this.Segments)
			{
				num += segment.Length();
			}
			return num;
		}

		public override void WriteXml(XmlWriter writer)
		{
			// Writes version "1". ReadXml reads this attribute but does nothing with its value.
			writer.WriteStartElement("OpenPath");
			writer.WriteAttributeString("V", "1");
			this.WriteCommonAttributes(writer);
			foreach (App.Editing.Elements.Segment segment in this.Segments)
			{
				segment.WriteXml(writer);
			}
			writer.WriteEndElement();
		}

		public override void ReadXml(XmlReader reader)
		{
			reader.GetAttribute("V");
			// IsEmptyElement describes the current node, so it is taken while the reader is still
			// on the OpenPath start tag.
			bool isEmpty = reader.IsEmptyElement;
			this.ReadCommonAttributes(reader);
			// Moves past the start element. Child segments are then read until the reader lands on
			// a node named OpenPath, which is the end tag. An empty element has no segments to read.
			if (isEmpty)
			{
				return;
			}
			reader.Read();
			while (reader.Name != "OpenPath")
			{
				// Each child element becomes a segment through ReadPrimitive2, and the following
				// Read moves the reader on before the name test.
				App.Editing.Elements.Segment item = App.Editing.Elements.Segment.ReadPrimitive2(reader);
				this.Segments.Add(item);
				reader.Read();
			}
		}

		protected override void UpdateBounds()
		{
			// Starting from +∞ and −∞ lets the first segment set every bound. An empty path keeps
			// these values, which leaves MinX greater than MaxX.
			double num = double.PositiveInfinity;
			double num2 = double.PositiveInfinity;
			double num3 = double.NegativeInfinity;
			double num4 = double.NegativeInfinity;
			foreach (App.Editing.Elements.Segment segment in this.Segments)
			{
				if (segment.MinX < num)
				{
					num = segment.MinX;
				}
				if (segment.MinY < num2)
				{
					num2 = segment.MinY;
				}
				if (segment.MaxX > num3)
				{
					num3 = segment.MaxX;
				}
				if (segment.MaxY > num4)
				{
					num4 = segment.MaxY;
				}
			}
			this.CachedMinX = num;
			this.CachedMinY = num2;
			this.CachedMaxX = num3;
			this.CachedMaxY = num4;
		}

		/// <summary>
		/// Returns a new list, so adding to it leaves Segments unchanged. The segment objects
		/// themselves are shared with this path.
		/// </summary>
		internal IEnumerable<App.Editing.Elements.DrawingEntity> GetShapes()
		{
			List<App.Editing.Elements.DrawingEntity> list = new List<App.Editing.Elements.DrawingEntity>();
			foreach (App.Editing.Elements.Segment segment in this.Segments)
			{
				list.Add(segment);
			}
			return list;
		}
	}
}
