/*
 * Stacks two pieces of content in a templated grid with a splitter between them, and lets buttons
 * switch between showing both, only the top or only the bottom. DisplayMode drives RefreshDisplay,
 * which sets button visibility and splitter enablement and passes the mode to the nested
 * GridSplitManager, which resizes the named template rows. All layout data lives in one
 * SplitContentState that the manager and the DisplayState property share, so a bound state can be
 * swapped in. The constructor creates the manager first, OnApplyTemplate hands it the grid, and
 * rows change only once that grid has nonzero height.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media.Effects;

namespace SelvaRa.Library.Wpf.Controls
{
    /// <summary>
    /// Buttons, splitter and grid are found through the template, and the three rows by
    /// RowDefinition.Name inside the grid; a part that is missing is skipped.
    /// </summary>
    [TemplatePart(Name = PART_ExpandTopButton, Type = typeof(Button))]
    [TemplatePart(Name = PART_CloseTopButton, Type = typeof(Button))]
    [TemplatePart(Name = PART_ExpandBottomButton, Type = typeof(Button))]
    [TemplatePart(Name = PART_CloseBottomButton, Type = typeof(Button))]
    [TemplatePart(Name = PART_Splitter, Type = typeof(GridSplitter))]
    [TemplatePart(Name = PART_SplitterContentRow, Type = typeof(RowDefinition))]
    [TemplatePart(Name = PART_BottomContentRow, Type = typeof(RowDefinition))]
    [TemplatePart(Name = PART_TopContentRow, Type = typeof(RowDefinition))]
    [TemplatePart(Name = PART_Grid, Type = typeof(Grid))]
    [TemplatePart(Name = PART_TopContentPresenter, Type = typeof(ContentPresenter))]
    [TemplatePart(Name = PART_BottomContentPresenter, Type = typeof(ContentPresenter))]
    [ContentProperty(nameof(TopContent))]
    public class VerticalSplitContent : Control
    {
        /// <summary>
        /// Names the template must use; the three row names are matched against RowDefinition.Name,
        /// not found with FindName.
        /// </summary>
        public const string PART_Grid = "PART_Grid";
        public const string PART_TopContentRow = "PART_TopContentRow";
        public const string PART_BottomContentRow = "PART_BottomContentRow";
        public const string PART_SplitterContentRow = "PART_SplitterContentRow";
        public const string PART_Splitter = "PART_Splitter";
        public const string PART_CloseTopButton = "PART_CloseTopButton";
        public const string PART_ExpandTopButton = "PART_ExpandTopButton";
        public const string PART_CloseBottomButton = "PART_CloseBottomButton";
        public const string PART_ExpandBottomButton = "PART_ExpandBottomButton";
        public const string PART_TopContentPresenter = "PART_TopContentPresenter";
        public const string PART_BottomContentPresenter = "PART_BottomContentPresenter";

        /// <summary>
        /// Every change runs RefreshDisplay; this class changes it only through SetCurrentValue, so
        /// a binding on it survives.
        /// </summary>
        public static readonly DependencyProperty DisplayModeProperty = 
            DependencyProperty.Register(nameof(DisplayMode), typeof(SplitDisplayMode), typeof(VerticalSplitContent), 
                new PropertyMetadata(SplitDisplayMode.Split, HandleDisplayModeChanged));

        /// <summary>
        /// Metadata default is null, but the constructor sets it at once to the manager's own state
        /// object, so it stays non-null unless a caller assigns null.
        /// </summary>
        public static readonly DependencyProperty DisplayStateProperty = 
            DependencyProperty.Register(nameof(DisplayState), typeof(SplitContentState), typeof(VerticalSplitContent), 
                new PropertyMetadata(null, HandleDisplayStateChanged));

        /// <summary>
        /// Both content properties share one handler that keeps them as logical children and passes
        /// on this control's DataContext.
        /// </summary>
        public static readonly DependencyProperty TopContentProperty = 
            DependencyProperty.Register(nameof(TopContent), typeof(object), typeof(VerticalSplitContent), 
                new PropertyMetadata(null, HandleContentChanged));

        public static readonly DependencyProperty BottomContentProperty = 
            DependencyProperty.Register(nameof(BottomContent), typeof(object), typeof(VerticalSplitContent), 
                new PropertyMetadata(null, HandleContentChanged));

        /// <summary>
        /// No change callback, and this class never reads these tooltip values itself.
        /// </summary>
        public static readonly DependencyProperty ExpandTopToolTipProperty = 
            DependencyProperty.Register(nameof(ExpandTopToolTip), typeof(string), typeof(VerticalSplitContent), 
                new PropertyMetadata(null));

        public static readonly DependencyProperty CloseTopToolTipProperty = 
            DependencyProperty.Register(nameof(CloseTopToolTip), typeof(string), typeof(VerticalSplitContent), 
                new PropertyMetadata(null));

        public static readonly DependencyProperty ExpandBottomToolTipProperty = 
            DependencyProperty.Register(nameof(ExpandBottomToolTip), typeof(string), typeof(VerticalSplitContent), 
                new PropertyMetadata(null));

        public static readonly DependencyProperty CloseBottomToolTipProperty = 
            DependencyProperty.Register(nameof(CloseBottomToolTip), typeof(string), typeof(VerticalSplitContent), 
                new PropertyMetadata(null));

        /// <summary>
        /// Owns row layout and the current SplitContentState; created in the constructor and never
        /// replaced.
        /// </summary>
        private GridSplitManager _splitManager;
        /// <summary>
        /// Parts from the last OnApplyTemplate; each may be null when the template lacks it.
        /// </summary>
        private Grid _grid;
        private GridSplitter _splitter;
        private Button _btnExpandTop;
        private Button _btnCloseTop;
        private Button _btnExpandBottom;
        private Button _btnCloseBottom;

        private static void HandleDisplayModeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            VerticalSplitContent control = (VerticalSplitContent)d;
            // RefreshDisplay needs no DataContext and skips any part that is missing, so it runs
            // for every change. Before the template is applied it only stores the mode, and
            // OnApplyTemplate later refreshes from it.
            control.RefreshDisplay();
        }

        private static void HandleDisplayStateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            VerticalSplitContent control = (VerticalSplitContent)d;
            // A different non-null state is adopted by the manager, which relayouts at once; a
            // null value leaves the manager on its current state and calls UpdateSource on any
            // binding of DisplayState.
            if (e.NewValue is SplitContentState splitState)
            {
                // The constructor's own assignment of the manager's state arrives here with the
                // same object, so this check makes it a no-op.
                if (control._splitManager.SplitState != splitState)
                {
                    control._splitManager.SplitState = splitState;
                    // DisplayMode becomes the mode the state last applied, or the enum's default
                    // when it has none; RefreshDisplay then writes it back as RequestedMode, so
                    // the adopted state resumes its applied mode rather than its own request.
                    control.SetCurrentValue(DisplayModeProperty, splitState.CurrentMode.GetValueOrDefault());
                    // Called explicitly because SetCurrentValue raises no change callback when the
                    // mode is already equal.
                    control.RefreshDisplay();
                }
            }
            else
                control.GetBindingExpression(DisplayStateProperty)?.UpdateSource();
        }

        private static void HandleContentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Removing the old value first keeps each object a logical child only while it is
            // assigned.
            if (e.OldValue != null)
                (d as VerticalSplitContent).RemoveLogicalChild(e.OldValue);

            if(e.NewValue != null)
            {
                (d as VerticalSplitContent).AddLogicalChild(e.NewValue);

                // Only FrameworkElements receive the DataContext, set as a local value;
                // HandleDataContextChanged repeats this whenever the control's DataContext
                // changes.
                if(e.NewValue is FrameworkElement element)
                    element.DataContext = (d as VerticalSplitContent).DataContext;
            }
        }

        static VerticalSplitContent()
        {
            // Points the default style lookup at this type so the theme's style and template
            // apply.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VerticalSplitContent), new FrameworkPropertyMetadata(typeof(VerticalSplitContent)));
        }

        public VerticalSplitContent()
        {
            DataContextChanged += HandleDataContextChanged;

            // The manager must exist before DisplayState is set, because the change handler reads
            // its SplitState.
            _splitManager = new GridSplitManager();
            // Publishing the manager's state object makes DisplayState non-null from the start, so
            // TopRatio and bindings see real values.
            SetCurrentValue(DisplayStateProperty, _splitManager.SplitState);
        }

        /// <summary>
        /// Content got its DataContext as a local value, so it does not follow the control's
        /// changes by inheritance and is updated here by hand.
        /// </summary>
        private void HandleDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (TopContent is FrameworkElement element)
                element.DataContext = e.NewValue;

            if (BottomContent is FrameworkElement element1)
                element1.DataContext = e.NewValue;
        }

        #region public properties

        public SplitDisplayMode DisplayMode
        {
            get => (SplitDisplayMode)GetValue(DisplayModeProperty);
            set => SetValue(DisplayModeProperty, value);
        }

        public SplitContentState DisplayState
        {
            get => (SplitContentState)GetValue(DisplayStateProperty);
            set => SetValue(DisplayStateProperty, value);
        }

        /// <summary>
        /// Plain CLR property: reads 1.0 with no state, drops writes with no state, and otherwise
        /// stores the ratio and relayouts at once.
        /// </summary>
        public double TopRatio
        {
            get => DisplayState?.TopSplitHeightRatio ?? 1.0;
            set
            {
                if(DisplayState != null)
                {
                    DisplayState.TopSplitHeightRatio = value;
                    _splitManager.UpdateDisplay();
                }
            }
        }

        public object TopContent
        {
            get => GetValue(TopContentProperty);
            set => SetValue(TopContentProperty, value);
        }

        public object BottomContent
        {
            get => GetValue(BottomContentProperty);
            set => SetValue(BottomContentProperty, value);
        }

        public string CloseTopToolTip
        {
            get => (string)GetValue(CloseTopToolTipProperty);
            set => SetValue(CloseTopToolTipProperty, value);
        }

        public string ExpandTopToolTip
        {
            get => (string)GetValue(ExpandTopToolTipProperty);
            set => SetValue(ExpandTopToolTipProperty, value);
        }

        public string CloseBottomToolTip
        {
            get => (string)GetValue(CloseBottomToolTipProperty);
            set => SetValue(CloseBottomToolTipProperty, value);
        }

        public string ExpandBottomToolTip
        {
            get => (string)GetValue(ExpandBottomToolTipProperty);
            set => SetValue(ExpandBottomToolTipProperty, value);
        }

        /// <summary>
        /// Forwarded to the manager, which pushes it to the row only in Split mode; RestoreSplit
        /// reapplies the stored value later.
        /// </summary>
        public double TopContentMinHeight
        {
            get => _splitManager.TopMinHeight;
            set => _splitManager.TopMinHeight = value;
        }

        /// <summary>
        /// Same rule as TopContentMinHeight, for the bottom row.
        /// </summary>
        public double BottomContentMinHeight
        {
            get => _splitManager.BottomMinHeight;
            set => _splitManager.BottomMinHeight = value;
        }

        #endregion


        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Detach from the parts of any earlier template so a reapplied template doesn't leave
            // these handlers on old parts.
            if (_splitter != null)
                _splitter.MouseDoubleClick -= HandleSplitterDoubleClicked;

            if (_btnCloseTop != null)
                _btnCloseTop.Click -= HandleDisplayModeButtonClicked;

            if (_btnExpandTop != null)
                _btnExpandTop.Click -= HandleDisplayModeButtonClicked;

            if (_btnCloseBottom != null)
                _btnCloseBottom.Click -= HandleDisplayModeButtonClicked;

            if (_btnExpandBottom != null)
                _btnExpandBottom.Click -= HandleDisplayModeButtonClicked;
                        
            // FindName gives null for parts the template lacks; every later use checks for null.
            _grid = Template.FindName(PART_Grid, this) as Grid;
            _splitter = Template.FindName(PART_Splitter, this) as GridSplitter;            
            _btnCloseTop = Template.FindName(PART_CloseTopButton, this) as Button;
            _btnExpandTop = Template.FindName(PART_ExpandTopButton, this) as Button;
            _btnCloseBottom = Template.FindName(PART_CloseBottomButton, this) as Button;
            _btnExpandBottom = Template.FindName(PART_ExpandBottomButton, this) as Button;

            // Giving the manager the grid makes it find the rows by name and relayout if the grid
            // already has height.
            _splitManager.ContentGrid = _grid;

            if (_splitter != null)
            {
                _splitter.MouseDoubleClick += HandleSplitterDoubleClicked;                
                _splitter.DragCompleted += HandleSplitterDragCompleted;
            }

            if (_btnCloseTop != null)
                _btnCloseTop.Click += HandleDisplayModeButtonClicked;

            if (_btnExpandTop != null)
                _btnExpandTop.Click += HandleDisplayModeButtonClicked;

            if (_btnCloseBottom != null)
                _btnCloseBottom.Click += HandleDisplayModeButtonClicked;

            if (_btnExpandBottom != null)
                _btnExpandBottom.Click += HandleDisplayModeButtonClicked;

            // Brings buttons and rows in line with a DisplayMode that may have been set before the
            // template existed.
            RefreshDisplay();
        }

        private void RefreshDisplay()
        {
            // The manager gets the mode as its request and relayouts; the buttons below get
            // visibility per mode.
            var mode = DisplayMode;
            _splitManager.DisplayMode = mode;            

            // Dragging only fits a layout with both rows shown, so the splitter is enabled only in
            // Split.
            if (_splitter != null)
                _splitter.IsEnabled = mode == SplitDisplayMode.Split;

            switch (mode)
            {
                // Split shows both expand buttons, Top shows only close-top, Bottom shows only
                // close-bottom; any other value leaves visibility as it was.
                case SplitDisplayMode.Split:
                    if (_btnExpandTop != null)
                        _btnExpandTop.Visibility = Visibility.Visible;

                    if (_btnCloseTop != null)
                        _btnCloseTop.Visibility = Visibility.Collapsed;

                    if (_btnExpandBottom != null)
                        _btnExpandBottom.Visibility = Visibility.Visible;

                    if (_btnCloseBottom != null)
                        _btnCloseBottom.Visibility = Visibility.Collapsed;

                    break;
                case SplitDisplayMode.Top:
                    if (_btnExpandTop != null)
                        _btnExpandTop.Visibility = Visibility.Collapsed;

                    if (_btnCloseTop != null)
                        _btnCloseTop.Visibility = Visibility.Visible;

                    if (_btnExpandBottom != null)
                        _btnExpandBottom.Visibility = Visibility.Collapsed;

                    if (_btnCloseBottom != null)
                        _btnCloseBottom.Visibility = Visibility.Collapsed;

                    break;
                case SplitDisplayMode.Bottom:
                    if (_btnExpandTop != null)
                        _btnExpandTop.Visibility = Visibility.Collapsed;

                    if (_btnCloseTop != null)
                        _btnCloseTop.Visibility = Visibility.Collapsed;

                    if (_btnExpandBottom != null)
                        _btnExpandBottom.Visibility = Visibility.Collapsed;

                    if (_btnCloseBottom != null)
                        _btnCloseBottom.Visibility = Visibility.Visible;

                    break;
            }

            _splitManager.UpdateDisplay();
        }

        /// <summary>
        /// Chooses the next mode from the mode actually applied, not from the DisplayMode property:
        /// in Split, expand-top gives Top and expand-bottom gives Bottom; any other case, such as
        /// close-top while in Top, returns to Split.
        /// </summary>
        private void HandleDisplayModeButtonClicked(object sender, RoutedEventArgs e)
        {
            SplitDisplayMode mode = SplitDisplayMode.Split;

            if (_splitManager.DisplayMode == SplitDisplayMode.Split)
            {
                if (sender == _btnExpandTop)
                    mode = SplitDisplayMode.Top;
                else if (sender == _btnExpandBottom)
                    mode = SplitDisplayMode.Bottom;
            }

            // SetCurrentValue keeps any binding on DisplayMode; the change callback then runs
            // RefreshDisplay.
            SetCurrentValue(DisplayModeProperty, mode);
        }

        private void HandleSplitterDoubleClicked(object sender, MouseButtonEventArgs e)
        {
            // Double-click evens the two rows; marking it handled stops the event travelling
            // further.
            _splitManager.CenterSplitter();
            e.Handled = true;
        }

        private void HandleSplitterDragCompleted(object sender, DragCompletedEventArgs e)
        {            
            // Turns the row heights the drag left behind into a stored ratio so later relayouts
            // keep the dragged position.
            _splitManager.UpdateSplitterState();
        }

        /// <summary>
        /// Sizes the content grid's three named rows from one SplitContentState, apart from the
        /// control's button and property logic.
        /// </summary>
        private class GridSplitManager
        {
            /// <summary>
            /// A zero-pixel height hides a row; one star lets a row take whatever space remains.
            /// </summary>
            private static readonly GridLength ZeroLength = new GridLength(0, GridUnitType.Pixel);
            private static readonly GridLength StarLength = new GridLength(1.0, GridUnitType.Star);

            /// <summary>
            /// Min heights are kept here as well as on the rows, because collapsing a row sets its
            /// MinHeight to 0 and RestoreSplit must put them back.
            /// </summary>
            private double _topMinHeight;
            private double _bottomMinHeight;
            private Grid _grid;
            /// <summary>
            /// Rows are null until a grid is assigned, or when the grid has no row of that name.
            /// </summary>
            private RowDefinition _topRow;
            private RowDefinition _splitterRow;
            private RowDefinition _bottomRow;
            private SplitContentState _splitState;

            public GridSplitManager()
            {
                _splitState = new SplitContentState();
            }

            /// <summary>
            /// Replacing the state relayouts from its RequestedMode straight away.
            /// </summary>
            public SplitContentState SplitState
            {
                get => _splitState;
                set
                {
                    _splitState = value;
                    UpdateDisplay();
                }
            }

            public Grid ContentGrid
            {
                get => _grid;
                set
                {
                    // Assigning the same grid again does nothing; a new grid moves the SizeChanged
                    // handler and has its rows looked up afresh.
                    if(_grid != value)
                    {
                        if(_grid != null)
                        {
                            _grid.SizeChanged -= Grid_SizeChanged;
                            _topRow = null;
                            _splitterRow = null;
                            _bottomRow = null;
                        }

                        if(value != null)
                        {
                            _grid = value;
                            _grid.SizeChanged += Grid_SizeChanged;
                            // Rows are matched by RowDefinition.Name, so the template must name
                            // them with the PART_ constants.
                            _topRow = _grid.RowDefinitions.FirstOrDefault(p => p.Name == PART_TopContentRow);
                            _splitterRow = _grid.RowDefinitions.FirstOrDefault(p => p.Name == PART_SplitterContentRow);
                            _bottomRow = _grid.RowDefinitions.FirstOrDefault(p => p.Name == PART_BottomContentRow);

                            UpdateDisplay();
                        }
                    }
                }
            }

            public double TopMinHeight
            {
                get => _topMinHeight;
                set
                {
                    _topMinHeight = value;
                    // Pushed to the row only in Split mode, because in Top or Bottom mode the
                    // collapsed row must keep MinHeight 0.
                    if (_topRow != null && _splitState.CurrentMode == SplitDisplayMode.Split)
                        _topRow.MinHeight = value;
                }
            }

            public double BottomMinHeight
            {
                get => _bottomMinHeight;
                set
                {
                    _bottomMinHeight = value;
                    if (_bottomRow != null && _splitState.CurrentMode == SplitDisplayMode.Split)
                        _bottomRow.MinHeight = value;
                }
            }

            public SplitDisplayMode DisplayMode 
            { 
                // Reads the mode last applied, or the enum default if none; it lags the request
                // until UpdateDisplay runs on a laid-out grid.
                get => _splitState.CurrentMode.GetValueOrDefault();
                set
                {
                    // Writing records the request and tries to apply it at once.
                    _splitState.RequestedMode = value;
                    UpdateDisplay();
                }
            }
                     

            /// <summary>
            /// Applies RequestedMode and records it as CurrentMode, but only once the grid has
            /// height; until then Grid_SizeChanged retries.
            /// </summary>
            public void UpdateDisplay()
            {
                // With zero height ContentSpace would be 0, so nothing is changed and CurrentMode
                // keeps its old value.
                if (_grid == null || _grid.ActualHeight == 0)
                    return;

                // First pass for a state: keep the template's splitter height for later restores,
                // and read a ratio of 0 as 1:1.
                if(_splitState.SplitterSplitHeight == null)
                {
                    _splitState.SplitterSplitHeight = _splitterRow?.Height ?? GridLength.Auto;

                    if (_splitState.TopSplitHeightRatio == 0)
                        _splitState.TopSplitHeightRatio = 1.0;
                }

                SplitDisplayMode mode = _splitState.RequestedMode;
                if (mode == SplitDisplayMode.Split)
                    RestoreSplit();
                else
                    ExpandContent(mode);

                // Set after the layout so ExpandContent still sees the previous mode when deciding
                // whether to save the splitter height.
                _splitState.CurrentMode = mode;
            }

            /// <summary>
            /// Returns to two visible rows: restores min heights and the splitter height, then
            /// sizes the rows from TopSplitHeightRatio.
            /// </summary>
            private void RestoreSplit()
            {
                if (_bottomRow != null)
                    _bottomRow.MinHeight = _bottomMinHeight;

                if (_topRow != null)
                    _topRow.MinHeight = _topMinHeight;

                // Relies on UpdateDisplay's first pass having filled SplitterSplitHeight.
                if (_splitterRow != null)
                    _splitterRow.Height = _splitState.SplitterSplitHeight.Value;

                // Ratio 1 uses the content height as weights: a 400 px grid with a 5 px splitter
                // gives ContentSpace 395, so top gets 395* and bottom 396*, nearly an even split.
                if(_splitState.TopSplitHeightRatio == 1)
                {
                    if (_topRow != null)
                        _topRow.Height = new GridLength(_splitState.TopSplitHeightRatio * ContentSpace, GridUnitType.Star);

                    if (_bottomRow != null)
                        _bottomRow.Height = new GridLength(ContentSpace + (1 / _splitState.TopSplitHeightRatio), GridUnitType.Star);
                }
                else
                {
                    // Any other ratio is a star weight against the bottom's 1*: ratio 3 gives 3*
                    // and 1*, so top takes three quarters.
                    if (_topRow != null)
                        _topRow.Height = new GridLength(_splitState.TopSplitHeightRatio, GridUnitType.Star);

                    if (_bottomRow != null)
                        _bottomRow.Height = StarLength;
                }             
            }

            private void ExpandContent(SplitDisplayMode mode)
            {
                // Saves the splitter height only when leaving Split; between Top and Bottom the
                // row is already 0 and saving it would lose the real height.
                if (_splitState.CurrentMode == SplitDisplayMode.Split)
                    _splitState.SplitterSplitHeight = _splitterRow?.Height ?? GridLength.Auto;

                GridLength hideLen = ZeroLength;
                GridLength showLen = StarLength;

                // The splitter row collapses in both expanded modes.
                if (_splitterRow != null)
                    _splitterRow.Height = hideLen;

                // Row sizes change only when both rows exist; otherwise only the splitter is
                // hidden.
                if (_bottomRow != null && _topRow != null)
                {
                    if (mode == SplitDisplayMode.Top)
                    {
                        // MinHeight drops to 0 first, since a bottom minimum would otherwise keep
                        // the zero-height row visible.
                        _bottomRow.MinHeight = 0;
                        _bottomRow.Height = hideLen;

                        _topRow.Height = showLen;
                        _topRow.MaxHeight = double.PositiveInfinity;
                    }
                    else if (mode == SplitDisplayMode.Bottom)
                    {
                        // Same for the top row; the bottom row's MinHeight is left as it is.
                        _topRow.MinHeight = 0;
                        _topRow.Height = hideLen;
                        _bottomRow.Height = showLen;
                    }
                }
            }

            private void Grid_SizeChanged(object sender, SizeChangedEventArgs e)
            {
                // Runs the layout UpdateDisplay deferred once the grid first gets height; later
                // resizes are left to the star sizes.
                if(e.PreviousSize.Height == 0)
                    UpdateDisplay();
            }

            /// <summary>
            /// Height the two content rows share: grid height minus the splitter row, or 0 with no
            /// grid.
            /// </summary>
            private double ContentSpace => (_grid?.ActualHeight ?? 0) - (_splitterRow?.ActualHeight ?? 0);

            /// <summary>
            /// Resets to 1:1 and reapplies split sizes directly without changing mode; does nothing
            /// until a top row is found.
            /// </summary>
            public void CenterSplitter()
            {
                if(_topRow != null)
                {
                    _splitState.TopSplitHeightRatio = 1.0;
                    RestoreSplit();
                }
            }

            public void UpdateSplitterState()
            {
                // Only a split layout has a splitter position to record, so outside Split the
                // ratio is left untouched.
                if(_splitState.CurrentMode == SplitDisplayMode.Split)
                    _splitState.TopSplitHeightRatio = CalculateTopHeightRatio();
            }

            /// <summary>
            /// Turns the rows' star heights into a top:bottom ratio: top 300 and bottom 100 give
            /// 0.75 of the total, then 0.75 / 0.25 = 3, which RestoreSplit turns back into 3* and
            /// 1*.
            /// </summary>
            private double CalculateTopHeightRatio()
            {
                if (_topRow != null && _bottomRow != null)
                {                    
                    double topPercent = _topRow.Height.Value;
                    double bottomPercent = _bottomRow.Height.Value;
                    double topPerc = topPercent / (bottomPercent + topPercent);

                    // Return A:B ratio where B is set to one and A is what the percent
                    // of the top panel is to the bottom panel.
                    return topPerc / (1.0 - topPerc);
                }

                // Default to a 1:1 ratio.
                return 1.0;
            }
        }
    }
}
