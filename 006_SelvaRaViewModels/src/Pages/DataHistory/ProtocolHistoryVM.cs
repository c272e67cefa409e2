/*
 * Backs a paged history page for one protocol type. The constructor maps that type to view, print,
 * export and sign permissions, then wires the filter control, paging source and sorter so that any
 * filter or sort change reloads pages through Search. Search combines the user's filters, a
 * protocol-type filter and an access-level filter built from the static expressions, and wraps
 * each row with the current SignatureWorkflow, which BindDataInternal rebuilds before every
 * reload. Selecting a protocol loads its full result when needed and passes its vial results to
 * the nested grid context, which builds replicate and summary rows. The summary, graph, export,
 * print and sign commands all act on SelectedProtocol and are gated by the matching Can
 * properties.
 */
using SelvaRa.Library;
using SelvaRa.Library.Wpf;
using SelvaRa.Library.Logging;
using SelvaRa.Library.Data.Queries;
using SelvaRa.Library.Wpf.Controls;
using SelvaRa.Library.Wpf.Paging;
using SelvaRa.Localization;
using SelvaRa.Objects.Application;
using SelvaRa.Objects.Application.Settings;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Data.Search.Constants;
using SelvaRa.Objects.Events;
using SelvaRa.Objects.Formatting;
using SelvaRa.Objects.Report;
using SelvaRa.Objects.Results;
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
using SelvaRa.ViewModels.Events;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.Remoting.Messaging;
using System.Windows;
using System.Windows.Input;
using SelvaRa.Objects.Data.Constants;
using ProtocolType = SelvaRa.Objects.Data.Constants.ProtocolType;
using AnalyzerType = SelvaRa.Objects.Data.Constants.AnalyzerType;
using SampleType = SelvaRa.Objects.Data.Constants.SampleType;

namespace SelvaRa.ViewModels.Pages.DataHistory
{
  /// <summary>
  /// History page for protocol results of the single ProtocolType given at construction; the type
  /// is fixed for the instance and drives permissions and the search filter.
  /// </summary>
  public class ProtocolHistoryVM : DataTabContext
  {
    /// <summary>
    /// Number of protocol rows the paging source requests per page from Search.
    /// </summary>
    private const int PageSize = 100;
    // Access Level Expressions
    #region AccessLevelExpressions
    public static readonly LambdaExpression AnalyzerExpression = (Expression<Func<ProtocolResult, int>>)(protocol => protocol.AnalyzerId);
    /// <summary>
    /// Finds the analyzer history entry in effect when the protocol started: histories are ordered
    /// newest first and the first one dated on or before StartedDate wins. Example: entries dated
    /// day 10 (location A) and day 40 (location B), protocol started day 25; the descending order
    /// is day 40, day 10, and the first entry not after day 25 is day 10, giving location A.
    /// </summary>
    public static readonly LambdaExpression LocationExpression = (Expression<Func<ProtocolResult, int?>>)(protocol => protocol.Analyzer.AnalyzerHistories.OrderByDescending(history => history.AsOfDate)
      .FirstOrDefault(history => history.AsOfDate <= protocol.StartedDate).LocationId);
    /// <summary>
    /// Same as the location lookup, but follows the entry's Location to its SiteId.
    /// </summary>
    public static readonly LambdaExpression SiteExpression = (Expression<Func<ProtocolResult, int?>>)(protocol => protocol.Analyzer.AnalyzerHistories.OrderByDescending(history => history.AsOfDate)
      .FirstOrDefault(history => history.AsOfDate <= protocol.StartedDate).Location.SiteId);
    /// <summary>
    /// Same history lookup, followed through Location and Site to the RegionId; GetAccessFilter
    /// uses it for region-level access.
    /// </summary>
    public static readonly LambdaExpression RegionExpression = (Expression<Func<ProtocolResult, int?>>)(protocol => protocol.Analyzer.AnalyzerHistories.OrderByDescending(history => history.AsOfDate)
      .FirstOrDefault(history => history.AsOfDate <= protocol.StartedDate)
      .Location.Site.RegionId);
    #endregion
    // Sort order expression
    #region SortDelegates
    public static readonly LambdaExpression SignatureExpression = (Expression<Func<ProtocolResult, IEnumerable<string>>>)(protocol =>
      protocol.Signatures.Select(signature => signature.FullName));
    /// <summary>
    /// Projects a protocol to the sample names of its vial results, matching the signer-name
    /// projection above.
    /// </summary>
    public static readonly LambdaExpression SampleNameExpression = (Expression<Func<ProtocolResult, IEnumerable<string>>>)(protocol =>
      protocol.VialResults.Select(vialResult => vialResult.SampleName));
    #endregion

    /// <summary>
    /// Protocol type shown by this page; it selects the permission set below and is added as an
    /// equality filter in Search.
    /// </summary>
    private ProtocolType _type;
    /// <summary>
    /// Gates IsVisible and Search; if it is missing, Search returns no rows.
    /// </summary>
    private Permission _viewPermission;
    private Permission _printPermission;
    private Permission _exportPermission;
    /// <summary>
    /// Checked by ShowSignButton and passed with every SignatureRequest.
    /// </summary>
    private Permission _signPermission;

    /// <summary>
    /// Rebuilt from the required review and approval counts in BindDataInternal and handed to every
    /// ProtocolResultVM built by Search and LoadItem.
    /// </summary>
    private SignatureWorkflow _workflow;

