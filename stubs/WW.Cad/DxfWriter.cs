// Stand-in for WW.Cad.IO.DxfWriter and DwgWriter (WW.Cad library): writes a DxfModel as ASCII DXF, R12 (AC1009)
// for versions up to Dxf12 and R2000 (AC1015, with handles and owners) otherwise; DWG output is refused.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using WW.Cad.Drawing;
using WW.Cad.Model;
using WW.Cad.Model.Entities;
using WW.Cad.Model.Tables;
using WW.Math;

namespace WW.Cad.IO
{
	public sealed class DwgWriter
	{
		/// <summary>
		/// Unlike the WW.Cad DwgWriter, which writes the model to the stream as a DWG file, this
		/// stub ignores both arguments and Write always throws NotSupportedException without
		/// writing anything.
		/// </summary>
		public DwgWriter(Stream stream, DxfModel model)
		{
		}

		public void Write()
		{
			throw new NotSupportedException("DWG is not supported: export the drawing as DXF.");
		}
	}

	public sealed class DxfWriter
	{
		private readonly Stream stream;
		private readonly DxfModel model;
		private readonly bool binary;
		private StringBuilder sb;
		private bool r12;
		private int nextHandle;
		private readonly Dictionary<DxfBlock, string> blockRecords = new Dictionary<DxfBlock, string>();

		public DxfWriter(Stream stream, DxfModel model, bool binary)
		{
			this.stream = stream;
			this.model = model;
			this.binary = binary;
		}

		public void Write()
		{
			// The WW.Cad DxfWriter can write binary DXF; this stub throws NotSupportedException
			// when binary is true, before any byte reaches the stream.
			if (this.binary)
			{
				throw new NotSupportedException("Binary DXF is not supported; write ASCII DXF.");
			}
			DxfVersion version = this.model.Header.AcadVersion;
			// The WW.Cad writer writes the DXF version set in the header, but this stub writes
			// only two. Dxf12 and lower give R12 (AC1009). Every other value, Unknown included,
			// gives R2000 (AC1015).
			this.r12 = version != DxfVersion.Unknown && (int)version <= 12;
			this.nextHandle = 0x20;
			List<DxfBlock> blocks = this.CollectBlocks();
			List<DxfEntity> all = this.model.Entities.Concat(blocks.SelectMany(b => b.Entities)).ToList();
			this.AddMissingTableRecords(all);

			this.sb = new StringBuilder();
			this.WriteTables(blocks);
			this.Pair(0, "SECTION");
			this.Pair(2, "BLOCKS");
			if (!this.r12)
			{
				this.WriteBlock(new DxfBlock("*Model_Space"), this.blockRecords.First(kv => kv.Key.Name == "*Model_Space").Value);
				this.WriteBlock(new DxfBlock("*Paper_Space"), this.blockRecords.First(kv => kv.Key.Name == "*Paper_Space").Value);
			}
			foreach (DxfBlock block in blocks)
			{
				this.WriteBlock(block, this.r12 ? null : this.blockRecords[block]);
			}
			this.Pair(0, "ENDSEC");
			this.Pair(0, "SECTION");
			this.Pair(2, "ENTITIES");
			string modelSpace = this.r12 ? null : this.blockRecords.First(kv => kv.Key.Name == "*Model_Space").Value;
			foreach (DxfEntity e in this.model.Entities)
			{
				this.WriteEntity(e, modelSpace);
			}
			this.Pair(0, "ENDSEC");
			if (!this.r12)
			{
				this.Pair(0, "SECTION");
				this.Pair(2, "OBJECTS");
				this.Pair(0, "DICTIONARY");
				this.Pair(5, "C");
				this.Pair(330, "0");
				this.Pair(100, "AcDbDictionary");
				this.Pair(281, "1");
				this.Pair(3, "ACAD_GROUP");
				this.Pair(350, "D");
				this.Pair(0, "DICTIONARY");
				this.Pair(5, "D");
				this.Pair(330, "C");
				this.Pair(100, "AcDbDictionary");
				this.Pair(281, "1");
				this.Pair(0, "ENDSEC");
			}
			this.Pair(0, "EOF");
			string body = this.sb.ToString();

			this.sb = new StringBuilder();
			this.WriteHeader();
			this.sb.Append(body);
			byte[] bytes = Encoding.ASCII.GetBytes(this.sb.ToString());
			this.stream.Write(bytes, 0, bytes.Length);
			this.stream.Flush();
		}

