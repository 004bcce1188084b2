using System.Collections.Generic;
using System.Windows.Forms;
using App.CadControls;
using AtlasManaged;

namespace ControlsAdvanced
{
	/// <summary>
	/// The CadScene view of the nesting layout, the import wizard and the previews. Painting, pan,
	/// wheel zoom, click selection and the F/Home fit come from CADControlLt; this adds the scene
	/// property, the selection modes, the zoom to one sheet or part and the handlers that highlight
	/// what the results tree selects.
	/// </summary>
	internal sealed class CADControl : CADControlLt
	{
		private SelectionMode selectionMode;

		private bool zoomToPartsOnly;

		private List<LayeredSheet> currentSheets = new List<LayeredSheet>();

		private List<KeyValuePair<ManagedGeometry, bool>> savedFills = new List<KeyValuePair<ManagedGeometry, bool>>();

		public event OnSceneModified SceneModified;

		public CADControl()
		{
			// Creates the view at once, so View, the mouse handlers and the zooms work before the
			// first scene arrives.
			this.SetScene(null);
			this.SelectionMode = SelectionMode.Disabled;
			this.MouseClick += this.CADControl_MouseClick;
		}

		public CadView View
		{
			get { return this.ActiveView2(); }
		}

		public CadScene Scene
		{
			get { return this.View.Scene; }
			set { this.UpdateScene(value); }
		}

		/// <summary>
		/// The sheets picked in the results tree since the last scene; their filled parts are the
		/// user's selection.
		/// </summary>
		public List<LayeredSheet> CurrentSheets
		{
			get { return this.currentSheets; }
		}

		public SelectionMode SelectionMode
		{
			get { return this.selectionMode; }
			set
			{
				this.selectionMode = value;
				// Only Part selects by clicking a shape; RightOf and LeftOf are handled below.
				this.SelectionEnabled(value == SelectionMode.Part);
			}
		}

		/// <summary>
		/// Fits leave the sheets out and frame the parts only (for long, thin sheets).
		/// </summary>
		public bool ZoomToPartsOnly
		{
			get { return this.zoomToPartsOnly; }
			set
			{
				this.zoomToPartsOnly = value;
				this.FitToView(value);
			}
		}

		public bool MoveDrawingNotCamera
		{
			get { return this.moveDrawingNotCamera; }
			set
			{
				this.moveDrawingNotCamera = value;
				this.View.MoveDrawingNotCamera = value;
			}
		}

		/// <summary>
		/// Shows the scene (null shows nothing) and fits the view to it, unless the view is fixed.
		/// </summary>
		public void UpdateScene(CadScene scene)
		{
			this.RestoreFills();
			this.currentSheets.Clear();
			CadView view = this.View;
			view.Scene = scene;
			view.FitToScene(this.zoomToPartsOnly);
			// A parts-only fit of a scene without parts, a single point or an empty scene leave no
			// area to draw (GDI+ then fails); the whole scene is framed, at least 1.11 units a side.
			if (scene != null && !view.IsFixedView && (view.ViewRectangle.Width <= 0f || view.ViewRectangle.Height <= 0f))
			{
				scene.RecalculateVisibleBounds();
				if (scene.xMax >= scene.xMin)
				{
					view.SetViewBounds(scene.xMin, scene.yMin, scene.xMax, scene.yMax);
				}
				else
				{
					view.SetViewBounds(0.0, 0.0, 0.0, 0.0);
				}
			}
			this.Refresh();
			if (scene != null && this.SceneModified != null)
			{
				this.SceneModified();
			}
		}

		public void ZoomToGeometry(LayeredSheet sheet)
		{
			if (this.zoomToPartsOnly && sheet.Parts.Count > 0)
			{
				double minX = double.MaxValue, minY = double.MaxValue, maxX = double.MinValue, maxY = double.MinValue;
				foreach (LayeredGeometry part in sheet.Parts)
				{
					minX = System.Math.Min(minX, part.NestGeometry.MinX);
					minY = System.Math.Min(minY, part.NestGeometry.MinY);
					maxX = System.Math.Max(maxX, part.NestGeometry.MaxX);
					maxY = System.Math.Max(maxY, part.NestGeometry.MaxY);
				}
				this.ZoomTo(minX, minY, maxX, maxY);
			}
			else
			{
				this.ZoomTo(sheet.Sheet.MinX, sheet.Sheet.MinY, sheet.Sheet.MaxX, sheet.Sheet.MaxY);
			}
		}

