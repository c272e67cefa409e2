/*
 * Lets non-UI code ask for dialogs without referencing any window. Each helper builds an
 * event-args object, raises the matching static event, and reads back DialogResult, which the
 * subscriber writes into that same object. Event invocation is synchronous, so the result is read
 * only after every handler has returned. The WaitFor helpers run work on a pool thread while the
 * progress request is raised on the calling thread.
 */
using SelvaRa.Library.Wpf.Dialogs;
using SelvaRa.Library.Progress;
using System;
using System.Collections.Generic;
using SelvaRa.Objects.Application;
using System.Threading;
using System.Threading.Tasks;
using SelvaRa.Objects.Data;
using SelvaRa.Library.Wpf.Controls;
using SelvaRa.Objects.Data.Constants;

namespace SelvaRa.Objects.Events
{
    /// <summary>
    /// With no subscriber attached, an event does nothing. Nullable results then come back as
    /// whatever the args object started with, and the bool helpers that test == true return false.
    /// Static events keep their handlers referenced until those handlers are removed.
    /// </summary>
    public static class DialogEventBus
    {
        public static event EventHandler<MessageDialogEventArgs> MessageRequested;
        public static event EventHandler<OpenFileDialogEventArgs> SelectFileRequested;
        public static event EventHandler<SelectFolderDialogEventArgs> SelectFolderRequested;
        public static event EventHandler<SaveFileDialogEventArgs> CreateFileRequested;
        public static event EventHandler<ProgressDialogEventArgs> ProgressDialogRequested;
        /// <summary>
        /// EditDialogRequested carries users, roles, analyzers, locations, sites and regions. Its
        /// handler must choose the dialog from the runtime type of EditEventArgs.Target.
        /// </summary>
        public static event EventHandler<EditEventArgs> EditDialogRequested;
        public static event EventHandler<DialogEventArgs> ImportFileDialogRequested;
        public static event EventHandler<EditEventArgs> ShowProtocolSummaryRequested;
        /// <summary>
        /// The payload is an Action for the subscriber to run; nothing here invokes it.
        /// </summary>
        public static event EventHandler<EventArgs<Action>> UiActionRequested;
        public static event EventHandler<ExportOptionDialogEventArgs> SelectExportOptionsRequested;
        public static event EventHandler<ArchiveDialogEventArgs> SelectArchiveOptionsRequested;
        public static event EventHandler<RestoreDialogEventArgs> SelectRestoreOptionsRequested;
        public static event EventHandler<SignatureEventArgs> SignatureRequested;
        public static event EventHandler<PrintEventArgs> ShowReportRequested;
        public static event EventHandler<PrintEventArgs> GeneratePDFRequested;
        public static event EventHandler<GraphOptionEventArgs> SelectGraphOptionsRequested;
        public static event EventHandler<GraphEventArgs> ShowGraphRequested;
        public static event EventHandler<ViewSignaturesEventArgs> ShowProtocolSignaturesRequested;
        public static event EventHandler<EditEventArgs> EditUserAccessLevelItemsRequested;
        public static event EventHandler<TimeZoneDialogEventArgs> SelectTimeZoneRequested;
        public static event EventHandler<ApplicationPasswordEventArgs> EditApplicationPasswordRequested;
        public static event EventHandler<CreateSampleReportDialogEventArgs> CreateSampleResultsReportRequested;
        public static event EventHandler<CreateAuditReportDialogEventArgs> CreateAuditReportRequested;
        public static event EventHandler<SignatureReasonDialogEventArgs> AddSignatureReasonRequested;

        /// <summary>
        /// The caller builds the args object, so button texts, token and type are fully under its
        /// control. The handler's DialogResult is returned unchanged, including null.
        /// </summary>
        public static bool? ShowMessage(object caller, MessageDialogEventArgs args)
        {
            MessageRequested?.Invoke(caller, args);
            return args.DialogResult;
        }

