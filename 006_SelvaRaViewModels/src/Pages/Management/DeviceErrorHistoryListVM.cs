/*
 * Backs a paged, filterable and sortable list of device error history records, with export and
 * print. Changes to the filters call BindData, and the BindDataInternal override reloads
 * PageSource. PageSource pulls each page through Search, which calls FetchErrors. FetchErrors
 * builds a query from the current filters and active sort and narrows it with an access filter
 * chosen by the user's access level. The static expressions map each error to its analyzer,
 * location, site and region, and serve both the geography filters and the access filter. Export
 * and print call FetchErrors again through PagedItemProvider and turn the rows into report JSON in
 * GenerateReportConfig.
 */
#region Includes
using SelvaRa.Library;
using SelvaRa.Library.Data.Queries;
using SelvaRa.Library.Extensions;
using SelvaRa.Library.Logging;
using SelvaRa.Library.Wpf;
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
using SelvaRa.Services.Database;
using SelvaRa.Services.Export;
using SelvaRa.Services.Export.Providers;
using SelvaRa.Services.Report;
using SelvaRa.Services.Search;
using SelvaRa.Services.Search.Filters;
using SelvaRa.ViewModels.Controls;
using SelvaRa.ViewModels.Data;
using SelvaRa.ViewModels.Data.Filters;
using SelvaRa.ViewModels.Utilities;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Input;
using AnalyzerType = SelvaRa.Objects.Data.Constants.AnalyzerType;
#endregion

namespace SelvaRa.ViewModels.Pages.Management
{
    public class DeviceErrorHistoryListVM : DataTabContext
    {
        #region Properties

        /// <summary>
        /// Page size for the on-screen list. FetchErrors also puts it in the empty result it
        /// returns when permission is missing, whatever page size was requested.
        /// </summary>
        public const int PageSize = 100;

        /// <summary>
        /// PDF and reporting is disabled if the number of results is more then the max, because PDF's over a certain file size are corrupt.
        /// </summary>
        private const int MaxPdfResults = 5000;

        /// <summary>
        /// Created in the constructor with Search as its page loader and LoadItem as its
        /// single-item loader.
        /// </summary>
        public PagingViewModel<AnalyzerErrorVM> PageSource { get; }

        public SortingViewModel Sorter { get; }

        public FilterControlViewModel FilterSelection { get; }

        /// <summary>
        /// Set by HandlePageSourceReloaded after every page reload, so the selection follows
        /// paging.
        /// </summary>
        public AnalyzerErrorVM SelectedAnalyzerError
        {
            get { return GetNotifyProperty<AnalyzerErrorVM>(); }
            set { SetNotifyProperty(value); }
        }

        public ICommand ExportCommand
        {
            get
            {
                // The command is created on the first read and kept in the property store, so
                // every later read returns the same instance.
                var cmd = GetNotifyProperty<ICommand>();
                if (cmd == null)
                {
                    cmd = new RelayCommand(
                        p => Export(),
                        p => CanExport()
                    );
                    SetNotifyProperty(cmd, NotifyType.None);
                }
                return cmd;
            }
        }

        public ICommand PrintCommand
        {
            get
            {
                var cmd = GetNotifyProperty<ICommand>();
                if (cmd == null)
                {
                    cmd = new RelayCommand(
                        p => Print(),
                        p => CanPrint()
                    );
                    SetNotifyProperty(cmd, NotifyType.None);
                }
                return cmd;
            }
        }

        /// <summary>
        /// All three conditions must hold. A user with ExportAnalyzerErrorHistory who is viewing a
        /// non-database source without ExportArchiveData gets false. So does a user with no data
        /// export type enabled.
        /// </summary>
        public bool ShowExportButton
        {
            get
            {
                return Settings.HasPermission(Permission.ExportAnalyzerErrorHistory) &&
                    (DataSourceManager.IsSourceDatabase || Settings.HasPermission(Permission.ExportArchiveData)) &&
                    Settings.EnabledExportTypes.HasDataExportType();
            }
        }

        /// <summary>
        /// Same permission pattern as ShowExportButton, but no export type check, because printing
        /// goes through the report preview.
        /// </summary>
        public bool ShowPrintButton
        {
            get
            {
                return Settings.HasPermission(Permission.PrintAnalyzerErrorHistory) &&
                    (DataSourceManager.IsSourceDatabase || Settings.HasPermission(Permission.PrintArchiveData));
            }
        }
        #endregion

