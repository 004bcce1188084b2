using System;
using System.Reflection;
using System.Runtime.InteropServices;

namespace SE2DNestingAdapter
{
	// Creates, finds and releases the host's automation objects through COM. Where the environment variable
	// SOLIDEDGE_STANDIN names an assembly, the host is the stand-in in it (its SolidEdge.StandIn.ClassTable) instead,
	// for machines without the host's COM servers.
	internal static class ComHost
	{
		private static Type StandIn
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("SOLIDEDGE_STANDIN");
				return string.IsNullOrEmpty(path) ? null : Assembly.LoadFrom(path).GetType("SolidEdge.StandIn.ClassTable", true);
			}
		}

		// A ProgID, or a class id in braces; null when no such class is registered.
		internal static object Create(string progIdOrClsid)
		{
			Type standIn = StandIn;
			if (standIn != null)
			{
				return CallStandIn(standIn, "Create", progIdOrClsid);
			}
			Type type = progIdOrClsid.StartsWith("{") ? Type.GetTypeFromCLSID(new Guid(progIdOrClsid)) : Type.GetTypeFromProgID(progIdOrClsid);
			return type == null ? null : Activator.CreateInstance(type);
		}

		internal static object GetActive(string progId)
		{
			Type standIn = StandIn;
			return standIn != null ? CallStandIn(standIn, "GetActive", progId) : Marshal.GetActiveObject(progId);
		}

		// Only a COM object has a reference count to release.
		internal static int Release(object o)
		{
			return Marshal.IsComObject(o) ? Marshal.ReleaseComObject(o) : 0;
		}

		private static object CallStandIn(Type standIn, string method, string name)
		{
			try
			{
				return standIn.GetMethod(method).Invoke(null, new object[] { name });
			}
			catch (TargetInvocationException e)
			{
				throw e.InnerException;
			}
		}
	}
}