		private List<DxfBlock> CollectBlocks()
		{
			List<DxfBlock> blocks = new List<DxfBlock>();
			Action<IEnumerable<DxfEntity>> visit = null;
			visit = entities =>
			{
				foreach (DxfInsert insert in entities.OfType<DxfInsert>())
				{
					if (insert.Block != null && !blocks.Contains(insert.Block))
					{
						blocks.Add(insert.Block);
						visit(insert.Block.Entities);
					}
				}
			};
			foreach (DxfBlock block in this.model.Blocks.Where(b => !b.Name.StartsWith("*", StringComparison.Ordinal)))
			{
				if (!blocks.Contains(block))
				{
					blocks.Add(block);
					visit(block.Entities);
				}
			}
			visit(this.model.Entities);
			return blocks;
		}

		private void AddMissingTableRecords(List<DxfEntity> entities)
		{
			foreach (DxfEntity e in entities)
			{
				if (e.Layer != null && !this.model.Layers.Contains(e.Layer.Name))
				{
					this.model.Layers.Add(e.Layer);
				}
				if (e.LineType != null && !this.model.LineTypes.Contains(e.LineType.Name))
				{
					this.model.LineTypes.Add(e.LineType);
				}
				DxfTextStyle style = e is DxfText ? ((DxfText)e).Style : e is DxfMText ? ((DxfMText)e).Style : null;
				if (style != null && !this.model.TextStyles.Contains(style.Name))
				{
					this.model.TextStyles.Add(style);
				}
			}
			foreach (DxfLayer layer in this.model.Layers.ToList())
			{
				if (layer.LineType != null && !this.model.LineTypes.Contains(layer.LineType.Name))
				{
					this.model.LineTypes.Add(layer.LineType);
				}
			}
		}

		private void WriteHeader()
		{
			this.Pair(0, "SECTION");
			this.Pair(2, "HEADER");
			this.Pair(9, "$ACADVER");
			this.Pair(1, this.r12 ? "AC1009" : "AC1015");
			this.Pair(9, "$DWGCODEPAGE");
			this.Pair(3, "ANSI_1252");
			this.Pair(9, "$INSBASE");
			this.Point(10, new Point3D());
			BoundsCalculator calculator = new BoundsCalculator();
			calculator.GetBounds(this.model);
			this.Pair(9, "$EXTMIN");
			this.Point(10, calculator.Bounds.Corner1);
			this.Pair(9, "$EXTMAX");
			this.Point(10, calculator.Bounds.Corner2);
			if (!this.r12)
			{
				this.Pair(9, "$MEASUREMENT");
				this.Pair(70, ((int)this.model.Header.MeasurementUnits).ToString(CultureInfo.InvariantCulture));
				this.Pair(9, "$INSUNITS");
				this.Pair(70, ((int)this.model.Header.InsUnits).ToString(CultureInfo.InvariantCulture));
				this.Pair(9, "$HANDSEED");
				this.Pair(5, this.nextHandle.ToString("X"));
			}
			this.Pair(0, "ENDSEC");
			if (!this.r12)
			{
				this.Pair(0, "SECTION");
				this.Pair(2, "CLASSES");
				this.Pair(0, "ENDSEC");
			}
		}

		private string BeginTable(string name, int count)
		{
			this.Pair(0, "TABLE");
			this.Pair(2, name);
			string handle = null;
			if (!this.r12)
			{
				handle = this.Handle();
				this.Pair(5, handle);
				this.Pair(330, "0");
				this.Pair(100, "AcDbSymbolTable");
			}
			this.Pair(70, count.ToString(CultureInfo.InvariantCulture));
			return handle;
		}

		private void BeginRecord(string type, string table, string subclass, string name)
		{
			this.Pair(0, type);
			if (!this.r12)
			{
				this.Pair(type == "DIMSTYLE" ? 105 : 5, this.Handle());
				this.Pair(330, table);
				this.Pair(100, "AcDbSymbolTableRecord");
				this.Pair(100, subclass);
			}
			this.Pair(2, name);
			this.Pair(70, "0");
		}

