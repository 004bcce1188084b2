/*
 * Declares a late-bound COM dispatch interface with one string property, Template. The property is
 * read and written through dispatch member 20 and crosses the COM boundary as a BSTR in both
 * directions.
 */
namespace SolidEdge.Framework.Interop
{

	/// <summary>
	/// InterfaceIsIDispatch sends every call through IDispatch::Invoke by DispId, so the DispId of
	/// 20 on both accessors must match the server's member.
	/// </summary>
	[System.Runtime.InteropServices.ComImport(), System.Runtime.InteropServices.Guid("95840DC0-6957-11CE-87E4-08003601BD52"),

	System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
	public interface SummaryInfo
	{

		// Properties:
		[System.Runtime.InteropServices.DispId(20)]
		string Template
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall), System.Runtime.InteropServices.DispId(20)]
			[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
			get;
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall), System.Runtime.InteropServices.DispId(20)]
			[param: System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
			set;
		}
	}

}
