/*
 * Sets up the nesting ribbon form when it starts: Load applies theme, licence state, saved
 * settings, colours and window placement, and Shown then fills the spacing boxes and carries out
 * any automation options given at launch. Shown reads automation options in a set order: an
 * optional project file, CSV parts and sheets, then exactly one of folder watching, an XML
 * problem, or individual overrides with rectangle import and optional auto-start.
 * LoadNestingProblem turns a loaded XML problem into the current problem shared by the part and
 * sheet browsers. Load must run before Shown, because the part and sheet colours it sets in the
 * global scheme are used when rectangle geometry is built.
 */
using AngleDialogs;
using App.Geometry.References;
using App.Importing;
using App.PartExport;
using App.Resources;
using AtlasManaged;
using ColourScheme;
using Comparers;
using ControlsEnhanced;
using DxfConversion;
using GlobalStatic;
using LorlaNia;
using PartEditing;
using PersistSettings;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using Point = System.Drawing.Point;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Versioning;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;
using Telerik.Reporting;
using Telerik.WinControls;
using Telerik.WinControls.Data;
using Telerik.WinControls.Enumerations;
using Telerik.WinControls.Primitives;
using Telerik.WinControls.RenderingContexts;
using Telerik.WinControls.Themes;
using Telerik.WinControls.UI;
using Telerik.WinControls.UI.Localization;
using UnitsHelper;

namespace ControlsEnhanced
{
    public sealed partial class RibbonNestControl : RadRibbonForm, INestingHost
    {
        /// <summary>
        /// This method only ever makes buttons visible and never hides them, so calling it again
        /// cannot undo an earlier reveal. The special-export group is collapsed when none of its
        /// items ends up visible, and nothing here shows the group again.
        /// </summary>
        private void UpdateExportButtonVisibility()
        {
            bool flag = false;
            string path = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86);
            path = path + "\\BRIVOVAN Corporation\\BRIVOVAN_Layout_and_Make\\";
            // Both the install folder and its executable must exist before the external-layout
            // export can be offered.
            if (Directory.Exists(path) && File.Exists(path + "Layout.exe"))
            {
                flag = true;
            }
            // The export button needs both the installed program and a matching product name;
            // either one alone leaves it as the designer set it.
            if (flag && GlobalStatic.ProgramInfo.productName == "NestFab")
            {
                this.radButtonElementExportToBRIVOVAN.Visibility = ElementVisibility.Visible;
            }
            if (Settings.CSVExportOptions.ShowCSVExportButton)
            {
                this.radButtonElementExportPartPositions.Visibility = ElementVisibility.Visible;
            }
            bool nValue = false;
            // Items the designer already made visible count here too, so the group stays shown if
            // any of them is visible, even when neither button above was revealed.
            foreach (RadElement radElement in this.radRibbonBarGroupSpecialExport.Items)
            {
                if (radElement.Visibility == ElementVisibility.Visible)
                {
                    nValue = true;
                    break;
                }
            }

            if (!nValue)
            {
                this.radRibbonBarGroupSpecialExport.Visibility = ElementVisibility.Collapsed;
            }
        }

        /// <summary>
        /// The application button's rectangle is relative to the ribbon, so the ribbon's own
        /// location is added to get form coordinates. For example, a button at (5,3) with height 24
        /// on a ribbon placed at (0,30) gives (5,27) and then (5,57), just under the button.
        /// </summary>
        private Point GetBackstagePopupLocation()
        {
            Point location = this.radRibbonBar1.RibbonBarElement.ApplicationButtonElement.ControlBoundingRectangle.Location;
            location.Offset(new Point(0, this.radRibbonBar1.RibbonBarElement.ApplicationButtonElement.ControlBoundingRectangle.Height));
            location.Offset(this.radRibbonBar1.Location);
            return location;
        }

        /// <summary>
        /// Cancelling every change keeps the statistics grid's current row fixed, so clicks cannot
        /// move the selection.
        /// </summary>
        private void radGridViewPartStats_CurrentRowChanging(object sender, Telerik.WinControls.UI.CurrentRowChangingEventArgs e)
        {
            e.Cancel = true;
        }

