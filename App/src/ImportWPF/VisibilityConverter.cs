/*
 * Inverted boolean-to-visibility converter: true collapses the element and false shows it.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace ImportWPF
{
    public sealed class VisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter,
                              System.Globalization.CultureInfo culture)
        {
            // The value must be a boxed bool; null or any other type fails the cast.
            if ((bool)value)
            {
                return Visibility.Collapsed;
            }

            return Visibility.Visible;
        }

        /// <summary>
        /// Only Collapsed maps back to false; Visible and Hidden both give true.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter,
                                  System.Globalization.CultureInfo culture)
        {
            Visibility visibility = (Visibility)value;
            bool bVisible = true;
            if (visibility == Visibility.Collapsed)
            {
                bVisible = false;
            }
            return bVisible;
        }
    }
}
