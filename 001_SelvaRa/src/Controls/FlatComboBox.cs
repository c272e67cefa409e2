/*
 * Extends ComboBox with three brush properties for a template or style to bind to: the drop-down
 * background, the selected item's background and the selected item's text. Their defaults are
 * white, light blue and white.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace SelvaRa.Controls
{
    public class FlatComboBox : ComboBox
    {
        public static readonly DependencyProperty PopupBackgroundProperty = DependencyProperty.Register(
            nameof(PopupBackground), typeof(Brush), typeof(FlatComboBox),
            new PropertyMetadata(Brushes.White)
        );

        public static readonly DependencyProperty ItemSelectionBackgroundColorProperty = DependencyProperty.Register(
            nameof(ItemSelectionBackgroundColor), typeof(Brush), typeof(FlatComboBox),
            new PropertyMetadata(Brushes.LightBlue)
        );

        public static readonly DependencyProperty ItemSelectionTextColorProperty = DependencyProperty.Register(
            nameof(ItemSelectionTextColor), typeof(Brush), typeof(FlatComboBox),
            new PropertyMetadata(Brushes.White)
        );

        /// <summary>
        /// The wrapper is typed object, but the property is registered as Brush, so SetValue
        /// rejects any value that is neither a Brush nor null.
        /// </summary>
        public object ItemSelectionTextColor
        {
            get => GetValue(ItemSelectionTextColorProperty);
            set => SetValue(ItemSelectionTextColorProperty, value);
        }

        public Brush ItemSelectionBackgroundColor
        {
            get => (Brush)GetValue(ItemSelectionBackgroundColorProperty);
            set => SetValue(ItemSelectionBackgroundColorProperty, value);
        }

        public Brush PopupBackground
        {
            get => (Brush)GetValue(PopupBackgroundProperty);
            set => SetValue(PopupBackgroundProperty, value);
        }
    }
}
