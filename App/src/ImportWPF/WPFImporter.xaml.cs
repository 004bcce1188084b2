/*
 * A WPF dialog that hosts an importer control and reports whether the user submitted or cancelled.
 * The constructor stores file paths, an auto-submit flag and optional converters. On load, the
 * window wires the control's submit and cancel events and passes these values to it. Either event
 * cleans up the control, sets DialogResult to true or false, and closes the window. Callers read
 * the parsed parts through GetPartAndFileIdentities.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Interop;
using NS_APP_DATA = App.CadControls;
using Import;

namespace ImportWPF
{
    public sealed partial class WPFImporter : Window, IWin32Window
    {
        /// <summary>
        /// Starts as an empty dictionary, so SetCSVFilePaths still gets a non-null map when the
        /// constructor receives null.
        /// </summary>
        private Dictionary<Guid, (string, int)> _filePaths = new Dictionary<Guid, (string, int)>();

        /// <summary>
        /// Guards the check-and-set of DialogResult, so only the first of submit or cancel sets it
        /// and closes the window.
        /// </summary>
        Mutex mut = new Mutex();

        bool _bAutoSubmit;

        IFileConverter[] _fileConverters;

        public IntPtr Handle
        {
            get
            {
                // Returns the handle of the owner window, not of this window.
                return new WindowInteropHelper(this).Owner;
            }
        }

        public WPFImporter(
            Dictionary<Guid, (string, int)> filePaths = null,
            bool bAutoSubmit = false,
            IFileConverter[] fileConverters = null)
        {           
            InitializeComponent();

            if(filePaths != null)
            {
                _filePaths = filePaths;
            }

            _bAutoSubmit = bAutoSubmit;

            _fileConverters = fileConverters;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            importerControl.SubmitClicked += new UserControl1.OnSubmitClicked(importerControl_SubmitClicked);
            importerControl.CancelClicked += new UserControl1.OnCancelClicked(importerControl_CancelClicked);

            if (_fileConverters != null)
                importerControl.FileConverters.AddRange(_fileConverters);

            // Converters are added before SetCSVFilePaths is called, which also receives the
            // auto-submit flag.
            importerControl.SetCSVFilePaths(_filePaths, _bAutoSubmit);
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Cleanup also runs here, so a window closed by other means, such as the title bar, is
            // cleaned up too.
            importerControl.CleanUp();
        }

        // SubmitClicked
        private void importerControl_SubmitClicked()
        {
            importerControl.CleanUp();
            mut.WaitOne();
            // Skips setting the result and closing when a result has already been set.
            if (!DialogResult.HasValue)
            {
                DialogResult = true;
                Close();
            }
            mut.ReleaseMutex();
        }

        // CancelClicked
        private void importerControl_CancelClicked()
        {
          
            // Choosing Cancel in the confirmation box keeps the importer open; OK goes on to close
            // it with a false result.
            if (MessageBox.Show("Are you sure?", "Cancel and Exit Importer", MessageBoxButton.OKCancel) == MessageBoxResult.Cancel)
                return;
            importerControl.CleanUp();
            mut.WaitOne();
            if (!DialogResult.HasValue)
            {
                DialogResult = false;
                Close();
            }
            mut.ReleaseMutex();


        }

        public List<Tuple<List<NS_APP_DATA.Part2>, Guid>> GetPartAndFileIdentities()
        {
            return importerControl.GetPartAndFileIdentities();
        }
    }
}
