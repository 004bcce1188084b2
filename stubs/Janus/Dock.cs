// Stand-in for the Janus WinForms controls (Janus.Windows.UI.Dock): the panel manager lays captioned panels
// out along the sides of its container control, in the order of the dock panel infos.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.UI;

namespace Janus.Windows.UI.Dock
{
	/// <summary>
	/// UIPanelManager lays out on container Layout, EndInit, EndPanelInfo and panel changes, but
	/// not between BeginInit and EndInit or while a layout is already running. Visible docked
	/// panels are cut from the container's display rectangle in info order. Each takes its size, or
	/// its caption when collapsed or auto-hidden, plus SplitterSize. The largest uncollapsed panel
	/// on the last info's axis gets whatever room is left. For example, in 800x600 at the origin
	/// with SplitterSize 4 and infos Left 200, Top 100 and Bottom 150: Left gets (0,0,200,600), Top
	/// gets (204,0,596,100), and Bottom, the largest vertical panel, gets the remainder
	/// (204,104,596,496).
	/// </summary>
	public enum PanelVisualStyle { Office2003, Office2007, Office2010, VS2005 }

	// The numeric values matter: the code also casts 1 (Top) and 4 (Bottom).
	public enum PanelDockStyle { Top = 1, Left = 2, Right = 3, Bottom = 4 }

	public enum PanelGroupStyle { Tabbed }

	public enum PanelCaptionStyle { Light, FormTool }

	public enum CaptionDoubleClickAction { None, ToggleExpandState, AutoHide }

	public enum ActiveCaptionMode { Both }

	public enum TabDisplayMode { Text }

	public enum PanelCaptionDisplayMode { Text }

	public class PanelPadding
	{
		public int Left { get; set; }

		public int Top { get; set; }

		public int Right { get; set; }

		public int Bottom { get; set; }
	}

	public class PanelSettings
	{
		public bool BorderPanel { get; set; }
	}

	public class UIPanelInnerContainer : Panel
	{
	}

	public abstract class UIPanelBase : Panel, ISupportInitialize
	{
		internal UIPanelManager Manager;
		internal bool Wanted = true;

		public Guid Id { get; set; }

		public InheritableBoolean AllowResize { get; set; }

		public void BeginInit()
		{
		}

		public void EndInit()
		{
			this.Manager?.LayoutPanels();
		}

		protected override void SetVisibleCore(bool value)
		{
			this.Wanted = value;
			base.SetVisibleCore(value);
			this.Manager?.LayoutPanels();
		}

		// The height (or width) the panel keeps when it is collapsed to its caption.
		internal virtual int CollapsedExtent => 0;

		internal virtual bool Collapsed => false;
	}

	// A panel with a caption bar above its inner container.
	public class UIPanel : UIPanelBase
	{
		private UIPanelInnerContainer innerContainer;
		private bool collapsed;
		private bool autoHide;
		internal bool PoppedOut;

		public UIPanel()
		{
			this.SetStyle(ControlStyles.ResizeRedraw, true);
		}

		public UIPanelInnerContainer InnerContainer
		{
			get { return this.innerContainer; }
			set
			{
				this.innerContainer = value;
				if (value != null && value.Parent != this)
				{
					this.Controls.Add(value);
				}
				this.PerformLayout();
			}
		}

		[Browsable(true)]
		public override string Text
		{
			get { return base.Text; }
			set { base.Text = value; this.Invalidate(); }
		}

		public InheritableBoolean CaptionVisible { get; set; }

		public InheritableBoolean CloseButtonVisible { get; set; }

		public InheritableBoolean AutoHideButtonVisible { get; set; }

		public InheritableBoolean AllowPanelDrag { get; set; }

		public InheritableBoolean AllowPanelDrop { get; set; }

		public InheritableBoolean BorderPanel { get; set; }

		public CaptionDoubleClickAction CaptionDoubleClickAction { get; set; }

		public PanelCaptionStyle CaptionStyle { get; set; }

		public ActiveCaptionMode ActiveCaptionMode { get; set; }

		public TabDisplayMode AutoHideTabDisplay { get; set; }

		public PanelCaptionDisplayMode CaptionDisplayMode { get; set; }

		public Point FloatingLocation { get; set; }

