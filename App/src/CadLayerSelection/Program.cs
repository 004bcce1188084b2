/*
 * Hands the key string, preferences folder, executable name and a NestingLicense to the startup
 * runner, and returns its exit code.
 */
using System;
using App.Nesting;
using CnsPartRotation;

namespace CadLayerSelection
{
	internal static class Program
	{
		[STAThread]
		private static int Main()
		{
			string publicKey = "qp5dugfSRxaUfCalDDLF3w==";
			string essentialsPath = "\\Preferences";
			return NestFab.Startup.Run(publicKey, StartupOption.Normal, essentialsPath, false, "se2dnest.exe", new NestingLicense(), null, null);
		}
	}
}
