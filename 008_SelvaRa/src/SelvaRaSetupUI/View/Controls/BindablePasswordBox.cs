/*
 * Wraps a templated PasswordBox so its SecurePassword can take part in two-way binding, and can
 * fill an empty, unfocused box with DummyPasswordLength placeholder characters. Changes flow both
 * ways: typing raises PasswordChanged, which writes SecurePassword, and an outside write to
 * SecurePassword triggers a callback that rewrites the box. The _updatingPasswordBox flag marks
 * the control's own writes so neither direction echoes back. UpdateDummyState runs after outside
 * writes and on focus changes to swap between the placeholder and the real password.
 */
using SelvaRa.Library.Security;
using System.Security;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace SelvaRaSetupUI.View.Controls
{
    [TemplatePart(Name = PART_PasswordBox, Type = typeof(PasswordBox))]
    public class BindablePasswordBox : Control
    {
        public const string PART_PasswordBox = "PART_PasswordBox";

        /// <summary>
        /// Two-way by default, so typed passwords reach the bound source without extra binding
        /// settings.
        /// </summary>
        public static readonly DependencyProperty SecurePasswordProperty = DependencyProperty.Register(
            nameof(SecurePassword),
            typeof(SecureString),
            typeof(BindablePasswordBox),
            new FrameworkPropertyMetadata(
                defaultValue: null,
                flags: FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                propertyChangedCallback: HandleSecurePasswordChanged));

        public static readonly DependencyProperty DummyPasswordLengthProperty = DependencyProperty.Register(
            nameof(DummyPasswordLength),
            typeof(int),
            typeof(BindablePasswordBox),
            new PropertyMetadata(14));

        public static readonly DependencyProperty ShowDummyPasswordProperty = DependencyProperty.Register(
            nameof(ShowDummyPassword),
            typeof(bool),
            typeof(BindablePasswordBox),
            new PropertyMetadata(
                defaultValue: default(bool),
                propertyChangedCallback: HandleShowDummyChanged));

        public static readonly DependencyProperty DummyForegroundProperty = DependencyProperty.Register(
            nameof(DummyForeground),
            typeof(Brush),
            typeof(BindablePasswordBox),
            new PropertyMetadata(Brushes.LightGray));

        /// <summary>
        /// Registered read-only: only this control can set IsDummyVisible, through the key, while
        /// bindings can still read it.
        /// </summary>
        private static readonly DependencyPropertyKey IsDummyVisiblePropertyKey = DependencyProperty.RegisterReadOnly(
            nameof(IsDummyVisible),
            typeof(bool),
            typeof(BindablePasswordBox),
            new PropertyMetadata(default(bool)));

        public static readonly DependencyProperty IsDummyVisibleProperty = IsDummyVisiblePropertyKey.DependencyProperty;

        private PasswordBox _passwordBox;
        /// <summary>
        /// True while the control itself writes the box or SecurePassword, and the handlers skip
        /// their work during that time to avoid a write loop.
        /// </summary>
        private bool _updatingPasswordBox;

        private static void HandleShowDummyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as BindablePasswordBox).UpdateDummyState();
        }

        private static void HandleSecurePasswordChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is BindablePasswordBox passwordBox)
            {
                // A change raised by HandlePasswordChanged already matches the box, so rewriting
                // it here would clear and reset what the user just typed.
                if (!passwordBox._updatingPasswordBox)
                {
                    passwordBox.ApplyRealPasswordToPasswordBox(e.NewValue as SecureString);
                    passwordBox.UpdateDummyState();
                }
            }
        }

        public SecureString SecurePassword
        {
            get => (SecureString)GetValue(SecurePasswordProperty);
            set => SetValue(SecurePasswordProperty, value);
        }

        public int DummyPasswordLength
        {
            get => (int)GetValue(DummyPasswordLengthProperty);
            set => SetValue(DummyPasswordLengthProperty, value);
        }

        public bool ShowDummyPassword
        {
            get => (bool)GetValue(ShowDummyPasswordProperty);
            set => SetValue(ShowDummyPasswordProperty, value);
        }

        public bool IsDummyVisible
        {
            get => (bool)GetValue(IsDummyVisibleProperty);
            protected set => SetValue(IsDummyVisiblePropertyKey, value);
        }

        public Brush DummyForeground
        {
            get => (Brush)GetValue(DummyForegroundProperty);
            set => SetValue(DummyForegroundProperty, value);
        }

        /// <summary>
        /// Unhooks the old template part before taking the new one, so a reapplied template leaves
        /// no stale handlers. It then syncs the box with the current value and placeholder state.
        /// </summary>
        public override void OnApplyTemplate()
        {
            if(_passwordBox != null)
            {
                _passwordBox.PasswordChanged -= HandlePasswordChanged;
                _passwordBox.GotFocus -= HandlePasswordGotFocus;
                _passwordBox.LostFocus -= HandlePasswordLostFocus;
            }

            _passwordBox = GetTemplateChild(PART_PasswordBox) as PasswordBox;

            if(_passwordBox != null)
            {
                _passwordBox.PasswordChanged += HandlePasswordChanged;
                _passwordBox.GotFocus += HandlePasswordGotFocus;
                _passwordBox.LostFocus += HandlePasswordLostFocus;
            }

            ApplyRealPasswordToPasswordBox(SecurePassword);
            UpdateDummyState();

            base.OnApplyTemplate();
        }

        private void HandlePasswordLostFocus(object sender, RoutedEventArgs e)
        {
            UpdateDummyState();
        }

        private void HandlePasswordGotFocus(object sender, RoutedEventArgs e)
        {
            UpdateDummyState();           
        }

        private void HandlePasswordChanged(object sender, RoutedEventArgs e)
        {
            // Skipped while the control writes the box, so placeholder characters and reapplied
            // values never reach SecurePassword.
            if (!_updatingPasswordBox)
            {
                _updatingPasswordBox = true;
                SetValue(SecurePasswordProperty, _passwordBox.SecurePassword);
                _updatingPasswordBox = false;
            }
        }

        private void UpdateDummyState()
        {
            // With the placeholder shown, the real password comes back when placeholders are
            // turned off, a real password exists, or the box has keyboard focus. A missing box
            // counts as focused.
            if (IsDummyVisible)
            {
                if (!ShowDummyPassword || (SecurePassword?.Length > 0) || (_passwordBox?.IsKeyboardFocused ?? true))
                {
                    ApplyRealPasswordToPasswordBox(SecurePassword);
                }
            }
            else
            {
                // Example: with ShowDummyPassword true and a null or empty SecurePassword, losing
                // focus fills the box with 14 PasswordChar characters (the default length) and
                // sets IsDummyVisible to true. The next keyboard focus restores the empty real
                // password.
                if (ShowDummyPassword)
                {
                    if (!(SecurePassword?.Length > 0))
                    {
                        ApplyDummyPasswordToPasswordBox();
                    }
                }
            }
        }

        private void ApplyDummyPasswordToPasswordBox()
        {
            // Also false when no box exists, so the placeholder is only written into an existing,
            // unfocused box.
            if (_passwordBox?.IsFocused == false)
            {
                _updatingPasswordBox = true;

                _passwordBox.Clear();
                _passwordBox.Password = new string(_passwordBox.PasswordChar, DummyPasswordLength);

                IsDummyVisible = true;

                _updatingPasswordBox = false;
            }
        }

        private void ApplyRealPasswordToPasswordBox(SecureString password)
        {
            // Without a template part this does nothing and leaves IsDummyVisible unchanged.
            if (_passwordBox != null)
            {
                _updatingPasswordBox = true;

                _passwordBox?.Clear();
                _passwordBox.SecurePassword.Clear();

                // The SecureString's characters are read through PinnedString, which is disposed
                // as soon as they are assigned.
                using (var pinnedSecuredString = new PinnedString(password))
                {
                    _passwordBox.Password = pinnedSecuredString.Value;
                }

                // Marks the box as holding the real password, so the next UpdateDummyState takes
                // the other branch.
                IsDummyVisible = false;

                _updatingPasswordBox = false;
            }
        }
    }
}
