// Stand-in for the Janus WinForms controls (Janus.Windows.EditControls): group box, buttons, check and radio boxes,
// combo box, progress bar, track bar and colour button, over the matching System.Windows.Forms controls.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.Common;

namespace Janus.Windows.EditControls
{
	public enum TextAlignment { Near, Center, Far }

	public enum BackgroundStyle { ControlContainer, Panel, PanelGroup, PanelInformation, PanelInner, ControlLight, LabelShadow }

	// GroupBox (the default) draws a frame with the caption; None draws nothing.
	public enum FrameStyle { GroupBox, None }

	// Combo (the default) lets the user type; DropDownList only picks from the list.
	public enum ComboStyle { Combo, DropDownList }

	// A container that draws a captioned frame unless FrameStyle is None.
	public class UIGroupBox : Panel, ISupportInitialize
	{
		private FrameStyle frameStyle;

		public UIGroupBox()
		{
			this.SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
		}

		[Browsable(true)]
		public override string Text
		{
			get { return base.Text; }
			set { base.Text = value; this.Invalidate(); }
		}

		public FrameStyle FrameStyle
		{
			get { return this.frameStyle; }
			set { this.frameStyle = value; this.PerformLayout(); this.Invalidate(); }
		}

		public BackgroundStyle BackgroundStyle { get; set; }

		/// <summary>
		/// BackgroundStyle, VisualStyle and Office2007ColorScheme are only stored in this stub and
		/// never change the painting, unlike Janus, where the visual style sets the control's look.
		/// </summary>
		public Janus.Windows.UI.Dock.PanelVisualStyle VisualStyle { get; set; }

		public Janus.Windows.UI.Office2007ColorScheme Office2007ColorScheme { get; set; }

		public VisualStyleManager VisualStyleManager
		{
			set { value?.AddControl(this, false); }
		}

