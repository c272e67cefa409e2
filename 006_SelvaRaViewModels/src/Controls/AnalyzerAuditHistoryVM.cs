/*
 * Shows the analyzer (device) audit trail as a paged, filterable, sortable list, and exports it,
 * prints it or turns it into signed reports. The constructor builds the filter options, the pager
 * and the sorter. A filter change calls BindData, and a sort change reloads the current page
 * through the pager. Every database read goes through FetchAudits, which combines the active
 * filters, the active sort and a filter for the user's access level. Export, print and report
 * creation all read rows through a PagedItemProvider over FetchAudits, each with its own row cap.
 * The geography filter values are filled in later by ReloadGeographyInternal.
 */
using System;
using System.Linq.Expressions;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Input;
using SelvaRa.Library;
using SelvaRa.Library.Data.Queries;
using SelvaRa.Library.Extensions;
using SelvaRa.Library.Logging;
using SelvaRa.Library.Wpf;
using SelvaRa.Library.Wpf.Controls;
using SelvaRa.Library.Wpf.Paging;
using SelvaRa.Objects.Application;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Data.Constants.M500;
using SelvaRa.Objects.Data.Constants.M9;
using SelvaRa.Objects.Data.Search;
using SelvaRa.Objects.Data.Search.Constants;
using SelvaRa.Objects.Events;
using SelvaRa.Objects.Export;
using SelvaRa.Objects.Formatting;
using SelvaRa.Objects.Report;
using SelvaRa.Objects.Search;
using SelvaRa.Objects.Search.Filters;
using SelvaRa.Localization;
using SelvaRa.Services.Database;
using SelvaRa.Services.Export;
using SelvaRa.Services.Export.Providers;
using SelvaRa.Services.Report;
using SelvaRa.Services.Search;
using SelvaRa.Services.Search.Filters;
using SelvaRa.ViewModels.Data;
using SelvaRa.ViewModels.Data.Filters;
using SelvaRa.ViewModels.Pages.DataGuard;
using SelvaRa.ViewModels.Utilities;
using AnalyzerType = SelvaRa.Objects.Data.Constants.AnalyzerType;

namespace SelvaRa.ViewModels.Controls
{
    /// <summary>
    /// View model for the audit history tab; it is tied to the analyzer data set through the base
    /// constructor argument.
    /// </summary>
    public class AnalyzerAuditHistoryVM : DataTabContext, IDisposable
    {
        /// <summary>
        /// Rows per screen page handed to the pager; the grid pages through results 100 rows at a
        /// time.
        /// </summary>
        public const Int32 PageSize = 100;

        /// <summary>
        /// Print refuses to run above this count, while PDF export only warns and truncates.
        /// </summary>
        private const Int32 MaxPdfResults = 5000;          // PDF export and preview cap
        /// <summary>
        /// Limit for signed report creation; CreateReport also uses it as the page size, so every
        /// allowed row arrives in a single page.
        /// </summary>
        private const Int32 MaxReportResults = 1000;

        /// <summary>
        /// Used only by the analyzer-level access filter.
        /// </summary>
        private static readonly LambdaExpression AnalyzerExpression =
            (Expression<Func<DeviceAudit, Int32?>>)(audit => audit.AnalyzerId);
        /// <summary>
        /// Picks the analyzer history entry with the latest AsOfDate not after the audit time, so
        /// the location is where the analyzer stood when the event happened, not where it is now.
        /// Example: with entries dated day 10 (location 1) and day 20 (location 2), an audit at day
        /// 15 sorts them 20, 10, and the first one not after day 15 is day 10, giving location 1.
        /// </summary>
        private static readonly LambdaExpression LocationExpression =
            (Expression<Func<DeviceAudit, Int32?>>)(audit => audit.Analyzer.AnalyzerHistories
                .OrderByDescending(history => history.AsOfDate)
                .FirstOrDefault(history => history.AsOfDate <= audit.TimeStamp).LocationId);
        /// <summary>
        /// Same time-matched history lookup as LocationExpression, but it reads the site of that
        /// location.
        /// </summary>
        private static readonly LambdaExpression SiteExpression =
            (Expression<Func<DeviceAudit, Int32?>>)(audit => audit.Analyzer.AnalyzerHistories
                .OrderByDescending(history => history.AsOfDate)
                .FirstOrDefault(history => history.AsOfDate <= audit.TimeStamp).Location.SiteId);
        /// <summary>
        /// Same time-matched lookup again, going one step further to the site's region.
        /// </summary>
        private static readonly LambdaExpression RegionExpression =
            (Expression<Func<DeviceAudit, Int32?>>)(audit => audit.Analyzer.AnalyzerHistories
                .OrderByDescending(history => history.AsOfDate)
                .FirstOrDefault(history => history.AsOfDate <= audit.TimeStamp).Location.Site.RegionId);

