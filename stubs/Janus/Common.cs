// Stand-in for the Janus WinForms controls (Janus.Windows.Common, .Ribbon, .UI, .UI.Tab, .ExplorerBar):
// colour schemes and style manager, form adorner, super tips, the shared UI enums, the tab control and the explorer bar.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.Common
{
	/// <summary>
	/// VisualStyleManager and OfficeFormAdorner only tint: when the scheme is Custom and the custom
	/// colour is not empty, they set BackColor to ControlPaint.LightLight of that colour. The
	/// manager does this on each registered Form, Panel or GroupBox whenever DefaultColorScheme is
	/// set and on each AddControl. The adorner does it on its form after each property change and
	/// at EndInit. Super tips become plain tool tips, with the header line above the text. Setting
	/// UITab.TabStripAlignment, whatever the value, gives fixed-size owner-drawn tabs on the left.
	/// ExplorerBar rebuilds its bold, expanded group nodes on each Groups.AddRange, skipping items
	/// without text.
	/// </summary>
	public enum VisualStyle { Office2003, Office2007, Office2010, VisualStudio2005 }

	public enum Office2007ColorScheme { Blue, Silver, Black, Custom }

	public class JanusColorScheme
	{
		public JanusColorScheme()
		{
		}

		public JanusColorScheme(string name)
		{
			this.Name = name;
		}

		public string Name { get; set; }

		public VisualStyle VisualStyle { get; set; }

		public Office2007ColorScheme Office2007ColorScheme { get; set; }

		public Color Office2007CustomColor { get; set; }

		public Color HighlightTextColor { get; set; }
	}

	public class JanusColorSchemeCollection : IEnumerable
	{
		private readonly ArrayList items = new ArrayList();

		public JanusColorScheme this[string name]
		{
			get
			{
				foreach (JanusColorScheme scheme in this.items)
				{
					if (scheme.Name == name)
					{
						return scheme;
					}
				}
				return null;
			}
		}

		public void Add(JanusColorScheme scheme)
		{
			this.items.Add(scheme);
		}

		public bool Contains(string name)
		{
			return this[name] != null;
		}

		public IEnumerator GetEnumerator()
		{
			return this.items.GetEnumerator();
		}
	}

	// Keeps the named colour schemes and the controls that follow the default one; a Custom scheme tints their background.
	public class VisualStyleManager : Component
	{
		private readonly ArrayList controls = new ArrayList();
		private string defaultColorScheme;

		public VisualStyleManager(IContainer container)
		{
			if (container != null)
			{
				container.Add(this);
			}
			this.ColorSchemes = new JanusColorSchemeCollection();
		}

		public JanusColorSchemeCollection ColorSchemes { get; }

		public string DefaultColorScheme
		{
			get { return this.defaultColorScheme; }
			set { this.defaultColorScheme = value; this.Apply(); }
		}

		public void AddControl(Control control, bool includeChildren)
		{
			this.controls.Add(control);
			if (includeChildren)
			{
				foreach (Control child in control.Controls)
				{
					this.AddControl(child, true);
				}
			}
			this.Apply();
		}

		private void Apply()
		{
			JanusColorScheme scheme = this.ColorSchemes[this.defaultColorScheme ?? ""];
			if (scheme == null || scheme.Office2007ColorScheme != Office2007ColorScheme.Custom || scheme.Office2007CustomColor.IsEmpty)
			{
				return;
			}
			foreach (Control control in this.controls)
			{
				if (control is Form || control is Panel || control is GroupBox)
				{
					control.BackColor = ControlPaint.LightLight(scheme.Office2007CustomColor);
				}
			}
		}
	}

	public class SuperTipSettings
	{
		public string HeaderText { get; set; }

		public string Text { get; set; }

		public ImageList ImageListProvider { get; set; }
	}

	// Super tips shown as ordinary tool tips: header line, then the text.
	public class JanusSuperTip : Component
	{
		private readonly ToolTip toolTip = new ToolTip();

		public JanusSuperTip(IContainer container)
		{
			if (container != null)
			{
				container.Add(this);
			}
		}

		public int AutoPopDelay
		{
			get { return this.toolTip.AutoPopDelay; }
			set { this.toolTip.AutoPopDelay = value; }
		}

		public int InitialDelay
		{
			get { return this.toolTip.InitialDelay; }
			set { this.toolTip.InitialDelay = value; }
		}

		public ImageList ImageList { get; set; }

		public Office2007ColorScheme Office2007ColorScheme { get; set; }

		public void SetSuperTip(Control control, SuperTipSettings settings)
		{
			string text = settings == null ? null : string.IsNullOrEmpty(settings.HeaderText) ? settings.Text : settings.HeaderText + Environment.NewLine + settings.Text;
			this.toolTip.SetToolTip(control, text);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				this.toolTip.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}

namespace Janus.Windows.Ribbon
{
	public enum Office2007ColorScheme { Blue, Silver, Black, Custom }

	// Stands for the Office look of the adorned form; a custom scheme tints the form's background.
	public class OfficeFormAdorner : Component, ISupportInitialize
	{
		private Form form;
		private Office2007ColorScheme scheme;
		private Color customColor;

		public OfficeFormAdorner(IContainer container)
		{
			if (container != null)
			{
				container.Add(this);
			}
		}

		public Form Form
		{
			get { return this.form; }
			set { this.form = value; this.Apply(); }
		}

		public Office2007ColorScheme Office2007ColorScheme
		{
			get { return this.scheme; }
			set { this.scheme = value; this.Apply(); }
		}

		public Color Office2007CustomColor
		{
			get { return this.customColor; }
			set { this.customColor = value; this.Apply(); }
		}

		public void BeginInit()
		{
		}

		public void EndInit()
		{
			this.Apply();
		}

		private void Apply()
		{
			// Only a custom scheme changes the client area: it is tinted with the custom colour.
			if (this.form != null && this.scheme == Office2007ColorScheme.Custom && !this.customColor.IsEmpty)
			{
				this.form.BackColor = ControlPaint.LightLight(this.customColor);
			}
		}
	}
}

namespace Janus.Windows.UI
{
	public enum VisualStyle { Office2003, Office2007, Office2010, VisualStudio2005 }

	public enum Office2007ColorScheme { Blue, Silver, Black, Custom }

	public enum InheritableBoolean { True, False }

	public enum BorderStyle { None, Flat }

	public enum TriState { True }
}

namespace Janus.Windows.UI.Tab
{
	public enum TabStripAlignment { Left }

	public enum TabVisualStyle { Office2003 }

	public class TabEventArgs : EventArgs
	{
		public TabEventArgs(UITabPage page)
		{
			this.Page = page;
		}

		public UITabPage Page { get; }
	}

	public delegate void TabEventHandler(object sender, TabEventArgs e);

	public class UITabPage : TabPage
	{
		public string Key { get; set; }
	}

	public class UITab : TabControl, ISupportInitialize
	{
		public UITab()
		{
			this.SelectedIndexChanged += (sender, e) => this.SelectedTabChanged?.Invoke(this, new TabEventArgs(this.SelectedTab as UITabPage));
		}

		public event TabEventHandler SelectedTabChanged;

		public new UITabPageCollection TabPages => new UITabPageCollection(this);

		public TabStripAlignment TabStripAlignment
		{
			set
			{
				// Left tabs are drawn horizontally by the owner so that the captions read normally.
				this.Alignment = TabAlignment.Left;
				this.SizeMode = TabSizeMode.Fixed;
				this.ItemSize = new Size(24, 120);
				this.DrawMode = TabDrawMode.OwnerDrawFixed;
			}
		}

		public TabVisualStyle VisualStyle { get; set; }

		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}

		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			TabPage page = base.TabPages[e.Index];
			e.DrawBackground();
			TextRenderer.DrawText(e.Graphics, page.Text, this.Font, e.Bounds, this.ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.EndEllipsis);
			base.OnDrawItem(e);
		}

		public class UITabPageCollection
		{
			private readonly UITab owner;

			internal UITabPageCollection(UITab owner)
			{
				this.owner = owner;
			}

			public void AddRange(UITabPage[] pages)
			{
				((TabControl)this.owner).TabPages.AddRange(pages);
			}
		}
	}
}

