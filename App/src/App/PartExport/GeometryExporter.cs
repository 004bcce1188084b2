/*
 * Turns managed nest geometry into the BasicShapes list of a GeometryConverter. ConvertGeometries
 * creates the converter and feeds each layered geometry to AddLayeredGeometry, which passes only
 * unframed ones on to AddManagedGeometry. That method picks a mapping by the runtime type name:
 * circles map directly, rectangles and polygons become a BasicPoly of line and arc segments,
 * shapes become an outer geometry with inner ones, and groups add one BasicShape per polygon or
 * shape member. Optional extra key/value pairs are copied into the Information dictionaries of
 * added shapes without replacing keys already there.
 */
using System.Collections.Generic;
using AtlasManaged;
using GeometryConverter;
using System.Threading;

namespace App.PartExport
{
    internal static class GeometryExporter
    {
        private static Mutex mutex = new Mutex();

        /// <summary>
        /// Shapes are appended to the new converter in the order of lgs, so an empty list adds none
        /// and a framed entry contributes nothing.
        /// </summary>
        public static global::GeometryConverter.GeometryConverter ConvertGeometries(List<LayeredGeometry> lgs)
        {
            global::GeometryConverter.GeometryConverter gc = new global::GeometryConverter.GeometryConverter();
            foreach (LayeredGeometry lg in lgs)
            {
                Dictionary<string, string> info = new Dictionary<string, string>();
                info.Add("GeomID", lg.NestGeometry.GeomID.ToString());
                // Passes null as extra info, so this path adds no Information entries.
                AddLayeredGeometry(gc, lg, null);
            }
            return gc;
        }

