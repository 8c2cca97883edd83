/*
 * Gives Visible for any non-null value and Collapsed for null. Converting back leaves the source
 * unchanged.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace CalneRex.Converters
{
    internal class NullToVisabilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value != null ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
