using System;
using System.Windows;
using WW.Actions;
using WW.Drawing;
using WW.Math;

namespace CadWPF
{
	/// <summary>
	/// The 2D view of a drawing in the element it fills: the model-to-screen transform (model Y up, screen Y
	/// down), the extents of the drawing, and the two mouse interactors that move the view (wheel zoom about
	/// the cursor, right-button pan).
	/// </summary>
	public sealed class CadViewModel2D
	{
		private readonly FrameworkElement container;
		private Bounds3D modelBounds = new Bounds3D();
		private ArgbColor backColor = new ArgbColor(0, 0, 0);
		private IInteractor zoomInteractor;
		private IInteractor mouseInteractor;
		private double scale = 1.0;
		private double offsetX;
		private double offsetY;
		private bool fitPending;

		public event EventHandler TransformChanged;

		public CadViewModel2D(FrameworkElement container)
		{
			this.container = container;
			this.container.SizeChanged += this.OnContainerSizeChanged;
		}

		public ArgbColor BackColor
		{
			get { return this.backColor; }
		}

		public Matrix4D CompleteTransform
		{
			get
			{
				Matrix4D m = Matrix4D.Identity;
				m.M00 = this.scale;
				m.M11 = -this.scale;
				m.M03 = this.offsetX;
				m.M13 = this.offsetY;
				return m;
			}
		}

		// The view whose CompleteTransform the control reads.
		public CadViewModel2D GetActiveView()
		{
			return this;
		}

		// The extents of the drawing shown, fitted by FitExtents.
		public void SetModelBounds(Bounds3D bounds)
		{
			this.modelBounds = bounds ?? new Bounds3D();
		}

		// The wheel zoom.
		public IInteractor GetZoomInteractor()
		{
			return this.zoomInteractor;
		}

		// The interactor that takes the right-button drags (the pan unless replaced through SetMouseInteractor).
		public IInteractor GetMouseInteractor()
		{
			return this.mouseInteractor;
		}

		public void SetMouseInteractor(IInteractor interactor)
		{
			this.mouseInteractor = interactor;
		}

		public void SetBackColor(ArgbColor color)
		{
			this.backColor = color;
		}

		// Creates the interactors.
		public void CreateInteractors()
		{
			this.zoomInteractor = new ZoomInteractor(this);
			this.mouseInteractor = new PanInteractor(this);
		}

		// Fits the extents into the element, now or as soon as it has a size.
		public void FitExtents()
		{
			double width = this.container.ActualWidth;
			double height = this.container.ActualHeight;
			this.fitPending = width <= 0.0 || height <= 0.0;
			if (this.fitPending || !this.modelBounds.Initialized)
			{
				return;
			}
			Vector3D delta = this.modelBounds.Delta;
			Point3D center = this.modelBounds.Center;
			double fit = Math.Min(delta.X > 0.0 ? width / delta.X : double.MaxValue, delta.Y > 0.0 ? height / delta.Y : double.MaxValue);
			this.scale = fit == double.MaxValue ? 1.0 : 0.95 * fit;
			this.offsetX = width / 2.0 - this.scale * center.X;
			this.offsetY = height / 2.0 + this.scale * center.Y;
			this.OnTransformChanged();
		}

		private void OnContainerSizeChanged(object sender, SizeChangedEventArgs e)
		{
			if (this.fitPending)
			{
				this.FitExtents();
			}
		}

		private void OnTransformChanged()
		{
			if (this.TransformChanged != null)
			{
				this.TransformChanged(this, EventArgs.Empty);
			}
		}

		private void Zoom(double factor, Point2D screenPoint)
		{
			this.scale *= factor;
			this.offsetX = screenPoint.X - (screenPoint.X - this.offsetX) * factor;
			this.offsetY = screenPoint.Y - (screenPoint.Y - this.offsetY) * factor;
			this.fitPending = false;
			this.OnTransformChanged();
		}

		private void Pan(double dx, double dy)
		{
			this.offsetX += dx;
			this.offsetY += dy;
			this.fitPending = false;
			this.OnTransformChanged();
		}

		private abstract class Interactor : IInteractor
		{
			protected readonly CadViewModel2D view;
			private bool isActive;

			protected Interactor(CadViewModel2D view)
			{
				this.view = view;
			}

			public bool IsActive
			{
				get { return this.isActive; }
			}

			public void Activate()
			{
				this.isActive = true;
			}

			public virtual void Deactivate()
			{
				this.isActive = false;
			}

			public virtual bool ProcessMouseButtonDown(CanonicalMouseEventArgs e, InteractionContext context)
			{
				return false;
			}

			public virtual bool ProcessMouseButtonUp(CanonicalMouseEventArgs e, InteractionContext context)
			{
				return false;
			}

			public virtual void ProcessMouseMove(CanonicalMouseEventArgs e, InteractionContext context)
			{
			}

			public virtual void ProcessMouseWheel(CanonicalMouseEventArgs e, InteractionContext context)
			{
			}
		}

		// One wheel notch (120) zooms by 1.2 about the cursor; up zooms in.
		private sealed class ZoomInteractor : Interactor
		{
			public ZoomInteractor(CadViewModel2D view) : base(view)
			{
			}

			public override void ProcessMouseWheel(CanonicalMouseEventArgs e, InteractionContext context)
			{
				if (this.IsActive && e.WheelDelta != 0)
				{
					this.view.Zoom(Math.Pow(1.2, e.WheelDelta / 120.0), e.Position);
				}
			}
		}

		// Moves the view with the mouse between button down and button up.
		private sealed class PanInteractor : Interactor
		{
			private Point2D? last;

			public PanInteractor(CadViewModel2D view) : base(view)
			{
			}

			public override void Deactivate()
			{
				this.last = null;
				base.Deactivate();
			}

			public override bool ProcessMouseButtonDown(CanonicalMouseEventArgs e, InteractionContext context)
			{
				if (!this.IsActive)
				{
					return false;
				}
				this.last = e.Position;
				return true;
			}

			public override void ProcessMouseMove(CanonicalMouseEventArgs e, InteractionContext context)
			{
				if (this.IsActive && this.last.HasValue)
				{
					this.view.Pan(e.Position.X - this.last.Value.X, e.Position.Y - this.last.Value.Y);
					this.last = e.Position;
				}
			}

			public override bool ProcessMouseButtonUp(CanonicalMouseEventArgs e, InteractionContext context)
			{
				bool handled = this.last.HasValue;
				this.last = null;
				return handled;
			}
		}
	}
}
