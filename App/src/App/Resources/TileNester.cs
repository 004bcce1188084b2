/*
 * Runs a nesting engine on a copy of a given problem whose sheets are replaced by one sheet named
 * "tile", built from the length and width. Each result with no unplaced parts and exactly one
 * layout is stored and passed to OnTileNewResult with that layout's nest length and height. The
 * constructor prepares and subscribes the engine, StartTiling begins the run, and the first result
 * with unplaced parts stops it.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using App.Editing.Elements;
using AtlasManaged;
using CadLayerSelection;

namespace App.Resources
{
	internal sealed class TileNester
	{
		internal delegate void TileResultHandler(Result result, double tileXDim, double tileYDim);

		private MercuryEnhanced nester = new MercuryEnhanced(LayoutDirection.Horizontal, NestingStrategy.Grouped, true, -1, true);

		private double tileWidth;

		private double tileLength;

		private double tileDepth;

		private NestProblem tileProblem;

		private Result lastResult;

		internal event TileResultHandler OnTileNewResult;

		internal TileNester(double width, double length, double depth, NestProblem problem)
		{
			tileWidth = width;
			tileProblem = problem.CloneProblem(false);
			tileProblem.PartSpacing = problem.PartSpacing;
			tileProblem.Sheets.Clear();
			tileProblem.AddSheet(length, width, "tile", Color.White);
			nester.AnalyseProblem(tileProblem, 0.0, problem.PartSpacing, 0.0, 0.0, 0.0, 0.0, false, 10, 10, false, true, true, true, false, 30, "", "", false, true);
			nester.NewResultFound += OnNewResult;
		}

		/// <summary>
		/// A result with unplaced parts means the parts no longer fit on the tile, so nesting
		/// halts. A result with zero or several layouts is ignored and never reported.
		/// </summary>
		private void OnNewResult(Result result)
		{
			if (result.UnplacedParts.Count > 0)
			{
				StopTiling();
			}
			else if (result.Layouts.Count == 1)
			{
				LayeredSheet layeredSheet = result.Layouts[0];
				double nestLength = layeredSheet.NestLength;
				lastResult = result;
				double nestHeight = layeredSheet.NestHeight;
				if (this.OnTileNewResult != null)
				{
					this.OnTileNewResult(lastResult, nestLength, nestHeight);
				}
			}
		}

		internal void StartTiling()
		{
			nester.PrepareNest();
		}

		internal void StopTiling()
		{
			nester.StopNesting();
		}
	}
}
