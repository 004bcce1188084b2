using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using App.PartExport;
using AtlasManaged;
using MercuryManaged;
using PersistSettings;
using Xunit;

namespace NestFab.Tests
{
	/// <summary>The engine as the program drives it: a NestProblem built as the importers build one,
	/// run through MercuryEnhanced as RibbonNestControl.StartNesting runs it, read back as Results.</summary>
	public class EngineTests : IDisposable
	{
		const double Tol = 1e-6;
		readonly string folder = Path.Combine(Path.GetTempPath(), "nestfab-engine-" + Guid.NewGuid().ToString("N"));

		public EngineTests()
		{
			Persister.Init(this.folder, false, false);
		}

		public void Dispose()
		{
			if (Directory.Exists(this.folder))
				Directory.Delete(this.folder, true);
		}

		static ImportedGeometryInfo Part(ManagedGeometry g, int qty, double angles, bool mirror, int priority)
		{
			ImportedGeometryInfo info = new ImportedGeometryInfo();
			info._bSheet = false;
			info.LayeredGeometry = new LayeredGeometry(g);
			info.Name = g.GeomID.ToString();
			info.LayeredGeometry.Translate(-g.MinX, -g.MinY);
			g = info.LayeredGeometry.NestGeometry;
			g.Quantity = qty;
			g.AvailableAngles = angles;
			g.Mirror = mirror;
			g.Priority = priority;
			return info;
		}

		static ImportedGeometryInfo Rect(double w, double h, int qty, double angles, bool mirror = false, int priority = 0)
		{
			ManagedRectangle r = new ManagedRectangle(w, h, SequenceCounter.Next());
			ManagedPolygon p = r.GetPolygonClone();
			p.GeomID = r.GeomID;
			return Part(p, qty, angles, mirror, priority);
		}

		// An L: 200 x 200 with arms 60 wide.
		static ImportedGeometryInfo LShape(int qty, double angles, bool mirror)
		{
			ManagedPolygon p = new ManagedPolygon();
			double[] xy = { 0, 0, 200, 0, 200, 60, 60, 60, 60, 200, 0, 200 };
			for (int i = 0; i < 6; i++)
			{
				int j = (i + 1) % 6;
				p.AddMember(new ManagedLine(xy[2 * i], xy[2 * i + 1], xy[2 * j], xy[2 * j + 1]));
			}
			p.GeomID = SequenceCounter.Next();
			return Part(p, qty, angles, mirror, 0);
		}

		/// <summary>Mixed parts that need both sheet sizes: the big sheet alone is too small.</summary>
		static NestProblem Problem()
		{
			NestProblem problem = new NestProblem();
			problem.Parts.Add(Rect(200, 100, 6, 90));
			problem.Parts.Add(Rect(150, 150, 3, 0));
			problem.Parts.Add(Rect(300, 50, 4, 180, true));
			problem.Parts.Add(LShape(3, 15, true));
			problem.Parts.Add(Rect(80, 40, 5, -1, false, 1));
			Sheet(problem, 800, 500, 1);
			Sheet(problem, 600, 400, 2);
			return problem;
		}

		static void Sheet(NestProblem problem, double w, double h, int qty)
		{
			problem.AddSheet(w, h, w + "x" + h, Color.Gray);
			problem.Sheets[problem.Sheets.Count - 1].LayeredSheet.Sheet.Quantity = qty;
		}

		sealed class Run
		{
			public readonly MercuryEnhanced Engine = new MercuryEnhanced(LayoutDirection.GridRightLong, NestingStrategy.Classic, true, -1, true);
			public readonly List<Result> Results = new List<Result>();
			public readonly List<string> Errors = new List<string>();
			public readonly ManualResetEvent FirstResult = new ManualResetEvent(false);
			public readonly ManualResetEvent Stopped = new ManualResetEvent(false);
			public int ResultsAfterStop;

