using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization;
using System.Threading;
using System.Xml;

namespace AtlasManaged
{
	/// <summary>
	/// The kernel half of every geometry: identity, angle and reference point, bounds and area
	/// from the boundary segments, the transforms, XML and serialization, and native memory.
	/// </summary>
	public abstract partial class ManagedGeometry : ISerializable
	{
		static int s_LastGeomID;

		int m_GeomID = Interlocked.Increment(ref s_LastGeomID);
		double m_Angle;
		bool m_bRefSet;
		double m_RefX;
		double m_RefY;

		~ManagedGeometry()
		{
			this.Dispose(false);
		}

		/// <summary>Rebuilds the geometry from the XML that GetObjectData stored.</summary>
		protected ManagedGeometry(SerializationInfo si, StreamingContext sc) : this()
		{
			this.FromXmlString(si.GetString("Xml"));
		}

		public int GeomID
		{
			get { return this.m_GeomID; }
			set { this.m_GeomID = value; }
		}

		/// <summary>Radians; Rotate adds its angle to it.</summary>
		public virtual double Angle
		{
			get { return this.m_Angle; }
			set { this.m_Angle = value; }
		}

		#region Boundary, bounds and area

		/// <summary>The boundary pieces of the geometry, in drawing order.</summary>
		internal virtual void AddSegments(List<Seg> segments)
		{
			List<ManagedGeometry> subs = this.GetSubGeometry();
			if (subs == null)
				return;
			foreach (ManagedGeometry g in subs)
			{
				if (g != this)
					g.AddSegments(segments);
			}
		}

		/// <summary>The closed loops that enclose the geometry's area (none for open geometry).</summary>
		internal virtual void AddLoops(List<List<Seg>> loops)
		{
		}

		internal List<Seg> Segments()
		{
			List<Seg> s = new List<Seg>();
			this.AddSegments(s);
			return s;
		}

		internal List<List<Seg>> ClosedLoops()
		{
			List<List<Seg>> l = new List<List<Seg>>();
			this.AddLoops(l);
			return l;
		}

		internal virtual Box GetBox()
		{
			Box b = new Box();
			foreach (Seg s in this.Segments())
				s.AddBounds(ref b);
			return b;
		}

		public virtual double MinX { get { Box b = this.GetBox(); return b.Valid ? b.MinX : 0; } }
		public virtual double MinY { get { Box b = this.GetBox(); return b.Valid ? b.MinY : 0; } }
		public virtual double MaxX { get { Box b = this.GetBox(); return b.Valid ? b.MaxX : 0; } }
		public virtual double MaxY { get { Box b = this.GetBox(); return b.Valid ? b.MaxY : 0; } }

		public double Width
		{
			get { Box b = this.GetBox(); return b.Valid ? b.MaxX - b.MinX : 0; }
		}

		public double Height
		{
			get { Box b = this.GetBox(); return b.Valid ? b.MaxY - b.MinY : 0; }
		}

		/// <summary>Enclosed area; open geometry encloses none.</summary>
		public virtual double Area
		{
			get
			{
				double area = 0;
				foreach (List<Seg> loop in this.ClosedLoops())
					area += Math.Abs(Loops.SignedArea(loop));
				return area;
			}
		}

		public double PerimeterLength
		{
			get
			{
				double length = 0;
				foreach (Seg s in this.Segments())
					length += s.Length;
				return length;
			}
		}

		public virtual bool PointInside(double x, double y)
		{
			return Loops.Inside(this.ClosedLoops(), x, y);
		}

		/// <summary>Shortest distance from (x, y) to the boundary.</summary>
		public double PointDistToGeometry(double x, double y)
		{
			double best = double.MaxValue;
			foreach (Seg s in this.Segments())
			{
				List<double[]> pts = new List<double[]>();
				s.Flatten(pts, Loops.Tolerance * 0.1);
				pts.Add(new[] { s.X2, s.Y2 });
				for (int i = 0; i < pts.Count; i++)
				{
					double[] a = pts[i], b = i + 1 < pts.Count ? pts[i + 1] : pts[i];
					double dx = b[0] - a[0], dy = b[1] - a[1];
					double len2 = dx * dx + dy * dy;
					double t = len2 > 0 ? Math.Max(0, Math.Min(1, ((x - a[0]) * dx + (y - a[1]) * dy) / len2)) : 0;
					double px = a[0] + t * dx - x, py = a[1] + t * dy - y;
					best = Math.Min(best, Math.Sqrt(px * px + py * py));
				}
			}
			return best;
		}

