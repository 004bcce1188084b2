// Stand-in for Telerik WinControls (Telerik.WinControls, .Enumerations, .Primitives, .Layouts): the element tree
// that sits inside the controls. Each element that is shown owns a System.Windows.Forms control and keeps it in
// step with its properties; container elements place their children's controls inside their own.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;

namespace Telerik.WinControls
{
	/// <summary>
	/// Elements are plain objects that copy their state onto a Windows Forms control whenever a
	/// property is set, and containers place their children's controls inside their own. Telerik
	/// elements, by contrast, are lightweight and are painted by their RadControl without a control
	/// of their own.
	/// </summary>
	public enum ElementVisibility
	{
		Visible,
		Hidden,
		Collapsed
	}

	public enum RadAutoSizeMode
	{
		Auto,
		FitToAvailableSize,
		WrapAroundChildren
	}

	public enum GradientStyles
	{
		Solid,
		Linear
	}

	public enum DisplayStyle
	{
		None,
		Image,
		Text,
		ImageAndText
	}

	public enum RadEasingType
	{
		Default,
		InQuad
	}

	public class RadElementCollection : Collection<RadElement>
	{
		private readonly RadElement owner;

		internal RadElementCollection(RadElement owner)
		{
			this.owner = owner;
		}

		protected override void InsertItem(int index, RadElement item)
		{
			if (item.Parent != null)
			{
				item.Parent.Children.Remove(item);
			}
			base.InsertItem(index, item);
			item.Parent = this.owner;
			this.owner.OnChildAdded(item);
		}

		protected override void RemoveItem(int index)
		{
			RadElement item = this[index];
			base.RemoveItem(index);
			item.Parent = null;
			this.owner.OnChildRemoved(item);
		}

		protected override void SetItem(int index, RadElement item)
		{
			this.RemoveItem(index);
			this.InsertItem(index, item);
		}

		protected override void ClearItems()
		{
			while (this.Count > 0)
			{
				this.RemoveItem(this.Count - 1);
			}
		}
	}

	/// <summary>
	/// The items of a container; each item also becomes a child of the target element, so that it is shown and
	/// found in ChildrenHierarchy.
	/// </summary>
	public class RadItemCollection : Collection<RadItem>
	{
		private readonly RadElement target;

		internal RadItemCollection(RadElement target)
		{
			this.target = target;
		}

		public void AddRange(params RadItem[] items)
		{
			foreach (RadItem item in items)
			{
				this.Add(item);
			}
		}

		protected override void InsertItem(int index, RadItem item)
		{
			base.InsertItem(index, item);
			this.target.Children.Add(item);
		}

		protected override void RemoveItem(int index)
		{
			RadItem item = this[index];
			base.RemoveItem(index);
			this.target.Children.Remove(item);
		}

		protected override void SetItem(int index, RadItem item)
		{
			this.RemoveItem(index);
			this.InsertItem(index, item);
		}

		protected override void ClearItems()
		{
			while (this.Count > 0)
			{
				this.RemoveItem(this.Count - 1);
			}
		}
	}

	public class RadElement
	{
		internal static readonly ToolTip ToolTips = new ToolTip();

		private readonly RadElementCollection children;
		private Control elementControl;
		private string text = "";
		private ElementVisibility visibility;
		private bool enabled = true;
		private bool autoSize = true;
		private Font font;
		private Color foreColor;
		private Color backColor;
		private Padding margin;
		private Padding padding;
		private Rectangle bounds;
		private Size minSize;
		private Size maxSize;

		public RadElement()
		{
			this.children = new RadElementCollection(this);
			this.Name = "";
			this.StretchHorizontally = true;
			this.StretchVertically = true;
		}

		public string Name { get; set; }

		public object Tag { get; set; }

		public int ZIndex { get; set; }

		public string AccessibleName { get; set; }

		public string AccessibleDescription { get; set; }

		public bool StretchHorizontally { get; set; }

		public bool StretchVertically { get; set; }

		public ContentAlignment Alignment { get; set; }

		public RadAutoSizeMode AutoSizeMode { get; set; }

		public bool RightToLeft { get; set; }

		public RadElement Parent { get; internal set; }

		public RadElementCollection Children
		{
			get { return this.children; }
		}

		/// <summary>Every element below this one, depth first.</summary>
		public IEnumerable<RadElement> ChildrenHierarchy
		{
			get
			{
				foreach (RadElement child in this.children)
				{
					yield return child;
					foreach (RadElement grandChild in child.ChildrenHierarchy)
					{
						yield return grandChild;
					}
				}
			}
		}

		public RadElement GetChildAt(int index)
		{
			return this.children[index];
		}

		public virtual string Text
		{
			get { return this.text; }
			set
			{
				this.text = value ?? "";
				this.UpdateControl();
			}
		}

