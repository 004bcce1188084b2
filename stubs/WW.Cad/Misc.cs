// Stand-in for WW.Cad.Base (progress events) and WW.Actions (the interaction types of the WPF CAD view).
using System;
using System.Windows;
using System.Windows.Input;
using WW.Drawing;
using WW.Math;
using WW.Math.Geometry;

namespace WW.Cad.Base
{
	/// <summary>
	/// Holds progress event data and the mouse, context and interactor types that the CAD view's
	/// interaction code uses.
	/// </summary>
	public sealed class ProgressEventArgs : EventArgs
	{
		public readonly double Progress;
		public readonly string Message;

		public ProgressEventArgs(double progress, string message)
		{
			this.Progress = progress;
			this.Message = message;
		}
	}
}

namespace WW.Actions
{
	// A mouse event in the coordinates of the element it is measured against.
	public sealed class CanonicalMouseEventArgs
	{
		public readonly Point2D Position;
		public readonly int WheelDelta;
		public readonly bool LeftButton;
		public readonly bool RightButton;
		public readonly bool MiddleButton;

		public CanonicalMouseEventArgs(MouseEventArgs e, IInputElement relativeTo)
		{
			System.Windows.Point p = e.GetPosition(relativeTo);
			this.Position = new Point2D(p.X, p.Y);
			this.WheelDelta = e is MouseWheelEventArgs ? ((MouseWheelEventArgs)e).Delta : 0;
			this.LeftButton = e.LeftButton == MouseButtonState.Pressed;
			this.RightButton = e.RightButton == MouseButtonState.Pressed;
			this.MiddleButton = e.MiddleButton == MouseButtonState.Pressed;
		}
	}

	public sealed class InteractionContext
	{
		public readonly Rectangle2D CanvasRectangle;
		public readonly Matrix4D ProjectionTransform;
		public readonly bool ProjectionFlipsOrientation;
		public readonly ArgbColor BackColor;

		public InteractionContext(Rectangle2D canvasRectangle, Matrix4D projectionTransform, bool projectionFlipsOrientation, ArgbColor backColor)
		{
			this.CanvasRectangle = canvasRectangle;
			this.ProjectionTransform = projectionTransform;
			this.ProjectionFlipsOrientation = projectionFlipsOrientation;
			this.BackColor = backColor;
		}
	}

	public interface IInteractor
	{
		bool IsActive { get; }
		void Activate();
		void Deactivate();
		bool ProcessMouseButtonDown(CanonicalMouseEventArgs e, InteractionContext context);
		bool ProcessMouseButtonUp(CanonicalMouseEventArgs e, InteractionContext context);
		void ProcessMouseMove(CanonicalMouseEventArgs e, InteractionContext context);
		void ProcessMouseWheel(CanonicalMouseEventArgs e, InteractionContext context);
	}
}
