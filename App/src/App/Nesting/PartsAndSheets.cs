/*
 * A WinForms user control that hosts a shape browser, a sheet browser, nest layout settings and a
 * shared part preview in docked panels, and relays their activity outward. The constructor wires
 * each browser's change, move, selection and quantity events to handlers here, and sends
 * selections from either browser to the one preview. Setting NestProblem hands the same problem to
 * both browsers and the settings control. Quantity callbacks cache each side's latest count, so
 * QuantitiesUpdated always reports both numbers together. The control subscribes to the static
 * unit-change event when built and unsubscribes in Dispose.
 */
#region Using Directives

using AtlasManaged;
using Janus.Windows.UI;
using Janus.Windows.UI.Dock;
using App.Editing;
using App.Geometry.References;
using App.Resources;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using UnitsHelper;

#endregion Using Directives
namespace App.Nesting
{
	internal sealed class PartsAndSheets : UserControl
	{
		/// <summary>
		/// Lock-free add: if another thread replaces the field between the read and
		/// CompareExchange, the exchange fails, returns the newer list, and the loop rebuilds the
		/// combined delegate from it.
		/// </summary>
		public event PartsAndSheets.ChangeHandler PartsAndSheetsChanged
		{
			add
			{
				PartsAndSheets.ChangeHandler @delegate = this.partsAndSheetsChanged;
				PartsAndSheets.ChangeHandler delegate2;
				do
				{
					delegate2 = @delegate;
					PartsAndSheets.ChangeHandler value2 = (PartsAndSheets.ChangeHandler)Delegate.Combine(delegate2, value);
					@delegate = System.Threading.Interlocked.CompareExchange<PartsAndSheets.ChangeHandler>(ref this.partsAndSheetsChanged, value2, delegate2);
				}
				while (@delegate != delegate2);
			}
			// Delegate.Remove of a handler not in the list returns the list unchanged, so the loop
			// still ends after one successful exchange.
			remove
			{
				PartsAndSheets.ChangeHandler @delegate = this.partsAndSheetsChanged;
				PartsAndSheets.ChangeHandler delegate2;
				do
				{
					delegate2 = @delegate;
					PartsAndSheets.ChangeHandler value2 = (PartsAndSheets.ChangeHandler)Delegate.Remove(delegate2, value);
					@delegate = System.Threading.Interlocked.CompareExchange<PartsAndSheets.ChangeHandler>(ref this.partsAndSheetsChanged, value2, delegate2);
				}
				while (@delegate != delegate2);
			}
		}

		/// <summary>
		/// Uses the same compare-and-swap retry loop as PartsAndSheetsChanged.
		/// </summary>
		public event PartsAndSheets.QuantitiesHandler QuantitiesUpdated
		{
			add
			{
				PartsAndSheets.QuantitiesHandler @delegate = this.quantitiesUpdated;
				PartsAndSheets.QuantitiesHandler delegate2;
				do
				{
					delegate2 = @delegate;
					PartsAndSheets.QuantitiesHandler value2 = (PartsAndSheets.QuantitiesHandler)Delegate.Combine(delegate2, value);
					@delegate = System.Threading.Interlocked.CompareExchange<PartsAndSheets.QuantitiesHandler>(ref this.quantitiesUpdated, value2, delegate2);
				}
				while (@delegate != delegate2);
			}
			remove
			{
				PartsAndSheets.QuantitiesHandler @delegate = this.quantitiesUpdated;
				PartsAndSheets.QuantitiesHandler delegate2;
				do
				{
					delegate2 = @delegate;
					PartsAndSheets.QuantitiesHandler value2 = (PartsAndSheets.QuantitiesHandler)Delegate.Remove(delegate2, value);
					@delegate = System.Threading.Interlocked.CompareExchange<PartsAndSheets.QuantitiesHandler>(ref this.quantitiesUpdated, value2, delegate2);
				}
				while (@delegate != delegate2);
			}
		}

