/*
 * Shows a paged, sortable, filterable list of application error records and lets the user export,
 * print or acknowledge them. The constructor builds the filter options, a PagingViewModel fed by
 * Search and LoadItem, and a SortingViewModel over that pager's items. Filter changes call
 * BindData and sort changes reload the page. Search and the export and print item providers all go
 * through FetchErrors, which builds a query from the current filters and active sort against the
 * active data source. Acknowledging writes through AppErrorDataService and then reloads through
 * BindDataInternal, and a logged-error event on EventBus asks the bind manager to rebind.
 */
using SelvaRa.Library;
using SelvaRa.Library.Data.Queries;
using SelvaRa.Library.Extensions;
using SelvaRa.Library.Logging;
using SelvaRa.Library.Wpf.Controls;
using SelvaRa.Library.Wpf.Paging;
using SelvaRa.Localization;
using SelvaRa.Objects.Application;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Data.Search.Constants;
using SelvaRa.Objects.Events;
using SelvaRa.Objects.Formatting;
using SelvaRa.Objects.Report;
using SelvaRa.Objects.Search;
using SelvaRa.Objects.Search.Filters;
using SelvaRa.ViewModels.Controls;
using SelvaRa.ViewModels.Data;
using SelvaRa.ViewModels.Data.Filters;
using SelvaRa.Services.Database;
using SelvaRa.Services.Export;
using SelvaRa.Services.Export.Providers;
using SelvaRa.Services.Report;
using SelvaRa.Services.Search;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Input;
using AppType = SelvaRa.Objects.Data.Constants.AppType;

namespace SelvaRa.ViewModels.Pages.Management
{
    public class AppErrorListVM : DataTabContext
    {
        /// <summary>
        /// Page size given to PageSource; FetchErrors also reports it as the page size of the empty
        /// result it returns when view permission is missing.
        /// </summary>
        public const int PageSize = 100;

        /// <summary>
        /// Above this total, printing is refused, while export only warns and passes pdfPageLimit
        /// on.
        /// </summary>
        private const int MaxPdfResults = 5000;

        /// <summary>
        /// Set to SelvaRa in the constructor and used for the report JSON and the report name.
        /// </summary>
        private AppType _appType;

        /// <summary>
        /// The base title comes from a static helper because instance members cannot be used in a
        /// constructor initializer.
        /// </summary>
        public AppErrorListVM() : base(GetContentName(AppType.SelvaRa))
        {
            _appType = AppType.SelvaRa;

            #region Filter options

            List<FilterOption> filters = new List<FilterOption>();

            filters.Add(new FilterOption(DsResources.Timestamp, new DateFilterItem(DsResources.Timestamp,
                new SearchFilterProperties(AppErrorPropertyType.Timestamp))));

            filters.Add(new FilterOption(DsResources.ComputerName, new TextFilterItem(DsResources.ComputerName,
                new SearchFilterProperties(AppErrorPropertyType.ComputerName))));

            // The Operator filter is offered only when DataGuard is enabled, but the Operator sort
            // option below is added either way.
            if (Settings.IsDataGuardEnabled)
            {
                filters.Add(new FilterOption(DsResources.OperatorName, new TextFilterItem(DsResources.OperatorName,
                    new SearchFilterProperties(AppErrorPropertyType.Operator))));
            }

            filters.Add(new FilterOption(DsResources.ErrorCode, new IntegerFilterItem(DsResources.ErrorCode,
                new SearchFilterProperties(AppErrorPropertyType.ErrorCode))));

            FilterSelection = new FilterControlViewModel(filters.AsReadOnly());
            // Any filter change rebinds the data, which reloads the pager with the new search
            // filters.
            FilterSelection.FiltersChanged += (s, e) =>
            {
                BindData();
            };

            #endregion

            #region Paging and Sorting

            // Search is passed as the page loader and LoadItem as the per-item loader. Reloaded
            // restores a selection after each load.
            PageSource = new PagingViewModel<AppErrorVM>(PageSize, Search, LoadItem);
            PageSource.Reloaded += HandlePageSourceReloaded;

            // The sorter works over the pager's items. A new sort order reloads the page so that
            // FetchErrors picks up GetActiveSort.
            Sorter = new SortingViewModel(PageSource.Items, false);
            Sorter.SortOrderChanged += (s, e) => PageSource.ReloadItems();

            Sorter.AddSortOption("Date", AppErrorPropertyType.Timestamp);
            Sorter.AddSortOption("ComputerName", AppErrorPropertyType.ComputerName);
            Sorter.AddSortOption("Operator", AppErrorPropertyType.Operator);
            Sorter.AddSortOption("ErrorCode", AppErrorPropertyType.ErrorCode);

            // Newest errors come first until the user picks another sort.
            Sorter.DefaultSort = new SortItem(AppErrorPropertyType.Timestamp, OrderByType.Descending);

            #endregion

            _bindManager.RebindOnSettingChanged = true;
            SupportsArchiveData = true;
            // New errors logged anywhere trigger HandleDsAppErrorLogged, so an open list refreshes
            // itself.
            EventBus.DsAppErrorLogged += HandleDsAppErrorLogged;
        }

