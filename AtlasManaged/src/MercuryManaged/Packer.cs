using System;
using System.Collections.Generic;
using System.Threading;
using App.CadControls;
using AtlasManaged;
using Resources;

// The packer that serves MercuryNET and ManagedCNS: each part by its bounding box in every pose it
// allows, sheets in priority order, placed on the skyline of Resources.SkylinePacker.
namespace MercuryManaged
{
	/// <summary>One way a part may lie: its turn from the part's own angle, whether mirrored, and
	/// its box relative to its reference point in the packing frame.</summary>
	sealed class PackPose
	{
		public double Delta;
		public bool Mirrored;
		public double MinX, MinY, Width, Height;
	}

	sealed class PackPart
	{
		public int ID;
		public double Angle;
		public int Quantity;
		public int Priority;
		public double Area;
		public double Size;
		public List<PackPose> Poses = new List<PackPose>();
	}

	sealed class PackSheet
	{
		public int ID;
		public int Quantity;
		public int Priority;
		public double RefX, RefY;
		public double Length, OriginX;
		// The usable box in the packing frame, margins taken off.
		public double MinX, MinY, Width, Height, Margin;
		// The loops of a sheet that is not a rectangle, flattened to points; null for a rectangle.
		public List<List<double[]>> Outline;
	}

	/// <summary>One sheet layout and how many identical copies of it.</summary>
	sealed class PackLayout
	{
		public PackSheet Sheet;
		public int Quantity = 1;
		public double Used;
		public List<Placement> Placements = new List<Placement>();
	}

	sealed class PackSolution
	{
		public List<PackLayout> Layouts = new List<PackLayout>();
		public int[] Remaining;
		public double Evaluation;
	}

	/// <summary>A snapshot of a problem, taken when it is registered, and the search over it.</summary>
	sealed class PackProblem
	{
		const double Eps = 1e-9;
		static int instanceCounter;

		readonly List<PackPart> parts = new List<PackPart>();
		readonly List<PackSheet> sheets = new List<PackSheet>();
		readonly double gap;
		readonly double turn;
		double unplacedPenalty;

		public bool ExactFits = true;

		/// <summary>The most sheet sizes one solution may use; 0 is no limit.</summary>
		public int MaxSheetSizes;

		/// <summary>nestingAngleInDegrees is the angle the problem has been turned by (the engine
		/// frame); parts are packed in the frame of the sheets, turned back by its part that is not
		/// a quarter turn. mirrorAxis is the axis the application mirrors a placed part about.</summary>
		public PackProblem(List<ManagedGeometry> partList, List<ManagedGeometry> sheetList, double nestingAngleInDegrees, double partSpacing, double left, double right, double top, double bottom, double mirrorAxis)
		{
			this.gap = Math.Max(0, partSpacing);
			double nesting = nestingAngleInDegrees * Math.PI / 180.0;
			double quarter = Math.PI / 2;
			this.turn = nesting - Math.Round(nesting / quarter) * quarter;
			if (Math.Abs(this.turn) < 1e-9)
				this.turn = 0;
			if (nestingAngleInDegrees != 0)
				left = right = top = bottom = Math.Max(Math.Max(left, right), Math.Max(top, bottom));
			double longestSheet = 0, largestPart = 0;
			if (sheetList != null)
			{
				foreach (ManagedGeometry sheet in sheetList)
				{
					PackSheet s = this.MakeSheet(sheet, left, right, top, bottom);
					if (s != null)
					{
						this.sheets.Add(s);
						longestSheet = Math.Max(longestSheet, s.Length);
					}
				}
			}
			if (partList != null)
			{
				foreach (ManagedGeometry part in partList)
				{
					if (part == null || part.Quantity <= 0)
						continue;
					PackPart p = this.MakePart(part, mirrorAxis);
					this.parts.Add(p);
					largestPart = Math.Max(largestPart, p.Size);
				}
			}
			// An unplaced part always costs more than starting another sheet would.
			this.unplacedPenalty = longestSheet + 5 * largestPart;
		}

