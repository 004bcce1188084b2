/*
 * Groups the settings for one nest: material and thickness as text, rotation and a mirror choice,
 * part spacing, a minimum restock dimension, sheet X and Y dimensions, a NestProblem and an offcut
 * preference. Every member is a plain field with a get/set property; nothing is validated, derived
 * or linked between members. Each value keeps its type's default, such as null for the strings and
 * zero for the doubles, until a caller sets it.
 */
using AtlasManaged;

namespace CadLayerSelection
{
	internal sealed class NestParameters
	{
		private string material;

		private string thickness;

		private double rotation;

		private bool mirror;

		private double partSpacing;

		private double minRestockDim;

		private double sheetXDim;

		private double sheetYDim;

		private NestProblem problem;

		private OffcutPreference offcutPreference;

		public string Material
		{
			get
			{
				return this.material;
			}
			set
			{
				this.material = value;
			}
		}

		public string Thickness
		{
			get
			{
				return this.thickness;
			}
			set
			{
				this.thickness = value;
			}
		}

		public double Rotation
		{
			get
			{
				return this.rotation;
			}
			set
			{
				this.rotation = value;
			}
		}

		public bool Mirror
		{
			get
			{
				return this.mirror;
			}
			set
			{
				this.mirror = value;
			}
		}

		public double PartSpacing
		{
			get
			{
				return this.partSpacing;
			}
			set
			{
				this.partSpacing = value;
			}
		}

		public double MinRestockDim
		{
			get
			{
				return this.minRestockDim;
			}
			set
			{
				this.minRestockDim = value;
			}
		}

		public double SheetXDim
		{
			get
			{
				return this.sheetXDim;
			}
			set
			{
				this.sheetXDim = value;
			}
		}

		public double SheetYDim
		{
			get
			{
				return this.sheetYDim;
			}
			set
			{
				this.sheetYDim = value;
			}
		}

		public NestProblem Problem
		{
			get
			{
				return this.problem;
			}
			set
			{
				this.problem = value;
			}
		}

		public OffcutPreference OffcutPreference
		{
			get
			{
				return this.offcutPreference;
			}
			set
			{
				this.offcutPreference = value;
			}
		}
	}
}
