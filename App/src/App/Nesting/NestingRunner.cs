/*
 * Runs one timed nest of a part list on a single rectangular sheet size through a nesting engine.
 * StartNesting builds a fresh NestProblem from the parts and sheet, wires the engine's events,
 * analyses and prepares the nest, then starts a timer that tells the engine to stop after
 * nestSeconds. Each result arrives in OnNewResultFound, which arranges its layouts, records it and
 * updates allPartsNested and errorString before raising NewResult. When the engine stops,
 * OnStopped sets the shared stopped flag and raises NestingStopped. Stop and Reset can end a run
 * early.
 */
using AtlasManaged;
using CadLayerSelection;
using App.PartExport;
using AngleSelection;
using Transforms;
using Resources;
using App.CadControls;
using Nesting.SheetAllocation;
using App.Editing.Elements;
using System;
using System.Timers;

namespace App.Nesting
{
	internal sealed class NestingRunner : INestingJob
	{
		/// <summary>
		/// Created once in the constructor and reused by every start; its event handlers are
		/// attached in StartNesting.
		/// </summary>
		private MercuryEnhanced mercury;

		private int nestSeconds;

		private bool allPartsNested;

		/// <summary>
		/// Set by Stop and by the engine's Stopped event, and cleared on each new start. Running
		/// reads it, so the runner reports not running at once even if the engine is still winding
		/// down.
		/// </summary>
		private bool stopped;

		private bool error;

		private Result result;

		private NestProblem nestProblem;

		private bool thoroughSearch;

		private NestMode nestMode;

		/// <summary>
		/// Used only when arranging each result's layouts; the engine itself is constructed with
		/// the default strategy.
		/// </summary>
		private NestingStrategy strategy;

		private Timer timer;

		private string errorString = "";

		public event NestingStoppedHandler NestingStopped;

		public event NewResultHandler NewResult;

		public NestProblem NestProblem
		{
			get
			{
				return this.nestProblem;
			}
			set
			{
				this.nestProblem = value;
			}
		}

		public bool HasResult
		{
			get
			{
				return this.result != null && this.result.Layouts.Count > 0;
			}
		}

		public bool AllPartsNested
		{
			get
			{
				return this.allPartsNested;
			}
		}

		public bool Error
		{
			get
			{
				return this.error;
			}
			set
			{
				this.error = value;
			}
		}

		public string ErrorString
		{
			get
			{
				return this.errorString;
			}
			set
			{
				this.errorString = value;
			}
		}

		public bool Running
		{
			get
			{
				return !this.stopped && this.mercury.Running;
			}
		}

		public NestingRunner(int seconds, bool thoroughSearch, bool intelligentMinimizeX, bool parallel = true, NestMode nestMode = NestMode.Normal, NestingStrategy strategy = NestingStrategy.Default, int maxThreads = -1, bool verbose = false)
		{
			this.nestSeconds = seconds;
			this.thoroughSearch = thoroughSearch;
			this.nestMode = nestMode;
			this.strategy = strategy;
			this.mercury = new MercuryEnhanced(LayoutDirection.Default, NestingStrategy.Default, parallel, maxThreads, true);
			this.mercury.VerboseCNS = verbose;
			this.mercury.UseIntelligentMinimizeXOnCNS = intelligentMinimizeX;
		}

		/// <summary>
		/// Stops a run still going and forgets its result and errors.
		/// </summary>
		public void Reset()
		{
			if (this.mercury.Running)
			{
				this.Stop();
			}
			this.result = null;
			this.allPartsNested = false;
			this.error = false;
			this.errorString = "";
		}

		public void Stop()
		{
			this.stopped = true;
			if (this.timer != null)
			{
				this.timer.Stop();
				this.timer.Dispose();
			}
			this.mercury.StopNesting();
		}

		public Result CurrentResult
		{
			get
			{
				return this.result;
			}
			set
			{
				this.result = value;
			}
		}