    public ProtocolHistoryVM(ProtocolType type, string name, FilterControlViewModel filterControl) : base(name)
    {
      SupportsArchiveData = true;
      _type = type;
      // Calibration, Verification and Validation have their own permissions; User and any other
      // value fall to the user-result set.
      switch (_type)
      {
        case ProtocolType.Calibration:
          _viewPermission = Permission.ViewCalibrationHistory;
          _printPermission = Permission.PrintCalibrationHistory;
          _exportPermission = Permission.ExportCalibrationHistory;
          _signPermission = Permission.SignCalibration;
          break;
        case ProtocolType.Verification:
          _viewPermission = Permission.ViewVerificationHistory;
          _printPermission = Permission.PrintVerificationHistory;
          _exportPermission = Permission.ExportVerificationHistory;
          _signPermission = Permission.SignVerification;
          break;
        case ProtocolType.Validation:
          _viewPermission = Permission.ViewValidationHistory;
          _printPermission = Permission.PrintValidationHistory;
          _exportPermission = Permission.ExportValidationHistory;
          _signPermission = Permission.SignValidation;
          break;
        case ProtocolType.User:
        default:
          _viewPermission = Permission.ViewUserResultHistory;
          _printPermission = Permission.PrintUserResultHistory;
          _exportPermission = Permission.ExportUserResultHistory;
          _signPermission = Permission.SignUserProtocol;
          break;
      }

      // Any change in the filter control triggers a full rebind, which rebuilds the workflow and
      // reloads the pages.
      FilterSelection = filterControl;
      FilterSelection.FiltersChanged += (s, e) => BindData();

      // The paging source calls Search to fetch a page and LoadItem to refresh one item; after
      // each reload, HandlePageSourceReloaded picks the new selection.
      PageSource = new PagingViewModel<ProtocolResultVM>(PageSize, Search, LoadItem);
      PageSource.Reloaded += HandlePageSourceReloaded;

      // Builds a custom ordering expression from the analyzer type id over the AnalyzerType enum,
      // so the AnalyzerType sort option does not order by the raw numeric id.
      Expression<Func<ProtocolResult, int>> analyzerTypeSort = SearchUtils.EnumNameOrder<ProtocolResult, AnalyzerType>((Expression<Func<ProtocolResult, int>>)(result => result.Analyzer.AnalyzerTypeId));
      Sorter = new SortingViewModel(PageSource.Items);
      // A sort change reloads the current items so the new order is fetched from the data source.
      Sorter.SortOrderChanged += (s, e) => PageSource.ReloadItems();
      Sorter.AddSortOption("Name", ProtocolResultPropertyType.Name);
      Sorter.AddSortOption("TestDate", ProtocolResultPropertyType.StartedDate);
      Sorter.AddSortOption("AnalyzerType", ProtocolResultPropertyType.AnalyzerType, customEnumOrder: analyzerTypeSort);
      Sorter.AddSortOption("AnalyzerSN", ProtocolResultPropertyType.AnalyzerSerialNumber);
      Sorter.AddSortOption("AnalyzerName", ProtocolResultPropertyType.AnalyzerName);
      // With no active sort chosen, results come newest first by start date.
      Sorter.DefaultSort = new SortItem(ProtocolResultPropertyType.StartedDate, OrderByType.Descending);

      SampleResults = new ProtocolSampleResultDGContext();

      // Lets the bind manager rebind this page when settings change, in addition to the
      // review/approval handler below.
      _bindManager.RebindOnSettingChanged = true;
      // Unsubscribed in Dispose; the handler rebinds when the required review or approval counts
      // change.
      Settings.PropertyChanged += ActiveSettings_PropertyChanged;

      DisplayState = new SplitContentState();
      // Gives the top pane (the protocol list) 1.8 times the height of the bottom pane.
      DisplayState.TopSplitHeightRatio = 1.8;
    }

    public PagingViewModel<ProtocolResultVM> PageSource { get; }
    public SortingViewModel Sorter { get; }
    public FilterControlViewModel FilterSelection { get; }

    /// <summary>
    /// Current protocol row. Setting it loads the full ProtocolResult if the row holds only an id,
    /// pushes its vial results into SampleResults, and raises change notifications for every
    /// property that depends on the selection.
    /// </summary>
    public ProtocolResultVM SelectedProtocol
    {
      get { return GetNotifyProperty<ProtocolResultVM>(); }
      set
      {
        if (SetNotifyProperty(value) && SelectedProtocol != null)
        {
          ProtocolResultVM viewModel = SelectedProtocol;
          if (viewModel.ProtocolResult == null)
          {
            // Rows can arrive without their full result; the result is fetched once by id and
            // cached on the view model, so later selections of the same row skip the fetch.
            viewModel.ProtocolResult = new ProtocolDataService(DataSourceManager.ActiveDataSource).FetchProtocolResult(viewModel.ProtocolResultID);
          }
          SampleResults.SetResults(viewModel.ProtocolResult.VialResults);
        }
        else
        {
          SampleResults.SetResults(new List<VialResult>());
        }

        // These properties are computed from SelectedProtocol, so the view must be told to re-read
        // them after each assignment.
        OnPropertyChanged("CanShowProtocolSummary");
        OnPropertyChanged("CanGraph");
        OnPropertyChanged("CanExport");
        OnPropertyChanged("CanPrint");
        OnPropertyChanged("CanViewSignatures");
        OnPropertyChanged("CanSign");
        OnPropertyChanged("SignButtonLabel");
        OnPropertyChanged("ShowSummaryButton");
      }
    }
    public ProtocolSampleResultDGContext SampleResults { get; }

    public SplitContentState DisplayState
    {
      get { return GetNotifyProperty<SplitContentState>(); }
      set { SetNotifyProperty(value); }
    }

    #region Command
    /// <summary>
    /// Commands are created on first read and stored through SetNotifyProperty, so later reads
    /// return the same instance and its can-execute predicate.
    /// </summary>
    public ICommand ShowProtocolSummaryCommand
    {
      get
      {
        ICommand command = GetNotifyProperty<ICommand>();
        if (command == null)
        {
          // No can-execute predicate here; ShowProtocolSummary checks CanShowProtocolSummary
          // itself before opening the dialog.
          command = new RelayCommand(p => ShowProtocolSummary());
          SetNotifyProperty(command);
        }
        return command;
      }
    }

    public ICommand ShowGraphCommand
    {
      get
      {
        ICommand command = GetNotifyProperty<ICommand>();
        if (command == null)
        {
          // Enabled only while CanGraph holds.
          command = new RelayCommand(p => Graph(), p => CanGraph);
          SetNotifyProperty(command);
        }
        return command;
      }
    }
    public ICommand ExportSelectedProtocolCommand
    {
      get
      {
        ICommand command = GetNotifyProperty<ICommand>();
        if (command == null)
        {
          command = new RelayCommand(p => Export(), p => CanExport);
          SetNotifyProperty(command);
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
          command = new RelayCommand(p => Print(), p => CanPrint);
          SetNotifyProperty(command);
        }
        return command;
      }
    }

    public ICommand ViewSignaturesCommand
    {
      get
      {
        ICommand command = GetNotifyProperty<ICommand>();
        if (command == null)
        {
          // No can-execute predicate; ShowSignatures returns without action unless
          // CanViewSignatures holds.
          command = new RelayCommand(p => ShowSignatures());
          SetNotifyProperty(command);
        }
        return command;
      }
    }

