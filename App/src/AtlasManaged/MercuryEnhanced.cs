/*
 * Chooses and runs a nesting strategy for a copied problem, then reports each accepted layout
 * through events. AnalyseProblem must run before PrepareNest: it stores the settings, makes
 * separate working and CNS copies of the problem, and sets the shape flags that PrepareNest
 * branches on. PrepareNest either lays out a single rectangular or circular part directly, or
 * starts one or two MercuryNET engines, or starts a ManagedCNS run on its own thread. Engine
 * callbacks and CNS events build Result objects under solutionMutex, and some result building also
 * takes nestMutex. StopNesting ends a run once per start and disposes the engines on a separate
 * thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Threading;
using MercuryManaged;
using Microsoft.Win32;
using App.CadControls;
using App.Editing.Elements;
using App.Importing;
using CadLayerSelection;
using Comparers;
using Nesting.SheetAllocation;
using Resources;
using Transforms;

namespace AtlasManaged
{
	public sealed class MercuryEnhanced
	{
		/// <summary>
		/// Raised from PrepareNest's own thread for directly planned layouts, and from the engine
		/// and CNS solution callbacks otherwise.
		/// </summary>
		public event NewResultHandler NewResultFound;

		public event StatusChangedHandler StatusChanged;

		public event StoppedHandler Stopped;

		public event ErrorOccurredHandler ErrorOccurred;

        /// <summary>
        /// Passed to every ManagedCNS this class creates, both in NestPipes and in StartCns.
        /// </summary>
        public bool AllowCNSPopups { get; set; }
		/// <summary>
		/// Write-only. The stored value reaches the CNS only when StartCns calls SetOutputLog, so
		/// setting it after a CNS run has started has no effect on that run.
		/// </summary>
		public bool VerboseCNS
		{
			set
			{
				this.verboseCns = value;
			}
		}
		/// <summary>
		/// In PrepareNest's single-part branch this suppresses NestRectangularPart and forces the
		/// fallback to StartSingleEngine.
		/// </summary>
		public bool NoSingleRectangular {get; set; }

        /// <summary>
        /// Both preferences are passed to Result.ArrangeLayouts and Result.FromOutputMessage on
        /// every path that builds a Result.
        /// </summary>
        public LayoutDirection ResultLayoutPreference { get; set; }
		public NestingStrategy ResultExpansionPreference { get; set; }
        /// <summary>
        /// Read only by StartCns, which calls SetIntelligentMinimizeX on the CNS when it is true.
        /// </summary>
        private bool useIntelligentMinimizeX = false;
        public bool UseIntelligentMinimizeXOnCNS
        {
            get { return useIntelligentMinimizeX; }
            set { useIntelligentMinimizeX = value; }
        }
		/// <summary>
		/// These defaults hold until AnalyseProblem overwrites them. The Mercury paths use only the
		/// top border for all four sides, while StartCns passes all four borders.
		/// </summary>
		private double partSpacing = 5.0;
		private double sheetBorderLeft = 5.0;
		private double sheetBorderRight = 5.0;
		private double sheetBorderTop = 5.0;
		private double sheetBorderBottom = 5.0;
		private int priority = 10;
		private int timeOut = 10;
		/// <summary>
		/// Filled by PrePlaceRectangles through its ref parameter and cleared before each
		/// preplacing pass. The CNS conversion in OnCnsNewSolution receives it.
		/// </summary>
		private Dictionary<int, List<MercuryManaged.Placement>> preplacedRectangles = new Dictionary<int, List<MercuryManaged.Placement>>();
		/// <summary>
		/// Serialises the solution callbacks with StopNesting and OnCnsStopped. StopNesting
		/// re-enters it from inside callbacks, which works because a Mutex can be acquired again by
		/// the thread that already owns it.
		/// </summary>
		private Mutex solutionMutex = new Mutex();
		/// <summary>
		/// Held for the whole of PrepareNest, by StopEngines while it disposes engines, and by
		/// newSolution1 while it builds a result. Teardown therefore waits until setup or result
		/// building has finished.
		/// </summary>
		private Mutex nestMutex = new Mutex();
		/// <summary>
		/// Lower is better. It starts at MaxValue so the first evaluated result is always reported,
		/// and it is shared by the rectangular planner and both engine callbacks.
		/// </summary>
		private double bestEvaluation = double.MaxValue;
		private double bestUtilisation = double.MinValue;
		private int fewestUnplaced = int.MaxValue;
		/// <summary>
		/// Keyed by engine id. Callbacks ignore any message whose MercuryID is not a current key,
		/// which drops output from engines that have already been replaced.
		/// </summary>
		private Dictionary<int, MercuryManaged.MercuryNET> engines = new Dictionary<int, MercuryManaged.MercuryNET>();
		/// <summary>
		/// Set by every start path and cleared only by StopNesting. Callbacks discard messages once
		/// it is false, and StopNesting returns early when it is already false.
		/// </summary>
		private bool running;
		/// <summary>
		/// Makes "Looking for improvements" appear once per start, on the first real result.
		/// </summary>
		private bool improvementsAnnounced;
		/// <summary>
		/// Mercury paths rotate and expand the sheets of workingProblem, and CNS paths rotate
		/// cnsProblem, so the two clones keep those changes apart.
		/// </summary>
		private NestProblem workingProblem;
		private NestProblem cnsProblem;
		private double nestingAngle;
		private bool straightLinesOnly;
		private bool overrideWithAnnealing;
		/// <summary>
		/// Lets a message that is not a result report "Preparing Nest" once, and only while the run
		/// is active.
		/// </summary>
		private bool preparingPending = true;
		/// <summary>
		/// These single-part flags are set only by analyse and only ever switched to true there.
		/// </summary>
		private bool singleRectangularPart;
		private bool singleCircularPart;
		private bool singleIrregularPart;
		private bool hasFineRotations;
		private bool fallingTiles;
        private bool doEvaluationSort = true;
		private bool bigSingleShape;
		private bool multiStages;
		private bool findMoreShapes;
		private bool useOverlaps = true;
		/// <summary>
		/// Incremented before each new engine, so the ids in engines stay unique for the lifetime
		/// of the object.
		/// </summary>
		private int engineId;
		private int timerPeriod = 30;
		private string nfpSamplesFilename = "";
		private string nfpMoveSamplesFilename = "";
		private MercuryManaged.ProblemDefinitionNET primaryDefinition;
		private MercuryManaged.ProblemDefinitionNET secondaryDefinition;
		private MercuryManaged.ReplyPolicyNET replyPolicy;
		private MercuryManaged.OutputForwarder outputForwarder;
		private bool verboseCns;
		/// <summary>
		/// Processor budget for each engine start, for StartDualEngines to split and for each
		/// ManagedCNS; the constructor can lower it.
		/// </summary>
		private int processorCount = Environment.ProcessorCount;
		/// <summary>
		/// Cleared only by a registry value in the constructor. When false, every engine created
		/// here is told DisallowExactFits.
		/// </summary>
		private bool allowExactFits = true;
		private object tag;
		/// <summary>
		/// One-shot timer created by PrepareNest when findMoreShapes is set, and disposed on every
		/// StopNesting call.
		/// </summary>
		private System.Threading.Timer stopTimer;
		/// <summary>
		/// The highest placement count on one sheet that newSolution1 has accepted. It is reset to
		/// zero whenever NestSingleIrregularPart starts.
		/// </summary>
		private int bestPlacementCount;
		private double effectiveSpacing;
        /// <summary>
        /// Number of copies of the chosen sheet, which caps how many repeated layouts newSolution1
        /// may use.
        /// </summary>
        private int sheetsAvailable;
        /// <summary>
        /// StartDualEngines sets this to 2 and newSolution2 counts it down on each zero-placement
        /// result.
        /// </summary>
        private int retriesLeft = 1;
        private MercuryManaged.ManagedCNS cns;
        /// <summary>
        /// Non-null while a CNS run is active. StopNesting uses it to decide whether to call
        /// cns.Stop, and OnCnsStopped clears it.
        /// </summary>
        private Thread cnsThread;

        public object Tag
        {
            get
            {
                return tag;
            }

            set
            {
                tag = value;
            }
        }

		/// <summary>
		/// With 8 processors, maxCpus 4 gives 4 whatever useAllCpu is. With maxCpus left at -1,
		/// useAllCpu false gives 8 - 1 = 7, and true keeps 8.
		/// </summary>
		public MercuryEnhanced(LayoutDirection layoutPreference = LayoutDirection.Length, 
            NestingStrategy expansionPreference = NestingStrategy.Ordered,
            bool useAllCpu = true, int maxCpus = -1,
            bool allowCNSPopups = true)
		{
            NoSingleRectangular = false;
            AllowCNSPopups = allowCNSPopups;
			ResultLayoutPreference = layoutPreference;
			ResultExpansionPreference = expansionPreference;
			if (maxCpus != -1)
			{
				processorCount = maxCpus;
			}
			else if (!useAllCpu)
			{
				processorCount = Environment.ProcessorCount - 1;
			}

            // Reads HKLM\Software without write access. The vendor subkey is optional, and exact
            // fits are turned off only when its AllowExactFits value has the string form "False";
            // a missing or different value keeps the default true.
            RegistryKey localMachineKey = Registry.LocalMachine.OpenSubKey("Software", false);
            RegistryKey softwareKey = localMachineKey.OpenSubKey("Efficient Software Ltd.", false);
            if(softwareKey != null)
            {
                object o = softwareKey.GetValue("AllowExactFits");
                if(o != null)
                {
                    if(o.ToString() == "False")
                    {
                        allowExactFits = false;
                    }
                }
            }


		}

		/// <summary>
		/// Uses none of the problem state. A new ManagedCNS is built on each call from the current
		/// sample filenames, which are empty until AnalyseProblem sets them, and from
		/// processorCount.
		/// </summary>
		public PipeNestResult NestPipes(double length, double spacing, double margin, uint count, int timeLimit, List<PipeLengths> lengths)
		{
			return new ManagedCNS(nfpSamplesFilename, nfpMoveSamplesFilename, processorCount, AllowCNSPopups).PipeNest(length, spacing, margin, count, timeLimit, lengths);
		}

		/// <summary>
		/// Copies every argument into fields and applies the spacing and borders to both problem
		/// clones, then runs analyse. PrepareNest reads all of this, so it must come afterwards.
		/// </summary>
		public void AnalyseProblem(NestProblem problem, double nestingAngle, double shapeSpacing, double shapeBorder_Left, 
            double shapeBorder_Right, double shapeBorder_Top, double shapeBorder_Bottom, bool overrideWithAnnealing = false, 
            int priority = 10, int timeOut = 10, bool straightLinesOnly = false, bool bigSingleShape = false,
            bool multiStages = false, bool useOverlaps = true, bool findMoreShapes = false, int timerPeriod = 30, 
            string NFP_SamplesFilename = "", string NFP_MoveSamplesFilename = "", bool falling_tiles = false, bool doEvaluationSort = true)
		{
			if (StatusChanged != null)
			{
				StatusChanged("Analysing Problem");
			}
			// Two independent clones are made, so the caller's problem is never rotated or resized
			// by the nesting paths.
			workingProblem = problem.CloneProblem(false);
			cnsProblem = problem.CloneProblem(false);
			this.nestingAngle = nestingAngle;
			workingProblem.PartSpacing = (cnsProblem.PartSpacing = shapeSpacing);
			partSpacing = shapeSpacing;
			workingProblem.SheetSpacingLeft = (cnsProblem.SheetSpacingLeft = shapeBorder_Left);
			sheetBorderLeft = shapeBorder_Left;
			workingProblem.SheetSpacingRight = (cnsProblem.SheetSpacingRight = shapeBorder_Right);
			sheetBorderRight = shapeBorder_Right;
			workingProblem.SheetSpacingTop = (cnsProblem.SheetSpacingTop = shapeBorder_Top);
			sheetBorderTop = shapeBorder_Top;
			workingProblem.SheetSpacingBottom = (cnsProblem.SheetSpacingBottom = shapeBorder_Bottom);
			sheetBorderBottom = shapeBorder_Bottom;
			this.overrideWithAnnealing = overrideWithAnnealing;
			this.priority = priority;
			this.timeOut = timeOut;
			this.straightLinesOnly = straightLinesOnly;
			this.bigSingleShape = bigSingleShape;
			this.multiStages = multiStages;
			this.findMoreShapes = findMoreShapes;
			this.timerPeriod = timerPeriod;
			nfpSamplesFilename = NFP_SamplesFilename;
			nfpMoveSamplesFilename = NFP_MoveSamplesFilename;
			this.useOverlaps = useOverlaps;
            fallingTiles = falling_tiles;
            this.doEvaluationSort = doEvaluationSort;
			analyse();
			if (StatusChanged != null)
			{
				StatusChanged("Analysis Complete");
			}
		}

		/// <summary>
		/// The single-part flags apply only when there is exactly one part and the first sheet is a
		/// rectangular polygon. A ManagedShape is judged by its first member.
		/// </summary>
		private void analyse()
		{
			// A circle sets singleCircularPart. A rectangle, or a polygon that is a rectangle or
			// within tolerance 1.0 of one, sets singleRectangularPart. Any other polygon sets
			// singleIrregularPart, but only when exactly one sheet entry has a positive quantity.
			if (workingProblem.Parts.Count == 1 && workingProblem.Sheets[0].LayeredSheet.Sheet is ManagedPolygon && ManagedGeometricAlgorithms.IsRectangle(workingProblem.Sheets[0].LayeredSheet.Sheet))
			{
				ManagedGeometry singleShape = workingProblem.Parts[0].LayeredGeometry.NestGeometry;
				if (singleShape is ManagedShape)
				{
					singleShape = ((ManagedShape)singleShape).Members[0];
				}
				if (singleShape is ManagedCircle)
				{
					singleCircularPart = true;
				}
				else if (singleShape is ManagedRectangle || singleShape is ManagedPolygon)
				{
					if (singleShape is ManagedRectangle)
					{
						singleRectangularPart = true;
					}
					else if (ManagedGeometricAlgorithms.IsRectangle(singleShape))
					{
						singleRectangularPart = true;
					}
					else if (ManagedGeometricAlgorithms.IsLikeARectangle(singleShape, 1.0))
					{
						singleRectangularPart = true;
					}
					else
					{
						int sheetCount = 0;
						foreach (ImportedGeometryInfo sheet in workingProblem.Sheets)
						{
							if (sheet.LayeredSheet.Sheet.Quantity > 0)
							{
								sheetCount++;
							}
						}
						if (sheetCount == 1)
						{
							singleIrregularPart = true;
						}
					}
				}
			}
			// Any part whose AvailableAngles lies strictly between 0 and 90 sets hasFineRotations
			// and ends the scan. For example 15 sets it, while 90, 0 and -1 do not.
			foreach (ImportedGeometryInfo part in workingProblem.Parts)
			{
				if (part.LayeredGeometry.NestGeometry.AvailableAngles > 0.0 && !(part.LayeredGeometry.NestGeometry.AvailableAngles >= 90.0))
				{
					hasFineRotations = true;
					return;
				}
			}
		}

		/// <summary>
		/// can_not_generate is the fallback switch: whenever it is still true at the end,
		/// StartSingleEngine runs. bigSingleShape starts two engines plus CNS, or CNS alone with
		/// multiStages. Otherwise a circle is planned directly, fine rotations start two engines,
		/// and anything else ends in the single engine.
		/// </summary>
		public void PrepareNest()
		{
			if (StatusChanged != null)
			{
				StatusChanged("Preparing Nest");
			}
            bool can_not_generate = true;
            nestMutex.WaitOne();
			if (bigSingleShape)
			{
				can_not_generate = false;
				if (!multiStages)
				{
					StartDualEngines();
				}
				PrepareCns();
			}
			else if (!singleRectangularPart && !singleIrregularPart && !fallingTiles)
			{
				if (singleCircularPart)
				{
					NestCircularPart();
					can_not_generate = false;
				}
				else if (hasFineRotations)
				{
					StartDualEngines();
					can_not_generate = false;
				}
			}
			else
			{
                // Single rectangular, single irregular or falling-tiles case: the part is first
                // turned to the angle that gives the smallest bounding box.
                can_not_generate = false;

				LayeredGeometry singlePart = workingProblem.Parts[0].LayeredGeometry;
				// FindBestAngle returns radians. Parts allowed any angle are simply rotated. For
				// others the angle is converted to degrees and accepted only within one degree of
				// 0, 90, 180, 270 or 360, so 0.7 is accepted and 45 sends the run to the single
				// engine.
				double angle = FindBestAngle(singlePart.NestGeometry);
				if (singlePart.AnyAngle)
				{
					singlePart.Rotate(0.0, 0.0, angle);
				}
				else
				{
					double angle2 = angle * 360.0 / (2.0 * Math.PI);
					bool check2 = false;
					if (angle2 >= -1.0 && angle2 <= 1.0)
					{
                        check2 = true;
                    }
                    else if (angle2 >= 89.0 && angle2 <= 91.0)
					{
                        check2 = true;
                    }
					else if (angle2 >= 179.0 && angle2 <= 181.0)
					{
                        check2 = true;
                    }
					else if (angle2 >= 269.0 && angle2 <= 271.0)
					{
                        check2 = true;
                    }
					else if (angle2 >= 359.0 && angle2 <= 361.0)
					{
                        check2 = true;
                    }
					if (!check2)
					{
						can_not_generate = true;
					}
				}
				// Falling tiles always run the grid planner, even when the angle test failed.
				if (!can_not_generate || fallingTiles)
				{
					if (!NoSingleRectangular)
					{
                        // For an irregular part the planner is told not to stop, so its
                        // bounding-box layout is reported first and the engine started below can
                        // keep improving on it.
                        NestRectangularPart(!singleIrregularPart);
                    }
                }
				// An irregular part without falling tiles, or NoSingleRectangular, still needs an
				// engine after the grid plan.
				if ((singleIrregularPart && !fallingTiles) || NoSingleRectangular)
				{
                    can_not_generate = true;
				}
			}
			// Only a zero nesting angle gets the single-sheet repeat engine.
			// NestSingleIrregularPart passes the positive nestingAngle while the other paths pass
			// its negative, which makes no difference here because it is zero.
			if (!bigSingleShape && singleIrregularPart && nestingAngle == 0.0 && !fallingTiles)
			{
                NestSingleIrregularPart();
                can_not_generate = false;
			}
			if (can_not_generate)
			{
                StartSingleEngine();
            }
			// Skipped only for the CNS-only case, where bigSingleShape and multiStages are both
			// set. A period of -1 means the timer fires once, timerPeriod seconds later; for
			// example 30 gives 30000 ms.
			if (findMoreShapes && (!bigSingleShape || !multiStages))
			{
				stopTimer = new System.Threading.Timer(TimerCallback, null, timerPeriod * 1000, -1);
			}
			// Engine callbacks in newSolution1 wait on this mutex, so no engine result is built
			// before setup has finished.
			nestMutex.ReleaseMutex();
		}

		private void TimerCallback(object state)
		{
			StopNesting();
		}

		/// <summary>
		/// Waits at most 500 ms for solutionMutex and carries on even without it, releasing it only
		/// if it was acquired. Engines are stopped by a new thread that waits for nestMutex, so
		/// this method returns without waiting for them to be disposed.
		/// </summary>
		public void StopNesting()
		{
            bool gotMutex = solutionMutex.WaitOne(500);
            if(stopTimer != null)
            {
                stopTimer.Dispose();
            }
            if(!running)//stop quadruple firing.
            {
                if(gotMutex)
                {
                    solutionMutex.ReleaseMutex();
                }
                return;
            }
            // Cleared before the CNS is stopped and before the teardown thread starts, so
            // callbacks arriving meanwhile see running false and discard their messages.
            running = false;
            if (cnsThread != null)
            {
                cns.Stop();
                cnsThread = null;
            }
            if(gotMutex)
            {
                solutionMutex.ReleaseMutex();
            }
			if (StatusChanged != null)
			{
				StatusChanged("Stopping");
			}

            // StopEngines runs here. The "Stopped" status and event below are raised before that
            // thread has finished.
            Thread t_stopper = new Thread(RunInstance);
            t_stopper.Start(this);

			if (StatusChanged != null)
			{
				StatusChanged("Stopped");
			}
			if (Stopped != null)
			{
				Stopped("Information feedback not yet implemented");
			}
		}
        public bool Running
        {
            get
            {
                return running;
            }
        }

		/// <summary>
		/// Plans a grid for one rectangular part over the sheets in priority order. Each sheet is
		/// offered only the quantity still unplaced after the earlier sheets.
		/// </summary>
		private void NestRectangularPart(bool check_single_layout = true)
		{
            running = true;
            double spacing = Math.Round(partSpacing, 5);
            double border = Math.Round(sheetBorderTop, 5);
            workingProblem.Sheets.Sort((ImportedGeometryInfo first, ImportedGeometryInfo second) => first.LayeredSheet.Sheet.Priority.CompareTo(second.LayeredSheet.Sheet.Priority));
            LayeredGeometry layeredGeometryPart = workingProblem.Parts[0].LayeredGeometry;
            double partHeight = Math.Round(layeredGeometryPart.NestGeometry.Height, 5);
            double partWidth = Math.Round(layeredGeometryPart.NestGeometry.Width, 5);
            int remaining = layeredGeometryPart.NestGeometry.Quantity;
            double halfSpacing = Math.Round(spacing, 5) / 2.0;
            // Spacing is added to the part size and to the usable sheet size. With part width 100,
            // spacing 5, sheet width 1000 and border 5, cells are 105 wide in 1000 + 5 - 10 = 995.
            // Nine cells fit (945), which is 9 parts plus 8 gaps = 940 within 990.
            partHeight += spacing;
            partWidth += spacing;
            // True for any nonzero value up to 90, including negative values such as -1.
            bool canRotate = layeredGeometryPart.NestGeometry.AvailableAngles <= 90.0 && layeredGeometryPart.NestGeometry.AvailableAngles != 0.0;
            List<Tuple<LayeredSheet, List<GeometryQuantity>>> plans = new List<Tuple<LayeredSheet, List<GeometryQuantity>>>();
            foreach (ImportedGeometryInfo importedGeometryInfo in workingProblem.Sheets)
            {
                LayeredSheet layeredSheet = importedGeometryInfo.LayeredSheet;
                double sheetHeight = Math.Round(layeredSheet.Sheet.Height, 5);
                double sheetWidth = Math.Round(layeredSheet.Sheet.Width, 5);
                int quantity = layeredSheet.Sheet.Quantity;
                sheetHeight += spacing - 2.0 * border;
                sheetWidth += spacing - 2.0 * border;
                List<GeometryQuantity> layouts = GeometryPlanner.Plan(partHeight, partWidth, remaining, sheetHeight, sheetWidth, quantity, canRotate);
                plans.Add(new Tuple<LayeredSheet, List<GeometryQuantity>>(layeredSheet, layouts));
                int placed = 0;
                foreach (GeometryQuantity layout in layouts)
                {
                    placed += layout.Layout.Placements.Count * layout.Count;
                }
                remaining -= placed;
            }
            Result result = new Result();
            result.NestProblem = workingProblem;
            int nestId = 1;
            // Each planned layout becomes its own sheet copy, translated so the sheet's minimum
            // corner sits at the origin, with NestQuantity repeats.
            foreach (Tuple<LayeredSheet, List<GeometryQuantity>> plan in plans)
            {
                foreach (GeometryQuantity layout in plan.Item2)
                {
                    LayeredSheet layeredSheet2 = new LayeredSheet(plan.Item1);
                    layeredSheet2.Sheet.Colour = ColourScheme.ColourScheme.GSSheet;
                    layeredSheet2.Sheet.Filled = true;
                    layeredSheet2.Translate(0.0 - layeredSheet2.Sheet.MinX, 0.0 - layeredSheet2.Sheet.MinY);
                    int partCount = 0;
                    foreach (RectPlacement placement in layout.Layout.Placements)
                    {
                        LayeredGeometry layeredGeometry = layeredGeometryPart.Clone();
                        // A rotated placement turns the clone a quarter turn clockwise about its
                        // bottom-right corner before it is moved into place.
                        if (placement.Rotated)
                        {
                            layeredGeometry.Rotate(layeredGeometry.NestGeometry.MaxX, layeredGeometry.NestGeometry.MinY, -1.5707963267948966);
                        }
                        // The two translations add up to placement plus border. For example, a
                        // placement at (0,0) with border 5 puts the part's minimum corner at
                        // (5,5).
                        layeredGeometry.Translate(placement.X - layeredGeometry.NestGeometry.MinX + halfSpacing, placement.Y - layeredGeometry.NestGeometry.MinY + halfSpacing);
                        layeredGeometry.Translate(border - halfSpacing, border - halfSpacing);
                        layeredSheet2.Parts.Add(layeredGeometry);
                        partCount++;
                    }
                    layeredSheet2.NestQuantity = layout.Count;
                    layeredSheet2.NestID = nestId++;
                    result.Layouts.Add(layeredSheet2);
                    result.TotalPlacedCount += partCount * layout.Count;
                }
            }
            // Every layout counts its full sheet width times its quantity except the last, which
            // counts one sheet fewer plus its NestLength. For example, 2000 × 3 followed by 2000 ×
            // (2 - 1) + 800 gives 8800.
            double nestLength = 0.0;
            for (int j = 0; j < result.Layouts.Count; j++)
            {
                LayeredSheet layeredSheet3 = result.Layouts[j];
                if (j == result.Layouts.Count - 1)
                {
                    nestLength += layeredSheet3.Sheet.Width * (layeredSheet3.NestQuantity - 1) + layeredSheet3.NestLength;
                }
                else
                {
                    nestLength += layeredSheet3.Sheet.Width * layeredSheet3.NestQuantity;
                }
            }
            result.Evaluation = nestLength;
            double straightLineUtilisation = result.StraightLineUtilisation;
            
            // The penalty below uses TotalUnplacedCount, which this method sets only in this
            // branch. For example, 4 unplaced parts of width 100 add 4 × 100 × 5 = 2000.
            if (remaining > 0 && doEvaluationSort)
            {
                int unplaced = layeredGeometryPart.NestGeometry.Quantity - result.TotalPlacedCount;
                LayeredGeometry layeredGeometry2 = layeredGeometryPart.Clone();
                layeredGeometry2.NestGeometry.Quantity = unplaced;
                result.UnplacedParts.Add(layeredGeometry2);
                result.TotalUnplacedCount = unplaced;
            }
            double unplacedPenalty = (double)result.TotalUnplacedCount * workingProblem.Parts[0].LayeredGeometry.NestGeometry.Width * 5.0;
            result.Evaluation += unplacedPenalty;
            Result.ArrangeLayouts(result, ResultLayoutPreference, ResultExpansionPreference);
            // plans gets one entry per sheet, so this condition holds only when the problem has no
            // sheets.
            if (plans.Count == 0 && ErrorOccurred != null)
            {
                ErrorOccurred("All parts too large to be placed");
            }
            result.ReindexPartInstances();
            // Reported only when it beats the best evaluation so far.
            if (result.Evaluation < this.bestEvaluation)
            {
                this.bestEvaluation = result.Evaluation;
                if (this.NewResultFound != null)
                {
                    this.NewResultFound(result);
                }
            }
            // When false, running stays true so an engine started afterwards can keep adding
            // results.
            if (check_single_layout)
            {
                StopNesting();
            }
		}

		/// <summary>
		/// Turns a clone in 360 half-degree steps, covering 180 degrees in total. Among the steps
		/// where the box is at least as tall as wide, it keeps the geometry's Angle for the
		/// smallest box area. A 100 × 50 rectangle at angle 0 first qualifies near 90 degrees; if
		/// no step qualifies, it returns 0.
		/// </summary>
		private double FindBestAngle(ManagedGeometry geometry)
		{
            ManagedGeometry rotated = geometry.Clone();
            double bestAngle = 0.0;
            double smallestArea = 1E+11;
            int steps = 360;
            double step = 0.008726646259971648;
            for (int i = 0; i < steps; i++)
            {
                if (rotated.Height >= rotated.Width)
                {
                    double area = rotated.Height * rotated.Width;
                    if (area < smallestArea)
                    {
                        smallestArea = area;
                        bestAngle = rotated.Angle;
                    }
                }
                rotated.Rotate(0.0, 0.0, step);
            }
            return bestAngle;
		}

		/// <summary>
		/// Plans circles sheet by sheet in priority order. Half the spacing is added to the radius,
		/// so a diameter of 100 with spacing 5 gives radius 52.5.
		/// </summary>
		private void NestCircularPart()
		{
            running = true;
            double spacing = Math.Round(partSpacing, 5);
            double border = Math.Round(sheetBorderTop, 5);
            workingProblem.Sheets.Sort((ImportedGeometryInfo first, ImportedGeometryInfo second) => first.LayeredSheet.Sheet.Priority.CompareTo(second.LayeredSheet.Sheet.Priority));
            LayeredGeometry layeredGeometryPart = workingProblem.Parts[0].LayeredGeometry;
            double radius = Math.Round(layeredGeometryPart.NestGeometry.Height / 2.0, 5);
            int remaining = layeredGeometryPart.NestGeometry.Quantity;
            double halfSpacing = Math.Round(partSpacing, 5) / 2.0;
            radius += halfSpacing;
            List<Tuple<LayeredSheet, List<SheetQuantity>>> plans = new List<Tuple<LayeredSheet, List<SheetQuantity>>>();
            foreach (ImportedGeometryInfo importedGeometryInfo in workingProblem.Sheets)
            {
                LayeredSheet layeredSheet = importedGeometryInfo.LayeredSheet;
                double sheetHeight = Math.Round(layeredSheet.Sheet.Height, 5);
                double sheetWidth = Math.Round(layeredSheet.Sheet.Width, 5);
                int quantity = layeredSheet.Sheet.Quantity;
                sheetHeight += spacing - 2.0 * border;
                sheetWidth += spacing - 2.0 * border;
                List<SheetQuantity> layouts = SheetPlanner.Plan(radius, remaining, sheetHeight, sheetWidth, quantity);
                plans.Add(new Tuple<LayeredSheet, List<SheetQuantity>>(layeredSheet, layouts));
                int placed = 0;
                foreach (SheetQuantity layout in layouts)
                {
                    placed += layout.Layout.Placements.Count * layout.Count;
                }
                remaining -= placed;
            }
            Result result = new Result();
            result.NestProblem = workingProblem;
            int nestId = 1;
            foreach (Tuple<LayeredSheet, List<SheetQuantity>> plan in plans)
            {
                foreach (SheetQuantity layout in plan.Item2)
                {
                    LayeredSheet layeredSheet2 = new LayeredSheet(plan.Item1);
                    layeredSheet2.Sheet.Colour = ColourScheme.ColourScheme.GSSheet;
                    layeredSheet2.Sheet.Filled = true;
                    layeredSheet2.Translate(0.0 - layeredSheet2.Sheet.MinX, 0.0 - layeredSheet2.Sheet.MinY);
                    int partCount = 0;
                    foreach (PartPlacement placement in layout.Layout.Placements)
                    {
                        LayeredGeometry layeredGeometry = layeredGeometryPart.Clone();
                        // The reference point is moved to the placement, shifted by half the
                        // spacing and then by border minus spacing. The net offset is placement
                        // plus border minus half the spacing.
                        layeredGeometry.Translate(placement.X - layeredGeometry.NestGeometry.GetReferencePoint().X + halfSpacing, placement.Y - layeredGeometry.NestGeometry.GetReferencePoint().Y + halfSpacing);
                        layeredGeometry.Translate(border - spacing, border - spacing);
                        layeredSheet2.Parts.Add(layeredGeometry);
                        partCount++;
                    }
                    layeredSheet2.NestID = nestId++;
                    layeredSheet2.NestQuantity = layout.Count;
                    result.Layouts.Add(layeredSheet2);
                    result.TotalPlacedCount += partCount * layout.Count;
                }
            }
            // No Evaluation is computed and bestEvaluation is not consulted: the result is always
            // reported, and the run is then stopped.
            Result.ArrangeLayouts(result, ResultLayoutPreference, ResultExpansionPreference);
            if (remaining > 0 && doEvaluationSort)
            {
                int unplaced = layeredGeometryPart.NestGeometry.Quantity - result.TotalPlacedCount;
                LayeredGeometry layeredGeometry2 = layeredGeometryPart.Clone();
                layeredGeometry2.NestGeometry.Quantity = unplaced;
                result.UnplacedParts.Add(layeredGeometry2);
                result.TotalUnplacedCount = unplaced;
            }
            if (plans.Count == 0 && ErrorOccurred != null)
            {
                ErrorOccurred("All parts too large to be placed");
            }
            result.ReindexPartInstances();
            if (NewResultFound != null)
            {
                NewResultFound(result);
            }
            StopNesting();
		}

		/// <summary>
		/// Nests one sheet's worth of an irregular part with one engine. newSolution1 then repeats
		/// that sheet's layout. The loop keeps the last sheet with a positive quantity; analyse
		/// sets singleIrregularPart only when there is exactly one such sheet.
		/// </summary>
		private void NestSingleIrregularPart()
		{
            running = true;
            LayeredSheet layeredSheet = null;
            foreach (ImportedGeometryInfo importedGeometryInfo in workingProblem.Sheets)
            {
                if (importedGeometryInfo.LayeredSheet.Sheet.Quantity > 0)
                {
                    layeredSheet = importedGeometryInfo.LayeredSheet;
                }
            }
            LayeredGeometry layeredGeometry = workingProblem.Parts[0].LayeredGeometry;
            sheetsAvailable = layeredSheet.Sheet.Quantity;
            double partArea = 0.0;
            if(layeredGeometry.NestGeometry is ManagedShape)
            {
                partArea = (layeredGeometry.NestGeometry as ManagedShape).Members[0].Area;
            }
            else
            {
                partArea = layeredGeometry.NestGeometry.Area;
            }
            // Area bound on parts per sheet. For example, a sheet of area 1,000,000 and a part of
            // area 30,000 give 33, so with a quantity of 100 the engine is asked for 33.
            int fitByArea = (int)(layeredSheet.Sheet.Area / partArea);
            int quantity = layeredGeometry.NestGeometry.Quantity;
            int singleSheetQuantity = Math.Min(fitByArea, quantity);
            running = true;
            preparingPending = true;
            improvementsAnnounced = false;
            NestProblem singleSheetProblem = workingProblem.CloneProblem(false);
            singleSheetProblem.Parts[0].LayeredGeometry.NestGeometry.Quantity = singleSheetQuantity;
            for (int s = 0; s < singleSheetProblem.Sheets.Count; s++)
            {
                // Sheets are matched by index between the clone and workingProblem. This must
                // happen before ExpandRectangularSheets replaces the LayeredSheet objects, after
                // which the reference comparison would no longer match.
                singleSheetProblem.Sheets[s].LayeredSheet.Sheet.Quantity = (workingProblem.Sheets[s].LayeredSheet == layeredSheet) ? 1 : 0;
            }
            if (primaryDefinition != null)
            {
                primaryDefinition.Dispose();
                primaryDefinition = null;
            }
            if (secondaryDefinition != null)
            {
                secondaryDefinition.Dispose();
                secondaryDefinition = null;
            }
            // The forwarder is created once per object and keeps the handler of whichever start
            // method created it first.
            if (outputForwarder == null)
            {
                outputForwarder = new MercuryManaged.OutputForwarder();
                outputForwarder.NewSolution += new MercuryManaged.NewSolutionDelegate(newSolution1);
            }
            
            ExpandRectangularSheets(workingProblem);
            ExpandRectangularSheets(singleSheetProblem);
            // workingProblem is rotated after the single-sheet clone was taken. Results are still
            // converted against workingProblem.
            workingProblem.NestingAngle = -nestingAngle / 360.0 * 2.0 * Math.PI;
            workingProblem.RotateAroundReferencePoints();
            double scaleFactor = workingProblem.CalculateScaleFactor();
            // The engine's spacing is at least the problem's scale factor.
            effectiveSpacing = Math.Max(scaleFactor, partSpacing);
            primaryDefinition = new ProblemDefinitionNET(singleSheetProblem.NestGeometry, singleSheetProblem.NestSheets, nestingAngle, straightLinesOnly, effectiveSpacing, partSpacing, priority, timeOut);
            primaryDefinition.ShapeSpacing = effectiveSpacing;
            primaryDefinition.SheetSpacing = effectiveSpacing;
            if (replyPolicy != null)
            {
                replyPolicy.Dispose();
                replyPolicy = null;
            }
            replyPolicy = new ReplyPolicyNET();
            // Any previous engines are stopped and disposed before this one takes every processor.
            foreach (MercuryNET mercuryNET in engines.Values)
            {
                if (mercuryNET != null)
                {
                    mercuryNET.Stop();
                    mercuryNET.Dispose();
                }
            }
            engines.Clear();
            int engineProcessors = processorCount;
            this.engineId++;
            MercuryNET value = new MercuryNET(this.engineId, outputForwarder);
            bestPlacementCount = 0;
            value.SetProcessorCount(engineProcessors);
            if (!allowExactFits)
            {
                value.DisallowExactFits();
            }
            value.RegisterProblem(this.primaryDefinition, this.replyPolicy);
            this.engines.Add(this.engineId, value);
            value.Start();
        }

		/// <summary>
		/// Accepts results that place as many parts on one sheet as the best so far or more, and
		/// turns them into a repeated-sheet plan. Unknown engine ids and messages with this fixed
		/// Evaluation skip the result branch.
		/// </summary>
		private void newSolution1(OutputMessageNET message)
		{
			this.solutionMutex.WaitOne();
            try
            {
                if (!this.running)
                {
                    message.Dispose();
                    return;
                }
                if (engines.ContainsKey(message.MercuryID) && message.Evaluation != 9.9999999999E+10)
                {
                    if (!this.improvementsAnnounced)
                    {
                        this.improvementsAnnounced = true;
                        if (this.StatusChanged != null)
                        {
                            this.StatusChanged("Looking for improvements");
                        }
                    }
                    int placementCount = 0;
                    if (message.GetNestedSheetCount() > 0)
                    {
                        // Only the first nested sheet's placement count is compared.
                        placementCount = message.GetPlacements(0).Count;

                        this.nestMutex.WaitOne();
                        if (placementCount >= this.bestPlacementCount)
                        {
                            int nextLayoutId = 1;
                            this.bestPlacementCount = placementCount;
                            Result result = Result.FromOutputMessage(ref message, ref this.workingProblem, ResultLayoutPreference, ResultExpansionPreference, null, doEvaluationSort);
                            int geom_qty = this.workingProblem.Parts[0].LayeredGeometry.NestGeometry.Quantity;
                            // Repeats the layout while whole sheets are needed and available. For
                            // example, 100 parts at 33 per sheet with 5 sheets gives 3 repeats and
                            // 99 parts, leaving diff 1 and 2 sheets spare.
                            int max_layout_per_sheet = geom_qty / bestPlacementCount;

                            int sheets_to_use = sheetsAvailable;

                            result.Layouts.RemoveRange(1, result.Layouts.Count - 1);
                            result.Layouts[0].NestQuantity = Math.Min(max_layout_per_sheet, sheets_to_use);
                            sheets_to_use -= result.Layouts[0].NestQuantity;
                            result.Layouts[0].NestID = nextLayoutId++;

                            int diff = geom_qty - (result.Layouts[0].NestQuantity * bestPlacementCount);

                            // With a spare sheet the remainder goes on one extra copy that keeps
                            // only the first diff parts, for example 1 part. Otherwise diff stays
                            // as the unplaced count and is penalised below.
                            if (diff != 0 && sheets_to_use > 0)
                            {
                                //make another layout
                                LayeredSheet extraLayout = result.Layouts[0].Duplicate();
                                extraLayout.Parts.RemoveRange(diff, extraLayout.Parts.Count - diff);
                                extraLayout.NestID = nextLayoutId++;
                                extraLayout.NestQuantity = 1;
                                diff = 0;
                                result.Layouts.Add(extraLayout);
                            }



                            double nextSheetX = 0.0;
                            double sheetGap = 0.0;
                            result.NestCount = result.Layouts.Count;
                            result.CalculateStraightLineUtilisation();
                            result.TotalPlacedCount = 0;
                            result.TotalUnplacedCount = 0;
                            double nest_len = 0.0;
                            int last_layout_ind = result.Layouts.Count - 1;
                            // Sums the nest length as in NestRectangularPart. It also lines the
                            // layouts up along X with a gap of about 5 percent of the first
                            // layout's sheet width.
                            for (int i = 0; i < result.Layouts.Count; i++)
                            {
                                LayeredSheet layeredSheet = result.Layouts[i];

                                if (i == last_layout_ind)
                                {
                                    nest_len += (double)(layeredSheet.Sheet.Width * (layeredSheet.NestQuantity - 1) + layeredSheet.NestLength);
                                }
                                else
                                {
                                    nest_len += (double)(layeredSheet.Sheet.Width * layeredSheet.NestQuantity);
                                }


                                layeredSheet.Translate(nextSheetX - layeredSheet.Sheet.MinX, 0.0 - layeredSheet.Sheet.MinY);
                                nextSheetX = layeredSheet.Sheet.MaxX;
                                if (sheetGap == 0.0)
                                {
                                    sheetGap = (layeredSheet.Sheet.MaxX - layeredSheet.Sheet.MinX) * 0.05000000074505806;
                                }
                                nextSheetX += sheetGap;
                                result.TotalPlacedCount += layeredSheet.Parts.Count * layeredSheet.NestQuantity;
                            }
                            Result.ArrangeLayouts(result, ResultLayoutPreference, ResultExpansionPreference);
                            result.TotalUnplacedCount = diff;
                            result.UnplacedParts.Clear();
                            if (doEvaluationSort && diff > 0)
                            {
                                LayeredGeometry layeredGeometry = this.workingProblem.Parts[0].LayeredGeometry.Clone();
                                layeredGeometry.NestGeometry.Quantity = diff;
                                result.UnplacedParts.Add(layeredGeometry);
                            }
                            // Each unplaced part costs five times the part width, so 1 unplaced
                            // part of width 80 adds 400.
                            double unplacedPenalty = (double)diff * this.workingProblem.Parts[0].LayeredGeometry.NestGeometry.Width * 5.0;


                            result.Evaluation = nest_len + unplacedPenalty;
                            // The sheets were expanded for the engine, so the result is mapped
                            // back to the real sheet size before it is compared and reported.
                            RestoreRectangularSheets(result);
                            result.ReindexPartInstances();
                            if (result.Evaluation < this.bestEvaluation)
                            {
                                this.bestEvaluation = result.Evaluation;
                                if (this.NewResultFound != null)
                                {
                                    this.NewResultFound(result);
                                }
                            }
                        }
                        nestMutex.ReleaseMutex();
                        message.Dispose();
						
                        return;
                    }
                    // A message with no nested sheet is taken to mean nothing fits: an error is
                    // raised and the run is stopped.
                    if (this.ErrorOccurred != null)
                    {
                        this.ErrorOccurred("All parts too large to be placed");
                    }
                    message.Dispose();
                    StopNesting();
                    if (this.Stopped != null)
                    {
                        this.Stopped("Information feedback not yet implemented");
                    }
                    return;
                }
				// Other messages are not results. The first one seen while running and still
				// pending reports "Preparing Nest".
				message.Dispose();
				if (this.running && this.preparingPending)
				{
					if (this.StatusChanged != null)
					{
						this.StatusChanged("Preparing Nest");
					}
					this.preparingPending = false;
				}
			}
			finally
			{
				this.solutionMutex.ReleaseMutex();
			}
		}

		/// <summary>
		/// Starts one engine with every processor on the whole working problem, optionally with
		/// rectangles preplaced first.
		/// </summary>
		private void StartSingleEngine()
		{
			running = true;
			improvementsAnnounced = false;
			if (primaryDefinition != null)
			{
				primaryDefinition.Dispose();
				primaryDefinition = null;
			}
			if (secondaryDefinition != null)
			{
				secondaryDefinition.Dispose();
				secondaryDefinition = null;
			}
			if (outputForwarder == null)
			{
				outputForwarder = new MercuryManaged.OutputForwarder();
				outputForwarder.NewSolution += new NewSolutionDelegate(newSolution2);
			}
			double spacing = Math.Max(workingProblem.CalculateScaleFactor(), partSpacing);

			// The geometry list is taken before sheet expansion, which only replaces sheets.
			// PrePlaceRectangles returns null unless it placed something, and in that case the
			// original list is kept.
			List<ManagedGeometry> geometry = workingProblem.NestGeometry;
            ExpandRectangularSheets(workingProblem);

            preplacedRectangles.Clear();
            if (overrideWithAnnealing)
            {
                List<ManagedGeometry> preplaced = PrePlaceRectangles(workingProblem, ref preplacedRectangles);

                if(preplaced != null)
                {
                    geometry = preplaced;
                }
			}
			workingProblem.NestingAngle = -nestingAngle / 360.0 * 2.0 * Math.PI;
			workingProblem.RotateAroundReferencePoints();
            // The engine uses one spacing for both parts and sheet edges. ExpandRectangularSheets
            // has already enlarged the sheets to make up the difference from the sheet border.
            primaryDefinition = new ProblemDefinitionNET(geometry, workingProblem.NestSheets, -nestingAngle, straightLinesOnly, spacing, partSpacing, priority, timeOut);
			primaryDefinition.ShapeSpacing = spacing;
			primaryDefinition.SheetSpacing = spacing;
			if (replyPolicy != null)
			{
				replyPolicy.Dispose();
				replyPolicy = null;
			}
			replyPolicy = new ReplyPolicyNET();
			foreach (MercuryNET mercuryNET in engines.Values)
			{
				if (mercuryNET != null)
				{
					mercuryNET.Stop();
					mercuryNET.Dispose();
				}
			}
			engines.Clear();
			engineId++;
			MercuryNET value = new MercuryNET(engineId, outputForwarder);
			value.SetProcessorCount(processorCount);
			if (!allowExactFits)
			{
				value.DisallowExactFits();
			}
			value.RegisterProblem(primaryDefinition, replyPolicy);
			engines.Add(engineId, value);
			value.Start();
		}

        /// <summary>
        /// The engine keeps the same gap from sheet edges as between parts, so each rectangular
        /// sheet is enlarged by the difference on every side. With spacing 5 and top border 2, a
        /// 1000 × 500 sheet becomes 1006 × 506, and the effective edge gap is 5 - 3 = 2. A larger
        /// border gives a negative offset and shrinks the sheet.
        /// </summary>
        private void ExpandRectangularSheets(NestProblem target)
        {
            if(partSpacing != sheetBorderTop) //if they are the same then there is no need to remove spacing before passing to mercury.
            {
                double offset = partSpacing - sheetBorderTop;
                foreach (ImportedGeometryInfo geometryInfo in target.Sheets)
                {
                    ManagedGeometry managedSheet = geometryInfo.LayeredSheet.Sheet;
                    if (managedSheet is ManagedPolygon && ManagedGeometricAlgorithms.IsRectangle(managedSheet))
                    {
                        double width = managedSheet.Width;
                        double height = managedSheet.Height;
                        // The new sheet is rebuilt at the origin and keeps the old GeomID, the
                        // copied properties and the external reference point.
                        ManagedRectangle managedRect = new ManagedRectangle(0, 0, width + 2.0 * offset, height + 2.0 * offset);
                        ManagedPolygon managedPoly = managedRect.GetPolygonClone();
                        managedPoly.GeomID = managedSheet.GeomID;
                        managedSheet.CopyPropertiesTo(managedPoly);

                        LayeredSheet modLayeredSheet = new LayeredSheet(managedPoly);
                        modLayeredSheet.ExtRefPoint = new Point(geometryInfo.LayeredSheet.ExtRefPoint.X, geometryInfo.LayeredSheet.ExtRefPoint.Y);
                        geometryInfo.LayeredSheet = modLayeredSheet;
                    }
                }
            }
        }


        /// <summary>
        /// Reverses ExpandRectangularSheets on a result. Parts are moved relative to the old
        /// sheet's minimum corner and then by -offset, and each rectangular sheet is rebuilt at the
        /// origin, 2 × offset smaller, keeping its colours, id, quantity and name.
        /// </summary>
        private void RestoreRectangularSheets(Result result)
        {
            
            //if we changed original input we need to fix the result file to match this change.
            if (partSpacing != sheetBorderTop)
            {

                double offset = partSpacing - sheetBorderTop;
                foreach (LayeredSheet layeredSheet in result.Layouts)
                {
                    ManagedGeometry managedSheet = layeredSheet.Sheet;
                    if (managedSheet is ManagedPolygon && ManagedGeometricAlgorithms.IsRectangle(managedSheet))
                    {
                        layeredSheet.TranslateParts(-offset - layeredSheet.Sheet.MinX, -offset - layeredSheet.Sheet.MinY);
                        layeredSheet.ExtRefPoint = new Point(layeredSheet.ExtRefPoint.X - layeredSheet.Sheet.MinX, layeredSheet.ExtRefPoint.Y - layeredSheet.Sheet.MinY);
                        double width = managedSheet.Width;
                        double height = managedSheet.Height;
                        ManagedRectangle managedRect = new ManagedRectangle(0, 0, width - 2.0 * offset, height - 2.0 * offset);
                        managedRect.Colour = managedSheet.Colour;
                        managedRect.LineColour = managedSheet.LineColour;
                        ManagedPolygon managedPoly = managedRect.GetPolygonClone();
                        managedPoly.GeomID = managedSheet.GeomID;
                        managedPoly.Quantity = managedSheet.Quantity;
                        managedPoly.Colour = managedSheet.Colour;
                        managedPoly.Name = managedSheet.Name;
                        layeredSheet.Sheet = managedPoly;
                    }
                }

                // Re-lays the layouts along X with a gap of about 5 percent of the first sheet's
                // width, then recalculates utilisation for the new sizes.
                double prev_max_x = 0.0;
                double sheet_spacing = 0.0;
                foreach (LayeredSheet layeredSheet in result.Layouts)
                {
                    layeredSheet.Translate(prev_max_x - layeredSheet.Sheet.MinX, 0 - layeredSheet.Sheet.MinY);
                    prev_max_x = layeredSheet.Sheet.MaxX;
                    if (sheet_spacing == 0.0)
                        sheet_spacing = (layeredSheet.Sheet.MaxX - layeredSheet.Sheet.MinX) * 0.05000000074505806;

                    prev_max_x += sheet_spacing;
                }


                result.CalculateStraightLineUtilisation();


            }
        }
        /// <summary>
        /// Runs two engines on the same rotated problem. Both share the forwarder and the reply
        /// policy, and newSolution2 treats their results alike.
        /// </summary>
        private void StartDualEngines()
		{
			running = true;
			preparingPending = true;
			improvementsAnnounced = false;
			ExpandRectangularSheets(workingProblem);

            workingProblem.NestingAngle = -nestingAngle / 360.0 * 2.0 * Math.PI;
			workingProblem.RotateAroundReferencePoints();
			NestProblem fineProblem = workingProblem.CloneProblem(false);

            //set up the angle stuff
            foreach (ImportedGeometryInfo parts in fineProblem.Parts)
            {
                // In the fine copy, parts with AvailableAngles of -1 are limited to 15-degree
                // steps.
                if (parts.LayeredGeometry.NestGeometry.AvailableAngles == -1.0)
                {
                    parts.LayeredGeometry.NestGeometry.AvailableAngles = 15.0;
                }
            }

            NestProblem squareProblem = workingProblem.CloneProblem(false);

			fineProblem.NestingAngle = workingProblem.NestingAngle;
			squareProblem.NestingAngle = workingProblem.NestingAngle;
			foreach (ImportedGeometryInfo parts2 in squareProblem.Parts)
			{
				// In the square copy, -1 and any step between 0 and 90 become 90, so this engine
				// tries only quarter turns.
				if (parts2.LayeredGeometry.NestGeometry.AvailableAngles == -1.0 || (parts2.LayeredGeometry.NestGeometry.AvailableAngles > 0.0 && parts2.LayeredGeometry.NestGeometry.AvailableAngles < 90.0))
				{
					parts2.LayeredGeometry.NestGeometry.AvailableAngles = 90.0;
				}
			}
			if (primaryDefinition != null)
			{
				primaryDefinition.Dispose();
				primaryDefinition = null;
			}
			if (secondaryDefinition != null)
			{
				secondaryDefinition.Dispose();
				secondaryDefinition = null;
			}
			if (outputForwarder == null)
			{
				outputForwarder = new MercuryManaged.OutputForwarder();
				outputForwarder.NewSolution += new NewSolutionDelegate(newSolution2);
			}
			double spacing = Math.Max(fineProblem.CalculateScaleFactor(), partSpacing);
			primaryDefinition = new ProblemDefinitionNET(fineProblem.NestGeometry, fineProblem.NestSheets, -nestingAngle, straightLinesOnly, spacing, partSpacing, priority, timeOut);
			primaryDefinition.ShapeSpacing = spacing;
			primaryDefinition.SheetSpacing = spacing;
			if (replyPolicy != null)
			{
				replyPolicy.Dispose();
				replyPolicy = null;
			}
			replyPolicy = new ReplyPolicyNET();
			foreach (MercuryNET mercuryNET in engines.Values)
			{
				if (mercuryNET != null)
				{
					mercuryNET.Stop();
					mercuryNET.Dispose();
				}
			}
            // Allows two zero-placement results before the third one is reported as an error.
            retriesLeft = 2;

			engines.Clear();
			// The first engine gets the larger half: 7 processors split as 4 and 3, and 1
			// processor as 1 and 0.
			int firstProcessors = (int)Math.Ceiling((double)processorCount / 2.0);
			engineId++;
			MercuryNET value = new MercuryNET(engineId, outputForwarder);
			value.SetProcessorCount(firstProcessors);
			if (!allowExactFits)
			{
				value.DisallowExactFits();
			}
			value.RegisterProblem(primaryDefinition, replyPolicy);
			engines.Add(engineId, value);
			value.Start();
			secondaryDefinition = new ProblemDefinitionNET(squareProblem.NestGeometry, squareProblem.NestSheets, -nestingAngle, straightLinesOnly, spacing, partSpacing, priority, timeOut);
			secondaryDefinition.ShapeSpacing = spacing;
			secondaryDefinition.SheetSpacing = spacing;
			int secondProcessors = processorCount - firstProcessors;
			engineId++;
			MercuryNET value2 = new MercuryNET(engineId, outputForwarder);
			value2.SetProcessorCount(secondProcessors);
			if (!allowExactFits)
			{
				value2.DisallowExactFits();
			}
			value2.RegisterProblem(secondaryDefinition, replyPolicy);
			engines.Add(engineId, value2);
			value2.Start();
		}

		/// <summary>
		/// Accepts only results that improve the best evaluation by at least 0.0001. bestEvaluation
		/// is updated before conversion, so a result that places nothing still becomes the new
		/// best.
		/// </summary>
		private void newSolution2(OutputMessageNET message)
		{
			this.solutionMutex.WaitOne();
			if (!this.running)
			{
				message.Dispose();
				this.solutionMutex.ReleaseMutex();
				return;
			}
			if (engines.ContainsKey(message.MercuryID) && message.Evaluation != 9.9999999999E+10)
			{
				if (!this.improvementsAnnounced)
				{
					this.improvementsAnnounced = true;
					if (this.StatusChanged != null)
					{
						this.StatusChanged("Looking for improvements");
					}
				}
				// Worse results, and results within 0.0001 of the best, are dropped. Every return
				// path releases solutionMutex on its own.
				if (message.Evaluation > this.bestEvaluation)
				{
                    message.Dispose();
                    this.solutionMutex.ReleaseMutex();
					return;
				}
				if (message.Evaluation + 0.0001 > this.bestEvaluation && message.Evaluation - 0.0001 < this.bestEvaluation)
				{
                    message.Dispose();
                    this.solutionMutex.ReleaseMutex();
					return;
				}
				this.bestEvaluation = message.Evaluation;
				Result result = Result.FromOutputMessage(ref message, ref this.workingProblem, ResultLayoutPreference, ResultExpansionPreference, null, doEvaluationSort);


                RestoreRectangularSheets(result);
				if (result.TotalPlacedCount == 0)
				{
                    message.Dispose();
				    this.solutionMutex.ReleaseMutex();
                    // Counting down from 2 gives 1, then 0, and the third empty result raises the
                    // error. The mutex is released first, so StopNesting below can take it.
                    if (retriesLeft == 0)
                    {
                        //it tried multiple times to nest the part and couldn't. Cause it must be too big.
                        if (ErrorOccurred != null)
                        {
                            ErrorOccurred("All parts too large to be placed");
                        }
                        StopNesting();
                        if (Stopped != null)
                        {
                            Stopped("Information feedback not yet implemented");
                        }
                    }

                    retriesLeft--;
                    return;
				}
				if (this.NewResultFound != null)
				{
					this.NewResultFound(result);
				}
                message.Dispose();
                this.solutionMutex.ReleaseMutex();
                return;
			}
            // Messages that are not results are disposed; the first one while running and pending
            // reports "Preparing Nest".
            message.Dispose();
            this.solutionMutex.ReleaseMutex();
			if (this.running && this.preparingPending)
			{
				if (this.StatusChanged != null)
				{
					this.StatusChanged("Preparing Nest");
				}
				this.preparingPending = false;
			}
		}

        /// <summary>
        /// Thread entry point used by StopNesting. The parameter must be the instance whose engines
        /// are to be stopped.
        /// </summary>
        internal static void RunInstance(object parameter)
        {
            ((MercuryEnhanced)parameter).StopEngines();
        }

		/// <summary>
		/// Waits for nestMutex, so engines are not disposed while PrepareNest or newSolution1 still
		/// holds it.
		/// </summary>
		private void StopEngines()
		{
            nestMutex.WaitOne();
			for (int i = 0; i < engines.Count(); i++)
			{
				MercuryNET mercuryNET = engines.Values.ToArray()[i];
				if (mercuryNET != null)
				{
					mercuryNET.Stop();
					mercuryNET.Dispose();
                    mercuryNET = null;
				}
			}
			engines.Clear();
            nestMutex.ReleaseMutex();
		}

		/// <summary>
		/// Runs on cnsProblem. Rectangles found by preplacing are kept in preplacedRectangles for
		/// the result conversion, and rotation is applied only for a nonzero angle.
		/// </summary>
		private void PrepareCns()
		{
            improvementsAnnounced = false;
            preplacedRectangles.Clear();
            if (overrideWithAnnealing)
            {
                PrePlaceRectangles(cnsProblem, ref preplacedRectangles);
            }
            if(nestingAngle != 0.0)
            {
                cnsProblem.NestingAngle = -nestingAngle / 360.0 * 2.0 * Math.PI;
                cnsProblem.RotateAroundReferencePoints();
            }
			// The CNS path uses utilisation in bestUtilisation, so the value is reset to the lowest
			// possible. Any earlier Mercury value must not carry over.
			bestUtilisation = double.MinValue;
			StartCns();
		}

        /// <summary>
        /// A new ManagedCNS is created for each start, and its events are attached here and
        /// detached in OnCnsStopped.
        /// </summary>
        private void StartCns()
        {
            this.running = true;
            cns = new ManagedCNS(this.nfpSamplesFilename, this.nfpMoveSamplesFilename, this.processorCount, AllowCNSPopups);
            cns.SetOutputLog(this.verboseCns);
            // Spacing, priority and timeout are zero in the definition because RegisterProblem
            // below receives the part spacing and all four borders separately.
            ProblemDefinitionNET problemDefinition = new ProblemDefinitionNET(this.cnsProblem.NestGeometry, this.cnsProblem.NestSheets, -this.nestingAngle, this.straightLinesOnly, 0.0, 0.0, 0, 0);
            // With findMoreShapes set, timerPeriod is passed as the NFP limit; otherwise -1 is
            // passed.
            int max_nfps = this.timerPeriod;
            if (!this.findMoreShapes)
            {
                max_nfps = -1;
            }
            this.cns.RegisterProblem(problemDefinition, this.partSpacing, this.sheetBorderLeft, this.sheetBorderRight, this.sheetBorderTop, this.sheetBorderBottom, Settings.NestSettings.RepeatPreference, max_nfps);

            // A limit on different sheet sizes is sent only when it is positive.
            if(Settings.NestSettings.MaximumDifferentSheetSizes > 0)
            {
                this.cns.SetMaximumDifferentSheetSizes(Settings.NestSettings.MaximumDifferentSheetSizes);
            }
            //set final sheet filler strategy
            if(Settings.NestSettings.FillerPartStrategy == (int)Settings.OptimisationSettings.FillerPartsMode.SwitchToSingleRectangular)
            {
                this.cns.SetLastSheetFillerStrategy(1);
            }

            //enable shear mode if required.
            if (Settings.NestSettings.ShearNestingMode == (int)Settings.OptimisationSettings.ShearNestingMode.Mode2UsingSpace)
            {
                double shear_margin = Settings.NestSettings.ShearNestingGap;
                cns.EnableShearMode(shear_margin, Settings.NestSettings.ShearNestingSheetEdgeRepulse == (int)Settings.OptimisationSettings.ShearNestingSheetEdgeRepulse.Enable);

            }

            if (UseIntelligentMinimizeXOnCNS)
            {
                cns.SetIntelligentMinimizeX();
            }

            this.cns.NewSolution += new NewSolutionDelegate(OnCnsNewSolution);
            this.cns.Error += new CNSErrorHandler(OnCnsError);
            this.cns.CNSStopped += new MercuryManaged.Stopped(OnCnsStopped);
            // useOverlaps selects StartLocal, and otherwise StartCloud is used. Either runs on
            // cnsThread, with the CNS passed as the thread parameter.
            if (useOverlaps)
            {
                cnsThread = new Thread(RunLocalCns);
            }
            else
            {
                cnsThread = new Thread(RunCloudCns);
            }
            cnsThread.Start(cns);
        }

        internal static void RunLocalCns(object parameter)
        {
            ((ManagedCNS)parameter).StartLocal();
        }
        internal static void RunCloudCns(object parameter)
        {
            ((ManagedCNS)parameter).StartCloud();
        }

        /// <summary>
        /// Detaching under solutionMutex means later events from this CNS are not handled. Clearing
        /// cnsThread stops StopNesting from calling cns.Stop again.
        /// </summary>
        private void OnCnsStopped(bool isLocalNesting)
        {
            this.solutionMutex.WaitOne();
            cns.NewSolution -= OnCnsNewSolution;
            cns.Error -= OnCnsError;
            cns.CNSStopped -= OnCnsStopped;
            this.cnsThread = null;

            this.solutionMutex.ReleaseMutex();
            StopNesting();
        }

		/// <summary>
		/// Forwards the CNS message unchanged and stops the run.
		/// </summary>
		private void OnCnsError(string errorMessage)
		{
            if(this.ErrorOccurred != null)
            {
                ErrorOccurred(errorMessage);
            }
            StopNesting();
		}

		/// <summary>
		/// Takes CNS results. Unlike the Mercury paths, every result is reported without
		/// comparison. bestUtilisation holds the straight-line utilisation here, which is a
		/// different measure from the Mercury paths. PrepareCns sets its start value to
		/// double.MinValue.
		/// </summary>
		private void OnCnsNewSolution(OutputMessageNET message)
		{
			this.solutionMutex.WaitOne();
			try
			{
                if(this.running && message != null)
                { 
				Result result = Result.FromOutputMessage(ref message, ref this.cnsProblem, ResultLayoutPreference, ResultExpansionPreference, preplacedRectangles, doEvaluationSort);
				// Each unplaced entry adds its larger side once, whatever its quantity. For
				// example, entries of 200 × 50 and 30 × 80 add 200 + 80 = 280 to the total nest
				// length.
				double unplacedLength = 0.0;

				foreach (LayeredGeometry unplacedPart in result.UnplacedParts)
				{
					unplacedLength += Math.Max(unplacedPart.NestGeometry.Width, unplacedPart.NestGeometry.Height);
				}
				result.Evaluation = result.TotalNestLength + unplacedLength;
				double straightLineUtilisation = result.StraightLineUtilisation;
				int totalUnplacedQuantity = result.TotalUnplacedCount;
				// Overwritten on every result without comparison, so these hold the latest CNS
				// result rather than the best one.
				this.bestUtilisation = straightLineUtilisation;
				this.fewestUnplaced = totalUnplacedQuantity;


                if (this.NewResultFound != null)
				{
					this.NewResultFound(result);
				}
				if (this.StatusChanged != null)
				{
					this.StatusChanged("Looking for improvements");
				}
                }
			}
			catch (Exception)
			{
				
			}
			// An exception from conversion or from a handler is caught above, so this release
			// still runs.
			this.solutionMutex.ReleaseMutex();
		}

		/// <summary>
		/// Rectangle preplacement, attempted only when the first sheet is a rectangular polygon.
		/// Returns the geometry list for the engine when something was placed, and null otherwise
		/// so callers keep their own geometry. Placement records go into the ref dictionary.
		/// </summary>
		private List<ManagedGeometry> PrePlaceRectangles(NestProblem target, ref Dictionary<int, List<MercuryManaged.Placement>> placements)
		{
			List<ManagedGeometry> list = null;
			RectangleItem rectangleItemFromSheet = new RectangleItem();
			if (target.Sheets[0].LayeredSheet.Sheet is ManagedPolygon && ManagedGeometricAlgorithms.IsRectangle(target.Sheets[0].LayeredSheet.Sheet, rectangleItemFromSheet))
			{
				list = new List<ManagedGeometry>();
				List<ManagedGeometry> remainder = new List<ManagedGeometry>();
				Dictionary<double, List<RectangleItem>> rectanglesByAngle = GeometryUtilities.GroupRectanglesByAngle(target.NestGeometry, remainder);
				bool placedAny = false;
				foreach (double key in rectanglesByAngle.Keys)
				{
					// Only the group at angle 0 is placed. Groups at other angles go back
					// unchanged as their original geometry.
					if (key == 0.0)
					{
						List<RectangleItem> rectangleItemList = rectanglesByAngle[key];
						int placedCount = 1;
						// Repeats rounds until one places nothing. Each successful round adds its
						// placed geometry, and the final empty round adds that round's unplaced
						// items.
						while (placedCount > 0)
						{
							List<ManagedGeometry> placed = new List<ManagedGeometry>();
							List<ManagedGeometry> unplaced = new List<ManagedGeometry>();
							placedCount = GeometryUtilities.PlaceRectanglesOnSheet(rectangleItemList, target.Sheets[0].LayeredSheet.Sheet.Height, target.Sheets[0].LayeredSheet.Sheet.Width, target.PartSpacing, target.SheetSpacingLeft, target.SheetSpacingBottom, target.SheetSpacingRight, target.SheetSpacingTop, ref placed, ref unplaced, ref placements);
							if (placedCount > 0)
							{
								placedAny = true;
								foreach (ManagedGeometry managedGeometry in placed)
								{
									list.Add(managedGeometry);
								}
								continue;
							}
							list.AddRange(unplaced);
						}
					}
					else
					{
						foreach (RectangleItem rectangleItem in rectanglesByAngle[key])
						{
							list.Add(rectangleItem._origMG);
						}
					}
				}
				// The remainder filled by the grouping call is appended only when something was
				// placed.
				if (placedAny)
				{
					list.AddRange(remainder);
					return list;
				}
				list.Clear();
				list = null;
			}
			return list;
		}
    }
}
