/*
 * Draws a CadScene through a CadView inside a WinForms control and turns mouse and keyboard input
 * into selection, zoom, pan and fit actions on that view. The mouse and key handlers call cadView
 * without a null check, while Paint does check it, so SetScene or LoadScene has to run before
 * input arrives. Middle-button panning has two modes: with continuousPan a timer shifts the view
 * on each tick by an amount based on how far the mouse sits from the press point, and otherwise
 * each mouse move shifts the view by the world distance dragged. While inputLocked is set, every
 * input handler returns at once, but painting goes on.
 */
using AtlasManaged;
using ColourScheme;
using DxfConversion;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using Point = System.Drawing.Point;
using System.Windows.Forms;

namespace App.CadControls
{
    internal class CADControlLt : UserControl
    {
        private List<ManagedGeometry> geometries;        

		private CadView cadView;

        private bool selectionEnabled;

        private Color backgroundColour;

        private Timer panTimer;

        /// <summary>
        /// Sets the direction of both pan modes: when true the pan offset is subtracted from the
        /// view location, and when false it is added. SetScene also copies it into the CadView.
        /// </summary>
        protected bool moveDrawingNotCamera;

        private bool continuousPan;

        private bool isPanning;

        private bool inputLocked;

        private bool fitToView;

        private ControlsAdvanced.OnSceneModified sceneChanged;

        /// <summary>
        /// This is the fixed press point for continuous panning. The timer measures the distance
        /// from here.
        /// </summary>
        private Point panOrigin;

        /// <summary>
        /// This is the latest mouse position in continuous mode. In drag mode it holds the previous
        /// position, and each move replaces it.
        /// </summary>
        private Point panCurrent;

        private IContainer components;

        /// <summary>
        /// The flag is read only when SetScene next calls FitToScene, so it does not change the
        /// view that is showing now.
        /// </summary>
        public void FitToView(bool value)
        {
            fitToView = value;
        }

        public void SelectionEnabled(bool value)
        {
            selectionEnabled = value;
        }

        public CADControlLt()
        {
            geometries = new List<ManagedGeometry>();
            backgroundColour = ColourScheme.ColourScheme.GSCADBackground;
            selectionEnabled = true;
            InitializeComponent();
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            panTimer = new Timer();
            // A 20 ms interval gives about 50 pan steps per second while the middle button is
            // held.
            panTimer.Interval = 20;
            panTimer.Tick += PanTimer_Tick;
        }

        private void PanTimer_Tick(object sender, EventArgs e)
        {
            System.Threading.Thread.CurrentThread.Priority = System.Threading.ThreadPriority.Normal;
            float scaleX = cadView.ViewRectangle.Width / (float)ClientRectangle.Width;
            float scaleY = cadView.ViewRectangle.Height / (float)ClientRectangle.Height;
            // This is the world-units-per-pixel scale divided by 5. For example, a view 1000 wide
            // in a 500 px client and 800 high in a 400 px client gives scales of 2 and 2, so step
            // is 0.4.
            float step = Math.Min(scaleX, scaleY) / 5f;
            double dx = (float)(panCurrent.X - panOrigin.X);
            double dy = (float)(panCurrent.Y - panOrigin.Y);
            // This is a 5-pixel dead zone. An offset of (3,4) has length exactly 5, so it does not
            // pan.
            if (Math.Sqrt(dx * dx + dy * dy) > 5.0)
            {
                // The Y difference is taken the other way round from X, so dragging down by 10 px
                // with step 0.4 gives a Y offset of -4.
                PointF offset = new PointF((float)(panCurrent.X - panOrigin.X) * step, (float)(panOrigin.Y - panCurrent.Y) * step);
                if (moveDrawingNotCamera)
                {
                    cadView.ViewRectangle.Location = new PointF(cadView.ViewRectangle.Location.X - offset.X, cadView.ViewRectangle.Location.Y - offset.Y);
                }
                else
                {
                    cadView.ViewRectangle.Location = new PointF(cadView.ViewRectangle.Location.X + offset.X, cadView.ViewRectangle.Location.Y + offset.Y);
                }
                Refresh();
            }
        }

        /// <summary>
        /// The CadView is created only on the first call. Later calls reuse it and swap its scene,
        /// then fit, repaint and raise sceneChanged.
        /// </summary>
        public void SetScene(CadScene scene)
        {
            if (cadView == null)
            {
                cadView = new CadView(scene);
            }
            cadView.MoveDrawingNotCamera = moveDrawingNotCamera;
            cadView.Scene = scene;
            cadView.FitToScene(fitToView);
            RefreshView();
            if (sceneChanged != null)
            {
                sceneChanged();
            }
        }

        public CadView ActiveView2()
        {
            return cadView;
        }

        public void LoadScene(CadScene scene)
        {
            // SetScene already raises sceneChanged, and this method raises it again afterwards.
            SetScene(scene);
            if (sceneChanged != null)
            {
                sceneChanged();
            }
        }

        private void RefreshView()
        {
            Refresh();
        }