        /// <summary>
        /// The three geography filters are assigned only when DataGuard is enabled and stay null
        /// otherwise, which is why ReloadGeographyInternal checks for null.
        /// </summary>
        private readonly ListFilterItem _regionFilter;
        private readonly ListFilterItem _siteFilter;
        private readonly ListFilterItem _locationFilter;

        /// <summary>
        /// Raised by CreateReport only when the dialog reports that reports were created.
        /// </summary>
        public event EventHandler ShowReports;

        #region "Constructor / Properties"
        //----------------------------------------------------
        public AnalyzerAuditHistoryVM() : base(DsResources.Analyzers)
        {
            // List values for the analyzer type filter: each type paired with its display name.
            IEnumerable<SelectableItem<object>> analyzerTypes = EnumUtil.GetRealAnalyzerTypes().Select(p => new SelectableItem<object>(p, EnumNames.GetName(p)));

            List<FilterOption> options = new List<FilterOption>();

            options.Add(new FilterOption(DsResources.Timestamp, 
                new DateFilterItem(DsResources.Timestamp, new SearchFilterProperties(DeviceAuditPropertyType.Timestamp))));
            options.Add(new DisplayFilterOption(DsResources.AnalyzerName, 
                new TextFilterItem(DsResources.AnalyzerName, new SearchFilterProperties(DeviceAuditPropertyType.AnalyzerName)), 
                DisplayDataType.AnalyzerName));
            options.Add(new DisplayFilterOption(DsResources.AnalyzerSerialNumber, 
                new TextFilterItem(DsResources.AnalyzerSerialNumber, new SearchFilterProperties(DeviceAuditPropertyType.AnalyzerSerialNumber)), 
                DisplayDataType.AnalyzerSN));
            var analyzerTypesItem = new ListFilterItem(DsResources.AnalyzerType, new FilterOptionList(analyzerTypes), new SearchFilterProperties(DeviceAuditPropertyType.AnalyzerType));
            // Rebuilds the list values whenever an analyzer type is activated, so newly activated
            // types become selectable without recreating the view model.
            EventBus.AnalyzerTypeActivated += (s, e) => analyzerTypesItem.AvailableValues = new FilterOptionList(EnumUtil.GetRealAnalyzerTypes().Select(p => new SelectableItem<object>(p, EnumNames.GetName(p))));
            options.Add(new DisplayFilterOption(DsResources.AnalyzerType, analyzerTypesItem, DisplayDataType.AnalyzerType));
            options.Add(new FilterOption(DsResources.Audit_EventCode,
                new IntegerFilterItem(DsResources.Audit_EventCode, new SearchFilterProperties(DeviceAuditPropertyType.ActionId))));
            options.Add(new FilterOption(DsResources.Audit_Event, 
                new DeviceAuditEventFilterItem(DsResources.Audit_Event)));
            options.Add(new FilterOption(DsResources.Audit_OldValue, 
                new TextFilterItem(DsResources.Audit_OldValue, new SearchFilterProperties(DeviceAuditPropertyType.OldValue))));
            options.Add(new FilterOption(DsResources.Audit_NewValue, 
                new TextFilterItem(DsResources.Audit_NewValue, new SearchFilterProperties(DeviceAuditPropertyType.NewValue))));
            // The signature and geography filters exist only with DataGuard enabled.
            if (Settings.IsDataGuardEnabled)
            {
                options.Add(new FilterOption(DsResources.Signature, 
                    new TextFilterItem(DsResources.Signature, new SearchFilterProperties(DeviceAuditPropertyType.FullName))));
                // Groups the location, site and region filters under one heading; their list
                // values stay null until ReloadGeographyInternal fills them.
                FilterOption geographyOption = new FilterOption(DsResources.Filter_Geography);
                options.Add(geographyOption);
                // Each geography filter searches through the time-matched expression, so filtering
                // by location matches where the analyzer was at audit time.
                _locationFilter = new ListFilterItem(DsResources.Location, null, new SearchFilterProperties(LocationPropertyType.Location, LocationExpression));
                geographyOption.Add(new DisplayFilterOption(DsResources.Location, _locationFilter, DisplayDataType.Location));
                _siteFilter = new ListFilterItem(DsResources.Site, null, new SearchFilterProperties(LocationPropertyType.Site, SiteExpression));
                geographyOption.Add(new DisplayFilterOption(DsResources.Site, _siteFilter, DisplayDataType.Site));
                _regionFilter = new ListFilterItem(DsResources.Region, null, new SearchFilterProperties(LocationPropertyType.Region, RegionExpression));
                geographyOption.Add(new DisplayFilterOption(DsResources.Region, _regionFilter, DisplayDataType.Region));
            }
            options.Add(new FilterOption(DsResources.Data_Reviewed,
                new BooleanFilterItem(DsResources.Data_Reviewed, new SearchFilterProperties(DeviceAuditPropertyType.Reviewed), DsResources.Audit_ReviewCompleted)));
            FilterSelection = new FilterControlViewModel(options.AsReadOnly());
            // Any filter change requeries the data.
            FilterSelection.FiltersChanged += (s, e) => BindData();

            // The pager calls Search to fetch one page and its total, and LoadItem to refresh a
            // single entry.
            PageSource = new PagingViewModel<AnalyzerAuditEntryVM>(PageSize, Search, LoadItem);
            // Restores a sensible selection after every reload.
            PageSource.Reloaded += HandlePageSourceReloaded;

            var analyzerTypeOrder = SearchUtils.EnumNameOrder<DeviceAudit, AnalyzerType>(audit => audit.Analyzer.AnalyzerTypeId);
            // Lets the Event column sort by displayed event name instead of by numeric ActionId.
            var eventNameOrder = EventNameOrder();
            Sorter = new SortingViewModel(PageSource.Items, false);
            // Sorting is done in the query rather than on the visible page, so a sort change
            // reloads the items and the order holds across every page.
            Sorter.SortOrderChanged += (s, e) => PageSource.ReloadItems();
            Sorter.AddSortOption(nameof(AnalyzerAuditEntryVM.Date), DeviceAuditPropertyType.Timestamp);
            Sorter.AddSortOption(nameof(AnalyzerAuditEntryVM.AnalyzerName), DeviceAuditPropertyType.AnalyzerName);
            Sorter.AddSortOption(nameof(AnalyzerAuditEntryVM.AnalyzerType), DeviceAuditPropertyType.AnalyzerType, analyzerTypeOrder);
            Sorter.AddSortOption(nameof(AnalyzerAuditEntryVM.AnalyzerSN), DeviceAuditPropertyType.AnalyzerSerialNumber);
            Sorter.AddSortOption(nameof(AnalyzerAuditEntryVM.EventCode), DeviceAuditPropertyType.ActionId);
            // EventCode and Event both map to ActionId; only Event gets the name-based order
            // expression.
            Sorter.AddSortOption(nameof(AnalyzerAuditEntryVM.Event), DeviceAuditPropertyType.ActionId, eventNameOrder);
            Sorter.AddSortOption(nameof(AnalyzerAuditEntryVM.OldValue), DeviceAuditPropertyType.OldValue);
            Sorter.AddSortOption(nameof(AnalyzerAuditEntryVM.NewValue), DeviceAuditPropertyType.NewValue);
            // Without a user choice, the newest entries come first.
            Sorter.DefaultSort = new SortItem(DeviceAuditPropertyType.Timestamp, OrderByType.Descending);

            SupportsArchiveData = true;
            _bindManager.RebindOnSettingChanged = true;
        }

