// Stand-in for Telerik WinControls (Telerik.WinControls.UI): the items shown in the ribbon, the backstage and the
// editors (buttons, labels, check and radio boxes, masked and drop-down boxes, hosted controls, groups, tabs), each
// over the matching System.Windows.Forms control.
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Telerik.WinControls.Enumerations;
using Telerik.WinControls.Primitives;

namespace Telerik.WinControls.UI
{
	public delegate void StateChangedEventHandler(object sender, StateChangedEventArgs args);

	public class StateChangedEventArgs : EventArgs
	{
		public StateChangedEventArgs(ToggleState toggleState)
		{
			this.ToggleState = toggleState;
		}

		public ToggleState ToggleState { get; private set; }
	}

	/// <summary>An element with text, image and drawing settings; buttons and labels show them on their control.</summary>
	public class LightVisualElement : RadItem
	{
		private Image image;
		private ContentAlignment imageAlignment = ContentAlignment.MiddleCenter;
		private ContentAlignment textAlignment = ContentAlignment.MiddleLeft;
		private TextImageRelation textImageRelation = TextImageRelation.Overlay;
		private bool showBorder = true;

		public Image Image
		{
			get { return this.image; }
			set
			{
				this.image = value;
				this.UpdateControl();
			}
		}

		public ContentAlignment ImageAlignment
		{
			get { return this.imageAlignment; }
			set
			{
				this.imageAlignment = value;
				this.UpdateControl();
			}
		}

		public ContentAlignment TextAlignment
		{
			get { return this.textAlignment; }
			set
			{
				this.textAlignment = value;
				this.UpdateControl();
			}
		}

		public TextImageRelation TextImageRelation
		{
			get { return this.textImageRelation; }
			set
			{
				this.textImageRelation = value;
				this.UpdateControl();
			}
		}

		public bool ShowBorder
		{
			get { return this.showBorder; }
			set
			{
				this.showBorder = value;
				this.UpdateControl();
			}
		}

		/// <summary>
		/// TextOrientation, TextWrap, FlipText, AngleTransform, DrawFill, DrawBorder, GradientStyle
		/// and BorderWidth are only stored in this stub and never reach the control. In Telerik,
		/// these properties change how the element is drawn.
		/// </summary>
		public Orientation TextOrientation { get; set; }

		public bool TextWrap { get; set; }

		public bool FlipText { get; set; }

		public float AngleTransform { get; set; }

		public bool DrawFill { get; set; }

		public bool DrawBorder { get; set; }

		public GradientStyles GradientStyle { get; set; }

		public float BorderWidth { get; set; }

		internal override void UpdateControl()
		{
			base.UpdateControl();
			ButtonBase button = this.ElementControl as ButtonBase;
			if (button != null)
			{
				button.Image = this.image;
				button.ImageAlign = this.imageAlignment;
				button.TextAlign = this.textAlignment;
				button.TextImageRelation = this.image != null ? this.textImageRelation : TextImageRelation.Overlay;
			}
			Label label = this.ElementControl as Label;
			if (label != null)
			{
				label.TextAlign = this.textAlignment;
				label.Image = this.image;
				label.ImageAlign = this.imageAlignment;
			}
		}
	}

	public class RadButtonItem : LightVisualElement
	{
		private DisplayStyle displayStyle = DisplayStyle.ImageAndText;

		public RadButtonItem()
		{
			this.TextAlignment = ContentAlignment.MiddleCenter;
		}

		public DisplayStyle DisplayStyle
		{
			get { return this.displayStyle; }
			set
			{
				this.displayStyle = value;
				this.UpdateControl();
			}
		}

		internal override void UpdateControl()
		{
			base.UpdateControl();
			ButtonBase button = this.ElementControl as ButtonBase;
			if (button == null)
			{
				return;
			}
			// An image-only button still shows its text while it has no image, so that it can be found and clicked.
			if (this.displayStyle == DisplayStyle.Image && this.Image != null)
			{
				button.Text = "";
			}
			if (this.displayStyle == DisplayStyle.Text)
			{
				button.Image = null;
			}
		}
	}

	/// <summary>A ribbon button (a Button); its border element draws a coloured border when given a colour.</summary>
	public class RadButtonElement : RadButtonItem
	{
		private readonly BorderPrimitive borderElement = new BorderPrimitive();

		public RadButtonElement()
		{
			this.Children.Add(this.borderElement);
			this.borderElement.BorderChanged += delegate { this.UpdateControl(); };
			Button button = new Button();
			button.UseVisualStyleBackColor = true;
			this.SetClickableControl(button);
		}

