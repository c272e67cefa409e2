/*
 * Turns dialog requests raised on two static event buses (DialogEventBus and ViewModelEventBus)
 * into WPF dialog windows and standard file and folder pickers. The constructor stores the main
 * window as root and subscribes one handler per request event, and Dispose removes the same
 * handlers. Most handlers build a view model from the event args, then hand a window factory, that
 * view model and the args to the inherited ShowDialog. Results go back to whoever raised the event
 * by writing into the same args object: DialogResult, file names, filter or time zone. The raiser
 * can read them as soon as its synchronous event call returns.
 */
namespace SelvaRa.Dialogs
{
    using SelvaRa.Dialogs;
    using SelvaRa.Library.Progress;
    using SelvaRa.Library.Wpf.Dialogs;
    using SelvaRa.Library.Wpf.Windows;
    using SelvaRa.Objects.Data;
    using SelvaRa.Objects.Events;
    using SelvaRa.Reporting;
    using SelvaRa.ViewModels.Data;
    using SelvaRa.ViewModels.Data.Filters;
    using SelvaRa.ViewModels.Events;
    using SelvaRa.ViewModels.Pages.DataGuard;
    using SelvaRa.ViewModels.Pages.DataGuard.Geography;
    using SelvaRa.ViewModels.Pages.DataHistory;
    using SelvaRa.ViewModels.Pages.Management;
    using SelvaRa.ViewModels.Reporting;
    using Microsoft.WindowsAPICodePack.Dialogs;
    using Microsoft.Win32;
    using System;
    using System.IO;
    using System.Threading;
    using System.Windows;
    using System.Windows.Documents.DocumentStructures;

    /// <summary>
    /// Bridges view models that only raise events to the window layer, so the requesting code never
    /// creates windows itself.
    /// </summary>
    public class DialogEventManager : WindowEventManager
    {
        /// <summary>
        /// The root window is set before any handler is attached. Because the bus events are
        /// static, each subscription keeps this instance reachable until Dispose detaches it.
        /// </summary>
        public DialogEventManager(Window mainWindow)
        {
            // Stored through the base class before any subscription below exists.
            SetRootWindow(mainWindow);

            Objects.Events.DialogEventBus.ProgressDialogRequested += ShowProgressDialog;
            Objects.Events.DialogEventBus.SelectFolderRequested += ShowFolderSelectionDialog;
            Objects.Events.DialogEventBus.CreateFileRequested += ShowSaveFileDialog;
            Objects.Events.DialogEventBus.SelectFileRequested += ShowOpenFileDialog;
            Objects.Events.DialogEventBus.MessageRequested += HandleShowMessageDialog;
            Objects.Events.DialogEventBus.EditDialogRequested += ShowEditDialog;
            Objects.Events.DialogEventBus.ImportFileDialogRequested += ShowImportFileDialog;
            Objects.Events.DialogEventBus.ShowProtocolSummaryRequested += ShowProtocolSummary;
            Objects.Events.DialogEventBus.UiActionRequested += ExecuteUiAction;
            Objects.Events.DialogEventBus.SelectExportOptionsRequested += ShowExportOptions;
            Objects.Events.DialogEventBus.SelectArchiveOptionsRequested += ShowArchiveOptions;
            Objects.Events.DialogEventBus.SelectRestoreOptionsRequested += ShowRestoreOptions;
            Objects.Events.DialogEventBus.SignatureRequested += ShowSignatureDialog;
            Objects.Events.DialogEventBus.ShowReportRequested += ShowReport;
            Objects.Events.DialogEventBus.GeneratePDFRequested += GeneratePDF;
            Objects.Events.DialogEventBus.SelectGraphOptionsRequested += ShowGraphOptionsDialog;
            Objects.Events.DialogEventBus.ShowGraphRequested += ShowGraph;
            Objects.Events.DialogEventBus.ShowProtocolSignaturesRequested += ShowViewSignaturesDialog;
            Objects.Events.DialogEventBus.EditUserAccessLevelItemsRequested += ShowEditUserAccessLevelItemsDialog;
            Objects.Events.DialogEventBus.SelectTimeZoneRequested += ShowSelectTimeZoneDialog;
            Objects.Events.DialogEventBus.EditApplicationPasswordRequested += ShowApplicationPasswordDialog;
            Objects.Events.DialogEventBus.CreateSampleResultsReportRequested += ShowCreateReportDialog;
            Objects.Events.DialogEventBus.CreateAuditReportRequested += ShowCreateAuditReportDialog;
            Objects.Events.DialogEventBus.AddSignatureReasonRequested += ShowSignatureReasonDialog;
            ViewModels.Events.ViewModelEventBus.EditFiltersRequested += ShowEditFilterDialog;
            ViewModels.Events.ViewModelEventBus.ShowImportResultsRequested += ShowImportResultsDialog;
            ViewModels.Events.ViewModelEventBus.SelectImageRequested += ShowSelectImageDialog;

        }