		public void StartNesting(AtlasManaged.Nesting nesting, SheetSize sheetSize, int maxPartCount = 10000, int maxSheetCount = 100000)
		{
			if (this.mercury.Running)
			{
				this.Stop();
			}
			// Each start builds a new problem, but the loop writes quantity, angles, mirror and
			// name into each part's ImportedGeometry objects, so those objects keep the last run's
			// settings.
			this.nestProblem = new NestProblem();
			foreach (Part part in nesting.PartsToNest)
			{
				// Outside Normal mode each part asks for maxPartCount copies (10000 by default) so
				// the engine places as many as fit; in Normal mode a part with Quantity 5 asks for
				// exactly 5.
				if (this.nestMode != NestMode.Normal)
				{
					part.ImportedGeometry.LayeredGeometry.NestGeometry.Quantity = maxPartCount;
				}
				else
				{
					part.ImportedGeometry.LayeredGeometry.NestGeometry.Quantity = part.Quantity;
				}
				part.ImportedGeometry.LayeredGeometry.NestGeometry.AvailableAngles = (double)part.Angle;
				part.ImportedGeometry.LayeredGeometry.NestGeometry.Mirror = part.Mirror;
				part.ImportedGeometry.Name = part.Name;
				this.nestProblem.Parts.Add(part.ImportedGeometry);
			}
			ImportedGeometryInfo importedGeometryInfo = new ImportedGeometryInfo();
			// The sheet is a rectangle from the origin to xDim by yDim; edge spacings are not
			// taken off it here but passed to AnalyseProblem.
			ManagedRectangle managedRectangle = new ManagedRectangle(0.0, 0.0, sheetSize.xDim, sheetSize.yDim);
			ManagedPolygon polygonClone = managedRectangle.GetPolygonClone();
			polygonClone.GeomID = SequenceCounter.Next();
			importedGeometryInfo.LayeredSheet = new LayeredSheet(polygonClone);
			importedGeometryInfo._bSheet = true;
			// Follows the part rule: outside Normal mode a single sheet is filled, while Normal
			// mode allows up to maxSheetCount sheets to fit every requested part.
			if (this.nestMode != NestMode.Normal)
			{
				importedGeometryInfo.LayeredSheet.Sheet.Quantity = 1;
			}
			else
			{
				importedGeometryInfo.LayeredSheet.Sheet.Quantity = maxSheetCount;
			}
			this.nestProblem.Sheets.Add(importedGeometryInfo);
			this.nestProblem.ApplyKitQuantities();
			// Handlers are detached before being attached, so repeated starts on one runner do
			// not add them again.
			if (!this.mercury.Running)
			{
				this.error = false;
				this.stopped = false;
				this.mercury.NewResultFound -= this.OnNewResultFound;
				this.mercury.StatusChanged -= this.OnStatusChanged;
				this.mercury.Stopped -= this.OnStopped;
				this.mercury.ErrorOccurred -= this.OnErrorOccurred;
				this.mercury.NewResultFound += this.OnNewResultFound;
				this.mercury.StatusChanged += this.OnStatusChanged;
				this.mercury.Stopped += this.OnStopped;
				this.mercury.ErrorOccurred += this.OnErrorOccurred;
				// The last two flags follow the mode, one true for FillSheet and one for Normal;
				// nestSeconds goes to the engine as well as to the timer below.
				this.mercury.AnalyseProblem(this.nestProblem, 0.0, nesting.PartSpacing, sheetSize.LeftEdgeSpacing, sheetSize.RightEdgeSpacing, sheetSize.TopEdgeSpacing, sheetSize.BottomEdgeSpacing, false, 2, 2, false, this.thoroughSearch, this.thoroughSearch, true, true, this.nestSeconds, "", "", this.nestMode == NestMode.FillSheet, this.nestMode == NestMode.Normal);
				this.mercury.PrepareNest();
				if (this.timer != null)
				{
					this.timer.Dispose();
				}
				// The interval is in milliseconds, so 30 seconds becomes 30000; a nestSeconds of
				// zero or less makes the Timer constructor throw.
				this.timer = new Timer((double)this.nestSeconds * 1000.0);
				this.timer.Elapsed += this.Timer_Elapsed;
				this.timer.Start();
			}
		}

		private void Timer_Elapsed(object sender, ElapsedEventArgs e)
		{
			// System.Timers raises Elapsed on a pool thread, and a tick can arrive after the timer
			// has been replaced by a later start; comparing the sender drops ticks from an old
			// timer.
			if (sender != this.timer)
			{
				return;
			}
			// The timer repeats by default, so it is stopped before the engine is told to stop,
			// keeping it to one stop request per run.
			this.timer.Stop();
			this.mercury.StopNesting();
		}

		private void OnNewResultFound(Result newResult)
		{
			Result.ArrangeLayouts(newResult, LayoutDirection.Default, this.strategy);
			this.result = newResult;
			this.NestProblem.Results.Add(this.result);
			// Starts true and any branch below may clear it. Outside Normal mode, a result with
			// nothing placed sets "No parts nested" unless a message is already held; otherwise
			// leftovers are cleared, since each part asked for maxPartCount copies. In Normal
			// mode, unplaced parts A and B give "Not all parts were nested. (A, B)". A later
			// complete Normal result clears either of these messages.
			this.allPartsNested = true;
			if (this.nestMode != NestMode.Normal && this.result.TotalPlacedCount == 0)
			{
				if (this.errorString == "")
				{
					this.errorString = "No parts nested";
				}
				this.allPartsNested = false;
			}
			else if (this.nestMode != NestMode.Normal)
			{
				this.result.UnplacedParts.Clear();
			}
			else if (this.result.UnplacedParts.Count != 0)
			{
				this.errorString = "Not all parts were nested. ";
				string text = "";
				foreach (LayeredGeometry current in this.result.UnplacedParts)
				{
					text = text + current.NestGeometry.Name + ", ";
				}
				// TrimEnd removes the trailing ", " that the loop leaves after the last name.
				this.errorString = this.errorString + "(" + text.TrimEnd(new char[]
				{
					' ',
					','
				}) + ")";
				this.allPartsNested = false;
			}
			else if (this.errorString.StartsWith("Not all parts were nested") || this.errorString == "No parts nested")
			{
				if (this.allPartsNested)
				{
					this.errorString = "";
				}
			}
			if (this.NewResult != null)
			{
				this.NewResult(this.result);
			}
		}

		private void OnErrorOccurred(string message)
		{
			// An engine error sets the flag and replaces the message; a later Normal result with
			// unplaced parts overwrites the message but leaves the flag set until Reset or a new
			// start.
			this.error = true;
			this.errorString = message;
		}

		private void OnStopped(string message)
		{
			this.stopped = true;
			if (this.NestingStopped != null)
			{
				this.NestingStopped();
			}
		}

		private void OnStatusChanged(string status)
		{
		}
	}
}
