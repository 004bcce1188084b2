/*
 * Runs the backstage (file menu) and preferences side of the ribbon nesting form. Option toggles
 * write straight into the shared Settings and GlobalStatic state. Selecting a backstage item first
 * validates the import log path, then dispatches to new, open, save or save-as, and each of these
 * updates the GlobalStatic.FileDetails flags, the window title and the most-recent-files list.
 * Loading clamps stored spacings and pushes currentProblem into the browsers and results, while
 * saving copies the Settings spacings back into currentProblem before writing. isRestoringWindow
 * links the item-selected and item-changing handlers, so a rejected log path keeps the user on the
 * current page. License deactivation, help, external pages and nesting XML hosting are handled
 * here too.
 */
namespace ControlsEnhanced
{
    using AtlasManaged;
    using GlobalStatic;
    using App.PartExport;
    using App.Geometry.References;
    using AngleDialogs;
    using CnsPartRotation;
    using App.Resources;
    using LorlaNia;
    using SE2DNestingAdapter;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Drawing;
    using System.Globalization;
    using System.Net.NetworkInformation;
    using System.IO;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Threading;
    using System.Windows.Forms;
    using Telerik.WinControls;
    using Telerik.WinControls.Enumerations;
    using Telerik.WinControls.UI;
    using UnitsHelper;

    public sealed partial class RibbonNestControl : RadRibbonForm, INestingHost
    {
        /// <summary>
        /// Rewrites every spacing box from the millimetre values held in Settings after the unit
        /// system changes, so the numbers shown follow the current units. The browsers and results
        /// are refreshed first so their bound values re-render the same way. Invariant culture
        /// keeps a dot as the decimal separator whatever the machine locale is.
        /// </summary>
        private void RefreshSpacingDisplays(UnitsHelper.UnitSystem.UnitType oldUnits, UnitsHelper.UnitSystem.UnitType newUnits, UnitsHelper.UnitConverter converter)
        {
            shapeBrowser1.RefreshBindings();
            sheetBrowser1.RefreshBindings();
            layout1.ResultsBrowser.RefreshResults();
            this.minSpacingBox.Text = UnitSystem.MMValToUnitVal(Settings.NestSettings.MinSpacing).ToString(CultureInfo.InvariantCulture);
            this.radMaskedEditBoxSpacingTop.Text = UnitSystem.MMValToUnitVal(Settings.NestSettings.SheetSpacing).ToString(CultureInfo.InvariantCulture);
            this.radMaskedEditBoxElementLeftEdgeSpacing.Text = UnitSystem.MMValToUnitVal(Settings.NestSettings.ExtendedSheetSpacingLeft).ToString(CultureInfo.InvariantCulture);
            this.radMaskedEditBoxElementRightEdgeSpacing.Text = UnitSystem.MMValToUnitVal(Settings.NestSettings.ExtendedSheetSpacingRight).ToString(CultureInfo.InvariantCulture);
            this.radMaskedEditBoxElementTopEdgeSpacing.Text = UnitSystem.MMValToUnitVal(Settings.NestSettings.ExtendedSheetSpacingTop).ToString(CultureInfo.InvariantCulture);
            this.radMaskedEditBoxElementBottomEdgeSpacing.Text = UnitSystem.MMValToUnitVal(Settings.NestSettings.ExtendedSheetSpacingBottom).ToString(CultureInfo.InvariantCulture);
        }

        private void radRadioButtonModernImporter_ToggleStateChanged(object sender, StateChangedEventArgs e)
        {
            // Stores the legacy button's state rather than the sender's, so LegacyImporter is true
            // exactly when the legacy option is checked, whichever button of the pair raised the
            // event.
            Settings.Import.LegacyImporter = this.radRadioButtonLegacyImporter.IsChecked;
        }

        private void radRadioButtonMoveWork_ToggleStateChanged(object sender, StateChangedEventArgs e)
        {
            // Settings holds the value, and it is copied to both the layout view and the detailed
            // part preview so the two views always behave alike.
            Settings.CadView.MoveWork = this.radRadioButtonMoveWork.IsChecked;
            this.layout1.MoveWork = Settings.CadView.MoveWork;
            this.detailedPartPreview1.MoveWork = Settings.CadView.MoveWork;
        }

