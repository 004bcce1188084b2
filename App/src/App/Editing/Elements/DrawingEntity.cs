using System;
using System.Xml;
using Geometry;

namespace App.Editing.Elements
{
	/// <summary>
	/// Base of the imported drawing model: layer, colour and line type, the transforms and the
	/// bounds. Subclasses move their own points and then call the base transform. The bounds are
	/// recomputed through UpdateBounds each time they are read, so they always follow the points.
	/// </summary>
	public abstract class DrawingEntity
	{
		public string LayerName = "";

		public Colour Color = new Colour();

		public string LineType = "";

		protected double CachedMinX;

		protected double CachedMinY;

		protected double CachedMaxX;

		protected double CachedMaxY;

		public double MinX
		{
			get
			{
				this.UpdateBounds();
				return this.CachedMinX;
			}
		}

		public double MinY
		{
			get
			{
				this.UpdateBounds();
				return this.CachedMinY;
			}
		}

		public double MaxX
		{
			get
			{
				this.UpdateBounds();
				return this.CachedMaxX;
			}
		}

		public double MaxY
		{
			get
			{
				this.UpdateBounds();
				return this.CachedMaxY;
			}
		}

		public virtual void Translate(double dx, double dy, double dz)
		{
		}

		public virtual void CollectPoints(Transforms.PlaneTransform transform)
		{
		}

		public virtual void Scale(double factor)
		{
		}

		public virtual void MirrorX(double axis)
		{
		}

		public virtual void MirrorY(double axis)
		{
		}

		public virtual void Reverse()
		{
			throw new NotSupportedException(this.GetType().Name + " cannot be reversed");
		}

		public virtual double Area()
		{
			throw new NotSupportedException(this.GetType().Name + " has no area");
		}

		public virtual double Length()
		{
			throw new NotSupportedException(this.GetType().Name + " has no length");
		}

		public virtual void WriteXml(XmlWriter writer)
		{
			throw new NotSupportedException(this.GetType().Name + " is not saved");
		}

		public virtual void ReadXml(XmlReader reader)
		{
			throw new NotSupportedException(this.GetType().Name + " is not loaded");
		}

		protected virtual void UpdateBounds()
		{
			throw new NotSupportedException(this.GetType().Name + " has no bounds");
		}

		/// <summary>
		/// Rotates the entity counterclockwise by angle (radians) about the point (x, y).
		/// </summary>
		public void CollectPoint(double x, double y, double angle)
		{
			this.CollectPoints(new Transforms.PlaneTransform(x, y, angle));
		}

		protected void CopyFrom(DrawingEntity other)
		{
			this.LayerName = other.LayerName;
			this.Color = new Colour(other.Color.Alpha, other.Color.Red, other.Color.Green, other.Color.Blue);
			this.LineType = other.LineType;
		}

		protected void WriteCommonAttributes(XmlWriter writer)
		{
			writer.WriteAttributeString("Layer", this.LayerName);
			writer.WriteAttributeString("Colour", this.Color.ToString2());
			writer.WriteAttributeString("LineType", this.LineType);
		}

		/// <summary>
		/// A missing attribute keeps the current value.
		/// </summary>
		protected void ReadCommonAttributes(XmlReader reader)
		{
			string layer = reader.GetAttribute("Layer");
			string colour = reader.GetAttribute("Colour");
			string lineType = reader.GetAttribute("LineType");
			if (layer != null)
			{
				this.LayerName = layer;
			}
			if (!string.IsNullOrEmpty(colour))
			{
				this.Color = new Colour(colour);
			}
			if (lineType != null)
			{
				this.LineType = lineType;
			}
		}

		/// <summary>
		/// Reads the element the reader is on, chosen by its name, and leaves the reader on it (or
		/// on its end tag for elements with children).
		/// </summary>
		public static DrawingEntity ReadPrimitive(XmlReader reader)
		{
			DrawingEntity entity;
			switch (reader.Name)
			{
			case "Line":
			case "Arc":
				return Segment.ReadPrimitive2(reader);
			case "Polygon":
			case "Circle":
				return App.Importing.ClosedLoop.ReadClosedLoop(reader);
			case "Point":
				entity = new Point2();
				break;
			case "OpenPath":
				entity = new App.Importing.OpenPath();
				break;
			case "Text":
				entity = new Import.Text();
				break;
			case "Shape":
				entity = new App.Resources.Shape();
				break;
			default:
				throw new XmlException("Unknown drawing element " + reader.Name);
			}
			entity.ReadXml(reader);
			return entity;
		}
	}
}