    public ICommand SignProtocolCommand
    {
      get
      {
        ICommand command = GetNotifyProperty<ICommand>();
        if (command == null)
        {
          // Enabled while CanSign holds; Sign checks it again before prompting.
          command = new RelayCommand(p => Sign(), p => CanSign);
          SetNotifyProperty(command);
        }
        return command;
      }
    }
    #endregion
    #region Command Actions
    /// <summary>
    /// Visibility comes only from the view permission; the setter ignores assigned values so the
    /// base class cannot override it.
    /// </summary>
    public override bool IsVisible
    {
      get { return Settings.HasPermission(_viewPermission); }
      protected set { } // noop
    }
    #endregion
    #region ProtocolSummary
    /// <summary>
    /// For user protocols the button appears only when the selected result has a summary; for the
    /// other types it is always shown, and CanShowProtocolSummary decides whether it is enabled.
    /// </summary>
    public bool ShowSummaryButton
    {
      get
      {
        if (_type == ProtocolType.User)
        {
          return SelectedProtocol?.HasSummary ?? false;
        }
        return true;
      }
    }
    public bool CanShowProtocolSummary => SelectedProtocol?.HasSummary ?? false;
    private void ShowProtocolSummary()
    {
      if (CanShowProtocolSummary)
      {
        DialogEventBus.ShowProtocolSummary(this, SelectedProtocol.ProtocolResult);
      }
    }
    #endregion
    #region ProtocolResult
    public bool ShowGraphButton => Settings.HasPermission(Permission.ViewTrendGraph);
    /// <summary>
    /// True only when the full result is loaded, at least one vial has sample results, and the user
    /// may view trend graphs; a row whose ProtocolResult is still null yields false.
    /// </summary>
    public bool CanGraph => SelectedProtocol?.ProtocolResult?.VialResults.Any(p => p.SampleResults.Any()) == true && ShowGraphButton;

    /// <summary>
    /// Offers graph options limited to the data types actually present, then loads the chart JSON
    /// for the selected protocol and shows it, or an error if no JSON came back.
    /// </summary>
    private void Graph()
    {
      GraphUserSettings userSettings = new GraphUserSettings
      {
        Name = SelectedProtocol.Name
      };

      GraphDataType dataTypes = GraphDataType.None;

      // Carbon data means any sample result with a TOC, IC or TC value; conductivity data means
      // any with RCond, Temp or TCond.
      bool hasCarbonData = SelectedProtocol.ProtocolResult.VialResults.Any(vr => vr.SampleResults.Any(sr => (sr.TOC != null || sr.IC != null || sr.TC != null)));
      bool hasConductivityData = SelectedProtocol.ProtocolResult.VialResults.Any(vr => vr.SampleResults.Any(sr => sr.RCond != null || sr.Temp != null || sr.TCond != null));

      // Each group is added as a whole. Example: only RCond values present gives RCond | Temp |
      // TCond and no carbon types.
      dataTypes |= hasCarbonData ? (GraphDataType.Toc | GraphDataType.Tc | GraphDataType.Ic) : GraphDataType.None;
      dataTypes |= hasConductivityData ? (GraphDataType.RCond | GraphDataType.Temp | GraphDataType.TCond) : GraphDataType.None;

      IEnumerable<Analyzer> defaultAnalyzers = null;
      // The dialog fills userSettings; a false return means the user cancelled and nothing is
      // loaded.
      if (DialogEventBus.GetGraphOptions(this, userSettings, dataTypes, GraphMode.DataComparison, defaultAnalyzers))
      {
        // Masks the user's choice to the available types, so a type picked without data is dropped
        // before the chart is built.
        userSettings.SelectedDataTypes &= dataTypes;
        GraphSettings graphSettings = new GraphSettings(userSettings);
        string json = ReportService.LoadStandardChartJson(SelectedProtocol.ProtocolResultID, graphSettings, DataSourceManager.ActiveDataSource);

        ProtocolDataService svc = new ProtocolDataService(DataSourceManager.ActiveDataSource);
        ProtocolResult result = svc.FetchProtocolResult(SelectedProtocol.ProtocolResultID);

        if (!string.IsNullOrWhiteSpace(json))
        {
          DialogEventBus.ShowGraph(this, new GraphData { Json = json, Settings = graphSettings, ProtocolResult = result }, allowReporting: true);
        }
        else
        {
          DialogEventBus.ShowError(this, DsResources.Error_LoadingChartData);
        }
      }
    }
    #endregion
    #region Export
    /// <summary>
    /// Requires the type's export permission, either a live database source or the archive-export
    /// permission, and at least one enabled data export type.
    /// </summary>
    public bool ShowExportButton
    {
      get
      {
        return Settings.HasPermission(_exportPermission)
               && (DataSourceManager.IsSourceDatabase || Settings.HasPermission(Permission.ExportArchiveData))
               && Settings.EnabledExportTypes.HasDataExportType();
      }
    }
    public bool CanExport => SelectedProtocol != null && ShowExportButton;

    /// <summary>
    /// Hands the selected result to the export facade, with a callback that builds an export-type
    /// report config for the items being exported.
    /// </summary>
    private void Export()
    {
      if (!CanExport)
      {
        return;
      }
      ExportServiceFacade.ExportProtocolResult(
        SelectedProtocol?.ProtocolResult,
        Settings.CurrentUser,
        null,
         (items) => GenerateReportConfig(items, type: ReportSettingsType.Export));
    }
    #endregion
    #region Print
    /// <summary>
    /// Requires the type's print permission, and the archive-print permission when the active
    /// source is not the database.
    /// </summary>
    public bool ShowPrintButton
    {
      get
      {
        return Settings.HasPermission(_printPermission) 
               && (DataSourceManager.IsSourceDatabase 
                   || Settings.HasPermission(Permission.PrintArchiveData));
      }
    }
    public bool CanPrint => SelectedProtocol != null && ShowPrintButton;