		public ElementVisibility Visibility
		{
			get { return this.visibility; }
			set
			{
				this.visibility = value;
				this.UpdateControl();
			}
		}

		public virtual bool Enabled
		{
			get { return this.enabled; }
			set
			{
				this.enabled = value;
				this.UpdateControl();
			}
		}

		public Font Font
		{
			get { return this.font ?? (this.Parent != null ? this.Parent.Font : Control.DefaultFont); }
			set
			{
				this.font = value;
				this.UpdateControl();
			}
		}

		public Color ForeColor
		{
			get { return this.foreColor; }
			set
			{
				this.foreColor = value;
				this.UpdateControl();
			}
		}

		public virtual Color BackColor
		{
			get { return this.backColor; }
			set
			{
				this.backColor = value;
				this.UpdateControl();
			}
		}

		public Padding Margin
		{
			get { return this.margin; }
			set
			{
				this.margin = value;
				this.UpdateControl();
			}
		}

		public Padding Padding
		{
			get { return this.padding; }
			set
			{
				this.padding = value;
				this.UpdateControl();
			}
		}

		public Rectangle Bounds
		{
			get { return this.bounds; }
			set
			{
				this.bounds = value;
				this.UpdateControl();
			}
		}

		public bool AutoSize
		{
			get { return this.autoSize; }
			set
			{
				this.autoSize = value;
				this.UpdateControl();
			}
		}

		public Size MinSize
		{
			get { return this.minSize; }
			set
			{
				this.minSize = value;
				this.UpdateControl();
			}
		}

		public Size MaxSize
		{
			get { return this.maxSize; }
			set
			{
				this.maxSize = value;
				this.UpdateControl();
			}
		}

		/// <summary>The control that shows this element, or null for elements that only hold values.</summary>
		internal Control ElementControl
		{
			get { return this.elementControl; }
		}

		/// <summary>The control into which the children's controls go; null when the children are not shown.</summary>
		internal virtual Control ChildHost
		{
			get { return null; }
		}

		internal void SetControl(Control control)
		{
			this.elementControl = control;
			this.UpdateControl();
		}

		internal virtual void OnChildAdded(RadElement child)
		{
			if (this.ChildHost != null && child.ElementControl != null)
			{
				this.ChildHost.Controls.Add(child.ElementControl);
			}
		}

		internal virtual void OnChildRemoved(RadElement child)
		{
			if (this.ChildHost != null && child.ElementControl != null)
			{
				this.ChildHost.Controls.Remove(child.ElementControl);
			}
		}

		/// <summary>Copies the element's state onto its control.</summary>
		internal virtual void UpdateControl()
		{
			Control c = this.elementControl;
			if (c == null)
			{
				return;
			}
			if (c.Text != this.Text)
			{
				c.Text = this.Text;
			}
			c.Enabled = this.enabled;
			// Hidden and Collapsed both hide the control here, and a hidden control in a
			// FlowLayoutPanel takes no space, so Hidden acts like Collapsed; in Telerik a Hidden
			// element keeps its place in the layout.
			c.Visible = this.visibility == ElementVisibility.Visible;
			if (this.font != null)
			{
				c.Font = this.font;
			}
			if (!this.foreColor.IsEmpty)
			{
				c.ForeColor = this.foreColor;
			}
			if (!this.backColor.IsEmpty)
			{
				c.BackColor = this.backColor;
			}
			c.Margin = new Padding(Math.Max(0, this.margin.Left), Math.Max(0, this.margin.Top), Math.Max(0, this.margin.Right), Math.Max(0, this.margin.Bottom));
			c.Padding = this.padding;
			c.MinimumSize = this.minSize;
			c.MaximumSize = this.maxSize;
			if (!this.autoSize && !this.bounds.Size.IsEmpty)
			{
				c.AutoSize = false;
				c.Size = this.bounds.Size;
			}
			else
			{
				c.AutoSize = true;
			}
		}
	}

	public class RadItem : RadElement
	{
		private string toolTipText;

		public event EventHandler Click;

		public string ToolTipText
		{
			get { return this.toolTipText; }
			set
			{
				this.toolTipText = value;
				this.UpdateControl();
			}
		}

		public void PerformClick()
		{
			this.OnClick(EventArgs.Empty);
		}

		protected virtual void OnClick(EventArgs e)
		{
			EventHandler handler = this.Click;
			if (handler != null)
			{
				handler(this, e);
			}
		}

		/// <summary>Shows the item through the given control; a click on the control clicks the item.</summary>
		internal void SetClickableControl(Control control)
		{
			control.Click += delegate { this.OnClick(EventArgs.Empty); };
			this.SetControl(control);
		}

		internal override void UpdateControl()
		{
			base.UpdateControl();
			if (this.ElementControl != null)
			{
				RadElement.ToolTips.SetToolTip(this.ElementControl, this.toolTipText);
			}
		}
	}

