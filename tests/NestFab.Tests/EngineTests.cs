using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using AtlasManaged;
using MercuryManaged;
using Xunit;

namespace NestFab.Tests
{
	public class EngineTests
	{
		const double Tol = 1e-6;

		static ManagedGeometry Rect(int id, double w, double h, int qty, double angles, bool mirror = false, int priority = 0)
		{
			ManagedPolygon p = new ManagedRectangle(0, 0, w, h).GetPolygonClone();
			return Setup(p, id, qty, angles, mirror, priority);
		}

		static ManagedGeometry Setup(ManagedGeometry g, int id, int qty, double angles, bool mirror, int priority)
		{
			g.GeomID = id;
			g.Quantity = qty;
			g.AvailableAngles = angles;
			g.Mirror = mirror;
			g.Priority = priority;
			return g;
		}

		// An L: 200 x 200 with arms 60 wide.
		static ManagedGeometry LShape(int id, int qty, double angles, bool mirror)
		{
			ManagedPolygon p = new ManagedPolygon();
			double[] xy = { 0, 0, 200, 0, 200, 60, 60, 60, 60, 200, 0, 200 };
			for (int i = 0; i < 6; i++)
			{
				int j = (i + 1) % 6;
				p.AddMember(new ManagedLine(xy[2 * i], xy[2 * i + 1], xy[2 * j], xy[2 * j + 1]));
			}
			return Setup(p, id, qty, angles, mirror, 0);
		}

		static List<ManagedGeometry> Parts()
		{
			return new List<ManagedGeometry>
			{
				Rect(1, 200, 100, 6, 90),
				Rect(2, 150, 150, 3, 0),
				Rect(3, 300, 50, 4, 180, true),
				LShape(4, 3, 15, true),
				Rect(5, 80, 40, 5, -1, false, 1),
			};
		}

		static List<ManagedGeometry> Sheets()
		{
			ManagedGeometry big = Rect(100, 1000, 500, 1, 0);
			ManagedGeometry small = Rect(101, 600, 400, 2, 0, false, 1);
			small.Translate(3000, 700);
			return new List<ManagedGeometry> { big, small };
		}

		/// <summary>Places every part as Result.FromOutputMessage does and checks the rules; returns
		/// the number placed per part id.</summary>
		static Dictionary<int, int> Check(OutputMessageNET m, List<ManagedGeometry> parts, List<ManagedGeometry> sheets, double spacing, double left, double right, double top, double bottom, double mirrorAxis)
		{
			Dictionary<int, int> placed = parts.ToDictionary(p => p.GetGeomID(), p => 0);
			Dictionary<int, int> sheetsUsed = sheets.ToDictionary(s => s.GetGeomID(), s => 0);
			for (int i = 0; i < m.GetNestedSheetCount(); i++)
			{
				ManagedGeometry sheet = sheets.Single(s => s.GetGeomID() == m.GetSheetID(i));
				sheetsUsed[sheet.GetGeomID()] += m.GetNestQuantity(i);
				Point sr = sheet.GetReferencePoint();
				List<ManagedGeometry> laid = new List<ManagedGeometry>();
				foreach (Placement pl in m.GetPlacements(i))
				{
					ManagedGeometry part = parts.Single(p => p.GetGeomID() == pl.PartID);
					ManagedGeometry g = part.Clone();
					Point r = g.GetReferencePoint();
					g.Rotate(r.X, r.Y, pl.Angle - part.Angle);
					g.Translate(sr.X + pl.X - r.X, sr.Y + pl.Y - r.Y);
					if (pl.Mirrored)
					{
						Assert.True(part.Mirror);
						Point q = g.GetReferencePoint();
						g.Flip(q.X, q.Y, mirrorAxis);
					}
					double turn = ((pl.Angle - part.Angle) * 180 / Math.PI % 360 + 360) % 360;
					double step = part.AvailableAngles;
					if (step == 0)
						Assert.True(turn < Tol || turn > 360 - Tol, "fixed part turned " + turn);
					else if (step > 0)
						Assert.True(Math.Abs(turn / step - Math.Round(turn / step)) < 1e-6, "part " + pl.PartID + " turned " + turn);
					Assert.True(g.MinX >= sheet.MinX + left - Tol && g.MaxX <= sheet.MaxX - right + Tol, "x outside the sheet");
					Assert.True(g.MinY >= sheet.MinY + bottom - Tol && g.MaxY <= sheet.MaxY - top + Tol, "y outside the sheet");
					foreach (ManagedGeometry o in laid)
					{
						bool apart = g.MinX >= o.MaxX + spacing - Tol || o.MinX >= g.MaxX + spacing - Tol
							|| g.MinY >= o.MaxY + spacing - Tol || o.MinY >= g.MaxY + spacing - Tol;
						Assert.True(apart, "parts closer than the spacing");
					}
					laid.Add(g);
					placed[pl.PartID] += m.GetNestQuantity(i);
				}
			}
			foreach (ManagedGeometry s in sheets)
				Assert.True(sheetsUsed[s.GetGeomID()] <= s.Quantity);
			foreach (Placement u in m.GetUnplacedParts())
				Assert.Equal(parts.Single(p => p.GetGeomID() == u.PartID).Quantity, placed[u.PartID] + u.Quantity);
			return placed;
		}