        /// <summary>
        /// Each removal here must match a subscription in the constructor. When a new request event
        /// is added, it needs both lines, or the static event keeps calling a disposed manager.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            Objects.Events.DialogEventBus.ProgressDialogRequested -= ShowProgressDialog;
            Objects.Events.DialogEventBus.SelectFolderRequested -= ShowFolderSelectionDialog;
            Objects.Events.DialogEventBus.CreateFileRequested -= ShowSaveFileDialog;
            Objects.Events.DialogEventBus.SelectFileRequested -= ShowOpenFileDialog;
            Objects.Events.DialogEventBus.MessageRequested -= HandleShowMessageDialog;
            Objects.Events.DialogEventBus.EditDialogRequested -= ShowEditDialog;
            Objects.Events.DialogEventBus.ImportFileDialogRequested -= ShowImportFileDialog;
            Objects.Events.DialogEventBus.ShowProtocolSummaryRequested -= ShowProtocolSummary;
            Objects.Events.DialogEventBus.UiActionRequested -= ExecuteUiAction;
            Objects.Events.DialogEventBus.SelectExportOptionsRequested -= ShowExportOptions;
            Objects.Events.DialogEventBus.SelectArchiveOptionsRequested -= ShowArchiveOptions;
            Objects.Events.DialogEventBus.SelectRestoreOptionsRequested -= ShowRestoreOptions;
            Objects.Events.DialogEventBus.SignatureRequested -= ShowSignatureDialog;
            Objects.Events.DialogEventBus.ShowReportRequested -= ShowReport;
            Objects.Events.DialogEventBus.GeneratePDFRequested -= GeneratePDF;
            Objects.Events.DialogEventBus.SelectGraphOptionsRequested -= ShowGraphOptionsDialog;
            Objects.Events.DialogEventBus.ShowGraphRequested -= ShowGraph;
            Objects.Events.DialogEventBus.ShowProtocolSignaturesRequested -= ShowViewSignaturesDialog;
            Objects.Events.DialogEventBus.EditUserAccessLevelItemsRequested -= ShowEditUserAccessLevelItemsDialog;
            Objects.Events.DialogEventBus.SelectTimeZoneRequested -= ShowSelectTimeZoneDialog;
            Objects.Events.DialogEventBus.EditApplicationPasswordRequested -= ShowApplicationPasswordDialog;
            Objects.Events.DialogEventBus.CreateSampleResultsReportRequested-= ShowCreateReportDialog;
            Objects.Events.DialogEventBus.CreateAuditReportRequested -= ShowCreateAuditReportDialog;
            Objects.Events.DialogEventBus.AddSignatureReasonRequested -= ShowSignatureReasonDialog;
            ViewModels.Events.ViewModelEventBus.EditFiltersRequested -= ShowEditFilterDialog;
            ViewModels.Events.ViewModelEventBus.ShowImportResultsRequested -= ShowImportResultsDialog;
            ViewModels.Events.ViewModelEventBus.SelectImageRequested -= ShowSelectImageDialog;

        }

