/*
 * Runs each user-started export from start to finish. Every public Export method sets a file-name
 * prefix on an options event and, when asked, removes the PDF formats. It then asks the dialog bus
 * for the user's choices and builds a row document. The text, CSV and Excel formats are written
 * either in one call per format or streamed row by row with optional progress. A PDF can follow,
 * rendered from report criteria supplied by the caller. Every file is first written to the
 * application temp directory under its final file name and tracked in an ExportResults set.
 * CompleteExport then moves the files into place, deletes leftovers, audits, logs errors and shows
 * one outcome message.
 */
using SelvaRa.Library;
using SelvaRa.Library.Extensions;
using SelvaRa.Library.Logging;
using SelvaRa.Library.Progress;
using SelvaRa.Localization;
using SelvaRa.Objects.Application;
using SelvaRa.Objects.Application.Settings;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Events;
using SelvaRa.Objects.Export;
using SelvaRa.Objects.Formatting;
using SelvaRa.Services.Database;
using SelvaRa.Services.DataGuard;
using SelvaRa.Services.Export.Documents;
using SelvaRa.Services.Report;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security;

namespace SelvaRa.Services.Export
{
    /// <summary>
    /// Stateless static entry points. The only values shared between methods are the ExportResults
    /// instance and the single exportTime that each export passes down.
    /// </summary>
    public class ExportServiceFacade
    {
        #region Fields

        /// <summary>
        /// Passed as the company argument to ExcelExportService, both in the row-streaming
        /// constructors and in the one-call WriteFile.
        /// </summary>
        private const string CompanyName = "Galvirex";
        /// <summary>
        /// Both PDF flags together, so one ClearFlags call takes plain and encrypted PDF out of the
        /// offered formats.
        /// </summary>
        private const ExportFormat PdfFormats = ExportFormat.Pdf | ExportFormat.PdfEncrypted;

        #endregion

        #region Properties

        /// <summary>
        /// Read from the localized resources on each access and used as the workbook name of every
        /// Excel output.
        /// </summary>
        private static string WorkbookName => DsResources.Export_WorkbookName;

        #endregion

        #region Methods

        /// <summary>
        /// Uses the streaming path because rowCount decides whether a progress dialog is shown. If
        /// the user cancels the options dialog, no file is written and no audit is made.
        /// </summary>
        public static void ExportSampleHistory(IEnumerable<SampleResult> samples, IEnumerable<string> filters, int rowCount, User signer, string comments, bool disablePdf, Func<IEnumerable<SampleResult>, ReportCriteria> getPdfReport)
        {
            //open options
            var options = new ExportOptionDialogEventArgs(DsResources.Export_ExportSampleHistory);
            options.Prefix = ActiveSettings.Instance.SampleResultsPrefix;
            if (disablePdf)
            {
                // Removes only the PDF bits from the mask and leaves the other offered formats
                // unchanged.
                options.FormatMask = options.FormatMask.ClearFlags(PdfFormats);
            }

            //start export
            if (DialogEventBus.SelectExportOptions(null, options))
            {
                // Taken once so every format of this export, PDF included, carries the same
                // timestamp in its file name.
                var exportTime = DateTime.Now;
                var document = new SampleResultExport(samples, filters, exportTime);
                var results = ExportDocumentRows(document, options, exportTime, rowCount);

                //pdf not supported by worker pattern
                if (HasPdfExportOption(options))
                {
                    // The callback builds report criteria from the same samples that fed the row
                    // files. ExportPdf later writes the temp output path into these criteria.
                    var pdfCriteria = getPdfReport?.Invoke(samples);
                    ExportPdf(options, results, pdfCriteria, exportTime);
                }

                // Runs whatever the outcome, so failed formats are still cleaned up, logged and
                // reported to the user.
                CompleteExport(results, DsAuditEvent.ExportSampleResults, signer, comments);
            }
        }

        /// <summary>
        /// Uses the one-call path, ExportDocument, which has no progress reporting. The report's
        /// single filter string is wrapped as a one-element list for the document.
        /// </summary>
        public static void ExportSampleResultReport(SampleResultReport sampleResultReport, User signer, string comments, Func<SampleResultReport, ReportCriteria> getPdfReport)
        {
            //open options
            var options = new ExportOptionDialogEventArgs(DsResources.Export_ExportSampleResultReport);
            options.Prefix = ActiveSettings.Instance.SampleResultsReportsPrefix;

            //start export
            if (DialogEventBus.SelectExportOptions(null, options))
            {
                var exportTime = DateTime.Now;
                var filterValue = new List<string> { sampleResultReport.Filters };
                // The export document takes the bare SampleResult of each report item, not the
                // item itself.
                var document = new SampleResultReportExport(sampleResultReport.SampleResultReportItems.Select(p => p.SampleResult), filterValue, exportTime);
                var results = ExportDocument(document, options, exportTime);

                if (HasPdfExportOption(options))
                {
                    var pdfCriteria = getPdfReport?.Invoke(sampleResultReport);
                    ExportPdf(options, results, pdfCriteria, exportTime);
                }

                CompleteExport(results, DsAuditEvent.ExportSampleReport, signer, comments);
            }
        }

