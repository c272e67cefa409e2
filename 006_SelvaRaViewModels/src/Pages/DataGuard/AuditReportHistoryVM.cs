/*
 * Drives a page that lists saved audit trail reports in a filterable, sortable, paged list, shows
 * the selected report's audit entries in a second pager, and lets the user export, print, sign,
 * view signatures of or delete that report. Filter changes call BindData and sort changes reload
 * PageSource, which queries the active data source through SearchReports. After each reload
 * HandlePageSourceReloaded picks a SelectedReport, and assigning it fetches the full report if
 * needed and reloads AuditsPageSource, which pages that report's items in memory. The _workflow
 * built from the required review and approval counts is shared by every report view model this
 * class creates, and is rebuilt whenever data is rebound. Handlers attached to the settings and to
 * the report-updated event in the constructor are detached again in Dispose.
 */
using SelvaRa.Library;
using SelvaRa.Library.Data.Queries;
using SelvaRa.Library.Logging;
using SelvaRa.Library.Wpf.Controls;
using SelvaRa.Library.Wpf.Paging;
using SelvaRa.Localization;
using SelvaRa.Objects.Application;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Data.Search;
using SelvaRa.Objects.Events;
using SelvaRa.Objects.Report;
using SelvaRa.Objects.Search;
using SelvaRa.Services.Database;
using SelvaRa.Services.Export;
using SelvaRa.Services.Report;
using SelvaRa.Services.Search;
using SelvaRa.ViewModels.Controls;
using SelvaRa.ViewModels.Data;
using SelvaRa.ViewModels.Data.Filters;
using SelvaRa.ViewModels.Pages.DataHistory;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Input;
using LocalizationKeysGenerated = SelvaRa.Localization.DsResources;

namespace SelvaRa.ViewModels.Pages.DataGuard
{
	public class AuditReportHistoryVM : DataTabContext
	{
		/// <summary>
		/// Built once in the static constructor; it maps a report to its signers' full names, so
		/// the Signature text filter matches against those names.
		/// </summary>
		private static readonly LambdaExpression SignatureExpression;

		/// <summary>
		/// Passed to every AuditTrailReportVM built by SearchReports and LoadReportItem, so all
		/// rows judge review and approval progress against the same required counts.
		/// </summary>
		private SignatureWorkflow _workflow;

		/// <summary>
		/// Rows per page for both the report pager and the audit entry pager.
		/// </summary>
		private const int PageSize = 100;

		private const int MaxPdfResults = 5000;

		/// <summary>
		/// Pages reports through SearchReports and refreshes a single row through LoadReportItem.
		/// </summary>
		public PagingViewModel<AuditTrailReportVM> PageSource { get; }

		/// <summary>
		/// Pages the selected report's entries through SearchAuditItems, which slices the already
		/// loaded report rather than querying again.
		/// </summary>
		public PagingViewModel<AuditReportItemVM> AuditsPageSource { get; }

		public SortingViewModel Sorter { get; }

		public FilterControlViewModel FilterSelection { get; }

		public AuditTrailReportVM SelectedReport
		{
			get
			{
				return base.GetNotifyProperty<AuditTrailReportVM>("SelectedReport");
			}
			set
			{
				// The fetch and the entry reload run only when the value actually changes; a
				// selected view model without a loaded Report gets it fetched by ID before the
				// entry pager reads its items.
				if (base.SetNotifyProperty<AuditTrailReportVM>(value, Notifier.NotifyType.ChangeOnly, "SelectedReport"))
				{
					AuditTrailReportVM selectedReport = SelectedReport;
					if (selectedReport != null && selectedReport.Report == null)
					{
						selectedReport.Report = new AuditTrailReportDataService(DataSourceManager.ActiveDataSource).Fetch(selectedReport.AuditTrailReportID, true);
					}
					AuditsPageSource.ReloadItems();
				}
				// These notifications fire on every assignment, changed or not, so button states
				// and visibility re-evaluate even when the same report is assigned again.
				OnPropertyChanged("CanExport");
				OnPropertyChanged("CanPrint");
				OnPropertyChanged("CanViewSignatures");
				OnPropertyChanged("CanSign");
				OnPropertyChanged("SignButtonLabel");
				OnPropertyChanged("ShowDeleteReportButton");
				OnPropertyChanged("CanDeleteReport");
				OnPropertyChanged("ShowAnalyzerName");
				OnPropertyChanged("ShowAnalyzerType");
				OnPropertyChanged("ShowAnalyzerSN");
				OnPropertyChanged("ShowLocation");
				OnPropertyChanged("ShowSite");
				OnPropertyChanged("ShowRegion");
				OnPropertyChanged("ShowDetails");
				OnPropertyChanged("ShowComments");
			}
		}

