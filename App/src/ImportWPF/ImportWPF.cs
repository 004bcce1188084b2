/*
 * Keeps the list of loaded ImportFile objects and listens to each file's settings-updated event,
 * passing a file to the import scheduler whenever it reports itself invalid. Static helpers merge
 * the layer-colour settings of several files and report the unit and scale they share, and layer
 * assignments can be saved to or loaded from a stream through UserLayers. The base constructor
 * only records the UI SynchronizationContext and leaves ImportFiles unassigned, so a derived type
 * such as ImportControllerWPF must supply the list before files are added or removed. The WPF
 * subclass uses an ObservableCollection so that views bound to it see additions and removals.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;

namespace ImportWPF
{
    public sealed class ImportControllerWPF : Import.ImportController
    {
        // Methods
        public ObservableCollection<Import.ImportFile> GetImportFiles()
        {
            // The cast succeeds because the constructor below assigns an ObservableCollection;
            // another list type would make this return null.
            return this.ImportFiles as ObservableCollection<Import.ImportFile>;
        }
        // Constructors
        internal ImportControllerWPF(SynchronizationContext uiContext) : base(uiContext)
        {
            this.ImportFiles = new ObservableCollection<Import.ImportFile>();
        }
    }
}




namespace Import
{
    // Summary:
    //     Methods for managing a set of import files that have been loaded.
    public class ImportController
    {
        // Fields
        protected IList<ImportFile> ImportFiles;
        public UserLayerManagement UserLayers = new UserLayerManagement();
        /// <summary>
        /// Static, so every controller shares it and each new controller overwrites it.
        /// </summary>
        public static SynchronizationContext UiContext;
        // Constructors
        public ImportController(SynchronizationContext uiContext)
        {
            ImportController.UiContext = uiContext;
        }
        // Methods
        public void AddFile(ImportFile importFile)
        {
            // Duplicate adds are ignored, which also keeps the handler from being attached twice.
            if (this.ImportFiles.Contains(importFile))
            {
                return;
            }
            this.ImportFiles.Add(importFile);
            importFile.SettingsUpdated += new ImportFile.SettingsUpdatedCallback(this.OnSettingsUpdated);
        }

        public void RemoveFile(ImportFile importFile)
        {
            if (!this.ImportFiles.Contains(importFile))
            {
                return;
            }
            this.ImportFiles.Remove(importFile);
            // A new delegate instance still unsubscribes, because delegates compare equal when
            // their target and method match.
            importFile.SettingsUpdated -= new ImportFile.SettingsUpdatedCallback(this.OnSettingsUpdated);
        }

        /// <summary>
        /// Only files that report themselves invalid are scheduled; valid ones are left alone.
        /// </summary>
        private void OnSettingsUpdated(ImportFile importFile)
        {
            if (!importFile.IsValid)
            {
                App.Importing.ImportScheduler.Schedule(importFile);
            }
        }

        public App.Editing.Elements.LayerSettings GetSelectedSettings()
        {
            // Only the selected files take part in the merge.
            return ImportController.MergeLayerSettings(Enumerable.ToList<ImportFile>(Enumerable.Where<ImportFile>(this.ImportFiles, (ImportFile file) => file.IsSelected)));
        }

        /// <summary>
        /// Items from all files are matched with MatchesLayer, and the first occurrence of each
        /// layer is cloned into the result. When a later match has a different LayerAssignment, the
        /// merged assignment becomes null to show the files disagree: if file A maps a layer to 1
        /// and file B maps it to 2, the merged item holds null. Null files are skipped, and a file
        /// is listed in RelatedImportFiles only if it has at least one item.
        /// </summary>
        public static App.Editing.Elements.LayerSettings MergeLayerSettings(List<ImportFile> files)
        {
            List<LayerColorItem> list = new List<LayerColorItem>();
            App.Editing.Elements.LayerSettings settings = new App.Editing.Elements.LayerSettings();
            foreach (ImportFile file in files)
            {
                if (file != null)
                {
                    using (List<LayerColorItem>.Enumerator itemEnumerator = file.LayerSettings.LayerColorItems.GetEnumerator())
                    {
                        LayerColorItem item;
                        LayerColorItem existing;
                        while (itemEnumerator.MoveNext())
                        {
                            item = itemEnumerator.Current;
                            bool found = false;
                            using (List<LayerColorItem>.Enumerator existingEnumerator = list.GetEnumerator())
                            {
                                while (existingEnumerator.MoveNext())
                                {
                                    existing = existingEnumerator.Current;
                                    if (item.MatchesLayer(existing))
                                    {
                                        if (item.LayerAssignment != existing.LayerAssignment)
                                        {
                                            existing.LayerAssignment = null;
                                        }
                                        found = true;
                                        break;
                                    }
                                }
                            }
                            if (!found)
                            {
                                list.Add(item.Clone());
                            }
                            if (!settings.RelatedImportFiles.Contains(file))
                            {
                                settings.RelatedImportFiles.Add(file);
                            }
                        }
                    }
                }
            }
            // Sorting by layer then colour gives the merged settings a fixed order, whatever order
            // the files were in.
            list.Sort(new Comparison<LayerColorItem>(LayerColorItem.CompareByLayerThenColor));
            foreach (LayerColorItem mergedItem in list)
            {
                settings.AddLayerColorItem(mergedItem);
            }

            return settings;
        }

        /// <summary>
        /// IsMillimetres takes the unit of the first non-null file and becomes null, ending the
        /// scan, at the first file that differs: for mm, mm, inch the result is null.
        /// </summary>
        public static AngleSelection.UnitOptions GetCommonMeasure(List<ImportFile> files)
        {
            AngleSelection.UnitOptions options = new AngleSelection.UnitOptions();
            bool first = true;
            using (List<ImportFile>.Enumerator enumerator = files.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    ImportFile current = enumerator.Current;
                    if (current != null)
                    {
                        if (first)
                        {
                            options.IsMillimetres = new bool?(current.IsMM);
                            first = false;
                        }
                        else
                        {
                            bool? is_MM = options.IsMillimetres;
                            bool isMM = current.IsMM;
                            if (!(is_MM.GetValueOrDefault() == isMM & is_MM.HasValue))
                            {
                                options.IsMillimetres = null;
                                break;
                            }
                        }
                    }
                }
            }
            return options;
        }

        /// <summary>
        /// Returns "ratio1:ratio2", such as "1:50", when every non-null file has exactly equal
        /// ratios, and an empty string on the first mismatch; an empty or all-null list gives
        /// "1:1". Numbers are formatted with the current culture.
        /// </summary>
        public static string GetCommonScale(List<ImportFile> files)
        {
            double ratio1 = 1.0;
            double ratio2 = 1.0;
            bool first = true;
            using (List<ImportFile>.Enumerator enumerator = files.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    ImportFile current = enumerator.Current;
                    if (current != null)
                    {
                        if (first)
                        {
                            ratio1 = current.ScaleRatio1;
                            ratio2 = current.ScaleRatio2;
                            first = false;
                        }
                        else
                        {
                            if (ratio1 != current.ScaleRatio1)
                            {
                                return "";
                            }
                            if (ratio2 != current.ScaleRatio2)
                            {
                                return "";
                            }
                        }
                    }
                }
            }
            return ratio1.ToString() + ":" + ratio2.ToString();
        }

        /// <summary>
        /// Before saving, every assignment from the settings each file was imported with is
        /// recorded into UserLayers; files without a PartsModel or without those settings are
        /// skipped.
        /// </summary>
        public void SaveLayerSettings(Stream stream)
        {
            foreach (ImportFile file in this.ImportFiles)
            {
                if (file.PartsModel != null && file.PartsModel.SettingsUsedToImport != null)
                {
                    foreach (LayerColorItem item in file.PartsModel.SettingsUsedToImport.LayerColorItems)
                    {
                        this.UserLayers.RecordAssignment(item);
                    }
                }
            }
            this.UserLayers.Save(stream);
        }

        public void LoadLayerSettings(Stream stream)
        {
            // Any exception from Load is swallowed, so a missing or unreadable stream leaves
            // UserLayers in whatever state Load reached.
            try
            {
                this.UserLayers.Load(stream);
            }
            catch
            {
            }
        }

    }
}