    /// <summary>
    /// Fetches a fresh copy of the protocol, builds a print report into a randomly named PDF in the
    /// temp folder, and opens a preview with a Review/Approve button that signs and refreshes the
    /// preview in place.
    /// </summary>
    private void Print()
    {
      if (!CanPrint)
      {
        return;
      }
      try
      {
        ProtocolDataService svc = new ProtocolDataService(DataSourceManager.ActiveDataSource);
        ProtocolResult protocol = svc.FetchProtocolResult(SelectedProtocol.ProtocolResultID);
        ReportCriteria reportConfig = GenerateReportConfig(protocol, type: ReportSettingsType.Print);
        reportConfig.PdfPath = Path.Combine(AppConstants.ApplicationTempDir, Path.GetRandomFileName());

        // The preview's extra button starts with the current sign label; its command runs Sign
        // and, on success, rebuilds the report from a new fetch.
        ButtonContext action = new ButtonContext(SignButtonLabel, null);
        RelayCommand signCommand = new RelayCommand(
          p =>
          {
            if (Sign())
            {
              // SelectedProtocol was replaced by Sign with a reloaded item, so this fetch returns
              // the result with the new signature, and the regenerated JSON shows it.
              ProtocolResult protocol1 = svc.FetchProtocolResult(SelectedProtocol.ProtocolResultID);
              ReportCriteria autoReportCriteria = GenerateReportConfig(protocol1, type: ReportSettingsType.Print);

              // After a review, the label may switch from Review to Approve; the existing report
              // criteria get the new JSON and SignalReload redraws the preview.
              action.Content = SignButtonLabel;
              reportConfig.Json = autoReportCriteria.Json;
              reportConfig.SignalReload();
            }
          },
          p => CanSign
        );
        action.Command = signCommand;

        DialogEventBus.ShowReportPreview(this, reportConfig, new List<ButtonContext> { action });
      }
      catch (Exception error)
      {
        Log.Error("Exception while attempting to start report", error);
        DialogEventBus.ShowError(this, DsResources.Print_GenerateReportError);
      }
    }
    /// <summary>
    /// Builds report criteria for print or export: serializes the protocol summary if one exists,
    /// adds the applied filter descriptions and, when DataGuard is on, the operator who started the
    /// protocol, then derives chart flags from the report's display settings.
    /// </summary>
    private ReportCriteria GenerateReportConfig(ProtocolResult protocol, ReportSettingsType type)
    {
      // Stays empty when the protocol has no summary, and the report JSON is built without one.
      string protocolSummary = "";
      if (protocol.HasSummary())
      {
        protocolSummary = ReportService.SerializeToJson(ProtocolSummaryFactory.Create(protocol, isForReport: true));
      }

      string operatorName = ActiveSettings.Instance.IsDataGuardEnabled ? protocol.ProtocolResultExt?.StartedBy : null;
      var settings = new ReportSettings(type)
      {
        AppliedFilters = FilterSelection.GetFilterDescriptions(),
        OperatorName = operatorName
      };
      // Each chart series follows the matching display flag of the report settings, so the chart
      // and the report tables show the same measurements.
      GraphSettings chartSettings = new GraphSettings
      {
        TOCEnabled = settings.Display.Toc,
        ICEnabled = settings.Display.Ic,
        TCEnabled = settings.Display.Tc,
        RCondEnabled = settings.Display.RCond,
        TempEnabled = settings.Display.Temp,
        TCondEnabled = settings.Display.TCond,
      };
      settings.ChartSettings = chartSettings;
      string json = ReportService.LoadReportJson(protocol, protocolSummary, settings);

      return new ReportCriteria
      {
        Json = json,
        Name = protocol.Name,
        ReportTemplate = "hvds-report",
        Landscape = ReportService.IsLandscape(json)
      };
    }
    #endregion
    #region Signatures
    /// <summary>
    /// Review and approval status are shown only with DataGuard on and at least one required
    /// signature of that kind.
    /// </summary>
    public bool ShowReviewStatus => Settings.IsDataGuardEnabled && Settings.RequiredReviews > 0;
    public bool ShowApprovalStatus => Settings.IsDataGuardEnabled && Settings.RequiredApprovals > 0;

    public bool ShowSignaturesButton => Settings.IsDataGuardEnabled && Settings.HasPermission(Permission.ViewProtocolSignatures);

    /// <summary>
    /// False while the full result is not loaded or has no signatures.
    /// </summary>
    public bool CanViewSignatures => SelectedProtocol?.ProtocolResult?.Signatures?.Any() == true && ShowSignaturesButton;
    private void ShowSignatures()
    {
      if (CanViewSignatures)
      {
        DialogEventBus.ShowSignatures(this, SelectedProtocol.ProtocolResult.Signatures);
      }
    }
    /// <summary>
    /// Signing is offered only on the live database, with DataGuard on, the type's sign permission,
    /// and at least one required review or approval.
    /// </summary>
    public bool ShowSignButton
    {
      get
      {
        return DataSourceManager.IsSourceDatabase
               && Settings.IsDataGuardEnabled
               && Settings.HasPermission(_signPermission)
               && (Settings.RequiredReviews > 0 || Settings.RequiredApprovals > 0);
      }
    }
    public string SignButtonLabel
    {
      // Shows Review until the review stage is complete, then Approve; with no selection, the
      // label is Review.
      get { return SelectedProtocol?.WorkflowStatus.IsReviewComplete != true ? DsResources.btn_Review : DsResources.btn_Approve; }
    }
    /// <summary>
    /// A protocol can be signed until its approval stage is complete.
    /// </summary>
    public bool CanSign => SelectedProtocol != null && ShowSignButton && SelectedProtocol.WorkflowStatus.IsApprovalComplete == false;

    /// <summary>
    /// Runs one signature step: a review while reviews are incomplete, otherwise an approval.
    /// Returns true only when the signature is saved, after which the row is reloaded and, once
    /// both stages are complete, the workflow is closed on the protocol.
    /// </summary>
    private bool Sign()
    {
      if (!CanSign)
      {
        return false;
      }

      SignatureWorkflowStatus currentStatus = SelectedProtocol.WorkflowStatus;
      string signCaptionTitle = DsResources.Data_ReviewProtocolResult;
      SignatureActionType requestSignActionType = SignatureActionType.ReviewProtocol;
      // Once reviews are complete, the next signature is an approval, so the dialog title and
      // action type switch.
      if(currentStatus.IsReviewComplete)
      {
        signCaptionTitle = DsResources.Data_ApproveProtocolResult;
        requestSignActionType = SignatureActionType.ApproveProtocol;
      }

      var request = new SignatureRequest(
        requestSignActionType,
        _signPermission
      )
      {
        DialogTitle = signCaptionTitle,
        RequestTitle = SelectedProtocol?.Name,
        EnableCustomReason = true,
        WorkflowStatus = currentStatus,

        ValidateUserFunc = user =>
        {
          // Check for previous signature
          var signedCount = SignatureDataService.FetchSignatureCount(
             SelectedProtocol.ProtocolResult,
             user,
             SignatureSource.SelvaRa);
          // Each user may sign a protocol only once; any earlier SelvaRa signature on this result
          // rejects the signer with an error and keeps the dialog from accepting.
          if (signedCount >= 1)
          {
            DialogEventBus.ShowError(
              this,
              String.Format(DsResources.Error_AlreadySigned, user.FullName)
            );
            return false;
          }
          return true;
        }
      };
      
      // GetSignature returns a nullable bool; only an explicit true continues, so cancelling or a
      // null result returns false.
      if (DialogEventBus.GetSignature(this, request) == true)
      {
        var response = request.Response;

        // Save into database
        if (SignatureDataService.SignProtocol(
              SelectedProtocol.ProtocolResult,
              response.Signer,
              response.SelectedAction.Action,
              response.CustomReason,
              response.Comments))
        {
          // Replacing the selection with the reloaded item re-runs the setter, which refreshes the
          // sample grid and every Can and label property for the new workflow status.
          SelectedProtocol = PageSource.ReloadItem(SelectedProtocol);
          if (SelectedProtocol.WorkflowStatus.IsApprovalComplete && SelectedProtocol.WorkflowStatus.IsReviewComplete)
          {
            // Runs only when the reloaded status shows both the review and approval stages
            // complete.
            ProtocolDataService.CompleteWorkflowProtocol(SelectedProtocol.ProtocolResult, SelectedProtocol.WorkflowStatus);
          }
          return true;
        }

        // A failed save reports an error and returns false, so the print preview keeps its old
        // report.
        DialogEventBus.ShowError(this, DsResources.Error_FailedToSaveProtocolSignature);
      }
      return false;

    }
    #endregion