        /// <summary>
        /// The `is` test also matches subclasses of MultiPartProgressTracker. Those get the
        /// aggregate view model, and every other tracker gets the plain one.
        /// </summary>
        void ShowProgressDialog(object sender, ProgressDialogEventArgs e)
        {
            ProgressDialogViewModel vm;
            if (e.ProgressTracker is MultiPartProgressTracker)
            {
                vm = new AggregateProgressDialogViewModel(e.ProgressTitle, e.ProgressTracker as MultiPartProgressTracker);
            }
            else
            {
                vm = new ProgressDialogViewModel(e.ProgressTitle, e.ProgressTracker);
            }
            ShowDialog(() => new ProgressDialog(vm), vm, e);
        }

        /// <summary>
        /// The branches are checked in order against the runtime type of Target. A target that
        /// matches none leaves createDialog null, so no dialog is shown and the args are not
        /// touched.
        /// </summary>
        void ShowEditDialog(object sender, EditEventArgs e)
        {
            Func<Dialog> createDialog = null;
            DialogViewModel vm = null;

            if (e.Target is UserRole role)
            {
                vm = new EditUserRoleDialogVM(role);
                // The lambda captures vm, so the factory builds the window with the same view
                // model that is passed to ShowDialog.
                createDialog = () => new UserRoleEditDialog((vm as EditUserRoleDialogVM));
            }
            else if (e.Target is User user)
            {
                vm = new EditUserDialogVM(user);
                createDialog = () => new UserEditDialog((vm as EditUserDialogVM));
            }
            else if (e.Target is Analyzer || e.Target is Objects.Data.Location || e.Target is Site || e.Target is Region)
            {
                var geoVM = new ManageLocationsDialogVM();
                // Location-like targets share one management view model, which is switched into
                // edit mode for the given object before its window is created.
                geoVM.Edit(e.Target as ObjectBase);
                vm = geoVM;
                createDialog = () => new ManageLocationsDialog((vm as ManageLocationsDialogVM));
            }

            if (createDialog != null)
            {
                ShowDialog(createDialog, vm, e);
            }
        }

        void ShowImportFileDialog(object sender, DialogEventArgs e)
        {
            var vm = new ImportFileDialogViewModel();
            ShowDialog(() => new ImportFileDialog(vm), vm, e);
        }

        /// <summary>
        /// Uses the Windows API Code Pack picker in folder mode, because the WPF file dialogs
        /// cannot pick folders.
        /// </summary>
        void ShowFolderSelectionDialog(object sender, SelectFolderDialogEventArgs args)
        {
            CommonOpenFileDialog dialog = new CommonOpenFileDialog();
            dialog.IsFolderPicker = true;
            dialog.Multiselect = false;
            // With the existence checks off, the picker does not reject a typed path that does not
            // exist yet.
            dialog.EnsurePathExists = false;
            dialog.EnsureFileExists = false;
            dialog.Title = args.Description;
            // A null SelectedPath keeps the picker's own starting folder.
            dialog.InitialDirectory = args.SelectedPath ?? dialog.InitialDirectory;

            var result = dialog.ShowDialog(ActiveWindow);
            // Three outcomes are mapped: Ok gives true and writes the chosen path, Cancel gives
            // null, and any other result gives false. SelectedPath is only overwritten on Ok.
            if (result == CommonFileDialogResult.Ok)
            {
                args.SelectedPath = dialog.FileName;
                args.DialogResult = true;
            }
            else if (result == CommonFileDialogResult.Cancel)
            {
                args.DialogResult = null;
            }
            else
            {
                args.DialogResult = false;
            }
        }