		public PartsAndSheets()
		{
			this.InitializeComponent();
			this.shapeBrowser1.OnMoveToSheets += this.OnMoveToSheets;
			this.shapeBrowser1.ChangeMade += this.OnChangeMade;
			this.shapeBrowser1.ResultSelected += this.detailedPartPreview1.Preview.UpdateScene;
			this.shapeBrowser1.QuantitiesChanged += this.OnShapesCountChanged;
			this.sheetBrowser1.OnMoveToParts += this.OnMoveToParts;
			this.sheetBrowser1.ChangeMade += this.OnChangeMade;
			this.sheetBrowser1.ResultSelected += this.detailedPartPreview1.Preview.UpdateScene;
			this.sheetBrowser1.QuantitiesChanged += this.OnSheetsCountChanged;
			// The static unit event holds a reference to this control until Dispose
			// unsubscribes it.
			UnitsHelper.UnitSystem.OnUnitsChanged += this.OnUnitsChanged;
		}

		private void OnUnitsChanged(UnitsHelper.UnitSystem.UnitType oldUnits, UnitsHelper.UnitSystem.UnitType newUnits, UnitsHelper.UnitConverter converter)
		{
			this.RefreshUnitDisplays();
		}

		/// <summary>
		/// Both browsers report edits through this one handler, so subscribers cannot tell which
		/// side changed.
		/// </summary>
		private void OnChangeMade()
		{
			if (this.partsAndSheetsChanged != null)
			{
				this.partsAndSheetsChanged();
			}
		}

		/// <summary>
		/// Raised by the sheet browser, so the shape browser, which receives the moved items,
		/// updates its previews.
		/// </summary>
		private void OnMoveToParts()
		{
			this.shapeBrowser1.EnsurePreviews();
		}

		/// <summary>
		/// Raised by the shape browser, so the sheet browser, which receives the moved items,
		/// refreshes its previews.
		/// </summary>
		private void OnMoveToSheets()
		{
			this.sheetBrowser1.RefreshPreviews();
		}

		/// <summary>
		/// Write-only: the problem is stored only in the three child controls, not in this control.
		/// </summary>
		public NestProblem NestProblem
		{
			set
			{
				this.shapeBrowser1.NestProblem = value;
				this.sheetBrowser1.NestProblem = value;
				this.layoutSettings1.NestProblem = value;
			}
		}

		public SheetBrowser SheetBrowser
		{
			get
			{
				return this.sheetBrowser1;
			}
		}

		public NestLayoutSettings LayoutSettings
		{
			get
			{
				return this.layoutSettings1;
			}
		}

		public void RefreshBrowsers()
		{
			this.shapeBrowser1.EnsurePreviews();
			this.sheetBrowser1.RefreshPreviews();
		}

		/// <summary>
		/// Makes the same two calls as RefreshBrowsers, with sheets first.
		/// </summary>
		public void RefreshPanels()
		{
			this.sheetBrowser1.RefreshPreviews();
			this.shapeBrowser1.EnsurePreviews();
		}

		/// <summary>
		/// Pairs the new shape count with the last sheet count: if sheets last reported 2 and
		/// shapes now report 5, subscribers get (5, 2). Before any sheet report, the sheet count is
		/// 0.
		/// </summary>
		public void OnShapesCountChanged(int count)
		{
			this.shapesCount = count;
			if (this.quantitiesUpdated != null)
			{
				this.quantitiesUpdated(this.shapesCount, this.sheetsCount);
			}
		}

		public void OnSheetsCountChanged(int count)
		{
			this.sheetsCount = count;
			if (this.quantitiesUpdated != null)
			{
				this.quantitiesUpdated(this.shapesCount, this.sheetsCount);
			}
		}

		/// <summary>
		/// Runs on every unit-system change, so both grids show values in the new units.
		/// </summary>
		internal void RefreshUnitDisplays()
		{
			this.shapeBrowser1.RefreshBindings();
			this.sheetBrowser1.RefreshBindings();
		}

		internal void SetShapeItems(List<Tuple<double, string>> items)
		{
			this.shapeBrowser1.SetAngleOptions(items);
		}

		/// <summary>
		/// Calls ImportParts with null arguments and false.
		/// </summary>
		internal void ResetShapeLayout()
		{
			this.shapeBrowser1.ImportParts(null, false, null);
		}