    /// <summary>
    /// The workflow is rebuilt before the reload because Search passes _workflow to every new row,
    /// and settings may have changed the required review or approval counts.
    /// </summary>
    protected override void BindDataInternal()
    {
      _workflow = new SignatureWorkflow(Settings.RequiredReviews, Settings.RequiredApprovals);
      PageSource.ReloadItems();

      #region VisibleBindings
      // The visibility properties depend on permissions and settings, which can change between
      // binds, so all of them are raised after each reload.
      OnPropertyChanged("ShowPrintButton");
      OnPropertyChanged("ShowExportButton");
      OnPropertyChanged("IsVisible");
      #endregion
      OnPropertyChanged("ShowGraphButton");
      OnPropertyChanged("ShowExportButton");
      OnPropertyChanged("ShowPrintButton");
      OnPropertyChanged("ShowReviewStatus");
      OnPropertyChanged("ShowApprovalStatus");
      OnPropertyChanged("ShowSignaturesButton");
      OnPropertyChanged("ShowSignButton");
      OnPropertyChanged("SignButtonLabel");
      OnPropertyChanged("CanShowProtocolSummary");
      OnPropertyChanged("CanGraph");
      OnPropertyChanged("CanExport");
      OnPropertyChanged("CanPrint");
      OnPropertyChanged("CanViewSignatures");
      OnPropertyChanged("CanSign");
    }

    /// <summary>
    /// Only changes to the required review or approval counts trigger a rebind, which rebuilds the
    /// workflow and the Show and Can properties that use those counts.
    /// </summary>
    private void ActiveSettings_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (e.PropertyName == "RequiredReviews" ||
          e.PropertyName == "RequiredApprovals")
      {
        _bindManager.RebindData();
      }
    }

    /// <summary>
    /// Paging callback: returns one page of rows and the total row count. Without view permission
    /// it returns an empty page with a count of 0 and does not query.
    /// </summary>
    private IEnumerable<ProtocolResultVM> Search(int pageIndex, int pageSize, out int totalNumElements)
    {
      if(!Settings.HasPermission(_viewPermission))
      {
        totalNumElements = 0;
        return new List<ProtocolResultVM>();
      }
      // The user's filters are copied into a list and the protocol-type filter is appended, so
      // this page returns only its own protocol type.
      List<SearchFilter> filters = FilterSelection.GetSearchFilters();
      filters.Add(new SearchFilter(ProtocolResultPropertyType.ProtocolType, SearchComparisonType.EQU, _type));
      // The access filter restricts rows to the user's region, site, location or analyzer; at the
      // Global level GetAccessFilter returns null.
      List<IQueryableFilter<ProtocolResult>> customFilters = new List<IQueryableFilter<ProtocolResult>>
      {
        GetAccessFilter()
      };

      List<SortItem> sorts = Sorter.GetActiveSort();

      PagedResult<ProtocolResult> searchResult = DataServiceUtil.FetchPagedSearch(
        SearchDataFactory.CreateProtocolSearch(pageIndex, pageSize, filters, sorts),
        DataSourceManager.ActiveDataSource,
        customFilters
      );

      totalNumElements = searchResult.TotalRowCount;
      // Each row gets the workflow built in the last bind, so its review and approval status uses
      // the current required counts.
      return searchResult.Rows.Select(p => new ProtocolResultVM(p, _workflow));
    }

    /// <summary>
    /// Refresh callback for a single row; returns null when the protocol can no longer be fetched
    /// by its id.
    /// </summary>
    private ProtocolResultVM LoadItem(ProtocolResultVM item)
    {
      ProtocolResult result = new ProtocolDataService(DataSourceManager.ActiveDataSource).FetchProtocolResult(item.ProtocolResultID);
      if (result == null)
      {
        return null;
      }
      return new ProtocolResultVM(result, _workflow);
    }

    /// <summary>
    /// Chooses the selection after a reload: moving to a later page selects its first row, moving
    /// to an earlier page selects its last row, and staying on the same page keeps the row with the
    /// same id, falling back to the first row.
    /// </summary>
    private void HandlePageSourceReloaded(object sender, PageReloadedEventArgs e)
    {
      ProtocolResultVM newSelection = SelectedProtocol;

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
        // Matching is by ProtocolResultID because a reload creates new view model instances, so
        // the old object is not in the new list.
        newSelection = PageSource.Items.FirstOrDefault(p => p.ProtocolResultID == SelectedProtocol?.ProtocolResultID) ?? PageSource.Items.FirstOrDefault();
      }