		public double PointDistToGeometry(Point point)
		{
			return this.PointDistToGeometry(point.X, point.Y);
		}

		/// <summary>
		/// True when every point of other's boundary, sampled, lies inside this geometry or within
		/// tolerance of it. Pieces already trimmed at this outline lie wholly inside or outside, so
		/// for them (trimmed) the midpoint of each piece decides.
		/// </summary>
		public bool ApproximateContains(ManagedGeometry other, double tolerance, bool trimmed)
		{
			foreach (Seg s in other.Segments())
			{
				List<double[]> pts = new List<double[]>();
				if (trimmed)
				{
					double mx, my;
					s.PointAt(0.5, out mx, out my);
					pts.Add(new[] { mx, my });
				}
				else
				{
					s.Flatten(pts, tolerance);
					pts.Add(new[] { s.X2, s.Y2 });
				}
				foreach (double[] p in pts)
				{
					if (!this.PointInside(p[0], p[1]) && this.PointDistToGeometry(p[0], p[1]) > tolerance)
						return false;
				}
			}
			return true;
		}

		public virtual double GetStartPointX() { List<Seg> s = this.Segments(); return s.Count > 0 ? s[0].X1 : 0; }
		public virtual double GetStartPointY() { List<Seg> s = this.Segments(); return s.Count > 0 ? s[0].Y1 : 0; }
		public virtual double GetEndPointX() { List<Seg> s = this.Segments(); return s.Count > 0 ? s[s.Count - 1].X2 : 0; }
		public virtual double GetEndPointY() { List<Seg> s = this.Segments(); return s.Count > 0 ? s[s.Count - 1].Y2 : 0; }

		public Point StartPoint
		{
			get { return new Point(this.GetStartPointX(), this.GetStartPointY()); }
		}

		public Point EndPoint
		{
			get { return new Point(this.GetEndPointX(), this.GetEndPointY()); }
		}

		#endregion

		#region Reference point and transforms

		/// <summary>The point that moves with the geometry: fixed when first asked for or first
		/// transformed, at a circle's centre (where the round-part layouts place it) or else at the
		/// lower-left corner of the bounds, then carried by every transform.</summary>
		public virtual Point GetReferencePoint()
		{
			this.EnsureReference();
			return new Point(this.m_RefX, this.m_RefY);
		}

		void EnsureReference()
		{
			if (this.m_bRefSet)
				return;
			Box b = this.GetBox();
			ManagedCircle circle = this as ManagedCircle;
			this.m_RefX = circle != null ? circle.CentreX : b.Valid ? b.MinX : 0;
			this.m_RefY = circle != null ? circle.CentreY : b.Valid ? b.MinY : 0;
			this.m_bRefSet = true;
		}

		internal void ApplyXform(Xform t, double angleDelta)
		{
			this.EnsureReference();
			this.TransformNative(t, angleDelta);
			t.Apply(ref this.m_RefX, ref this.m_RefY);
			this.m_Angle += angleDelta;
		}

		/// <summary>Moves the geometry's own data; composites pass the transform to their members.</summary>
		internal virtual void TransformNative(Xform t, double angleDelta)
		{
		}

		protected void TranslateGeometry(double x, double y)
		{
			this.ApplyXform(Xform.Translation(x, y), 0);
		}

		protected void RotateGeometry(double x, double y, double angle)
		{
			this.ApplyXform(Xform.Rotation(x, y, angle), angle);
		}

		protected void FlipGeometry(double x, double y, double mirrorAngleInRadians)
		{
			this.ApplyXform(Xform.Mirror(x, y, mirrorAngleInRadians), 0);
		}

		protected void ScaleGeometry(double factor)
		{
			this.ApplyXform(Xform.Scaling(factor), 0);
		}