			/// <summary>StartNesting's calls: a clone with the spacings, the four handlers,
			/// AnalyseProblem with its argument list, PrepareNest.</summary>
			public Run(NestProblem problem, double partSpacing, double left, double right, double top, double bottom, bool allowAngleEdit, bool fixedTime, int seconds)
			{
				NestProblem latest = problem.CloneProblem(false);
				latest.PartSpacing = partSpacing;
				latest.SheetSpacingLeft = left;
				latest.SheetSpacingRight = right;
				latest.SheetSpacingTop = top;
				latest.SheetSpacingBottom = bottom;
				this.Engine.NewResultFound += r =>
				{
					lock (this.Results)
					{
						this.Results.Add(r);
						if (this.Stopped.WaitOne(0))
							this.ResultsAfterStop++;
					}
					this.FirstResult.Set();
				};
				this.Engine.ErrorOccurred += e => { lock (this.Errors) this.Errors.Add(e); };
				this.Engine.Stopped += m => this.Stopped.Set();
				latest.StartTime = DateTime.Now;
				this.Engine.AnalyseProblem(latest, 0, partSpacing, left, right, top, bottom, false, 10, 10, false, allowAngleEdit, true, true, fixedTime,
					seconds, "nestuser", "127.0.0.1", false, true);
				this.Engine.PrepareNest();
			}

			public Result Last
			{
				get { lock (this.Results) return this.Results.Last(); }
			}
		}

		/// <summary>Checks a result against the problem: each layout is one of the sheets at its
		/// own size, used no more often than it is stocked; every part lies inside its sheet by the
		/// edge spacings, apart from the others by the part spacing, turned only by its allowed step
		/// and mirrored only if allowed. Returns the number placed per part id.</summary>
		static Dictionary<int, int> Check(Result result, NestProblem problem, double spacing, double left, double right, double top, double bottom)
		{
			Dictionary<int, int> placed = problem.Parts.ToDictionary(p => p.LayeredGeometry.NestGeometry.GeomID, p => 0);
			Dictionary<int, int> used = new Dictionary<int, int>();
			foreach (LayeredSheet layout in result.Layouts)
			{
				ManagedGeometry sheet = layout.Sheet;
				ManagedGeometry stock = problem.Sheets.Single(s => s.LayeredSheet.Sheet.GeomID == sheet.GeomID).LayeredSheet.Sheet;
				Assert.Equal(stock.Width, sheet.Width, 6);
				Assert.Equal(stock.Height, sheet.Height, 6);
				used[sheet.GeomID] = (used.ContainsKey(sheet.GeomID) ? used[sheet.GeomID] : 0) + layout.NestQuantity;
				Assert.True(used[sheet.GeomID] <= stock.Quantity, "sheet used more often than stocked");
				List<ManagedGeometry> laid = new List<ManagedGeometry>();
				foreach (LayeredGeometry part in layout.Parts)
				{
					ManagedGeometry g = part.NestGeometry;
					ManagedGeometry original = problem.FindPartByGeomId(g.GeomID).LayeredGeometry.NestGeometry;
					double turn = ((g.Angle - original.Angle) * 180 / Math.PI % 360 + 360) % 360;
					double step = original.AvailableAngles;
					if (step == 0)
						Assert.True(turn < Tol || turn > 360 - Tol, "fixed part turned " + turn);
					else if (step > 0)
						Assert.True(Math.Abs(turn / step - Math.Round(turn / step)) < 1e-6, "part " + g.GeomID + " turned " + turn);
					Assert.True(!part.IsMirrored || original.Mirror, "part mirrored that may not be");
					Assert.True(g.MinX >= sheet.MinX + left - Tol && g.MaxX <= sheet.MaxX - right + Tol, "x outside the sheet");
					Assert.True(g.MinY >= sheet.MinY + bottom - Tol && g.MaxY <= sheet.MaxY - top + Tol, "y outside the sheet");
					foreach (ManagedGeometry o in laid)
					{
						bool apart = g.MinX >= o.MaxX + spacing - Tol || o.MinX >= g.MaxX + spacing - Tol
							|| g.MinY >= o.MaxY + spacing - Tol || o.MinY >= g.MaxY + spacing - Tol;
						Assert.True(apart, "parts closer than the spacing");
					}
					laid.Add(g);
					placed[g.GeomID] += layout.NestQuantity;
				}
			}
			Assert.Equal(placed.Values.Sum(), result.TotalPlacedCount);
			return placed;
		}