        /// <summary>
        /// Each nullable option in the args overrides the dialog default only when set. The
        /// non-nullable-style fields (DefaultExt, FileName, Filter, InitialDirectory, Title) are
        /// copied as they are, even when null.
        /// </summary>
        void ShowSaveFileDialog(object sender, SaveFileDialogEventArgs args)
        {
            var dialog = new Microsoft.Win32.SaveFileDialog();
            dialog.AddExtension = args.AddExtension ?? dialog.AddExtension;
            dialog.CheckFileExists = args.CheckFileExists ?? dialog.CheckFileExists;
            dialog.CheckPathExists = args.CheckPathExists ?? dialog.CheckPathExists;
            dialog.CreatePrompt = args.CreatePrompt ?? dialog.CreatePrompt;
            dialog.DefaultExt = args.DefaultExt;
            dialog.DereferenceLinks = args.DereferenceLinks ?? dialog.DereferenceLinks;
            dialog.FileName = args.FileName;
            dialog.Filter = args.Filter;
            dialog.FilterIndex = args.FilterIndex ?? dialog.FilterIndex;
            dialog.InitialDirectory = args.InitialDirectory;
            dialog.OverwritePrompt = args.OverwritePrompt ?? dialog.OverwritePrompt;
            dialog.Title = args.Title;
            dialog.ValidateNames = args.ValidateNames ?? dialog.ValidateNames;

            // The returned bool? is stored directly: true when the user saved, false when
            // cancelled.
            args.DialogResult = dialog.ShowDialog(ActiveWindow);

            // Comparing with true treats a null flag as false. FileName is written back whatever
            // the result, so callers must check DialogResult first.
            if (args.ReturnSafeFileNames == true)
            {
                // SafeFileName holds only the name and extension, without the folder.
                args.FileName = dialog.SafeFileName;
            }
            else
            {
                args.FileName = dialog.FileName;
            }
        }

        /// <summary>
        /// Options are configured the same way as in the save handler. Multiselect defaults to
        /// false when unset, and FileNames is also returned so that several picked files reach the
        /// caller.
        /// </summary>
        void ShowOpenFileDialog(object sender, OpenFileDialogEventArgs args)
        {
            var dialog = new OpenFileDialog();
            dialog.AddExtension = args.AddExtension ?? dialog.AddExtension;
            dialog.CheckFileExists = args.CheckFileExists ?? dialog.CheckFileExists;
            dialog.CheckPathExists = args.CheckPathExists ?? dialog.CheckPathExists;
            dialog.DefaultExt = args.DefaultExt;
            dialog.DereferenceLinks = args.DereferenceLinks ?? dialog.DereferenceLinks;
            dialog.FileName = args.FileName;
            dialog.Filter = args.Filter;
            dialog.Multiselect = args.Multiselect == true;
            dialog.FilterIndex = args.FilterIndex ?? dialog.FilterIndex;
            // A relative starting folder is turned into an absolute path against the process's
            // current directory before it is handed to the dialog.
            dialog.InitialDirectory = args.InitialDirectory != null ? Path.GetFullPath(args.InitialDirectory) : dialog.InitialDirectory;
            dialog.Title = args.Title;
            dialog.ShowReadOnly = args.ShowReadOnly ?? dialog.ShowReadOnly;
            dialog.ReadOnlyChecked = args.ReadOnlyChecked ?? dialog.ReadOnlyChecked;
            dialog.ValidateNames = args.ValidateNames ?? dialog.ValidateNames;

            // If the first attempt throws, the dialog is shown once more starting in the user's
            // Documents folder. An exception from that second attempt propagates to the raiser.
            try
            {
                args.DialogResult = dialog.ShowDialog(ActiveWindow);
            }
            catch
            {
                dialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                args.DialogResult = dialog.ShowDialog(ActiveWindow);
            }

            // Returns bare names when the caller asks for them, and full paths otherwise, for both
            // the single and the multiple result.
            if (args.ReturnSafeFileNames == true)
            {
                args.FileName = dialog.SafeFileName;
                args.FileNames = dialog.SafeFileNames;
            }
            else
            {
                args.FileName = dialog.FileName;
                args.FileNames = dialog.FileNames;
            }
        }

