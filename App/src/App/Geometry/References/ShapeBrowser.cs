/*
 * A WinForms control that lists the parts of a NestProblem in a Janus GridEX, bound through a
 * BindingSource to the problem's Parts list. It lets the user import, edit, duplicate, delete and
 * move parts to Sheets. Both the legacy wizard and the WPF importer feed AddParts, which positions
 * each filled part, renders its preview and appends it. Mutations edit nestProblem.Parts or Sheets
 * directly, call bindingSource.ResetBindings so the grid rereads the list, then raise ChangeMade,
 * which also refreshes the count labels. Most of them then call ShowSelection, which sends a
 * CadScene and statistics for the selected rows to subscribers. The NestProblem setter must run
 * before any method that reads nestProblem.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

using Janus.Windows.GridEX;

using AtlasManaged;
using System.ComponentModel;
using Import;
using System.Collections;
using App.Nesting;
using System.Windows;
using System.Windows.Interop;
using Resources;
using App.PartExport;
using App.Grid;
using AngleSelection;
using App.Editing;
using AngleDialogs;
using App.Geometry.Proximity;
using PartEditing;
using App.CadControls;
using AngleChoices;

namespace App.Geometry.References
{
    /// <summary>
    /// Acts on the NestProblem handed to it through the NestProblem property in place; the grid
    /// only shows what bindingSource exposes after each ResetBindings call.
    /// </summary>
    internal sealed class ShapeBrowser : UserControl
    {
        /// <summary>
        /// ChangeMadeHandler and PartsMovedHandler carry no data, so subscribers read the new state
        /// from the control or the problem.
        /// </summary>
        public delegate void ChangeMadeHandler();
        public delegate void SceneSelectedHandler(CadScene selectedScene);
        /// <summary>
        /// Each tuple is (label, value for the selected rows counted once, value weighted by each
        /// row's Quantity), as ShowSelection builds them.
        /// </summary>
        public delegate void ResultStatsHandler(List<Tuple<string, string, string>> statValues);
        /// <summary>
        /// The count passed is the summed grid quantity computed by UpdateQuantityForNesting.
        /// </summary>
        public delegate void QuantitiesChangedHandler(int count);
        public delegate void PartsMovedHandler();

        /// <summary>
        /// Raised after edits to parts. The constructor subscribes UpdateCountLabels, so each raise
        /// also refreshes the two count labels.
        /// </summary>
        public event ChangeMadeHandler ChangeMade;
        /// <summary>
        /// Receives the scene ShowSelection builds for the first selected row, or a placeholder
        /// scene when nothing is selected.
        /// </summary>
        public event SceneSelectedHandler ResultSelected;
        public event ResultStatsHandler ResultSelectedSendStats;
        public event QuantitiesChangedHandler QuantitiesChanged;
        /// <summary>
        /// Raised by AddParts after new parts have been bound, before ChangeMade.
        /// </summary>
        public event PartsMovedHandler OnLoadShapes;
        /// <summary>
        /// Raised when parts leave Parts for Sheets: once per MoveToSheets call, and once per moved
        /// part in ApplyPartSettings.
        /// </summary>
        public event PartsMovedHandler OnMoveToSheets;

        /// <summary>
        /// Reading returns only the grid's colour. Setting applies the same colour to the grid, its
        /// row style and the group box holding the count labels.
        /// </summary>
        public Color GridBackgroundColour
        {
            get { return garnonoGridEX1.BackColor; }
            set { this.garnonoGridEX1.BackColor = value; this.uiGroupBox1.BackColor = value; this.garnonoGridEX1.RowFormatStyle.BackColor = value; }
        }

        /// <summary>
        /// Reading returns the row text colour; setting also recolours the four count labels.
        /// </summary>
        public Color GridTextColour
        {
            get { return garnonoGridEX1.RowFormatStyle.ForeColor; }
            set 
            { 
                garnonoGridEX1.RowFormatStyle.ForeColor = value;
                labelTotalForNestingCaption.ForeColor = value;
                labelTotalForNestingVal.ForeColor = value;
                labelUniquePartsCaption.ForeColor = value;
                labelUniquePartsVal.ForeColor = value;
            }
        }

        /// <summary>
        /// UserEditRow and AppliedChanges are ExtendedGridEX events. Subscribing UpdateCountLabels
        /// to ChangeMade here means every ChangeMade raise updates the labels.
        /// </summary>
        public ShapeBrowser()
        {
            InitializeComponent();

            this.garnonoGridEX1.UserEditRow += new UserEditRowHandler(this.OnUserEditRow);
            this.garnonoGridEX1.AppliedChanges += new ExtendedGridEX.ChangesAppliedHandler(this.OnGridChangesApplied);
            this.ChangeMade += new ChangeMadeHandler(this.UpdateCountLabels);
        }

        /// <summary>
        /// Relays the grid's AppliedChanges as ChangeMade.
        /// </summary>
        private void OnGridChangesApplied()
        {
            if (ChangeMade != null) ChangeMade();
        }

        /// <summary>
        /// Shows the row count on the unique-parts label and the sum of each row's Quantity value
        /// on the total label. Null values are skipped; any other value must be a boxed int for the
        /// cast to succeed. For rows with quantities 2, null and 5, the labels show 3 and 7.
        /// </summary>
        private void UpdateCountLabels()
        {
            int quantityForNesting = 0;
            for (int i = 0; i < this.garnonoGridEX1.RowCount; i++)
            {
                GridEXRow row = this.garnonoGridEX1.GetRow(i);

                if (row.Cells["Quantity"].Value != null)
                    quantityForNesting += (int)row.Cells["Quantity"].Value;
            }

            this.labelUniquePartsVal.Text = string.Format("{0}", this.garnonoGridEX1.RowCount.ToString());
            this.labelTotalForNestingVal.Text = string.Format("{0}", quantityForNesting.ToString());
        }

        /// <summary>
        /// Writes a cell edit straight into the row's NestGeometry, then sets the cell text itself
        /// so the shown text follows the stored value. newValue goes through Convert, so a value
        /// that cannot convert throws here. Keys other than the six handled columns are ignored.
        /// </summary>
        private void OnUserEditRow(string columnKey, object newValue, ref GridEXRow row, GridEXColumn column)
        {
            if (columnKey == "Quantity")
            {
                int qty = System.Convert.ToInt32(newValue);
                ((ImportedGeometryInfo)row.DataRow).LayeredGeometry.NestGeometry.Quantity = qty;
                row.Cells[column].Text = newValue.ToString();
            }
            else if (columnKey == "AnglesID")
            {
                double value = System.Convert.ToDouble(newValue);
                ((ImportedGeometryInfo)row.DataRow).LayeredGeometry.NestGeometry.AvailableAngles = value;

                // The display text is the first value-list entry whose value equals the new angle.
                // The cast needs the list values to be doubles, as SetAngleOptions adds them. If
                // none matches, the cell text is left unchanged.
                IEnumerable<GridEXValueListItem> items = column.ValueList.Cast<GridEXValueListItem>().Where(x => (double)x.Value == value);
                
                if (items.Count() > 0)
                    row.Cells[column].Text = items.First().Text;
            }
            else if (columnKey == "Tilt")
            {
                double angle = System.Convert.ToDouble(newValue);
                ((ImportedGeometryInfo)row.DataRow).LayeredGeometry.NestGeometry.TiltAngle = angle;
                // Invariant culture keeps the decimal point as a dot whatever the locale, so 12.5
                // shows as 12.5 and not 12,5.
                row.Cells[column].Text = angle.ToString(System.Globalization.CultureInfo.InvariantCulture);
            }
            else if (columnKey == "Mirror")
            {
                bool mirror = System.Convert.ToBoolean(newValue);
                ((ImportedGeometryInfo)row.DataRow).LayeredGeometry.NestGeometry.Mirror = mirror;
                row.Cells[column].Text = newValue.ToString();
            }
            else if (columnKey == "Priority")
            {
                int priority = System.Convert.ToInt32(newValue);
                ((ImportedGeometryInfo)row.DataRow).LayeredGeometry.NestGeometry.Priority = priority;
                // The priority is used as an index into the column's value list, so it must lie
                // between 0 and the list count minus one.
                row.Cells[column].Text = column.ValueList[priority].Text;
            }
            else if (columnKey == "FillerQuantity")
            {
                int qty = System.Convert.ToInt32(newValue);
                ((ImportedGeometryInfo)row.DataRow).LayeredGeometry.NestGeometry.FillerQuantity = qty;
                row.Cells[column].Text = newValue.ToString();
            }
        }

        /// <summary>
        /// Load button handler; imports with no preset files and no converters, so the settings
        /// choose the importer.
        /// </summary>
        private void OnLoadPartsClick(object sender, EventArgs e)
        {
            this.ImportParts();
        }

        /// <summary>
        /// Opens an importer and passes the parts it returns to AddParts. The legacy wizard is used
        /// only when the setting asks for it and converters is null; supplying converters always
        /// takes the WPF path. fileNames maps a key to a file path to preload and may be null.
        /// </summary>
        public void ImportParts(Dictionary<Guid, string> fileNames = null, bool startMinimized = false, IFileConverter[] converters = null)
        {
            // Reapplies the hidden state of the text-label command and its separator before the
            // import starts, as the Load handler also does.
            this.HideUnusedMenuItems();
                       
            if (Settings.Import.LegacyImporter && converters == null)
            {
                UsageTracker.TrackEvent("LegacyImporter_Started", null, null);

                GarnonoImportWizard garnonoImportWizard = new GarnonoImportWizard(true, fileNames);

                garnonoImportWizard.StartPosition = FormStartPosition.CenterParent;

                DialogResult res = garnonoImportWizard.ShowDialog(this.FindForm());

                if (res == DialogResult.Cancel)
                {
                    UsageTracker.TrackEvent("LegacyImporter_NoParts", null, null);
                    // A cancelled wizard returns here and adds nothing, so the ParentForm.Activate
                    // call at the end is skipped.
                    return;
                }

                List<ImportedGeometryInfo> item = garnonoImportWizard.LoadedGeometry;

                // The parts of a file passed in take that file's key, as the WPF importer gives them.
                foreach (ImportedGeometryInfo part in item.Where(p => fileNames != null && fileNames.ContainsValue(p.Path)))
                {
                    // If several keys map to the same path, the key taken is the first one in the
                    // dictionary's enumeration order.
                    part.ID = fileNames.First(f => f.Value == part.Path).Key;
                }

                if (item.Count > 0)
                {
                    UsageTracker.TrackEvent("LegacyImporter_PartsFound", null, null);
                }
                else
                {
                    UsageTracker.TrackEvent("LegacyImporter_NoParts", null, null);
                }

                this.AddParts(item);
            }
            else
            {
                this.ImportPartsWithWpf(fileNames, startMinimized, converters);
            }

            // Reached after every WPF import and after any legacy import that was not cancelled.
            this.ParentForm.Activate();
        }

        // The WPF importer is kept out of ImportParts: Mono has no WPF, and it cannot compile a method that
        // names WPF types, even when the legacy branch is taken.
        private void ImportPartsWithWpf(Dictionary<Guid, string> fileNames, bool startMinimized, IFileConverter[] converters)
        {
            // A WPF window's DialogResult is a nullable bool, and only true counts as a finished
            // import. A null or false result adds nothing.
            bool asyncImport = true;
            Dictionary<Guid, ValueTuple<string, int>> importFiles = null;

            if (fileNames != null)
            {
                // Each preset file keeps the caller's key and is passed as its path paired with
                // the count 1.
                importFiles = new Dictionary<Guid, ValueTuple<string, int>>();
                foreach (Guid guid in fileNames.Keys)
                {
                    importFiles.Add(guid, new ValueTuple<string, int>(fileNames[guid], 1));
                }
            }

            ImportWPF.WPFImporter importer = new ImportWPF.WPFImporter( importFiles, startMinimized,  converters );

            importer.WindowStartupLocation = WindowStartupLocation.CenterScreen;

            if (startMinimized)
            {
                importer.WindowState = System.Windows.WindowState.Minimized;
            }

            // ParentForm is dereferenced here and again at the end of ImportParts, so this
            // control must sit on a form when importing.
            new WindowInteropHelper(importer).Owner = this.ParentForm.Handle;
            importer.ShowInTaskbar = true;

            UsageTracker.TrackEvent("ModernImporter_Started", null, null);

            // ShowDialog blocks until the importer window closes.
            importer.ShowDialog();

            if (importer.DialogResult == asyncImport)
            {
                List<ImportedGeometryInfo> item = new List<ImportedGeometryInfo>();

                // Each item pairs the parts read for one file with that file's key, and the
                // factory builds one ImportedGeometryInfo per item.
                foreach (Tuple<List<Part2>, Guid> thing in importer.GetPartAndFileIdentities())
                {
                    item.Add(ImportedPartFactory.CreateImportedGeometry(thing.Item1, thing.Item2));
                }

                if(item.Count > 0)
                {
                    UsageTracker.TrackEvent("ModernImporter_PartsFound", null, null);
                }
                else
                {
                    UsageTracker.TrackEvent("ModernImporter_NoParts", null, null);
                }

                this.AddParts(item);
            }
            else
            {
                UsageTracker.TrackEvent("ModernImporter_NoParts", null, null);
            }
        }

        /// <summary>
        /// Adds imported parts to the problem. A null or empty list returns at once with no events.
        /// Parts whose NestGeometry is not Filled are skipped without notice, yet the rebind and
        /// both events still run when the list held only such parts.
        /// </summary>
        public void AddParts(List<ImportedGeometryInfo> parts, bool applyDefaultAngles = true)
        {
            if (parts == null || parts.Count == 0)
            {
                return;
            }
            else
            {
                double anglesPreset = Settings.AngleSettings.Default;

                foreach (ImportedGeometryInfo importedGeometryInfo in parts)
                {
                    if (importedGeometryInfo.LayeredGeometry.NestGeometry.Filled == true)
                    {
                        // A GeomID still at -100000 is replaced by the next SequenceCounter value;
                        // any other id is kept.
                        if (importedGeometryInfo.LayeredGeometry.NestGeometry.GeomID == -100000)
                        {
                            importedGeometryInfo.LayeredGeometry.NestGeometry.GeomID = SequenceCounter.Next();
                        }
                        // The preview is rendered with the shape moved so its bounding box starts
                        // at (0,0). The second Translate then moves it so its reference point sits
                        // at the origin, which is where the part stays. A box with MinX 10 and
                        // MinY 5 is first moved by (-10,-5). EnsurePreviews repeats this same
                        // order.
                        importedGeometryInfo.LayeredGeometry.Translate(-importedGeometryInfo.LayeredGeometry.NestGeometry.MinX, -importedGeometryInfo.LayeredGeometry.NestGeometry.MinY);

                        if (applyDefaultAngles)
                        {
                            // With applyDefaultAngles true, any angles the importer set are
                            // overwritten by the default preset from settings.
                            importedGeometryInfo.LayeredGeometry.NestGeometry.AvailableAngles = anglesPreset;
                        }

                        PreviewHelper.RenderGeometryPreview(importedGeometryInfo.LayeredGeometry.NestGeometry, 29);
                        importedGeometryInfo.LayeredGeometry.Translate(-importedGeometryInfo.LayeredGeometry.NestGeometry.GetReferencePoint().X, -importedGeometryInfo.LayeredGeometry.NestGeometry.GetReferencePoint().Y);
                        this.nestProblem.Parts.Add(importedGeometryInfo);
                    }
                }
                
                // ResetBindings(false) makes the grid reread the list; false tells the
                // BindingSource that only the items changed, not the list's schema.
                this.bindingSource.ResetBindings(false);

                if (OnLoadShapes != null) this.OnLoadShapes();

                if (ChangeMade != null) this.ChangeMade();
            }
        }

        /// <summary>
        /// Lets callers make the grid reread Parts after they edit it from outside this control.
        /// </summary>
        public void RefreshBindings()
        {
            this.bindingSource.ResetBindings(false);
        }

        /// <summary>
        /// Set only through the NestProblem property. Most methods here dereference it without a
        /// null check, so it must be set before they run.
        /// </summary>
        private NestProblem nestProblem;

        public NestProblem NestProblem
        {
            set
            {
                // The binding source then lists this problem's Parts, because DataMember is set to
                // Parts in the designer code (and again here: Mono's BindingSource drops it when
                // DataSource is set).
                this.nestProblem = value;
                this.bindingSource.DataSource = this.nestProblem;
                this.bindingSource.DataMember = "Parts";
            }
        }

        /// <summary>
        /// Shows the exception message of a grid data error in a message box.
        /// </summary>
        private void OnDataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            System.Windows.Forms.MessageBox.Show(e.Exception.Message);
        }

        /// <summary>
        /// Does nothing in design mode. At run time it hides the two menu items and calls
        /// ConfigureGrid.
        /// </summary>
        private void ShapeBrowser_Load(object sender, EventArgs e)
        {
            if (this.DesignMode)
                return;

            this.HideUnusedMenuItems();
            this.ConfigureGrid();
        }

        /// <summary>
        /// Looks the commands up by key in ContextMenu1 and makes the Separator2 entry and the
        /// text-label command invisible, matching their designer settings.
        /// </summary>
        private void HideUnusedMenuItems()
        {
            commandManager.ContextMenus["ContextMenu1"].Commands["Separator2"].Visible = Janus.Windows.UI.InheritableBoolean.False;
            commandManager.ContextMenus["ContextMenu1"].Commands["CommandEditTextLabels"].Visible = Janus.Windows.UI.InheritableBoolean.False;
        }        

        private void ConfigureGrid()
        {
        }

        /// <summary>
        /// Selects every row whose part has a GeomID in geomIds and scrolls to the first one in row
        /// order. The index in the GetRows array is used as the selection index. An empty list just
        /// clears the selection.
        /// </summary>
        public void SelectGeomIds(List<int> geomIds)
        {
            this.garnonoGridEX1.SelectedItems.Clear();

            GridEXRow[] gridEXRowArray = this.garnonoGridEX1.GetRows();
            bool firstMatch = true;

            for (int i = 0; i < gridEXRowArray.Length; i++)
            {
                GridEXRow gridEXRow = gridEXRowArray[i];
                ImportedGeometryInfo importedGeometryInfo = (ImportedGeometryInfo)gridEXRow.DataRow;

                if (geomIds.Contains(importedGeometryInfo.LayeredGeometry.NestGeometry.GeomID))
                {
                    if (firstMatch)
                    {
                        this.garnonoGridEX1.MoveTo(gridEXRow);
                        firstMatch = false;
                    }

                    this.garnonoGridEX1.SelectedItems.Add(i);
                }
            }
        }

		/// <summary>
		/// Moves the selected parts from Parts to Sheets. Each part is flagged as a sheet. A part
		/// with no LayeredSheet yet gets one built from a clone of its NestGeometry; an existing
		/// LayeredSheet is kept.
		/// </summary>
		public void MoveToSheets()
		{
			if (this.garnonoGridEX1.SelectedItems.Count == 0)
			{
				return;
			}
			// The selected parts are read into a list first, so the moves below work on a fixed
			// set and never read SelectedItems while Parts changes.
			List<ImportedGeometryInfo> list = new List<ImportedGeometryInfo>();

			for (int i = 0; i < this.garnonoGridEX1.SelectedItems.Count; i++)
			{
				ImportedGeometryInfo importedGeometryInfo = (ImportedGeometryInfo)this.garnonoGridEX1.SelectedItems[i].GetRow().DataRow;
				list.Add(importedGeometryInfo);
			}

			foreach (ImportedGeometryInfo importedGeometryInfo2 in list)
			{
                importedGeometryInfo2._bSheet = true;

                if (importedGeometryInfo2.LayeredSheet == null)
                {
                    importedGeometryInfo2.LayeredSheet = new LayeredSheet(importedGeometryInfo2.LayeredGeometry.NestGeometry.Clone());
                }

                this.nestProblem.Sheets.Add(importedGeometryInfo2);
                this.nestProblem.Parts.Remove(importedGeometryInfo2);
			}

            // The grid is rebound before OnMoveToSheets and ChangeMade. ShowSelection runs last,
            // so subscribers get the scene for the selection left after the move.
            bindingSource.ResetBindings(false);

            if (OnMoveToSheets != null)
            {
                this.OnMoveToSheets();
            }

            if (ChangeMade != null)
            {
                this.ChangeMade();
            }

            this.ShowSelection();
		}

        /// <summary>
        /// Opens the text-label dialog on the first selected part only; other selected rows are
        /// ignored and no ChangeMade is raised afterwards.
        /// </summary>
        private void EditTextLabels()
        {
            if (garnonoGridEX1.SelectedItems.Count == 0)
            {
                return;
            }
            AddTextLabelForm addTextLabelForm = new AddTextLabelForm(((ImportedGeometryInfo)this.garnonoGridEX1.SelectedItems[0].GetRow().DataRow).LayeredGeometry);

            addTextLabelForm.StartPosition = FormStartPosition.CenterParent;

            addTextLabelForm.ShowDialog();
            
            bindingSource.ResetBindings(false);
            this.ShowSelection();
        }

        /// <summary>
        /// Adds a copy of each selected part with a fresh GeomID and the clone suffix in brackets
        /// after its name, so Bracket becomes Bracket(suffix). A new preview is rendered for the
        /// copy, but its geometry is not translated again.
        /// </summary>
        public void DuplicateSelected()
        {
            if (garnonoGridEX1.SelectedItems.Count == 0)
            {
                return;
            }

            List<ImportedGeometryInfo> list = new List<ImportedGeometryInfo>();
            for (int i = 0; i < this.garnonoGridEX1.SelectedItems.Count; i++)
            {
                ImportedGeometryInfo importedGeometryInfo = (ImportedGeometryInfo)this.garnonoGridEX1.SelectedItems[i].GetRow().DataRow;
                ImportedGeometryInfo importedGeometryInfo2 = importedGeometryInfo.Clone();
                importedGeometryInfo2.LayeredGeometry.NestGeometry.GeomID = SequenceCounter.Next();
                importedGeometryInfo2.Name = importedGeometryInfo.Name + "(" + GeneralStrings.ShapeBrowser_Str_Clone + ")";
                PreviewHelper.RenderGeometryPreview(importedGeometryInfo2.LayeredGeometry.NestGeometry, 29);
                list.Add(importedGeometryInfo2);
            }

            foreach (ImportedGeometryInfo importedGeometryInfo3 in list)
            {
                this.nestProblem.Parts.Add(importedGeometryInfo3);
            }

            this.bindingSource.ResetBindings(false);

            // its all a bit hacky but anyway!
            this.garnonoGridEX1.SelectedItems.Clear();
            // Each copy is reselected by finding the first row whose Name equals its name. If an
            // earlier row already has that name, that row is the one selected.
            foreach (ImportedGeometryInfo importedGeometryInfo4 in list)
            {
                foreach (GridEXRow gridEXRow in this.garnonoGridEX1.GetRows())
                {
                    if (((ImportedGeometryInfo)gridEXRow.DataRow).Name == importedGeometryInfo4.Name)
                    {
                        this.garnonoGridEX1.SelectedItems.Add(gridEXRow.Position);
                        break;
                    }
                }
            }

            if (ChangeMade != null) this.ChangeMade();

            this.ShowSelection();
        }

        /// <summary>
        /// Passes the selected parts to SimplePartEditor by reference, then rebinds the grid and
        /// resends the selection. No ChangeMade is raised here.
        /// </summary>
        public void ModifySelected()
        {
            if (garnonoGridEX1.SelectedItems.Count == 0)
            {
                return;
            }

            List<ImportedGeometryInfo> list = new List<ImportedGeometryInfo>();
            foreach (GridEXSelectedItem gridEXSelectedItem in garnonoGridEX1.SelectedItems)
            {
                list.Add((ImportedGeometryInfo)gridEXSelectedItem.GetRow().DataRow);
            }

            SimplePartEditor partEditor = new SimplePartEditor(ref list);          

            partEditor.StartPosition = FormStartPosition.CenterParent;
            partEditor.ShowDialog();

            bindingSource.ResetBindings(false);

            this.ShowSelection();
        }
 
        /// <summary>
        /// Renders a preview for each part in Parts whose Preview is null, using AddParts'
        /// translate, render, translate order. Parts that already have a preview are neither
        /// rendered nor moved.
        /// </summary>
        public void EnsurePreviews()
        {
            bindingSource.ResetBindings(false); //THIS DOES HELP, LIKE REFRESHING THE GUI WHERE WE EDIT THE POLYS

            foreach (ImportedGeometryInfo part in nestProblem.Parts)
            {
                if (part.LayeredGeometry.NestGeometry.Preview == null)
                {
                    part.LayeredGeometry.Translate(-part.LayeredGeometry.NestGeometry.MinX, -part.LayeredGeometry.NestGeometry.MinY);
                    PreviewHelper.RenderGeometryPreview(part.LayeredGeometry.NestGeometry, 29);
                    part.LayeredGeometry.Translate(-part.LayeredGeometry.NestGeometry.GetReferencePoint().X, -part.LayeredGeometry.NestGeometry.GetReferencePoint().Y);
                }
            }
        }

        /// <summary>
        /// Selection changes and focus entering the grid both resend the scene and stats.
        /// </summary>
        private void garnonoGridEX1_SelectionChanged(object sender, EventArgs e)
        {
            ShowSelection();
        }

        private void garnonoGridEX1_Enter(object sender, EventArgs e)
        {
            ShowSelection();
        }

        /// <summary>
        /// Sends the view for the current selection. While ResultSelected has no subscriber,
        /// nothing is sent at all, stats included.
        /// </summary>
        private void ShowSelection()
        {
            if (ResultSelected != null)
            {
                // With no selection or no parts, subscribers get a scene holding a single
                // ManagedLine built from coordinates 0 and 0.01, plus an empty stats list.
                if (garnonoGridEX1.SelectedItems.Count == 0 || nestProblem.Parts.Count == 0)
                {
                    CadScene s = new CadScene();

                    ManagedLine tinyLine = new ManagedLine(0, 0.01, 0, 0.01);

                    s.AddShape(tinyLine);

                    ResultSelected(s);

                    List <Tuple<string, string, string>> tuples = new List<Tuple<string, string, string>>();
                    if (ResultSelectedSendStats != null) ResultSelectedSendStats(tuples);

                    return;
                }

                double useMaxX = -100000000000;
                double useMaxY = -100000000000;
                foreach (ImportedGeometryInfo importedGeometryInfo in this.nestProblem.Sheets)
                {
                    if (importedGeometryInfo.LayeredSheet.Sheet.MaxX > useMaxX)
                    {
                        useMaxX = importedGeometryInfo.LayeredSheet.Sheet.MaxX;
                    }
                    if (importedGeometryInfo.LayeredSheet.Sheet.MaxY > useMaxY)
                    {
                        useMaxY = importedGeometryInfo.LayeredSheet.Sheet.MaxY;
                    }
                }
                foreach (ImportedGeometryInfo importedGeometryInfo2 in this.nestProblem.Parts)
                {
                    if (importedGeometryInfo2.LayeredGeometry.NestGeometry.MaxX > useMaxX)
                    {
                        useMaxX = importedGeometryInfo2.LayeredGeometry.NestGeometry.MaxX;
                    }
                    if (importedGeometryInfo2.LayeredGeometry.NestGeometry.MaxY > useMaxY)
                    {
                        useMaxY = importedGeometryInfo2.LayeredGeometry.NestGeometry.MaxY;
                    }
                }
                // The scene shows only the first selected row. Its LayeredGeometry is cloned, and
                // Filled is set on the clone before it goes into the scene.
                LayeredGeometry layeredGeometry = ((ImportedGeometryInfo)this.garnonoGridEX1.SelectedItems[0].GetRow().DataRow).LayeredGeometry.Clone();
                layeredGeometry.NestGeometry.Filled = true;
                CadScene cadScene = new CadScene();
                cadScene.AddLayeredGeometry(layeredGeometry, true);
                ResultSelected(cadScene);

                // Stats cover all selected rows. Each total is kept twice: once per part, and once
                // multiplied by that part's Quantity.
                if (ResultSelectedSendStats != null)
                {
                    List<Tuple<string, string, string>> tuples = new List<Tuple<string, string, string>>();
                    int num = garnonoGridEX1.SelectedItems.Count;
                    double total_area = 0;
                    double total_perim = 0;
                    double totalForNestingArea = 0;
                    double totalForNestingPerim = 0;
                    int piercings = 0;
                    int totalForNestingPiercings = 0;

                    int totalForNesting = 0;
                    Dictionary<string, DoublePair> dict = new Dictionary<string, DoublePair>();

                    for (int i = 0; i < num; ++i)
                    {
                        LayeredGeometry geom = ((ImportedGeometryInfo)garnonoGridEX1.SelectedItems[i].GetRow().DataRow).LayeredGeometry;
                        totalForNesting += geom.NestGeometry.Quantity;
                        double area = geom.NestGeometry.Area;
                        total_area += area;
                        totalForNestingArea += area * geom.NestGeometry.Quantity;

                        double perim = geom.NestGeometry.PerimeterLength;
                        total_perim += perim;
                        totalForNestingPerim += perim * geom.NestGeometry.Quantity;

                        // A ManagedShape counts its member count minus one as piercings; geometry
                        // of any other type counts none here.
                        if (geom.NestGeometry is ManagedShape)
                        {
                            int p = ((ManagedShape)geom.NestGeometry).Members.Count - 1;
                            piercings += p;
                            totalForNestingPiercings += p * geom.NestGeometry.Quantity;
                        }
                        // Perimeter is also split by DXF layer name. Each layer's DoublePair holds
                        // the plain sum in First and the quantity-weighted sum in Second, across
                        // all selected parts.
                        Dictionary<string, double> geomLayerTimeData = geom.GetPerimeterByDxfLayer();

                        foreach (string geomLayer in geomLayerTimeData.Keys)
                        {
                            if (!dict.ContainsKey(geomLayer))
                            {
                                dict.Add(geomLayer, new DoublePair(0, 0));
                            }

                            dict[geomLayer].First += geomLayerTimeData[geomLayer];
                            dict[geomLayer].Second += geomLayerTimeData[geomLayer] * geom.NestGeometry.Quantity;
                        }
                    }
                    // Adds one piercing per selected part and one per unit of quantity. A
                    // ManagedShape with 3 members and Quantity 5 gives 2 + 1 = 3 piercings, and 10
                    // + 5 = 15 for nesting.
                    piercings += num;
                    totalForNestingPiercings += totalForNesting;
                    // Rows come in a fixed order: count, area, cut length and piercings, then a
                    // blank spacer, a heading, and one row per layer sorted by the default string
                    // comparer. Area and length are converted from millimetres to the current unit
                    // system and carry its unit label.
                    tuples.Add(new Tuple<string, string, string>("所选零件", num.ToString(), totalForNesting.ToString()));
                    tuples.Add(new Tuple<string, string, string>("面积", UnitsHelper.UnitSystem.ConvertAreaInMM2ToUnitStr(total_area) + " " + UnitsHelper.UnitSystem.GetAreaUnitString(), UnitsHelper.UnitSystem.ConvertAreaInMM2ToUnitStr(totalForNestingArea) + " " + UnitsHelper.UnitSystem.GetAreaUnitString()));
                    tuples.Add(new Tuple<string, string, string>("切割距离", UnitsHelper.UnitSystem.MMValToUnitValStr(total_perim) + " " + UnitsHelper.UnitSystem.CurrentUnitsLabel, UnitsHelper.UnitSystem.MMValToUnitValStr(totalForNestingPerim) + " " + UnitsHelper.UnitSystem.CurrentUnitsLabel));
                    tuples.Add(new Tuple<string, string, string>("贯穿数量", piercings.ToString(), totalForNestingPiercings.ToString()));
                    tuples.Add(new Tuple<string, string, string>("", "", ""));
                    tuples.Add(new Tuple<string, string, string>("按图层切割距离", "", ""));

                    List<string> dictKeysSorted = dict.Keys.ToList();
                    dictKeysSorted.Sort();

                    foreach (string key in dictKeysSorted)
                    {
                        tuples.Add(new Tuple<string, string, string>(key, UnitsHelper.UnitSystem.MMValToUnitValStr(dict[key].First) + " " + UnitsHelper.UnitSystem.CurrentUnitsLabel, UnitsHelper.UnitSystem.MMValToUnitValStr(dict[key].Second) + " " + UnitsHelper.UnitSystem.CurrentUnitsLabel));
                    }

                    ResultSelectedSendStats(tuples);
                }
            }
        }

        /// <summary>
        /// Raises ChangeMade for any cell change. A Quantity change also recomputes the total from
        /// the current row's position, which raises ChangeMade a second time.
        /// </summary>
        private void garnonoGridEX1_CellValueChanged(object sender, ColumnActionEventArgs e)
        {
            if (ChangeMade != null) this.ChangeMade();

            if (e.Column.Key != "Quantity")
                return;

            UpdateQuantityForNesting(this.garnonoGridEX1.CurrentRow.Position);
        }

        /// <summary>
        /// Row count changes recompute the total from cell texts alone.
        /// </summary>
        private void garnonoGridEX1_RowCountChanged(object sender, EventArgs e)
        {
            UpdateQuantityForNesting(-1);
        }

        /// <summary>
        /// Sums the Quantity of each grid row into totalQuantity and reports it. With rowPosition
        /// -1, each row's Quantity cell text is parsed. Otherwise every selected row counts the
        /// current Quantity value from GetValue instead of its own text. Empty, unparsable or
        /// negative values count as 0. Rows 3, 7 (selected, edited) and -2 give 3 + 7 + 0 = 10.
        /// </summary>
        private void UpdateQuantityForNesting(int rowPosition)
        {
            int quantityForNesting = 0;
            int newQty = -1;
            
            if (rowPosition != -1)
            {
                string newQtyStr = this.garnonoGridEX1.GetValue("Quantity").ToString();

                if (newQtyStr == "")
                {
                    newQty = 0;
                }
                else if (!int.TryParse(newQtyStr, out newQty) || newQty < 0)
                {
                    newQty = 0;
                }
            }

            for (int i = 0; i < this.garnonoGridEX1.RowCount; ++i)
            {
                GridEXRow partRow = this.garnonoGridEX1.GetRow(i);

                if (partRow.Selected && rowPosition != -1)
                {
                    quantityForNesting += newQty;
                }
                else
                {
                    int qty = 0;
                    if (! int.TryParse(partRow.Cells["Quantity"].Text, out qty))
                    {
                        qty = 0;
                    }

                    if (qty < 0)
                    {
                        qty = 0;
                    }

                    quantityForNesting += qty;
                }
            }

            // Stored before the events fire, so handlers that read QuantityForNesting see the new
            // total.
            totalQuantity = quantityForNesting;

            if (ChangeMade != null) this.ChangeMade();

            if (QuantitiesChanged != null) this.QuantitiesChanged(quantityForNesting);
        }

        /// <summary>
        /// Returns the last total from UpdateQuantityForNesting, or 0 until it has run.
        /// </summary>
        public int QuantityForNesting { get { return totalQuantity; } }

        private int totalQuantity;

        /// <summary>
        /// After a cell edit ends, the total is recomputed from cell texts.
        /// </summary>
        private void garnonoGridEX1_CellEdited(object sender, ColumnActionEventArgs e)
        {
            this.UpdateQuantityForNesting(-1);
        }

        /// <summary>
        /// Sends a context-menu command to the method matching its key; a null or unknown key does
        /// nothing. Every target except ImportParts returns early on an empty selection.
        /// </summary>
        private void partsContextMenu_CommandClick(object sender, Janus.Windows.UI.CommandBars.CommandEventArgs e)
        {
            string text = e.Command.Key;

            if (text != null)
            {
                if (!(text == "CommandLoadParts"))
                {
                    if (!(text == "CommandDelete"))
                    {
                        if (!(text == "CommandMoveToSheets"))
                        {
                            if (!(text == "CommandEditTextLabels"))
                            {
                                if (!(text == "CommandDuplicatePart"))
                                {
                                    if (!(text == "CommandModifySelected"))
                                    {
                                        return;
                                    }

                                    this.ModifySelected();
                                }
                                else
                                {
                                    this.DuplicateSelected();
                                }
                            }
                            else
                            {
                                this.EditTextLabels();
                            }
                        }
                        else
                        {
                            this.MoveToSheets();
                        }
                    }
                    else
                    {
                        this.DeleteSelected();
                    }
                }
                else
                {
                    this.ImportParts();
                }
            }
        }

        /// <summary>
        /// Removes the selected parts from Parts only; Sheets are left as they are. The parts are
        /// gathered first, as in MoveToSheets.
        /// </summary>
        public void DeleteSelected()
        {
            if (this.garnonoGridEX1.SelectedItems.Count == 0)
            {
                return;
            }
            List<ImportedGeometryInfo> list = new List<ImportedGeometryInfo>();
            for (int i = 0; i < this.garnonoGridEX1.SelectedItems.Count; i++)
            {
                ImportedGeometryInfo importedGeometryInfo = (ImportedGeometryInfo)this.garnonoGridEX1.SelectedItems[i].GetRow().DataRow;
                list.Add(importedGeometryInfo);
            }
            foreach (ImportedGeometryInfo importedGeometryInfo2 in list)
            {
                nestProblem.Parts.Remove(importedGeometryInfo2);
            }
            bindingSource.ResetBindings(false);

            if (ChangeMade != null) this.ChangeMade();

            this.ShowSelection();
        }

        /// <summary>
        /// Each row's Name and FirstLabel cells use their own text as tooltip; a cell that is null
        /// is skipped.
        /// </summary>
        private void garnonoGridEX1_FormattingRow(object sender, RowLoadEventArgs e)
        {
            if (e.Row.Cells["Name"] != null)
            {
                e.Row.Cells["Name"].ToolTipText = e.Row.Cells["Name"].Text;
            }

            if (e.Row.Cells["FirstLabel"] != null)
            {
                e.Row.Cells["FirstLabel"].ToolTipText = e.Row.Cells["FirstLabel"].Text;
            }
        }

        /// <summary>
        /// Rows deleted through the grid itself raise ChangeMade, the same as DeleteSelected.
        /// </summary>
        private void garnonoGridEX1_RecordsDeleted(object sender, EventArgs e)
        {
            if (ChangeMade != null) this.ChangeMade();
        }

        /// <summary>
        /// Replaces the AnglesID column's choices. Each item's double is the stored value and its
        /// string the shown text. OnUserEditRow compares these values as doubles.
        /// </summary>
        public void SetAngleOptions(List<Tuple<double, string>> angleOptions)
        {
            GridEXColumn gridEXColumn = this.garnonoGridEX1.RootTable.Columns["AnglesID"];
            gridEXColumn.ValueList.Clear();
            foreach (Tuple<double, string> item in angleOptions)
            {
                gridEXColumn.ValueList.Add(new GridEXValueListItem(item.Item1, item.Item2));
            }
        }

        /// <summary>
        /// Delete, text-label and move commands are disabled when nothing is selected. Duplicate
        /// and modify stay enabled, but their methods do nothing on an empty selection.
        /// </summary>
        private void partsContextMenu_Popup(object sender, EventArgs e)
        {
            Janus.Windows.UI.InheritableBoolean normalState = Janus.Windows.UI.InheritableBoolean.True;

            if (this.garnonoGridEX1.SelectedItems.Count == 0)
            {
                normalState = Janus.Windows.UI.InheritableBoolean.False;
            }

            this.commandManager.ContextMenus["ContextMenu1"].Commands["CommandDelete"].Enabled = normalState;
            this.commandManager.ContextMenus["ContextMenu1"].Commands["CommandEditTextLabels"].Enabled = normalState;
            this.commandManager.ContextMenus["ContextMenu1"].Commands["CommandMoveToSheets"].Enabled = normalState;
        }

        /// <summary>
        /// Shows or hides the move-to-sheets command in ContextMenu1.
        /// </summary>
        public bool AllowMoveToSheets 
        {
            get { return this.commandManager.ContextMenus["ContextMenu1"].Commands["CommandMoveToSheets"].IsVisible; }
            set { this.commandManager.ContextMenus["ContextMenu1"].Commands["CommandMoveToSheets"].IsVisible = value; }
        }

        /// <summary>
        /// Opens AngleEdit with the preset list chosen by presetOption and, on OK, writes its
        /// angles to each selected part. EnsurePreviews then only touches parts lacking a preview.
        /// </summary>
        public void ChangeAngles(bool presetOption = false)
        {
            if (this.garnonoGridEX1.SelectedItems.Count == 0)
            {
                return;
            }
            AngleEdit angleEdit = new AngleEdit(AnglePresetsForm.GetPresetAngles(presetOption));
            if (angleEdit.ShowDialog() == DialogResult.OK)
            {
                for (int i = 0; i < this.garnonoGridEX1.SelectedItems.Count; i++)
                {
                    ((ImportedGeometryInfo)this.garnonoGridEX1.SelectedItems[i].GetRow().DataRow).LayeredGeometry.NestGeometry.AvailableAngles = angleEdit.GetAngles();
                }
                this.EnsurePreviews();

                if (ChangeMade != null) this.ChangeMade();
            }
        }

        /// <summary>
        /// Same flow as ChangeAngles, writing the dialog's tilt angle to each selected part.
        /// </summary>
        public void ChangeTilt(bool tiltOption)
        {
            if (this.garnonoGridEX1.SelectedItems.Count == 0)
            {
                return;
            }
            TiltEdit tiltEdit = new TiltEdit();

            if (tiltEdit.ShowDialog() == DialogResult.OK)
            {
                for (int i = 0; i < this.garnonoGridEX1.SelectedItems.Count; i++)
                {
                    ((ImportedGeometryInfo)this.garnonoGridEX1.SelectedItems[i].GetRow().DataRow).LayeredGeometry.NestGeometry.TiltAngle = tiltEdit.GetTiltAngle();
                }

                this.EnsurePreviews();

                if (ChangeMade != null) this.ChangeMade();
            }
        }

        /// <summary>
        /// On OK, sets each selected part's Quantity to the parsed dialog value.
        /// </summary>
        public void SetQuantity()
        {
            if (this.garnonoGridEX1.SelectedItems.Count == 0)
            {
                return;
            }
            QuantityEdit quantityEdit = new QuantityEdit("Edit");

            if (quantityEdit.ShowDialog() == DialogResult.OK)
            {
                for (int i = 0; i < this.garnonoGridEX1.SelectedItems.Count; i++)
                {
                    ((ImportedGeometryInfo)this.garnonoGridEX1.SelectedItems[i].GetRow().DataRow).LayeredGeometry.NestGeometry.Quantity = quantityEdit.ParseQuantity();
                }

                this.EnsurePreviews();

                if (ChangeMade != null) this.ChangeMade();
            }
        }

        /// <summary>
        /// Multiplies each selected Quantity by the dialog value, but only when that value is above
        /// 1. Quantity 4 with factor 3 becomes 12; a factor of 1 or less leaves every quantity as
        /// it was.
        /// </summary>
        public void MultiplyQuantity()
        {
            if (this.garnonoGridEX1.SelectedItems.Count == 0)
            {
                return;
            }
            QuantityEdit quantityEdit = new QuantityEdit("Multiply");

            if (quantityEdit.ShowDialog() == DialogResult.OK && quantityEdit.ParseQuantity() > 1)
            {
                for (int i = 0; i < this.garnonoGridEX1.SelectedItems.Count; i++)
                {
                    ((ImportedGeometryInfo)this.garnonoGridEX1.SelectedItems[i].GetRow().DataRow).LayeredGeometry.NestGeometry.Quantity *= quantityEdit.ParseQuantity();
                }

                this.EnsurePreviews();

                if (ChangeMade != null) this.ChangeMade();
            }
        }

        /// <summary>
        /// Applies settings to each part in Parts whose ID equals partId; with no match, nothing
        /// changes and no event fires. An empty name keeps the current name and NaN angles keep the
        /// current angles. All other values overwrite, including the defaults of 0 for tilt and
        /// filler quantity.
        /// </summary>
        public void ApplyPartSettings(Guid partId, string name, int quantity, double angles, bool mirror, int priority, double tiltAngle = 0, int fillerQuantity = 0, bool makeSheet = false)
        {
            // The loop runs over this FindAll result and not over Parts, so removing a part from
            // Parts inside it does not disturb the iteration.
            List<ImportedGeometryInfo> list = nestProblem.Parts.FindAll((ImportedGeometryInfo part) => part.ID == partId);

            foreach (ImportedGeometryInfo importedGeometryInfo in list)
            {
                if (name != "")
                {
                    importedGeometryInfo.Name = name;
                }
                importedGeometryInfo.LayeredGeometry.NestGeometry.Quantity = quantity;
                importedGeometryInfo.LayeredGeometry.NestGeometry.FillerQuantity = fillerQuantity;
                if (!double.IsNaN(angles))
                {
                    importedGeometryInfo.LayeredGeometry.NestGeometry.AvailableAngles = angles;
                }
                importedGeometryInfo.LayeredGeometry.NestGeometry.Mirror = mirror;
                importedGeometryInfo.LayeredGeometry.NestGeometry.Priority = priority;
                importedGeometryInfo.LayeredGeometry.NestGeometry.TiltAngle = tiltAngle;

                // makeSheet moves the part as MoveToSheets does, but rebinds and raises
                // OnMoveToSheets once for each moved part.
                if (makeSheet)
                {
                    importedGeometryInfo._bSheet = true;

                    if (importedGeometryInfo.LayeredSheet == null)
                    {
                        importedGeometryInfo.LayeredSheet = new LayeredSheet(importedGeometryInfo.LayeredGeometry.NestGeometry.Clone());
                    }

                    this.nestProblem.Sheets.Add(importedGeometryInfo);
                    this.nestProblem.Parts.Remove(importedGeometryInfo);

                    this.bindingSource.ResetBindings(false);

                    if (OnMoveToSheets != null)
                    {
                        this.OnMoveToSheets();
                    }
                }
            }

            if (list.Count > 0)
            {
                this.EnsurePreviews();

                if (ChangeMade != null) this.ChangeMade();
            }
        }

        /// <summary>
        /// Angle, mirror and priority columns follow hideNestingColumns alone. Tilt and
        /// FillerQuantity are shown only when the nesting columns are shown and their own flag is
        /// set. Every column's width is reset to 100 whether or not it is shown.
        /// </summary>
        public void SetColumnVisibility(bool hideNestingColumns, bool showTilt , bool showFillerQuantity = false)
        {
            this.garnonoGridEX1.RootTable.Columns["AnglesID"].Visible = !hideNestingColumns;
            this.garnonoGridEX1.RootTable.Columns["AnglesID"].Width = 100;

            this.garnonoGridEX1.RootTable.Columns["Mirror"].Visible = !hideNestingColumns;
            this.garnonoGridEX1.RootTable.Columns["Mirror"].Width = 100;

            this.garnonoGridEX1.RootTable.Columns["Tilt"].Visible = !hideNestingColumns & showTilt;
            this.garnonoGridEX1.RootTable.Columns["Tilt"].Width = 100;

            this.garnonoGridEX1.RootTable.Columns["FillerQuantity"].Visible = !hideNestingColumns & showFillerQuantity;
            this.garnonoGridEX1.RootTable.Columns["FillerQuantity"].Width = 100;

            this.garnonoGridEX1.RootTable.Columns["Priority"].Visible = !hideNestingColumns;
            this.garnonoGridEX1.RootTable.Columns["Priority"].Width = 100;
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // The designer's component container owns commandManager and bindingSource, so
            // disposing it releases them.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ShapeBrowser));
            GridEXLayout garnonoGridEX1_DesignTimeLayout = new GridEXLayout();
            anglesIDDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewComboBoxColumn();
            quantityDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.AnglesID = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.Quantity = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.commandManager = new Janus.Windows.UI.CommandBars.UICommandManager(this.components);
            this.BottomRebar1 = new Janus.Windows.UI.CommandBars.UIRebar();
            this.CommandLoadParts = new Janus.Windows.UI.CommandBars.UICommand("CommandLoadParts");
            this.CommandMoveToSheets = new Janus.Windows.UI.CommandBars.UICommand("CommandMoveToSheets");
            this.CommandEditTextLabels = new Janus.Windows.UI.CommandBars.UICommand("CommandEditTextLabels");
            this.CommandDelete = new Janus.Windows.UI.CommandBars.UICommand("CommandDelete");
            this.CommandDuplicatePart = new Janus.Windows.UI.CommandBars.UICommand("CommandDuplicatePart");
            this.CommandModifySelected = new Janus.Windows.UI.CommandBars.UICommand("CommandModifySelected");
            this.partsContextMenu = new Janus.Windows.UI.CommandBars.UIContextMenu();
            this.CommandLoadParts2 = new Janus.Windows.UI.CommandBars.UICommand("CommandLoadParts");
            this.Separator2 = new Janus.Windows.UI.CommandBars.UICommand("Separator");
            this.CommandDuplicatePart1 = new Janus.Windows.UI.CommandBars.UICommand("CommandDuplicatePart");
            this.CommandModifySelected1 = new Janus.Windows.UI.CommandBars.UICommand("CommandModifySelected");
            this.CommandDelete1 = new Janus.Windows.UI.CommandBars.UICommand("CommandDelete");
            this.Separator11 = new Janus.Windows.UI.CommandBars.UICommand("Separator1");
            this.CommandEditTextLabels1 = new Janus.Windows.UI.CommandBars.UICommand("CommandEditTextLabels");
            this.Separator21 = new Janus.Windows.UI.CommandBars.UICommand("Separator2");
            this.CommandMoveToSheets2 = new Janus.Windows.UI.CommandBars.UICommand("CommandMoveToSheets");
            this.LeftRebar1 = new Janus.Windows.UI.CommandBars.UIRebar();
            this.RightRebar1 = new Janus.Windows.UI.CommandBars.UIRebar();
            this.TopRebar1 = new Janus.Windows.UI.CommandBars.UIRebar();
            this.garnonoGridEX1 = new ExtendedGridEX();
            this.bindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.CommandLoadParts1 = new Janus.Windows.UI.CommandBars.UICommand("CommandLoadParts");
            this.Separator1 = new Janus.Windows.UI.CommandBars.UICommand("Separator");
            this.CommandMoveToSheets1 = new Janus.Windows.UI.CommandBars.UICommand("CommandMoveToSheets");
            this.uiGroupBox1 = new Janus.Windows.EditControls.UIGroupBox();
            this.labelUniquePartsCaption = new System.Windows.Forms.Label();
            this.labelUniquePartsVal = new System.Windows.Forms.Label();
            this.labelTotalForNestingCaption = new System.Windows.Forms.Label();
            this.labelTotalForNestingVal = new System.Windows.Forms.Label();
            this.commandManager.BeginInit();
            this.BottomRebar1.BeginInit();
            this.partsContextMenu.BeginInit();
            this.LeftRebar1.BeginInit();
            this.RightRebar1.BeginInit();
            this.TopRebar1.BeginInit();
            this.garnonoGridEX1.BeginInit();
            ((ISupportInitialize)this.bindingSource).BeginInit();
            this.uiGroupBox1.BeginInit();
            this.uiGroupBox1.SuspendLayout();
            this.SuspendLayout();
            anglesIDDataGridViewTextBoxColumn.DataPropertyName = "AnglesID";
            resources.ApplyResources(anglesIDDataGridViewTextBoxColumn, "anglesIDDataGridViewTextBoxColumn");
            anglesIDDataGridViewTextBoxColumn.Name = "anglesIDDataGridViewTextBoxColumn";
            anglesIDDataGridViewTextBoxColumn.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            anglesIDDataGridViewTextBoxColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            quantityDataGridViewTextBoxColumn.DataPropertyName = "Quantity";
            resources.ApplyResources(quantityDataGridViewTextBoxColumn, "quantityDataGridViewTextBoxColumn");
            quantityDataGridViewTextBoxColumn.Name = "quantityDataGridViewTextBoxColumn";
            this.AnglesID.DataPropertyName = "AnglesID";
            resources.ApplyResources(this.AnglesID, "AnglesID");
            this.AnglesID.Name = "AnglesID";
            this.Quantity.DataPropertyName = "Quantity";
            resources.ApplyResources(this.Quantity, "Quantity");
            this.Quantity.Name = "Quantity";
            this.commandManager.BottomRebar = this.BottomRebar1;
            this.commandManager.Commands.AddRange(new Janus.Windows.UI.CommandBars.UICommand[] {
            this.CommandLoadParts,
            this.CommandMoveToSheets,
            this.CommandEditTextLabels,
            this.CommandDelete,
            this.CommandDuplicatePart,
            this.CommandModifySelected});
            this.commandManager.ContainerControl = this;
            this.commandManager.ContextMenus.AddRange(new Janus.Windows.UI.CommandBars.UIContextMenu[] {
            this.partsContextMenu});
            this.commandManager.Id = new System.Guid("9e039d6b-df69-4481-8e6d-2ec0d2ea802d");
            this.commandManager.LeftRebar = this.LeftRebar1;
            this.commandManager.RightRebar = this.RightRebar1;
            this.commandManager.TopRebar = this.TopRebar1;
            this.commandManager.VisualStyle = Janus.Windows.UI.VisualStyle.Office2010;
            // 
            // BottomRebar1
            // 
            this.BottomRebar1.CommandManager = this.commandManager;
            resources.ApplyResources(this.BottomRebar1, "BottomRebar1");
            this.BottomRebar1.Name = "BottomRebar1";
            // 
            // CommandLoadParts
            // 
            resources.ApplyResources(this.CommandLoadParts, "CommandLoadParts");
            this.CommandLoadParts.Key = "CommandLoadParts";
            this.CommandLoadParts.Name = "CommandLoadParts";
            // 
            // CommandMoveToSheets
            // 
            resources.ApplyResources(this.CommandMoveToSheets, "CommandMoveToSheets");
            this.CommandMoveToSheets.Key = "CommandMoveToSheets";
            this.CommandMoveToSheets.Name = "CommandMoveToSheets";
            // 
            // CommandEditTextLabels
            // 
            this.CommandEditTextLabels.Key = "CommandEditTextLabels";
            this.CommandEditTextLabels.Name = "CommandEditTextLabels";
            resources.ApplyResources(this.CommandEditTextLabels, "CommandEditTextLabels");
            // 
            // CommandDelete
            // 
            resources.ApplyResources(this.CommandDelete, "CommandDelete");
            this.CommandDelete.Key = "CommandDelete";
            this.CommandDelete.Name = "CommandDelete";
            // 
            // CommandDuplicatePart
            // 
            this.CommandDuplicatePart.Key = "CommandDuplicatePart";
            this.CommandDuplicatePart.Name = "CommandDuplicatePart";
            resources.ApplyResources(this.CommandDuplicatePart, "CommandDuplicatePart");
            // 
            // CommandModifySelected
            // 
            this.CommandModifySelected.Key = "CommandModifySelected";
            this.CommandModifySelected.Name = "CommandModifySelected";
            resources.ApplyResources(this.CommandModifySelected, "CommandModifySelected");
            // 
            // partsContextMenu
            // 
            this.partsContextMenu.CommandManager = this.commandManager;
            this.partsContextMenu.Commands.AddRange(new Janus.Windows.UI.CommandBars.UICommand[] {
            this.CommandLoadParts2,
            this.Separator2,
            this.CommandDuplicatePart1,
            this.CommandModifySelected1,
            this.CommandDelete1,
            this.Separator11,
            this.CommandEditTextLabels1,
            this.Separator21,
            this.CommandMoveToSheets2});
            this.partsContextMenu.Key = "ContextMenu1";
            this.partsContextMenu.VisualStyle = Janus.Windows.UI.VisualStyle.Office2010;
            this.partsContextMenu.CommandClick += new Janus.Windows.UI.CommandBars.CommandEventHandler(this.partsContextMenu_CommandClick);
            this.partsContextMenu.Popup += new System.EventHandler(this.partsContextMenu_Popup);
            // 
            // CommandLoadParts2
            // 
            this.CommandLoadParts2.Key = "CommandLoadParts";
            this.CommandLoadParts2.Name = "CommandLoadParts2";
            // 
            // Separator2
            // 
            this.Separator2.CommandType = Janus.Windows.UI.CommandBars.CommandType.Separator;
            this.Separator2.Key = "Separator";
            this.Separator2.Name = "Separator2";
            // 
            // CommandDuplicatePart1
            // 
            this.CommandDuplicatePart1.Key = "CommandDuplicatePart";
            this.CommandDuplicatePart1.Name = "CommandDuplicatePart1";
            // 
            // CommandModifySelected1
            // 
            this.CommandModifySelected1.Key = "CommandModifySelected";
            this.CommandModifySelected1.Name = "CommandModifySelected1";
            // 
            // CommandDelete1
            // 
            this.CommandDelete1.Key = "CommandDelete";
            this.CommandDelete1.Name = "CommandDelete1";
            // 
            // Separator11
            // 
            this.Separator11.CommandType = Janus.Windows.UI.CommandBars.CommandType.Separator;
            this.Separator11.Key = "Separator1";
            this.Separator11.Name = "Separator11";
            // 
            // CommandEditTextLabels1
            // 
            this.CommandEditTextLabels1.Key = "CommandEditTextLabels";
            this.CommandEditTextLabels1.Name = "CommandEditTextLabels1";
            this.CommandEditTextLabels1.Visible = Janus.Windows.UI.InheritableBoolean.False;
            // 
            // Separator21
            // 
            this.Separator21.CommandType = Janus.Windows.UI.CommandBars.CommandType.Separator;
            this.Separator21.Key = "Separator2";
            this.Separator21.Name = "Separator21";
            this.Separator21.Visible = Janus.Windows.UI.InheritableBoolean.False;
            // 
            // CommandMoveToSheets2
            // 
            this.CommandMoveToSheets2.Key = "CommandMoveToSheets";
            this.CommandMoveToSheets2.Name = "CommandMoveToSheets2";
            // 
            // LeftRebar1
            // 
            this.LeftRebar1.CommandManager = this.commandManager;
            resources.ApplyResources(this.LeftRebar1, "LeftRebar1");
            this.LeftRebar1.Name = "LeftRebar1";
            // 
            // RightRebar1
            // 
            this.RightRebar1.CommandManager = this.commandManager;
            resources.ApplyResources(this.RightRebar1, "RightRebar1");
            this.RightRebar1.Name = "RightRebar1";
            // 
            // TopRebar1
            // 
            this.TopRebar1.CommandManager = this.commandManager;
            resources.ApplyResources(this.TopRebar1, "TopRebar1");
            this.TopRebar1.Name = "TopRebar1";
            // 
            // garnonoGridEX1
            // 
            this.garnonoGridEX1.AcceptsEscape = false;
            this.garnonoGridEX1.AllowDelete = Janus.Windows.GridEX.InheritableBoolean.True;
            this.garnonoGridEX1.BackColor = System.Drawing.Color.Black;
            this.garnonoGridEX1.BorderStyle = Janus.Windows.GridEX.BorderStyle.None;
            this.garnonoGridEX1.ColumnAutoResize = true;
            this.commandManager.SetContextMenu(this.garnonoGridEX1, this.partsContextMenu);
            this.garnonoGridEX1.DataSource = this.bindingSource;
            resources.ApplyResources(garnonoGridEX1_DesignTimeLayout, "garnonoGridEX1_DesignTimeLayout");
            this.garnonoGridEX1.DesignTimeLayout = garnonoGridEX1_DesignTimeLayout;
            resources.ApplyResources(this.garnonoGridEX1, "garnonoGridEX1");
            this.garnonoGridEX1.GroupByBoxVisible = false;
            this.garnonoGridEX1.HideSelection = Janus.Windows.GridEX.HideSelection.Highlight;
            this.garnonoGridEX1.Name = "garnonoGridEX1";
            this.garnonoGridEX1.Office2007ColorScheme = Janus.Windows.GridEX.Office2007ColorScheme.Custom;
            this.garnonoGridEX1.RowFormatStyle.BackColor = System.Drawing.Color.Black;
            this.garnonoGridEX1.RowFormatStyle.ForeColor = System.Drawing.Color.White;
            this.garnonoGridEX1.RowFormatStyle.TextAlignment = Janus.Windows.GridEX.TextAlignment.Center;
            this.garnonoGridEX1.RowHeaders = Janus.Windows.GridEX.InheritableBoolean.True;
            this.garnonoGridEX1.SelectionMode = Janus.Windows.GridEX.SelectionMode.MultipleSelection;
            this.garnonoGridEX1.VisualStyle = Janus.Windows.GridEX.VisualStyle.Office2010;
            this.garnonoGridEX1.CellValueChanged += new Janus.Windows.GridEX.ColumnActionEventHandler(this.garnonoGridEX1_CellValueChanged);
            this.garnonoGridEX1.RowCountChanged += new System.EventHandler(this.garnonoGridEX1_RowCountChanged);
            this.garnonoGridEX1.FormattingRow += new Janus.Windows.GridEX.RowLoadEventHandler(this.garnonoGridEX1_FormattingRow);
            this.garnonoGridEX1.CellEdited += new Janus.Windows.GridEX.ColumnActionEventHandler(this.garnonoGridEX1_CellEdited);
            this.garnonoGridEX1.RecordsDeleted += new System.EventHandler(this.garnonoGridEX1_RecordsDeleted);
            this.garnonoGridEX1.SelectionChanged += new System.EventHandler(this.garnonoGridEX1_SelectionChanged);
            this.garnonoGridEX1.Enter += new System.EventHandler(this.garnonoGridEX1_Enter);
            // 
            // bindingSource
            // 
            this.bindingSource.DataMember = "Parts";
            this.bindingSource.DataSource = typeof(AtlasManaged.NestProblem);
            // 
            // CommandLoadParts1
            // 
            this.CommandLoadParts1.Key = "CommandLoadParts";
            this.CommandLoadParts1.Name = "CommandLoadParts1";
            // 
            // Separator1
            // 
            this.Separator1.CommandType = Janus.Windows.UI.CommandBars.CommandType.Separator;
            this.Separator1.Key = "Separator";
            this.Separator1.Name = "Separator1";
            // 
            // CommandMoveToSheets1
            // 
            this.CommandMoveToSheets1.Key = "CommandMoveToSheets";
            this.CommandMoveToSheets1.Name = "CommandMoveToSheets1";
            // 
            // uiGroupBox1
            // 
            this.uiGroupBox1.BackColor = System.Drawing.Color.Black;
            this.uiGroupBox1.Controls.Add(this.labelUniquePartsCaption);
            this.uiGroupBox1.Controls.Add(this.labelUniquePartsVal);
            this.uiGroupBox1.Controls.Add(this.labelTotalForNestingCaption);
            this.uiGroupBox1.Controls.Add(this.labelTotalForNestingVal);
            resources.ApplyResources(this.uiGroupBox1, "uiGroupBox1");
            this.uiGroupBox1.FrameStyle = Janus.Windows.EditControls.FrameStyle.None;
            this.uiGroupBox1.Name = "uiGroupBox1";
            // 
            // labelUniquePartsCaption
            // 
            resources.ApplyResources(this.labelUniquePartsCaption, "labelUniquePartsCaption");
            this.labelUniquePartsCaption.BackColor = System.Drawing.Color.Transparent;
            this.labelUniquePartsCaption.ForeColor = System.Drawing.Color.Silver;
            this.labelUniquePartsCaption.Name = "labelUniquePartsCaption";
            // 
            // labelUniquePartsVal
            // 
            resources.ApplyResources(this.labelUniquePartsVal, "labelUniquePartsVal");
            this.labelUniquePartsVal.BackColor = System.Drawing.Color.Transparent;
            this.labelUniquePartsVal.ForeColor = System.Drawing.Color.Silver;
            this.labelUniquePartsVal.Name = "labelUniquePartsVal";
            // 
            // labelTotalForNestingCaption
            // 
            resources.ApplyResources(this.labelTotalForNestingCaption, "labelTotalForNestingCaption");
            this.labelTotalForNestingCaption.BackColor = System.Drawing.Color.Transparent;
            this.labelTotalForNestingCaption.ForeColor = System.Drawing.Color.Silver;
            this.labelTotalForNestingCaption.Name = "labelTotalForNestingCaption";
            // 
            // labelTotalForNestingVal
            // 
            resources.ApplyResources(this.labelTotalForNestingVal, "labelTotalForNestingVal");
            this.labelTotalForNestingVal.BackColor = System.Drawing.Color.Transparent;
            this.labelTotalForNestingVal.ForeColor = System.Drawing.Color.Silver;
            this.labelTotalForNestingVal.Name = "labelTotalForNestingVal";
            // 
            // ShapeBrowser
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.garnonoGridEX1);
            this.Controls.Add(this.uiGroupBox1);
            this.Controls.Add(this.TopRebar1);
            this.Name = "ShapeBrowser";
            resources.ApplyResources(this, "$this");
            this.Load += new System.EventHandler(this.ShapeBrowser_Load);
            this.commandManager.EndInit();
            this.BottomRebar1.EndInit();
            this.partsContextMenu.EndInit();
            this.LeftRebar1.EndInit();
            this.RightRebar1.EndInit();
            this.TopRebar1.EndInit();
            this.garnonoGridEX1.EndInit();
            ((ISupportInitialize)this.bindingSource).EndInit();
            this.uiGroupBox1.EndInit();
            this.uiGroupBox1.ResumeLayout(false);
            this.uiGroupBox1.PerformLayout();
            this.ResumeLayout(false);
        }
        private System.ComponentModel.IContainer components = null;
        private DataGridViewComboBoxColumn anglesIDDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn quantityDataGridViewTextBoxColumn;
        private DataGridViewComboBoxColumn AnglesID;
        private DataGridViewTextBoxColumn Quantity;
        /// <summary>
        /// The parts grid. Its DataSource is bindingSource and its context menu is
        /// partsContextMenu, both set in InitializeComponent.
        /// </summary>
        private ExtendedGridEX garnonoGridEX1;
        /// <summary>
        /// Lists nestProblem.Parts through DataMember Parts; each mutation in this class calls
        /// ResetBindings(false) on it.
        /// </summary>
        private BindingSource bindingSource;
        /// <summary>
        /// Owns the commands and ContextMenu1; the menu items are looked up by key through it at
        /// run time.
        /// </summary>
        private Janus.Windows.UI.CommandBars.UICommandManager commandManager;
        private Janus.Windows.UI.CommandBars.UIRebar BottomRebar1;
        private Janus.Windows.UI.CommandBars.UICommand CommandLoadParts;
        private Janus.Windows.UI.CommandBars.UICommand CommandMoveToSheets;

        #endregion
        private Janus.Windows.UI.CommandBars.UIRebar LeftRebar1;
        private Janus.Windows.UI.CommandBars.UIRebar RightRebar1;
        private Janus.Windows.UI.CommandBars.UIRebar TopRebar1;
        private Janus.Windows.UI.CommandBars.UICommand CommandLoadParts1;
        private Janus.Windows.UI.CommandBars.UICommand Separator1;
        private Janus.Windows.UI.CommandBars.UICommand CommandMoveToSheets1;
        /// <summary>
        /// Registered under the key ContextMenu1; its CommandClick and Popup events go to
        /// partsContextMenu_CommandClick and partsContextMenu_Popup.
        /// </summary>
        private Janus.Windows.UI.CommandBars.UIContextMenu partsContextMenu;
        private Janus.Windows.EditControls.UIGroupBox uiGroupBox1;
        private System.Windows.Forms.Label labelTotalForNestingCaption;
        private Janus.Windows.UI.CommandBars.UICommand CommandEditTextLabels;
        private System.Windows.Forms.Label labelUniquePartsVal;
        private System.Windows.Forms.Label labelUniquePartsCaption;
        private System.Windows.Forms.Label labelTotalForNestingVal;
        private Janus.Windows.UI.CommandBars.UICommand CommandDelete;
        private Janus.Windows.UI.CommandBars.UICommand CommandDuplicatePart;
        private Janus.Windows.UI.CommandBars.UICommand CommandModifySelected;
        private Janus.Windows.UI.CommandBars.UICommand CommandLoadParts2;
        private Janus.Windows.UI.CommandBars.UICommand Separator2;
        private Janus.Windows.UI.CommandBars.UICommand CommandDuplicatePart1;
        private Janus.Windows.UI.CommandBars.UICommand CommandModifySelected1;
        private Janus.Windows.UI.CommandBars.UICommand CommandDelete1;
        private Janus.Windows.UI.CommandBars.UICommand Separator11;
        private Janus.Windows.UI.CommandBars.UICommand CommandEditTextLabels1;
        private Janus.Windows.UI.CommandBars.UICommand Separator21;
        private Janus.Windows.UI.CommandBars.UICommand CommandMoveToSheets2;
    }
}
