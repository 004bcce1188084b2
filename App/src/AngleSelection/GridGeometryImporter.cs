/*
 * Turns the rows of a grid into geometry items for one shape type: rectangle, circle or ring.
 * BuildGeometries copies each row into an ImportRecord by cell position and skips rows that lack
 * any Columns value. It passes the rest to CreateImportedGeometry and drops the null results.
 * CreateImportedGeometry converts sizes to millimetres and builds the shape. It then moves the
 * shape so its minimum X and Y are zero, colours it, sets its quantity and renders a preview.
 * Every new shape takes its ids from SequenceCounter.
 */
using AtlasManaged;
using App.PartExport;
using CnsPartRotation;
using System;
using System.Collections.Generic;
using Telerik.WinControls.UI;
using UnitsHelper;
namespace AngleSelection
{
    internal sealed class GridGeometryImporter
    {
        internal string Name
        {
            get { return geometryTypeName; }
        }

        internal List<string> Columns
        {
            get { return columns; }
        }

        internal RadGridView Grid
        {
            get { return shapeGrid; }
        }

        private string geometryTypeName = "";
        private List<string> columns = new List<string>();
        /// <summary>
        /// The grid starts empty. BuildGeometries reads whatever rows it holds at the time of the
        /// call, and the grid is reached from outside through Grid.
        /// </summary>
        private RadGridView shapeGrid = new RadGridView();

        internal GridGeometryImporter(string name, List<string> columns)
        {
            geometryTypeName = name;
            this.columns = columns;
        }

        /// <summary>
        /// Cells are read by position. Cell 0 is the name, the next cells follow the order of
        /// Columns, and the cell after those is the quantity. For example, with two columns, cells
        /// 1 and 2 fill them and cell 3 is the quantity.
        /// </summary>
        internal List<ImportedGeometryInfo> BuildGeometries()
        {
            List<ImportedGeometryInfo> retList = new List<ImportedGeometryInfo>();
            foreach (GridViewRowInfo row in shapeGrid.Rows)
            {
                int j = 0;
                ImportRecord gridDataFetcher = new ImportRecord();

                gridDataFetcher.SetValue("名称", row.Cells[0].Value);
                j = 1;
                foreach (var col in Columns)
                {
                    gridDataFetcher.SetValue(col, row.Cells[j++].Value);
                }

                //Handle the Qty manually as its not in the COlumns list - why not?
                gridDataFetcher.SetValue("数量", row.Cells[j++].Value);

                // Only the Columns entries are checked, so a null name or quantity still passes
                // and falls back to defaults later.
                if (gridDataFetcher.HasAllColumns(this) == false)
                {
                    continue;
                }

                ImportedGeometryInfo igi = CreateImportedGeometry(gridDataFetcher);

                if (igi != null)
                {
                    retList.Add(igi);
                }
            }

            return retList;
        }

