using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using WW.Cad.Drawing;
using WW.Cad.Model;
using WW.Cad.Model.Entities;
using WW.Cad.Model.Objects;
using WW.Drawing;
using WW.Math;
using WW.Math.Geometry;

namespace CadWPF
{
	/// <summary>
	/// Shows a drawing as WPF paths on a canvas (inside a clipping grid), in model coordinates, with the
	/// view model's transform as the canvas's render transform.
	/// </summary>
	public sealed class CanvasCadView2D : ICadView2D
	{
		private readonly Grid grid = new Grid();
		private readonly Canvas canvas = new Canvas();
		private CadViewModel2D viewModel;
		private DxfModel model;
		private Matrix4D transform = Matrix4D.Identity;

		public CanvasCadView2D()
		{
			this.grid.ClipToBounds = true;
			this.grid.Children.Add(this.canvas);
		}

		public UIElement GetView()
		{
			return this.grid;
		}

		public void Refresh()
		{
			this.Redraw();
		}

		public void SetViewModel(CadViewModel2D viewModel)
		{
			// Unhooks the old view model so it no longer moves this canvas.
			if (this.viewModel != null)
			{
				this.viewModel.TransformChanged -= this.OnTransformChanged;
			}
			this.viewModel = viewModel;
			if (this.viewModel != null)
			{
				this.viewModel.TransformChanged += this.OnTransformChanged;
				// Applies the current transform at once instead of waiting for the next change.
				this.OnTransformChanged(this, EventArgs.Empty);
			}
		}

		// Shows a layout of the drawing; this view draws every layout as the model space.
		public void ShowLayout(DxfModel model, DxfLayout layout, object viewport, Matrix4D transform)
		{
			this.ShowModel(model, transform);
		}

		// Shows the model space of the drawing.
		public void ShowModel(DxfModel model, Matrix4D transform)
		{
			this.model = model;
			this.transform = transform;
			this.Redraw();
		}

		// Draws the drawing again (after its entities were shown or hidden).
		public void Redraw()
		{
			// Cleared first so paths from the previous drawing don't stay on the canvas. With no
			// model the canvas stays empty.
			this.canvas.Children.Clear();
			if (this.model == null)
			{
				return;
			}
			ArgbColor back = this.viewModel != null ? this.viewModel.BackColor : new ArgbColor(0, 0, 0);
			PathFactory factory = new PathFactory();
			this.model.Draw(new DrawContext.Wireframe.ModelSpace(this.model, new GraphicsConfig(back, true), this.transform), factory);
			// The canvas is scaled by the render transform, so the stroke is set in model units to
			// come out about 0.5 pixel wide. With M00 = 4 it is 0.125. This assumes equal scale on
			// both axes.
			double thickness = this.viewModel != null ? 0.5 / this.viewModel.CompleteTransform.M00 : 0.5;
			foreach (Path path in factory.Paths)
			{
				path.StrokeThickness = thickness;
				this.canvas.Children.Add(path);
			}
		}

		private void OnTransformChanged(object sender, EventArgs e)
		{
			Matrix4D m = this.viewModel.CompleteTransform;
			// WPF matrices act on row vectors, so the column-vector Matrix4D goes in transposed:
			// M10 and M01 swap places, and M03 and M13 become the offsets.
			this.canvas.RenderTransform = new MatrixTransform(m.M00, m.M10, m.M01, m.M11, m.M03, m.M13);
		}

		private sealed class PathFactory : BaseWireframeGraphicsFactory
		{
			public readonly List<Path> Paths = new List<Path>();

			public override void DrawLine(DxfEntity entity, DrawContext.Wireframe wireframe, ArgbColor color, bool forText, Vector4D startPoint, Vector4D endPoint)
			{
				// A line becomes a two-point open polyline so every entity ends up in
				// DrawPolylines.
				Polyline4D line = new Polyline4D(false);
				line.Add(startPoint);
				line.Add(endPoint);
				this.DrawPolylines(entity, wireframe, color, forText, new[] { line }, false, true);
			}

			/// <summary>
			/// One Path per call, with one figure per polyline. Only X and Y are used, empty
			/// polylines are skipped, and the fill uses the stroke's brush.
			/// </summary>
			public override void DrawPolylines(DxfEntity entity, DrawContext.Wireframe wireframe, ArgbColor color, bool forText, IList<Polyline4D> polylines, bool fill, bool correctForBackgroundColor)
			{
				StreamGeometry geometry = new StreamGeometry();
				using (StreamGeometryContext context = geometry.Open())
				{
					foreach (Polyline4D polyline in polylines)
					{
						if (polyline.Count == 0)
						{
							continue;
						}
						context.BeginFigure(new System.Windows.Point(polyline[0].X, polyline[0].Y), fill, polyline.Closed);
						for (int i = 1; i < polyline.Count; i++)
						{
							context.LineTo(new System.Windows.Point(polyline[i].X, polyline[i].Y), true, false);
						}
					}
				}
				// Frozen so the geometry can no longer change.
				geometry.Freeze();
				SolidColorBrush brush = new SolidColorBrush(System.Windows.Media.Color.FromArgb(color.A, color.R, color.G, color.B));
				Path path = new Path();
				path.Data = geometry;
				path.Stroke = brush;
				if (fill)
				{
					path.Fill = brush;
				}
				this.Paths.Add(path);
			}
		}
	}
}