        public PagingViewModel<AppErrorVM> PageSource { get; }

        public SortingViewModel Sorter { get; }

        public FilterControlViewModel FilterSelection { get; }

        public AppErrorVM SelectedAppError
        {
            get => GetNotifyProperty<AppErrorVM>();
            set => SetNotifyProperty(value, NotifyType.Internal);
        }

        public List<AppErrorVM> SelectedAppErrors
        {
            // Built on every read from the loaded page only, so selections on other pages never
            // count. The result is a new list each time.
            get => PageSource.Items.Where(p => p.IsSelected).ToList();
        }

        /// <summary>
        /// Every read loads all error records from the active source and checks for one whose AckBy
        /// and AckDate are both null. It uses the raw record fields, not the "---" placeholders
        /// from AppErrorVM.
        /// </summary>
        public bool HasUnacknowledgedErrors
        {
            get
            {
                bool res = false;
                var appErrorService = new AppErrorDataService(DataSourceManager.ActiveDataSource);

                if (appErrorService.FetchAllAppErrors().Where(p => p.AckBy == null && p.AckDate == null).Count() > 0)
                {
                    res = true;
                }

                return res;
            }
        }

        #region Action Buttons

        public ICommand ExportCommand
        {
            get
            {
                // The command is created once and kept in the notify-property store.
                // NotifyType.None stores it without raising a change notification.
                ICommand command = GetNotifyProperty<ICommand>();
                if (command == null)
                {
                    command = new RelayCommand(p => Export(), p => CanExport());
                    SetNotifyProperty(command, NotifyType.None);
                }
                return command;
            }
        }

        public ICommand PrintCommand
        {
            get
            {
                ICommand command = GetNotifyProperty<ICommand>();
                if (command == null)
                {
                    command = new RelayCommand(p => Print(), p => CanPrint());
                    SetNotifyProperty(command, NotifyType.None);
                }
                return command;
            }
        }

        public ICommand AckSelectedCommand
        {
            get
            {
                ICommand command = GetNotifyProperty<ICommand>();
                if (command == null)
                {
                    command = new RelayCommand(p => AckSelected(), p => CanAckSelected());
                    SetNotifyProperty(command, NotifyType.None);
                }
                return command;
            }
        }

        public ICommand AckAllCommand
        {
            get
            {
                ICommand command = GetNotifyProperty<ICommand>();
                if (command == null)
                {
                    command = new RelayCommand(p => AckAll(), p => CanAckAll());
                    SetNotifyProperty(command, NotifyType.None);
                }
                return command;
            }
        }

        /// <summary>
        /// Needs the export permission, plus either a database source or the archive-export
        /// permission, plus at least one enabled data export type.
        /// </summary>
        public bool ShowExportButton
        {
            get => Settings.HasPermission(Permission.ExportSelvaRaErrorHistory) &&
                (DataSourceManager.IsSourceDatabase || Settings.HasPermission(Permission.ExportArchiveData)) &&
                Settings.EnabledExportTypes.HasDataExportType();
        }

        private bool CanExport()
        {
            return PageSource.TotalItemCount > 0 && ShowExportButton;
        }

        private void Export()
        {
            if (!CanExport())
            {
                return;
            }

            // Size handed to PagedItemProvider, which pulls rows through FetchErrors.
            const int maxSize = 10000;
            bool pdfPageLimit = false;

            // Example: with PDF export enabled and 6000 matching rows, the warning is shown and
            // pdfPageLimit becomes true, but the export still goes ahead.
            if (Settings.EnabledExportTypes.HasAnyFlag(ExportFormat.Pdf | ExportFormat.PdfEncrypted) &&
                PageSource.TotalItemCount > MaxPdfResults)
            {
                pdfPageLimit = true;

                string msg = string.Format(DsResources.Error_MaxResultsExceeded, MaxPdfResults);
                msg += Environment.NewLine + Environment.NewLine + DsResources.Error_PdfExportsDisabled;

                DialogEventBus.ShowWarning(this, msg);
            }

            var itemProvider = new PagedItemProvider<AppError>(maxSize, FetchErrors);
            var filters = FilterSelection.GetFilterDescriptions();

            // The callback turns the provided items into a ReportCriteria with Export settings,
            // the same builder that Print uses.
            ExportServiceFacade.ExportAppErrors(
                itemProvider,
                AppType.SelvaRa,
                filters,
                PageSource.TotalItemCount,
                Settings.CurrentUser,
                null,
                pdfPageLimit,
                (items) =>
                {
                    return GenerateReportConfig(items, ReportSettingsType.Export);
                });
        }

