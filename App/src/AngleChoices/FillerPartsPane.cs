/*
 * A docked pane that pairs a shape browser, fed through the NestProblem setter, with a CAD
 * preview, fed through SetScene. SetResult stores a Result that RemoveFillerParts later strips of
 * every part flagged as a filler, refreshing the preview after each sheet.
 */
using AtlasManaged;
using ControlsAdvanced;
using Janus.Windows.UI.Dock;
using App.Geometry.References;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace AngleChoices
{
	internal sealed class FillerPartsPane : UserControl
	{
		/// <summary>
		/// Set only by SetResult and null until then.
		/// </summary>
		private Result currentResult;

		private IContainer components;

		private UIPanelManager uiPanelManager;

		private UIPanel uiPanelPreview;

		private UIPanelInnerContainer uiPanelPreviewContainer;

		private UIPanel uiPanelFillerParts;

		private UIPanelInnerContainer uiPanelFillerPartsContainer;

		private ShapeBrowser shapeBrowser1;

		private CADControl cadControl1;

		public CADControl CADControl
		{
			get
			{
				return cadControl1;
			}
		}

		public ShapeBrowser ShapeBrowser
		{
			get
			{
				return shapeBrowser1;
			}
		}

		public NestProblem NestProblem
		{
			set
			{
				shapeBrowser1.NestProblem = value;
			}
		}

		public FillerPartsPane()
		{
			InitializeComponent();
		}

		public void SetScene(CadScene scene)
		{
			cadControl1.UpdateScene(scene);
		}

		public void SetResult(Result result)
		{
			currentResult = result;
		}

		public Result CurrentResult
		{
			get { return currentResult; }
		}

		public void RemoveFillerParts()
		{
			// With no result stored there is nothing to strip, so the call does nothing.
			if (currentResult == null)
			{
				return;
			}
			foreach (LayeredSheet current in currentResult.Layouts)
			{
				for (int i = 0; i < current.Parts.Count; i++)
				{
					LayeredGeometry layeredGeometry = current.Parts[i];
					if (layeredGeometry.NestGeometry.FillerPart == true)
					{
						current.RemovePart(layeredGeometry);
						// Removal shifts the later parts down one place, so the index steps back.
						// For example, after removing index 2, the old index 3 becomes index 2 and
						// would otherwise be skipped.
						i--;
					}
				}
				cadControl1.Refresh();
			}
		}

		public void OnResultChanged(Result result)
		{

		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			components = new Container();
			uiPanelManager = new UIPanelManager(components);
			uiPanelFillerParts = new UIPanel();
			uiPanelFillerPartsContainer = new UIPanelInnerContainer();
			shapeBrowser1 = new ShapeBrowser();
			uiPanelPreview = new UIPanel();
			uiPanelPreviewContainer = new UIPanelInnerContainer();
			cadControl1 = new CADControl();
			((System.ComponentModel.ISupportInitialize)uiPanelManager).BeginInit();
			((System.ComponentModel.ISupportInitialize)uiPanelFillerParts).BeginInit();
			uiPanelFillerParts.SuspendLayout();
			uiPanelFillerPartsContainer.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)uiPanelPreview).BeginInit();
			uiPanelPreview.SuspendLayout();
			uiPanelPreviewContainer.SuspendLayout();
			SuspendLayout();
			//
			//uiPanelManager
			//
			uiPanelManager.AllowPanelDrag = false;
			uiPanelManager.AllowPanelDrop = false;
			uiPanelManager.ContainerControl = this;
			uiPanelManager.Tag = null;
			uiPanelManager.VisualStyle = (PanelVisualStyle)4;
			uiPanelFillerParts.Id = new Guid("60f3a1bf-6d88-4097-a73c-d2a335111873");
			uiPanelManager.Panels.Add(uiPanelFillerParts);
			uiPanelPreview.Id = new Guid("43ff87c6-6491-4f43-8c78-4fbeafa2eb20");
			uiPanelManager.Panels.Add(uiPanelPreview);
			uiPanelManager.BeginPanelInfo();
			uiPanelManager.AddDockPanelInfo(new Guid("60f3a1bf-6d88-4097-a73c-d2a335111873"), (PanelDockStyle)1, new System.Drawing.Size(429, 200), true);
			uiPanelManager.AddDockPanelInfo(new Guid("43ff87c6-6491-4f43-8c78-4fbeafa2eb20"), (PanelDockStyle)4, new System.Drawing.Size(429, 149), true);
			uiPanelManager.AddFloatingPanelInfo(new Guid("60f3a1bf-6d88-4097-a73c-d2a335111873"), new System.Drawing.Point(-1, -1), new System.Drawing.Size(-1, -1), false);
			uiPanelManager.AddFloatingPanelInfo(new Guid("43ff87c6-6491-4f43-8c78-4fbeafa2eb20"), new System.Drawing.Point(-1, -1), new System.Drawing.Size(-1, -1), false);
			uiPanelManager.EndPanelInfo();
			//
			//uiPanelFillerParts
			//
			uiPanelFillerParts.AutoHideButtonVisible = Janus.Windows.UI.InheritableBoolean.False;
			uiPanelFillerParts.CloseButtonVisible = Janus.Windows.UI.InheritableBoolean.False;
			uiPanelFillerParts.InnerContainer = uiPanelFillerPartsContainer;
			uiPanelFillerParts.Location = new System.Drawing.Point(3, 3);
			uiPanelFillerParts.Name = "uiPanelFillerParts";
			uiPanelFillerParts.Size = new System.Drawing.Size(429, 200);
			uiPanelFillerParts.TabIndex = 4;
			uiPanelFillerParts.Text = "选择过滤零件";
			//
			//uiPanelFillerPartsContainer
			//
            uiPanelFillerPartsContainer.Controls.Add(this.shapeBrowser1);
			uiPanelFillerPartsContainer.Location = new System.Drawing.Point(1, 23);
			uiPanelFillerPartsContainer.Name = "uiPanelFillerPartsContainer";
			uiPanelFillerPartsContainer.Size = new System.Drawing.Size(427, 172);
			uiPanelFillerPartsContainer.TabIndex = 0;
			//
			//shapeBrowser1
			//
			this.shapeBrowser1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.shapeBrowser1.Location = new System.Drawing.Point(0, 0);
			this.shapeBrowser1.Name = "shapeBrowser1";
			this.shapeBrowser1.Size = new System.Drawing.Size(427, 172);
			this.shapeBrowser1.TabIndex = 0;
			//
			//uiPanelPreview
			//
			uiPanelPreview.AllowPanelDrag = Janus.Windows.UI.InheritableBoolean.False;
			uiPanelPreview.AllowPanelDrop = Janus.Windows.UI.InheritableBoolean.False;
			uiPanelPreview.AllowResize = Janus.Windows.UI.InheritableBoolean.False;
			uiPanelPreview.AutoHideButtonVisible = Janus.Windows.UI.InheritableBoolean.False;
			uiPanelPreview.CloseButtonVisible = Janus.Windows.UI.InheritableBoolean.False;
			uiPanelPreview.InnerContainer = uiPanelPreviewContainer;
			uiPanelPreview.Location = new System.Drawing.Point(3, 203);
			uiPanelPreview.Name = "uiPanelPreview";
			uiPanelPreview.Size = new System.Drawing.Size(429, 149);
			uiPanelPreview.TabIndex = 4;
			uiPanelPreview.Text = "当前布局";
			//
			//uiPanelPreviewContainer
			//
			uiPanelPreviewContainer.Controls.Add(cadControl1);
			uiPanelPreviewContainer.Location = new System.Drawing.Point(1, 23);
			uiPanelPreviewContainer.Name = "uiPanelPreviewContainer";
			uiPanelPreviewContainer.Size = new System.Drawing.Size(427, 125);
			uiPanelPreviewContainer.TabIndex = 0;
			//
			//cadControl1
			//
			cadControl1.Cursor = System.Windows.Forms.Cursors.Default;
			cadControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			cadControl1.Location = new System.Drawing.Point(0, 0);
			cadControl1.Name = "cadControl1";
			cadControl1.Scene = null;
			cadControl1.Size = new System.Drawing.Size(427, 125);
			cadControl1.TabIndex = 0;
			//
			//FillerPartsPane
			//
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			Controls.Add(uiPanelPreview);
			Controls.Add(uiPanelFillerParts);
			Name = "FillerPartsPane";
			Size = new System.Drawing.Size(435, 355);
			((System.ComponentModel.ISupportInitialize)uiPanelManager).EndInit();
			((System.ComponentModel.ISupportInitialize)uiPanelFillerParts).EndInit();
			uiPanelFillerParts.ResumeLayout(false);
			uiPanelFillerPartsContainer.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)uiPanelPreview).EndInit();
			uiPanelPreview.ResumeLayout(false);
			uiPanelPreviewContainer.ResumeLayout(false);
			ResumeLayout(false);
		}
	}
}
