/*
 * Imports M9, M9e and M5310C export files into stored audit, error, vial and protocol entities.
 * Import filters the files by analyzer type and by the selected data types. ImportResultFile then
 * has CreateImportContainer decrypt each file with the shared BlowFish2 instance, or strip and
 * query a backup database, and a Fill method parses the rows into an M9ImportContainer. A Save
 * method passes that data to a Create method, which keeps the rows the data services report as
 * new, builds entities and saves them. The Fill methods read the time zone and culture fields that
 * ImportResultFile sets for each file. The static Check methods accept or refuse a file by
 * firmware version, heading row or table versions.
 */
using CsvHelper.Configuration;
using SelvaRa.Library.Data.Format;
using SelvaRa.Library.Extensions;
using SelvaRa.Library.Logging;
using SelvaRa.Library.Progress;
using SelvaRa.Library.Security;
using SelvaRa.Localization;
using SelvaRa.Objects.Application.Settings;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Data.Constants.M9;
using SelvaRa.Objects.Data.Interfaces;
using SelvaRa.Objects.Import;
using SelvaRa.Objects.Import.Common;
using SelvaRa.Objects.Import.Extensions;
using SelvaRa.Objects.Import.M9;
using SelvaRa.Objects.Import.M9.Archive;
using SelvaRa.Objects.Import.M9.DB;
using SelvaRa.Objects.Parsing;
using SelvaRa.Services.Database;
using SelvaRa.Services.Import.Utilities;
using SelvaRa.Services.Parsing;
using SelvaRa.Services.Sql;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;
using System.Globalization;
using System.IO;
using System.Linq;
using static MoreLinq.Extensions.BatchExtension;
using System.Text;
using System.Text.RegularExpressions;

namespace SelvaRa.Services.Import
{
    /// <summary>
    /// An import service that can process the M9 backup files.
    /// </summary>
    public class M9ImportService : ImportServiceBase
    {
        /// <summary>
        /// Supported versions keyed by table name. CheckArchiveTableVersions compares each key with
        /// decrypted archive lines directly, while CheckDbVersion first maps each key to a version
        /// column name. A version passes only on an exact match, so 1.0.11 for run_vial is refused.
        /// </summary>
        private static Dictionary<string, List<Version>> SupportedTableVersions = new Dictionary<string, List<Version>>()
        {
            { "audit", new List<Version>() { new Version(1, 0, 2) } },
            { "error", new List<Version>() { new Version(1, 0, 2) } },
            { "run_protocol", new List<Version>() { new Version(1, 0, 6) } }, // CAUTION: before changing supported version, review M9DBResultSummaryImportService:
            { "run_vial", new List<Version>() { new Version(1, 0, 12) } },    // ParseProtocolResults(), GetValueFromRWString(), and ParseResultString().
            { "result", new List<Version>() { new Version(1, 0, 3) } },
            { "user", new List<Version>() { new Version(1, 0, 3) } },
            { "prot_result", new List<Version>() { new Version(1, 0, 1) } }
        };

        /// <summary>
        /// Lowest firmware version CheckFwVersion accepts. Version compares component by component,
        /// so 1.13.0 and 1.14.2 pass while 1.12.9 fails.
        /// </summary>
        private static Version MinSupportedFwVersion = new Version(1, 13, 0);

        /// <summary>
        /// Culture of the file being imported, set by ImportResultFile before parsing. The Fill
        /// methods use it to parse dates, booleans and localized audit action texts, and
        /// FillAuditHistory compares its Name with "zh-Hans".
        /// </summary>
        private CultureInfo _cultureInfo;
        /// <summary>
        /// One instance, built with UTF-7 text encoding, is reused to decrypt every line of every
        /// non-database file this service imports.
        /// </summary>
        private BlowFish2 _blowFish = new BlowFish2(Encoding.UTF7);

        public M9ImportService() : base()
        {

        }

        /// <summary>
        /// Returns false without importing anything when a file has an analyzer type other than M9,
        /// M9e or M5310C. Otherwise it imports the chosen files one after another and returns true
        /// only if every chosen file ended with a successful ImportResult.
        /// </summary>
        public override bool Import(List<ImportFile> importFiles, TimeZoneInfo timeZone, ImportDataType selectedDataTypes)
        {
            // Kept in the base-class field so every Fill and parse step converts timestamps with
            // the same zone.
            _timeZone = timeZone;

            // The M5310C type is accepted here together with M9 and M9e, and every file must be
            // one of these three.
            var validAnalyzerTypeFiles = importFiles.Where(x => x.AnalyzerType == AnalyzerType.M9 || x.AnalyzerType == AnalyzerType.M9e || x.AnalyzerType == AnalyzerType.M5310C).ToList();
            var nonM9Files = importFiles.Except(validAnalyzerTypeFiles);

            // One wrong file rejects the whole batch, and the log lists the offending files.
            if (nonM9Files.Any())
            {
                Log.Error($"Invalid Analyzer Types found: {string.Join(",", nonM9Files)} | Valid types are M9, M9e or M5310C");
                return false;
            }

            var DataTypesToImport = new List<ImportFile>();

            // HasFlag(All) is true only when every bit of All is set, so a partial selection goes
            // through the source-type filter below.
            if (!selectedDataTypes.HasFlag(ImportDataType.All))
            {
                // History files pass only when their matching data type is selected. Archive and
                // database files pass on any selection, because they hold several data types and
                // FillFromArchive and FillFromDB drop the unselected ones.
                DataTypesToImport.AddRange(importFiles.Where(x => x.SourceType == ImportSourceType.M9_Data_History && selectedDataTypes.HasFlag(ImportDataType.Data_History)
                                                       || x.SourceType == ImportSourceType.M9_Error_History && selectedDataTypes.HasFlag(ImportDataType.Error_History)
                                                       || x.SourceType == ImportSourceType.M9_Audit_History && selectedDataTypes.HasFlag(ImportDataType.Audit_Trail)
                                                       || x.SourceType == ImportSourceType.M9_Calibration_History && selectedDataTypes.HasFlag(ImportDataType.Calibration_History)
                                                       || x.SourceType == ImportSourceType.M9_Verification_History && selectedDataTypes.HasFlag(ImportDataType.Verification_History)
                                                       || x.SourceType == ImportSourceType.M9_Validation_History && selectedDataTypes.HasFlag(ImportDataType.Validation_History)
                                                       || x.SourceType == ImportSourceType.M9_Archive
                                                       || x.SourceType == ImportSourceType.M9_DB));
            }
            else
            {
                // With every data type selected, the source-type filter is skipped and every file
                // is imported.
                DataTypesToImport.AddRange(importFiles);
            }
            // Each chosen file goes through ImportResultFile, which stores its own outcome on the
            // file through SetResult. The cancellation token is handed to ForEachImportFile.
            ForEachImportFile(DataTypesToImport, _token, (ImportFile importFile) =>
            {
                ImportResultFile(importFile, selectedDataTypes);
            });

            // With an empty selection, All returns true, so choosing data types that match no file
            // counts as success.
            return DataTypesToImport.All(p => p.ImportResult.Success);
        }

        /// <summary>
        /// Runs one file through loading and saving while tracking progress. Exceptions are not
        /// rethrown: they become an error message stored with the result, and the file's progress
        /// is closed in every case.
        /// </summary>
        private void ImportResultFile(ImportFile importFile, ImportDataType selectedDataTypes)
        {
            var result = false;
            ImportAction action = new ImportAction();
            var errorMessage = default(string);
            // Tells the catch block whether the failure happened while loading or while saving.
            var parsedComplete = false;

            // The file's progress total is one load step plus its save steps. An archive or
            // database can run up to three save steps (protocols, errors, audits), giving 4, while
            // a single history file has one save step, giving 2.
            var batchSize = importFile.SourceType == ImportSourceType.M9_Archive ||
                            importFile.SourceType == ImportSourceType.M9_DB ?
                            4 : // archive and DB get 3 progress steps, so need to give the file 4 total
                            2;

            _progress?.StartFileImport(importFile, batchSize);
            // Must be set before CreateImportContainer, because the Fill methods read _cultureInfo
            // instead of taking it as a parameter.
            _cultureInfo = importFile.CultureInfo;

            try
            {
                Log.Info($"Importing {importFile.AnalyzerType} results file from: {importFile.FilePath} | Culture: {_cultureInfo.Name}");

                _progress?.StartStep(string.Format(DsResources.Progress_LoadingDeviceData, "M9"));
                // The aggregate sub-progress receives byte-level reports while the file is
                // decrypted.
                var importContainer = CreateImportContainer(importFile, selectedDataTypes, _progress.StartAggregateSubProgress());

                // for now, assume anything after this point will finish. If we cancel in the middle of saving then we can't
                // clear the progress.
                _progress?.StepComplete();
                // From here on, an exception is reported as a saving error rather than a loading
                // error.
                parsedComplete = true;

                // Saving happens only when CheckCanContinue returns true. When it returns false,
                // result and action are left as that call set them through ref.
                if (CheckCanContinue(ref action, ref result))
                {
                    // Dispatches on the same source type CreateImportContainer used, so each Save
                    // method reads the part of the container that was filled.
                    switch (importFile.SourceType)
                    {
                        case ImportSourceType.M9_Data_History:
                            action = SaveHistoryData(importContainer, importFile.AnalyzerType);
                            break;
                        case ImportSourceType.M9_Error_History:
                            action = SaveDeviceErrorData(importContainer, importFile.AnalyzerType);
                            break;
                        case ImportSourceType.M9_Audit_History:
                            action = SaveAuditData(importContainer, importFile.AnalyzerType);
                            break;
                        case ImportSourceType.M9_Calibration_History:
                        case ImportSourceType.M9_Validation_History:
                        case ImportSourceType.M9_Verification_History:
                            // Calibration, validation and verification exports share one format
                            // and are all saved from container.ProtocolRecords.
                            action = SaveProtocolHistory(importContainer, importFile.AnalyzerType);
                            break;
                        case ImportSourceType.M9_Archive:
                            // Archive and database saves take the serial number from the
                            // ImportFile, while history saves take it from the parsed file header.
                            action = SaveArchiveContainer(importContainer, importFile.AnalyzerSerialNumber, importFile.AnalyzerType);
                            break;
                        case ImportSourceType.M9_DB:
                            action = SaveDBContainer(importContainer, importFile.AnalyzerSerialNumber, importFile.AnalyzerType);
                            break;
                    }
                    // Set after the switch, so a source type with no case still counts as success
                    // with the default action.
                    result = true;
                }
            }
            catch (AnalyzerLicenseException ex)
            {
                // The message tells the user how many more analyzer licenses are needed.
                Log.Error(this, $"Not enough analyzer licenses. ({ex.AdditionalLicensesRequired})", ex);
                errorMessage = string.Format(DsResources.Import_ErrorAnalyzerLicenses, ex.AdditionalLicensesRequired);
            }
            catch (Exception ex)
            {
                Log.Error(this, $"Exception in ImportResultFile()", ex);
                // For example, a decryption failure leaves parsedComplete false and shows the
                // loading error, while a failed database save shows the saving error.
                errorMessage = parsedComplete ? DsResources.Import_ErrorSaving : DsResources.Import_ErrorLoading;
            }

            // errorMessage is still null when the file succeeded.
            SetResult(importFile, result, action, errorMessage);

            // Closes the file's progress whether the file succeeded or failed.
            _progress?.FileImportComplete();
        }

