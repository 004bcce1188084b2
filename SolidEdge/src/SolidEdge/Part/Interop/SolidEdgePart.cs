/*
 * Declares COM dispatch interfaces for part and sheet-metal documents and the models reached from
 * them. Both document interfaces expose Models at DispId 24681 and FlatPatternModels at DispId
 * 24707, and PartDocument adds a read-write ModelingMode. FlatPatternModels is indexed to a
 * FlatPatternModel, whose Body is an untyped IDispatch object and whose Blanks collection is
 * typed. Models offers Item and SaveAsFlatDXFEx, which takes face, edge and vertex objects as
 * IDispatch. Members marshalled as UnmanagedType.Interface arrive already typed, while object
 * results must be cast before use.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace SolidEdge.Part.Interop
{

    /// <summary>
    /// Blanks and FlatPatternModels share one shape: Count at DispId 5, and Item at DispId 0 taking
    /// a VARIANT index. Item returns the element interface directly through
    /// UnmanagedType.Interface.
    /// </summary>
    [ComImport(), Guid("0ED448D8-9835-44BF-9FE3-0DB14B43304B"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), DefaultMember("Item")]
	public interface Blanks : System.Collections.IEnumerable
	{

		// Properties:
		[System.Runtime.InteropServices.DispId(5)]
		int Count
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall), System.Runtime.InteropServices.DispId(5)]
			get;
		}

		//Default Indexer:
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall), System.Runtime.InteropServices.DispId(0)]
		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
		Blank Item([System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] object Index);
	}

	/// <summary>
	/// Sent through PartDocument.ModelingMode as its integer value. Numbering starts at 1, so an
	/// unassigned field of this type holds 0 and matches neither member.
	/// </summary>
	public enum ModelingModeConstants
	{
		seModelingModeSynchronous = 1,
		seModelingModeOrdered = 2
	} // end ModelingModeConstants

    [ComImport(), Guid("671F500A-8E11-40F2-A50F-AEB52D0A5E14"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface FlatPatternModel
	{

		// Properties:
		[System.Runtime.InteropServices.DispId(49)]
		object Body
		{
			// Body comes back untyped. It can be cast to SolidEdge.Geometry.Interop.Body only when
			// the returned object supports that interface's GUID, and that interface then leads on
			// to faces and edges.
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall), System.Runtime.InteropServices.DispId(49)]
			[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IDispatch)]
			get;
		}

		[System.Runtime.InteropServices.DispId(150)]
		Blanks Blanks
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall), System.Runtime.InteropServices.DispId(150)]
			[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
			get;
		}
	}

    [ComImport(), Guid("2DFE01A2-B6B8-458A-B628-1B85F2178ABC"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), DefaultMember("Item")]
	public interface FlatPatternModels : System.Collections.IEnumerable
	{

		// Properties:
		[System.Runtime.InteropServices.DispId(5)]
		int Count
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall), System.Runtime.InteropServices.DispId(5)]
			get;
		}

		//Default Indexer:
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall), System.Runtime.InteropServices.DispId(0)]
		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
		FlatPatternModel Item([System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] object Index);
	}

    /// <summary>
    /// Like Blanks and FlatPatternModels, Models inherits IEnumerable without declaring its own
    /// DispId -4 GetEnumerator, unlike Edges and Faces.
    /// </summary>
    [ComImport(), Guid("49852F8C-A403-11CE-818E-0800363A1E02"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), DefaultMember("Item")]
	public interface Models : System.Collections.IEnumerable
	{

		// Methods:

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall), System.Runtime.InteropServices.DispId(0)]
		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
		Model Item([System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] object Index);

		/// <summary>
		/// FileName goes as a BSTR, and Face, Edge and Vertex go as IDispatch pointers. Objects
		/// taken from the geometry interfaces, such as a Face from a Faces collection or an Edge
		/// from its Edges, can therefore be passed without casting. UseFlatPatternModel goes as a
		/// VARIANT boolean, and how the objects and the flag are used is decided by the server.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall), System.Runtime.InteropServices.DispId(261)]
		void SaveAsFlatDXFEx([System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string FileName, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IDispatch)] object Face, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IDispatch)] object Edge, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IDispatch)] object Vertex, [System.Runtime.InteropServices.In] bool UseFlatPatternModel);
	}

    [ComImport(), Guid("23C52E80-4698-11CE-B307-0800363A1E02"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface PartDocument
	{

		// Properties:
		[System.Runtime.InteropServices.DispId(24681)]
		Models Models
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall), System.Runtime.InteropServices.DispId(24681)]
			[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
			get;
		}

		/// <summary>
		/// The setter sends the enum's integer value. C# allows casting any int to
		/// ModelingModeConstants, so the managed side does not limit values to 1 or 2, and the
		/// server decides what it accepts.
		/// </summary>
		[System.Runtime.InteropServices.DispId(24753)]
		ModelingModeConstants ModelingMode
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall), System.Runtime.InteropServices.DispId(24753)]
			get;
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall), System.Runtime.InteropServices.DispId(24753)]
			set;
		}

		[System.Runtime.InteropServices.DispId(24707)]
		FlatPatternModels FlatPatternModels
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall), System.Runtime.InteropServices.DispId(24707)]
			[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
			get;
		}
	}

    /// <summary>
    /// Shares DispIds 24681 and 24707 with PartDocument, so the same dispatch calls reach Models
    /// and FlatPatternModels. It has its own GUID, however, so casting a document object to this
    /// interface or to PartDocument succeeds only if the object answers QueryInterface for that
    /// GUID.
    /// </summary>
    [ComImport(), Guid("DD8522E0-2375-11D0-AC05-080036FD1802"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface SheetMetalDocument
	{

		// Properties:
		[System.Runtime.InteropServices.DispId(24681)]
		Models Models
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall), System.Runtime.InteropServices.DispId(24681)]
			[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
			get;
		}

		[System.Runtime.InteropServices.DispId(24707)]
		FlatPatternModels FlatPatternModels
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall), System.Runtime.InteropServices.DispId(24707)]
			[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
			get;
		}
	}
}
