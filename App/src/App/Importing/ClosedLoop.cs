using System;
using System.Collections.Generic;
using System.Xml;
using App.Editing.Elements;

namespace App.Importing
{
	/// <summary>
	/// A closed outline: a polygon of segments or a circle. A polygon is handled here through its
	/// edges; other loops override the members.
	/// </summary>
	public abstract class ClosedLoop : DrawingEntity
	{
		public virtual ClosedLoop Clone()
		{
			AngleChoices.Polygon polygon = this as AngleChoices.Polygon;
			if (polygon == null)
			{
				throw new NotSupportedException(this.GetType().Name + " cannot be cloned");
			}
			return polygon.Clone5();
		}

		/// <summary>
		/// A polygon gives its edges (the same objects, in a new list); any other loop gives itself.
		/// </summary>
		public virtual List<DrawingEntity> GetPrimitives()
		{
			AngleChoices.Polygon polygon = this as AngleChoices.Polygon;
			if (polygon == null)
			{
				return new List<DrawingEntity> { this };
			}
			return new List<DrawingEntity>(polygon.Edges);
		}

		/// <summary>
		/// True for a loop of the same kind made of the same segments, whatever the edge order and
		/// direction.
		/// </summary>
		public virtual bool IsSameAs(ClosedLoop other)
		{
			if (other == null || other.GetType() != this.GetType())
			{
				return false;
			}
			List<DrawingEntity> mine = this.GetPrimitives();
			List<DrawingEntity> theirs = other.GetPrimitives();
			if (mine.Count != theirs.Count)
			{
				return false;
			}
			foreach (DrawingEntity primitive in mine)
			{
				Segment segment = primitive as Segment;
				if (segment == null || !theirs.Exists(item => segment.IsSameAs(item as Segment)))
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Reads a Polygon or Circle element at the reader's position.
		/// </summary>
		public static ClosedLoop ReadClosedLoop(XmlReader reader)
		{
			ClosedLoop loop;
			if (reader.Name == "Polygon")
			{
				loop = new AngleChoices.Polygon();
			}
			else if (reader.Name == "Circle")
			{
				loop = new Circle(0.0, 0.0, 0.0, 0.0);
			}
			else
			{
				throw new XmlException("Unknown loop element " + reader.Name);
			}
			loop.ReadXml(reader);
			return loop;
		}
	}
}