		private void WriteTables(List<DxfBlock> blocks)
		{
			this.Pair(0, "SECTION");
			this.Pair(2, "TABLES");

			List<DxfVPort> vports = this.model.VPorts.Count > 0 ? this.model.VPorts.ToList() : new List<DxfVPort> { new DxfVPort("*Active") };
			string table = this.BeginTable("VPORT", vports.Count);
			foreach (DxfVPort v in vports)
			{
				this.BeginRecord("VPORT", table, "AcDbViewportTableRecord", v.Name);
				this.Pair(10, "0.0");
				this.Pair(20, "0.0");
				this.Pair(11, "1.0");
				this.Pair(21, "1.0");
				this.Pair(12, DxfWriter.Num(v.Center.X));
				this.Pair(22, DxfWriter.Num(v.Center.Y));
				this.Pair(40, DxfWriter.Num(v.Height));
				this.Pair(41, DxfWriter.Num(v.AspectRatio));
				this.Pair(42, "50.0");
				this.Pair(72, v.CircleZoomPercent.ToString(CultureInfo.InvariantCulture));
				this.Pair(73, "1");
			}
			this.Pair(0, "ENDTAB");

			List<DxfLineType> lineTypes = this.model.LineTypes.Where(l => !this.r12 || (!l.Name.Equals("ByLayer", StringComparison.OrdinalIgnoreCase) && !l.Name.Equals("ByBlock", StringComparison.OrdinalIgnoreCase))).ToList();
			table = this.BeginTable("LTYPE", lineTypes.Count);
			foreach (DxfLineType l in lineTypes)
			{
				this.BeginRecord("LTYPE", table, "AcDbLinetypeTableRecord", l.Name);
				this.Pair(3, "");
				this.Pair(72, "65");
				this.Pair(73, "0");
				this.Pair(40, "0.0");
			}
			this.Pair(0, "ENDTAB");

			table = this.BeginTable("LAYER", this.model.Layers.Count);
			foreach (DxfLayer layer in this.model.Layers)
			{
				this.BeginRecord("LAYER", table, "AcDbLayerTableRecord", layer.Name);
				this.Pair(62, ((layer.Enabled ? 1 : -1) * layer.Color.ColorIndex).ToString(CultureInfo.InvariantCulture));
				if (!this.r12 && !layer.Color.IsIndexed)
				{
					this.Pair(420, layer.Color.Rgb.ToString(CultureInfo.InvariantCulture));
				}
				this.Pair(6, layer.LineType != null ? layer.LineType.Name : "Continuous");
			}
			this.Pair(0, "ENDTAB");

			table = this.BeginTable("STYLE", this.model.TextStyles.Count);
			foreach (DxfTextStyle style in this.model.TextStyles)
			{
				this.BeginRecord("STYLE", table, "AcDbTextStyleTableRecord", style.Name);
				this.Pair(40, "0.0");
				this.Pair(41, "1.0");
				this.Pair(50, DxfWriter.Num(style.ObliqueAngle * 180.0 / System.Math.PI));
				this.Pair(71, "0");
				this.Pair(42, "2.5");
				this.Pair(3, style.FontFileName ?? "txt");
				this.Pair(4, "");
			}
			this.Pair(0, "ENDTAB");

			this.BeginTable("VIEW", 0);
			this.Pair(0, "ENDTAB");
			this.BeginTable("UCS", 0);
			this.Pair(0, "ENDTAB");
			table = this.BeginTable("APPID", 1);
			this.BeginRecord("APPID", table, "AcDbRegAppTableRecord", "ACAD");
			this.Pair(0, "ENDTAB");
			table = this.BeginTable("DIMSTYLE", 1);
			if (!this.r12)
			{
				this.Pair(100, "AcDbDimStyleTable");
			}
			this.BeginRecord("DIMSTYLE", table, "AcDbDimStyleTableRecord", "Standard");
			this.Pair(0, "ENDTAB");

			if (!this.r12)
			{
				List<DxfBlock> records = new List<DxfBlock> { new DxfBlock("*Model_Space"), new DxfBlock("*Paper_Space") };
				records.AddRange(blocks);
				table = this.BeginTable("BLOCK_RECORD", records.Count);
				foreach (DxfBlock block in records)
				{
					this.Pair(0, "BLOCK_RECORD");
					string handle = this.Handle();
					this.blockRecords[block] = handle;
					this.Pair(5, handle);
					this.Pair(330, table);
					this.Pair(100, "AcDbSymbolTableRecord");
					this.Pair(100, "AcDbBlockTableRecord");
					this.Pair(2, block.Name);
				}
				this.Pair(0, "ENDTAB");
			}
			this.Pair(0, "ENDSEC");
		}