        /// <summary>
        /// Builds a query expression that gives each audit row its rank in one alphabetical list of
        /// event names covering both the M9 and M500 action enums. The rank depends on the pair of
        /// ActionId and analyzer family, because the same action number can name different events
        /// in each family.
        /// </summary>
        private static Expression<Func<DeviceAudit, Int32>> EventNameOrder()
        {
            ParameterExpression deviceAuditParam = Expression.Parameter(typeof(DeviceAudit), "p");

            // Expression paths on the parameter p, so the result can be translated into the query
            // instead of running in memory.
            var analyzerTypeId = SearchUtils.GetEntityPropertyAsExpression(deviceAuditParam, $"{nameof(DeviceAudit.Analyzer)}.{nameof(Analyzer.AnalyzerTypeId)}");
            var actionId = SearchUtils.GetEntityPropertyAsExpression(deviceAuditParam, nameof(DeviceAudit.ActionId));

            // Event names of M9 and M500 actions are sorted alphabetically.
            var m9Analyzers = ConstantsUtil.M9AnalyzerTypes.Cast<Int32>().ToList();
            // Each tuple holds the event name, the action number and the analyzer type ids of the
            // family that number belongs to.
            var sortedM9Names = Enum.GetValues(typeof(M9AuditAction)).Cast<Int32>()
                .Select(p => Tuple.Create(StringFormat.GetAuditName(AnalyzerType.M9, p), p, m9Analyzers));
            var m500Analyzers = ConstantsUtil.M500AnalyzerTypes.Cast<Int32>().ToList();
            var sortedM500Names = Enum.GetValues(typeof(M500AuditActionType)).Cast<Int32>()
                .Select(p => Tuple.Create(StringFormat.GetAuditName(AnalyzerType.M500, p), p, m500Analyzers))
                .Union(sortedM9Names).ToList();
            // The position of each tuple after this culture-aware, case-insensitive sort becomes
            // its rank.
            sortedM500Names.Sort((p1, p2) => StringComparer.CurrentCultureIgnoreCase.Compare(p1.Item1, p2.Item1));

            // Generate an expression for the sort that uses the Analyzer and ActionId from the audit entry
            var sortOptions = sortedM500Names.Select((p, ordinal) => 
                Tuple.Create(ordinal, p.Item2, Expression.AndAlso(Expression.Equal(actionId, Expression.Convert(Expression.Constant(p.Item2), typeof(Int32))),
                                                                   SearchUtils.CreateContainedInExpression(analyzerTypeId, p.Item3))))
                .OrderBy(p => p.Item2).ToList();

            // Builds nested ActionId <= mid tests as a binary tree, so the final expression is
            // shallow instead of one long chain of conditionals. Example: eight items with numbers
            // 1 to 8 split at index ceil(8/2)-1 = 3, so mid is 4, giving 1–4 and 5–8. The branches
            // argument limits how many such levels are built before GenerateSortExpression chains
            // the rest.
            Expression GenerateSortTree(List<Tuple<Int32, Int32, BinaryExpression>> items, Int32 branches)
            {
                // For small lists the midpoint is taken from distinct numbers so repeated numbers
                // cannot keep every item on one side. Example: numbers [3,5,5] would give index 1,
                // mid 5, and an empty upper side; distinct [3,5] gives index 0, mid 3, splitting
                // into [3] and [5,5].
                List<Tuple<Int32, Int32, BinaryExpression>> splitItems = items.Count > 4 ? items : items.DistinctBy(p => p.Item2).ToList();
                Int32 mid = splitItems.ElementAt((Int32)Math.Ceiling(splitItems.Count / 2d) - 1).Item2;
                List<Tuple<Int32, Int32, BinaryExpression>> lowerItems = items.Where(p => p.Item2 <= mid).ToList();
                List<Tuple<Int32, Int32, BinaryExpression>> upperItems = items.Where(p => p.Item2 > mid).ToList();
                Expression result;
                // A comparison node is only useful when both sides are non-empty.
                if (lowerItems.Any() && upperItems.Any())
                {
                    // While branch budget remains, each half is split again; at zero the halves
                    // become flat conditional chains.
                    result = Expression.Condition(Expression.LessThanOrEqual(actionId, Expression.Constant(mid)),
                        branches > 0 ? GenerateSortTree(lowerItems, branches - 1) : GenerateSortExpression(lowerItems),
                        branches > 0 ? GenerateSortTree(upperItems, branches - 1) : GenerateSortExpression(upperItems));
                }
                else
                {
                    // When one side is empty, the items are split again if their numbers still
                    // differ. If every item shares one number, only the analyzer family can tell
                    // them apart, and that is left to the chain.
                    List<Tuple<Int32, Int32, BinaryExpression>> remaining = lowerItems.Any() ? lowerItems : upperItems;
                    result = remaining.Any(p => p.Item2 != remaining.ElementAt(0).Item2)
                        ? GenerateSortTree(remaining, branches - 1)
                        : GenerateSortExpression(remaining);
                }
                return result;
            }

            // Starts with 8 levels of number comparisons and wraps the tree as a lambda over the
            // audit parameter.
            return Expression.Lambda<Func<DeviceAudit, Int32>>(GenerateSortTree(sortOptions, 8), deviceAuditParam);
        }

