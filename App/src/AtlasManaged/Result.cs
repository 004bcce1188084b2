/*
 * Turns a nesting engine's output message into positioned sheet layouts, tracks placed, filler and
 * unplaced part counts, and derives sheet, length and utilisation figures from those layouts.
 * FromOutputMessage is the main entry: it places cloned parts on duplicated sheets, splits or
 * merges layouts by quantity, rotates them back by the nesting angle and hands them to
 * ArrangeLayouts to line them up with a gap. Two figures are cached lazily in fields, so they
 * reflect the layouts as they stood on first read. Results persist through versioned XML, whose
 * reading and writing both depend on NestProblem being set, and through binary serialization that
 * keeps only the layouts and the evaluation.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using App.Editing.Elements;
using App.Grid;
using CadLayerSelection;
using MercuryManaged;
using PartEditing;

namespace AtlasManaged
{
    /// <summary>
    /// Outcome of a nesting run: the layouts, the unplaced parts and the offcuts.
    /// </summary>
    [Serializable]
    public sealed class Result : IXmlSerializable, ISerializable
    {
        /// <summary>
        /// Full turn in radians; NormalizeAngle wraps angles into [0, TwoPi) and ExportCsv divides
        /// by it to convert radians to degrees.
        /// </summary>
        private const double TwoPi = 6.283185307179586;

        private int rank;
        private int totalPlacedCount;
        private int totalFillerCount;
        private int totalUnplacedCount;
        private int nestCount;
        /// <summary>
        /// Shared by reference with clones; it supplies the sheet and part ids that
        /// FromOutputMessage, ReadXml and WriteVersionedXml resolve against.
        /// </summary>
        private NestProblem nestProblem;
        /// <summary>
        /// Carried over only by Clone; nothing else in this class reads or writes it.
        /// </summary>
        private string comment;
        private List<LayeredSheet> layouts = new List<LayeredSheet>();
        private List<LayeredGeometry> unplacedParts = new List<LayeredGeometry>();
        /// <summary>
        /// Starting value kept until FromOutputMessage, the setter, ReadXml or the deserialization
        /// constructor replaces it.
        /// </summary>
        private double evaluation = 9.999999e+06;
        /// <summary>
        /// -9999 marks the figure as not yet computed; the StraightLineUtilisation getter
        /// calculates it while the field holds that value.
        /// </summary>
        private double straightLineUtilisation = -9999d;
        /// <summary>
        /// -9999 marks the length as not yet computed; TotalNestLength stores any positive result
        /// here, and Clone leaves the copy's field at -9999 so copies calculate their own.
        /// </summary>
        private double totalNestLength = -9999d;
        /// <summary>
        /// When non-empty, offcuts are kept parallel to Layouts by index: ArrangeLayouts and
        /// ExpandLayoutsToSingleSheets read Offcuts[i] for Layouts[i].
        /// </summary>
        private List<Offcut> offcuts = new List<Offcut>();
        /// <summary>
        /// Shown as HH:mm:ss and written into 4.1 XML; ReadXml overwrites it from the TimeStamp
        /// attribute in versions 2.0, 3.1 and 4.1, and a present but unparsable value leaves it at
        /// DateTime.MinValue because TryParse always writes its out argument.
        /// </summary>
        private DateTime timeStamp = DateTime.Now;
        /// <summary>
        /// Stays -1 until FromOutputMessage copies the engine's instance id or a caller sets it.
        /// </summary>
        private int instanceId = -1;

        public Result()
        {
            timeStamp = DateTime.Now;
            totalFillerCount = 0;
        }

        /// <summary>
        /// Binary deserialization path paired with GetObjectData: each entry holding a LayeredSheet
        /// is appended to Layouts in enumeration order, and any other entry is converted to a
        /// double and stored as Evaluation. The evaluation was written as a current-culture string,
        /// so reading it under a different culture can parse it differently or throw. Counts,
        /// problem, unplaced parts and offcuts keep their defaults.
        /// </summary>
        private Result(SerializationInfo si, StreamingContext sc)
        {
            totalFillerCount = 0;
            try
            {
                SerializationInfoEnumerator entries = si.GetEnumerator();
                while (entries.MoveNext())
                {
                    if (entries.Value is LayeredSheet)
                    {
                        layouts.Add((LayeredSheet)entries.Value);
                    }
                    else
                    {
                        evaluation = Convert.ToDouble(entries.Value);
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        public List<Offcut> Offcuts
        {
            get { return offcuts; }
        }

        /// <summary>
        /// Without offcuts the result is the whole-sheet count, the sum of NestQuantity over
        /// layouts, e.g. quantities 3 and 1 give 4. With offcuts, layouts are ignored and each
        /// offcut adds (1 - SheetFractionUsed) times its Quantity, so fraction 0.25 with quantity 2
        /// adds 1.5.
        /// </summary>
        public double NumberOfSheetsUsed
        {
            get
            {
                if (offcuts.Count == 0)
                {
                    int sheetCount = 0;
                    foreach (LayeredSheet layout in layouts)
                    {
                        sheetCount += layout.NestQuantity;
                    }
                    return sheetCount;
                }

                double sheetsUsed = 0d;
                foreach (Offcut offcut in offcuts)
                {
                    sheetsUsed += (1d - offcut.SheetFractionUsed) * offcut.Quantity;
                }
                return sheetsUsed;
            }
        }

        /// <summary>
        /// Rounds up, so 1.5 sheets shows as "2" and 0 shows as "0".
        /// </summary>
        public string TotalSheetsString
        {
            get { return Math.Ceiling(NumberOfSheetsUsed).ToString("F0"); }
        }

        /// <summary>
        /// -1 signals that no NestProblem is attached.
        /// </summary>
        public double PartSpacing
        {
            get
            {
                if (nestProblem != null)
                {
                    return nestProblem.PartSpacing;
                }
                return -1d;
            }
        }

        /// <summary>
        /// Counts part entries with the given GeomID across all layouts, one per entry; unlike the
        /// Total* figures it does not multiply by NestQuantity, so a part on a layout with quantity
        /// 3 counts once.
        /// </summary>
        public int CountInstancesOfGeometry(int geomId)
        {
            int count = 0;
            foreach (LayeredSheet layout in layouts)
            {
                foreach (LayeredGeometry part in layout.Parts)
                {
                    if (part.NestGeometry.GeomID == geomId)
                    {
                        count++;
                    }
                }
            }
            return count;
        }

        /// <summary>
        /// Must be set before ReadXml or WriteVersionedXml, which both call into it;
        /// FromOutputMessage sets it to the problem it was given.
        /// </summary>
        public NestProblem NestProblem
        {
            get { return nestProblem; }
            set { nestProblem = value; }
        }

        /// <summary>
        /// Lazy: the first read while the field holds -9999 calculates it from the current layouts
        /// and later layout changes are not reflected; setting -9999 forces a new calculation on
        /// the next read.
        /// </summary>
        public double StraightLineUtilisation
        {
            get
            {
                if (straightLineUtilisation == -9999d)
                {
                    CalculateStraightLineUtilisation();
                }
                return straightLineUtilisation;
            }
            set { straightLineUtilisation = value; }
        }

        public int NestCount
        {
            get { return nestCount; }
            set { nestCount = value; }
        }

        /// <summary>
        /// Counts layout entries, not repeats: a layout with NestQuantity 4 counts once, so this
        /// can differ from NestCount, which is copied from the engine.
        /// </summary>
        public string NestCountString
        {
            get { return layouts.Count.ToString(); }
        }

        public string TimeStamp
        {
            get { return timeStamp.ToString("HH:mm:ss"); }
        }

        public DateTime TimeStampDateTime
        {
            get { return timeStamp; }
        }

        public int InstanceID
        {
            get { return instanceId; }
            set { instanceId = value; }
        }

        public int Rank
        {
            get { return rank; }
            set { rank = value; }
        }

        public double Evaluation
        {
            get { return evaluation; }
            set { evaluation = value; }
        }

        public string EvaluationStr
        {
            get { return UnitsHelper.UnitSystem.MMValToUnitValStr(Evaluation); }
        }

        public string TotalNestLengthStr
        {
            get { return UnitsHelper.UnitSystem.MMValToUnitValStr(TotalNestLength); }
        }

        public int TotalPlacedCount
        {
            get { return totalPlacedCount; }
            set { totalPlacedCount = value; }
        }

        public int TotalFillerCount
        {
            get { return totalFillerCount; }
            set { totalFillerCount = value; }
        }

        public int TotalUnplacedCount
        {
            get { return totalUnplacedCount; }
            set { totalUnplacedCount = value; }
        }

        /// <summary>
        /// Placed against placed plus unplaced, e.g. 7 placed and 3 unplaced give "7 of 10"; filler
        /// parts appear in neither figure.
        /// </summary>
        public string TotalPlacedString
        {
            get { return string.Format("{0} of {1}", totalPlacedCount, totalPlacedCount + totalUnplacedCount); }
        }

        /// <summary>
        /// Each part's perimeter counts once per repeat of its layout: a part with perimeter 500 on
        /// a layout with NestQuantity 3 adds 1500.
        /// </summary>
        public double TotalPartsPerimeterDistance
        {
            get
            {
                double total = 0d;
                foreach (LayeredSheet layout in layouts)
                {
                    foreach (LayeredGeometry part in layout.Parts)
                    {
                        total += part.NestGeometry.PerimeterLength * layout.NestQuantity;
                    }
                }
                return total;
            }
        }

        /// <summary>
        /// Area counts once per repeat of the layout, e.g. a 40,000 part on a layout with quantity
        /// 2 adds 80,000.
        /// </summary>
        public double TotalPartsArea
        {
            get
            {
                double total = 0d;
                foreach (LayeredSheet layout in layouts)
                {
                    foreach (LayeredGeometry part in layout.Parts)
                    {
                        total += part.NestGeometry.Area * layout.NestQuantity;
                    }
                }
                return total;
            }
        }

        /// <summary>
        /// Full sheet area for every layout but the last, plus NestQuantity - 1 full copies of the
        /// last sheet, plus the area GetXBoundedGeom returns for the last sheet up to its rightmost
        /// part. E.g. two layouts with sheet area 2,000,000 and quantities 2 and 1 give 4,000,000
        /// plus that bounded area.
        /// </summary>
        public double TotalUsedSheetArea
        {
            get
            {
                double total = 0d;
                int layoutCount = layouts.Count;
                // Stops before the last layout; the last is handled below because only part of its
                // sheet is counted.
                for (int i = 0; i < layoutCount - 1; i++)
                {
                    total += layouts[i].Sheet.Area * layouts[i].NestQuantity;
                }

                // Starts far below any coordinate so the first part's MaxX replaces it; if the
                // last layout has no parts it stays at this value.
                double maxX = -1e+14;
                if (layoutCount > 0)
                {
                    LayeredSheet lastLayout = layouts[layoutCount - 1];
                    if (lastLayout.NestQuantity > 1)
                    {
                        total += lastLayout.Sheet.Area * (lastLayout.NestQuantity - 1);
                    }
                    foreach (LayeredGeometry part in lastLayout.Parts)
                    {
                        if (part.NestGeometry.MaxX > maxX)
                        {
                            maxX = part.NestGeometry.MaxX;
                        }
                    }

                    double usedArea = 0d;
                    // A clone is handed to GetXBoundedGeom so the layout's own sheet is not passed
                    // to it.
                    ManagedGeometry sheetCopy = lastLayout.Sheet.Clone();
                    List<ManagedGeometry> bounded = new List<ManagedGeometry>();
                    ManagedGeometricAlgorithms.GetXBoundedGeom(sheetCopy, -1e+14, maxX, bounded);
                    // If several pieces come back only the last one's area is kept; an empty list
                    // leaves zero.
                    foreach (ManagedGeometry piece in bounded)
                    {
                        usedArea = piece.Area;
                    }
                    total += usedArea;
                }
                return total;
            }
        }

        /// <summary>
        /// Sums widths along the run: each layout but the last adds its sheet width times
        /// NestQuantity, the last adds NestQuantity - 1 widths plus the distance from its sheet's
        /// MinX to its rightmost part. E.g. width 3000 with quantity 2, then a last layout of
        /// quantity 1 whose parts reach X 1200 on a sheet starting at 0: 6000 + 0 + 1200 = 7200.
        /// </summary>
        public double TotalNestLength
        {
            get
            {
                // Any positive value is a stored result; a computed length of zero or less is not
                // kept and is recalculated on every read. Changing Layouts afterwards does not
                // clear the stored value.
                if (totalNestLength > 0d)
                {
                    return totalNestLength;
                }

                double length = 0d;
                for (int i = 0; i < layouts.Count; i++)
                {
                    if (i != layouts.Count - 1)
                    {
                        length += layouts[i].Sheet.Width * layouts[i].NestQuantity;
                    }
                    else
                    {
                        if (layouts[i].NestQuantity > 1)
                        {
                            length += layouts[i].Sheet.Width * (layouts[i].NestQuantity - 1);
                        }
                        // Starts at 0, so when the last layout has no parts, or all its parts lie
                        // at negative X, this term becomes -MinX.
                        double maxX = 0d;
                        foreach (LayeredGeometry part in layouts[i].Parts)
                        {
                            if (part.NestGeometry.MaxX > maxX)
                            {
                                maxX = part.NestGeometry.MaxX;
                            }
                        }
                        length += maxX - layouts[i].Sheet.MinX;
                    }
                }
                totalNestLength = length;
                return totalNestLength;
            }
        }

        public List<LayeredSheet> Layouts
        {
            get { return layouts; }
            set { layouts = value; }
        }

        public List<LayeredGeometry> UnplacedParts
        {
            get { return unplacedParts; }
            set { unplacedParts = value; }
        }

        /// <summary>
        /// Wraps into [0, TwoPi) one turn per step, e.g. -PI/2 becomes 3PI/2 and 7 becomes about
        /// 0.717. Very large magnitudes take many iterations, and NaN passes through unchanged
        /// because both comparisons are false.
        /// </summary>
        private static void NormalizeAngle(ref double angle)
        {
            while (angle >= TwoPi)
            {
                angle = angle - TwoPi;
            }
            while (angle < 0d)
            {
                angle = angle + TwoPi;
            }
        }

        /// <summary>
        /// Builds a Result from the engine's output message against the problem it was run on; a
        /// sheet id not found among the problem's sheets throws ApplicationException. Placed and
        /// filler counts are weighted by each sheet's nest quantity, so two placed parts on a sheet
        /// with quantity 3 add 6.
        /// </summary>
        public static Result FromOutputMessage(ref OutputMessageNET outputMessage, ref NestProblem nestProblem, LayoutDirection direction = LayoutDirection.Horizontal, NestingStrategy strategy = NestingStrategy.Grouped, Dictionary<int, List<Placement>> subPlacements = null, bool includeUnplaced = true)
        {
            int partInstanceId = 0;
            Result result = new Result();
            result.NestProblem = nestProblem;
            int sheetCount = outputMessage.GetNestedSheetCount();
            List<LayeredSheet> nestedLayouts = new List<LayeredSheet>();
            int placedCount = 0;
            int fillerCount = 0;
            // NestIDs start at 1 and increase for each layout created, including Individual
            // copies; the Grouped merge below renumbers them from 1 again.
            int nestId = 1;

            for (int sheetIndex = 0; sheetIndex < sheetCount; sheetIndex++)
            {
                int sheetId = outputMessage.GetSheetID(sheetIndex);
                int nestQuantity = outputMessage.GetNestQuantity(sheetIndex);
                List<Placement> placements = outputMessage.GetPlacements(sheetIndex);
                // Composite placements are replaced by their component placements before any part
                // lookup, so each PartID used below is a component's id.
                if (subPlacements != null)
                {
                    ExpandSubPlacements(placements, subPlacements);
                }

                LayeredSheet layout = null;
                // The first problem sheet with a matching geometry id is duplicated, so the part
                // additions and transforms that follow act on the copy rather than on the
                // problem's own sheet.
                foreach (ImportedGeometryInfo sheetInfo in nestProblem.Sheets)
                {
                    if (sheetInfo.LayeredSheet.Sheet.GetGeomID() == sheetId)
                    {
                        layout = sheetInfo.LayeredSheet.Duplicate();
                        layout.Sheet.Name = sheetInfo.Name;
                        layout.NestQuantity = nestQuantity;
                        layout.NestID = nestId++;
                        layout.Sheet.Colour = ColourScheme.ColourScheme.GSSheet;
                        layout.Sheet.Filled = true;
                        nestedLayouts.Add(layout);
                        break;
                    }
                }

                // Reached when no problem sheet carries the message's sheet id; layouts built so
                // far are discarded along with the exception.
                if (layout == null)
                {
                    throw new ApplicationException("sheetID not found: GenerateResultFromOutputMessage");
                }

                foreach (Placement placement in placements)
                {
                    // The problem's part is cloned so each placement gets its own geometry; the
                    // lookup runs twice, once for the geometry and once for the name.
                    LayeredGeometry part = nestProblem.FindPartByGeomId(placement.PartID).LayeredGeometry.Clone();
                    part.NestGeometry.Name = nestProblem.FindPartByGeomId(placement.PartID).Name;
                    part.NestGeometry.SheetID = layout.Sheet.GeomID;
                    // Placement offsets are relative to the sheet's reference point, e.g.
                    // reference (10, 20) and placement (300, 150) give target (310, 170).
                    double targetX = layout.Sheet.GetReferencePoint().X + placement.X;
                    double targetY = layout.Sheet.GetReferencePoint().Y + placement.Y;
                    var reference = part.NestGeometry.GetReferencePoint();
                    // Rotating about the part's own reference point by the difference from its
                    // current angle turns a part stored at 0.5 rad and placed at 2.0 by 1.5. The
                    // point rotated about stays fixed, so the translation computed from the
                    // reference captured earlier still lands it on the target.
                    part.Rotate(reference.X, reference.Y, placement.Angle - part.NestGeometry.Angle);
                    part.Translate(targetX - reference.X, targetY - reference.Y);

                    // Mirroring comes after positioning and is about the part's reference. For CNS
                    // output the axis is PI/2 and the stored angle is shifted by twice the nesting
                    // angle; otherwise the axis is the nesting angle plus PI/2, e.g. a nesting
                    // angle of PI/4 gives 3PI/4.
                    if (placement.Mirrored)
                    {
                        double mirrorAngle = 0d;
                        if (outputMessage.IsCNS)
                        {
                            mirrorAngle = Math.PI / 2d;
                            double partAngle = part.NestGeometry.Angle + nestProblem.NestingAngle * 2d;
                            NormalizeAngle(ref partAngle);
                            part.NestGeometry.Angle = partAngle;
                        }
                        else
                        {
                            mirrorAngle = nestProblem.NestingAngle + Math.PI / 2d;
                        }
                        NormalizeAngle(ref mirrorAngle);
                        part.MirrorAboutReference(mirrorAngle);
                    }

                    // Instance ids run in placement order across all sheets, before any grouping
                    // or splitting changes the layout list.
                    part.PartInstanceID = partInstanceId++;
                    part.IsFiller = placement.IsFiller;
                    layout.Parts.Add(part);
                    // Filler parts get the filler colour and are counted apart from placed parts;
                    // each part adds the sheet's nest quantity to its count.
                    if (part.IsFiller)
                    {
                        part.NestGeometry.Colour = ColourScheme.ColourScheme.GSFillerPart;
                        fillerCount += nestQuantity;
                    }
                    else
                    {
                        placedCount += nestQuantity;
                    }
                }

                // Optional: the sheet is replaced by a bounding rectangle, with the problem's
                // sheet spacing passed for each side.
                if (Settings.NestSettings.ShrinkSheetToNest)
                {
                    layout.ReplaceWithBoundingRectangle(nestProblem.SheetSpacingLeft, nestProblem.SheetSpacingTop, nestProblem.SheetSpacingRight, nestProblem.SheetSpacingBottom);
                }

                // The Individual strategy splits a sheet with quantity N into N layouts of
                // quantity 1: this one plus N - 1 duplicates, each with a new NestID and new part
                // instance ids. Quantity 0 or 1 adds no copies.
                if (strategy == NestingStrategy.Individual)
                {
                    layout.NestQuantity = 1;
                    for (int copyIndex = 1; copyIndex < nestQuantity; copyIndex++)
                    {
                        LayeredSheet copy = layout.Duplicate();
                        copy.NestID = nestId++;
                        foreach (LayeredGeometry copiedPart in copy.Parts)
                        {
                            copiedPart.PartInstanceID = partInstanceId++;
                        }
                        nestedLayouts.Add(copy);
                    }
                }
            }

            // The Grouped strategy, except for CNS output, collapses layouts whose signatures
            // match into one entry and sums their quantities, so three matching layouts of
            // quantity 1 become one of quantity 3. Entries keep the order in which each signature
            // first appeared.
            if (!outputMessage.IsCNS && strategy == NestingStrategy.Grouped)
            {
                List<LayoutSignature> signatures = new List<LayoutSignature>();
                foreach (LayeredSheet layout in nestedLayouts)
                {
                    LayoutSignature signature = new LayoutSignature(layout);
                    bool merged = false;
                    foreach (LayoutSignature existing in signatures)
                    {
                        if (existing.Matches(signature))
                        {
                            existing.Quantity += signature.Quantity;
                            merged = true;
                            break;
                        }
                    }
                    if (!merged)
                    {
                        signatures.Add(signature);
                    }
                }

                // The list is rebuilt from the merged signatures and NestIDs are renumbered from 1
                // so they stay consecutive.
                nestedLayouts.Clear();
                nestId = 1;
                foreach (LayoutSignature signature in signatures)
                {
                    signature.Sheet.NestQuantity = signature.Quantity;
                    signature.Sheet.NestID = nestId++;
                    nestedLayouts.Add(signature.Sheet);
                }
            }

            result.InstanceID = outputMessage.GetInstanceID();
            result.Evaluation = outputMessage.Evaluation;
            result.Layouts.AddRange(nestedLayouts);
            // Read here so the utilisation is calculated and stored while layouts are still in the
            // nesting frame; it depends on the last layout's part MaxX, which the back-rotation
            // and ArrangeLayouts below would change.
            _ = result.StraightLineUtilisation;

            // Each layout is turned back by the nesting angle about its sheet reference point;
            // with a zero angle nothing turns.
            foreach (LayeredSheet layout in result.Layouts)
            {
                if (nestProblem.NestingAngle != 0d)
                {
                    layout.Rotate(layout.Sheet.GetReferencePoint().X, layout.Sheet.GetReferencePoint().Y, -nestProblem.NestingAngle);
                }
            }

            // Arranging after the back-rotation lines sheets up by their rotated bounds; with
            // Individual it also runs ExpandLayoutsToSingleSheets, which renumbers part instance
            // ids from 0.
            ArrangeLayouts(result, direction, strategy);
            result.NestCount = outputMessage.GetNestCount();

            List<Placement> unplaced = outputMessage.GetUnplacedParts();
            int unplacedCount = 0;
            // With includeUnplaced false the unplaced list stays empty and TotalUnplacedCount
            // stays 0 even when the message reports unplaced parts.
            if (includeUnplaced)
            {
                foreach (Placement placement in unplaced)
                {
                    LayeredGeometry part = nestProblem.FindPartByGeomId(placement.PartID).LayeredGeometry.Clone();
                    part.NestGeometry.Name = nestProblem.FindPartByGeomId(placement.PartID).Name;
                    // Each unplaced entry becomes one clone carrying the reported quantity, not
                    // one clone per unit.
                    part.NestGeometry.Quantity = placement.Quantity;
                    result.UnplacedParts.Add(part);
                    unplacedCount += placement.Quantity;
                }
            }

            result.TotalPlacedCount = placedCount;
            result.TotalFillerCount = fillerCount;
            result.TotalUnplacedCount = unplacedCount;
            return result;
        }

        /// <summary>
        /// Replaces each placement whose PartID is a key in subPlacements with one placement per
        /// component at the same list position. Component offset and angle are added to the
        /// parent's, mirror and filler flags come from the parent and quantity is 1; e.g. a parent
        /// at (100, 50) angle 0.5 with a component at (10, 0) angle 0.2 yields (110, 50) angle 0.7.
        /// </summary>
        private static void ExpandSubPlacements(List<Placement> placements, Dictionary<int, List<Placement>> subPlacements)
        {
            // Walking backwards means inserting several entries at i never shifts the lower
            // indices still to visit, and inserted components are not expanded again.
            for (int i = placements.Count - 1; i > -1; i--)
            {
                Placement placement = placements[i];
                if (subPlacements.ContainsKey(placement.PartID))
                {
                    List<Placement> expanded = new List<Placement>();
                    foreach (Placement sub in subPlacements[placement.PartID])
                    {
                        expanded.Add(new Placement(sub.PartID, placement.Angle + sub.Angle, placement.X + sub.X, placement.Y + sub.Y, placement.Mirrored, 1, placement.IsFiller));
                    }
                    placements.RemoveAt(i);
                    placements.InsertRange(i, expanded);
                }
            }
        }

        /// <summary>
        /// Places layouts one after another from the origin, shifting each so its sheet's minimum
        /// corner sits at the running offset and moving the matching offcut by the same amount.
        /// Offcuts must have an entry for every layout index whenever it is non-empty. For a
        /// direction other than Horizontal or Vertical only the Individual expansion happens.
        /// </summary>
        public static void ArrangeLayouts(Result result, LayoutDirection direction = LayoutDirection.Horizontal, NestingStrategy strategy = NestingStrategy.Grouped)
        {
            double offsetX = 0d;
            double offsetY = 0d;
            // A gap of -1 means automatic: 5% of the first layout arranged (its width, or its
            // height when vertical), then reused for every later gap because the variable no
            // longer holds -1; e.g. a first sheet 2000 wide gives gaps of 100.
            double gap = Settings.NestSettings.SheetGap;

            if (strategy == NestingStrategy.Individual)
            {
                ExpandLayoutsToSingleSheets(result);
            }

            if (direction == LayoutDirection.Horizontal)
            {
                for (int i = 0; i < result.Layouts.Count; i++)
                {
                    LayeredSheet layout = result.Layouts[i];
                    if (result.Offcuts.Count > 0)
                    {
                        // The offcut shift is computed from the layout's position before the
                        // layout itself moves, so both receive the same shift.
                        Offcut offcut = result.Offcuts[i];
                        if (!ReferenceEquals(offcut.Geometry, null))
                        {
                            offcut.Geometry.Translate(offsetX - layout.Sheet.MinX, offsetY - layout.Sheet.MinY);
                        }
                    }
                    // offsetY stays 0 here, so every sheet's MinY is aligned to 0.
                    layout.Translate(offsetX - layout.Sheet.MinX, offsetY - layout.Sheet.MinY);
                    if (gap == -1d)
                    {
                        gap = (layout.Sheet.MaxX - layout.Sheet.MinX) * 0.05;
                    }
                    // The next layout starts one gap past this sheet's MaxX, e.g. a sheet spanning
                    // 0 to 2000 with gap 100 puts the next at 2100.
                    offsetX = layout.Sheet.MaxX + gap;
                }
                return;
            }

            if (direction == LayoutDirection.Vertical)
            {
                // Iterates from the last layout, so it takes the lowest Y and the first layout
                // ends up highest; offsetX stays 0.
                for (int i = result.Layouts.Count - 1; i > -1; i--)
                {
                    LayeredSheet layout = result.Layouts[i];
                    if (result.Offcuts.Count > 0)
                    {
                        Offcut offcut = result.Offcuts[i];
                        if (!ReferenceEquals(offcut.Geometry, null))
                        {
                            offcut.Geometry.Translate(offsetX - layout.Sheet.MinX, offsetY - layout.Sheet.MinY);
                        }
                    }
                    layout.Translate(offsetX - layout.Sheet.MinX, offsetY - layout.Sheet.MinY);
                    if (gap == -1d)
                    {
                        gap = (layout.Sheet.MaxY - layout.Sheet.MinY) * 0.05f;
                    }
                    offsetY = layout.Sheet.MaxY + gap;
                }
            }
        }

        /// <summary>
        /// Replaces each layout with NestQuantity copies of quantity 1, and each offcut at the same
        /// index with as many clones of quantity 1, keeping both lists parallel. A layout of
        /// quantity 3 becomes three layouts and one of quantity 0 disappears; part instance ids are
        /// renumbered from 0 afterwards.
        /// </summary>
        public static void ExpandLayoutsToSingleSheets(Result result)
        {
            List<LayeredSheet> singleLayouts = new List<LayeredSheet>();
            List<Offcut> singleOffcuts = new List<Offcut>();
            for (int i = 0; i < result.Layouts.Count; i++)
            {
                for (int copyIndex = 0; copyIndex < result.Layouts[i].NestQuantity; copyIndex++)
                {
                    LayeredSheet copy = result.Layouts[i].Duplicate();
                    copy.NestQuantity = 1;
                    singleLayouts.Add(copy);
                    if (result.Offcuts.Count > 0)
                    {
                        Offcut offcutCopy = result.Offcuts[i].CloneOffcut();
                        offcutCopy.Quantity = 1;
                        singleOffcuts.Add(offcutCopy);
                    }
                }
            }

            // The contents of the existing lists are replaced rather than the lists themselves, so
            // references already held to Layouts and Offcuts see the new entries.
            result.Layouts.Clear();
            result.Layouts.AddRange(singleLayouts);
            result.Offcuts.Clear();
            result.Offcuts.AddRange(singleOffcuts);
            result.ReindexPartInstances();
        }

        /// <summary>
        /// Deep-copies layouts, unplaced parts and offcuts but shares the NestProblem; the copy's
        /// TotalNestLength is recalculated on first read, while utilisation and counts are copied
        /// as they are.
        /// </summary>
        public Result Clone()
        {
            Result copy = new Result();
            copy.evaluation = evaluation;
            copy.instanceId = instanceId;
            foreach (LayeredSheet layout in layouts)
            {
                copy.layouts.Add(layout.Duplicate());
            }
            copy.nestCount = nestCount;
            copy.nestProblem = nestProblem;
            copy.rank = rank;
            copy.straightLineUtilisation = straightLineUtilisation;
            copy.timeStamp = timeStamp;
            copy.totalPlacedCount = totalPlacedCount;
            copy.totalFillerCount = totalFillerCount;
            copy.comment = comment;
            copy.totalUnplacedCount = totalUnplacedCount;
            foreach (LayeredGeometry part in unplacedParts)
            {
                copy.unplacedParts.Add(part.Clone());
            }
            foreach (Offcut offcut in offcuts)
            {
                copy.offcuts.Add(offcut.CloneOffcut());
            }
            return copy;
        }

        /// <summary>
        /// Evaluation divided by the layout count, plus for each placed part the product of a part
        /// factor and its sheet's factor. The part factor is width over height over area times the
        /// sum of the reference point's X and Y; the sheet factor is height over width over area.
        /// No layouts gives 0; a zero width, height or area gives infinity or NaN.
        /// </summary>
        public double CalculateWeightedEvaluation()
        {
            if (Layouts.Count == 0)
            {
                return 0d;
            }

            double weighted = Evaluation / Layouts.Count;
            foreach (LayeredSheet layout in Layouts)
            {
                double sheetFactor = layout.Sheet.Height / layout.Sheet.Width / layout.Sheet.Area;
                foreach (LayeredGeometry part in layout.Parts)
                {
                    double partFactor = part.NestGeometry.Width / part.NestGeometry.Height / part.NestGeometry.Area * (part.NestGeometry.GetReferencePoint().X + part.NestGeometry.GetReferencePoint().Y);
                    weighted += partFactor * sheetFactor;
                }
            }
            return weighted;
        }

        XmlSchema IXmlSerializable.GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Reads the body for the Version attribute present, defaulting to 1.0 when it is absent;
        /// an unknown version reads nothing but still recalculates the counts below. Valid must be
        /// exactly "true" to enable the validation stream. NestProblem is passed to each layout
        /// reader and 4.1 resolves unplaced parts through it, so set it before deserializing.
        /// </summary>
        void IXmlSerializable.ReadXml(XmlReader reader)
        {
            string versionAttribute = reader.GetAttribute("Version");
            string validAttribute = reader.GetAttribute("Valid");
            bool isValid = false;
            if (!string.IsNullOrEmpty(validAttribute) && validAttribute == "true")
            {
                isValid = true;
            }
            string version = "1.0";
            if (versionAttribute != null)
            {
                version = versionAttribute;
            }

            // 1.0 reads layouts without stepping past each one, while later versions step past
            // each layout element; 1.x and 2.0 parse with the current culture and 3.0 onward with
            // the invariant culture; 2.0, 3.1 and 4.1 carry a time stamp and an optional
            // validation stream; 4.0 stores unplaced parts in full and 4.1 only by id and
            // quantity.
            switch (version)
            {
                case "1.0":
                {
                    reader.Read();
                    evaluation = double.Parse(reader.ReadElementString());
                    reader.Read();
                    while (reader.MoveToContent() == XmlNodeType.Element)
                    {
                        LayeredSheet layout = (LayeredSheet)GeometryFactory.CreateByName(reader.LocalName);
                        layout.ReadXml(reader, nestProblem, false, null, CultureInfo.CurrentCulture);
                        layouts.Add(layout);
                    }
                    reader.Read();
                    reader.Read();
                    break;
                }
                case "1.1":
                {
                    reader.Read();
                    evaluation = double.Parse(reader.ReadElementString());
                    reader.Read();
                    while (reader.MoveToContent() == XmlNodeType.Element)
                    {
                        LayeredSheet layout = (LayeredSheet)GeometryFactory.CreateByName(reader.LocalName);
                        layout.ReadXml(reader, nestProblem, false, null, CultureInfo.CurrentCulture);
                        layouts.Add(layout);
                        reader.Read();
                    }
                    reader.Read();
                    break;
                }
                case "2.0":
                {
                    string stamp = reader.GetAttribute("TimeStamp");
                    if (!string.IsNullOrEmpty(stamp))
                    {
                        DateTime.TryParse(stamp, out timeStamp);
                    }
                    reader.Read();
                    evaluation = double.Parse(reader.ReadElementString());
                    Random validation = null;
                    if (isValid)
                    {
                        // The seed is derived from the evaluation just read, the same way
                        // WriteVersionedXml derives it when writing Valid, so the layout readers
                        // receive the same pseudo-random sequence the writers used.
                        validation = new Random((int)(evaluation * 971.15));
                    }
                    // An empty Layouts element has no children, so the layout loop is skipped.
                    if (!reader.IsEmptyElement)
                    {
                        reader.Read();
                        while (reader.MoveToContent() == XmlNodeType.Element)
                        {
                            LayeredSheet layout = (LayeredSheet)GeometryFactory.CreateByName(reader.LocalName);
                            layout.ReadXml(reader, nestProblem, true, validation, CultureInfo.CurrentCulture);
                            layouts.Add(layout);
                            reader.Read();
                        }
                    }
                    reader.Read();
                    break;
                }
                case "3.0":
                {
                    reader.Read();
                    evaluation = double.Parse(reader.ReadElementString(), CultureInfo.InvariantCulture);
                    reader.Read();
                    while (reader.MoveToContent() == XmlNodeType.Element)
                    {
                        LayeredSheet layout = (LayeredSheet)GeometryFactory.CreateByName(reader.LocalName);
                        layout.ReadXml(reader, nestProblem, false, null, CultureInfo.InvariantCulture);
                        layouts.Add(layout);
                        reader.Read();
                    }
                    reader.Read();
                    break;
                }
                case "3.1":
                {
                    string stamp = reader.GetAttribute("TimeStamp");
                    if (!string.IsNullOrEmpty(stamp))
                    {
                        DateTime.TryParse(stamp, CultureInfo.InvariantCulture, DateTimeStyles.None, out timeStamp);
                    }
                    reader.Read();
                    evaluation = double.Parse(reader.ReadElementString(), CultureInfo.InvariantCulture);
                    Random validation = null;
                    if (isValid)
                    {
                        validation = new Random((int)(evaluation * 971.15));
                    }
                    if (!reader.IsEmptyElement)
                    {
                        reader.Read();
                        while (reader.MoveToContent() == XmlNodeType.Element)
                        {
                            LayeredSheet layout = (LayeredSheet)GeometryFactory.CreateByName(reader.LocalName);
                            layout.ReadXml(reader, nestProblem, true, validation, CultureInfo.InvariantCulture);
                            layouts.Add(layout);
                            reader.Read();
                        }
                    }
                    reader.Read();
                    break;
                }
                case "4.0":
                {
                    reader.Read();
                    evaluation = double.Parse(reader.ReadElementString(), CultureInfo.InvariantCulture);
                    reader.Read();
                    while (reader.MoveToContent() == XmlNodeType.Element)
                    {
                        LayeredSheet layout = (LayeredSheet)GeometryFactory.CreateByName(reader.LocalName);
                        layout.ReadXml(reader, nestProblem, false, null, CultureInfo.InvariantCulture);
                        layouts.Add(layout);
                        reader.Read();
                    }
                    reader.Read();
                    // An empty UnplacedParts element is skipped without reading children.
                    if (!reader.IsEmptyElement)
                    {
                        reader.Read();
                        while (reader.MoveToContent() == XmlNodeType.Element)
                        {
                            LayeredGeometry part = (LayeredGeometry)GeometryFactory.CreateByName(reader.LocalName);
                            part.ReadXml(reader, CultureInfo.InvariantCulture);
                            unplacedParts.Add(part);
                        }
                    }
                    reader.Read();
                    break;
                }
                case "4.1":
                {
                    string stamp = reader.GetAttribute("TimeStamp");
                    if (!string.IsNullOrEmpty(stamp))
                    {
                        DateTime.TryParse(stamp, CultureInfo.InvariantCulture, DateTimeStyles.None, out timeStamp);
                    }
                    reader.Read();
                    evaluation = double.Parse(reader.ReadElementString(), CultureInfo.InvariantCulture);
                    Random validation = null;
                    if (isValid)
                    {
                        validation = new Random((int)(evaluation * 971.15));
                    }
                    if (!reader.IsEmptyElement)
                    {
                        reader.Read();
                        while (reader.MoveToContent() == XmlNodeType.Element)
                        {
                            LayeredSheet layout = (LayeredSheet)GeometryFactory.CreateByName(reader.LocalName);
                            layout.ReadXml(reader, nestProblem, true, validation, CultureInfo.InvariantCulture);
                            layouts.Add(layout);
                            reader.Read();
                        }
                    }
                    reader.Read();
                    if (!reader.IsEmptyElement)
                    {
                        reader.Read();
                        while (reader.MoveToContent() == XmlNodeType.Element)
                        {
                            // Each unplaced entry names a part by id, which must parse or
                            // int.Parse throws; qty defaults to 1 when absent or empty, while a
                            // present value that fails to parse sets quantity to 0 because
                            // TryParse writes its out argument.
                            int geomId = int.Parse(reader.GetAttribute("id"), CultureInfo.InvariantCulture);
                            string quantityText = reader.GetAttribute("qty");
                            int quantity = 1;
                            if (!string.IsNullOrEmpty(quantityText))
                            {
                                int.TryParse(reader.GetAttribute("qty"), NumberStyles.Any, CultureInfo.InvariantCulture, out quantity);
                            }
                            // The geometry is cloned from the NestProblem's part with this id, so
                            // restoring it depends on the problem containing that id.
                            LayeredGeometry part = nestProblem.FindPartByGeomId(geomId).LayeredGeometry.Clone();
                            part.NestGeometry.Quantity = quantity;
                            unplacedParts.Add(part);
                            reader.Read();
                        }
                    }
                    reader.Read();
                    break;
                }
            }

            // Counts are rebuilt from what was read: unplaced quantities are summed, and each
            // placed or filler part adds its layout's NestQuantity. Placed and filler totals are
            // added to the existing values, so they start from zero only on a fresh instance.
            totalUnplacedCount = 0;
            foreach (LayeredGeometry part in unplacedParts)
            {
                totalUnplacedCount += part.NestGeometry.Quantity;
            }
            foreach (LayeredSheet layout in layouts)
            {
                foreach (LayeredGeometry part in layout.Parts)
                {
                    if (part.IsFiller)
                    {
                        totalFillerCount += layout.NestQuantity;
                    }
                    else
                    {
                        totalPlacedCount += layout.NestQuantity;
                    }
                }
            }
            // Instance ids become 0, 1, 2 and so on in layout and part order, as FromOutputMessage
            // assigns them for a new result.
            RenumberPartInstances();
        }

        /// <summary>
        /// Numbers placed parts consecutively from 0 across layouts in list order, the same way
        /// ReindexPartInstances does.
        /// </summary>
        private void RenumberPartInstances()
        {
            int partInstanceId = 0;
            foreach (LayeredSheet layout in layouts)
            {
                foreach (LayeredGeometry part in layout.Parts)
                {
                    part.PartInstanceID = partInstanceId++;
                }
            }
        }

        void IXmlSerializable.WriteXml(XmlWriter writer)
        {
            WriteVersionedXml(writer, false);
        }

        /// <summary>
        /// Writes the 4.1 form, which refers to sheets and parts by id, only when every layout
        /// sheet, placed part and unplaced part id is known to the NestProblem; otherwise it falls
        /// back to 4.0, which writes full geometry and no time stamp or validation. NestProblem
        /// must be set. writeValidation adds Valid="true" and a seeded Random passed to each layout
        /// writer.
        /// </summary>
        public void WriteVersionedXml(XmlWriter writer, bool writeValidation)
        {
            List<int> partIds = nestProblem.GetPartGeomIds();
            List<int> sheetIds = nestProblem.GetSheetGeomIds();
            bool allReferenced = true;

            foreach (LayeredSheet layout in layouts)
            {
                if (!sheetIds.Contains(layout.Sheet.GeomID))
                {
                    allReferenced = false;
                    break;
                }
                // A missing part breaks only this inner loop; the check after it then leaves the
                // outer loop.
                foreach (LayeredGeometry part in layout.Parts)
                {
                    if (!partIds.Contains(part.NestGeometry.GeomID))
                    {
                        allReferenced = false;
                        break;
                    }
                }
                if (!allReferenced)
                {
                    break;
                }
            }

            // Unplaced parts are checked only when every layout passed, since one miss already
            // selects 4.0.
            if (allReferenced)
            {
                foreach (LayeredGeometry part in unplacedParts)
                {
                    if (!partIds.Contains(part.NestGeometry.GeomID))
                    {
                        allReferenced = false;
                        break;
                    }
                }
            }

            if (allReferenced)
            {
                writer.WriteAttributeString("Version", "4.1");
                // The time stamp is written in invariant form so the invariant parse in the 4.1
                // reader accepts it.
                writer.WriteAttributeString("TimeStamp", timeStamp.ToString(CultureInfo.InvariantCulture));
                Random validation = null;
                if (writeValidation)
                {
                    // The evaluation is round-tripped through its invariant string before seeding,
                    // so the writer seeds from exactly the value the reader will parse from the
                    // Evaluation element and both sides get the same seed.
                    validation = new Random((int)(double.Parse(evaluation.ToString(CultureInfo.InvariantCulture), CultureInfo.InvariantCulture) * 971.15));
                    writer.WriteAttributeString("Valid", "true");
                }
                writer.WriteElementString("Evaluation", evaluation.ToString(CultureInfo.InvariantCulture));
                writer.WriteStartElement("Layouts");
                foreach (LayeredSheet layout in layouts)
                {
                    // Each layout element is named after its runtime type so
                    // GeometryFactory.CreateByName can recreate that type when reading.
                    writer.WriteStartElement(layout.GetType().ToString());
                    layout.WriteXml(writer, nestProblem, validation, CultureInfo.InvariantCulture);
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
                writer.WriteStartElement("UnplacedParts");
                foreach (LayeredGeometry part in unplacedParts)
                {
                    // Only id and quantity are stored; the 4.1 reader rebuilds the geometry from
                    // the NestProblem.
                    writer.WriteStartElement("Unplaced");
                    writer.WriteAttributeString("id", part.NestGeometry.GeomID.ToString(CultureInfo.InvariantCulture));
                    writer.WriteAttributeString("qty", part.NestGeometry.Quantity.ToString(CultureInfo.InvariantCulture));
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
                return;
            }

            writer.WriteAttributeString("Version", "4.0");
            writer.WriteElementString("Evaluation", evaluation.ToString(CultureInfo.InvariantCulture));
            writer.WriteStartElement("Layouts");
            foreach (LayeredSheet layout in layouts)
            {
                writer.WriteStartElement(layout.GetType().ToString());
                // No NestProblem or validation is passed here, so layouts are written without
                // references to the problem.
                layout.WriteXml(writer, null, null, CultureInfo.InvariantCulture);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
            writer.WriteStartElement("UnplacedParts");
            foreach (LayeredGeometry part in unplacedParts)
            {
                writer.WriteStartElement(part.GetType().ToString());
                part.WriteXml(writer, CultureInfo.InvariantCulture);
            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// Stores each layout under Layout0, Layout1 and so on, and the evaluation as a
        /// current-culture string; the deserialization constructor reads back only these.
        /// </summary>
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            for (int i = 0; i < layouts.Count; i++)
            {
                info.AddValue("Layout" + i.ToString(), layouts[i]);
            }
            info.AddValue("Evaluation", evaluation.ToString());
        }

        /// <summary>
        /// Appends copies of the other result's layouts and adds its evaluation, nest count, placed
        /// and filler totals. The unplaced total is replaced by the other's value, and unplaced
        /// parts, offcuts and stored lazy figures are left as they were.
        /// </summary>
        internal void MergeFrom(Result other)
        {
            evaluation += other.evaluation;
            foreach (LayeredSheet layout in other.layouts)
            {
                layouts.Add(layout.Duplicate());
            }
            nestCount += other.nestCount;
            totalPlacedCount += other.totalPlacedCount;
            totalFillerCount += other.totalFillerCount;
            totalUnplacedCount = other.totalUnplacedCount;
        }

        /// <summary>
        /// Percentage of sheet area covered by parts. Layouts before the last count parts and full
        /// sheet area times NestQuantity; the last counts its parts NestQuantity times but only
        /// NestQuantity - 1 full sheets plus the area GetXBoundedGeom returns up to its rightmost
        /// part. E.g. parts area 600,000 over sheet area 1,000,000 gives 60; no layouts gives 0,
        /// and a zero sheet area gives infinity or NaN.
        /// </summary>
        internal void CalculateStraightLineUtilisation()
        {
            double partsArea = 0d;
            double sheetArea = 0d;
            int layoutCount = layouts.Count;

            for (int i = 0; i < layoutCount - 1; i++)
            {
                foreach (LayeredGeometry part in layouts[i].Parts)
                {
                    partsArea += part.NestGeometry.Area * layouts[i].NestQuantity;
                }
                sheetArea += layouts[i].Sheet.Area * layouts[i].NestQuantity;
            }

            double maxX = -1e+14;
            if (layoutCount > 0)
            {
                LayeredSheet lastLayout = layouts[layoutCount - 1];
                if (lastLayout.NestQuantity > 1)
                {
                    foreach (LayeredGeometry part in lastLayout.Parts)
                    {
                        partsArea += part.NestGeometry.Area * (lastLayout.NestQuantity - 1);
                    }
                    sheetArea += lastLayout.Sheet.Area * (lastLayout.NestQuantity - 1);
                }
                foreach (LayeredGeometry part in lastLayout.Parts)
                {
                    // The final copy of the last layout's parts is added here, in the same pass
                    // that finds their rightmost X.
                    partsArea += part.NestGeometry.Area;
                    if (part.NestGeometry.MaxX > maxX)
                    {
                        maxX = part.NestGeometry.MaxX;
                    }
                }

                double usedArea = 0d;
                ManagedGeometry sheetCopy = lastLayout.Sheet.Clone();
                List<ManagedGeometry> bounded = new List<ManagedGeometry>();
                ManagedGeometricAlgorithms.GetXBoundedGeom(sheetCopy, -1e+14, maxX, bounded);
                foreach (ManagedGeometry piece in bounded)
                {
                    usedArea = piece.Area;
                }
                sheetArea += usedArea;

                double ratio = partsArea / sheetArea;
                straightLineUtilisation = ratio * 100d;
                return;
            }
            straightLineUtilisation = 0d;
        }

        /// <summary>
        /// Builds CSV text from an expanded clone, so this result keeps its grouped layouts and
        /// quantities. Each placed part gets a row: 1-based number of the expanded sheet, quoted
        /// sheet name, quoted part name, X and Y of the part's ExtRefPoint relative to the
        /// layout's, angle, and 1 or 0 for mirrored. Numbers use the current culture unless
        /// invariant numbers are chosen.
        /// </summary>
        public string ExportCsv(string separator, bool includeUnplaced = false)
        {
            Result expanded = Clone();
            ExpandLayoutsToSingleSheets(expanded);
            StringBuilder csv = new StringBuilder();
            int sheetNumber = 0;
            CultureInfo culture = CultureInfo.CurrentCulture;
            if (Settings.CSVExportOptions.UseInvariantNumbers)
            {
                culture = CultureInfo.InvariantCulture;
            }
            if (Settings.CSVExportOptions.UseInvariantListSeparator)
            {
                // The invariant list separator setting overrides the caller's separator with a
                // comma for every row.
                separator = ",";
            }

            foreach (LayeredSheet layout in expanded.Layouts)
            {
                sheetNumber++;
                foreach (LayeredGeometry part in layout.Parts)
                {
                    double offsetX = part.ExtRefPoint.X - layout.ExtRefPoint.X;
                    double offsetY = part.ExtRefPoint.Y - layout.ExtRefPoint.Y;
                    double angle = part.NestGeometry.Angle;
                    if (Settings.CSVExportOptions.UseDegrees)
                    {
                        // Radians to degrees, e.g. PI/2 becomes 90.
                        angle = angle * 360d / TwoPi;
                    }
                    csv.AppendFormat(culture, "{1}{0}\"{2}\"{0}\"{3}\"{0}{4}{0}{5}{0}{6}{0}{7}", separator, sheetNumber, layout.Sheet.Name, part.NestGeometry.Name, offsetX, offsetY, angle, Convert.ToInt32(part.IsMirrored));
                    csv.AppendLine();
                }
            }

            // Unplaced parts are grouped by GeomID with their quantities summed, in first-seen
            // order, and written as sheet number -1, quoted name and quantity; e.g. two entries
            // for the same part with quantities 2 and 3 give one row with 5.
            if (includeUnplaced)
            {
                List<UnplacedGroup> groups = new List<UnplacedGroup>();
                foreach (LayeredGeometry unplaced in expanded.UnplacedParts)
                {
                    UnplacedGroup group = groups.Find(g => unplaced.NestGeometry.GeomID == g.Representative.NestGeometry.GeomID);
                    if (group == null)
                    {
                        group = new UnplacedGroup(unplaced, 0);
                        groups.Add(group);
                    }
                    group.Quantity += unplaced.NestGeometry.Quantity;
                }

                if (Settings.CSVExportOptions.UseInvariantListSeparator)
                {
                    separator = ",";
                }
                foreach (UnplacedGroup group in groups)
                {
                    csv.AppendFormat(culture, "{1}{0}\"{2}\"{0}{3}", separator, -1, group.Representative.NestGeometry.Name, group.Quantity);
                    csv.AppendLine();
                }
            }
            return csv.ToString();
        }

        /// <summary>
        /// ExpandLayoutsToSingleSheets calls this after copying, so duplicated parts get distinct
        /// ids starting at 0.
        /// </summary>
        internal void ReindexPartInstances()
        {
            int partInstanceId = 0;
            foreach (LayeredSheet layout in layouts)
            {
                foreach (LayeredGeometry part in layout.Parts)
                {
                    part.PartInstanceID = partInstanceId++;
                }
            }
        }

        /// <summary>
        /// Pairs one unplaced part, whose name labels the CSV row, with the running quantity of all
        /// unplaced parts sharing its GeomID.
        /// </summary>
        internal sealed class UnplacedGroup
        {
            private LayeredGeometry representative;
            private int quantity;

            internal UnplacedGroup(LayeredGeometry representative, int quantity = 0)
            {
                Representative = representative;
                Quantity = quantity;
            }

            internal LayeredGeometry Representative
            {
                get { return representative; }
                set { representative = value; }
            }

            internal int Quantity
            {
                get { return quantity; }
                set { quantity = value; }
            }
        }
    }
}