      // Assigning through the setter refreshes the sample grid and the dependent command states.
      SelectedProtocol = newSelection;
    }

    public override void Dispose()
    {
      base.Dispose();
      // The settings object outlives this page, so the handler is removed to stop rebinds on a
      // disposed page.
      Settings.PropertyChanged -= ActiveSettings_PropertyChanged;
    }
    /// <summary>
    /// Builds an IN filter over the expression matching the user's access level, with the ids of
    /// the user's access items. Each item is expected to carry the id for that level; a null id
    /// makes .Value throw.
    /// </summary>
    private IQueryableFilter<ProtocolResult> GetAccessFilter()
    {
      var items = Settings.CurrentAccessLevelItems;
      switch (Settings.CurrentAccessLevelType)
      {
        case AccessLevelType.Region:
          return new ExpressionInFilter<ProtocolResult, int>(RegionExpression, items.Select(p => p.RegionId.Value));
        case AccessLevelType.Site:
          return new ExpressionInFilter<ProtocolResult, int>(SiteExpression, items.Select(p => p.SiteId.Value));
        case AccessLevelType.Location:
          return new ExpressionInFilter<ProtocolResult, int>(LocationExpression, items.Select(p => p.LocationId.Value));
        case AccessLevelType.Analyzer:
          return new ExpressionInFilter<ProtocolResult, int>(AnalyzerExpression, items.Select(p => p.AnalyzerId.Value));
        case AccessLevelType.Global:
        default:
          return null;
      }
    }

    /// <summary>
    /// Grid for the selected protocol's vial results: one row per shown replicate, plus average,
    /// standard deviation and RSD rows for vials with more than one replicate. Measurement and
    /// option columns are shown or hidden from the display settings and the data present.
    /// </summary>
    public class ProtocolSampleResultDGContext : DataGridContext
    {
      /// <summary>
      /// Reject visibility used for the current rows; a change in the setting forces the rows to be
      /// rebuilt.
      /// </summary>
      private bool _showRejects;
      /// <summary>
      /// Vial results the rows were last built from; the reference is compared to decide whether a
      /// rebuild is needed.
      /// </summary>
      private IEnumerable<VialResult> _vialResults;

      public ProtocolSampleResultDGContext()
      {
        // Columns are keyed by the SampleResultColumn value; rows set cells by the same values.
        AddColumn(SampleResultColumn.Timestamp, DsResources.DataHistory_Timestamp, 160);
        AddColumn(SampleResultColumn.LotNumber, DsResources.LotNumber, 80, 200);
        AddColumn(SampleResultColumn.SampleName, DsResources.SampleName, 120, 160, System.Windows.HorizontalAlignment.Left);
        AddColumn(SampleResultColumn.SampleType, DsResources.SampleType, 120, 160, System.Windows.HorizontalAlignment.Left);
        AddColumn(SampleResultColumn.SampleMode, DsResources.SampleMode, 120, 160, System.Windows.HorizontalAlignment.Left);
        AddColumn(SampleResultColumn.StepNumber, DsResources.StepNumber, 50);
        AddColumn(SampleResultColumn.RepNumber, DsResources.RepNumber, 50);
        AddColumn(SampleResultColumn.Reject, DsResources.Rejected, 80);
        AddColumn(SampleResultColumn.Toc, DsResources.TOC, 85);
        AddColumn(SampleResultColumn.Ic, DsResources.IC, 85);
        AddColumn(SampleResultColumn.Tc, DsResources.TC, 85);
        AddColumn(SampleResultColumn.RCond, DsResources.rCond, 100);
        AddColumn(SampleResultColumn.Temp, DsResources.Temp, 85);
        AddColumn(SampleResultColumn.TCond, DsResources.tCond, 100);
        AddColumn(SampleResultColumn.Autoreagents, DsResources.Autoreagents, 80);
        AddColumn(SampleResultColumn.AcidRate, DsResources.AcidRate, 80);
        AddColumn(SampleResultColumn.OxidRate, DsResources.OxidRate, 80);
        AddColumn(SampleResultColumn.Turbo, DsResources.Turbo, 80);
        AddColumn(SampleResultColumn.Icr, DsResources.ICR, 80);
        AddColumn(SampleResultColumn.FlushTime, DsResources.FlushTime, 80);

        _vialResults = new List<VialResult>();
        UpdateColumnsAndData(_vialResults);
      }

      /// <summary>
      /// Computed during a rebuild: TOC data means any TOC, IC or TC value; conductivity data means
      /// any RCond or TCond value.
      /// </summary>
      private bool HasTocData { get; set; }
      private bool HasCondData { get; set; }

      /// <summary>
      /// Adds a column keyed by the enum's integer value; widths default to an 80 minimum and no
      /// maximum.
      /// </summary>
      private DGColumnContext AddColumn(
        SampleResultColumn column,
        object header,
        double? minWidth = 80,
        double? maxWidth = null,
        HorizontalAlignment headerAlignment = HorizontalAlignment.Left)
      {
        DGColumnContext newColumn = new DGColumnContext((int)column, header, headerAlignment);
        newColumn.MinWidth = minWidth;
        newColumn.MaxWidth = maxWidth;
        Columns.Add(newColumn);

        return newColumn;
      }
      private DGColumnContext GetColumn(SampleResultColumn column)
      {
        return GetColumn((int)column);
      }

      /// <summary>
      /// Called with the selection's vial results, or an empty list when there is no selection.
      /// </summary>
      public void SetResults(IEnumerable<VialResult> vialResults)
      {
        UpdateColumnsAndData(vialResults);
      }

      /// <summary>
      /// Rebuilds rows only when the vial list reference or the reject visibility setting has
      /// changed; column visibility and headers are recomputed on every call, so it can be called
      /// again just to apply new display settings.
      /// </summary>
      public void UpdateColumnsAndData(IEnumerable<VialResult> vialResults = null)
      {
        ActiveSettings.DisplaySettings showSettings = ActiveSettings.Instance.AppDisplay;

        #region DataSync
        if (_vialResults != vialResults || _showRejects != showSettings.RejectedReps)
        {
          // A null argument keeps the previous list, so a call with no argument rebuilds from the
          // existing results.
          _vialResults = vialResults ?? _vialResults;
          _showRejects = showSettings.RejectedReps;
          Rows.Clear();

          // Set by the first Blank vial; each Sample vial after it is marked blank-corrected.
          // Example: vials Sample, Blank, Sample give not corrected, (blank), corrected.
          bool hasBackgroundReplicates = false;
          foreach(var vialResult in _vialResults)
          {
            bool isBlankCorrected = false;
            if (vialResult.SampleTypeEnum == SampleType.Blank)
            {
              hasBackgroundReplicates = true;
            }
            else if (vialResult.SampleTypeEnum == SampleType.Sample && hasBackgroundReplicates)
            {
              isBlankCorrected = true;
            }
            bool isFirst = true;
            // Rejected replicates are dropped unless the display setting shows them, and the rest
            // are ordered by repeat number.
            IOrderedEnumerable<SampleResult> filteredReps = vialResult.SampleResults.Where(p => _showRejects || p.IsReject != true).OrderBy(p => p.RepeatNum);
            if (filteredReps.Any())
            {
              foreach (SampleResult sampleResult in filteredReps)
              {
                // Only the first replicate row carries the vial's descriptive cells; the later
                // rows show just their own values.
                Rows.Add(new SampleResultDGRowContext(sampleResult, isFirst) { IsBlankCorrected = isBlankCorrected });
                isFirst = false;
              }
              // The count includes rejected replicates, so a vial with three replicates and one
              // hidden reject still gets two replicate rows plus the three summary rows.
              if (vialResult.SampleResults.Count > 1)
              {
                Rows.Add(new VialResultAverageDGRowContext(vialResult) { IsBlankCorrected = isBlankCorrected });
                Rows.Add(new VialResultStdDevDGRowContext(vialResult) { IsBlankCorrected = isBlankCorrected });
                Rows.Add(new VialResultRsdDGRowContext(vialResult) { IsBlankCorrected = isBlankCorrected });
              }
            }
            else
            {
              // With no replicate left to show, a placeholder result tied to the vial keeps the
              // vial visible as one row with its header cells and "---" values.
              var emptyResult = new SampleResult
              {
                VialResult = vialResult
              };
              Rows.Add(new SampleResultDGRowContext(emptyResult, true));
            }
          }

          HasTocData = _vialResults.Any(p => p.SampleResults.Any(sr => sr.TOC != null || sr.IC != null || sr.TC != null));
          HasCondData = _vialResults.Any(p => p.SampleResults.Any(sr => sr.RCond != null || sr.TCond != null));
        }
        #endregion
        // These are the display settings, not the data: whether any carbon or any conductivity
        // column is turned on.
        bool hasCarbonData = showSettings.Toc || showSettings.Ic || showSettings.Tc;
        bool hasConductivityData = showSettings.RCond || showSettings.Temp || showSettings.TCond;

        #region ColumnVisibility
        // A carbon column appears when enabled and the data has carbon values, or has no
        // conductivity values, or no conductivity column is enabled. Example: data with only RCond
        // and RCond shown hides TOC.
        SetColumnVisibility(SampleResultColumn.Toc, showSettings.Toc && (HasTocData || !HasCondData || !hasConductivityData));
        SetColumnVisibility(SampleResultColumn.Ic, showSettings.Ic && (HasTocData || !HasCondData || !hasConductivityData));
        SetColumnVisibility(SampleResultColumn.Tc, showSettings.Tc && (HasTocData || !HasCondData || !hasConductivityData));
        // A conductivity column appears when enabled and the data has conductivity values, or when
        // no carbon column is enabled but a conductivity column is.
        SetColumnVisibility(SampleResultColumn.RCond, showSettings.RCond && (HasCondData || (!hasCarbonData && hasConductivityData)));
        SetColumnVisibility(SampleResultColumn.Temp, showSettings.Temp && (HasCondData || (!hasCarbonData && hasConductivityData)));
        SetColumnVisibility(SampleResultColumn.TCond, showSettings.TCond && (HasCondData || (!hasCarbonData && hasConductivityData)));
        // The reject column stays but loses its header while rejects are hidden; summary rows
        // still write their labels into it.
        GetColumn(SampleResultColumn.Reject).Header = showSettings.RejectedReps ? DsResources.Rejected : string.Empty;

        SetColumnVisibility(SampleResultColumn.LotNumber, showSettings.LotNumber);
        SetColumnVisibility(SampleResultColumn.SampleType, showSettings.SampleType);
        SetColumnVisibility(SampleResultColumn.SampleMode, showSettings.SampleResultMode);
        // Both flow-rate columns appear only if some vial has an acid or oxidizer flow rate.
        bool hasArAndOrFr = _vialResults.Any(p => p.AcidFlowRate != null || p.OxidFlowRate != null);
        SetColumnVisibility(SampleResultColumn.AcidRate, showSettings.AcidRate && hasArAndOrFr);
        SetColumnVisibility(SampleResultColumn.OxidRate, showSettings.OxidRate && hasArAndOrFr);
        SetColumnVisibility(SampleResultColumn.Turbo, showSettings.Turbo);
        SetColumnVisibility(SampleResultColumn.Icr, showSettings.Icr);
        SetColumnVisibility(SampleResultColumn.FlushTime, showSettings.FlushTime);
        SetColumnVisibility(SampleResultColumn.Autoreagents, showSettings.Autoreagents);
        #endregion

        OnDataChanged();
      }
      #region ColumnEnum
      /// <summary>
      /// Integer ids of the grid columns. Reject and SummaryHeader share 6, so summary labels land
      /// in the reject column.
      /// </summary>
      protected enum SampleResultColumn
      {
        Timestamp = 0,
        LotNumber = 1,
        SampleName = 2,
        SampleType = 3,
        StepNumber = 4,
        RepNumber = 5,
        Reject = 6,
        SummaryHeader = 6,
        Toc = 7,
        Ic = 8,
        Tc = 9,
        RCond = 10,
        Temp = 11,
        TCond = 12,
        Autoreagents = 13,
        AcidRate = 14,
        OxidRate = 15,
        Turbo = 16,
        Icr = 17,
        FlushTime = 18,
        SampleMode = 20,
        COLUMNS
      }
      #endregion
      /// <summary>
      /// Does nothing for an id with no column added.
      /// </summary>
      private void SetColumnVisibility(SampleResultColumn columnIndex, bool isVisible)
      {
        DGColumnContext column = GetColumn(columnIndex);
        if (column != null)
        {
          column.IsVisible = isVisible;
        }
      }

      #region DGRowClasses
      /// <summary>
      /// One replicate row. With showHeader, it also fills the vial-level cells: name, lot, type,
      /// mode, step, options, flush time and an M-of-N repeat label; otherwise only the bare repeat
      /// number. The measurement cells are always filled.
      /// </summary>
      protected class SampleResultDGRowContext : ProtocolSampleResultDGRowContext
      {
        public SampleResultDGRowContext(SampleResult result, bool showHeader = false)
        {
          UpdateCell(SampleResultColumn.Timestamp, DateFormatter.ToTimestamp(result.Timestamp, fallback: "---"), HorizontalAlignment.Center);

          if(showHeader)
          {
            VialResult vialResult = result.VialResult;
            UpdateCell(SampleResultColumn.SampleName, vialResult.SampleName, HorizontalAlignment.Left);
            UpdateCell(SampleResultColumn.LotNumber, vialResult.LotNumber, HorizontalAlignment.Center);
            UpdateCell(SampleResultColumn.SampleType, EnumNames.GetName((SampleType)vialResult.SampleTypeId), HorizontalAlignment.Center);
            // A null mode id is treated as Unknown, and Unknown is shown as "---".
            var vialMode = (VialModeType?)vialResult.VialModeId ?? VialModeType.Unknown;
            var vialModeText = vialMode != VialModeType.Unknown ? EnumNames.GetName(vialMode) : "---";
            UpdateCell(SampleResultColumn.SampleMode, vialModeText, HorizontalAlignment.Center);

            UpdateCell(SampleResultColumn.StepNumber, vialResult.StepNumber.ToString(), HorizontalAlignment.Center);
            UpdateCell(SampleResultColumn.Autoreagents, StringFormat.OnOff(vialResult.AutoReagent, fallback: "---"), HorizontalAlignment.Center);
            UpdateCell(SampleResultColumn.Turbo, StringFormat.OnOff(vialResult.Turbo, fallback: "---"), HorizontalAlignment.Center);
            UpdateCell(SampleResultColumn.Icr, StringFormat.OnOff(vialResult.ICR, fallback: "---"), HorizontalAlignment.Center);
            // Shows the sum of the slow and fast flush times.
            UpdateCell(SampleResultColumn.FlushTime, NumberFormat.FlushTime(vialResult.SlowFlushTime + vialResult.FastFlushTime, fallback: "---"), HorizontalAlignment.Center);
            var reps = result.RepeatNum != null ? String.Format(DsResources.History_RepeatMofN, result.RepeatNum, vialResult.RepetitionCount) : "---";
            UpdateCell(SampleResultColumn.RepNumber, reps, HorizontalAlignment.Center);

            UpdateCell(SampleResultColumn.AcidRate, NumberFormat.FlowRate(result.VialResult.AcidFlowRate, fallback: "---"), HorizontalAlignment.Center);
            UpdateCell(SampleResultColumn.OxidRate, NumberFormat.FlowRate(result.VialResult.OxidFlowRate, fallback: "---"), HorizontalAlignment.Center);
          }
          else
          {
            UpdateCell(SampleResultColumn.RepNumber, result.RepeatNum.ToString(), HorizontalAlignment.Left);
          }
          
          AnalyzerType analyzerType = result.VialResult.AnalyzerType;
          UpdateCell(SampleResultColumn.Reject, result.IsReject == true ? "X" : "", HorizontalAlignment.Center);
          // TOC, RCond and TCond are formatted with the analyzer type and the result's limit
          // flags, for limit-of-detection display.
          UpdateCell(SampleResultColumn.Toc, NumberFormat.TocLod(result.TOC, analyzerType, (LodDataType)result.LimitFlags, appendUnits: true, fallback: "---"), HorizontalAlignment.Center);
          UpdateCell(SampleResultColumn.Ic, NumberFormat.IC(result.IC, appendUnits: true, fallback: "---"), HorizontalAlignment.Center);
          UpdateCell(SampleResultColumn.Tc, NumberFormat.TC(result.TC, appendUnits: true, fallback: "---"), HorizontalAlignment.Center);
          UpdateCell(SampleResultColumn.RCond, NumberFormat.RCondLod(result.RCond, analyzerType, (LodDataType)result.LimitFlags, appendUnits: true, fallback: "---"), HorizontalAlignment.Center);
          UpdateCell(SampleResultColumn.Temp, NumberFormat.Temperature(result.Temp, appendUnits: true, fallback: "---"), HorizontalAlignment.Center);
          UpdateCell(SampleResultColumn.TCond, NumberFormat.TCondLod(result.TCond, analyzerType, (LodDataType)result.LimitFlags, appendUnits: true, fallback: "---"), HorizontalAlignment.Center);
        }
      }
      /// <summary>
      /// Average row for a vial: a bold right-aligned label in the reject column and the vial's
      /// averages; conductivities use 4 significant figures.
      /// </summary>
      protected class VialResultAverageDGRowContext : ProtocolSampleResultDGRowContext
      {
        public VialResultAverageDGRowContext(VialResult vial)
        {
          string label = String.Format(DsResources.LabelFormat, DsResources.Average);
          UpdateCell(SampleResultColumn.Reject, label, HorizontalAlignment.Right, true);
          UpdateCell(SampleResultColumn.Toc, NumberFormat.TocLod(vial.tocAvg, vial.AnalyzerType, appendUnits: true, fallback: "---"), HorizontalAlignment.Center);
          UpdateCell(SampleResultColumn.Ic, NumberFormat.IC(vial.icAvg, appendUnits: true, fallback: "---"), HorizontalAlignment.Center);
          UpdateCell(SampleResultColumn.Tc, NumberFormat.TC(vial.tcAvg, appendUnits: true, fallback: "---"), HorizontalAlignment.Center);
          UpdateCell(SampleResultColumn.RCond, NumberFormat.Conductivity(vial.rCondAvg, appendUnits: true, sigFigs: 4, fallback: "---"), HorizontalAlignment.Center);
          UpdateCell(SampleResultColumn.Temp, NumberFormat.Temperature(vial.tempAvg, appendUnits: true, fallback: "---"), HorizontalAlignment.Center);
          UpdateCell(SampleResultColumn.TCond, NumberFormat.Conductivity(vial.tCondAvg, appendUnits: true, sigFigs: 4, fallback: "---"), HorizontalAlignment.Center);
        }
      }
      /// <summary>
      /// Standard deviation row; TOC uses the formatter without limit-of-detection handling, and
      /// temperature has its own standard-deviation formatter.
      /// </summary>
      protected class VialResultStdDevDGRowContext : ProtocolSampleResultDGRowContext
      {
        public VialResultStdDevDGRowContext(VialResult vial)
        {
          string label = String.Format(DsResources.LabelFormat, DsResources.StdDev);
          UpdateCell(SampleResultColumn.Reject, label, HorizontalAlignment.Right, true);
          UpdateCell(SampleResultColumn.Toc, NumberFormat.TocNoLod(vial.tocStd, appendUnits: true, fallback: "---"), HorizontalAlignment.Center);
          UpdateCell(SampleResultColumn.Ic, NumberFormat.IC(vial.icStd, appendUnits: true, fallback: "---"), HorizontalAlignment.Center);
          UpdateCell(SampleResultColumn.Tc, NumberFormat.TC(vial.tcStd, appendUnits: true, fallback: "---"), HorizontalAlignment.Center);
          UpdateCell(SampleResultColumn.RCond, NumberFormat.Conductivity(vial.rCondStd, appendUnits: true, sigFigs: 4, fallback: "---"), HorizontalAlignment.Center);
          UpdateCell(SampleResultColumn.Temp, NumberFormat.TemperatureStdDev(vial.tempStd, appendUnits: true, fallback: "---"), HorizontalAlignment.Center);
          UpdateCell(SampleResultColumn.TCond, NumberFormat.Conductivity(vial.tCondStd, appendUnits: true, sigFigs: 4, fallback: "---"), HorizontalAlignment.Center);
        }
      }
      /// <summary>
      /// Relative standard deviation row; every measurement is shown as a percentage.
      /// </summary>
      protected class VialResultRsdDGRowContext : ProtocolSampleResultDGRowContext
      {
        public VialResultRsdDGRowContext(VialResult vial)
        {
          string label = String.Format(DsResources.LabelFormat, DsResources.Rsd);
          UpdateCell(SampleResultColumn.Reject, label, HorizontalAlignment.Right, true);
          UpdateCell(SampleResultColumn.Toc, NumberFormat.Percent(vial.tocRsd, appendUnits: true, fallback: "---"), HorizontalAlignment.Center);
          UpdateCell(SampleResultColumn.Ic, NumberFormat.Percent(vial.icRsd, appendUnits: true, fallback: "---"), HorizontalAlignment.Center);
          UpdateCell(SampleResultColumn.Tc, NumberFormat.Percent(vial.tcRsd, appendUnits: true, fallback: "---"), HorizontalAlignment.Center);
          UpdateCell(SampleResultColumn.RCond, NumberFormat.Percent(vial.rCondRsd, appendUnits: true, fallback: "---"), HorizontalAlignment.Center);
          UpdateCell(SampleResultColumn.Temp, NumberFormat.Percent(vial.tempRsd, appendUnits: true, fallback: "---"), HorizontalAlignment.Center);
          UpdateCell(SampleResultColumn.TCond, NumberFormat.Percent(vial.tCondRsd, appendUnits: true, fallback: "---"), HorizontalAlignment.Center);
        }

      }

      /// <summary>
      /// Base for all grid rows; it maps SampleResultColumn values to integer cell ids.
      /// </summary>
      protected abstract class ProtocolSampleResultDGRowContext : DGRowContext
      {
        protected void UpdateCell(SampleResultColumn column, string value, HorizontalAlignment alignment = HorizontalAlignment.Center, bool isBold = false)
        {
          UpdateCell((int)column, new DGCellContext(value, alignment, isBold));
        }

        /// <summary>
        /// Set by the grid from the blank-vial order in UpdateColumnsAndData for replicate, summary
        /// and average rows.
        /// </summary>
        public bool IsBlankCorrected { get; set; }

      }
      #endregion
    }
  }
}
