using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace SelvaRa.Library.Wpf.Controls;

/// <summary>
/// Represents a numeric input control with up/down buttons that selects a value from a bounded range of values.
/// </summary>
[TemplatePart(Name = PART_UpButton, Type = typeof(ButtonBase))]
[TemplatePart(Name = PART_DownButton, Type = typeof(ButtonBase))]
[TemplatePart(Name = PART_TextBox, Type = typeof(TextBox))]
public class NumericUpDown : Control
{
    /// <summary>
    /// These names must match the x:Name of the parts in the control template.
    /// </summary>
    public const string PART_UpButton = "PART_UpButton";
    public const string PART_DownButton = "PART_DownButton";
    public const string PART_TextBox = "PART_TextBox";

    /// <summary>Identifies the <see cref="ValueChanged"/> routed event.</summary>
    public static readonly RoutedEvent ValueChangedEvent;

    /// <summary>Identifies the <see cref="Value"/> dependency property.</summary>
    public static readonly DependencyProperty ValueProperty;
    /// <summary>
    /// When false, a null Value is shown as 0 and emptied text is reverted on commit. Value can
    /// still be set to null directly.
    /// </summary>
    public bool AllowNull
    {
        set => SetValue(AllowNullProperty, value);
        get => (bool)GetValue(AllowNullProperty);
    }

    /// <summary>Identifies the <see cref="MaxValue"/> dependency property.</summary>
    public static readonly DependencyProperty MaxValueProperty;

    /// <summary>Identifies the <see cref="MinValue"/> dependency property.</summary>
    public static readonly DependencyProperty MinValueProperty;

    /// <summary>Identifies the <see cref="Decimals"/> dependency property.</summary>
    public static readonly DependencyProperty DecimalsProperty;

    /// <summary>Identifies the <see cref="Increment"/> dependency property.</summary>
    public static readonly DependencyProperty IncrementProperty;

    /// <summary>Identifies the <see cref="ShowButtons"/> dependency property.</summary>
    public static readonly DependencyProperty ShowButtonsProperty;

    /// <summary>Identifies the <see cref="IsReadOnly"/> dependency property.</summary>
    public static readonly DependencyProperty IsReadOnlyProperty;

    /// <summary>Identifies the <see cref="Label"/> dependency property.</summary>
    public static readonly DependencyProperty LabelProperty;

    /// <summary>Identifies the <see cref="NumberFormat"/> dependency property.</summary>
    public static readonly DependencyProperty NumberFormatProperty;

    public static readonly DependencyProperty AllowNullProperty;
    public static readonly DependencyProperty UpButtonStyleProperty;
    public static readonly DependencyProperty DownButtonStyleProperty;

    /// <summary>Implements the RepeatButton for stepping up the value.</summary>
    private ButtonBase _upButton;

    /// <summary>Implements the RepeatButton for stepping down the value.</summary>
    private ButtonBase _downButton;

    /// <summary>Direct reference to the TextBox part.</summary>
    private TextBox _tbxValue;

    /// <summary>Indicates if the text in the textbox is in the process of being updated.</summary>
    private bool _updatingValueFromText = false;

    /// <summary>Indicates if the value is in the process of being updated.</summary>
    private bool _updatingTextFromValue = false;