		PackSheet MakeSheet(ManagedGeometry sheet, double left, double right, double top, double bottom)
		{
			if (sheet == null || sheet.Quantity <= 0)
				return null;
			ManagedGeometry outline = sheet.Clone();
			Point reference = outline.GetReferencePoint();
			if (this.turn != 0)
				outline.Rotate(reference.X, reference.Y, -this.turn);
			PackSheet s = new PackSheet();
			s.ID = sheet.GetGeomID();
			s.Quantity = sheet.Quantity;
			s.Priority = sheet.Priority;
			s.RefX = reference.X;
			s.RefY = reference.Y;
			s.Length = outline.MaxX - outline.MinX;
			s.OriginX = outline.MinX;
			s.MinX = outline.MinX + left;
			s.MinY = outline.MinY + bottom;
			s.Width = outline.MaxX - outline.MinX - left - right;
			s.Height = outline.MaxY - outline.MinY - top - bottom;
			s.Margin = Math.Max(Math.Max(left, right), Math.Max(top, bottom));
			double boxArea = (outline.MaxX - outline.MinX) * (outline.MaxY - outline.MinY);
			if (Math.Abs(outline.Area - boxArea) > 1e-6 * boxArea)
			{
				s.Outline = new List<List<double[]>>();
				foreach (List<Seg> loop in outline.ClosedLoops())
					s.Outline.Add(AtlasManaged.Loops.Flatten(loop, AtlasManaged.Loops.Tolerance));
			}
			return s;
		}

		PackPart MakePart(ManagedGeometry part, double mirrorAxis)
		{
			PackPart p = new PackPart();
			p.ID = part.GetGeomID();
			p.Angle = part.Angle;
			p.Quantity = part.Quantity;
			p.Priority = part.Priority;
			p.Area = part.Width * part.Height;
			p.Size = Math.Max(part.Width, part.Height);
			List<double> deltas = new List<double>();
			double step = part.FixedAngle ? 0 : part.AvailableAngles;
			deltas.Add(0);
			if (step < 0)
			{
				// Free: every 15 degrees, and the quarter turns of the smallest box found in 1 degree steps.
				step = 15;
				double smallest = double.MaxValue, turnOfSmallest = 0;
				ManagedGeometry turning = part.Clone();
				Point c = turning.GetReferencePoint();
				for (int a = 0; a < 90; a++)
				{
					if (turning.Width * turning.Height < smallest - 1e-9)
					{
						smallest = turning.Width * turning.Height;
						turnOfSmallest = a;
					}
					turning.Rotate(c.X, c.Y, Math.PI / 180.0);
				}
				if (turnOfSmallest % 15 != 0)
				{
					for (int k = 0; k < 4; k++)
						deltas.Add((turnOfSmallest + 90 * k) * Math.PI / 180.0);
				}
			}
			if (step > 0)
			{
				for (double a = step; a < 360 - 1e-9; a += step)
					deltas.Add(a * Math.PI / 180.0);
			}
			foreach (bool mirrored in part.Mirror ? new[] { false, true } : new[] { false })
			{
				foreach (double delta in deltas)
				{
					ManagedGeometry g = part.Clone();
					Point r = g.GetReferencePoint();
					if (delta != 0)
						g.Rotate(r.X, r.Y, delta);
					if (mirrored)
						g.Flip(r.X, r.Y, mirrorAxis);
					if (this.turn != 0)
						g.Rotate(r.X, r.Y, -this.turn);
					PackPose pose = new PackPose { Delta = delta, Mirrored = mirrored, MinX = g.MinX - r.X, MinY = g.MinY - r.Y, Width = g.Width, Height = g.Height };
					bool same = false;
					foreach (PackPose other in p.Poses)
						same |= Math.Abs(other.Width - pose.Width) < 1e-7 && Math.Abs(other.Height - pose.Height) < 1e-7;
					if (!same)
						p.Poses.Add(pose);
				}
			}
			return p;
		}

		/// <summary>Runs the search: a few fixed orderings, then random ones, reporting each
		/// solution better than the last, until stopped or past the deadline. Once 40 rounds in a row
		/// bring nothing better it ends, or with a deadline waits for it (or for the stop) idly.</summary>
		public void Search(Func<bool> stopped, DateTime deadline, int seed, Action<PackSolution> report)
		{
			Random random = new Random(seed);
			double best = double.MaxValue;
			int idle = 0;
			for (int round = 0; !stopped() && DateTime.UtcNow < deadline; round++)
			{
				if (idle >= 40)
				{
					if (deadline == DateTime.MaxValue)
						break;
					Thread.Sleep(20);
					continue;
				}
				PackSolution solution = this.Pack(round, random, stopped);
				if (solution == null)
					break;
				if (solution.Evaluation < best - 1e-4)
				{
					best = solution.Evaluation;
					idle = 0;
					if (!stopped())
						report(solution);
				}
				else if (round >= 4)
				{
					idle++;
				}
			}
		}

