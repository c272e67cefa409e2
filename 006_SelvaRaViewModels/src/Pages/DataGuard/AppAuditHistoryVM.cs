/*
 * Drives a paged, filterable and sortable audit-trail screen for one application type. The
 * constructor builds the filter list, the paging source and the sorter, and wires their change
 * events: filter changes rebind the data and sort changes reload the current items. Both paths end
 * in FetchAudits, which joins the active filters, an app-type filter and the active sort into one
 * search against the active data source. Visibility depends on a view permission and a HasData
 * flag that UpdateVisibility recomputes from event-bus notifications. Export, print and report
 * creation reuse FetchAudits through a paged provider, and each is capped by its own row limit.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Input;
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
using SelvaRa.Objects.Data.Search;
using SelvaRa.Objects.Data.Search.Constants;
using SelvaRa.Objects.DataPro.Constants;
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
using SelvaRa.ViewModels.Controls;
using SelvaRa.ViewModels.Data;
using SelvaRa.ViewModels.Data.Filters;
using AppType = SelvaRa.Objects.Data.Constants.AppType;

namespace SelvaRa.ViewModels.Pages.DataGuard
{
    /// <summary>
    /// A tab context that owns its filter, paging and sorting view models for its whole lifetime,
    /// and its event-bus subscriptions until Dispose.
    /// </summary>
    public class AppAuditHistoryVM : DataTabContext, IDisposable
    {
        /// <summary>
        /// Raised only after DialogEventBus.CreateAppAuditReport reports that a report was actually
        /// created.
        /// </summary>
        public event EventHandler ShowReports;

        public AppAuditHistoryVM(string header, AppType appType) : base(header)
        {
            // The app type is fixed for the instance. It selects the event-bus subscriptions, the
            // app-type search filter, the report type and the report name.
            _appType = appType;
            if (_appType == AppType.SelvaRa)
            {
                _viewPermission = Permission.ViewSelvaRaAuditTrail;
                _printPermission = Permission.PrintSelvaRaAuditTrail;
                _exportPermission = Permission.ExportSelvaRaAuditTrail;
            }
            else
            {
                _viewPermission = Permission.ViewSelvaRaAuditTrail;
                _printPermission = Permission.PrintSelvaRaAuditTrail;
                _exportPermission = Permission.ExportSelvaRaAuditTrail;
            }

            var filterOptions = new List<FilterOption>
            {
                new FilterOption(
                    DsResources.Timestamp,
                    new DateFilterItem(
                        DsResources.Timestamp,
                        new SearchFilterProperties(
                            AppAuditPropertyType.Timestamp,
                            DateComparisonType.Day_Only))),
                new FilterOption(
                    DsResources.Audit_EventCode,
                    new IntegerFilterItem(
                        DsResources.Audit_EventCode,
                        new SearchFilterProperties(
                            AppAuditPropertyType.ActionId,
                            DateComparisonType.Day_Only))),
                new FilterOption(
                    DsResources.Audit_Event,
                    new AppAuditEventFilterItem(
                        DsResources.Audit_Event)),
                new FilterOption(
                    DsResources.Details,
                    new TextFilterItem(
                        DsResources.Details,
                        new SearchFilterProperties(
                            AppAuditPropertyType.Details,
                            DateComparisonType.Day_Only))),
                new FilterOption(
                    DsResources.Audit_OldValue,
                    new TextFilterItem(
                        DsResources.Audit_OldValue,
                        new SearchFilterProperties(
                            AppAuditPropertyType.OldValue,
                            DateComparisonType.Day_Only))),
                new FilterOption(
                    DsResources.Audit_NewValue,
                    new TextFilterItem(
                        DsResources.Audit_NewValue,
                        new SearchFilterProperties(
                            AppAuditPropertyType.NewValue,
                            DateComparisonType.Day_Only)))
            };

            // The signature filter is offered only while DataGuard is enabled, so the filter list
            // differs between those two settings.
            if (Settings.IsDataGuardEnabled)
            {
                filterOptions.Add(new FilterOption(
                    DsResources.Signature,
                    new TextFilterItem(
                        DsResources.Signature,
                        new SearchFilterProperties(
                            AppAuditPropertyType.FullName,
                            DateComparisonType.Day_Only))));
            }

            filterOptions.Add(new FilterOption(
                DsResources.Comments,
                new TextFilterItem(
                    DsResources.Comments,
                    new SearchFilterProperties(
                        AppAuditPropertyType.Comments,
                        DateComparisonType.Day_Only))));
            filterOptions.Add(new FilterOption(
                DsResources.Data_Reviewed,
                new BooleanFilterItem(
                    DsResources.Data_Reviewed,
                    new SearchFilterProperties(
                        AppAuditPropertyType.Reviewed,
                        DateComparisonType.Day_Only),
                    DsResources.Audit_ReviewCompleted)));

            // Any change to the filters triggers a full rebind through BindData instead of just
            // reloading the page, so visibility and button state are refreshed as well.
            FilterSelection = new FilterControlViewModel(filterOptions.AsReadOnly());
            FilterSelection.FiltersChanged += delegate(object s, EventArgs e) { BindData(); };

            const Int32 PsMax = PageSize;
            // The paging view model asks Search for each page of PageSize (100) rows and calls
            // LoadItem to refresh a single row.
            PageSource = new PagingViewModel<AppAuditEntryVM>(PsMax, Search, LoadItem);
            // After every reload, HandlePageSourceReloaded picks which row is selected.
            PageSource.Reloaded += HandlePageSourceReloaded;

            // The ordinal expression is built once per instance. It lets the "Event" column sort
            // by localized event name instead of by numeric ActionId.
            Expression<Func<AppAudit, int>> eventOrder = EventNameOrder();
            Sorter = new SortingViewModel(PageSource.Items, false);
            // A sort change only reloads the items; it does not rebind, because the filters and
            // visibility are unchanged.
            Sorter.SortOrderChanged += delegate(object s, EventArgs e) { PageSource.ReloadItems(); };
            Sorter.AddSortOption("Date", AppAuditPropertyType.Timestamp);
            Sorter.AddSortOption("EventCode", AppAuditPropertyType.ActionId);
            // Shares ActionId with "EventCode" but passes eventOrder, so the search orders by the
            // name ordinal rather than the raw code.
            Sorter.AddSortOption("Event", AppAuditPropertyType.ActionId, eventOrder);
            Sorter.AddSortOption("Details", AppAuditPropertyType.Details);
            Sorter.AddSortOption("OldValue", AppAuditPropertyType.OldValue);
            Sorter.AddSortOption("NewValue", AppAuditPropertyType.NewValue);
            Sorter.AddSortOption("Comments", AppAuditPropertyType.Comments);
            // With no column chosen, the newest entries come first.
            Sorter.DefaultSort = new SortItem(AppAuditPropertyType.Timestamp, OrderByType.Descending);

            SupportsArchiveData = true;
            _bindManager.RebindOnSettingChanged = true;

            // SelvaRa screens rebind when their audit trail changes. Other app types
            // recompute visibility whenever the data source or data changes.
            if (_appType == AppType.SelvaRa)
            {
                EventBus.DsAuditTrailUpdated += HandleDsAuditTrailUpdated;
            }
            else
            {
                EventBus.DataSourceChanged += UpdateVisibility;
                EventBus.DataUpdated += UpdateVisibility;
            }

            // Runs once at construction so HasData is set before the first bind reads IsVisible.
            UpdateVisibility(this, EventArgs.Empty);
        }

        /// <summary>
        /// Builds p =&gt; ordinal, where ordinal is the position of the row's (AppTypeId, ActionId)
        /// event in a case-insensitive, current-culture sort of every DataPro and SelvaRaPlus
        /// event name. Sorting on this number therefore sorts by event name.
        /// </summary>
        private static Expression<Func<AppAudit, int>> EventNameOrder()
        {
            // Every condition in the tree reads AppTypeId and ActionId from this single parameter,
            // so the finished lambda has one input.
            var parameter = Expression.Parameter(typeof(AppAudit), "p");
            var appTypeId = SearchUtils.GetEntityPropertyAsExpression(parameter, "AppTypeId");
            var actionId = SearchUtils.GetEntityPropertyAsExpression(parameter, "ActionId");
            var dsPlusEvents = Enum.GetValues(typeof(DsAuditEvent)).Cast<int>().Select(
                p => Tuple.Create(EnumNames.GetName((DsAuditEvent)p), p, AppType.SelvaRa));
            var dpEvents = Enum.GetValues(typeof(DpAuditEvent)).Cast<int>().Select(
                p => Tuple.Create(EnumNames.GetName((DpAuditEvent)p), p, AppType.DataPro2));
            // Union keeps entries from both enums even when they share a code, because the AppType
            // member of the tuples differs.
            var allEvents = dpEvents.Union(dsPlusEvents).ToList();

            // Once this sort is done, the list index is the name rank, and that index becomes the
            // ordinal assigned below.
            allEvents.Sort((p1, p2) => StringComparer.CurrentCultureIgnoreCase.Compare(p1.Item1, p2.Item1));
            // Each entry becomes (ordinal, ActionId, test matching ActionId and AppTypeId). The
            // list is then reordered by ActionId so RecursiveBuild can split it on code ranges.
            var enumeratedEvents = allEvents.Select((p, ordinal) => Tuple.Create(ordinal, p.Item2,
                Expression.AndAlso(
                    Expression.Equal(actionId, Expression.Convert(Expression.Constant(p.Item2), typeof(Int32))),
                    Expression.Equal(appTypeId, Expression.Convert(Expression.Constant(p.Item3), typeof(Int32))))))
                .OrderBy(p => p.Item2).ToList();

            // Folds a leaf group into nested conditionals. The first item becomes the innermost
            // constant and acts as the fallback. Each later item wraps the result as "if its test
            // matches, its ordinal, else the previous expression". Example: [(3,a),(0,b)] yields b
            // ? 0 : 3.
            Expression Build(IEnumerable<Tuple<int, int, BinaryExpression>> items)
            {
                return items.Aggregate((Expression)null, (next, item) =>
                {
                    if (next != null)
                    {
                        return Expression.Condition(item.Item3, Expression.Constant(item.Item1), next);
                    }
                    return Expression.Constant(item.Item1);
                });
            }

            // Builds a binary search on ActionId over the code-sorted items, descending at most
            // branches levels before Build chains the remaining items. This keeps the depth of
            // nested conditionals roughly logarithmic in the number of events.
            Expression RecursiveBuild(List<Tuple<int, int, BinaryExpression>> items, int branches)
            {
                // Lists of up to four entries are reduced to distinct codes before the midpoint is
                // chosen. Otherwise codes shared by both enums could put the midpoint on a
                // duplicate and stop the split from separating anything.
                var uniqueEventItems = items.Count > 4 ? items : items.DistinctBy(p => p.Item2).ToList();
                // The midpoint is the code at index ceil(n/2)-1. Example: six entries give index
                // 2, so codes up to and including the third entry's code go to the lesser side.
                var mid = uniqueEventItems.ElementAt((int)Math.Ceiling(uniqueEventItems.Count / 2d) - 1).Item2;
                var lesserItems = items.Where(p => p.Item2 <= mid).ToList();
                var greaterItems = items.Where(p => p.Item2 > mid).ToList();

                Expression val = null;
                if (lesserItems.Any() && greaterItems.Any())
                {
                    // Both halves are non-empty, so a single ActionId comparison picks the half,
                    // and each half recurses while depth remains.
                    val = Expression.Condition(Expression.LessThanOrEqual(actionId, Expression.Constant(mid)),
                        (branches > 0 ? RecursiveBuild(lesserItems, branches - 1) : Build(lesserItems)),
                        (branches > 0 ? RecursiveBuild(greaterItems, branches - 1) : Build(greaterItems)));
                }
                else
                {
                    // Everything fell on one side of the midpoint. If that side still holds more
                    // than one distinct code, it is split again with one less level; otherwise all
                    // entries share a code and only the AppTypeId tests can tell them apart, which
                    // Build handles.
                    var itemSource = lesserItems.Any() ? lesserItems : greaterItems;
                    val = itemSource.Any(p => p.Item2 != itemSource.ElementAt(0).Item2) ?
                        RecursiveBuild(itemSource, branches - 1) :
                        Build(itemSource);
                }
                return val;
            }

            // Eight levels of binary splitting allow up to 256 leaf groups before chaining takes
            // over.
            var expr = RecursiveBuild(enumeratedEvents, 8);
            var lmbda = Expression.Lambda<Func<AppAudit, int>>(expr, parameter);
            return lmbda;
        }

        public PagingViewModel<AppAuditEntryVM> PageSource { get; }

        public SortingViewModel Sorter { get; }

        public FilterControlViewModel FilterSelection { get; }

        /// <summary>
        /// Notifies with PropertyChanging when set; HandlePageSourceReloaded is what sets it after
        /// each reload.
        /// </summary>
        public AppAuditEntryVM SelectedAudit
        {
            get => GetNotifyProperty<AppAuditEntryVM>();
            set => SetNotifyProperty(value, NotifyType.PropertyChanging);
        }

        public ICommand ExportCommand
        {
            get
            {
                // The command is created and stored only when nothing is stored yet.
                // NotifyType.None stores it without raising a change notification.
                var command = GetNotifyProperty<ICommand>();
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
                var command = GetNotifyProperty<ICommand>();
                if (command == null)
                {
                    command = new RelayCommand(p => Print(), p => CanPrint());
                    SetNotifyProperty(command, NotifyType.None);
                }
                return command;
            }
        }

        public ICommand CreateReportCommand
        {
            get
            {
                var command = GetNotifyProperty<ICommand>();
                if (command == null)
                {
                    command = new RelayCommand(p => CreateReport(), p => CanCreateReport());
                    SetNotifyProperty(command, NotifyType.None);
                }
                return command;
            }
        }

        /// <summary>
        /// Requires the export permission. When the source is not the live database,
        /// ExportArchiveData is also needed. At least one data export format must be enabled.
        /// </summary>
        public bool ShowExportButton =>
            (Settings.HasPermission(_exportPermission)) &&
            (DataSourceManager.IsSourceDatabase || Settings.HasPermission(Permission.ExportArchiveData)) &&
            Settings.EnabledExportTypes.HasDataExportType();

        private bool CanExport()
        {
            return (PageSource.TotalItemCount > 0) && (ShowExportButton);
        }

        private void Export()
        {
            if (!CanExport())
            {
                return;
            }

            // Export pulls rows in blocks of 10,000 through the paged provider, independent of the
            // 100-row screen page.
            var pageSize = 10000;
            var compliantExport = false;
            // If PDF export is enabled and the result exceeds MaxPdfResults (5000), a warning is
            // shown and the export still continues, with compliantExport set to true.
            if (Settings.EnabledExportTypes.HasAnyFlag(ExportFormat.Pdf | ExportFormat.PdfEncrypted) && PageSource.TotalItemCount > MaxPdfResults)
            {
                compliantExport = true;
                var error = string.Format(DsResources.Error_MaxResultsExceeded, MaxPdfResults);
                error += Environment.NewLine + Environment.NewLine + DsResources.Error_PdfExportsDisabled;

                DialogEventBus.ShowWarning(this, error);
            }

            var pagedProvider = new PagedItemProvider<AppAudit>(pageSize, (index, size) => FetchAudits(index, size));
            var filters = FilterSelection.GetFilterDescriptions();
            // The export service gets the total count for progress and a callback that turns each
            // batch of rows into a print-style report configuration.
            ExportServiceFacade.ExportAppAuditTrail(pagedProvider, _appType, filters, PageSource.TotalItemCount, Settings.CurrentUser, null, compliantExport,
                (items) => GenerateReportConfig(items, ReportSettingsType.Print));
        }

        public bool ShowPrintButton => Settings.HasPermission(_printPermission) &&
            (DataSourceManager.IsSourceDatabase || Settings.HasPermission(Permission.PrintArchiveData));

        private bool CanPrint()
        {
            return (PageSource.TotalItemCount > 0) && (ShowPrintButton);
        }

        private void Print()
        {
            if (!CanPrint())
            {
                return;
            }
            try
            {
                // Printing is refused outright above 5000 rows. Unlike export, there is no
                // alternative path here.
                if (PageSource.TotalItemCount > MaxPdfResults)
                {
                    DialogEventBus.ShowError(this, string.Format(DsResources.Error_MaxResultsExceeded, MaxPdfResults));
                    return;
                }

                var pagedProvider = new PagedItemProvider<AppAudit>(10000, FetchAudits);
                var config = GenerateReportConfig(pagedProvider, ReportSettingsType.Print);
                // Each preview gets a new random file name in the application temp directory, so
                // repeated prints do not reuse one PDF path.
                config.PdfPath = Path.Combine(AppConstants.ApplicationTempDir, Path.GetRandomFileName());
                DialogEventBus.ShowReportPreview(this, config);
            }
            catch (Exception exception)
            {
                Log.Error($"Exception in {nameof(Print)}()", exception);
            }
        }

        /// <summary>
        /// Report creation requires the live database as the source; archive data cannot be signed
        /// into a report.
        /// </summary>
        public bool ShowCreateReportButton => (DataSourceManager.IsSourceDatabase && Settings.HasPermission(Permission.SignSelvaRaAuditTrail));

        private bool CanCreateReport()
        {
            return (PageSource.TotalItemCount > 0) && (ShowCreateReportButton);
        }

        private void CreateReport()
        {
            if (!CanCreateReport())
            {
                return;
            }
            try
            {
                // The 1000-row cap also keeps the count within range of the short cast passed to
                // CreateAppAuditReport.
                if (PageSource.TotalItemCount > MaxReportResults)
                {
                    DialogEventBus.ShowError(this, string.Format(DsResources.Error_MaxResultsExceeded, MaxReportResults));
                    return;
                }

                // Every app type other than DataPro2 produces a SelvaRa-type report.
                AuditReportType reportType = 0;
                switch (_appType)
                {
                    case AppType.DataPro2:
                        reportType = AuditReportType.DataPro2;
                        break;
                    default:
                        reportType = AuditReportType.SelvaRa;
                        break;
                }

                // The provider's page size equals the report cap, so an allowed report is fetched
                // in a single page.
                var pagedProvider = new PagedItemProvider<AppAudit>(MaxReportResults, (page, pageSize) => FetchAudits(page, pageSize));
                var filters = FilterSelection.GetFilterDescriptions();
                var reportCreated = DialogEventBus.CreateAppAuditReport(this, pagedProvider, reportType, (short)PageSource.TotalItemCount, filters);
                if (reportCreated)
                {
                    ShowReports?.Invoke(this, EventArgs.Empty);
                }
            }
            catch (Exception exception)
            {
                Log.Error($"Exception in {nameof(CreateReport)}()", exception);
            }
        }

        /// <summary>
        /// Serializes the rows as entry view models to JSON together with the currently applied
        /// filter descriptions. Orientation is then derived from that JSON via
        /// ReportService.IsLandscape.
        /// </summary>
        private ReportCriteria GenerateReportConfig(IEnumerable<AppAudit> values, ReportSettingsType type)
        {
            var json = ReportService.LoadAppAuditReportJson(
                ReportService.SerializeToJson(values.Select(p => new AppAuditEntryVM(p))),
                new ReportSettings(type)
                { AppliedFilters = FilterSelection.GetFilterDescriptions() }, _appType);
            // The report name is built from the localized app-type name and trimmed.
            var name = string.Format(DsResources.Report_AppAuditReport, EnumNames.GetName(_appType)).Trim();

            return new ReportCriteria()
            {
                Json = json,
                Name = name,
                ReportTemplate = "hvds-report",
                Landscape = ReportService.IsLandscape(json)
            };
        }

        /// <summary>
        /// The tab is shown only when the user has the view permission and the last
        /// UpdateVisibility call found data.
        /// </summary>
        public override bool IsVisible => Settings.HasPermission(_viewPermission) && HasData;

        private bool HasData { get; set; }

        /// <summary>
        /// Announces visibility first, then reloads the page, and finally refreshes the print and
        /// export button states, which depend on the data source.
        /// </summary>
        protected override void BindDataInternal()
        {
            OnPropertyChanged(nameof(IsVisible));
            PageSource.ReloadItems();
            OnPropertyChanged(nameof(ShowPrintButton));
            OnPropertyChanged(nameof(ShowExportButton));
        }

        /// <summary>
        /// Also used directly as an event-bus handler, which is why it has the (sender, EventArgs)
        /// signature.
        /// </summary>
        public void UpdateVisibility(object sender, EventArgs e)
        {
            // SelvaRa is always treated as having data. Only other app types query for it.
            var hasAny = true;
            if (_appType != AppType.SelvaRa)
            {
                List<SearchFilter> filters = new List<SearchFilter>()
                {
                    new SearchFilter(AppAuditPropertyType.AppType, SearchComparisonType.EQU, _appType)
                };
                // The active source is checked first. The archive database is consulted only when
                // it is the active source and nothing was found.
                hasAny = DataServiceUtil.HasAny<AppAudit>(DataSourceManager.ActiveDataSource, filters);
                // The second query against the archive database runs only when the archive is the
                // active source and the first query found nothing.
                if (!hasAny && DataSourceManager.ActiveDataSource == DataSourceType.HvdsArchiveDb)
                {
                    hasAny = DataServiceUtil.HasAny<AppAudit>(DataSourceType.HvdsArchiveDb, filters);
                }
            }
            HasData = hasAny;
            OnPropertyChanged(nameof(IsVisible));
        }

        private PagedResult<AppAudit> FetchAudits(int pageIndex, int pageSize)
        {
            // While the tab is hidden, no query is run and an empty result is returned, so paging,
            // export and print all see zero rows.
            if (!IsVisible)
            {
                return new PagedResult<AppAudit>(new List<AppAudit>(), 0, 0, PageSize, 0);
            }

            var filters = FilterSelection.GetSearchFilters();
            // The app-type filter is always added on top of the user's filters, so one screen
            // never shows another app type's entries.
            filters.Add(new SearchFilter(AppAuditPropertyType.AppType, SearchComparisonType.EQU, _appType));
            var sorts = Sorter.GetActiveSort();

            var search = SearchDataFactory.CreateAppAuditSearch(pageIndex, pageSize, filters, sorts);
            return DataServiceUtil.FetchPagedSearch<AppAudit>(search, DataSourceManager.ActiveDataSource);
        }

        /// <summary>
        /// Adapts a paged fetch to the delegate form PagingViewModel expects, passing the total row
        /// count back through the out parameter.
        /// </summary>
        private IEnumerable<AppAuditEntryVM> Search(int pageIndex, int pageSize, out int totalNumElements)
        {
            var searchResult = FetchAudits(pageIndex, pageSize);
            totalNumElements = searchResult.TotalRowCount;
            return searchResult.Rows.Select(p => new AppAuditEntryVM(p));
        }

        private AppAuditEntryVM LoadItem(AppAuditEntryVM item)
        {
            // A single row is reloaded from the active source, like the page it belongs to. A
            // missing entry yields null.
            var audit = new AuditDataService(DataSourceManager.ActiveDataSource).FetchAppAuditEntry(item.AppAuditId);
            if (audit == null)
            {
                return null;
            }
            return new AppAuditEntryVM(audit);
        }

        private void HandleDsAuditTrailUpdated(object sender, EventArgs e)
        {
            // When the SelvaRa audit trail changes, a full rebind runs through the bind manager
            // instead of a plain page reload.
            _bindManager.RebindData();
        }

        private void HandlePageSourceReloaded(object sender, PageReloadedEventArgs e)
        {
            var selectedAudit = SelectedAudit;
            // Paging forward selects the first row of the new page, and paging back selects the
            // last, so the selection stays next to the page boundary that was crossed.
            if (e.CurrentPage > e.PreviousPage)
            {
                selectedAudit = PageSource.Items.FirstOrDefault();
            }
            else if (e.CurrentPage < e.PreviousPage)
            {
                selectedAudit = PageSource.Items.LastOrDefault();
            }
            else
            {
                // On the same page, the previously selected entry is found again by AppAuditId. If
                // it is gone, the first row is selected, or null when the page is empty.
                selectedAudit = PageSource.Items.FirstOrDefault(p => p.AppAuditId == SelectedAudit?.AppAuditId)
                    ?? PageSource.Items.FirstOrDefault();
            }

            SelectedAudit = selectedAudit;
        }

        public override void Dispose()
        {
            base.Dispose();
            // Only the DsAuditTrailUpdated handler is removed here.
            EventBus.DsAuditTrailUpdated -= HandleDsAuditTrailUpdated;
        }

        private readonly AppType _appType;
        private readonly Permission _viewPermission;
        private readonly Permission _printPermission;
        private readonly Permission _exportPermission;
        /// <summary>
        /// Public so the constructor can use it as the screen's page size; it is also the page size
        /// reported by the empty result.
        /// </summary>
        public const int PageSize = 100;
        /// <summary>
        /// Rows above this count block printing and switch exports into compliant mode.
        /// </summary>
        private const int MaxPdfResults = 5000;
        /// <summary>
        /// Upper limit for report creation; it also sets the provider page size for reports.
        /// </summary>
        private const int MaxReportResults = 1000;
    }
}