        public bool ShowPrintButton
        {
            get => Settings.HasPermission(Permission.PrintSelvaRaErrorHistory) &&
                (DataSourceManager.IsSourceDatabase || Settings.HasPermission(Permission.PrintArchiveData));
        }

        private bool CanPrint()
        {
            return PageSource.TotalItemCount > 0 && ShowPrintButton;
        }

        private void Print()
        {
            if (!CanPrint())
            {
                return;
            }

            try
            {
                // Unlike export, printing stops outright past the limit because the preview is
                // always a PDF.
                if (PageSource.TotalItemCount > MaxPdfResults)
                {
                    DialogEventBus.ShowError(this,
                        string.Format(DsResources.Error_MaxResultsExceeded, MaxPdfResults));
                    return;
                }

                const int maxSize = 10000;

                var itemProvider = new PagedItemProvider<AppError>(maxSize, FetchErrors);

                var config = GenerateReportConfig(itemProvider, ReportSettingsType.Print);
                // The preview PDF gets a random file name in the application temp directory.
                config.PdfPath = Path.Combine(AppConstants.ApplicationTempDir, Path.GetRandomFileName());

                DialogEventBus.ShowReportPreview(this, config);
            }
            catch (Exception ex)
            {
                // Failures are only logged; the user gets no dialog.
                Log.Error("Exception in Print()", ex);
            }
        }

        public bool ShowAckSelectedButton
        {
            get
            {
                return Settings.HasPermission(Permission.AckSelvaRaError);
            }
        }

        private bool CanAckSelected()
        {
            if (PageSource.TotalItemCount > 0 && ShowAckSelectedButton)
            {
                List<AppErrorVM> errors = SelectedAppErrors;

                // Enabled only when every selected row still shows the "---" placeholders that
                // AppErrorVM uses for a missing acknowledgement. All returns true on an empty
                // selection, so an empty selection also enables the command.
                return errors.All(p => p.AckBy == "---" && p.AckDate == "---");
            }

            return false;
        }