        public static void ExportAuditTrailReport(AuditTrailReport auditTrailReport, User signer, string comments, Func<AuditTrailReport, ReportCriteria> getPdfReport)
        {
            //open options
            var options = new ExportOptionDialogEventArgs(DsResources.Export_ExportAuditTrailReport);
            options.Prefix = ActiveSettings.Instance.AuditTrailReportsPrefix;

            //start export
            if (DialogEventBus.SelectExportOptions(null, options))
            {
                var exportTime = DateTime.Now;
                var filterValue = new List<string> { auditTrailReport.Filters };
                var document = new AuditTrailReportExport(auditTrailReport, filterValue, exportTime);
                var results = ExportDocument(document, options, exportTime);

                if (HasPdfExportOption(options))
                {
                    var pdfCriteria = getPdfReport?.Invoke(auditTrailReport);
                    ExportPdf(options, results, pdfCriteria, exportTime);
                }

                CompleteExport(results, DsAuditEvent.ExportAuditReport, signer, comments);
            }
        }

        /// <summary>
        /// The file-name prefix and the audit event both depend on the protocol type. A type not
        /// listed keeps the generic protocol-results event and uses the generic protocol prefix.
        /// </summary>
        public static void ExportProtocolResult(ProtocolResult protocol, User signer, string comments, Func<ProtocolResult, ReportCriteria> getPdfReport)
        {
            //open options
            var options = new ExportOptionDialogEventArgs(DsResources.Export_ExportProtocolResults);
            var auditEvent = DsAuditEvent.ExportProtocolResults;

            //get prefix specific to protocol type
            switch (protocol.ProtocolTypeEnum)
            {
                case ProtocolType.Validation:
                    options.Prefix = ActiveSettings.Instance.ValidationsPrefix;
                    auditEvent = DsAuditEvent.ExportValidationResults;
                    break;

                case ProtocolType.Verification:
                    options.Prefix = ActiveSettings.Instance.VerificationsPrefix;
                    auditEvent = DsAuditEvent.ExportVerificationResults;
                    break;

                case ProtocolType.Calibration:
                    options.Prefix = ActiveSettings.Instance.CalibrationsPrefix;
                    auditEvent = DsAuditEvent.ExportCalibrationResults;
                    break;

                default:
                    options.Prefix = ActiveSettings.Instance.ProtocolResultsPrefix;
                    break;
            }

            //start export
            if (DialogEventBus.SelectExportOptions(null, options))
            {
                var exportTime = DateTime.Now;
                var document = new SingleProtocolExport(protocol, exportTime);
                var results = ExportDocument(document, options, exportTime);

                if (HasPdfExportOption(options))
                {
                    var pdfCriteria = getPdfReport?.Invoke(protocol);
                    ExportPdf(options, results, pdfCriteria, exportTime);
                }

                CompleteExport(results, auditEvent, signer, comments);
            }
        }

        /// <summary>
        /// Same flow as the sample history export, with the error-history prefix and audit event.
        /// </summary>
        public static void ExportDeviceErrorHistory(IEnumerable<DeviceErrorHistory> errors, IEnumerable<string> filters, int rowCount, User signer, string comments, bool disablePdf, Func<IEnumerable<DeviceErrorHistory>, ReportCriteria> getPdfReport)
        {
            //open options
            var options = new ExportOptionDialogEventArgs(DsResources.Export_ExportDeviceAuditTrail)
            {
                Prefix = ActiveSettings.Instance.AnalyzerErrorsPrefix
            };

            if (disablePdf)
            {
                options.FormatMask = options.FormatMask.ClearFlags(PdfFormats);
            }

            //start export
            if (DialogEventBus.SelectExportOptions(null, options))
            {
                var exportTime = DateTime.Now;
                var document = new DeviceErrorsExport(errors, filters, exportTime);
                var results = ExportDocumentRows(document, options, exportTime, rowCount);

                if (HasPdfExportOption(options))
                {
                    var pdfCriteria = getPdfReport?.Invoke(errors);
                    ExportPdf(options, results, pdfCriteria, exportTime);
                }

                CompleteExport(results, DsAuditEvent.ExportAnalyzerErrors, signer, comments);
            }
        }

        /// <summary>
        /// Same streaming flow, with the device audit prefix and audit event.
        /// </summary>
        public static void ExportDeviceAuditTrail(IEnumerable<DeviceAudit> auditTrail, IEnumerable<string> filters, int rowCount, User signer, string comments, bool disablePdf, Func<IEnumerable<DeviceAudit>, ReportCriteria> getPdfReport)
        {
            //open options
            var options = new ExportOptionDialogEventArgs(DsResources.Export_ExportDeviceAuditTrail)
            {
                Prefix = ActiveSettings.Instance.AnalyzerAuditsPrefix
            };

            if (disablePdf)
            {
                options.FormatMask = options.FormatMask.ClearFlags(PdfFormats);
            }

            //start export
            if (DialogEventBus.SelectExportOptions(null, options))
            {
                var exportTime = DateTime.Now;
                var document = new DeviceAuditTrailExport(auditTrail, filters, exportTime);
                var results = ExportDocumentRows(document, options, exportTime, rowCount);

                if (HasPdfExportOption(options))
                {
                    var pdfCriteria = getPdfReport?.Invoke(auditTrail);
                    ExportPdf(options, results, pdfCriteria, exportTime);
                }

                CompleteExport(results, DsAuditEvent.ExportAnalyzerAuditTrail, signer, comments);
            }
        }