		public bool ShowAnalyzerName
		{
			get
			{
				// With no selection the comparison is null == 0, which is false, so analyzer
				// columns stay hidden; they show only when the display setting is on and the
				// report type is 0.
				return SelvaRa.Objects.Application.Settings.ActiveSettings.Instance.AppDisplay.AnalyzerName && SelectedReport?.Report.ReportTypeId == 0;
			}
		}

		public bool ShowAnalyzerType
		{
			get
			{
				return SelvaRa.Objects.Application.Settings.ActiveSettings.Instance.AppDisplay.AnalyzerType && SelectedReport?.Report.ReportTypeId == 0;
			}
		}

		public bool ShowAnalyzerSN
		{
			get
			{
				return SelvaRa.Objects.Application.Settings.ActiveSettings.Instance.AppDisplay.AnalyzerSN && SelectedReport?.Report.ReportTypeId == 0;
			}
		}

		public bool ShowLocation
		{
			get
			{
				return SelvaRa.Objects.Application.Settings.ActiveSettings.Instance.AppDisplay.Location && SelectedReport?.Report.ReportTypeId == 0;
			}
		}

		public bool ShowSite
		{
			get
			{
				return SelvaRa.Objects.Application.Settings.ActiveSettings.Instance.AppDisplay.Site && SelectedReport?.Report.ReportTypeId == 0;
			}
		}

		public bool ShowRegion
		{
			get
			{
				return SelvaRa.Objects.Application.Settings.ActiveSettings.Instance.AppDisplay.Region && SelectedReport?.Report.ReportTypeId == 0;
			}
		}

		public bool ShowDetails
		{
			get
			{
				// With no selection, null != 0 is true, so details and comments stay visible; for
				// a report of type 0 they are hidden in favour of the analyzer columns.
				return SelectedReport?.Report.ReportTypeId != 0;
			}
		}

		public bool ShowComments
		{
			get
			{
				return SelectedReport?.Report.ReportTypeId != 0;
			}
		}

	public SelvaRa.Library.Wpf.Controls.SplitContentState DisplayState
		{
			get
			{
				return base.GetNotifyProperty<SelvaRa.Library.Wpf.Controls.SplitContentState>("DisplayState");
			}
			set
			{
				base.SetNotifyProperty<SelvaRa.Library.Wpf.Controls.SplitContentState>(value, Notifier.NotifyType.ChangeOnly, "DisplayState");
			}
		}

		public ICommand ExportSelectedCommand
		{
			get
			{
				// Each command is created on first read and cached in the notify property store,
				// so later reads return the same instance; its CanExecute defers to the matching
				// Can property.
				ICommand notifyProperty = base.GetNotifyProperty<ICommand>("ExportSelectedCommand");
				if (notifyProperty == null)
				{
					notifyProperty = new RelayCommand(delegate(object p)
					{
						Export();
					}, (object p) => CanExport);
					base.SetNotifyProperty<ICommand>(notifyProperty, Notifier.NotifyType.Always, "ExportSelectedCommand");
				}
				return notifyProperty;
			}
		}

		public ICommand PrintCommand
		{
			get
			{
				ICommand notifyProperty = base.GetNotifyProperty<ICommand>("PrintCommand");
				if (notifyProperty == null)
				{
					notifyProperty = new RelayCommand(delegate(object p)
					{
						Print();
					}, (object p) => CanPrint);
					base.SetNotifyProperty<ICommand>(notifyProperty, Notifier.NotifyType.Always, "PrintCommand");
				}
				return notifyProperty;
			}
		}

