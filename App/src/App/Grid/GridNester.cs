using App.CadControls;
using App.Editing.Elements;
using App.Resources;
using AtlasManaged;
using CadLayerSelection;
using System;
using System.Collections.Generic;
using System.Threading;

namespace App.Grid
{
    sealed class GridNester
    {
        /// <summary>
        /// A new result with an area of enclosing rectangle = nestWidth x nestHeight
        /// some of this rectange will still have parts placed, however.
        /// </summary>
        /// <param name="newResult"></param>
        public delegate void ResultHandler(Result newResult);
        public event NewResultHandler OnNewResult;

        List<TileNester> tCalcList = new List<TileNester>();
        static Mutex bestSingleSquareTileFinderResultMutex = new Mutex();
        NestProblem nestProblem;

        double nestWidth;
        double nestHeight;
        double borderAdjust;
        double minPartSpacing; // Adds a bit to spacing to make sure there is no intersection.

        int maxTileCount = 0; // Keep track of how man units we are getting.

        public GridNester(NestProblem originalNestProblem, double addPartSpacing, double borderAdjust, double minPartSpacing)
        {
            // Work on a copy that has no solid geometry.
            nestProblem = originalNestProblem.CloneProblem(false);
            nestProblem.PartSpacing = addPartSpacing;
            this.borderAdjust = borderAdjust;
            this.minPartSpacing = minPartSpacing;
            // The two border margins are taken off the usable size, and one part spacing is added
            // back. This lets n tiles, each with one trailing gap, fill the sheet with no gap
            // needed past the last tile.
            this.nestWidth = nestProblem.Sheets[0].LayeredSheet.Sheet.Width - 2 * borderAdjust + minPartSpacing;
            this.nestHeight = nestProblem.Sheets[0].LayeredSheet.Sheet.Height - 2 * borderAdjust + minPartSpacing;

            double totalPartArea = GetTotalPartArea(nestProblem.Parts);

            // Estimate a bigger part dimension - assumes always bounding box of part is biggest dimension.
            // This may give poor results for some part shape where the biggest dimension is a diagonal corner to corner
            // but will be ok most of the time.
            double speculativeBiggerPartDimension = GetBiggestPartDimension(nestProblem.Parts);

            // The number of tile heights tried is the sheet height divided by the largest part
            // side, rounded up. The loop starts at 1 and stops before this value, so each slice is
            // at least one part side high. For example, a height of 1000 and a part side of 300
            // give 4, and the slices tried are 1000, 500 and 333.3.
            int ticks = (int)Math.Ceiling(this.nestHeight / speculativeBiggerPartDimension);

            for (int i = 1; i < ticks; ++i)
            {
                // Each nester gets an equal slice of the height and the full width. Spacing is
                // taken off both so the tile itself leaves room for its gap.
                TileNester tCalc = new TileNester(this.nestHeight / i - minPartSpacing, this.nestWidth - minPartSpacing,
                                                  this.nestHeight, nestProblem);
                tCalc.OnTileNewResult += TCalc_OnTileNewResult;
                tCalcList.Add(tCalc);
            }
        }

        // Returns the area of all parts - assumes 100% nest efficiency.
        double GetTotalPartArea(List<ImportedGeometryInfo> parts)
        {
            double totalPartArea = 0;
            foreach (ImportedGeometryInfo geometryInfo in parts)
            {
                totalPartArea += geometryInfo.LayeredGeometry.NestGeometry.Area;
            }
            return totalPartArea;
        }

        double GetBiggestPartDimension(List<ImportedGeometryInfo> parts)
        {
            // With an empty part list this returns negative infinity. The tick count then becomes
            // zero or negative, and no tile nester is created.
            double biggestPartDimension = double.NegativeInfinity;
            foreach (ImportedGeometryInfo geometryInfo in parts)
            {
                double partWiderDimension = Math.Max(geometryInfo.LayeredGeometry.NestGeometry.Width, geometryInfo.LayeredGeometry.NestGeometry.Height);
                if (partWiderDimension > biggestPartDimension)
                {
                    biggestPartDimension = partWiderDimension;
                }
            }
            return biggestPartDimension;
        }