        /// <summary>
        /// The title is formatted with the app type's name. The prefix and the audit event are
        /// chosen per app type.
        /// </summary>
        public static void ExportAppAuditTrail(IEnumerable<AppAudit> auditTrail, AppType appType, IEnumerable<string> filters, int rowCount, User signer, string comments, bool disablePdf,  Func<IEnumerable<AppAudit>, ReportCriteria> getPdfReport)
        {
            //open options
            var options = new ExportOptionDialogEventArgs(string.Format(DsResources.Export_ExportAppAuditTrail, appType.GetName()));
            var auditEvent = DsAuditEvent.ExportAnalyzerAuditTrail;
            switch (appType)
            {
                case AppType.DataPro2:
                    options.Prefix = ActiveSettings.Instance.DataProAuditsPrefix;
                    auditEvent = DsAuditEvent.ExportDataPro2AuditTrail;
                    break;

                case AppType.SelvaRa:
                    options.Prefix = ActiveSettings.Instance.SelvaRaAuditsPrefix;
                    auditEvent = DsAuditEvent.ExportSelvaRaAuditTrail;
                    break;

                // An unlisted app type gets the same prefix as the first case but keeps the
                // initial audit event set above.
                default:
                    options.Prefix = ActiveSettings.Instance.DataProAuditsPrefix;
                    break;
            }

            if (disablePdf)
            {
                options.FormatMask = options.FormatMask.ClearFlags(PdfFormats);
            }

            //start export
            if (DialogEventBus.SelectExportOptions(null, options))
            {
                var exportTime = DateTime.Now;
                var document = new AppAuditTrailExport(auditTrail, appType, filters, exportTime);
                var results = ExportDocumentRows(document, options, exportTime, rowCount);

                if (HasPdfExportOption(options))
                {
                    var pdfCriteria = getPdfReport?.Invoke(auditTrail);
                    ExportPdf(options, results, pdfCriteria, exportTime);
                }

                CompleteExport(results, auditEvent, signer, comments);
            }
        }

        /// <summary>
        /// Same streaming flow as the app audit trail export, with error-specific prefixes and
        /// audit events per app type.
        /// </summary>
        public static void ExportAppErrors(IEnumerable<AppError> errors, AppType appType, IEnumerable<string> filters, int rowCount, User signer, string comments, bool disablePdf, Func<IEnumerable<AppError>, ReportCriteria> getPdfReport)
        {
            //open options
            var options = new ExportOptionDialogEventArgs(string.Format(DsResources.Export_ExportAppErrors, appType.GetName()));
            var auditEvent = DsAuditEvent.ExportAnalyzerErrors;
            switch (appType)
            {
                // This case sets the same audit event as the initial value. Only the prefix
                // differs from a plain assignment.
                case AppType.DataPro2:
                    options.Prefix = ActiveSettings.Instance.AnalyzerErrorsPrefix;
                    auditEvent = DsAuditEvent.ExportAnalyzerErrors;
                    break;

                case AppType.SelvaRa:
                    options.Prefix = ActiveSettings.Instance.SelvaRaErrorsPrefix;
                    auditEvent = DsAuditEvent.ExportSelvaRaErrors;
                    break;

                default:
                    options.Prefix = ActiveSettings.Instance.AnalyzerErrorsPrefix;
                    break;
            }

            if (disablePdf)
            {
                options.FormatMask = options.FormatMask.ClearFlags(PdfFormats);
            }

            //start export
            if (DialogEventBus.SelectExportOptions(null, options))
            {
                var exportTime = DateTime.Now;
                var document = new AppErrorsExport(errors, appType, filters, exportTime);
                var results = ExportDocumentRows(document, options, exportTime, rowCount);

                if (HasPdfExportOption(options))
                {
                    var pdfCriteria = getPdfReport?.Invoke(errors);
                    ExportPdf(options, results, pdfCriteria, exportTime);
                }

                CompleteExport(results, auditEvent, signer, comments);
            }
        }

        /// <summary>
        /// Fetches the stored, encrypted Excel password for the configured settings source and
        /// decrypts it into a SecureString. Returns null when nothing is stored.
        /// </summary>
        public static SecureString GetDefaultExcelPassword()
        {
            //get password
            var appSettingsSource = ActiveSettings.Instance.GetExportTypeSource();
            var exportPassword = AppSettingsDataService.FetchExcelPassword(appSettingsSource);
            return exportPassword == null ? null : new PasswordService().DecryptDocumentPassword(exportPassword);
        }

