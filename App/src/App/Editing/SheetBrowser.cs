/*
 * Shows the sheets of a NestProblem in a Janus grid and lets the user import, create, edit,
 * rotate, delete or turn them into parts, either from the context menu or through the public
 * methods. Every change goes through nestProblem.Sheets (or Parts), then
 * sheetsBindingSource.ResetBindings so the grid rereads the list, then the ChangeMade event.
 * Selecting or entering the grid builds a CadScene with axes, a 1000-unit background grid and the
 * first selected sheet, and passes it out through ResultSelected. Quantity edits and row-count
 * changes recompute a total that is stored for QuantityForNesting and raised through
 * QuantitiesChanged. The NestProblem setter must run before anything that reads or changes the
 * sheet list.
 */
namespace App.Editing
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using System.Windows.Forms;
    using System.Windows.Interop;
    using AtlasManaged;
    using ImportWPF;
    using Janus.Windows.GridEX;
    using Janus.Windows.UI;
    using Janus.Windows.UI.CommandBars;
    using App.PartExport;
    using App.Grid;
    using Transforms;
    using App.Geometry.References;
    using App.Geometry.Proximity;
    using App.CadControls;
    using App.Nesting;
    using ColourScheme;
    using UnitsHelper;
    using System.Collections.Generic;

    internal sealed class SheetBrowser : UserControl
    {
        /// <summary>
        /// Last total worked out by UpdateQuantityTotal, returned by QuantityForNesting; it stays 0
        /// until the first recount.
        /// </summary>
        private int quantityForNesting;
        /// <summary>
        /// Problem whose Sheets list the grid shows and whose Parts list receives sheets moved to
        /// parts; it is null until the NestProblem setter runs.
        /// </summary>
        private NestProblem nestProblem;
        /// <summary>
        /// Sits between the grid and nestProblem.Sheets; each method that changes the list calls
        /// ResetBindings(false) on it so the grid redraws.
        /// </summary>
        private BindingSource sheetsBindingSource;
        private UICommandManager commandManager;
        private UIRebar BottomRebar1;
        private UIRebar LeftRebar1;
        private UIRebar RightRebar1;
        private UIRebar TopRebar1;
        private UICommand CommandCreateSheet;
        /// <summary>
        /// The numbered commands are the context-menu entries; they carry the same Key as the
        /// unnumbered commands, so contextMenu_CommandClick handles both with one switch.
        /// </summary>
        private UICommand CommandCreateSheet1;
        private UICommand CommandCreateSheet2;
        private UICommand CommandDelete;
        private UICommand CommandDelete1;
        private UICommand CommandEditSheet;
        private UICommand CommandEditSheet1;
        private UICommand CommandLoadSheets;
        private UICommand CommandLoadSheets1;
        private UICommand CommandLoadSheets2;
        private UICommand CommandMoveToParts;
        private UICommand CommandMoveToParts1;
        private UICommand CommandMoveToParts2;
        private UICommand CommandRotate90;
        private UICommand CommandRotate901;
        private IContainer components;
        /// <summary>
        /// Grid bound to sheetsBindingSource; its rows' DataRow values are cast to
        /// ImportedGeometryInfo throughout the class.
        /// </summary>
        private ExtendedGridEX garnonoGridEX1;
        private UIContextMenu contextMenu;
        /// <summary>
        /// Raised after any change to the sheet list or a cell value; several paths can raise it
        /// more than once for one user action.
        /// </summary>
        public event ChangeMadeHandler ChangeMade;

        /// <summary>
        /// Receives the scene built by ShowSelectedSheet, or a scene holding only a zero-length
        /// line when nothing is selected.
        /// </summary>
        public event ResultSelectedHandler ResultSelected;

        /// <summary>
        /// Receives the total worked out by UpdateQuantityTotal.
        /// </summary>
        public event QuantitiesChangedHandler QuantitiesChanged;

        /// <summary>
        /// Raised by ImportSheets after either importer has finished, but not when the legacy
        /// wizard is cancelled or returns no geometry.
        /// </summary>
        public event LoadSheetsHandler OnLoadSheets;

        /// <summary>
        /// Raised by MoveSelectedSheetsToParts after the sheets are in Parts and the binding has
        /// been reset.
        /// </summary>
        public event MoveToPartsHandler OnMoveToParts;
        private UICommand Separator1;
        private UICommand Separator2;
        private UICommand Separator3;
        private UICommand Separator4;
        /// <summary>
        /// Sets the grid and its row style to one colour, so empty space and rows match.
        /// </summary>
        public Color GridBackgroundColour
        {
            get { return this.garnonoGridEX1.BackColor; }
            set
            {
                this.garnonoGridEX1.BackColor = value;
                this.garnonoGridEX1.RowFormatStyle.BackColor = value;
                // Each set also subscribes OnGridChangesApplied, so the grid's AppliedChanges is
                // forwarded to ChangeMade from then on.
                garnonoGridEX1.AppliedChanges += OnGridChangesApplied;
            }
        }

        private void OnGridChangesApplied()
        {
            if (ChangeMade != null)
            {
                ChangeMade();
            }
        }

        public Color GridTextColour
        {
            get { return this.garnonoGridEX1.RowFormatStyle.ForeColor; }
            set { this.garnonoGridEX1.RowFormatStyle.ForeColor = value; }
        }

        public SheetBrowser()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Hooked to UserEditRow in SheetBrowser_Load. It writes the edited value back to the sheet
        /// behind the row and sets the cell text to match, since the grid does not store the value
        /// on its own.
        /// </summary>
        private void OnUserEditRow(string columnKey, object value, ref GridEXRow row, GridEXColumn column)
        {
            if (columnKey == "Quantity")
            {
                int num = Convert.ToInt32(value);
                ((ImportedGeometryInfo) row.DataRow).LayeredSheet.Sheet.Quantity = num;
                row.Cells[column].Text = value.ToString();
            }
            else if (columnKey == "Priority")
            {
                // For Priority the value is an index into the column's value list: the index is
                // stored as the sheet's priority and the list entry's text is what the cell shows.
                int index = Convert.ToInt32(value);
                ((ImportedGeometryInfo) row.DataRow).LayeredSheet.Sheet.Priority = index;
                row.Cells[column].Text = column.ValueList[index].Text;
            }
        }

        public NestProblem NestProblem
        {
            set
            {
                this.nestProblem = value;
                // The binding source's DataMember is "Sheets", so the grid lists
                // nestProblem.Sheets. This must be set before any method that adds, moves or
                // deletes sheets.
                // DataMember is set again because Mono's BindingSource drops it when DataSource is set.
                this.sheetsBindingSource.DataSource = this.nestProblem;
                this.sheetsBindingSource.DataMember = "Sheets";
            }
        }

        /// <summary>
        /// Runs the legacy wizard or the WPF importer depending on Settings.Import.LegacyImporter,
        /// then raises OnLoadSheets and ChangeMade and brings the parent form back to the front. A
        /// cancelled legacy wizard, or one with no geometry, returns before those events fire.
        /// </summary>
        public void ImportSheets()
        {
            if (Settings.Import.LegacyImporter)
            {
                var wizard = new GarnonoImportWizard(false, null);
                wizard.StartPosition = FormStartPosition.CenterParent;
                if (wizard.ShowDialog(FindForm()) == DialogResult.Cancel)
                {
                    return;
                }

                var list = wizard.LoadedGeometry;
                if (list == null)
                {
                    return;
                }

                // Every imported item is marked as a sheet, and one without a LayeredSheet gets
                // one built from a clone of its nest geometry, so the loop below can read
                // LayeredSheet.Sheet on each item.
                foreach (ImportedGeometryInfo geom in list)
                {
                    geom._bSheet = true;
                    if (geom.LayeredSheet == null)
                    {
                        geom.LayeredSheet = new LayeredSheet(geom.LayeredGeometry.NestGeometry.Clone());
                    }
                }

                foreach (ImportedGeometryInfo geom in list)
                {
                    // Only items whose sheet is Filled are added, each with quantity 1; the others
                    // are marked as sheets but not added.
                    if (geom.LayeredSheet.Sheet.Filled)
                    {
                        geom._bSheet = true;
                        AddSheet(geom, 1);
                    }
                }
            }
            else
            {
                this.ImportSheetsWithWpf();
            }
            if (OnLoadSheets != null)
            {
                this.OnLoadSheets();
            }

            if (this.ChangeMade != null)
            {
                this.ChangeMade();
            }

            ParentForm.Activate();
        }

        // The WPF importer is kept out of ImportSheets: Mono has no WPF, and it cannot compile a method that
        // names WPF types, even when the legacy branch is taken.
        private void ImportSheetsWithWpf()
        {
            // WPF's ShowDialog result is a nullable bool, so comparing with true skips both a
            // false and a null result.
            bool flag = true;
            var wizard = new WPFImporter(null, false, null);

            wizard.WindowStartupLocation = WindowStartupLocation.CenterScreen;

            // Makes the parent WinForms form the owner of the WPF window so the dialog stays tied
            // to it.
            var wih = new WindowInteropHelper(wizard);
            wih.Owner = ParentForm.Handle;
            wizard.ShowInTaskbar = true;
            wizard.ShowDialog();

            if (wizard.DialogResult == flag)
            {

                var imported = new List<ImportedGeometryInfo>();
                foreach (var partsAndGeos in wizard.GetPartAndFileIdentities())
                {
                    imported.Add(ImportedPartFactory.CreateImportedGeometry(partsAndGeos.Item1, partsAndGeos.Item2));
                }

                // Unlike the legacy path, every imported item is added, with no Filled check, and
                // each gets quantity 1.
                foreach (ImportedGeometryInfo geom in imported)
                {
                    geom._bSheet = true;
                    if (geom.LayeredSheet == null)
                    {
                        geom.LayeredSheet = new LayeredSheet(geom.LayeredGeometry.NestGeometry.Clone());
                    }
                    AddSheet(geom, 1);
                }
            }
        }

        /// <summary>
        /// Passes each sheet's own Quantity back in, so AddSheet's overwrite of Quantity keeps the
        /// value already held.
        /// </summary>
        public void AddSheetsWithQuantities(List<ImportedGeometryInfo> sheets)
        {
            foreach (ImportedGeometryInfo importedGeometryInfo in sheets)
            {
                this.AddSheet(importedGeometryInfo, importedGeometryInfo.LayeredSheet.Sheet.Quantity);
            }
        }

        /// <summary>
        /// Moves the sheet so its lower-left corner is at the origin, renders its preview, gives it
        /// a new GeomID if it still holds -100000, overwrites its quantity and appends it to
        /// nestProblem.Sheets. Example: a sheet with MinX 50 and MinY -20 is moved by (-50, 20).
        /// The default quantity 100 applies when the caller gives none.
        /// </summary>
        public void AddSheet(ImportedGeometryInfo sheetInfo, int quantity = 100)
        {
            sheetInfo.LayeredSheet.Translate(-sheetInfo.LayeredSheet.Sheet.MinX,
                -sheetInfo.LayeredSheet.Sheet.MinY);
            sheetInfo.LayeredSheet.Sheet.LineColour = Color.White;
            PreviewHelper.RenderGeometryPreview(sheetInfo.LayeredSheet.Sheet, 29);
            if (sheetInfo.LayeredSheet.Sheet.GeomID == -100000)
            {
                sheetInfo.LayeredSheet.Sheet.GeomID = SequenceCounter.Next();
            }

            sheetInfo.LayeredSheet.Sheet.Quantity = quantity;
            this.nestProblem.Sheets.Add(sheetInfo);
            // The grid does not see the Add until the binding source is reset.
            this.sheetsBindingSource.ResetBindings(false);
            if (this.ChangeMade != null)
            {
                this.ChangeMade();
            }
        }

        /// <summary>
        /// Lets callers redraw the grid after changing the sheet list or sheet data without using
        /// this class's methods.
        /// </summary>
        public void RefreshBindings()
        {
            this.sheetsBindingSource.ResetBindings(false);
        }

        /// <summary>
        /// Runtime-only setup: in the designer the method returns, so the style and the UserEditRow
        /// handler are applied only in the running program.
        /// </summary>
        private void SheetBrowser_Load(object sender, EventArgs e)
        {
            if (DesignMode)
            {
                return;
            }

            commandManager.VisualStyle = Janus.Windows.UI.VisualStyle.Office2010;
            garnonoGridEX1.UserEditRow += OnUserEditRow;
        }

        /// <summary>
        /// Shows AddSheetsDialog and makes one rectangular sheet for each (length, width, name) it
        /// returns; nothing is added if the dialog is not OK.
        /// </summary>
        public void CreateSheets()
        {
            var dialog = new AddSheetsDialog(-1, -1);
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                foreach (Tuple<double, double, string> tuple in dialog.CollectSheetSizes())
                {
                    CreateRectangleSheet(tuple.Item1, tuple.Item2, tuple.Item3);
                }
            }
        }

        /// <summary>
        /// Builds a rectangle with a fresh sequence ID and copies that ID onto its polygon clone,
        /// so the sheet is added with that ID. With no name given, the name is the two sizes
        /// converted from millimetres to the current unit joined by "x". ChangeMade fires once
        /// inside AddSheet and again here.
        /// </summary>
        public void CreateRectangleSheet(double length, double width, string name)
        {
            var managedRectangle = new ManagedRectangle(length, width, SequenceCounter.Next());
            var polygonClone = managedRectangle.GetPolygonClone();
            polygonClone.GeomID = managedRectangle.GeomID;
            var importedGeometryInfo = new ImportedGeometryInfo();
            importedGeometryInfo._bSheet = true;
            importedGeometryInfo.LayeredSheet = new LayeredSheet(polygonClone);
            importedGeometryInfo.Name = name;
            if (string.IsNullOrEmpty(importedGeometryInfo.Name))
            {
                importedGeometryInfo.Name =
                    $"{UnitSystem.MMValToUnitVal(length)}x{UnitSystem.MMValToUnitVal(width)}";
            }

            this.AddSheet(importedGeometryInfo, Settings.AddSheetWizard.DefaultSheetQuantity);
            if (this.ChangeMade != null)
            {
                this.ChangeMade();
            }
        }

        /// <summary>
        /// Only sheets with no preview are moved to the origin and rendered; sheets that already
        /// have one are left as they are.
        /// </summary>
        public void RefreshPreviews()
        {
            this.sheetsBindingSource.ResetBindings(false);
            foreach (ImportedGeometryInfo importedGeometryInfo in this.nestProblem.Sheets)
            {
                if (importedGeometryInfo.LayeredSheet.Sheet.Preview == null)
                {
                    importedGeometryInfo.LayeredSheet.Translate(-importedGeometryInfo.LayeredSheet.Sheet.MinX,
                        -importedGeometryInfo.LayeredSheet.Sheet.MinY);
                    importedGeometryInfo.LayeredSheet.Sheet.LineColour = Color.White;
                    PreviewHelper.RenderGeometryPreview(importedGeometryInfo.LayeredSheet.Sheet, 29);
                }
            }
        }

        /// <summary>
        /// Selection changes redraw the scene so the viewer follows the grid.
        /// </summary>
        private void garnonoGridEX1_SelectionChanged(object sender, EventArgs e)
        {
            this.ShowSelectedSheet();
        }

        /// <summary>
        /// Does nothing when no one handles ResultSelected. With no sheets or no selection it sends
        /// a scene holding a single zero-length line. Otherwise it finds the largest MaxX and MaxY
        /// over all sheets and parts, draws axes and a background grid covering that area, and adds
        /// the first selected sheet, filled with the scheme's sheet colour.
        /// </summary>
        private void ShowSelectedSheet()
        {
            if (this.ResultSelected != null)
            {
                if ((this.nestProblem.Sheets.Count == 0) || (this.garnonoGridEX1.SelectedItems.Count == 0))
                {
                    var cadScene1 = new CadScene();
                    var managedLine1 = new ManagedLine(0.0, 0.1, 0.0, 0.1);
                    cadScene1.AddShape(managedLine1);
                    this.ResultSelected(cadScene1);
                }

                else
                {
                    // Seeded very low so the first sheet's MaxX and MaxY always replace them; the
                    // sheet list is non-empty in this branch.
                    double num1 = -100000000000.0;
                    double num2 = -100000000000.0;
                    foreach (ImportedGeometryInfo importedGeometryInfo in this.nestProblem.Sheets)
                    {
                        if (importedGeometryInfo.LayeredSheet.Sheet.MaxX > num1)
                        {
                            num1 = importedGeometryInfo.LayeredSheet.Sheet.MaxX;
                        }

                        if (importedGeometryInfo.LayeredSheet.Sheet.MaxY > num2)
                        {
                            num2 = importedGeometryInfo.LayeredSheet.Sheet.MaxY;
                        }
                    }

                    foreach (ImportedGeometryInfo importedGeometryInfo in this.nestProblem.Parts)
                    {
                        if (importedGeometryInfo.LayeredGeometry.NestGeometry.MaxX > num1)
                        {
                            num1 = importedGeometryInfo.LayeredGeometry.NestGeometry.MaxX;
                        }

                        if (importedGeometryInfo.LayeredGeometry.NestGeometry.MaxY > num2)
                        {
                            num2 = importedGeometryInfo.LayeredGeometry.NestGeometry.MaxY;
                        }
                    }

                    // Only the first selected row is drawn, even when several are selected; Filled
                    // and Colour are set on the result of Duplicate().
                    var layeredSheet1 =
                        ((ImportedGeometryInfo) this.garnonoGridEX1.SelectedItems[0].GetRow().DataRow).LayeredSheet
                        .Duplicate();
                    layeredSheet1.Sheet.Filled = true;
                    layeredSheet1.Sheet.Colour = ColourScheme.GSSheet;
                    var cadScene2 = new CadScene();
                    // Grid spacing; the red axes run from -100 to this value on each side of the
                    // origin, and the black lines reach the largest extents found above.
                    double num3 = 1000.0;
                    var managedLine2 =
                        new ManagedLine(-100f, 0.0, num3, 0.0)
                        {
                            Colour = Color.Red
                        };
                    var managedLine3 =
                        new ManagedLine(0.0, -100f, 0.0, num3)
                        {
                            Colour = Color.Red
                        };
                    var managedLine4 = new ManagedLine(0.0, 0.0, num1, 0.0);
                    var managedLine5 = new ManagedLine(0.0, 0.0, 0.0, num2);
                    cadScene2.AddDecoration(managedLine2, false);
                    cadScene2.AddDecoration(managedLine3, false);
                    cadScene2.AddDecoration(managedLine4, false);
                    cadScene2.AddDecoration(managedLine5, false);
                    double num4 = 0.0;
                    double num5 = 0.0;
                    // Rounds the extents up to the next whole multiple of the spacing, adding a
                    // full step even when exact. Example: MaxX 2500 gives 3000, so vertical lines
                    // at 0, 1000, 2000 and 3000; MaxX 3000 gives 4000.
                    double num6 = ((int) (num1 / num3) + 1) * num3;
                    double num7 = ((int) (num2 / num3) + 1) * num3;
                    while (num4 <= num6)
                    {
                        var managedLine6 = new ManagedLine(num4, 0.0, num4, num7);
                        managedLine6.LineColour = Color.DimGray;
                        cadScene2.AddDecoration(managedLine6, false);
                        num4 += num3;
                    }

                    while (num5 <= num7)
                    {
                        var managedLine6 = new ManagedLine(0.0, num5, num6, num5);
                        managedLine6.LineColour = Color.DimGray;
                        cadScene2.AddDecoration(managedLine6, false);
                        num5 += num3;
                    }

                    cadScene2.AddLayeredSheet(layeredSheet1, true, false, -1.0);
                    this.ResultSelected(cadScene2);
                }
            }
        }

        /// <summary>
        /// Entering the grid redraws the selected sheet, so the viewer shows this list again after
        /// another panel was showing.
        /// </summary>
        private void garnonoGridEX1_Enter(object sender, EventArgs e)
        {
            this.ShowSelectedSheet();
        }

        /// <summary>
        /// Any cell change raises ChangeMade; a Quantity change also recounts, using the current
        /// row's edited value instead of its cell text.
        /// </summary>
        private void garnonoGridEX1_CellValueChanged(object sender, ColumnActionEventArgs e)
        {
            if (this.ChangeMade != null)
            {
                this.ChangeMade();
            }

            if (e.Column.Key == "Quantity")
            {
                this.UpdateQuantityTotal(this.garnonoGridEX1.CurrentRow.Position);
            }
        }

        /// <summary>
        /// A row added or removed recounts from the cell texts alone.
        /// </summary>
        private void garnonoGridEX1_RowCountChanged(object sender, EventArgs e)
        {
            this.UpdateQuantityTotal(-1);
        }

        /// <summary>
        /// Sums the Quantity of every grid row, counting an empty, non-numeric or negative value as
        /// 0. With editedRowPosition -1 each row's cell text is used. Otherwise the current row's
        /// Quantity value is read once and used for every selected row, since the cell text may not
        /// yet show the edit. Example: texts "5", "x" and "-2" with no edit give 5; if the first
        /// two are selected and the edited value is "7", the total is 7 + 7 + 0 = 14.
        /// </summary>
        private void UpdateQuantityTotal(int editedRowPosition)
        {
            int num1 = 0;
            int num2 = -1;
            if (editedRowPosition != -1)
            {
                string str = this.garnonoGridEX1.GetValue("Quantity").ToString();
                if (str == "")
                {
                    num2 = 0;
                }
                else if (!int.TryParse(str, out num2) || (num2 < 0))
                {
                    num2 = 0;
                }
            }

            for (int index = 0; index < this.garnonoGridEX1.RowCount; ++index)
            {
                GridEXRow gridExRow = this.garnonoGridEX1.GetRow(index);
                if (gridExRow.Selected && (editedRowPosition != -1))
                {
                    num1 += num2;
                }
                else
                {
                    int result;
                    if (!int.TryParse(gridExRow.Cells["Quantity"].Text, out result))
                    {
                        result = 0;
                    }

                    if (result < 0)
                    {
                        result = 0;
                    }

                    num1 += result;
                }
            }

            this.quantityForNesting = num1;
            if (this.QuantitiesChanged != null)
            {
                this.QuantitiesChanged(num1);
            }
        }

        /// <summary>
        /// Reflects the last recount; it is not recomputed when read.
        /// </summary>
        public int QuantityForNesting
        {
            get { return this.quantityForNesting; }
        }

        /// <summary>
        /// Turns each selected sheet into a part: it clears the sheet flag, builds LayeredGeometry
        /// from a clone of the sheet with quantity 1, adds it to Parts and removes it from Sheets.
        /// Then it resets the grid, raises OnMoveToParts, redraws the viewer and raises ChangeMade.
        /// </summary>
        public void MoveSelectedSheetsToParts()
        {
            if (this.garnonoGridEX1.SelectedItems.Count == 0)
            {
                return;
            }

            var list = new List<ImportedGeometryInfo>();
            // Selected rows are gathered into a list before anything is removed, so the loop below
            // does not read the grid's selection while the bound list shrinks.
            for (int index = 0; index < this.garnonoGridEX1.SelectedItems.Count; ++index)
            {
                var importedGeometryInfo = (ImportedGeometryInfo) this.garnonoGridEX1.SelectedItems[index]
                    .GetRow().DataRow;
                list.Add(importedGeometryInfo);
            }

            foreach (ImportedGeometryInfo importedGeometryInfo in list)
            {
                importedGeometryInfo._bSheet = false;
                importedGeometryInfo.LayeredGeometry = new LayeredGeometry(importedGeometryInfo.LayeredSheet.Sheet.Clone());
                importedGeometryInfo.LayeredGeometry.NestGeometry.Quantity = 1;
                this.nestProblem.Parts.Add(importedGeometryInfo);
                this.nestProblem.Sheets.Remove(importedGeometryInfo);
            }

            this.sheetsBindingSource.ResetBindings(false);
            if (this.OnMoveToParts != null)
            {
                this.OnMoveToParts();
            }

            this.ShowSelectedSheet();
            if (this.ChangeMade != null)
            {
                this.ChangeMade();
            }
        }

        private void garnonoGridEX1_CellEdited(object sender, ColumnActionEventArgs e)
        {
            this.UpdateQuantityTotal(-1);
        }

        /// <summary>
        /// Dispatches by command Key, so the menu copies and the main commands run the same code;
        /// separators and unknown keys do nothing.
        /// </summary>
        private void contextMenu_CommandClick(object sender, CommandEventArgs e)
        {
            switch (e.Command.Key)
            {
                case "CommandEditSheet":
                    this.EditSelectedSheet();
                    break;

                case "CommandCreateSheet":
                    this.CreateSheets();
                    break;

                case "CommandLoadSheets":
                    this.ImportSheets();
                    break;

                case "CommandDelete":
                    this.DeleteSelectedSheets();
                    break;

                case "CommandMoveToParts":
                    this.MoveSelectedSheetsToParts();
                    break;

                case "CommandRotate90":
                    this.RotateSelectedSheets();
                    break;
            }
        }

        /// <summary>
        /// Opens SheetDimensions filled from the first selected sheet and, on OK, replaces each
        /// selected sheet with a new rectangle of the entered size. Each sheet keeps its quantity
        /// and goes through the same origin move, preview and ID steps as AddSheet. The name is
        /// applied only when exactly one sheet is selected; with several the dialog's name starts
        /// empty and is ignored.
        /// </summary>
        public void EditSelectedSheet()
        {
            if (this.garnonoGridEX1.SelectedItems.Count == 0)
            {
                return;
            }

            var list = new List<ImportedGeometryInfo>();
            for (int index = 0; index < this.garnonoGridEX1.SelectedItems.Count; ++index)
            {
                var importedGeometryInfo = (ImportedGeometryInfo) this.garnonoGridEX1.SelectedItems[index]
                    .GetRow().DataRow;
                list.Add(importedGeometryInfo);
            }

            var dialog =
                new SheetDimensions(list[0].LayeredSheet.Sheet.Height, list[0].LayeredSheet.Sheet.Width,
                    list[0].Name);
            bool flag = true;
            if (list.Count > 1)
            {
                dialog.SheetName = "";
                flag = false;
            }

            if (dialog.ShowDialog() == DialogResult.OK)
            {
                foreach (ImportedGeometryInfo importedGeometryInfo in list)
                {
                    // Saved before LayeredSheet is replaced, because the new rectangle's sheet
                    // does not carry the old quantity.
                    int quantity = importedGeometryInfo.LayeredSheet.Sheet.Quantity;
                    var managedRectangle = new ManagedRectangle(dialog.SheetLength, dialog.SheetWidth, SequenceCounter.Next());
                    var polygonClone = managedRectangle.GetPolygonClone();
                    polygonClone.GeomID = managedRectangle.GeomID;
                    importedGeometryInfo.LayeredSheet = new LayeredSheet(polygonClone);
                    if (flag)
                    {
                        importedGeometryInfo.Name = dialog.SheetName;
                    }

                    importedGeometryInfo.LayeredSheet.Translate(-importedGeometryInfo.LayeredSheet.Sheet.MinX,
                        -importedGeometryInfo.LayeredSheet.Sheet.MinY);
                    importedGeometryInfo.LayeredSheet.Sheet.LineColour = Color.White;
                    PreviewHelper.RenderGeometryPreview(importedGeometryInfo.LayeredSheet.Sheet, 29);
                    if (importedGeometryInfo.LayeredSheet.Sheet.GeomID == -100000)
                    {
                        importedGeometryInfo.LayeredSheet.Sheet.GeomID = SequenceCounter.Next();
                    }

                    importedGeometryInfo.LayeredSheet.Sheet.Quantity = quantity;
                }

                this.sheetsBindingSource.ResetBindings(false);
                this.ShowSelectedSheet();
                if (this.ChangeMade != null)
                {
                    this.ChangeMade();
                }
            }
        }

        /// <summary>
        /// Removes the selected sheets from Sheets only; nothing is added to Parts. Rows are
        /// gathered first for the same reason as in MoveSelectedSheetsToParts, and ChangeMade fires
        /// before the viewer is redrawn.
        /// </summary>
        public void DeleteSelectedSheets()
        {
            if (this.garnonoGridEX1.SelectedItems.Count == 0)
            {
                return;
            }

            var list = new List<ImportedGeometryInfo>();
            for (int index = 0; index < this.garnonoGridEX1.SelectedItems.Count; ++index)
            {
                var importedGeometryInfo = (ImportedGeometryInfo) this.garnonoGridEX1.SelectedItems[index]
                    .GetRow().DataRow;
                list.Add(importedGeometryInfo);
            }

            foreach (ImportedGeometryInfo importedGeometryInfo in list)
            {
                this.nestProblem.Sheets.Remove(importedGeometryInfo);
            }

            this.sheetsBindingSource.ResetBindings(false);
            if (this.ChangeMade != null)
            {
                this.ChangeMade();
            }

            this.ShowSelectedSheet();
        }

        /// <summary>
        /// Rotates each selected sheet by π/2 about the point (0, 0) and re-renders its preview;
        /// unlike AddSheet it does not move the sheet back to the origin afterwards.
        /// </summary>
        private void RotateSelectedSheets()
        {
            if (this.garnonoGridEX1.SelectedItems.Count == 0)
            {
                return;
            }

            for (int index = 0; index < this.garnonoGridEX1.SelectedItems.Count; ++index)
            {
                var importedGeometryInfo = (ImportedGeometryInfo) this.garnonoGridEX1.SelectedItems[index]
                    .GetRow().DataRow;
                importedGeometryInfo.LayeredSheet.Rotate(0.0, 0.0, 1.5707963267948966);
                PreviewHelper.RenderGeometryPreview(importedGeometryInfo.LayeredSheet.Sheet, 23);
            }

            this.sheetsBindingSource.ResetBindings(false);
            if (this.ChangeMade != null)
            {
                this.ChangeMade();
            }

            this.ShowSelectedSheet();
        }

        /// <summary>
        /// Copies each row's Name text into its tooltip; rows with no Name cell are skipped.
        /// </summary>
        private void garnonoGridEX1_FormattingRow(object sender, RowLoadEventArgs e)
        {
            if (e.Row.Cells["Name"] != null)
            {
                e.Row.Cells["Name"].ToolTipText = e.Row.Cells["Name"].Text;
            }
        }

        /// <summary>
        /// The four commands that need a selection are turned off when none exists; create and load
        /// stay on, as they work on an empty grid.
        /// </summary>
        private void contextMenu_Popup(object sender, EventArgs e)
        {
            var commandStatus = Janus.Windows.UI.InheritableBoolean.True;
            if (this.garnonoGridEX1.SelectedItems.Count == 0)
            {
                commandStatus = Janus.Windows.UI.InheritableBoolean.False;
            }

            this.commandManager.ContextMenus["ContextMenu1"].Commands["CommandEditSheet"].Enabled =
                commandStatus;
            this.commandManager.ContextMenus["ContextMenu1"].Commands["CommandRotate90"].Enabled = commandStatus;
            this.commandManager.ContextMenus["ContextMenu1"].Commands["CommandDelete"].Enabled = commandStatus;
            this.commandManager.ContextMenus["ContextMenu1"].Commands["CommandMoveToParts"].Enabled =
                commandStatus;
        }

        private void garnonoGridEX1_RowDoubleClick(object sender, RowActionEventArgs e)
        {
        }

        /// <summary>
        /// Disposes the designer container, which owns the command manager and the binding source.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer wiring. The binding source starts with typeof(NestProblem) as its data source
        /// so the grid has the Sheets schema before a real problem is set, and all grid and menu
        /// events are hooked here except UserEditRow, which SheetBrowser_Load adds.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            var resources = new ComponentResourceManager(typeof(SheetBrowser));
            var gridLayout = new GridEXLayout();
            this.commandManager = new UICommandManager(this.components);
            this.BottomRebar1 = new UIRebar();
            this.CommandLoadSheets = new UICommand("CommandLoadSheets");
            this.CommandCreateSheet = new UICommand("CommandCreateSheet");
            this.CommandMoveToParts = new UICommand("CommandMoveToParts");
            this.CommandDelete = new UICommand("CommandDelete");
            this.CommandEditSheet = new UICommand("CommandEditSheet");
            this.CommandRotate90 = new UICommand("CommandRotate90");
            this.contextMenu = new UIContextMenu();
            this.CommandEditSheet1 = new UICommand("CommandEditSheet");
            this.CommandRotate901 = new UICommand("CommandRotate90");
            this.Separator4 = new UICommand("Separator");
            this.CommandCreateSheet2 = new UICommand("CommandCreateSheet");
            this.CommandLoadSheets2 = new UICommand("CommandLoadSheets");
            this.Separator3 = new UICommand("Separator");
            this.CommandDelete1 = new UICommand("CommandDelete");
            this.Separator2 = new UICommand("Separator");
            this.CommandMoveToParts2 = new UICommand("CommandMoveToParts");
            this.LeftRebar1 = new UIRebar();
            this.RightRebar1 = new UIRebar();
            this.TopRebar1 = new UIRebar();
            this.garnonoGridEX1 = new ExtendedGridEX();
            this.sheetsBindingSource = new BindingSource(this.components);
            this.CommandLoadSheets1 = new UICommand("CommandLoadSheets");
            this.CommandCreateSheet1 = new UICommand("CommandCreateSheet");
            this.Separator1 = new UICommand("Separator");
            this.CommandMoveToParts1 = new UICommand("CommandMoveToParts");
            ((ISupportInitialize) this.commandManager).BeginInit();
            ((ISupportInitialize) this.BottomRebar1).BeginInit();
            ((ISupportInitialize) this.contextMenu).BeginInit();
            ((ISupportInitialize) this.LeftRebar1).BeginInit();
            ((ISupportInitialize) this.RightRebar1).BeginInit();
            ((ISupportInitialize) this.TopRebar1).BeginInit();
            ((ISupportInitialize) this.garnonoGridEX1).BeginInit();
            ((ISupportInitialize) this.sheetsBindingSource).BeginInit();
            this.SuspendLayout();

            this.commandManager.BottomRebar = this.BottomRebar1;
            this.commandManager.Commands.AddRange(new UICommand[]
            {
                this.CommandLoadSheets,
                this.CommandCreateSheet,
                this.CommandMoveToParts,
                this.CommandDelete,
                this.CommandEditSheet,
                this.CommandRotate90
            });
            this.commandManager.ContainerControl = this;
            this.commandManager.ContextMenus.AddRange(new UIContextMenu[] { this.contextMenu });
            this.commandManager.Id = new Guid("a3b56d33-6bbd-40d3-8d0c-600482677468");
            this.commandManager.LeftRebar = this.LeftRebar1;
            this.commandManager.RightRebar = this.RightRebar1;
            this.commandManager.TopRebar = this.TopRebar1;

            this.BottomRebar1.CommandManager = this.commandManager;
            resources.ApplyResources(this.BottomRebar1, "BottomRebar1");
            this.BottomRebar1.Name = "BottomRebar1";

            resources.ApplyResources(this.CommandLoadSheets, "CommandLoadSheets");
            this.CommandLoadSheets.Key = "CommandLoadSheets";
            this.CommandLoadSheets.Name = "CommandLoadSheets";

            resources.ApplyResources(this.CommandCreateSheet, "CommandCreateSheet");
            this.CommandCreateSheet.Key = "CommandCreateSheet";
            this.CommandCreateSheet.Name = "CommandCreateSheet";

            resources.ApplyResources(this.CommandMoveToParts, "CommandMoveToParts");
            this.CommandMoveToParts.Key = "CommandMoveToParts";
            this.CommandMoveToParts.Name = "CommandMoveToParts";

            resources.ApplyResources(this.CommandDelete, "CommandDelete");
            this.CommandDelete.Key = "CommandDelete";
            this.CommandDelete.Name = "CommandDelete";

            resources.ApplyResources(this.CommandEditSheet, "CommandEditSheet");
            this.CommandEditSheet.Key = "CommandEditSheet";
            this.CommandEditSheet.Name = "CommandEditSheet";

            this.CommandRotate90.Key = "CommandRotate90";
            this.CommandRotate90.Name = "CommandRotate90";
            resources.ApplyResources(this.CommandRotate90, "CommandRotate90");

            this.contextMenu.CommandManager = this.commandManager;
            this.contextMenu.Commands.AddRange(new UICommand[]
            {
                this.CommandEditSheet1,
                this.CommandRotate901,
                this.Separator4,
                this.CommandCreateSheet2,
                this.CommandLoadSheets2,
                this.Separator3,
                this.CommandDelete1,
                this.Separator2,
                this.CommandMoveToParts2
            });
            this.contextMenu.Key = "ContextMenu1";
            this.contextMenu.CommandClick += this.contextMenu_CommandClick;
            this.contextMenu.Popup += this.contextMenu_Popup;

            this.CommandEditSheet1.Key = "CommandEditSheet";
            this.CommandEditSheet1.Name = "CommandEditSheet1";

            resources.ApplyResources(this.CommandRotate901, "CommandRotate901");
            this.CommandRotate901.Key = "CommandRotate90";
            this.CommandRotate901.Name = "CommandRotate901";

            this.Separator4.CommandType = Janus.Windows.UI.CommandBars.CommandType.Separator;
            this.Separator4.Key = "Separator";
            this.Separator4.Name = "Separator4";

            this.CommandCreateSheet2.Key = "CommandCreateSheet";
            this.CommandCreateSheet2.Name = "CommandCreateSheet2";

            this.CommandLoadSheets2.Key = "CommandLoadSheets";
            this.CommandLoadSheets2.Name = "CommandLoadSheets2";

            this.Separator3.CommandType = Janus.Windows.UI.CommandBars.CommandType.Separator;
            this.Separator3.Key = "Separator";
            this.Separator3.Name = "Separator3";

            this.CommandDelete1.Key = "CommandDelete";
            this.CommandDelete1.Name = "CommandDelete1";

            this.Separator2.CommandType = Janus.Windows.UI.CommandBars.CommandType.Separator;
            this.Separator2.Key = "Separator";
            this.Separator2.Name = "Separator2";

            this.CommandMoveToParts2.Key = "CommandMoveToParts";
            this.CommandMoveToParts2.Name = "CommandMoveToParts2";

            this.LeftRebar1.CommandManager = this.commandManager;
            resources.ApplyResources(this.LeftRebar1, "LeftRebar1");
            this.LeftRebar1.Name = "LeftRebar1";

            this.RightRebar1.CommandManager = this.commandManager;
            resources.ApplyResources(this.RightRebar1, "RightRebar1");
            this.RightRebar1.Name = "RightRebar1";

            this.TopRebar1.CommandManager = this.commandManager;
            resources.ApplyResources(this.TopRebar1, "TopRebar1");
            this.TopRebar1.Name = "TopRebar1";

            this.garnonoGridEX1.AllowDelete = Janus.Windows.GridEX.InheritableBoolean.True;
            this.garnonoGridEX1.BackColor = Color.Black;
            this.garnonoGridEX1.BorderStyle = Janus.Windows.GridEX.BorderStyle.None;
            this.garnonoGridEX1.ColumnAutoResize = true;
            this.commandManager.SetContextMenu(this.garnonoGridEX1, this.contextMenu);
            this.garnonoGridEX1.DataSource = this.sheetsBindingSource;
            resources.ApplyResources(gridLayout, "garnonoGridEX1_DesignTimeLayout");
            this.garnonoGridEX1.DesignTimeLayout = gridLayout;
            resources.ApplyResources(this.garnonoGridEX1, "garnonoGridEX1");
            this.garnonoGridEX1.GroupByBoxVisible = false;
            this.garnonoGridEX1.HeaderFormatStyle.TextAlignment = Janus.Windows.GridEX.TextAlignment.Center;
            this.garnonoGridEX1.HideSelection = Janus.Windows.GridEX.HideSelection.HighlightInactive;
            this.garnonoGridEX1.Name = "garnonoGridEX1";
            this.garnonoGridEX1.Office2007ColorScheme = Janus.Windows.GridEX.Office2007ColorScheme.Black;
            this.garnonoGridEX1.RowFormatStyle.BackColor = Color.Black;
            this.garnonoGridEX1.RowFormatStyle.ForeColor = Color.White;
            this.garnonoGridEX1.RowHeaders = Janus.Windows.GridEX.InheritableBoolean.True;
            this.garnonoGridEX1.SelectionMode = Janus.Windows.GridEX.SelectionMode.MultipleSelection;
            this.garnonoGridEX1.VisualStyle = Janus.Windows.GridEX.VisualStyle.Office2010;
            this.garnonoGridEX1.RowDoubleClick += this.garnonoGridEX1_RowDoubleClick;
            this.garnonoGridEX1.CellValueChanged += this.garnonoGridEX1_CellValueChanged;
            this.garnonoGridEX1.RowCountChanged += this.garnonoGridEX1_RowCountChanged;
            this.garnonoGridEX1.FormattingRow += this.garnonoGridEX1_FormattingRow;
            this.garnonoGridEX1.CellEdited += this.garnonoGridEX1_CellEdited;
            this.garnonoGridEX1.SelectionChanged += this.garnonoGridEX1_SelectionChanged;
            this.garnonoGridEX1.Enter += this.garnonoGridEX1_Enter;

            this.sheetsBindingSource.AllowNew = true;
            this.sheetsBindingSource.DataMember = "Sheets";
            this.sheetsBindingSource.DataSource = typeof(NestProblem);

            this.CommandLoadSheets1.Key = "CommandLoadSheets";
            this.CommandLoadSheets1.Name = "CommandLoadSheets1";

            this.CommandCreateSheet1.Key = "CommandCreateSheet";
            this.CommandCreateSheet1.Name = "CommandCreateSheet1";

            this.Separator1.CommandType = Janus.Windows.UI.CommandBars.CommandType.Separator;
            this.Separator1.Key = "Separator";
            this.Separator1.Name = "Separator1";

            this.CommandMoveToParts1.Key = "CommandMoveToParts";
            this.CommandMoveToParts1.Name = "CommandMoveToParts1";

            this.AutoScaleMode = AutoScaleMode.None;
            this.Controls.Add(this.garnonoGridEX1);
            this.Controls.Add(this.TopRebar1);
            this.Name = "SheetBrowser";
            resources.ApplyResources(this, "$this");
            this.Load += this.SheetBrowser_Load;
            ((ISupportInitialize) this.commandManager).EndInit();
            ((ISupportInitialize) this.BottomRebar1).EndInit();
            ((ISupportInitialize) this.contextMenu).EndInit();
            ((ISupportInitialize) this.LeftRebar1).EndInit();
            ((ISupportInitialize) this.RightRebar1).EndInit();
            ((ISupportInitialize) this.TopRebar1).EndInit();
            ((ISupportInitialize) this.garnonoGridEX1).EndInit();
            ((ISupportInitialize) this.sheetsBindingSource).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Listeners take no arguments and must read the shared NestProblem themselves.
        /// </summary>
        public delegate void ChangeMadeHandler();

        /// <summary>
        /// The scene handed out is freshly built on each call.
        /// </summary>
        public delegate void ResultSelectedHandler(CadScene selectedScene);

        /// <summary>
        /// count is the summed Quantity of all rows after the clamping done in UpdateQuantityTotal.
        /// </summary>
        public delegate void QuantitiesChangedHandler(int count);

        /// <summary>
        /// Raised after an import finishes.
        /// </summary>
        public delegate void LoadSheetsHandler();

        /// <summary>
        /// Raised after the selected sheets are moved into Parts.
        /// </summary>
        public delegate void MoveToPartsHandler();
    }
}