        private void AckSelected()
        {
            if (!CanAckSelected())
            {
                return;
            }

            try
            {
                if (DialogEventBus.ShowQuestion(this, DsResources.Message_AckSelectedQuestion, null,
                    DsResources.btn_Accept, DsResources.btn_Cancel))
                {
                    var dataService = new AppErrorDataService(DataSourceManager.ActiveDataSource);
                    var selectedErrors = new List<AppError>();

                    var vm = SelectedAppErrors;
                    foreach (var item in vm)
                    {
                        // Each selected record is fetched again by id instead of reusing the
                        // AppError held by the view model.
                        selectedErrors.Add(dataService.FetchAppError(item.AppErrorId));
                    }

                    // Stamps the current user's full name (null when there is no current user) and
                    // the current time. The page reloads and the done message appears only when
                    // the call returns true.
                    if (AppErrorDataService.AckAppErrors(selectedErrors, Settings.CurrentUser?.FullName, DateTimeOffset.Now))
                    {
                        BindDataInternal();

                        DialogEventBus.ShowInfo(this, DsResources.Message_AckSelectedDone);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error("Exception in AckSelected()", ex);
            }
        }

        public bool ShowAckAllButton
        {
            get
            {
                return Settings.HasPermission(Permission.AckSelvaRaError);
            }
        }

        private bool CanAckAll()
        {
            return PageSource.TotalItemCount > 0 && ShowAckAllButton;
        }

        private void AckAll()
        {
            if (!CanAckAll())
            {
                return;
            }

            try
            {
                if (DialogEventBus.ShowQuestion(this, DsResources.Message_AckAllQuestion, null,
                    DsResources.btn_Accept, DsResources.btn_Cancel))
                {
                    var appErrorService = new AppErrorDataService(DataSourceManager.ActiveDataSource);

                    // The filter is deferred, so it runs again when Count is called and again when
                    // AckAppErrors enumerates it.
                    var unacknowledgedErrors = appErrorService.FetchAllAppErrors()
                        .Where(p => p.AckBy == null && p.AckDate == null);

                    // The page may hold rows even when none of them is unacknowledged, so this
                    // rejects an acknowledge with nothing left to acknowledge.
                    if (unacknowledgedErrors.Count() == 0)
                    {
                        DialogEventBus.ShowInfo(this, DsResources.Message_AckAllReject);
                        return;
                    }

                    if (AppErrorDataService.AckAppErrors(unacknowledgedErrors, Settings.CurrentUser?.FullName, DateTimeOffset.Now))
                    {
                        BindDataInternal();

                        DialogEventBus.ShowInfo(this, DsResources.Message_AckAllDone);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error("Exception in AckAll()", ex);
            }
        }

        #endregion

        #region Data Retrieval and Reporting

        private ReportCriteria GenerateReportConfig(IEnumerable<AppError> values, ReportSettingsType type)
        {
            // A deferred projection that wraps each record as it is serialized below.
            var items = values.Select(p => new AppErrorVM(p));

            var settings = new ReportSettings(type)
            {
                AppliedFilters = FilterSelection.GetFilterDescriptions()
            };

            // Builds the report JSON from the serialized rows, the settings with the applied
            // filter descriptions, and the app type.
            string json = ReportService.LoadAppErrorReportJson(ReportService.SerializeToJson(items), settings, _appType);
            string name = string.Format(DsResources.Report_AppErrorReport, EnumNames.GetName(_appType)).Trim();

            // Page orientation is decided from the generated JSON.
            return new ReportCriteria
            {
                Json = json,
                Name = name,
                ReportTemplate = "hvds-report",
                Landscape = ReportService.IsLandscape(json)
            };
        }

        private PagedResult<AppError> FetchErrors(int pageIndex, int pageSize)
        {
            // Without view permission the result is empty with a zero total, so CanExport and
            // CanPrint also become false.
            if (!Settings.HasPermission(Permission.ViewSelvaRaErrorHistory))
            {
                return new PagedResult<AppError>(new List<AppError>(), 0, 0, PageSize, 0);
            }

            var searchFilters = FilterSelection.GetSearchFilters();
            var sortItems = Sorter.GetActiveSort();

            // Page index and size come from the caller: the pager or a PagedItemProvider.
            var query = SearchDataFactory.CreateAppErrorSearch(pageIndex, pageSize, searchFilters, sortItems);

            return DataServiceUtil.FetchPagedSearch<AppError>(query, DataSourceManager.ActiveDataSource);
        }

        private IEnumerable<AppErrorVM> Search(int pageIndex, int pageSize, out int totalNumElements)
        {
            var result = FetchErrors(pageIndex, pageSize);

            // The total row count drives the pager, and the rows are wrapped for display.
            totalNumElements = result.TotalRowCount;
            return result.Rows.Select(p => new AppErrorVM(p));
        }

        private AppErrorVM LoadItem(AppErrorVM item)
        {
            var appErrorService = new AppErrorDataService(DataSourceManager.ActiveDataSource);
            var err = appErrorService.FetchAppError(item.AppErrorId);
            // Returns null when the record no longer exists in the active source.
            if (err == null) return null;

            return new AppErrorVM(err);
        }

        #endregion

        #region Data Event Handlers

        protected override void BindDataInternal()
        {
            // Reloads the current page through Search with the current filters and sort.
            PageSource.ReloadItems();

            // Update these in case access changed
            OnPropertyChanged(nameof(ShowPrintButton));
            OnPropertyChanged(nameof(ShowExportButton));
            OnPropertyChanged(nameof(ShowAckAllButton));
            OnPropertyChanged(nameof(ShowAckSelectedButton));
        }

        /// <summary>
        /// Rebinds through the bind manager instead of reloading the pager directly.
        /// </summary>
        private void HandleDsAppErrorLogged(object sender, EventArgs e)
        {
            _bindManager.RebindData();
        }

        private void HandlePageSourceReloaded(object sender, PageReloadedEventArgs e)
        {
            // Reselect the selected item if possible
            AppErrorVM selectedItem = SelectedAppError;

            // Example: moving from page 2 to page 3 selects the new page's first row, and moving
            // back from 3 to 2 selects its last row. A reload of the same page keeps the row with
            // the same id, otherwise the first row, or null on an empty page.
            if (e.CurrentPage > e.PreviousPage)
            {
                selectedItem = PageSource.Items.FirstOrDefault();
            }
            else if (e.CurrentPage < e.PreviousPage)
            {
                selectedItem = PageSource.Items.LastOrDefault();
            }
            else
            {
                selectedItem = PageSource.Items.FirstOrDefault(p => p.AppErrorId == SelectedAppError?.AppErrorId)
                    ?? PageSource.Items.FirstOrDefault();
            }

            SelectedAppError = selectedItem;
        }

        #endregion

        /// <summary>
        /// Static so that the constructor can call it in its base-constructor argument.
        /// </summary>
        private static string GetContentName(AppType type)
        {
            return EnumNames.GetName(type);
        }
    }
}
