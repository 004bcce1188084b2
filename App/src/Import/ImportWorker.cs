using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using App.Importing;
using App.Resources;
using WW.Cad.Base;

namespace Import
{
	/// <summary>
	/// Loads one file in the background: the handler reads the drawing and its layer items, each layer
	/// gets its first assignment (the only layer is cut; otherwise what the user's earlier imports
	/// suggest), and the parts are built from it.
	/// </summary>
	internal sealed class ImportWorker : BackgroundWorker
	{
		private readonly IFileHandler fileHandler;
		private readonly EventHandler<ProgressEventArgs> progress;

		public ImportFile ImportFile { get; private set; }

		public ImportWorker(ImportFile importFile, IFileHandler fileHandler, EventHandler<ProgressEventArgs> progress)
		{
			this.ImportFile = importFile;
			this.fileHandler = fileHandler;
			this.progress = progress;
		}

		protected override void OnDoWork(DoWorkEventArgs e)
		{
			this.fileHandler.Import(this.ImportFile);
			this.progress(this, new ProgressEventArgs(0.5, this.ImportFile.FileName));
			List<LayerColorItem> items = this.ImportFile.LayerSettings.LayerColorItems;
			List<LayerColorItem> assigned = new List<LayerColorItem>();
			foreach (LayerColorItem item in items)
			{
				LayerColorItem.LayerType? layerType = items.Count == 1 ? LayerColorItem.LayerType.Cut : this.ImportFile.Controller.UserLayers.SuggestLayerType(item);
				if (layerType != null)
				{
					LayerColorItem copy = item.Clone();
					copy.LayerAssignment = layerType;
					assigned.Add(copy);
				}
			}
			this.ImportFile.AddLayerColorItems(assigned);
			ImportScheduler.RunImport(this.ImportFile, CancellationToken.None);
			this.progress(this, new ProgressEventArgs(1.0, this.ImportFile.FileName));
			base.OnDoWork(e);
		}
	}
}
