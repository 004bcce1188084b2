using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using AngleDialogs;
using CnsPartRotation;
using CommandLine;
using ControlsEnhanced;
using DxfConversion;
using GlobalStatic;
using PartEditing;
using PersistSettings;
using Resources;

namespace NestFab
{
	/// <summary>
	/// Starts the program: its identity, the command line, the settings file, the licence check,
	/// the splash and the main window.
	/// </summary>
	internal static class Startup
	{
		/// <summary>
		/// Returns the exit code that the main window left in Environment.ExitCode, or 2 when the
		/// command line does not parse. publicKey is the error-report service's key; essentialsPath
		/// is the settings folder under the common application data, with its leading backslash.
		/// </summary>
		internal static int Run(string publicKey, StartupOption option, string essentialsPath, bool showTutorialVideo, string exeName, ILicense license, Image productImage, Dictionary<string, Image> customIconImages)
		{
			ErrorReporter.Initialize(publicKey);
			ProgramInfo.productName = "NestFab";
			ProgramInfo.projectFileType = "nfb";
			ProgramInfo.version = Assembly.GetExecutingAssembly().GetName().Version.ToString(3);
			CommandLineOptions options = new CommandLineOptions();
			bool parsed = Parser.Default.ParseArguments(Environment.GetCommandLineArgs().Skip(1).ToArray(), options);
			if (!parsed || options.ShowHelp)
			{
				Console.WriteLine(options.GetHelpText());
				return parsed ? 0 : 2;
			}
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			// As under .NET: an exception that a window's event leaves unhandled shows the error dialog,
			// where Ignore goes on and Abort quits (Mono would quit at once).
			Application.ThreadException += (sender, e) =>
			{
				if (new ThreadExceptionDialog(e.Exception).ShowDialog() == DialogResult.Abort)
				{
					Application.Exit();
				}
			};
			SplashForm splash = new SplashForm(ProgramInfo.splashImage, ProgramInfo.version, false);
			splash.Show();
			Application.DoEvents();
			Persister.Init(essentialsPath);
			NestingSettings job = options.BuildJob();
			if (job.RegistrationSerial != null)
			{
				Settings.RegInfo.Name = job.RegistrationName;
				Settings.RegInfo.Company = job.RegistrationCompany;
				Settings.RegInfo.Serial = job.RegistrationSerial;
				Settings.RegInfo.Telephone = job.RegistrationPhone;
				Settings.RegInfo.Email = job.RegistrationEmail;
			}
			ProgramInfo.serialNo = Settings.RegInfo.Serial;
			ProgramInfo.hash = Settings.RegInfo.Hash;
			ProgramInfo.name = Settings.RegInfo.Name;
			ProgramInfo.company = Settings.RegInfo.Company;
			splash.SetRegistrationDetails(ProgramInfo.serialNo, ProgramInfo.hash, ProgramInfo.name, ProgramInfo.company, Settings.RegInfo.Email, Settings.RegInfo.Telephone);
			splash.uiProgressBar1.Value = 30;
			Application.DoEvents();
			// The window reads the licence level in its Load, so the check comes first.
			license.CheckLicense();
			license.ApplyJob(job);
			string[] messages;
			if (license.TryGetMessages(out messages))
			{
				foreach (string message in messages)
				{
					MessageBox.Show(splash, message, ProgramInfo.productName);
				}
			}
			new Thread(() => RibbonNestControl.CheckForUpdates(ProgramInfo.serialNo)) { IsBackground = true }.Start();
			splash.uiProgressBar1.Value = 60;
			Application.DoEvents();
			RibbonNestControl form = new RibbonNestControl(license, productImage ?? ProgramInfo.productLogo, null, ProgramInfo.productName, null, customIconImages ?? new Dictionary<string, Image>(), job, showTutorialVideo);
			if (job.StartMinimized)
			{
				form.WindowState = FormWindowState.Minimized;
			}
			form.ShowInTaskbar = !job.NoTaskBar;
			splash.Close();
			Application.Run(form);
			Persister.PersistData();
			license.Release();
			return Environment.ExitCode;
		}
	}
}
