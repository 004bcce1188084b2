/*
 * A layout sheet: one sheet geometry, the parts placed on it, a reference point, a quantity and a
 * nest id, plus metrics that measure how much of the sheet the parts fill. Rotate, Translate and
 * Scale move the sheet, every part and the reference point together, so they stay in one
 * coordinate frame. Two XML forms exist, chosen by the caller. The placement form writes only
 * template ids, angles and reference points, and rebuilding from it needs a NestProblem with
 * matching templates. The full form writes every geometry. Binary serialization carries only the
 * sheet and the parts.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using UnitsHelper;
using System.Xml;
using System.Xml.Schema;
using System.Globalization;

namespace AtlasManaged
{
    [Serializable]
    public sealed class LayeredSheet : ISerializable
    {
        #region Members
        /// <summary>
        /// Defaults to 1. The full-form ReadXml overwrites it with 0 when qty is missing, because
        /// int.TryParse writes 0 on failure.
        /// </summary>
        private int nestQuantity = 1;
        private int nestId = -1;

        /// <summary>
        /// Null after the parameterless constructor until Sheet or ReadXml sets it. The dimension
        /// and utilisation members read it without a null check.
        /// </summary>
        private ManagedGeometry sheetGeometry;
        private List<LayeredGeometry> parts = new List<LayeredGeometry>();

        /// <summary>
        /// Moved together with the sheet by Rotate, Translate, Scale and placement-form ReadXml.
        /// The full-form ReadXml resets it to the sheet's reference point.
        /// </summary>
        private Point extRefPoint = new Point(0, 0);
        /// <summary>
        /// If the sheet is already pathed or not.
        /// </summary>
        private bool isToolPathedAlready = false;
        #endregion
        #region Properties
        public int NestID
        {
            get { return nestId; }
            set { nestId = value; }
        }

        public int NestQuantity
        {
            get { return nestQuantity; }
            set { nestQuantity = value; }
        }
        public bool IsToolPathedAlready
        {
            get { return isToolPathedAlready; }
            set { isToolPathedAlready = value; }
        }
        public Point ExtRefPoint
        {
            get { return extRefPoint; }
            set { extRefPoint = value; }
        }
        public ManagedGeometry Sheet
        {
            get { return sheetGeometry; }
            set { sheetGeometry = value; }
        }

        /// <summary>
        /// Passes the width through UnitSystem.MMValToUnitValStr and parses the resulting string
        /// back with the current culture.
        /// </summary>
        public double XDim
        {
            get { return double.Parse(UnitSystem.MMValToUnitValStr(sheetGeometry.Width)); }
        }

        public double YDim
        {
            get { return double.Parse(UnitSystem.MMValToUnitValStr(sheetGeometry.Height)); }
        }

        /// <summary>
        /// Returns the live list, so callers that add or remove parts change this sheet directly.
        /// </summary>
        public List<LayeredGeometry> Parts
        {
            get { return parts; }
        }
        /// <summary>
        /// Utilisation = area of all layered geometries / area of sheet
        /// </summary>
        public double Utilisation
        {
            get
            {
                // Sums the areas of every part's NestGeometry and divides by the sheet area. For
                // example, parts of 200 and 300 on a sheet of 1000 give 0.5. With no parts the
                // result is 0 for any non-zero sheet area.
                double dblTotalLGArea = 0;
                for (int i = 0; i < parts.Count; i++)
                {
                    dblTotalLGArea += parts[i].NestGeometry.Area;
                }
                return dblTotalLGArea / sheetGeometry.Area;
            }
        }
        /// <summary>
        /// Calculated as the total LG area / area of the bounding box of all nesting geometries
        /// </summary>
        public double NestedUtilisation
        {
            get
            {
                double dblTotalLGArea = 0;
                // The ±1e8 start values only work while part coordinates stay inside that range.
                double dblMinX = 1e+8;
                double dblMaxX = -1e+8;
                double dblMinY = 1e+8;
                double dblMaxY = -1e+8;
                double dblNestedArea = 0;
                foreach (LayeredGeometry lGeom in parts)
                {
                    dblTotalLGArea += lGeom.NestGeometry.Area;
                    // MinX1 is the minimum x-value of all the nesting geometry bounding boxes.
                    dblMinX = Math.Min(dblMinX, lGeom.NestGeometry.MinX);
                    // MaxX1 is the maximum x-value of all the nesting geometry bounding boxes.
                    dblMaxX = Math.Max(dblMaxX, lGeom.NestGeometry.MaxX);
                    // MinY1 is the minimum y-value of all the nesting geometry bounding boxes.
                    dblMinY = Math.Min(dblMinY, lGeom.NestGeometry.MinY);
                    dblMaxY = Math.Max(dblMaxY, lGeom.NestGeometry.MaxY);
                }
                // With no parts the start values survive, giving (−2e8)·(−2e8) = 4e16, so the
                // ratio is 0. For example, parts totalling 600 inside a 40×20 bounding box give
                // 600/800 = 0.75.
                dblNestedArea = (dblMaxX - dblMinX) * (dblMaxY - dblMinY);
                return dblTotalLGArea / dblNestedArea;
            }
        }
        /// <summary>
        /// Calculated as the total LG area / area of the sheet region up to the maximum x-value of the parts
        /// </summary>
        public double StraightLineUtilisation
        {
            get
            {
                double dblTotalLGArea = 0;
                double dblMaxX = -1e+8;

                // Calculate the total LG area of all LGs.
                foreach (LayeredGeometry lGeom in parts)
                {
                    dblTotalLGArea += lGeom.NestGeometry.Area;
                    // MaxX1 is the maximum x-value of all the nesting geometry bounding boxes.
                    dblMaxX = Math.Max(dblMaxX, lGeom.NestGeometry.MaxX);
                }

                // Works on a clone, so the sheet geometry itself is never handed to
                // GetXBoundedGeom.
                double dblNestedArea = 0;
                ManagedGeometry geomL1 = sheetGeometry.Clone();
                List<ManagedGeometry> geomList = new List<ManagedGeometry>();

                // Bounds the sheet between a far-left x and the rightmost part edge, so only the
                // sheet strip that the parts reach is measured.
                ManagedGeometricAlgorithms.GetXBoundedGeom(geomL1, -1e14, dblMaxX, geomList);
                // dblNestedArea ends as the area of the last geometry in geomList. If the list is
                // empty it stays 0.
                foreach (ManagedGeometry geom in geomList)
                {
                    dblNestedArea = geom.Area;
                }

                return dblTotalLGArea / dblNestedArea;
            }
        }

        /// <summary>
        /// Get the length on x-axis of parts on this sheet
        /// </summary>
        public double NestLength
        {
            get
            {
                // Starting from the sheet's left edge means parts lying entirely left of it never
                // shorten or lengthen the result. With no parts the length is 0.
                double dblMaxX = Sheet.MinX;
                foreach (LayeredGeometry lGeom in parts)
                {
                    if (lGeom.NestGeometry.MaxX > dblMaxX)
                    {
                        dblMaxX = lGeom.NestGeometry.MaxX;
                    }
                }
                return dblMaxX - Sheet.MinX;
            }
        }
        /// <summary>
        /// Get the length on y-axis of parts on this sheet
        /// </summary>
        public double NestHeight
        {
            get
            {
                // Same as NestLength but on y: measured from the sheet's bottom edge to the
                // highest part MaxY, and 0 with no parts.
                double dblMaxY = Sheet.MinY;
                foreach (LayeredGeometry lGeom in parts)
                {
                    if (lGeom.NestGeometry.MaxY > dblMaxY)
                    {
                        dblMaxY = lGeom.NestGeometry.MaxY;
                    }
                }
                return dblMaxY - Sheet.MinY;
            }
        }
        #endregion
        /// <summary>
        /// Clones the given geometry, so later changes to the caller's object do not reach this
        /// sheet.
        /// </summary>
        public LayeredSheet(ManagedGeometry sheet)
        {
            sheetGeometry = sheet.Clone();
        }
        /// <summary>
        /// Copy constructor.
        /// </summary>
        public LayeredSheet(LayeredSheet sheet)
        {
            // Copies every field. The sheet and each part are cloned and the reference point is
            // rebuilt, so the copy can be transformed without moving the source.
            sheetGeometry = sheet.Sheet.Clone();
            this.nestQuantity = sheet.nestQuantity;
            this.nestId = sheet.nestId;
            foreach (LayeredGeometry part in sheet.parts)
            {
                parts.Add(part.Clone());
            }
            this.extRefPoint = new Point(sheet.extRefPoint.X, sheet.extRefPoint.Y);
            this.isToolPathedAlready = sheet.isToolPathedAlready;
        }

        /// <summary>
        /// Leaves the sheet null. ReadXml or the Sheet setter must fill it before any dimension or
        /// utilisation member is read.
        /// </summary>
        public LayeredSheet()
        {

        }
        /// <summary>
        /// De-serialization constructor.
        /// </summary>
        /// <param name="si"></param>
        /// <param name="sc"></param>
        public LayeredSheet(SerializationInfo si, StreamingContext sc)
        {
            // Field initializers still run here, so quantity, nest id, reference point and
            // toolpath flag return to their defaults; GetObjectData does not store them.
            try
            {
                SerializationInfoEnumerator sie = si.GetEnumerator();

                // Parts are added in the serializer's enumeration order, not by the index in their
                // "Part" key.
                while (sie.MoveNext())
                {
                    // Any entry whose name contains "Sheet" is taken as the sheet; parts are
                    // recognised by their type rather than by the "Part" keys GetObjectData
                    // writes.
                    if (sie.Name.Contains("Sheet"))
                        sheetGeometry = (ManagedGeometry)sie.Value;
                    else if (sie.Value is LayeredGeometry)
                        parts.Add((LayeredGeometry)sie.Value);
                }
            }
            catch (Exception ex)
            {
                // Wraps any cast or lookup failure so callers see the exception type that
                // serialization expects.
                throw new SerializationException(ex.Message, ex);
            }
        }
        /// <summary>
        /// Finds the first entry equal to part by the == operator and removes only that one. If
        /// nothing matches, the list is left unchanged.
        /// </summary>
        public void RemovePart(LayeredGeometry part)
        {
            int i;
            for (i = 0; i < parts.Count; i++)
            {
                if (parts[i] == part)
                {
                    break;
                }
            }

            if (i >= parts.Count)
            {
                return;
            }
            parts.RemoveAt(i);


        }

        /// <summary>
        /// Returns an independent copy made by the copy constructor.
        /// </summary>
        public LayeredSheet Duplicate()
        {
            return new LayeredSheet(this);
        }

        /// <summary>
        /// Rotates the sheet, every part and the reference point about (X, Y) by the same Angle, so
        /// their relative layout is preserved.
        /// </summary>
        public void Rotate(double X, double Y, double Angle)
        {
            sheetGeometry.Rotate(X, Y, Angle);
            foreach (LayeredGeometry part in parts)
            {
                part.Rotate(X, Y, Angle);
            }
            extRefPoint.Rotate(X, Y, Angle);
        }

        /// <summary>
        /// Shifts the sheet, the parts and the reference point by the same offset.
        /// </summary>
        public void Translate(double X, double Y)
        {
            sheetGeometry.Translate(X, Y);
            foreach (LayeredGeometry part in parts)
            {
                part.Translate(X, Y);
            }
            extRefPoint.Translate(X, Y);
        }

        /// <summary>
        /// Applies Factor to the sheet, each part and the reference point.
        /// </summary>
        public void Scale(double Factor)
        {
            sheetGeometry.Scale(Factor);
            foreach (LayeredGeometry part in parts)
            {
                part.Scale(Factor);
            }
            extRefPoint.Scale(Factor);
        }
        /// <summary>
        /// Shifts only the parts; the sheet and the reference point stay put. FromX and FromY are
        /// used as the offset itself.
        /// </summary>
        public void TranslateParts(double FromX, double FromY)
        {
            foreach (LayeredGeometry part in parts)
            {
                part.Translate(FromX, FromY);
            }
        }

        /// <summary>
        /// No schema is supplied; the XML layout is defined by ReadXml and WriteXml alone.
        /// </summary>
        public XmlSchema GetSchema() { return null; }

        /// <summary>
        /// placements selects the compact form that WriteXml writes when given a NestProblem;
        /// otherwise the full-geometry form is read. A non-null random jitters each part placement
        /// as it is read.
        /// </summary>
        public void ReadXml(XmlReader reader, NestProblem problem, bool placements, Random random, CultureInfo info)
        {
            if (placements)
            {
                // Moves onto the Sheet element so its attributes can be read.
                reader.Read();

                string strID;
                strID = reader.GetAttribute("id");
                string strAngle;
                strAngle = reader.GetAttribute("angle");
                string strRefX;
                strRefX = reader.GetAttribute("refX");
                string strRefY;
                strRefY = reader.GetAttribute("refY");
                string sqty;
                sqty = reader.GetAttribute("qty");
                string snestID;
                snestID = reader.GetAttribute("nestID");


                int iID = -1;
                double dAngle = -1;
                double dRefX = -1;
                double dRefY = -1;
                int iQty = 1;
                int iNestID = -1;

                // Each TryParse writes 0 to its target on failure, so the −1 start values survive
                // only as names, never as results.
                int.TryParse(strID, System.Globalization.NumberStyles.Any, info, out iID);
                double.TryParse(strAngle, System.Globalization.NumberStyles.Any, info, out dAngle);
                double.TryParse(strRefX, System.Globalization.NumberStyles.Any, info, out dRefX);
                double.TryParse(strRefY, System.Globalization.NumberStyles.Any, info, out dRefY);
                // Only a missing or empty qty keeps 1. A present but unparsable value becomes 0.
                // nestID below follows the same rule with −1.
                if (!string.IsNullOrEmpty(sqty))
                {
                    int.TryParse(sqty, out iQty);
                }
                NestQuantity = iQty;
                if (!string.IsNullOrEmpty(snestID))
                {
                    int.TryParse(snestID, out iNestID);
                }
                NestID = iNestID;


                // Takes the first template sheet whose GeomID equals the file id. If none matches,
                // sheetGeometry and extRefPoint keep their prior values.
                foreach (ImportedGeometryInfo iGI in problem.Sheets)
                {
                    // Match up id from file with id from nest problem
                    if (iGI.LayeredSheet.Sheet.GeomID == iID)
                    {
                        // Clone a sheet geometry from the nest problem list of sheets
                        this.sheetGeometry = iGI.LayeredSheet.Sheet.Clone();
                        // A new Point is built so that moving it later does not move the
                        // template's reference point.
                        this.extRefPoint = new Point(iGI.LayeredSheet.ExtRefPoint.X, iGI.LayeredSheet.ExtRefPoint.Y);

                        // Calculate the difference between the initial angle and the desired angle
                        double dAngleDiff = dAngle - sheetGeometry.Angle;

                        // put reference point back to geometry origin.
                        extRefPoint.Translate(dRefX - sheetGeometry.GetReferencePoint().X, dRefY - sheetGeometry.GetReferencePoint().Y);
                        // The reference point is shifted first because the shift is computed from
                        // sheetGeometry's current reference. Once the sheet has moved, the same
                        // expression yields zero. For example, template reference (10,5) and file
                        // (100,50) give a shift of (90,45).
                        sheetGeometry.Translate(dRefX - sheetGeometry.GetReferencePoint().X, dRefY - sheetGeometry.GetReferencePoint().Y);

                        // rotate geometry
                        sheetGeometry.Rotate(dRefX, dRefY, dAngleDiff);
                        // Both objects turn about the file's reference point by the same angle
                        // difference, so they stay aligned. For example, a template angle of 0 and
                        // a file angle of π/2 rotate by π/2.
                        extRefPoint.Rotate(dRefX, dRefY, dAngleDiff);
                        break;
                    }
                }

                // The sheet colour is always reset, whether or not a template matched.
                sheetGeometry.Colour = ColourScheme.ColourScheme.GSSheet;

                // These two reads step past the Sheet start tag into the Placements content,
                // matching the nesting that WriteXml produces.
                reader.Read();
                reader.Read();

                // Loops while the next content node is an element, so the closing Placements tag
                // ends the loop.
                while (reader.MoveToContent() == XmlNodeType.Element)
                {
                    string strPartID;
                    strPartID = reader.GetAttribute("id");
                    string strPartAngle;
                    strPartAngle = reader.GetAttribute("angle");
                    string strPartRefX;
                    strPartRefX = reader.GetAttribute("refX");
                    string strPartRefY;
                    strPartRefY = reader.GetAttribute("refY");
                    string strPartIsMirrored;
                    strPartIsMirrored = reader.GetAttribute("IsMirrored");
                    string strPartIsFiller;
                    strPartIsFiller = reader.GetAttribute("IsFiller");

                    int iPartID = -1;
                    double dPartAngle = -1;
                    double dPartRefX = -1;
                    double dPartRefY = -1;
                    bool bPartIsMirrored = false;
                    bool bPartIsFiller = false;

                    int.TryParse(strPartID, System.Globalization.NumberStyles.Any, info, out iPartID);
                    double.TryParse(strPartAngle, System.Globalization.NumberStyles.Any, info, out dPartAngle);
                    double.TryParse(strPartRefX, System.Globalization.NumberStyles.Any, info, out dPartRefX);
                    double.TryParse(strPartRefY, System.Globalization.NumberStyles.Any, info, out dPartRefY);

                    // bool.TryParse ignores case, so the "True"/"False" text that WriteXml writes
                    // round-trips. Missing values leave both flags false.
                    if (bool.TryParse(strPartIsMirrored, out bool temp))
                    {
                        bPartIsMirrored = temp;

                    }
                    if (bool.TryParse(strPartIsFiller, out temp))
                    {
                        bPartIsFiller = temp;
                    }

                    // Each coordinate moves by a random integer in either direction. The inner
                    // Next sets the span, so for example the X offset lies in 0..9297. The angle
                    // moves by less than 2 either way.
                    if (random != null)
                    {
                        if (random.Next(0, 2) == 1)
                        {
                            dPartRefX = dPartRefX - random.Next(0, random.Next(12, 9299));
                        }
                        else
                        {
                            dPartRefX = dPartRefX + random.Next(0, random.Next(15, 9920));
                        }
                        if (random.Next(0, 2) == 1)
                        {
                            dPartRefY = dPartRefY - random.Next(0, random.Next(10, 10255));
                        }
                        else
                        {
                            dPartRefY = dPartRefY + random.Next(0, random.Next(11, 10131));
                        }
                        if (random.Next(0, 2) == 1)
                        {
                            dPartAngle = dPartAngle - (2.0 * random.NextDouble());
                        }
                        else
                        {
                            dPartAngle = dPartAngle + (2.0 * random.NextDouble());
                        }
                    }
                    // The part is built from the first template in problem.Parts with the same id.
                    // Its geometry comes from the template; only position, angle, mirroring and
                    // filler flag come from the file.
                    LayeredGeometry lGeom = null;
                    foreach (ImportedGeometryInfo iGI in problem.Parts)
                    {
                        // Match up id from file with id from nest problem
                        if (iGI.LayeredGeometry.NestGeometry.GeomID == iPartID)
                        {
                            // Clone a part geometry from the nest problem list of parts
                            lGeom = iGI.LayeredGeometry.Clone();

                            // Calculate the difference between the initial angle and the desired angle
                            double dAngleDiff = dPartAngle - lGeom.NestGeometry.Angle;

                            // put reference point back to geometry origin.
                            lGeom.Translate(dPartRefX - lGeom.NestGeometry.GetReferencePoint().X, dPartRefY - lGeom.NestGeometry.GetReferencePoint().Y);

                            // rotate geometry
                            lGeom.Rotate(dPartRefX, dPartRefY, dAngleDiff);
                            // Mirroring happens after the move and rotation, so it acts on the
                            // part at its final position.
                            if (bPartIsMirrored)
                            {
                                lGeom.MirrorAboutReference(Math.PI / 2);
                            }

                            // The filler flag is set on the clone only, never on the template.
                            lGeom.IsFiller = bPartIsFiller;
                            break;
                        }
                    }
                    // If no template id matches, lGeom stays null and the placement is
                    // skipped.
                    if (lGeom != null)
                        parts.Add(lGeom);

                    // Advances past the current Placement element so MoveToContent can find the
                    // next one.
                    reader.Read();
                }
                // Steps past the closing Placements and Sheet tags so the reader sits after this
                // sheet.
                reader.Read();
                reader.Read();
            }
            else
            {
                // Moves onto the Sheet element to read qty and nestID.
                reader.Read();
                string sQty;
                sQty = reader.GetAttribute("qty");
                int iQty = 1;
                // Unlike the placement form there is no empty check here, so a missing qty yields
                // 0 and a missing nestID yields 0.
                int.TryParse(sQty, out iQty);
                NestQuantity = iQty;

                string sNestID;
                sNestID = reader.GetAttribute("nestID");
                int iNestID = -1;
                int.TryParse(sNestID, out iNestID);
                NestID = iNestID;

                reader.Read();
                // The element name is the full type name written by WriteXml, which the factory
                // turns back into a geometry object.
                sheetGeometry = (ManagedGeometry)PartEditing.GeometryFactory.CreateByName(reader.LocalName);
                sheetGeometry.ReadXml(reader, info);
                // The reference point is taken from the geometry as read, not from any stored
                // value.
                extRefPoint = sheetGeometry.GetReferencePoint();
                sheetGeometry.Colour = ColourScheme.ColourScheme.GSSheet;
                // Steps past the end of the sheet geometry and the Sheet element and into the
                // Parts content.
                reader.Read();
                reader.Read();
                reader.Read();

                // Each child element of Parts becomes one LayeredGeometry read in full from the
                // XML. Unlike the placement form, a part is added even when no template matches
                // its id.
                while (reader.MoveToContent() == XmlNodeType.Element)
                {
                    LayeredGeometry lGeom = null;
                    lGeom = (LayeredGeometry)PartEditing.GeometryFactory.CreateByName(reader.LocalName);
                    lGeom.ReadXml(reader, info);
                    foreach (ImportedGeometryInfo iGI in problem.Parts)
                    {
                        // Match up id from file with id from nest problem
                        if (lGeom.NestGeometry.GeomID == iGI.LayeredGeometry.NestGeometry.GeomID)
                        {
                            // Clone a part geometry from the nest problem list of parts
                            LayeredGeometry geom = iGI.LayeredGeometry.Clone();

                            // Moves the template clone so its reference point coincides with the
                            // loaded part's, letting CheckAngleDifference compare the two at one
                            // position.
                            geom.Translate((lGeom.NestGeometry.GetReferencePoint().X - geom.NestGeometry.GetReferencePoint().X), (lGeom.NestGeometry.GetReferencePoint().Y - geom.NestGeometry.GetReferencePoint().Y));
                            // Only the loaded part's Angle is updated from this difference; the
                            // clone is dropped after the loop.
                            double newang = ManagedGeometricAlgorithms.CheckAngleDifference(lGeom.NestGeometry, geom.NestGeometry);
                            // Brings the angle into [0, 2π). For example, −π/2 becomes 3π/2 and 5π
                            // becomes π.
                            while (newang >= 2 * Math.PI)
                            {
                                newang = newang - 2 * Math.PI;
                            }
                            while (newang < 0)
                            {
                                newang = newang + 2 * Math.PI;
                            }
                            lGeom.NestGeometry.Angle = newang;
                            break;
                        }
                    }
                    // Each part's reference point is captured after any angle update, so its
                    // ExtRefPoint matches its geometry as loaded.
                    double dX = lGeom.NestGeometry.GetReferencePoint().X;
                    double dY = lGeom.NestGeometry.GetReferencePoint().Y;

                    lGeom.ExtRefPoint = new Point(dX, dY);
                    parts.Add(lGeom);

                }
                // Steps past the closing Parts tag.
                reader.Read();
            }
        }

        /// <summary>
        /// Does nothing unless the current sheet is a rectangle. Otherwise the sheet is replaced by
        /// the bounding box of all parts, grown by the four margins. Every part's SheetID and the
        /// new sheet's GeomID get one fresh id from SequenceCounter.
        /// </summary>
        internal void ReplaceWithBoundingRectangle(double left, double top, double right, double bottom)
        {
            if (!ManagedGeometricAlgorithms.IsRectangle(this.sheetGeometry))
            {
                return;
            }
            // The ±1E+12 starts are overwritten by the first part. With no parts they remain.
            double minX = 1E+12;
            double maxX = -1E+12;
            double minY = 1E+12;
            double maxY = -1E+12;
            // One id is drawn per call, even when the list is empty.
            int sheetId = App.PartExport.SequenceCounter.Next();
            foreach (LayeredGeometry part in this.parts)
            {
                if (part.NestGeometry.MinX < minX)
                {
                    minX = part.NestGeometry.MinX;
                }
                if (part.NestGeometry.MaxX > maxX)
                {
                    maxX = part.NestGeometry.MaxX;
                }
                if (part.NestGeometry.MinY < minY)
                {
                    minY = part.NestGeometry.MinY;
                }
                if (part.NestGeometry.MaxY > maxY)
                {
                    maxY = part.NestGeometry.MaxY;
                }
                part.NestGeometry.SheetID = sheetId;
            }
            // y grows upward here: bottom extends below minY and top above maxY. For example,
            // parts spanning x 10..110 and y 20..70 with all margins 5 give a rectangle at (5,15)
            // of size 110×60.
            double x = minX - left;
            double y = minY - bottom;
            double width = maxX - minX + left + right;
            double height = maxY - minY + bottom + top;
            // The rectangle is turned into a polygon clone, and only that polygon becomes the
            // sheet.
            ManagedRectangle rectangle = new ManagedRectangle(x, y, width, height);
            ManagedPolygon polygonClone = rectangle.GetPolygonClone();
            polygonClone.GeomID = sheetId;
            polygonClone.Colour = this.sheetGeometry.Colour;
            polygonClone.LineColour = this.sheetGeometry.LineColour;
            // The colours are copied from the old sheet so the replacement draws the same way; the
            // old geometry is then dropped.
            this.sheetGeometry = polygonClone;
        }

        /// <summary>
        /// A non-null problem selects the compact placement form, which ReadXml can rebuild only
        /// from the same templates. A null problem writes every geometry in full. A non-null random
        /// jitters each written placement.
        /// </summary>
        public void WriteXml(XmlWriter writer, NestProblem problem, Random random, CultureInfo info)
        {
            // Numbers are written with info, so the reader must pass an equivalent culture for
            // TryParse to recover them.
            if (problem != null)
            {
                writer.WriteStartElement("Sheet");
                writer.WriteAttributeString("id", sheetGeometry.GeomID.ToString(info));
                writer.WriteAttributeString("angle", sheetGeometry.Angle.ToString(info));
                writer.WriteAttributeString("refX", sheetGeometry.GetReferencePoint().X.ToString(info));
                writer.WriteAttributeString("refY", sheetGeometry.GetReferencePoint().Y.ToString(info));
                writer.WriteAttributeString("toolpathed", this.IsToolPathedAlready.ToString());
                writer.WriteAttributeString("qty", NestQuantity.ToString(info));
                writer.WriteAttributeString("nestID", NestID.ToString(info));
                writer.WriteStartElement("Placements");
                foreach (LayeredGeometry part in parts)
                {
                    double tempRefX = part.NestGeometry.GetReferencePoint().X;
                    double tempRefY = part.NestGeometry.GetReferencePoint().Y;
                    double tempAngle = part.NestGeometry.Angle;
                    // Same ranges as in ReadXml: an integer offset on each axis, for example
                    // 0..9297 on X, and an angle change below 2. The draws are independent of any
                    // jitter applied on reading.
                    if (random != null)
                    {
                        if (random.Next(0, 2) == 1)
                        {
                            tempRefX = tempRefX + random.Next(0, random.Next(12, 9299));
                        }
                        else
                        {
                            tempRefX = tempRefX - random.Next(0, random.Next(15, 9920));
                        }
                        if (random.Next(0, 2) == 1)
                        {
                            tempRefY = tempRefY + random.Next(0, random.Next(10, 10255));
                        }
                        else
                        {
                            tempRefY = tempRefY - random.Next(0, random.Next(11, 10131));
                        }
                        if (random.Next(0, 2) == 1)
                        {
                            tempAngle = tempAngle + (2.0 * random.NextDouble());
                        }
                        else
                        {
                            tempAngle = tempAngle - (2.0 * random.NextDouble());
                        }
                    }
                    // Each part becomes one Placement holding its template id, angle, reference
                    // point and the mirror and filler flags.
                    writer.WriteStartElement("Placement");
                    writer.WriteAttributeString("id", part.NestGeometry.GeomID.ToString(info));
                    writer.WriteAttributeString("angle", tempAngle.ToString(info));
                    writer.WriteAttributeString("refX", (tempRefX).ToString(info));
                    writer.WriteAttributeString("refY", (tempRefY).ToString(info));
                    // Bools are written with the invariant "True"/"False" text, which
                    // bool.TryParse reads back.
                    writer.WriteAttributeString("IsMirrored", part.IsMirrored.ToString());
                    writer.WriteAttributeString("IsFiller", part.IsFiller.ToString());
                    writer.WriteEndElement();
                }

                writer.WriteEndElement();
                writer.WriteEndElement();
            }
            else
            {
                // Sheet holds only the quantity, the nest id and the sheet geometry. Parts is
                // written as a sibling after Sheet is closed.
                writer.WriteStartElement("Sheet");
                writer.WriteAttributeString("qty", NestQuantity.ToString(info));
                writer.WriteAttributeString("nestID", NestID.ToString(info));
                // The element name is the full CLR type name, which ReadXml passes to
                // GeometryFactory.CreateByName.
                writer.WriteStartElement(sheetGeometry.GetType().ToString());
                sheetGeometry.WriteXml(writer, info);
                writer.WriteEndElement();

                writer.WriteEndElement();
                // Each part writes its own element named after its type, followed by its geometry
                // data.
                writer.WriteStartElement("Parts");
                foreach (LayeredGeometry part in parts)
                {
                    writer.WriteStartElement(part.GetType().ToString());
                    part.WriteXml(writer, info);
                }
                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// Stores the sheet under "Sheet" and each part under "Part" plus its index, for example
        /// "Part0" and "Part1". Quantity, nest id, reference point and the toolpath flag are not
        /// stored.
        /// </summary>
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("Sheet", sheetGeometry);
            for (int i = 0; i < parts.Count; i++)
            {
                info.AddValue("Part" + i.ToString(), parts[i]);
            }
        }
    }
}