        /// <summary>
        /// Works only when FramedNestGeometry is empty; otherwise it returns without touching gc.
        /// NestGeometry is cast to ManagedGeometry, so a value of another type throws
        /// InvalidCastException.
        /// </summary>
        public static void AddLayeredGeometry(global::GeometryConverter.GeometryConverter gc, LayeredGeometry lg, Dictionary<string, string> extraInfo)
        {
            if (lg.FramedNestGeometry.Count == 0)
            {
                AddManagedGeometry(gc, (ManagedGeometry)lg.NestGeometry, extraInfo);
                // The Count check keeps the index Count - 1 from going negative on an empty list;
                // the pairs go onto the last appended shape, and keys it already has keep their
                // values.
                if (extraInfo != null && gc.BasicShapes.Count != 0)
                {
                    foreach (string str in extraInfo.Keys)
                    {
                        if (!gc.BasicShapes[gc.BasicShapes.Count - 1].Information.ContainsKey(str))
                        {
                            gc.BasicShapes[gc.BasicShapes.Count - 1].Information.Add(str, extraInfo[str]);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Dispatch compares GetType().Name exactly, so a type whose name is not one of the five
        /// cases adds nothing, and a derived class with its own name is not matched by its base
        /// class's case.
        /// </summary>
        public static void AddManagedGeometry(global::GeometryConverter.GeometryConverter gc, ManagedGeometry o, Dictionary<string, string> extraInfo)
        {
            ManagedShape shape;
            ManagedPolygon polygon;
            BasicShape item;
            switch (o.GetType().Name)
            {
                case "ManagedCircle":
                    gc.BasicShapes.Add(new BasicShape(new BasicCircle(((ManagedCircle)o).CentreX, ((ManagedCircle)o).CentreY, ((ManagedCircle)o).Radius)));
                    break;

                case "ManagedRectangle":
                    {
                        // Rectangle outlines are taken from GetPolygon and rebuilt segment by
                        // segment, the same way CreateBasicPoly does it; members other than lines
                        // and arcs are skipped.
                        ManagedPolygon polygon2 = ((ManagedRectangle)o).GetPolygon();
                        int count = polygon2.Members.Count;
                        BasicPoly basic = new BasicPoly();
                        foreach (ManagedGeometry geometry2 in polygon2.Members)
                        {
                            switch (geometry2.GetType().Name)
                            {
                                case "ManagedLine":
                                    {
                                        ManagedLine line = (ManagedLine)geometry2;
                                        BasicLine basicLine = new BasicLine(line.StartPoint.X, line.StartPoint.Y, line.EndPoint.X, line.EndPoint.Y);
                                        basic.AddSubGeometry(basicLine);

                                        break;
                                    }
                                case "ManagedArc":
                                    {
                                        ManagedArc arc = (ManagedArc)geometry2;
                                        // An arc keeps its start, end and centre points plus the
                                        // IsConvex flag; no radius is passed.
                                        BasicArc basicArc = new BasicArc(new BasicPoint(arc.StartPoint.X, arc.StartPoint.Y), new BasicPoint(arc.EndPoint.X, arc.EndPoint.Y), new BasicPoint(arc.CentreX, arc.CentreY), arc.IsConvex);
                                        basic.AddSubGeometry(basicArc);
                                        break;
                                    }
                            }
                        }
                        gc.BasicShapes.Add(new BasicShape(basic));
                        break;
                    }

                case "ManagedPolygon":
                    {
                        ManagedPolygon managedPolygon = (ManagedPolygon)o;
                        int membersCount = managedPolygon.Members.Count;
                        BasicPoly polygon3 = new BasicPoly();
                        foreach (ManagedGeometry geometry in managedPolygon.Members)
                        {
                            switch (geometry.GetType().Name)
                            {
                                case "ManagedLine":
                                    {
                                        ManagedLine line2 = (ManagedLine)geometry;
                                        BasicLine line3 = new BasicLine(line2.StartPoint.X, line2.StartPoint.Y, line2.EndPoint.X, line2.EndPoint.Y);
                                        polygon3.AddSubGeometry(line3);
                                        break;
                                    }
                                case "ManagedArc":
                                    {
                                        ManagedArc arc2 = (ManagedArc)geometry;
                                        BasicArc a = new BasicArc(new BasicPoint(arc2.StartPoint.X, arc2.StartPoint.Y), new BasicPoint(arc2.EndPoint.X, arc2.EndPoint.Y), new BasicPoint(arc2.CentreX, arc2.CentreY), arc2.IsConvex);
                                        polygon3.AddSubGeometry(a);
                                        break;
                                    }
                            }
                        }
                        gc.BasicShapes.Add(new BasicShape(polygon3));
                        break;
                    }

                case "ManagedShape":
                    shape = (ManagedShape)o;
                    item = CreateBasicShape(shape);
                    gc.BasicShapes.Add(item);
                    break;

                // Unlike the outer switch, these checks use is, so subclasses of ManagedPolygon or
                // ManagedShape also match, and other members add no shape. Example: a group of two
                // polygons and a circle appends two BasicShapes.
                case "ManagedGroup":
                    {
                        ManagedGroup group = (ManagedGroup)o;
                        foreach (ManagedGeometry geometry4 in group.Members)
                        {
                            if (geometry4 is ManagedPolygon)
                            {
                                polygon = (ManagedPolygon)geometry4;
                                gc.BasicShapes.Add(new BasicShape(CreateBasicPoly(polygon)));
                            }
                            else if (geometry4 is ManagedShape)
                            {
                                shape = (ManagedShape)geometry4;
                                gc.BasicShapes.Add(CreateBasicShape(shape));
                            }
                            // This loop covers every shape in gc.BasicShapes, including ones added
                            // before this call, and runs once per group member; the ContainsKey
                            // check stops the repeated passes from throwing on a duplicate key and
                            // leaves earlier values in place.
                            if (extraInfo != null)
                            {
                                foreach (string str in extraInfo.Keys)
                                {
                                    foreach (BasicShape shape2 in gc.BasicShapes)
                                    {
                                        if (!shape2.Information.ContainsKey(str))
                                        {
                                            shape2.Information.Add(str, extraInfo[str]);
                                        }
                                    }
                                }
                            }
                        }
                        break;
                    }
            }
        }

        private static BasicCircle CreateBasicCircle(ManagedCircle managedCircle)
        {
            return new BasicCircle(managedCircle.CentreX, managedCircle.CentreY, managedCircle.Radius);
        }

        /// <summary>
        /// Copies each line and arc member in order as a sub-geometry of a new BasicPoly; other
        /// member types are dropped, and a polygon with no members yields an empty poly.
        /// </summary>
        private static BasicPoly CreateBasicPoly(ManagedPolygon managedPolygon)
        {
            int membersCount = managedPolygon.Members.Count;
            BasicPoly basic = new BasicPoly();
            foreach (ManagedGeometry geometry in managedPolygon.Members)
            {
                switch (geometry.GetType().Name)
                {
                    case "ManagedLine":
                        {
                            ManagedLine line = (ManagedLine)geometry;
                            BasicLine basicLine = new BasicLine(line.StartPoint.X, line.StartPoint.Y, line.EndPoint.X, line.EndPoint.Y);
                            basic.AddSubGeometry(basicLine);
                            break;
                        }
                    case "ManagedArc":
                        {
                            ManagedArc arc = (ManagedArc)geometry;
                            BasicArc basicArc = new BasicArc(new BasicPoint(arc.StartPoint.X, arc.StartPoint.Y), new BasicPoint(arc.EndPoint.X, arc.EndPoint.Y), new BasicPoint(arc.CentreX, arc.CentreY), arc.IsConvex);
                            basic.AddSubGeometry(basicArc);
                            break;
                        }
                }
            }
            return basic;
        }

        /// <summary>
        /// The first member becomes the outer geometry of the new BasicShape and each later one is
        /// added with AddInner. Example: members polygon, circle, circle give a shape with a
        /// polygon outline and two inner circles. Returns null when Members is empty.
        /// </summary>
        private static BasicShape CreateBasicShape(ManagedShape managedShape)
        {
            BasicShape basicShape = null;
            foreach (ManagedGeometry geometry in managedShape.Members)
            {
                // Reset for each member; a member that is not a circle, rectangle or polygon
                // leaves it null.
                BasicCompositeGeometry composite = null;
                switch (geometry.GetType().Name)
                {
                    case "ManagedCircle":
                        composite = CreateBasicCircle((ManagedCircle)geometry);
                        break;

                    // Rectangles go through GetPolygon, so they end up as polys rather than a
                    // separate rectangle type.
                    case "ManagedRectangle":
                        composite = CreateBasicPoly(((ManagedRectangle)geometry).GetPolygon());
                        break;

                    case "ManagedPolygon":
                        composite = CreateBasicPoly((ManagedPolygon)geometry);
                        break;
                }
                if (basicShape == null)
                {
                    basicShape = new BasicShape(composite);
                }
                else
                {
                    basicShape.AddInner(composite);
                }
            }
            return basicShape;
        }
    }
}