        /// <summary>
        /// Folds the items into nested conditionals. The first item becomes the innermost constant
        /// and each later item wraps the previous result as "condition ? its rank : previous".
        /// Example: items A (rank 2) and B (rank 5) give "B.condition ? 5 : 2", so A's condition is
        /// never tested and A's rank is the fallback. An empty sequence yields null.
        /// </summary>
        internal static Expression GenerateSortExpression(IEnumerable<Tuple<Int32, Int32, BinaryExpression>> items)
        {
            Expression resultExpression = items.Aggregate<Tuple<Int32, Int32, BinaryExpression>, Expression>(null, (next, item) => next != null
                                ? Expression.Condition(item.Item3, Expression.Constant(item.Item1), next)
                                : Expression.Constant(item.Item1));
            return resultExpression;
        }

        public PagingViewModel<AnalyzerAuditEntryVM> PageSource { get; }
        public SortingViewModel Sorter { get; }
        public FilterControlViewModel FilterSelection { get; }

        /// <summary>
        /// The row selected in the grid; HandlePageSourceReloaded resets it after each page load.
        /// </summary>
        public AnalyzerAuditEntryVM SelectedAudit
        {
            get => GetNotifyProperty<AnalyzerAuditEntryVM>();
            set => SetNotifyProperty(value, NotifyType.Notify);
        }

