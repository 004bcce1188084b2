/*
 * Maps a CadScene onto a window: a view rectangle in world units is turned into a GDI+ transform
 * by PrepareAndRender, which then draws the scene's geometry through it. Zoom, fit and offset
 * methods only edit ViewRectangle, so a new render is needed before a change shows, and
 * ScreenToWorld inverts the transform from the last render to turn mouse positions into scene
 * coordinates. Mouse handlers use those coordinates to drive the scene's selection methods and
 * pass events on to the current tool. A saved view can pin the rectangle so that FitToScene
 * restores it instead of fitting to the scene.
 */
using ColourScheme;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace AtlasManaged
{
    public sealed class CadView
    {
        private CadScene _scene;

        /// <summary>
        /// World-to-screen transform rebuilt by each PrepareAndRender; DrawScene and ScreenToWorld
        /// read it, so both reflect the most recent render, and before any render it is the
        /// identity.
        /// </summary>
        private Matrix _matrix = new Matrix();

        private List<Command> _executedCommands = new List<Command>();

        private ITool _tool;

        private bool _swapMouseButtonsInteraction;

        /// <summary>
        /// Copy of ViewRectangle taken by SaveView and restored by FitToScene while _setOrigin is
        /// set.
        /// </summary>
        private System.Drawing.RectangleF _viewArea;

        private bool _setOrigin;

        private bool _useParentLineColourForChildren;

        /// <summary>
        /// Region of the scene to show, in world units, with Location as its minimum X and Y
        /// corner.
        /// </summary>
        public RectangleF ViewRectangle;

        /// <summary>
        /// Pen width in world units, so small that after scaling the strokes render at the thinnest
        /// width GDI+ draws, whatever the zoom.
        /// </summary>
        private const float MINPIXELSIZE = 0.0001f;

        public bool IsFixedView
        {
            get { return _setOrigin; }
        }

        public bool UseParentLineColourForChildren { get {return _useParentLineColourForChildren;} set {_useParentLineColourForChildren = value;} }

        public CadView(CadScene scene)
        {
            _scene = scene;
        }

        /// <summary>
        /// Pins the current rectangle: until ReleaseFixedView is called, FitToScene restores it
        /// instead of refitting to the scene.
        /// </summary>
        public void SaveView()
        {
            _viewArea.Location = ViewRectangle.Location;
            _viewArea.Width = ViewRectangle.Width;
            _viewArea.Height = ViewRectangle.Height;
            _setOrigin = true;
        }

        public void ReleaseFixedView()
        {
            _setOrigin = false;
        }

        public bool MoveDrawingNotCamera { get { return _swapMouseButtonsInteraction; } set { _swapMouseButtonsInteraction = value; } }

        public CadScene Scene { get { return _scene; } set { _scene = value; } }

        public void FitToScene(bool excludeWhite = false)
        {
            if (_scene == null) return;
            if (_setOrigin)
            {
                ViewRectangle.Location = _viewArea.Location;
                ViewRectangle.Width = _viewArea.Width;
                ViewRectangle.Height = _viewArea.Height;
            }
            else
            {
                if (excludeWhite)
                {
                    Color backGroundColour = ColourScheme.ColourScheme.GSSheet;
                    // This overwrites the scene's stored bounds with bounds that leave out
                    // GSSheet-coloured shapes.
                    _scene.RecalculateBoundsExcludingColour(backGroundColour);
                    ViewRectangle.Location = new PointF((float)_scene.xMin, (float)_scene.yMin);
                    ViewRectangle.Width = (float)(_scene.xMax - _scene.xMin);
                    ViewRectangle.Height = (float)(_scene.yMax - _scene.yMin);
                }
                else
                {
                    ViewRectangle.Location = new PointF((float)_scene.xMin, (float)_scene.yMin);
                    ViewRectangle.Width = (float)(_scene.xMax - _scene.xMin);
                    ViewRectangle.Height = (float)(_scene.yMax - _scene.yMin);
                }
            }
        }

        public void SetHorizontalOffset(float x)
        {
            if (_scene == null) return;
            // x is an offset from the scene's left edge; the Y position and the size are kept.
            ViewRectangle.Location = new PointF((float)_scene.xMin + x, ViewRectangle.Location.Y);
        }

        public void ZoomAt(System.Drawing.PointF zoomCenter, float percent)
        {
            if (_scene == null) return;
            // A percent below 1 zooms in and above 1 zooms out.
            float newWidth = ViewRectangle.Width * percent;
            float newHeight = ViewRectangle.Height* percent;
            // The view is never zoomed below one unit in either direction
            if (newWidth < 1f ||  newHeight < 1f )
                return;
            ViewRectangle.Width = newWidth;
            ViewRectangle.Height = newHeight;
            // Keeps zoomCenter at the same relative place: with X 0, width 100, centre 40 and
            // percent 0.75, the width becomes 75 and X becomes 40 + (0 - 40) * 0.75 = 10, so the
            // centre is still 40 percent across.
            ViewRectangle.Location = new PointF(zoomCenter.X + (ViewRectangle.Location.X - zoomCenter.X) * percent,
                 zoomCenter.Y + (ViewRectangle.Location.Y - zoomCenter.Y) * percent);
        }

        public void Render(Graphics graphicsObject, System.Drawing.Size newSize)
        {
            PrepareAndRender(graphicsObject, newSize, false, false, 0.9f, false);
        }

        public void PrepareAndRender(Graphics graphicsObject, System.Drawing.Size newSize, bool blackPen, bool forceFill = false, float zoomFromFit = 0.9f, bool darken = false)
        {
            _matrix.Reset();
            float modelViewWidth = ViewRectangle.Width;
            float modelViewHeight = ViewRectangle.Height;
            float scaleX = newSize.Width / modelViewWidth;
            float scaleY = newSize.Height / modelViewHeight;
            // Uniform scale from the tighter axis, reduced by zoomFromFit to leave a margin.
            // Example: a 200 by 100 view in an 800 by 600 window gives scaleX 4, scaleY 6 and
            // scale 4 * 0.9 = 3.6.
            float scale = Math.Min(scaleX, scaleY);
            scale *= zoomFromFit;
            // scaleWid and scaleHei work out to the window width and height and are used to centre
            // the content.
            float scaleWid = scaleX * modelViewWidth;
            float scaleHei = scaleY * modelViewHeight;
            //
            // Note we basically have an HTML canvas like coordinate space
            // where the X and Y axes are the same direction and polarity as in a windows canvas,
            // the translation are such that 0,0 is at the bottom left of the screen.
            _matrix.Translate(-ViewRectangle.Left, ViewRectangle.Top);
            _matrix.Scale(scale, scale, MatrixOrder.Append);
            // Centring offsets: in the example, X gets (800 - 720) / 2 = 40 and Y gets (600 + 360)
            // / 2 = 480, because after the Y flip model heights count upward on screen from this
            // baseline.
            _matrix.Translate((scaleWid - modelViewWidth * scale) / 2, (scaleHei - -modelViewHeight * scale) / 2, MatrixOrder.Append);
            // The flip is prepended, so it acts on points first: world Y becomes (Top - y) * scale
            // + 480, mapping the example's lower edge to 480 and upper edge to 120, which puts
            // larger Y higher on screen.
            _matrix.Multiply(new Matrix(1, 0, 0, -1, 0, 0));
            DrawScene(graphicsObject, newSize, blackPen, forceFill, zoomFromFit, darken);
        }

        public void DrawScene(Graphics graphicsObject, System.Drawing.Size newSize, bool blackPen, bool forceFill = false, float zoomFromFit = 0.9f, bool darken = false)
        {
            // Uses _matrix as left by the last PrepareAndRender.
            graphicsObject.Transform = _matrix;
            foreach (ManagedGeometry geom in _scene.GetAllGeometry())
            {
                // A sheet is drawn as its outline followed by each of its parts.
                if (geom is ManagedSheet)
                {
                    ManagedGeometry sheetGeom = ((ManagedSheet)geom).Outline;
                    drawGeometry(graphicsObject, blackPen, sheetGeom, sheetGeom.LineColour, forceFill, darken);
                    foreach (ManagedGeometry item in ((ManagedSheet)geom).Parts)
                    {
                        drawGeometry(graphicsObject, blackPen, item, item.LineColour, forceFill, darken);
                    }
                }
                else
                {
                    drawGeometry(graphicsObject, blackPen, geom, geom.LineColour, forceFill, darken);
                }
            }
        }

        private void drawGeometry(Graphics graphicsObject, bool blackPen, ManagedGeometry geometry, System.Drawing.Color parentColor, bool forceFill = false, bool darken = false)
        {
            GraphicsPath path = geometry.GetGraphicsPath();
            // A shape is filled when forced, or when it is selected and blackPen is off, so a
            // black-pen render shows outlines only unless forceFill is set.
            if (forceFill || (geometry.Filled && !blackPen))
            {
                graphicsObject.FillPath(new SolidBrush(geometry.Colour), path);
            }
            // Outlines come from the sub-geometry; colour precedence is the parent colour when
            // enabled, then darkening, with blackPen overriding both.
            foreach (ManagedGeometry geom in geometry.GetSubGeometry())
            {
                GraphicsPath path2 = geom.GetGraphicsPath();
                System.Drawing.Color c = geom.LineColour;
                if (_useParentLineColourForChildren)
                    c = parentColor;
                // when darkening, white lines become black and all others are darkened
                if (darken)
                {
                    // Brightness is exactly 1 only for pure white.
                    if (c.GetBrightness() == 1f)
                    {
                        c = System.Drawing.Color.Black;
                    }
                    else
                    {
                        // A factor of -0.2 scales each channel by 0.8, for example 200 becomes
                        // 160.
                        c = ChangeColorBrightness(c, -0.2f);
                    }

                }
                if (blackPen)
                    c = System.Drawing.Color.Black;
                graphicsObject.DrawPath(new Pen(c, MINPIXELSIZE), path2);
            }
        }

        private Color ChangeColorBrightness(Color color, float correctionFactor)
        {
            float red = (float)color.R;
            float green = (float)color.G;
            float blue = (float)color.B;

            if (correctionFactor < 0)
            {
                // Negative factors scale each channel toward 0; positive factors move each channel
                // that fraction of the way to 255, for example 100 with 0.5 gives 177.5, cast to
                // 177. Alpha is kept.
                correctionFactor = 1 + correctionFactor;
                red *= correctionFactor;
                green *= correctionFactor;
                blue *= correctionFactor;
            }
            else
            {
                red = (255 - red) * correctionFactor + red;
                green = (255 - green) * correctionFactor + green;
                blue = (255 - blue) * correctionFactor + blue;
            }

            return System.Drawing.Color.FromArgb(color.A, (int)red, (int)green, (int)blue);
        }

        /// <summary>
        /// Not implemented; always returns null
        /// </summary>
        /// <param name="numberOfDivisions"></param>
        /// <param name="resolution"></param>
        /// <returns></returns>
        public List<ManagedGeometry> FindShapesAt(int numberOfDivisions, int resolution)
        {
            return null;
        }

        public void HandleSelectClick(object sender, System.Windows.Forms.MouseEventArgs e, bool use_control)
        {
            if (e.Button == MouseButtons.Left)
            {
                if (this._scene != null)
                {
                    // use_control decides whether the hit shape's Filled flag toggles; the scene's
                    // events fire on any hit either way.
                    PointF mousePos = ScreenToWorld(new System.Drawing.Point(e.X, e.Y));
                    _scene.SelectAtPoint(mousePos, use_control);
                }
            }
            // The tool receives every click, of any button, after the scene has handled it.
            if (this._tool != null)
            {
                this._tool.MouseClick(sender, e);
            }
        }
        public void HandleLeftClickFill(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                if (this._scene != null)
                {
                    PointF mousePos = ScreenToWorld(new System.Drawing.Point(e.X, e.Y));
                    // Fills shapes lying wholly right of the clicked X and clears the rest.
                    _scene.FillShapesLeftOf(mousePos);
                }
            }
            if (this._tool != null)
            {
                this._tool.MouseClick(sender, e);
            }
        }

        public void HandleLeftClickUnfill(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                if (this._scene != null)
                {
                    PointF mousePos = ScreenToWorld(new System.Drawing.Point(e.X, e.Y));
                    // Clears shapes whose right edge reaches the clicked X or beyond.
                    _scene.UnfillShapesRightOf(mousePos);
                }
            }
            if (this._tool != null)
            {
                this._tool.MouseClick(sender, e);
            }
        }

        public void ForwardDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (this._tool != null)
            {
                this._tool.MouseDoubleClick(sender, e);
            }
        }

        public void ForwardMouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (this._tool != null)
            {
                this._tool.MouseDown(sender, e);
            }
        }

        public void ForwardMouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (this._tool != null)
            {
                //Alert the tool we've moved it.
                this._tool.MouseMove(sender, e);
            }
        }

        public void ForwardMouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (this._tool != null)
            {
                this._tool.MouseUp(sender, e);
            }
        }

        public void HandleMouseWheel(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            PointF mousePos = ScreenToWorld(new System.Drawing.Point(e.X, e.Y));
            // A negative wheel delta zooms out.
            bool zoomOut = e.Delta < 0;
            ZoomByDirection(mousePos, zoomOut); 
        }
        
        public void ZoomByDirection(PointF zoomCenter, bool zoomOut)
        {
            // With MoveDrawingNotCamera set, the wheel direction is reversed.
            if (_swapMouseButtonsInteraction) 
                zoomOut = !zoomOut;
            if (zoomOut)
            {
                // A factor of 1.5 enlarges the view rectangle, zooming out, and 0.75 shrinks it;
                // ZoomAt ignores a step that would make either side smaller than one unit.
                ZoomAt(zoomCenter, 1.5f);
            }
            else
            {
                ZoomAt(zoomCenter, 0.75f);
            }
        }

        public void SetTool(ITool tool)
        {
            this._tool = tool;
        }

        public PointF ScreenToWorld(System.Drawing.Point point)
        {
            // Inverts a copy so the render transform stays intact; the result matches the screen
            // only as of the last render.
            Matrix invertedMatrix = _matrix.Clone();
            invertedMatrix.Invert();
            PointF[] pointArray = new PointF[1];
            pointArray[0] = point;
            invertedMatrix.TransformPoints(pointArray);
            return pointArray[0];
        }

        public void FitToContent()
        {
            // Fits to plain shapes and both decoration lists, leaving out layer geometry and
            // GSSheet-coloured shapes; if nothing qualifies the minimum stays above the maximum
            // and the view is left as it is.
            double xmin = double.MaxValue, ymin = double.MaxValue, xmax = double.MinValue, ymax = double.MinValue;
            List<ManagedGeometry> geom = new List<ManagedGeometry>();
            geom.AddRange(_scene.Shapes);
            geom.AddRange(_scene.ExtraTopMostDecorationGeometry);
            geom.AddRange(_scene.ExtraDecorationGeometry);
            foreach (ManagedGeometry g in geom)
            {
                if (!(g.Colour == ColourScheme.ColourScheme.GSSheet))
                {
                    xmin = Math.Min(xmin, g.MinX);
                    ymin = Math.Min(ymin, g.MinY);
                    xmax = Math.Max(xmax, g.MaxX);
                    ymax = Math.Max(ymax, g.MaxY);
                }
            }
            geom.Clear();
            if (xmin > xmax || ymin > ymax)
                return;
            SetViewBounds(xmin, ymin, xmax, ymax);
        }

        public void SetViewBounds(double xmin, double ymin, double xmax, double ymax)
        {
            double width = xmax - xmin;
            double height = ymax - ymin;

            double MINCAMXSIZE = 1.11;
            double MINCAMYSIZE = 1.11;
            double cxmin = xmin;
            double cymin = ymin;
            // A side under 1.11 units is widened to 1.11 around its centre: width 0.5 from xmin 10
            // gives diff 0.61 and a left edge at 9.695.
            if (width < MINCAMXSIZE)
            {
                double diff = MINCAMXSIZE - width;
                cxmin = xmin - 0.5 * diff;
                width = MINCAMXSIZE;
            }
            // The height follows the same rule as the width.
            if (height < (float)MINCAMYSIZE)
            {
                double diff = MINCAMYSIZE - height;
                cymin = ymin - 0.5 * diff;
                height = MINCAMYSIZE;
            }
            ViewRectangle.Location = new System.Drawing.PointF((float)cxmin, (float)cymin);
            ViewRectangle.Width = (float)width;
            ViewRectangle.Height = (float)height;
        }
    }
}