		public BorderPrimitive BorderElement
		{
			get { return this.borderElement; }
		}

		internal override void UpdateControl()
		{
			base.UpdateControl();
			Button button = this.ElementControl as Button;
			if (button == null)
			{
				return;
			}
			if (!this.ShowBorder)
			{
				button.FlatStyle = FlatStyle.Flat;
				button.FlatAppearance.BorderSize = 0;
			}
			else if (!this.borderElement.ForeColor.IsEmpty && this.borderElement.Width > 0f)
			{
				button.FlatStyle = FlatStyle.Flat;
				button.FlatAppearance.BorderColor = this.borderElement.ForeColor;
				button.FlatAppearance.BorderSize = (int)Math.Round(this.borderElement.Width);
			}
			else
			{
				button.FlatStyle = FlatStyle.Standard;
			}
		}
	}

	public class RadLabelElement : LightVisualElement
	{
		public RadLabelElement()
		{
			this.SetClickableControl(new Label());
		}
	}

	public class RadCheckBoxElement : LightVisualElement
	{
		private readonly CheckBox checkBox = new CheckBox();
		private ToggleState toggleState;
		private bool readOnly;

		public RadCheckBoxElement()
		{
			this.checkBox.CheckedChanged += delegate { this.Checked = this.checkBox.Checked; };
			this.SetClickableControl(this.checkBox);
		}

		public event StateChangedEventHandler ToggleStateChanged;

		/// <summary>
		/// In this stub, ToggleState.Indeterminate leaves the box drawn unchecked, because only On
		/// maps to CheckBox.Checked. Telerik draws the indeterminate third state instead.
		/// </summary>
		public ToggleState ToggleState
		{
			get { return this.toggleState; }
			set
			{
				if (this.toggleState == value)
				{
					return;
				}
				this.toggleState = value;
				this.checkBox.Checked = value == ToggleState.On;
				StateChangedEventHandler handler = this.ToggleStateChanged;
				if (handler != null)
				{
					handler(this, new StateChangedEventArgs(value));
				}
			}
		}

		public bool Checked
		{
			get { return this.toggleState == ToggleState.On; }
			set { this.ToggleState = value ? ToggleState.On : ToggleState.Off; }
		}

		public bool IsChecked
		{
			get { return this.Checked; }
			set { this.Checked = value; }
		}

		public bool ReadOnly
		{
			get { return this.readOnly; }
			set
			{
				this.readOnly = value;
				this.checkBox.AutoCheck = !value;
			}
		}

		public ContentAlignment CheckAlignment
		{
			get { return this.checkBox.CheckAlign; }
			set { this.checkBox.CheckAlign = value; }
		}
	}

	/// <summary>A radio button; turning one on turns off the radio buttons beside it in the same container.</summary>
	public class RadRadioButtonElement : LightVisualElement
	{
		private readonly RadioButton radioButton = new RadioButton();
		private ToggleState toggleState;

		public RadRadioButtonElement()
		{
			this.radioButton.AutoCheck = false;
			this.radioButton.Click += delegate
			{
				if (!this.ReadOnly)
				{
					this.ToggleState = ToggleState.On;
				}
			};
			this.SetClickableControl(this.radioButton);
		}

		public event StateChangedEventHandler ToggleStateChanged;

		public bool ReadOnly { get; set; }

		public ToggleState ToggleState
		{
			get { return this.toggleState; }
			set
			{
				if (this.toggleState == value)
				{
					return;
				}
				this.toggleState = value;
				this.radioButton.Checked = value == ToggleState.On;
				if (value == ToggleState.On && this.Parent != null)
				{
					foreach (RadElement sibling in this.Parent.Children)
					{
						RadRadioButtonElement other = sibling as RadRadioButtonElement;
						if (other != null && other != this)
						{
							other.ToggleState = ToggleState.Off;
						}
					}
				}
				StateChangedEventHandler handler = this.ToggleStateChanged;
				if (handler != null)
				{
					handler(this, new StateChangedEventArgs(value));
				}
			}
		}

		public CheckState CheckState
		{
			get { return this.toggleState == ToggleState.On ? CheckState.Checked : CheckState.Unchecked; }
			set { this.ToggleState = value == CheckState.Checked ? ToggleState.On : ToggleState.Off; }
		}

		public ContentAlignment RadioCheckAlignment
		{
			get { return this.radioButton.CheckAlign; }
			set { this.radioButton.CheckAlign = value; }
		}
	}

