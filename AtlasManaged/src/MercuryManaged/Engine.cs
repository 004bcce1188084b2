using System;
using System.Collections.Generic;
using System.Threading;
using AtlasManaged;

// The engine's managed surface that MercuryEnhanced calls; the packing is PackProblem's (Packer.cs).
namespace MercuryManaged
{
	public delegate void NewSolutionDelegate(OutputMessageNET message);

	public delegate void CNSErrorHandler(string message);

	public delegate void Stopped(bool isLocalNesting);

	/// <summary>One engine output shared by all engines; raises NewSolution on the engine's thread.</summary>
	public class OutputForwarder
	{
		public event NewSolutionDelegate NewSolution;

		public void Forward(OutputMessageNET message)
		{
			NewSolutionDelegate handler = this.NewSolution;
			if (handler != null)
				handler(message);
		}
	}

	/// <summary>One solution: per nested sheet layout its sheet id, copies and placements.</summary>
	public class OutputMessageNET : IDisposable
	{
		public int MercuryID;
		public double Evaluation = 9.9999999999E+10;
		public bool IsCNS;
		public int InstanceID;
		public List<int> SheetIDs = new List<int>();
		public List<int> NestQuantities = new List<int>();
		public List<List<Placement>> Placements = new List<List<Placement>>();
		public List<Placement> Unplaced = new List<Placement>();

		public int GetNestedSheetCount() { return this.SheetIDs.Count; }
		public int GetSheetID(int i) { return this.SheetIDs[i]; }
		public int GetNestQuantity(int i) { return this.NestQuantities[i]; }
		public List<Placement> GetPlacements(int i) { return new List<Placement>(this.Placements[i]); }
		public List<Placement> GetUnplacedParts() { return new List<Placement>(this.Unplaced); }
		public int GetInstanceID() { return this.InstanceID; }
		public int GetNestCount() { return this.SheetIDs.Count; }
		public void Dispose() { }
	}

	/// <summary>One engine: packs its registered problem on a background thread and forwards every
	/// better solution. Stop and Dispose only raise the flag; they never wait for the thread.</summary>
	public class MercuryNET : IDisposable
	{
		readonly int id;
		readonly OutputForwarder forwarder;
		bool allowExactFits = true;
		PackProblem packProblem;
		volatile bool stopped;

		public MercuryNET(int id, OutputForwarder forwarder)
		{
			this.id = id;
			this.forwarder = forwarder;
		}

		// The packer searches on one thread, whatever the count.
		public void SetProcessorCount(int count) { }
		public void DisallowExactFits() { this.allowExactFits = false; }

		/// <summary>Takes a snapshot of the parts and sheets now: the caller goes on changing its
		/// problem on other threads.</summary>
		public void RegisterProblem(ProblemDefinitionNET problem, ReplyPolicyNET policy)
		{
			double edge = problem.SheetSpacing;
			this.packProblem = new PackProblem(problem.Parts, problem.Sheets, problem.NestingAngleInDegrees, problem.ShapeSpacing, edge, edge, edge, edge,
				problem.NestingAngleInDegrees * Math.PI / 180.0 + Math.PI / 2);
		}

		public void Start()
		{
			if (this.packProblem == null)
				throw new InvalidOperationException("No problem registered");
			this.stopped = false;
			PackProblem pack = this.packProblem;
			pack.ExactFits = this.allowExactFits;
			Thread worker = new Thread(() =>
			{
				// The placeholder tells the application that the engine is preparing. This path has
				// no error event: a failure ends the search quietly.
				try
				{
					this.Forward(new OutputMessageNET { MercuryID = this.id });
					pack.Search(() => this.stopped, DateTime.MaxValue, this.id, solution => this.Forward(pack.ToMessage(solution, this.id, false)));
				}
				catch (Exception)
				{
				}
			});
			worker.IsBackground = true;
			worker.Name = "Mercury engine " + this.id;
			worker.Start();
		}

		void Forward(OutputMessageNET message)
		{
			if (!this.stopped)
				this.forwarder.Forward(message);
		}

		public void Stop() { this.stopped = true; }
		public void Dispose() { this.stopped = true; }
	}

	public partial class ProblemDefinitionNET
	{
		public List<ManagedGeometry> Parts;
		public List<ManagedGeometry> Sheets;
		public bool StraightLinesOnly;
		public int Priority;
		public int TimeOut;