        /// <summary>
        /// The command is created on first access and stored with NotifyType.None, so creating it
        /// raises no change notification. Its CanExecute rechecks the row count and permissions.
        /// </summary>
        public ICommand ExportCommand
        {
            get
            {
                ICommand command = GetNotifyProperty<ICommand>();
                if (command == null)
                {
                    command = new RelayCommand(p => Export(), p => CanExport());
                    SetNotifyProperty(command, NotifyType.None);
                }
                return command;
            }
        }

        /// <summary>
        /// Created on first access and cached in the same way as ExportCommand.
        /// </summary>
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

        /// <summary>
        /// Created on first access and cached in the same way as ExportCommand.
        /// </summary>
        public ICommand CreateReportCommand
        {
            get
            {
                ICommand command = GetNotifyProperty<ICommand>();
                if (command == null)
                {
                    command = new RelayCommand(p => CreateReport(), p => CanCreateReport());
                    SetNotifyProperty(command, NotifyType.None);
                }
                return command;
            }
        }
        #endregion

        #region "Methods"
        //----------------------------------------------------
        protected override void BindDataInternal()
        {
            // Reloads the data with the current filters and sort.
            PageSource.ReloadItems();

            // Makes the bindings re-read the computed visibility properties, which depend on the
            // active data source and the current user's permissions.
            OnPropertyChanged(nameof(ShowExportButton));
            OnPropertyChanged(nameof(ShowPrintButton));
        }

