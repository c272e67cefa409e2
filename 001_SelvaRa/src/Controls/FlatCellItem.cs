/*
 * Picks which of two data templates a cell shows. The text template is used when the row or the
 * cell itself is read-only, and the entry template otherwise. The result is exposed through the
 * read-only ActiveContent property. The choice is recomputed whenever either template, either
 * read-only flag or the DataContext changes.
 */
using System.Windows;
using System.Windows.Controls;

namespace SelvaRa.Controls
{
    public class FlatCellItem: Control
    {
        public static readonly DependencyProperty EntryContentProperty = DependencyProperty.Register(
            nameof(EntryContent), typeof(DataTemplate), typeof(FlatCellItem),
            new PropertyMetadata(default, HandleContentChanged));

        public static readonly DependencyProperty TextContentProperty = DependencyProperty.Register(
            nameof(TextContent), typeof(DataTemplate), typeof(FlatCellItem),
            new PropertyMetadata(default, HandleContentChanged));

        /// <summary>
        /// Outside code can only read ActiveContent; only this class and its subclasses can set it,
        /// through this private key.
        /// </summary>
        private static readonly DependencyPropertyKey ActiveContentPropertyKey = DependencyProperty.RegisterReadOnly(
            nameof(ActiveContent), typeof(DataTemplate), typeof(FlatCellItem),
            new PropertyMetadata());

        public static readonly DependencyProperty ActiveContentProperty = ActiveContentPropertyKey.DependencyProperty;

        public static readonly DependencyProperty IsRowReadOnlyProperty = DependencyProperty.Register(
            nameof(IsRowReadOnly), typeof(bool), typeof(FlatCellItem),
            new PropertyMetadata(false, HandleContentChanged));

        public static readonly DependencyProperty IsCellReadOnlyProperty = DependencyProperty.Register(
            nameof(IsCellReadOnly), typeof(bool), typeof(FlatCellItem),
            new PropertyMetadata(false, HandleContentChanged));

        public DataTemplate EntryContent
        {
            get => (DataTemplate)GetValue(EntryContentProperty);
            set => SetValue(EntryContentProperty, value);
        }

        public DataTemplate TextContent
        {
            get => (DataTemplate)GetValue(TextContentProperty);
            set => SetValue(TextContentProperty, value);
        }

        public DataTemplate ActiveContent
        {
            get => (DataTemplate)GetValue(ActiveContentProperty);
            protected set => SetValue(ActiveContentPropertyKey, value);
        }

        public bool IsRowReadOnly
        {
            get => (bool)GetValue(IsRowReadOnlyProperty);
            set => SetValue(IsRowReadOnlyProperty, value);
        }

        public bool IsCellReadOnly
        {
            get => (bool)GetValue(IsCellReadOnlyProperty);
            set => SetValue(IsCellReadOnlyProperty, value);
        }

        /// <summary>
        /// Shared callback for all four inputs; each change recomputes ActiveContent from the
        /// current values.
        /// </summary>
        private static void HandleContentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as FlatCellItem).UpdateActiveContent();
        }

        public FlatCellItem()
        {
            // Recomputes ActiveContent each time the cell gets a new DataContext.
            DataContextChanged += FlatCellItem_DataContextChanged;
        }

        private void FlatCellItem_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            UpdateActiveContent();
        }

        private void UpdateActiveContent()
        {
            // For example, IsRowReadOnly false and IsCellReadOnly true gives TextContent, and both
            // false gives EntryContent. If the chosen template is null, ActiveContent becomes
            // null.
            ActiveContent = IsRowReadOnly || IsCellReadOnly ? TextContent : EntryContent;
        }
    }
}