		// An auto-hidden panel keeps only its caption on its side; a click on the caption pops it out over the others.
		public bool AutoHide
		{
			get { return this.autoHide; }
			set { this.autoHide = value; this.PoppedOut = false; this.Manager?.LayoutPanels(); }
		}

		private int CaptionHeight => this.CaptionVisible == InheritableBoolean.True ? this.Font.Height + 6 : 0;

		internal override int CollapsedExtent => Math.Max(this.CaptionHeight, this.Font.Height + 6);

		internal override bool Collapsed => this.collapsed || (this.autoHide && !this.PoppedOut);

		protected override void OnLayout(LayoutEventArgs e)
		{
			base.OnLayout(e);
			if (this.innerContainer == null)
			{
				return;
			}
			PanelPadding pad = this.Manager?.PanelPadding ?? this.Group?.Manager?.PanelPadding ?? new PanelPadding();
			int top = this.CaptionHeight;
			this.innerContainer.Bounds = new Rectangle(pad.Left, top + pad.Top, Math.Max(0, this.Width - pad.Left - pad.Right), Math.Max(0, this.Height - top - pad.Top - pad.Bottom));
			this.innerContainer.Visible = !this.Collapsed;
		}

		internal UIPanelGroup Group => this.Parent as UIPanelGroup;

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			int height = this.CaptionHeight;
			if (height == 0 && this.Collapsed)
			{
				height = this.CollapsedExtent;
			}
			if (height == 0)
			{
				return;
			}
			Rectangle caption = new Rectangle(0, 0, this.Width, height);
			Color back = this.CaptionStyle == PanelCaptionStyle.Light ? SystemColors.ControlLight : SystemColors.ActiveCaption;
			Color fore = this.CaptionStyle == PanelCaptionStyle.Light ? SystemColors.ControlText : SystemColors.ActiveCaptionText;
			using (SolidBrush brush = new SolidBrush(back))
			{
				e.Graphics.FillRectangle(brush, caption);
			}
			TextRenderer.DrawText(e.Graphics, this.Text, this.Font, Rectangle.Inflate(caption, -4, 0), fore, TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.EndEllipsis);
		}

		protected override void OnMouseClick(MouseEventArgs e)
		{
			base.OnMouseClick(e);
			if (this.autoHide && e.Y < this.CollapsedExtent)
			{
				this.PoppedOut = !this.PoppedOut;
				this.Manager?.LayoutPanels();
			}
		}

