using System;
using System.Runtime.InteropServices;

namespace SE2DNestingAdapter
{
	// OLE message filter for the calling STA thread: while it is registered, calls that the busy host rejects are
	// retried instead of failing. Off Windows there is no OLE, and Register/Revoke do nothing.
	internal class SeOleMessageFilter : IOleMessageFilter
	{
		private const int SERVERCALL_ISHANDLED = 0;
		private const int SERVERCALL_RETRYLATER = 2;
		private const int PENDINGMSG_WAITDEFPROCESS = 2;

		private SeOleMessageFilter()
		{
		}

		public static void Register()
		{
			if (IsWindows())
			{
				IOleMessageFilter oldFilter;
				Marshal.ThrowExceptionForHR(CoRegisterMessageFilter(new SeOleMessageFilter(), out oldFilter));
			}
		}

		public static void Revoke()
		{
			if (IsWindows())
			{
				IOleMessageFilter oldFilter;
				Marshal.ThrowExceptionForHR(CoRegisterMessageFilter(null, out oldFilter));
			}
		}

		private static bool IsWindows()
		{
			return Environment.OSVersion.Platform == PlatformID.Win32NT;
		}

		int IOleMessageFilter.HandleInComingCall(int dwCallType, IntPtr hTaskCaller, int dwTickCount, IntPtr lpInterfaceInfo)
		{
			return SERVERCALL_ISHANDLED;
		}

		int IOleMessageFilter.RetryRejectedCall(IntPtr hTaskCallee, int dwTickCount, int dwRejectType)
		{
			// Retry after 99 ms while the server says it is busy; -1 cancels the call.
			return (dwRejectType == SERVERCALL_RETRYLATER) ? 99 : -1;
		}

		int IOleMessageFilter.MessagePending(IntPtr hTaskCallee, int dwTickCount, int dwPendingType)
		{
			return PENDINGMSG_WAITDEFPROCESS;
		}

		[DllImport("Ole32.dll")]
		private static extern int CoRegisterMessageFilter(IOleMessageFilter newFilter, out IOleMessageFilter oldFilter);
	}

	[ComImport, Guid("00000016-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IOleMessageFilter
	{
		[PreserveSig]
		int HandleInComingCall(int dwCallType, IntPtr hTaskCaller, int dwTickCount, IntPtr lpInterfaceInfo);

		[PreserveSig]
		int RetryRejectedCall(IntPtr hTaskCallee, int dwTickCount, int dwRejectType);

		[PreserveSig]
		int MessagePending(IntPtr hTaskCallee, int dwTickCount, int dwPendingType);
	}
}
