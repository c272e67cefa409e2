/*
 * Backs a data-history page that lists saved sample-result reports in one paged grid and the
 * samples of the selected report in a second paged grid. Report rows come from a database search
 * built from the filter panel, the sorter and an access filter chosen by the user's access level.
 * Choosing a report loads its full record and refills the sample grid in memory. Graph, export,
 * print, signing and delete actions all work on that selected report, and their availability
 * properties are re-raised whenever the selection or bound settings change. Settings changes and
 * report update events from the event bus trigger rebinding or reloads.
 */
using SelvaRa.Library;
using SelvaRa.Library.Extensions;
using SelvaRa.Library.Logging;
using SelvaRa.Library.Wpf;
using SelvaRa.Library.Wpf.Controls;
using SelvaRa.Library.Wpf.Paging;
using SelvaRa.Localization;
using SelvaRa.Objects.Application;
using SelvaRa.Objects.Application.Settings;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Data.Search.Constants;
using SelvaRa.Objects.Events;
using SelvaRa.Objects.Report;
using SelvaRa.Objects.Search;
using SelvaRa.Objects.Search.Filters;
using SelvaRa.Services.Database;
using SelvaRa.Services.Export;
using SelvaRa.Services.Report;
using SelvaRa.Services.Search;
using SelvaRa.Services.Search.Filters;
using SelvaRa.ViewModels.Controls;
using SelvaRa.ViewModels.Data;
using SelvaRa.ViewModels.Data.Filters;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Input;
using AnalyzerType = SelvaRa.Objects.Data.Constants.AnalyzerType;

namespace SelvaRa.ViewModels.Pages.DataHistory {
    /// <summary>
    /// Page view model whose state centres on SelectedReport; most commands read it and the two
    /// paging sources are driven from it.
    /// </summary>
    public class SamplesReportHistoryVM : DataTabContext {
        /// <summary>
        /// Row count per page for both the report grid and the sample grid.
        /// </summary>
        private const int PageSize = 100;
        /// <summary>
        /// Upper bound on the number of samples the Graph action will chart; larger reports are
        /// refused with an error.
        /// </summary>
        private const int MaxPdfResults = 5000;

        /// <summary>
        /// Access-level projections used by GetAccessFilter, built once in the static constructor
        /// and shared by all instances.
        /// </summary>
        private static readonly LambdaExpression AnalyzerExpression;
        private static readonly LambdaExpression LocationExpression;
        private static readonly LambdaExpression SiteExpression;
        private static readonly LambdaExpression RegionExpression;
        private static readonly LambdaExpression SignatureExpression;

        /// <summary>
        /// Signature rules built from the required review and approval counts; every
        /// SampleResultReportVM created here gets this instance, and BindDataInternal replaces it
        /// so new rows use current settings.
        /// </summary>
        private SignatureWorkflow _workflow;

        /// <summary>
        /// Builds the projections as expression trees rather than compiled delegates, so a
        /// queryable filter can embed them in the search query.
        /// </summary>
        static SamplesReportHistoryVM() {
            AnalyzerExpression = (Expression<Func<SampleResultReport, int>>)(report => report.SampleResult.VialResult.AnalyzerId);

            // Location, site and region are taken from the analyzer's history entry in force when
            // the sample was taken: the newest entry whose AsOfDate is not after the sample
            // Timestamp. With entries on day 10 and day 40 and a sample on day 25, the day 10
            // entry is used.
            LocationExpression = (Expression<Func<SampleResultReport, int?>>)(report => report.SampleResult.VialResult.Analyzer.AnalyzerHistories
                .OrderByDescending(history => history.AsOfDate)
                .FirstOrDefault(history => history.AsOfDate <= report.SampleResult.Timestamp).LocationId);

            SiteExpression = (Expression<Func<SampleResultReport, int?>>)(report => report.SampleResult.VialResult.Analyzer.AnalyzerHistories
                .OrderByDescending(history => history.AsOfDate)
                .FirstOrDefault(history => history.AsOfDate <= report.SampleResult.Timestamp).Location.SiteId);

            RegionExpression = (Expression<Func<SampleResultReport, int?>>)(report => report.SampleResult.VialResult.Analyzer.AnalyzerHistories
                .OrderByDescending(history => history.AsOfDate)
                .FirstOrDefault(history => history.AsOfDate <= report.SampleResult.Timestamp).Location.Site.RegionId);

            // Projects a report to its signers' full names so the Signature text filter can match
            // any signer.
            SignatureExpression = (Expression<Func<SampleResultReport, IEnumerable<string>>>)(report => report.Signatures.Select(signature => signature.FullName));
        }

