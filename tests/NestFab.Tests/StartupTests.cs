using System.Diagnostics;
using System.IO;
using App.Nesting;
using CnsPartRotation;
using Xunit;

namespace NestFab.Tests
{
	// The program's start, run as a user runs it: se2dnest.exe with its arguments.
	public class StartupTests
	{
		[Theory]
		[InlineData("-h", 0, "NestFab Command Line Help")]
		[InlineData("--bogus", 2, "Unknown option '--bogus'.")]
		public void CommandLineIsReadBeforeAnythingStarts(string argument, int exitCode, string printed)
		{
			string exe = Path.Combine(Path.GetDirectoryName(typeof(NestingLicense).Assembly.Location), "se2dnest.exe");
			ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + exe + "\" " + argument) { UseShellExecute = false, RedirectStandardOutput = true };
			using (Process program = Process.Start(start))
			{
				string output = program.StandardOutput.ReadToEnd();
				program.WaitForExit();
				Assert.Equal(exitCode, program.ExitCode);
				Assert.Contains(printed, output);
				Assert.Contains("-i, --input", output);
			}
		}

		// The licensor's stand-in refuses, so the program runs at the standard level.
		[Fact]
		public void RefusedLicenceLeavesTheStandardLevel()
		{
			NestingLicense license = new NestingLicense();
			Assert.False(license.CheckLicense());
			Assert.Equal(LicenseLevel.Standard, license.GetLicenseLevel());
		}
	}
}
