namespace AngleDialogs
{
    sealed partial class Layout
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Layout));
            this.uipanelManager1 = new Janus.Windows.UI.Dock.UIPanelManager(this.components);
            this.uiPanelResults = new Janus.Windows.UI.Dock.UIPanel();
            this.uiPanelResultsContainer = new Janus.Windows.UI.Dock.UIPanelInnerContainer();
            this.resultsBrowser1 = new AngleDialogs.ResultsBrowser();
            this.uiPanelLiveLayout = new Janus.Windows.UI.Dock.UIPanel();
            this.uiPanelLiveLayoutContainer = new Janus.Windows.UI.Dock.UIPanelInnerContainer();
            this.cadControl1 = new ControlsAdvanced.CADControl();
            ((System.ComponentModel.ISupportInitialize)(this.uipanelManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uiPanelResults)).BeginInit();
            this.uiPanelResults.SuspendLayout();
            this.uiPanelResultsContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uiPanelLiveLayout)).BeginInit();
            this.uiPanelLiveLayout.SuspendLayout();
            this.uiPanelLiveLayoutContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // uipanelManager1
            // 
            this.uipanelManager1.ContainerControl = this;
            this.uipanelManager1.DefaultPanelSettings.BorderPanel = false;
            this.uipanelManager1.Office2007ColorScheme = Janus.Windows.UI.Office2007ColorScheme.Black;
            this.uipanelManager1.PanelPadding.Bottom = ((int)(resources.GetObject("uiPanelManager1.PanelPadding.Bottom")));
            this.uipanelManager1.PanelPadding.Left = ((int)(resources.GetObject("uiPanelManager1.PanelPadding.Left")));
            this.uipanelManager1.PanelPadding.Right = ((int)(resources.GetObject("uiPanelManager1.PanelPadding.Right")));
            this.uipanelManager1.PanelPadding.Top = ((int)(resources.GetObject("uiPanelManager1.PanelPadding.Top")));
            this.uipanelManager1.SplitterSize = 2;
            this.uipanelManager1.VisualStyle = Janus.Windows.UI.Dock.PanelVisualStyle.VS2005;
            this.uiPanelResults.Id = new System.Guid("9b6a6ea9-06d9-4e4a-81aa-c9bcc5df2402");
            this.uipanelManager1.Panels.Add(this.uiPanelResults);
            this.uiPanelLiveLayout.Id = new System.Guid("38ee7fef-30df-43d4-a38a-01a595262e28");
            this.uipanelManager1.Panels.Add(this.uiPanelLiveLayout);
            // 
            // Design time panel info:
            // 
            this.uipanelManager1.BeginPanelInfo();
            this.uipanelManager1.AddDockPanelInfo(new System.Guid("9b6a6ea9-06d9-4e4a-81aa-c9bcc5df2402"), Janus.Windows.UI.Dock.PanelDockStyle.Bottom, new System.Drawing.Size(756, 206), true);
            this.uipanelManager1.AddDockPanelInfo(new System.Guid("38ee7fef-30df-43d4-a38a-01a595262e28"), Janus.Windows.UI.Dock.PanelDockStyle.Top, new System.Drawing.Size(756, 347), true);
            this.uipanelManager1.AddFloatingPanelInfo(new System.Guid("9b6a6ea9-06d9-4e4a-81aa-c9bcc5df2402"), new System.Drawing.Point(574, 401), new System.Drawing.Size(200, 200), false);
            this.uipanelManager1.AddFloatingPanelInfo(new System.Guid("38ee7fef-30df-43d4-a38a-01a595262e28"), new System.Drawing.Point(-1, -1), new System.Drawing.Size(-1, -1), false);
            this.uipanelManager1.AddFloatingPanelInfo(new System.Guid("6814eb01-0540-4ab6-91bd-fe6a2b132b71"), new System.Drawing.Point(780, 488), new System.Drawing.Size(200, 200), false);
            this.uipanelManager1.AddFloatingPanelInfo(new System.Guid("8042b44a-7300-4df6-9c2f-3e29d48b463a"), new System.Drawing.Point(513, 399), new System.Drawing.Size(200, 200), false);
            this.uipanelManager1.EndPanelInfo();
            // 
            // uiPanelResults
            // 
            this.uiPanelResults.AllowPanelDrag = Janus.Windows.UI.InheritableBoolean.False;
            this.uiPanelResults.AllowPanelDrop = Janus.Windows.UI.InheritableBoolean.False;
            this.uiPanelResults.AllowResize = Janus.Windows.UI.InheritableBoolean.False;
            this.uiPanelResults.AutoHideButtonVisible = Janus.Windows.UI.InheritableBoolean.False;
            this.uiPanelResults.CaptionDoubleClickAction = Janus.Windows.UI.Dock.CaptionDoubleClickAction.ToggleExpandState;
            this.uiPanelResults.CaptionStyle = Janus.Windows.UI.Dock.PanelCaptionStyle.Light;
            this.uiPanelResults.CloseButtonVisible = Janus.Windows.UI.InheritableBoolean.False;
            this.uiPanelResults.FloatingLocation = new System.Drawing.Point(574, 401);
            this.uiPanelResults.InnerContainer = this.uiPanelResultsContainer;
            resources.ApplyResources(this.uiPanelResults, "uiPanelResults");
            this.uiPanelResults.Name = "uiPanelResults";
            // 
            // uiPanelResultsContainer
            // 
            this.uiPanelResultsContainer.Controls.Add(this.resultsBrowser1);
            resources.ApplyResources(this.uiPanelResultsContainer, "uiPanelResultsContainer");
            this.uiPanelResultsContainer.Name = "uiPanelResultsContainer";
            // 
            // resultsBrowser1
            // 
            this.resultsBrowser1.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.resultsBrowser1, "resultsBrowser1");
            this.resultsBrowser1.Name = "resultsBrowser1";
            this.resultsBrowser1.SelectedScene = null;
            // 
            // uiPanelLiveLayout
            // 
            this.uiPanelLiveLayout.CaptionDoubleClickAction = Janus.Windows.UI.Dock.CaptionDoubleClickAction.ToggleExpandState;
            this.uiPanelLiveLayout.CaptionStyle = Janus.Windows.UI.Dock.PanelCaptionStyle.Light;
            this.uiPanelLiveLayout.CaptionVisible = Janus.Windows.UI.InheritableBoolean.True;
            this.uiPanelLiveLayout.CloseButtonVisible = Janus.Windows.UI.InheritableBoolean.False;
            this.uiPanelLiveLayout.InnerContainer = this.uiPanelLiveLayoutContainer;
            resources.ApplyResources(this.uiPanelLiveLayout, "uiPanelLiveLayout");
            this.uiPanelLiveLayout.Name = "uiPanelLiveLayout";
            // 
            // uiPanelLiveLayoutContainer
            // 
            this.uiPanelLiveLayoutContainer.Controls.Add(this.cadControl1);
            resources.ApplyResources(this.uiPanelLiveLayoutContainer, "uiPanelLiveLayoutContainer");
            this.uiPanelLiveLayoutContainer.Name = "uiPanelLiveLayoutContainer";
            // 
            // cadControl1
            // 
            this.cadControl1.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(this.cadControl1, "cadControl1");
            this.cadControl1.SelectionMode = ControlsAdvanced.SelectionMode.Disabled;
            this.cadControl1.Name = "cadControl1";
            this.cadControl1.Scene = null;
            this.cadControl1.ZoomToPartsOnly = false;
            // 
            // Layout
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.uiPanelLiveLayout);
            this.Controls.Add(this.uiPanelResults);
            this.Name = "Layout";
            resources.ApplyResources(this, "$this");
            this.VisibleChanged += new System.EventHandler(this.Layout_VisibleChanged);
            ((System.ComponentModel.ISupportInitialize)(this.uipanelManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uiPanelResults)).EndInit();
            this.uiPanelResults.ResumeLayout(false);
            this.uiPanelResultsContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.uiPanelLiveLayout)).EndInit();
            this.uiPanelLiveLayout.ResumeLayout(false);
            this.uiPanelLiveLayoutContainer.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private Janus.Windows.UI.Dock.UIPanelManager uipanelManager1;
        private Janus.Windows.UI.Dock.UIPanel uiPanelLiveLayout;
        private Janus.Windows.UI.Dock.UIPanelInnerContainer uiPanelLiveLayoutContainer;
        private ControlsAdvanced.CADControl cadControl1;
        private Janus.Windows.UI.Dock.UIPanel uiPanelResults;
        private Janus.Windows.UI.Dock.UIPanelInnerContainer uiPanelResultsContainer;
        private ResultsBrowser resultsBrowser1;
    }
}
