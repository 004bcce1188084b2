/*
 * Declares a COM interface for reading property sets from a file. Open takes a file name and an
 * optional OpenReadOnly VARIANT, Count and the DispId 0 indexer give access to the sets as untyped
 * IDispatch objects, and Close takes no arguments.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace SolidEdge.PropAuto.Interop
{
    /// <summary>
    /// With no InterfaceType attribute the interface is treated as dual and called through its
    /// vtable, so Open, Count, the indexer and Close must keep their declared order. OpenReadOnly
    /// is marked Optional, so C# callers may omit it and Type.Missing is sent.
    /// </summary>
    [ComImport(), Guid("AED8FE5F-3129-11D1-BC83-0800360E1E02")]
	public interface IJPropertySets : System.Collections.IEnumerable
	{

		// Methods:
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.DispId(1)]
		void Open([System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string FileName, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.Optional, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] object OpenReadOnly);

		// Properties:
		[System.Runtime.InteropServices.DispId(2)]
		int Count
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall), System.Runtime.InteropServices.DispId(2)]
			get;
		}
		[System.Runtime.InteropServices.DispId(0)]
		object this[[System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] object Index]
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall), System.Runtime.InteropServices.DispId(0)]
			[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IDispatch)]
			get;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.DispId(10)]
		void Close();
	}
}