		[Fact]
		public void MercuryPathPlacesEveryPartInsideItsSheetsApartAndAtAllowedAngles()
		{
			// Basic licence: no angle edit, so the 15 degree L takes the two mercury engines; the
			// fixed time of 2 s ends the run.
			NestProblem problem = Problem();
			Run run = new Run(problem, 5, 10, 10, 10, 10, false, true, 2);
			Assert.True(run.Stopped.WaitOne(10000), "the run did not end at its time");
			Assert.False(run.Engine.Running);
			Assert.Empty(run.Errors);

			Result best = run.Last;
			Dictionary<int, int> placed = Check(best, problem, 5, 10, 10, 10, 10);
			foreach (ImportedGeometryInfo p in problem.Parts)
				Assert.Equal(p.LayeredGeometry.NestGeometry.Quantity, placed[p.LayeredGeometry.NestGeometry.GeomID]);
			Assert.Empty(best.UnplacedParts);
			Assert.Equal(2, best.Layouts.Select(l => l.Sheet.GeomID).Distinct().Count());
			for (int i = 1; i < run.Results.Count; i++)
				Assert.True(run.Results[i].Evaluation < run.Results[i - 1].Evaluation);
		}

		[Fact]
		public void CnsPathHonoursEachEdgeSpacingReportsWhatDoesNotFitAndEndsAtItsTime()
		{
			// Angle edit licence with extended sheet spacing: CNS, run time 1 s.
			NestProblem problem = Problem();
			ImportedGeometryInfo tooLong = Rect(1200, 20, 2, 90);
			problem.Parts.Add(tooLong);
			Stopwatch watch = Stopwatch.StartNew();
			Run run = new Run(problem, 4, 10, 20, 5, 15, true, true, 1);
			Assert.True(run.Stopped.WaitOne(5000), "the run did not end at its time");
			Assert.InRange(watch.Elapsed.TotalSeconds, 0.9, 5);
			Assert.Empty(run.Errors);

			Result best = run.Last;
			Dictionary<int, int> placed = Check(best, problem, 4, 10, 20, 5, 15);
			int tooLongId = tooLong.LayeredGeometry.NestGeometry.GeomID;
			Assert.Equal(0, placed[tooLongId]);
			LayeredGeometry unplaced = best.UnplacedParts.Single();
			Assert.Equal(tooLongId, unplaced.NestGeometry.GeomID);
			Assert.Equal(2, unplaced.NestGeometry.Quantity);
			foreach (ImportedGeometryInfo p in problem.Parts.Where(p => p != tooLong))
				Assert.Equal(p.LayeredGeometry.NestGeometry.Quantity, placed[p.LayeredGeometry.NestGeometry.GeomID]);
		}

		[Fact]
		public void CnsPathUsesNoMoreSheetSizesThanTheMaximumSet()
		{
			// The problem needs both sheet sizes; limited to one, the rest stays unplaced.
			Settings.NestSettings.MaximumDifferentSheetSizes = 1;
			NestProblem problem = Problem();
			Run run = new Run(problem, 4, 5, 5, 5, 5, true, true, 1);
			Assert.True(run.Stopped.WaitOne(5000), "the run did not end at its time");

			Result best = run.Last;
			Check(best, problem, 4, 5, 5, 5, 5);
			Assert.Single(best.Layouts.Select(l => l.Sheet.GeomID).Distinct());
			Assert.NotEmpty(best.UnplacedParts);
		}

		[Fact]
		public void SingleIrregularPartRepeatsOneSheetLayoutOverTheSheetsInStock()
		{
			// One L on one sheet size in stock (a larger size listed first has none): one engine
			// nests one sheet, MercuryEnhanced repeats that layout and adds a trimmed copy for the rest.
			NestProblem problem = new NestProblem();
			ImportedGeometryInfo l = LShape(10, 90, true);
			problem.Parts.Add(l);
			Sheet(problem, 1000, 1000, 0);
			Sheet(problem, 500, 500, 3);
			Run run = new Run(problem, 5, 10, 10, 10, 10, false, true, 2);
			Assert.True(run.Stopped.WaitOne(10000), "the run did not end at its time");
			Assert.Empty(run.Errors);

			Result best = run.Last;
			Dictionary<int, int> placed = Check(best, problem, 5, 10, 10, 10, 10);
			Assert.Equal(10, placed[l.LayeredGeometry.NestGeometry.GeomID]);
			Assert.True(best.Layouts.Count >= 2);
			Assert.Empty(best.UnplacedParts);
		}