        void TCalc_OnTileNewResult(Result result, double tileWidth, double tileHeight)
        {
            tileHeight += minPartSpacing;
            tileWidth += minPartSpacing;
            // Adding minPartSpacing back to the tile size matches the spacing added to nestWidth
            // and nestHeight, so n tiles with their gaps fit exactly. Rounding to five places
            // stops a quotient like 2.9999999 truncating to 2 before the int cast.
            int tileCountHorz = (int)Math.Round(nestWidth / tileWidth, 5); // 5 places of accuracy should suffice
            int tileCountVert = (int)Math.Round(nestHeight / tileHeight, 5);
            int tileCount = tileCountHorz * tileCountVert;

            // The mutex is static, so all GridNester instances share it. The compare, the update
            // of maxTileCount and the raised event are one step, so two tiles finishing together
            // cannot both report as the best.
            bestSingleSquareTileFinderResultMutex.WaitOne();
            // Only a strictly higher count is reported. A later tile with an equal count is
            // dropped, so each OnNewResult carries more copies than the one before it.
            if (tileCount > maxTileCount) // Check see if we are the best again using mutex to be sure.
            { 
                maxTileCount = tileCount;
                Result newResult1 = CopyAndCreateResultOfTiles(result, tileWidth, tileHeight, tileCountHorz, tileCountVert);
                OnNewResult?.Invoke(newResult1);
            }
            bestSingleSquareTileFinderResultMutex.ReleaseMutex();
        }

        // From a result of the parts arrange in the first layered sheet will create a new result of a tiled layout.
        private Result CopyAndCreateResultOfTiles(Result result, double tileWidth, double tileHeight, int tileCountHorz, int tileCountVert)
        {
            Result newResult = new Result();
            newResult.NestProblem = nestProblem;
            newResult.TotalPlacedCount = 0;
            newResult.TotalUnplacedCount = 0;

            // Only the first layout of the tile result is repeated. Parts placed on any later
            // layout are ignored.
            List<LayeredGeometry> partsLayouts = result.Layouts[0].Parts;

            LayeredSheet newLayeredSheet = new LayeredSheet(nestProblem.Sheets[0].LayeredSheet.Duplicate());
            newLayeredSheet.Sheet.Name = nestProblem.Sheets[0].LayeredSheet.Sheet.Name;
            newLayeredSheet.NestQuantity = 1;
            newLayeredSheet.NestID = 1;
            newLayeredSheet.Sheet.Colour = ColourScheme.ColourScheme.GSSheet;
            newLayeredSheet.Sheet.Filled = true;

            // Go and add the parts of the first sheet built again in a tiled layout.
            for (int x = 0; x < tileCountHorz; ++x)
            {
                for (int y = 0; y < tileCountVert; ++y)
                {
                    foreach (LayeredGeometry part in partsLayouts)
                    {
                        LayeredGeometry newPart = part.Clone();
                        // Each copy is moved by whole tile steps from the sheet border. For
                        // example, with borderAdjust 5 and tileWidth 100, the column x = 2 starts
                        // at 205.
                        newPart.Translate(borderAdjust + x * tileWidth, borderAdjust + y * tileHeight);
                        newLayeredSheet.Parts.Add(newPart);
                        ++newResult.TotalPlacedCount;
                    }
                }
            }
            newResult.Layouts.Add(newLayeredSheet);

            double utilisation = newResult.StraightLineUtilisation;

            // The tiled sheet is arranged before NestCount is set, and the result is then reported
            // as a single nest.
            Result.ArrangeLayouts(newResult, LayoutDirection.Default, NestingStrategy.Default);
            newResult.NestCount = 1;
            return newResult;
        }

        public void RunAllTiles()
        {
            foreach (TileNester tileCalc in tCalcList)
            {
                tileCalc.StartTiling();
            } 
        }

        /// <summary>
        /// Stops every tile nester on a thread of its own, as the ribbon's StopNesting calls it;
        /// RunAllTiles starts them.
        /// </summary>
        public void Start()
        {
            Thread startProcessing = new Thread(RunTilesOnThread);
            startProcessing.Start(this);
        }

        internal static void RunTilesOnThread(object autoSquareTileFinderObject)
        {
            foreach (TileNester tileCalc in ((GridNester)autoSquareTileFinderObject).tCalcList)
            {
                tileCalc.StopTiling();
            }
        }
    }
}