		private void WriteBlock(DxfBlock block, string record)
		{
			this.Pair(0, "BLOCK");
			if (!this.r12)
			{
				this.Pair(5, this.Handle());
				this.Pair(330, record);
				this.Pair(100, "AcDbEntity");
				if (block.Name == "*Paper_Space")
				{
					this.Pair(67, "1");
				}
			}
			this.Pair(8, "0");
			if (!this.r12)
			{
				this.Pair(100, "AcDbBlockBegin");
			}
			this.Pair(2, block.Name);
			this.Pair(70, "0");
			this.Point(10, new Point3D(block.BasePoint));
			this.Pair(3, block.Name);
			if (!this.r12)
			{
				this.Pair(1, "");
			}
			foreach (DxfEntity e in block.Entities)
			{
				this.WriteEntity(e, record);
			}
			this.Pair(0, "ENDBLK");
			if (!this.r12)
			{
				this.Pair(5, this.Handle());
				this.Pair(330, record);
				this.Pair(100, "AcDbEntity");
			}
			this.Pair(8, "0");
			if (!this.r12)
			{
				this.Pair(100, "AcDbBlockEnd");
			}
		}

		// Writes the common entity pairs; returns the entity's handle (null for R12).
		private string Begin(string type, DxfEntity e, string owner, string subclass)
		{
			this.Pair(0, type);
			string handle = null;
			if (!this.r12)
			{
				handle = this.Handle();
				this.Pair(5, handle);
				this.Pair(330, owner);
				this.Pair(100, "AcDbEntity");
			}
			this.Pair(8, e.Layer != null ? e.Layer.Name : "0");
			if (e.LineType != null && !e.LineType.Name.Equals("ByLayer", StringComparison.OrdinalIgnoreCase))
			{
				this.Pair(6, e.LineType.Name);
			}
			switch (e.Color.ColorType)
			{
				case ColorType.ByBlock:
					this.Pair(62, "0");
					break;
				case ColorType.ByColorIndex:
					this.Pair(62, e.Color.ColorIndex.ToString(CultureInfo.InvariantCulture));
					break;
				case ColorType.ByColor:
					this.Pair(62, e.Color.ColorIndex.ToString(CultureInfo.InvariantCulture));
					if (!this.r12)
					{
						this.Pair(420, e.Color.Rgb.ToString(CultureInfo.InvariantCulture));
					}
					break;
			}
			if (!e.Visible)
			{
				this.Pair(60, "1");
			}
			if (!this.r12 && subclass != null)
			{
				this.Pair(100, subclass);
			}
			return handle;
		}