        /// <summary>
        /// Same as the Excel variant, but reads the stored PDF password.
        /// </summary>
        public static SecureString GetDefaultPdfPassword()
        {
            //get password
            var appSettingsSource = ActiveSettings.Instance.GetExportTypeSource();
            var exportPassword = AppSettingsDataService.FetchPdfPassword(appSettingsSource);
            return exportPassword == null ? null : new PasswordService().DecryptDocumentPassword(exportPassword);
        }

        /// <summary>
        /// Writes each selected format in a single WriteFile call, so the document is enumerated
        /// once per format. A failure in one format is logged and leaves that result unsuccessful
        /// without stopping the other formats.
        /// </summary>
        private static ExportResults ExportDocument(DocumentProvider document, ExportOptionDialogEventArgs options, DateTime exportTime)
        {
            // A blank prefix falls back to the localized export resource text.
            var filePrefix = string.IsNullOrWhiteSpace(options.Prefix) ? DsResources.Export : options.Prefix;
            // The wrapper turns the selected flag set into one boolean per format.
            var formats = new ExportFormatsWrapper(options.SelectedFormat);
            var results = new ExportResults(document.DocumentName);

            if (formats.IsTextSelected)
            {
                results.Text = ExportTextFile(document, filePrefix, options.TextPath, exportTime);
            }

            if (formats.IsCsvSelected)
            {
                results.Csv = ExportCsvFile(document, filePrefix, options.CsvPath, exportTime);
            }

            if (formats.IsExcelSelected)
            {
                results.Excel = ExportExcelFile(document, filePrefix, options.ExcelPath, exportTime);
            }

            if (formats.IsEncryptedExcelSelected)
            {
                // A non-null password makes ExportExcelFile name this file with the "_enc" suffix,
                // so it does not clash with the plain workbook.
                results.EncryptedExcel = ExportExcelFile(document, filePrefix, options.EncryptedExcelPath, exportTime, options.ExcelPassword, options.ExcelEncryptionMode);
            }

            return results;
        }