		// The managed single-part paths: one circle, one rectangle.
		[Fact]
		public void SingleCircleAndSingleRectangleAreLaidOutInsideTheSheetApart()
		{
			ManagedCircle circle = new ManagedCircle(0.0, 0.0, 45.0);
			circle.GeomID = SequenceCounter.Next();
			foreach (ImportedGeometryInfo part in new[] { Part(circle, 30, 90, false, 0), Rect(170, 90, 20, 90) })
			{
				NestProblem problem = new NestProblem();
				problem.Parts.Add(part);
				Sheet(problem, 1000, 600, 1);
				Run run = new Run(problem, 20, 5, 5, 5, 5, false, true, 2);
				Assert.True(run.Stopped.WaitOne(10000), "the run did not end");
				Assert.Empty(run.Errors);

				LayeredSheet layout = run.Last.Layouts.Single();
				ManagedGeometry sheet = layout.Sheet;
				List<ManagedGeometry> laid = layout.Parts.Select(p => p.NestGeometry).ToList();
				Assert.Equal(part.LayeredGeometry.NestGeometry.Quantity, laid.Count);
				foreach (ManagedGeometry g in laid)
				{
					Assert.True(g.MinX >= sheet.MinX + 5 - Tol && g.MaxX <= sheet.MaxX - 5 + Tol && g.MinY >= sheet.MinY + 5 - Tol && g.MaxY <= sheet.MaxY - 5 + Tol, "part outside the sheet");
					foreach (ManagedGeometry o in laid.Where(o => o != g))
					{
						double dx = (g.MinX + g.MaxX - o.MinX - o.MaxX) / 2, dy = (g.MinY + g.MaxY - o.MinY - o.MaxY) / 2;
						bool apart = g is ManagedCircle ? Math.Sqrt(dx * dx + dy * dy) >= 110 - Tol
							: g.MinX >= o.MaxX + 20 - Tol || o.MinX >= g.MaxX + 20 - Tol || g.MinY >= o.MaxY + 20 - Tol || o.MinY >= g.MaxY + 20 - Tol;
						Assert.True(apart, "parts closer than the spacing");
					}
				}
			}
		}

		// The single-part fill mode of an XML job at the standard level: the part is nested at each angle on one
		// sheet, and each result that places more is reported.
		[Fact]
		public void FillModeReportsTheSheetFilledWithThePartAtItsBestAngle()
		{
			NestProblem problem = new NestProblem();
			problem.Parts.Add(Rect(170, 90, 1, 90));
			Sheet(problem, 1000, 600, 5);
			List<Result> results = new List<Result>();
			ManualResetEvent enough = new ManualResetEvent(false);
			App.Editing.Elements.RotationBatchRunner runner = new App.Editing.Elements.RotationBatchRunner(problem, 20, 5, false);
			runner.OnNewResult += r => { lock (results) { results.Add(r); if (results.Count == 1) enough.Set(); } };
			runner.StartSequential();
			Assert.True(enough.WaitOne(20000), "no result");
			Thread.Sleep(1000);
			runner.StartInBackground();

			Result best;
			lock (results) best = results.OrderBy(r => r.TotalPlacedCount).Last();
			LayeredSheet layout = best.Layouts.First();
			Assert.True(best.TotalPlacedCount >= 20, "placed " + best.TotalPlacedCount);
			Assert.Equal(best.TotalPlacedCount, layout.Parts.Count);
			Assert.All(layout.Parts, p => Assert.True(p.NestGeometry.MinX >= layout.Sheet.MinX - Tol && p.NestGeometry.MaxX <= layout.Sheet.MaxX + Tol && p.NestGeometry.MinY >= layout.Sheet.MinY - Tol && p.NestGeometry.MaxY <= layout.Sheet.MaxY + Tol));
		}

