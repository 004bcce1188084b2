/*
 * Receives wireframe drawing callbacks and reports them to the console. Points and lines are only
 * printed. Polylines, polyline batches and shapes go through AddPolylines, which prints each
 * vertex and also stores the polyline in one shared list that GetPolylines returns. Shapes are
 * first flattened into polylines.
 */
using System;
using System.Collections.Generic;
using WW.Cad.Drawing;
using static WW.Cad.Drawing.DrawContext;
using WW.Cad.Model.Entities;
using WW.Drawing;
using WW.Math;
using WW.Math.Geometry;
namespace App.Geometry.References
{
    internal sealed class WireframeConsolePrinter : BaseWireframeGraphicsFactory
    {
        [System.Runtime.CompilerServices.SpecialName]
        public List<Polyline4D> GetPolylines()
        {
            // Returns the live list rather than a copy, so the caller sees polylines added by
            // later draw calls.
            return this.polylines;
        }

        public override void DrawPoint(DxfEntity entity, Wireframe wireframe, ArgbColor color, bool forText, Vector4D position)
        {
            Point3D d = (Point3D)position;
            Console.WriteLine("Dot: {0}", d.ToString());
        }

        public override void DrawLine(DxfEntity entity, Wireframe wireframe, ArgbColor color, bool forText, Vector4D startPoint, Vector4D endPoint)
        {
            Point3D start = (Point3D)startPoint;
            Point3D end = (Point3D)endPoint;
            Console.WriteLine("Line, start: {0}, end: {1}", startPoint.ToString(), endPoint.ToString());
        }

        public override void DrawPolylines(DxfEntity entity, Wireframe wireframe, ArgbColor color, bool forText, IList<Polyline4D> polylineList, bool fill, bool correctForBackgroundColor)
        {
            this.AddPolylines(polylineList);
        }

        public override void DrawPolylineBatch(DxfEntity entity, Wireframe wireframe, ArgbColor color, bool forText, IList<Polyline4D> polylineList, bool fill, bool correctForBackgroundColor)
        {
            this.AddPolylines(polylineList);
        }

        public override void DrawShape(DxfEntity entity, Wireframe wireframe, ArgbColor color, bool forText, IShape4D shape)
        {
            // The shape is flattened into polylines using the config's ShapeFlattenEpsilon, then
            // stored and printed like any other polyline.
            this.AddPolylines(shape.ToPolylines4D(wireframe.Config.ShapeFlattenEpsilon));
        }

        private void AddPolylines(IList<Polyline4D> polylineList)
        {
            foreach (Polyline4D polyline in polylineList)
            {
                // Each polyline is stored before it is printed, so the list keeps the order of the
                // draw calls; an empty input list adds nothing.
                this.polylines.Add(polyline);
                Console.WriteLine("Polyline: {");
                // Each vertex is converted to Point3D and printed on its own indented line between
                // the brace lines.
                foreach (Point3D point in (List<Vector4D>)polyline)
                {
                    Console.WriteLine("   {0}", point.ToString());
                }
                Console.WriteLine("}");
            }
        }

        /// <summary>
        /// This list grows across every draw call for the factory's lifetime, since nothing here
        /// clears it.
        /// </summary>
        private List<Polyline4D> polylines = new List<Polyline4D>();
    }
}
