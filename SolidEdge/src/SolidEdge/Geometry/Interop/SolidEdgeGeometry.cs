/*
 * Declares COM dispatch interfaces for walking the topology of a solid model. A Body's faces are
 * fetched with a FeatureTopologyQueryTypeConstants filter, a Face yields its edges and geometry,
 * an Edge yields its geometry and start vertex, and a Plane fills a caller-supplied array with its
 * normal. Most navigation members return a plain object marshalled as IDispatch, so callers cast
 * each result to the next interface, which makes the runtime query the COM object for that
 * interface's GUID. All six interfaces are dispatched by DispId rather than by member order.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace SolidEdge.Geometry.Interop
{

    /// <summary>
    /// IndexerName exposes the indexer as Faces to languages that use named properties, while C#
    /// reads it as body[type]. The enum argument reaches Invoke as its integer value, so
    /// igQueryPlane sends 6.
    /// </summary>
    [ComImport(), Guid("09FCA073-DFBF-11D0-A275-080036C5ED02"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface Body
	{

		// Properties:
		[System.Runtime.InteropServices.DispId(53), System.Runtime.CompilerServices.IndexerName("Faces")]
		object this[[System.Runtime.InteropServices.In] FeatureTopologyQueryTypeConstants FaceType]
		{
			// The result is untyped, and a cast to Faces throws InvalidCastException if the
			// returned object does not answer for that interface's GUID.
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall), System.Runtime.InteropServices.DispId(53)]
			[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IDispatch)]
			get;
		}
	}

    [ComImport(), Guid("09FCA075-DFBF-11D0-A275-080036C5ED02"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface Edge
	{

		// Properties:
		[System.Runtime.InteropServices.DispId(76)]
		object Geometry
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall), System.Runtime.InteropServices.DispId(76)]
			[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IDispatch)]
			get;
		}

		[System.Runtime.InteropServices.DispId(80)]
		object StartVertex
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall), System.Runtime.InteropServices.DispId(80)]
			[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IDispatch)]
			get;
		}
	}

    /// <summary>
    /// DispId -4 is DISPID_NEWENUM, and EnumeratorToEnumVariantMarshaler wraps the server's
    /// enumerator as an IEnumerator. 'new' hides the inherited IEnumerable.GetEnumerator, so
    /// foreach over an Edges variable binds to this COM-backed one, and DefaultMember names Item,
    /// which sits at DispId 0.
    /// </summary>
    [ComImport(), Guid("09FCA06C-DFBF-11D0-A275-080036C5ED02"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), DefaultMember("Item")]
	public interface Edges : System.Collections.IEnumerable
	{
		// Methods:

		[System.Runtime.InteropServices.DispId(-4)]
		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		new System.Collections.IEnumerator GetEnumerator();
		/// <summary>
		/// DispId 0 is DISPID_VALUE, and the index travels as a VARIANT, so an int or a string can
		/// be passed. Which kinds and what range are accepted is decided on the server side.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall), System.Runtime.InteropServices.DispId(0)]
		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IDispatch)]
		object Item([System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] object index);
	}

    [ComImport(), Guid("09FCA063-DFBF-11D0-A275-080036C5ED02"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface Face
	{

		// Properties:
		[System.Runtime.InteropServices.DispId(38)]
		object Edges
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall), System.Runtime.InteropServices.DispId(38)]
			[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IDispatch)]
			get;
		}

		[System.Runtime.InteropServices.DispId(39)]
		object Geometry
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall), System.Runtime.InteropServices.DispId(39)]
			[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IDispatch)]
			get;
		}
	}

    /// <summary>
    /// Follows the same collection pattern as Edges: enumeration at DispId -4 through the custom
    /// marshaler, and Item at DispId 0 taking a VARIANT index.
    /// </summary>
    [ComImport(), Guid("09FCA061-DFBF-11D0-A275-080036C5ED02"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), DefaultMember("Item")]
	public interface Faces : System.Collections.IEnumerable
	{
		// Methods:

		[System.Runtime.InteropServices.DispId(-4)]
		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		new System.Collections.IEnumerator GetEnumerator();
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall), System.Runtime.InteropServices.DispId(0)]
		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IDispatch)]
		object Item([System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] object index);
	}

	/// <summary>
	/// These are the filter values passed to the Body indexer. Numbering starts at 1, so
	/// default(FeatureTopologyQueryTypeConstants), which is 0, matches no named member and would
	/// still be sent as 0.
	/// </summary>
	public enum FeatureTopologyQueryTypeConstants
	{
		igQueryAll = 1,
		igQueryRoundable = 2,
		igQueryStraight = 3,
		igQueryEllipse = 4,
		igQuerySpline = 5,
		igQueryPlane = 6,
		igQueryCone = 7,
		igQueryTorus = 8,
		igQuerySphere = 9,
		igQueryCylinder = 10
	}
    /// <summary>
    /// The array goes in and back out as a SAFEARRAY of doubles, so supply one with double
    /// elements. Because it is passed by ref, the variable may refer to a new array after the call,
    /// so read the normal from that variable and not from another reference to the original array.
    /// </summary>
    [ComImport(), Guid("8E2F94D1-EBA2-11D0-BC5E-0800360D1403"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface Plane
	{

		// Methods:
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.DispId(195)]
		void GetNormalVector([System.Runtime.InteropServices.In, System.Runtime.InteropServices.Out, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType = System.Runtime.InteropServices.VarEnum.VT_R8)] ref Array NormalVector);
	}

}
