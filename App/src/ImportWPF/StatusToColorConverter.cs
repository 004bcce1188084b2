/*
 * Binding converter that turns an ImportFile.ImportStatus into a SolidColorBrush for display, in
 * one direction only.
 */
using Import;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace ImportWPF
{
    public sealed class StatusToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be a boxed ImportStatus; any other value fails this cast.
            ImportFile.ImportStatus importStatus = (ImportFile.ImportStatus)value;
            // Transparent also covers any status not listed below.
            Color colour = Colors.Transparent;
            if (importStatus == ImportFile.ImportStatus.Idle)
            {
                colour = Colors.Transparent;
            }
            else if (importStatus == ImportFile.ImportStatus.Processing)
            {
                colour = Colors.Gray;
            }
            else if (importStatus == ImportFile.ImportStatus.Loading)
            {
                colour = Colors.Black;
            }
            else if (importStatus == ImportFile.ImportStatus.NoParts)
            {
                colour = Colors.Red;
            }
            else if (importStatus == ImportFile.ImportStatus.UnusedGeometry)
            {
                colour = Colors.Orange;
            }
            else if (importStatus == ImportFile.ImportStatus.Ready)
            {
                colour = Colors.Green;
            }
            // A new brush is created on every call.
            return new SolidColorBrush(colour);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Turning a colour back into a status is not supported, so bindings must be one-way.
            throw new NotSupportedException();
        }

    }
}
