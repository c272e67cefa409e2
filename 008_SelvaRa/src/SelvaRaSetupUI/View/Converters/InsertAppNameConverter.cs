/*
 * Formats a bound string as a composite format pattern, putting the application name into
 * placeholder {0}. Non-string values give null, and converting back is not supported.
 */
using System;
using System.Globalization;
using System.Windows.Data;
namespace SelvaRaSetupUI.View.Converters
{
    public class InsertAppNameConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is string pattern)
            {
                // A pattern with no placeholder comes back unchanged; braces that are not valid
                // format items make string.Format throw.
                return string.Format(pattern, InstallConstants.ApplicationName);
            }
            return null;
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