        #region Constructors

        /// <summary>
        /// Each expression takes a DeviceErrorHistory and returns a nullable id. They are built
        /// once and shared by the geography filter properties and by GetAccessFilter.
        /// </summary>
        private static readonly LambdaExpression AnalyzerExpression;
        private static readonly LambdaExpression LocationExpression;
        private static readonly LambdaExpression SiteExpression;
        private static readonly LambdaExpression RegionExpression;

        /// <summary>
        /// These stay null when DataGuard is off at construction time. ReloadGeographyInternal
        /// checks for that before filling them.
        /// </summary>
        private readonly ListFilterItem _regionFilter;
        private readonly ListFilterItem _siteFilter;
        private readonly ListFilterItem _locationFilter;

        static DeviceErrorHistoryListVM()
        {
            //When retrieving the device error details, we need the analyzer, location, site, region. These Expression objects are called with a deviceError object
            //and use the latest analyzer history whose AsOfDate is not after the error's EventDate.
            AnalyzerExpression = (Expression<Func<DeviceErrorHistory, int?>>)(error => error.AnalyzerId);

            // Ordering histories newest first and then taking the first with AsOfDate at or before
            // EventDate gives the newest history in effect when the error happened. Example: with
            // histories as of day 1 and day 60, an error on day 40 resolves through the day 1
            // history.
            LocationExpression = (Expression<Func<DeviceErrorHistory, int?>>)(error => error.Analyzer.AnalyzerHistories
                .OrderByDescending(history => history.AsOfDate)
                .FirstOrDefault(history => history.AsOfDate <= error.EventDate).LocationId);

            SiteExpression = (Expression<Func<DeviceErrorHistory, int?>>)(error => error.Analyzer.AnalyzerHistories
                .OrderByDescending(history => history.AsOfDate)
                .FirstOrDefault(history => history.AsOfDate <= error.EventDate).Location.SiteId);

            RegionExpression = (Expression<Func<DeviceErrorHistory, int?>>)(error => error.Analyzer.AnalyzerHistories
                .OrderByDescending(history => history.AsOfDate)
                .FirstOrDefault(history => history.AsOfDate <= error.EventDate).Location.Site.RegionId);
        }