		static OutputMessageNET RunMercury(List<ManagedGeometry> parts, List<ManagedGeometry> sheets, double spacing, List<OutputMessageNET> all)
		{
			ProblemDefinitionNET definition = new ProblemDefinitionNET(parts, sheets, 0, false, spacing, spacing, 10, 10);
			definition.ShapeSpacing = spacing;
			definition.SheetSpacing = spacing;
			OutputForwarder forwarder = new OutputForwarder();
			forwarder.NewSolution += m => { lock (all) all.Add(m); };
			MercuryNET engine = new MercuryNET(7, forwarder);
			engine.SetProcessorCount(2);
			engine.RegisterProblem(definition, new ReplyPolicyNET());
			engine.Start();
			for (int i = 0; i < 100 && all.Count < 2; i++)
				Thread.Sleep(100);
			Thread.Sleep(500);
			engine.Stop();
			engine.Dispose();
			lock (all)
				return all.Last();
		}

		[Fact]
		public void MercuryPlacesEveryPartInsideItsSheetsApartAndAtAllowedAngles()
		{
			List<ManagedGeometry> parts = Parts();
			List<ManagedGeometry> sheets = Sheets();
			List<OutputMessageNET> all = new List<OutputMessageNET>();
			OutputMessageNET best = RunMercury(parts, sheets, 5, all);

			// The first message is the placeholder; each later one is better than the one before.
			Assert.Equal(9.9999999999E+10, all[0].Evaluation);
			Assert.True(all.Count >= 2);
			for (int i = 2; i < all.Count; i++)
				Assert.True(all[i].Evaluation < all[i - 1].Evaluation);
			Assert.All(all, m => Assert.Equal(7, m.MercuryID));
			Assert.False(best.IsCNS);
			Dictionary<int, int> placed = Check(best, parts, sheets, 5, 5, 5, 5, 5, Math.PI / 2);
			foreach (ManagedGeometry p in parts)
				Assert.Equal(p.Quantity, placed[p.GetGeomID()]);
			Assert.Empty(best.GetUnplacedParts());
			// Both sheet sizes are needed for all of them.
			Assert.Equal(2, Enumerable.Range(0, best.GetNestedSheetCount()).Select(best.GetSheetID).Distinct().Count());
		}

		[Fact]
		public void CnsHonoursEachEdgeSpacingReportsWhatDoesNotFitAndStopsByItself()
		{
			List<ManagedGeometry> parts = Parts();
			parts.Add(Rect(6, 1200, 20, 2, 90));
			List<ManagedGeometry> sheets = Sheets();
			ManagedCNS cns = new ManagedCNS("user", "host", 2, false);
			cns.RegisterProblem(new ProblemDefinitionNET(parts, sheets, 0, false, 0, 0, 0, 0), 4, 10, 20, 5, 15, 0, 1);
			List<OutputMessageNET> all = new List<OutputMessageNET>();
			List<bool> stops = new List<bool>();
			cns.NewSolution += m => all.Add(m);
			cns.Error += e => Assert.Fail(e);
			cns.CNSStopped += local => stops.Add(local);
			Stopwatch watch = Stopwatch.StartNew();
			cns.StartLocal();

			Assert.InRange(watch.Elapsed.TotalSeconds, 0.9, 5);
			Assert.Equal(new[] { true }, stops);
			OutputMessageNET best = all.Last();
			Assert.True(best.IsCNS);
			Dictionary<int, int> placed = Check(best, parts, sheets, 4, 10, 20, 5, 15, Math.PI / 2);
			Assert.Equal(0, placed[6]);
			Assert.Equal(2, best.GetUnplacedParts().Single().Quantity);
			foreach (ManagedGeometry p in parts.Where(p => p.GetGeomID() != 6))
				Assert.Equal(p.Quantity, placed[p.GetGeomID()]);
		}

		[Fact]
		public void SheetsRunOutSoHighPriorityPartsGoFirst()
		{
			// Room for about 4 of the 9 parts: the priority 0 part must be among those placed.
			List<ManagedGeometry> parts = new List<ManagedGeometry> { Rect(1, 190, 190, 6, 90, false, 2), Rect(2, 190, 190, 3, 90, false, 0) };
			List<ManagedGeometry> sheets = new List<ManagedGeometry> { Rect(100, 400, 400, 1, 0) };
			OutputMessageNET best = RunMercury(parts, sheets, 5, new List<OutputMessageNET>());
			Dictionary<int, int> placed = Check(best, parts, sheets, 5, 5, 5, 5, 5, Math.PI / 2);
			Assert.Equal(3, placed[2]);
			Assert.Equal(1, placed[1]);
			Assert.Equal(5, best.GetUnplacedParts().Single(u => u.PartID == 1).Quantity);
		}

		[Fact]
		public void StopEndsARunWithoutWaitingForTheEngine()
		{
			// Mercury: Stop returns while the engine's callback is still blocked, and nothing is
			// forwarded after it.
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
			ProblemDefinitionNET definition = new ProblemDefinitionNET(Parts(), Sheets(), 0, false, 5, 5, 10, 10);
			MercuryNET engine = new MercuryNET(1, forwarder);
			engine.RegisterProblem(definition, new ReplyPolicyNET());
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

			// CNS: a run given a minute ends soon after Stop and reports CNSStopped(true).
			ManagedCNS cns = new ManagedCNS("user", "host", 1, false);
			cns.RegisterProblem(new ProblemDefinitionNET(Parts(), Sheets(), 0, false, 0, 0, 0, 0), 5, 5, 5, 5, 5, 0, 60);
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