        private void RibbonNestControl_Load(object sender, EventArgs e)
        {
            // The synchronization context is captured here on the UI thread, so later work on
            // other threads can post back to this form.
            this.syncContext = SynchronizationContext.Current;
            this.ApplyTheme();
            this.ApplyLicenseState();
            this.UpdateExportButtonVisibility();
            // A fresh empty project exists before any settings are applied to the controls or any
            // automation in Shown runs.
            this.CreateNewProject();
            // Start and Stop both begin disabled; LoadNestingProblem enables Start once a loaded
            // problem has both parts and sheets.
            this.radButtonElementStart.Enabled = false;
            this.radButtonElementStop.Enabled = false;
            // The recent-files list must be loaded from the registry before the backstage list is
            // refreshed from it.
            FileDetails.LoadMRUFromRegistry(this.MruRegistryKey());
            this.RefreshRecentList();
            this.pictureBoxLogo.SizeMode = PictureBoxSizeMode.AutoSize;
            this.radRibbonBar1.RibbonBarElement.ApplicationButtonElement.DisplayStyle = DisplayStyle.Text;
            this.radRibbonBar1.RibbonBarElement.ApplicationButtonElement.Text = ResourceAccessor.General_Str_File;
            // The backstage view opens at startup, placed just below the application button.
            this.radRibbonBar1.BackstageControl.ShowPopup(this.GetBackstagePopupLocation(), this.radRibbonBar1.RibbonBarElement);
            this.shapeBrowser1.SetAngleOptions(AnglePresetsForm.GetPresetAngles(this.allowAngleEdit));
            this.BuildSettingsControls();
            // Each of these persisted flags defaults to false when unset, so the extra
            // import/export buttons stay hidden and the support, update and licensing entries stay
            // shown unless a flag is set.
            if (Persister.GetSettingBoolean("NestFab", "SolidEdgeSupport", false))
            {
                this.radButtonElementExportSolidEdge.Visibility = ElementVisibility.Visible;
                this.radButtonElementImportSolidEdge.Visibility = ElementVisibility.Visible;
            }

            if (Persister.GetSettingBoolean("NestFab", "HideEmailSupport", false))
            {
                this.backstageButtonItemEmailSupport.Visibility = ElementVisibility.Collapsed;
            }

            if (Persister.GetSettingBoolean("NestFab", "HideCheckForUpdates", false))
            {
                this.backstageButtonItemCheckForUpdates.Visibility = ElementVisibility.Collapsed;
            }

            if (Persister.GetSettingBoolean("NestFab", "HideLicensing", false))
            {
                this.backstageTabItemLicensing.Visibility = ElementVisibility.Collapsed;
            }

            // The white-background option recolours the part and sheet grids, the statistics table
            // and the results graph together; otherwise only the statistics table is set, to white
            // text on black.
            if (this.useWhiteBackground)
            {
                this.shapeBrowser1.GridBackgroundColour = Color.White;
                this.shapeBrowser1.GridTextColour = Color.Black;
                this.radGridViewPartStats.TableElement.BackColor = Color.White;
                this.radGridViewPartStats.TableElement.ForeColor = Color.Black;
                this.sheetBrowser1.GridBackgroundColour = Color.White;
                this.sheetBrowser1.GridTextColour = Color.Black;
                this.layout1.ResultsBrowser.Graph.SetPlotBackColour(Color.White);
                this.layout1.ResultsBrowser.Graph.SetLineColour(Color.Black);
                this.layout1.ResultsBrowser.Graph.SetTextColour(Color.Black);
                this.layout1.ResultsBrowser.Graph.SetGridColour(Color.Gray);
            }
            else
            {
                this.radGridViewPartStats.TableElement.BackColor = Color.Black;
                this.radGridViewPartStats.TableElement.ForeColor = Color.White;
            }
            // The part and sheet colours go into the global colour scheme here;
            // ImportRectangleGeometry later reads them when it builds rectangle parts and sheets.
            ColourScheme.ColourScheme.GSPart = ColourScheme.ColourScheme.GetColorFromString(Settings.Colours.PartColour);
            ColourScheme.ColourScheme.GSSheet = ColourScheme.ColourScheme.GetColorFromString(Settings.Colours.SheetColour);
            this.radCheckBoxExtendedSheetSpacing.Checked = Settings.NestSettings.EnableExtendedSheetSpacing;
            // The tilt box is enabled only when angle editing is allowed; otherwise its text is
            // reset to zero.
            if (this.allowAngleEdit)
            {
                this.radMaskedEditBoxTiltAngle.Enabled = true;
            }
            else
            {
                this.radMaskedEditBoxTiltAngle.Text = "0.0";
            }
            if (Settings.Import.LegacyImporter)
            {
                this.radRadioButtonLegacyImporter.IsChecked = true;
            }
            else
            {
                this.radRadioButtonModernImporter.IsChecked = true;
            }
            if (Settings.CadView.MoveWork)
            {
                this.radRadioButtonMoveWork.IsChecked = true;
            }
            else
            {
                this.radRadioButtonMoveCamera.IsChecked = true;
            }
            if (Settings.PerformanceSettings.LowCPUPriority)
            {
                this.radCheckBoxLowCPUPriority.Checked = true;
            }
            else
            {
                this.radCheckBoxLowCPUPriority.Checked = false;
            }
            // The saved grid mode is applied here, but LoadNestingProblem later forces the
            // standard grid whenever an XML problem is loaded.
            this.ApplyPartsGridMode(Settings.EditSettings.SimplifiedPartsGrid);
            this.layout1.ResultsBrowser.SetUniqueNestsVisible(this.allowAngleEdit);
            int duration = Settings.NestSettings.Duration;
            // The duration is in seconds and is split into whole hours and leftover minutes; any
            // seconds are dropped. For example, 5430 gives 1 hour, (5430 - 3600) / 60 = 30
            // minutes, and the text "01h:30m".
            int num = duration / 3600;
            int num2 = (duration - num * 3600) / 60;
            this.radMaskedEditBoxElementCustomTime.Text = string.Format("{0:00}h:{1:00}m", num, num2);
            // The chained assignment sets Enabled on the custom-time box first, then gives the
            // fixed-time checkbox the same value, so the box is editable only in fixed-duration
            // mode.
            this.radCheckBoxElementUseFixedTime.Checked = this.radMaskedEditBoxElementCustomTime.Enabled = Settings.NestSettings.FixedDuration;
            // Flexible priorities are switched off on every start, whatever value was saved
            // before.
            Settings.NestSettings.FlexiblePriorities = false;
            // The saved position and size are restored only when the window is not minimised, and
            // maximised state is reapplied after the size so the saved normal bounds are kept.
            if (base.WindowState != FormWindowState.Minimized)
            {
                base.Location = new Point(Settings.AppPositionAndSize.Left, Settings.AppPositionAndSize.Top);
                base.Size = new Size(Settings.AppPositionAndSize.Width, Settings.AppPositionAndSize.Height);
                if (Settings.AppPositionAndSize.Maximised)
                {
                    base.WindowState = FormWindowState.Maximized;
                }
            }
            // Turning TopMost on and then straight off raises the window above others without
            // leaving it pinned on top.
            base.TopMost = true;
            base.TopMost = false;
            this.BringToFront();
            base.Activate();
            if (this.licenseLevel != CnsPartRotation.LicenseLevel.const_0)
            {
                string serial = Settings.RegInfo.Serial;
            }
        }

