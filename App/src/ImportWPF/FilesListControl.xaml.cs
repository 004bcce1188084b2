/*
 * Lets the user pick CAD drawings through a file dialog, a folder dialog or drag and drop, and
 * loads each one into the ImportControllerWPF whose file list backs listBoxFiles. The file dialog
 * and drops build a Guid-keyed dictionary of path and quantity and pass it to LoadFileNames.
 * LoadFileNames first runs any registered IFileConverter over matching files, then opens each file
 * for reading and starts a background ImportWorker through LoadFile. UIContext must be set before
 * any loading, because its setter creates the controller and the posts back to the UI thread use
 * it. Temporary converter outputs accumulate until CleanUp deletes them.
 */
using Import;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using TextBlock = System.Windows.Controls.TextBlock;
using Style = System.Windows.Style;
using System.Threading;
using System.IO;
using ImportWPF.ProgressDialog;
using Color = System.Windows.Media.Color;
using Colors = System.Windows.Media.Colors;
using DragEventArgs = System.Windows.DragEventArgs;
using DataFormats = System.Windows.DataFormats;
using System.Windows.Interop;
using System.Linq.Dynamic.Core;
using App.Resources;
using App.CadControls;

namespace ImportWPF
{
    public partial class FilesListControl
    {
        /// <summary>
        /// Null until UIContext is set; each assignment of UIContext replaces it with a fresh
        /// controller, so files added through an earlier controller are no longer reached from
        /// here.
        /// </summary>
        internal ImportControllerWPF _importControllerWPF;
		/// <summary>
		/// Used to move message boxes and selection changes from timer threads back to the UI
		/// thread.
		/// </summary>
		private SynchronizationContext _uiContext;
		private List<IFileConverter> _fileConverters = new List<IFileConverter>();
        /// <summary>
        /// Paths of files that converters wrote into the temp folder, kept so CleanUp can delete
        /// them.
        /// </summary>
        private List<string> _temporaryFileConverterFiles = new List<string>();
		public FilesListControl()
        {
            InitializeComponent();
        }
		internal SynchronizationContext UIContext
		{
			get { return _uiContext; }
			set
			{
				_uiContext = value;
				
				_importControllerWPF = new ImportControllerWPF(_uiContext);
            }
		}