        /// <summary>
        /// Opens one streaming service per selected format, each writing to its temp name. It then
        /// enumerates the document once and hands every row to each format that is still
        /// successful. One format failing mid-way stops only that format, while the others keep
        /// receiving rows.
        /// </summary>
        private static ExportResults ExportDocumentRows(DocumentProvider document, ExportOptionDialogEventArgs options, DateTime exportTime, int rowCount)
        {
            // A blank prefix falls back to the literal "Export". The same prefix is also passed to
            // the Excel services.
            var filePrefix = string.IsNullOrWhiteSpace(options.Prefix) ? "Export" : options.Prefix;
            var formats = new ExportFormatsWrapper(options.SelectedFormat);
            TextExportService textService = null;
            CsvExportService csvService = null;
            ExcelExportService excelService = null;
            ExcelExportService encExcelService = null;
            bool usesExcel = false;

            var results = new ExportResults(document.DocumentName);

            //create services
            if (formats.IsTextSelected)
            {
                ExportResult result;
                var outputFolder = options.TextPath;

                //create filename
                result = new ExportResult() { Success = true };
                // The file name must be set before CreateService, because TempName is derived from
                // it and is null until then.
                result.Filename = GetFilePath(outputFolder, filePrefix, ExportFormat.Text, exportTime);
                // Tab is used as the column separator.
                textService = CreateService(filename => new TextExportService(filename, "\t"), result);

                //store result
                results.Text = result;
            }

            if (formats.IsCsvSelected)
            {
                //create filename
                var outputFolder = options.CsvPath;
                var result = new ExportResult() { Success = true };
                result.Filename = GetFilePath(outputFolder, filePrefix, ExportFormat.Csv, exportTime);
                csvService = CreateService(filename => new CsvExportService(filename), result);

                //store result
                results.Csv = result;
            }

            if (formats.IsExcelSelected)
            {
                //create filename
                var outputFolder = options.ExcelPath;
                var result = new ExportResult() { Success = true };
                result.Filename = GetFilePath(outputFolder, filePrefix, ExportFormat.Xlsx, exportTime);
                // The Excel service receives the workbook name, the company and the prefix, the
                // same values the one-call path uses.
                excelService = CreateService(filename => new ExcelExportService(filename, WorkbookName, CompanyName, filePrefix), result);

                //store result
                results.Excel = result;
                // Any Excel output lowers the row threshold for showing progress.
                usesExcel = true;
            }

            if (formats.IsEncryptedExcelSelected)
            {
                //create filename
                var outputFolder = options.EncryptedExcelPath;
                var result = new ExportResult() { Success = true };
                result.Filename = GetFilePath(outputFolder, filePrefix, ExportFormat.XlsxEncrypted, exportTime);
                // The encrypted workbook also receives the password and encryption mode the user
                // chose.
                encExcelService = CreateService(filename => new ExcelExportService(filename, WorkbookName, CompanyName, filePrefix, options.ExcelPassword, options.ExcelEncryptionMode), result);

                //store result
                results.EncryptedExcel = result;
                usesExcel = true;
            }

            //write
            var maxRowsBeforeEstimatedSave = usesExcel ? 2500 : 5000; //2500 excel
            var useProgress = rowCount > maxRowsBeforeEstimatedSave;
            if (useProgress)
            {
                // The work runs inside the dialog bus's progress wait. The lambda does not read
                // the token it is given.
                DialogEventBus.WaitForTaskWithProgress(null, (progress, token) =>
                {
                    if (progress != null)
                    {
                        // The starting report passes zero and rowCount with the localized
                        // exporting text.
                        progress.Report(new ProgressData(0, null, DsResources.Progress_Exporting, rowCount, false));
                    }

                    WriteRows(progress);

                    if (progress != null)
                    {
                        progress.Report(ProgressData.ProgressComplete);
                    }

                }, options.Title, DsResources.Progress_Exporting);
            }
            else
            {
                // With no progress object, WriteRows skips every progress report.
                WriteRows(null);
            }

            // Results are complete here because WriteRows has finished in both branches. The local
            // functions are declared below, but they are called above.
            return results;

            // Calls the constructor with result.TempName. Any exception marks the result failed,
            // logs it and returns null. The exception is not stored in result.Error.
            T CreateService<T>(Func<string, T> ctor, ExportResult result) where T : class
            {
                try
                {
                    return ctor(result.TempName);
                }
                catch (Exception ex)
                {
                    result.Success = false;
                    Log.Error($"Error creating {typeof(T).Name}", ex);
                    return null;
                }
            }

            // Writes all rows, then disposes every service. Disposal happens even after a general
            // error, so file handles are released before FinalizeFiles moves or deletes the temp
            // files.
            void WriteRows(IProgress<ProgressData> progress)
            {
                try
                {
                    // Rows are numbered from 1. The Excel services receive this number as the row
                    // position.
                    var row = 1;
                    foreach (Row dataRow in document)
                    {
                        //text file
                        if (results.Text?.Success ?? false)
                        {
                            try
                            {
                                textService?.WriteRow(dataRow);
                            }
                            catch (Exception ex)
                            {
                                // The exception is kept for LogErrors. This format then gets no
                                // further rows.
                                results.Text.Error = ex;
                                results.Text.Success = false;
                            }
                        }

                        //csv file
                        if (results.Csv?.Success ?? false)
                        {
                            try
                            {
                                csvService?.WriteRow(dataRow);
                            }
                            catch (Exception ex)
                            {
                                results.Csv.Error = ex;
                                results.Csv.Success = false;
                            }
                        }

                        //excel
                        if (results.Excel?.Success ?? false)
                        {
                            try
                            {
                                excelService?.WriteRow(dataRow, row);
                            }
                            catch (Exception ex)
                            {
                                results.Excel.Error = ex;
                                results.Excel.Success = false;
                            }
                        }

                        //encrypted excel
                        if (results.EncryptedExcel?.Success ?? false)
                        {
                            try
                            {
                                encExcelService?.WriteRow(dataRow, row);
                            }
                            catch (Exception ex)
                            {
                                results.EncryptedExcel.Error = ex;
                                results.EncryptedExcel.Success = false;
                            }
                        }

                        //process a batch of rows
                        if (row % 100 == 0)
                        {
                            //report progress
                            if (progress != null)
                            {
                                progress.Report(new ProgressData(row, $"{row}/{rowCount}"));
                            }
                        }

                        row++;
                    }
                }
                catch (Exception ex)
                {
                    // An exception from the enumeration itself is recorded as a general error.
                    // FinalizeFiles then discards every output, including formats that succeeded.
                    results.GeneralError = ex;
                }

                //report progress
                progress?.Report(new ProgressData(rowCount, "", DsResources.Export_SavingFiles));

                //saving
                textService?.Dispose();
                csvService?.Dispose();
                excelService?.Dispose();
                encExcelService?.Dispose();
            }
        }

        /// <summary>
        /// One-call text export with tab separators. On failure, Success stays false and the
        /// exception is only logged, so Error remains null.
        /// </summary>
        private static ExportResult ExportTextFile(RowProvider document, string prefix, string path, DateTime exportTime)
        {
            var result = new ExportResult();

            try
            {
                result.Filename = GetFilePath(path, prefix, ExportFormat.Text, exportTime);
                TextExportService.WriteFile(document, result.TempName, "\t");
                result.Success = true;
            }
            catch (Exception ex)
            {
                Log.Error("Error exporting text file.", ex);
            }
            return result;
        }

        /// <summary>
        /// Same pattern as the text export, for CSV output.
        /// </summary>
        private static ExportResult ExportCsvFile(RowProvider document, string prefix, string path, DateTime exportTime)
        {
            var result = new ExportResult();

            try
            {
                result.Filename = GetFilePath(path, prefix, ExportFormat.Csv, exportTime);
                CsvExportService.WriteFile(document, result.TempName);
                result.Success = true;
            }
            catch (Exception ex)
            {
                Log.Error("Error exporting csv file.",ex);
            }
            
            return result;
        }

