using SelvaRa.Library;
using SelvaRa.Library.Wpf.Controls;
using SelvaRa.Library.Wpf.Dialogs;
using SelvaRa.Localization;
using SelvaRa.Objects.Events;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows.Input;

namespace SelvaRa.ViewModels.Reporting
{
    /// <summary>
    /// Shows a report: the dialog's browser loads the report template and renders the report's
    /// JSON in it, then prints it or writes it as PDF when asked. With a cancellation source and
    /// no actions the dialog works silently: it writes the PDF to the criteria's path and closes,
    /// true when the file was written.
    /// </summary>
    public class PrintPreviewDialogVM : DialogViewModel
    {
        /// <summary>
        /// Folder of the report templates, beside the application.
        /// </summary>
        public const string TemplateFolder = "Reports";

        public PrintPreviewDialogVM(ReportCriteria criteria, IEnumerable<ButtonContext> actions, CancellationTokenSource cancellation = null)
            : base(criteria.Name, cancellation)
        {
            Criteria = criteria;
            IsSilent = cancellation != null;

            // A signature made from the preview swaps the report's JSON; the view renders it again.
            criteria.ReloadRequested += (s, e) =>
            {
                OnPropertyChanged(nameof(Json));
                OnPropertyChanged(nameof(RenderScript));
                ReloadRequested?.Invoke(this, EventArgs.Empty);
            };

            if (!IsSilent)
            {
                // The caller's actions (sign, export, ...) come first, then print, PDF and close.
                foreach (var action in actions ?? new ButtonContext[0])
                {
                    Buttons.Add(action);
                }
                Buttons.Add(new ButtonContext(DsResources.Print, PrintCommand));
                Buttons.Add(new ButtonContext(DsResources.Pdf, SavePdfCommand));
                Buttons.Add(new ButtonContext(DsResources.btn_Close, CancelCommand) { IsCancel = true });
            }
        }

        #region Events

        /// <summary>
        /// Asks the view to send the rendered report to the printer.
        /// </summary>
        public event EventHandler PrintRequested;

        /// <summary>
        /// Asks the view to write the rendered report as PDF to the given path; the view answers
        /// through <see cref="OnPdfCompleted"/>.
        /// </summary>
        public event EventHandler<EventArgs<string>> PdfRequested;

        /// <summary>
        /// Asks the view to run <see cref="RenderScript"/> again for the report's new JSON.
        /// </summary>
        public event EventHandler ReloadRequested;

        #endregion

        #region Properties

        public ReportCriteria Criteria { get; }

        public bool IsSilent { get; }

        public bool Landscape => Criteria.Landscape;

        public string Json => Criteria.Json;

        /// <summary>
        /// The template file the browser loads; it renders the JSON passed to its render function.
        /// </summary>
        public string TemplatePath => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, TemplateFolder, Criteria.ReportTemplate + ".html");

        public Uri TemplateUri => new Uri(TemplatePath);

        /// <summary>
        /// The script the view runs once the template is loaded.
        /// </summary>
        public string RenderScript => $"render({Json ?? "null"});";

        /// <summary>
        /// True once the template has rendered the report.
        /// </summary>
        public bool IsLoaded
        {
            get => GetNotifyProperty<bool>();
            private set => SetNotifyProperty(value);
        }

        #endregion

        #region Commands

        public ICommand PrintCommand => GetNotifyProperty<ICommand>(() => new RelayCommand(p =>
        {
            PrintRequested?.Invoke(this, EventArgs.Empty);
        }, p => IsLoaded));

        public ICommand SavePdfCommand => GetNotifyProperty<ICommand>(() => new RelayCommand(p =>
        {
            var args = new SaveFileDialogEventArgs
            {
                AddExtension = true,
                DefaultExt = ".pdf",
                Filter = "PDF (*.pdf)|*.pdf",
                FileName = MakeFileName(Criteria.Name) + ".pdf",
                OverwritePrompt = true
            };

            if (DialogEventBus.CreateFile(this, args) == true && !string.IsNullOrEmpty(args.FileName))
            {
                PdfRequested?.Invoke(this, new EventArgs<string>(args.FileName));
            }
        }, p => IsLoaded));

        #endregion

        #region View callbacks

        /// <summary>
        /// Called by the view when the template has rendered the report. A silent dialog then
        /// writes its PDF.
        /// </summary>
        public void OnReportLoaded()
        {
            IsLoaded = true;
            RelayCommand<object>.RequeryCanExecute(PrintCommand);
            RelayCommand<object>.RequeryCanExecute(SavePdfCommand);

            if (IsSilent)
            {
                if (CancellationSource.IsCancellationRequested)
                {
                    Close(false);
                }
                else
                {
                    PdfRequested?.Invoke(this, new EventArgs<string>(Criteria.PdfPath));
                }
            }
        }

        /// <summary>
        /// Called by the view when a PDF has been written, or failed to be.
        /// </summary>
        public void OnPdfCompleted(string path, bool success)
        {
            if (IsSilent)
            {
                Close(success && !CancellationSource.IsCancellationRequested);
            }
            else if (!success)
            {
                DialogEventBus.ShowError(this, DsResources.Print_GenerateReportError);
            }
        }

        #endregion

        private static string MakeFileName(string name)
        {
            name = string.IsNullOrWhiteSpace(name) ? "Report" : name.Trim();
            foreach (var c in Path.GetInvalidFileNameChars())
            {
                name = name.Replace(c, '_');
            }
            return name;
        }
    }
}