        private void CADControlLt_Paint(object sender, PaintEventArgs e)
        {
            Graphics graphics = e.Graphics;
            graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
            // The control is cleared first, so before any scene is set it shows only the
            // background colour.
            graphics.Clear(backgroundColour);
            if (cadView != null && cadView.Scene != null)
            {
                cadView.Render(graphics, ClientSize);
            }
        }

        private void CADControlLt_MouseClick(object sender, MouseEventArgs e)
        {
            if (inputLocked)
            {
                return;
            }
            // Only the left button selects on a single click, and other buttons do nothing here.
            if (e.Button == MouseButtons.Left && selectionEnabled)
            {
                cadView.HandleSelectClick(sender, e, selectionEnabled);
                Refresh();
                return;
            }
        }

        private void CADControlLt_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (inputLocked)
            {
                return;
            }
            // Unlike the single click, a double click with any button is passed on for selection.
            if (selectionEnabled)
            {
                cadView.HandleSelectClick(sender, e, selectionEnabled);
                Refresh();
            }
        }

        private void CADControlLt_MouseDown(object sender, MouseEventArgs e)
        {
            if (inputLocked)
            {
                return;
            }
            if (e.Button == MouseButtons.Middle)
            {
                Cursor = Cursors.NoMove2D;
                // In continuous mode both points start at the press position, so no pan happens
                // until the mouse leaves the 5-pixel dead zone.
                if (continuousPan)
                {
                    panOrigin = new Point(e.X, e.Y);
                    panCurrent = new Point(e.X, e.Y);
                    panTimer.Start();
                }
                else
                {
                    isPanning = true;
                    panCurrent = new Point(e.X, e.Y);
                }
            }
            // Every button press is forwarded to the view, including middle presses that also
            // start a pan.
            cadView.ForwardMouseDown(sender, e);
        }

        private void CADControlLt_MouseMove(object sender, MouseEventArgs e)
        {
            if (inputLocked)
            {
                return;
            }
            if (e.Button == MouseButtons.Middle)
            {
                if (continuousPan)
                {
                    panCurrent = new Point(e.X, e.Y);
                }
                else if (isPanning)
                {
                    Point mousePoint = new Point(e.X, e.Y);
                    // Both screen points are turned into world points, so the shift is in world
                    // units and follows the current zoom.
                    PointF previousWorld = cadView.ScreenToWorld(panCurrent);
                    PointF currentWorld = cadView.ScreenToWorld(mousePoint);
                    PointF pointF = new PointF(currentWorld.X - previousWorld.X, currentWorld.Y - previousWorld.Y);
                    if (moveDrawingNotCamera)
                    {
                        cadView.ViewRectangle.Location = new PointF(cadView.ViewRectangle.Location.X - pointF.X, cadView.ViewRectangle.Location.Y - pointF.Y);
                    }
                    else
                    {
                        cadView.ViewRectangle.Location = new PointF(cadView.ViewRectangle.Location.X + pointF.X, cadView.ViewRectangle.Location.Y + pointF.Y);
                    }
                    // Moving the reference point to here makes the next move measure only the new
                    // movement, not the total since the press.
                    panCurrent = mousePoint;
                    Refresh();
                }
            }
            // Moves are forwarded whatever button is held and whether or not a pan is running.
            cadView.ForwardMouseMove(sender, e);
        }

        private void CADControlLt_MouseUp(object sender, MouseEventArgs e)
        {
            if (inputLocked)
            {
                return;
            }
            if (e.Button == MouseButtons.Middle)
            {
                Cursor = Cursors.Arrow;
                if (continuousPan)
                {
                    panTimer.Stop();
                }
                else
                {
                    isPanning = false;
                }
            }
            cadView.ForwardMouseUp(sender, e);
        }

        private void CADControlLt_MouseWheel(object sender, MouseEventArgs e)
        {
            if (inputLocked)
            {
                return;
            }
            cadView.HandleMouseWheel(sender, e);
            Refresh();
        }

        private void CADControlLt_KeyDown(object sender, KeyEventArgs e)
        {
            if (inputLocked)
            {
                return;
            }
            if (e.KeyCode == Keys.F || e.KeyCode == Keys.Home)
            {
                // Passing false here ignores the fitToView flag for the F and Home keys.
                cadView.FitToScene(false);
                Refresh();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// All input and paint handlers are wired here. The constructor calls this before setting
        /// the paint styles and creating the pan timer.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(CADControlLt));
            SuspendLayout();
            base.AutoScaleMode = AutoScaleMode.None;
            Cursor = Cursors.Default;
            base.DoubleBuffered = true;
            base.Name = "CADControlLt";
            base.Size = new Size(251, 251);
            MouseWheel += CADControlLt_MouseWheel;
            Paint += CADControlLt_Paint;
            MouseMove += CADControlLt_MouseMove;
            MouseDoubleClick += CADControlLt_MouseDoubleClick;
            MouseClick += CADControlLt_MouseClick;
            MouseDown += CADControlLt_MouseDown;
            MouseUp += CADControlLt_MouseUp;
            KeyDown += new KeyEventHandler(CADControlLt_KeyDown);
            ResumeLayout(false);
        }
    }
}