    /// <summary>
    /// Registers the routed event and dependency properties of the <see cref="NumericUpDown"/>.
    /// </summary>
    static NumericUpDown()
    {
        // Bubbles, so ancestors can listen. The plain RoutedEventArgs carry no old or new value,
        // so handlers read Value.
        ValueChangedEvent = EventManager.RegisterRoutedEvent("ValueChanged", RoutingStrategy.Bubble,
            typeof(RoutedEventHandler), typeof(NumericUpDown));
        // The default is 0, not null. Values arriving through a binding or a direct SetValue skip
        // the Value setter, so they are not clamped or rounded. Only the setter, stepping and
        // committed text go through GetBoundedValue.
        ValueProperty = DependencyProperty.Register("Value", typeof(double?), typeof(NumericUpDown),
            new FrameworkPropertyMetadata(0d, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnValuePropertyChanged));
        MaxValueProperty = DependencyProperty.Register("MaxValue", typeof(double), typeof(NumericUpDown),
            new PropertyMetadata(double.MaxValue, OnMinMaxPropertyChanged));
        MinValueProperty = DependencyProperty.Register("MinValue", typeof(double), typeof(NumericUpDown),
            new PropertyMetadata(double.MinValue, OnMinMaxPropertyChanged));
        DecimalsProperty = DependencyProperty.Register("Decimals", typeof(int), typeof(NumericUpDown),
            new PropertyMetadata(0, HandleTextFormattingChange));
        IncrementProperty = DependencyProperty.Register("Increment", typeof(double), typeof(NumericUpDown),
            new PropertyMetadata(1d));
        ShowButtonsProperty = DependencyProperty.Register("ShowButtons", typeof(bool), typeof(NumericUpDown),
            new PropertyMetadata(true, OnShowButtonsChanged));
        IsReadOnlyProperty = DependencyProperty.Register("IsReadOnly", typeof(bool), typeof(NumericUpDown),
            new PropertyMetadata(false, OnIsReadOnlyPropertyChanged));
        LabelProperty = DependencyProperty.Register("Label", typeof(string), typeof(NumericUpDown),
            new PropertyMetadata((PropertyChangedCallback)null));
        NumberFormatProperty = DependencyProperty.Register("NumberFormat", typeof(string), typeof(NumericUpDown),
            new PropertyMetadata(null, HandleTextFormattingChange));
        AllowNullProperty = DependencyProperty.Register("AllowNull", typeof(bool), typeof(NumericUpDown),
            new PropertyMetadata(false, HandleTextFormattingChange));
        UpButtonStyleProperty = DependencyProperty.Register("UpButtonStyle", typeof(Style), typeof(NumericUpDown),
            new PropertyMetadata(null, HandleButtonStyleChange));
        DownButtonStyleProperty = DependencyProperty.Register("DownButtonStyle", typeof(Style), typeof(NumericUpDown),
            new PropertyMetadata(null, HandleButtonStyleChange));
        DefaultStyleKeyProperty.OverrideMetadata(typeof(NumericUpDown),
            new FrameworkPropertyMetadata(typeof(NumericUpDown)));
    }

    #region DependencyProperty handling