		/// <summary>One complete layout. Round 0 to 3 use fixed preferences, later rounds random
		/// weights and a random order among sheets of equal priority.</summary>
		PackSolution Pack(int round, Random random, Func<bool> stopped)
		{
			double[] weight = new double[4];
			double[] jitter = new double[this.parts.Count];
			if (round < 4)
			{
				weight[round] = 1;
			}
			else
			{
				for (int i = 0; i < weight.Length; i++)
					weight[i] = random.NextDouble();
				for (int i = 0; i < jitter.Length; i++)
					jitter[i] = random.NextDouble() * 0.3;
			}
			List<PackSheet> order = new List<PackSheet>(this.sheets);
			double[] key = new double[order.Count];
			for (int i = 0; i < key.Length; i++)
				key[i] = order[i].Priority * 1000.0 + (round < 4 ? i : random.NextDouble() * 999);
			PackSheet[] sorted = order.ToArray();
			Array.Sort(key, sorted);

			PackSolution solution = new PackSolution();
			solution.Remaining = new int[this.parts.Count];
			for (int i = 0; i < this.parts.Count; i++)
				solution.Remaining[i] = this.parts[i].Quantity;
			int sizesUsed = 0;
			foreach (PackSheet sheet in sorted)
			{
				if (this.MaxSheetSizes > 0 && sizesUsed >= this.MaxSheetSizes)
					break;
				for (int copy = 0; copy < sheet.Quantity && Left(solution.Remaining) > 0; copy++)
				{
					if (stopped())
						return null;
					PackLayout layout = this.PackSheet(sheet, solution.Remaining, weight, jitter);
					if (layout.Placements.Count == 0)
						break;
					PackLayout last = solution.Layouts.Count > 0 ? solution.Layouts[solution.Layouts.Count - 1] : null;
					if (last != null && Same(last, layout))
						last.Quantity++;
					else
						solution.Layouts.Add(layout);
				}
				if (solution.Layouts.Exists(l => l.Sheet == sheet))
					sizesUsed++;
			}
			double evaluation = 0;
			for (int i = 0; i < solution.Layouts.Count; i++)
			{
				PackLayout layout = solution.Layouts[i];
				if (i == solution.Layouts.Count - 1)
					evaluation += layout.Sheet.Length * (layout.Quantity - 1) + layout.Used;
				else
					evaluation += layout.Sheet.Length * layout.Quantity;
			}
			evaluation += Left(solution.Remaining) * this.unplacedPenalty;
			solution.Evaluation = evaluation;
			return solution;
		}

		static int Left(int[] remaining)
		{
			int n = 0;
			foreach (int r in remaining)
				n += r;
			return n;
		}

		static bool Same(PackLayout a, PackLayout b)
		{
			if (a.Sheet != b.Sheet || a.Placements.Count != b.Placements.Count)
				return false;
			for (int i = 0; i < a.Placements.Count; i++)
			{
				Placement p = a.Placements[i], q = b.Placements[i];
				if (p.PartID != q.PartID || p.Angle != q.Angle || p.X != q.X || p.Y != q.Y || p.Mirrored != q.Mirrored)
					return false;
			}
			return true;
		}

		/// <summary>Fills one sheet along its length: the skyline spans the sheet's height and grows
		/// in x; each step puts the best fitting part on the lowest segment, or raises that segment
		/// when nothing fits there.</summary>
		PackLayout PackSheet(PackSheet sheet, int[] remaining, double[] weight, double[] jitter)
		{
			PackLayout layout = new PackLayout { Sheet = sheet };
			if (sheet.Width < 0 || sheet.Height < 0)
				return layout;
			// Without exact fits a part must be a little smaller than the room it goes in.
			double slack = this.ExactFits ? 0 : 1e-6;
			double reach = sheet.Width + this.gap - slack;
			SkylinePacker skyline = new SkylinePacker(sheet.Height + this.gap - slack);
			double used = 0;
			while (Left(remaining) > 0)
			{
				int index = -1;
				PlacementSpace segment = skyline.FindLowestSegment(ref index);
				int bestPart = -1;
				PackPose bestPose = null;
				double bestScore = double.MinValue;
				int bestPriority = int.MaxValue;
				for (int i = 0; i < this.parts.Count; i++)
				{
					PackPart part = this.parts[i];
					if (remaining[i] == 0 || part.Priority > bestPriority)
						continue;
					foreach (PackPose pose in part.Poses)
					{
						double span = pose.Height + this.gap;
						double rise = pose.Width + this.gap;
						if (span > segment.Width + Eps || segment.Height + rise > reach + Eps)
							continue;
						double score = weight[0] * span / segment.Width + weight[1] * pose.Width * pose.Height / (sheet.Width * sheet.Height + Eps)
							+ weight[2] * Math.Max(pose.Width, pose.Height) / (Math.Max(sheet.Width, sheet.Height) + Eps) - weight[3] * rise / reach + jitter[i];
						if (part.Priority < bestPriority || score > bestScore)
						{
							if (sheet.Outline != null && !this.InsideSheet(sheet, sheet.MinX + segment.Height, sheet.MinY + segment.X, pose.Width, pose.Height))
								continue;
							bestPriority = part.Priority;
							bestScore = score;
							bestPart = i;
							bestPose = pose;
						}
					}
				}
				if (bestPose != null)
				{
					double x = sheet.MinX + segment.Height;
					double y = sheet.MinY + segment.X;
					RectangleItem item = new RectangleItem();
					item._width = bestPose.Width + this.gap;
					item._height = Math.Min(bestPose.Height + this.gap, segment.Width);
					skyline.PlaceRectangle(item, segment, index);
					remaining[bestPart]--;
					used = Math.Max(used, x + bestPose.Width);
					layout.Placements.Add(this.MakePlacement(sheet, this.parts[bestPart], bestPose, x, y));
				}
				else
				{
					if (skyline.GetSegmentCount() < 2)
						break;
					skyline.RaiseSegment(index);
				}
			}
			layout.Used = used - sheet.OriginX;
			return layout;
		}

