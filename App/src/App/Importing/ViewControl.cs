/*
 * WinForms control that draws a DXF model through GDIGraphics3D, fitted to its client area.
 * SetModel whitens black entities, builds the drawables, measures their bounds and derives the
 * view transform before repainting. OnResize refits the transform, and Rebuild regenerates the
 * drawables in the same order. The translation and scale fields keep their initial values in this
 * class, so the fitted transform depends only on the bounds and the client size.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using WW.Cad.Base;
using WW.Cad.Drawing;
using WW.Cad.Drawing.GDI;
using WW.Cad.Model;
using WW.Cad.Model.Entities;
using WW.Drawing;
using WW.Math;

namespace App.Importing
{
    internal sealed class ViewControl : UserControl
    {
        private DxfModel model;

        private GDIGraphics3D graphics3D;

        private Bounds3D bounds;

        private Matrix4D modelTransform = Matrix4D.Identity;

        private Vector3D translation = Vector3D.Zero;

        private double scale = 1.0;

        private IContainer components;

        public ViewControl()
        {
            InitializeComponent();
            // These styles give double buffering and full custom painting, since OnPaint draws the
            // whole client area itself.
            SetStyle(ControlStyles.AllPaintingInWmPaint, value: true);
            SetStyle(ControlStyles.DoubleBuffer, value: true);
            SetStyle(ControlStyles.UserPaint, value: true);
            // InitializeComponent has already set BackColor to black, and that color becomes the
            // renderer's background.
            graphics3D = new GDIGraphics3D(new GraphicsConfig((ArgbColor)BackColor, true));
            bounds = new Bounds3D();
        }

        public DxfModel GetModel()
        {
            return model;
        }

        public void SetModel(DxfModel newModel)
        {
            model = newModel;
            if (model != null)
            {
                // Reset first so that a previous model's extent does not widen the new bounds.
                bounds.Reset();
                for (int i = 0; i < model.Entities.Count; i++)
                {
                    DxfEntity dxfEntity = model.Entities[i];
                    // An entity whose packed RGB is 0 is recolored white so it stays visible on
                    // the black background.
                    if (dxfEntity.Color.Rgb == 0)
                    {
                        dxfEntity.Color = EntityColor.CreateFromRgb(byte.MaxValue, byte.MaxValue, byte.MaxValue);
                    }
                }
                graphics3D.CreateDrawables(model);
                graphics3D.GraphicsConfig.NoOfArcLineSegments = 150;
                // The bounds can only be measured after CreateDrawables, and UpdateTransform needs
                // them to fit the view.
                graphics3D.BoundingBox(bounds, modelTransform);
                UpdateTransform();
                Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            graphics3D.Draw(e.Graphics, ClientRectangle);
        }

        private Matrix4D UpdateTransform()
        {
            // InitializeComponent sets Size before the constructor creates graphics3D, so OnResize
            // can reach this method while graphics3D is still null.
            if (graphics3D == null)
            {
                return Matrix4D.Identity;
            }
            Matrix4D transform = Matrix4D.Identity;
            if (model != null && bounds != null)
            {
                // Integer division comes first, so a height of 347 gives 173.
                double halfHeight = ClientSize.Height / 2;
                double halfWidth = ClientSize.Width / 2;
                double margin = 5.0;
                // Read the product right to left. GetScaleTransform maps Corner1 to (5, height-10)
                // and Corner2 to (width-10, 5), then scaling happens about a fixed point, then the
                // pan translation is applied. With scale 1 and zero translation, the outer three
                // terms cancel to identity.
                transform = Transformation4D.Translation(translation) * Transformation4D.Translation(halfHeight, halfWidth, 0.0) * Transformation4D.Scaling(scale) * Transformation4D.Translation(-halfHeight, -halfWidth, 0.0) * DxfUtil.GetScaleTransform(bounds.Corner1, bounds.Corner2, bounds.Center, new Point3D(margin, (double)ClientSize.Height - 10.0, 0.0), new Point3D((double)ClientSize.Width - 10.0, margin, 0.0), new Point3D(ClientSize.Width / 2, ClientSize.Height / 2, 0.0));
            }
            // modelTransform applies to the model first, and the view fit applies after it.
            graphics3D.To2DTransform = transform * modelTransform;
            return transform;
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            UpdateTransform();
            Invalidate();
        }

        public void Rebuild()
        {
            bounds.Reset();
            graphics3D.Clear();
            // Clears old drawables before regenerating them, then refits the bounds and the
            // transform in the same order as SetModel.
            graphics3D.CreateDrawables(model, Matrix4D.Identity);
            graphics3D.BoundingBox(bounds, modelTransform);
            UpdateTransform();
            Invalidate();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            AutoScaleMode = AutoScaleMode.None;
            BackColor = System.Drawing.Color.Black;
            Name = "ViewControl";
            Size = new Size(432, 348);
            ResumeLayout(false);
        }
    }
}