		protected override void OnMouseDoubleClick(MouseEventArgs e)
		{
			base.OnMouseDoubleClick(e);
			if (e.Y >= this.CollapsedExtent)
			{
				return;
			}
			if (this.CaptionDoubleClickAction == CaptionDoubleClickAction.ToggleExpandState)
			{
				this.collapsed = !this.collapsed;
				this.PerformLayout();
				this.Manager?.LayoutPanels();
			}
			else if (this.CaptionDoubleClickAction == CaptionDoubleClickAction.AutoHide)
			{
				this.AutoHide = !this.autoHide;
			}
		}
	}

	public class UIPanelCollection : IEnumerable
	{
		private readonly List<UIPanelBase> items = new List<UIPanelBase>();
		private readonly Action<UIPanelBase> added;

		internal UIPanelCollection(Action<UIPanelBase> added)
		{
			this.added = added;
		}

		public void Add(UIPanelBase panel)
		{
			this.items.Add(panel);
			this.added(panel);
		}

		internal UIPanelBase Find(Guid id)
		{
			foreach (UIPanelBase panel in this.items)
			{
				if (panel.Id == id)
				{
					return panel;
				}
				UIPanelBase inner = (panel as UIPanelGroup)?.Panels.Find(id);
				if (inner != null)
				{
					return inner;
				}
			}
			return null;
		}

		internal int Count => this.items.Count;

		internal UIPanelBase this[int index] => this.items[index];

		public IEnumerator GetEnumerator()
		{
			return this.items.GetEnumerator();
		}
	}

	// A tabbed group: one member panel at a time, chosen from the tab strip along the bottom.
	public class UIPanelGroup : UIPanelBase
	{
		private int selected;

		public UIPanelGroup()
		{
			this.Panels = new UIPanelCollection(panel => this.Controls.Add(panel));
			this.SetStyle(ControlStyles.ResizeRedraw, true);
		}

		public UIPanelCollection Panels { get; }

		private int TabHeight => this.Panels.Count > 1 ? this.Font.Height + 8 : 0;

		protected override void OnLayout(LayoutEventArgs e)
		{
			base.OnLayout(e);
			for (int i = 0; i < this.Panels.Count; i++)
			{
				UIPanelBase panel = this.Panels[i];
				panel.Bounds = new Rectangle(0, 0, this.Width, Math.Max(0, this.Height - this.TabHeight));
				panel.Visible = i == this.selected;
			}
		}

		private Rectangle TabBounds(int index)
		{
			int width = this.Panels.Count == 0 ? 0 : this.Width / this.Panels.Count;
			return new Rectangle(index * width, this.Height - this.TabHeight, width, this.TabHeight);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (this.TabHeight == 0)
			{
				return;
			}
			for (int i = 0; i < this.Panels.Count; i++)
			{
				Rectangle tab = this.TabBounds(i);
				using (SolidBrush brush = new SolidBrush(i == this.selected ? SystemColors.Window : SystemColors.ControlLight))
				{
					e.Graphics.FillRectangle(brush, tab);
				}
				e.Graphics.DrawRectangle(SystemPens.ControlDark, tab.X, tab.Y, tab.Width - 1, tab.Height - 1);
				TextRenderer.DrawText(e.Graphics, this.Panels[i].Text, this.Font, tab, SystemColors.ControlText);
			}
		}

		protected override void OnMouseClick(MouseEventArgs e)
		{
			base.OnMouseClick(e);
			for (int i = 0; i < this.Panels.Count; i++)
			{
				if (this.TabBounds(i).Contains(e.Location) && i != this.selected)
				{
					this.selected = i;
					this.PerformLayout();
					this.Invalidate();
				}
			}
		}
	}

	// Lays the docked panels out along the sides of ContainerControl in the order of their infos; the largest panel
	// on the axis of the last one takes the room left over (unless another control fills the container).
	public class UIPanelManager : Component, ISupportInitialize
	{
		private sealed class DockInfo
		{
			public Guid Id;
			public PanelDockStyle Style;
			public Size Size;
			public bool Visible;
		}

		private readonly List<DockInfo> infos = new List<DockInfo>();
		private Control container;
		private bool initializing;
		private bool layingOut;

		public UIPanelManager(IContainer container)
		{
			if (container != null)
			{
				container.Add(this);
			}
			this.Panels = new UIPanelCollection(panel => panel.Manager = this);
			this.PanelPadding = new PanelPadding();
			this.DefaultPanelSettings = new PanelSettings();
		}

		public UIPanelCollection Panels { get; }

		public PanelPadding PanelPadding { get; }

		public PanelSettings DefaultPanelSettings { get; }

		public int SplitterSize { get; set; }

		public bool AllowPanelDrag { get; set; }

		public bool AllowPanelDrop { get; set; }

		public PanelVisualStyle VisualStyle { get; set; }

		public Office2007ColorScheme Office2007ColorScheme { get; set; }

		public object Tag { get; set; }

		public Control ContainerControl
		{
			get { return this.container; }
			set
			{
				if (this.container != null)
				{
					this.container.Layout -= this.OnContainerLayout;
				}
				this.container = value;
				if (value != null)
				{
					value.Layout += this.OnContainerLayout;
				}
			}
		}

		public void BeginInit()
		{
			this.initializing = true;
		}

		public void EndInit()
		{
			this.initializing = false;
			this.LayoutPanels();
		}

		public void BeginPanelInfo()
		{
			this.infos.Clear();
		}

		public void EndPanelInfo()
		{
			this.LayoutPanels();
		}

		public void AddDockPanelInfo(Guid panelId, PanelDockStyle dockStyle, Size size, bool visible)
		{
			this.infos.Add(new DockInfo { Id = panelId, Style = dockStyle, Size = size, Visible = visible });
		}

		public void AddDockPanelInfo(Guid groupId, PanelGroupStyle groupStyle, PanelDockStyle dockStyle, bool autoHide, Size size, bool visible)
		{
			this.infos.Add(new DockInfo { Id = groupId, Style = dockStyle, Size = size, Visible = visible });
		}

		// A member of a group: the group lays it out.
		public void AddDockPanelInfo(Guid panelId, Guid groupId, int size, bool visible)
		{
		}

		public void AddFloatingPanelInfo(Guid panelId, Point location, Size size, bool floating)
		{
			if ((this.Panels.Find(panelId) is UIPanel panel) && location.X >= 0 && location.Y >= 0)
			{
				panel.FloatingLocation = location;
			}
		}

		private void OnContainerLayout(object sender, LayoutEventArgs e)
		{
			this.LayoutPanels();
		}

		private static bool Vertical(PanelDockStyle style)
		{
			return style == PanelDockStyle.Top || style == PanelDockStyle.Bottom;
		}

		internal void LayoutPanels()
		{
			if (this.container == null || this.initializing || this.layingOut)
			{
				return;
			}
			this.layingOut = true;
			try
			{
				List<KeyValuePair<DockInfo, UIPanelBase>> docked = new List<KeyValuePair<DockInfo, UIPanelBase>>();
				foreach (DockInfo info in this.infos)
				{
					UIPanelBase panel = this.Panels.Find(info.Id);
					if (panel == null || panel.Parent is UIPanelGroup || !info.Visible || !panel.Wanted)
					{
						continue;
					}
					if (panel.Parent != this.container)
					{
						this.container.Controls.Add(panel);
					}
					docked.Add(new KeyValuePair<DockInfo, UIPanelBase>(info, panel));
				}
				bool othersFill = false;
				foreach (Control control in this.container.Controls)
				{
					othersFill |= !(control is UIPanelBase) && control.Visible && control.Dock == DockStyle.Fill;
				}
				UIPanelBase filler = null;
				if (!othersFill && docked.Count > 0)
				{
					bool axis = Vertical(docked[docked.Count - 1].Key.Style);
					int best = -1;
					foreach (KeyValuePair<DockInfo, UIPanelBase> pair in docked)
					{
						int extent = axis ? pair.Key.Size.Height : pair.Key.Size.Width;
						if (Vertical(pair.Key.Style) == axis && !pair.Value.Collapsed && extent > best)
						{
							best = extent;
							filler = pair.Value;
						}
					}
				}
				Rectangle rest = this.container.DisplayRectangle;
				foreach (KeyValuePair<DockInfo, UIPanelBase> pair in docked)
				{
					UIPanelBase panel = pair.Value;
					if (panel == filler)
					{
						continue;
					}
					bool vertical = Vertical(pair.Key.Style);
					int full = vertical ? pair.Key.Size.Height : pair.Key.Size.Width;
					int extent = Math.Min(panel.Collapsed ? panel.CollapsedExtent : full, vertical ? rest.Height : rest.Width);
					int used = extent + this.SplitterSize;
					Rectangle bounds;
					switch (pair.Key.Style)
					{
						case PanelDockStyle.Top:
							bounds = new Rectangle(rest.X, rest.Y, rest.Width, extent);
							rest = new Rectangle(rest.X, rest.Y + used, rest.Width, Math.Max(0, rest.Height - used));
							break;
						case PanelDockStyle.Bottom:
							bounds = new Rectangle(rest.X, rest.Bottom - extent, rest.Width, extent);
							rest = new Rectangle(rest.X, rest.Y, rest.Width, Math.Max(0, rest.Height - used));
							break;
						case PanelDockStyle.Left:
							bounds = new Rectangle(rest.X, rest.Y, extent, rest.Height);
							rest = new Rectangle(rest.X + used, rest.Y, Math.Max(0, rest.Width - used), rest.Height);
							break;
						default:
							bounds = new Rectangle(rest.Right - extent, rest.Y, extent, rest.Height);
							rest = new Rectangle(rest.X, rest.Y, Math.Max(0, rest.Width - used), rest.Height);
							break;
					}
					if (panel is UIPanel popped && popped.AutoHide && popped.PoppedOut)
					{
						// Popped out over its neighbours at its full size, from the same side.
						bounds = pair.Key.Style == PanelDockStyle.Bottom ? new Rectangle(bounds.X, bounds.Bottom - full, bounds.Width, full)
							: pair.Key.Style == PanelDockStyle.Right ? new Rectangle(bounds.Right - full, bounds.Y, full, bounds.Height)
							: vertical ? new Rectangle(bounds.X, bounds.Y, bounds.Width, full) : new Rectangle(bounds.X, bounds.Y, full, bounds.Height);
						panel.BringToFront();
					}
					panel.Bounds = bounds;
				}
				if (filler != null)
				{
					filler.Bounds = rest;
				}
			}
			finally
			{
				this.layingOut = false;
			}
		}
	}
}
