/*
 * Holds the options bound by the command-line parser and turns them into a NestingSettings job.
 * BuildJob runs mode selection first, then part and sheet rectangles, spacing and stop values,
 * then routes files and copies the flags. Colon-separated values are read by position with
 * invariant-culture parsing. A value that fails to parse leaves its setting untouched instead of
 * raising an error. Files are routed by lowercased extension, and folder monitoring turns on only
 * when both an input and an output folder were given as paths without an extension.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CommandLine;
using CommandLine.Text;
using DxfConversion;
using App.Importing;

namespace CnsPartRotation
{
	internal sealed class CommandLineOptions
	{
		/// <summary>
		/// Only "parts", in any letter case, changes the run mode; see ApplyMode.
		/// </summary>
		[Option('m', "mode", DefaultValue = "normal", HelpText = "Program Usage Mode.")]
		public string Mode
		{
			get
			{
				return this.mode;
			}
			set
			{
				this.mode = value;
			}
		}

		/// <summary>
		/// Each entry is split by ParseRectangles, which also reads an optional fifth priority
		/// field after the name.
		/// </summary>
		[OptionArray('p', "partsizes", HelpText = "Specify a set of part sizes (e.g. --partsizes {width}:{length}:{quantity}:{name} {width}:{length}:{quantity}:{name} ...). Values provided should be in program units as set in the NestFab Preferences")]
		public string[] PartSizes
		{
			get
			{
				return this.partSizes;
			}
			set
			{
				this.partSizes = value;
			}
		}

		[OptionArray('s', "sheetsizes", HelpText = "Specify a set of sheet sizes (e.g. --sheetsizes {width}:{length}:{quantity}:{name} {width}:{length}:{quantity}:{name} ...). Values provided should be in program units as set in the NestFab Preferences")]
		public string[] SheetSizes
		{
			get
			{
				return this.sheetSizes;
			}
			set
			{
				this.sheetSizes = value;
			}
		}

		/// <summary>
		/// Read by position in ApplyNestParams; rotation, mirror, maximum sheet sizes and direction
		/// must parse as whole numbers.
		/// </summary>
		[OptionList('n', "nestparams", HelpText = "Specify the gap to leave between parts and sheet edge (e.g. --params {partgap}:{edgegap}:{rotation}:{canmirror}:{tilt}:{maximumdifferentsheetsizes}:{nestingdirection}). Values provided should be in program units as set in the NestFab Preferences")]
		public IList<string> NestParams
		{
			get
			{
				return this.nestParams;
			}
			set
			{
				this.nestParams = value;
			}
		}

		[OptionList('e', "edgegap", HelpText = "Specify the gap to leave around the sheet edge (e.g. --params {left}:{right}:{top}:{bottom}). Values provided should be in program units as set in the NestFab Preferences")]
		public IList<string> EdgeGaps
		{
			get
			{
				return this.edgeGaps;
			}
			set
			{
				this.edgeGaps = value;
			}
		}

		[OptionList('c', "stopcriteria", HelpText = "e.g. --stopcriteria {max_time_seconds}:{efficiency_target}.  Nesting will stop as soon as max time seconds has passed or efficiency has been reached, whichever occurs first.")]
		public IList<string> StopCriteria
		{
			get
			{
				return this.stopCriteria;
			}
			set
			{
				this.stopCriteria = value;
			}
		}

		/// <summary>
		/// Each path is routed by extension in ApplyInputFiles, and a path with no extension is
		/// taken as a folder to watch.
		/// </summary>
		[OptionArray('i', "input", HelpText = "List of input files. File type determines how input is handled (i.e. nfb = nestfab project file, csv = parts/sheets, DXF = cad file for import, DWG = cad file fpr import, XML = xml job definition")]
		public string[] InputFiles
		{
			get
			{
				return this.inputFiles;
			}
			set
			{
				this.inputFiles = value;
			}
		}

		[OptionArray('o', "output", HelpText = "List of export files. File type determines type of output (i.e. csv = csv of part positions on sheets, DXF = cad file of nest, DWG = cad file of nest, XML = result xml of part positions on sheets, NFB = NestFab Project")]
		public string[] OutputFiles
		{
			get
			{
				return this.outputFiles;
			}
			set
			{
				this.outputFiles = value;
			}
		}

		[Option('q', "quiet", DefaultValue = false, HelpText = "3rd party integration. Minimize NestFab window on start up")]
		public bool Quiet
		{
			get
			{
				return this.quiet;
			}
			set
			{
				this.quiet = value;
			}
		}

		[Option('z', "noTaskBar", DefaultValue = false, HelpText = "")]
		public bool NoTaskBar
		{
			get
			{
				return this.noTaskBar;
			}
			set
			{
				this.noTaskBar = value;
			}
		}

		/// <summary>
		/// Expected as five colon-separated fields; see ApplyRegistration.
		/// </summary>
		[Option('r', "register", HelpText = "3rd party integration. Registration details.")]
		public string RegistrationDetails
		{
			get
			{
				return this.registrationDetails;
			}
			set
			{
				this.registrationDetails = value;
			}
		}

		[Option('d', "downgrade", DefaultValue = false, HelpText = "Reseller. Temporarily downgrade to standard mode nesting when using Ultra-Performance edition")]
		public bool StandardMode
		{
			get
			{
				return this.standardMode;
			}
			set
			{
				this.standardMode = value;
			}
		}

		[Option('h', "help", DefaultValue = false, HelpText = "Show help")]
		public bool ShowHelp
		{
			get
			{
				return this.showHelp;
			}
			set
			{
				this.showHelp = value;
			}
		}

		[Option('l', "lic", DefaultValue = false)]
		public bool NewSerialRequired
		{
			get
			{
				return this.newSerialRequired;
			}
			set
			{
				this.newSerialRequired = value;
			}
		}

		[Option('a', "automatic", DefaultValue = false)]
		public bool Automatic
		{
			get
			{
				return this.automatic;
			}
			set
			{
				this.automatic = value;
			}
		}

		[Option('v', "verbose", DefaultValue = false)]
		public bool Verbose
		{
			get
			{
				return this.verbose;
			}
			set
			{
				this.verbose = value;
			}
		}

		/// <summary>
		/// Filled by the parser with the errors of the last parse.
		/// </summary>
		[ParserState]
		public IParserState LastParserState { get; set; }

		/// <summary>
		/// The parser calls this for help output. The fixed example text is placed before the text
		/// the library builds from the option attributes, and HandleParsingErrors adds any parse
		/// errors to that built part.
		/// </summary>
		[global::CommandLine.HelpOption]
		public string GetHelpText()
		{
			return "NestFab Command Line Help" + Environment.NewLine + Environment.NewLine + "Example usage 1: Load NFB Project" + Environment.NewLine + "nestfab.exe -l \"c:\\Documents\\project.nfb\"" + Environment.NewLine + "nestfab.exe --load \"c:\\Documents\\project.nfb\"" + Environment.NewLine + Environment.NewLine + "Example usage 2: Feed NestFab from ERP System - load parts and sheets data via csv files, set part spacing to 1.5, edge spacing to 3, part rotation to 90 degree increments and a run time of 2 minutes" + Environment.NewLine + "nestfab.exe -a \"c:\\Documents\\parts.csv\" -b \"c:\\Documents\\sheets.csv\" -c \"c:\\Documents\\output.csv\" -p 1.5 -e 3 -r 90 -u 120" + Environment.NewLine + "nestfab.exe --partsCSV \"c:\\Documents\\parts.csv\" --sheetsCSV \"c:\\Documents\\sheets.csv\" --outputCSV \"c:\\Documents\\output.csv\" --partspacing 1.5 --edgespacing 3 --rotation 90 --maxtime 120" + Environment.NewLine + Environment.NewLine + CommandLine.Text.HelpText.AutoBuild(this, new Action<CommandLine.Text.HelpText>(this.HandleParsingErrors), true);
		}

		/// <summary>
		/// Builds a new settings object on every call. ApplyMode runs first and lowercases Mode in
		/// place, so Mode reads in lowercase after the first build.
		/// </summary>
		internal NestingSettings BuildJob()
		{
			NestingSettings settings = new NestingSettings();
			this.ApplyMode(settings);
			settings.RectangleParts.AddRange(this.ParseRectangles(this.PartSizes));
			settings.RectangleSheets.AddRange(this.ParseRectangles(this.SheetSizes));
			this.ApplyNestParams(settings);
			this.ApplyEdgeGaps(settings);
			this.ApplyStopCriteria(settings);
			this.ApplyInputFiles(settings);
			this.ApplyOutputFiles(settings);
			settings.StartMinimized = this.Quiet;
			settings.StandardMode = this.StandardMode;
			settings.AutomaticImport = this.Automatic;
			settings.Verbose = this.Verbose;
			settings.NoTaskBar = this.NoTaskBar;
			this.ApplyRegistration(settings);
			settings.NewSerialRequired = this.NewSerialRequired;
			// Both folders come from extensionless paths, for example "-i C:\in -o C:\out". With
			// both present the job runs in folder monitor mode, while one folder alone only sets
			// its own path.
			if (!string.IsNullOrEmpty(settings.FolderMonitorInputFolder) && !string.IsNullOrEmpty(settings.FolderMonitorOutputFolder))
			{
				settings.FolderMonitorMode = true;
			}
			return settings;
		}

		private void ApplyMode(NestingSettings settings)
		{
			this.Mode = this.Mode.ToLower();
			string mode = this.Mode;
			// Any value other than "parts", including the default "normal", selects Default.
			if (mode != null && mode == "parts")
			{
				settings.Mode = NestingSettings.RunMode.Secondary;
			}
			else
			{
				settings.Mode = NestingSettings.RunMode.Default;
			}
			// Missing -i or -o only shows a warning box. The job is still built and returned with
			// the mode set to Secondary.
			if (settings.Mode == NestingSettings.RunMode.Secondary && (this.InputFiles == null || this.OutputFiles == null))
			{
				MessageBox.Show("Parts mode requires input files and output folder to be specified with the -i and -o parameters respectively", "Parts mode parameter error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
		}

		private void ApplyOutputFiles(NestingSettings settings)
		{
			if (this.OutputFiles == null)
			{
				return;
			}
			// The project extension is compared before the switch, so it wins over any fixed case
			// that uses the same extension.
			string projectExtension = "." + GlobalStatic.ProgramInfo.projectFileType.ToLowerInvariant();
			foreach (string file in this.OutputFiles)
			{
				// Quotes are stripped first, so "\"C:\out\nest.csv\"" becomes C:\out\nest.csv
				// before its extension is read.
				string path = file.Replace("\"", "");
				string extension = Path.GetExtension(path).ToLowerInvariant();
				if (extension == projectExtension)
				{
					settings.NFBOutputFilePath = path;
				}
				else
				{
					// Unknown extensions are skipped silently, and a later file with the same
					// extension overwrites the earlier path. Both .nest and .xml set the XML
					// output, and both .dxf and .dwg set the DXF output.
					switch (extension)
					{
						case ".rep":
							settings.CSVReportOutputFilePath = path;
							break;
						case ".nfb":
							settings.NFBOutputFilePath = path;
							break;
						case ".nest":
							settings.XMLOutputFilePath = path;
							break;
						case ".pdf":
							settings.PDFReportOutputFilePath = path;
							break;
						case ".csv":
							settings.CSVOutputFilePath = path;
							break;
						// An empty extension means a folder, and it sets both the monitor output
						// folder and the general output folder.
						case "":
							settings.FolderMonitorOutputFolder = path;
							settings.OutputFolder = path;
							break;
						case ".dxf":
							settings.DXFOutputFilePath = path;
							break;
						case ".dwg":
							settings.DXFOutputFilePath = path;
							break;
						case ".xml":
							settings.XMLOutputFilePath = path;
							break;
					}
				}
			}
		}

		private void ApplyRegistration(NestingSettings settings)
		{
			if (this.RegistrationDetails == null)
			{
				return;
			}
			// Splitting keeps empty entries, so the positions stay fixed:
			// "Name:Company:Serial:Phone:Email" maps field 0 to the name and field 4 to the email.
			string[] array = this.RegistrationDetails.Split(new string[]
			{
				":"
			}, StringSplitOptions.None);
			// With fewer than five fields nothing is set, and any fields after the fifth are
			// ignored.
			if (array.Count<string>() >= 5)
			{
				settings.RegistrationName = array[0];
				settings.RegistrationCompany = array[1];
				settings.RegistrationSerial = array[2];
				settings.RegistrationPhone = array[3];
				settings.RegistrationEmail = array[4];
			}
		}

		private void ApplyInputFiles(NestingSettings settings)
		{
			if (this.InputFiles == null)
			{
				return;
			}
			string projectExtension = "." + GlobalStatic.ProgramInfo.projectFileType.ToLowerInvariant();
			foreach (string file in this.InputFiles)
			{
				string path = file.Replace("\"", "");
				string extension = Path.GetExtension(path).ToLowerInvariant();
				if (extension == projectExtension)
				{
					settings.NFBProjectPath = path;
				}
				else
				{
					// Both .tmp and .xml fill the XML input path, and the last one given wins.
					switch (extension)
					{
						case ".nfb":
							settings.NFBProjectPath = path;
							break;
						case ".tmp":
							settings.XMLInputFilePath = path;
							break;
						case "":
							settings.FolderMonitorInputFolder = path;
							break;
						case ".xml":
							settings.XMLInputFilePath = path;
							break;
						// The first CSV becomes the parts file and the second the sheets file. Any
						// further CSV is ignored.
						case ".csv":
							if (settings.CSVPartsFilePath == null)
							{
								settings.CSVPartsFilePath = path;
							}
							else if (settings.CSVSheetsFilePath == null)
							{
								settings.CSVSheetsFilePath = path;
							}
							break;
						// The dictionary is created on first use, and each DXF or DWG path gets a
						// fresh Guid key, so the same path listed twice is imported twice.
						case ".dxf":
							if (settings.DXFImportFiles == null)
							{
								settings.DXFImportFiles = new Dictionary<Guid, string>();
							}
							settings.DXFImportFiles.Add(Guid.NewGuid(), path);
							break;
						case ".dwg":
							if (settings.DXFImportFiles == null)
							{
								settings.DXFImportFiles = new Dictionary<Guid, string>();
							}
							settings.DXFImportFiles.Add(Guid.NewGuid(), path);
							break;
					}
				}
			}
		}

		private void ApplyStopCriteria(NestingSettings settings)
		{
			if (this.StopCriteria == null)
			{
				return;
			}
			// For example "--stopcriteria 120:85" sets MaxTimeSeconds to 120 and
			// EfficiencyPercTarget to 85.0. A missing or unparsable field leaves its setting
			// unset.
			if (this.StopCriteria.Count > 0)
			{
				int maxTime = -1;
				if (int.TryParse(this.StopCriteria[0], NumberStyles.Any, CultureInfo.InvariantCulture, out maxTime))
				{
					settings.MaxTimeSeconds = new int?(maxTime);
				}
			}
			if (this.StopCriteria.Count > 1)
			{
				int efficiency = 100;
				// The target is parsed as an int and then widened, so "85.5" fails to parse and no
				// target is set.
				if (int.TryParse(this.StopCriteria[1], NumberStyles.Any, CultureInfo.InvariantCulture, out efficiency))
				{
					settings.EfficiencyPercTarget = new double?((double)efficiency);
				}
			}
		}

		private void ApplyNestParams(NestingSettings settings)
		{
			if (this.NestParams != null)
			{
				// The fields are partGap:edgeGap:rotation:mirror:tilt:maxSheetSizes:direction, so
				// "1.5:3:90:1" gives spacing 1.5, edge spacing 3, rotation 90.0 and mirror on.
				// Parsing uses the invariant culture, so the decimal mark is a point.
				if (this.NestParams.Count > 0)
				{
					double partGap = -1.0;
					if (double.TryParse(this.NestParams[0], NumberStyles.Any, CultureInfo.InvariantCulture, out partGap))
					{
						settings.PartSpacing = new double?(partGap);
					}
				}
				if (this.NestParams.Count > 1)
				{
					double edgeGap = -1.0;
					if (double.TryParse(this.NestParams[1], NumberStyles.Any, CultureInfo.InvariantCulture, out edgeGap))
					{
						settings.SheetSpacing = new double?(edgeGap);
					}
				}
				if (this.NestParams.Count > 2)
				{
					int rotation = -1;
					// Rotation is parsed as an int and widened to double, so 45 is accepted but
					// 22.5 leaves GlobalRotation unset.
					if (int.TryParse(this.NestParams[2], NumberStyles.Any, CultureInfo.InvariantCulture, out rotation))
					{
						settings.GlobalRotation = new double?((double)rotation);
					}
				}
				if (this.NestParams.Count > 3)
				{
					int mirror = 0;
					if (int.TryParse(this.NestParams[3], NumberStyles.Any, CultureInfo.InvariantCulture, out mirror))
					{
						// Only the value 1 turns mirroring on. Any other integer, such as 0 or 2,
						// sets it off.
						settings.GlobalMirror = new bool?(mirror == 1);
					}
				}
				if (this.NestParams.Count > 4)
				{
					double tilt = -1.0;
					if (double.TryParse(this.NestParams[4], NumberStyles.Any, CultureInfo.InvariantCulture, out tilt))
					{
						settings.GlobalTilt = new double?(tilt);
					}
				}
				if (this.NestParams.Count > 5)
				{
					int maxSheetSizes = 0;
					if (int.TryParse(this.NestParams[5], NumberStyles.Any, CultureInfo.InvariantCulture, out maxSheetSizes))
					{
						settings.MaximumDifferentSheetSizes = new int?(maxSheetSizes);
					}
				}
				if (this.NestParams.Count > 6)
				{
					int direction = 0;
					if (int.TryParse(this.NestParams[6], NumberStyles.Any, CultureInfo.InvariantCulture, out direction))
					{
						settings.NestingDirection = new int?(direction);
					}
				}
			}
		}

		private void ApplyEdgeGaps(NestingSettings settings)
		{
			// The order is left:right:top:bottom and each side is set on its own, so "2:2:5" sets
			// left, right and top and leaves bottom unset.
			if (this.EdgeGaps != null)
			{
				if (this.EdgeGaps.Count > 0)
				{
					double left = -1.0;
					if (double.TryParse(this.EdgeGaps[0], NumberStyles.Any, CultureInfo.InvariantCulture, out left))
					{
						settings.SheetSpacingLeft = new double?(left);
					}
				}
				if (this.EdgeGaps.Count > 1)
				{
					double right = -1.0;
					if (double.TryParse(this.EdgeGaps[1], NumberStyles.Any, CultureInfo.InvariantCulture, out right))
					{
						settings.SheetSpacingRight = new double?(right);
					}
				}
				if (this.EdgeGaps.Count > 2)
				{
					double top = -1.0;
					if (double.TryParse(this.EdgeGaps[2], NumberStyles.Any, CultureInfo.InvariantCulture, out top))
					{
						settings.SheetSpacingTop = new double?(top);
					}
				}
				if (this.EdgeGaps.Count > 3)
				{
					double bottom = -1.0;
					if (double.TryParse(this.EdgeGaps[3], NumberStyles.Any, CultureInfo.InvariantCulture, out bottom))
					{
						settings.SheetSpacingBottom = new double?(bottom);
					}
				}
			}
		}

		/// <summary>
		/// Each entry is width:length:quantity:name:priority. For example "500:300:4:Bracket" gives
		/// XDim 500, YDim 300, Quantity 4 and Name "Bracket", with Priority not assigned.
		/// </summary>
		private List<RectanglePart> ParseRectangles(string[] values)
		{
			List<RectanglePart> list = new List<RectanglePart>();
			if (values == null)
			{
				return list;
			}
			foreach (string value in values)
			{
				string[] array = value.Split(new string[]
				{
					":"
				}, StringSplitOptions.None);
				RectanglePart part = new RectanglePart();
				// Split always returns at least one element, so this branch always runs. A failed
				// parse skips the assignment.
				if (array.Length >= 1)
				{
					double width = -1.0;
					if (double.TryParse(array[0], NumberStyles.Any, CultureInfo.InvariantCulture, out width))
					{
						part.XDim = width;
					}
				}
				if (array.Length > 1)
				{
					double length = -1.0;
					if (double.TryParse(array[1], NumberStyles.Any, CultureInfo.InvariantCulture, out length))
					{
						part.YDim = length;
					}
				}
				if (array.Length > 2)
				{
					int quantity = 0;
					if (int.TryParse(array[2], NumberStyles.Any, CultureInfo.InvariantCulture, out quantity))
					{
						part.Quantity = quantity;
					}
				}
				if (array.Length > 3)
				{
					part.Name = array[3];
				}
				if (array.Length > 4)
				{
					int priority = 2;
					if (int.TryParse(array[4], NumberStyles.Any, CultureInfo.InvariantCulture, out priority))
					{
						part.Priority = priority;
					}
				}
				// Only parts whose width and length both end up above zero are kept, so "0:300:4"
				// is dropped.
				if (part.XDim > 0.0 && part.YDim > 0.0)
				{
					list.Add(part);
				}
			}
			return list;
		}

		/// <summary>
		/// Passes the help text to the library's default handler, which adds the errors from the
		/// last parse.
		/// </summary>
		private void HandleParsingErrors(HelpText helpText)
		{
			HelpText.DefaultParsingErrorsHandler(this, helpText);
		}

		/// <summary>
		/// Backing fields for the options above, written by the parser through the property
		/// setters.
		/// </summary>
		private string mode;

		private string[] partSizes;

		private string[] sheetSizes;

		private IList<string> nestParams;

		private IList<string> edgeGaps;

		private IList<string> stopCriteria;

		private string[] inputFiles;

		private string[] outputFiles;

		private bool quiet;

		private bool noTaskBar;

		private string registrationDetails;

		private bool standardMode;

		private bool showHelp;

		private bool newSerialRequired;

		private bool automatic;

		private bool verbose;
	}
}
