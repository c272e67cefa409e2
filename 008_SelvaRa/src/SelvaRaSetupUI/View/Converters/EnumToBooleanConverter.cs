/*
 * Returns true when the bound value matches the converter parameter, comparing string forms when
 * the parameter is a string; converting back is not supported.
 */
using System;
using System.Globalization;
using System.Windows.Data;
namespace SelvaRaSetupUI.View.Converters
{
    public class EnumToBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string param = parameter as string;
            if (param is null)
            {
                return Equals(value, parameter);
            }

            // For example, an enum value Red with parameter "Red" gives true, and a null value
            // gives false.
            return value?.ToString() == param;
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