        public SamplesReportHistoryVM()
            : base(DsResources.Data_Reports) {
            // Allows this page to show archive data as well as the live database.
            SupportsArchiveData = true;
            _workflow = new SignatureWorkflow(Settings.RequiredReviews, Settings.RequiredApprovals);

            List<FilterOption> filters = new List<FilterOption>();
            // Timestamp, name and count filters are always offered; the creator, signature and
            // workflow filters below appear only when DataGuard is enabled.
            filters.Add(new FilterOption(DsResources.Timestamp, new DateFilterItem(DsResources.Timestamp, new SearchFilterProperties(SampleResultReportPropertyType.CreatedOn, DateComparisonType.Day_Only))));
            filters.Add(new FilterOption(DsResources.ReportName, new TextFilterItem(DsResources.ReportName, new SearchFilterProperties(SampleResultReportPropertyType.Name))));
            filters.Add(new FilterOption(DsResources.Data_Count, new IntegerFilterItem(DsResources.Data_Count, new SearchFilterProperties(SampleResultReportPropertyType.Count, DateComparisonType.Day_Only))));

            if(Settings.IsDataGuardEnabled) {
                filters.Add(new FilterOption(DsResources.SampleReport_CreatedBy, new TextFilterItem(DsResources.SampleReport_CreatedBy, new SearchFilterProperties(SampleResultReportPropertyType.CreatedBy, DateComparisonType.Day_Only))));
                filters.Add(new FilterOption(DsResources.Signature, new TextFilterItem(DsResources.Signature, new SearchFilterProperties(SampleResultReportPropertyType.Signature, SignatureExpression, DateComparisonType.Day_Only))));
                // The workflow-complete filter is a display option whose initial state comes from
                // the DisplayWorkflowComplete setting.
                filters.Add(new DisplayFilterOption(DsResources.Settings_SignatureWorkflow, new BooleanFilterItem(DsResources.Settings_SignatureWorkflow, new SearchFilterProperties(SampleResultReportPropertyType.WorkflowComplete, DateComparisonType.Day_Only), DsResources.Signature_WorkflowComplete), Settings.DisplayWorkflowComplete));
            }
            
            FilterSelection = new FilterControlViewModel(filters.AsReadOnly());
            // Any filter change rebinds the page, which in turn reloads the report grid.
            FilterSelection.FiltersChanged += (s, e) => BindData();

            // The paging source pulls rows through SearchReports and refreshes a single row
            // through LoadItem; its Reloaded event restores a selection after each page load.
            PageSource = new PagingViewModel<SampleResultReportVM>(PageSize, SearchReports, LoadItem);
            PageSource.Reloaded += HandlePageSourceReloaded;

            // The sample grid pages over the selected report's items held in memory, so its item
            // loader returns the row unchanged.
            SamplesPageSource = new PagingViewModel<SampleResultVM>(PageSize, SearchSampleResults, LoadSampleResultItem);

            SearchUtils.EnumNameOrder<ProtocolResult, AnalyzerType>(result => result.Analyzer.AnalyzerTypeId);

            Sorter = new SortingViewModel(PageSource.Items, false);
            // Changing the sort order reloads the current page of reports with the new ordering.
            Sorter.SortOrderChanged += (s, e) => PageSource.ReloadItems();

            Sorter.AddSortOption("Name", SampleResultReportPropertyType.Name);
            Sorter.AddSortOption("ReportDate", SampleResultReportPropertyType.CreatedOn);
            Sorter.AddSortOption("SampleCount", SampleResultReportPropertyType.Count);
            Sorter.AddSortOption("CreatedBy", SampleResultReportPropertyType.CreatedBy);
            // Without a user choice, reports are listed newest first by creation time.
            Sorter.DefaultSort = new SortItem(SampleResultReportPropertyType.CreatedOn, OrderByType.Descending);

            // Settings changes trigger a rebind; changes to the review or approval counts are also
            // handled explicitly in ActiveSettings_PropertyChanged.
            _bindManager.RebindOnSettingChanged = true;
            ActiveSettings.Instance.PropertyChanged += ActiveSettings_PropertyChanged;

            // Ratio for the split view between the report grid and the sample grid.
            DisplayState = new SplitContentState() {
                TopSplitHeightRatio = 1.8
            };

            // Keeps the grid in step with reports that are added, modified or removed; the handler
            // is removed in Dispose.
            EventBus.SampleReportUpdated += HandleReportUpdated;
        }