        private void radRadioButtonMM_ToggleStateChanged(object sender, StateChangedEventArgs e)
        {
            // IsChangingUnits is raised for the whole switch so other code can tell that a unit
            // change is in progress, and it is lowered again at the end.
            GlobalStatic.State.IsChangingUnits = true;
            // An unchecked MM button means imperial. Import units follow the display units, and
            // the large and small area-unit labels switch between the metric and imperial names.
            if (this.radRadioButtonMM.IsChecked)
            {
                UnitsHelper.UnitSystem.CurrentUnits = UnitsHelper.UnitSystem.UnitType.Metric;
                Settings.Import.Units = UnitsHelper.UnitSystem.UnitType.Metric;
                this.radRadioButtonAreaUnitsLarge.Text = "米";
                this.radRadioButtonAreaUnitsSmall.Text = "毫米";
            }
            else
            {
                UnitsHelper.UnitSystem.CurrentUnits = UnitsHelper.UnitSystem.UnitType.Imperial;
                Settings.Import.Units = UnitsHelper.UnitSystem.UnitType.Imperial;
                this.radRadioButtonAreaUnitsLarge.Text = "英尺";
                this.radRadioButtonAreaUnitsSmall.Text = "英寸";
            }
            GlobalStatic.State.IsChangingUnits = false;
        }
        

        private void radRadioButtonAreaUnitsSmall_ToggleStateChanged(object sender, StateChangedEventArgs e)
        {
            GlobalStatic.State.IsChangingUnits = true;
            // Large area units are used whenever the small option is not checked.
            UnitsHelper.UnitSystem.UseLargeAreaUnits = !this.radRadioButtonAreaUnitsSmall.IsChecked;
            GlobalStatic.State.IsChangingUnits = false;
        }

        private void radCheckBoxLowCPUPriority_ToggleStateChanged(object sender, StateChangedEventArgs e)
        {
            // The preference is stored first and then applied to the running process at once, with
            // no restart needed. BelowNormal lets other processes get CPU time ahead of a running
            // nest.
            Settings.PerformanceSettings.LowCPUPriority = this.radCheckBoxLowCPUPriority.Checked;
            if (this.radCheckBoxLowCPUPriority.Checked)
            {
                Process.GetCurrentProcess().PriorityClass = ProcessPriorityClass.BelowNormal;
            }
            else
            {
                Process.GetCurrentProcess().PriorityClass = ProcessPriorityClass.Normal;
            }
        }

        private void radCheckBoxExtendedSheetSpacing_Click(object sender, EventArgs e)
        {
            // Only tells the user that a restart is needed. The value itself is stored by the
            // ToggleStateChanged handler below.
            System.Windows.Forms.MessageBox.Show("Restart the application in order for this change to take effect", "Restart required", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        private void radCheckBoxExtendedSheetSpacing_ToggleStateChanged(object sender, StateChangedEventArgs e)
        {
            Settings.NestSettings.EnableExtendedSheetSpacing = this.radCheckBoxExtendedSheetSpacing.Checked;
        }
        private void radCheckBoxSELogImport_ToggleStateChanged(object sender, StateChangedEventArgs e)
        {
            // The log path box is editable only while logging is on. Turning logging off also
            // clears any pink error highlight left by OnBackstageItemSelected.
            Settings.SolidEdgeSettings.LogImportProcess = e.ToggleState == ToggleState.On;
            if (Settings.SolidEdgeSettings.LogImportProcess)
            {
                this.radTextBoxSELogLocation.Enabled = true;
            }
            else
            {
                this.radTextBoxSELogLocation.BackColor = Color.White;
                this.radTextBoxSELogLocation.Enabled = false;
            }
        }

        private void radCheckBoxSEReportNoFlats_ToggleStateChanged(object sender, StateChangedEventArgs e)
        {
            Settings.SolidEdgeSettings.ReportNoFlats = e.ToggleState == ToggleState.On;
        }

        private void OnBackstageItemChanging(object sender, BackstageItemChangingEventArgs e)
        {
            // isRestoringWindow is set by OnBackstageItemSelected when the log path is empty or
            // cannot be written. Cancelling the change keeps the user on the current backstage
            // page until the path is corrected.
            if (this.isRestoringWindow)
            {
                e.Cancel = true;
            }
        }

        private void radButtonSELogLocationPicker_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog dialog = new FolderBrowserDialog();
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                // The user picks only a folder, and the fixed name ImportLog.txt is appended, so
                // C:\Logs becomes C:\Logs\ImportLog.txt.
                this.radTextBoxSELogLocation.Text = Path.Combine(dialog.SelectedPath, "ImportLog.txt");
            }
        }