		public ICommand ViewSignaturesCommand
		{
			get
			{
				ICommand notifyProperty = base.GetNotifyProperty<ICommand>("ViewSignaturesCommand");
				if (notifyProperty == null)
				{
					notifyProperty = new RelayCommand(delegate(object p)
					{
						ShowSignatures();
					}, (object p) => CanViewSignatures);
					base.SetNotifyProperty<ICommand>(notifyProperty, Notifier.NotifyType.Always, "ViewSignaturesCommand");
				}
				return notifyProperty;
			}
		}

		public ICommand SignCommand
		{
			get
			{
				ICommand notifyProperty = base.GetNotifyProperty<ICommand>("SignCommand");
				if (notifyProperty == null)
				{
					notifyProperty = new RelayCommand(delegate(object p)
					{
						Sign();
					}, (object p) => CanSign);
					base.SetNotifyProperty<ICommand>(notifyProperty, Notifier.NotifyType.Always, "SignCommand");
				}
				return notifyProperty;
			}
		}

		public ICommand DeleteReportCommand
		{
			get
			{
				ICommand notifyProperty = base.GetNotifyProperty<ICommand>("DeleteReportCommand");
				if (notifyProperty == null)
				{
					notifyProperty = new RelayCommand(delegate(object p)
					{
						DeleteReport();
					}, (object p) => CanDeleteReport);
					base.SetNotifyProperty<ICommand>(notifyProperty, Notifier.NotifyType.Always, "DeleteReportCommand");
				}
				return notifyProperty;
			}
		}

		public bool ShowExportButton
		{
			get
			{
				// Export needs the audit trail export permission, plus the archive export
				// permission when the active source is not the database, plus at least one enabled
				// data export type.
				if (Settings.HasPermission(Permission.ExportSelvaRaAuditTrail))
				{
					if (DataSourceManager.IsSourceDatabase || Settings.HasPermission(Permission.ExportArchiveData))
					{
						return EnumExtensions.HasDataExportType(Settings.EnabledExportTypes);
					}
				}
				return false;
			}
		}

		public bool CanExport
		{
			get
			{
				// The Can properties add the requirement of a selected report to the matching Show
				// property.
				AuditTrailReportVM selectedReport = SelectedReport;
				if (selectedReport != null)
				{
					return ShowExportButton;
				}
				return false;
			}
		}

		public bool ShowPrintButton
		{
			get
			{
				// Printing needs the audit trail print permission, and the archive print
				// permission when the active source is not the database.
				if (!Settings.HasPermission(Permission.PrintSelvaRaAuditTrail))
				{
					return false;
				}
				if (!DataSourceManager.IsSourceDatabase)
				{
					return Settings.HasPermission(Permission.PrintArchiveData);
				}
				return true;
			}
		}

		public bool CanPrint
		{
			get
			{
				AuditTrailReportVM selectedReport = SelectedReport;
				if (selectedReport != null)
				{
					return ShowPrintButton;
				}
				return false;
			}
		}

		public bool ShowReviewStatus
		{
			get
			{
				// Review status is shown only when DataGuard is on and at least one review is
				// required; approval status follows the same rule with approvals.
				if (Settings.IsDataGuardEnabled && Settings.RequiredReviews > 0)
				{
					return true;
				}
				return false;
			}
		}

		public bool ShowApprovalStatus
		{
			get
			{
				if (Settings.IsDataGuardEnabled && Settings.RequiredApprovals > 0)
				{
					return true;
				}
				return false;
			}
		}

		public bool ShowSignaturesButton
		{
			get
			{
				if (Settings.IsDataGuardEnabled)
				{
					return Settings.HasPermission(Permission.ViewProtocolSignatures);
				}
				return false;
			}
		}

		public bool CanViewSignatures
		{
			get
			{
				bool result;
				// A selected report whose Report has not been loaded counts as having no
				// signatures, so the result is true only for a loaded report with at least one
				// signature and a visible signatures button.
				if (SelectedReport != null)
				{
					AuditTrailReport report = SelectedReport.Report;
					bool? hasSignatures;
					if (report == null)
					{
						hasSignatures = null;
					}
					else
					{
						hasSignatures = report.Signatures.Any();
					}
					result = hasSignatures == true;
				}
				else
				{
					result = false;
				}
				return result && ShowSignaturesButton;
			}
		}

