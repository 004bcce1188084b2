// Stand-in for the WW.Cad document model (WW.Cad.Model, .Model.Tables, .Model.Objects): the DxfModel with its
// header, entity list, layer/linetype/style/block/viewport tables and layouts.
using System;
using System.Collections.Generic;
using System.Linq;
using WW.Cad.Drawing;
using WW.Cad.Model.Entities;
using WW.Cad.Model.Objects;
using WW.Cad.Model.Tables;
using WW.Math;

namespace WW.Cad.Model
{
	// The numbers are the DXF release numbers. The writer writes Dxf12 as R12 (AC1009) and the others, Current
	// included, as R2000 (AC1015), which every later CAD release reads.
	public enum DxfVersion
	{
		/// <summary>
		/// A new DxfModel starts with layer "0", the ByBlock, ByLayer and Continuous line types,
		/// the Standard text style, and the model layout as the active one. Its tables find records
		/// by name ignoring case, and Draw sends each flattened non-text primitive to the graphics
		/// factory as either a point or a single polyline.
		/// </summary>
		Unknown = 0,
		Dxf12 = 12,
		Dxf13 = 13,
		Dxf15 = 15,
		Current = 15
	}

	public enum MeasurementUnits
	{
		English = 0,
		Metric = 1
	}

	public enum DrawingUnits
	{
		Unitless = 0,
		Inches = 1,
		Millimeters = 4
	}

	public sealed class DimensionStyleOverrides
	{
		public double AlternateUnitScaleFactor = 25.4;
	}

	public sealed class DxfHeader
	{
		public DxfVersion AcadVersion = DxfVersion.Current;
		public string DwgCodePage = "ANSI_1252";
		public MeasurementUnits MeasurementUnits = MeasurementUnits.Metric;
		public DrawingUnits InsUnits = DrawingUnits.Unitless;
		public bool ShowModelSpace = true;
		public DimensionStyleOverrides DimensionStyleOverrides = new DimensionStyleOverrides();
	}

	public class DxfEntityCollection : List<DxfEntity>
	{
	}

	public abstract class DxfTableRecord
	{
		public string Name;
	}

	// A table looked up by record name, ignoring case as CAD programs do.
	public sealed class DxfTableCollection<T> : List<T> where T : DxfTableRecord
	{
		public T this[string name]
		{
			get { return this.Find(r => string.Equals(r.Name, name, StringComparison.OrdinalIgnoreCase)); }
		}

		public bool Contains(string name)
		{
			return this[name] != null;
		}
	}

	public sealed class DxfModel
	{
		public readonly DxfHeader Header = new DxfHeader();
		public readonly DxfEntityCollection Entities = new DxfEntityCollection();
		public readonly DxfTableCollection<DxfLayer> Layers = new DxfTableCollection<DxfLayer>();
		public readonly DxfTableCollection<DxfLineType> LineTypes = new DxfTableCollection<DxfLineType>();
		public readonly DxfTableCollection<DxfTextStyle> TextStyles = new DxfTableCollection<DxfTextStyle>();
		public readonly DxfTableCollection<DxfBlock> Blocks = new DxfTableCollection<DxfBlock>();
		public readonly DxfTableCollection<DxfVPort> VPorts = new DxfTableCollection<DxfVPort>();
		public readonly DxfLayout ModelLayout = new DxfLayout("Model");
		public DxfLayout ActiveLayout;

		public DxfModel() : this(DxfVersion.Current)
		{
		}

		public DxfModel(DxfVersion version)
		{
			this.Header.AcadVersion = version;
			this.Layers.Add(new DxfLayer("0"));
			this.LineTypes.Add(new DxfLineType("ByBlock"));
			this.LineTypes.Add(new DxfLineType("ByLayer"));
			this.LineTypes.Add(new DxfLineType("Continuous"));
			this.TextStyles.Add(new DxfTextStyle("Standard"));
			this.ActiveLayout = this.ModelLayout;
		}

		public int UniqueOleItemCounter()
		{
			return this.Entities.Count(e => e is DxfOle2Frame);
		}