        /// <summary>
        /// This overload builds the args object from its parameters. The defaults give a modal
        /// error message with only an Accept button.
        /// </summary>
        public static bool? ShowMessage(object caller, string message, string caption, DialogMessageType msgType = DialogMessageType.Error, DialogButtons buttons = DialogButtons.Accept, bool isModal = true, CancellationToken? token = null)
        {
            var messageArgs = new MessageDialogEventArgs(message, caption, msgType, buttons, isModal, token);
            MessageRequested?.Invoke(caller, messageArgs);
            return messageArgs.DialogResult;
        }

        /// <summary>
        /// ShowError, ShowWarning and ShowInfo raise the same MessageRequested event and differ
        /// only in message type. None of them returns a result, because the args object is
        /// discarded.
        /// </summary>
        public static void ShowError(object caller, string message, string caption = null, bool isModal = true)
        {
            MessageRequested?.Invoke(caller,
                new MessageDialogEventArgs(message, caption, DialogMessageType.Error, DialogButtons.Accept,
                    isModal));
        }

        public static void ShowWarning(object caller, string message, string caption = null, bool isModal = true)
        {
            MessageRequested?.Invoke(caller,
                new MessageDialogEventArgs(message, caption, DialogMessageType.Warning, DialogButtons.Accept,
                    isModal));
        }

        public static void ShowInfo(object caller, string message, string caption = null, bool isModal = true)
        {
            MessageRequested?.Invoke(caller,
                new MessageDialogEventArgs(message, caption, DialogMessageType.Information, DialogButtons.Accept,
                    isModal));
        }

        /// <summary>
        /// Accept and Decline are combined as flags so that both buttons appear. Button texts are
        /// overwritten only when given, which keeps the args defaults otherwise. Only an explicit
        /// true counts as acceptance: decline, a null result or no subscriber all give false.
        /// </summary>
        public static bool ShowQuestion(object caller, string message, string caption = null, string acceptText = null, string declineText = null)
        {
            var messageArgs = new MessageDialogEventArgs(message, caption, DialogMessageType.Question,
                DialogButtons.Accept | DialogButtons.Decline);
            if (acceptText != null)
                messageArgs.AcceptText = acceptText;
            if (declineText != null)
                messageArgs.DeclineText = declineText;
            MessageRequested?.Invoke(caller, messageArgs);
            return messageArgs.DialogResult == true;
        }

        /// <summary>
        /// SelectFile, CreateFile and SelectFolder pass the caller's args straight through, so the
        /// chosen path stays in that object after return. The nullable result distinguishes a null
        /// from false.
        /// </summary>
        public static bool? SelectFile(object caller, OpenFileDialogEventArgs args)
        {
            SelectFileRequested?.Invoke(caller, args);
            return args.DialogResult;
        }

        public static bool? CreateFile(object caller, SaveFileDialogEventArgs args)
        {
            CreateFileRequested?.Invoke(caller, args);
            return args.DialogResult;
        }

        public static bool? SelectFolder(object caller, SelectFolderDialogEventArgs args)
        {
            SelectFolderRequested?.Invoke(caller, args);
            return args.DialogResult;
        }

        /// <summary>
        /// No result is returned; the ProgressTracker carries the state that the dialog reflects.
        /// </summary>
        public static void ShowProgress(object caller, string progressTitle, ProgressTracker progress, bool isModal = true)
        {
            var eventArgs = new ProgressDialogEventArgs(progressTitle, progress, isModal);
            ProgressDialogRequested?.Invoke(caller, eventArgs);
        }

        /// <summary>
        /// This request goes through the shared edit event, so the handler sees only an untyped
        /// Target.
        /// </summary>
        public static bool? EditUserRole(object caller, UserRole userRole)
        {
            var editArgs = new EditEventArgs(userRole);
            EditDialogRequested?.Invoke(caller, editArgs);
            return editArgs.DialogResult;
        }