namespace Janus.Windows.ExplorerBar
{
	public enum VisualStyle { Office2003, Office2007, Office2010, VisualStudio2005 }

	public enum BackgroundThemeStyle { Auto }

	public class ExplorerBarItem
	{
		public string Key { get; set; }

		public string Text { get; set; }
	}

	public class ExplorerBarGroup
	{
		public ExplorerBarGroup()
		{
			this.Items = new ExplorerBarItemCollection();
		}

		public string Key { get; set; }

		public string Text { get; set; }

		public ExplorerBarItemCollection Items { get; }
	}

	public class ExplorerBarItemCollection : CollectionBase
	{
		public void AddRange(ExplorerBarItem[] items)
		{
			foreach (ExplorerBarItem item in items)
			{
				this.InnerList.Add(item);
			}
		}
	}

	public class ExplorerBarGroupCollection : CollectionBase
	{
		private readonly ExplorerBar owner;

		internal ExplorerBarGroupCollection(ExplorerBar owner)
		{
			this.owner = owner;
		}

		public void AddRange(ExplorerBarGroup[] groups)
		{
			foreach (ExplorerBarGroup group in groups)
			{
				this.InnerList.Add(group);
			}
			this.owner.Rebuild();
		}
	}

	// The groups as top-level tree nodes and their items (those with text) as children.
	public class ExplorerBar : TreeView, ISupportInitialize
	{
		public ExplorerBar()
		{
			this.Groups = new ExplorerBarGroupCollection(this);
			this.ShowLines = false;
			this.FullRowSelect = true;
		}

		public ExplorerBarGroupCollection Groups { get; }

		public BackgroundThemeStyle BackgroundThemeStyle { get; set; }

		public bool ShowGroupBorder { get; set; }

		public VisualStyle VisualStyle { get; set; }

		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}

		internal void Rebuild()
		{
			this.Nodes.Clear();
			foreach (ExplorerBarGroup group in this.Groups)
			{
				TreeNode node = this.Nodes.Add(group.Key, group.Text);
				node.NodeFont = new Font(this.Font, FontStyle.Bold);
				foreach (ExplorerBarItem item in group.Items)
				{
					if (item.Text != null)
					{
						node.Nodes.Add(item.Key, item.Text);
					}
				}
				node.Expand();
			}
		}
	}
}