        protected override void ReloadGeographyInternal()
        {
            if (Settings.IsDataGuardEnabled)
            {
                // Reads every region, site and location from the active data source and turns each
                // into an id and description pair for the list filters.
                LocationDataService geographyService = new LocationDataService(DataSourceManager.ActiveDataSource);
                IEnumerable<SelectableItem<Object>> regions = geographyService.FetchAllRegions(true).Select(p => new SelectableItem<Object>(p.RegionId, p.Description));
                IEnumerable<SelectableItem<Object>> sites = geographyService.FetchAllSites(false).Select(p => new SelectableItem<Object>(p.SiteId, p.Description));
                IEnumerable<SelectableItem<Object>> locations = geographyService.FetchAllLocations(false).Select(p => new SelectableItem<Object>(p.LocationId, p.Description));
                // The geography filters exist only when DataGuard was enabled at construction
                // time.
                if (_regionFilter != null)
                {
                    _regionFilter.AvailableValues = new FilterOptionList(regions);
                    _siteFilter.AvailableValues = new FilterOptionList(sites);
                    _locationFilter.AvailableValues = new FilterOptionList(locations);

                }
            }
        }
        //----------------------------------------------------
        public Boolean ShowExportButton
        {
            get
            {
                // Access permission is required first. On a source database the archive export
                // permission is not needed. An enabled data export type is also required.
                if (Settings.HasPermission(Permission.ExportAnalyzerAuditTrail))
                {
                    if (DataSourceManager.IsSourceDatabase || Settings.HasPermission(Permission.ExportArchiveData))
                    {
                        return Settings.EnabledExportTypes.HasDataExportType();
                    }
                }
                return false;
            }
        } 

        private Boolean CanExport()
        {
            // Nothing is exported from an empty result, even when the button is visible.
            return PageSource.TotalItemCount > 0 && ShowExportButton;
        }

        private void Export()
        {
            if (!CanExport())
            {
                return;
            }
            // Rows fetched per database round trip during export.
            const Int32 exportPageSize = 10000;
            Boolean truncateResults = false;
            // PDF export is capped and the result set is truncated when exceeded
            if (Settings.EnabledExportTypes.HasAnyFlag(ExportFormat.Pdf | ExportFormat.PdfEncrypted))
            {
                // Above the cap the export still runs, but with truncation flagged, after the user
                // is warned.
                if (PageSource.TotalItemCount > MaxPdfResults)
                {
                    truncateResults = true;
                    var message = string.Format(DsResources.Error_MaxResultsExceeded, MaxPdfResults);
                    message += Environment.NewLine + Environment.NewLine + DsResources.Error_PdfExportsDisabled;
                    DialogEventBus.ShowWarning(this, message);
                }
            }
            // Export pulls rows lazily through FetchAudits, so it uses the filters and sort active
            // at export time.
            var itemProvider = new PagedItemProvider<DeviceAudit>(exportPageSize, FetchAudits);
            List<String> filters = FilterSelection.GetFilterDescriptions();
            // The callback builds the report layout from whatever rows the export service hands
            // it.
            ExportServiceFacade.ExportDeviceAuditTrail(itemProvider, filters, PageSource.TotalItemCount,
                Settings.CurrentUser, null, truncateResults,
                items => GenerateReportConfig(items, ReportSettingsType.Export));
        }