        /// <summary>
        /// Message requests may come from background threads. Off the UI thread, the handler calls
        /// itself again through Dispatcher.Invoke, which blocks the raising thread until the dialog
        /// has closed. The caller can therefore read the result from e right after raising the
        /// event.
        /// </summary>
        void HandleShowMessageDialog(object sender, MessageDialogEventArgs e)
        {
            if (ActiveWindow.Dispatcher.CheckAccess())
            {
                var vm = new MessageDialogViewModel(e);
                ShowDialog(() => new MessageDialog(vm), vm, e);
            }
            else
            {
                // On this second call CheckAccess is true, so the recursion stops after one hop.
                ActiveWindow.Dispatcher.Invoke(() => { HandleShowMessageDialog(sender, e); });
            }
        }

        /// <summary>
        /// Target is cast with `as`, so a target that is not a ProtocolResult reaches the view
        /// model as null.
        /// </summary>
        void ShowProtocolSummary(object sender, EditEventArgs e)
        {
            var vm = new ProtocolSummaryDialogViewModel(e.Target as ProtocolResult);

            ShowDialog(() => new ProtocolSummaryDialog(vm), vm, e);
        }

        void ShowExportOptions(object sender, ExportOptionDialogEventArgs e)
        {
            // Only the args are passed; the second constructor argument is always null here.
            var vm = new ExportOptionsDialogVM(e, null);
            ShowDialog(() => new ExportDialog(vm), vm, e);
        }

        void ShowArchiveOptions(object sender, ArchiveDialogEventArgs e)
        {
            var vm = new ArchiveDialogViewModel(e);
            ShowDialog(() => new ManualArchiveDialog(vm), vm, e);
        }

        void ShowRestoreOptions(object sender, RestoreDialogEventArgs e)
        {
            var vm = new RestoreDialogViewModel(e);
            ShowDialog(() => new ManualRestoreDialog(vm), vm, e);
        }

        /// <summary>
        /// e.Filter is replaced only when the dialog ends with true. On cancel or null, the caller
        /// keeps its original filter object.
        /// </summary>
        void ShowEditFilterDialog(object sender, FilterDialogEventArgs e)
        {
            var vm = new FilterDialogVM(e.Filter);
            ShowDialog(() => new FilterDialog(vm), vm, e);
            if (e.DialogResult == true)
            {
                e.Filter = vm.Filter;
            }
        }

        void ShowSignatureDialog(object sender, SignatureEventArgs e)
        {
            var vm = new SignatureDialogVM(e.Request);
            ShowDialog(() => new SignatureDialog(vm), vm, e);
        }

        void ShowGraphOptionsDialog(object sender, GraphOptionEventArgs e)
        {
            var vm = new GraphOptionsDialogVM(e);
            ShowDialog(() => new GraphOptionsDialog(vm), vm, e);
        }


        /// <summary>
        /// IsAdvanced chooses between the extended graph window and the basic one. Both are built
        /// from the same GraphData.
        /// </summary>
        void ShowGraph(object sender, GraphEventArgs e)
        {
            if (e.IsAdvanced)
            {
                var vm = new GraphDialogExtVM(e.GraphData);
                ShowDialog(() => new GraphDialogExt(vm), vm, e);
            }
            else
            {
                var vm = new GraphDialogVM(e.GraphData);
                ShowDialog(() => new GraphDialog(vm), vm, e);
            }
        }

        /// <summary>
        /// The preview view model gets the caller's actions. The PDF path below passes none.
        /// </summary>
        void ShowReport(object sender, PrintEventArgs e)
        {
            var vm = new PrintPreviewDialogVM(e.Criteria, e.Actions);
            ShowDialog(() => new PrintPreviewDialog(vm), vm, e);
        }

        /// <summary>
        /// Uses the same preview view model as ShowReport but with no actions, a fresh
        /// CancellationTokenSource and the SilentPdfDialog window. The token source is created here
        /// and is not exposed through e.
        /// </summary>
        void GeneratePDF(object sender, PrintEventArgs e)
        {          
            var cancellation = new CancellationTokenSource();
            var vm = new PrintPreviewDialogVM(e.Criteria, null, cancellation);
            ShowDialog(() => new SilentPdfDialog(vm), vm, e);
        }