        private void OnBackstageItemSelected(object sender, BackstageItemEventArgs e)
        {
            // The highlight and the blocking flag are reset on every selection, so an earlier
            // failure stops blocking once the path has been fixed.
            this.radTextBoxSELogLocation.BackColor = Color.White;
            this.isRestoringWindow = false;
            // With logging on and an empty path, every item except Preferences (where the path is
            // entered) is blocked and marked pink, and no New, Open or Save action runs.
            if (Settings.SolidEdgeSettings.LogImportProcess && string.IsNullOrEmpty(this.radTextBoxSELogLocation.Text) && (e.Item != this.backstageTabItemPreferences))
            {
                this.radTextBoxSELogLocation.BackColor = Color.Pink;
                this.isRestoringWindow = true;
            }
            else
            {
                // Writability is tested only when the box differs from the stored path, so an
                // unchanged path never reopens the file.
                if (Settings.SolidEdgeSettings.LogImportProcess && (Settings.SolidEdgeSettings.LogImportProcessPath != this.radTextBoxSELogLocation.Text))
                {
                    try
                    {
                        // Opening the file for append and closing it at once checks that the location
                        // can be written before the path is accepted. Any exception keeps the old stored
                        // path and blocks navigation the same way as an empty path, and the return
                        // skips the New/Open/Save action for this selection.
                        File.Open(this.radTextBoxSELogLocation.Text, FileMode.Append).Close();
                    }
                    catch (Exception)
                    {
                        this.radTextBoxSELogLocation.BackColor = Color.Pink;
                        this.isRestoringWindow = true;
                        return;
                    }
                    Settings.SolidEdgeSettings.LogImportProcessPath = this.radTextBoxSELogLocation.Text;
                }
                // The tab item and the button item of each action lead to the same code.
                if (e.Item == this.backstageTabItemNew || e.Item == this.backstageButtonItemNew)
                {
                    this.CreateNewProject();
                    this.ResetIntegrationSettings();
                }
                else if (e.Item == this.backstageTabItemOpen || e.Item == this.backstageButtonItemOpen)
                {
                    this.OpenProjectDialog();
                    this.RefreshRecentList();
                    this.ResetIntegrationSettings();
                }
                else if (e.Item == this.backstageTabItemSave || e.Item == this.backstageButtonItemSave)
                {
                    // An unsaved new project, or one whose file has since been moved or deleted,
                    // falls back to the save dialog instead of writing to the stored path.
                    if (GlobalStatic.FileDetails.bNewProject || !File.Exists(FileDetails.currentProjectPath))
                    {
                        this.SaveProjectWithDialog();
                    }
                    else
                    {
                        this.SaveProjectToFile(GlobalStatic.FileDetails.currentProjectPath);
                    }
                    this.RefreshRecentList();
                }
                else if (e.Item == this.backstageTabItemSaveAs || e.Item == this.backstageButtonItemSaveAs)
                {
                    this.SaveProjectAsDialog();
                    this.RefreshRecentList();
                }
            }
        }

        private void backstageButtonItemNew_Click(object sender, EventArgs e)
        {
        }

        private void backstageButtonItemOpen_Click(object sender, EventArgs e)
        {
        }

        private void backstageButtonItemSave_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Returns false only when the user cancels the unsaved-changes prompt, and any running
        /// nest is stopped before that prompt. Otherwise it clears the loaded nesting XML and the
        /// session, marks an unchanged new project named untitled, shows the Parts tab and resets
        /// rotation to the default angle.
        /// </summary>
        private bool CreateNewProject()
        {
            if (GlobalStatic.FileDetails.bProjectOpen)
            {
                this.StopNesting();
                if (this.ConfirmSaveChanges() == DialogResult.Cancel)
                {
                    return false;
                }
            }
            this.nestingXml = null;
            this.ResetNestSession(true);
            FileDetails.currentProjectName = "untitled";
            GlobalStatic.FileDetails.bProjectOpen = true;
            GlobalStatic.FileDetails.bProjectChanged = false;
            GlobalStatic.FileDetails.bNewProject = true;
            this.UpdateWindowTitle();
            // The Parts tab is both clicked and marked selected so the ribbon shows it as the
            // active tab.
            this.ribbonTabParts.PerformClick();
            this.ribbonTabParts.IsSelected = true;
            this.radDropDownListElementRotation.SelectedValue = Settings.AngleSettings.Default;
            return true;
        }

        private void UpdateWindowTitle()
        {
            // Nothing is updated while the application exits. A changed open project named plate
            // gives "plate* - " followed by the product name, and with no project open the title
            // is the product name alone.
            if (!GlobalStatic.State.IsExiting)
            {
                string str = "";
                if (GlobalStatic.FileDetails.bProjectOpen)
                {
                    str = str + GlobalStatic.FileDetails.currentProjectName;
                    if (GlobalStatic.FileDetails.bProjectChanged)
                    {
                        str = str + "*";
                    }
                    str = str + " - ";
                }
                str = str + GlobalStatic.ProgramInfo.productName;
                // The title is set on the containing form, found with FindForm.
                this.FindForm().Text = str;
            }
        }

        private bool OpenProjectDialog()
        {
            OpenFileDialog dialog = new OpenFileDialog
            {
                Filter = GlobalStatic.ProgramInfo.productName + " Project (*." + GlobalStatic.ProgramInfo.projectFileType + ")|*." + GlobalStatic.ProgramInfo.projectFileType + "|All Files (*.*)|*.*",
                Title = ResourceAccessor.General_Str_OpenNestProject,
                Multiselect = false,
                CheckFileExists = true,
                CheckPathExists = true
            };
            // Short-circuits, so OpenProjectFile runs only when the dialog returns OK, and a
            // cancelled dialog returns false.
            return (dialog.ShowDialog(this.FindForm()) == DialogResult.OK) && this.OpenProjectFile(dialog.FileName);
        }

