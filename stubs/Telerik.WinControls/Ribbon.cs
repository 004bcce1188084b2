// Stand-in for Telerik WinControls (Telerik.WinControls, Telerik.WinControls.UI): the ribbon form, the ribbon bar
// docked at the top (a header row with the File button, the tabs and the help button, over the selected tab's
// groups) and the backstage view (a panel over the window with its items on the left and the selected page).
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Telerik.WinControls
{
	/// <summary>The element at the root of a control's element tree; its children are shown in Host when it has one.</summary>
	public class RootRadElement : RadElement
	{
		public bool ApplyShapeToControl { get; set; }

		internal Control Host { get; set; }

		internal Control OwnerControl { get; set; }

		internal Action<RadElement, bool> ChildrenChanged { get; set; }

		internal override Control ChildHost
		{
			get { return this.Host; }
		}

		internal override void OnChildAdded(RadElement child)
		{
			base.OnChildAdded(child);
			if (this.ChildrenChanged != null)
			{
				this.ChildrenChanged(child, true);
			}
		}

		internal override void OnChildRemoved(RadElement child)
		{
			base.OnChildRemoved(child);
			if (this.ChildrenChanged != null)
			{
				this.ChildrenChanged(child, false);
			}
		}
	}

	/// <summary>A control with an element tree (a Panel).</summary>
	public class RadControl : Panel, ISupportInitialize
	{
		private readonly RootRadElement rootElement = new RootRadElement();

		public RadControl()
		{
			this.rootElement.OwnerControl = this;
		}

		public RootRadElement RootElement
		{
			get { return this.rootElement; }
		}

		public string ThemeName { get; set; }

		public RadElement GetChildAt(int index)
		{
			return this.rootElement.GetChildAt(index);
		}

		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}
	}

	/// <summary>The stand-in draws every control in the system style: theme names are kept, theme packages are not loaded.</summary>
	public static class ThemeResolutionService
	{
		public static string ApplicationThemeName { get; set; }

		public static bool LoadPackageResource(string resourcePath)
		{
			return false;
		}
	}
}

namespace Telerik.WinControls.UI
{
	public enum ApplicationMenuStyle
	{
		ApplicationMenu,
		BackstageView
	}

	public class RadFormElement : RadElement
	{
		public Padding BorderThickness { get; set; }
	}

	public class RadRibbonForm : Form, ISupportInitialize
	{
		private readonly RootRadElement rootElement = new RootRadElement();
		private readonly RadFormElement formElement = new RadFormElement();

		public RadRibbonForm()
		{
			this.rootElement.Children.Add(this.formElement);
		}

		public bool AllowAero { get; set; }

		public string ThemeName { get; set; }

		public RootRadElement RootElement
		{
			get { return this.rootElement; }
		}