        void ShowViewSignaturesDialog(object sender, ViewSignaturesEventArgs e)
        {
            var vm = new ViewSignaturesDialogVM(e);
            ShowDialog(() => new ViewSignaturesDialog(vm), vm, e);
        }

        void ShowEditUserAccessLevelItemsDialog(object sender, EditEventArgs e)
        {
            var vm = new SelectAccessLevelItemsDialogVM(e.Target as User);
            ShowDialog(() => new SelectAccessLevelItemsDialog(vm), vm, e);
        }

        void ShowImportResultsDialog(object sender, ImportResultsEventArgs e)
        {
            var vm = new ImportResultsDailogVM(e.ResultItems);
            ShowDialog(() => new ImportResultsDialog(vm), vm, e);
        }

        /// <summary>
        /// No view model is created here: the one supplied in e.Context is shown. Any state it
        /// holds after the dialog closes is therefore visible to the raiser through its own
        /// reference.
        /// </summary>
        void ShowSelectImageDialog(object sender, DialogVMEventArgs e)
        {
            ShowDialog(() => new ImageSelectionDialog(e.Context as ImageSelectionDialogViewModel), e.Context, e);
        }

        /// <summary>
        /// After a true result, the id chosen in the view model is resolved to a TimeZoneInfo.
        /// </summary>
        void ShowSelectTimeZoneDialog(object sender, TimeZoneDialogEventArgs e)        
        {
            var vm = new SelectTimeZoneDialogVM(e.TimeZone);
            ShowDialog(() => new SelectTimeZoneDialog(vm), vm, e);
            if (e.DialogResult == true)
            {
                try
                {
                    // FindSystemTimeZoneById throws for an unknown or null id.
                    e.TimeZone = TimeZoneInfo.FindSystemTimeZoneById(vm.SelectedTimeZoneId);
                }
                catch (Exception)
                {
                    // If resolution fails, the result is downgraded to null and e.TimeZone keeps
                    // its previous value, so the caller never gets true without a valid zone.
                    e.DialogResult = null;
                }
            }
        }

        void ShowApplicationPasswordDialog(object sender, ApplicationPasswordEventArgs e)
        {
            var vm = new ApplicationPasswordDialogVM(e);
            ShowDialog(() => new ApplicationPasswordDialog(vm), vm, e);
        }

        /// <summary>
        /// The sample-results report and the audit report (next handler) share the
        /// CreateReportDialog window and differ only in their view model.
        /// </summary>
        void ShowCreateReportDialog(object sender, CreateSampleReportDialogEventArgs e)
        {
            var vm = new CreateResultsReportDialogVM(e);
            ShowDialog(() => new CreateReportDialog(vm), vm, e);
        }

        void ShowCreateAuditReportDialog(object sender, CreateAuditReportDialogEventArgs e)
        {
            var vm = new CreateAuditReportDialogVM(e);
            ShowDialog(() => new CreateReportDialog(vm), vm, e);
        }

        void ShowSignatureReasonDialog(object sender, SignatureReasonDialogEventArgs e)
        {
            var vm = new SignatureReasonDialogVM(e);
            ShowDialog(() => new SignatureReasonDialog(vm), vm, e);
        }

        /// <summary>
        /// Lets non-UI code run an arbitrary delegate on the active window's UI thread.
        /// Dispatcher.Invoke is synchronous, so the raiser continues only after the action has
        /// finished, and an exception thrown by the action comes back to the raiser.
        /// </summary>
        void ExecuteUiAction(object sender, EventArgs<Action> e)
        {
            if (ActiveWindow.Dispatcher.CheckAccess())
            {
                e.Value();
            }
            else
            {
                ActiveWindow.Dispatcher.Invoke(e.Value);
            }
        }
    }
}