		public string SignButtonLabel
		{
			get
			{
				// No selection or an unfinished review gives the Review label; Approve appears
				// only once the review stage is complete.
				if (!(SelectedReport?.WorkflowStatus.IsReviewComplete ?? false))
				{
					return LocalizationKeysGenerated.btn_Review;
				}
				return LocalizationKeysGenerated.btn_Approve;
			}
		}

		public bool ShowSignButton
		{
			get
			{
				// Signing is offered only against the live database, not archive data, with
				// DataGuard on and either of the two audit trail signing permissions.
				if (DataSourceManager.IsSourceDatabase && Settings.IsDataGuardEnabled && (Settings.HasPermission(Permission.SignSelvaRaAuditTrail) || Settings.HasPermission(Permission.SignAnalyzerAuditTrail)))
				{
					return true;
				}
				return false;
			}
		}

		public bool CanSign
		{
			get
			{
				AuditTrailReportVM selectedReport = SelectedReport;
				// Signing stops being possible once the approval stage is complete.
				if (selectedReport != null && ShowSignButton && !selectedReport.WorkflowStatus.IsApprovalComplete)
				{
					return true;
				}
				return false;
			}
		}

		public bool ShowDeleteReportButton
		{
			get
			{
				// Deletion requires the live database, the DataGuard settings permission and a
				// selected report that has no signatures yet.
				if (!DataSourceManager.IsSourceDatabase || !Settings.HasPermission(Permission.ManageDataGuardSettings))
				{
					return false;
				}
				AuditTrailReportVM selectedReport = SelectedReport;
				if (selectedReport == null)
				{
					return false;
				}
				return !selectedReport.Signatures.Any();
			}
		}

		public bool CanDeleteReport
		{
			get
			{
				if (ShowDeleteReportButton)
				{
					return true;
				}
				return false;
			}
		}