        public DeviceErrorHistoryListVM() : base(DsResources.Analyzers)
        {
            //Create the filters
            var analyzerTypes = EnumUtil.GetRealAnalyzerTypes().Select(p => new SelectableItem<object>(p, EnumNames.GetName(p)));
            // The Timestamp and serial number options come first, followed by analyzer type and
            // error code. Geography options are appended after them.
            var filterOptions = new List<FilterOption>()
            {
                //Filter options
                new FilterOption(DsResources.Timestamp, new DateFilterItem(DsResources.Timestamp, new SearchFilterProperties((Enum)DeviceErrorPropertyType.EventDate))),
                new DisplayFilterOption(DsResources.AnalyzerSerialNumber, new TextFilterItem(DsResources.AnalyzerSerialNumber, new SearchFilterProperties((Enum)DeviceErrorPropertyType.AnalyzerSerialNumber)), DisplayDataType.AnalyzerSN)
            };

            var analyzerTypesItem = new ListFilterItem(DsResources.AnalyzerType, new FilterOptionList(analyzerTypes), new SearchFilterProperties((Enum)DeviceErrorPropertyType.AnalyzerType));
            // When an analyzer type is activated, the list of selectable types is rebuilt. The
            // filter then offers the new type without recreating the view model.
            EventBus.AnalyzerTypeActivated += (s, e) => { analyzerTypesItem.AvailableValues = new FilterOptionList(EnumUtil.GetRealAnalyzerTypes().Select(p => new SelectableItem<object>(p, EnumNames.GetName(p)))); };
            filterOptions.Add(new DisplayFilterOption(DsResources.AnalyzerType, analyzerTypesItem, DisplayDataType.AnalyzerType));
            filterOptions.Add(new FilterOption(DsResources.ErrorCode, new IntegerFilterItem(DsResources.ErrorCode, new SearchFilterProperties((Enum)DeviceErrorPropertyType.ErrorCode))));

            // Geography options exist only if DataGuard is enabled when the constructor runs.
            // Their AvailableValues start as null and are filled by ReloadGeographyInternal.
            if (Settings.IsDataGuardEnabled)
            {
                //Geography filters
                var geographyTopOption = new FilterOption(DsResources.Filter_Geography);
                filterOptions.Add(geographyTopOption);

                //Note: these have to go after the fields above because the filters are compared to the header property, which does not have a region/site/location.
                _locationFilter = new ListFilterItem(DsResources.Location, null, new SearchFilterProperties((Enum)LocationPropertyType.Location, LocationExpression));
                geographyTopOption.Add(new DisplayFilterOption(DsResources.Location, _locationFilter, DisplayDataType.Location));

                _siteFilter = new ListFilterItem(DsResources.Site, null, new SearchFilterProperties((Enum)LocationPropertyType.Site, SiteExpression));
                geographyTopOption.Add(new DisplayFilterOption(DsResources.Site, _siteFilter, DisplayDataType.Site));

                _regionFilter = new ListFilterItem(DsResources.Region, null, new SearchFilterProperties((Enum)LocationPropertyType.Region, RegionExpression));
                geographyTopOption.Add(new DisplayFilterOption(DsResources.Region, _regionFilter, DisplayDataType.Region));
            }

            //Apply the filters
            FilterSelection = new FilterControlViewModel(filterOptions.AsReadOnly());
            // Any change to the filters rebinds, which reloads the first page and re-raises the
            // button visibility properties.
            FilterSelection.FiltersChanged += (s, e) => { BindData(); };

            PageSource = new PagingViewModel<AnalyzerErrorVM>(PageSize, Search, LoadItem);
            PageSource.Reloaded += HandlePageSourceReloaded;

            //Create the Sorter
            Expression<Func<DeviceErrorHistory, int>> typeExp = SearchUtils.EnumNameOrder<DeviceErrorHistory, AnalyzerType>(error => error.Analyzer.AnalyzerTypeId);

            Sorter = new SortingViewModel(PageSource.Items);
            // A sort change reloads the items directly, without a full rebind, so the button
            // visibility is not re-evaluated.
            Sorter.SortOrderChanged += (s, e) => { PageSource.ReloadItems(); };
            Sorter.AddSortOption("Date", DeviceErrorPropertyType.EventDate);
            Sorter.AddSortOption(nameof(AnalyzerErrorVM.AnalyzerName), DeviceErrorPropertyType.AnalyzerName);
            Sorter.AddSortOption(nameof(AnalyzerErrorVM.AnalyzerType), DeviceErrorPropertyType.AnalyzerType, typeExp);
            Sorter.AddSortOption("AnalyzerSN", DeviceErrorPropertyType.AnalyzerSerialNumber);
            Sorter.AddSortOption(nameof(AnalyzerErrorVM.ErrorCode), DeviceErrorPropertyType.ErrorCode);
            // With no sort chosen, the newest errors come first.
            Sorter.DefaultSort = new SortItem(DeviceErrorPropertyType.EventDate, OrderByType.Descending);

            SupportsArchiveData = true;
            _bindManager.RebindOnSettingChanged = true;
        }

        #endregion

        #region Exporting/Priniting

        private bool CanExport()
        {
            // Export stays disabled while the current result set is empty, even if permissions
            // allow it.
            return PageSource.TotalItemCount > 0 && ShowExportButton;
        }

        private void Export()
        {
            // Checked again because Export can be invoked without going through the command's
            // CanExecute.
            if (!CanExport()) return;

            // Page size PagedItemProvider uses when it calls FetchErrors during export.
            var maxResults = 10000;
            bool disablePdfExport = false;
            // PDF is turned off only when a PDF format is enabled and the count is over
            // MaxPdfResults. Example: with 6000 results the warning appears, and the export goes
            // on in the other formats with disablePdfExport true.
            if (Settings.EnabledExportTypes.HasAnyFlag(ExportFormat.Pdf | ExportFormat.PdfEncrypted) && PageSource.TotalItemCount > MaxPdfResults)
            {
                disablePdfExport = true;
                var message = string.Format(DsResources.Error_MaxResultsExceeded, MaxPdfResults);
                message += Environment.NewLine + Environment.NewLine + DsResources.Error_PdfExportsDisabled;
                DialogEventBus.ShowWarning(this, message);
            }

            // FetchErrors reads the filters and sort at fetch time, so the export reflects
            // whatever is selected when the provider enumerates.
            var fetcher = new PagedItemProvider<DeviceErrorHistory>(maxResults, FetchErrors);
            var filterDescriptions = FilterSelection.GetFilterDescriptions();

            // GenerateReportConfig is passed as a callback, so the export service builds report
            // criteria from whatever items it fetched.
            ExportServiceFacade.ExportDeviceErrorHistory(fetcher, filterDescriptions, PageSource.TotalItemCount, Settings.CurrentUser, null, disablePdfExport, items => GenerateReportConfig(items, ReportSettingsType.Export));
        }