	/// <summary>
	/// The text box part of an editor element. Made on its own it is a TextBox; inside a masked edit element it is
	/// that element's box.
	/// </summary>
	public class RadTextBoxItem : RadItem
	{
		private readonly TextBoxBase box;
		private readonly bool ownsBox;

		public RadTextBoxItem()
		{
			this.box = new TextBox();
			this.ownsBox = true;
			this.SetControl(this.box);
		}

		internal RadTextBoxItem(TextBoxBase box)
		{
			this.box = box;
		}

		public TextBoxBase TextBoxControl
		{
			get { return this.box; }
		}

		public override string Text
		{
			get { return this.box.Text; }
			set { this.box.Text = value; }
		}

		public HorizontalAlignment TextAlign
		{
			get
			{
				TextBox textBox = this.box as TextBox;
				MaskedTextBox maskedBox = this.box as MaskedTextBox;
				return textBox != null ? textBox.TextAlign : (maskedBox != null ? maskedBox.TextAlign : HorizontalAlignment.Left);
			}
			set
			{
				TextBox textBox = this.box as TextBox;
				MaskedTextBox maskedBox = this.box as MaskedTextBox;
				if (textBox != null)
				{
					textBox.TextAlign = value;
				}
				if (maskedBox != null)
				{
					maskedBox.TextAlign = value;
				}
			}
		}

		internal override void UpdateControl()
		{
			if (this.box == null)
			{
				return;
			}
			if (this.ownsBox)
			{
				base.UpdateControl();
				return;
			}
			this.box.Enabled = this.Enabled;
			if (!this.BackColor.IsEmpty)
			{
				this.box.BackColor = this.BackColor;
			}
		}
	}

	/// <summary>A masked edit box in the ribbon: a RadMaskedEditBox, its first child the text box, its second the fill.</summary>
	public class RadMaskedEditBoxElement : LightVisualElement
	{
		private readonly RadMaskedEditBox box = new RadMaskedEditBox();

		public RadMaskedEditBoxElement()
		{
			this.Children.Add(new RadTextBoxItem(this.box));
			this.Children.Add(new FillPrimitive());
			this.box.TextChanged += delegate
			{
				EventHandler handler = this.TextChanged;
				if (handler != null)
				{
					handler(this, EventArgs.Empty);
				}
			};
			this.SetControl(this.box);
		}

		public event EventHandler TextChanged;

		public override string Text
		{
			get { return this.box.Text; }
			set { this.box.Text = value; }
		}

		public object Value
		{
			get { return this.box.Text; }
			set { this.box.Text = value == null ? "" : Convert.ToString(value, CultureInfo.InvariantCulture); }
		}

		public string Mask
		{
			get { return this.box.Mask; }
			set { this.box.Mask = value; }
		}

		public MaskType MaskType
		{
			get { return this.box.MaskType; }
			set { this.box.MaskType = value; }
		}

		public CultureInfo Culture
		{
			get { return this.box.Culture; }
			set { this.box.Culture = value; }
		}

		public HorizontalAlignment TextAlign
		{
			get { return this.box.TextAlign; }
			set { this.box.TextAlign = value; }
		}
	}

	public class RadListDataItem
	{
		public RadListDataItem()
		{
			this.Text = "";
		}

		public RadListDataItem(string text) : this()
		{
			this.Text = text;
		}

		public RadListDataItem(string text, object value) : this(text)
		{
			this.Value = value;
		}

		public string Text { get; set; }

		public object Value { get; set; }

		public object Tag { get; set; }

		public ContentAlignment ImageAlignment { get; set; }

		public override string ToString()
		{
			return this.Text;
		}
	}

	/// <summary>List items kept in step with the items of a ListBox or ComboBox, optionally sorted by text.</summary>
	public class RadListDataItemCollection : Collection<RadListDataItem>
	{
		private readonly IList mirror;
		private readonly Func<SortStyle> sortStyle;

		internal RadListDataItemCollection(IList mirror, Func<SortStyle> sortStyle)
		{
			this.mirror = mirror;
			this.sortStyle = sortStyle;
		}

		protected override void InsertItem(int index, RadListDataItem item)
		{
			SortStyle sort = this.sortStyle != null ? this.sortStyle() : SortStyle.None;
			if (sort != SortStyle.None && index == this.Count)
			{
				index = 0;
				while (index < this.Count)
				{
					int order = string.Compare(this[index].Text, item.Text, StringComparison.CurrentCulture);
					if (sort == SortStyle.Descending ? order < 0 : order > 0)
					{
						break;
					}
					index++;
				}
			}
			base.InsertItem(index, item);
			this.mirror.Insert(index, item);
		}

