/*
 * Shows a print preview window for the paginator taken from its data context, one or two pages at
 * a time. Page and view-mode changes go through the PageIndex and View setters into UpdateView.
 * UpdateView fetches pages, fills the two page slots and sets the container's stretch; the data
 * context's DocumentUpdatedEvent also calls it. While open, the window stands in as the
 * application's MainWindow and restores the previous one on closing.
 */
using SelvaRa.Library.Wpf.Printing;
using System;
using System.ComponentModel;
using System.Linq;
using System.Printing;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;

namespace SelvaRa.Library.Wpf.Printing
{
    /// <summary>
    /// Interaction logic for PrintPreview.xaml
    /// </summary>
    public partial class PrintPreview : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// Zero-based index of the page in the left or only slot; CurrentPage is its one-based
        /// form.
        /// </summary>
        private int _pageIndex;
        private ViewMode _mode = ViewMode.Full;
        private DocumentPaginator? _document;

        #region Commands

        private RelayCommand? _prevPageCommand;
        private RelayCommand? _nextPageCommand;
        private RelayCommand<ViewMode>? _selectViewModeCommand;

        #endregion

        /// <summary>
        /// Starts with an empty handler so OnPropertyChanged can raise the event without a null
        /// check.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged = (a, b) => { };

        public ViewMode View
        {
            get { return _mode; }
            set
            {
                if (_mode != value)
                {
                    _mode = value;
                    OnPropertyChanged(nameof(View));
                    UpdateView();
                }
            }
        }

        /// <summary>
        /// One-based and capped at TotalPages, so an empty document reports page 0 rather than 1.
        /// </summary>
        public int CurrentPage
        {
            get { return Math.Min(TotalPages, PageIndex + 1); }
            set
            {
                // The change notice is raised even when clamping leaves PageIndex unchanged. On
                // the last page of a 5-page document, a binding that sends 9 therefore reads back
                // 5.
                PageIndex = value - 1;
                OnPropertyChanged(nameof(CurrentPage));
            }
        }

        public int TotalPages
        {
            get
            {
                if (_document == null
                    || !_document.IsPageCountValid)
                {
                    return 0;
                }

                return _document.PageCount;
            }
        }

        private Window? _oldMainWindow;

        private int PageIndex
        {
            get { return _pageIndex; }
            set
            {
                // Clamps to 0..TotalPages-1. With 5 pages, 7 becomes 4 and -2 becomes 0; with 0
                // pages, every value becomes -1.
                value = Math.Min(TotalPages - 1, Math.Max(0, value));

                if (_pageIndex != value)
                {
                    _pageIndex = value;
                    OnPropertyChanged(nameof(CurrentPage));
                    UpdateView();
                }
            }
        }

        public RelayCommand PrevPageCommand
        {
            get
            {
                if (_prevPageCommand == null)
                {
                    // Created once on first read. CanExecute matches the clamp, so the command
                    // disables on the first page.
                    _prevPageCommand = new RelayCommand(
                        p => { --PageIndex; },
                        p => { return PageIndex > 0; }
                    );
                }
                return _prevPageCommand;
            }
        }

        public RelayCommand NextPageCommand
        {
            get
            {
                if (_nextPageCommand == null)
                {
                    _nextPageCommand = new RelayCommand(
                        p => { ++PageIndex; },
                        p => { return PageIndex < TotalPages - 1; }
                    );
                }
                return _nextPageCommand;
            }
        }

        public RelayCommand<ViewMode> SelectViewModeCommand
        {
            get
            {
                if (_selectViewModeCommand == null)
                {
                    _selectViewModeCommand = new RelayCommand<ViewMode>(
                        mode => { View = mode; }
                    );
                }
                return _selectViewModeCommand;
            }
        }

        public PrintPreview(IPrintPreviewDataContext dataContext)
        {
            _document = dataContext.Document;
            InitializeComponent();
            this.DataContext = dataContext;

            dataContext.DocumentUpdatedEvent += UpdateView;

            // The inner margins of 5 add up to a 10-unit gap between the two slots, matching the
            // 10-unit outer margins.
            _pageCurrent.Margin = new System.Windows.Thickness(10, 10, 5, 10);
            _pageNext.Margin = new System.Windows.Thickness(5, 10, 10, 10);
        }

        private DocumentPage? TryGetPage(int pageIndex)
        {
            DocumentPage? page = null;

            if (_document != null
                && pageIndex >= 0
                && pageIndex < TotalPages)
            {
                page = _document.GetPage(pageIndex);
            }

            return page;
        }

        private void UpdateView()
        {
            var currentPage = TryGetPage(PageIndex);
            var nextPage = TryGetPage(PageIndex + 1);

            // Both slots are emptied before either is filled, so no page visual is given to one
            // slot while the other still holds it.
            _pageCurrent.PageContent = null;
            _pageNext.PageContent = null;

            _pageCurrent.PageContent = currentPage?.Visual;
            _pageNext.PageContent = nextPage?.Visual;

            if (currentPage != null)
            {
                _pageCurrent.Width = currentPage.Size.Width;
                _pageCurrent.Height = currentPage.Size.Height;
            }
            if (nextPage != null)
            {
                _pageNext.Width = nextPage.Size.Width;
                _pageNext.Height = nextPage.Size.Height;
            }

            // The second slot stays collapsed in every mode except TwoPage, so it takes no space.
            _pageNext.Visibility = Visibility.Collapsed;

            switch (_mode)
            {
                case ViewMode.Actual:
                    _pageContainer.Stretch = Stretch.None;
                    break;
                case ViewMode.Full:
                    _pageContainer.Stretch = Stretch.Uniform;
                    break;
                case ViewMode.Width:
                    _pageContainer.Stretch = Stretch.UniformToFill;
                    break;
                case ViewMode.TwoPage:
                    _pageContainer.Stretch = Stretch.Uniform;

                    // Past the last page, the second slot is sized like the current page and
                    // hidden rather than collapsed, so the layout keeps its two-page width.
                    if (_pageNext.PageContent == null)
                    {
                        if (currentPage != null)
                        {
                            _pageNext.Width = currentPage.Size.Width;
                            _pageNext.Height = currentPage.Size.Height;
                        }
                        _pageNext.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        _pageNext.Visibility = Visibility.Visible;
                    }

                    break;
            }

            _pageCurrent.BringIntoView();
            _pageViewport.ScrollToTop();
            _pageViewport.ScrollToLeftEnd();

            // Re-applies the clamp against a page count that may have changed when this runs for
            // DocumentUpdatedEvent. For example, index 4 in a document now 3 pages long becomes 2,
            // and that change calls UpdateView once more.
            PageIndex = _pageIndex;
            OnPropertyChanged(nameof(TotalPages));
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The previous main window is remembered so OnClosing can restore it; the view is then
            // built for the first time.
            _oldMainWindow = Application.Current.MainWindow;
            Application.Current.MainWindow = Window.GetWindow(this); UpdateView();
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            Application.Current.MainWindow = _oldMainWindow;
            base.OnClosing(e);
        }

        protected virtual void OnPropertyChanged(string? propertyName)
        {
            var e = new PropertyChangedEventArgs(propertyName);
            PropertyChanged(this, e);
        }

        private void TextBox_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Return or Tab ends editing of the page-number box by moving focus to the total-pages
            // text.
            if (e.Key == Key.Return || e.Key == Key.Tab)
            {
                Keyboard.ClearFocus();
                _tblkTotalPages.Focus();
            }
        }
    }
}
