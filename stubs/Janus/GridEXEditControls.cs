// Stand-in for the Janus WinForms controls (Janus.Windows.GridEX.EditControls): the text and numeric edit boxes, over TextBox.
using System;
using System.Globalization;
using System.Windows.Forms;
using Janus.Windows.Common;

namespace Janus.Windows.GridEX
{
	public enum NumericEditFormatMask { General, Number }

	public enum NumericEditMode { KeyDown }

	public enum NumericEditNullBehavior { AllowNull, ValueIsZero }

	public enum NumericEditValueType { Double, DoubleType }
}

namespace Janus.Windows.GridEX.EditControls
{
	internal static class Align
	{
		public static HorizontalAlignment To(TextAlignment value)
		{
			return value == TextAlignment.Near ? HorizontalAlignment.Left : value == TextAlignment.Center ? HorizontalAlignment.Center : HorizontalAlignment.Right;
		}
	}

	public class EditBox : TextBox
	{
		public VisualStyle VisualStyle { get; set; }

		public VisualStyleManager VisualStyleManager { get; set; }
	}

	// Value is a boxed double (or null when empty and nulls are allowed); the setter converts what it is given,
	// and typing updates it from the text.
	public class NumericEditBox : TextBox
	{
		private object value;
		private bool formatting;
		private int decimalDigits = -1;

		public NumericEditFormatMask FormatMask { get; set; }

		public string FormatString { get; set; }

		public int DecimalDigits
		{
			get { return this.decimalDigits; }
			set { this.decimalDigits = value; }
		}

		public NumericEditMode EditMode { get; set; }

		public NumericEditNullBehavior NullBehavior { get; set; }

		/// <summary>
		/// Stored but never read: Value here is always a double, whereas the Janus control returns
		/// Value in the type ValueType names.
		/// </summary>
		public NumericEditValueType ValueType { get; set; }

		public VisualStyle VisualStyle { get; set; }

		public TextAlignment TextAlignment
		{
			get { return this.TextAlign == HorizontalAlignment.Left ? TextAlignment.Near : this.TextAlign == HorizontalAlignment.Center ? TextAlignment.Center : TextAlignment.Far; }
			set { this.TextAlign = Align.To(value); }
		}

		public event EventHandler ValueChanged;

		public object Value
		{
			get { return this.value ?? this.EmptyValue(); }
			set
			{
				object converted = value == null || value is DBNull ? this.EmptyValue() : Convert.ToDouble(value, CultureInfo.CurrentCulture);
				this.formatting = true;
				try
				{
					this.Text = converted == null ? "" : ((double)converted).ToString(this.Format(), CultureInfo.CurrentCulture);
				}
				finally
				{
					this.formatting = false;
				}
				this.SetValue(converted);
			}
		}

		private object EmptyValue()
		{
			return this.NullBehavior == NumericEditNullBehavior.AllowNull ? null : (object)0.0;
		}

		private string Format()
		{
			if (!string.IsNullOrEmpty(this.FormatString))
			{
				return this.FormatString;
			}
			if (this.decimalDigits >= 0)
			{
				return (this.FormatMask == NumericEditFormatMask.Number ? "N" : "F") + this.decimalDigits;
			}
			return this.FormatMask == NumericEditFormatMask.Number ? "N2" : "G";
		}

		private void SetValue(object newValue)
		{
			if (!object.Equals(newValue, this.value))
			{
				this.value = newValue;
				this.ValueChanged?.Invoke(this, EventArgs.Empty);
			}
		}

		protected override void OnTextChanged(EventArgs e)
		{
			if (!this.formatting)
			{
				double parsed;
				this.SetValue(double.TryParse(this.Text, NumberStyles.Any, CultureInfo.CurrentCulture, out parsed) ? parsed : this.EmptyValue());
			}
			base.OnTextChanged(e);
		}

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			string separator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
			e.Handled = !char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar) && e.KeyChar != '-' && separator.IndexOf(e.KeyChar) < 0;
			base.OnKeyPress(e);
		}

		protected override void OnLeave(EventArgs e)
		{
			// The text is shown in the edit format again once the user leaves the box.
			if (this.value != null)
			{
				this.Value = this.value;
			}
			base.OnLeave(e);
		}
	}
}
