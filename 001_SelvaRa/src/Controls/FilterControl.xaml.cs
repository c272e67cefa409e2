/*
 * A WPF user control that loads its markup on construction and takes a filter view model through a
 * bindable dependency property, so a parent can supply it from XAML.
 */
using SelvaRa.ViewModels.Data.Filters;
using System.Windows;
using System.Windows.Controls;

namespace SelvaRa.Controls
{
    /// <summary>
    /// Interaction logic for FilterControl.xaml
    /// </summary>
    public partial class FilterControl : UserControl
    {
        public FilterControl()
        {
            InitializeComponent();
        }

        #region dependency properties

        /// <summary>
        /// Registered without metadata, so the value defaults to null and a change runs no
        /// callback.
        /// </summary>
        public static readonly DependencyProperty FilterControlContextProperty =
            DependencyProperty.Register("FilterControlContext", typeof(FilterControlViewModel), typeof(FilterControl));

        public FilterControlViewModel FilterControlContext
        {
            // The wrapper only reads and writes the registered property, so bindings and the
            // getter share one value.
            get => (FilterControlViewModel)GetValue(FilterControlContextProperty);
            set => SetValue(FilterControlContextProperty, value);
        }

        #endregion dependency properties
    }
}