        /// <summary>
        /// The password decides both the name and the encryption. With null, the file is a plain
        /// xlsx. With a password, it gets the "_enc" suffix and the given encryption mode.
        /// </summary>
        private static ExportResult ExportExcelFile(RowProvider document, string prefix, string path, DateTime exportTime, SecureString password = null, EncryptionMode encryptionMode = EncryptionMode.ReadOnly)
        {
            var result = new ExportResult();

            try
            {
                var format = password == null ? ExportFormat.Xlsx : ExportFormat.XlsxEncrypted;
                result.Filename = GetFilePath(path, prefix, format, exportTime);
                ExcelExportService.WriteFile(document, result.TempName, WorkbookName, CompanyName, prefix, password, encryptionMode);
                result.Success = true;
            }
            catch (Exception ex)
            {
                // The log message adds a password-protected note only for the encrypted workbook.
                var encryptedSuffix = password == null ? string.Empty : " (Password Protected)";
                Log.Error($"Error exporting Excel{encryptedSuffix} file.", ex);
            }
            
            return result;
        }

        /// <summary>
        /// True if either PDF flag is set. Callers then run ExportPdf after the row files are
        /// written.
        /// </summary>
        private static bool HasPdfExportOption(ExportOptionDialogEventArgs options)
        {
            return options.SelectedFormat.HasAnyFlag(ExportFormat.Pdf | ExportFormat.PdfEncrypted);
        }

        /// <summary>
        /// Renders one PDF to the plain PDF's temp path. When an encrypted copy is wanted, it
        /// duplicates that file and encrypts the copy in place. Both names are always computed, but
        /// only the selected ones are added to results, so FinalizeFiles handles only those.
        /// </summary>
        private static void ExportPdf(ExportOptionDialogEventArgs options, ExportResults results, ReportCriteria config, DateTime exportTime)
        {
            var saveUnencPdf = options.SelectedFormat.HasFlag(ExportFormat.Pdf);
            var saveEncPdf = options.SelectedFormat.HasFlag(ExportFormat.PdfEncrypted);

            //pdf not supported by worker pattern
            if (saveUnencPdf || saveEncPdf)
            {
                //create filename
                var pdfFilename = GetFilePath(options.PdfPath, options.Prefix, ExportFormat.Pdf, exportTime);
                // Success stays false until generation reports success.
                var pdfResult = new ExportResult { Filename = pdfFilename };
                if (saveUnencPdf)
                {
                    results.Pdf = pdfResult;
                }

                //create encrypted filename
                var encPdfFilename = GetFilePath(options.EncryptedPdfPath, options.Prefix, ExportFormat.PdfEncrypted, exportTime);
                var encPdfResult = new ExportResult { Filename = encPdfFilename };
                if (saveEncPdf)
                {
                    results.EncryptedPdf = encPdfResult;
                }

                //export
                config.PdfPath = pdfResult.TempName;
                // A false return is treated as a cancellation, not as an error.
                var pdfGenerated = DialogEventBus.GeneratePDF(null, config);
                if (pdfGenerated)
                {
                    pdfResult.Success = true;

                    if (saveEncPdf)
                    {
                        try
                        {
                            // File.Copy without overwrite throws if the destination exists. The
                            // catch below records that as the encrypted result's error.
                            File.Copy(pdfResult.TempName, encPdfResult.TempName);
                            // A false return leaves the encrypted result unsuccessful and with no
                            // Error, so it is logged with a null exception.
                            var encrypted = PdfService.EncryptPdf(encPdfResult.TempName, options.PdfPassword, options.PdfEncryptionMode);
                            if (encrypted)
                            {
                                encPdfResult.Success = true;
                            }
                        }
                        catch (Exception ex)
                        {
                            encPdfResult.Error = ex;
                        }
                    }

                    //delete temp pdf
                    if (!saveUnencPdf)
                    {
                        // When only the encrypted PDF was chosen, the plain temp file is not in
                        // results. FinalizeFiles would never touch it, so it is removed here.
                        DeleteWithLog(pdfResult.TempName);
                    }
                }
                else
                {
                    // The text, CSV and Excel files written earlier still go through finalizing.
                    // Only the closing message changes.
                    results.PDFCancelled = true;
                }
            }
        }