        public static bool? EditUser(object caller, User user)
        {
            var editArgs = new EditEventArgs(user);
            EditDialogRequested?.Invoke(caller, editArgs);
            return editArgs.DialogResult;
        }

        /// <summary>
        /// The args carry no payload beyond the true constructor flag, which is the same value
        /// EditEventArgs passes to its base.
        /// </summary>
        public static bool? ImportDataFiles(object caller)
        {
            var args = new DialogEventArgs(true);
            ImportFileDialogRequested?.Invoke(caller, args);
            return args.DialogResult;
        }

        /// <summary>
        /// Although declared bool?, this returns DialogResult == true, so the value is only ever
        /// true or false.
        /// </summary>
        public static bool? EditAnalyzer(object caller, Analyzer analyzer)
        {
            var args = new EditEventArgs(analyzer);
            EditDialogRequested?.Invoke(caller, args);
            return args.DialogResult == true;
        }

        /// <summary>
        /// EditLocation, EditSite and EditRegion follow the same path as EditAnalyzer but are
        /// declared to return plain bool.
        /// </summary>
        public static bool EditLocation(object caller, Location location)
        {
            var args = new EditEventArgs(location);
            EditDialogRequested?.Invoke(caller, args);
            return args.DialogResult == true;
        }

        public static bool EditSite(object caller, Site site)
        {
            var args = new EditEventArgs(site);
            EditDialogRequested?.Invoke(caller, args);
            return args.DialogResult == true;
        }

        public static bool EditRegion(object caller, Region region)
        {
            var args = new EditEventArgs(region);
            EditDialogRequested?.Invoke(caller, args);
            return args.DialogResult == true;
        }

        /// <summary>
        /// The comparison with true means the declared bool? never carries null here.
        /// </summary>
        public static bool? EditApplicationPassword(object caller, ApplicationPasswordEventArgs args)
        {
            EditApplicationPasswordRequested?.Invoke(caller, args);
            return args.DialogResult == true;
        }

        /// <summary>
        /// Unlike most helpers below, this one passes the nullable result back unchanged.
        /// </summary>
        public static bool? AddSignatureReason(object caller, SignatureReasonDialogEventArgs args)
        {
            AddSignatureReasonRequested?.Invoke(caller, args);
            return args.DialogResult;
        }

        /// <summary>
        /// A ProtocolResult is wrapped in EditEventArgs but sent on its own event, so edit-dialog
        /// handlers never receive it.
        /// </summary>
        public static bool ShowProtocolSummary(object caller, ProtocolResult protocol)
        {
            var args = new EditEventArgs(protocol);
            ShowProtocolSummaryRequested?.Invoke(caller, args);
            return args.DialogResult == true;
        }

        /// <summary>
        /// SelectExportOptions, SelectArchiveOptions and SelectRestoreOptions reuse the caller's
        /// args object, so options the handler writes into it stay visible after return. The bool
        /// is true only on an explicit accept.
        /// </summary>
        public static bool SelectExportOptions(object caller, ExportOptionDialogEventArgs args)
        {
            SelectExportOptionsRequested?.Invoke(caller, args);
            return args.DialogResult == true;
        }

        public static bool SelectArchiveOptions(object caller, ArchiveDialogEventArgs args)
        {
            SelectArchiveOptionsRequested?.Invoke(caller, args);
            return args.DialogResult == true;
        }

        public static bool SelectRestoreOptions(object caller, RestoreDialogEventArgs args)
        {
            SelectRestoreOptionsRequested?.Invoke(caller, args);
            return args.DialogResult == true;
        }

        /// <summary>
        /// The optional token travels inside the args, so the handler can watch it while the
        /// signature dialog is open.
        /// </summary>
        public static bool? GetSignature(object caller, SignatureRequest request, CancellationToken? cancellationToken = null)
        {
            var args = new SignatureEventArgs(request, cancellationToken);
            SignatureRequested?.Invoke(caller, args);
            return args.DialogResult;
        }