        public PagingViewModel<SampleResultReportVM> PageSource { get; }
        public PagingViewModel<SampleResultVM> SamplesPageSource { get; }

        public SortingViewModel Sorter { get; }

        public FilterControlViewModel FilterSelection { get; }

        /// <summary>
        /// The setter only does its work when the value actually changes, but it raises the
        /// availability notifications on every assignment, so reassigning the same report still
        /// refreshes the buttons.
        /// </summary>
        public SampleResultReportVM SelectedReport {
            get => GetNotifyProperty<SampleResultReportVM>();
            set {
                if(SetNotifyProperty(value)) {
                    var selected = SelectedReport;

                    // Rows from the search may lack the full report record; it is fetched on first
                    // selection and kept on the view model, so later selections skip the fetch.
                    if(selected != null && selected.Report == null) {
                        var source = DataSourceManager.ActiveDataSource;
                        var svc = new SampleResultReportDataService(source);

                        selected.Report = svc.Fetch(selected.SampleResultReportID, true);
                    }

                    // The sample grid reads SelectedReport.Report, so it must be reloaded after
                    // the record is in place.
                    SamplesPageSource.ReloadItems();
                }
             
                OnPropertyChanged(nameof(CanGraph));
                OnPropertyChanged(nameof(CanExport));
                OnPropertyChanged(nameof(CanPrint));
                OnPropertyChanged(nameof(CanViewSignatures));
                OnPropertyChanged(nameof(CanSign));
                OnPropertyChanged(nameof(SignButtonLabel));
                OnPropertyChanged(nameof(ShowDeleteReportButton));
                OnPropertyChanged(nameof(CanDeleteReport));
            }
        }

        public SplitContentState DisplayState {
            get => GetNotifyProperty<SplitContentState>();
            set => SetNotifyProperty(value);
        }

        #region Graph

        /// <summary>
        /// Each command is created on first read and stored in the notify-property storage, so
        /// later reads return the same instance.
        /// </summary>
        public ICommand ShowGraphCommand {
            get {
                ICommand command = GetNotifyProperty<ICommand>();

                if(command == null) {
                    command = new RelayCommand(p => Graph(), p => CanGraph);
                    SetNotifyProperty(command);
                }

                return command;
            }
        }

        public bool ShowGraphButton => Settings.HasPermission(Permission.ViewTrendGraph);

        public bool CanGraph {
            get {
                return SelectedReport != null && ShowGraphButton;
            }
        }