        private void radButtonElementMultiplyQuantity_Click(object sender, EventArgs e)
        {
            this.shapeBrowser1.MultiplyQuantity();
        }

        /// <summary>
        /// The registry key of the recent-files list, where it is loaded and stored. Products whose
        /// label contains "solid" keep it under a key named after the product label. All others use
        /// the default key.
        /// </summary>
        private string MruRegistryKey()
        {
            string path = "SOFTWARE\\CyreRex Ltd\\NestFab\\MRU";
            // Matching is case-insensitive because the label is lowered first.
            if (this.radLabelProductName.Text.ToLower().Contains("solid"))
            {
                // For example, a label "Acme Solid" gives "SOFTWARE\Acme Solid\MRU".
                path = "SOFTWARE\\" + this.radLabelProductName.Text + "\\MRU";
            }
            return path;
        }

        private void ApplyTheme()
        {
            // The theme comes from the saved UI setting unless the product label contains the
            // special name checked below, in which case it is replaced.
            string text = Settings.AppUISettings.Theme;
            if (this.radLabelProductName.Text.ToLowerInvariant().Contains("solid edge"))
            {
                // The packaged theme must be loaded before its name is applied as the application
                // theme further down.
                ThemeResolutionService.LoadPackageResource("ControlsEnhanced.Resources.Office2013LightSE.tssp");
                text = "Office2013LightSE";
                // The theme picker and its label are hidden, so the forced theme cannot be changed
                // from the settings page.
                this.radDropDownListTheme.Visible = false;
                this.radLabelThemeSecondary.Visible = false;
                this.radRibbonBar1.RibbonBarElement.IconPrimitive.Margin = new Padding(2);
                this.radRibbonBarBackstageView1.Margin = new Padding(3, 1, 3, 3);
                // The backstage's open and tab-change handlers and the Solid Edge log controls are
                // wired only in the Solid Edge branch; its item clicks in both, below.
                this.radRibbonBarBackstageView1.BackstageViewOpened += this.radRibbonBarBackstageView1_BackstageViewOpened;
                this.radRibbonBarBackstageView1.SelectedItemChanging += this.OnBackstageItemChanging;
                this.radTextBoxSELogLocation.Enabled = Settings.SolidEdgeSettings.LogImportProcess;
                this.radTextBoxSELogLocation.Text = Settings.SolidEdgeSettings.LogImportProcessPath;
                this.radCheckBoxSELogImport.Checked = Settings.SolidEdgeSettings.LogImportProcess;
                this.radCheckBoxSEReportNoFlats.Checked = Settings.SolidEdgeSettings.ReportNoFlats;
                this.FormElement.BorderThickness = new Padding(3, 3, 3, 3);
            }
            this.radRibbonBarBackstageView1.ItemClicked += this.OnBackstageItemSelected;

            // The chosen name is applied to the whole application before the picker is
            // synchronised with it.
            ThemeResolutionService.ApplicationThemeName = text;
            // The picker's selection is matched on each item's Tag, not its text; if no Tag
            // matches, the selection is left unchanged.
            foreach (RadListDataItem radListDataItem in this.radDropDownListTheme.Items)
            {
                if (radListDataItem.Tag as string == text)
                {
                    this.radDropDownListTheme.SelectedItem = radListDataItem;
                    break;
                }
            }
        }