		public unsafe ProblemDefinitionNET(List<ManagedGeometry> parts, List<ManagedGeometry> sheets, double nestingAngleInDegrees, bool straightLinesOnly, double spacing, double requestedPartSpacing, int priority, int timeOut)
		{
			this.Parts = parts;
			this.Sheets = sheets;
			this.m_NestingAngleInDegrees = this.m_nestingAngleInDegrees = nestingAngleInDegrees;
			this.StraightLinesOnly = straightLinesOnly;
			this.m_ShapeSpacing = this.m_SheetSpacing = spacing;
			this.shapeSpacing = this.sheetSpacing = spacing;
			this.m_RequestedPartSpacing = requestedPartSpacing;
			this.Priority = priority;
			this.TimeOut = timeOut;
			this.m_pProblemDefinition = (mercury.ProblemDefinition*)atlas.Heap.Alloc(sizeof(mercury.ProblemDefinition));
		}

		void OnDispose_ManagedResource()
		{
			this.OnDispose_UnmanagedResource();
		}

		unsafe void OnDispose_UnmanagedResource()
		{
			atlas.Heap.Free(this.m_pProblemDefinition);
			this.m_pProblemDefinition = null;
		}
	}

	public partial class ManagedCNS
	{
		public ManagedCNS(string login, string address, int cpuCount, bool allowPopups)
		{
			this.m_Login = login;
			this.m_Address = address;
			this.m_CpuCount = cpuCount;
			this.m_bAllowCNSPopupsOnError = allowPopups;
		}

		PackProblem m_Pack;
		double m_EdgeLeft, m_EdgeRight, m_EdgeTop, m_EdgeBottom;

		/// <summary>Runs on the caller's thread until the run time is over, Stop, or the search stops
		/// improving; raises NewSolution per better solution, Error on failure, then CNSStopped(true).</summary>
		public void StartLocal()
		{
			this.Run();
		}

		/// <summary>Computed locally as well: no server is contacted.</summary>
		public void StartCloud()
		{
			this.Run();
		}

		void Run()
		{
			try
			{
				if (this.m_Pack == null)
					throw new InvalidOperationException("No problem registered");
				DateTime deadline = this.m_RunTime > 0 ? DateTime.UtcNow.AddSeconds(this.m_RunTime) : DateTime.MaxValue;
				unsafe
				{
					this.m_Pack.MaxSheetSizes = (int)this.m_Order->NoSheetMixPreference;
				}
				this.m_Pack.Search(() => this.m_bStop, deadline, this.m_CpuCount + 1, solution =>
				{
					NewSolutionDelegate handler = this.NewSolution;
					if (handler != null)
						handler(this.m_Pack.ToMessage(solution, 0, true));
				});
			}
			catch (Exception e)
			{
				this.m_bError = true;
				CNSErrorHandler handler = this.Error;
				if (handler != null)
					handler(e.Message);
			}
			Stopped stopped = this.CNSStopped;
			if (stopped != null)
				stopped(true);
		}

		public PipeNestResult PipeNest(double length, double spacing, double margin, uint count, int timeLimit, List<PipeLengths> lengths)
		{
			throw new NotSupportedException("CNS pipe nesting");
		}

		unsafe Dictionary<int, int> GeneratePartCounts(mercury.ProblemDefinition* definition)
		{
			Dictionary<int, int> counts = new Dictionary<int, int>();
			foreach (ManagedGeometry part in this.m_Problem.Parts)
				counts[part.GetGeomID()] = part.Quantity;
			return counts;
		}

		unsafe void AddSheetsToOrder(mercury.ProblemDefinition* definition, double left, double right, double top, double bottom)
		{
			this.m_EdgeLeft = left;
			this.m_EdgeRight = right;
			this.m_EdgeTop = top;
			this.m_EdgeBottom = bottom;
		}

		/// <summary>Takes the snapshot of the problem with the part spacing and the edge spacings
		/// recorded just before; a mirrored part is mirrored about the vertical (IsCNS).</summary>
		unsafe void AddPartsToOrder(mercury.ProblemDefinition* definition, double spacing)
		{
			this.m_Pack = new PackProblem(this.m_Problem.Parts, this.m_Problem.Sheets, this.m_Problem.NestingAngleInDegrees, spacing,
				this.m_EdgeLeft, this.m_EdgeRight, this.m_EdgeTop, this.m_EdgeBottom, Math.PI / 2);
		}
	}
}
