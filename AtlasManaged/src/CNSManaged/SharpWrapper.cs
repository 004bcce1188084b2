/*
 * Enums name the multiplicity, objective and status values, and a sequential struct holds one
 * run's settings, each field written by its own setter through a pointer. A caller gets an order
 * from CNS_NewLaunchingOrder, sets fields, then releases it once with CNS_DeleteLaunchingOrder.
 * The problem definition struct holds only a custom-sort flag, stored as 1 or 0. The remaining
 * helpers free heap blocks, copy a native object by value, or reset it to default.
 */
using System;
using System.Runtime.InteropServices;
using MercuryManaged;

// The CNS engine's native interface as C#: the launching order records its settings (the
// computation is the managed packer's, MercuryManaged/Packer.cs); and the memory helpers of the
// msclr.interop and Native.Interop wrappers.
namespace CNSManaged
{
	public enum CNS_MultiplicityPreference
	{
		kCNS_MultiplicityPreferenceIgnore = 0,
		kCNS_MultiplicityPreferenceSmall = 1,
		kCNS_MultiplicityPreferenceLarge = 2,
		kCNS_MultiplicityPreferenceFillSheet = 3
	}

	public enum CNS_Objective
	{
		kCNS_ObjectiveDefault = 0,
		kCNS_ObjectiveIntelligent = 1
	}

	/// <summary>
	/// Members after kCNS_Ok take consecutive values, so kCNS_BadPartGeomAngle is 1 and
	/// kCNS_BadSheetGeom is 14.
	/// </summary>
	public enum CNS_ComputationStatus
	{
		kCNS_Ok = 0,
		kCNS_BadPartGeomAngle,
		kCNS_ProblemTooComplex,
		kCNS_CantContactServer,
		kCNS_CantGetSolution,
		kCNS_BadPartGeomDouble,
		kCNS_BadPartGeomTooSmall,
		kCNS_BadPartGeomSpacing,
		kCNS_BadPartGeomStart,
		kCNS_Pending,
		kCNS_IntermediateResult,
		kCNS_NotAvailable,
		kCNS_CancelledComputation,
		kCNS_BadPartGeomOverlap,
		kCNS_BadSheetGeom
	}

	/// <summary>The settings of one CNS run.</summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct CNS_LaunchingOrder
	{
		/// <summary>
		/// Sequential layout keeps fields in declaration order, so reordering or inserting fields
		/// changes the struct's size and offsets.
		/// </summary>
		public CNS_MultiplicityPreference Multiplicity;
		public uint MaximumThreads;
		/// <summary>
		/// ManagedCNS.Run reads this and casts it to int for the packer's MaxSheetSizes.
		/// </summary>
		public uint NoSheetMixPreference;
		public int FillLastNestingStrategy;
		public CNS_Objective Objective;
		public int ShearMode;
		public int ShearRepulseFromBorders;
		public double ShearGap;
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct CNS_Computation
	{
		public CNS_ComputationStatus Status;
	}

	internal static unsafe class SharpWrapper
	{
		/// <summary>
		/// Starts at 1 and is changed only by CNS_EnableMessageBoxAssert.
		/// </summary>
		static int messageBoxAssert = 1;

		public static CNS_LaunchingOrder* CNS_NewLaunchingOrder()
		{
			// One block of sizeof(CNS_LaunchingOrder) bytes from atlas.Heap, owned by the caller.
			return (CNS_LaunchingOrder*)atlas.Heap.Alloc(sizeof(CNS_LaunchingOrder));
		}

		/// <summary>
		/// The pointer must not reach any setter afterwards, since each writes through it.
		/// </summary>
		public static void CNS_DeleteLaunchingOrder(CNS_LaunchingOrder* order) { atlas.Heap.Free(order); }
		/// <summary>
		/// Each setter stores its value as given, with no null or range check.
		/// </summary>
		public static void CNS_SetMultiplicityPreference(CNS_LaunchingOrder* order, CNS_MultiplicityPreference p) { order->Multiplicity = p; }
		public static void CNS_SetLocalMaximumThreads(CNS_LaunchingOrder* order, uint n) { order->MaximumThreads = n; }
		public static void CNS_SetNoSheetMixPreference(CNS_LaunchingOrder* order, uint n) { order->NoSheetMixPreference = n; }
		public static void CNS_SetFillLastNestingStrategy(CNS_LaunchingOrder* order, int s) { order->FillLastNestingStrategy = s; }
		public static void CNS_SetObjective(CNS_LaunchingOrder* order, CNS_Objective o) { order->Objective = o; }
		public static void CNS_SetShearMode(CNS_LaunchingOrder* order, int on) { order->ShearMode = on; }
		public static void CNS_SetShearRepulseFromBorders(CNS_LaunchingOrder* order, int on) { order->ShearRepulseFromBorders = on; }
		public static void CNS_SetShearGap(CNS_LaunchingOrder* order, double gap) { order->ShearGap = gap; }
		public static void CNS_EnableMessageBoxAssert(int on) { messageBoxAssert = on; }

		// Memory helpers of msclr.interop and Native.Interop.
		public static void DeleteArray(void* p)
		{
			// The pointer must come from atlas.Heap.Alloc.
			atlas.Heap.Free(p);
		}

		/// <summary>
		/// Copies the whole struct by value, overwriting the target's previous contents.
		/// </summary>
		public static void AssignNativeObject(Native.Interop.NativeCppObject* target, Native.Interop.NativeCppObject* source)
		{
			*target = *source;
		}

		/// <summary>
		/// Resets the storage in place; the memory is not freed.
		/// </summary>
		public static void DestroyNativeObject(Native.Interop.NativeCppObject* target)
		{
			*target = default(Native.Interop.NativeCppObject);
		}
	}
}

namespace mercury
{
	/// <summary>The native side of a problem definition: only the custom sort flag; the packer
	/// takes its own snapshot of the parts and sheets.</summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct ProblemDefinition
	{
		public int CustomSort;
	}
}

namespace MercuryManaged
{
	internal static unsafe class MarshaledModule
	{
		public static void mercury_ProblemDefinition_SetCustomSort(mercury.ProblemDefinition* p, bool customSort)
		{
			// A null definition is skipped instead of throwing.
			if (p != null)
				p->CustomSort = customSort ? 1 : 0;
		}
	}
}
