/*
 * Negates a bound bool. When another IValueConverter is passed as the parameter, the negated
 * result is fed into that converter.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace CalneRex.Converters
{
    public class BoolInverterConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Without a chained converter, any non-bool input gives UnsetValue, so the binding
            // uses its fallback.
            if (!(parameter is IValueConverter converter))
            {
                if(value is bool b)
                {
                    return !b;
                }

                return DependencyProperty.UnsetValue;
            }

            if(value is bool b2)
            {
                return converter.Convert(!b2, targetType, null, culture);
            }

            // With a chained converter, null is passed on as a plain object and any other non-bool
            // is passed on as null, so a null check in the next converter comes out reversed.
            if (value == null)
            {
                return converter.Convert(new object(), targetType, null, culture);
            }

            return converter.Convert(null, targetType, null, culture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }

        #endregion
    }
}