		public override Rectangle DisplayRectangle
		{
			get
			{
				Rectangle r = base.DisplayRectangle;
				if (this.frameStyle == FrameStyle.None)
				{
					return r;
				}
				int top = this.Font.Height;
				return new Rectangle(r.X + 3, r.Y + top, Math.Max(0, r.Width - 6), Math.Max(0, r.Height - top - 3));
			}
		}

		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (this.frameStyle == FrameStyle.None)
			{
				return;
			}
			int half = this.Font.Height / 2;
			Rectangle frame = new Rectangle(0, half, this.Width - 1, this.Height - half - 1);
			ControlPaint.DrawBorder(e.Graphics, frame, SystemColors.ControlDark, ButtonBorderStyle.Solid);
			if (!string.IsNullOrEmpty(this.Text))
			{
				Size size = TextRenderer.MeasureText(this.Text, this.Font);
				Rectangle caption = new Rectangle(6, 0, size.Width, size.Height);
				using (SolidBrush brush = new SolidBrush(this.BackColor))
				{
					e.Graphics.FillRectangle(brush, caption);
				}
				TextRenderer.DrawText(e.Graphics, this.Text, this.Font, caption, this.ForeColor);
			}
		}
	}

	public class UIButton : Button
	{
		public bool HighlightActiveButton { get; set; }

		/// <summary>
		/// VisualStyle, Office2007ColorScheme and HighlightActiveButton are only stored in this
		/// stub, so the button keeps the plain WinForms look, unlike Janus, which draws it in the
		/// chosen visual style.
		/// </summary>
		public Janus.Windows.UI.VisualStyle VisualStyle { get; set; }

		public Janus.Windows.UI.Office2007ColorScheme Office2007ColorScheme { get; set; }

		public VisualStyleManager VisualStyleManager { get; set; }
	}

	public class UICheckBox : CheckBox
	{
		public TextAlignment TextAlignment
		{
			get { return Alignment.From(this.TextAlign); }
			set { this.TextAlign = Alignment.To(value); }
		}

		public bool ShowFocusRectangle { get; set; }

		public bool WordWrap
		{
			get { return !this.AutoSize; }
			set { this.AutoSize = !value; }
		}

		public Janus.Windows.UI.VisualStyle VisualStyle { get; set; }

		public Janus.Windows.UI.Office2007ColorScheme Office2007ColorScheme { get; set; }

		public VisualStyleManager VisualStyleManager { get; set; }

		protected override bool ShowFocusCues => this.ShowFocusRectangle && base.ShowFocusCues;
	}

	public class UIRadioButton : RadioButton
	{
		public bool ShowFocusRectangle { get; set; }

		public Janus.Windows.UI.VisualStyle VisualStyle { get; set; }

		public Janus.Windows.UI.Office2007ColorScheme Office2007ColorScheme { get; set; }

		public VisualStyleManager VisualStyleManager { get; set; }

		protected override bool ShowFocusCues => this.ShowFocusRectangle && base.ShowFocusCues;
	}

	internal static class Alignment
	{
		public static ContentAlignment To(TextAlignment value)
		{
			return value == TextAlignment.Near ? ContentAlignment.MiddleLeft : value == TextAlignment.Center ? ContentAlignment.MiddleCenter : ContentAlignment.MiddleRight;
		}

		public static TextAlignment From(ContentAlignment value)
		{
			switch (value)
			{
				case ContentAlignment.TopCenter:
				case ContentAlignment.MiddleCenter:
				case ContentAlignment.BottomCenter:
					return TextAlignment.Center;
				case ContentAlignment.TopRight:
				case ContentAlignment.MiddleRight:
				case ContentAlignment.BottomRight:
					return TextAlignment.Far;
				default:
					return TextAlignment.Near;
			}
		}
	}

	public class UIComboBoxFormatStyle
	{
		public int Alpha { get; set; }
	}

	public class UIComboBoxItem
	{
		public UIComboBoxItem()
		{
			this.FormatStyle = new UIComboBoxFormatStyle();
		}

		public string Text { get; set; }

		public object Value { get; set; }

		public bool IsSeparator { get; set; }

		public UIComboBoxFormatStyle FormatStyle { get; }

		public override string ToString()
		{
			return this.Text ?? "";
		}
	}

	public class UIComboBoxItemCollection : IEnumerable
	{
		private readonly ComboBox.ObjectCollection items;

		internal UIComboBoxItemCollection(ComboBox.ObjectCollection items)
		{
			this.items = items;
		}

		public UIComboBoxItem this[int index] => (UIComboBoxItem)this.items[index];

		public int Count => this.items.Count;

		public void AddRange(UIComboBoxItem[] newItems)
		{
			this.items.AddRange(newItems);
		}

		// An item, or the text of one.
		public bool Contains(object item)
		{
			foreach (UIComboBoxItem each in this.items)
			{
				if (each == item || each.Text == item as string)
				{
					return true;
				}
			}
			return false;
		}

		public IEnumerator GetEnumerator()
		{
			return this.items.GetEnumerator();
		}
	}

	// A ComboBox whose items are UIComboBoxItems (text shown, value kept).
	public class UIComboBox : ComboBox
	{
		public UIComboBox()
		{
			this.Items = new UIComboBoxItemCollection(base.Items);
		}

		public new UIComboBoxItemCollection Items { get; }

		public ComboStyle ComboStyle
		{
			get { return this.DropDownStyle == ComboBoxStyle.DropDownList ? ComboStyle.DropDownList : ComboStyle.Combo; }
			set { this.DropDownStyle = value == ComboStyle.DropDownList ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown; }
		}

		public new UIComboBoxItem SelectedItem
		{
			get { return base.SelectedItem as UIComboBoxItem; }
			set { base.SelectedItem = value; }
		}

		public new object SelectedValue => this.SelectedItem?.Value;

		public event EventHandler SelectedItemChanged;

		public Janus.Windows.UI.VisualStyle VisualStyle { get; set; }

		public Janus.Windows.UI.Office2007ColorScheme Office2007ColorScheme { get; set; }

		public VisualStyleManager VisualStyleManager { get; set; }

		protected override void OnSelectedIndexChanged(EventArgs e)
		{
			base.OnSelectedIndexChanged(e);
			this.SelectedItemChanged?.Invoke(this, e);
		}
	}

	public class UIProgressBarFormatStyle
	{
		public Color BackColor { get; set; }

		public Color ForeColor { get; set; }

		public Janus.Windows.UI.TriState FontBold { get; set; }

	}

	// A painted progress bar (0 to 100) in the colours of its two format styles.
	public class UIProgressBar : Control
	{
		private int value;

		public UIProgressBar()
		{
			this.SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint, true);
			this.BackgroundFormatStyle = new UIProgressBarFormatStyle { BackColor = SystemColors.Control, ForeColor = SystemColors.ControlText };
			this.ProgressFormatStyle = new UIProgressBarFormatStyle { BackColor = SystemColors.Highlight, ForeColor = SystemColors.HighlightText };
		}

		public int Value
		{
			get { return this.value; }
			set { this.value = Math.Max(0, Math.Min(100, value)); this.Invalidate(); }
		}

		public bool ShowPercentage { get; set; }

		public bool UseThemes { get; set; }

		public Color FlatBorderColor { get; set; }

		public Janus.Windows.UI.BorderStyle BorderStyle { get; set; }

		public UIProgressBarFormatStyle BackgroundFormatStyle { get; }

		public UIProgressBarFormatStyle ProgressFormatStyle { get; }

		protected override void OnPaint(PaintEventArgs e)
		{
			Rectangle all = this.ClientRectangle;
			Rectangle done = new Rectangle(0, 0, all.Width * this.value / 100, all.Height);
			using (SolidBrush back = new SolidBrush(this.BackgroundFormatStyle.BackColor))
			using (SolidBrush fore = new SolidBrush(this.ProgressFormatStyle.BackColor))
			{
				e.Graphics.FillRectangle(back, all);
				e.Graphics.FillRectangle(fore, done);
			}
			if (this.ShowPercentage)
			{
				string text = this.value + "%";
				using (Font font = new Font(this.Font, this.ProgressFormatStyle.FontBold == Janus.Windows.UI.TriState.True ? FontStyle.Bold : FontStyle.Regular))
				{
					TextRenderer.DrawText(e.Graphics, text, font, all, this.BackgroundFormatStyle.ForeColor);
					e.Graphics.SetClip(done);
					TextRenderer.DrawText(e.Graphics, text, font, all, this.ProgressFormatStyle.ForeColor);
					e.Graphics.ResetClip();
				}
			}
			if (this.BorderStyle == Janus.Windows.UI.BorderStyle.Flat)
			{
				ControlPaint.DrawBorder(e.Graphics, all, this.FlatBorderColor, ButtonBorderStyle.Solid);
			}
		}
	}

	public class UITrackBar : TrackBar
	{
		// The designer code gives it a transparent back colour, which a plain TrackBar refuses.
		public UITrackBar()
		{
			this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
		}

		public Color ThumbColor { get; set; }

		public bool ShowFocusRectangle { get; set; }
	}

	// The drop-down palette of a UIColorButton: a grid of swatches and an optional "More colors" button (a ColorDialog).
	public class UIColorPicker : UserControl
	{
		private static readonly Color[] Palette =
		{
			Color.White, Color.Silver, Color.Gray, Color.Black, Color.Red, Color.Maroon, Color.Yellow, Color.Olive,
			Color.Lime, Color.Green, Color.Aqua, Color.Teal, Color.Blue, Color.Navy, Color.Fuchsia, Color.Purple,
			Color.PowderBlue, Color.SteelBlue, Color.Orange, Color.Brown, Color.Pink, Color.Gold, Color.Khaki, Color.SlateGray,
		};

		private const int Cell = 18;
		private const int Columns = 8;
		private readonly Button moreButton;

		public UIColorPicker()
		{
			this.moreButton = new Button { Text = "...", Dock = DockStyle.Bottom };
			this.moreButton.Click += this.OnMoreColors;
			this.Controls.Add(this.moreButton);
			this.Size = new Size(Columns * Cell, (Palette.Length / Columns) * Cell + this.moreButton.Height);
		}

		public Color SelectedColor { get; set; }

		/// <summary>
		/// Only stored in this stub: no Automatic button is ever added to the palette, unlike the
		/// Janus picker, which shows one when this is true.
		/// </summary>
		public bool ShowAutomaticButton { get; set; }

		public bool ShowMoreColorsButton
		{
			get { return this.moreButton.Visible; }
			set { this.moreButton.Visible = value; }
		}

		public new Janus.Windows.UI.BorderStyle BorderStyle
		{
			get { return base.BorderStyle == System.Windows.Forms.BorderStyle.None ? Janus.Windows.UI.BorderStyle.None : Janus.Windows.UI.BorderStyle.Flat; }
			set { base.BorderStyle = value == Janus.Windows.UI.BorderStyle.None ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle; }
		}

		public Janus.Windows.UI.VisualStyle VisualStyle { get; set; }

		public Janus.Windows.UI.Office2007ColorScheme Office2007ColorScheme { get; set; }

		public VisualStyleManager VisualStyleManager { get; set; }

		public event EventHandler SelectedColorChanged;

		public event EventHandler MoreColorsButtonClick;

		internal event EventHandler Picked;

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			for (int i = 0; i < Palette.Length; i++)
			{
				Rectangle r = new Rectangle((i % Columns) * Cell, (i / Columns) * Cell, Cell, Cell);
				using (SolidBrush brush = new SolidBrush(Palette[i]))
				{
					e.Graphics.FillRectangle(brush, Rectangle.Inflate(r, -2, -2));
				}
				if (Palette[i].ToArgb() == this.SelectedColor.ToArgb())
				{
					e.Graphics.DrawRectangle(SystemPens.Highlight, r.X, r.Y, r.Width - 1, r.Height - 1);
				}
			}
		}

		protected override void OnMouseClick(MouseEventArgs e)
		{
			base.OnMouseClick(e);
			int index = (e.Y / Cell) * Columns + e.X / Cell;
			if (e.X < Columns * Cell && index >= 0 && index < Palette.Length)
			{
				this.Pick(Palette[index]);
			}
		}

		private void OnMoreColors(object sender, EventArgs e)
		{
			this.MoreColorsButtonClick?.Invoke(this, EventArgs.Empty);
			using (ColorDialog dialog = new ColorDialog { Color = this.SelectedColor, FullOpen = true })
			{
				if (dialog.ShowDialog(this.FindForm()) == DialogResult.OK)
				{
					this.Pick(dialog.Color);
				}
			}
		}

		private void Pick(Color color)
		{
			this.SelectedColor = color;
			this.Invalidate();
			this.Picked?.Invoke(this, EventArgs.Empty);
			this.SelectedColorChanged?.Invoke(this, EventArgs.Empty);
		}
	}

	// A button showing its colour in a bar; a click drops the picker down below it.
	public class UIColorButton : Button
	{
		private readonly ToolStripDropDown dropDown;
		private Color selectedColor;

		public UIColorButton()
		{
			this.ColorPicker = new UIColorPicker();
			this.dropDown = new ToolStripDropDown { Padding = Padding.Empty };
			this.dropDown.Items.Add(new ToolStripControlHost(this.ColorPicker) { Margin = Padding.Empty, Padding = Padding.Empty });
			this.ColorPicker.Picked += (sender, e) =>
			{
				this.dropDown.Close();
				this.SelectedColor = this.ColorPicker.SelectedColor;
			};
		}

		public UIColorPicker ColorPicker { get; }

		public Color SelectedColor
		{
			get { return this.selectedColor; }
			set { this.selectedColor = value; this.ColorPicker.SelectedColor = value; this.Invalidate(); }
		}

		public bool UseColorName { get; set; }

		public Janus.Windows.UI.VisualStyle VisualStyle { get; set; }

		public Janus.Windows.UI.Office2007ColorScheme Office2007ColorScheme { get; set; }

		public VisualStyleManager VisualStyleManager { get; set; }

		protected override void OnClick(EventArgs e)
		{
			base.OnClick(e);
			this.dropDown.Show(this, new Point(0, this.Height));
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Rectangle bar = new Rectangle(4, this.Height - 8, this.Width - 8, 4);
			using (SolidBrush brush = new SolidBrush(this.selectedColor))
			{
				e.Graphics.FillRectangle(brush, bar);
			}
			if (this.UseColorName && this.selectedColor.IsNamedColor)
			{
				TextRenderer.DrawText(e.Graphics, this.selectedColor.Name, this.Font, new Rectangle(0, 0, this.Width, this.Height - 8), this.ForeColor);
			}
		}
	}
}