		/// <summary>
		/// Entity types not matched by any branch below, such as hatches or dimensions, are
		/// silently left out of the file, whereas the WW.Cad writer writes them.
		/// </summary>
		private void WriteEntity(DxfEntity e, string owner)
		{
			if (e is DxfLine)
			{
				DxfLine line = (DxfLine)e;
				this.Begin("LINE", e, owner, "AcDbLine");
				this.Point(10, line.Start);
				this.Point(11, line.End);
			}
			else if (e is DxfPoint)
			{
				this.Begin("POINT", e, owner, "AcDbPoint");
				this.Point(10, ((DxfPoint)e).Position);
			}
			else if (e is DxfCircle)
			{
				DxfCircle circle = (DxfCircle)e;
				this.Begin("CIRCLE", e, owner, "AcDbCircle");
				this.Point(10, circle.Center);
				this.Pair(40, DxfWriter.Num(circle.Radius));
				this.Extrusion(circle.ZAxis);
			}
			else if (e is DxfArc)
			{
				DxfArc arc = (DxfArc)e;
				this.Begin("ARC", e, owner, "AcDbCircle");
				this.Point(10, arc.Center);
				this.Pair(40, DxfWriter.Num(arc.Radius));
				this.Extrusion(arc.ZAxis);
				if (!this.r12)
				{
					this.Pair(100, "AcDbArc");
				}
				this.Pair(50, DxfWriter.Num(arc.StartAngle * 180.0 / System.Math.PI));
				this.Pair(51, DxfWriter.Num(arc.EndAngle * 180.0 / System.Math.PI));
			}
			else if (e is DxfLwPolyline)
			{
				DxfLwPolyline lw = (DxfLwPolyline)e;
				if (this.r12)
				{
					this.WritePolyline(e, owner, lw.Closed ? 1 : 0, 0, lw.Elevation, lw.ZAxis, lw.Vertices.Select(v => new Point3D(v.Position, lw.Elevation)).ToList(), lw.Vertices.Select(v => v.Bulge).ToList(), null);
					return;
				}
				this.Begin("LWPOLYLINE", e, owner, "AcDbPolyline");
				this.Pair(90, lw.Vertices.Count.ToString(CultureInfo.InvariantCulture));
				this.Pair(70, lw.Closed ? "1" : "0");
				if (lw.Elevation != 0.0)
				{
					this.Pair(38, DxfWriter.Num(lw.Elevation));
				}
				foreach (DxfLwPolyline.Vertex v in lw.Vertices)
				{
					this.Pair(10, DxfWriter.Num(v.Position.X));
					this.Pair(20, DxfWriter.Num(v.Position.Y));
					if (v.Bulge != 0.0)
					{
						this.Pair(42, DxfWriter.Num(v.Bulge));
					}
				}
				this.Extrusion(lw.ZAxis);
			}
			else if (e is DxfPolyline2D)
			{
				DxfPolyline2D pl = (DxfPolyline2D)e;
				this.WritePolyline(e, owner, pl.Closed ? 1 : 0, 0, pl.Elevation, pl.ZAxis, pl.Vertices.Select(v => new Point3D(v.X, v.Y, pl.Elevation)).ToList(), pl.Vertices.Select(v => v.Bulge).ToList(), null);
			}
			else if (e is DxfPolyline2DSpline)
			{
				DxfPolyline2DSpline sp = (DxfPolyline2DSpline)e;
				int flags = 4 | (sp.Closed ? 1 : 0) | (sp is DxfPolyline3DSpline ? 8 : 0);
				List<Point3D> points = sp.ApproximationPoints.Concat(sp.ControlPoints).Select(v => new Point3D(v.X, v.Y, sp.Elevation)).ToList();
				List<int> vertexFlags = sp.ApproximationPoints.Select(v => 8).Concat(sp.ControlPoints.Select(v => 16)).Select(f => f | ((flags & 8) != 0 ? 32 : 0)).ToList();
				this.WritePolyline(e, owner, flags, (int)sp.SplineType, sp.Elevation, sp.ZAxis, points, null, vertexFlags);
			}
			else if (e is DxfPolyline3D)
			{
				DxfPolyline3D pl = (DxfPolyline3D)e;
				this.WritePolyline(e, owner, 8 | (pl.Closed ? 1 : 0), 0, 0.0, new Vector3D(0.0, 0.0, 1.0), pl.Vertices.Select(v => new Point3D(v.X, v.Y, v.Z)).ToList(), null, pl.Vertices.Select(v => 32).ToList());
			}
			else if (e is DxfEllipse && !this.r12)
			{
				DxfEllipse el = (DxfEllipse)e;
				this.Begin("ELLIPSE", e, owner, "AcDbEllipse");
				this.Point(10, el.Center);
				this.Point(11, new Point3D(el.MajorAxisEndPoint));
				this.Extrusion(el.ZAxis);
				this.Pair(40, DxfWriter.Num(el.MinorToMajorRatio));
				this.Pair(41, DxfWriter.Num(el.StartParameter));
				this.Pair(42, DxfWriter.Num(el.EndParameter));
			}
			else if (e is DxfSpline && !this.r12)
			{
				DxfSpline s = (DxfSpline)e;
				bool rational = s.Weights.Count == s.ControlPoints.Count && s.Weights.Any(w => w != 1.0);
				this.Begin("SPLINE", e, owner, "AcDbSpline");
				this.Pair(70, ((s.Closed ? 1 : 0) | (rational ? 4 : 0) | 8).ToString(CultureInfo.InvariantCulture));
				this.Pair(71, s.Degree.ToString(CultureInfo.InvariantCulture));
				this.Pair(72, s.Knots.Count.ToString(CultureInfo.InvariantCulture));
				this.Pair(73, s.ControlPoints.Count.ToString(CultureInfo.InvariantCulture));
				this.Pair(74, s.FitPoints.Count.ToString(CultureInfo.InvariantCulture));
				s.Knots.ForEach(k => this.Pair(40, DxfWriter.Num(k)));
				if (rational)
				{
					s.Weights.ForEach(w => this.Pair(41, DxfWriter.Num(w)));
				}
				s.ControlPoints.ForEach(p => this.Point(10, p));
				s.FitPoints.ForEach(p => this.Point(11, p));
			}
			else if (e is DxfText)
			{
				DxfText t = (DxfText)e;
				this.WriteText(e, owner, t.Text, t.AlignmentPoint1, t.AlignmentPoint2, t.Height, t.Rotation, t.WidthFactor, t.ObliqueAngle, t.Style, (int)t.GenerationFlags, (int)t.HorizontalAlignment, (int)t.VerticalAlignment, t.ZAxis);
			}
			else if (e is DxfMText && !this.r12)
			{
				DxfMText t = (DxfMText)e;
				this.Begin("MTEXT", e, owner, "AcDbMText");
				this.Point(10, t.InsertionPoint);
				this.Pair(40, DxfWriter.Num(t.Height));
				this.Pair(41, DxfWriter.Num(t.ReferenceRectangleWidth));
				this.Pair(71, ((int)t.AttachmentPoint).ToString(CultureInfo.InvariantCulture));
				this.Pair(72, ((int)t.DrawingDirection).ToString(CultureInfo.InvariantCulture));
				string text = t.Text ?? "";
				for (; text.Length > 250; text = text.Substring(250))
				{
					this.Pair(3, text.Substring(0, 250));
				}
				this.Pair(1, text);
				this.Pair(7, t.Style != null ? t.Style.Name : "Standard");
				this.Extrusion(t.ZAxis);
				this.Point(11, new Point3D(t.XAxis));
				this.Pair(44, DxfWriter.Num(t.LineSpacingFactor));
				this.Pair(73, ((int)t.LineSpacingStyle).ToString(CultureInfo.InvariantCulture));
			}
			else if (e is DxfInsert)
			{
				DxfInsert insert = (DxfInsert)e;
				if (insert.Block == null)
				{
					return;
				}
				this.Begin("INSERT", e, owner, "AcDbBlockReference");
				this.Pair(2, insert.Block.Name);
				this.Point(10, insert.InsertionPoint);
				this.Pair(41, DxfWriter.Num(insert.ScaleFactor.X));
				this.Pair(42, DxfWriter.Num(insert.ScaleFactor.Y));
				this.Pair(43, DxfWriter.Num(insert.ScaleFactor.Z));
				this.Pair(50, DxfWriter.Num(insert.Rotation * 180.0 / System.Math.PI));
				this.Extrusion(insert.ZAxis);
			}
			else if (this.r12 && (e is DxfEllipse || e is DxfSpline || e is DxfMText))
			{
				// R12 has no such entities: they are written flattened, as 3D polylines and TEXT lines.
				DxfModel single = new DxfModel();
				single.Entities.Add(e);
				foreach (Primitive p in Flattener.Flatten(single, new GraphicsConfig(), Matrix4D.Identity))
				{
					if (p.Text != null)
					{
						this.WriteText(e, owner, p.Text, p.Points[0], null, p.Height, p.Rotation, 1.0, 0.0, ((DxfMText)e).Style, 0, 0, 0, new Vector3D(0.0, 0.0, 1.0));
					}
					else
					{
						this.WritePolyline(e, owner, 8 | (p.Closed ? 1 : 0), 0, 0.0, new Vector3D(0.0, 0.0, 1.0), p.Points, null, p.Points.Select(q => 32).ToList());
					}
				}
			}
		}