		public AuditReportHistoryVM()
			: base(SelvaRa.Localization.DsResources.Data_Reports)
		{
			// Three filters are always available; created-by, signature and workflow-complete
			// filters are added only when DataGuard is enabled at construction time.
			SupportsArchiveData = true;
			List<FilterOption> list = new List<FilterOption>();
			list.Add(new FilterOption(LocalizationKeysGenerated.Timestamp, new DateFilterItem(LocalizationKeysGenerated.Timestamp, new SearchFilterProperties(Objects.Data.Search.Constants.AuditTrailReportPropertyType.CreatedOn, Objects.Data.Search.Constants.DateComparisonType.Day_Only))));
			list.Add(new FilterOption(LocalizationKeysGenerated.ReportName, new TextFilterItem(LocalizationKeysGenerated.ReportName, new SearchFilterProperties(Objects.Data.Search.Constants.AuditTrailReportPropertyType.Name, Objects.Data.Search.Constants.DateComparisonType.Day_Only))));
			list.Add(new FilterOption(LocalizationKeysGenerated.Data_Count, new IntegerFilterItem(LocalizationKeysGenerated.Data_Count, new SearchFilterProperties(Objects.Data.Search.Constants.AuditTrailReportPropertyType.Count, Objects.Data.Search.Constants.DateComparisonType.Day_Only))));
			if (Settings.IsDataGuardEnabled)
			{
				list.Add(new FilterOption(LocalizationKeysGenerated.SampleReport_CreatedBy, new TextFilterItem(LocalizationKeysGenerated.SampleReport_CreatedBy, new SearchFilterProperties(Objects.Data.Search.Constants.AuditTrailReportPropertyType.CreatedBy, Objects.Data.Search.Constants.DateComparisonType.Day_Only))));
				list.Add(new FilterOption(LocalizationKeysGenerated.Signature, new TextFilterItem(LocalizationKeysGenerated.Signature, new SearchFilterProperties(Objects.Data.Search.Constants.AuditTrailReportPropertyType.Signature, SignatureExpression, Objects.Data.Search.Constants.DateComparisonType.Day_Only))));
				// Unlike the other filters, this one is a DisplayFilterOption whose shown state
				// comes from Settings.DisplayWorkflowComplete.
				list.Add(new DisplayFilterOption(LocalizationKeysGenerated.Settings_SignatureWorkflow, new BooleanFilterItem(LocalizationKeysGenerated.Settings_SignatureWorkflow, new SearchFilterProperties(Objects.Data.Search.Constants.AuditTrailReportPropertyType.WorkflowComplete, Objects.Data.Search.Constants.DateComparisonType.Day_Only), LocalizationKeysGenerated.Signature_WorkflowComplete), Settings.DisplayWorkflowComplete));
			}
			FilterSelection = new FilterControlViewModel(list.AsReadOnly());
			FilterSelection.FiltersChanged += delegate
			{
				BindData();
			};
			// PageSource must exist before the Sorter, which binds to PageSource.Items.
			PageSource = new PagingViewModel<AuditTrailReportVM>(PageSize, SearchReports, LoadReportItem);
			PageSource.Reloaded += HandlePageSourceReloaded;
			AuditsPageSource = new PagingViewModel<AuditReportItemVM>(PageSize, SearchAuditItems, LoadAuditItem);
			Sorter = new SortingViewModel(PageSource.Items, false);
			Sorter.SortOrderChanged += delegate
			{
				PageSource.ReloadItems();
			};
			Sorter.AddSortOption("Name", Objects.Data.Search.Constants.AuditTrailReportPropertyType.Name);
			Sorter.AddSortOption("ReportDate", Objects.Data.Search.Constants.AuditTrailReportPropertyType.CreatedOn);
			Sorter.AddSortOption("AuditCount", Objects.Data.Search.Constants.AuditTrailReportPropertyType.Count);
			Sorter.AddSortOption("CreatedBy", Objects.Data.Search.Constants.AuditTrailReportPropertyType.CreatedBy);
			// Without a user choice, reports sort by creation time with the newest first.
			Sorter.DefaultSort = new SortItem(Objects.Data.Search.Constants.AuditTrailReportPropertyType.CreatedOn, Objects.Data.Search.Constants.OrderByType.Descending);
			base._bindManager.RebindOnSettingChanged = true;
			// Only review and approval count changes are handled here; see
			// ActiveSettings_PropertyChanged.
			Settings.PropertyChanged += ActiveSettings_PropertyChanged;
			DisplayState = new SplitContentState
			{
				TopSplitHeightRatio = 1.8,
				CurrentMode = SplitDisplayMode.Split
			};
			// Also rebuilt in BindDataInternal, so this initial value lasts only until the first
			// rebind.
			_workflow = new SignatureWorkflow(Settings.RequiredReviews, Settings.RequiredApprovals);
			EventBus.AuditReportUpdated += HandleReportUpdated;
		}

		private void Export()
		{
			if (CanExport)
			{
				// The export service receives a callback that builds the same report config used
				// for printing, with the export settings type and the current user.
				ExportServiceFacade.ExportAuditTrailReport(SelectedReport?.Report, Settings.CurrentUser, null, (AuditTrailReport items) => GenerateReportConfig(items, ReportSettingsType.Export));
			}
		}

		/// <summary>
		/// Opens a print preview whose single extra button signs the report; after a successful
		/// signature from the preview, the report is reloaded, its JSON regenerated and pushed into
		/// the open preview through SignalReload, and the button label refreshed. Any exception is
		/// logged and shown as a generic report error.
		/// </summary>
		private void Print()
		{
			if (!CanPrint)
			{
				return;
			}
			try
			{
				_ = new AuditDataService(DataSourceManager.ActiveDataSource);
				ReportCriteria config = GenerateReportConfig(SelectedReport.Report, ReportSettingsType.Print);
				// A random file name inside the application temp directory gives each preview its
				// own PDF path.
				config.PdfPath = Path.Combine(AppConstants.ApplicationTempDir, Path.GetRandomFileName());
				// The button is captured by the command closure so its label can change in place
				// after a review turns into an approval.
				ButtonContext action = new ButtonContext(SignButtonLabel, null);
				RelayCommand relayCommand = new RelayCommand(delegate
				{
					if (Sign())
					{
						SelectedReport = PageSource.ReloadItem(SelectedReport);
						ReportCriteria reportCriteria = GenerateReportConfig(SelectedReport.Report, ReportSettingsType.Print);
						action.Content = SignButtonLabel;
						config.Json = reportCriteria.Json;
						config.SignalReload();
					}
				}, (object p) => CanSign);
				action.Command = relayCommand;
				DialogEventBus.ShowReportPreview(this, config, new List<ButtonContext> { action });
			}
			catch (Exception ex)
			{
				Log.Error("Exception while attempting to start report", ex);
				DialogEventBus.ShowError(this, LocalizationKeysGenerated.Print_GenerateReportError);
			}
		}