        private bool LoadNestProblem(string filePath)
        {
            NestProblem nestProblem;
            string str;
            // Only the success flag is used, and the error text in str is not shown. On failure
            // nothing is reset and the current project stays loaded.
            bool flag = NestProblem.LoadFromFile(filePath, out nestProblem, out str, null);
            if (flag)
            {
                this.nestingXml = null;
                this.ResetNestSession(true);
                this.currentProblem = nestProblem;
                // Stored spacings are read as millimetres, and negative ones are clamped to zero
                // before display, so -1.5 shows as 0 in either unit system.
                double partSpacing = this.currentProblem.PartSpacing;
                if (partSpacing < 0.0)
                {
                    partSpacing = 0.0;
                }
                double sheetSpacing = this.currentProblem.SheetSpacing;
                double sheetSpacingLeft = this.currentProblem.SheetSpacingLeft;
                double sheetSpacingRight = this.currentProblem.SheetSpacingRight;
                double sheetSpacingTop = this.currentProblem.SheetSpacingTop;
                double sheetSpacingBottom = this.currentProblem.SheetSpacingBottom;
                if (sheetSpacing < 0.0)
                {
                    sheetSpacing = 0.0;
                }
                if (sheetSpacingLeft < 0.0)
                    sheetSpacingLeft = 0.0;
                if (sheetSpacingRight < 0.0)
                    sheetSpacingRight = 0.0;
                if (sheetSpacingTop < 0.0)
                    sheetSpacingTop = 0.0;
                if (sheetSpacingBottom < 0.0)
                    sheetSpacingBottom = 0.0;
                this.minSpacingBox.Text = UnitSystem.MMValToUnitVal(partSpacing).ToString(CultureInfo.InvariantCulture);
                this.radMaskedEditBoxSpacingTop.Text = UnitSystem.MMValToUnitVal(sheetSpacing).ToString(CultureInfo.InvariantCulture);
                this.radMaskedEditBoxElementLeftEdgeSpacing.Text = UnitSystem.MMValToUnitVal(sheetSpacingLeft).ToString(CultureInfo.InvariantCulture);
                this.radMaskedEditBoxElementRightEdgeSpacing.Text = UnitSystem.MMValToUnitVal(sheetSpacingRight).ToString(CultureInfo.InvariantCulture);
                this.radMaskedEditBoxElementTopEdgeSpacing.Text = UnitSystem.MMValToUnitVal(sheetSpacingTop).ToString(CultureInfo.InvariantCulture);
                this.radMaskedEditBoxElementBottomEdgeSpacing.Text = UnitSystem.MMValToUnitVal(sheetSpacingBottom).ToString(CultureInfo.InvariantCulture);
                // Global rotation, mirror and tilt are restored from the problem so the ribbon
                // matches the loaded file.
                this.radDropDownListElementRotation.SelectedValue = this.currentProblem.GlobalRotation;
                this.radCheckBoxElementMirrorAllowed.Checked = this.currentProblem.GlobalMirror;
                this.radMaskedEditBoxTiltAngle.Value = this.currentProblem.GlobalTilt;
                // Both browsers get the same problem instance and are then rebound so they show
                // its parts and sheets.
                this.shapeBrowser1.NestProblem = this.currentProblem;
                this.sheetBrowser1.NestProblem = this.currentProblem;
                this.shapeBrowser1.RefreshBindings();
                this.sheetBrowser1.RefreshBindings();
                // Names are filled in before PopulateResults so the results browser shows complete
                // names.
                this.AssignSheetAndPartNames();
                this.PopulateResults();
                this.ribbonTabParts.PerformClick();
                this.ribbonTabParts.IsSelected = true;
            }
            return flag;
        }