        /// <summary>
        /// Same rule as export: the access permission always, and the archive print permission only
        /// when not on a source database.
        /// </summary>
        public Boolean ShowPrintButton => Settings.HasPermission(Permission.PrintAnalyzerAuditTrail) &&
                                          (DataSourceManager.IsSourceDatabase || Settings.HasPermission(Permission.PrintArchiveData));

        /// <summary>
        /// Same empty-result rule as CanExport.
        /// </summary>
        private Boolean CanPrint()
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
                // Unlike export, print stops completely above the PDF cap rather than truncating.
                if (PageSource.TotalItemCount > MaxPdfResults)
                {
                    DialogEventBus.ShowError(this, string.Format(DsResources.Error_MaxResultsExceeded, MaxPdfResults));
                    return;
                }
                // Build report as PDF and show it in the preview
                var itemProvider = new PagedItemProvider<DeviceAudit>(10000, FetchAudits);
                var config = GenerateReportConfig(itemProvider, ReportSettingsType.Print);
                // A random file name in the application temp directory gives each preview its own
                // PDF target.
                config.PdfPath = Path.Combine(AppConstants.ApplicationTempDir, Path.GetRandomFileName());

                DialogEventBus.ShowReportPreview(this, config, null);
            }
            catch (Exception ex)
            {
                // Failures are logged only; the user sees no error dialog here.
                Log.Error("Exception in Print()", ex);
            }
        }

        //----------------------------------------------------
        public Boolean ShowCreateReportButton => DataSourceManager.IsSourceDatabase && Settings.HasPermission(Permission.SignAnalyzerAuditTrail);

        /// <summary>
        /// Signed reports require a source database and the signing permission, as well as at least
        /// one row.
        /// </summary>
        private Boolean CanCreateReport()
        {
            return PageSource.TotalItemCount > 0 && ShowCreateReportButton;
        }

        private void CreateReport()
        {
            if (!CanCreateReport())
            {
                return;
            }
            try
            {
                // The cap is checked first, which also keeps the Int16 cast below in range, since
                // 1000 fits.
                if (PageSource.TotalItemCount > MaxReportResults)
                {
                    DialogEventBus.ShowError(this, string.Format(DsResources.Error_MaxResultsExceeded, MaxReportResults));
                    return;
                }
                // A page size equal to the cap means one fetch returns every allowed row.
                var itemProvider = new PagedItemProvider<DeviceAudit>(MaxReportResults, (pageIndex, pageSize) => FetchAudits(pageIndex, pageSize));
                List<String> filterDescriptions = FilterSelection.GetFilterDescriptions();
                Boolean reportsCreated = DialogEventBus.CreateDeviceAuditReport(this, itemProvider, (Int16)PageSource.TotalItemCount, filterDescriptions);
                if (reportsCreated)
                {
                    // Lets the host switch to the reports view only when something was actually
                    // produced.
                    ShowReports?.Invoke(this, EventArgs.Empty);
                }
            }
            catch (Exception ex)
            {
                Log.Error("Exception in CreateReport()", ex);
            }
        }
        //----------------------------------------------------
        private ReportCriteria GenerateReportConfig(IEnumerable<DeviceAudit> values, ReportSettingsType type)
        {
            String json = ReportService.LoadDeviceAuditReportJson(
                ReportService.SerializeToJson(values.Select(p => new AnalyzerAuditEntryVM(p))),
                new ReportSettings(type) { AppliedFilters = FilterSelection.GetFilterDescriptions() });
            return new ReportCriteria { Json = json, Name = DsResources.Report_DeviceAuditReport, ReportTemplate = "hvds-report", Landscape = ReportService.IsLandscape(json) };
        }

        //----------------------------------------------------
        private PagedResult<DeviceAudit> FetchAudits(Int32 pageIndex, Int32 pageSize)
        {
            var filters = FilterSelection.GetSearchFilters();
            var sortOptions = Sorter.GetActiveSort();
            var query = SearchDataFactory.CreateDeviceAuditSearch(pageIndex, pageSize, filters, sortOptions);
            return DataServiceUtil.FetchPagedSearch(query, DataSourceManager.ActiveDataSource, new List<IQueryableFilter<DeviceAudit>>() { GetAccessFilter() });
        }

        /// <summary>
        /// Adapts FetchAudits to the pager by returning the total row count through the out
        /// parameter and wrapping each row in an entry view model.
        /// </summary>
        private IEnumerable<AnalyzerAuditEntryVM> Search(Int32 pageIndex, Int32 pageSize, out Int32 totalNumElements)
        {
            var pagedResults = FetchAudits(pageIndex, pageSize);
            totalNumElements = pagedResults.TotalRowCount;
            return pagedResults.Rows.Select(p => new AnalyzerAuditEntryVM(p));
        }

        /// <summary>
        /// Refetches one entry by its DeviceAuditID; returns null when the fetch returns nothing.
        /// </summary>
        private AnalyzerAuditEntryVM LoadItem(AnalyzerAuditEntryVM item)
        {
            AuditDataService dataService = new AuditDataService(DataSourceManager.ActiveDataSource);
            DeviceAudit deviceAudit = dataService.FetchDeviceAuditHistory(item.DeviceAuditID);
            if (deviceAudit == null)
            {
                return null;
            }
            return new AnalyzerAuditEntryVM(deviceAudit);
        }

        /// <summary>
        /// Moving to a later page selects its first row and moving to an earlier page selects its
        /// last row, so stepping through rows continues naturally across page boundaries. On a
        /// reload of the same page the previously selected audit is found again by id, or the first
        /// row is selected if it is gone.
        /// </summary>
        private void HandlePageSourceReloaded(object sender, PageReloadedEventArgs e)
        {
            AnalyzerAuditEntryVM value = SelectedAudit;
            if (e.CurrentPage > e.PreviousPage)
            {
                value = PageSource.Items.FirstOrDefault();
            }
            else if (e.CurrentPage < e.PreviousPage)
            {
                value = PageSource.Items.LastOrDefault();
            }
            else
            {
                value = PageSource.Items.FirstOrDefault(p => p.DeviceAuditID == SelectedAudit?.DeviceAuditID) ?? PageSource.Items.FirstOrDefault();
            }
            SelectedAudit = value;
        }

        /// <summary>
        /// Limits results to entries whose time-matched region, site or location, or whose
        /// analyzer, is among the user's access items. It takes the id matching the current access
        /// level from each item through Value, and returns null for any other access level.
        /// </summary>
        private IQueryableFilter<DeviceAudit> GetAccessFilter()
        {
            IEnumerable<UserAccessLevelItem> accessLevelItems = Settings.CurrentAccessLevelItems;
            switch (Settings.CurrentAccessLevelType)
            {
                case AccessLevelType.Region:
                    return new ExpressionInFilter<DeviceAudit, Int32>(RegionExpression, accessLevelItems.Select(p => p.RegionId.Value));
                case AccessLevelType.Site:
                    return new ExpressionInFilter<DeviceAudit, Int32>(SiteExpression, accessLevelItems.Select(p => p.SiteId.Value));
                case AccessLevelType.Location:
                    return new ExpressionInFilter<DeviceAudit, Int32>(LocationExpression, accessLevelItems.Select(p => p.LocationId.Value));
                case AccessLevelType.Analyzer:
                    return new ExpressionInFilter<DeviceAudit, Int32>(AnalyzerExpression, accessLevelItems.Select(p => p.AnalyzerId.Value));
                default:
                    return null;
            }
        }
        #endregion
    }
}