		private void WriteText(DxfEntity e, string owner, string text, Point3D p1, Point3D? p2, double height, double rotation, double widthFactor, double oblique, DxfTextStyle style, int generation, int horizontal, int vertical, Vector3D zAxis)
		{
			this.Begin("TEXT", e, owner, "AcDbText");
			this.Point(10, p1);
			this.Pair(40, DxfWriter.Num(height));
			this.Pair(1, (text ?? "").Replace("\r", "").Replace("\n", " "));
			this.Pair(50, DxfWriter.Num(rotation * 180.0 / System.Math.PI));
			this.Pair(41, DxfWriter.Num(widthFactor));
			this.Pair(51, DxfWriter.Num(oblique * 180.0 / System.Math.PI));
			this.Pair(7, style != null ? style.Name : "Standard");
			this.Pair(71, generation.ToString(CultureInfo.InvariantCulture));
			this.Pair(72, horizontal.ToString(CultureInfo.InvariantCulture));
			if (p2 != null || horizontal != 0 || vertical != 0)
			{
				this.Point(11, p2 ?? p1);
			}
			this.Extrusion(zAxis);
			if (!this.r12)
			{
				this.Pair(100, "AcDbText");
			}
			this.Pair(73, vertical.ToString(CultureInfo.InvariantCulture));
		}