        /// <summary>
        /// Builds a GeomID-to-name map from sheets first and then parts, keeping the first name
        /// seen for each ID, so a part sharing an ID with a sheet maps to the sheet's name. Only
        /// null names inside results are filled in, and existing names are kept. An unmatched sheet
        /// is named by its size in display units as "width x height". An unmatched part gets an
        /// empty string, so no result geometry keeps a null name.
        /// </summary>
        private void AssignSheetAndPartNames()
        {
            Dictionary<int, string> dictionary = new Dictionary<int, string>();
            foreach (ImportedGeometryInfo info in this.currentProblem.Sheets)
            {
                if (!dictionary.ContainsKey(info.LayeredSheet.Sheet.GeomID))
                {
                    dictionary.Add(info.LayeredSheet.Sheet.GeomID, info.LayeredSheet.Sheet.Name);
                }
            }
            foreach (ImportedGeometryInfo info2 in this.currentProblem.Parts)
            {
                if (!dictionary.ContainsKey(info2.LayeredGeometry.NestGeometry.GeomID))
                {
                    dictionary.Add(info2.LayeredGeometry.NestGeometry.GeomID, info2.LayeredGeometry.NestGeometry.Name);
                }
            }
            foreach (Result result in this.currentProblem.Results)
            {
                foreach (LayeredSheet sheet in result.Layouts)
                {
                    if (sheet.Sheet.Name == null)
                    {
                        if (dictionary.ContainsKey(sheet.Sheet.GeomID))
                        {
                            sheet.Sheet.Name = dictionary[sheet.Sheet.GeomID];
                        }
                        else
                        {
                            sheet.Sheet.Name = UnitSystem.MMValToUnitValStr(sheet.Sheet.Width) + " x " + UnitSystem.MMValToUnitValStr(sheet.Sheet.Height);
                        }
                    }
                    foreach (LayeredGeometry geometry in sheet.Parts)
                    {
                        if (geometry.NestGeometry.Name == null)
                        {
                            if (dictionary.ContainsKey(geometry.NestGeometry.GeomID))
                            {
                                geometry.NestGeometry.Name = dictionary[geometry.NestGeometry.GeomID];
                            }
                            else
                            {
                                geometry.NestGeometry.Name = "";
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Results are added in stored order, and only the last one is passed true, so with three
        /// results the calls are false, false, true. An empty list adds nothing.
        /// </summary>
        private void PopulateResults()
        {
            for (int i = 0; i < this.currentProblem.Results.Count; i++)
            {
                Result result = this.currentProblem.Results[i];
                if (i == (this.currentProblem.Results.Count - 1))
                {
                    this.layout1.ResultsBrowser.AddResult(result, true);
                }
                else
                {
                    this.layout1.ResultsBrowser.AddResult(result, false);
                }
            }
        }

        /// <summary>
        /// Each missing folder is reported by a message, and no watcher is created then. A
        /// successful call replaces endpointPool with a new watcher and routes its FileDeleted
        /// events to OnMonitoredFileChanged.
        /// </summary>
        public void StartFolderWatch(string inputFolder, string outputFolder)
        {
            if (!Directory.Exists(inputFolder))
            {
                System.Windows.Forms.MessageBox.Show("Input Folder does not exist: " + inputFolder);
            }
            else if (!Directory.Exists(outputFolder))
            {
                System.Windows.Forms.MessageBox.Show("Output Folder does not exist: " + outputFolder);
            }
            else
            {
                this.endpointPool = new FolderWatcher(inputFolder, outputFolder);
                this.endpointPool.FileDeleted += new FolderWatcher.FileDeletedHandler(this.OnMonitoredFileChanged);
            }
        }

        /// <summary>
        /// The unsaved-changes prompt comes first, and Cancel leaves the current project untouched.
        /// A missing file shows a not-found message and is removed from the MRU list, as is a file
        /// that fails to load. A successful load marks the project open, not new and unchanged,
        /// records the path and file name, updates the title and adds the path to the MRU list.
        /// </summary>
        private bool OpenProjectFile(string filePath)
        {
            if (this.ConfirmSaveChanges() == DialogResult.Cancel)
            {
                return true;
            }
            if (File.Exists(filePath))
            {
                // The running nest is stopped and the session cleared before loading, and
                // LoadNestProblem clears them again itself on success.
                this.StopNesting();
                this.nestingXml = null;
                this.ResetNestSession(true);
                bool flag = this.LoadNestProblem(filePath);
                if (flag)
                {
                    GlobalStatic.FileDetails.bNewProject = false;
                    GlobalStatic.FileDetails.bProjectOpen = true;
                    GlobalStatic.FileDetails.currentProjectPath = filePath;
                    GlobalStatic.FileDetails.currentProjectName = Path.GetFileName(filePath);
                    GlobalStatic.FileDetails.bProjectChanged = false;
                    this.UpdateWindowTitle();
                    GlobalStatic.FileDetails.AddMRUEntry(filePath);
                }
                else
                {
                    GlobalStatic.FileDetails.RemoveMRUEntry(filePath);
                }
                return flag;
            }
            System.Windows.Forms.MessageBox.Show(ResourceAccessor.General_Str_FileNotFoundMovedDeleted, ResourceAccessor.General_Str_FileNotFound, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            GlobalStatic.FileDetails.RemoveMRUEntry(filePath);
            return false;
        }

        /// <summary>
        /// Returns No when there is nothing to save, so callers go ahead. Yes means the save
        /// succeeded. A failed or cancelled save becomes Cancel, so the caller stops instead of
        /// discarding the changes. A No or Cancel from the message box is passed through as it is.
        /// A new project has no path, so it saves through the dialog and shows the generic unsaved
        /// text.
        /// </summary>
        private DialogResult ConfirmSaveChanges()
        {
            if (GlobalStatic.FileDetails.bProjectOpen && GlobalStatic.FileDetails.bProjectChanged)
            {
                string caption = ResourceAccessor.General_Str_CurrentProjectHasUnsavedChanges;
                string text = GlobalStatic.FileDetails.currentProjectName + ResourceAccessor.General_Str_UnsavedChangesDoYouWantToSave;
                if (GlobalStatic.FileDetails.bNewProject)
                {
                    text = ResourceAccessor.General_Str_CurrentProjectUnsaved;
                }
                DialogResult result = System.Windows.Forms.MessageBox.Show(text, caption, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                if (result == DialogResult.Yes)
                {
                    bool flag = false;
                    if (GlobalStatic.FileDetails.bNewProject)
                    {
                        flag = this.SaveProjectWithDialog();
                    }
                    else
                    {
                        flag = this.SaveProjectToFile(GlobalStatic.FileDetails.currentProjectPath);
                    }
                    if (flag)
                    {
                        return DialogResult.Yes;
                    }
                    return DialogResult.Cancel;
                }
                return result;
            }
            return DialogResult.No;
        }

        private bool SaveProjectWithDialog()
        {
            SaveFileDialog dialog = new SaveFileDialog
            {
                Filter = ProgramInfo.productName + " Project (*." + ProgramInfo.projectFileType + ")|*." + ProgramInfo.projectFileType,
                Title = ResourceAccessor.General_Str_SaveNestProject
            };
            // Short-circuits, so SaveProjectToFile runs only after OK, and a cancelled dialog
            // returns false.
            return ((dialog.ShowDialog(this.FindForm()) == DialogResult.OK) && this.SaveProjectToFile(dialog.FileName));
        }

        /// <summary>
        /// Global part settings and all six spacings from Settings are copied into currentProblem
        /// before writing, so the file matches the current UI. On success the project is marked
        /// saved under this path and added to the MRU list. On failure the path is removed from the
        /// MRU list, and the error text in str2 is not shown.
        /// </summary>
        private bool SaveProjectToFile(string filePath)
        {
            this.ApplyGlobalPartSettings(this.currentProblem);
            this.currentProblem.PartSpacing = Settings.NestSettings.MinSpacing;
            this.currentProblem.SheetSpacing = Settings.NestSettings.SheetSpacing;
            this.currentProblem.SheetSpacingLeft = Settings.NestSettings.ExtendedSheetSpacingLeft;
            this.currentProblem.SheetSpacingRight = Settings.NestSettings.ExtendedSheetSpacingRight;
            this.currentProblem.SheetSpacingTop = Settings.NestSettings.ExtendedSheetSpacingTop;
            this.currentProblem.SheetSpacingBottom = Settings.NestSettings.ExtendedSheetSpacingBottom;
            string str2;
            bool flag = NestProblem.SaveToFile(filePath, this.currentProblem, out str2, null);
            if (flag)
            {
                GlobalStatic.FileDetails.bProjectChanged = false;
                GlobalStatic.FileDetails.bNewProject = false;
                GlobalStatic.FileDetails.currentProjectPath = filePath;
                GlobalStatic.FileDetails.currentProjectName = Path.GetFileName(filePath);
                this.UpdateWindowTitle();
                GlobalStatic.FileDetails.AddMRUEntry(filePath);
                return flag;
            }
            GlobalStatic.FileDetails.RemoveMRUEntry(filePath);
            return flag;
        }

        /// <summary>
        /// Unlike Save, it always asks for a path, even when the project already has one. A
        /// cancelled dialog returns false with nothing written.
        /// </summary>
        private bool SaveProjectAsDialog()
        {
            SaveFileDialog dialog = new SaveFileDialog
            {
                Filter = ProgramInfo.productName + " Project (*." + ProgramInfo.projectFileType + ")|*." + ProgramInfo.projectFileType,
                Title = ResourceAccessor.General_Str_SaveAsNestProject
            };
            if (dialog.ShowDialog(this.FindForm()) == DialogResult.OK)
            {
                bool flag = this.SaveProjectToFile(dialog.FileName);
                if (flag)
                {
                    GlobalStatic.FileDetails.bNewProject = false;
                    GlobalStatic.FileDetails.bProjectChanged = false;
                    GlobalStatic.FileDetails.currentProjectPath = dialog.FileName;
                    GlobalStatic.FileDetails.currentProjectName = Path.GetFileName(dialog.FileName);
                    this.UpdateWindowTitle();
                    GlobalStatic.FileDetails.AddMRUEntry(dialog.FileName);
                }
                return flag;
            }
            return false;
        }

        /// <summary>
        /// The list is cleared and rebuilt in mruList order, so entries removed from mruList
        /// disappear here too.
        /// </summary>
        private void RefreshRecentList()
        {
            this.radListControlRecentItems.Items.Clear();
            foreach (string str in GlobalStatic.FileDetails.mruList)
            {
                this.radListControlRecentItems.Items.Add(new RadListDataItem(str));
            }
        }

        private void backstageButtonItemSaveAs_Click(object sender, EventArgs e)
        {
        }

        private void radButtonAngleSettings_Click(object sender, EventArgs e)
        {
            // allowAngleEdit is passed both to the form and to GetPresetAngles. After OK the same
            // preset list feeds the shape browser and the rotation drop-down, and a cancel changes
            // neither.
            AnglePresetsForm form = new AnglePresetsForm(this.allowAngleEdit)
            {
                StartPosition = FormStartPosition.CenterParent
            };
            if (form.ShowDialog(this.Parent) == DialogResult.OK)
            {
                this.shapeBrowser1.SetAngleOptions(AnglePresetsForm.GetPresetAngles(this.allowAngleEdit));
                this.PopulateRotationList(AnglePresetsForm.GetPresetAngles(this.allowAngleEdit));
            }
        }

        private void radButtonDeactivate_Click(object sender, EventArgs e)
        {
            this.RunLicenseTransfer(true);
        }

        /// <summary>
        /// Online, the user confirms with Yes. Offline, only an OK notice is shown, and it lets the
        /// transfer go ahead only when bool_7 is true; otherwise the result is forced to No. After
        /// a successful Deactivate the returned codes are written to a log, and the application
        /// exits in the finally block even if the message or the log write throws. A failed
        /// deactivation shows a message and the application keeps running.
        /// </summary>
        private void RunLicenseTransfer(bool bool_7)
        {
            DialogResult result = DialogResult.No;
            if (this.IsInternetConnected())
            {
                result = System.Windows.Forms.MessageBox.Show("Running the transfer wizard will deactivate the software on this computer and will allow you to install it on another computer in your organisation." + Environment.NewLine + Environment.NewLine + "Do you want to continue?", "Run the license transfer wizard?", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation);
            }
            else
            {
                result = System.Windows.Forms.MessageBox.Show("We have detected that you are not connected to the internet.  Please contact Brightwater Labs to continue with the transfer wizard.", "Run the license transfer wizard?", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                if (!bool_7)
                {
                    result = DialogResult.No;
                }
            }
            if ((result == DialogResult.Yes) || (result == DialogResult.OK))
            {
                System.Windows.Forms.MessageBox.Show("Please store a copy of the deactivation code returned by the deactivation wizard.  You may need to send this to our support team before you can reactivate on the new computer.");
                string[] strArray;
                if (this.license.Deactivate(out strArray))
                {
                    try
                    {
                        System.Windows.Forms.MessageBox.Show("The software was deactivated succesfully.  You may now install the software on the other computer.");
                        WriteDeactivationLog(strArray);
                    }
                    finally
                    {
                        Application.Exit();
                    }
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show("Deactivation was unsuccessful - please contact Brightwater Labs for assistance.");
                }
            }
        }

        /// <summary>
        /// The file name is built from UTC month, day, year, hour and minute without zero padding,
        /// and it starts with a slash because it is joined to the common documents folder by plain
        /// concatenation. The content is the serial number, the timestamp, then each deactivation
        /// code on its own line.
        /// </summary>
        public static void WriteDeactivationLog(string[] string_0)
        {
            DateTime utcNow = DateTime.UtcNow;
            string str = "/NestFab_Deactivation_" + utcNow.Month.ToString() + "_" + utcNow.Day.ToString() + "_" + utcNow.Year.ToString() + "(" + utcNow.Hour.ToString() + "_" + utcNow.Minute.ToString() + ").txt";
            string contents = ProgramInfo.serialNo + "\r\n" + utcNow.ToString() + "\r\n";
            foreach (string str2 in string_0)
            {
                contents = contents + str2 + "\r\n";
            }
            StreamWriter writer = new StreamWriter(Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments) + str);
            writer.WriteLine(contents);
            writer.Close();
        }

        /// <summary>
        /// One ping is sent with a timeout argument of 0x2710, which is 10000 milliseconds. Any
        /// exception counts as not connected, and only a Success reply counts as connected.
        /// </summary>
        private bool IsInternetConnected()
        {
            Ping ping = new Ping();
            PingReply reply = null;
            try
            {
                reply = ping.Send("8.8.8.8", 0x2710);
            }
            catch (Exception)
            {
                return false;
            }
            return ((reply != null) && (reply.Status == IPStatus.Success));
        }
        
        private void radRibbonBar1_HelpRequested(object sender, HelpEventArgs e)
        {
            this.ShowHelp();
        }

        private void ShowHelp()
        {
            Help.ShowHelp(this, this.helpProvider.HelpNamespace);
        }

        private void OnHelpAction(object sender, EventArgs e)
        {
            this.ShowHelp();
        }

        private void backstageButtonItemHelp_Click(object sender, EventArgs e)
        {
            this.ShowHelp();
        }

        private void backstageButtonItemCheckForUpdates_Click(object sender, EventArgs e)
        {
            // Trial licenses send a fixed token and others send the registered serial. OpenPath
            // runs on its own thread so the UI is not blocked while it runs.
            PathOpenAction action = new PathOpenAction();
            action.path = "";
            if (this.licenseType == LicenseType.Trial)
            {
                action.path = "NFABTRIAL";
            }
            else
            {
                action.path = Settings.RegInfo.Serial;
            }
            Thread thread = new Thread(new ThreadStart(action.OpenPath));
            thread.Start();
        }

        private void RibbonNestControl_HelpRequested(object sender, HelpEventArgs e)
        {
            this.ShowHelp();
        }

        public bool CanClose()
        {
            return true;
        }

        public UserControl GetHostControl()
        {
            return null;
        }

        /// <summary>
        /// Any part with a negative AvailableAngles gets a replacement: -1.0 when angle editing is
        /// allowed and 10.0 otherwise. The -1E-13 threshold leaves tiny negative rounding noise
        /// near zero unchanged.
        /// </summary>
        public void LoadNestingXml(string path)
        {
            this.nestingXml = new NorriTecXML(path);
            foreach (ImportedGeometryInfo info in this.nestingXml.Problem.Parts)
            {
                if (info.LayeredGeometry.NestGeometry.AvailableAngles < -1E-13)
                {
                    if (this.allowAngleEdit)
                    {
                        info.LayeredGeometry.NestGeometry.AvailableAngles = -1.0;
                    }
                    else
                    {
                        info.LayeredGeometry.NestGeometry.AvailableAngles = 10.0;
                    }
                }
            }
            // When angle editing is allowed, the tilt box shows the XML tilt in degrees and is
            // locked against editing.
            if (this.allowAngleEdit)
            {
                this.radMaskedEditBoxTiltAngle.Text = this.nestingXml.GlobalTiltDegrees.ToString(CultureInfo.InvariantCulture);
                this.radMaskedEditBoxTiltAngle.Enabled = false;
            }
            // The nesting direction from the XML goes both to the direction control and, as
            // invariant-culture text, to radMaskedEditBoxSpacingRight.
            this.angleDirectionControl.SetAngle(this.nestingXml.NestingDirection);
            this.radMaskedEditBoxSpacingRight.Text = this.nestingXml.NestingDirection.ToString(CultureInfo.InvariantCulture);
        }

        public void HandleNestingEvent(string message)
        {
        }

        /// <summary>
        /// Returns 0 until nesting XML has been loaded through LoadNestingXml.
        /// </summary>
        public int GetReturnCode()
        {
            if (this.nestingXml != null)
            {
                return this.nestingXml.ReturnCode;
            }
            return 0;
        }



        private void backstageTabItemSEExit_Click(object sender, EventArgs e)
        {
            Application.Exit();
        }

        private void backstageTabItemSETechnicalSupport_Click(object sender, EventArgs e)
        {
            Process.Start("https://support.cadvendor.example/qtac/index.php5");
        }

        private void backstageTabItemSEAboutDialog_Click(object sender, EventArgs e)
        {
            SEAboutDialog dialog = new SEAboutDialog();
            dialog.ShowDialog();
        }

        private void backstageTabItemSEUpdates_Click(object sender, EventArgs e)
        {
            Process.Start("https://downloads.cadvendor.example/");
        }

        private void backstageTabItemSELicensing_Click(object sender, EventArgs e)
        {
            // Starts the licensing wizard executable found in the same folder as this assembly.
            Process.Start(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "SELicWiz.exe"));
        }

        private void radButtonWelcomeSEHelp_Click(object sender, EventArgs e)
        {
            this.ShowHelp();
        }

        private void pictureBoxSEVideo_Click(object sender, EventArgs e)
        {
            Process.Start("http://docs.cadvendor.example/technicalpublications/2d_nesting.mp4");
        }

        private void radCheckBoxElementUseFixedTime_ToggleStateChanged(object sender, StateChangedEventArgs e)
        {
            // The custom time box is editable only while fixed time is checked, and the same state
            // is stored as FixedDuration.
            this.radMaskedEditBoxElementCustomTime.Enabled = this.radCheckBoxElementUseFixedTime.IsChecked;
            Settings.NestSettings.FixedDuration = radCheckBoxElementUseFixedTime.Checked;
        }
    }
}