        private void radRibbonBarBackstageView1_BackstageViewOpened(object sender, EventArgs e)
        {
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            // After leaving the maximised state, the width is nudged up by one and back down,
            // which raises two further size changes. previousWindowState is updated before the
            // nudge, so those nested calls no longer see the maximised state.
            if (this.previousWindowState == FormWindowState.Maximized)
            {
                this.previousWindowState = base.WindowState;
                Width = Width + 1;
                Width = Width - 1;
            }
            this.previousWindowState = base.WindowState;
        }

        /// <summary>
        /// Starts the external updater. "/checknow" is used only when checkNow is true; otherwise
        /// "/silent" is used after a one-second pause. serialNumber is appended to the update query.
        /// </summary>
        public static void CheckForUpdates(string serialNumber, bool checkNow = false)
        {
            // The default argument is replaced when checkNow is false.
            string arguments = "/checknow";
            try
            {
                // Keys that are missing are skipped and the update goes ahead. Only an AutoUpdate
                // value whose text is exactly "False" stops it.
                var aspnetKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("Software", writable: false);
                var eslSubKey = aspnetKey.OpenSubKey("CyreRex Ltd.", writable: false);
                if (eslSubKey != null)
                {
                    var nestfabSubKey = eslSubKey.OpenSubKey("NestFab", writable: false);
                    if (nestfabSubKey != null)
                    {
                        var autoUpdate = nestfabSubKey.GetValue("AutoUpdate");
                        if (autoUpdate != null && autoUpdate.ToString() == "False")
                        {
                            //auto update is turned off, quit
                            return;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception while reading the registry is reported and does not stop the
                // update from starting.
                ErrorReporter.ReportException(ex);
            }

            if (!checkNow)
            {
                arguments = "/silent";
                // The pause blocks the calling thread for one second before the updater starts.
                Thread.Sleep(1000);
            }

            try
            {
                // The updater is started from the application's startup folder, and the returned
                // process handle is closed at once without waiting for the process to finish.
                // Failures to start it are reported, not thrown.
                Process.Start(Path.Combine(Application.StartupPath, "updater.exe"), arguments + " -url \"http://www.licensing.example/api/updates/" + serialNumber + "\"").Close();
            }
            catch (Exception ex)
            {
                ErrorReporter.ReportException(ex);
            }
        }

        private void RibbonNestControl_Shown(object sender, EventArgs e)
        {
            // Units must be settled before any millimetre setting is converted for display, and on
            // first run this can open a modal dialog.
            this.InitialiseUnits();
            // Each box is filled before its TextChanged handler is attached, so the initial fill
            // does not run the handler. Later assignments in this method, such as automation
            // overrides, do run it.
            this.minSpacingBox.Text = UnitSystem.MMValToUnitVal(Settings.NestSettings.MinSpacing).ToString(CultureInfo.InvariantCulture);
            this.minSpacingBox.TextChanged += this.minSpacingBox_TextChanged;
            this.radMaskedEditBoxSpacingTop.Text = UnitSystem.MMValToUnitVal(Settings.NestSettings.SheetSpacing).ToString(CultureInfo.InvariantCulture);
            this.radMaskedEditBoxSpacingTop.TextChanged += this.radMaskedEditBoxSpacingTop_TextChanged;
            this.radMaskedEditBoxElementLeftEdgeSpacing.Text = UnitSystem.MMValToUnitVal(Settings.NestSettings.ExtendedSheetSpacingLeft).ToString(CultureInfo.InvariantCulture);
            this.radMaskedEditBoxElementLeftEdgeSpacing.TextChanged += this.radMaskedEditBoxElementLeftEdgeSpacing_TextChanged;
            this.radMaskedEditBoxElementRightEdgeSpacing.Text = UnitSystem.MMValToUnitVal(Settings.NestSettings.ExtendedSheetSpacingRight).ToString(CultureInfo.InvariantCulture);
            this.radMaskedEditBoxElementRightEdgeSpacing.TextChanged += this.radMaskedEditBoxElementRightEdgeSpacing_TextChanged;
            this.radMaskedEditBoxElementTopEdgeSpacing.Text = UnitSystem.MMValToUnitVal(Settings.NestSettings.ExtendedSheetSpacingTop).ToString(CultureInfo.InvariantCulture);
            this.radMaskedEditBoxElementTopEdgeSpacing.TextChanged += this.radMaskedEditBoxElementTopEdgeSpacing_TextChanged;
            this.radMaskedEditBoxElementBottomEdgeSpacing.Text = UnitSystem.MMValToUnitVal(Settings.NestSettings.ExtendedSheetSpacingBottom).ToString(CultureInfo.InvariantCulture);
            this.radMaskedEditBoxElementBottomEdgeSpacing.TextChanged += this.radMaskedEditBoxElementBottomEdgeSpacing_TextChanged;
            // Any XML problem already in nestingXml is loaded before the automation options are
            // handled.
            this.LoadNestingProblem();
            if (this.automationOptions.NFBProjectPath != null)
            {
                this.OpenProjectFile(this.automationOptions.NFBProjectPath);
            }
            // Parts from CSV are imported after the parts tab is selected; sheets from CSV are
            // imported before the sheets tab is selected.
            if (this.automationOptions.CSVPartsFilePath != null)
            {
                this.ribbonTabParts.PerformClick();
                this.ribbonTabParts.IsSelected = true;
                this.ImportPartsFromCsv(this.automationOptions.CSVPartsFilePath);
            }
            if (this.automationOptions.CSVSheetsFilePath != null)
            {
                this.ImportSheetsFromCsv(this.automationOptions.CSVSheetsFilePath);
                this.ribbonTabSheets.PerformClick();
                this.ribbonTabSheets.IsSelected = true;
            }
            // Folder monitoring, an XML input file and the individual overrides below exclude one
            // another, and folder monitoring takes precedence.
            if (this.automationOptions.FolderMonitorMode)
            {
                this.StartFolderWatch(this.automationOptions.FolderMonitorInputFolder, this.automationOptions.FolderMonitorOutputFolder);
            }
            else if (this.automationOptions.XMLInputFilePath != null)
            {
                this.LoadNestingXml(this.automationOptions.XMLInputFilePath);
                // The XML file is read first and then turned into the current problem.
                this.LoadNestingProblem();
            }
            else
            {
                // Each override is written into its box as text, so the TextChanged handler
                // attached above processes it in the same way as a typed value.
                if (this.automationOptions.PartSpacing.HasValue)
                {
                    this.minSpacingBox.Text = this.automationOptions.PartSpacing.Value.ToString(CultureInfo.InvariantCulture);
                }
                if (this.automationOptions.SheetSpacing.HasValue)
                {
                    this.radMaskedEditBoxSpacingTop.Text = this.automationOptions.SheetSpacing.Value.ToString(CultureInfo.InvariantCulture);
                }
                if (this.automationOptions.SheetSpacingLeft.HasValue)
                {
                    this.radMaskedEditBoxElementLeftEdgeSpacing.Text = this.automationOptions.SheetSpacingLeft.Value.ToString(CultureInfo.InvariantCulture);
                }
                if (this.automationOptions.SheetSpacingRight.HasValue)
                {
                    this.radMaskedEditBoxElementRightEdgeSpacing.Text = this.automationOptions.SheetSpacingRight.Value.ToString(CultureInfo.InvariantCulture);
                }
                if (this.automationOptions.SheetSpacingTop.HasValue)
                {
                    this.radMaskedEditBoxElementTopEdgeSpacing.Text = this.automationOptions.SheetSpacingTop.Value.ToString(CultureInfo.InvariantCulture);
                }
                if (this.automationOptions.SheetSpacingBottom.HasValue)
                {
                    this.radMaskedEditBoxElementBottomEdgeSpacing.Text = this.automationOptions.SheetSpacingBottom.Value.ToString(CultureInfo.InvariantCulture);
                }
                if (this.automationOptions.GlobalRotation.HasValue)
                {
                    this.radDropDownListElementRotation.SelectedValue = this.automationOptions.GlobalRotation.Value;
                }
                if (this.automationOptions.GlobalMirror.HasValue)
                {
                    this.radCheckBoxElementMirrorAllowed.Checked = this.automationOptions.GlobalMirror.Value;
                }
                if (this.automationOptions.GlobalTilt.HasValue)
                {
                    this.radMaskedEditBoxTiltAngle.Text = this.automationOptions.GlobalTilt.Value.ToString(CultureInfo.InvariantCulture);
                }
                // Rectangle parts and sheets from the options are added before any DXF files, and
                // both happen before the part count is checked.
                this.ImportRectangleGeometry();
                if (this.automationOptions.DXFImportFiles != null)
                {
                    this.shapeBrowser1.ImportParts(this.automationOptions.DXFImportFiles, this.automationOptions.AutomaticImport, this.GetSolidEdgeConverters());
                }
                if (this.currentProblem.Parts.Count > 0)
                {
                    // In secondary mode the outputs are saved and an application exit is
                    // requested. Application.Exit does not end this method, so the lines after it
                    // still run.
                    if (this.automationOptions.Mode == NestingSettings.RunMode.Secondary)
                    {
                        this.SaveNestingOutputs();
                        Application.Exit();
                    }
                    this.ribbonTabParts.PerformClick();
                    this.ribbonTabParts.IsSelected = true;
                }
                if (this.automationOptions.NestingDirection.HasValue)
                {
                    // HasValue has already been checked, so the default of 0 is never the value
                    // that gets used.
                    this.angleDirectionControl.SetAngle(this.automationOptions.NestingDirection.GetValueOrDefault(0));
                }
                if (this.automationOptions.HasStopCriteria)
                {
                    // The sheet-size limit from the options is applied only when angle editing is
                    // allowed.
                    if (this.automationOptions.MaximumDifferentSheetSizes.HasValue && this.allowAngleEdit)
                    {
                        Settings.NestSettings.MaximumDifferentSheetSizes = this.automationOptions.MaximumDifferentSheetSizes.GetValueOrDefault(0);
                    }
                    // Nesting starts automatically only when stop criteria were given and the
                    // problem has at least one part and one sheet.
                    if (this.currentProblem.Parts.Count > 0 && this.currentProblem.Sheets.Count > 0)
                    {
                        this.ribbonTabNesting.PerformClick();
                        this.ribbonTabNesting.IsSelected = true;
                        this.StartNesting();
                    }
                }
            }
            // With an endpoint pool, the next waiting file is loaded at once. If none is waiting,
            // the form subscribes so that a file arriving later is handled by
            // HandleNewFileDetected.
            if (this.endpointPool != null)
            {
                this.currentEndpoint = this.endpointPool.TakeNextFile();
                if (this.currentEndpoint != null)
                {
                    this.LoadNestingXml(this.currentEndpoint.FilePath);
                    this.LoadNestingProblem();
                }
                else
                {
                    this.endpointPool.NewFileDetected += this.HandleNewFileDetected;
                }
            }
        }

        private void ImportRectangleGeometry()
        {
            // Parts are collected in a list and added in one batch; sheets are added to the sheet
            // browser one at a time below.
            List<AtlasManaged.ImportedGeometryInfo> list = new List<AtlasManaged.ImportedGeometryInfo>();
            foreach (RectanglePart current in this.automationOptions.RectangleParts)
            {
                // Sizes come in display units and are converted to millimetres, and each rectangle
                // gets a fresh id from the counter.
                ManagedRectangle managedRectangle = new ManagedRectangle(UnitSystem.UnitValToMMVal(current.XDim), UnitSystem.UnitValToMMVal(current.YDim), SequenceCounter.Next());
                ManagedGeometry polygonClone = managedRectangle.GetPolygonClone();
                // The polygon clone is given the rectangle's id, so the part keeps the id drawn
                // above.
                polygonClone.GeomID = managedRectangle.GeomID;
                AtlasManaged.ImportedGeometryInfo importedGeometryInfo = new AtlasManaged.ImportedGeometryInfo();
                importedGeometryInfo._bSheet = false;
                importedGeometryInfo.LayeredGeometry = new AtlasManaged.LayeredGeometry(polygonClone);
                importedGeometryInfo.Name = current.Name;
                importedGeometryInfo.LayeredGeometry.NestGeometry.Name = importedGeometryInfo.Name;
                // Translating by the negative minimum X and Y moves the shape so that its
                // lower-left corner sits at the origin.
                importedGeometryInfo.LayeredGeometry.Translate(-importedGeometryInfo.LayeredGeometry.NestGeometry.MinX, -importedGeometryInfo.LayeredGeometry.NestGeometry.MinY);
                importedGeometryInfo.LayeredGeometry.NestGeometry.LineColour = ColourScheme.ColourScheme.GSPartOutline;
                // This reads the global part colour set in Load, so Load has to run first.
                importedGeometryInfo.LayeredGeometry.NestGeometry.Colour = ColourScheme.ColourScheme.GSPart;
                importedGeometryInfo.LayeredGeometry.NestGeometry.Quantity = current.Quantity;
                importedGeometryInfo.LayeredGeometry.NestGeometry.Priority = current.Priority;
                PreviewHelper.RenderGeometryPreview(importedGeometryInfo.LayeredGeometry.NestGeometry, 23);
                // A geometry whose id equals -100000 is given a fresh counter value instead.
                if (importedGeometryInfo.LayeredGeometry.NestGeometry.GeomID == -100000)
                {
                    importedGeometryInfo.LayeredGeometry.NestGeometry.GeomID = SequenceCounter.Next();
                }
                list.Add(importedGeometryInfo);
            }
            // The parts browser is called only when there is at least one rectangle part.
            if (list.Count > 0)
            {
                this.shapeBrowser1.AddParts(list, true);
            }
            foreach (RectanglePart current2 in this.automationOptions.RectangleSheets)
            {
                ManagedRectangle managedRectangle2 = new ManagedRectangle(UnitSystem.UnitValToMMVal(current2.XDim), UnitSystem.UnitValToMMVal(current2.YDim), SequenceCounter.Next());
                ManagedGeometry polygonClone2 = managedRectangle2.GetPolygonClone();
                polygonClone2.GeomID = managedRectangle2.GeomID;
                AtlasManaged.ImportedGeometryInfo importedGeometryInfo2 = new AtlasManaged.ImportedGeometryInfo();
                importedGeometryInfo2._bSheet = true;
                importedGeometryInfo2.LayeredSheet = new LayeredSheet(polygonClone2);
                if (string.IsNullOrEmpty(current2.Name))
                {
                    // A missing sheet name is built from its size in the entered units. For
                    // example, 2500 by 1250 gives "Sheet (2500 x 1250)". The name is written back
                    // into the option entry itself.
                    current2.Name = string.Format("Sheet ({0} x {1})", current2.XDim, current2.YDim);
                }
                importedGeometryInfo2.Name = current2.Name;
                importedGeometryInfo2.LayeredSheet.Sheet.Name = importedGeometryInfo2.Name;
                importedGeometryInfo2.LayeredSheet.Sheet.Translate(-importedGeometryInfo2.LayeredSheet.Sheet.MinX, -importedGeometryInfo2.LayeredSheet.Sheet.MinY);
                importedGeometryInfo2.LayeredSheet.Sheet.LineColour = ColourScheme.ColourScheme.GSSheetOutline;
                importedGeometryInfo2.LayeredSheet.Sheet.Colour = ColourScheme.ColourScheme.GSSheet;
                importedGeometryInfo2.LayeredSheet.Sheet.Quantity = current2.Quantity;
                importedGeometryInfo2.LayeredSheet.Sheet.Priority = current2.Priority;
                PreviewHelper.RenderGeometryPreview(importedGeometryInfo2.LayeredSheet.Sheet, 23);
                if (importedGeometryInfo2.LayeredSheet.Sheet.GeomID == -100000)
                {
                    importedGeometryInfo2.LayeredSheet.Sheet.GeomID = SequenceCounter.Next();
                }
                // Each sheet is added together with its quantity from the options.
                this.sheetBrowser1.AddSheet(importedGeometryInfo2, current2.Quantity);
            }
        }

        private void SaveNestingOutputs()
        {
            // The output folder is created if it does not exist, and existing files in it with the
            // names written below are overwritten.
            string text = this.automationOptions.OutputFolder;
            if (!Directory.Exists(text))
            {
                Directory.CreateDirectory(text);
            }
            // Part names are made unique before the per-part DXF export and the CSV report, both
            // of which use those names.
            PartListExport.MakeNamesUnique(this.currentProblem.Parts);
            string value;
            // Each part is exported to its own DXF file in the output folder, then a CSV report
            // and a project file are written there under fixed names.
            App.Geometry.Proximity.DxfExporter.ExportIndividualDxfs(this.currentProblem.Parts, text, out value);
            PartListExport.WriteCsvReport(this.currentProblem.Parts, Path.Combine(text, "data.csv"));
            this.SaveProjectToFile(Path.Combine(text, "nestfab.nfb"));
        }

        private void InitialiseUnits()
        {
            // Loading with None as the fallback leaves the units as None when nothing is saved,
            // which triggers the first-run dialog.
            UnitSystem.LoadUnits(UnitSystem.UnitType.None);
            if (UnitSystem.CurrentUnits == UnitSystem.UnitType.None)
            {
                // The first-run dialog is modal and centred on this form. After it closes, any
                // unit other than inches, None included, falls through to the millimetre branch.
                new FirstRunForm
                {
                    StartPosition = FormStartPosition.CenterParent
                }.ShowDialog(this);
            }
            if (UnitSystem.CurrentUnits == UnitSystem.UnitType.Inches)
            {
                this.radRadioButtonINCHES.IsChecked = true;
                // The large and small area-unit labels are switched to match the length unit
                // system.
                this.radRadioButtonAreaUnitsLarge.Text = "英尺";
                this.radRadioButtonAreaUnitsSmall.Text = "英寸";
            }
            else
            {
                this.radRadioButtonMM.IsChecked = true;
                this.radRadioButtonAreaUnitsLarge.Text = "米";
                this.radRadioButtonAreaUnitsSmall.Text = "毫米";
            }
            if (UnitSystem.UseLargeAreaUnits)
            {
                this.radRadioButtonAreaUnitsLarge.IsChecked = true;
            }
            else
            {
                this.radRadioButtonAreaUnitsSmall.IsChecked = true;
            }
            // Spacing displays refresh whenever the units change. This subscription is made each
            // time the method runs.
            UnitSystem.OnUnitsChanged += this.RefreshSpacingDisplays;
        }

        private void LoadNestingProblem()
        {
            // Nothing happens when no XML problem is loaded.
            if (this.nestingXml != null)
            {
                this.currentProblem = this.nestingXml.Problem;

                // Any units value other than exactly "mm", including null, is treated as inches.
                if (this.nestingXml.Units == "mm")
                {
                    this.radRadioButtonMM.IsChecked = true;
                    UnitSystem.CurrentUnits = UnitSystem.UnitType.Millimeters;
                }
                else
                {
                    this.radRadioButtonINCHES.IsChecked = true;
                    UnitSystem.CurrentUnits = UnitSystem.UnitType.Inches;
                }
                // Units are set before these conversions, so the XML's millimetre spacings are
                // shown in the units the XML chose. Because Shown has already attached the
                // handlers, these assignments run them.
                this.minSpacingBox.Text = UnitSystem.MMValToUnitVal(this.nestingXml.Spacing).ToString(CultureInfo.InvariantCulture);
                this.radMaskedEditBoxSpacingTop.Text = UnitSystem.MMValToUnitVal(this.nestingXml.SheetEdgeSpacing).ToString(CultureInfo.InvariantCulture);

                // Repeat preferences other than the three listed leave the radio buttons
                // unchanged.
                if (this.nestingXml.NestRepeatsPreference == NorriTecXML.NestRepeatChoice.Repeat1)
                {
                    this.radRadioButtonElementRepeatNone.ToggleState = ToggleState.On;
                }
                else if (this.nestingXml.NestRepeatsPreference == NorriTecXML.NestRepeatChoice.Repeat2)
                {
                    this.radRadioButtonElementRepeatBalanced.ToggleState = ToggleState.On;
                }
                else if (this.nestingXml.NestRepeatsPreference == NorriTecXML.NestRepeatChoice.Repeat3)
                {
                    this.radRadioButtonElementRepeatPreferred.ToggleState = ToggleState.On;
                }
                // The problem is replaced by the result of CloneProblem before both browsers are bound
                // to it. This way both browsers share the same instance.
                this.currentProblem = this.currentProblem.CloneProblem(false);
                this.shapeBrowser1.NestProblem = this.currentProblem;
                this.sheetBrowser1.NestProblem = this.currentProblem;
                this.shapeBrowser1.RefreshBindings();
                this.sheetBrowser1.RefreshBindings();
                this.PopulateResults();
                this.ribbonTabParts.PerformClick();
                this.ribbonTabParts.IsSelected = true;
                // Switching to the nesting tab, enabling Start and an optional auto-start all
                // require at least one part and one sheet.
                if (this.currentProblem.Parts.Count > 0 && this.currentProblem.Sheets.Count > 0)
                {
                    this.ribbonTabNesting.PerformClick();
                    this.ribbonTabNesting.IsSelected = true;
                    this.radButtonElementStart.Enabled = true;
                    if (this.nestingXml.StartNesting)
                    {
                        this.StartNesting();
                    }
                }
                // Problems loaded from XML always use the standard parts grid, and both switch
                // buttons are disabled so that mode cannot be changed.
                this.ApplyPartsGridMode(false);
                this.radButtonElementSwitchToStandardGrid.Enabled = false;
                this.radButtonElementSwitchToDetailedGrid.Enabled = false;
            }
        }
    }
}
