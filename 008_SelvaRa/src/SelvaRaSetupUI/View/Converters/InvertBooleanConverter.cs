/*
 * Negates a bound boolean in both directions, so a two-way binding can show the opposite of a
 * flag; any non-boolean value, null included, becomes null.
 */
using System;
using System.Windows.Data;
namespace SelvaRaSetupUI.View.Converters
{
    public class InvertBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is bool val)
            {
                return !val;
            }
            return null;
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is bool val)
            {
                return !val;
            }
            return null;
        }
    }
}