        /// <summary>
        /// Returns null when the sizes are not positive, and throws for an unknown
        /// geometryTypeName. Lengths pass through UnitValToMMVal, so the geometry is built in
        /// millimetres, while generated names convert them back to display units.
        /// </summary>
        private ImportedGeometryInfo CreateImportedGeometry(ImportRecord dataFetcher)
        {
            ImportedGeometryInfo geometryListItem = new ImportedGeometryInfo();

            geometryListItem.Name = dataFetcher.GetString("名称", "不存在");

            if (geometryTypeName == "矩形")
            {
                // A missing or non-decimal size reads as the large negative default of GetDouble,
                // so the positive check below rejects the row.
                double xLength = UnitSystem.UnitValToMMVal(dataFetcher.GetDouble("X 尺寸"));
                double yLength = UnitSystem.UnitValToMMVal(dataFetcher.GetDouble("Y 尺寸"));

                //If the values are zero don't create shapes
                if (xLength > 0 && yLength > 0)
                {
                    ManagedRectangle atlMr = new ManagedRectangle(xLength, yLength, SequenceCounter.Next());
                    ManagedPolygon polyRectangle = atlMr.GetPolygonClone();

                    foreach (ManagedGeometry geom in polyRectangle.Members)
                    {
                        geom.DxfLayerName = "0";
                    }

                    polyRectangle.GeomID = atlMr.GeomID;
                    polyRectangle.DxfLayerName = "0";
                    geometryListItem._bSheet = false;

                    geometryListItem.LayeredGeometry = new LayeredGeometry(polyRectangle);

                    if (String.IsNullOrEmpty(geometryListItem.Name))
                    {
                        // Y is printed before X. For example, X 200 and Y 100 give "矩形 (100 x
                        // 200)" in display units.
                        geometryListItem.Name = String.Format("矩形 ({0} x {1})", UnitSystem.MMValToUnitVal(yLength), UnitSystem.MMValToUnitVal(xLength));
                    }

                }
                else
                {
                    return null;
                }
            }
            else if (geometryTypeName == "圆形")
            {
                double radius = UnitSystem.UnitValToMMVal(dataFetcher.GetDouble("半径"));

                if (radius <= 0.0)
                {
                    return null;
                }

                ManagedCircle atlCircle = new ManagedCircle(0, 0, radius);
                atlCircle.GeomID = SequenceCounter.Next();
                atlCircle.DxfLayerName = "0";

                geometryListItem.LayeredGeometry = new LayeredGeometry(atlCircle);

                if (String.IsNullOrEmpty(geometryListItem.Name))
                {
                    geometryListItem.Name = String.Format("圆形 ({0})", UnitSystem.MMValToUnitVal(radius));
                }

            }
            else if (geometryTypeName == "环形")
            {
                double outerRadius = UnitSystem.UnitValToMMVal(dataFetcher.GetDouble("外半径"));
                double innerRadius = UnitSystem.UnitValToMMVal(dataFetcher.GetDouble("内半径"));

                // Both radii must be positive and the outer one strictly larger. Outer 50 with
                // inner 20 passes; outer 20 with inner 20 returns null.
                if (outerRadius <= innerRadius || outerRadius <= 0 || innerRadius <= 0)
                {
                    return null;
                }

                ManagedCircle atlOuterCircle = new ManagedCircle(0, 0, outerRadius);
                atlOuterCircle.GeomID = SequenceCounter.Next();
                ManagedCircle atlInnerCircle = new ManagedCircle(0, 0, innerRadius);
                atlInnerCircle.GeomID = SequenceCounter.Next();

                // Both circles become members of one shape. Each circle has its own id, and the
                // shape takes a third.
                ManagedShape atlShape = new ManagedShape();
                atlShape.AddMember(atlOuterCircle);
                atlShape.AddMember(atlInnerCircle);
                atlShape.GeomID = SequenceCounter.Next();

                atlOuterCircle.DxfLayerName = atlInnerCircle.DxfLayerName = atlShape.DxfLayerName = "0";

                geometryListItem.LayeredGeometry = new LayeredGeometry(atlShape);

                if (String.IsNullOrEmpty(geometryListItem.Name))
                {
                    geometryListItem.Name = String.Format("环形 ({0},{1})", UnitSystem.MMValToUnitVal(outerRadius), UnitSystem.MMValToUnitVal(innerRadius));
                }
            }
            else
            {
                throw new Exception("参数类型未知");
            }

            // These finishing steps are shared by all three shapes: the nest geometry takes the
            // item's name, the part colours and the row quantity.
            geometryListItem._bSheet = false;
            geometryListItem.LayeredGeometry.NestGeometry.Name = geometryListItem.Name;
            // Shifts by minus MinX and minus MinY so that both become zero. For example, a circle
            // of radius 10 centred at the origin has MinX -10, so it is moved by 10 on each axis.
            geometryListItem.LayeredGeometry.Translate(-geometryListItem.LayeredGeometry.NestGeometry.MinX, -geometryListItem.LayeredGeometry.NestGeometry.MinY);
            geometryListItem.LayeredGeometry.NestGeometry.LineColour = ColourScheme.ColourScheme.GSPartOutline;
            geometryListItem.LayeredGeometry.NestGeometry.Colour = ColourScheme.ColourScheme.GSPart;
            // BuildGeometries always sets this key, so the default of 1 applies when the quantity
            // cell is null or not a decimal.
            geometryListItem.LayeredGeometry.NestGeometry.Quantity = dataFetcher.GetInt("数量", 1);

            PreviewHelper.RenderGeometryPreview(geometryListItem.LayeredGeometry.NestGeometry, 23);

            //Set the GeomID if it has none
            if (geometryListItem.LayeredGeometry.NestGeometry.GeomID == -100000)
            {
                geometryListItem.LayeredGeometry.NestGeometry.GeomID = SequenceCounter.Next();
            }

            return geometryListItem;
        }

    }
}
