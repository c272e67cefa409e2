using SelvaRa.ViewModels.Controls;
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace SelvaRa.Controls
{
    /// <summary>
    /// Gives a row's cell text for a column: the row comes first, then the column's index, since the
    /// row's cells run by index from column 0.
    /// </summary>
    public class RowCellConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture) =>
            values[0] is DGRowContext row && values[1] is int columnIndex ? row.Cells.ElementAtOrDefault(columnIndex)?.Value?.ToString() : null;

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