		/// <summary>
		/// Splits the stored filter text on newlines into the applied-filter list, dropping blank
		/// lines; for example "A" + NewLine + NewLine + "B" yields ["A", "B"], and an empty string
		/// skips the split. Page orientation is then decided from the generated JSON.
		/// </summary>
		private ReportCriteria GenerateReportConfig(AuditTrailReport auditTrailReport, ReportSettingsType type)
		{
			List<string> list = new List<string>();
			if (auditTrailReport.Filters.Length > 0)
			{
				list.AddRange(auditTrailReport.Filters.Split(new string[1] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries));
			}
			ReportSettings settings = new ReportSettings(type)
			{
				AppliedFilters = list,
				ChartSettings = new GraphSettings(),
				OperatorName = auditTrailReport.CreatedBy
			};
			string json = ReportService.LoadAuditTrailReportJson(auditTrailReport, settings);
			return new ReportCriteria
			{
				Json = json,
				Name = LocalizationKeysGenerated.Export_AuditTrailReport,
				ReportTemplate = "hvds-report",
				Landscape = ReportService.IsLandscape(json)
			};
		}

		private void ShowSignatures()
		{
			if (CanViewSignatures)
			{
				DialogEventBus.ShowSignatures(this, SelectedReport.Report.Signatures);
			}
		}

		/// <summary>
		/// Returns true only when the signature dialog is confirmed and the signature is saved;
		/// cancelling returns false quietly, and a failed save shows an error and returns false.
		/// The action is a review until the review stage is complete, then an approval.
		/// </summary>
		private bool Sign()
		{
			if (!CanSign)
			{
				return false;
			}
			SignatureWorkflowStatus workflowStatus = SelectedReport.WorkflowStatus;
			string dialogTitle = LocalizationKeysGenerated.Data_ReviewAuditTrail;
			SignatureActionType customAction = SignatureActionType.ReviewAuditTrail;
			if (workflowStatus.IsReviewComplete)
			{
				dialogTitle = LocalizationKeysGenerated.Data_ApproveAuditTrail;
				customAction = SignatureActionType.ApproveAuditTrail;
			}
			SignatureRequest signatureRequest = new SignatureRequest(customAction, Permission.SignSelvaRaAuditTrail)
			{
				DialogTitle = dialogTitle,
				RequestTitle = SelectedReport?.Name,
				EnableCustomReason = true,
				WorkflowStatus = workflowStatus
			};
			// With a limit of 1, any user who already has one signature from this source on the
			// report is refused, so a reviewer cannot also approve the same report.
			signatureRequest.ValidateUserFunc = delegate(User user)
			{
				int signatureCount = SignatureDataService.FetchSignatureCount(SelectedReport.Report, user, SignatureSource.SelvaRa);
				int maxSignatures = 1;
				if (signatureCount >= maxSignatures)
				{
					DialogEventBus.ShowError(this, string.Format(LocalizationKeysGenerated.Error_AlreadySigned, user.FullName));
					return false;
				}
				return true;
			};
			if (DialogEventBus.GetSignature(this, signatureRequest) == true)
			{
				SignatureResponse response = signatureRequest.Response;
				if (SignatureDataService.SignAuditTrailReport(SelectedReport.Report, response.Signer, response.SelectedAction.Action, response.CustomReason, response.Comments))
				{
					// Replacing the selection with a freshly reloaded view model makes
					// WorkflowStatus include the new signature before the completion check.
					SelectedReport = PageSource.ReloadItem(SelectedReport);
					if (SelectedReport.WorkflowStatus.IsApprovalComplete && SelectedReport.WorkflowStatus.IsReviewComplete)
					{
						// Runs only when both stages are complete after this signature, marking
						// the report's workflow as finished.
						AuditTrailReportDataService.CompleteWorkflowAuditReport(SelectedReport.Report, SelectedReport.WorkflowStatus);
					}
					return true;
				}
				DialogEventBus.ShowError(this, LocalizationKeysGenerated.Error_FailedToSaveAuditTrailReportSignature);
			}
			return false;
		}

