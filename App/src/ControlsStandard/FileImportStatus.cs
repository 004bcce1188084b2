/*
 * Tracks one file's import state and imports the file again when layer or color choices change.
 * SetItemState and SetColorState update an existing key only when the state differs, then set the
 * status to Dirty. SetStatus copies each status onto the list item's icon and, on Dirty, calls
 * Reimport at once. Reimport imports the file with per-layer options and ends with a second
 * SetStatus call to Loaded or Failed, which ends the cycle because neither is Dirty.
 */
using System.Windows.Forms;

namespace ControlsStandard
{
    internal sealed class FileImportStatus
    {
        /// <summary>
        /// Null until the first Reimport, and after that the result for fileName.
        /// </summary>
        private ImportExport.Importer.ImportResult importResult = null;

        private ListViewItem listViewItem;

        /// <summary>
        /// The enum's numeric value doubles as the icon index, so Loaded shows icon 1, Failed icon
        /// 3 and Dirty icon 4. The icon is updated only when a list item is attached.
        /// </summary>
        internal void SetStatus(FileImportStatus.ImportStatus newStatus)
        {
            status = newStatus;
            if (listViewItem != null)
            {
                listViewItem.ImageIndex = (int)status;
            }
            if (status == FileImportStatus.ImportStatus.Dirty)
            {
                Reimport();
            }
        }

        /// <summary>
        /// Layer states map to import options: Default becomes Normal, Selected stays Selected, and
        /// Excluded falls through to None.
        /// </summary>
        private void Reimport()
        {
            System.Collections.Generic.Dictionary<string, Comparers.ImportOption> dictionary = new System.Collections.Generic.Dictionary<string, Comparers.ImportOption>();
            foreach (string current in this.layerStates.Keys)
            {
                Comparers.ImportOption value = Comparers.ImportOption.None;
                if (this.layerStates[current] == FileImportStatus.ItemState.Default)
                {
                    value = Comparers.ImportOption.Normal;
                }
                else if (this.layerStates[current] == FileImportStatus.ItemState.Selected)
                {
                    value = Comparers.ImportOption.Selected;
                }
                dictionary.Add(current, value);
            }
            System.Collections.Generic.List<ImportExport.Importer.ImportResult> list = ImportExport.Importer.ImportFiles(new System.Collections.Generic.List<string>
					{
						this.fileName
					}, dictionary, true, false, false, false, null, null);
            // Only one file name is passed in, so the first result belongs to this file.
            this.importResult = list[0];
            if (!this.importResult.IsValid)
            {
                this.SetStatus(FileImportStatus.ImportStatus.Failed);
                return;
            }
            this.SetStatus(FileImportStatus.ImportStatus.Loaded);
        }

        /// <summary>
        /// Names not already in layerStates are ignored, and setting the same state again does
        /// nothing, so no import runs in either case.
        /// </summary>
        internal void SetItemState(string layerName, FileImportStatus.ItemState state)
        {
            bool flag = false;
            if (this.layerStates.ContainsKey(layerName) && this.layerStates[layerName] != state)
            {
                this.layerStates[layerName] = state;
                flag = true;
            }
            if (flag)
            {
                this.SetStatus(FileImportStatus.ImportStatus.Dirty);
            }
        }

        internal void SetColorState(System.Windows.Media.Color color, FileImportStatus.ItemState state)
        {
            bool flag = false;
            if (this.colorStates.ContainsKey(color) && this.colorStates[color] != state)
            {
                this.colorStates[color] = state;
                flag = true;
            }
            if (flag)
            {
                this.SetStatus(FileImportStatus.ImportStatus.Dirty);
            }
        }

        /// <summary>
        /// Starts as Dirty, but no import happens until SetStatus is called.
        /// </summary>
        private FileImportStatus.ImportStatus status = FileImportStatus.ImportStatus.Dirty;

        private string fileName = "";

        private AtlasManaged.CadScene cadScene = new AtlasManaged.CadScene();

        private bool isValid = true;

        private System.Collections.Generic.Dictionary<string, FileImportStatus.ItemState> layerStates = new System.Collections.Generic.Dictionary<string, FileImportStatus.ItemState>();

        private System.Collections.Generic.Dictionary<System.Windows.Media.Color, FileImportStatus.ItemState> colorStates = new System.Collections.Generic.Dictionary<System.Windows.Media.Color, FileImportStatus.ItemState>();

        private Comparers.ImportFlags importFlags = new Comparers.ImportFlags();

        private System.Collections.Generic.List<string> messages = new System.Collections.Generic.List<string>();

        /// <summary>
        /// The declaration order fixes the values used as icon indexes, so reordering these changes
        /// which icon each status shows.
        /// </summary>
        internal enum ImportStatus
        {
            None,
            Loaded,
            Processing,
            Failed,
            Dirty
        }
        internal enum ItemState
        {
            Default,
            Selected,
            Excluded
        }
    }
}