		[Fact]
		public void SheetsRunOutSoHighPriorityPartsGoFirst()
		{
			// Room for 4 of the 9 parts: the priority 0 part must be among those placed.
			NestProblem problem = new NestProblem();
			ImportedGeometryInfo low = Rect(190, 190, 6, 90, false, 2);
			ImportedGeometryInfo high = Rect(190, 190, 3, 90, false, 0);
			problem.Parts.Add(low);
			problem.Parts.Add(high);
			Sheet(problem, 400, 400, 1);
			Run run = new Run(problem, 5, 5, 5, 5, 5, false, false, 0);
			Assert.True(run.FirstResult.WaitOne(5000));
			Thread.Sleep(500);
			run.Engine.StopNesting();

			Result best = run.Last;
			Dictionary<int, int> placed = Check(best, problem, 5, 5, 5, 5, 5);
			Assert.Equal(3, placed[high.LayeredGeometry.NestGeometry.GeomID]);
			Assert.Equal(1, placed[low.LayeredGeometry.NestGeometry.GeomID]);
			Assert.Equal(5, best.UnplacedParts.Single(u => u.NestGeometry.GeomID == low.LayeredGeometry.NestGeometry.GeomID).NestGeometry.Quantity);
		}

		[Fact]
		public void StopEndsARun()
		{
			// Through MercuryEnhanced: a run without a time limit goes on until Stop, which raises
			// Stopped at once and lets no result through after it.
			Run run = new Run(Problem(), 5, 10, 10, 10, 10, false, false, 0);
			Assert.True(run.FirstResult.WaitOne(5000));
			Assert.True(run.Engine.Running);
			Assert.False(run.Stopped.WaitOne(300));
			run.Engine.StopNesting();
			Assert.True(run.Stopped.WaitOne(0));
			Assert.False(run.Engine.Running);
			Thread.Sleep(500);
			Assert.Equal(0, run.ResultsAfterStop);

			// Mercury itself: Stop returns while the engine's callback is still blocked (the program
			// holds its locks while it calls Stop), and nothing is forwarded after it.
			NestProblem problem = Problem();
			object appLock = new object();
			int afterStop = 0;
			bool stopped = false;
			ManualResetEvent inCallback = new ManualResetEvent(false);
			OutputForwarder forwarder = new OutputForwarder();
			forwarder.NewSolution += m =>
			{
				inCallback.Set();
				lock (appLock)
				{
					if (stopped)
						afterStop++;
				}
			};
			MercuryNET engine = new MercuryNET(1, forwarder);
			engine.RegisterProblem(new ProblemDefinitionNET(problem.NestGeometry, problem.NestSheets, 0, false, 5, 5, 10, 10), new ReplyPolicyNET());
			lock (appLock)
			{
				engine.Start();
				Assert.True(inCallback.WaitOne(5000));
				Stopwatch watch = Stopwatch.StartNew();
				engine.Stop();
				engine.Dispose();
				Assert.True(watch.ElapsedMilliseconds < 100);
				stopped = true;
			}
			Thread.Sleep(500);
			Assert.True(afterStop <= 1);

			// CNS itself: a run given a minute ends soon after Stop and reports CNSStopped(true),
			// on which the CNS batch runner starts its next run.
			ManagedCNS cns = new ManagedCNS("user", "host", 1, false);
			cns.RegisterProblem(new ProblemDefinitionNET(problem.NestGeometry, problem.NestSheets, 0, false, 0, 0, 0, 0), 5, 5, 5, 5, 5, 0, 60);
			ManualResetEvent first = new ManualResetEvent(false);
			bool? stoppedLocal = null;
			cns.NewSolution += m => first.Set();
			cns.CNSStopped += local => stoppedLocal = local;
			Thread thread = new Thread(cns.StartLocal);
			thread.Start();
			Assert.True(first.WaitOne(5000));
			cns.Stop();
			Assert.True(thread.Join(2000));
			Assert.True(stoppedLocal);
		}
	}
}