        /// <summary>
        /// Decrypts and parses one file into a new container. It reads _cultureInfo and _timeZone,
        /// so those must already be set for this file. Any exception is logged, recorded as an
        /// import error for the file and rethrown.
        /// </summary>
        internal M9ImportContainer CreateImportContainer(ImportFile importFile, ImportDataType selectedDataTypes, INotifiedProgress<ProgressData> progress = null)
        {
            var importContainer = new M9ImportContainer();

            try
            {
                var rows = new List<string>();

                // Database backups are not read as text here. rows stays empty and FillFromDB
                // opens the file itself.
                if (importFile.SourceType != ImportSourceType.M9_DB)
                {
                    // The whole file is read into memory before decryption.
                    var fileData = File.ReadAllBytes(importFile.FilePath);
                    var progressMessage = "{0} / {1}";
                    // The first report shows 0 of the total byte count, with a maximum of 100.
                    progress.Report(new ProgressData(0, null, string.Format(progressMessage, 0, fileData.Length),
                        100, null));

                    // Progress is reported roughly every 1% of the bytes. A 50,000-byte file gives
                    // a step of 500, so reports come once pos reaches 500, 1000 and so on. A file
                    // under 100 bytes gives a step of 0, which reports after every line.
                    var progressBatchSize = fileData.Length / 100;
                    var nextProgressPosition = progressBatchSize;

                    var pos = 0;
                    while (pos < fileData.Length)
                    {
                        // GetM9DecryptedLine advances pos past the bytes it consumed, which is
                        // what ends the loop.
                        rows.Add(ImportUtilities.GetM9DecryptedLine(_blowFish, fileData, ref pos, importFile.Encoding));

                        // One long line can pass several thresholds, but only one report is sent
                        // and the threshold moves up by a single step, so later lines catch up.
                        if (pos >= nextProgressPosition)
                        {
                            progress.Report(new ProgressData(100 * ((double)pos / fileData.Length),
                                string.Format(progressMessage, pos, fileData.Length)));
                            nextProgressPosition += progressBatchSize;
                        }
                    }

                    // The final report marks decryption as complete even when the last threshold
                    // was not reached.
                    progress.Report(new ProgressData(100, ""));
                }

                // Each case fills a different part of the container, and the culture-dependent
                // parsing happens inside these methods.
                switch (importFile.SourceType)
                {
                    case ImportSourceType.M9_Data_History:
                        FillDataHistory(importContainer, rows);
                        break;
                    case ImportSourceType.M9_Error_History:
                        FillErrorHistory(importContainer, rows);
                        break;
                    case ImportSourceType.M9_Audit_History:
                        FillAuditHistory(importContainer, rows);
                        break;
                    case ImportSourceType.M9_Calibration_History:
                        FillProtocolHistory(importContainer, rows, ProtocolType.Calibration);
                        break;
                    case ImportSourceType.M9_Validation_History:
                        FillProtocolHistory(importContainer, rows, ProtocolType.Validation);
                        break;
                    case ImportSourceType.M9_Verification_History:
                        FillProtocolHistory(importContainer, rows, ProtocolType.Verification);
                        break;
                    case ImportSourceType.M9_Archive:
                        FillFromArchive(importContainer, rows, selectedDataTypes);
                        break;
                    case ImportSourceType.M9_DB:
                        // The database path is taken from the ImportFile instead of from decrypted
                        // rows.
                        FillFromDB(importContainer, importFile, selectedDataTypes);
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.Error("Exception in CreateImportContainer", ex);
                // The failure is recorded for this file before the exception reaches
                // ImportResultFile, which turns it into the file's error message.
                AppErrorDataService.LogImportError(importFile);
                throw;
            }

            return importContainer;
        }

        /// <summary>
        /// Parses a calibration, validation or verification export. Rows 0 to 4 are the header read
        /// by FillHeader, and data starts at row 7, right after the column heading row checked by
        /// CheckFwVersion. Rows that M9Parser.ParseProtocol returns as null are skipped.
        /// </summary>
        private void FillProtocolHistory(M9ImportContainer container, List<string> rows, Objects.Data.Constants.ProtocolType protocolType)
        {
            FillHeader(container.ProtocolRecords, rows);

            var dataRows = rows.Skip(7);
            foreach (var dataRow in dataRows)
            {
                // A decrypted row can hold several CRLF-separated lines that together describe one
                // protocol, so it is split before parsing. The protocol type comes from the file's
                // source type, not from the row.
                var protocol = M9Parser.ParseProtocol(dataRow.Split(new[] { "\r\n" }, StringSplitOptions.None).ToList(), protocolType, _timeZone, _cultureInfo);
                if (protocol != null)
                {
                    container.ProtocolRecords.Records.Add(protocol);
                }
            }
        }

        /// <summary>
        /// Parses a sample history export into DataHistory records, converts their date strings
        /// with the file's culture and time zone, then groups the records into vials.
        /// </summary>
        private void FillDataHistory(M9ImportContainer container, List<string> rows)
        {
            FillHeader(container.DataHistory, rows);

            var dataRows = rows.Skip(7);

            // Rows are tab-separated, and GetRecords maps them onto M9DataHistoryRecord.
            container.DataHistory.Records.AddRange(ImportUtilities.GetRecords<M9DataHistoryRecord>(dataRows, _timeZone, true, "\t", false));

            //3.3 accounting for old NaCl cal that has no completion date
            foreach (var record in container.DataHistory.Records)
            {
                // RebuildTimestampWithOffset receives a nullable date, so an empty completion date
                // stays empty instead of failing the import.
                record.StartedDate = UtcParser.RebuildTimestampWithOffset(record.StartedDateStr.ToNullableUtcDateOffset(_cultureInfo), _timeZone);
                record.CompletedDate = UtcParser.RebuildTimestampWithOffset(record.CompletedDateStr.ToNullableUtcDateOffset(_cultureInfo), _timeZone);
                record.DateCreated = UtcParser.RebuildTimestampWithOffset(record.DateCreatedStr.ToNullableUtcDateOffset(_cultureInfo), _timeZone);
            }

            // Must run after the dates are rebuilt, because the vials copy StartedDate and
            // CompletedDate from the records.
            FillDataHistoryVials(container);
        }

        /// <summary>
        /// Parses an error history export. The entry and acknowledgement dates are rebuilt in the
        /// import time zone, and the acknowledged text is read as a culture-aware boolean with
        /// false as the default passed to ToBool.
        /// </summary>
        private void FillErrorHistory(M9ImportContainer container, List<string> rows)
        {
            FillHeader(container.ErrorHistory, rows);

            var dataRows = rows.Skip(7);

            container.ErrorHistory.Records.AddRange(ImportUtilities.GetRecords<M9ErrorHistoryRecord>(dataRows, _timeZone, true, "\t", true));

            foreach (var record in container.ErrorHistory.Records)
            {
                record.EntryDate = UtcParser.RebuildTimestampWithOffset(record.EntryDateStr.ToNullableUtcDateOffset(_cultureInfo), _timeZone);
                record.DateAcknowledged = UtcParser.RebuildTimestampWithOffset(record.DateAcknowledgedStr.ToNullableUtcDateOffset(_cultureInfo), _timeZone);
                record.Acknowledged = record.AcknowledgedStr.ToBool(_cultureInfo, false);
            }
        }

        /// <summary>
        /// Parses an audit export, resolves each row's localized action text to an M9AuditAction
        /// id, then sets the row's timestamp from its creation date.
        /// </summary>
        private void FillAuditHistory(M9ImportContainer container, List<string> rows)
        {
            FillHeader(container.DeviceAuditHistory, rows);

            var dataRows = rows.Skip(7);
            // Columns are tab-separated, as in the other history exports.
            container.DeviceAuditHistory.Records.AddRange(ImportUtilities.GetRecords<M9DeviceAuditRecord>(dataRows, _timeZone, true, "\t", true));

            // Read once, so the per-record fallback compares against the file's culture name.
            var cultureName = _cultureInfo.Name;

            // The enum values are listed once and then searched for every record.
            var m9AuditActions = Enum.GetValues(typeof(M9AuditAction)).Cast<M9AuditAction>();

            foreach (var record in container.DeviceAuditHistory.Records)
            {
                try
                {
                    // First throws when no description matches, so unmatched text is handled by
                    // the fallback mapping in the catch below.
                    record.ActionId = (int)m9AuditActions.First(x => x.Description(_cultureInfo).Trim() == record.Action.Trim());
                }
                catch (Exception ex)
                {
                    // New actions added locally in firmware
                    Log.Error("Exception in M9 FillAuditHistory", ex);

                    // The fallback only applies to the "zh-Hans" culture. Action texts not listed
                    // below keep whatever ActionId they already had.
                    if (cultureName == "zh-Hans") 
                    {
                        // Audit actions from zh.Hans (if not M9AuditAction enum) duplicated here if not present inside the m9AuditActions
                        switch (record.Action.Trim())
                        {
                            case "开始单点验证": record.ActionId = (int)M9AuditAction.START_SINGLE_POINT_VER_ACTION; break;
                            case "单点验证完成": record.ActionId = (int)M9AuditAction.SINGLE_POINT_VER_COMPLETE_ACTION; break;
                            case "撤消单点验证": record.ActionId = (int)M9AuditAction.CANCEL_SINGLE_POINT_VER_ACTION; break;
                            case "开始Turbo单点验证": record.ActionId = (int)M9AuditAction.START_TURBO_SINGLE_POINT_VER_ACTION; break;
                            case "Turbo单点验证完成": record.ActionId = (int)M9AuditAction.TURBO_SINGLE_POINT_VER_COMPLETE_ACTION; break;
                            case "撤消Turbo单点验证": record.ActionId = (int)M9AuditAction.CANCEL_TURBO_SINGLE_POINT_VER_ACTION; break;
                            case "开始样品电导率验证": record.ActionId = (int)M9AuditAction.START_SAMPLE_COND_VER_ACTION; break;
                            case "样品电导率验证完成": record.ActionId = (int)M9AuditAction.SAMPLE_COND_VER_COMPLETE_ACTION; break;
                            case "撤消样品电导率验证": record.ActionId = (int)M9AuditAction.CANCEL_SAMPLE_COND_VER_ACTION; break;
                            case "开始多点验证": record.ActionId = (int)M9AuditAction.START_MULTI_POINT_VER_ACTION; break;
                            case "多点验证完成": record.ActionId = (int)M9AuditAction.MULTI_POINT_VER_COMPLETE_ACTION; break;
                            case "撤消多点验证": record.ActionId = (int)M9AuditAction.CANCEL_MULTI_POINT_VER_ACTION; break;
                            case "开始自动加试剂验证": record.ActionId = (int)M9AuditAction.START_AUTOREAGENT_VERIFICATION_ACTION; break;
                            case "自动加试剂验证完成": record.ActionId = (int)M9AuditAction.AUTOREAGENT_VERIFICATION_COMPLETE_ACTION; break;
                            case "撤消自动加试剂验证": record.ActionId = (int)M9AuditAction.CANCEL_AUTOREAGENT_VERIFICATION_ACTION; break;
                        }
                    }
                }

                // Runs for every record, whether or not its action text was matched.
                record.TimeStamp = UtcParser.RebuildTimestampWithOffset(record.DateCreatedStr.ToNullableUtcDateOffset(_cultureInfo), _timeZone);
            }
        }

        /// <summary>
        /// Reads the five header rows shared by the exported history files. Rows 1 to 4 are
        /// key=value pairs, and only the text between the first and second '=' is kept, trimmed, so
        /// a row "key = value" gives "value". A row without '=' throws IndexOutOfRangeException.
        /// </summary>
        private void FillHeader<T>(M9DataContainer<T> data, List<string> rows)
        {
            // Row 0 is stored whole, without key=value splitting.
            data.AnalyzerDescription = rows[0];
            data.FirmwareVersion = rows[1].Split(new[] { '=' })[1].Trim();
            data.SerialNumber = rows[2].Split(new[] { '=' })[1].Trim();
            data.Location = rows[3].Split(new[] { '=' })[1].Trim();
            // The header timestamp is parsed with the file's culture and must be present, because
            // Value is read from the rebuilt result.
            data.TimeStamp = UtcParser.RebuildTimestampWithOffset(DateTime.Parse(rows[4].Split(new[] { '=' })[1].Trim(), _cultureInfo), _timeZone).Value;
        }

        /// <summary>
        /// Groups history records into vials. A record with RepNum 1 starts a vial, and later
        /// records join it until the next RepNum 1, so reps 1,2,3,1,2 give two vials of three and
        /// two records. Records before the first RepNum 1 belong to no vial and are dropped.
        /// </summary>
        private void FillDataHistoryVials(M9ImportContainer container)
        {
            var records = container.DataHistory.Records;

            // The vial history reuses the data history header, so the save step finds the serial
            // number there.
            container.VialHistory.AnalyzerDescription = container.DataHistory.AnalyzerDescription;
            container.VialHistory.FirmwareVersion = container.DataHistory.FirmwareVersion;
            container.VialHistory.SerialNumber = container.DataHistory.SerialNumber;
            container.VialHistory.Location = container.DataHistory.Location;
            container.VialHistory.TimeStamp = container.DataHistory.TimeStamp;

            // Stays null until the first RepNum 1 record is seen.
            M9DataHistoryVial currentVial = null;

            foreach (var record in records)
            {
                //Vials begin with Rep 1
                if (record.RepNum == 1)
                {
                    // Vial-level values come from the first repetition only.
                    currentVial = new M9DataHistoryVial()
                    {
                        StartedDate = record.StartedDate,
                        SampleName = record.SampleName,
                        AcidFlowRate = record.AcidFlowRate,
                        OxidizerFlowRate = record.OxidizerFlowRate,
                        FlushTime = record.FlushTime,
                        ICR = record.ICR,
                        CondCompensation = record.CondCompensation,
                        LinearCoefficient = record.LinearCoefficient,
                        RefTemp = record.RefTemp,
                        MaxPercDiff = record.MaxPercDiff
                    };
                    container.VialHistory.Records.Add(currentVial);
                }
                // Records seen before any vial has started are skipped.
                if (currentVial != null)
                {
                    // Overwritten by each repetition, so the vial ends with the completion date of
                    // its last record.
                    currentVial.CompletedDate = record.CompletedDate;
                    currentVial.SampleRecords.Add(record);
                }
            }
        }

        /// <summary>
        /// Parses a decrypted archive into per-table rows and builds linked protocol, vial, sample,
        /// error and audit records, dropping data types that were not selected. Nothing is filled
        /// when the parser finds no tables.
        /// </summary>
        private void FillFromArchive(M9ImportContainer container, List<string> rows, ImportDataType selectedDataTypes)
        {
            var archive = container.ArchiveContainer;
            // The keys read below are the same table names listed in SupportedTableVersions.
            var tableData = M9Parser.ParseArchive(rows);

            // Once any table is found, the audit, error and run_protocol tables are read by key,
            // so a missing one throws KeyNotFoundException when its branch runs. The other four
            // tables may be absent.
            if (tableData.Keys.Count > 0)
            {
                if (selectedDataTypes.HasAnyFlag(ImportDataType.All | ImportDataType.Audit_Trail))
                {
                    // Audit rows are read only for a full selection or when the audit trail is
                    // selected, as HasAnyFlag decides.
                    archive.AuditRecords.AddRange(ImportUtilities.GetRecords<M9ArchiveDeviceAuditRecord>(tableData["audit"], _timeZone));
                }
                if (selectedDataTypes.HasAnyFlag(ImportDataType.All | ImportDataType.Error_History))
                {
                    archive.ErrorRecords.AddRange(ImportUtilities.GetRecords<M9ArchiveErrorHistoryRecord>(tableData["error"], _timeZone));
                }

                // Protocols are read on every selection. The M9 protocol type id is kept in
                // OrigProtocolTypeId and converted to the local protocol type that the filter
                // below uses.
                archive.ProtocolRecords.AddRange(ImportUtilities.GetRecords<M9ArchiveProtocolRecord>(tableData["run_protocol"], _timeZone));
                archive.ProtocolRecords.ForEach(x => x.ProtocolTypeId = ImportUtilities.ConvertFromM9ProtocolId(x.OrigProtocolTypeId)); // Set DP2 ProtocolTypeId (from M9 ProtocolTypeId)

                // Unselect import M9 SH files if user has not selected M9 SH.
                if (!selectedDataTypes.HasAnyFlag(ImportDataType.All))
                {
                    // Removes protocols whose matching data type is unselected: user protocols
                    // follow Data_History, and calibration, verification and validation protocols
                    // follow their own history flags. Protocols of any other type are kept.
                    archive.ProtocolRecords.RemoveAll(x =>
                            x.ProtocolTypeId == ProtocolType.User && !selectedDataTypes.HasFlag(ImportDataType.Data_History) ||
                            x.ProtocolTypeId == ProtocolType.Calibration && !selectedDataTypes.HasFlag(ImportDataType.Calibration_History) ||
                            x.ProtocolTypeId == ProtocolType.Verification && !selectedDataTypes.HasFlag(ImportDataType.Verification_History) ||
                            x.ProtocolTypeId == ProtocolType.Validation && !selectedDataTypes.HasFlag(ImportDataType.Validation_History));
                }

                // Optional tables become empty lists, so the linking loops below still run.
                var summaryData = tableData.ContainsKey("prot_result") ? ImportUtilities.GetRecords<M9ArchiveProtocolSummaryRecord>(tableData["prot_result"], _timeZone) : new List<M9ArchiveProtocolSummaryRecord>();
                var vialData = tableData.ContainsKey("run_vial") ? ImportUtilities.GetRecords<M9ArchiveVialRecord>(tableData["run_vial"], _timeZone) : new List<M9ArchiveVialRecord>();
                var sampleData = tableData.ContainsKey("result") ? ImportUtilities.GetRecords<M9ArchiveSampleRecord>(tableData["result"], _timeZone, false) : new List<M9ArchiveSampleRecord>();
                var userData = tableData.ContainsKey("user") ? ImportUtilities.GetRecords<M9ArchiveUserRecord>(tableData["user"], _timeZone) : new List<M9ArchiveUserRecord>();

                // Users are linked by id. An id with no user row leaves the reference null, and
                // the full name is then empty in the saved entity.
                foreach (var record in archive.AuditRecords)
                {
                    record.User = userData.FirstOrDefault(x => x.UserId == record.UserKeyId);
                }

                foreach (var record in archive.ErrorRecords)
                {
                    record.AcknowledgedByUser = userData.FirstOrDefault(x => x.UserId == record.AcknowledgedById);
                }

                // Samples are attached to vials before vials are attached to protocols, so each
                // protocol receives vials that already carry their samples.
                foreach (var record in vialData)
                {
                    record.SampleRecords.AddRange(sampleData.Where(x => x.VialId == record.VialId));
                }

                // Each protocol collects its vials and summary rows by ProtocolId and resolves its
                // three user ids.
                foreach (var record in archive.ProtocolRecords)
                {
                    record.VialRecords.AddRange(vialData.Where(x => x.ProtocolId == record.ProtocolId));
                    record.SummaryData.AddRange(summaryData.Where(x => x.ProtocolId == record.ProtocolId));
                    record.CreatedByUser = userData.FirstOrDefault(x => x.UserId == record.CreatedById);
                    record.StartedByUser = userData.FirstOrDefault(x => x.UserId == record.StartedById);
                    record.StoppedByUser = userData.FirstOrDefault(x => x.UserId == record.StoppedById);
                }
            }
        }

        /// <summary>
        /// Builds the same linked records as FillFromArchive, but from the SQLite backup. The file
        /// is first copied without its 16-byte header, and that copy is deleted when the method
        /// ends, whether it succeeded or failed.
        /// </summary>
        private void FillFromDB(M9ImportContainer container, ImportFile importFile, ImportDataType selectedDataTypes)
        {
            // Stays empty if stripping fails, so the cleanup below has nothing to delete.
            var dbFilePath = "";
            try
            {
                var sqlService = new SQLiteService(_timeZone);
                // The returned path is a separate file with the first 16 bytes removed, and all
                // queries below run against it.
                dbFilePath = sqlService.StripHeaderBytes(importFile.FilePath, 16);

                M9DBContainer dbContainer = container.DBContainer;

                // FailIfMissing makes the connection fail if the stripped file is gone, instead of
                // creating a new empty database.
                var builder = new SQLiteConnectionStringBuilder
                {
                    DataSource = dbFilePath,
                    Version = 3,
                    DefaultTimeout = 60,
                    FailIfMissing = true
                };
                var connectionString = builder.ConnectionString;

                // Audit and error rows are fetched only for a full selection or when their type is
                // selected. Protocols are fetched on every selection and filtered afterwards.
                if (selectedDataTypes.HasAnyFlag(ImportDataType.All | ImportDataType.Audit_Trail))
                {
                    dbContainer.AuditRecords.AddRange(sqlService.FetchDeviceAudits(connectionString));
                }
                if (selectedDataTypes.HasAnyFlag(ImportDataType.All | ImportDataType.Error_History))
                {
                    dbContainer.ErrorRecords.AddRange(sqlService.FetchDeviceErrors(connectionString));
                }

                // Every protocol row is fetched, and type conversion and the selection filter
                // follow.
                dbContainer.ProtocolRecords.AddRange(sqlService.FetchDBProtocolRecords(connectionString));
                dbContainer.ProtocolRecords.ForEach(x => x.ProtocolTypeId = ImportUtilities.ConvertFromM9ProtocolId(x.OrigProtocolTypeId)); // Set DP2 ProtocolTypeId (from M9 ProtocolTypeId)

                // Unselect import M9 SH files if user has not selected M9 SH.
                if (!selectedDataTypes.HasAnyFlag(ImportDataType.All))
                {
                    dbContainer.ProtocolRecords.RemoveAll(x => 
                            x.ProtocolTypeId == ProtocolType.User && !selectedDataTypes.HasFlag(ImportDataType.Data_History) ||
                            x.ProtocolTypeId == ProtocolType.Calibration && !selectedDataTypes.HasFlag(ImportDataType.Calibration_History) ||
                            x.ProtocolTypeId == ProtocolType.Verification && !selectedDataTypes.HasFlag(ImportDataType.Verification_History) ||
                            x.ProtocolTypeId == ProtocolType.Validation && !selectedDataTypes.HasFlag(ImportDataType.Validation_History));
                }

                // These four tables are fetched for every selection and are used only for linking.
                var summaryData = sqlService.FetchDBProtocolSummaryRecords(connectionString);
                var vialData = sqlService.FetchRunVialRecords(connectionString);
                var sampleData = sqlService.FetchSampleRecords(connectionString);
                var userData = sqlService.FetchUserRecords(connectionString);

                foreach (var record in dbContainer.AuditRecords)
                {
                    record.User = userData.FirstOrDefault(x => x.UserId == record.UserKeyId);
                }

                foreach (var record in dbContainer.ErrorRecords)
                {
                    record.AcknowledgedByUser = userData.FirstOrDefault(x => x.UserId == record.AcknowledgedById);
                }

                foreach (var record in vialData)
                {
                    record.SampleRecords.AddRange(sampleData.Where(x => x.VialId == record.VialId));
                }

                foreach (var record in dbContainer.ProtocolRecords)
                {
                    record.VialRecords.AddRange(vialData.Where(x => x.ProtocolId == record.ProtocolId));
                    record.SummaryData.AddRange(summaryData.Where(x => x.ProtocolId == record.ProtocolId));
                    record.CreatedByUser = userData.FirstOrDefault(x => x.UserId == record.CreatedById);
                    record.StartedByUser = userData.FirstOrDefault(x => x.UserId == record.StartedById);
                    record.StoppedByUser = userData.FirstOrDefault(x => x.UserId == record.StoppedById);
                }
            }
            catch (Exception ex)
            {
                Log.Error("Exception in FillFromDB", ex);
                throw;
            }
            finally
            {
                // Runs after success and failure alike. A failed delete is caught and logged, so
                // it does not replace an exception already in flight.
                if (!string.IsNullOrWhiteSpace(dbFilePath) && File.Exists(dbFilePath))
                {
                    try
                    {
                        File.Delete(dbFilePath);
                    }
                    catch (Exception ex)
                    {
                        Log.Error("Unable to delete file " + dbFilePath, ex);
                    }
                    
                }
            }
        }

        /// <summary>
        /// Turns exported audit rows into DeviceAudit entities, skipping rows already stored for
        /// this analyzer. Any failure is logged and rethrown.
        /// </summary>
        private List<DeviceAudit> CreateAuditResults(string analyzerSerialNumber, AnalyzerType analyzerType, M9DataContainer<M9DeviceAuditRecord> data)
        {
            var deviceAudits = new List<DeviceAudit>();
            try
            {
                var analyzer = CreateOrFetchAnalyzer(analyzerSerialNumber, analyzerType, false);
                var foundRecords = new List<M9DeviceAuditRecord>();

                // Rows are checked against stored audits 1000 at a time, and only the rows
                // FindNewRecords returns are turned into entities.
                foreach (var batch in data.Records.AsEnumerable().Batch(1000))
                {
                    foundRecords.AddRange(AuditDataService.FindNewRecords<M9DeviceAuditRecord>(batch, analyzer?.AnalyzerId));
                }

                foreach (var record in foundRecords)
                {
                    // For an analyzer whose id is 0, the analyzer object itself is attached to the
                    // entity; otherwise only the id is set. TimeStamp.Value throws for a row
                    // without a timestamp, and the catch logs that before rethrowing.
                    var deviceAudit = new DeviceAudit()
                    {
                        AnalyzerId = analyzer.AnalyzerId,
                        Analyzer = analyzer.AnalyzerId == 0 ? analyzer : null,
                        ActionId = record.ActionId,
                        FullName = record.UserName,
                        OldValue = record.OldValue,
                        NewValue = record.NewValue,
                        TimeStamp = record.TimeStamp.Value
                    };
                    deviceAudits.Add(deviceAudit);
                }
            }
            catch (Exception ex)
            {
                Log.Error(this, $"Exception in CreateAuditResults()", ex);
                deviceAudits.Clear();
                throw;
            }

            return deviceAudits;
        }

        /// <summary>
        /// Same steps as the history overload, for archive audit rows. The full name comes from the
        /// linked user record, so an unmatched user id gives a null name.
        /// </summary>
        private List<DeviceAudit> CreateAuditResults(string analyzerSerialNumber, AnalyzerType analyzerType, List<M9ArchiveDeviceAuditRecord> auditRecords)
        {
            var deviceAudits = new List<DeviceAudit>();
            try
            {
                var analyzer = CreateOrFetchAnalyzer(analyzerSerialNumber, analyzerType, false);
                var foundRecords = new List<M9ArchiveDeviceAuditRecord>();

                foreach (var batch in auditRecords.AsEnumerable().Batch(1000))
                {
                    foundRecords.AddRange(AuditDataService.FindNewRecords<M9ArchiveDeviceAuditRecord>(batch, analyzer?.AnalyzerId));
                }

                foreach (var record in foundRecords)
                {
                    var deviceAudit = new DeviceAudit()
                    {
                        AnalyzerId = analyzer.AnalyzerId,
                        Analyzer = analyzer.AnalyzerId == 0 ? analyzer : null,
                        ActionId = record.ActionId,
                        FullName = record.User?.FullName,
                        OldValue = record.OldValue,
                        NewValue = record.NewValue,
                        TimeStamp = record.TimeStamp.Value,
                    };
                    deviceAudits.Add(deviceAudit);
                }
            }
            catch (Exception ex)
            {
                Log.Error(this, $"Exception in CreateAuditResults()", ex);
                deviceAudits.Clear();
                throw;
            }
            return deviceAudits;
        }

        /// <summary>
        /// Same steps as the archive overload, for audit rows read from the backup database.
        /// </summary>
        private List<DeviceAudit> CreateAuditResults(string analyzerSerialNumber, AnalyzerType analyzerType, List<M9DeviceAudit> auditRecords)
        {
            var deviceAudits = new List<DeviceAudit>();
            try
            {
                var analyzer = CreateOrFetchAnalyzer(analyzerSerialNumber, analyzerType, false);
                var foundRecords = new List<M9DeviceAudit>();

                foreach (var batch in auditRecords.AsEnumerable().Batch(1000))
                {
                    foundRecords.AddRange(AuditDataService.FindNewRecords<M9DeviceAudit>(batch, analyzer?.AnalyzerId));
                }

                foreach (var record in foundRecords)
                {
                    var deviceAudit = new DeviceAudit()
                    {
                        AnalyzerId = analyzer.AnalyzerId,
                        Analyzer = analyzer.AnalyzerId == 0 ? analyzer : null,
                        ActionId = record.ActionId,
                        FullName = record.User?.FullName,
                        OldValue = record.OldValue,
                        NewValue = record.NewValue,
                        TimeStamp = record.TimeStamp.Value,
                    };
                    deviceAudits.Add(deviceAudit);
                }
            }
            catch (Exception ex)
            {
                Log.Error(this, $"Exception in CreateAuditResults()", ex);
                deviceAudits.Clear();
                throw;
            }
            return deviceAudits;
        }

        /// <summary>
        /// Builds error entities for new rows. It also refreshes acknowledgement data on stored
        /// errors that are now acknowledged in the file. Any failure is logged and rethrown.
        /// </summary>
        private List<DeviceErrorHistory> CreateDeviceErrorHistory(string analyzerSerialNumber, AnalyzerType analyzerType, M9DataContainer<M9ErrorHistoryRecord> data)
        {
            var errors = new List<DeviceErrorHistory>();
            try
            {
                var analyzer = CreateOrFetchAnalyzer(analyzerSerialNumber, analyzerType, false);
                var foundRecords = new List<M9ErrorHistoryRecord>();

                // New errors are found 1000 at a time against the stored errors of this analyzer.
                foreach (var batch in data.Records.AsEnumerable().Batch(1000))
                {
                    foundRecords.AddRange(DeviceErrorDataService.FindNewRecords<M9ErrorHistoryRecord>(batch, analyzer?.AnalyzerId));
                }

                foreach (var record in foundRecords)
                {
                    // Each new row becomes an error entity with its event date, code and
                    // acknowledgement details. The analyzer object is attached only when its id is
                    // 0.
                    var error = new DeviceErrorHistory()
                    {
                        AnalyzerId = analyzer.AnalyzerId,
                        Analyzer = analyzer.AnalyzerId == 0 ? analyzer : null,
                        AcknowledgedDate = record.DateAcknowledged,
                        AcknowledgedBy = record.AcknowledgedBy,
                        EventDate = record.EntryDate,
                        ErrorCode = record.ErrorNumber,
                    };
                    errors.Add(error);
                }

                // Rows not reported as new are already stored, and only those the file marks as
                // acknowledged are checked for acknowledgement changes.
                var updatedRecords = data.Records.Except(foundRecords).Where(p => p.IsAcknowledged);
                foreach (var batch in updatedRecords.Batch(1000))
                {
                    // FindUpdatedRecords is given the batch, and each entity it returns is changed
                    // in place and added to the same list as the new ones.
                    foreach (var updatedError in DeviceErrorDataService.FindUpdatedRecords<M9ErrorHistoryRecord>(batch, analyzer.AnalyzerId))
                    {
                        // A stored error is matched to its file row by the rounded timestamp and
                        // the error code. First() throws if no row in the batch matches, and the
                        // whole list is then cleared and the exception rethrown.
                        var updatedRecord = batch.Where(x => updatedError.EventDate == x.TimeStamp?.RoundTimestamp() && updatedError.ErrorCode == ((IErrorImportRecord)x).ErrorCode).First();
                        // The entity receives the file's acknowledgement date and name before it
                        // joins the list to save.
                        updatedError.AcknowledgedDate = updatedRecord.DateAcknowledged;
                        updatedError.AcknowledgedBy = updatedRecord.AcknowledgedBy;
                        errors.Add(updatedError);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(this, $"Exception in CreateDeviceErrorHistory()", ex);
                errors.Clear();
                throw;
            }

            return errors;
        }

        /// <summary>
        /// Archive version of error building. The acknowledging user's name comes from the linked
        /// user record instead of a text column.
        /// </summary>
        private List<DeviceErrorHistory> CreateDeviceErrorHistory(string analyzerSerialNumber, AnalyzerType analyzerType, List<M9ArchiveErrorHistoryRecord> errorRecords)
        {
            var deviceErrors = new List<DeviceErrorHistory>();
            try
            {
                var analyzer = CreateOrFetchAnalyzer(analyzerSerialNumber, analyzerType, false);
                var foundRecords = new List<M9ArchiveErrorHistoryRecord>();

                foreach (var batch in errorRecords.AsEnumerable().Batch(1000))
                {
                    foundRecords.AddRange(DeviceErrorDataService.FindNewRecords<M9ArchiveErrorHistoryRecord>(batch, analyzer?.AnalyzerId));
                }

                foreach (var record in foundRecords)
                {
                    var deviceError = new DeviceErrorHistory()
                    {
                        AnalyzerId = analyzer.AnalyzerId,
                        Analyzer = analyzer.AnalyzerId == 0 ? analyzer : null,
                        AcknowledgedDate = record.DateAcknowledged,
                        AcknowledgedBy = record.AcknowledgedByUser?.FullName,
                        EventDate = record.TimeStamp ?? null,
                        ErrorCode = record.Number,
                    };
                    deviceErrors.Add(deviceError);
                }

                // Already stored rows that the file marks as acknowledged are checked for updates
                // 1000 at a time.
                var updatedRecords = errorRecords.Except(foundRecords).Where(p => p.IsAcknowledged);
                foreach (var batch in updatedRecords.Batch(1000))
                {
                    foreach (var updatedError in DeviceErrorDataService.FindUpdatedRecords<M9ArchiveErrorHistoryRecord>(batch, analyzer.AnalyzerId))
                    {
                        // Matched to the stored error by rounded timestamp and error code, as in
                        // the history overload.
                        var updatedRecord = batch.Where(x => updatedError.EventDate == x.TimeStamp?.RoundTimestamp() && updatedError.ErrorCode == ((IErrorImportRecord)x).ErrorCode).First();
                        updatedError.AcknowledgedDate = updatedRecord.DateAcknowledged;
                        updatedError.AcknowledgedBy = updatedRecord.AcknowledgedByUser?.FullName;
                        deviceErrors.Add(updatedError);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(this, $"Exception in CreateDeviceErrorHistory()", ex);
                deviceErrors.Clear();
                throw;
            }
            return deviceErrors;
        }

        /// <summary>
        /// Same steps as the archive overload, for error rows read from the backup database.
        /// </summary>
        private List<DeviceErrorHistory> CreateDeviceErrorHistory(string analyzerSerialNumber, AnalyzerType analyzerType, List<M9DeviceError> errorRecords)
        {
            var deviceErrors = new List<DeviceErrorHistory>();
            try
            {
                var analyzer = CreateOrFetchAnalyzer(analyzerSerialNumber, analyzerType, false);
                var foundRecords = new List<M9DeviceError>();

                foreach (var batch in errorRecords.AsEnumerable().Batch(1000))
                {
                    foundRecords.AddRange(DeviceErrorDataService.FindNewRecords<M9DeviceError>(batch, analyzer?.AnalyzerId));
                }

                foreach (var record in foundRecords)
                {
                    var deviceError = new DeviceErrorHistory()
                    {
                        AnalyzerId = analyzer.AnalyzerId,
                        Analyzer = analyzer.AnalyzerId == 0 ? analyzer : null,
                        AcknowledgedDate = record.DateAcknowledged,
                        AcknowledgedBy = record.AcknowledgedByUser?.FullName,
                        EventDate = record.TimeStamp ?? null,
                        ErrorCode = record.Number,
                    };
                    deviceErrors.Add(deviceError);
                }

                var updatedRecords = errorRecords.Except(foundRecords).Where(p => p.IsAcknowledged);
                foreach (var batch in updatedRecords.Batch(1000))
                {
                    foreach (var updatedError in DeviceErrorDataService.FindUpdatedRecords<M9DeviceError>(batch, analyzer.AnalyzerId))
                    {
                        var updatedRecord = batch.Where(x => updatedError.EventDate == x.TimeStamp?.RoundTimestamp() && updatedError.ErrorCode == ((IErrorImportRecord)x).ErrorCode).First();
                        updatedError.AcknowledgedDate = updatedRecord.DateAcknowledged;
                        updatedError.AcknowledgedBy = updatedRecord.AcknowledgedByUser?.FullName;
                        deviceErrors.Add(updatedError);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(this, $"Exception in CreateDeviceErrorHistory()", ex);
                deviceErrors.Clear();
                throw;
            }
            return deviceErrors;
        }

        /// <summary>
        /// Builds protocol results from exported protocol history. The file has no per-vial or
        /// per-sample times, so those timestamps are estimated from the protocol start and marked
        /// with HasEstimatedTimestamps. Like the other creators, this one rethrows after logging.
        /// </summary>
        private List<ProtocolResult> CreateProtocolResults(string analyzerSerialNumber, AnalyzerType analyzerType, M9DataContainer<M9ProtocolRecord> data)
        {
            var protocolResults = new List<ProtocolResult>();
            try
            {
                var analyzer = CreateOrFetchAnalyzer(analyzerSerialNumber, analyzerType, false);
                var foundRecords = new List<M9ProtocolRecord>();

                foreach (var batch in data.Records.AsEnumerable().Batch(1000))
                {
                    // New protocols are found 1000 at a time, and protocols that
                    // FindNewProtocolRecords does not return are not built again from a history
                    // export.
                    foundRecords.AddRange(ProtocolDataService.FindNewProtocolRecords<M9ProtocolRecord>(batch, analyzer?.AnalyzerId));
                }

                foreach (var record in foundRecords)
                {
                    // Every protocol from this export is flagged as having estimated timestamps
                    // and carries the M9_Result_Data precedence.
                    var protocolResult = new ProtocolResult()
                    {
                        ProtocolTypeId = (int)record.ProtocolTypeId,
                        Name = record.Name,
                        AnalyzerId = analyzer.AnalyzerId,
                        Analyzer = analyzer.AnalyzerId == 0 ? analyzer : null,
                        StartedDate = record.StartedDate.Value,
                        CompletedDate = record.CompletedDate,
                        ImportKey = record.ImportKey,
                        HasEstimatedTimestamps = true,
                        ProtocolResultExt = new ProtocolResultExt(),
                        PrecedenceId = (short)ProtocolPrecedenceType.M9_Result_Data,
                    };

                    // Running clock for the estimates. It starts at the protocol start and moves
                    // forward through each vial and sample in list order.
                    var vialStartTimestamp = record.StartedDate;
                    // A sample is assumed to take 4 seconds when the protocol name contains
                    // "turbo" in any letter case, and 2 minutes otherwise.
                    var sampleDuration = record.Name.ToLower().Contains("turbo") ? new TimeSpan(0, 0, 4) : new TimeSpan(0, 2, 0);
                    // Each vial is assumed to need 4 minutes before its first kept sample.
                    var protocolOverhead = new TimeSpan(0, 4, 0);
                    // Step numbers count vials from 1 within each protocol.
                    short stepNumber = 1;

                    foreach (var vialRecord in record.VialRecords)
                    {
                        // SampleTypeId is converted from the vial's type together with the
                        // protocol type.
                        var vialResult = new VialResult()
                        {
                            AnalyzerId = analyzer.AnalyzerId,
                            Analyzer = analyzer.AnalyzerId == 0 ? analyzer : null,
                            StepNumber = stepNumber++, // Assumes vials are in order of occurrence.
                            SampleTypeId = ImportUtilities.ConvertDp2DeprecatedSampleType((int?)vialRecord.SampleTypeId, (int)record.ProtocolTypeId),
                        };
                        // Fill runs before the estimate below, because the estimate reads
                        // vialResult.RejectionCount.
                        vialResult.Fill(vialRecord);

                        vialResult.Turbo = record.IsTurbo;
                        vialResult.StartedDate = vialStartTimestamp;
                        // Jumps past the overhead and the rejected samples. For a non-turbo vial
                        // with one reject starting at 10:00, the clock moves to 10:00 + 4 min + 2
                        // min × (1 + 1) = 10:08, which becomes the first sample's timestamp.
                        vialStartTimestamp = vialStartTimestamp.Value.Add(protocolOverhead).Add(TimeSpan.FromTicks(sampleDuration.Ticks * (vialResult.RejectionCount.GetValueOrDefault() + 1)));
                        vialResult.ImportKey = record.ImportKey;
                        // Repetitions numbered up to the rejection count are marked as rejects:
                        // with 2 rejects, reps 1 and 2 are rejected and rep 3 is kept.
                        var rejectionCount = vialRecord.RejectionCount.GetValueOrDefault();
                        for (var sampleIndex = 0; sampleIndex < vialRecord.SampleRecords.Count; sampleIndex++)
                        {
                            var sampleRecord = vialRecord.SampleRecords[sampleIndex];
                            // A temperature of exactly 0 is stored as missing, and the flag is
                            // passed on to ConvertLodValues.
                            var sampleTempIsZero = sampleRecord.Temp != null && sampleRecord.Temp == 0M;
                            var sampleResult = new SampleResult()
                            {   
                                IsReject = sampleRecord.RepNum <= rejectionCount,
                                RepeatNum = sampleRecord.RepNum,
                                TC = sampleRecord.TC,
                                IC = sampleRecord.IC,
                                Temp = sampleTempIsZero ? (decimal?)null : sampleRecord.Temp,
                                Timestamp = vialStartTimestamp.Value,
                            };
                            sampleResult.ConvertLodValues(analyzerType, sampleRecord.TOC, sampleRecord.RCond, sampleRecord.TCond, sampleTempIsZero);
                            vialResult.SampleResults.Add(sampleResult);
                            // The clock moves on between samples but not after the last one.
                            // Continuing the example, three samples get 10:08, 10:10 and 10:12,
                            // and the vial completes at 10:12, which is also the next vial's
                            // start.
                            if (sampleIndex != vialRecord.SampleRecords.Count - 1)
                            {
                                vialStartTimestamp = vialStartTimestamp.Value.Add(sampleDuration);
                            }
                        }
                        // CompleteDate is the estimated timestamp of the vial's last sample.
                        vialResult.CompleteDate = vialStartTimestamp;

                        protocolResult.VialResults.Add(vialResult);
                    }
                    // Order numbers for summary items start at 1 and follow the file's order.
                    var index = 1;
                    foreach (var summary in record.SummaryData)
                    {
                        protocolResult.ProtocolResultSummaryItems.Add(new ProtocolResultSummaryItem() { Description = summary.Key, Result = summary.Value, Order = index++ });

                        // See also 'M9ParseController:FillSummaryData' for Verification.
                        if (protocolResult.Name.Contains("Single"))
                        {
                            // In a "Single" protocol, every summary row sets a flag: keys
                            // containing "Result" set Passed, the rest set Applied, and the last
                            // such row wins.
                            if (summary.Key.Contains("Result"))
                                protocolResult.ProtocolResultExt.Passed = ParseUtil.ToBool(summary.Value);
                            else
                                protocolResult.ProtocolResultExt.Applied = ParseUtil.ToBool(summary.Value);
                        } else if (protocolResult.Name.Contains("Multi") && index > 3) // Start of Verification
                        {
                            // index has already been incremented, so index > 3 selects the third
                            // and later summary rows of a "Multi" protocol. The first two rows
                            // only become summary items.
                            if (summary.Key.Contains("Result"))
                                protocolResult.ProtocolResultExt.Passed = ParseUtil.ToBool(summary.Value);
                            else
                                protocolResult.ProtocolResultExt.Applied = ParseUtil.ToBool(summary.Value);
                        }
                    }

                    protocolResults.Add(protocolResult);
                }
            }
            catch (Exception ex)
            {
                Log.Error(this, $"Exception in CreateProtocolResults()", ex);
                protocolResults.Clear();
                throw;
            }

            return protocolResults;
        }

        /// <summary>
        /// Builds protocol results from archive or DB records. Protocols already stored with lower
        /// precedence are rebuilt and replace the stored ones, and vials already stored are
        /// refreshed instead of duplicated. Any failure is logged and rethrown.
        /// </summary>
        private List<ProtocolResult> CreateProtocolResults(string analyzerSerialNumber, AnalyzerType analyzerType, IEnumerable<IProtocolM9ImportRecord> protocolRecords, ref ImportAction action)
        {
            var protocolResults = new List<ProtocolResult>();
            try
            {
                var analyzer = CreateOrFetchAnalyzer(analyzerSerialNumber, analyzerType, false);
                var foundRecords = new List<IProtocolM9ImportRecord>();

                foreach (var batch in protocolRecords.AsEnumerable().Batch(1000))
                {
                    // The rows FindNewProtocolRecords returns are built fresh, and rows stored
                    // with lower precedence are found separately below.
                    foundRecords.AddRange(ProtocolDataService.FindNewProtocolRecords<IProtocolM9ImportRecord>(batch, analyzer?.AnalyzerId));
                }

                // Stored protocols that M9_Backup_Or_Achive precedence can replace. The whole
                // sequence is passed at once, without batching.
                var updatableRecords = ProtocolDataService.FindUpdatableProtocolRecords(protocolRecords, analyzer?.AnalyzerId, ProtocolPrecedenceType.M9_Backup_Or_Achive);
                // The update is noted in the action and in the audit trail, with the count and the
                // analyzer type.
                var dupCount = updatableRecords.Count();
                if (dupCount > 0)
                {
                    Log.Info($"DP2 Import - Found: {updatableRecords.Count()} records to update.");

                    action |= ImportAction.Updated;
                    DsAuditTrail.Add(DsAuditEvent.ImportFiles, ActiveSettings.Instance.CurrentUser, string.Format(DsResources.Audit_ProtocolRecordsUpdated, dupCount, analyzerType.ToString()));
                }

                //3.0 Before 1.13 FW, M9 file import only imported verification protocols.
                //Now M9 file import also imports Calibration CFR and Performance Verification CFR protocols.
                foundRecords.AddRange(updatableRecords);

                // New and updatable protocols are built the same way. A record that carries
                // ExistingDbProtocolResultIds also lists those stored ids for deletion.
                foreach (var record in foundRecords)
                {
                    var protocolResult = new ProtocolResult()
                    {
                        ProtocolTypeId = (int)record.ProtocolTypeId,
                        Name = record.Name,
                        AnalyzerId = analyzer.AnalyzerId,
                        Analyzer = analyzer.AnalyzerId == 0 ? analyzer : null,
                        StartedDate = record.DateStarted.Value,
                        CompletedDate = record.DateCompleted,
                        ImportKey = record.ImportKey,
                        OrigProtocolTypeId = record.OrigProtocolTypeId,
                        ProtocolResultExt = new ProtocolResultExt(),
                        PrecedenceId = (short)ProtocolPrecedenceType.M9_Backup_Or_Achive,
                    };

                    // Stored results with these ids are listed for deletion, so the rebuilt
                    // protocol takes their place.
                    if (record.ExistingDbProtocolResultIds != null && record.ExistingDbProtocolResultIds.Count > 0)
                    {
                        protocolResult.ProtocolResultIdsToDelete.AddRange(record.ExistingDbProtocolResultIds);
                    }

                    protocolResult.ProtocolResultExt.CreatedBy = record.CreatedByUser?.FullName;
                    protocolResult.ProtocolResultExt.StartedBy = record.StartedByUser?.FullName;
                    protocolResult.ProtocolResultExt.StoppedBy = record.StoppedByUser?.FullName;

                    // Vials of this protocol that are already stored are looked up, so they can be
                    // refreshed instead of added a second time.
                    var existingVials = new List<VialResult>();
                    existingVials.AddRange(ProtocolDataService.FindExistingVialRecords<IVialM9ImportRecord>(record.VialRecords, analyzer?.AnalyzerId));

                    var existingVialImportKeys = existingVials.Select(x => x.ImportKey).ToList();
                    foreach (var vialRecord in record.VialRecords)
                    {
                        // A vial is built new only when its import key is not among the stored
                        // ones. Stored vials are handled after this loop.
                        if (existingVialImportKeys.Count == 0 || existingVialImportKeys.Contains(vialRecord.ImportKey) == false)
                        {
                            var vialResult = new VialResult()
                            {
                                AnalyzerId = analyzer.AnalyzerId,
                                Analyzer = analyzer.AnalyzerId == 0 ? analyzer : null,
                                VialResultExt = new VialResultExt(),
                                SampleTypeId = (int?)ImportUtilities.ConvertFromM9SampleType(vialRecord.SampleTypeId),
                                VialModeId = (int)ImportUtilities.ConvertFromM9ProtocolIdToVialMode(record.DataProProtocolId, record.OrigProtocolTypeId),
                            };
                            vialResult.Fill(vialRecord);

                            // Unlike the history export, the reject count and the sample times
                            // come from the file, so no timestamps are estimated here.
                            var rejectionCount = vialRecord.NumberOfRejects;
                            foreach (var sampleRecord in vialRecord.SampleRecords)
                            {
                                var sampleTempIsZero = sampleRecord.Temp != null && sampleRecord.Temp == 0M;
                                // Each sample keeps its own completion time from the file as its
                                // timestamp.
                                var sampleResult = new SampleResult()
                                {
                                    IsReject = sampleRecord.RepeatNum <= rejectionCount,
                                    RepeatNum = sampleRecord.RepeatNum,
                                    TC = sampleRecord.TC,
                                    IC = sampleRecord.IC,
                                    Temp = sampleTempIsZero ? (decimal?)null : sampleRecord.Temp,
                                    Timestamp = (DateTimeOffset)sampleRecord.DateCompleted,
                                };
                                sampleResult.ConvertLodValues(analyzerType, sampleRecord.TOC, sampleRecord.RCond, sampleRecord.TCond, sampleTempIsZero);
                                vialResult.SampleResults.Add(sampleResult);
                            }

                            protocolResult.VialResults.Add(vialResult);
                        }
                    }

                    // Stored vials mark the import as an update and are logged to the audit trail
                    // with their count.
                    if (existingVialImportKeys.Count > 0)
                    {
                        action |= ImportAction.Updated;

                        DsAuditTrail.Add(DsAuditEvent.ImportFiles, ActiveSettings.Instance.CurrentUser, string.Format(DsResources.Audit_VialRecordsUpdated, existingVialImportKeys.Count, analyzerType.ToString()));
                        // Each stored vial receives the analyzer link, a fresh VialResultExt, the
                        // converted sample type and vial mode, and then the field values of the
                        // file vial with the same import key.
                        foreach (var vialResult in existingVials)
                        {
                            //New Fields
                            vialResult.AnalyzerId = analyzer.AnalyzerId;
                            vialResult.Analyzer = analyzer.AnalyzerId == 0 ? analyzer : null;
                            vialResult.VialResultExt = new VialResultExt();
                            // Value throws if a stored vial has no sample type. The catch then
                            // empties the protocol list and rethrows.
                            vialResult.SampleTypeId = (int?)ImportUtilities.ConvertFromM9SampleType(vialResult.SampleTypeId.Value);
                            vialResult.VialModeId = (int)ImportUtilities.ConvertFromM9ProtocolIdToVialMode(record.DataProProtocolId, record.OrigProtocolTypeId);

                            // Looks for the file vial with the same import key. The first match is
                            // copied and the search stops.
                            foreach (var vialRecord in record.VialRecords)
                            {
                                if (vialResult.ImportKey == vialRecord.ImportKey)
                                {
                                    vialResult.Fill(vialRecord);
                                    break;
                                }
                            }
                            protocolResult.VialResults.Add(vialResult);
                        }
                    }

                    // Summary rows are parsed into ProtocolResultSummaries by a separate service,
                    // which is created once for each protocol.
                    var m9ResultSummaryService = new M9DBResultSummaryImportService();
                    // ParseProtocolResults reads the summary rows together with the protocol
                    // result being built.
                    var summaryList = m9ResultSummaryService.ParseProtocolResults(record.SummaryData, protocolResult);
                    foreach (var summaryResult in summaryList)
                    {
                        protocolResult.ProtocolResultSummaries.Add(summaryResult);
                    }

                    protocolResults.Add(protocolResult);
                }
            }
            catch (Exception ex)
            {
                Log.Error(this, $"Exception in CreateProtocolResults()", ex);
                protocolResults.Clear();
                throw;
            }

            // Callers also OR in GetImportAction on the same inputs.
            action |= GetImportAction(protocolResults, protocolRecords);

            return protocolResults;
        }

        /// <summary>
        /// Builds one VialResult per new vial from sample history. Each vial is saved as a
        /// single-step sample with no rejects. Any failure is logged and rethrown.
        /// </summary>
        private List<VialResult> CreateVialResults(string analyzerSerialNumber, AnalyzerType analyzerType, M9DataContainer<M9DataHistoryVial> data)
        {
            var vialResults = new List<VialResult>();
            try
            {
                var analyzer = CreateOrFetchAnalyzer(analyzerSerialNumber, analyzerType, false);
                var foundRecords = new List<M9DataHistoryVial>();

                foreach (var batch in data.Records.AsEnumerable().Batch(1000))
                {
                    // New vials are found 1000 at a time, and vials already stored are left as
                    // they are.
                    foundRecords.AddRange(ProtocolDataService.FindNewVialRecords<M9DataHistoryVial>(batch, analyzer?.AnalyzerId));
                }

                foreach (var record in foundRecords)
                {
                    // Vial fields come from the first repetition, as grouped by
                    // FillDataHistoryVials. The conductivity compensation text becomes an
                    // algorithm id, or null for unknown text.
                    var vialResult = new VialResult()
                    {
                        SampleName = record.SampleName,
                        StartedDate = record.StartedDate,
                        CompleteDate = record.CompletedDate,
                        ImportKey = record.ImportKey,
                        SampleTypeId = (int)SampleType.Sample,
                        AnalyzerId = analyzer.AnalyzerId,
                        Analyzer = analyzer.AnalyzerId == 0 ? analyzer : null,
                        StepNumber = 1,
                        RepetitionCount = 1,
                        RejectionCount = 0,
                        AcidFlowRate = record.AcidFlowRate,
                        OxidFlowRate = record.OxidizerFlowRate,
                        FastFlushTime = record.FlushTime,
                        ICR = record.ICR,
                        CondLinearCoefficient = record.LinearCoefficient,
                        CondAlgorithmId = (int?)GetCondAlgorithmId(record.CondCompensation),
                        RefTemp = record.RefTemp,
                        VialResultExt = new VialResultExt() { MaxPercDiff = record.MaxPercDiff }
                    };

                    foreach (var sampleRecord in record.SampleRecords)
                    {
                        var dataTempIsZero = sampleRecord.Temp != null && sampleRecord.Temp == 0M;
                        // The sample timestamp is the completion date, else the start date, else
                        // the creation date. A row with none of the three throws, and the catch
                        // empties the list and rethrows.
                        var sampleResult = new SampleResult()
                        {
                            RepeatNum = sampleRecord.RepNum,
                            IsReject = false,
                            Timestamp = sampleRecord.CompletedDate ?? sampleRecord.StartedDate ?? sampleRecord.DateCreated.Value,
                            TC = sampleRecord.TC,
                            IC = sampleRecord.IC,
                            Temp = dataTempIsZero ? (decimal?)null : sampleRecord.Temp,
                        };
                        sampleResult.ConvertLodValues(analyzerType, sampleRecord.TOC, sampleRecord.RCond, sampleRecord.TCond, dataTempIsZero);
                        vialResult.SampleResults.Add(sampleResult);
                    }

                    vialResults.Add(vialResult);
                }
            }
            catch (Exception ex)
            {
                Log.Error(this, $"Exception in CreateVialResults()", ex);
                vialResults.Clear();
                throw;
            }
            return vialResults;
        }

        /// <summary>
        /// Runs the audit history save as one progress step: build new entities, derive the action
        /// from the results and the parsed rows, then save.
        /// </summary>
        private ImportAction SaveAuditData(M9ImportContainer container, AnalyzerType analyzerType)
        {
            var auditData = container.DeviceAuditHistory;
            _progress?.StartStep(string.Format(DsResources.Progress_ImportingDeviceAudits, "M9"));
            var results = CreateAuditResults(auditData.SerialNumber, analyzerType, auditData);

            // The action is derived before saving, from the entities built and the rows parsed.
            var action = GetImportAction(results, auditData.Records);

            AuditDataService.SaveDeviceAudits(results, _progress?.StartAggregateSubProgress());

            _progress?.StepComplete();

            return action;
        }

        /// <summary>
        /// Error history save. Unlike the others, it adds an audit-trail entry when
        /// acknowledgements were updated, using the update count from GetImportAction.
        /// </summary>
        private ImportAction SaveDeviceErrorData(M9ImportContainer container, AnalyzerType analyzerType)
        {
            var errorData = container.ErrorHistory;
            _progress?.StartStep(string.Format(DsResources.Progress_ImportingDeviceErrors, "M9"));
            var results = CreateDeviceErrorHistory(errorData.SerialNumber, analyzerType, errorData);

            int updates = 0;
            // updates receives the count that goes into the audit text below.
            var action = GetImportAction(results, errorData.Records, out updates);

            DeviceErrorDataService.SaveDeviceErrors(results, _progress?.StartAggregateSubProgress());

            if (action.HasFlag(ImportAction.Updated))
            {
                DsAuditTrail.Add(DsAuditEvent.ImportFiles, ActiveSettings.Instance.CurrentUser, string.Format(DsResources.Audit_ErrorRecordsUpdated, updates, analyzerType.ToString()));
            }

            _progress?.StepComplete();

            return action;
        }

        /// <summary>
        /// Sample history is saved from VialHistory, the vial groups built by FillDataHistoryVials,
        /// not from the raw DataHistory rows.
        /// </summary>
        private ImportAction SaveHistoryData(M9ImportContainer container, AnalyzerType analyzerType)
        {
            var historyData = container.VialHistory;
            _progress?.StartStep(string.Format(DsResources.Progress_ImportingDeviceHistory, "M9"));
            var results = CreateVialResults(historyData.SerialNumber, analyzerType, historyData);

            var action = GetImportAction(results, historyData.Records);

            ProtocolDataService.SaveVialResults(results, _progress?.StartAggregateSubProgress());

            _progress?.StepComplete();

            return action;
        }

        /// <summary>
        /// Saves calibration, validation or verification history as protocol results with estimated
        /// timestamps.
        /// </summary>
        private ImportAction SaveProtocolHistory(M9ImportContainer container, AnalyzerType analyzerType)
        {
            var protocolData = container.ProtocolRecords;
            _progress?.StartStep(string.Format(DsResources.Progress_ImportingDeviceProtocols, "M9"));
            var results = CreateProtocolResults(protocolData.SerialNumber, analyzerType, protocolData);

            var action = GetImportAction(results, protocolData.Records);

            ProtocolDataService.SaveProtocolResults(results, _progress?.StartAggregateSubProgress());

            _progress?.StepComplete();

            return action;
        }

        /// <summary>
        /// Runs up to three progress steps, one for each record kind present, which matches the
        /// four-step file total set in ImportResultFile. The actions from every step are combined
        /// with bitwise OR.
        /// </summary>
        private ImportAction SaveArchiveContainer(M9ImportContainer container, string analyzerSerialNumber, AnalyzerType analyzerType)
        {
            var action = new ImportAction();
            var archiveData = container.ArchiveContainer;

            // Each step runs only when its Has property is true, and protocols are saved first.
            if (archiveData.HasProtocolRecords)
            {
                _progress?.StartStep(string.Format(DsResources.Progress_ImportingDeviceProtocols, "M9"));
                // action is passed by ref, so protocol and vial updates found while building are
                // kept.
                var protocolResults = CreateProtocolResults(analyzerSerialNumber, analyzerType, archiveData.ProtocolRecords, ref action);

                action |= GetImportAction(protocolResults, archiveData.ProtocolRecords);

                // Saving reports through a sub-progress of the current step.
                ProtocolDataService.SaveProtocolResults(protocolResults, _progress?.StartAggregateSubProgress());
                _progress?.StepComplete();
            }

            if (archiveData.HasErrorRecords)
            {
                _progress?.StartStep(string.Format(DsResources.Progress_ImportingDeviceErrors, "M9"));
                var errorResults = CreateDeviceErrorHistory(analyzerSerialNumber, analyzerType, archiveData.ErrorRecords);

                action |= GetImportAction(errorResults, archiveData.ErrorRecords);

                DeviceErrorDataService.SaveDeviceErrors(errorResults, _progress?.StartAggregateSubProgress());
                _progress?.StepComplete();
            }

            if (archiveData.HasAuditRecords)
            {
                _progress?.StartStep(string.Format(DsResources.Progress_ImportingDeviceAudits, "M9"));
                var auditResults = CreateAuditResults(analyzerSerialNumber, analyzerType, archiveData.AuditRecords);

                action |= GetImportAction(auditResults, archiveData.AuditRecords);

                AuditDataService.SaveDeviceAudits(auditResults, _progress?.StartAggregateSubProgress());
                _progress?.StepComplete();
            }

            return action;
        }

        /// <summary>
        /// Same sequence as SaveArchiveContainer, for records read from the backup database.
        /// </summary>
        private ImportAction SaveDBContainer(M9ImportContainer container, string analyzerSerialNumber, AnalyzerType analyzerType)
        {
            var action = new ImportAction();
            var dbContainer = container.DBContainer;

            if (dbContainer.HasProtocolRecords)
            {
                _progress?.StartStep(string.Format(DsResources.Progress_ImportingDeviceProtocols, "M9"));
                // The database records are cast to the interface that the shared protocol builder
                // takes.
                var protocolResults = CreateProtocolResults(analyzerSerialNumber, analyzerType, dbContainer.ProtocolRecords.Cast<IProtocolM9ImportRecord>(), ref action);

                action |= GetImportAction(protocolResults, dbContainer.ProtocolRecords);

                ProtocolDataService.SaveProtocolResults(protocolResults, _progress?.StartAggregateSubProgress());
                _progress?.StepComplete();
            }
            if (dbContainer.HasErrorRecords)
            {
                _progress?.StartStep(string.Format(DsResources.Progress_ImportingDeviceErrors, "M9"));
                var errorResults = CreateDeviceErrorHistory(analyzerSerialNumber, analyzerType, dbContainer.ErrorRecords);

                action |= GetImportAction(errorResults, dbContainer.ErrorRecords);

                DeviceErrorDataService.SaveDeviceErrors(errorResults, _progress?.StartAggregateSubProgress());
                _progress?.StepComplete();
            }
            if (dbContainer.HasAuditRecords)
            {
                _progress?.StartStep(string.Format(DsResources.Progress_ImportingDeviceAudits, "M9"));
                var auditResults = CreateAuditResults(analyzerSerialNumber, analyzerType, dbContainer.AuditRecords);

                action |= GetImportAction(auditResults, dbContainer.AuditRecords);

                AuditDataService.SaveDeviceAudits(auditResults, _progress?.StartAggregateSubProgress());
                _progress?.StepComplete();
            }

            return action;
        }

        /// <summary>
        /// Maps the conductivity compensation text to an algorithm, ignoring case and surrounding
        /// spaces: " NaCl " gives NaCl, and text not listed gives null.
        /// </summary>
        private Nullable<VialCondAlgorithm> GetCondAlgorithmId(string name)
        {

            switch (name.Trim().ToLower())
            {
                case "nacl":
                    return VialCondAlgorithm.NaCl;
                case "kcl":
                    return VialCondAlgorithm.KCl;
                case "hcl":
                    return VialCondAlgorithm.HCl;
                case "upw":
                    return VialCondAlgorithm.UPW;
                case "linear":
                    return VialCondAlgorithm.Linear;
            }

            return null;
        }

        /// <summary>
        /// Static method that checks if the file input fw version is supported.
        /// </summary>
        /// <param name="rows">Input rows from the M9 file.</param>
        /// <param name="type">The type of source file.</param>
        /// <param name="version">The version to compare.</param>
        /// <param name="languageType">The current language to check the headings with.</param>
        /// <returns>True if the version is supported.</returns>
        public static bool CheckFwVersion(IList<string> rows, ImportSourceType type, Version version, Language languageType)
        {
            // Both checks always run, so each failure is logged, and the result is true only when
            // both pass.
            var checkFwVersion = version >= MinSupportedFwVersion;
            if (!checkFwVersion)
            {
                Log.Debug(null, $"M9 file is unsupported firmware version {version}. Min version: {MinSupportedFwVersion}");
            }

            var checkHeading = false;
            // Row 6 is the column heading row, and rows 0 to 5 hold the header.
            var titleRow = rows[6];

            // The heading must match exactly, tab for tab, for the given language and source type.
            // Calibration, validation and verification share one heading per language. A language
            // or source type not handled here, such as archive or database, leaves checkHeading
            // false.
            if (languageType == Language.English)
            {
                switch (type)
                {
                    case ImportSourceType.M9_Data_History:
                        checkHeading = titleRow == "Result ID\tSample Name\tRep Number\tDate Started\tDate Completed\tTOC(ppb)\tIC(ppb)\tTC(ppb)\trCond(uS/cm)\tTemp(C)\ttCond(uS/cm)\tAcid Flow Rate(uL/min)\tOxidizer Flow Rate(uL/min)\tFlush Time (seconds)\tICR\tCond Compensation\tLinear Coefficient\tReference Temperature\tMax Percent Difference\tProtocol ID\tDate Created\tProtocol Result Tag\tValue 1\tValue 2\tValue 3";
                        break;
                    case ImportSourceType.M9_Audit_History:
                        checkHeading = titleRow == "User Name\tDate Created\tAudit Trail Action\tOld Value\tNew Value";
                        break;
                    case ImportSourceType.M9_Error_History:
                        checkHeading = titleRow == "Entry Date\tError Level\tError Number\tError Description\tAcknowledged\tDate Acknowledged\tAcknowledged By\tModule ID\tTask Name\tFilename\tLine Number";
                        break;
                    case ImportSourceType.M9_Calibration_History:
                        checkHeading = titleRow == "Protocol Name\tETA\tTurbo\tDate Started\tDate Completed\tDate Stopped";
                        break;
                    case ImportSourceType.M9_Validation_History:
                        checkHeading = titleRow == "Protocol Name\tETA\tTurbo\tDate Started\tDate Completed\tDate Stopped";
                        break;
                    case ImportSourceType.M9_Verification_History:
                        checkHeading = titleRow == "Protocol Name\tETA\tTurbo\tDate Started\tDate Completed\tDate Stopped";
                        break;
                }
            }

            // A Chinese (Simplified) or Japanese file is checked against its own heading text in
            // the same way.
            if (languageType == Language.Chinese_Simplified)
            {
                switch (type)
                {
                    case ImportSourceType.M9_Data_History:
                        checkHeading = titleRow == "结果ID\t样品名称\t重复号\t开始日期\t完成日期\tTOC(ppb)\tIC(ppb)\tTC(ppb)\trCond(uS/cm)\t温度(C)\ttCond(uS/cm)\t酸剂流量（uL/分钟）\t氧化剂流量（uL/分钟）\t冲洗时间（秒）\tICR\t电导率补偿\t线性系数\t参考温度\t最大百分比差值\t任务ID\t创建日期\t任务结果标签\t值1\t值2\t值3";
                        break;
                    case ImportSourceType.M9_Audit_History:
                        checkHeading = titleRow == "用户名\t创建日期\t审计跟踪操作\t旧值\t新值";
                        break;
                    case ImportSourceType.M9_Error_History:
                        checkHeading = titleRow == "输入日期\t错误级别\t错误号\t错误描述\t确认\t确认日期\t确认人\t模块ID\t任务名称\t文件名称\t行号";
                        break;
                    case ImportSourceType.M9_Calibration_History:
                        checkHeading = titleRow == "任务名称\tETA\tTurbo\t开始日期\t完成日期\t停止日期";
                        break;
                    case ImportSourceType.M9_Validation_History:
                        checkHeading = titleRow == "任务名称\tETA\tTurbo\t开始日期\t完成日期\t停止日期";
                        break;
                    case ImportSourceType.M9_Verification_History:
                        checkHeading = titleRow == "任务名称\tETA\tTurbo\t开始日期\t完成日期\t停止日期";
                        break;
                }
            }
            if (languageType == Language.Japanese)
            {
                switch (type)
                {
                    case ImportSourceType.M9_Data_History:
                        checkHeading = titleRow == "結果 ID\t\tサンプル名\t\t繰り返し回数\t開始日付\t記入日付\tTOC(ppb)\tIC(ppb)\tTC(ppb)\trCond(uS/cm)\t温度(C)\ttCond(uS/cm)\t酸流量 (uL/min)\t酸化剤流量 (uL/min)\tフラッシュ時間 (秒)\tICR\t導電率補正\t線形係数\t基準温度\t最大差異率\tプロトコル ID\t作成日付\tプロトコル結果タグ\t値 1\t値 2\t値 3";
                        break;
                    case ImportSourceType.M9_Audit_History:
                        checkHeading = titleRow == "ユーザー名\t作成日付\t監査証跡作業\t古い値\t新しい値";
                        break;
                    case ImportSourceType.M9_Error_History:
                        checkHeading = titleRow == "入力日付\tエラー レベル\tエラー番号\tエラー内容\t確認\t確認日付\t確認担当者\tモジュール ID\tタスク名\tファイル名\t行番号";
                        break;
                    case ImportSourceType.M9_Calibration_History:
                        checkHeading = titleRow == "プロトコル名\tETA\tターボ\t開始日付\t記入日付\t停止日付";
                        break;
                    case ImportSourceType.M9_Validation_History:
                        checkHeading = titleRow == "プロトコル名\tETA\tターボ\t開始日付\t記入日付\t停止日付";
                        break;
                    case ImportSourceType.M9_Verification_History:
                        checkHeading = titleRow == "プロトコル名\tETA\tターボ\t開始日付\t記入日付\t停止日付";
                        break;
                }
            }

            if (!checkHeading)
            {
                Log.Debug(null, $"M9 file contains unknown header.\n{titleRow}");
            }

            return checkFwVersion && checkHeading;
        }

        /// <summary>
        /// Checks if the decrypted archive will have the right table versions.
        /// Archive can only be unencrypted one valid attempt.
        /// </summary>
        /// <param name="filePath">The path of the archive file.</param>
        /// <param name="blowFish">The encryption algorithm.</param>
        /// <returns>True if the file version is supported.</returns>
        public static bool CheckArchiveTableVersions(string filePath, BlowFish2 blowFish)
        {
            var pos = 0;
            // FileShare.ReadWrite lets the file be read while another process has it open for
            // writing.
            using (var fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                var fileContent = new byte[fileStream.Length];
                fileStream.Read(fileContent, 0, fileContent.Length);

                // Every line is decrypted with the given instance, and GetM9DecryptedLine moves
                // pos forward.
                while (pos < fileContent.Length)
                {
                    var row = ImportUtilities.GetM9DecryptedLine(blowFish, fileContent, ref pos);
                    // A line equal to a table name is followed by that table's version line.
                    if (SupportedTableVersions.Keys.Contains(row))
                    {
                        var nextLine = ImportUtilities.GetM9DecryptedLine(blowFish, fileContent, ref pos);
                        // The version line must start with three dotted numbers and equal a
                        // supported version exactly: for run_vial, 1.0.12 passes and 1.0.11 fails.
                        // The first failure returns false.
                        if (!Regex.Match(nextLine, @"^\s*\d+\.\d+\.\d+").Success || SupportedTableVersions[row].Contains(new Version(nextLine)) == false)
                        {
                            Log.Debug(null, $"M9 archive contains unsupported table version '{row} {nextLine}'.");
                            return false;
                        }
                    }
                }
            }

            // Tables that never appear are not checked, so an archive that contains none of the
            // names passes.
            return true;
        }

        /// <summary>
        /// Returns true only when every table listed in SupportedTableVersions has a supported
        /// version in the stripped backup database. Any exception is logged and returns false.
        /// </summary>
        public static bool CheckDbVersion(string filePath)
        {
            //M9 DB has a header and needs to be stripped first
            try
            {
                // The service needs a time zone, so the local one is used here, and only version
                // values are read.
                var sqlService = new SQLiteService(TimeZoneInfo.Local);
                var strippedFile = sqlService.StripHeaderBytes(filePath, 16);

                var builder = new SQLiteConnectionStringBuilder
                {
                    DataSource = strippedFile,
                    Version = 3,
                    DefaultTimeout = 60,
                    FailIfMissing = true
                };
                var connectionString = builder.ConnectionString;

                // The stripped copy is deleted right after the versions are read, before any
                // version is checked.
                var tableVersions = sqlService.FetchTableVersions(connectionString);
                try
                {
                    File.Delete(strippedFile);
                }
                catch (Exception ex)
                {
                    Log.Error("Unable to delete file " + strippedFile, ex);
                }

                foreach (var key in SupportedTableVersions.Keys)
                {
                    var supportedVersions = SupportedTableVersions[key];
                    var dbTableVersionString = "";
                    // Maps the archive table name to the key the database uses for that table's
                    // version.
                    switch (key)
                    {
                        case "audit":
                            dbTableVersionString = "audit_trail_table_version";
                            break;
                        case "error":
                            dbTableVersionString = "error_table_version";
                            break;
                        case "run_protocol":
                            dbTableVersionString = "result_protocol_table_version";
                            break;
                        case "run_vial":
                            dbTableVersionString = "result_vial_table_version";
                            break;
                        case "result":
                            dbTableVersionString = "result_data_table_version";
                            break;
                        case "user":
                            dbTableVersionString = "user_table_version";
                            break;
                        case "prot_result":
                            dbTableVersionString = "protocol_result_table_version";
                            break;
                    }

                    // tableVersions is indexed by the mapped key. Any exception here falls through
                    // to the outer catch and yields false.
                    var dbTableVersion = tableVersions[dbTableVersionString];
                    if (!supportedVersions.Contains(dbTableVersion))
                    {
                        Log.Debug(null, $"M9 backup contains unsupported table version '{key} {dbTableVersion}'.");
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Debug(null, "Error reading M9 backup database.", ex);
                return false;
            }
            return true;
        }
    }
}
