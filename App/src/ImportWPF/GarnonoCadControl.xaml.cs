/*
 * Draws a parts model on a canvas and lets the user select parts by clicking or by dragging a
 * dashed rectangle; wheel and right-button input is passed on to the host through events.
 * RenderModel rebuilds the canvas children from the parts model, and SetHighlight lays one extra
 * outlined path over them. The Matrix setter applies the view transform and takes its M11 as the
 * scale, then rescales stroke thicknesses so lines keep a steady on-screen width. Left-button
 * handlers share the press point, which is NaN while no drag is in progress, and the list of hit
 * paths.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using ColourScheme;
using Import;
using App.Geometry.References;
using App.CadControls;

namespace ImportWPF
{
	public sealed partial class GarnonoCadControl : UserControl
	{
		private Path _partHighlight;

		private ImportFile _importFile;

		private PartsModel _partsModel;

		private Bounds _bounds = new Bounds(0.0, 0.0, 100.0, 100.0);

		/// <summary>
		/// NaN X marks that no left-button drag is active; move and release ignore the left button
		/// while it is NaN.
		/// </summary>
		private Point _mouseDownPointInCanvas = new Point(double.NaN, double.NaN);

		private Point _mouseUpPointInCanvas = new Point(double.NaN, double.NaN);

		private Point _globalTestPoint1 = new Point(double.NaN, double.NaN);

		private Rectangle _dragRectangle = new Rectangle();

		/// <summary>
		/// Screen units per canvas unit, copied from the transform's M11; it divides thicknesses
		/// and multiplies drag distances.
		/// </summary>
		private double scale = 1.0;

		/// <summary>
		/// Filled by HitTestCallback during a single release and cleared before each hit test.
		/// </summary>
		private List<Path> elements = new List<Path>();

		private MatrixTransform _matrix = new MatrixTransform();

		public event GarnonoCadControl.OnZoomed Zoomed;

		public event GarnonoCadControl.OnRightMouseDown RightMouseDown;

		public event GarnonoCadControl.OnRightMouseUp RightMouseUp;

		public event GarnonoCadControl.OnMouseMove MouseMove;

		public Bounds Bounds
		{
			get
			{
				return this._bounds;
			}
		}

		public ImportFile ImportFile
		{
			set
			{
				this._importFile = value;
				// Only stores the model; nothing is drawn until Render is called.
				this._partsModel = value.PartsModel;
			}
		}

		/// <summary>
		/// Repaints the fill of each canvas path tagged with the changed part, so a selection made
		/// elsewhere shows on the canvas.
		/// </summary>
		private void part_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "IsSelected")
			{
				Part2 part = sender as Part2;
				foreach (object obj in this.drawingCanvas.Children)
				{
					Path element = obj as Path;
					if (element != null)
					{
						Part2 elementPart = element.Tag as Part2;
						if (elementPart != null)
						{
							if (elementPart == part)
							{
								bool isSelected = part.IsSelected;
								if (isSelected)
								{
									element.Fill = PartGeometryBuilder.SelectedPartBrush;
								}
								else
								{
									element.Fill = PartGeometryBuilder.TransparentBrush;
								}
							}
						}
					}
				}
			}
		}

		public GarnonoCadControl()
		{
			this.InitializeComponent();
			// BoundsChanged does nothing, so this subscription has no visible effect.
			this._bounds.AddChangedHandler(new Bounds.BoundsChangedHandler(this.BoundsChanged));
			this.drawingCanvas.MouseLeftButtonDown += this.drawingCanvas_MouseLeftButtonDown;
			this.drawingCanvas.MouseMove += this.drawingCanvas_MouseMove;
			this.drawingCanvas.MouseLeftButtonUp += this.drawingCanvas_MouseLeftButtonUp;
			this.drawingCanvas.MouseRightButtonDown += this.drawingCanvas_MouseRightButtonDown;
			this.drawingCanvas.MouseRightButtonUp += this.drawingCanvas_MouseRightButtonUp;
			// The grid also receives wheel, press and move input, so these reach the host even
			// where the canvas does not cover the view.
			this.containerGrid.MouseWheel += this.drawingCanvas_MouseWheel;
			this.containerGrid.MouseLeftButtonDown += this.drawingCanvas_MouseLeftButtonDown;
			this.containerGrid.MouseRightButtonDown += this.drawingCanvas_MouseRightButtonDown;
			this.containerGrid.MouseRightButtonUp += this.drawingCanvas_MouseRightButtonUp;
			this.containerGrid.MouseMove += this.drawingCanvas_MouseMove;
			this.containerGrid.Background = new SolidColorBrush(Color.FromArgb(byte.MaxValue, ColourScheme.ColourScheme.GSCADBackground.R, ColourScheme.ColourScheme.GSCADBackground.G, ColourScheme.ColourScheme.GSCADBackground.B));
			this.drawingCanvas.Background = new SolidColorBrush(Color.FromArgb(byte.MaxValue, ColourScheme.ColourScheme.GSCADBackground.R, ColourScheme.ColourScheme.GSCADBackground.G, ColourScheme.ColourScheme.GSCADBackground.B));
		}

		private void BoundsChanged(Bounds previousBounds)
		{
		}

		/// <summary>
		/// Clear also removes the drag rectangle and highlight, so both are added back after the
		/// part paths. Children added later draw on top, so the order is: parts, highlight, drag
		/// rectangle, text labels.
		/// </summary>
		private void RenderModel(double lineThickness)
		{
			if (this._partsModel != null)
			{
				List<Path> paths = PartGeometryBuilder.BuildPartPaths(this._partsModel, lineThickness);
				this.drawingCanvas.Children.Clear();
				foreach (Path path in paths)
				{
					this.drawingCanvas.Children.Add(path);
				}
				this._dragRectangle.StrokeThickness = lineThickness * 4.0;
				if (this._partHighlight != null)
				{
					this.drawingCanvas.Children.Add(this._partHighlight);
				}
				this.drawingCanvas.Children.Add(this._dragRectangle);
				foreach (TextBlock text in PartGeometryBuilder.BuildTextBlocks(this._partsModel))
				{
					this.drawingCanvas.Children.Add(text);
				}
			}
		}

		private void drawingCanvas_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			this._mouseDownPointInCanvas = e.GetPosition(this.drawingCanvas);
			this._globalTestPoint1 = this._mouseDownPointInCanvas;
			this._dragRectangle.Stroke = new SolidColorBrush(Colors.LightGray);
			this._dragRectangle.StrokeDashArray = new DoubleCollection
			{
				2.0,
				2.0
			};
			// Dividing by scale keeps the dashes about 2 screen units wide at any zoom.
			this._dragRectangle.StrokeThickness = 2.0 / this.scale;
			this._dragRectangle.Visibility = Visibility.Visible;
			this._dragRectangle.Width = 0.0;
			this._dragRectangle.Height = 0.0;
			Canvas.SetLeft(this._dragRectangle, Math.Min(this._mouseDownPointInCanvas.X, this._mouseDownPointInCanvas.X));
			Canvas.SetTop(this._dragRectangle, Math.Min(this._mouseDownPointInCanvas.Y, this._mouseDownPointInCanvas.Y));
			// Capture keeps move and release events coming to the canvas while the pointer leaves
			// it during a drag.
			this.drawingCanvas.CaptureMouse();
		}

		private void drawingCanvas_MouseMove(object sender, MouseEventArgs e)
		{
			// A right-button drag goes to the host, and left-drag tracking is skipped while it
			// happens.
			if (e.RightButton == MouseButtonState.Pressed && this.MouseMove != null)
			{
				this.MouseMove(e, this.containerGrid);
			}
			else
			{
				if (!double.IsNaN(this._mouseDownPointInCanvas.X))
				{
					Point _mouseMovePointInCanvas = e.GetPosition(this.drawingCanvas);
					// Width and height come from absolute differences and the corner from the
					// minimums, so dragging up or left still gives a rectangle with positive size.
					this._dragRectangle.Width = Math.Abs(_mouseMovePointInCanvas.X - this._mouseDownPointInCanvas.X);
					this._dragRectangle.Height = Math.Abs(_mouseMovePointInCanvas.Y - this._mouseDownPointInCanvas.Y);
					Canvas.SetLeft(this._dragRectangle, Math.Min(this._mouseDownPointInCanvas.X, _mouseMovePointInCanvas.X));
					Canvas.SetTop(this._dragRectangle, Math.Min(this._mouseDownPointInCanvas.Y, _mouseMovePointInCanvas.Y));
				}
			}
		}

		private void drawingCanvas_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			if (!double.IsNaN(this._mouseDownPointInCanvas.X))
			{
				this.drawingCanvas.ReleaseMouseCapture();
				this._mouseUpPointInCanvas = e.GetPosition(this.drawingCanvas);
				Point mouseUpPointInHits = this._mouseUpPointInCanvas;
				// Converts the drag into screen units before the threshold test. For example, a
				// canvas movement of 3 by 4 at scale 2 gives deltas of 6 and 8, and a squared
				// distance of 100.
				double deltaX = (this._mouseUpPointInCanvas.X - this._mouseDownPointInCanvas.X) * this.scale;
				double deltaY = (this._mouseUpPointInCanvas.Y - this._mouseDownPointInCanvas.Y) * this.scale;
				double delta = deltaX * deltaX + deltaY * deltaY;
				bool testForClick = false;
				this.elements.Clear();
				// The squared distance is compared with 100, so a movement under 10 screen units
				// counts as a click and is hit-tested at a point. The 100 in the example above
				// falls through to rectangle selection.
				if (delta < 100.0)
				{
					VisualTreeHelper.HitTest(this.drawingCanvas, null, new HitTestResultCallback(this.HitTestCallback), new PointHitTestParameters(mouseUpPointInHits));
					testForClick = true;
				}
				else
				{
					// Rectangle hit testing returns any path that intersects the rectangle, and
					// the containment check below narrows that down.
					VisualTreeHelper.HitTest(this.drawingCanvas, null, new HitTestResultCallback(this.HitTestCallback), new GeometryHitTestParameters(new RectangleGeometry(new Rect(this._globalTestPoint1, mouseUpPointInHits))));
				}
				Rect testRect = new Rect(this._mouseDownPointInCanvas, this._mouseUpPointInCanvas);
				foreach (Path path in this.elements)
				{
					Part2 part = path.Tag as Part2;
					if (part != null)
					{
						// A click toggles every path found under the point, so overlapping parts
						// all flip. A rectangle only adds parts whose whole extent lies inside it
						// and never deselects.
						if (testForClick)
						{
							part.IsSelected = !part.IsSelected;
						}
						else
						{
							if (part.MinX >= testRect.Left && part.MinY >= testRect.Top && part.MaxX <= testRect.Right && part.MaxY <= testRect.Bottom)
							{
								part.IsSelected = true;
							}
						}
						bool isSelected = part.IsSelected;
						if (isSelected)
						{
							path.Fill = PartGeometryBuilder.SelectedPartBrush;
						}
						else
						{
							path.Fill = PartGeometryBuilder.TransparentBrush;
						}
					}
				}
				// Resetting to NaN ends the drag, so later moves no longer resize the rectangle.
				this._mouseDownPointInCanvas = new Point(double.NaN, double.NaN);
				this._dragRectangle.Visibility = Visibility.Collapsed;
			}
		}

		private void drawingCanvas_MouseWheel(object sender, MouseWheelEventArgs e)
		{
			if (this.Zoomed != null)
			{
				if (Settings.CadView.MoveWork)
				{
					// With MoveWork set, the wheel direction is inverted by building new args with
					// the negated delta.
					e = new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, -e.Delta);
				}
				this.Zoomed(e, this.containerGrid);
			}
		}

		private void drawingCanvas_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
		{
			// The grid captures the mouse so the host keeps receiving moves and the release during
			// a right-button drag.
			this.containerGrid.CaptureMouse();
			if (this.RightMouseDown != null)
			{
				this.RightMouseDown(e, this.containerGrid);
			}
		}

		private void drawingCanvas_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
		{
			this.containerGrid.ReleaseMouseCapture();
			if (this.RightMouseUp != null)
			{
				this.RightMouseUp(e, this.containerGrid);
			}
		}

		private HitTestResultBehavior HitTestCallback(HitTestResult result)
		{
			Path path = result.VisualHit as Path;
			if (path != null)
			{
				this.elements.Add(path);
			}
			// Continue lets the test collect every path under the point or rectangle, not just the
			// topmost one.
			return HitTestResultBehavior.Continue;
		}

		public MatrixTransform Matrix
		{
			get
			{
				return this._matrix;
			}
			set
			{
				// An equal matrix is ignored, which avoids walking all children to reset
				// thicknesses.
				if (!(this._matrix.Matrix == value.Matrix))
				{
					this._matrix = value;
					this.drawingCanvas.RenderTransform = value;
					this.scale = value.Matrix.M11;
					// With M11 = 4, thickness becomes 0.125 canvas units, which renders as 0.5
					// screen units. The highlight gets four times that.
					double thickness = 0.5 / this.scale;
					foreach (UIElement element in this.drawingCanvas.Children)
					{
						if (element is Path)
						{
							Path path = element as Path;
							if (path == this._partHighlight)
							{
								path.StrokeThickness = thickness * 4.0;
							}
							else
							{
								path.StrokeThickness = thickness;
							}
						}
					}
				}
			}
		}

		internal void ClearHighlight()
		{
			if (this._partHighlight != null)
			{
				// The highlight is hidden but stays a child, so a later RenderModel adds it back
				// still collapsed.
				this._partHighlight.Visibility = Visibility.Collapsed;
			}
		}

		internal void SetHighlight(Part2 part)
		{
			this.drawingCanvas.Children.Remove(this._partHighlight);
			// A new path replaces the old one each time, drawn 2 screen units wide at the current
			// scale.
			this._partHighlight = PartGeometryBuilder.BuildPartPath(part, 2.0 / this.scale);
			this._partHighlight.Stroke = new SolidColorBrush(Color.FromRgb(51, 153, 255));
			this.drawingCanvas.Children.Add(this._partHighlight);
		}

		internal void Render()
		{
			// Uses the same 0.5/scale rule as the Matrix setter, so a fresh render matches the
			// current zoom.
			double thickness = 0.5 / this.scale;
			this.RenderModel(thickness);
		}

		public delegate void OnMouseMove(MouseEventArgs e, Grid grid);

		public delegate void OnRightMouseDown(MouseButtonEventArgs e, Grid grid);

		public delegate void OnRightMouseUp(MouseButtonEventArgs e, Grid grid);

		public delegate void OnZoomed(MouseWheelEventArgs e, Grid grid);
	}
}
