/*
 * Builds the control's whole layout once, from the constructor: a panel manager hosted by this
 * control owns the tool window, whose inner container holds a frameless group box filled by an
 * explorer bar of four groups.
 */
using System;
using System.ComponentModel;
using Janus.Windows.UI.Dock;
using Janus.Windows.EditControls;

namespace Nesting.SheetAllocation
{
    /// <summary>
    /// User control holding a right-docked, auto-hidden tool window, 157 by 400. The window cannot
    /// be dragged, resized or closed, and it shows grouped shortcut items.
    /// </summary>
    internal sealed class WelcomeInfoPanel : System.Windows.Forms.UserControl
    {
        private IContainer components;

        private UIPanelManager uiPanelManager;

        private UIPanel uiPanelToolWindow;

        private UIPanelInnerContainer uiPanelToolWindowContainer;

        private UIGroupBox uiGroupBox1;

        private Janus.Windows.ExplorerBar.ExplorerBar explorerBar1;

        public WelcomeInfoPanel()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            // Managed components are released only when disposing is true, not when called from a
            // finalizer.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            Janus.Windows.ExplorerBar.ExplorerBarGroup explorerBarGroup = new Janus.Windows.ExplorerBar.ExplorerBarGroup();
            Janus.Windows.ExplorerBar.ExplorerBarItem explorerBarItem = new Janus.Windows.ExplorerBar.ExplorerBarItem();
            Janus.Windows.ExplorerBar.ExplorerBarItem explorerBarItem2 = new Janus.Windows.ExplorerBar.ExplorerBarItem();
            Janus.Windows.ExplorerBar.ExplorerBarGroup explorerBarGroup2 = new Janus.Windows.ExplorerBar.ExplorerBarGroup();
            Janus.Windows.ExplorerBar.ExplorerBarItem explorerBarItem3 = new Janus.Windows.ExplorerBar.ExplorerBarItem();
            Janus.Windows.ExplorerBar.ExplorerBarItem explorerBarItem4 = new Janus.Windows.ExplorerBar.ExplorerBarItem();
            Janus.Windows.ExplorerBar.ExplorerBarItem explorerBarItem5 = new Janus.Windows.ExplorerBar.ExplorerBarItem();
            Janus.Windows.ExplorerBar.ExplorerBarGroup explorerBarGroup3 = new Janus.Windows.ExplorerBar.ExplorerBarGroup();
            Janus.Windows.ExplorerBar.ExplorerBarItem explorerBarItem6 = new Janus.Windows.ExplorerBar.ExplorerBarItem();
            Janus.Windows.ExplorerBar.ExplorerBarItem explorerBarItem7 = new Janus.Windows.ExplorerBar.ExplorerBarItem();
            Janus.Windows.ExplorerBar.ExplorerBarItem explorerBarItem8 = new Janus.Windows.ExplorerBar.ExplorerBarItem();
            Janus.Windows.ExplorerBar.ExplorerBarItem explorerBarItem9 = new Janus.Windows.ExplorerBar.ExplorerBarItem();
            Janus.Windows.ExplorerBar.ExplorerBarGroup explorerBarGroup4 = new Janus.Windows.ExplorerBar.ExplorerBarGroup();
            Janus.Windows.ExplorerBar.ExplorerBarItem explorerBarItem10 = new Janus.Windows.ExplorerBar.ExplorerBarItem();
            Janus.Windows.ExplorerBar.ExplorerBarItem explorerBarItem11 = new Janus.Windows.ExplorerBar.ExplorerBarItem();
            uiPanelManager = new Janus.Windows.UI.Dock.UIPanelManager(components);
            uiPanelToolWindow = new Janus.Windows.UI.Dock.UIPanel();
            uiPanelToolWindowContainer = new Janus.Windows.UI.Dock.UIPanelInnerContainer();
            uiGroupBox1 = new Janus.Windows.EditControls.UIGroupBox();
            explorerBar1 = new Janus.Windows.ExplorerBar.ExplorerBar();
            ((System.ComponentModel.ISupportInitialize)uiPanelManager).BeginInit();
            ((System.ComponentModel.ISupportInitialize)uiPanelToolWindow).BeginInit();
            uiPanelToolWindow.SuspendLayout();
            uiPanelToolWindowContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)uiGroupBox1).BeginInit();
            uiGroupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)explorerBar1).BeginInit();
            SuspendLayout();
            uiPanelManager.ContainerControl = this;
            uiPanelManager.PanelPadding.Bottom = 0;
            uiPanelManager.PanelPadding.Left = 0;
            uiPanelManager.PanelPadding.Right = 0;
            uiPanelManager.PanelPadding.Top = 0;
            uiPanelManager.SplitterSize = 2;
            uiPanelManager.VisualStyle = Janus.Windows.UI.Dock.PanelVisualStyle.Office2007;
            uiPanelToolWindow.Id = new System.Guid("335b516a-f29c-47d7-ab13-1b628a732ebc");
            uiPanelManager.Panels.Add(uiPanelToolWindow);
            uiPanelManager.BeginPanelInfo();
            uiPanelManager.AddDockPanelInfo(new System.Guid("335b516a-f29c-47d7-ab13-1b628a732ebc"), Janus.Windows.UI.Dock.PanelDockStyle.Right, new System.Drawing.Size(157, 400), true);
            uiPanelManager.AddFloatingPanelInfo(new System.Guid("335b516a-f29c-47d7-ab13-1b628a732ebc"), new System.Drawing.Point(-1, -1), new System.Drawing.Size(-1, -1), false);
            uiPanelManager.AddFloatingPanelInfo(new System.Guid("65fdf567-6107-46fd-b272-79fa61064559"), new System.Drawing.Point(-1, -1), new System.Drawing.Size(-1, -1), false);
            uiPanelManager.EndPanelInfo();
            uiPanelToolWindow.ActiveCaptionMode = Janus.Windows.UI.Dock.ActiveCaptionMode.Both;
            uiPanelToolWindow.AllowPanelDrag = Janus.Windows.UI.InheritableBoolean.False;
            uiPanelToolWindow.AllowPanelDrop = Janus.Windows.UI.InheritableBoolean.False;
            uiPanelToolWindow.AllowResize = Janus.Windows.UI.InheritableBoolean.False;
            uiPanelToolWindow.AutoHide = true;
            uiPanelToolWindow.AutoHideButtonVisible = Janus.Windows.UI.InheritableBoolean.False;
            uiPanelToolWindow.AutoHideTabDisplay = Janus.Windows.UI.Dock.TabDisplayMode.Text;
            uiPanelToolWindow.CaptionDisplayMode = Janus.Windows.UI.Dock.PanelCaptionDisplayMode.Text;
            uiPanelToolWindow.CaptionDoubleClickAction = Janus.Windows.UI.Dock.CaptionDoubleClickAction.None;
            uiPanelToolWindow.CloseButtonVisible = Janus.Windows.UI.InheritableBoolean.False;
            uiPanelToolWindow.InnerContainer = uiPanelToolWindowContainer;
            uiPanelToolWindow.Location = new System.Drawing.Point(340, 3);
            uiPanelToolWindow.Name = "uiPanelToolWindow";
            uiPanelToolWindow.Size = new System.Drawing.Size(157, 400);
            uiPanelToolWindow.TabIndex = 4;
            uiPanelToolWindow.Visible = false;
            uiPanelToolWindowContainer.Controls.Add(uiGroupBox1);
            uiPanelToolWindowContainer.Location = new System.Drawing.Point(3, 23);
            uiPanelToolWindowContainer.Name = "uiPanelToolWindowContainer";
            uiPanelToolWindowContainer.Size = new System.Drawing.Size(153, 376);
            uiPanelToolWindowContainer.TabIndex = 0;
            uiPanelToolWindowContainer.Visible = false;
            uiGroupBox1.BackgroundStyle = Janus.Windows.EditControls.BackgroundStyle.Panel;
            uiGroupBox1.Controls.Add(explorerBar1);
            uiGroupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            uiGroupBox1.FrameStyle = Janus.Windows.EditControls.FrameStyle.None;
            uiGroupBox1.Location = new System.Drawing.Point(0, 0);
            uiGroupBox1.Name = "uiGroupBox1";
            uiGroupBox1.Size = new System.Drawing.Size(153, 376);
            uiGroupBox1.TabIndex = 0;
            uiGroupBox1.VisualStyle = Janus.Windows.UI.Dock.PanelVisualStyle.Office2007;
            explorerBar1.BackgroundThemeStyle = Janus.Windows.ExplorerBar.BackgroundThemeStyle.Auto;
            explorerBar1.Dock = System.Windows.Forms.DockStyle.Fill;
            explorerBarItem.Key = "Item1";
            explorerBarItem.Text = "Recent Projects";
            explorerBarItem2.Key = "Item2";
            explorerBarItem2.Text = "Most Used Projects";
            explorerBarGroup.Items.AddRange(new Janus.Windows.ExplorerBar.ExplorerBarItem[2]
            {
                explorerBarItem,
                explorerBarItem2
            });
            explorerBarGroup.Key = "Group4";
            explorerBarGroup.Text = "Files";
            explorerBarItem3.Key = "Item1";
            explorerBarItem3.Text = "Machine Usage";
            explorerBarItem4.Key = "Item2";
            explorerBarItem4.Text = "Material Savings";
            explorerBarItem5.Key = "Item3";
            explorerBarItem5.Text = "Material Usage";
            explorerBarGroup2.Items.AddRange(new Janus.Windows.ExplorerBar.ExplorerBarItem[3]
            {
                explorerBarItem3,
                explorerBarItem4,
                explorerBarItem5
            });
            explorerBarGroup2.Key = "Group1";
            explorerBarGroup2.Text = "Statistics";
            explorerBarItem6.Key = "Item1";
            explorerBarItem6.Text = "Best Result";
            explorerBarItem7.Key = "Item2";
            explorerBarItem7.Text = "Results Graph";
            explorerBarGroup3.Items.AddRange(new Janus.Windows.ExplorerBar.ExplorerBarItem[2]
            {
                explorerBarItem6,
                explorerBarItem7
            });
            explorerBarGroup3.Key = "Group2";
            explorerBarGroup3.Text = "Nesting";
            explorerBarItem8.Key = "Item1";
            explorerBarItem8.Text = "VMach (Synchronised)";
            explorerBarItem9.Key = "Item2";
            explorerBarItem9.Text = "Live Cam!";
            explorerBarGroup4.Items.AddRange(new Janus.Windows.ExplorerBar.ExplorerBarItem[2]
            {
                explorerBarItem8,
                explorerBarItem9
            });
            explorerBarGroup4.Key = "Group5";
            explorerBarGroup4.Text = "Stock Control";
            explorerBar1.Groups.AddRange(new Janus.Windows.ExplorerBar.ExplorerBarGroup[4]
            {
                explorerBarGroup,
                explorerBarGroup2,
                explorerBarGroup3,
                explorerBarGroup4
            });
            explorerBar1.Location = new System.Drawing.Point(0, 0);
            explorerBar1.Name = "explorerBar1";
            explorerBar1.ShowGroupBorder = false;
            explorerBar1.Size = new System.Drawing.Size(153, 376);
            explorerBar1.TabIndex = 0;
            explorerBar1.VisualStyle = Janus.Windows.ExplorerBar.VisualStyle.Office2007;
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            BackColor = System.Drawing.Color.Transparent;
            Name = "WelcomeInfoPanel";
            Size = new System.Drawing.Size(500, 406);
            ((System.ComponentModel.ISupportInitialize)uiPanelManager).EndInit();
            ((System.ComponentModel.ISupportInitialize)uiPanelToolWindow).EndInit();
            uiPanelToolWindow.ResumeLayout(false);
            uiPanelToolWindowContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)uiGroupBox1).EndInit();
            uiGroupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)explorerBar1).EndInit();
            ResumeLayout(false);
        }
    }
}