        // ReSharper disable once TooManyArguments
        public static bool GetGraphOptions(object caller, GraphUserSettings options, GraphDataType allowedDataTypes, GraphMode allowedModes = GraphMode.DataComparison, IEnumerable<Analyzer> allowedAnalyzer = null)
        {
            // The constructor takes allowed modes before allowed data types, the reverse of this
            // method's parameter order. allowedAnalyzer stays null unless given.
            var args = new GraphOptionEventArgs(options, allowedModes, allowedDataTypes, allowedAnalyzer);
            SelectGraphOptionsRequested?.Invoke(caller, args);
            return args.DialogResult == true;
        }

        public static void ShowGraph(object caller, GraphData graphData, bool isAdvanced=false, bool allowReporting=false)
        {
            // The flag is written into the caller's GraphData before the event is raised, so the
            // caller's object changes too. The default false overwrites a true set earlier.
            graphData.AllowReporting = allowReporting;
            ShowGraphRequested?.Invoke(caller, new GraphEventArgs(graphData, isAdvanced));
        }

        public static void ShowReportPreview(object caller, ReportCriteria reportOptions, IEnumerable<ButtonContext> actions=null)
        {
            // Fire-and-forget: the result of the preview is not read. Actions may be null when no
            // extra buttons are wanted.
            ShowReportRequested?.Invoke(caller, new PrintEventArgs(reportOptions, actions));
        }

        public static bool GeneratePDF(object caller, ReportCriteria reportOptions)
        {
            // The same PrintEventArgs type as the preview is used with null actions, but here
            // DialogResult == true is returned.
            var args = new PrintEventArgs(reportOptions, null);
            GeneratePDFRequested?.Invoke(caller, args);
            return args.DialogResult == true;
        }

        public static void ShowSignatures(object caller, IEnumerable<Signature> signatures)
        {
            // Only displays the signatures; nothing is read back.
            ShowProtocolSignaturesRequested?.Invoke(caller, new ViewSignaturesEventArgs(signatures));
        }

        public static bool EditUserAccessLevelItems(object caller, User user)
        {
            var args = new EditEventArgs(user);
            // The args type is the same as EditUser, but a separate event is raised, so handlers
            // tell the two requests apart by event rather than by Target.
            EditUserAccessLevelItemsRequested?.Invoke(caller, args);
            return args.DialogResult == true;
        }

        public static bool SelectUtcOffset(object caller, TimeZoneDialogEventArgs args)
        {
            // The method name speaks of a UTC offset, but it raises SelectTimeZoneRequested.
            SelectTimeZoneRequested?.Invoke(caller, args);
            return args.DialogResult == true;
        }

        public static bool CreateSampleResultsReport(object caller, IEnumerable<SampleResult> data, short count, IEnumerable<string> filters)
        {
            // Count is a short, matching AuditTrailReport.Count.
            var args = new CreateSampleReportDialogEventArgs(data, count, filters);
            CreateSampleResultsReportRequested?.Invoke(caller, args);
            return args.DialogResult == true;
        }

        public static bool CreateDeviceAuditReport(object caller, IEnumerable<DeviceAudit> data, short count, IEnumerable<string> filters)
        {
            // The report type is fixed to Device. The application-audit slot is null and the
            // device data goes in the last slot; CreateAppAuditReport fills them the other way
            // round.
            var args = new CreateAuditReportDialogEventArgs(count, filters, AuditReportType.Device, null, data);
            CreateAuditReportRequested?.Invoke(caller, args);
            return args.DialogResult == true;
        }

        /// <summary>
        /// Only the DataPro2 and SelvaRa report types are valid here. Any other type returns
        /// false without raising the event, and device audits go through CreateDeviceAuditReport
        /// instead.
        /// </summary>
        public static bool CreateAppAuditReport(object caller, IEnumerable<AppAudit> data, AuditReportType reportType, short count, IEnumerable<string> filters)
        {
            if (reportType != AuditReportType.DataPro2 && reportType != AuditReportType.SelvaRa)
                return false;
            // The application audit data goes in the fourth slot with a null device slot, the
            // mirror of CreateDeviceAuditReport.
            var args = new CreateAuditReportDialogEventArgs(count, filters, reportType, data, null);
            CreateAuditReportRequested?.Invoke(caller, args);
            return args.DialogResult == true;
        }

