/*
 * Describes one nestable part and the geometry it is nested with, and raises PropertyChanged so
 * bound views follow each change. Width, length and cut distances are kept in millimetres and
 * converted through UnitsHelper.UnitSystem in every getter and setter. Name, Quantity, Angle and
 * Mirror setters push their value into the geometry's NestGeometry. UpdateDimensions recomputes
 * area, cut lengths, hole area and entry points from that geometry, and for parts that are not
 * shapes it first replaces the geometry with a plain rectangle of the stored length and width.
 * Initialise, RefreshFromGeometry and SetScale read size back with geometry Height as width and
 * geometry Width as length.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Xml.Serialization;
using App.Editing;
using App.Grid;
using App.PartExport;
using CnsPartRotation;

namespace AtlasManaged
{
	public sealed class Part : INotifyPropertyChanged
	{
		private string name = "";

		private int quantity = 1;

		private double scale = 1.0;

		private AngleSetting angle = AngleSetting.RotateAny;

		private TimeSpan cuttingTime = TimeSpan.FromSeconds(0.0);

		private string dxfFilePath = "";

		private bool responsibleForInnersScrap = true;

		[CompilerGenerated]
		private PropertyChangedEventHandler propertyChanged;

		private ImportedGeometryInfo importedGeometry;

		private bool isShape;

		private double width;

		private double length;

		private double area;

		private double cutDistance;

		private double innerCutDistance;

		private double outerCutDistance;

		private int entryPoints;

		private Image preview;

		private bool mirror;

		private MaterialThickness materialThickness;

		private CuttingProcess cuttingProcess;

		private IExternalReference externalRef;

		private double assignedArea;

		private double innerArea;

		/// <summary>
		/// Both accessors retry with Interlocked.CompareExchange until no other thread has changed
		/// the handler between the read and the write, so concurrent subscriptions are not lost.
		/// </summary>
		event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
		{
			[CompilerGenerated]
			add
			{
				PropertyChangedEventHandler propertyChangedEventHandler = propertyChanged;
				PropertyChangedEventHandler propertyChangedEventHandler2;
				do
				{
					propertyChangedEventHandler2 = propertyChangedEventHandler;
					PropertyChangedEventHandler value2 = (PropertyChangedEventHandler)Delegate.Combine(propertyChangedEventHandler2, value);
					propertyChangedEventHandler = Interlocked.CompareExchange(ref propertyChanged, value2, propertyChangedEventHandler2);
				}
				while (propertyChangedEventHandler != propertyChangedEventHandler2);
			}
			[CompilerGenerated]
			remove
			{
				PropertyChangedEventHandler propertyChangedEventHandler = propertyChanged;
				PropertyChangedEventHandler propertyChangedEventHandler2;
				do
				{
					propertyChangedEventHandler2 = propertyChangedEventHandler;
					PropertyChangedEventHandler value2 = (PropertyChangedEventHandler)Delegate.Remove(propertyChangedEventHandler2, value);
					propertyChangedEventHandler = Interlocked.CompareExchange(ref propertyChanged, value2, propertyChangedEventHandler2);
				}
				while (propertyChangedEventHandler != propertyChangedEventHandler2);
			}
		}

		public ImportedGeometryInfo ImportedGeometry => importedGeometry;

		public bool ResponsibleForInnersScrap
		{
			get
			{
				return responsibleForInnersScrap;
			}
			set
			{
				responsibleForInnersScrap = value;
				OnPropertyChanged("ResponsibleForInnersScrap");
			}
		}

		public double InnerArea
		{
			get
			{
				return UnitsHelper.UnitSystem.ConvertAreaInMM2ToUnits(innerArea);
			}
			set
			{
				innerArea = value;
				OnPropertyChanged("InnerArea");
			}
		}

		public IExternalReference ExternalRef
		{
			get
			{
				return externalRef;
			}
			set
			{
				externalRef = value;
			}
		}

		public string DxfFilePath
		{
			get
			{
				return dxfFilePath;
			}
			set
			{
				dxfFilePath = value;
			}
		}

		/// <summary>
		/// Returns an empty list when no material thickness is set. Otherwise the query matches
		/// material and thickness together, sorts by Process, and runs lazily, so it reflects the
		/// store at the time it is enumerated.
		/// </summary>
		public IEnumerable<CuttingProcess> AvailableProcesses
		{
			get
			{
				if (MaterialThickness == null)
				{
					return new List<CuttingProcess>();
				}
				return from process in MaterialsStore.MaterialsModel.CuttingProcesses
				where process.MaterialThickness.Material == MaterialThickness.Material && process.MaterialThickness.Thickness == MaterialThickness.Thickness
				orderby process.Process
				select process;
			}
		}

		public IEnumerable<MaterialThickness> AllMaterialThicknesses
		{
			get
			{
				return from material in MaterialsStore.MaterialsModel.Materials
				orderby material.Description
				select material;
			}
		}

		public CuttingProcess CuttingProcess
		{
			get
			{
				return cuttingProcess;
			}
			set
			{
				cuttingProcess = value;
				OnPropertyChanged("CuttingProcess");
			}
		}

		public double AssignedArea
		{
			get
			{
				return assignedArea;
			}
			set
			{
				assignedArea = value;
				OnPropertyChanged("AssignedArea");
			}
		}

		public TimeSpan CuttingTime
		{
			get
			{
				return cuttingTime;
			}
			set
			{
				cuttingTime = value;
				OnPropertyChanged("CuttingTime");
			}
		}

		/// <summary>
		/// The geometry info and its nest geometry are renamed too, so the part, its import record
		/// and the nested shape keep one name.
		/// </summary>
		public string Name
		{
			get
			{
				return name;
			}
			set
			{
				name = value;
				if (importedGeometry != null)
				{
					importedGeometry.Name = value;
					importedGeometry.LayeredGeometry.NestGeometry.Name = value;
				}
				OnPropertyChanged("Name");
			}
		}

		public bool IsShape => isShape;

		/// <summary>
		/// For a part that is not a shape, the UpdateDimensions call replaces the geometry with a
		/// new rectangle of the new width and the current length.
		/// </summary>
		public double Width
		{
			get
			{
				return UnitsHelper.UnitSystem.MMValToUnitVal(width);
			}
			set
			{
				width = UnitsHelper.UnitSystem.UnitValToMMVal(value);
				OnPropertyChanged("Width");
				UpdateDimensions();
			}
		}

		public double Length
		{
			get
			{
				return UnitsHelper.UnitSystem.MMValToUnitVal(length);
			}
			set
			{
				length = UnitsHelper.UnitSystem.UnitValToMMVal(value);
				OnPropertyChanged("Length");
				UpdateDimensions();
			}
		}

		/// <summary>
		/// The count is also written to the nest geometry, which the nester reads.
		/// </summary>
		public int Quantity
		{
			get
			{
				return quantity;
			}
			set
			{
				quantity = value;
				if (importedGeometry != null)
				{
					importedGeometry.LayeredGeometry.NestGeometry.Quantity = value;
				}
				OnPropertyChanged("Quantity");
			}
		}

		public double Area
		{
			get
			{
				return UnitsHelper.UnitSystem.ConvertAreaInMM2ToUnits(area);
			}
			set
			{
				area = value;
				OnPropertyChanged("Area");
			}
		}

		public double CutDistance
		{
			get
			{
				return UnitsHelper.UnitSystem.MMValToUnitVal(cutDistance);
			}
			set
			{
				cutDistance = UnitsHelper.UnitSystem.UnitValToMMVal(value);
				OnPropertyChanged("CutDistance");
			}
		}

		public double InnerCutDistance
		{
			get
			{
				return UnitsHelper.UnitSystem.MMValToUnitVal(innerCutDistance);
			}
			set
			{
				innerCutDistance = UnitsHelper.UnitSystem.UnitValToMMVal(value);
				OnPropertyChanged("InnerCutDistance");
			}
		}

		public double OuterCutDistance
		{
			get
			{
				return UnitsHelper.UnitSystem.MMValToUnitVal(outerCutDistance);
			}
			set
			{
				outerCutDistance = UnitsHelper.UnitSystem.UnitValToMMVal(value);
				OnPropertyChanged("OuterCutDistance");
			}
		}

		public int EntryPoints
		{
			get
			{
				return entryPoints;
			}
			set
			{
				entryPoints = value;
				OnPropertyChanged("EntryPoints");
			}
		}

		public double Scale => scale;

		/// <summary>
		/// Non-positive values are ignored. The geometry is scaled by the ratio to the current
		/// factor: going from 2 to 3 scales it by 1.5. Width and length are then taken from the
		/// scaled geometry, already in millimetres, and written to the fields directly, so
		/// UpdateDimensions runs once before the notifications.
		/// </summary>
		public void SetScale(double newScale)
		{
			if (newScale > 0.0)
			{
				double num = newScale / scale;
				ImportedGeometry.LayeredGeometry.Scale(num);
				scale = newScale;
				width = ImportedGeometry.LayeredGeometry.NestGeometry.Height;
				length = ImportedGeometry.LayeredGeometry.NestGeometry.Width;
				UpdateDimensions();
				OnPropertyChanged("Length");
				OnPropertyChanged("Width");
				OnPropertyChanged("Scale");
			}
		}

		public AngleSetting Angle
		{
			get
			{
				return angle;
			}
			// Pushes the setting to the geometry as its integer value. AnyAngle is true only for
			// RotateAny.
			set
			{
				angle = value;
				if (importedGeometry != null)
				{
					importedGeometry.LayeredGeometry.NestGeometry.AvailableAngles = (int)value;
					importedGeometry.LayeredGeometry.AnyAngle = (value == AngleSetting.RotateAny);
				}
				OnPropertyChanged("Angle");
			}
		}

		public bool Mirror
		{
			get
			{
				return mirror;
			}
			set
			{
				mirror = value;
				if (importedGeometry != null)
				{
					importedGeometry.LayeredGeometry.NestGeometry.Mirror = value;
				}
				OnPropertyChanged("Mirror");
			}
		}

		public MaterialThickness MaterialThickness
		{
			get
			{
				return materialThickness;
			}
			set
			{
				materialThickness = value;
				OnPropertyChanged("MaterialThickness");
			}
		}

		public Image Preview
		{
			get
			{
				return preview;
			}
			set
			{
				preview = value;
				OnPropertyChanged("Preview");
				OnPropertyChanged("PreviewBytes");
			}
		}

		/// <summary>
		/// Uses the nest geometry's own preview, encoded as BMP, when geometry and its layered
		/// geometry exist. Otherwise it uses the preview field, and returns null when that is empty
		/// too.
		/// </summary>
		public byte[] PreviewBytes
		{
			get
			{
				if (importedGeometry != null && importedGeometry.LayeredGeometry != null)
				{
					MemoryStream memoryStream = new MemoryStream();
					importedGeometry.LayeredGeometry.NestGeometry.Preview.Save(memoryStream, ImageFormat.Bmp);
					return memoryStream.ToArray();
				}
				if (preview == null)
				{
					return null;
				}
				MemoryStream memoryStream2 = new MemoryStream();
				preview.Save(memoryStream2, ImageFormat.Bmp);
				return memoryStream2.ToArray();
			}
			// Decodes the bytes into the preview field without touching the geometry, whose
			// preview the getter still prefers.
			set
			{
				MemoryStream stream = new MemoryStream(value);
				preview = Image.FromStream(stream);
				OnPropertyChanged("Preview");
				OnPropertyChanged("PreviewBytes");
			}
		}

		/// <summary>
		/// With length and width still zero, UpdateDimensions builds a zero-sized rectangle
		/// geometry, so ImportedGeometry is set from the start.
		/// </summary>
		public Part()
		{
			UpdateDimensions();
		}

		/// <summary>
		/// With no geometry given, a rectangle from the zero dimensions is built, as in the default
		/// constructor.
		/// </summary>
		public Part(bool isShape, ImportedGeometryInfo igi)
		{
			this.isShape = isShape;
			if (igi != null)
			{
				Initialise(igi, isShape, 1.0);
			}
			else
			{
				UpdateDimensions();
			}
		}

		public Part(ImportedGeometryInfo igi, string name, bool isShape, int quantity = 1, string material = "", string thickness = "", string dxfFilePath = "", string cuttingProcess = "")
		{
			Initialise(igi, isShape, 1.0);
			// Name is set after Initialise so the setter also renames the adopted geometry.
			Name = name;
			this.dxfFilePath = dxfFilePath;
			// A GeomID equal to -100000 is replaced with the next value from SequenceCounter.
			if (importedGeometry.LayeredGeometry.NestGeometry.GeomID == -100000)
			{
				importedGeometry.LayeredGeometry.NestGeometry.GeomID = SequenceCounter.Next();
			}
			Quantity = quantity;
			// A material thickness is looked up only when both material and thickness are given. A
			// cutting process is looked up whenever one is named, with whatever material and
			// thickness were passed. Both fields are assigned directly, so no change is raised.
			if (material != "" && thickness != "")
			{
				materialThickness = MaterialsStore.MaterialsModel.GetOrAddMaterialThickness(material, thickness);
			}
			if (cuttingProcess != "")
			{
				this.cuttingProcess = MaterialsStore.MaterialsModel.GetOrAddCuttingProcess(material, thickness, cuttingProcess);
			}
		}

		/// <summary>
		/// Each call for a non-shape part creates a new geometry object with a fresh GeomID and
		/// drops the previous one. Name, quantity, mirror and angle are copied in so the new
		/// geometry matches the part.
		/// </summary>
		public void UpdateDimensions()
		{
			if (!isShape || importedGeometry == null)
			{
				ManagedRectangle managedRectangle = new ManagedRectangle(0.0, 0.0, length, width);
				ManagedPolygon polygonClone = managedRectangle.GetPolygonClone();
				polygonClone.GeomID = SequenceCounter.Next();
				importedGeometry = new ImportedGeometryInfo();
				importedGeometry.LayeredGeometry = new LayeredGeometry(polygonClone);
				importedGeometry.Name = Name;
				importedGeometry.LayeredGeometry.NestGeometry.Name = Name;
				importedGeometry.LayeredGeometry.NestGeometry.LineColour = Color.White;
				importedGeometry.LayeredGeometry.NestGeometry.Quantity = quantity;
				importedGeometry.LayeredGeometry.NestGeometry.Mirror = mirror;
				importedGeometry.LayeredGeometry.NestGeometry.AvailableAngles = (int)angle;
				importedGeometry.LayeredGeometry.AnyAngle = (angle == AngleSetting.RotateAny);
				// The colour is switched to light gray only for the 25-pixel preview and then
				// restored, so the preview does not change how the geometry draws elsewhere.
				Color colour = importedGeometry.LayeredGeometry.NestGeometry.Colour;
				importedGeometry.LayeredGeometry.NestGeometry.Colour = Color.LightGray;
				PreviewHelper.RenderGeometryPreview(importedGeometry.LayeredGeometry.NestGeometry, 25);
				importedGeometry.LayeredGeometry.NestGeometry.Colour = colour;
				OnPropertyChanged("PreviewBytes");
			}
			Area = importedGeometry.LayeredGeometry.NestGeometry.Area;
			// The perimeter is converted to units because the CutDistance setter converts back, so
			// the field ends up holding the perimeter in millimetres.
			CutDistance = UnitsHelper.UnitSystem.MMValToUnitVal(importedGeometry.LayeredGeometry.NestGeometry.PerimeterLength);
			// The outer cut defaults to the whole perimeter. For a ManagedShape, member 0 is
			// treated as the outline and the rest as holes: members with perimeters 400, 50 and 30
			// give an outer cut of 400 and an inner cut of 80.
			double innerCut = 0.0;
			double outerCut = cutDistance;
			double innerHolesArea = 0.0;
			if (importedGeometry.LayeredGeometry.NestGeometry is ManagedShape)
			{
				for (int i = 0; i < ((ManagedShape)(object)importedGeometry.LayeredGeometry.NestGeometry).Members.Count; i++)
				{
					if (i == 0)
					{
						outerCut = ((ManagedShape)(object)importedGeometry.LayeredGeometry.NestGeometry).Members[i].PerimeterLength;
					}
					else
					{
						innerCut += ((ManagedShape)(object)importedGeometry.LayeredGeometry.NestGeometry).Members[i].PerimeterLength;
						innerHolesArea += ((ManagedShape)(object)importedGeometry.LayeredGeometry.NestGeometry).Members[i].Area;
					}
				}
			}
			InnerCutDistance = UnitsHelper.UnitSystem.MMValToUnitVal(innerCut);
			OuterCutDistance = UnitsHelper.UnitSystem.MMValToUnitVal(outerCut);
			// InnerArea stores this sum unconverted, and its getter converts it as an area.
			InnerArea = innerHolesArea;
			// One entry point by default. A shape part made of several members gets one per
			// member, so an outline with two holes gives 3.
			int entryPointCount = 1;
			if (isShape && importedGeometry.LayeredGeometry.NestGeometry is ManagedShape)
			{
				entryPointCount = ((ManagedShape)(object)importedGeometry.LayeredGeometry.NestGeometry).Members.Count;
			}
			EntryPoints = entryPointCount;
		}

		protected void OnPropertyChanged(string propertyName)
		{
			if (propertyChanged != null)
			{
				propertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		/// <summary>
		/// The constructor runs Initialise on the cloned geometry first. The object initializer
		/// then overwrites its computed fields with this part's values through the fields, so no
		/// change notifications are raised for them.
		/// </summary>
		public Part Duplicate()
		{
			ImportedGeometryInfo imported_geom_info = null;
			if (importedGeometry != null)
			{
				imported_geom_info = importedGeometry.Clone();
			}
			Part part = new Part(isShape, imported_geom_info)
			{
				name = name,
				width = width,
				length = length,
				quantity = quantity,
				area = area,
				cutDistance = cutDistance,
				innerCutDistance = innerCutDistance,
				outerCutDistance = outerCutDistance,
				entryPoints = entryPoints,
				scale = scale,
				angle = angle,
				materialThickness = materialThickness,
				mirror = mirror,
				cuttingProcess = cuttingProcess,
				cuttingTime = cuttingTime,
				externalRef = externalRef,
				dxfFilePath = dxfFilePath,
				assignedArea = assignedArea,
				responsibleForInnersScrap = responsibleForInnersScrap,
				innerArea = innerArea
			};
			// The clone's preview is rendered again at 25 pixels after the fields are copied.
			PreviewHelper.RenderGeometryPreview(part.importedGeometry.LayeredGeometry.NestGeometry, 25);
			return part;
		}

		/// <summary>
		/// importedGeometry is assigned before Name so the Name setter renames the geometry as
		/// well. For a part that is not a shape, the UpdateDimensions calls below replace the
		/// supplied geometry with a rectangle of its width and height.
		/// </summary>
		private void Initialise(ImportedGeometryInfo geometry, bool shape, double initialScale)
		{
			isShape = shape;
			importedGeometry = geometry;
			Name = geometry.Name;
			geometry.LayeredGeometry.NestGeometry.Name = geometry.Name;
			angle = AngleSetting.RotateAny;
			mirror = geometry.LayeredGeometry.NestGeometry.Mirror;
			scale = initialScale;
			// Values are converted to units because the setters convert them back. Each setter
			// runs UpdateDimensions, and the later explicit call recomputes once more with both
			// sizes set.
			Width = UnitsHelper.UnitSystem.MMValToUnitVal(geometry.LayeredGeometry.NestGeometry.Height);
			Length = UnitsHelper.UnitSystem.MMValToUnitVal(geometry.LayeredGeometry.NestGeometry.Width);
			UpdateDimensions();
			Color colour = geometry.LayeredGeometry.NestGeometry.Colour;
			geometry.LayeredGeometry.NestGeometry.Colour = Color.LightGray;
			PreviewHelper.RenderGeometryPreview(importedGeometry.LayeredGeometry.NestGeometry, 25);
			geometry.LayeredGeometry.NestGeometry.Colour = colour;
			OnPropertyChanged("PreviewBytes");
		}

		/// <summary>
		/// Resets the angle to RotateAny and re-reads mirror and size from the current geometry. Use
		/// this after the geometry has been edited in place.
		/// </summary>
		public void RefreshFromGeometry()
		{
			angle = AngleSetting.RotateAny;
			mirror = importedGeometry.LayeredGeometry.NestGeometry.Mirror;
			// Both sizes are read before either setter runs. For a part that is not a shape, the
			// Width setter replaces the geometry with a rectangle, so reading Width afterwards
			// would return the old length rather than the edited geometry's size.
			double newWidth = UnitsHelper.UnitSystem.MMValToUnitVal(importedGeometry.LayeredGeometry.NestGeometry.Height);
			double newLength = UnitsHelper.UnitSystem.MMValToUnitVal(importedGeometry.LayeredGeometry.NestGeometry.Width);
			Width = newWidth;
			Length = newLength;
			UpdateDimensions();
			Color colour = importedGeometry.LayeredGeometry.NestGeometry.Colour;
			importedGeometry.LayeredGeometry.NestGeometry.Colour = Color.LightGray;
			PreviewHelper.RenderGeometryPreview(importedGeometry.LayeredGeometry.NestGeometry, 25);
			importedGeometry.LayeredGeometry.NestGeometry.Colour = colour;
			OnPropertyChanged("PreviewBytes");
		}

		/// <summary>
		/// Changes only the stored factor, not the geometry, and raises nothing. A later SetScale
		/// takes its ratio from this value, so SetScaleSilently(2) followed by SetScale(4) scales
		/// the geometry by 2.
		/// </summary>
		public void SetScaleSilently(double newScale)
		{
			scale = newScale;
		}
	}
}