        /// <summary>
        /// Builds "prefix_yyyy-MM-dd_HHmmss[_enc][_(n)].ext" inside path. When path is blank, the
        /// Personal folder is used instead. The counter is raised until no file exists at the
        /// candidate path. For example, if "X_..._enc.pdf" exists, the next try is
        /// "X_..._enc_(1).pdf", then "_(2)".
        /// </summary>
        private static string GetFilePath(string path, string filePrefix, ExportFormat format, DateTime exportTime)
        {
            var extension = string.Empty;
            var secondary = string.Empty;

            // Jpg and Png map to their own extensions. Text and any unlisted format fall back to
            // txt.
            switch (format)
            {
                case ExportFormat.Csv:
                    extension = "csv";
                    break;

                case ExportFormat.Jpg:
                    extension = "jpg";
                    break;

                case ExportFormat.Png:
                    extension = "png";
                    break;

                case ExportFormat.Pdf:
                case ExportFormat.PdfEncrypted:
                    extension = "pdf";
                    break;

                case ExportFormat.Xlsx:
                case ExportFormat.XlsxEncrypted:
                    extension = "xlsx";
                    break;

                case ExportFormat.Text:
                default:
                    extension = "txt";
                    break;
            }

            // Only the two encrypted formats get the "_enc" marker. This keeps an encrypted file's
            // name apart from its plain twin that shares the same timestamp and prefix.
            if (format == ExportFormat.PdfEncrypted ||
                format == ExportFormat.XlsxEncrypted)
            {
                secondary = "_enc";
            }
            
            // Zero means no duplicate marker. From the second try on, the counter appears as
            // "_(n)".
            int ii = 0;
            string fullpath;
            do
            {
                var dup = ii > 0 ? $"_({ii})" : string.Empty;
                var filename = $"{filePrefix}_{exportTime:yyyy-MM-dd_HHmmss}{secondary}{dup}.{extension}";

                //use the documents folder when no path is set
                if (string.IsNullOrWhiteSpace(path))
                {
                    // Reassigns the parameter, so the default folder lookup happens only on the
                    // first pass.
                    path = GetDefaultFolder();
                }

                //full path
                fullpath = Path.Combine(path, filename);
                ii++;
                
            } while (File.Exists(fullpath));

            return fullpath;
        }

