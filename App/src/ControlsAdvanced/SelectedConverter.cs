/*
 * Maps a BrivovanQualitySetting to its Description string for WPF binding, giving an empty string
 * for null. Converting back returns the first setting in BrivovanLayerMappingsControl._quality
 * whose description matches, so duplicate descriptions resolve by list order, and it returns null
 * when nothing matches.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace ControlsAdvanced
{
    public sealed class SelectedConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
            {
                return "";
            }

            return (value as BrivovanQualitySetting).Description;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string valStr = value as string;

            foreach (BrivovanQualitySetting qs in BrivovanLayerMappingsControl._quality)
            {
                if (qs.Description == valStr)
                {
                    return qs;
                }
            }

            return null;
        }
    }
}