        /// <summary>
        /// Charts every sample in the selected report after letting the user pick options in a
        /// dialog; any exception is logged and the dialog flow simply ends.
        /// </summary>
        private void Graph() {
            try {
                // Checks the sample grid's total, which equals the number of items in the selected
                // report.
                if(SamplesPageSource.TotalItemCount > MaxPdfResults) {
                    DialogEventBus.ShowError(this, String.Format(DsResources.Error_MaxResultsExceeded, MaxPdfResults));
                    return;
                }

                SampleResult[] samples = SelectedReport.Report.SampleResultReportItems.Select(p => p.SampleResult).ToArray();

                GraphUserSettings userSettings = new GraphUserSettings();

                // One entry per analyzer, keyed by AnalyzerId, is offered to the options dialog.
                IEnumerable<Analyzer> analyzers = samples.Select(p => p.VialResult.Analyzer).DistinctBy(p => p.AnalyzerId);
                // Data-comparison and analyzer-comparison modes are passed as the modes to hide in
                // the options dialog.
                GraphMode hideGraphMode = GraphMode.DataComparison | GraphMode.AnalyzerComparison;

                // Flags which measurement families appear in any sample: TOC, IC and TC form one
                // group, and RCond, Temp and TCond the other.
                bool hasDreams = samples.Any(p => p.TOC != null || p.IC != null || p.TC != null);
                bool hasMulti = samples.Any(p => p.RCond != null || p.Temp != null || p.TCond != null);

                // The flags of each family found in the samples are combined and passed as the
                // hiddenTypes argument; a family with no values contributes None.
                GraphDataType hiddenTypes = hasDreams ? (GraphDataType.Toc | GraphDataType.Tc | GraphDataType.Ic) : GraphDataType.None;
                hiddenTypes |= hasMulti ? (GraphDataType.RCond | GraphDataType.Temp | GraphDataType.TCond) : GraphDataType.None;

                List<string> filters = new List<string>();

                // The report stores its applied filters as newline-separated text; each non-empty
                // line becomes one entry for the chart. A null selection makes the comparison
                // false and leaves the list empty.
                if(SelectedReport?.Report.Filters.Length > 0) {
                    filters.AddRange(SelectedReport.Report.Filters.Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries));
                }

                // Only when the dialog returns true are the chosen settings used; cancelling
                // leaves nothing shown.
                if(DialogEventBus.GetGraphOptions(this, userSettings, hiddenTypes, hideGraphMode, analyzers)) {
                    GraphSettings settings = new GraphSettings(userSettings) {
                        ChartTitlePrefix = DsResources.Chart_SamplesPrefix
                    };

                    // A null result from the report service is treated as a failure and reported
                    // to the user.
                    var data = ReportService.LoadSamplesChartData(samples, settings, filters);

                    if(data != null) {
                        GraphData graphData = new GraphData() {
                            SampleData = data,
                            Settings = settings
                        };

                        DialogEventBus.ShowGraph(this, graphData);
                    } else {
                        DialogEventBus.ShowError(this, DsResources.Error_CreatingSamplesChartData);
                    }                  
                }
            } catch(Exception ex) {
                Log.Error("Exception in Graph", ex);
            }
        }

        #endregion Graph

        #region Export

        public ICommand ExportSelectedCommand {
            get {
                ICommand command = GetNotifyProperty<ICommand>();

                if(command == null) {
                    command = new RelayCommand(p => Export(), p => CanExport);
                    SetNotifyProperty(command);
                }

                return command;
            }
        }

        /// <summary>
        /// Export needs the user export permission, either a live database source or the archive
        /// export permission, and at least one enabled data export type.
        /// </summary>
        public bool ShowExportButton {
            get {
                var userPermission = Settings.HasPermission(Permission.ExportUserResultReports);
                var dataBasePermission = DataSourceManager.IsSourceDatabase || Settings.HasPermission(Permission.ExportArchiveData);
                return userPermission 
                    && dataBasePermission 
                    && Settings.EnabledExportTypes.HasDataExportType();
            }
        }

        public bool CanExport {
            get {
                return SelectedReport != null && ShowExportButton;
            }
        }

        /// <summary>
        /// The config callback is given to the export facade, which supplies the report items it
        /// works on.
        /// </summary>
        private void Export() {
            if(!CanExport) { return; }

            var report = SelectedReport?.Report;

            ExportServiceFacade.ExportSampleResultReport(report, Settings.CurrentUser, null, (items) => GenerateReportConfig(items, ReportSettingsType.Export));
        }

        #endregion Export

        #region Print

        public ICommand PrintCommand {
            get {
                ICommand command = GetNotifyProperty<ICommand>();

                if(command == null) {
                    command = new RelayCommand(p => Print(), p => CanPrint);
                    SetNotifyProperty(command);
                }

                return command;
            }
        }

        /// <summary>
        /// Printing needs the user print permission plus either a live database source or the
        /// archive print permission.
        /// </summary>
        public bool ShowPrintButton => Settings.HasPermission(Permission.PrintUserResultReports) &&  (DataSourceManager.IsSourceDatabase || Settings.HasPermission(Permission.PrintArchiveData));

        public bool CanPrint {
            get {
                return SelectedReport != null && ShowPrintButton;
            }
        }

