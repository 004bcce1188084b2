/*
 * Shows a DXF model or a paper-space layout on a canvas view and lets the user pan and zoom it
 * with the mouse. Mouse events arrive either from the control's own drawingContainer grid or,
 * through the internal ProcessExternal methods, from a caller's container grid. Both paths pass
 * canonical mouse arguments and an interaction context built from that grid to the view model's
 * mouse or zoom interactor. Wheel zooms also rescale path stroke widths, and every handler raises
 * ViewChanged with the active view's complete transform. The constructor must build the view model
 * and canvas view before Model is set.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

using WW.Cad.Model;
using WW.Cad.Model.Entities;
using WW.Cad.Model.Objects;
using WW.Cad.Model.Tables;
using WW.Cad.IO;
using CadWPF;
using WW.Cad.Drawing.GDI;
using WW.Cad.Drawing;
using WW.Actions;
using WW.Cad.Base;
using Import;
using PersistSettings;
using WW.Drawing;
using WW.Drawing.Printing;

namespace ImportWPF
{
    /// <summary>
    /// Interaction logic for AutoCadControl.xaml
    /// </summary>
    public sealed partial class AutoCadControl : UserControl
    {
        /// <summary>
        /// Subscribers receive the active view's complete transform after each handled mouse event
        /// and so can follow the current pan and zoom.
        /// </summary>
        public delegate void OnViewChanged(WW.Math.Matrix4D matrix4D);
        public event OnViewChanged ViewChanged;

        /// <summary>
        /// Kept after Model is set; its DxfModel and bounds decide what is shown and how the view
        /// is fitted.
        /// </summary>
        private AutoCadModel autoCadModel;
        /// <summary>
        /// True from ProcessExternalRightButtonDown until ProcessExternalRightButtonUp. While it is
        /// set, the control's own move and right-button-up handlers return early, so only the
        /// external grid's events drive the drag.
        /// </summary>
        private bool _bExternalPanController;
        public CadViewModel2D cadViewModel;

        private ICadView2D currentCadView;
        private CanvasCadView2D canvasCadView;

        /// <summary>
        /// Canvas_LostMouseCapture restores this interactor as the mouse interactor and then clears
        /// it.
        /// </summary>
        private IInteractor beforeOverrideInteractor;

        #region CanvasCadView2D event handlers

        private void Canvas_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            // When Settings.CadView.MoveWork is set, the wheel delta is negated to reverse the
            // zoom direction, so a delta of 120 becomes -120.
            if (Settings.CadView.MoveWork)
            {
                e = new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, -e.Delta);
            }
            // The wheel is handled only while the mouse interactor (GetMouseInteractor) is missing or
            // inactive, so it does nothing during a right-button drag. The zoom interactor
            // (GetZoomInteractor) is activated for this single event and then deactivated again.
            if (cadViewModel.GetMouseInteractor() == null || !cadViewModel.GetMouseInteractor().IsActive)
            {
                cadViewModel.GetZoomInteractor().Activate();
                cadViewModel.GetZoomInteractor().ProcessMouseWheel(new CanonicalMouseEventArgs(e, drawingContainer), GetInteractionContext(drawingContainer));
                cadViewModel.GetZoomInteractor().Deactivate();
            }
            AdjustStrokeThickness();
            SendViewChanged();
        }

        /// <summary>
        /// Follows the same zoom path as Canvas_MouseWheel, but positions and size come from the
        /// caller's grid, and the MoveWork reversal is not applied.
        /// </summary>
        internal void ProcessExternalMouseWheel(MouseWheelEventArgs e, Grid containerGrid)
        {
            if (cadViewModel.GetMouseInteractor() == null || !cadViewModel.GetMouseInteractor().IsActive)
            {
                cadViewModel.GetZoomInteractor().Activate();
                cadViewModel.GetZoomInteractor().ProcessMouseWheel(new CanonicalMouseEventArgs(e, containerGrid), GetInteractionContext(containerGrid));
                cadViewModel.GetZoomInteractor().Deactivate();
            }
            AdjustStrokeThickness();
            SendViewChanged();
        }

        /// <summary>
        /// Keeps path lines at a constant on-screen width by dividing 0.5 by the transform's M00
        /// scale term. For example, at a scale of 4 the stroke is 0.125 model units, which draws as
        /// about half a pixel. This needs drawingContainer's first child to be a Grid whose first
        /// child is the Canvas that holds the paths.
        /// </summary>
        private void AdjustStrokeThickness()
        {
            foreach (UIElement element in ((drawingContainer.Children[0] as Grid).Children[0] as Canvas).Children)
            {
                if (element is System.Windows.Shapes.Path)
                {
                    (element as System.Windows.Shapes.Path).StrokeThickness = 0.5 / cadViewModel.GetActiveView().CompleteTransform.M00;
                }
            }
        }

        private void Canvas_RightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Capture makes moves and the button-up reach this grid even when the cursor leaves
            // it. Releasing the capture raises LostMouseCapture, which deactivates the mouse interactor
            // (GetMouseInteractor).
            drawingContainer.CaptureMouse();
            cadViewModel.GetMouseInteractor().Activate();
            e.Handled = cadViewModel.GetMouseInteractor().ProcessMouseButtonDown(new CanonicalMouseEventArgs(e, drawingContainer), GetInteractionContext(drawingContainer));
            SendViewChanged();
        }

        /// <summary>
        /// Takes no capture on drawingContainer, so LostMouseCapture does not end this drag.
        /// ProcessExternalRightButtonUp deactivates the interactor itself instead.
        /// </summary>
        internal void ProcessExternalRightButtonDown(MouseButtonEventArgs e, Grid containerGrid)
        {
            _bExternalPanController = true;
            cadViewModel.GetMouseInteractor().Activate();
            e.Handled = cadViewModel.GetMouseInteractor().ProcessMouseButtonDown(new CanonicalMouseEventArgs(e, containerGrid), GetInteractionContext(containerGrid));
            SendViewChanged();
        }

        /// <summary>
        /// The context uses the grid's current pixel size, the active view's complete transform and
        /// the colour scheme's background colour. Size and transform are read at each call, so
        /// every event sees the latest zoom.
        /// </summary>
        private InteractionContext GetInteractionContext(Grid grid)
        {
            return new InteractionContext(new WW.Math.Geometry.Rectangle2D(0, 0, grid.ActualWidth, grid.ActualHeight),
                (cadViewModel.GetActiveView()).CompleteTransform, false, new ArgbColor((int)ColourScheme.ColourScheme.GSCADBackground.R, (int)ColourScheme.ColourScheme.GSCADBackground.G, (int)ColourScheme.ColourScheme.GSCADBackground.B));
        }

        private void Canvas_RightButtonUp(object sender, MouseButtonEventArgs e)
        {
            // While an external pan is running, the button-up is left for
            // ProcessExternalRightButtonUp to finish.
            if (_bExternalPanController)
            {
                return;
            }
            if (cadViewModel.GetMouseInteractor() != null)
            {
                // The capture is released before the interactor receives the button-up.
                drawingContainer.ReleaseMouseCapture();
                e.Handled = cadViewModel.GetMouseInteractor().ProcessMouseButtonUp(new CanonicalMouseEventArgs(e, drawingContainer), GetInteractionContext(drawingContainer));
            }
            SendViewChanged();
        }

        internal void ProcessExternalRightButtonUp(MouseButtonEventArgs e, Grid containerGrid)
        {
            if (cadViewModel.GetMouseInteractor() != null)
            {
                e.Handled = cadViewModel.GetMouseInteractor().ProcessMouseButtonUp(new CanonicalMouseEventArgs(e, containerGrid), GetInteractionContext(containerGrid));
                cadViewModel.GetMouseInteractor().Deactivate();
            }
            SendViewChanged();
            // The flag is cleared last, so the control's own handlers keep ignoring events until
            // the external button-up has been processed.
            _bExternalPanController = false;
        }

        private void Canvas_MouseMove(object sender, MouseEventArgs e)
        {
            // Moves are ignored here during an external pan, so the drag is not applied twice with
            // coordinates from two different grids.
            if (_bExternalPanController)
            {
                return;
            }
            if (cadViewModel.GetMouseInteractor() != null)
            {
                cadViewModel.GetMouseInteractor().ProcessMouseMove(new CanonicalMouseEventArgs(e, drawingContainer), GetInteractionContext(drawingContainer));
            }
            SendViewChanged();
        }

        internal void ProcessExternalMouseMove(MouseEventArgs e, Grid containerGrid)
        {
            if (cadViewModel.GetMouseInteractor() != null)
            {
                cadViewModel.GetMouseInteractor().ProcessMouseMove(new CanonicalMouseEventArgs(e, containerGrid), GetInteractionContext(containerGrid));
            }
            SendViewChanged();
        }

        /// <summary>
        /// Runs on any loss of capture, including the release in Canvas_RightButtonUp. This is
        /// where a right-button pan started on this control is deactivated.
        /// </summary>
        private void Canvas_LostMouseCapture(object sender, MouseEventArgs e)
        {
            if (cadViewModel.GetMouseInteractor() != null)
            {
                cadViewModel.GetMouseInteractor().Deactivate();
                if (beforeOverrideInteractor != null)
                {
                    cadViewModel.SetMouseInteractor(beforeOverrideInteractor);
                    beforeOverrideInteractor = null;
                }
            }
            SendViewChanged();
        }

        #endregion

        



        /// <summary>
        /// The setter requires a non-null value, because its DxfModel is read at once. In both
        /// branches the model bounds are set and the extents fitted before drawing.
        /// </summary>
        public AutoCadModel Model
        {
            set
            {
                autoCadModel = value;
                WW.Cad.Model.DxfModel editDxfModel = autoCadModel.DxfModel;
                // A layout is shown only when the active layout exists, is not the model layout,
                // and the header does not ask for model space. Otherwise model space is drawn and
                // the stroke widths are adjusted to the fitted zoom.
                if (editDxfModel.ActiveLayout != null && editDxfModel.ActiveLayout != editDxfModel.ModelLayout
                    && !editDxfModel.Header.ShowModelSpace)
                {
                    DxfLayout layout = editDxfModel.ActiveLayout;
                    cadViewModel.SetModelBounds(autoCadModel.GetBounds());
                    cadViewModel.FitExtents();
                    canvasCadView.ShowLayout(editDxfModel, layout, null, WW.Math.Matrix4D.Identity);
                }
                else
                {
                    cadViewModel.SetModelBounds(autoCadModel.GetBounds());
                    cadViewModel.FitExtents();
                    canvasCadView.ShowModel(editDxfModel, WW.Math.Matrix4D.Identity);
                    AdjustStrokeThickness();
                }
            }
        }

        private void SendViewChanged()
        {
            // The event is raised only when it has subscribers.
            if (ViewChanged != null)
            {
                ViewChanged((cadViewModel.GetActiveView()).CompleteTransform);
            }
        }

        private void UserControl_SizeChanged_1(object sender, SizeChangedEventArgs e)
        {
        }

        public void Redraw()
        {
            canvasCadView.Redraw();
        }

        /// <summary>
        /// The setter ignores the current value and refreshes the old view before switching. It
        /// then replaces drawingContainer's children with the new view's element and binds the new
        /// view to cadViewModel. Setting null leaves the container empty.
        /// </summary>
        public ICadView2D CurrentCadView
        {
            get
            {
                return currentCadView;
            }
            set
            {
                if (value == currentCadView)
                {
                    return;
                }
                if (currentCadView != null)
                {
                    currentCadView.Refresh();
                }
                currentCadView = value;
                drawingContainer.Children.Clear();
                if (currentCadView != null)
                {
                    drawingContainer.Children.Add(currentCadView.GetView());
                    currentCadView.SetViewModel(cadViewModel);
                }
            }
        }

        /// <summary>
        /// InitializeComponent must run first so that drawingContainer exists when Init hands it to
        /// the view model.
        /// </summary>
        public AutoCadControl()
            : base()
        {
            InitializeComponent();
            Init();
            drawingContainer.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, ColourScheme.ColourScheme.GSCADBackground.R,
                ColourScheme.ColourScheme.GSCADBackground.G, ColourScheme.ColourScheme.GSCADBackground.B));
        }
        private void Init()
        {
            // The view model is bound to drawingContainer, the same grid the mouse handlers use
            // for coordinates.
            cadViewModel = new CadViewModel2D(drawingContainer);
            cadViewModel.SetBackColor(ArgbColor.FromRgb((int)ColourScheme.ColourScheme.GSCADBackground.R, (int)ColourScheme.ColourScheme.GSCADBackground.G, (int)ColourScheme.ColourScheme.GSCADBackground.B));
            cadViewModel.CreateInteractors();
            canvasCadView = new CanvasCadView2D();
            // Assigning through the property, not the field, puts the canvas view's element into
            // drawingContainer and binds it to cadViewModel.
            CurrentCadView = canvasCadView;
        }
    }
}