	/// <summary>A property of an element that can be set by name, e.g. by an animation.</summary>
	public class RadProperty
	{
		private readonly Action<RadElement, object> setter;

		internal RadProperty(string name, Action<RadElement, object> setter)
		{
			this.Name = name;
			this.setter = setter;
		}

		public string Name { get; private set; }

		internal void SetValue(RadElement element, object value)
		{
			this.setter(element, value);
		}
	}

	/// <summary>
	/// Moves a numeric property from one value to another in a number of frames, one frame per interval (a
	/// Windows Forms timer, so on the UI thread), then raises AnimationFinished.
	/// </summary>
	public class AnimatedPropertySetting
	{
		private readonly RadProperty property;
		private readonly double from;
		private readonly double to;
		private readonly int frames;
		private readonly int interval;

		public AnimatedPropertySetting(RadProperty property, object startValue, object endValue, int frames, int interval)
		{
			this.property = property;
			// Only numbers can be animated here, and each frame sets a float. A Color has no
			// conversion to double, so it throws InvalidCastException, while Telerik also animates
			// colours.
			this.from = Convert.ToDouble(startValue);
			this.to = Convert.ToDouble(endValue);
			this.frames = Math.Max(1, frames);
			this.interval = Math.Max(1, interval);
		}

		public event EventHandler AnimationFinished;

		public RadEasingType ApplyEasingType { get; set; }

		public void ApplyValue(RadElement element)
		{
			int frame = 0;
			Timer timer = new Timer();
			timer.Interval = this.interval;
			this.property.SetValue(element, (float)this.from);
			timer.Tick += delegate
			{
				frame++;
				double t = (double)frame / this.frames;
				if (this.ApplyEasingType == RadEasingType.InQuad)
				{
					t = t * t;
				}
				this.property.SetValue(element, (float)(this.from + (this.to - this.from) * t));
				if (frame >= this.frames)
				{
					timer.Stop();
					timer.Dispose();
					EventHandler handler = this.AnimationFinished;
					if (handler != null)
					{
						handler(this, EventArgs.Empty);
					}
				}
			};
			timer.Start();
		}
	}
}

namespace Telerik.WinControls.Enumerations
{
	public enum ToggleState
	{
		Off,
		On,
		Indeterminate
	}

	public enum SortStyle
	{
		None,
		Ascending,
		Descending
	}
}

namespace Telerik.WinControls.Primitives
{
	/// <summary>The filled background of an element; its colours are kept for whoever paints it.</summary>
	public class FillPrimitive : RadElement
	{
		public Color BackColor2 { get; set; }

		public Color BackColor3 { get; set; }

		public Color BackColor4 { get; set; }

		public GradientStyles GradientStyle { get; set; }

		public float GradientAngle { get; set; }

		public float GradientPercentage { get; set; }

		public float GradientPercentage2 { get; set; }
	}

	/// <summary>
	/// The border of an element. A button element draws it: a border with a colour is drawn flat in that colour
	/// and width.
	/// </summary>
	public class BorderPrimitive : RadElement
	{
		public static readonly RadProperty GradientAngleProperty = new RadProperty("GradientAngle", delegate(RadElement element, object value)
		{
			((BorderPrimitive)element).GradientAngle = Convert.ToSingle(value);
		});

		private Color borderColor;
		private float width = 1f;

		public new Color ForeColor
		{
			get { return this.borderColor; }
			set
			{
				this.borderColor = value;
				this.OnBorderChanged();
			}
		}

		public Color ForeColor2 { get; set; }

		public Color ForeColor3 { get; set; }

		public Color ForeColor4 { get; set; }

		public Color InnerColor { get; set; }

		public Color InnerColor2 { get; set; }

		public Color InnerColor3 { get; set; }

		public Color InnerColor4 { get; set; }

		public GradientStyles GradientStyle { get; set; }

		public float GradientAngle { get; set; }

		public float Width
		{
			get { return this.width; }
			set
			{
				this.width = value;
				this.OnBorderChanged();
			}
		}

		internal event EventHandler BorderChanged;

		private void OnBorderChanged()
		{
			EventHandler handler = this.BorderChanged;
			if (handler != null)
			{
				handler(this, EventArgs.Empty);
			}
		}
	}

	public class TextPrimitive : RadElement
	{
	}
}

namespace Telerik.WinControls.Layouts
{
	/// <summary>Lays its children out in one row or column (a FlowLayoutPanel).</summary>
	public class StackLayoutPanel : RadElement
	{
		private readonly FlowLayoutPanel panel = new FlowLayoutPanel();
		private Orientation orientation;

		public StackLayoutPanel()
		{
			this.panel.WrapContents = false;
			this.SetControl(this.panel);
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
}