		public void ZoomToGeometry(LayeredGeometry geometry)
		{
			ManagedGeometry outline = geometry.NestGeometry;
			this.ZoomTo(outline.MinX, outline.MinY, outline.MaxX, outline.MaxY);
		}

		private void ZoomTo(double minX, double minY, double maxX, double maxY)
		{
			this.View.SetViewBounds(minX, minY, maxX, maxY);
			this.Refresh();
		}

		/// <summary>
		/// A sheet picked in the results tree becomes the current sheet; an earlier part selection
		/// is undone.
		/// </summary>
		public void SheetSelected(LayeredSheet sheet)
		{
			this.RestoreFills();
			this.currentSheets.Clear();
			this.currentSheets.Add(sheet);
			this.Refresh();
		}

		/// <summary>
		/// A part picked under a sheet: its copies on that sheet are shown filled (selected), all
		/// other parts as outlines.
		/// </summary>
		public void SheetPartSelected(LayeredSheet sheet, LayeredGeometry part)
		{
			this.currentSheets.Clear();
			this.currentSheets.Add(sheet);
			List<ManagedGeometry> onSheet = new List<ManagedGeometry>();
			foreach (LayeredGeometry placed in sheet.Parts)
			{
				onSheet.Add(placed.NestGeometry);
			}
			int id = part.NestGeometry.GetGeomID();
			this.ShowSelected(geometry => onSheet.Contains(geometry) && geometry.GetGeomID() == id);
		}

		/// <summary>
		/// A part picked in the placed or unplaced list: its copies on every sheet are shown filled
		/// (selected), all other parts as outlines.
		/// </summary>
		public void PartSelected(LayeredGeometry part)
		{
			int id = part.NestGeometry.GetGeomID();
			this.ShowSelected(geometry => geometry.GetGeomID() == id);
		}

		/// <summary>
		/// Fill marks the selection in a scene (as a click selects). The parts' own fill states are
		/// kept and put back by the next selection or scene.
		/// </summary>
		private void ShowSelected(System.Predicate<ManagedGeometry> selected)
		{
			this.RestoreFills();
			if (this.Scene != null)
			{
				foreach (ManagedGeometry geometry in this.Scene.Shapes)
				{
					// Sheets and their labels keep their look.
					if (geometry.Colour != ColourScheme.ColourScheme.GSSheet && !(geometry is ManagedText))
					{
						this.savedFills.Add(new KeyValuePair<ManagedGeometry, bool>(geometry, geometry.Filled));
						geometry.Filled = selected(geometry);
					}
				}
			}
			this.Refresh();
		}

		private void RestoreFills()
		{
			foreach (KeyValuePair<ManagedGeometry, bool> saved in this.savedFills)
			{
				saved.Key.Filled = saved.Value;
			}
			this.savedFills.Clear();
		}

		private void CADControl_MouseClick(object sender, MouseEventArgs e)
		{
			// RightOf fills the shapes lying right of the click; LeftOf unfills those reaching right
			// of it, leaving the ones left of it.
			if (this.selectionMode == SelectionMode.RightOf)
			{
				this.View.HandleLeftClickFill(sender, e);
				this.Refresh();
			}
			else if (this.selectionMode == SelectionMode.LeftOf)
			{
				this.View.HandleLeftClickUnfill(sender, e);
				this.Refresh();
			}
		}
	}

	internal static class CadViewExtensions
	{
		/// <summary>
		/// Drops a fixed view and fits the view to its scene again.
		/// </summary>
		public static void ResetView(this CadView view)
		{
			view.ReleaseFixedView();
			view.FitToScene(false);
		}
	}
}