        private bool CanPrint()
        {
            return PageSource.TotalItemCount > 0 && ShowPrintButton;
        }

        private void Print()
        {
            if (!CanPrint()) return;

            try
            {
                // Print is refused above MaxPdfResults, while export only drops its PDF formats.
                // Example: 5001 results show an error and nothing is previewed.
                if (PageSource.TotalItemCount > MaxPdfResults)
                {
                    DialogEventBus.ShowError(this, string.Format(DsResources.Error_MaxResultsExceeded, MaxPdfResults));
                    return;
                }

                var printer = new PagedItemProvider<DeviceErrorHistory>(10000, FetchErrors);
                var config = GenerateReportConfig(printer, ReportSettingsType.Print);
                // A random file name in the application temp folder gives each preview its own PDF
                // path.
                config.PdfPath = Path.Combine(AppConstants.ApplicationTempDir, Path.GetRandomFileName());
                DialogEventBus.ShowReportPreview(this, config);
            }
            catch (Exception e)
            {
                // Failures while preparing the preview are logged only. No dialog is shown to the
                // user.
                Log.Error("Exception in Print()", e);
            }
        }

        /// <summary>
        /// Attaches the current filter descriptions to the report settings, wraps each row as
        /// AnalyzerErrorVM, serializes the rows to JSON and merges them into the device error
        /// report JSON. The landscape flag is derived from that final JSON.
        /// </summary>
        private ReportCriteria GenerateReportConfig(IEnumerable<DeviceErrorHistory> values, ReportSettingsType type)
        {
            var reportDefinition = new ReportSettings(type)
            {
                AppliedFilters = FilterSelection.GetFilterDescriptions()
            };

            // The Select is lazy, so the rows are enumerated, and for a PagedItemProvider fetched,
            // when SerializeToJson consumes them.
            var vms = values.Select(p => new AnalyzerErrorVM(p));
            var reportJson = ReportService.LoadDeviceErrorReportJson(ReportService.SerializeToJson(vms), reportDefinition);

            return new ReportCriteria
            {
                Json = reportJson,
                Name = DsResources.Report_DeviceErrorReport,
                ReportTemplate = "hvds-report",
                Landscape = ReportService.IsLandscape(reportJson)
            };
        }

        #endregion

        #region Internal methods

        /// <summary>
        /// Permissions, settings or the data source may have changed since the last bind, so both
        /// visibility properties are raised again after the reload.
        /// </summary>
        protected override void BindDataInternal()
        {
            PageSource.ReloadItems();
            OnPropertyChanged(nameof(ShowExportButton));
            OnPropertyChanged(nameof(ShowPrintButton));
        }

        protected override void ReloadGeographyInternal()
        {
            if (Settings.IsDataGuardEnabled)
            {
                //We don't perform a global filter for this screen because the user needs to have the ability to reset these filters
                var locationService = new LocationDataService(DataSourceManager.ActiveDataSource);
                // Regions are fetched with true and sites and locations with false. Each becomes
                // an id/description pair for the list filters.
                var regions = locationService.FetchAllRegions(true).Select(p => new SelectableItem<object>(p.RegionId, p.Description));
                var sites = locationService.FetchAllSites(false).Select(p => new SelectableItem<object>(p.SiteId, p.Description));
                var locations = locationService.FetchAllLocations(false).Select(p => new SelectableItem<object>(p.LocationId, p.Description));

                // Checking only the region filter is enough, because the constructor assigns all
                // three geography filters together or none of them.
                if (_regionFilter != null)
                {
                    _regionFilter.AvailableValues = new FilterOptionList(regions);
                    _siteFilter.AvailableValues = new FilterOptionList(sites);
                    _locationFilter.AvailableValues = new FilterOptionList(locations);
                }
            }
        }