		// Sends every drawable entity, flattened to polylines in the context's transform, to the factory.
		public void Draw(DrawContext.Wireframe context, IWireframeGraphicsFactory factory)
		{
			foreach (Primitive p in Flattener.Flatten(this, context.Config, context.Transform))
			{
				if (p.Text != null)
				{
					continue;
				}
				if (p.IsPoint)
				{
					factory.DrawPoint(p.Entity, context, p.Color, false, context.Transform.TransformTo4D(p.Points[0]));
					continue;
				}
				var polyline = new WW.Math.Geometry.Polyline4D(p.Closed);
				foreach (Point3D q in p.Points)
				{
					polyline.Add(new Vector4D(q.X, q.Y, q.Z, 1.0));
				}
				factory.DrawPolylines(p.Entity, context, p.Color, false, new[] { polyline }, false, context.Config.CorrectColorForBackgroundColor);
			}
		}
	}

	public static class DxfUtil
	{
		// Maps the box corner1..corner2 into to1..to2 with one uniform scale (signs follow each axis, so a
		// target with to1.Y > to2.Y flips Y), placing fromRef on toRef.
		public static Matrix4D GetScaleTransform(Point3D from1, Point3D from2, Point3D fromRef, Point3D to1, Point3D to2, Point3D toRef)
		{
			double dx = from2.X - from1.X;
			double dy = from2.Y - from1.Y;
			double sx = dx == 0.0 ? double.NaN : (to2.X - to1.X) / dx;
			double sy = dy == 0.0 ? double.NaN : (to2.Y - to1.Y) / dy;
			double s;
			if (double.IsNaN(sx) && double.IsNaN(sy))
			{
				s = 1.0;
			}
			else if (double.IsNaN(sx))
			{
				s = System.Math.Abs(sy);
			}
			else if (double.IsNaN(sy))
			{
				s = System.Math.Abs(sx);
			}
			else
			{
				s = System.Math.Min(System.Math.Abs(sx), System.Math.Abs(sy));
			}
			double signX = to2.X - to1.X < 0.0 ? -1.0 : 1.0;
			double signY = to2.Y - to1.Y < 0.0 ? -1.0 : 1.0;
			Matrix4D m = Transformation4D.Scaling(s * signX, s * signY, s);
			m.M03 = toRef.X - s * signX * fromRef.X;
			m.M13 = toRef.Y - s * signY * fromRef.Y;
			m.M23 = toRef.Z - s * fromRef.Z;
			return m;
		}
	}
}

namespace WW.Cad.Model.Tables
{
	[Flags]
	public enum TextGenerationFlags
	{
		None = 0,
		MirroredX = 2,
		MirroredY = 4
	}

	public sealed class DxfLayer : DxfTableRecord
	{
		public Color Color = Color.CreateFromColorIndex(7);
		public DxfLineType LineType;
		public bool Enabled = true;

		public DxfLayer(string name)
		{
			this.Name = name;
		}
	}

	public sealed class DxfLineType : DxfTableRecord
	{
		public DxfLineType(string name)
		{
			this.Name = name;
		}
	}

	public sealed class DxfTextStyle : DxfTableRecord
	{
		public string FontFileName = "txt";
		public double ObliqueAngle;
		private System.Drawing.FontFamily fontFamily;

		public DxfTextStyle(string name)
		{
			this.Name = name;
		}

		// The installed family named like the font file ("arial.ttf" -> Arial), else the sans-serif family.
		public System.Drawing.FontFamily FontFamily
		{
			get
			{
				if (this.fontFamily == null)
				{
					string family = System.IO.Path.GetFileNameWithoutExtension(this.FontFileName ?? "");
					this.fontFamily = System.Drawing.FontFamily.Families.FirstOrDefault(f => string.Equals(f.Name, family, StringComparison.OrdinalIgnoreCase)) ?? System.Drawing.FontFamily.GenericSansSerif;
				}
				return this.fontFamily;
			}
			set { this.fontFamily = value; }
		}
	}

	public sealed class DxfBlock : DxfTableRecord
	{
		public Vector3D BasePoint;
		public readonly DxfEntityCollection Entities = new DxfEntityCollection();

		public DxfBlock(string name)
		{
			this.Name = name;
		}
	}

	public sealed class DxfVPort : DxfTableRecord
	{
		public double Height = 1.0;
		public double AspectRatio = 1.0;
		public Point2D Center;
		public int FastZoomPercent = 100;
		public int CircleZoomPercent = 1000;

		public DxfVPort(string name)
		{
			this.Name = name;
		}
	}
}

namespace WW.Cad.Model.Objects
{
	public sealed class DxfLayout
	{
		public string Name;

		public DxfLayout(string name)
		{
			this.Name = name;
		}
	}
}
