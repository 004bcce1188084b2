// Stand-in for Telerik WinControls (Telerik.WinControls.UI): the simple controls (button, label, text box, masked
// edit box, check box, radio button, group box, panel, list, drop-down list, status strip, command bar), each
// derived from the matching System.Windows.Forms control.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Telerik.WinControls.Enumerations;
using Telerik.WinControls.Layouts;
using Telerik.WinControls.UI.Data;

namespace Telerik.WinControls.UI.Data
{
	public class PositionChangedEventArgs : EventArgs
	{
		public PositionChangedEventArgs(int position)
		{
			this.Position = position;
		}

		public int Position { get; private set; }
	}
}

namespace Telerik.WinControls.UI
{
	public enum MaskType
	{
		None,
		Standard,
		Numeric
	}

	public enum RadDropDownStyle
	{
		DropDown,
		DropDownList
	}

	/// <summary>The element part of a plain control (its button or text box element): colours and border go to the control.</summary>
	public class RadControlElement : LightVisualElement
	{
		private readonly Control owner;

		internal RadControlElement(Control owner)
		{
			this.owner = owner;
		}

		internal override void UpdateControl()
		{
			if (!this.ForeColor.IsEmpty)
			{
				this.owner.ForeColor = this.ForeColor;
			}
			if (!this.BackColor.IsEmpty)
			{
				this.owner.BackColor = this.BackColor;
			}
			ButtonBase button = this.owner as ButtonBase;
			if (button != null)
			{
				button.FlatStyle = this.ShowBorder ? FlatStyle.Standard : FlatStyle.Flat;
				button.FlatAppearance.BorderSize = this.ShowBorder ? 1 : 0;
			}
		}
	}

	public class RadButton : Button, ISupportInitialize
	{
		private readonly RadControlElement buttonElement;

		public RadButton()
		{
			this.buttonElement = new RadControlElement(this);
			this.UseVisualStyleBackColor = true;
		}

		public RadControlElement ButtonElement
		{
			get { return this.buttonElement; }
		}