        /// <summary>
        /// Opens a report preview that carries a sign button, so the user can sign and see the
        /// refreshed report without leaving the preview.
        /// </summary>
        private void Print() {
            if(!CanPrint) { return; }

            try {
                var source = DataSourceManager.ActiveDataSource;
                var svc = new SampleResultReportDataService(source);

                // Fetches a fresh copy of the report instead of reusing the cached one, so the
                // preview shows the latest signatures.
                var report = svc.Fetch(SelectedReport.SampleResultReportID, true);

                ReportCriteria reportConfig = GenerateReportConfig(report, ReportSettingsType.Print);
                // The PDF goes to a randomly named file in the application temp directory, so
                // repeated previews do not share a path.
                reportConfig.PdfPath = System.IO.Path.Combine(AppConstants.ApplicationTempDir, System.IO.Path.GetRandomFileName());

                ButtonContext action = new ButtonContext(SignButtonLabel, null);

                // After a successful Sign the report is fetched again, its JSON regenerated and
                // swapped into the open config, the button label updated and the preview told to
                // reload; a cancelled or failed signature leaves the preview unchanged.
                var signCommand = new RelayCommand(p => {
                    if(Sign()) {
                        report = svc.Fetch(SelectedReport.SampleResultReportID, true);

                        ReportCriteria previewConfig = GenerateReportConfig(report, ReportSettingsType.Print);

                        action.Content = SignButtonLabel;
                        reportConfig.Json = previewConfig.Json;

                        reportConfig.SignalReload();
                    }
                }, p => CanSign);

                action.Command = signCommand;

                var actions = new List<ButtonContext>() { action };

                DialogEventBus.ShowReportPreview(this, reportConfig, actions);
            } catch(Exception ex) {
                Log.Error("Exception while attempting to start report", ex);
                DialogEventBus.ShowError(this, DsResources.Print_GenerateReportError);
            }
        }

        /// <summary>
        /// Shared by print and export: turns the report's stored filter text into a list, builds
        /// report settings for the given use and renders the report JSON.
        /// </summary>
        private ReportCriteria GenerateReportConfig(SampleResultReport sampleResultReport, ReportSettingsType type) {
            var filters = new List<string>();

            // Splits on the platform newline and drops empty entries, so text ending in a newline
            // adds no blank filter line.
            if(sampleResultReport.Filters.Length > 0) {
                filters.AddRange(sampleResultReport.Filters.Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries));
            }

            ReportSettings settings = new ReportSettings(type) {
                AppliedFilters = filters,
                ChartSettings = new GraphSettings(),
                OperatorName = sampleResultReport.CreatedBy
            };

            string json = ReportService.LoadSampleResultReportJson(sampleResultReport, settings);

