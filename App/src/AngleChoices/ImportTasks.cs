/*
 * Runs import work on thread-pool tasks and reports back through caller-supplied callbacks,
 * passing callerId and callerData through unchanged. StartImportFromBase64 decodes the bytes, lets
 * the file handler parse them, then pre-assigns layer types. StartLayerImport and StartLayerUpdate
 * push edited layer settings into an existing ImportFile; StartLayerUpdate also runs
 * ImportScheduler again. Each callback runs in a continuation once the work task has finished.
 */
using App.Editing.Elements;
using App.Importing;
using App.Resources;
using Import;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace AngleChoices
{		
	internal static class ImportTasks
	{
		public static void StartLayerImport(ImportFile importFile, LayerSettings layerSettings, string callerId, string callerData, Func<ImportFile, string, string, bool> onCompleted)
		{
			Task.Factory.StartNew(delegate
			{
				// Visibility changes reach the third-party model and VisibilityUpdated;
				// assignment-only changes are just stored.
				importFile.ApplyLayerColorChanges(layerSettings.LayerColorItems);
				return importFile;
			}).ContinueWith(delegate(Task<ImportFile> task)
			{
				// Runs whether the task completed or faulted, and the callback's bool result is
				// ignored.
				onCompleted(importFile, callerId, callerData);
			});
		}

		public static void StartLayerUpdate(ImportFile importFile, LayerSettings layerSettings, string callerId, string callerData, Func<ImportFile, string, string, bool> onCompleted)
		{
            Task.Factory.StartNew(delegate
			{
                var cancelTokenSource = new CancellationTokenSource();
                CancellationToken token = cancelTokenSource.Token;
				// Assignments and visibility are copied into the file's layer settings before
				// RunImport, so the run sees them.
				importFile.AddLayerColorItems(layerSettings.LayerColorItems);
				ImportScheduler.RunImport(importFile, token);
			}).ContinueWith(delegate(Task task)
			{
				onCompleted(importFile, callerId, callerData);
			});
		}

		public static void StartImportFromBase64(string fileBase64, UserLayerManagement userLayers, string fileName, IFileHandler fileHandler, string callerId, string callerData, bool isMM, Func<ImportFile, string, string, bool> onImported, Func<string, string, Exception, bool> onError)
		{
			Task.Factory.StartNew(delegate
			{
				// This constructor leaves Controller null.
				ImportFile importFile = new ImportFile(fileName);
				importFile.IsMM = isMM;
				importFile.FileName = fileName;
				using (MemoryStream fileStream = new MemoryStream(Convert.FromBase64String(fileBase64)))
				{
					// Setting FileStream snapshots the bytes as Base64 and rewinds the stream, so
					// fileHandler.Import reads from the first byte. The snapshot survives the
					// disposal at the end of the using block.
					importFile.FileStream = fileStream;
					fileHandler.Import(importFile);
					// A lone layer is assigned Cut. Its clone carries the assignment, and
					// AddLayerColorItems copies it back onto the matching stored item.
					if (importFile.LayerSettings.LayerColorItems.Count == 1)
					{
						List<LayerColorItem> list = new List<LayerColorItem>();
						LayerColorItem layerColorItem = importFile.LayerSettings.LayerColorItems[0].Clone();
						layerColorItem.LayerAssignment = new LayerColorItem.LayerType?(LayerColorItem.LayerType.Cut);
						list.Add(layerColorItem);
						importFile.AddLayerColorItems(list);
					}
					else
					{
						List<LayerColorItem> list = new List<LayerColorItem>();
						foreach (LayerColorItem item in importFile.LayerSettings.LayerColorItems)
						{
							// Layers with no suggestion are left out of the list and keep their
							// current assignment.
							var layerType = userLayers.SuggestLayerType(item);
							if (layerType != null)
							{
								LayerColorItem layerColorItem = item.Clone();
								layerColorItem.LayerAssignment = layerType;
								list.Add(layerColorItem);
							}
						}
						importFile.AddLayerColorItems(list);
					}
				}
				return importFile;
			}).ContinueWith(delegate(Task<ImportFile> task)
			{
				if (task.Exception != null)
				{
					// The first inner exception of the task's AggregateException is wrapped under
					// a fixed message.
					onError(callerId, callerData, new Exception("Error during import", task.Exception.InnerException));
				}
				onImported(task.Result, callerId, callerData);
			});
		}
	}
}