    /// <summary>
    /// Handles a change to the <see cref="ShowButtons"/> property on the given instance.
    /// </summary>
    /// <param name="d">The instance that changed.</param>
    /// <param name="e">The event arguments.</param>
    private static void OnShowButtonsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        ((NumericUpDown)d).UpdateButtonVisibility();
    }

    /// <summary>
    /// Handles changes to the <see cref="IsReadOnlyProperty"/> property on the given instance.
    /// </summary>
    /// <param name="d">The instance that changed.</param>
    /// <param name="e">The event arguments.</param>
    private static void OnIsReadOnlyPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        ((NumericUpDown)d).UpdateReadOnly();
    }

    /// <summary>
    /// Handles change that affect <see cref="_tbxValue"/>.
    /// </summary>
    /// <param name="d">The updating data context.</param>
    /// <param name="e">The arguments that describes the property that changed.</param>
    private static void HandleTextFormattingChange(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        ((NumericUpDown)d).UpdateText();
    }

    /// <summary>
    /// Handles changes in the minimum and maximum values.
    /// </summary>
    /// <param name="d">The updating data context.</param>
    /// <param name="e">The arguments that describes the property that changed.</param>
    private static void OnMinMaxPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        NumericUpDown o =
            d
                as
                NumericUpDown;

        if (e.Property == MinValueProperty)
        {
            // Keeps MinValue <= MaxValue by dragging the other limit along. Setting MinValue 10
            // while MaxValue is 5 makes MaxValue 10. The nested callback then finds no conflict
            // and stops. SetCurrentValue leaves any binding on the other limit in place. The
            // current Value is not re-clamped here.
            if (o.MaxValue < (double)e.NewValue)
                o.SetCurrentValue(MaxValueProperty, (double)e.NewValue);
        }
        else
        {
            if (e.Property == MaxValueProperty)
                if (o.MinValue > (double)e.NewValue)
                    o.SetCurrentValue(MinValueProperty, (double)e.NewValue);
        }
    }

    /// <summary>Applies the current <see cref="UpButtonStyle"/> and
    /// <see cref="DownButtonStyle"/> to the repeat buttons.</summary>
    private static void HandleButtonStyleChange(DependencyObject d,
        DependencyPropertyChangedEventArgs e)
    {
        ((NumericUpDown)d).ApplyButtonStyle();
    }

    /// <summary>
    /// Handles changes to the <see cref="Value"/> property.
    /// </summary>
    /// <param name="d">The instance that changed.</param>
    /// <param name="e">The event arguments.</param>
    private static void OnValuePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        (d as NumericUpDown)._updatingTextFromValue = true;
        NumericUpDown s = d as NumericUpDown;
        s.UpdateText();
        s._updatingTextFromValue = false;
        // Raised only after the text has been reformatted, so ValueChanged handlers read text that
        // matches the new Value. WPF calls this only when the value really changed, so re-setting
        // an equal value raises nothing.
        s.RaiseValueChangedEvent();
    }

    private static object OnCoerceValue(DependencyObject d, object value)
    {
        NumericUpDown n = d as NumericUpDown;

        double v = n.GetBoundedValue((double)value);
        if (n.Value == v)
        {
            return DependencyProperty.UnsetValue;
        }

        return v;
    }

    #endregion // DependencyProperty handling

    #region Constructor

    /// <summary>
    /// Initializes a new instance of the <see cref="NumericUpDown"/>.
    /// </summary>
    public NumericUpDown()
    {
        // handledEventsToo is true so that keys the inner TextBox has already marked handled, such
        // as the arrow keys, still reach HandleKeyDown.
        AddHandler(KeyDownEvent, new RoutedEventHandler(HandleKeyDown), true);
    }

    #endregion // Constructor

    private string Decimal
    {
        get
        { return CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator; }
    }

    /// <summary>Occurs when the <see cref="Value"/> changes.</summary>
    public event RoutedEventHandler ValueChanged
    {
        add { AddHandler(ValueChangedEvent, value); }
        remove { RemoveHandler(ValueChangedEvent, value); }
    }

    /// <summary>
    /// Gets or sets the current value for the <see cref="NumericUpDown"/>.
    /// </summary>
    public double? Value
    {
        get
        {
            return (double?)GetValue(ValueProperty);
        }

        set
        {
            // Null is stored as is. Only a number is clamped and rounded.
            if (value.HasValue)
            {
                value = GetBoundedValue(value.Value);
            }
            SetValue(ValueProperty, value);
        }
    }

    /// <summary>
    /// Gets or sets the amount that each step changes the value.
    /// </summary>
    public double Increment
    {
        get { return (double)GetValue(IncrementProperty); }
        set { SetValue(IncrementProperty, value); }
    }

    /// <summary>
    /// Gets or sets the maximum value for the coerced value.
    /// </summary>
    public double MaxValue
    {
        get { return (double)GetValue(MaxValueProperty); }
        set { SetValue(MaxValueProperty, value); }
    }

    /// <summary>
    /// Gets or sets the minimum value for the coerced value.
    /// </summary>
    public double MinValue
    {
        get { return (double)GetValue(MinValueProperty); }
        set { SetValue(MinValueProperty, value); }
    }

    /// <summary>
    /// Gets or sets the number of decimals to be shown.
    /// </summary>
    public int Decimals
    {
        get { return (int)GetValue(DecimalsProperty); }
        set { SetValue(DecimalsProperty, value); }
    }

    /// <summary>
    /// Gets or sets the number format to use when formatting the value for display.
    /// </summary>
    public string NumberFormat
    {
        get { return (string)GetValue(NumberFormatProperty); }
        set { SetValue(NumberFormatProperty, value); }
    }

    /// <summary>
    /// Gets or sets whether the up/down buttons should be visible, or collapsed.
    /// </summary>
    public bool ShowButtons
    {
        get { return (bool)GetValue(ShowButtonsProperty); }
        set { SetValue(ShowButtonsProperty, value); }
    }

    public bool IsReadOnly
    {
        get { return (bool)GetValue(IsReadOnlyProperty); }
        set { SetValue(IsReadOnlyProperty, value); }
    }

    /// <summary>
    /// Gets or sets the label text of the <see cref="NumericUpDown"/>.
    /// </summary>
    public string Label
    {
        get { return (string)GetValue(LabelProperty); }
        set { SetValue(LabelProperty, value); }
    }

    /// <summary>
    /// Gets or sets the style to be applied to the up button
    /// of the numeric up down control.
    /// </summary>
    public Style UpButtonStyle
    {
        set { SetValue(UpButtonStyleProperty, value); }
        get { return (Style)GetValue(UpButtonStyleProperty); }
    }

    /// <summary>
    /// Gets or sets the style to be applied to the down button
    /// of the numeric up down control.
    /// </summary>
    public Style DownButtonStyle
    {
        set { SetValue(DownButtonStyleProperty, value); }
        get { return (Style)GetValue(DownButtonStyleProperty); }
    }

    #region OnApplyTemplate

    /// <summary>
    /// Build the control template.
    /// </summary>
    public override void OnApplyTemplate()
    {
        base.OnApplyTemplate();

        // Detach the event handler from the template button parts.
        if (_upButton != null)
        {
            _upButton.Click -= RepeatButtonUp_Click;
        }

        if (_downButton != null)
        {
            _downButton.Click -= RepeatButtonDown_Click;
        }

        if (_tbxValue != null)
        {
            _tbxValue.LostFocus -= HandleTextBoxLostFocus;
        }

        // Every part is optional. A missing part leaves its field null, and every use checks for
        // null.
        _upButton = GetTemplateChild(PART_UpButton) as ButtonBase;
        _downButton = GetTemplateChild(PART_DownButton) as ButtonBase;
        _tbxValue = GetTemplateChild(PART_TextBox) as TextBox;

        if (_upButton != null)
        {
            _upButton.Click += RepeatButtonUp_Click;
            _upButton.Style = UpButtonStyle;
        }

        if (_downButton != null)
        {
            _downButton.Click += RepeatButtonDown_Click;
            _downButton.Style = DownButtonStyle;
        }

        if (_tbxValue != null)
        {
            _tbxValue.LostFocus += HandleTextBoxLostFocus;
        }

        // Property changes made before the template was applied found no parts. These calls bring
        // the new parts up to date.
        UpdateReadOnly();
        UpdateButtonVisibility();
        UpdateText();
    }

    #endregion // OnApplyTemplate

    #region Event triggers

    #region Received events

    /// <summary>
    /// Repeat button clicked.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void RepeatButtonUp_Click(object sender, RoutedEventArgs e)
    {
        Up();
    }

    /// <summary>
    /// Repeat button clicked.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void RepeatButtonDown_Click(object sender, RoutedEventArgs e)
    {
        Down();
    }

    /// <summary>
    /// Lost focus on <see cref="_tbxValue"/>.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void HandleTextBoxLostFocus(object sender, RoutedEventArgs e)
    {
        UpdateValueFromText();
    }

    #endregion // Received events

    /// <summary>
    /// Raise the <see cref="ValueChanged"/> event.
    /// </summary>
    private void RaiseValueChangedEvent()
    {
        RoutedEventArgs args
            = new RoutedEventArgs(ValueChangedEvent, this);
        RaiseEvent(args);
    }

    #endregion // Event triggers

    /// <summary>
    /// Inserts text in the current control at the current caret position.
    /// </summary>
    /// <param name="text">The text to insert.</param>
    private void InsertText(string text)
    {
        RemoveSelection();
        // Setting Text resets the caret, so its position is saved first and restored after the
        // inserted text.
        int cp = _tbxValue.CaretIndex;
        _tbxValue.Text = _tbxValue.Text.Insert(cp, text);
        _tbxValue.CaretIndex = cp + text.Length;
    }

    /// <summary>
    /// Removes the text marked by the selection
    /// </summary>
    private void RemoveSelection()
    {
        int count = SelectionLength;
        if (count > 0)
        {
            // The start is read before Text is replaced, because replacing Text resets the
            // selection.
            int start = _tbxValue.SelectionStart;
            _tbxValue.Text = _tbxValue.Text.Remove(_tbxValue.SelectionStart, count);
            _tbxValue.CaretIndex = start;
        }
    }

    /// <summary>
    /// Gets the given value coerced to be within the allowed range
    /// and rounded to the number of decimals.
    /// </summary>
    /// <param name="value">The given value.</param>
    private double GetBoundedValue(double value)
    {
        if (value > MaxValue)
        {
            value = MaxValue;
        }
        else if (value < MinValue)
        {
            value = MinValue;
        }
        // The clamp runs before rounding to Decimals. Math.Round throws for Decimals outside
        // 0..15. It rounds midpoints to even, so 2.5 with Decimals 0 gives 2. NaN fails both
        // comparisons above and comes back as NaN.
        value = System.Math.Round(value, Decimals);
        return value;
    }

    /// <summary>
    /// Updates the text in the core TextBox from the current value.
    /// </summary>
    private void UpdateText()
    {
        // Skipped while Value is being set from the text, so the text box is not rewritten
        // mid-parse. UpdateValueFromText reformats once after clearing the flag.
        if (_tbxValue != null && !_updatingValueFromText)
        {
            // Count the distance to the end of the string.
            int cb = _tbxValue.Text.Length - _tbxValue.CaretIndex;
            // The caret is kept at the same distance from the end of the text. With Decimals 2,
            // "12" with the caret at 1 (one from the end) becomes "12.00" with the caret at 4.
            double? f = Value;
            // With AllowNull false, a null Value is displayed as 0 while Value itself stays null.
            if ((f == null) && (!AllowNull))
            {
                f = 0;
            }
            // NumberFormat replaces the "F" + Decimals display only. Value is still rounded to
            // Decimals, so the text may show more or fewer decimals than Value holds.
            if (NumberFormat != null)
            {
                // A '{' at the start and '}' at the end indicates a full format string has been given.
                if (NumberFormat.StartsWith("{") && NumberFormat.EndsWith("}"))
                    _tbxValue.SetCurrentValue(TextBox.TextProperty, string.Format(NumberFormat, f));
                else
                    _tbxValue.SetCurrentValue(TextBox.TextProperty, f == null ? (string)null : f.Value.ToString(NumberFormat));
            }
            else
            {
                // Decimals 2 formats 3.5 as "3.50", using the current culture that double.TryParse
                // also reads.
                _tbxValue.SetCurrentValue(TextBox.TextProperty, f == null ? (string)null : f.Value.ToString("F" + Decimals.ToString()));
            }
            // Reconstruct the caret position so that it is
            // the same distance to the end of the string.
            _tbxValue.CaretIndex = System.Math.Max(0, System.Math.Min(_tbxValue.Text.Length - cb, _tbxValue.Text.Length));
        }
    }

    /// <summary>
    /// Update read-only state of any contained controls.
    /// </summary>
    private void UpdateReadOnly()
    {
        bool canEdit = !IsReadOnly;

        if (_upButton != null)
        {
            // SetCurrentValue changes the effective value without discarding bindings or template
            // values set on the buttons.
            _upButton.SetCurrentValue(IsEnabledProperty, canEdit);
        }
        if (_downButton != null)
        {
            _downButton.SetCurrentValue(IsEnabledProperty, canEdit);
        }
        if (_tbxValue != null)
        {
            _tbxValue.IsReadOnly = IsReadOnly;
        }
    }

    /// <summary>
    /// Set visibility of the up/down buttons.
    /// </summary>
    private void UpdateButtonVisibility()
    {
        if (_upButton != null)
        {
            _upButton.SetCurrentValue(VisibilityProperty, ShowButtons ? Visibility.Visible : Visibility.Collapsed);
        }
        if (_downButton != null)
        {
            _downButton.SetCurrentValue(VisibilityProperty, ShowButtons ? Visibility.Visible : Visibility.Collapsed);
        }
    }

    /// <summary>
    /// Checks for limits, and if not at limit, sets the current value up one increment.
    /// </summary>
    private void Up()
    {
        // A null Value steps from 0, so the first Up on an empty control gives Increment. At
        // MaxValue the value stays put. An Increment below half of the last shown decimal is
        // rounded away: Increment 0.4 with Decimals 0 leaves 0 at 0.
        SetCurrentValue(ValueProperty, GetBoundedValue(Value.GetValueOrDefault() + Increment));
    }

    /// <summary>
    /// Checks for limits, and if not at limit, sets the current value down one increment.
    /// </summary>
    private void Down()
    {
        // Mirrors Up: a null Value steps from 0 and the result is clamped at MinValue.
        SetCurrentValue(ValueProperty, GetBoundedValue(Value.GetValueOrDefault() - Increment));
    }

    /// <summary>
    /// Handles the KeyDown event for the object.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The event args.</param>
    private void HandleKeyDown(object sender, RoutedEventArgs e)
    {
        // KeyDownEvent always carries KeyEventArgs, so this cast holds for the handler registered
        // in the constructor.
        switch ((e as KeyEventArgs).Key)
        {
            case Key.Tab:
            case Key.Return:
                // Clearing focus raises LostFocus on the text box, which commits the typed text
                // through UpdateValueFromText.
                FocusManager.SetFocusedElement(FocusManager.GetFocusScope(this), null);
                Keyboard.ClearFocus();
                break;
            case Key.Up:
                Up();
                // Marking the key handled stops it bubbling on to ancestors that would also react
                // to arrow keys.
                e.Handled = true;
                break;
            case Key.Down:
                Down();
                e.Handled = true;
                break;
        }
    }

    /// <summary>
    /// Replaces the text inside the core TextBox as each key is typed.
    /// </summary>
    protected override void OnPreviewTextInput(TextCompositionEventArgs e)
    {
        if (_tbxValue == null)
        {
            return;
        }
        double doubleUnused;

        int cp = _tbxValue.CaretIndex; // Current caret position.
        string s = _tbxValue.Text;  // Current text in the core TextBox.

        // Handle any key that adds a carriage return.
        if (e.Text == "\r")
        {
            // Commits the text without moving focus. Return handled in HandleKeyDown clears focus
            // instead.
            UpdateValueFromText();
            return;
        }

        // Remove any text that is selected.
        int selectionLength = SelectionLength;
        // SelectionLength makes overwrite mode replace at least one character even with nothing
        // selected.
        if (selectionLength > 0)
        {
            cp = _tbxValue.SelectionStart;
            s = s.Remove(_tbxValue.SelectionStart, selectionLength);
        }

        // Ensure that only a single '-' sign is entered.
        if (e.Text != "-" || !s.Contains("-"))
        {
            // Ensure that only a single decimal point is entered.
            if (e.Text != Decimal || !s.Contains(Decimal))
            {
                // Insert the incoming text into the current text.
                s = s.Insert(cp, e.Text);

                // Put the text back into the core TextBox.
                if (!_updatingTextFromValue)
                {
                    // Ensure that the resulting text is a valid double, or it
                    // is either a single '.' or a single '-' sign.
                    if (double
                        .TryParse(s, out doubleUnused)
                        || (e.Text == Decimal)
                        || (e.Text == "-"))
                    {
                        // The candidate string s is used only to validate. The character itself is
                        // inserted into the live text box at the caret. A lone "-" or decimal
                        // separator is let through, even though it does not parse yet, so that
                        // "-5" or ".5" can be typed one key at a time.
                        InsertText(e.Text);
                    }
                }
            }
        }
        // Always handled, so the TextBox never inserts text on its own. A rejected character
        // simply does not appear.
        e.Handled = true;
    }

    /// <summary>
    /// Checks if the user is overwriting the text.
    /// </summary>
    private bool IsOverwriting
    {
        get { return Keyboard.GetKeyStates(Key.Insert) == KeyStates.Toggled; }
    }

    /// <summary>
    /// How much to remove from text.
    /// </summary>
    private int SelectionLength
    {
        get
        {
            // Capped at the characters after SelectionStart. With Insert toggled on "123", the
            // caret at 1 gives 1, and at the end gives 0.
            return
                System.Math.Min(
                    IsOverwriting ? System.Math.Max(1, _tbxValue.SelectionLength)
                        : _tbxValue.SelectionLength,
                    _tbxValue.Text.Length - _tbxValue.SelectionStart);
        }
    }

    /// <summary>
    /// Re-evaluate the <see cref="Value"/> from the current text field.
    /// </summary>
    private void UpdateValueFromText()
    {
        if (_tbxValue != null && !_updatingTextFromValue)
        {
            // Blocks UpdateText while SetCurrentValue triggers OnValuePropertyChanged.
            _updatingValueFromText = true;
            // Empty text becomes null only when AllowNull is set. Otherwise it fails to parse, and
            // the UpdateText below restores the current value as text.
            if (string.IsNullOrEmpty(_tbxValue.Text) && (AllowNull))
            {
                SetCurrentValue(ValueProperty, null);
            }
            else
            {
                double value;
                // Unparseable text leaves Value unchanged and is overwritten by the UpdateText
                // below.
                if (double.TryParse(_tbxValue.Text, out value))
                {
                    value = GetBoundedValue(value);

                    SetCurrentValue(ValueProperty, value);
                }
            }
            _updatingValueFromText = false;
        }

        // Runs even when nothing parsed, so the text always ends up as the formatted Value. For
        // example, "3.14159" with Decimals 2 ends as "3.14".
        UpdateText();
    }

    /// <summary>
    /// Applies the current <see cref="UpButtonStyle"/> and
    /// <see cref="DownButtonStyle"/> to the repeat buttons.
    /// </summary>
    private void ApplyButtonStyle()
    {
        if (_upButton != null)
        {
            _upButton.Style = UpButtonStyle;
        }
        if (_downButton != null)
        {
            _downButton.Style = DownButtonStyle;
        }
    }
}