		protected override void RemoveItem(int index)
		{
			base.RemoveItem(index);
			this.mirror.RemoveAt(index);
		}

		protected override void SetItem(int index, RadListDataItem item)
		{
			base.SetItem(index, item);
			this.mirror[index] = item;
		}

		protected override void ClearItems()
		{
			base.ClearItems();
			this.mirror.Clear();
		}
	}

	/// <summary>A drop-down list in the ribbon, over a ComboBox; the selected value is the selected item's Value.</summary>
	public class RadDropDownListElement : LightVisualElement, System.ComponentModel.ISupportInitialize
	{
		private readonly ComboBox comboBox = new ComboBox();
		private readonly RadListDataItemCollection items;
		private RadDropDownStyle dropDownStyle;

		public RadDropDownListElement()
		{
			this.comboBox.DropDownStyle = ComboBoxStyle.DropDown;
			this.items = new RadListDataItemCollection(this.comboBox.Items, () => this.SortStyle);
			this.SetControl(this.comboBox);
		}

		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}

		public RadListDataItemCollection Items
		{
			get { return this.items; }
		}

		public int SelectedIndex
		{
			get { return this.comboBox.SelectedIndex; }
			set { this.comboBox.SelectedIndex = value; }
		}

		/// <summary>Selects the first item whose Value equals the given one; none matching clears the selection.</summary>
		public object SelectedValue
		{
			get
			{
				RadListDataItem item = this.comboBox.SelectedItem as RadListDataItem;
				return item == null ? null : item.Value;
			}
			set
			{
				int index = -1;
				for (int i = 0; i < this.items.Count; i++)
				{
					if (object.Equals(this.items[i].Value, value))
					{
						index = i;
						break;
					}
				}
				this.comboBox.SelectedIndex = index;
			}
		}

		public object Value
		{
			get { return this.SelectedValue; }
			set { this.SelectedValue = value; }
		}

		public RadDropDownStyle DropDownStyle
		{
			get { return this.dropDownStyle; }
			set
			{
				this.dropDownStyle = value;
				this.comboBox.DropDownStyle = value == RadDropDownStyle.DropDownList ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown;
			}
		}

		public SortStyle SortStyle { get; set; }

		public int ItemHeight
		{
			get { return this.comboBox.ItemHeight; }
			set { this.comboBox.ItemHeight = value; }
		}

		public int MaxLength
		{
			get { return this.comboBox.MaxLength; }
			set { this.comboBox.MaxLength = value; }
		}

		public int MaxDropDownItems
		{
			get { return this.comboBox.MaxDropDownItems; }
			set
			{
				if (value > 0)
				{
					this.comboBox.MaxDropDownItems = value;
				}
			}
		}

		public bool FormattingEnabled
		{
			get { return this.comboBox.FormattingEnabled; }
			set { this.comboBox.FormattingEnabled = value; }
		}

		public string FormatString
		{
			get { return this.comboBox.FormatString; }
			set { this.comboBox.FormatString = value; }
		}

		/// <summary>
		/// The properties from here on are only stored in this stub. Setting DataSource,
		/// DisplayMember or ValueMember neither binds nor fills Items, whereas Telerik's drop-down
		/// list element binds its items to the data source through these members.
		/// </summary>
		public int ArrowButtonMinWidth { get; set; }

		public object AutoCompleteAppend { get; set; }

		public object AutoCompleteDataSource { get; set; }

		public string AutoCompleteDisplayMember { get; set; }

		public object AutoCompleteSuggest { get; set; }

		public string AutoCompleteValueMember { get; set; }

		public string DataMember { get; set; }

		public object DataSource { get; set; }

		public object DefaultValue { get; set; }

		public string DisplayMember { get; set; }

		public string ValueMember { get; set; }

		public RadEasingType DropDownAnimationEasing { get; set; }

		public bool DropDownAnimationEnabled { get; set; }

		public string EditableElementText { get; set; }

		public RadElement EditorElement { get; set; }

		public object EditorManager { get; set; }

		public object Filter { get; set; }

		public string FilterExpression { get; set; }

		public bool Focusable { get; set; }

		public object MaxValue { get; set; }

		public object MinValue { get; set; }

		public object NullValue { get; set; }

		public int OwnerOffset { get; set; }

		public bool ShowImageInEditorArea { get; set; }

