using System.Windows;
using System.Windows.Controls;

namespace SelvaRa.Controls
{
    /// <summary>
    /// Hands a PasswordBox's SecurePassword to a bound SecureString property, since PasswordBox
    /// itself offers nothing to bind.
    /// </summary>
    public static class PasswordHelper
    {
        // Any bound value, null included, differs from this default, so the box is always hooked.
        private static readonly object Unset = new object();

        public static readonly DependencyProperty SecurePasswordProperty = DependencyProperty.RegisterAttached(
            "SecurePassword", typeof(object), typeof(PasswordHelper),
            new FrameworkPropertyMetadata(Unset, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, HandleSecurePasswordChanged));

        public static object GetSecurePassword(DependencyObject d) => d.GetValue(SecurePasswordProperty);

        public static void SetSecurePassword(DependencyObject d, object value) => d.SetValue(SecurePasswordProperty, value);

        private static void HandleSecurePasswordChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is PasswordBox box)
            {
                box.PasswordChanged -= HandlePasswordChanged;
                box.PasswordChanged += HandlePasswordChanged;
            }
        }

        private static void HandlePasswordChanged(object sender, RoutedEventArgs e)
        {
            var box = (PasswordBox)sender;
            SetSecurePassword(box, box.SecurePassword);
        }
    }
}