		private void DeleteReport()
		{
			if (CanDeleteReport)
			{
				AuditTrailReport report = SelectedReport.Report;
				// Two newlines put a blank line between the confirmation message and the report
				// name.
				string arg = Environment.NewLine + Environment.NewLine;
				bool confirmed = DialogEventBus.ShowQuestion(this, LocalizationKeysGenerated.Msg_ConfimDeleteAuditReport + arg + report.Name, LocalizationKeysGenerated.Caption_ConfirmDelete, LocalizationKeysGenerated.Delete, LocalizationKeysGenerated.btn_Cancel);
				// Delete runs only after the user confirms; a false return from the delete shows
				// the failure dialog.
				if (confirmed && !AuditTrailReportDataService.DeleteAuditReport(report))
				{
					DialogEventBus.ShowError(this, LocalizationKeysGenerated.Error_FailedToDeleteAuditReport, LocalizationKeysGenerated.Caption_DeleteFailed);
				}
			}
		}

		protected override void BindDataInternal()
		{
			// The workflow is rebuilt before the reload so the reloaded rows use the current
			// required counts.
			_workflow = new SignatureWorkflow(Settings.RequiredReviews, Settings.RequiredApprovals);
			PageSource.ReloadItems();
			OnPropertyChanged("ShowPrintButton");
			OnPropertyChanged("ShowExportButton");
			OnPropertyChanged("IsVisible");
			OnPropertyChanged("ShowExportButton");
			OnPropertyChanged("ShowPrintButton");
			OnPropertyChanged("ShowReviewStatus");
			OnPropertyChanged("ShowApprovalStatus");
			OnPropertyChanged("ShowSignaturesButton");
			OnPropertyChanged("ShowSignButton");
			OnPropertyChanged("SignButtonLabel");
			OnPropertyChanged("CanExport");
			OnPropertyChanged("CanPrint");
			OnPropertyChanged("CanViewSignatures");
			OnPropertyChanged("CanSign");
			OnPropertyChanged("ShowDeleteReportButton");
			OnPropertyChanged("CanDeleteReport");
		}

		private void ActiveSettings_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Other setting changes are ignored here; a count change triggers a rebind, which
			// rebuilds _workflow.
			if (e.PropertyName == "RequiredReviews" || e.PropertyName == "RequiredApprovals")
			{
				_bindManager.RebindData();
			}
		}

		private IEnumerable<AuditTrailReportVM> SearchReports(int pageIndex, int pageSize, out int totalNumElements)
		{
			// Without either audit trail view permission the page is empty with a total of 0, and
			// no query is made.
			if (!Settings.HasPermission(Permission.ViewSelvaRaAuditTrail) && !Settings.HasPermission(Permission.ViewAnalyzerAuditTrail))
			{
				totalNumElements = 0;
				return new List<AuditTrailReportVM>();
			}
			List<SearchFilter> searchFilters = FilterSelection.GetSearchFilters();
			List<SortItem> activeSort = Sorter.GetActiveSort();
			// The query combines the page position with the current filters and sort order, so
			// both must be read at reload time.
			PagedResult<AuditTrailReport> pagedResult = DataServiceUtil.FetchPagedSearch<AuditTrailReport>(SearchDataFactory.CreateAuditReportSearch(pageIndex, pageSize, searchFilters, activeSort), DataSourceManager.ActiveDataSource);
			totalNumElements = pagedResult.TotalRowCount;
			// Rows are wrapped lazily, each sharing the current _workflow.
			return from p in pagedResult.Rows
				   select new AuditTrailReportVM(p, _workflow);
		}

