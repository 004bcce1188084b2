/*
 * Holds the state every geometry shape shares: a pointer to the unmanaged atlas geometry, quoting
 * quantities, nesting limits on angles and mirroring, placement, colours, name and DXF layer.
 * Shape-specific work is left abstract for subclasses: XML load and save, drawing paths,
 * sub-geometry, transforms and cloning. CopyPropertiesTo carries the shared settings from one
 * instance to another, such as onto a clone. Binary serialization skips every field marked
 * [NonSerialized], and those fields come back with type defaults rather than the constructor's
 * values.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml;
using System.Xml.Serialization;
using UnitsHelper;
using System.Drawing;


namespace AtlasManaged
{
	[Serializable()]
	public abstract partial class ManagedGeometry : System.IDisposable
	{
		#region Xml IO

		/// <summary>
		/// Never serialized, so after binary deserialization it is null and GetGeometry throws
		/// until it is set again.
		/// </summary>
		[NonSerialized]
		protected unsafe atlas.Geometry* m_pMember;//pointer to unmanaged c++ geometry built by factory

		public abstract void Load(System.Xml.XmlNode XmlNode);
		public abstract void Save(System.Xml.XmlDocument doc); 
		public abstract int GetGeomID();
		public abstract string GetACDName();
		#endregion




		#region Member Variables

		/// <summary>
		/// m_bIsFilled, m_bIsFillerPart, m_Colour, m_LineColour and m_DxfLayerName are the only
		/// fields here without [NonSerialized], so they alone survive binary serialization.
		/// </summary>
		bool m_bIsFilled;

		[NonSerialized]
		protected int m_Quantity;			//for quoting
		[NonSerialized]
		protected int m_FillerQuantity;		//for quoting
		[NonSerialized]
		protected bool m_bAllowMirror;				//for nesting
		[NonSerialized]
		protected bool m_bFixedAngle;				//for nesting
		[NonSerialized]
		protected double m_AvailableAngles;		//degrees
		[NonSerialized]
		protected System.Collections.Generic.List<double> m_AngleList;				//degrees
		[NonSerialized]
		protected double m_TiltAngle;			//degrees
		[NonSerialized]
		protected bool m_bPlaced;
		bool m_bIsFillerPart;
		[NonSerialized]
		protected int m_SheetID;			//the nesting sheet that the geometry is nested on
		[NonSerialized]
		protected int m_Priority;				//0 is high
		private System.Drawing.Color m_Colour;
		[NonSerialized]
		protected System.Drawing.Bitmap m_Bitmap;
		private System.Drawing.Color m_LineColour;
		[NonSerialized]
		protected string m_GeomName;
		string m_DxfLayerName;

		#endregion

		/// <summary>
		/// New shapes start with quantity 1, priority 2 on a scale where 0 is highest, unplaced,
		/// with sheet ID -1 and the colour scheme's part fill and outline colours.
		/// </summary>
		protected ManagedGeometry()
		{
			m_Quantity = 1;
			m_FillerQuantity = 0;
		    m_AvailableAngles = 0;
		    m_AngleList = null;
		    m_bAllowMirror = false;
		    m_bFixedAngle = false;
		    m_TiltAngle = 0;
			m_Priority = 2;
			m_bPlaced= false;
		    m_SheetID = -1;
			Colour = ColourScheme.ColourScheme.GSPart;
			m_LineColour = ColourScheme.ColourScheme.GSPartOutline;
			m_DxfLayerName = String.Empty;
		    m_bIsFilled = false;
		    m_Bitmap = null;
		}

		public virtual System.Xml.Schema.XmlSchema GetSchema()
		{
			return null;
		}

		public System.Drawing.Color ColorFromString(string colorStr)
		{
			// FromHtml accepts #RRGGBB hex or a colour name. Rebuilding the colour through
			// FromArgb drops the named-colour identity, so "Red" yields a value equal to
			// Color.FromArgb(255, 255, 0, 0) rather than to Color.Red.
			System.Drawing.Color col = System.Drawing.ColorTranslator.FromHtml(colorStr);
			return Color.FromArgb(col.A, col.R, col.G, col.B);
		}

		/// <summary>
		/// Read-only in effect: the getter formats Area through UnitSystem, and any value assigned
		/// is discarded.
		/// </summary>
		public String AreaString 
		{
			get
			{
				return UnitSystem.ConvertAreaInMM2ToUnitStr(Area);
			}
			set
			{
			}
		}

		public int Quantity 
		{
			get
			{
				return m_Quantity;
			}
			set
			{
				m_Quantity = value;
			}
		}

		public int FillerQuantity 
		{
			get
			{
				return m_FillerQuantity;
			}
			set
			{
				m_FillerQuantity = value;
			}
		}

		public bool Placed
		{
			get
			{
				return m_bPlaced;
			}
			set
			{
				m_bPlaced = value;
			}
		}
		public int SheetID
		{
			get{return m_SheetID;}
			set{m_SheetID = value;}
		}

		/// <summary>
		/// Converts Width and Height separately with UnitSystem and joins them as "&lt;width&gt; x
		/// &lt;height&gt;"; setting it does nothing.
		/// </summary>
		public String DimensionsString 
		{
			get
			{
				return UnitSystem.MMValToUnitValStr(Width) + " x " + UnitSystem.MMValToUnitValStr(Height);
			}
			set
			{
			}
		}

		public double AvailableAngles 
		{
			get
			{
				return m_AvailableAngles;
			}
			set
			{
				m_AvailableAngles = value;
			}
		}

		/// <summary>
		/// Returns and stores the list itself, not a copy, so a caller that changes the list
		/// changes this shape's angles.
		/// </summary>
		public System.Collections.Generic.List<double> AngleList 
		{
			get
			{
				return m_AngleList;
			}
			set
			{
				m_AngleList = value;
			}
		}

		public double TiltAngle 
		{
			get
			{
				return m_TiltAngle;
			}
			set
			{
				m_TiltAngle = value;
			}
		}

		public bool Mirror 
		{
			get
			{
				return m_bAllowMirror;
			}
			set
			{
				m_bAllowMirror = value;
			}
		}

		public bool Filled 
		{
			get
			{
				return m_bIsFilled;
			}
			set
			{
				m_bIsFilled = value;
			}
		}

		public bool FillerPart 
		{
			get
			{
				return m_bIsFillerPart;
			}
			set
			{
				m_bIsFillerPart = value;
			}
		}
		public bool FixedAngle
		{
			get
			{
				return m_bFixedAngle;
			}
			set
			{
				m_bFixedAngle = value;
			}
		}
		public int Priority
		{
			get
			{
				return m_Priority;
			}
			set
			{
				m_Priority = value;
			}
		}
		public Color Colour
		{
			get
			{
				return m_Colour;
			}
			set
			{
				m_Colour = value;
			}
		}
		public Color LineColour
		{
			get
			{
				return m_LineColour;
			}
			set
			{
				m_LineColour = value;
			}
		}
		public String Name
		{
			get
			{
				return m_GeomName;
			}
			set
			{
				m_GeomName = value;
			}
		}
		public String DxfLayerName
		{
			get
			{
				return m_DxfLayerName;
			}
			set
			{
				m_DxfLayerName = value;
			}
		}

		public Bitmap Preview
		{
			get
			{
				return m_Bitmap;
			}
			set
			{
				m_Bitmap = value;
			}
		}

		/// <summary>
		/// Throws ApplicationException instead of returning null, so callers can use the pointer
		/// without checking it.
		/// </summary>
		public unsafe atlas.Geometry* GetGeometry()
		{
			if(m_pMember == null)
				throw new ApplicationException("null m_pMember on GetGeometry");
			return m_pMember;
		}

		public virtual void SetStart(Point point)
		{
		}
		public virtual void SetEnd(Point point)
		{
		}

		public abstract System.Drawing.Drawing2D.GraphicsPath GetGraphicsPath();

		public abstract System.Collections.Generic.List<ManagedGeometry> GetSubGeometry();

		public bool PointInside(Point point)
		{
			return this.PointInside(point.X, point.Y);
		}

		public abstract void Reverse();

		public abstract void Translate(double x, double y);
		
		public abstract void Rotate(double x, double y, double angle);
		
		public abstract void Flip(double x, double y, double mirrorAngleInRadians);
		
		public abstract void Scale(double factor);

		public abstract void ApplyOverUnderCuts(double amount);
		
		public abstract ManagedGeometry Clone();

		/// <summary>
		/// Placement flag, sheet ID, preview bitmap and the unmanaged pointer are not copied, so
		/// newMG keeps its own values for them.
		/// </summary>
		public void CopyPropertiesTo(ManagedGeometry newMG)
		{
			newMG.m_AvailableAngles = this.m_AvailableAngles;
			// A null source list leaves newMG's list untouched. Otherwise newMG gets a fresh list
			// holding the same angles, so later edits to either list do not affect the other.
			if (m_AngleList != null)
			{
				newMG.m_AngleList = new System.Collections.Generic.List<double>();
				for (int i = 0; i < this.m_AngleList.Count; ++i)
					newMG.m_AngleList.Add(this.m_AngleList[i]);
			}
			newMG.m_TiltAngle = this.m_TiltAngle;
			newMG.m_Quantity = this.m_Quantity;
			newMG.m_FillerQuantity = this.m_FillerQuantity;
			newMG.Priority = this.Priority;
			newMG.m_bIsFillerPart = this.m_bIsFillerPart;
			newMG.m_Colour = this.m_Colour;
			newMG.m_bIsFilled = this.m_bIsFilled;	
			newMG.m_LineColour = this.m_LineColour;
			newMG.m_DxfLayerName = this.m_DxfLayerName;
			newMG.m_bAllowMirror = this.m_bAllowMirror;
			newMG.m_bFixedAngle = this.m_bFixedAngle;
			newMG.m_GeomName = this.m_GeomName;
		}
		#region IDisposable Members

		/// <summary>
		/// Does nothing here; subclasses can override it to release their own resources. Dispose
		/// calls it with true and then suppresses finalization.
		/// </summary>
		protected virtual void Dispose (bool disposing)
		{
		}
		public void Dispose ()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		#endregion
	}
}
