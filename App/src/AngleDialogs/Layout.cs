/*
 * Hosts a results browser docked below a CAD view and wires the browser's selection events into
 * the view. A chosen result replaces the displayed scene, and sheet, sheet-part and part
 * selections are forwarded to the view so it can show them. Hiding the control also hides the
 * browser's tree.
 */
using System;
using System.Windows.Forms;

using AtlasManaged;
using App.Editing;
using App.Editing.Elements;

namespace AngleDialogs
{
    sealed partial class Layout : UserControl
    {
        public Layout()
        {
            InitializeComponent();
            resultsBrowser1.ResultSelected += new SceneReadyHandler(resultsBrowser1_ResultSelected);
            resultsBrowser1.SheetSelected += cadControl1.SheetSelected;
            // SheetSelected has two subscribers, and they run in the order they were added: the
            // CAD control's own handler first, then the local handler that zooms to the sheet.
            resultsBrowser1.SheetSelected += new SheetSelectedHandler(resultsBrowser1_SheetSelected);
            resultsBrowser1.SheetPartSelected += cadControl1.SheetPartSelected;
            resultsBrowser1.PartSelected += cadControl1.PartSelected;
            this.cadControl1.ZoomToPartsOnly = true;
        }

        void resultsBrowser1_SheetSelected(LayeredSheet layeredSheet) {
            cadControl1.ZoomToGeometry(layeredSheet);
        }

        void resultsBrowser1_ResultSelected(CadScene scene, bool recenter)
        {
            // The fixed state is read before it is released so that, after a recentring update,
            // the new view can be saved again. Without recenter, the fixed view is left as it is.
            bool wasFixed = cadControl1.View.IsFixedView;
            if (recenter) cadControl1.View.ReleaseFixedView();
            cadControl1.UpdateScene(scene);
            if (recenter && wasFixed) cadControl1.View.SaveView();
        }

        public ControlsAdvanced.CADControl CADControl
        {
            get { return cadControl1; }
        }

        public ResultsBrowser ResultsBrowser
        {
            get { return resultsBrowser1; }
        }

        public void RefreshResults()
        {
            resultsBrowser1.RebindGrid();
        }

        // eg. turn this usercontrol off
        private void Layout_VisibleChanged(object sender, EventArgs e)
        {
            // This acts only on hiding; showing the control again does not reopen the tree.
            if (!Visible)
            {
                resultsBrowser1.HideTree();
            }            
        }

        public bool MoveWork
        {
            set { cadControl1.MoveDrawingNotCamera = value; }
        }
    }
}