        /// <summary>
        /// Returns the current user's Personal special folder. It is used wherever an export path
        /// is left blank.
        /// </summary>
        public static string GetDefaultFolder()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.Personal);
        }

        /// <summary>
        /// The order matters. Finalizing runs first, so a failed move turns Success off before the
        /// audit and error logging read the results. The closing message is skipped entirely while
        /// the settings report an integrity failure.
        /// </summary>
        private static void CompleteExport(ExportResults results, DsAuditEvent auditEvent, User signer, string comments)
        {
            FinalizeFiles(results);
            AddAudit(results, auditEvent, signer, comments);
            LogErrors(results);

            if (!ActiveSettings.Instance.HasIntegrityFailure)
            {
                // Cancellation is checked first, so its message replaces both the success and the
                // failure message.
                if (results.PDFCancelled)
                {
                    DialogEventBus.ShowInfo(null, DsResources.Export_PDF_Cancelled, isModal: true);
                }
                else if (results.AllSuccess())
                {
                    DialogEventBus.ShowInfo(null, DsResources.Export_ExportComplete, isModal: true);
                }
                else
                {
                    DialogEventBus.ShowError(null, DsResources.Export_ExportFailed, isModal: true);
                }
            }
        }

        /// <summary>
        /// Adds one audit entry only if at least one format succeeded. The details hold the final
        /// file names of the successful results, one per line.
        /// </summary>
        private static void AddAudit(ExportResults results, DsAuditEvent auditEvent, User signer, string comments)
        {
            if (results.AnySuccess())
            {
                //collect files
                var files = new List<string>();
                foreach (ExportResult result in results)
                {
                    if (result.Success)
                    {
                        files.Add(result.Filename);
                    }
                }
                var details = string.Join(Environment.NewLine, files);
                
                //add audit
                DsAuditTrail.Add(auditEvent, signer, details, comments: comments);
            }
        }

        /// <summary>
        /// A general error is logged once, with no file name, and per-file logging is skipped.
        /// Otherwise, each unsuccessful result is logged with its file name and its stored
        /// exception, which may be null.
        /// </summary>
        private static void LogErrors(ExportResults results)
        {
            if (results.GeneralError != null)
            {
                AppErrorDataService.LogExportError(results.DocumentName, null);
                Log.Error("Error exporting files.", results.GeneralError);
            }
            else
            {
                //log errors
                foreach (ExportResult result in results)
                {
                    if (!result.Success)
                    {
                        AppErrorDataService.LogExportError(results.DocumentName, result.Filename);
                        Log.Error("Failed to export file: " + result.Filename, result.Error);
                    }
                }
            }
        }

        /// <summary>
        /// Moves each successful temp file to its final name, unless a general error occurred or
        /// the settings report an integrity failure. For example, if Excel succeeded and CSV
        /// failed, the workbook is moved and the CSV temp file is deleted.
        /// </summary>
        private static void FinalizeFiles(ExportResults results)
        {
            var masterSuccess = results.GeneralError == null;
            foreach (ExportResult result in results)
            {
                var moved = false;

                //move files to destination
                if (result.Success && masterSuccess && !ActiveSettings.Instance.HasIntegrityFailure)
                {
                    try
                    {
                        // Uses the name from GetFilePath, which was checked not to exist when it
                        // was built.
                        File.Move(result.TempName, result.Filename);
                        moved = true;
                    }
                    catch (Exception ex)
                    {
                        // A failed move marks the result unsuccessful, so the audit leaves it out
                        // and LogErrors reports it.
                        result.Success = false;
                        result.Error = ex;
                        Log.Error($"Failed to move the export file to the desired location.{Environment.NewLine}" +
                                    $"From: {result.TempName}{Environment.NewLine}" +
                                    $"To: {result.Filename}", ex);
                    }
                }
                
                //delete temp
                if (!result.Success || !moved || !masterSuccess || ActiveSettings.Instance.HasIntegrityFailure)
                {
                    // The variable moved is true only after a completed move, so every temp file
                    // that was not moved ends up here. File.Exists returns false for a null name,
                    // so results without a file name are passed over.
                    DeleteWithLog(result.TempName);
                }
            }
        }

        /// <summary>
        /// Deletes the file if it exists. Any failure is logged and swallowed, so cleanup never
        /// stops the rest of the export.
        /// </summary>
        private static void DeleteWithLog(string filename)
        {
            try
            {
                if (File.Exists(filename))
                {
                    File.Delete(filename);
                }
            }
            catch (Exception ex)
            {
                Log.Error($"Failed to delete file: " + filename, ex);
            }
        }

        #endregion

        #region Classes

        /// <summary>
        /// Tracks one output file: its final name, whether it succeeded, and the exception that
        /// caused a failure, if one was recorded.
        /// </summary>
        private class ExportResult
        {
            /// <summary>
            /// Places the file-name part of Filename in the application temp directory. For
            /// example, "D:\Out\A_x.csv" becomes "A_x.csv" in that directory. Returns null while
            /// Filename is empty.
            /// </summary>
            public string TempName
            {
                get
                {
                    if (!string.IsNullOrEmpty(Filename))
                    {
                        var filename = Path.GetFileName(Filename);
                        return Path.Combine(AppConstants.ApplicationTempDir, filename);
                    }
                    return null;
                }
            }
            public string Filename { get; set; }

            /// <summary>
            /// False by default. The one-call writers set it only after the write finishes.
            /// </summary>
            public bool Success { get; set; }

            public Exception Error { get; set; }
        }

        /// <summary>
        /// Holds one slot per output format. A null slot means the format was not selected.
        /// Enumerating yields only the filled slots.
        /// </summary>
        private class ExportResults : IEnumerable<ExportResult>
        {
            public ExportResults(string exportType)
            {
                DocumentName = exportType;
            }

            public string DocumentName { get; }

            public ExportResult Text { get; set; }

            public ExportResult Csv { get; set; }

            public ExportResult Jpg { get; set; }

            public ExportResult Png { get; set; }

            public ExportResult Excel { get; set; }

            public ExportResult EncryptedExcel { get; set; }

            public ExportResult Pdf { get; set; }

            public ExportResult EncryptedPdf { get; set; }

            /// <summary>
            /// Set when enumerating the document fails. It overrides every per-format success in
            /// AllSuccess, AnySuccess, LogErrors and FinalizeFiles.
            /// </summary>
            public Exception GeneralError { get; set; }

            /// <summary>
            /// Set only when PDF generation returns false.
            /// </summary>
            public bool PDFCancelled { get; set; }

            /// <summary>
            /// An empty slot counts as success. For example, with only CSV and Excel selected, CSV
            /// succeeding and Excel failing gives false.
            /// </summary>
            public bool AllSuccess()
            {
                return GeneralError == null &&
                        (Text?.Success ?? true) &&
                        (Csv?.Success ?? true) &&
                        (Jpg?.Success ?? true) &&
                        (Png?.Success ?? true) &&
                        (Excel?.Success ?? true) &&
                        (EncryptedExcel?.Success ?? true) &&
                        (Pdf?.Success ?? true) &&
                        (EncryptedPdf?.Success ?? true);
            }

            /// <summary>
            /// True when any filled slot succeeded and there is no general error. With a general
            /// error, this is false even if every slot reports success.
            /// </summary>
            public bool AnySuccess()
            {
                if (GeneralError != null ||
                    (!(Text?.Success ?? false) &&
                    !(Csv?.Success ?? false) &&
                    !(Jpg?.Success ?? false) &&
                    !(Png?.Success ?? false) &&
                    !(Excel?.Success ?? false) &&
                    !(EncryptedExcel?.Success ?? false) &&
                    !(Pdf?.Success ?? false) &&
                    !(EncryptedPdf?.Success ?? false)))
                {
                    return false;
                }
                return true;
            }
            
            /// <summary>
            /// Yields the filled slots in a fixed order: text, CSV, images, Excel, then PDF. The
            /// audit details list files in this same order.
            /// </summary>
            public IEnumerator<ExportResult> GetEnumerator()
            {
                if (Text != null) { yield return Text; }
                if (Csv != null) { yield return Csv; }
                if (Jpg != null) { yield return Jpg; }
                if (Png != null) { yield return Png; }
                if (Excel != null) { yield return Excel; }
                if (EncryptedExcel != null) { yield return EncryptedExcel; }
                if (Pdf != null) { yield return Pdf; }
                if (EncryptedPdf != null) { yield return EncryptedPdf; }
            }

            IEnumerator IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }
        }

        #endregion
    }
}