		/// <summary>The placement the application reads: the part's absolute angle and where its
		/// reference point lands relative to the sheet's, in the engine frame.</summary>
		Placement MakePlacement(PackSheet sheet, PackPart part, PackPose pose, double x, double y)
		{
			double dx = x - pose.MinX - sheet.RefX;
			double dy = y - pose.MinY - sheet.RefY;
			double c = Math.Cos(this.turn), s = Math.Sin(this.turn);
			return new Placement(part.ID, part.Angle + pose.Delta, c * dx - s * dy, s * dx + c * dy, pose.Mirrored, 1, false);
		}

		/// <summary>For a sheet that is not a rectangle: the box, grown by the sheet's margin, has its
		/// centre inside the sheet and no boundary edge crosses it.</summary>
		bool InsideSheet(PackSheet sheet, double x, double y, double width, double height)
		{
			// Touching the boundary is allowed: the box is tested a hair smaller.
			double m = sheet.Margin - 1e-7;
			double x0 = x - m, y0 = y - m, x1 = x + width + m, y1 = y + height + m;
			if (!AtlasManaged.Loops.Inside(sheet.Outline, (x0 + x1) / 2, (y0 + y1) / 2))
				return false;
			foreach (List<double[]> p in sheet.Outline)
			{
				for (int i = 0, j = p.Count - 1; i < p.Count; j = i++)
				{
					if (SegmentHitsBox(p[j][0], p[j][1], p[i][0], p[i][1], x0, y0, x1, y1))
						return false;
				}
			}
			return true;
		}

		static bool SegmentHitsBox(double ax, double ay, double bx, double by, double x0, double y0, double x1, double y1)
		{
			double t0 = 0, t1 = 1;
			double dx = bx - ax, dy = by - ay;
			double[] p = { -dx, dx, -dy, dy };
			double[] q = { ax - x0, x1 - ax, ay - y0, y1 - ay };
			for (int i = 0; i < 4; i++)
			{
				if (Math.Abs(p[i]) < 1e-15)
				{
					if (q[i] <= 0)
						return false;
					continue;
				}
				double t = q[i] / p[i];
				if (p[i] < 0)
					t0 = Math.Max(t0, t);
				else
					t1 = Math.Min(t1, t);
				if (t0 >= t1)
					return false;
			}
			return true;
		}

		/// <summary>The solution as the message MercuryEnhanced and Result.FromOutputMessage read.</summary>
		public OutputMessageNET ToMessage(PackSolution solution, int mercuryId, bool isCns)
		{
			OutputMessageNET message = new OutputMessageNET();
			message.MercuryID = mercuryId;
			message.IsCNS = isCns;
			message.Evaluation = solution.Evaluation;
			message.InstanceID = Interlocked.Increment(ref instanceCounter);
			foreach (PackLayout layout in solution.Layouts)
			{
				message.SheetIDs.Add(layout.Sheet.ID);
				message.NestQuantities.Add(layout.Quantity);
				message.Placements.Add(layout.Placements);
			}
			for (int i = 0; i < this.parts.Count; i++)
			{
				if (solution.Remaining[i] > 0)
					message.Unplaced.Add(new Placement(this.parts[i].ID, this.parts[i].Angle, 0, 0, false, solution.Remaining[i], false));
			}
			return message;
		}
	}
}
