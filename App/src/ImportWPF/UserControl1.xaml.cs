using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using App.CadControls;
using App.Editing.Elements;
using Import;
using UnitsHelper;

namespace ImportWPF
{
	/// <summary>
	/// The importer page: the file list with the layer assignments of the selected files, the drawing of
	/// the selected file and the parts found in it, and the Import and Cancel buttons.
	/// </summary>
	public partial class UserControl1 : UserControl
	{
		private bool autoSubmit;
		private ImportFile shownFile;

		public event OnSubmitClicked SubmitClicked;

		public event OnCancelClicked CancelClicked;

		public UserControl1()
		{
			this.InitializeComponent();
			this.filesListControl.UIContext = new DispatcherSynchronizationContext(this.Dispatcher);
			this.filesListControl._importControllerWPF.GetImportFiles().CollectionChanged += this.ImportFiles_CollectionChanged;
			this.filesListControl.listBoxFiles.SelectionChanged += this.ListBoxFiles_SelectionChanged;
			this.autoCadControl.cadViewModel.TransformChanged += this.CadViewModel_TransformChanged;
			this.garnonoCadControl.Zoomed += this.autoCadControl.ProcessExternalMouseWheel;
			this.garnonoCadControl.RightMouseDown += this.autoCadControl.ProcessExternalRightButtonDown;
			this.garnonoCadControl.RightMouseUp += this.autoCadControl.ProcessExternalRightButtonUp;
			this.garnonoCadControl.MouseMove += this.autoCadControl.ProcessExternalMouseMove;
			if (File.Exists(UserControl1.LayerSettingsPath))
			{
				using (FileStream stream = File.OpenRead(UserControl1.LayerSettingsPath))
				{
					this.filesListControl._importControllerWPF.LoadLayerSettings(stream);
				}
			}
		}

		/// <summary>
		/// The units new files are read in: "in" or "mm", from the import settings.
		/// </summary>
		public static string DefaultUnits
		{
			get { return Settings.Import.Units == UnitSystem.UnitType.INCHES ? "in" : "mm"; }
		}

		// The layer assignments learnt from earlier imports.
		private static string LayerSettingsPath
		{
			get { return Path.Combine(GlobalDefinitions.Definitions.AppDataStore, "UserLayerSettings.xml"); }
		}

		public List<IFileConverter> FileConverters
		{
			get { return this.filesListControl.FileConverters; }
		}

		/// <summary>
		/// Loads the given files, or asks for files when there are none. With autoSubmit the page submits
		/// itself once every file has been imported.
		/// </summary>
		public void SetCSVFilePaths(Dictionary<Guid, (string, int)> filePaths, bool autoSubmit)
		{
			this.autoSubmit = autoSubmit;
			if (filePaths.Count == 0)
			{
				this.filesListControl.OpenFile(true);
			}
			else
			{
				this.filesListControl.LoadFileNames(filePaths);
			}
		}

		public void CleanUp()
		{
			this.filesListControl.CleanUp();
		}

		/// <summary>
		/// The parts of every imported file with the file's identity: one entry per part, or one entry with
		/// all parts of a file that is grouped as drawn.
		/// </summary>
		public List<Tuple<List<Part2>, Guid>> GetPartAndFileIdentities()
		{
			List<Tuple<List<Part2>, Guid>> result = new List<Tuple<List<Part2>, Guid>>();
			foreach (ImportFile file in this.filesListControl._importControllerWPF.GetImportFiles())
			{
				if (file.PartsModel == null || file.PartsModel.Parts.Count == 0)
				{
					continue;
				}
				if (file.GroupAsDrawn)
				{
					result.Add(Tuple.Create(file.PartsModel.Parts, file.ID));
				}
				else
				{
					foreach (Part2 part in file.PartsModel.Parts)
					{
						result.Add(Tuple.Create(new List<Part2> { part }, file.ID));
					}
				}
			}
			return result;
		}

		private void ImportFiles_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			if (e.NewItems != null)
			{
				foreach (INotifyPropertyChanged file in e.NewItems)
				{
					file.PropertyChanged += this.ImportFile_PropertyChanged;
				}
			}
		}

		// Raised on the UI thread (ImportFile posts its notices there).
		private void ImportFile_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			ImportFile file = (ImportFile)sender;
			if (e.PropertyName == "PartsModel" && file.IsSelected)
			{
				if (file == this.shownFile)
				{
					this.garnonoCadControl.ImportFile = file;
					this.garnonoCadControl.Render();
				}
				else
				{
					this.ShowSelectedFiles();
				}
			}
			if (e.PropertyName == "IsValid" && this.autoSubmit)
			{
				ICollection<ImportFile> files = this.filesListControl._importControllerWPF.GetImportFiles();
				if (files.Count > 0 && files.All(f => f.IsValid))
				{
					this.autoSubmit = false;
					this.Submit_Click(this, null);
				}
			}
		}

		private void ListBoxFiles_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			foreach (ImportFile file in e.RemovedItems)
			{
				file.IsSelected = false;
			}
			foreach (ImportFile file in e.AddedItems)
			{
				file.IsSelected = true;
			}
			this.ShowSelectedFiles();
		}

		// The merged layers of the selected files; the drawing and the parts of the first of them.
		private void ShowSelectedFiles()
		{
			LayerSettings settings = this.filesListControl._importControllerWPF.GetSelectedSettings();
			this.layerControl.DataContext = settings;
			this.layerControl.layersListBox.ItemsSource = settings.LayerColorItems;
			ImportFile file = this.filesListControl.listBoxFiles.SelectedItem as ImportFile;
			AutoCadModel model = file != null ? file.ThirdPartyModel as AutoCadModel : null;
			// A file still loading is shown when its parts arrive.
			this.shownFile = model != null && model.DxfModel != null ? file : null;
			if (this.shownFile != null)
			{
				this.autoCadControl.Model = model;
				this.garnonoCadControl.ImportFile = file;
				this.garnonoCadControl.Render();
			}
		}

		// The parts are shown in the same view as the drawing.
		private void CadViewModel_TransformChanged(object sender, EventArgs e)
		{
			WW.Math.Matrix4D m = this.autoCadControl.cadViewModel.CompleteTransform;
			this.garnonoCadControl.Matrix = new MatrixTransform(m.M00, m.M10, m.M01, m.M11, m.M03, m.M13);
		}

		private void Submit_Click(object sender, RoutedEventArgs e)
		{
			using (FileStream stream = File.Create(UserControl1.LayerSettingsPath))
			{
				this.filesListControl._importControllerWPF.SaveLayerSettings(stream);
			}
			if (this.SubmitClicked != null)
			{
				this.SubmitClicked();
			}
		}

		private void Cancel_Click(object sender, RoutedEventArgs e)
		{
			if (this.CancelClicked != null)
			{
				this.CancelClicked();
			}
		}

		public delegate void OnSubmitClicked();

		public delegate void OnCancelClicked();
	}
}