        /// <summary>Retrieves a result set for the given filters.</summary>
        private PagedResult<DeviceErrorHistory> FetchErrors(int pageIndex, int pageSize)
        {
            //Don't search the database if we don't have permissions to view this report
            if (!Settings.HasPermission(Permission.ViewAnalyzerErrorHistory))
            {
                // Returns zero rows and a zero total, so the list shows empty and CanExport and
                // CanPrint both return false.
                return new PagedResult<DeviceErrorHistory>(new List<DeviceErrorHistory>(), 0, 0, PageSize, 0);
            }

            // The filters and active sort are read on every call. Paging, export and print
            // therefore always use the current selection.
            IList<SearchFilter> filters = FilterSelection.GetSearchFilters();
            IList<SortItem> sortItems = Sorter.GetActiveSort();
            var query = SearchDataFactory.CreateDeviceErrorSearch(pageIndex, pageSize, filters, sortItems);
            // Added on every search, so rows outside the user's access scope are left out of both
            // the list and the exports.
            var queryFilters = new List<IQueryableFilter<DeviceErrorHistory>> { GetAccessFilter() };
            return DataServiceUtil.FetchPagedSearch(query, DataSourceManager.ActiveDataSource, queryFilters);
        }

        /// <summary>Retrieves a UI representation of a given result set.</summary>
        private IEnumerable<AnalyzerErrorVM> Search(int pageIndex, int pageSize, out int totalNumElements)
        {
            PagedResult<DeviceErrorHistory> errors = FetchErrors(pageIndex, pageSize);
            // The total comes from the query's total row count, not from the size of this page, so
            // the pager can compute the page count.
            totalNumElements = errors.TotalRowCount;

            return errors.Rows.Select(p => new AnalyzerErrorVM(p));
        }

        private AnalyzerErrorVM LoadItem(AnalyzerErrorVM item)
        {
            // Re-reads one record by its id from the active data source. Returns null if the
            // record no longer exists.
            DeviceErrorHistory value = new DeviceErrorDataService(DataSourceManager.ActiveDataSource).FetchDeviceErrorHistory(item.ErrorHistoryID);
            if (value == null)
            {
                return null;
            }

            return new AnalyzerErrorVM(value);
        }

        private void HandlePageSourceReloaded(object sender, PageReloadedEventArgs e)
        {
            AnalyzerErrorVM newSelection = SelectedAnalyzerError;
            // Moving to a later page selects the first row, and moving to an earlier page selects
            // the last row. Example: going from page 2 to page 3 selects the top row of page 3.
            if (e.CurrentPage > e.PreviousPage)
            {
                newSelection = PageSource.Items.FirstOrDefault();
            }
            else if (e.CurrentPage < e.PreviousPage)
            {
                newSelection = PageSource.Items.LastOrDefault();
            }
            else
            {
                // On the same page, the previous selection is kept if a row with the same
                // ErrorHistoryID is still present. Otherwise the first row is selected, or null if
                // the page is empty.
                newSelection = PageSource.Items.FirstOrDefault(p => p.ErrorHistoryID == SelectedAnalyzerError?.ErrorHistoryID) ?? PageSource.Items.FirstOrDefault();
            }

            SelectedAnalyzerError = newSelection;
        }

        #endregion

        #region Access Filter

        /// <summary>
        /// Chooses the expression that matches the user's access level and keeps only errors whose
        /// resolved id is among that level's ids. Example: at Site level with items for sites 4 and
        /// 7, only errors whose site resolves to 4 or 7 remain. Any other access level returns
        /// null.
        /// </summary>
        private IQueryableFilter<DeviceErrorHistory> GetAccessFilter()
        {
            IEnumerable<UserAccessLevelItem> items = Settings.CurrentAccessLevelItems;

            switch (Settings.CurrentAccessLevelType)
            {
                case AccessLevelType.Region:
                    // Calls .Value on each item's id, so every access item at this level is
                    // expected to carry that id.
                    return new ExpressionInFilter<DeviceErrorHistory, int>(RegionExpression, items.Select(p => p.RegionId.Value));
                case AccessLevelType.Site:
                    return new ExpressionInFilter<DeviceErrorHistory, int>(SiteExpression, items.Select(p => p.SiteId.Value));
                case AccessLevelType.Location:
                    return new ExpressionInFilter<DeviceErrorHistory, int>(LocationExpression, items.Select(p => p.LocationId.Value));
                case AccessLevelType.Analyzer:
                    return new ExpressionInFilter<DeviceErrorHistory, int>(AnalyzerExpression, items.Select(p => p.AnalyzerId.Value));
                default:
                    return null;
            }
        }

        #endregion
    }
}
