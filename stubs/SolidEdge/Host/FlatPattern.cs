// Stand-in for the CAD host's flat-pattern model and its topology (SolidEdge.Part/Geometry.Interop): a document's
// flat pattern is the geometry of its ENTITIES section, one blank with one planar face in the XY plane whose edges are
// the LINE, ARC, CIRCLE and LWPOLYLINE segments; SaveAsFlatDXFEx writes that geometry as a DXF file.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using Geo = SolidEdge.Geometry.Interop;
using Pt = SolidEdge.Part.Interop;

namespace SolidEdge.StandIn
{
	public class Models : Pt.Models
	{
		private readonly ModelDocument document;

		internal Models(ModelDocument document)
		{
			this.document = document;
		}

		public Pt.Model Item(object index)
		{
			if (!this.document.HasFlatPattern || Convert.ToInt32(index) != 1)
			{
				throw new ArgumentOutOfRangeException("index");
			}
			return new Model();
		}

		public IEnumerator GetEnumerator()
		{
			List<Pt.Model> models = new List<Pt.Model>();
			if (this.document.HasFlatPattern)
			{
				models.Add(new Model());
			}
			return models.GetEnumerator();
		}

		// Writes the flat pattern as DXF: the document's DXF without its property comments. The stand-in's pattern
		// already lies in the XY plane, so a face is needed only when the pattern is not taken as it is.
		public void SaveAsFlatDXFEx(string FileName, object Face, object Edge, object Vertex, bool UseFlatPatternModel)
		{
			if (!this.document.HasFlatPattern)
			{
				throw new InvalidOperationException(this.document.FullName + " has no flat pattern");
			}
			if (!UseFlatPatternModel && !(Face is Face))
			{
				throw new ArgumentException("A face of the flat pattern is needed", "Face");
			}
			StringBuilder text = new StringBuilder();
			foreach (KeyValuePair<string, string> pair in this.document.DxfPairs)
			{
				if (pair.Key != "999")
				{
					text.Append(pair.Key).Append("\r\n").Append(pair.Value).Append("\r\n");
				}
			}
			File.WriteAllText(FileName, text.ToString());
		}
	}

	public class Model : Pt.Model
	{
	}

	public class FlatPatternModels : Pt.FlatPatternModels
	{
		private readonly List<Pt.FlatPatternModel> list = new List<Pt.FlatPatternModel>();

		internal FlatPatternModels(ModelDocument document)
		{
			if (document.HasFlatPattern)
			{
				this.list.Add(new FlatPatternModel(document));
			}
		}

		public int Count
		{
			get { return this.list.Count; }
		}

		public Pt.FlatPatternModel Item(object Index)
		{
			return this.list[Convert.ToInt32(Index) - 1];
		}

		public IEnumerator GetEnumerator()
		{
			return this.list.GetEnumerator();
		}
	}

	public class FlatPatternModel : Pt.FlatPatternModel
	{
		private readonly Face face;

		internal FlatPatternModel(ModelDocument document)
		{
			this.face = new Face(document.Entities);
		}

		public object Body
		{
			get { return new Body(this.face); }
		}

		public Pt.Blanks Blanks
		{
			get { return new Blanks(); }
		}
	}

	// The flat pattern is one blank.
	public class Blanks : Pt.Blanks
	{
		public int Count
		{
			get { return 1; }
		}

		public Pt.Blank Item(object Index)
		{
			if (Convert.ToInt32(Index) != 1)
			{
				throw new ArgumentOutOfRangeException("Index");
			}
			return new Blank();
		}

		public IEnumerator GetEnumerator()
		{
			return new Pt.Blank[] { new Blank() }.GetEnumerator();
		}
	}

	public class Blank : Pt.Blank
	{
	}

	public class Body : Geo.Body
	{
		private readonly Face face;

		internal Body(Face face)
		{
			this.face = face;
		}

		// The body's only face is planar, so it is found by igQueryAll and igQueryPlane and by no other query.
		object Geo.Body.this[Geo.FeatureTopologyQueryTypeConstants FaceType]
		{
			get
			{
				List<object> faces = new List<object>();
				if (FaceType == Geo.FeatureTopologyQueryTypeConstants.igQueryAll || FaceType == Geo.FeatureTopologyQueryTypeConstants.igQueryPlane)
				{
					faces.Add(this.face);
				}
				return new Faces(faces);
			}
		}
	}