		/// <summary>
		/// This stub only stores ThemeName, here and on every other control in this file. In
		/// Telerik WinControls the name selects the theme the control is painted with.
		/// </summary>
		public string ThemeName { get; set; }

		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}
	}

	public class RadLabel : Label, ISupportInitialize
	{
		public RadLabel()
		{
			this.AutoSize = true;
		}

		public ContentAlignment TextAlignment
		{
			get { return this.TextAlign; }
			set { this.TextAlign = value; }
		}

		public string ThemeName { get; set; }

		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}
	}

	public class RadTextBox : TextBox, ISupportInitialize
	{
		private readonly RadControlElement textBoxElement;

		public RadTextBox()
		{
			this.textBoxElement = new RadControlElement(this);
		}

		public RadControlElement TextBoxElement
		{
			get { return this.textBoxElement; }
		}

		public string ThemeName { get; set; }

		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}
	}

	/// <summary>
	/// A MaskedTextBox. A Standard mask is a MaskedTextBox mask, and Text keeps its prompts and literals (the time
	/// box reads "01h:30m" by position). A Numeric mask is a number format such as "F3": the box takes only
	/// number keys, and text is shown in that format (in Culture) when set and when the user leaves the box.
	/// Without a mask type the box is a plain text box.
	/// </summary>
	public class RadMaskedEditBox : MaskedTextBox, ISupportInitialize
	{
		private string mask = "";
		private MaskType maskType;

		public RadMaskedEditBox()
		{
			this.TextMaskFormat = MaskFormat.IncludePromptAndLiterals;
			this.CutCopyMaskFormat = MaskFormat.IncludePromptAndLiterals;
		}

		public new string Mask
		{
			get { return this.mask; }
			set
			{
				this.mask = value ?? "";
				this.ApplyMask();
			}
		}

		public MaskType MaskType
		{
			get { return this.maskType; }
			set
			{
				this.maskType = value;
				this.ApplyMask();
			}
		}

		public override string Text
		{
			get { return base.Text; }
			set { base.Text = this.maskType == MaskType.Numeric ? this.FormatNumber(value) : value; }
		}

		public string ThemeName { get; set; }

		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}

		private void ApplyMask()
		{
			string text = base.Text;
			base.Mask = this.maskType == MaskType.Standard ? this.mask : "";
			// Mono applies the text format to a new mask only when the format changes, so it is set again.
			this.TextMaskFormat = MaskFormat.ExcludePromptAndLiterals;
			this.TextMaskFormat = MaskFormat.IncludePromptAndLiterals;
			if (this.maskType == MaskType.Numeric)
			{
				this.Text = text;
			}
		}

		private string FormatNumber(string text)
		{
			double value;
			CultureInfo culture = this.Culture ?? CultureInfo.CurrentCulture;
			if (text == null || !double.TryParse(text, NumberStyles.Float, culture, out value))
			{
				return text;
			}
			return this.mask.Length > 0 ? value.ToString(this.mask, culture) : value.ToString(culture);
		}

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			if (this.maskType == MaskType.Numeric && !char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar))
			{
				NumberFormatInfo format = (this.Culture ?? CultureInfo.CurrentCulture).NumberFormat;
				string key = e.KeyChar.ToString();
				if (key != format.NumberDecimalSeparator && key != format.NegativeSign)
				{
					e.Handled = true;
				}
			}
			base.OnKeyPress(e);
		}

		protected override void OnLeave(EventArgs e)
		{
			if (this.maskType == MaskType.Numeric)
			{
				this.Text = base.Text;
			}
			base.OnLeave(e);
		}
	}

	public class RadCheckBox : CheckBox, ISupportInitialize
	{
		public event StateChangedEventHandler ToggleStateChanged;

		public string ThemeName { get; set; }

		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}

		protected override void OnCheckedChanged(EventArgs e)
		{
			base.OnCheckedChanged(e);
			StateChangedEventHandler handler = this.ToggleStateChanged;
			if (handler != null)
			{
				// Only On and Off are raised here. A Telerik RadCheckBox can also report
				// Indeterminate, but this stub reports an indeterminate box as On, because
				// CheckBox.Checked is true whenever CheckState is not Unchecked.
				handler(this, new StateChangedEventArgs(this.Checked ? ToggleState.On : ToggleState.Off));
			}
		}
	}

	public class RadRadioButton : RadioButton, ISupportInitialize
	{
		public event StateChangedEventHandler ToggleStateChanged;

		public bool IsChecked
		{
			get { return this.Checked; }
			set { this.Checked = value; }
		}

		public string ThemeName { get; set; }

		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}

		protected override void OnCheckedChanged(EventArgs e)
		{
			base.OnCheckedChanged(e);
			StateChangedEventHandler handler = this.ToggleStateChanged;
			if (handler != null)
			{
				handler(this, new StateChangedEventArgs(this.Checked ? ToggleState.On : ToggleState.Off));
			}
		}
	}

	public class RadGroupBox : GroupBox, ISupportInitialize
	{
		public string HeaderText
		{
			get { return this.Text; }
			set { this.Text = value; }
		}

		public string ThemeName { get; set; }

		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}
	}

	public class RadPanel : Panel, ISupportInitialize
	{
		public string ThemeName { get; set; }

		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}
	}

	/// <summary>A ListBox of RadListDataItems; SelectedIndexChanged carries the new position.</summary>
	public class RadListControl : ListBox, ISupportInitialize
	{
		private readonly RadListDataItemCollection items;

		public RadListControl()
		{
			this.items = new RadListDataItemCollection(base.Items, null);
		}

		public new event EventHandler<PositionChangedEventArgs> SelectedIndexChanged;

		public new RadListDataItemCollection Items
		{
			get { return this.items; }
		}

		public new RadListDataItem SelectedItem
		{
			get { return base.SelectedItem as RadListDataItem; }
			set { this.SelectedIndex = value == null ? -1 : this.items.IndexOf(value); }
		}

		public string ThemeName { get; set; }

		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}

		protected override void OnSelectedIndexChanged(EventArgs e)
		{
			base.OnSelectedIndexChanged(e);
			EventHandler<PositionChangedEventArgs> handler = this.SelectedIndexChanged;
			if (handler != null)
			{
				handler(this, new PositionChangedEventArgs(this.SelectedIndex));
			}
		}
	}

	/// <summary>A ComboBox of RadListDataItems; SelectedIndexChanged carries the new position.</summary>
	public class RadDropDownList : ComboBox, ISupportInitialize
	{
		private readonly RadListDataItemCollection items;
		private RadDropDownStyle dropDownStyle;

		public RadDropDownList()
		{
			this.items = new RadListDataItemCollection(base.Items, null);
			base.DropDownStyle = ComboBoxStyle.DropDown;
		}

		public new event EventHandler<PositionChangedEventArgs> SelectedIndexChanged;

		public new RadListDataItemCollection Items
		{
			get { return this.items; }
		}

		public new RadListDataItem SelectedItem
		{
			get { return base.SelectedItem as RadListDataItem; }
			set { this.SelectedIndex = value == null ? -1 : this.items.IndexOf(value); }
		}

		public new RadDropDownStyle DropDownStyle
		{
			get { return this.dropDownStyle; }
			set
			{
				this.dropDownStyle = value;
				base.DropDownStyle = value == RadDropDownStyle.DropDownList ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown;
			}
		}

		public string ThemeName { get; set; }

		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}

		protected override void OnSelectedIndexChanged(EventArgs e)
		{
			base.OnSelectedIndexChanged(e);
			EventHandler<PositionChangedEventArgs> handler = this.SelectedIndexChanged;
			if (handler != null)
			{
				handler(this, new PositionChangedEventArgs(this.SelectedIndex));
			}
		}
	}

	/// <summary>A StatusStrip whose items are elements; each element's control is hosted in the strip.</summary>
	public class RadStatusStrip : StatusStrip, ISupportInitialize
	{
		private readonly RootRadElement rootElement = new RootRadElement();
		private readonly RadItemCollection items;
		private readonly Dictionary<RadElement, ToolStripControlHost> hosts = new Dictionary<RadElement, ToolStripControlHost>();
		private readonly Dictionary<RadElement, bool> springs = new Dictionary<RadElement, bool>();

		public RadStatusStrip()
		{
			this.rootElement.OwnerControl = this;
			this.rootElement.ChildrenChanged = this.OnElementChanged;
			this.items = new RadItemCollection(this.rootElement);
		}

		public new RadItemCollection Items
		{
			get { return this.items; }
		}

		public string ThemeName { get; set; }

		/// <summary>A springing element takes the width that the other items leave.</summary>
		public void SetSpring(RadElement element, bool spring)
		{
			this.springs[element] = spring;
			this.PerformLayout();
		}

		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}

		protected override void OnLayout(LayoutEventArgs e)
		{
			int fixedWidth = 0;
			int springCount = 0;
			foreach (KeyValuePair<RadElement, ToolStripControlHost> pair in this.hosts)
			{
				bool spring;
				if (this.springs.TryGetValue(pair.Key, out spring) && spring)
				{
					springCount++;
				}
				else
				{
					fixedWidth += pair.Value.Width;
				}
			}
			foreach (KeyValuePair<RadElement, ToolStripControlHost> pair in this.hosts)
			{
				bool spring;
				if (this.springs.TryGetValue(pair.Key, out spring) && spring)
				{
					pair.Value.AutoSize = false;
					pair.Value.Width = Math.Max(0, (this.DisplayRectangle.Width - fixedWidth) / springCount - 4);
				}
			}
			base.OnLayout(e);
		}

		private void OnElementChanged(RadElement element, bool added)
		{
			if (added && element.ElementControl != null)
			{
				ToolStripControlHost host = new ToolStripControlHost(element.ElementControl);
				this.hosts[element] = host;
				base.Items.Add(host);
			}
			ToolStripControlHost existing;
			if (!added && this.hosts.TryGetValue(element, out existing))
			{
				this.hosts.Remove(element);
				base.Items.Remove(existing);
			}
		}
	}

	/// <summary>A command bar (a Panel) whose rows of strips of buttons stack at its top.</summary>
	public class RadCommandBar : Panel, ISupportInitialize
	{
		private readonly RootRadElement rootElement = new RootRadElement();
		private readonly RadItemCollection rows;

		public RadCommandBar()
		{
			this.AutoSize = true;
			this.Dock = DockStyle.Top;
			this.rootElement.OwnerControl = this;
			this.rootElement.Host = this;
			this.rows = new RadItemCollection(this.rootElement);
		}

		public RadItemCollection Rows
		{
			get { return this.rows; }
		}

		public string ThemeName { get; set; }

		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}
	}

	/// <summary>A row of a command bar: its strips flow side by side.</summary>
	public class CommandBarRowElement : RadItem
	{
		private readonly FlowLayoutPanel panel = new FlowLayoutPanel();
		private readonly RadItemCollection strips;

		public CommandBarRowElement()
		{
			this.panel.Dock = DockStyle.Top;
			this.panel.WrapContents = false;
			this.strips = new RadItemCollection(this);
			this.SetControl(this.panel);
		}

		public RadItemCollection Strips
		{
			get { return this.strips; }
		}

		internal override Control ChildHost
		{
			get { return this.panel; }
		}
	}

	/// <summary>A strip of command buttons: children are the grip, the items' panel and the overflow button.</summary>
	public class CommandBarStripElement : RadItem
	{
		private readonly FlowLayoutPanel panel = new FlowLayoutPanel();
		private readonly RadCommandBarGrip grip = new RadCommandBarGrip();
		private readonly StackLayoutPanel itemsPanel = new StackLayoutPanel();
		private readonly RadCommandBarOverflowButton overflowButton = new RadCommandBarOverflowButton();
		private readonly RadItemCollection items;

		public CommandBarStripElement()
		{
			this.panel.WrapContents = false;
			this.SetControl(this.panel);
			this.Children.Add(this.grip);
			this.Children.Add(this.itemsPanel);
			this.Children.Add(this.overflowButton);
			this.items = new RadItemCollection(this.itemsPanel);
		}

		public RadItemCollection Items
		{
			get { return this.items; }
		}

		public RadCommandBarGrip Grip
		{
			get { return this.grip; }
		}

		public RadCommandBarOverflowButton OverflowButton
		{
			get { return this.overflowButton; }
		}

		internal override Control ChildHost
		{
			get { return this.panel; }
		}
	}

	/// <summary>
	/// The grip is an empty element in this stub and cannot be dragged. In Telerik it is the handle
	/// used to move a strip within the command bar.
	/// </summary>
	public class RadCommandBarGrip : LightVisualElement
	{
	}

	/// <summary>
	/// The overflow button is an empty element in this stub and opens nothing. In Telerik it opens
	/// a menu of the strip items that do not fit.
	/// </summary>
	public class RadCommandBarOverflowButton : LightVisualElement
	{
	}

	public class RadCommandBarBaseItem : RadButtonItem
	{
	}

	/// <summary>A flat image button of a command bar strip.</summary>
	public class CommandBarButton : RadCommandBarBaseItem
	{
		public CommandBarButton()
		{
			Button button = new Button();
			button.FlatStyle = FlatStyle.Flat;
			button.FlatAppearance.BorderSize = 0;
			this.SetClickableControl(button);
			this.DisplayStyle = DisplayStyle.Image;
		}
	}
}