		/// <summary>
		/// The static unit event is detached only on the disposing path. The finalizer path leaves
		/// it attached.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				UnitsHelper.UnitSystem.OnUnitsChanged -= this.OnUnitsChanged;
			}
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The Guid given to each panel must match the Guid used in AddDockPanelInfo and
		/// AddFloatingPanelInfo. This places parts and sheets as tabs in a left group, the preview
		/// on top and the settings at the bottom. Each BeginInit or SuspendLayout here is paired
		/// with an EndInit or ResumeLayout at the end of the method.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager componentResourceManager = new System.ComponentModel.ComponentResourceManager(typeof(PartsAndSheets));
			this.shapeBrowser1 = new ShapeBrowser();
			this.sheetBrowser1 = new SheetBrowser();
			this.layoutSettings1 = new NestLayoutSettings();
			this.uiPanelManager = new Janus.Windows.UI.Dock.UIPanelManager(this.components);
			this.uiPanelGroupLeftPanels = new Janus.Windows.UI.Dock.UIPanelGroup();
			this.uiPanelParts = new Janus.Windows.UI.Dock.UIPanel();
			this.uiPanelPartsContainer = new Janus.Windows.UI.Dock.UIPanelInnerContainer();
			this.uiPanelSheets = new Janus.Windows.UI.Dock.UIPanel();
			this.uiPanelSheetsContainer = new Janus.Windows.UI.Dock.UIPanelInnerContainer();
			this.uiPanelSettings = new Janus.Windows.UI.Dock.UIPanel();
			this.uiPanelSettingsContainer = new Janus.Windows.UI.Dock.UIPanelInnerContainer();
			this.uiPanelPreview = new Janus.Windows.UI.Dock.UIPanel();
			this.uiPanelPreviewContainer = new Janus.Windows.UI.Dock.UIPanelInnerContainer();
			this.detailedPartPreview1 = new CadLayerSelection.DetailedPartPreview();
			this.uiPanelManager.BeginInit();
			this.uiPanelGroupLeftPanels.BeginInit();
			this.uiPanelGroupLeftPanels.SuspendLayout();
			this.uiPanelParts.BeginInit();
			this.uiPanelParts.SuspendLayout();
			this.uiPanelPartsContainer.SuspendLayout();
			this.uiPanelSheets.BeginInit();
			this.uiPanelSheets.SuspendLayout();
			this.uiPanelSheetsContainer.SuspendLayout();
			this.uiPanelSettings.BeginInit();
			this.uiPanelSettings.SuspendLayout();
			this.uiPanelSettingsContainer.SuspendLayout();
			this.uiPanelPreview.BeginInit();
			this.uiPanelPreview.SuspendLayout();
			this.uiPanelPreviewContainer.SuspendLayout();
			base.SuspendLayout();
			this.shapeBrowser1.AllowMoveToSheets = true;
			componentResourceManager.ApplyResources(this.shapeBrowser1, "shapeBrowser1");
			this.shapeBrowser1.GridBackgroundColour = System.Drawing.Color.Black;
			this.shapeBrowser1.GridTextColour = System.Drawing.Color.White;
			this.shapeBrowser1.Name = "shapeBrowser1";
			componentResourceManager.ApplyResources(this.sheetBrowser1, "sheetBrowser1");
			this.sheetBrowser1.GridBackgroundColour = System.Drawing.Color.Black;
			this.sheetBrowser1.GridTextColour = System.Drawing.Color.White;
			this.sheetBrowser1.Name = "sheetBrowser1";
			componentResourceManager.ApplyResources(this.layoutSettings1, "layoutSettings1");
			this.layoutSettings1.Name = "layoutSettings1";
			this.layoutSettings1.NestProblem = null;
			this.uiPanelManager.ContainerControl = this;
			this.uiPanelManager.Office2007ColorScheme = Office2007ColorScheme.Blue;
			this.uiPanelManager.PanelPadding.Bottom = (int)componentResourceManager.GetObject("uiPanelManager1.PanelPadding.Bottom");
			this.uiPanelManager.PanelPadding.Left = (int)componentResourceManager.GetObject("uiPanelManager1.PanelPadding.Left");
			this.uiPanelManager.PanelPadding.Right = (int)componentResourceManager.GetObject("uiPanelManager1.PanelPadding.Right");
			this.uiPanelManager.PanelPadding.Top = (int)componentResourceManager.GetObject("uiPanelManager1.PanelPadding.Top");
			this.uiPanelManager.SplitterSize = 3;
			this.uiPanelManager.VisualStyle = PanelVisualStyle.Office2007;
			this.uiPanelGroupLeftPanels.Id = new System.Guid("e3dab0eb-c5f6-463b-a36b-674330c80813");
			this.uiPanelParts.Id = new System.Guid("a3868f96-859c-4585-ba0e-159be98417fe");
			this.uiPanelGroupLeftPanels.Panels.Add(this.uiPanelParts);
			this.uiPanelSheets.Id = new System.Guid("4d21bc0d-d0d5-458e-bacf-2b0a8f65a0f5");
			this.uiPanelGroupLeftPanels.Panels.Add(this.uiPanelSheets);
			this.uiPanelManager.Panels.Add(this.uiPanelGroupLeftPanels);
			this.uiPanelSettings.Id = new System.Guid("155db179-0b47-4bb0-9af2-66ff3b0d129d");
			this.uiPanelManager.Panels.Add(this.uiPanelSettings);
			this.uiPanelPreview.Id = new System.Guid("53a74750-7c7b-468d-948c-141c44b9fef6");
			this.uiPanelManager.Panels.Add(this.uiPanelPreview);
			this.uiPanelManager.BeginPanelInfo();
			this.uiPanelManager.AddDockPanelInfo(new System.Guid("e3dab0eb-c5f6-463b-a36b-674330c80813"), PanelGroupStyle.Tabbed, PanelDockStyle.Left, false, new System.Drawing.Size(492, 586), true);
			this.uiPanelManager.AddDockPanelInfo(new System.Guid("a3868f96-859c-4585-ba0e-159be98417fe"), new System.Guid("e3dab0eb-c5f6-463b-a36b-674330c80813"), 361, true);
			this.uiPanelManager.AddDockPanelInfo(new System.Guid("4d21bc0d-d0d5-458e-bacf-2b0a8f65a0f5"), new System.Guid("e3dab0eb-c5f6-463b-a36b-674330c80813"), 130, true);
			this.uiPanelManager.AddDockPanelInfo(new System.Guid("53a74750-7c7b-468d-948c-141c44b9fef6"), PanelDockStyle.Top, new System.Drawing.Size(323, 493), true);
			this.uiPanelManager.AddDockPanelInfo(new System.Guid("155db179-0b47-4bb0-9af2-66ff3b0d129d"), PanelDockStyle.Bottom, new System.Drawing.Size(323, 93), true);
			this.uiPanelManager.AddFloatingPanelInfo(new System.Guid("a3868f96-859c-4585-ba0e-159be98417fe"), new System.Drawing.Point(415, 424), new System.Drawing.Size(200, 200), false);
			this.uiPanelManager.AddFloatingPanelInfo(new System.Guid("4d21bc0d-d0d5-458e-bacf-2b0a8f65a0f5"), new System.Drawing.Point(504, 450), new System.Drawing.Size(200, 200), false);
			this.uiPanelManager.AddFloatingPanelInfo(new System.Guid("53a74750-7c7b-468d-948c-141c44b9fef6"), new System.Drawing.Point(981, 435), new System.Drawing.Size(200, 200), false);
			this.uiPanelManager.AddFloatingPanelInfo(new System.Guid("155db179-0b47-4bb0-9af2-66ff3b0d129d"), new System.Drawing.Point(960, 460), new System.Drawing.Size(200, 200), false);
			this.uiPanelManager.EndPanelInfo();
			this.uiPanelGroupLeftPanels.AllowResize = InheritableBoolean.True;
			componentResourceManager.ApplyResources(this.uiPanelGroupLeftPanels, "uiPanelGroupLeftPanels");
			this.uiPanelGroupLeftPanels.Name = "uiPanelGroupLeftPanels";
			this.uiPanelParts.AllowPanelDrag = InheritableBoolean.False;
			this.uiPanelParts.AllowPanelDrop = InheritableBoolean.False;
			this.uiPanelParts.AllowResize = InheritableBoolean.False;
			this.uiPanelParts.AutoHideButtonVisible = InheritableBoolean.False;
			this.uiPanelParts.BorderPanel = InheritableBoolean.False;
			this.uiPanelParts.CaptionDoubleClickAction = CaptionDoubleClickAction.AutoHide;
			this.uiPanelParts.CaptionStyle = PanelCaptionStyle.FormTool;
			this.uiPanelParts.CloseButtonVisible = InheritableBoolean.False;
			this.uiPanelParts.FloatingLocation = new System.Drawing.Point(415, 424);
			this.uiPanelParts.InnerContainer = this.uiPanelPartsContainer;
			componentResourceManager.ApplyResources(this.uiPanelParts, "uiPanelParts");
			this.uiPanelParts.Name = "uiPanelParts";
			this.uiPanelPartsContainer.Controls.Add(this.shapeBrowser1);
			componentResourceManager.ApplyResources(this.uiPanelPartsContainer, "uiPanelPartsContainer");
			this.uiPanelPartsContainer.Name = "uiPanelPartsContainer";
			this.uiPanelSheets.AllowPanelDrag = InheritableBoolean.False;
			this.uiPanelSheets.AllowPanelDrop = InheritableBoolean.False;
			this.uiPanelSheets.AllowResize = InheritableBoolean.False;
			this.uiPanelSheets.AutoHideButtonVisible = InheritableBoolean.False;
			this.uiPanelSheets.BorderPanel = InheritableBoolean.False;
			this.uiPanelSheets.CaptionDoubleClickAction = CaptionDoubleClickAction.AutoHide;
			this.uiPanelSheets.CaptionStyle = PanelCaptionStyle.FormTool;
			this.uiPanelSheets.CloseButtonVisible = InheritableBoolean.False;
			this.uiPanelSheets.FloatingLocation = new System.Drawing.Point(504, 450);
			this.uiPanelSheets.InnerContainer = this.uiPanelSheetsContainer;
			componentResourceManager.ApplyResources(this.uiPanelSheets, "uiPanelSheets");
			this.uiPanelSheets.Name = "uiPanelSheets";
			this.uiPanelSheetsContainer.Controls.Add(this.sheetBrowser1);
			componentResourceManager.ApplyResources(this.uiPanelSheetsContainer, "uiPanelSheetsContainer");
			this.uiPanelSheetsContainer.Name = "uiPanelSheetsContainer";
			this.uiPanelSettings.AllowPanelDrag = InheritableBoolean.False;
			this.uiPanelSettings.AllowPanelDrop = InheritableBoolean.False;
			this.uiPanelSettings.AllowResize = InheritableBoolean.False;
			this.uiPanelSettings.AutoHideButtonVisible = InheritableBoolean.False;
			this.uiPanelSettings.CaptionDoubleClickAction = CaptionDoubleClickAction.AutoHide;
			this.uiPanelSettings.CloseButtonVisible = InheritableBoolean.False;
			this.uiPanelSettings.FloatingLocation = new System.Drawing.Point(960, 460);
			this.uiPanelSettings.InnerContainer = this.uiPanelSettingsContainer;
			componentResourceManager.ApplyResources(this.uiPanelSettings, "uiPanelSettings");
			this.uiPanelSettings.Name = "uiPanelSettings";
			this.uiPanelSettingsContainer.Controls.Add(this.layoutSettings1);
			componentResourceManager.ApplyResources(this.uiPanelSettingsContainer, "uiPanelSettingsContainer");
			this.uiPanelSettingsContainer.Name = "uiPanelSettingsContainer";
			this.uiPanelPreview.AllowPanelDrag = InheritableBoolean.False;
			this.uiPanelPreview.AllowPanelDrop = InheritableBoolean.False;
			this.uiPanelPreview.AllowResize = InheritableBoolean.False;
			this.uiPanelPreview.AutoHideButtonVisible = InheritableBoolean.False;
			this.uiPanelPreview.BorderPanel = InheritableBoolean.True;
			this.uiPanelPreview.CaptionDoubleClickAction = CaptionDoubleClickAction.AutoHide;
			this.uiPanelPreview.CaptionStyle = PanelCaptionStyle.FormTool;
			this.uiPanelPreview.CloseButtonVisible = InheritableBoolean.False;
			this.uiPanelPreview.FloatingLocation = new System.Drawing.Point(981, 435);
			this.uiPanelPreview.InnerContainer = this.uiPanelPreviewContainer;
			componentResourceManager.ApplyResources(this.uiPanelPreview, "uiPanelPreview");
			this.uiPanelPreview.Name = "uiPanelPreview";
			this.uiPanelPreviewContainer.Controls.Add(this.detailedPartPreview1);
			componentResourceManager.ApplyResources(this.uiPanelPreviewContainer, "uiPanelPreviewContainer");
			this.uiPanelPreviewContainer.Name = "uiPanelPreviewContainer";
			componentResourceManager.ApplyResources(this.detailedPartPreview1, "detailedPartPreview1");
			this.detailedPartPreview1.Name = "detailedPartPreview1";
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			base.Controls.Add(this.uiPanelPreview);
			base.Controls.Add(this.uiPanelSettings);
			base.Controls.Add(this.uiPanelGroupLeftPanels);
			base.Name = "PartsAndSheets";
			componentResourceManager.ApplyResources(this, "$this");
			this.uiPanelManager.EndInit();
			this.uiPanelGroupLeftPanels.EndInit();
			this.uiPanelGroupLeftPanels.ResumeLayout(false);
			this.uiPanelParts.EndInit();
			this.uiPanelParts.ResumeLayout(false);
			this.uiPanelPartsContainer.ResumeLayout(false);
			this.uiPanelSheets.EndInit();
			this.uiPanelSheets.ResumeLayout(false);
			this.uiPanelSheetsContainer.ResumeLayout(false);
			this.uiPanelSettings.EndInit();
			this.uiPanelSettings.ResumeLayout(false);
			this.uiPanelSettingsContainer.ResumeLayout(false);
			this.uiPanelPreview.EndInit();
			this.uiPanelPreview.ResumeLayout(false);
			this.uiPanelPreviewContainer.ResumeLayout(false);
			base.ResumeLayout(false);
		}

		/// <summary>
		/// Null while nothing is subscribed, which is why it is checked before it is invoked.
		/// </summary>
		private PartsAndSheets.ChangeHandler partsAndSheetsChanged;

		private PartsAndSheets.QuantitiesHandler quantitiesUpdated;

		/// <summary>
		/// Holds the last count each browser reported. Both stay 0 until the first report.
		/// </summary>
		private int shapesCount;

		private int sheetsCount;

		private System.ComponentModel.IContainer components;
		#region Nested type: ChangeHandler

		public delegate void ChangeHandler();

		#endregion

		#region Nested type: QuantitiesHandler

		public delegate void QuantitiesHandler(int shapesCount, int sheetsCount);

		#endregion

		private ShapeBrowser shapeBrowser1;

		private SheetBrowser sheetBrowser1;

		private NestLayoutSettings layoutSettings1;

		private Janus.Windows.UI.Dock.UIPanelManager uiPanelManager;

		private Janus.Windows.UI.Dock.UIPanel uiPanelParts;

		private Janus.Windows.UI.Dock.UIPanelInnerContainer uiPanelPartsContainer;

		private Janus.Windows.UI.Dock.UIPanel uiPanelSettings;

		private Janus.Windows.UI.Dock.UIPanelInnerContainer uiPanelSettingsContainer;

		private Janus.Windows.UI.Dock.UIPanel uiPanelSheets;

		private Janus.Windows.UI.Dock.UIPanelInnerContainer uiPanelSheetsContainer;

		private Janus.Windows.UI.Dock.UIPanelGroup uiPanelGroupLeftPanels;

		private Janus.Windows.UI.Dock.UIPanel uiPanelPreview;

		private Janus.Windows.UI.Dock.UIPanelInnerContainer uiPanelPreviewContainer;

		private CadLayerSelection.DetailedPartPreview detailedPartPreview1;
	}
}