		public bool SyncSelectionWithText { get; set; }
	}

	/// <summary>Shows any control among the ribbon items.</summary>
	public class RadHostItem : RadItem
	{
		public RadHostItem(Control control)
		{
			this.SetControl(control);
		}

		internal override void UpdateControl()
		{
			Control c = this.ElementControl;
			if (c == null)
			{
				return;
			}
			c.Visible = this.Visibility == ElementVisibility.Visible;
			if (!this.MinSize.IsEmpty)
			{
				c.MinimumSize = this.MinSize;
			}
			RadElement.ToolTips.SetToolTip(c, this.ToolTipText);
		}
	}

	/// <summary>A group of a ribbon tab: a GroupBox whose items flow in a row or a column.</summary>
	public class RadRibbonBarGroup : LightVisualElement
	{
		private readonly GroupBox groupBox = new GroupBox();
		private readonly FlowLayoutPanel panel = new FlowLayoutPanel();
		private readonly RadItemCollection items;
		private Orientation orientation;

		public RadRibbonBarGroup()
		{
			this.items = new RadItemCollection(this);
			this.panel.AutoSize = true;
			this.panel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.panel.WrapContents = false;
			this.panel.Location = new Point(3, this.groupBox.Font.Height + 2);
			this.groupBox.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.groupBox.Controls.Add(this.panel);
			this.SetControl(this.groupBox);
		}

		public RadItemCollection Items
		{
			get { return this.items; }
		}

		public Orientation Orientation
		{
			get { return this.orientation; }
			set
			{
				this.orientation = value;
				this.panel.FlowDirection = value == Orientation.Vertical ? FlowDirection.TopDown : FlowDirection.LeftToRight;
			}
		}

		internal override Control ChildHost
		{
			get { return this.panel; }
		}
	}

	/// <summary>A row or column of items inside a ribbon group (a FlowLayoutPanel).</summary>
	public class RadRibbonBarButtonGroup : LightVisualElement
	{
		private readonly FlowLayoutPanel panel = new FlowLayoutPanel();
		private readonly RadItemCollection items;
		private Orientation orientation;

		public RadRibbonBarButtonGroup()
		{
			this.items = new RadItemCollection(this);
			this.panel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.panel.WrapContents = false;
			this.ShowBackColor = true;
			this.SetControl(this.panel);
		}

		public RadItemCollection Items
		{
			get { return this.items; }
		}

		public bool ShowBackColor { get; set; }

		public Orientation Orientation
		{
			get { return this.orientation; }
			set
			{
				this.orientation = value;
				this.panel.FlowDirection = value == Orientation.Vertical ? FlowDirection.TopDown : FlowDirection.LeftToRight;
			}
		}

		internal override Control ChildHost
		{
			get { return this.panel; }
		}

		internal override void UpdateControl()
		{
			base.UpdateControl();
			this.panel.BorderStyle = this.ShowBorder ? BorderStyle.FixedSingle : BorderStyle.None;
		}
	}

	/// <summary>
	/// A ribbon tab: its groups flow across a page that the ribbon shows while the tab is selected. Choosing the tab
	/// in the ribbon, or PerformClick, selects it and raises Click.
	/// </summary>
	public class RibbonTab : RadItem
	{
		private readonly FlowLayoutPanel page = new FlowLayoutPanel();
		private readonly RadItemCollection items;
		private bool isSelected;

		public RibbonTab()
		{
			this.items = new RadItemCollection(this);
			this.page.Dock = DockStyle.Fill;
			this.page.WrapContents = false;
			this.page.AutoScroll = true;
			this.page.Visible = false;
			this.SetControl(this.page);
		}

		public RadItemCollection Items
		{
			get { return this.items; }
		}

		public bool IsSelected
		{
			get { return this.isSelected; }
			set
			{
				this.isSelected = value;
				if (value && this.Ribbon != null)
				{
					this.Ribbon.SelectTab(this);
				}
			}
		}

		internal RadRibbonBar Ribbon { get; set; }

		internal Button HeaderButton { get; set; }

		internal Control Page
		{
			get { return this.page; }
		}

		internal override Control ChildHost
		{
			get { return this.page; }
		}

		internal void SetSelectedState(bool selected)
		{
			this.isSelected = selected;
		}

		protected override void OnClick(EventArgs e)
		{
			if (this.Ribbon != null)
			{
				this.Ribbon.SelectTab(this);
			}
			base.OnClick(e);
		}

		internal override void UpdateControl()
		{
			if (this.HeaderButton != null)
			{
				this.HeaderButton.Text = this.Text;
				this.HeaderButton.Enabled = this.Enabled;
				this.HeaderButton.Visible = this.Visibility == ElementVisibility.Visible;
			}
		}
	}
}