            return new ReportCriteria() {
                Json = json,
                Name = DsResources.Export_SampleResultReport,
                ReportTemplate = "hvds-report",
                Landscape = ReportService.IsLandscape(json)
            };
        }

        #endregion Print

        #region Signature Workflow

        /// <summary>
        /// Review and approval status columns are shown only with DataGuard on and a required count
        /// above zero.
        /// </summary>
        public bool ShowReviewStatus => Settings.IsDataGuardEnabled && Settings.RequiredReviews > 0;

        public bool ShowApprovalStatus => Settings.IsDataGuardEnabled && Settings.RequiredApprovals > 0;

        public bool ShowSignaturesButton => Settings.IsDataGuardEnabled && Settings.HasPermission(Permission.ViewProtocolSignatures);

        #region ViewSignature

        public ICommand ViewSignaturesCommand {
            get {
                ICommand command = GetNotifyProperty<ICommand>();

                if(command == null) {
                    command = new RelayCommand(p => ShowSignatures(), p => CanViewSignatures);
                    SetNotifyProperty(command);
                }

                return command;
            }
        }

        public bool CanViewSignatures {
            get {
                // True only when the full report record is loaded and has at least one signature;
                // a null selection or missing record gives false.
                return SelectedReport?.Report?.Signatures.Any() == true && ShowSignaturesButton;
            }
        }

        private void ShowSignatures() {
            if(CanViewSignatures) {
                DialogEventBus.ShowSignatures(this, SelectedReport.Report.Signatures);
            }
        }

        #endregion ViewSignature

        #region Sign

        public bool ShowSignButton => DataSourceManager.IsSourceDatabase && Settings.IsDataGuardEnabled && Settings.HasPermission(Permission.SignUserResultReports);

        public ICommand SignCommand {
            get {
                ICommand command = GetNotifyProperty<ICommand>();

                if(command == null) {
                    command = new RelayCommand(p => Sign(), p => CanSign);
                    SetNotifyProperty(command);
                }

                return command;
            }
        }

        /// <summary>
        /// The next signature is an approval once the review stage is complete, otherwise a review.
        /// </summary>
        public string SignButtonLabel => SelectedReport?.WorkflowStatus.IsReviewComplete == true ? DsResources.btn_Approve : DsResources.btn_Review;

        public bool CanSign {
            get {
                // Signing is closed once approval is complete, and needs a live database,
                // DataGuard and the sign permission.
                return (SelectedReport != null && ShowSignButton && SelectedReport.WorkflowStatus.IsApprovalComplete == false);
            }
        }

        /// <summary>
        /// Collects one review or approval signature for the selected report and saves it; returns
        /// true only when the signature was saved, so callers such as the print preview know to
        /// refresh.
        /// </summary>
        private bool Sign() {
            if(!CanSign) { return false; }

            var status = SelectedReport.WorkflowStatus;

            string title = DsResources.Data_ReviewSampleResults;
            SignatureActionType type = SignatureActionType.ReviewSampleResults;

            // The same review-or-approve decision as SignButtonLabel, so the dialog title and
            // action type match the button.
            if(status.IsReviewComplete) {
                title = DsResources.Data_ApproveSampleResults;
                type = SignatureActionType.ApproveSampleResults;
            }

            var request = new SignatureRequest(type, Permission.SignUserResultReports) {
                DialogTitle = title,
                RequestTitle = SelectedReport?.Name,
                EnableCustomReason = true,
                WorkflowStatus = status
            };

            // Runs on the user chosen in the dialog: anyone who already has a signature on this
            // report is rejected with an error.
            request.ValidateUserFunc = (user) => {
                int count = SignatureDataService.FetchSignatureCount(SelectedReport.Report, user, SignatureSource.SelvaRa);

                if(count >= 1) {
                    DialogEventBus.ShowError(this, string.Format(DsResources.Error_AlreadySigned, user.FullName));
                    return false;
                }

                return true;
            };

            var signResult = DialogEventBus.GetSignature(this, request);

            if(signResult == true) {
                var response = request.Response;

                if(SignatureDataService.SignSampleResultsReport(SelectedReport.Report, response.Signer, response.SelectedAction.Action, response.CustomReason, response.Comments)) {
                    // Reloading the row picks up the new signature and workflow status; assigning
                    // it through the setter refreshes the sample grid and every button state.
                    SelectedReport = PageSource.ReloadItem(SelectedReport);

                    // Once both review and approval stages are complete, the report's workflow is
                    // marked complete in storage.
                    if(SelectedReport.WorkflowStatus.IsApprovalComplete && SelectedReport.WorkflowStatus.IsReviewComplete) {
                        SampleResultReportDataService.CompleteWorkflowSampleReport(SelectedReport.Report, SelectedReport.WorkflowStatus);
                    }

                    return true;
                } else {
                    DialogEventBus.ShowError(this, DsResources.Error_FailedToSaveSampleResultReportSignature);
                }
            }

            return false;
        }

        #endregion Sign

        #endregion Signature Workflow

        #region Delete

        /// <summary>
        /// Delete is offered only on a live database, to users with the create permission, and only
        /// for reports with no signatures.
        /// </summary>
        public bool ShowDeleteReportButton {
            get {
                if(DataSourceManager.IsSourceDatabase && Settings.HasPermission(Permission.CreateUserResultReports)) {
                    var selected = SelectedReport;

                    if(selected == null) { return false; }

                    return !selected.Signatures.Any();
                }

                return false;
            }
        }

        public bool CanDeleteReport => ShowDeleteReportButton;

        public ICommand DeleteReportCommand {
            get {
                ICommand command = GetNotifyProperty<ICommand>();

                if(command == null) {
                    command = new RelayCommand(p => DeleteReport(), p => CanDeleteReport);
                    SetNotifyProperty(command);
                }

                return command;
            }
        }

        private void DeleteReport() {
            if(!CanDeleteReport) { return; }

            var report = SelectedReport.Report;

            // Two newlines put the report name on its own line below the confirmation message.
            var reportName = Environment.NewLine + Environment.NewLine + report.Name;

            var result = DialogEventBus.ShowQuestion(this, DsResources.Msg_ConfimDeleteSamplesReport + reportName, DsResources.Caption_ConfirmDelete, DsResources.Delete, DsResources.btn_Cancel);

            if(result) {
                // The result of the delete is only used to show an error on failure.
                var success = SampleResultReportDataService.DeleteSampleReport(report);

                if(!success) {
                    DialogEventBus.ShowError(this, DsResources.Error_FailedToDeleteSamplesReport, DsResources.Caption_DeleteFailed);
                }
            }
        }

        #endregion Delete

        /// <summary>
        /// Rebuilds the signature workflow from the current settings before reloading, so rows
        /// created during the reload use the current required counts, then re-raises every
        /// visibility and availability property.
        /// </summary>
        protected override void BindDataInternal() {
            _workflow = new SignatureWorkflow(Settings.RequiredReviews, Settings.RequiredApprovals);

            PageSource.ReloadItems();

            OnPropertyChanged(nameof(ShowPrintButton));
            OnPropertyChanged(nameof(ShowExportButton));
            OnPropertyChanged(nameof(IsVisible));

            OnPropertyChanged(nameof(ShowGraphButton));
            OnPropertyChanged(nameof(ShowExportButton));
            OnPropertyChanged(nameof(ShowPrintButton));
            OnPropertyChanged(nameof(ShowReviewStatus));
            OnPropertyChanged(nameof(ShowApprovalStatus));
            OnPropertyChanged(nameof(ShowSignaturesButton));
            OnPropertyChanged(nameof(ShowSignButton));
            OnPropertyChanged(nameof(SignButtonLabel));
            OnPropertyChanged(nameof(CanGraph));
            OnPropertyChanged(nameof(CanExport));
            OnPropertyChanged(nameof(CanPrint));
            OnPropertyChanged(nameof(CanViewSignatures));
            OnPropertyChanged(nameof(CanSign));
            OnPropertyChanged(nameof(ShowDeleteReportButton));
            OnPropertyChanged(nameof(CanDeleteReport));
        }

        #region Event Handlers

        /// <summary>
        /// Only changes to the required review or approval counts force a rebind, which rebuilds
        /// _workflow.
        /// </summary>
        private void ActiveSettings_PropertyChanged(object sender, PropertyChangedEventArgs e) {
            if(e.PropertyName == nameof(ActiveSettings.RequiredReviews) || e.PropertyName == nameof(ActiveSettings.RequiredApprovals)) {
                _bindManager.RebindData();
            }
        }

        /// <summary>
        /// Page callback for the report grid. Without the view permission it returns no rows and a
        /// zero total; otherwise it combines the panel filters, the access-level filter and the
        /// active sort into one paged search and wraps each row with the current workflow.
        /// </summary>
        private IEnumerable<SampleResultReportVM> SearchReports(int pageIndex, int pageSize, out int totalNumElements) {
            if(!Settings.HasPermission(Permission.ViewUserResultReports)) {
                totalNumElements = 0;
                return new List<SampleResultReportVM>();
            }

            var filters = FilterSelection.GetSearchFilters();
            var queryFilters = new List<IQueryableFilter<SampleResultReport>>() { GetAccessFilter() };
            var sort = Sorter.GetActiveSort();

            var criteria = SearchDataFactory.CreateSampleReportSearch(pageIndex, pageSize, filters, sort);

            var result = DataServiceUtil.FetchPagedSearch<SampleResultReport>(criteria, DataSourceManager.ActiveDataSource, queryFilters);

            totalNumElements = result.TotalRowCount;

            return result.Rows.Select(p => new SampleResultReportVM(p, _workflow));
        }

        /// <summary>
        /// Refreshes a single row from storage; returns null when given null or when the report no
        /// longer exists.
        /// </summary>
        private SampleResultReportVM LoadItem(SampleResultReportVM item) {
            SampleResultReportVM vm = null;

            if(item != null) {
                var svc = new SampleResultReportDataService(DataSourceManager.ActiveDataSource);

                var report = svc.Fetch(item.SampleResultReportID, true);

                if(report != null) {
                    vm = new SampleResultReportVM(report, _workflow);
                }
            }

            return vm;
        }

        /// <summary>
        /// Chooses the selection after each page load: moving to a later page selects its first
        /// row, moving to an earlier page its last row, and staying on the same page keeps the same
        /// report by id, falling back to the first row when it is gone.
        /// </summary>
        private void HandlePageSourceReloaded(object sender, PageReloadedEventArgs e) {
            SampleResultReportVM selected = SelectedReport;

            if(e.CurrentPage > e.PreviousPage) {
                selected = PageSource.Items.FirstOrDefault();
            } else if(e.CurrentPage < e.PreviousPage) {
                selected = PageSource.Items.LastOrDefault();
            } else {
                selected = PageSource.Items.FirstOrDefault(p => p.SampleResultReportID == SelectedReport?.SampleResultReportID) ?? PageSource.Items.FirstOrDefault();
            }

            SelectedReport = selected;
        }

        #endregion Event Handlers

        #region Data Loading

        /// <summary>
        /// Maps the user's access level to an IN filter on the matching id; for example, at Site
        /// level only reports whose sample's analyzer was at one of the user's sites at sample time
        /// are returned. Each access item is expected to carry the id for the current level,
        /// because .Value throws on a null id when the sequence is enumerated. Any other level
        /// gives null.
        /// </summary>
        private IQueryableFilter<SampleResultReport> GetAccessFilter() {
            var settings = ActiveSettings.Instance;
            var items = settings.CurrentAccessLevelItems;

            switch(settings.CurrentAccessLevelType) {
                case AccessLevelType.Region:
                    return new ExpressionInFilter<SampleResultReport, int>(RegionExpression, items.Select(p => p.RegionId.Value));
                case AccessLevelType.Site:
                    return new ExpressionInFilter<SampleResultReport, int>(SiteExpression, items.Select(p => p.SiteId.Value));
                case AccessLevelType.Location:
                    return new ExpressionInFilter<SampleResultReport, int>(LocationExpression, items.Select(p => p.LocationId.Value));
                case AccessLevelType.Analyzer:
                    return new ExpressionInFilter<SampleResultReport, int>(AnalyzerExpression, items.Select(p => p.AnalyzerId.Value));
                default:
                    return null;
            }
        }

        /// <summary>
        /// Pages the selected report's items in memory: with a page size of 100, pageIndex 2 skips
        /// 200 items and takes the next 100. The total is the full item count, and with no
        /// selection the result is an empty list with a zero total.
        /// </summary>
        private IEnumerable<SampleResultVM> SearchSampleResults(int pageIndex, int pageSize, out int totalNumElements) {
            totalNumElements = 0;
            IEnumerable<SampleResultVM> samples = null;

            var selected = SelectedReport;

            if(selected != null) {
                var results = selected.Report.SampleResultReportItems;

                totalNumElements = results.Count;
                samples = results.Skip(pageIndex * pageSize).Take(pageSize).Select(p => new SampleResultVM(p.SampleResult));
            }

            return samples ?? new List<SampleResultVM>();
        }

        private SampleResultVM LoadSampleResultItem(SampleResultVM item) {
            return item;
        }

        #endregion Data Loading

        #region Event Handlers

        /// <summary>
        /// An added report sends the grid to page 1 (or reloads it if already there) and selects
        /// the new report by id; a modified report refreshes just its row; every other action
        /// reloads the current page.
        /// </summary>
        private void HandleReportUpdated(object sender, DbEventArgs<SampleResultReport> e) {
            if(e.Action == DbAction.Add) {
                if(PageSource.CurrentPage != 1) { 
                    PageSource.CurrentPage = 1;
                } else {
                    PageSource.ReloadItems();
                }

                SelectedReport = PageSource.Items.FirstOrDefault(p => p.SampleResultReportID == e.Value.SampleResultReportId);
            } else if(e.Action == DbAction.Modify) {
                var item = PageSource.Items.FirstOrDefault(p => p.SampleResultReportID == e.Value.SampleResultReportId);

                PageSource.ReloadItem(item);
            } else {
                PageSource.ReloadItems();
            }
        }

        #endregion Event Handlers

        /// <summary>
        /// The settings instance and the event bus keep references to these handlers until they are
        /// removed, so both subscriptions are detached here.
        /// </summary>
        public override void Dispose() {
            base.Dispose();
            ActiveSettings.Instance.PropertyChanged -= ActiveSettings_PropertyChanged;
            EventBus.SampleReportUpdated -= HandleReportUpdated;
        }
    }
}