	public class Faces : Geo.Faces
	{
		private readonly List<object> list;

		internal Faces(List<object> list)
		{
			this.list = list;
		}

		public IEnumerator GetEnumerator()
		{
			return this.list.GetEnumerator();
		}

		public object Item(object index)
		{
			return this.list[Convert.ToInt32(index) - 1];
		}
	}

	public class Face : Geo.Face
	{
		private readonly List<object> edges = new List<object>();

		internal Face(List<List<KeyValuePair<string, string>>> entities)
		{
			foreach (List<KeyValuePair<string, string>> entity in entities)
			{
				AddEdges(entity);
			}
		}

		public object Edges
		{
			get { return new Edges(this.edges); }
		}

		public object Geometry
		{
			get { return new Plane(); }
		}

		private void AddEdges(List<KeyValuePair<string, string>> entity)
		{
			switch (entity[0].Value.Trim())
			{
				case "LINE":
					this.edges.Add(new Edge(new Line(), Get(entity, "10", 0), Get(entity, "20", 0)));
					break;
				case "ARC":
					double angle = Get(entity, "50", 0) * Math.PI / 180.0;
					double radius = Get(entity, "40", 0);
					this.edges.Add(new Edge(new Arc(), Get(entity, "10", 0) + radius * Math.Cos(angle), Get(entity, "20", 0) + radius * Math.Sin(angle)));
					break;
				case "CIRCLE":
					this.edges.Add(new Edge(new Arc(), Get(entity, "10", 0) + Get(entity, "40", 0), Get(entity, "20", 0)));
					break;
				case "LWPOLYLINE":
					// One edge per segment, from each vertex (10/20) to the next; a vertex's bulge (42) makes its
					// segment an arc; flag bit 1 (70) closes the outline.
					List<double[]> vertices = new List<double[]>();
					int flags = 0;
					foreach (KeyValuePair<string, string> pair in entity)
					{
						double value;
						double.TryParse(pair.Value.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out value);
						if (pair.Key == "10")
						{
							vertices.Add(new double[] { value, 0, 0 });
						}
						else if (pair.Key == "20" && vertices.Count > 0)
						{
							vertices[vertices.Count - 1][1] = value;
						}
						else if (pair.Key == "42" && vertices.Count > 0)
						{
							vertices[vertices.Count - 1][2] = value;
						}
						else if (pair.Key == "70")
						{
							flags = (int)value;
						}
					}
					int segments = ((flags & 1) != 0) ? vertices.Count : vertices.Count - 1;
					for (int i = 0; i < segments; i++)
					{
						object geometry = (vertices[i][2] == 0) ? (object)new Line() : new Arc();
						this.edges.Add(new Edge(geometry, vertices[i][0], vertices[i][1]));
					}
					break;
			}
		}

		private static double Get(List<KeyValuePair<string, string>> entity, string code, double fallback)
		{
			KeyValuePair<string, string> pair = entity.Find(p => p.Key == code);
			double value;
			return (pair.Key != null && double.TryParse(pair.Value.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out value)) ? value : fallback;
		}
	}

	public class Edges : Geo.Edges
	{
		private readonly List<object> list;

		internal Edges(List<object> list)
		{
			this.list = list;
		}

		public IEnumerator GetEnumerator()
		{
			return this.list.GetEnumerator();
		}

		public object Item(object index)
		{
			return this.list[Convert.ToInt32(index) - 1];
		}
	}

	public class Edge : Geo.Edge
	{
		internal Edge(object geometry, double startX, double startY)
		{
			this.Geometry = geometry;
			this.StartVertex = new Vertex(startX, startY);
		}

		public object Geometry { get; private set; }

		public object StartVertex { get; private set; }
	}

	public class Vertex : Geo.Vertex
	{
		internal Vertex(double x, double y)
		{
			this.X = x;
			this.Y = y;
		}

		public double X { get; private set; }

		public double Y { get; private set; }
	}

	// The flat pattern lies in the XY plane: its face's normal is +Z.
	public class Plane : Geo.Plane
	{
		public void GetNormalVector(ref Array NormalVector)
		{
			NormalVector.SetValue(0.0, 0);
			NormalVector.SetValue(0.0, 1);
			NormalVector.SetValue(1.0, 2);
		}
	}

	public class Line : Geo.Line
	{
	}

	public class Arc
	{
	}
}
