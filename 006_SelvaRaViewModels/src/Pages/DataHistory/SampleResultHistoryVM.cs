/*
 * Builds the data-history tab that lists sample results a page at a time, with filters, sorting,
 * graphing, export, printing and report creation over the same search. The constructor sets up the
 * filter tree, the pager and the sorter. A change to filters or sort order calls BindData, which
 * reloads the pager. The pager calls Search, which calls FetchSamples. FetchSamples joins the
 * user's filters and sort with permission, rejected-result and access-level filters before the
 * paged database query. Graph, Export, Print and CreateReport all reuse FetchSamples through paged
 * providers, so their output follows the filters on screen. The static constructor builds the
 * expression trees that map a sample to its analyzer, location, site and region; the geography
 * filters and the access filter both depend on them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Input;
using System.IO;
using System.Linq.Expressions;
using SelvaRa.Library.Extensions;
using SelvaRa.Localization;
using SelvaRa.Library;
using SelvaRa.Library.Data.Queries;
using SelvaRa.Library.Logging;
using SelvaRa.Library.Wpf;
using SelvaRa.Library.Wpf.Paging;
using SelvaRa.Objects.Application;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Data.Search;
using SelvaRa.Objects.Data.Search.Constants;
using SelvaRa.Objects.Events;
using SelvaRa.Objects.Formatting;
using SelvaRa.Objects.Report;
using SelvaRa.Objects.Search;
using SelvaRa.Objects.Search.Filters;
using SelvaRa.Services;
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
using AnalyzerType = SelvaRa.Objects.Data.Constants.AnalyzerType;
using ProtocolType = SelvaRa.Objects.Data.Constants.ProtocolType;
using SampleType = SelvaRa.Objects.Data.Constants.SampleType;

namespace SelvaRa.ViewModels.Pages.DataHistory
{
    /// <summary>
    /// Instance members read the static expressions. The runtime runs the static constructor before
    /// the first instance is built, so the geography filters created here always get non-null
    /// selectors.
    /// </summary>
    public class SampleResultHistoryVM : DataTabContext
    {
        /// <summary>
        /// Rows per screen page given to the pager; FetchSamples also puts it in the empty result
        /// it returns when viewing is not permitted.
        /// </summary>
        const int PageSize = 100;

        /// <summary>
        /// Row limit for graphing, printing and PDF export. Above it, Graph and Print refuse to
        /// run, and Export drops its PDF formats with a warning.
        /// </summary>
        const int MaxPdfResults = 5000;
        /// <summary>
        /// Row limit for CreateReport, which is also the page size of its provider, so a permitted
        /// report is always read in one page.
        /// </summary>
        const int MaxReportResults = 1000;

        /// <summary>
        /// Raised only after the report dialog reports success, so that listeners can switch to the
        /// reports view.
        /// </summary>
        public event EventHandler ShowReports;

        /// <summary>
        /// Selectors from a sample to its analyzer, location, site and region ids. The static
        /// constructor builds them, and both the geography filters and GetAccessFilter use them.
        /// </summary>
        static readonly LambdaExpression AnalyzerExpression;
        static readonly LambdaExpression LocationExpression;
        static readonly LambdaExpression SiteExpression;
        static readonly LambdaExpression RegionExpression;

        /// <summary>
        /// Kept as fields because the list of choices is unknown at construction;
        /// ReloadGeographyInternal fills them in later.
        /// </summary>
        readonly ListFilterItem _regionFilter;
        readonly ListFilterItem _siteFilter;
        readonly ListFilterItem _locationFilter;

        /// <summary>
        /// Order matters here: the filters and the pager must exist before the sorter, which takes
        /// PageSource.Items, and before the event handlers that call BindData.
        /// </summary>
        public SampleResultHistoryVM() : base(DsResources.Data_Samples)
        {
            // The active source may be an archive rather than the live database; several Show*
            // properties check DataSourceManager.IsSourceDatabase for that reason.
            SupportsArchiveData = true;

            // Unknown is left out of the offered sample types, so it can never be picked as a
            // filter value.
            var sampleTypes = EnumUtil.GetSampleTypes()
                .Where(p => p != SampleType.Unknown).Select(p => new SelectableItem<object>(p, p.GetName()));

            // GetSampleModes is called with true, and the result is passed through without further
            // filtering.
            var sampleModes = EnumUtil.GetSampleModes(true).Select(p => new SelectableItem<object>(p, p.GetName()));

            var realAnalyzerTypes = EnumUtil.GetRealAnalyzerTypes().Select(p => new SelectableItem<object>(p, p.GetName()));

            // A sample with no ProtocolResultId maps to 0 and is not read through ProtocolResult.
            // The protocol-type filter therefore always compares an int and has a value for
            // samples without a protocol.
            Expression<Func<SampleResult, int?>> protocolTypeSelector =
                sample => sample.VialResult.ProtocolResultId == null ? 0 : sample.VialResult.ProtocolResult.ProtocolTypeId;

            // Every protocol type this product imports is offered, with None for samples that have
            // no protocol; HV_Pharma, which no import gives and which has no name, is left out.
            var protocolTypes = EnumUtil.GetProtocolTypes(true)
                .Where(p => p != ProtocolType.HV_Pharma)
                .Select(p => new SelectableItem<object>(p, p.GetName()));

            //---------------------------------------------
            //generate and save fitlers
            //---------------------------------------------

            List<FilterOption> options = new List<FilterOption>();

            // Day_Only compares on the calendar day, so a sample at any time on the chosen day
            // matches that day.
            options.Add(new FilterOption(DsResources.Timestamp,
                new DateFilterItem(DsResources.Timestamp, new SearchFilterProperties(SampleResultPropertyType.Timestamp, DateComparisonType.Day_Only))));

            options.Add(new DisplayFilterOption(
                DsResources.AnalyzerSerialNumber,
                new TextFilterItem(DsResources.AnalyzerSerialNumber,
                new SearchFilterProperties(SampleResultPropertyType.AnalyzerSerialNumber))
                , DisplayDataType.AnalyzerSN));

            // Held in a variable so the AnalyzerTypeActivated handler below can replace its
            // choices after construction.
            var analyzerTypesItem = new ListFilterItem(
                DsResources.AnalyzerType,
                new FilterOptionList(realAnalyzerTypes),
                new SearchFilterProperties(SampleResultPropertyType.AnalyzerType),
                false);

            // When an analyzer type is activated, the choices are rebuilt from EnumUtil so the
            // newly active type appears without recreating the page.
            EventBus.AnalyzerTypeActivated += (s, e) =>
                {
                    analyzerTypesItem.AvailableValues = new FilterOptionList(EnumUtil.GetRealAnalyzerTypes().Select(p =>
                        new SelectableItem<object>(p, p.GetName())));
                };

            options.Add(new DisplayFilterOption(DsResources.AnalyzerType, analyzerTypesItem, DisplayDataType.AnalyzerType));

            // Analyzer serial number, type and name all filter against the analyzer linked to the
            // sample's vial result.
            options.Add(new DisplayFilterOption(DsResources.AnalyzerName,
                 new TextFilterItem(DsResources.AnalyzerName,
                 new SearchFilterProperties(SampleResultPropertyType.AnalyzerName))
                , DisplayDataType.AnalyzerName));

            options.Add(new DisplayFilterOption(
                DsResources.ProtocolName,
                new TextFilterItem(DsResources.ProtocolName,
                new SearchFilterProperties(SampleResultPropertyType.ProtocolName))
                , DisplayDataType.SampleResultProtocol));

            // Uses the selector above instead of a plain property, so the ProtocolType filter
            // matches samples that have no protocol result.
            options.Add(new DisplayFilterOption(
                DsResources.ProtocolType,
                new ListFilterItem(
                    DsResources.ProtocolType,
                     new FilterOptionList(protocolTypes),
                     new SearchFilterProperties(SampleResultPropertyType.ProtocolType, protocolTypeSelector),
                     false),
                DisplayDataType.SampleResultProtocol));

            options.Add(new FilterOption(
                DsResources.SampleName,
                new TextFilterItem(DsResources.SampleName,
                 new SearchFilterProperties(SampleResultPropertyType.SampleName))
                 ));

            options.Add(new DisplayFilterOption(
                DsResources.SampleType,
                new ListFilterItem(
                    DsResources.SampleType,
                     new FilterOptionList(sampleTypes),
                     new SearchFilterProperties(SampleResultPropertyType.SampleType),
                     false),
                DisplayDataType.SampleType));

            options.Add(new DisplayFilterOption(
                DsResources.SampleMode,
                new ListFilterItem(
                    DsResources.SampleMode,
                     new FilterOptionList(sampleModes),
                     new SearchFilterProperties(SampleResultPropertyType.SampleMode),
                     false),
                DisplayDataType.SampleResultMode));

            // The values are booleans matched against IsReject. Choosing both is the same as no
            // filter on this field.
            var rejectedChoices = new List<SelectableItem<object>>()
                {
                    new SelectableItem<object>(true, DsResources.Rejected),
                    new SelectableItem<object>(false, DsResources.NotRejected)
                };

            // This filter is offered to the user. FetchSamples still adds its own IsReject = false
            // filter whenever rejected reps are hidden in the display settings.
            options.Add(new DisplayFilterOption(
                DsResources.Rejected,
                new ListFilterItem(
                    DsResources.Rejected,
                     new FilterOptionList(rejectedChoices),
                     new SearchFilterProperties(SampleResultPropertyType.IsReject),
                     false),
                DisplayDataType.RejectedReps));

            //---------------------------------------------
            var results = new FilterOption(DsResources.Results, (List<FilterOption>)null);
            // A group header with no filter of its own; the measured-value filters below are added
            // as its children.
            options.Add(results);

            // Each result value uses a DoubleFilterItem on its own SampleResult property, paired
            // with the matching DisplayDataType.
            results.Add(new DisplayFilterOption(
                       DsResources.TOC,
                       new DoubleFilterItem(DsResources.TOC,
                       new SearchFilterProperties(SampleResultPropertyType.TOC)),
                       DisplayDataType.TOC));

            results.Add(new DisplayFilterOption(
                       DsResources.TC,
                       new DoubleFilterItem(DsResources.TC,
                       new SearchFilterProperties(SampleResultPropertyType.TC)),
                       DisplayDataType.TC));

            results.Add(new DisplayFilterOption(
                       DsResources.IC,
                       new DoubleFilterItem(DsResources.IC,
                       new SearchFilterProperties(SampleResultPropertyType.IC)),
                       DisplayDataType.IC));

            results.Add(new DisplayFilterOption(
                       DsResources.rCond,
                       new DoubleFilterItem(DsResources.rCond,
                       new SearchFilterProperties(SampleResultPropertyType.RCond)),
                       DisplayDataType.RCond));

            results.Add(new DisplayFilterOption(
                       DsResources.Res,
                       new DoubleFilterItem(DsResources.Res,
                       new SearchFilterProperties(SampleResultPropertyType.Res)),
                       DisplayDataType.Res));

            results.Add(new DisplayFilterOption(
                       DsResources.Temp,
                       new DoubleFilterItem(DsResources.Temp,
                       new SearchFilterProperties(SampleResultPropertyType.Temp)),
                       DisplayDataType.Temp));

            results.Add(new DisplayFilterOption(
                       DsResources.tCond,
                       new DoubleFilterItem(DsResources.tCond,
                       new SearchFilterProperties(SampleResultPropertyType.TCond)),
                       DisplayDataType.TCond));

            results.Add(new DisplayFilterOption(
                       DsResources.tRes,
                       new DoubleFilterItem(DsResources.tRes,
                       new SearchFilterProperties(SampleResultPropertyType.TRes)),
                       DisplayDataType.TRes));

            //Geography

            var geography = new FilterOption(DsResources.Filter_Geography, (List<FilterOption>)null);
            // A second header for location, site and region. Their filters use the history-based
            // selectors from the static constructor rather than a direct column.
            options.Add(geography);

            // The choices start as null. They are set in ReloadGeographyInternal, and only when
            // DataGuard is enabled.
            _locationFilter = new ListFilterItem(
                DsResources.Location,
                null,
                new SearchFilterProperties(LocationPropertyType.Location, LocationExpression),
                false);

            geography.Add(new DisplayFilterOption(
                   DsResources.Location,
                   _locationFilter,
                   DisplayDataType.Location));

            _siteFilter = new ListFilterItem(
                   DsResources.Site,
                   null,
                   new SearchFilterProperties(LocationPropertyType.Site, SiteExpression),
                   false);

            geography.Add(new DisplayFilterOption(
                   DsResources.Site,
                   _siteFilter,
                   DisplayDataType.Site));

            _regionFilter = new ListFilterItem(
                   DsResources.Region,
                   null,
                   new SearchFilterProperties(LocationPropertyType.Region, RegionExpression),
                   false);

            geography.Add(new DisplayFilterOption(
                   DsResources.Region,
                   _regionFilter,
                   DisplayDataType.Region));

            // FilterControlViewModel receives a read-only view of the option tree, so the
            // top-level list cannot be changed after this point.
            this.FilterSelection = new FilterControlViewModel(options.AsReadOnly());

            // Every change to a filter reruns the search from BindData, which in turn reloads the
            // pager.
            FilterSelection.FiltersChanged += (s, e) => this.BindData();

            // The pager calls Search for each page and LoadItem for a single row, PageSize rows at
            // a time.
            PageSource = new PagingViewModel<SampleResultVM>(PageSize, Search, LoadItem);
            // After each reload the selection is carried over by HandlePageSourceReloaded.
            PageSource.Reloaded += HandlePageSourceReloaded;

            //---------------------------------------------
            //generate and save sorting options
            //---------------------------------------------
            var analyzerTypeOrder = SearchUtils.EnumNameOrder<SampleResult, AnalyzerType>(result => result.VialResult.Analyzer.AnalyzerTypeId);
            // The three enum columns get an ordering built by SearchUtils.EnumNameOrder instead of
            // the raw id. They are passed as the third argument of AddSortOption below.
            var sampleTypeOrder = SearchUtils.EnumNameOrder<SampleResult, SampleType>(result => result.VialResult.SampleTypeId);
            var sampleModeOrder = SearchUtils.EnumNameOrder<SampleResult, VialModeType>(result => result.VialResult.VialModeId);

            // Needs PageSource to exist already, because the sorter is bound to its Items
            // collection.
            this.Sorter = new SortingViewModel(this.PageSource.Items, false);
            Sorter.SortOrderChanged += (s, e) => this.BindData();

            // The string keys name sort columns and are mapped to the search property each one
            // sorts on.
            Sorter.AddSortOption("Timestamp", SampleResultPropertyType.Timestamp);
            Sorter.AddSortOption("SampleName", SampleResultPropertyType.SampleName);
            Sorter.AddSortOption("SampleType", SampleResultPropertyType.SampleType, sampleTypeOrder);
            Sorter.AddSortOption("AnalyzerName", SampleResultPropertyType.AnalyzerName);
            Sorter.AddSortOption("AnalyzerType", SampleResultPropertyType.AnalyzerType, analyzerTypeOrder);
            Sorter.AddSortOption("AnalyzerSN", SampleResultPropertyType.AnalyzerSerialNumber);
            Sorter.AddSortOption("ProtocolName", SampleResultPropertyType.ProtocolName);
            Sorter.AddSortOption("SampleMode", SampleResultPropertyType.SampleMode, sampleModeOrder);

            // Used when no column is chosen, so the search always has an order, by Timestamp.
            Sorter.DefaultSort = new SortItem(SampleResultPropertyType.Timestamp);

            // FetchSamples reads permissions, the rejected-rep display setting and the access
            // level on every call. A rebind after a setting change therefore reruns the search
            // with the new values.
            this._bindManager.RebindOnSettingChanged = true;
        }

        #region Properties

        public PagingViewModel<SampleResultVM> PageSource { get; }

        public SortingViewModel Sorter { get; }

        public IEnumerable<SampleResultVM> SampleResults
        {
            get { return GetNotifyProperty<IEnumerable<SampleResultVM>>(); }
            private set
            {
                SetNotifyProperty(value, NotifyType.Update);
            }
        }

        /// <summary>
        /// Kept across page reloads by HandlePageSourceReloaded.
        /// </summary>
        public SampleResultVM SelectedSampleResult
        {
            get { return GetNotifyProperty<SampleResultVM>(); }
            set { SetNotifyProperty(value, NotifyType.Update); }
        }

        public FilterControlViewModel FilterSelection { get; }

        #endregion

        #region Command

        #region Graph Command

        /// <summary>
        /// The command is created on first read and stored with NotifyType.None, so caching it
        /// raises no change notification and later reads return the same instance.
        /// </summary>
        public ICommand ShowGraphCommand
        {
            get
            {
                var command = GetNotifyProperty<ICommand>();
                if (command == null)
                {
                    command = new RelayCommand(p => Graph(), p => CanGraph());
                    SetNotifyProperty(command, NotifyType.None);
                }

                return command;
            }
        }

        /// <summary>
        /// Graphing needs only the ViewTrendGraph permission; unlike export and print, the data
        /// source is not checked.
        /// </summary>
        public bool ShowGraphButton
        {
            get
            {
                return Settings.HasPermission(Permission.ViewTrendGraph);
            }
        }

        /// <summary>
        /// With a total of 0 (no rows, or no view permission in FetchSamples) the command stays
        /// disabled whatever the permissions are.
        /// </summary>
        private bool CanGraph()
        {
            return PageSource.TotalItemCount > 0 && ShowGraphButton;
        }

        /// <summary>
        /// Graph loads every matching row, works out which data series exist, asks the user for
        /// options and shows the chart. Any exception is logged and the chart is not shown.
        /// </summary>
        private void Graph()
        {
            try
            {
                // The limit is checked against the pager's total before anything is loaded, so at
                // most 5000 rows are ever read here.
                if (PageSource.TotalItemCount > MaxPdfResults)
                {
                    DialogEventBus.ShowError(this,
                                             string.Format(DsResources.Error_MaxResultsExceeded, MaxPdfResults));
                    return;
                }

                // A single page of int.MaxValue rows fetches all matching samples in one call.
                var values = FetchSamples(0, int.MaxValue, OrderByType.Ascending).Rows;

                var graphSettings = new GraphUserSettings();

                // Keeps one entry per AnalyzerId; for duplicates the first occurrence in the
                // fetched rows is kept.
                var analyzers = values.Select(p => p.VialResult.Analyzer).DistinctBy(p => p.AnalyzerId);

                var graphMode = GraphMode.AnalyzerComparison;

                // Each flag is true if at least one row has a value in the group. A group with no
                // values at all is not offered as a graph series.
                var hasOrganics = values.Any(p => p.TOC.HasValue || p.IC.HasValue || p.TC.HasValue);
                var hasCond = values.Any(p => p.RCond.HasValue || p.Temp.HasValue || p.TCond.HasValue);

                // Example: if one row has TOC but no row has RCond, Temp or TCond, graphData ends
                // up as Toc|Tc|Ic only. If both groups are present, all six flags are set.
                var graphData = hasOrganics ? (GraphDataType.Toc | GraphDataType.Tc | GraphDataType.Ic) : GraphDataType.None;
                graphData |= hasCond ? (GraphDataType.RCond | GraphDataType.Temp | GraphDataType.TCond) : GraphDataType.None;

                // Returns false when the user cancels, and then nothing further is done.
                if (DialogEventBus.GetGraphOptions(this, graphSettings, graphData, graphMode, analyzers))
                {
                    var chartSettings = new GraphSettings(graphSettings)
                    {
                        ChartTitlePrefix = DsResources.Chart_SamplesPrefix
                    };
                    // The applied filters are passed with the data so the chart can show what the
                    // rows were selected by.
                    var appliedFilters = FilterSelection.GetFilterDescriptions();
                    var data = ReportService.LoadSamplesChartData(values, chartSettings, appliedFilters);
                    // A null result from LoadSamplesChartData is reported as an error instead of
                    // opening an empty chart.
                    if (data != null)
                    {
                        var graphWindowData = new Objects.Events.GraphData
                        {
                            SampleData = data,
                            Settings = chartSettings,
                        };

                        DialogEventBus.ShowGraph(this, graphWindowData, true);
                    }
                    else
                    {
                        DialogEventBus.ShowError(this, DsResources.Error_CreatingSamplesChartData);
                    }
                }
            }
            catch (Exception e)
            {
                Log.Error("Exception in Graph", e);
            }
        }

        #endregion

        #region Export Command

        public ICommand ExportCommand
        {
            get
            {
                var command = GetNotifyProperty<ICommand>();
                if (command == null)
                {
                    command = new RelayCommand(p => Export(), p => CanExport());
                    SetNotifyProperty(command, NotifyType.None);
                }

                return command;
            }
        }

        /// <summary>
        /// All three must hold: the export permission; a live database source or the archive-export
        /// permission; and at least one data export format enabled.
        /// </summary>
        public bool ShowExportButton
        {
            get
            {
                var exportPermission = Settings.HasPermission(Permission.ExportUserResultHistory);
                var canExport = DataSourceManager.IsSourceDatabase || Settings.HasPermission(Permission.ExportArchiveData);

                return exportPermission && canExport && Settings.EnabledExportTypes.HasDataExportType();
            }
        }

        private bool CanExport()
        {
            return PageSource.TotalItemCount > 0 && ShowExportButton;
        }

        /// <summary>
        /// Export reads rows through a paged provider rather than loading them all at once. When
        /// PDF output would exceed the row limit, it continues with the other formats only.
        /// </summary>
        private void Export()
        {
            // Checked again because Export can be reached without the command's CanExecute being
            // evaluated first.
            if (!CanExport()) { return; }

            const int pageSize = 10000;

            var excludeExportTypes = false;

            // Only a problem when a PDF format is enabled and the total is above MaxPdfResults.
            // The user is warned and excludeExportTypes tells the export service to leave those
            // formats out.
            if (Settings.EnabledExportTypes.HasAnyFlag(ExportFormat.Pdf | ExportFormat.PdfEncrypted) &&
                PageSource.TotalItemCount > MaxPdfResults)
            {
                excludeExportTypes = true;
                var message = string.Format(DsResources.Error_MaxResultsExceeded, MaxPdfResults);
                message += Environment.NewLine + Environment.NewLine + DsResources.Error_PdfExportsDisabled;
                DialogEventBus.ShowWarning(this, message);
            }

            // The provider requests 10000-row pages through FetchSamples, which applies the
            // current filters, sort and access rules.
            var provider = new PagedItemProvider<SampleResult>
                (pageSize, (page, pageSz) => FetchSamples(page, pageSz, OrderByType.Descending));

            var appliedFilters = FilterSelection.GetFilterDescriptions();

            // The callback builds report criteria in Export mode for the items the service passes
            // to it.
            ExportServiceFacade.ExportSampleHistory(provider, appliedFilters,
                PageSource.TotalItemCount, Settings.CurrentUser, null, excludeExportTypes,
                items => this.GenerateReportCriteria(items, ReportSettingsType.Export));
        }


        #endregion

        #region Print Command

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

        /// <summary>
        /// Printing needs the print permission, and, for a source that is not the live database,
        /// the archive-print permission as well.
        /// </summary>
        public bool ShowPrintButton
        {
            get
            {
                var printPermission = Settings.HasPermission(Permission.PrintUserResultHistory);
                var canPrint = DataSourceManager.IsSourceDatabase || Settings.HasPermission(Permission.PrintArchiveData);

                return printPermission && canPrint;
            }
        }

        private bool CanPrint()
        {
            return PageSource.TotalItemCount > 0 && ShowPrintButton;
        }

        /// <summary>
        /// Print builds report criteria over every matching row and opens a preview. Any exception
        /// is logged and no preview is shown.
        /// </summary>
        private void Print()
        {
            if (!CanPrint()) { return; }

            try
            {
                // Printing produces a PDF, so the same limit as graphing applies, and printing is
                // refused rather than truncated.
                if (PageSource.TotalItemCount > MaxPdfResults)
                {
                    DialogEventBus.ShowError(this,
                                             string.Format(DsResources.Error_MaxResultsExceeded, MaxPdfResults));
                    return;
                }

                const int pageSize = 10000;

                // Rows are read in 10000-row pages. At most 5000 rows get past the check above, so
                // one page is read.
                var provider = new PagedItemProvider<SampleResult>
                    (pageSize, (page, pageSz) => FetchSamples(page, pageSz, OrderByType.Descending));

                var criteria = GenerateReportCriteria(provider, ReportSettingsType.None);
                // A random file name under the application temp folder gives each preview its own
                // PDF path.
                criteria.PdfPath = Path.Combine(AppConstants.ApplicationTempDir, Path.GetRandomFileName());

                DialogEventBus.ShowReportPreview(this, criteria);
            }
            catch (Exception e)
            {
                Log.Error("Exception in Print()", e);
            }
        }

        #endregion

        #region Create Report Command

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
        /// Reports can only be created from the live database, never from an archive source.
        /// </summary>
        public bool ShowCreateReportButton
        {
            get
            {
                return DataSourceManager.IsSourceDatabase && Settings.HasPermission(Permission.CreateUserResultReports);
            }

        }

        private bool CanCreateReport()
        {
            return PageSource.TotalItemCount > 0 && ShowCreateReportButton;
        }

        /// <summary>
        /// CreateReport hands the paged provider and filter descriptions to the report dialog, then
        /// raises ShowReports if the dialog succeeds.
        /// </summary>
        private void CreateReport()
        {
            if (!CanCreateReport()) { return; }

            try
            {
                // Refused above MaxReportResults. This also keeps the short cast below in range,
                // since 1000 is well under 32767.
                if (PageSource.TotalItemCount > MaxReportResults)
                {
                    DialogEventBus.ShowError(this,
                                             string.Format(DsResources.Error_MaxResultsExceeded, MaxReportResults));
                    return;
                }

                // The page size equals MaxReportResults, so a report that passes the check is
                // fetched as a single page.
                var provider = new PagedItemProvider<SampleResult>
                    (MaxReportResults, (page, pageSz) => FetchSamples(page, pageSz, OrderByType.Descending));

                var appliedFilters = FilterSelection.GetFilterDescriptions();

                if (DialogEventBus.CreateSampleResultsReport(this, provider, (short)PageSource.TotalItemCount, appliedFilters))
                {
                    ShowReports?.Invoke(this, EventArgs.Empty);
                }
            }
            catch (Exception e)
            {
                Log.Error("Exception in CreateReport()", e);
            }
        }
        #endregion

        #region Print Summary Methods

        /// <summary>
        /// Builds the criteria that export and print share: the samples' JSON from ReportService,
        /// plus the current filter descriptions and default graph settings.
        /// </summary>
        ReportCriteria GenerateReportCriteria(IEnumerable<SampleResult> values, ReportSettingsType type)
        {
            var settings = new ReportSettings(type)
            {
                AppliedFilters = FilterSelection.GetFilterDescriptions(),
                ChartSettings = new GraphSettings()
            };

            // The values may be a paged provider. In that case, enumerating it here runs the
            // FetchSamples queries.
            var json = ReportService.LoadSamplesReportJson(values, settings);

            // Landscape is decided by ReportService from the generated JSON, so the page
            // orientation follows the report content.
            return new ReportCriteria()
            {
                Json = json,
                Name = DsResources.Report_SamplesReport,
                ReportTemplate = "hvds-report",
                Landscape = ReportService.IsLandscape(json)
            };

        }


        #endregion

        #endregion

        #region Load methods

        /// <summary>
        /// Runs after a filter, sort or setting change. It reloads the rows first and then
        /// refreshes the button visibility, which depends on settings and the active data source.
        /// </summary>
        protected override void BindDataInternal()
        {
            PageSource.ReloadItems();

            this.OnPropertyChanged("ShowPrintButton");
            this.OnPropertyChanged("ShowExportButton");
            this.OnPropertyChanged("ShowCreateReportButton");
            this.OnPropertyChanged("CanCreateReport");
        }

        /// <summary>
        /// Region, site and location choices are loaded only when DataGuard is enabled; otherwise
        /// the geography filters keep their current values.
        /// </summary>
        protected override void ReloadGeographyInternal()
        {
            if (Settings.IsDataGuardEnabled)
            {
                // Each choice pairs an id, which the geography selectors compare against, with its
                // description for display.
                var management = new LocationDataService(DataSourceManager.ActiveDataSource);
                var regions = management.FetchAllRegions(true).Select(p => new SelectableItem<object>(p.RegionId, p.Description));
                var sites = management.FetchAllSites(false).Select(p => new SelectableItem<object>(p.SiteId, p.Description));
                var locations = management.FetchAllLocations(false).Select(p => new SelectableItem<object>(p.LocationId, p.Description));

                // The three fields are assigned together in the constructor, so checking one of
                // them covers all three.
                if (_regionFilter != null)
                {
                    _regionFilter.AvailableValues = new FilterOptionList(regions);
                    _siteFilter.AvailableValues = new FilterOptionList(sites);
                    _locationFilter.AvailableValues = new FilterOptionList(locations);
                }
            }
        }

        /// <summary>
        /// The single query path for the page, graph, export, print and reports. It adds
        /// permission, rejected-result and access-level rules to the user's filters and the active
        /// sort.
        /// </summary>
        PagedResult<SampleResult> FetchSamples(int pageIndex, int pageSize, OrderByType defaultOrder = OrderByType.Descending)
        {
            // Without view permission, an empty result with a total of 0 is returned and no query
            // is made, which also disables every command that needs rows.
            if (!Settings.HasPermission(Permission.ViewUserResultHistory))
            {
                return new PagedResult<SampleResult>(new List<SampleResult>(), 0, 0, PageSize, 0);
            }

            // The user's filter choices become search filters. The custom filters built below are
            // passed to the query separately.
            var searchFilters = FilterSelection.GetSearchFilters();

            var canViewRejected = Settings.AppDisplay.RejectedReps;

            var customFilters = new List<IQueryableFilter<SampleResult>>();

            // When rejected results are hidden, only results that are not rejected are searched.
            if (!canViewRejected)
            {
                customFilters.Add(new PropertyFilter<SampleResult>(SampleResultPropertyType.IsReject, SearchComparisonType.EQU, false, OperatorType.AND));
            }

            // The access-level filter limits rows to the regions, sites, locations or analyzers
            // assigned to the user.
            customFilters.Add(GetAccessFilter());

            // The active sort comes from the sorter, which falls back to Timestamp when no column
            // is chosen.
            var sort = Sorter.GetActiveSort();

            var searchData = SearchDataFactory
                .CreateSampleSearch(pageIndex, pageSize, searchFilters, sort);

            // Runs against whichever source is active, the live database or an archive.
            return DataServiceUtil.FetchPagedSearch<SampleResult>(searchData,
                DataSourceManager.ActiveDataSource, customFilters);
        }


        /// <summary>
        /// The pager's search callback. It wraps each row in a SampleResultVM and reports the full
        /// matching count, not just the rows on this page.
        /// </summary>
        private IEnumerable<SampleResultVM> Search(int pageIndex, int pageSize, out int totalNumElements)
        {
            var result = FetchSamples(pageIndex, pageSize, OrderByType.Descending);

            totalNumElements = result.TotalRowCount;

            return result.Rows.Select(p => new SampleResultVM(p));
        }

        /// <summary>
        /// The pager's reload callback for one row. It refetches the row by SampleResultId and
        /// returns null if it no longer exists.
        /// </summary>
        SampleResultVM LoadItem(SampleResultVM item)
        {
            var management = new ProtocolDataService(DataSourceManager.ActiveDataSource);

            var sampleResult = management.FetchSampleResult(item.SampleResultId);

            if (sampleResult == null) return null;

            return new SampleResultVM(sampleResult);
        }

        /// <summary>
        /// Chooses the selection after a reload so that keyboard movement continues across page
        /// boundaries.
        /// </summary>
        private void HandlePageSourceReloaded(object sender, PageReloadedEventArgs e)
        {
            //try to select the same item
            SampleResultVM newSelection = SelectedSampleResult;

            // Moving to a later page selects its first row, and moving to an earlier page selects
            // its last row. Example: going from page 2 to page 3 selects row 1 of page 3.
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
                // On the same page the previous row is kept by id if it is still present;
                // otherwise the first row is selected, or null if the page is empty.
                newSelection = (PageSource.Items.FirstOrDefault(p => p.SampleResultId == SelectedSampleResult?.SampleResultId))
                                   ?? PageSource.Items.FirstOrDefault();
            }

            SelectedSampleResult = newSelection;
        }

        /// <summary>
        /// Matches the user's access level with the selector for that level. Each access item must
        /// carry the id for the current level, because .Value on a null id throws.
        /// </summary>
        IQueryableFilter<SampleResult> GetAccessFilter()
        {
            var choices = Settings.CurrentAccessLevelItems;

            switch (Settings.CurrentAccessLevelType)
            {
                // Region, site and location are resolved through the analyzer history at the
                // sample's completion time, so a sample stays with the place where it was
                // measured.
                case AccessLevelType.Region:
                    return new ExpressionInFilter<SampleResult, int>(RegionExpression,
                        choices.Select(p => p.RegionId.Value), OperatorType.AND);
                case AccessLevelType.Site:
                    return new ExpressionInFilter<SampleResult, int>(SiteExpression,
                        choices.Select(p => p.SiteId.Value), OperatorType.AND);
                case AccessLevelType.Location:
                    return new ExpressionInFilter<SampleResult, int>(LocationExpression,
                        choices.Select(p => p.LocationId.Value), OperatorType.AND);
                // Analyzer access uses the vial result's AnalyzerId directly, with no history
                // lookup.
                case AccessLevelType.Analyzer:
                    return new ExpressionInFilter<SampleResult, int>(AnalyzerExpression,
                        choices.Select(p => p.AnalyzerId.Value), OperatorType.AND);
                // For any other access level no filter is built, and null is returned.
                default:
                    return null;
            }
        }

        /// <summary>
        /// Builds the four selectors by hand as expression trees so they can be passed as
        /// LambdaExpression objects to the filters and turned into queries. A failed reflection
        /// lookup here makes the type unusable.
        /// </summary>
        static SampleResultHistoryVM()
        {
            // AnalyzerExpression is sample => (int?)sample.VialResult.AnalyzerId. The convert to
            // int? matches the declared Func<SampleResult, int?> type.
            var sample0 = Expression.Parameter(typeof(SampleResult), "sample");
            var getVialResult0 = Expression.Property(sample0, typeof(SampleResult).GetMethod("get_VialResult"));
            var getAnalyzer0 = Expression.Property(getVialResult0, typeof(VialResult).GetMethod("get_AnalyzerId"));

            AnalyzerExpression = Expression.Lambda<Func<SampleResult, int?>>(Expression.Convert(getAnalyzer0, typeof(int?)), new ParameterExpression[] { sample0 });

            var sample1 = Expression.Parameter(typeof(SampleResult), "sample");
            // Enumerable has several FirstOrDefault overloads. The search keeps only the generic
            // one that takes (IEnumerable<T>, Func<T, bool>) and returns T. Single throws if no
            // overload matches, or more than one does.
            var firstOrDefaultMethod1 = typeof(Enumerable)
                .GetMethods(System.Reflection.BindingFlags.DeclaredOnly | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public)
                .Single(m => m.Name == "FirstOrDefault" && m.IsGenericMethodDefinition && m.IsStatic == true
                && m.GetGenericArguments().Length == 1 && m.GetParameters().Length == 2 && m.ReturnType == m.GetGenericArguments()[0] &&
                m.GetParameters().Select(p1 => p1.ParameterType).SequenceEqual(new Type[] { typeof(IEnumerable<>).MakeGenericType(m.GetGenericArguments()[0]), typeof(Func<,>).MakeGenericType(m.GetGenericArguments()[0], typeof(bool)) }))
                .MakeGenericMethod(typeof(AnalyzerHistory));

            // The ordering lambda and the filtering lambda each get their own parameter, so
            // neither reuses the other's parameter.
            var orderHistory1 = Expression.Parameter(typeof(AnalyzerHistory), "history");
            var filterHistory1 = Expression.Parameter(typeof(AnalyzerHistory), "history");

            // Selects the most recent history entry whose AsOfDate is on or before the vial's
            // CompleteDate. Example: entries dated day 10, 40 and 90 with completion on day 60 are
            // ordered 90, 40, 10, and the entry for day 40 is picked.
            var arg1 = Expression.Call((Expression)null, firstOrDefaultMethod1,
                new Expression[]
                {
                    Expression.Call((Expression)null,
                        typeof (Enumerable)
                            .GetMethods(System.Reflection.BindingFlags.DeclaredOnly | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public)
                            .Single(m => m.Name == "OrderByDescending" && m.IsGenericMethodDefinition && m.IsStatic == true
                            && m.GetGenericArguments().Length == 2 && m.GetParameters().Length == 2 && m.ReturnType == typeof(IOrderedEnumerable<>).MakeGenericType(m.GetGenericArguments()[0]) &&
                            m.GetParameters().Select(p1 => p1.ParameterType).SequenceEqual(new Type[] { typeof(IEnumerable<>).MakeGenericType(m.GetGenericArguments()[0]), typeof(Func<,>).MakeGenericType(m.GetGenericArguments()[0], m.GetGenericArguments()[1]) }))
                            .MakeGenericMethod(typeof (AnalyzerHistory), typeof (DateTimeOffset)),
                        (Expression) Expression.Property(
                            (Expression)
                                Expression.Property(
                                    (Expression)Expression.Property(sample1, typeof(SampleResult).GetMethod("get_VialResult")),
                                    typeof (VialResult).GetMethod("get_Analyzer")), typeof (Analyzer).GetMethod("get_AnalyzerHistories")),
                        (Expression) Expression.Lambda<Func<AnalyzerHistory, DateTimeOffset>>(
                            (Expression)Expression.Property(orderHistory1, typeof (AnalyzerHistory).GetMethod("get_AsOfDate")),
                            new ParameterExpression[1] {orderHistory1})
                    ),
                    (Expression) Expression.Lambda<Func<AnalyzerHistory, bool>>(
                        (Expression)Expression.LessThanOrEqual(
                            (Expression)Expression.Convert(
                                (Expression)Expression.Property(filterHistory1, typeof (AnalyzerHistory).GetMethod("get_AsOfDate")), typeof (DateTimeOffset?)), (Expression) Expression.Property(
                                    (Expression)Expression.Property(sample1, typeof(SampleResult).GetMethod("get_VialResult")),
                                    typeof (VialResult).GetMethod("get_CompleteDate")), false, typeof (DateTimeOffset).GetMethod("op_LessThanOrEqual")),
                        new ParameterExpression[1] {filterHistory1})
                }
            );

            // The location id of that history entry is the sample's location at completion time.
            var getLocationId2 = Expression.Property(arg1, typeof(AnalyzerHistory).GetMethod("get_LocationId"));

            // The untyped Lambda call takes its delegate type from the body, with the single
            // sample parameter.
            LocationExpression = Expression.Lambda(getLocationId2, new ParameterExpression[1] { sample1 });

            // The site selector builds the same history lookup again with its own parameters,
            // instead of sharing nodes with the location tree.
            var sample2 = Expression.Parameter(typeof(SampleResult), "sample");
            var firstOrDefaultMethod2 = typeof(Enumerable)
                .GetMethods(System.Reflection.BindingFlags.DeclaredOnly | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public)
                .Single(m => m.Name == "FirstOrDefault" && m.IsGenericMethodDefinition && m.IsStatic == true
                && m.GetGenericArguments().Length == 1 && m.GetParameters().Length == 2 && m.ReturnType == m.GetGenericArguments()[0] &&
                m.GetParameters().Select(p1 => p1.ParameterType).SequenceEqual(new Type[] { typeof(IEnumerable<>).MakeGenericType(m.GetGenericArguments()[0]), typeof(Func<,>).MakeGenericType(m.GetGenericArguments()[0], typeof(bool)) }))
                .MakeGenericMethod(typeof(AnalyzerHistory));

            var orderHistory2 = Expression.Parameter(typeof(AnalyzerHistory), "history");
            var filterHistory2 = Expression.Parameter(typeof(AnalyzerHistory), "history");

            var arg2 = Expression.Call((Expression)null, firstOrDefaultMethod2,
                new Expression[]
                {
                    Expression.Call((Expression)null,
                        typeof (Enumerable)
                            .GetMethods(System.Reflection.BindingFlags.DeclaredOnly | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public)
                            .Single(m => m.Name == "OrderByDescending" && m.IsGenericMethodDefinition && m.IsStatic == true
                            && m.GetGenericArguments().Length == 2 && m.GetParameters().Length == 2 && m.ReturnType == typeof(IOrderedEnumerable<>).MakeGenericType(m.GetGenericArguments()[0]) &&
                            m.GetParameters().Select(p1 => p1.ParameterType).SequenceEqual(new Type[] { typeof(IEnumerable<>).MakeGenericType(m.GetGenericArguments()[0]), typeof(Func<,>).MakeGenericType(m.GetGenericArguments()[0], m.GetGenericArguments()[1]) }))
                            .MakeGenericMethod(typeof (AnalyzerHistory), typeof (DateTimeOffset)),
                        (Expression) Expression.Property(
                            (Expression)
                                Expression.Property(
                                    (Expression)Expression.Property(sample2, typeof(SampleResult).GetMethod("get_VialResult")),
                                    typeof (VialResult).GetMethod("get_Analyzer")), typeof (Analyzer).GetMethod("get_AnalyzerHistories")),
                        (Expression) Expression.Lambda<Func<AnalyzerHistory, DateTimeOffset>>(
                            (Expression)Expression.Property(orderHistory2, typeof (AnalyzerHistory).GetMethod("get_AsOfDate")),
                            new ParameterExpression[1] {orderHistory2})
                    ),
                    (Expression) Expression.Lambda<Func<AnalyzerHistory, bool>>(
                        (Expression)Expression.LessThanOrEqual(
                            (Expression)Expression.Convert(
                                (Expression)Expression.Property(filterHistory2, typeof (AnalyzerHistory).GetMethod("get_AsOfDate")), typeof (DateTimeOffset?)), (Expression) Expression.Property(
                                    (Expression)Expression.Property(sample2, typeof(SampleResult).GetMethod("get_VialResult")),
                                    typeof (VialResult).GetMethod("get_CompleteDate")), false, typeof (DateTimeOffset).GetMethod("op_LessThanOrEqual")),
                        new ParameterExpression[1] {filterHistory2})
                }
            );

            // Goes from the chosen history entry to its Location and then to SiteId.
            var locationExpression = Expression.Property(arg2, typeof (AnalyzerHistory).GetMethod("get_Location"));

            // SiteExpression is sample => (latest history at completion).Location.SiteId.
            var arg3 = Expression.Property(locationExpression, typeof (Location).GetMethod("get_SiteId"));

            SiteExpression = Expression.Lambda(arg3, new ParameterExpression[1] { sample2 });

            // The region selector uses the same history lookup a third time, then follows
            // Location, Site and RegionId.
            var sample3 = Expression.Parameter(typeof(SampleResult), "sample");
            var firstOrDefaultMethod3 = typeof(Enumerable)
                .GetMethods(System.Reflection.BindingFlags.DeclaredOnly | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public)
                .Single(m => m.Name == "FirstOrDefault" && m.IsGenericMethodDefinition && m.IsStatic == true
                && m.GetGenericArguments().Length == 1 && m.GetParameters().Length == 2 && m.ReturnType == m.GetGenericArguments()[0] &&
                m.GetParameters().Select(p1 => p1.ParameterType).SequenceEqual(new Type[] { typeof(IEnumerable<>).MakeGenericType(m.GetGenericArguments()[0]), typeof(Func<,>).MakeGenericType(m.GetGenericArguments()[0], typeof(bool)) }))
                .MakeGenericMethod(typeof(AnalyzerHistory));

            var orderHistory3 = Expression.Parameter(typeof(AnalyzerHistory), "history");
            var filterHistory3 = Expression.Parameter(typeof(AnalyzerHistory), "history");

            var arg3a = Expression.Call((Expression)null, firstOrDefaultMethod3,
                new Expression[]
                {
                    Expression.Call((Expression)null,
                        typeof (Enumerable)
                            .GetMethods(System.Reflection.BindingFlags.DeclaredOnly | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public)
                            .Single(m => m.Name == "OrderByDescending" && m.IsGenericMethodDefinition && m.IsStatic == true
                            && m.GetGenericArguments().Length == 2 && m.GetParameters().Length == 2 && m.ReturnType == typeof(IOrderedEnumerable<>).MakeGenericType(m.GetGenericArguments()[0]) &&
                            m.GetParameters().Select(p1 => p1.ParameterType).SequenceEqual(new Type[] { typeof(IEnumerable<>).MakeGenericType(m.GetGenericArguments()[0]), typeof(Func<,>).MakeGenericType(m.GetGenericArguments()[0], m.GetGenericArguments()[1]) }))
                            .MakeGenericMethod(typeof (AnalyzerHistory), typeof (DateTimeOffset)),
                        (Expression) Expression.Property(
                            (Expression)
                                Expression.Property(
                                    (Expression)Expression.Property(sample3, typeof(SampleResult).GetMethod("get_VialResult")),
                                    typeof (VialResult).GetMethod("get_Analyzer")), typeof (Analyzer).GetMethod("get_AnalyzerHistories")),
                        (Expression) Expression.Lambda<Func<AnalyzerHistory, DateTimeOffset>>(
                            (Expression)Expression.Property(orderHistory3, typeof (AnalyzerHistory).GetMethod("get_AsOfDate")),
                            new ParameterExpression[1] {orderHistory3})
                    ),
                    (Expression) Expression.Lambda<Func<AnalyzerHistory, bool>>(
                        (Expression)Expression.LessThanOrEqual(
                            (Expression)Expression.Convert(
                                (Expression)Expression.Property(filterHistory3, typeof (AnalyzerHistory).GetMethod("get_AsOfDate")), typeof (DateTimeOffset?)), (Expression) Expression.Property(
                                    (Expression)Expression.Property(sample3, typeof(SampleResult).GetMethod("get_VialResult")),
                                    typeof (VialResult).GetMethod("get_CompleteDate")), false, typeof (DateTimeOffset).GetMethod("op_LessThanOrEqual")),
                        new ParameterExpression[1] {filterHistory3})
                }
            );

            var locationExpr3 = Expression.Property(arg3a, typeof (AnalyzerHistory).GetMethod("get_Location"));
            var siteExpr3 = Expression.Property(locationExpr3, typeof (Location).GetMethod("get_Site"));
            var arg4 = Expression.Property(siteExpr3, typeof (Site).GetMethod("get_RegionId"));
            // RegionExpression is sample => (latest history at completion).Location.Site.RegionId,
            // used by both the region filter and region-level access.
            RegionExpression = Expression.Lambda(arg4, new ParameterExpression[1] { sample3 });
        }

        #endregion




    }
}