		private void WritePolyline(DxfEntity e, string owner, int flags, int smooth, double elevation, Vector3D zAxis, List<Point3D> points, List<double> bulges, List<int> vertexFlags)
		{
			bool is3D = (flags & 8) != 0;
			string handle = this.Begin("POLYLINE", e, owner, is3D ? "AcDb3dPolyline" : "AcDb2dPolyline");
			this.Pair(66, "1");
			this.Point(10, new Point3D(0.0, 0.0, elevation));
			this.Pair(70, flags.ToString(CultureInfo.InvariantCulture));
			if (smooth != 0)
			{
				this.Pair(75, smooth.ToString(CultureInfo.InvariantCulture));
			}
			this.Extrusion(zAxis);
			for (int i = 0; i < points.Count; i++)
			{
				this.Begin("VERTEX", e, handle, "AcDbVertex");
				if (!this.r12)
				{
					this.Pair(100, is3D ? "AcDb3dPolylineVertex" : "AcDb2dVertex");
				}
				this.Point(10, points[i]);
				if (bulges != null && bulges[i] != 0.0)
				{
					this.Pair(42, DxfWriter.Num(bulges[i]));
				}
				this.Pair(70, (vertexFlags != null ? vertexFlags[i] : 0).ToString(CultureInfo.InvariantCulture));
			}
			this.Begin("SEQEND", e, handle, null);
		}

		private void Extrusion(Vector3D z)
		{
			if (z.X != 0.0 || z.Y != 0.0 || z.Z != 1.0)
			{
				this.Point(210, new Point3D(z));
			}
		}

		private void Point(int code, Point3D p)
		{
			this.Pair(code, DxfWriter.Num(p.X));
			this.Pair(code + 10, DxfWriter.Num(p.Y));
			this.Pair(code + 20, DxfWriter.Num(p.Z));
		}

		private void Pair(int code, string value)
		{
			this.sb.Append(code.ToString(CultureInfo.InvariantCulture).PadLeft(3)).Append("\r\n").Append(DxfWriter.Escape(value)).Append("\r\n");
		}

		private string Handle()
		{
			return (this.nextHandle++).ToString("X");
		}

		private static string Num(double v)
		{
			return v.ToString("0.0###############", CultureInfo.InvariantCulture);
		}

		// The file is plain ASCII: other characters (in texts and names) are written as \U+XXXX escapes.
		private static string Escape(string s)
		{
			StringBuilder result = new StringBuilder(s.Length);
			foreach (char c in s)
			{
				if (c < 128)
				{
					result.Append(c);
				}
				else
				{
					result.Append("\\U+").Append(((int)c).ToString("X4"));
				}
			}
			return result.ToString();
		}
	}
}
