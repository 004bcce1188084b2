using System;
using System.Collections.Generic;
using AtlasManaged;

// The engine's managed surface that MercuryEnhanced calls. The engine itself (the packing, the
// threads, the solutions) is the next issue; its entry points throw NotImplementedException.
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

	public class MercuryNET : IDisposable
	{
		readonly int id;
		readonly OutputForwarder forwarder;
		int processorCount = 1;
		bool allowExactFits = true;
		ProblemDefinitionNET problem;

		public MercuryNET(int id, OutputForwarder forwarder)
		{
			this.id = id;
			this.forwarder = forwarder;
		}

		public void SetProcessorCount(int count) { this.processorCount = count; }
		public void DisallowExactFits() { this.allowExactFits = false; }
		public void RegisterProblem(ProblemDefinitionNET problem, ReplyPolicyNET policy) { this.problem = problem; }
		public void Start() { throw new NotImplementedException("Mercury engine"); }
		public void Stop() { }
		public void Dispose() { }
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

		public void StartLocal() { throw new NotImplementedException("CNS engine"); }
		public void StartCloud() { throw new NotImplementedException("CNS engine"); }

		public PipeNestResult PipeNest(double length, double spacing, double margin, uint count, int timeLimit, List<PipeLengths> lengths)
		{
			throw new NotImplementedException("CNS pipe nesting");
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
			throw new NotImplementedException("CNS engine");
		}

		unsafe void AddPartsToOrder(mercury.ProblemDefinition* definition, double spacing)
		{
			throw new NotImplementedException("CNS engine");
		}
	}
}