		public RadFormElement FormElement
		{
			get { return this.formElement; }
		}

		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}
	}

	public class RadForm : Form, ISupportInitialize
	{
		private readonly RootRadElement rootElement = new RootRadElement();

		public string ThemeName { get; set; }

		public RootRadElement RootElement
		{
			get { return this.rootElement; }
		}

		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}
	}

	/// <summary>The ribbon's application (File) button: it opens and closes the backstage.</summary>
	public class RadApplicationButtonElement : RadButtonItem
	{
		internal RadApplicationButtonElement()
		{
			Button button = new Button();
			button.FlatStyle = FlatStyle.Flat;
			button.FlatAppearance.BorderSize = 0;
			this.SetClickableControl(button);
		}

		/// <summary>The button's cell in the ribbon's header row, in the ribbon control's coordinates.</summary>
		public Rectangle ControlBoundingRectangle
		{
			get
			{
				Control c = this.ElementControl;
				int x = 0;
				while (c != null && !(c is RadRibbonBar))
				{
					x += c.Left;
					c = c.Parent;
				}
				Control header = this.ElementControl.Parent != null ? this.ElementControl.Parent.Parent : null;
				return new Rectangle(x, 0, this.ElementControl.Width, header != null ? header.Height : this.ElementControl.Bottom);
			}
		}
	}

	/// <summary>The ribbon bar's element: its children are the ribbon tabs.</summary>
	public class RadRibbonBarElement : RadItem
	{
		private readonly RadRibbonBar ribbon;
		private readonly RadApplicationButtonElement applicationButton = new RadApplicationButtonElement();
		private readonly RadElement iconPrimitive = new RadElement();

		internal RadRibbonBarElement(RadRibbonBar ribbon)
		{
			this.ribbon = ribbon;
		}

		internal RadRibbonBar Ribbon
		{
			get { return this.ribbon; }
		}

		public int QuickAccessMenuHeight { get; set; }

		public RadApplicationButtonElement ApplicationButtonElement
		{
			get { return this.applicationButton; }
		}

		public RadElement IconPrimitive
		{
			get { return this.iconPrimitive; }
		}

		internal override void OnChildAdded(RadElement child)
		{
			RibbonTab tab = child as RibbonTab;
			if (tab != null)
			{
				this.ribbon.AddTab(tab);
			}
		}

		internal override void OnChildRemoved(RadElement child)
		{
			RibbonTab tab = child as RibbonTab;
			if (tab != null)
			{
				this.ribbon.RemoveTab(tab);
			}
		}
	}

	/// <summary>
	/// The ribbon, docked at the top of its form: a header row (File button, quick-access items, one button per tab,
	/// help button) over the page of groups of the selected tab. Choosing a tab selects it and raises its Click; the
	/// File button opens the backstage, or closes it when open.
	/// </summary>
	public class RadRibbonBar : RadControl
	{
		private readonly Panel header = new Panel();
		private readonly FlowLayoutPanel tabStrip = new FlowLayoutPanel();
		private readonly FlowLayoutPanel rightStrip = new FlowLayoutPanel();
		private readonly Panel body = new Panel();
		private readonly RadRibbonBarElement ribbonBarElement;
		private readonly RadItemCollection commandTabs;
		private readonly RootRadElement quickAccessBar = new RootRadElement();
		private readonly RadItemCollection quickAccessItems;
		private readonly RadButtonElement helpButton = new RadButtonElement();
		private readonly RadButtonElement exitButton = new RadButtonElement();
		private readonly RadButtonElement optionsButton = new RadButtonElement();
		private bool showHelpButton;
		private RibbonTab selectedTab;

		public RadRibbonBar()
		{
			this.Dock = DockStyle.Top;
			this.Height = 150;
			this.header.Dock = DockStyle.Top;
			this.header.Height = 28;
			this.tabStrip.Dock = DockStyle.Fill;
			this.tabStrip.WrapContents = false;
			this.rightStrip.Dock = DockStyle.Right;
			this.rightStrip.AutoSize = true;
			this.rightStrip.WrapContents = false;
			this.header.Controls.Add(this.tabStrip);
			this.header.Controls.Add(this.rightStrip);
			this.body.Dock = DockStyle.Fill;
			this.Controls.Add(this.body);
			this.Controls.Add(this.header);
			this.ribbonBarElement = new RadRibbonBarElement(this);
			this.RootElement.Children.Add(this.ribbonBarElement);
			this.commandTabs = new RadItemCollection(this.ribbonBarElement);
			this.ApplicationMenuStyle = ApplicationMenuStyle.BackstageView;
			RadApplicationButtonElement applicationButton = this.ribbonBarElement.ApplicationButtonElement;
			applicationButton.Text = "File";
			applicationButton.Click += delegate { this.ToggleBackstage(); };
			this.tabStrip.Controls.Add(applicationButton.ElementControl);
			this.quickAccessBar.Host = this.tabStrip;
			this.ribbonBarElement.Children.Add(this.quickAccessBar);
			this.quickAccessItems = new RadItemCollection(this.quickAccessBar);
			this.helpButton.Text = "?";
			this.helpButton.Visibility = ElementVisibility.Collapsed;
			this.rightStrip.Controls.Add(this.helpButton.ElementControl);
			this.exitButton.Text = "Exit";
			this.optionsButton.Text = "Options";
		}

		public RadItemCollection CommandTabs
		{
			get { return this.commandTabs; }
		}

		public RadRibbonBarElement RibbonBarElement
		{
			get { return this.ribbonBarElement; }
		}

		public ApplicationMenuStyle ApplicationMenuStyle { get; set; }

		public RadRibbonBarBackstageView BackstageControl { get; set; }

		public RadItemCollection QuickAccessToolBarItems
		{
			get { return this.quickAccessItems; }
		}

		public int QuickAccessToolBarHeight { get; set; }

		public bool ShowHelpButton
		{
			get { return this.showHelpButton; }
			set
			{
				this.showHelpButton = value;
				this.helpButton.Visibility = value ? ElementVisibility.Visible : ElementVisibility.Collapsed;
			}
		}

		public RadButtonElement HelpButton
		{
			get { return this.helpButton; }
		}

		public RadButtonElement ExitButton
		{
			get { return this.exitButton; }
		}

		public RadButtonElement OptionsButton
		{
			get { return this.optionsButton; }
		}

		internal void AddTab(RibbonTab tab)
		{
			tab.Ribbon = this;
			Button button = new Button();
			button.AutoSize = true;
			button.FlatStyle = FlatStyle.Flat;
			button.FlatAppearance.BorderSize = 0;
			button.Click += delegate { tab.PerformClick(); };
			tab.HeaderButton = button;
			tab.UpdateControl();
			this.tabStrip.Controls.Add(button);
			this.body.Controls.Add(tab.Page);
			if (this.selectedTab == null || tab.IsSelected)
			{
				this.SelectTab(tab);
			}
		}

		internal void RemoveTab(RibbonTab tab)
		{
			this.tabStrip.Controls.Remove(tab.HeaderButton);
			this.body.Controls.Remove(tab.Page);
			tab.Ribbon = null;
			tab.HeaderButton = null;
			if (this.selectedTab == tab)
			{
				this.selectedTab = null;
			}
		}

		/// <summary>Shows the tab's groups, marks its header button and closes the backstage.</summary>
		internal void SelectTab(RibbonTab tab)
		{
			if (this.BackstageControl != null && this.BackstageControl.IsOpen)
			{
				this.BackstageControl.HidePopup();
			}
			this.selectedTab = tab;
			foreach (RadElement element in this.ribbonBarElement.Children)
			{
				RibbonTab other = element as RibbonTab;
				if (other == null)
				{
					continue;
				}
				bool selected = other == tab;
				other.SetSelectedState(selected);
				other.Page.Visible = selected;
				if (other.HeaderButton != null)
				{
					other.HeaderButton.FlatAppearance.BorderSize = selected ? 1 : 0;
					other.HeaderButton.Font = new Font(this.Font, selected ? FontStyle.Bold : FontStyle.Regular);
				}
			}
		}

		private void ToggleBackstage()
		{
			RadRibbonBarBackstageView backstage = this.BackstageControl;
			if (backstage == null || this.ApplicationMenuStyle != ApplicationMenuStyle.BackstageView)
			{
				return;
			}
			if (backstage.IsOpen)
			{
				backstage.HidePopup();
				return;
			}
			Rectangle button = this.ribbonBarElement.ApplicationButtonElement.ControlBoundingRectangle;
			Point location = new Point(button.Left, button.Bottom);
			location.Offset(this.Location);
			backstage.ShowPopup(location, this.ribbonBarElement);
		}
	}

	public class BackstageItemEventArgs : EventArgs
	{
		public BackstageItemEventArgs(RadItem item)
		{
			this.Item = item;
		}

		public RadItem Item { get; private set; }
	}

	public class BackstageItemChangingEventArgs : CancelEventArgs
	{
	}

	/// <summary>A page of the backstage, shown while its tab item is selected.</summary>
	public class BackstageViewPage : Panel
	{
	}

	/// <summary>A flat button in the backstage's item column; clicking it tells the backstage.</summary>
	public abstract class BackstageItemElement : LightVisualElement
	{
		protected BackstageItemElement()
		{
			Button button = new Button();
			button.FlatStyle = FlatStyle.Flat;
			button.FlatAppearance.BorderSize = 0;
			this.SetClickableControl(button);
		}

		protected override void OnClick(EventArgs e)
		{
			base.OnClick(e);
			RadRibbonBarBackstageView view = RadRibbonBarBackstageView.Of(this);
			if (view != null)
			{
				view.OnItemActivated(this);
			}
		}

		internal override void UpdateControl()
		{
			base.UpdateControl();
			RadRibbonBarBackstageView.SizeItemControl(this.ElementControl);
		}
	}

	/// <summary>A backstage item that shows a page.</summary>
	public class BackstageTabItem : BackstageItemElement
	{
		public BackstageViewPage Page { get; set; }

		public bool ShowHorizontalLine { get; set; }
	}

	/// <summary>A backstage command: clicking it raises Click and closes the backstage.</summary>
	public class BackstageButtonItem : BackstageItemElement
	{
		public BackstageButtonItem()
		{
			this.TextImageRelation = TextImageRelation.ImageBeforeText;
		}
	}

	/// <summary>
	/// The backstage: hidden until ShowPopup, then laid over the window below the ribbon's header row, its items in
	/// a column on the left and the selected tab item's page beside them. The File button, a ribbon tab or a
	/// backstage button item closes it again.
	/// </summary>
	public class RadRibbonBarBackstageView : RadControl
	{
		private readonly FlowLayoutPanel itemPanel = new FlowLayoutPanel();
		private readonly RadItemCollection items;
		private BackstageTabItem selectedItem;

		public RadRibbonBarBackstageView()
		{
			this.Visible = false;
			this.BackColor = Color.White;
			this.itemPanel.Dock = DockStyle.Left;
			this.itemPanel.Width = 160;
			this.itemPanel.FlowDirection = FlowDirection.TopDown;
			this.itemPanel.WrapContents = false;
			this.itemPanel.BackColor = SystemColors.ControlDark;
			this.Controls.Add(this.itemPanel);
			this.RootElement.Host = this.itemPanel;
			this.items = new RadItemCollection(this.RootElement);
		}

		public event EventHandler BackstageViewOpened;

		public event EventHandler<BackstageItemEventArgs> ItemClicked;

		public event EventHandler<BackstageItemChangingEventArgs> SelectedItemChanging;

		public RadItemCollection Items
		{
			get { return this.items; }
		}

		public bool EnableKeyMap { get; set; }

		public bool IsOpen
		{
			get { return this.Visible; }
		}

		public BackstageTabItem SelectedItem
		{
			get { return this.selectedItem; }
			set
			{
				this.selectedItem = value;
				foreach (Control control in this.Controls)
				{
					BackstageViewPage page = control as BackstageViewPage;
					if (page != null)
					{
						page.Visible = value != null && value.Page == page;
					}
				}
				foreach (RadItem item in this.items)
				{
					LightVisualElement visual = item as LightVisualElement;
					if (visual != null && visual.ElementControl != null)
					{
						visual.ElementControl.BackColor = item == value ? SystemColors.Window : Color.Empty;
					}
				}
			}
		}

		/// <summary>Lays the backstage over the form from the given point (in the form's client coordinates) to the corner.</summary>
		public void ShowPopup(Point location, RadElement owner)
		{
			RadRibbonBarElement ribbonElement = owner as RadRibbonBarElement;
			if (this.Parent == null && ribbonElement != null && ribbonElement.Ribbon.Parent != null)
			{
				ribbonElement.Ribbon.Parent.Controls.Add(this);
			}
			if (this.Parent != null)
			{
				Size client = this.Parent.ClientSize;
				this.Bounds = new Rectangle(location, new Size(Math.Max(0, client.Width - location.X), Math.Max(0, client.Height - location.Y)));
				this.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			}
			if (this.selectedItem == null)
			{
				foreach (RadItem item in this.items)
				{
					BackstageTabItem tabItem = item as BackstageTabItem;
					if (tabItem != null && tabItem.Visibility == ElementVisibility.Visible)
					{
						this.SelectedItem = tabItem;
						break;
					}
				}
			}
			else
			{
				this.SelectedItem = this.selectedItem;
			}
			this.Visible = true;
			this.BringToFront();
			EventHandler handler = this.BackstageViewOpened;
			if (handler != null)
			{
				handler(this, EventArgs.Empty);
			}
		}

		public void HidePopup()
		{
			this.Visible = false;
		}

		internal static RadRibbonBarBackstageView Of(RadElement item)
		{
			RootRadElement root = item.Parent as RootRadElement;
			return root == null ? null : root.OwnerControl as RadRibbonBarBackstageView;
		}

		internal static void SizeItemControl(Control control)
		{
			if (control != null)
			{
				control.AutoSize = false;
				control.Size = new Size(150, 32);
			}
		}

		/// <summary>A click on an item: ItemClicked, then a tab item is selected unless SelectedItemChanging cancels, and a button item closes the backstage.</summary>
		internal void OnItemActivated(RadItem item)
		{
			EventHandler<BackstageItemEventArgs> clicked = this.ItemClicked;
			if (clicked != null)
			{
				clicked(this, new BackstageItemEventArgs(item));
			}
			BackstageTabItem tabItem = item as BackstageTabItem;
			if (tabItem != null)
			{
				if (tabItem == this.selectedItem)
				{
					return;
				}
				BackstageItemChangingEventArgs changing = new BackstageItemChangingEventArgs();
				EventHandler<BackstageItemChangingEventArgs> handler = this.SelectedItemChanging;
				if (handler != null)
				{
					handler(this, changing);
				}
				if (!changing.Cancel)
				{
					this.SelectedItem = tabItem;
				}
				return;
			}
			this.HidePopup();
		}

		protected override void OnControlAdded(ControlEventArgs e)
		{
			base.OnControlAdded(e);
			BackstageViewPage page = e.Control as BackstageViewPage;
			if (page != null)
			{
				page.Dock = DockStyle.Fill;
				page.Visible = this.selectedItem != null && this.selectedItem.Page == page;
				this.itemPanel.SendToBack();
			}
		}
	}
}