		internal static void TransformMembers(List<ManagedGeometry> members, Xform t, double angleDelta)
		{
			if (members == null)
				return;
			foreach (ManagedGeometry g in members)
				g.ApplyXform(t, angleDelta);
		}

		#endregion

		#region Native memory and cloning

		/// <summary>Gives target a copy of this geometry's native data and all of its properties,
		/// identity, angle and reference point included.</summary>
		public unsafe void CloneProperties(ManagedGeometry target)
		{
			if (target.m_pMember != this.m_pMember)
				atlas.Heap.Release(target.m_pMember);
			target.m_pMember = atlas.Heap.Copy(this.m_pMember);
			this.CopyPropertiesTo(target);
			this.CopyIdentityTo(target);
		}

		/// <summary>Id, angle and reference point.</summary>
		internal void CopyIdentityTo(ManagedGeometry target)
		{
			target.m_GeomID = this.m_GeomID;
			target.m_Angle = this.m_Angle;
			target.m_bRefSet = this.m_bRefSet;
			target.m_RefX = this.m_RefX;
			target.m_RefY = this.m_RefY;
		}

		public unsafe void Destruct()
		{
			atlas.Heap.Release(this.m_pMember);
			this.m_pMember = null;
		}

		public unsafe void FinalizeNative()
		{
			atlas.Heap.Release(this.m_pMember);
			this.m_pMember = null;
		}

		/// <summary>Composite geometry keeps only a header natively; it is made on first need.</summary>
		internal unsafe void EnsureHeader(atlas.GeometryType type)
		{
			if (this.m_pMember == null)
			{
				this.m_pMember = (atlas.Geometry*)atlas.Heap.Alloc(atlas.Heap.SizeOf(type));
				this.m_pMember->Type = type;
			}
		}

		#endregion

		#region XML

		/// <summary>Names of the values that make up the native data, written as elements in this order.</summary>
		internal virtual string[] XmlFieldNames { get { return null; } }

		internal virtual double[] GetFieldValues() { return null; }

		/// <summary>A new native object from the values named by XmlFieldNames.</summary>
		internal virtual unsafe atlas.Geometry* NewNative(double[] values) { return null; }

		static string Num(double v, CultureInfo c) { return v.ToString("R", c); }

		static double ParseNum(string s, CultureInfo c)
		{
			double v;
			if (double.TryParse(s, NumberStyles.Float, c, out v))
				return v;
			return double.Parse(s, NumberStyles.Float, CultureInfo.InvariantCulture);
		}

		public virtual void WriteXml(XmlWriter writer, bool writeACD, CultureInfo writingCulture)
		{
			writer.WriteAttributeString("GeomID", this.m_GeomID.ToString(CultureInfo.InvariantCulture));
			writer.WriteAttributeString("Angle", Num(this.m_Angle, writingCulture));
			if (this.m_bRefSet)
			{
				writer.WriteAttributeString("RefX", Num(this.m_RefX, writingCulture));
				writer.WriteAttributeString("RefY", Num(this.m_RefY, writingCulture));
			}
			if (this.Name != null)
				writer.WriteAttributeString("Name", this.Name);
			writer.WriteAttributeString("Layer", this.DxfLayerName ?? string.Empty);
			writer.WriteAttributeString("Colour", this.Colour.ToArgb().ToString(CultureInfo.InvariantCulture));
			writer.WriteAttributeString("LineColour", this.LineColour.ToArgb().ToString(CultureInfo.InvariantCulture));
			writer.WriteAttributeString("Filled", this.Filled.ToString());
			writer.WriteAttributeString("Quantity", this.Quantity.ToString(CultureInfo.InvariantCulture));
			writer.WriteAttributeString("FillerQuantity", this.FillerQuantity.ToString(CultureInfo.InvariantCulture));
			writer.WriteAttributeString("FillerPart", this.FillerPart.ToString());
			writer.WriteAttributeString("Priority", this.Priority.ToString(CultureInfo.InvariantCulture));
			writer.WriteAttributeString("AvailableAngles", Num(this.AvailableAngles, writingCulture));
			writer.WriteAttributeString("TiltAngle", Num(this.TiltAngle, writingCulture));
			writer.WriteAttributeString("Mirror", this.Mirror.ToString());
			writer.WriteAttributeString("FixedAngle", this.FixedAngle.ToString());
			if (this.AngleList != null)
				writer.WriteAttributeString("AngleList", string.Join(";", this.AngleList.ConvertAll(a => Num(a, writingCulture))));
			string[] names = this.XmlFieldNames;
			if (names != null)
			{
				double[] values = this.GetFieldValues();
				for (int i = 0; i < names.Length; i++)
					writer.WriteElementString(names[i], Num(values[i], writingCulture));
			}
		}

