/*
 * A sorted data grid that scrolls back to the top whenever ItemsSource is replaced, using the
 * ScrollViewer found in its template under the declared part name. It also adds a CanContentScroll
 * property that is true by default.
 */
using System.Windows;
using System.Windows.Controls;
using SelvaRa.Library.Wpf.Controls;

namespace SelvaRa.Controls
{
    [TemplatePart(Name = PART_ScrollViewer, Type = typeof(ScrollViewer))]
    public class FlatDataGrid : SortedDataGrid
    {
        public static readonly DependencyProperty CanContentScrollProperty = DependencyProperty.Register(
            nameof(CanContentScroll), typeof(bool), typeof(FlatDataGrid),
            new PropertyMetadata(true)
        );

        public const string PART_ScrollViewer = "PART_ScrollViewer";

        private ScrollViewer _scrollViewer;
        
        public bool CanContentScroll
        {
            get => (bool)GetValue(CanContentScrollProperty);
            set => SetValue(CanContentScrollProperty, value);
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // The as cast leaves _scrollViewer null when the template has no part of that name or
            // the part is not a ScrollViewer.
            _scrollViewer = Template.FindName(PART_ScrollViewer, this) as ScrollViewer;
        }

        protected override void OnItemsSourceChanged(System.Collections.IEnumerable oldValue, System.Collections.IEnumerable newValue)
        {
            base.OnItemsSourceChanged(oldValue, newValue);

            // Before the template is applied, or when the part is absent, _scrollViewer is null
            // and scrolling is skipped.
            _scrollViewer?.ScrollToTop();
        }
    }
}