        /// <summary>
        /// The action starts on the thread pool, and then the progress request is raised on the
        /// calling thread. The modal default means that call returns only when its handler does.
        /// Any exception from the action is not rethrown; it comes back as task.Exception, which is
        /// null unless the task has already faulted when ShowProgress returns.
        /// </summary>
        public static AggregateException WaitForTaskWithProgress(object caller, Action<IProgress<ProgressData>, CancellationToken> action, string progressTitle,
            string defaultProgressMessage = null)
        {
            var cts = new CancellationTokenSource();
            var tracker = new ProgressTracker(cts, defaultProgressMessage);

            var task = Task.Run(() =>
            {
                try
                {
                    // The action receives the tracker both as its progress sink and as the source
                    // of its cancellation token, so cancelling through the tracker reaches the
                    // action.
                    action(tracker, tracker.CancellationToken);
                }
                finally
                {
                    var progress = tracker.LastProgressReport;
                    // The finally block guarantees one terminal report even if the action throws
                    // or never reports an end. If the last report was null, or only partial, a
                    // final report is sent. If it was already complete or canceled, nothing more
                    // is sent, so listeners never get a duplicate end.
                    if (progress?.IsComplete != true && progress?.IsCanceled != true)
                    {
                        // The choice rests only on the token: an action that throws without
                        // cancellation is still reported as complete.
                        var canceled = tracker.CancellationToken.IsCancellationRequested;
                        tracker.Report(canceled ? ProgressData.ProgressCanceled : ProgressData.ProgressComplete);
                    }
                }
            });
            ShowProgress(caller, progressTitle, tracker);
            // The task is not awaited here; its Exception is read as it stands when the progress
            // call returns.
            return task.Exception;
        }


        /// <summary>
        /// This works like WaitForTaskWithProgress but uses a multi-part tracker. With
        /// isCancellable false, a null CancellationTokenSource is handed to the tracker.
        /// </summary>
        public static AggregateException WaitForTaskWithMultiPartProgress(object caller, Action<IAggregateProgress<ProgressData>, CancellationToken> action, string progressTitle,
            string defaultProgressMessage = null, bool isCancellable = true)
        {
            var cts = isCancellable ? new CancellationTokenSource() : null;
            var tracker = new MultiPartProgressTracker(cts, defaultProgressMessage);

            var task = Task.Run(() =>
            {
                try
                {
                    action(tracker, tracker.CancellationToken);
                }
                finally
                {
                    var progress = tracker.LastProgressReport;
                    // The same terminal-report rule applies: a final complete or canceled report
                    // is sent unless one was already the last report.
                    if (progress?.IsComplete != true && progress?.IsCanceled != true)
                    {
                        var canceled = tracker.CancellationToken.IsCancellationRequested;
                        tracker.Report(canceled ? ProgressData.ProgressCanceled : ProgressData.ProgressComplete);
                    }
                }
            });
            ShowProgress(caller, progressTitle, tracker);
            return task.Exception;
        }

        public static void ExecuteUIAction(object caller, Action action)
        {
            // The action is only passed to subscribers. If none is attached, it never runs.
            UiActionRequested?.Invoke(caller, new EventArgs<Action>(action));
        }

    }

    /// <summary>
    /// These are edit-dialog args whose Target is typed as object, so one class serves every
    /// editable entity. Handlers must check the runtime type, and DialogResult is inherited from
    /// DialogEventArgs.
    /// </summary>
    public class EditEventArgs : DialogEventArgs
    {
        public EditEventArgs(object target) : base(true)
        {
            Target = target;
        }

        public object Target { get; set; }
    }

}