		/// <summary>
		/// Refetches a single report by ID; returns null when no item is given or the report no
		/// longer exists.
		/// </summary>
		private AuditTrailReportVM LoadReportItem(AuditTrailReportVM item)
		{
			AuditTrailReportVM result = null;
			if (item != null)
			{
				AuditTrailReport auditTrailReport = new AuditTrailReportDataService(DataSourceManager.ActiveDataSource).Fetch(item.AuditTrailReportID, true);
				if (auditTrailReport != null)
				{
					result = new AuditTrailReportVM(auditTrailReport, _workflow);
				}
			}
			return result;
		}

		private void HandlePageSourceReloaded(object sender, PageReloadedEventArgs e)
		{
			AuditTrailReportVM auditTrailReportVM = SelectedReport;
			// Paging forward selects the first row and paging back the last, e.g. moving from page
			// 2 to 3 selects page 3's first report. On the same page the previously selected
			// report is kept by ID, else the first row; an empty page leaves no selection.
			if (e.CurrentPage > e.PreviousPage)
			{
				auditTrailReportVM = PageSource.Items.FirstOrDefault();
			}
			else if (e.CurrentPage < e.PreviousPage)
			{
				auditTrailReportVM = PageSource.Items.LastOrDefault();
			}
			else
			{
				auditTrailReportVM = PageSource.Items.FirstOrDefault((AuditTrailReportVM p) => p.AuditTrailReportID == SelectedReport?.AuditTrailReportID) ?? PageSource.Items.FirstOrDefault();
			}
			SelectedReport = auditTrailReportVM;
		}

		private IEnumerable<AuditReportItemVM> SearchAuditItems(int pageIndex, int pageSize, out int totalNumElements)
		{
			totalNumElements = 0;
			IEnumerable<AuditReportItemVM> enumerable = null;
			AuditTrailReportVM selectedReport = SelectedReport;
			if (selectedReport != null)
			{
				// The total is the loaded item count and a page is a slice of it; pageIndex 2 with
				// pageSize 100 skips 200 and takes items 201 to 300. With no selection the page is
				// empty with a total of 0.
				totalNumElements = selectedReport.Report.AuditTrailReportItems.Count;
				enumerable = from AuditTrailReportItem p in (from p in selectedReport.Report.AuditTrailReportItems
															 select p).Skip(pageIndex * pageSize).Take(pageSize)
							 select new AuditReportItemVM(p);
			}
			return enumerable ?? new List<AuditReportItemVM>();
		}

		private AuditReportItemVM LoadAuditItem(AuditReportItemVM item)
		{
			// Entries come fully built from the loaded report, so refreshing one returns it
			// unchanged.
			return item;
		}

		private void HandleReportUpdated(object sender, DbEventArgs<AuditTrailReport> e)
		{
			// A new report sends the list to page 1 (or reloads it there) and then selects the new
			// report if it appears among the loaded rows, otherwise the selection becomes null.
			if (e.Action == DbAction.Add)
			{
				if (PageSource.CurrentPage != 1)
				{
					PageSource.CurrentPage = 1;
				}
				else
				{
					PageSource.ReloadItems();
				}
				SelectedReport = PageSource.Items.FirstOrDefault((AuditTrailReportVM p) => p.AuditTrailReportID == e.Value.AuditTrailReportId);
			}
			else if (e.Action == DbAction.Modify)
			{
				// A modified report refreshes only its own row; any other action reloads the whole
				// page.
				AuditTrailReportVM item = PageSource.Items.FirstOrDefault((AuditTrailReportVM p) => p.AuditTrailReportID == e.Value.AuditTrailReportId);
				PageSource.ReloadItem(item);
			}
			else
			{
				PageSource.ReloadItems();
			}
		}

		public override void Dispose()
		{
			base.Dispose();
			// Detaching these handlers stops the settings and the event bus from keeping this
			// instance alive.
			Settings.PropertyChanged -= ActiveSettings_PropertyChanged;
			EventBus.AuditReportUpdated -= HandleReportUpdated;
		}

		static AuditReportHistoryVM()
		{
			// Built once for all instances and handed to the Signature filter in the constructor.
			Expression<Func<AuditTrailReport, IEnumerable<string>>> signatureExpression = (AuditTrailReport report) => report.Signatures.Select((Signature signature) => signature.FullName);
			SignatureExpression = signatureExpression;
		}
	}
}
