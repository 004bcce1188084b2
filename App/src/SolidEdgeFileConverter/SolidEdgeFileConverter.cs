/*
 * Converts Solid Edge part, sheet-metal and assembly files to DXF through an adapter. Convert asks
 * the adapter which files hold flat patterns and how often each occurs, then builds one row per
 * such file with a unique target path and shows reports for files without flat patterns and for
 * repeated parts or sub-assemblies. It then fills in material data, lets the user pick rows in a
 * selector dialog and saves the picked rows as DXF, returning each target path with its count.
 * Adapter progress is relayed through OnFileConverted as "Searching" and "Converted" actions.
 * Logging and no-flats reporting come from settings read in the constructor.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace SolidEdgeFileConverter
{
    /// <summary>
    /// One selector row: a source file, its DXF target path, the occurrence count as Quantity,
    /// material data filled in later, and the user's Selected flag, which defaults to false.
    /// </summary>
    public sealed class FilesWithMaterialThicknessAndQuantity
    {
        private string sourcePath;
        private string material;
        private string thickness;
        private int quantity;
        private string targetPath;
        private bool selected;

        public FilesWithMaterialThicknessAndQuantity(string sourcePath, string material, string thickness, int quantity, string targetPath)
        {
            this.sourcePath = sourcePath;
            this.material = material;
            this.thickness = thickness;
            this.quantity = quantity;
            this.targetPath = targetPath;
        }

        public string Material
        {
            get { return material; }
            set { material = value; }
        }

        public string Thickness
        {
            get { return thickness; }
            set { thickness = value; }
        }

        public string SourcePath
        {
            get { return sourcePath; }
            set { sourcePath = value; }
        }

        public string TargetPath
        {
            get { return targetPath; }
            set { targetPath = value; }
        }

        public int Quantity
        {
            get { return quantity; }
            set { quantity = value; }
        }

        public string Title { get; internal set; }

        public string DocumentNumber { get; internal set; }

        public bool Selected
        {
            get { return selected; }
            set { selected = value; }
        }

        /// <summary>
        /// Derived from sourcePath on each read, so this and Address follow any change to
        /// SourcePath.
        /// </summary>
        public string DocumentName
        {
            get
            {
                return Path.GetFileName(sourcePath);
            }
        }

        public string Address
        {
            get
            {
                return Path.GetDirectoryName(sourcePath);
            }
        }
    }

    public sealed class SolidEdgeFileConverter : Import.IFileConverter
    {
        public event Import.FileConverted OnFileConverted;

        /// <summary>
        /// Private events handed to the adapter as progress callbacks; the constructor wires them
        /// to handlers that re-raise OnFileConverted.
        /// </summary>
        event SE2DNestingAdapter.FileConvertedHandler OnFileConverted2DAdapter;
        event SE2DNestingAdapter.FileProcessingHandler OnFileProcessed2DAdapter;

        /// <summary>
        /// One adapter per converter, reused by every Convert call; Convert points it at the log
        /// file when logging is on.
        /// </summary>
        private SE2DNestingAdapter.SE2DNestingAdapter _adapter = new SE2DNestingAdapter.SE2DNestingAdapter();
        private bool _log = false;
        private string _logPath = "";
        private bool _reportNoFlats = false;

        /// <summary>
        /// Settings are read only here, so a later change to them affects only converters created
        /// afterwards.
        /// </summary>
        public SolidEdgeFileConverter()
        {
            OnFileConverted2DAdapter += new SE2DNestingAdapter.FileConvertedHandler(SolidEdgeFileConverter_OnFileConverted2DAdapter);
            OnFileProcessed2DAdapter += new SE2DNestingAdapter.FileProcessingHandler(SolidEdgeFileConverter_OnFileProcessed2DAdapter);

            _log = Settings.SolidEdgeSettings.LogImportProcess;
            _logPath = Settings.SolidEdgeSettings.LogImportProcessPath;
            _reportNoFlats = Settings.SolidEdgeSettings.ReportNoFlats;
        }

        /// <summary>
        /// Raised by the adapter while it scans for flat patterns.
        /// </summary>
        private void SolidEdgeFileConverter_OnFileProcessed2DAdapter(string strFile)
        {
            OnFileConverted?.Invoke("Searching", strFile);
        }

        /// <summary>
        /// Raised by the adapter as SaveAsDXF writes files.
        /// </summary>
        private void SolidEdgeFileConverter_OnFileConverted2DAdapter(string strFile)
        {
            OnFileConverted?.Invoke("Converted", strFile);
        }

        /// <summary>
        /// Returns an empty list when no flat patterns are found or the duplicates report is
        /// answered No, leaving errors empty in both cases, and also when the selector is
        /// cancelled, with a single error then. parentDialog must be null or implement
        /// IWin32Window, because it is cast for every dialog owner.
        /// </summary>
        public IEnumerable<(string, int)> Convert(IEnumerable<string> supportedSourcefilePaths, string tempOutputDirectory, out List<string> errors, object parentDialog = null)
        {
            if (_log)
            {
                _adapter.SetLogFile(_logPath);
            }

            // Matched on the lower-cased path, so "X.ASM" counts; the query is evaluated only when
            // the duplicate list is built.
            var assemblies = supportedSourcefilePaths.Where(x => x.ToLower().EndsWith("asm"));

            var extractables = new List<FilesWithMaterialThicknessAndQuantity>();
            var unextractables = new List<string>();

            // The adapter fills these three maps by reference: files with flat patterns and their
            // occurrence counts, files without flat patterns, and sub-assembly names; only the
            // keys of the last two are read here.
            var occContainsFlatPatterns = new Dictionary<string, int>();
            var occNotContainsFlatPatterns = new Dictionary<string, int>();
            var subAssemblyFileNames = new Dictionary<string, int>();
            _adapter.DoesFilesHaveFlatPatterns(supportedSourcefilePaths.ToArray(), ref occContainsFlatPatterns, ref occNotContainsFlatPatterns, ref subAssemblyFileNames, OnFileProcessed2DAdapter);

            foreach (var file in occContainsFlatPatterns.Keys)
            {
                // Joined without a separator, so tempOutputDirectory must end with one. The source
                // extension is kept, e.g. "out\" + "a.par" + ".dxf" gives "out\a.par.dxf".
                // A part whose file name is already taken by a part from another folder gets a
                // numbered name, e.g. "out\a_1.par.dxf".
                var targetPath = tempOutputDirectory + Path.GetFileName(file) + GetSupportedTargetFileExtension();
                // Compares against targets already added while ignoring case; n grows until a free
                // name appears, e.g. if a_1 is also taken, the name becomes a_2.
                for (int n = 1; extractables.Any(x => string.Equals(x.TargetPath, targetPath, StringComparison.OrdinalIgnoreCase)); n++)
                    targetPath = tempOutputDirectory + Path.GetFileNameWithoutExtension(file) + "_" + n + Path.GetExtension(file) + GetSupportedTargetFileExtension();
                // Quantity is the adapter's occurrence count; material and thickness stay empty
                // until after the reports.
                extractables.Add(new FilesWithMaterialThicknessAndQuantity(file, "", "", occContainsFlatPatterns[file], targetPath));
            }

            foreach (var file in occNotContainsFlatPatterns)
            {
                unextractables.Add(file.Key + ": no flat pattern present");
            }

            var result = new List<(string, int)>();
            // Assigned before any return below, as an out parameter requires.
            errors = new List<string>();

            // Shown only when enabled in settings, with repeated lines removed first.
            if (_reportNoFlats && unextractables.Count > 0)
            {
                var noFlatsReport = new SolidEdge.NoFlatsReport(unextractables.Distinct().ToList());
                noFlatsReport.ShowDialog((IWin32Window)parentDialog);
            }

            // With nothing extractable the user is told, and an empty result with no errors is
            // returned.
            if (extractables.Count == 0)
            {
                MessageBox.Show("No flat patterns found in selected files", "Solid Edge Nesting", 
                    MessageBoxButtons.OK, MessageBoxIcon.Information);

                return result;
            }

            // Flags files that occur more than once, e.g. a part with count 3, plus any selected
            // assembly the adapter listed as a sub-assembly.
            var list = supportedSourcefilePaths.Where(x => occContainsFlatPatterns.ContainsKey(x) && occContainsFlatPatterns[x] > 1).ToList();
            list.AddRange(assemblies.Where(x => subAssemblyFileNames.ContainsKey(x)));

            if (list.Count > 0)
            {
                var dupReport = new SolidEdge.DuplicatesReport(list);
                // Answering No abandons the conversion; any other answer continues.
                if(dupReport.ShowDialog((IWin32Window)parentDialog) == DialogResult.No)
                {
                    return result;
                }
            }

            foreach (var ext in extractables)
            {
                _adapter.GetMaterialInformation(ext.SourcePath, out SE2DNestingAdapter.SEFileMaterialInfo info);

                ext.Material = info.m_Material;

                // An empty material or thickness is replaced by placeholder text.
                if (ext.Material == "")
                    ext.Material = "No material";

                ext.Thickness = info.m_MaterialThickness;

                if (ext.Thickness == "")
                    ext.Thickness = "No thickness";

                ext.Title = info.m_Title;
                ext.DocumentNumber = info.m_DocNumber;
            }


            // The selector gets the same row objects, whose Selected flags are read once it
            // closes.
            var selector = new SolidEdge.SolidEdgeFileSelector(extractables, _log, _logPath);
            selector.BringToFront();
            if (selector.ShowDialog((IWin32Window)parentDialog) == DialogResult.OK)
            {
                // Both arrays come from the same filter in the same order, so sources and targets
                // pair up by index.
                errors.AddRange(_adapter.SaveAsDXF(extractables.Where(x => x.Selected).Select(x => x.SourcePath).ToArray(),
                    extractables.Where(x => x.Selected).Select(x => x.TargetPath).ToArray(), OnFileConverted2DAdapter).ToList());

                // Each selected row is returned as (DXF path, occurrence count), whatever the
                // adapter's error list holds.
                foreach (var ext in extractables)
                {
                    if (ext.Selected)
                    {
                        result.Add((ext.TargetPath, ext.Quantity));
                    }
                }
            }
            else
            {
                // Cancelling replaces errors with this one message and returns no files.
                errors = new List<string>() { "No parts selected" };
            }

            return result;
        }

        public string[] GetSupportedInputFileExtensions()
        {
            return new string[]
            {
                ".par",
                ".psm",
                ".asm"
            };
        }

        /// <summary>
        /// Appended after the source extension when target paths are built.
        /// </summary>
        public string GetSupportedTargetFileExtension()
        {
            return ".dxf";
        }

        /// <summary>
        /// Label and pattern pairs separated by '|': all three types first, then each type on its
        /// own.
        /// </summary>
        public string GetFileDialogFilter()
        {
            return "Solid Edge documents (*.par;*.psm;*.asm)"
                + "|*.par;*.psm;*.asm"
                + "|Assembly documents (*.asm)|*.asm"
                + "|Part documents (*.par)|*.par"
                + "|Sheet Metal documents (*.psm)|*.psm";
        }

        public string Name
        {
            get
            {
                return "Solid Edge Import";
            }
        }
    }
}
