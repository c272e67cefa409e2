using System;
using System.Globalization;
using System.Windows.Data;

namespace SelvaRa.Controls
{
    /// <summary>
    /// True becomes false and back; the views use it for read-only flags that disable controls.
    /// </summary>
    public class InverseBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => !(value is bool b && b);

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => !(value is bool b && b);
    }
}