		public virtual void WriteXml(XmlWriter writer, CultureInfo writingCulture)
		{
			this.WriteXml(writer, false, writingCulture);
		}

		void ReadAttributes(Func<string, string> get, CultureInfo c)
		{
			string s;
			if ((s = get("GeomID")) != null) this.m_GeomID = int.Parse(s, CultureInfo.InvariantCulture);
			if ((s = get("Angle")) != null) this.m_Angle = ParseNum(s, c);
			if ((s = get("RefX")) != null && get("RefY") != null)
			{
				this.m_RefX = ParseNum(s, c);
				this.m_RefY = ParseNum(get("RefY"), c);
				this.m_bRefSet = true;
			}
			if ((s = get("Name")) != null) this.Name = s;
			if ((s = get("Layer")) != null) this.DxfLayerName = s;
			if ((s = get("Colour")) != null) this.Colour = System.Drawing.Color.FromArgb(int.Parse(s, CultureInfo.InvariantCulture));
			if ((s = get("LineColour")) != null) this.LineColour = System.Drawing.Color.FromArgb(int.Parse(s, CultureInfo.InvariantCulture));
			if ((s = get("Filled")) != null) this.Filled = bool.Parse(s);
			if ((s = get("Quantity")) != null) this.Quantity = int.Parse(s, CultureInfo.InvariantCulture);
			if ((s = get("FillerQuantity")) != null) this.FillerQuantity = int.Parse(s, CultureInfo.InvariantCulture);
			if ((s = get("FillerPart")) != null) this.FillerPart = bool.Parse(s);
			if ((s = get("Priority")) != null) this.Priority = int.Parse(s, CultureInfo.InvariantCulture);
			if ((s = get("AvailableAngles")) != null) this.AvailableAngles = ParseNum(s, c);
			if ((s = get("TiltAngle")) != null) this.TiltAngle = ParseNum(s, c);
			if ((s = get("Mirror")) != null) this.Mirror = bool.Parse(s);
			if ((s = get("FixedAngle")) != null) this.FixedAngle = bool.Parse(s);
			if ((s = get("AngleList")) != null)
			{
				this.AngleList = new List<double>();
				foreach (string a in s.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
					this.AngleList.Add(ParseNum(a, c));
			}
		}

		/// <summary>Reads the attributes on the geometry's element and steps inside it; the subclass
		/// reads its elements, and the reader is left on the geometry's end element.</summary>
		public virtual void ReadXml(XmlReader reader, CultureInfo readingCulture)
		{
			reader.MoveToContent();
			this.ReadAttributes(reader.GetAttribute, readingCulture);
			if (reader.IsEmptyElement)
				return;
			reader.Read();
			reader.MoveToContent();
		}

		/// <summary>Reads the elements named by XmlFieldNames and makes the native object from them.</summary>
		protected unsafe void ReadXmlFields(XmlReader reader, CultureInfo readingCulture)
		{
			string[] names = this.XmlFieldNames;
			double[] values = new double[names.Length];
			for (int i = 0; i < names.Length; i++)
				values[i] = ParseNum(reader.ReadElementString(), readingCulture);
			reader.MoveToContent();
			atlas.Heap.Release(this.m_pMember);
			this.m_pMember = this.NewNative(values);
		}

		/// <summary>Reads the Members element of a composite into members.</summary>
		internal static void ReadMembersXml(XmlReader reader, CultureInfo readingCulture, List<ManagedGeometry> members)
		{
			if (reader.NodeType != XmlNodeType.Element)
				return;
			bool wrapped = reader.LocalName == "Members";
			if (wrapped)
			{
				if (reader.IsEmptyElement)
				{
					reader.Read();
					reader.MoveToContent();
					return;
				}
				reader.Read();
			}
			while (reader.MoveToContent() == XmlNodeType.Element)
			{
				ManagedGeometry g = CreateByName(reader.LocalName);
				g.ReadXml(reader, readingCulture);
				reader.Read();
				members.Add(g);
			}
			if (wrapped)
			{
				reader.Read();
				reader.MoveToContent();
			}
		}

		/// <summary>A geometry from an element name: the full type name or the ACD name.</summary>
		public static ManagedGeometry CreateByName(string name)
		{
			Type type = typeof(ManagedGeometry).Assembly.GetType(name, false);
			if (type == null)
				type = typeof(ManagedGeometry).Assembly.GetType("AtlasManaged.Managed" + name, false);
			if (type == null || !typeof(ManagedGeometry).IsAssignableFrom(type) || type.IsAbstract)
				throw new XmlException("unknown geometry element " + name);
			return (ManagedGeometry)Activator.CreateInstance(type);
		}

		/// <summary>Reads a primitive's attributes and values from its element.</summary>
		protected unsafe atlas.Geometry* CreateUnmanaged(XmlNode XmlNode)
		{
			this.ReadAttributes(n => XmlNode.Attributes != null && XmlNode.Attributes[n] != null ? XmlNode.Attributes[n].Value : null, CultureInfo.InvariantCulture);
			string[] names = this.XmlFieldNames;
			if (names == null)
				return null;
			double[] values = new double[names.Length];
			for (int i = 0; i < names.Length; i++)
			{
				XmlNode child = XmlNode[names[i]];
				if (child == null)
					throw new XmlException(names[i] + " missing in " + XmlNode.Name);
				values[i] = ParseNum(child.InnerText, CultureInfo.InvariantCulture);
			}
			return this.NewNative(values);
		}

		/// <summary>Reads a composite's attributes and fills members from its child elements.</summary>
		protected unsafe atlas.Geometry* CreateUnmanaged(XmlNode XmlNode, List<ManagedGeometry> members)
		{
			this.ReadAttributes(n => XmlNode.Attributes != null && XmlNode.Attributes[n] != null ? XmlNode.Attributes[n].Value : null, CultureInfo.InvariantCulture);
			XmlNode holder = XmlNode["Members"] ?? XmlNode;
			foreach (XmlNode child in holder.ChildNodes)
			{
				if (child.NodeType != XmlNodeType.Element)
					continue;
				ManagedGeometry g = CreateByName(child.LocalName);
				g.Load(child);
				members.Add(g);
			}
			atlas.Geometry* header = (atlas.Geometry*)atlas.Heap.Alloc(atlas.Heap.SizeOf(this.HeaderType));
			header->Type = this.HeaderType;
			return header;
		}

		internal virtual atlas.GeometryType HeaderType { get { return atlas.GeometryType.None; } }

		string ToXmlString()
		{
			StringWriter sw = new StringWriter(CultureInfo.InvariantCulture);
			using (XmlWriter w = XmlWriter.Create(sw, new XmlWriterSettings { OmitXmlDeclaration = true }))
			{
				w.WriteStartElement(this.GetType().ToString());
				this.WriteXml(w, false, CultureInfo.InvariantCulture);
				w.WriteEndElement();
			}
			return sw.ToString();
		}

		void FromXmlString(string xml)
		{
			using (XmlReader r = XmlReader.Create(new StringReader(xml)))
			{
				r.MoveToContent();
				this.ReadXml(r, CultureInfo.InvariantCulture);
			}
		}

		/// <summary>Three entries: the type, the id and the geometry as XML.</summary>
		public virtual void GetObjectData(SerializationInfo si, StreamingContext sc)
		{
			si.AddValue("Type", this.GetType().FullName);
			si.AddValue("GeomID", this.m_GeomID);
			si.AddValue("Xml", this.ToXmlString());
		}

		#endregion
	}
}
