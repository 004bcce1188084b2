// Stand-in for the Janus WinForms controls (Janus.Windows.UI.CommandBars): commands keyed by Key, context menus
// built from them as ContextMenuStrips, and the (empty) rebars.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Janus.Windows.UI;

namespace Janus.Windows.UI.CommandBars
{
	/// <summary>
	/// SetContextMenu hands a menu's ContextMenuStrip to a control and gives the menu this manager
	/// unless it already has one. Each time the strip opens, Popup is raised first, then the items
	/// are rebuilt from the menu's commands. Commands whose Visible is not True are skipped, and
	/// separators never lead, repeat or trail. An item's text comes from the command, else the
	/// manager's command with the same key, else the key. An empty menu cancels its opening, and a
	/// click raises CommandClick with the menu's own command. Rebars shrink to zero across their
	/// dock side.
	/// </summary>
	public enum CommandType { Command, Separator }

	public class CommandEventArgs : EventArgs
	{
		public CommandEventArgs(UICommand command)
		{
			this.Command = command;
		}

		public UICommand Command { get; }
	}

	public delegate void CommandEventHandler(object sender, CommandEventArgs e);

	public class UICommand : Component
	{
		public UICommand(string key)
		{
			this.Key = key;
		}

		public string Key { get; set; }

		public string Name { get; set; }

		public string Text { get; set; }

		public CommandType CommandType { get; set; }

		public InheritableBoolean Visible { get; set; }

		public InheritableBoolean Enabled { get; set; }

		public bool IsVisible
		{
			get { return this.Visible == InheritableBoolean.True; }
			set { this.Visible = value ? InheritableBoolean.True : InheritableBoolean.False; }
		}
	}

	public class UICommandCollection : IEnumerable
	{
		private readonly List<UICommand> items = new List<UICommand>();

		public UICommand this[string key] => this.items.Find(c => c.Key == key);

		public void AddRange(UICommand[] commands)
		{
			this.items.AddRange(commands);
		}

		public IEnumerator GetEnumerator()
		{
			return this.items.GetEnumerator();
		}
	}

	public class UIContextMenuCollection : IEnumerable
	{
		private readonly List<UIContextMenu> items = new List<UIContextMenu>();

		public UIContextMenu this[string key] => this.items.Find(m => m.Key == key);

		public void AddRange(UIContextMenu[] menus)
		{
			this.items.AddRange(menus);
		}

		public IEnumerator GetEnumerator()
		{
			return this.items.GetEnumerator();
		}
	}

	// Rebuilt from its commands each time it opens (after Popup, so handlers can hide or disable commands).
	public class UIContextMenu : Component, ISupportInitialize
	{
		internal readonly ContextMenuStrip Strip = new ContextMenuStrip();

		public UIContextMenu()
		{
			this.Commands = new UICommandCollection();
			this.Strip.Opening += this.OnOpening;
		}

		public string Key { get; set; }

		public UICommandManager CommandManager { get; set; }

		public UICommandCollection Commands { get; }

		public VisualStyle VisualStyle { get; set; }

		public event CommandEventHandler CommandClick;

		public event EventHandler Popup;

		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}

		private void OnOpening(object sender, CancelEventArgs e)
		{
			this.Popup?.Invoke(this, EventArgs.Empty);
			this.Strip.Items.Clear();
			foreach (UICommand command in this.Commands)
			{
				if (command.Visible != InheritableBoolean.True)
				{
					continue;
				}
				if (command.CommandType == CommandType.Separator)
				{
					int count = this.Strip.Items.Count;
					if (count > 0 && !(this.Strip.Items[count - 1] is ToolStripSeparator))
					{
						this.Strip.Items.Add(new ToolStripSeparator());
					}
					continue;
				}
				UICommand shared = this.CommandManager?.Commands[command.Key];
				string text = command.Text ?? shared?.Text ?? command.Key;
				ToolStripMenuItem item = new ToolStripMenuItem(text) { Enabled = command.Enabled == InheritableBoolean.True };
				UICommand clicked = command;
				item.Click += (s, a) => this.CommandClick?.Invoke(this, new CommandEventArgs(clicked));
				this.Strip.Items.Add(item);
			}
			while (this.Strip.Items.Count > 0 && this.Strip.Items[this.Strip.Items.Count - 1] is ToolStripSeparator)
			{
				this.Strip.Items.RemoveAt(this.Strip.Items.Count - 1);
			}
			e.Cancel = this.Strip.Items.Count == 0;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				this.Strip.Dispose();
			}
			base.Dispose(disposing);
		}
	}

	public class UICommandManager : Component, ISupportInitialize
	{
		public UICommandManager(IContainer container)
		{
			if (container != null)
			{
				container.Add(this);
			}
			this.Commands = new UICommandCollection();
			this.ContextMenus = new UIContextMenuCollection();
		}

		public UICommandCollection Commands { get; }

		public UIContextMenuCollection ContextMenus { get; }

		public Control ContainerControl { get; set; }

		public Guid Id { get; set; }

		public UIRebar TopRebar { get; set; }

		public UIRebar BottomRebar { get; set; }

		public UIRebar LeftRebar { get; set; }

		public UIRebar RightRebar { get; set; }

		public VisualStyle VisualStyle { get; set; }

		public void SetContextMenu(Control control, UIContextMenu menu)
		{
			menu.CommandManager = menu.CommandManager ?? this;
			control.ContextMenuStrip = menu.Strip;
		}

		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}
	}

	// The strip along one side of the container that would hold command bars; none are used, so it takes no room.
	public class UIRebar : Panel, ISupportInitialize
	{
		public UICommandManager CommandManager { get; set; }

		protected override void OnDockChanged(EventArgs e)
		{
			base.OnDockChanged(e);
			this.Collapse();
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			this.Collapse();
		}

		private void Collapse()
		{
			if ((this.Dock == DockStyle.Top || this.Dock == DockStyle.Bottom) && this.Height != 0)
			{
				this.Height = 0;
			}
			else if ((this.Dock == DockStyle.Left || this.Dock == DockStyle.Right) && this.Width != 0)
			{
				this.Width = 0;
			}
		}

		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}
	}
}
