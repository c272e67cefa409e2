/*
 * Holds one data grid cell's value, text alignment and boldness, all fixed at construction;
 * alignment defaults to centred and boldness to off.
 */
using SelvaRa.Library;
using System.Windows;

namespace SelvaRa.ViewModels.Controls
{
    public class DGCellContext : Notifier
    {
        public DGCellContext(object value, HorizontalAlignment alignment = HorizontalAlignment.Center, bool isBold = false)
        {
            Value = value;
            IsBold = isBold;
            Alignment = alignment;
        }

        public object Value { get; }
        public bool IsBold { get; }
        public HorizontalAlignment Alignment { get; }
    }
}