        /// <summary>
        /// Callers register converters by adding to this list; a non-empty list changes both the
        /// open-dialog filter and the conversion step in LoadFileNames.
        /// </summary>
        public List<IFileConverter> FileConverters
        {
            get { return _fileConverters; }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {

        }

		/// <summary>
		/// bImporterFirstOpen marks the dialog shown when the importer opens: cancelling it then
		/// closes the host window with DialogResult false.
		/// </summary>
		internal void OpenFile(bool bImporterFirstOpen = false)
		{

			var window = Window.GetWindow(this);

			Microsoft.Win32.OpenFileDialog openFileDialog = new Microsoft.Win32.OpenFileDialog();
			openFileDialog.Filter = "CAD Files (DXF/DWG)|*.dxf; *.dwg|DXF Files (*.dxf)|*.dxf|DWG Files (*.dwg)|*.dwg|All Files (*.*)|*.*";
			if (_fileConverters.Count() > 0)
			{
				// With converters present, the filter lists only what they accept: filters A|*.a
				// and B|*.b give A|*.a|B|*.b, with the separator added only before the second and
				// later entries.
				openFileDialog.Filter = "";
				for (int converterIndex = 0; converterIndex < _fileConverters.Count(); converterIndex++)
				{
					IFileConverter fileConverter = _fileConverters.ElementAt(converterIndex);
					if (converterIndex > 0)
					{
						openFileDialog.Filter += "|";
					}

					openFileDialog.Filter += fileConverter.GetFileDialogFilter();
				}
			}

			openFileDialog.Multiselect = true;
			openFileDialog.Title = "Select file(s)";
            if (openFileDialog.ShowDialog() == true)
			{
				string[] fileNames = openFileDialog.FileNames;
                Dictionary<Guid, (string filename, int quantity)> files = new Dictionary<Guid, (string filename, int quantity)>();
                foreach (string fileName in fileNames)
                {
                    // Each path gets a new Guid as its key and a quantity of one.
                    files.Add(Guid.NewGuid(), (fileName, 1));
                }

                LoadFileNames(files);
			}
            else if (bImporterFirstOpen)
            {
                window.DialogResult = false;
                window.Close();
            }

			window.Activate();

		}
		private void OpenFile_Click_1(object sender, RoutedEventArgs e)
        {
			OpenFile();
		}

		/// <summary>
		/// Deletes every converter output recorded by TryConvertFiles and forgets them; if a
		/// File.Delete throws, the exception propagates and the list is not cleared.
		/// </summary>
		internal void CleanUp()
		{
            if (_temporaryFileConverterFiles.Count() > 0)
            {
                foreach (string temporaryFileConverterFile in _temporaryFileConverterFiles)
                {
                    File.Delete(temporaryFileConverterFile);
                }

                _temporaryFileConverterFiles.Clear();
            }

        }

        private int convertingFilesCount = 0;
		/// <summary>
		/// Keys become the ImportFile IDs and quantities carry over; with converters, the
		/// dictionary is first replaced by their output, and an empty result closes the host window
		/// with DialogResult false. Files that raise IOException on open are reported together in
		/// one warning; the others go to LoadFile and, unless flagged with an error, into the
		/// controller and the new selection.
		/// </summary>
		internal void LoadFileNames(Dictionary<Guid, (string filename, int quantity)> files)
		{

			List<ImportFile> addedFiles = new List<ImportFile>();
			List<string> cantOpenFileNames = new List<string>();

			if (_fileConverters.Count() > 0)
			{
				files = TryConvertFiles(files);
                if (files.Count ==0)
                {
                    var window = Window.GetWindow(this);
                    window.DialogResult = false;
                    window.Close();
                }
            }

			foreach (Guid fileGuid in files.Keys)
			{
				string fileName = files[fileGuid].filename;
				// Only the bare file name is shown; the full path is used solely to open the
				// stream below.
				ImportFile importFile = new ImportFile(Path.GetFileName(fileName), _importControllerWPF);

				// A default unit of in marks the file as not in millimetres; any other value
				// leaves IsMM as ImportFile sets it.
				if (UserControl1.DefaultUnits == "in")
				{
					importFile.IsMM = false;
				}

				try
				{
					importFile.ID = fileGuid;
					importFile.Quantity = files[fileGuid].quantity;
					// FileShare.ReadWrite lets a drawing still open for writing in another program
					// be read; a lock that refuses even that raises IOException, caught below.
					importFile.FileStream = File.Open(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
					LoadFile(importFile);
					// LoadFile starts the import on a background worker, so this check runs before
					// that import has necessarily finished.
					if (!importFile.HasError)
					{
						_importControllerWPF.AddFile(importFile);
						addedFiles.Add(importFile);
					}
				}
				catch (IOException)
				{
					cantOpenFileNames.Add(fileName);
				}

			}

			if (cantOpenFileNames.Count > 0)
			{
				// If a.dxf and b.dwg fail, the text is a newline, a.dxf, a newline, b.dwg and a
				// newline, and the message puts one more newline in front.
				string fileNamesStr = Environment.NewLine;
				foreach (string fileName in cantOpenFileNames)
				{
					fileNamesStr += fileName + Environment.NewLine;
				}
				// Posted, so this method carries on and refreshes the list without waiting for the
				// user to close the warning.
				_uiContext.Post((nouse) =>
				{
					MessageBox.Show("The following files may be in use by another program and could not be opened:" + Environment.NewLine + fileNamesStr,
						"Could not open files", MessageBoxButton.OK, MessageBoxImage.Warning);
				}, null);
			}

			// Reassigning ItemsSource shows the controller's full set of files, not just the ones
			// added here.
			listBoxFiles.ItemsSource = _importControllerWPF.GetImportFiles();

			// The graphical elements for the import files are not yet loaded at this moment,
			// so setting the selection here has no effect. We need to perform the selection after a short delay,
			// when the graphical elements have been loaded.
			Timer addTimer = null;
			// One-shot timer, due after 10 ms with an infinite period, that disposes itself on its
			// first run; addTimer is declared beforehand so the callback can refer to it. The
			// callback runs on a pool thread, which is why it posts to the UI context.
			addTimer = new Timer((d) =>
			{
				addTimer.Dispose();

				try
				{
					_uiContext.Post((e) =>
					{
						// Replaces the current selection with exactly the files added in this
						// call.
						listBoxFiles.SelectedItems.Clear();
						foreach (ImportFile importFile in addedFiles)
						{
							listBoxFiles.SelectedItems.Add(importFile);
						}
					}, null);
				}
				catch (OperationCanceledException)
				{
				}
			}, null, 10, Timeout.Infinite);

		}

		/// <summary>
		/// Runs each converter in list order on the files whose extension it supports and swaps
		/// those entries for the converter's outputs under new Guids. It returns the same
		/// dictionary, now changed, so a later converter also sees the outputs of earlier ones. A
		/// failing converter is reported and the rest still run.
		/// </summary>
		private Dictionary<Guid, (string filename, int quantity)> TryConvertFiles(Dictionary<Guid,(string filename, int quantity)> files)
		{
			// Converters take a Windows Forms owner, so the WPF window is passed through its
			// native handle.
			FilesListControl.WpfWindowWrapper owner = new FilesListControl.WpfWindowWrapper(Window.GetWindow(this));

			// Show the wait dialog and perform the function in that dialog's thread.
			ImportWPF.ProgressDialog.ProgressDialog.Execute(
				Window.GetWindow(this), "Processing files",
				() =>
				{
					foreach (IFileConverter fileConverter in _fileConverters)
					{
						string[] extensions = fileConverter.GetSupportedInputFileExtensions();
						// Deferred query over files: it is re-evaluated on every Count and
						// ElementAt, which the removal loop below depends on. Path.GetExtension
						// keeps the dot and the letter case, so the converter's extensions must
						// match that form exactly.
						var fileGUIDsToConvert = files.Where(keyValuePair => extensions.Contains(Path.GetExtension(keyValuePair.Value.filename)));
						if (fileGUIDsToConvert.Count() == 0)
						{
							continue;
						}

						// Routes per-file progress to the dialog message; it is detached after
						// this converter whether Convert succeeded or threw.
						fileConverter.OnFileConverted += Converter_OnFileConverted;
						try { 
						List<string> errorMessages;
						IEnumerable<(string filename, int quantity)> extraFiles = fileConverter.Convert(
							fileGUIDsToConvert.Select(keyValuePair => keyValuePair.Value.filename), Path.GetTempPath(), out errorMessages, owner);

						// The query is re-run against the shrinking dictionary, so index 0 always
						// names the next match: with three matches, i goes 0, -1, 0 three times
						// and the loop stops when Count reaches zero.
						for (int i = 0; i < fileGUIDsToConvert.Count(); i++)
						{
							files.Remove(fileGUIDsToConvert.ElementAt(i).Key);
							i--;
						}
						// Replace original files (should be replaced by new ones).
						foreach ((string filename, int quantity) extraFile in extraFiles)
						{
							files.Add(Guid.NewGuid(),(extraFile.filename, extraFile.quantity));
						}

						string errorMessage = "";
						foreach (string m in errorMessages)
						{
							if (!string.IsNullOrEmpty(m))
							{
								errorMessage += m + Environment.NewLine;
							}
						}

						if (!string.IsNullOrEmpty(errorMessage))
						{
							MessageBox.Show(errorMessage, "Errors during " + fileConverter.Name, MessageBoxButton.OK, MessageBoxImage.Warning);
						}

							// Outputs are recorded for CleanUp only once Convert and the error
							// report have completed without throwing.
							_temporaryFileConverterFiles.AddRange(extraFiles.Select(valueTuple => valueTuple.filename));
						}
						catch (Exception e)
						{
							// Any exception from this converter is shown under its name, and the
							// loop continues with the next converter.
							MessageBox.Show(e.Message, fileConverter.Name);
						}
						fileConverter.OnFileConverted -= Converter_OnFileConverted;
					}
				}, App.Nesting.RotationOptions.RotateOnly);
			return files;
		}
		/// <summary>
		/// Progress callback from a converter: shows the action and the file name in the current
		/// progress dialog.
		/// </summary>
		private void Converter_OnFileConverted(string action, string fileName)
		{
			convertingFilesCount--;

			ImportWPF.ProgressDialog.ProgressDialog.Current.SetMessage(action + " " + fileName);
		}

		private void OpenFilesInFolder_Click_1(object sender, RoutedEventArgs e)
        {
			// Loads drawings from a chosen folder without converters: only top-level files ending
			// in .dxf or .dwg, in any letter case, are taken.
			System.Windows.Forms.FolderBrowserDialog openFolderDlg = new System.Windows.Forms.FolderBrowserDialog();
			openFolderDlg.ShowNewFolderButton = false;
			if (openFolderDlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				string[] files = Directory.EnumerateFiles(openFolderDlg.SelectedPath).ToArray();
				List<ImportFile> added = new List<ImportFile>();
				for (int i = 0; i < files.Length; i++)
				{
					string file = files[i];
					if (file.ToLower().EndsWith(".dxf") || file.ToLower().EndsWith(".dwg"))
					{
						ImportFile importFile = new ImportFile(Path.GetFileName(file), _importControllerWPF);
						if (UserControl1.DefaultUnits == "in")
						{
							importFile.IsMM = false;
						}

						// As in LoadFileNames, a drawing open for writing elsewhere can still be
						// read, and one that cannot be opened is skipped.
						try
						{
							importFile.FileStream = File.Open(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
						}
						catch (IOException)
						{
							continue;
						}
                        LoadFile(importFile);

                        if (!importFile.HasError)
                        {
                            _importControllerWPF.AddFile(importFile);
                            added.Add(importFile);
                        }
                    }
				}

				listBoxFiles.ItemsSource = _importControllerWPF.GetImportFiles();

				// The graphical elements for the import files are not yet loaded at this moment,
				// so setting the selection here has no effect. We need to perform the selection after a short delay,
				// when the graphical elements have been loaded.
				Timer addTimer = null;
				// Unlike LoadFileNames, this selects every file in the list, not only the ones
				// just added.
				addTimer = new Timer((d) =>
				{
					addTimer.Dispose();

					try
					{
						_uiContext.Post((state) =>
						{
							SelectAll_Click_1(null, null);
						}, null);
					}
					catch (System.OperationCanceledException)
					{
					}
				}, null, 10, Timeout.Infinite);
			}
		}

		/// <summary>
		/// Picks a handler from the file type, applies the import settings and starts an
		/// ImportWorker; it returns once the worker has started, and OnFinishedConversion runs when
		/// the worker completes. A missing stream or an unknown type shows a message and starts
		/// nothing.
		/// </summary>
		private void LoadFile(ImportFile importFile)
        {
            if (importFile.FileStream == null)
            {
                MessageBox.Show("FileStream is null");
                return;
            }

            IFileHandler fileHandler = null;
            if (importFile.FileType == ImportFile.FileFormat.Dxf || importFile.FileType == ImportFile.FileFormat.Dwg)
            {
                fileHandler = new AutoCadFileHandler();
            }

            if (fileHandler == null)
            {
                MessageBox.Show("Can't load file of unknown type");
                return;
            }

			// Naming by file name is applied only when that setting is on; otherwise PartNameType
			// keeps its ImportFile value.
			if (Settings.Import.ModernImporterDefaultNamingByFileName)
			{
				importFile.PartNameType = ImportFile.PartNameOption.NameOnly;
			}
			importFile.ImportBlockSeparately = Settings.Import.ImportBlocksSeparately;

			ImportWorker importWorker = new ImportWorker(importFile, fileHandler, SetProgress);
            importWorker.RunWorkerCompleted += OnFinishedConversion;
            importWorker.RunWorkerAsync();
		}
        void SetProgress(object sender, WW.Cad.Base.ProgressEventArgs e)
        {

        }

        /// <summary>
        /// Completion may arrive off the UI thread, so the update is posted. IsValid is set before
        /// the error and cancel checks, so it is set for every completed run.
        /// </summary>
        void OnFinishedConversion(object sender, RunWorkerCompletedEventArgs e)
		{
			_uiContext.Post((state) =>
			{ 
			((ImportWorker)(sender)).ImportFile.IsValid = true;
			if (e.Error != null)
			{
				return;
			}

			if (e.Cancelled)
			{
				return;
			}
			}, null);

		}

		private void DeleteSelected_Click_1(object sender, RoutedEventArgs e)
        {

			// The selection is copied first because setting SelectedIndex to -1 empties
			// SelectedItems.
			List<ImportFile> filesToDelete = new List<ImportFile>();
			foreach (ImportFile importFile in listBoxFiles.SelectedItems)
			{
				filesToDelete.Add(importFile);
			}

			listBoxFiles.SelectedIndex = -1;

			foreach (ImportFile importFile in filesToDelete)
			{
				_importControllerWPF.RemoveFile(importFile);
			}

		}

		private void SelectAll_Click_1(object sender, RoutedEventArgs e)
        {
			listBoxFiles.SelectAll();
		}
        /// <summary>
        /// Each dropped path becomes an entry with a new Guid and a quantity of one and goes
        /// through LoadFileNames, converters included; drops without file data are ignored.
        /// </summary>
        void listBoxFiles_Drop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                string[] files = (string[])e.Data.GetData(DataFormats.FileDrop);
                Dictionary<Guid, (string filename, int quantity)> d = new Dictionary<Guid, (string filename, int quantity)>();
                foreach (string file in files)
                {
                    d.Add(Guid.NewGuid(),(file, 1));
                }
                LoadFileNames(d);
            }
        }

        /// <summary>
        /// Exposes a WPF window's native handle as a Windows Forms owner. The handle is read once,
        /// at construction, and WindowInteropHelper gives zero if the window has no handle yet.
        /// </summary>
        internal sealed class WpfWindowWrapper : System.Windows.Forms.IWin32Window
        {
            public WpfWindowWrapper(System.Windows.Window window)
            {
                var helper = new WindowInteropHelper(window);
                this.Handle = helper.Handle;
            }

            public IntPtr Handle { get; private set; }
        }
    }
}
