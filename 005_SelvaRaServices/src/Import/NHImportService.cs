/*
 * Imports encrypted data-history, protocol-history and audit-trail files from analyzers of type
 * _900 or _5310C into the database. Import rejects the whole batch if any file has another
 * analyzer type, keeps the files that match the selected data types, and hands each one to
 * ImportResultFile through the base ForEachImportFile. For each file, CreateImportContainer
 * decrypts the rows with the shared _blowFish instance and parses the header and records into an
 * NHImportContainer according to the source type. The matching Save method then turns the records
 * that the database services return as new into entities and saves them. Every parser call reads
 * _timeZone, so Import has to set it before a container is built.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using static MoreLinq.Extensions.BatchExtension;
using System.Text.RegularExpressions;
using SelvaRa.Library.Data.Format;
using SelvaRa.Library.Extensions;
using SelvaRa.Library.Logging;
using SelvaRa.Localization;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Data.Interfaces;
using SelvaRa.Objects.Import;
using SelvaRa.Objects.Import.Common;
using SelvaRa.Objects.Import.Extensions;
using SelvaRa.Objects.Import.NH;
using SelvaRa.Services.Import.Utilities;
using SelvaRa.Services.Parsing;

namespace SelvaRa.Services.Import
{
    public class NHImportService : ImportServiceBase
    {
        /// <summary>
        /// One cipher instance serves every file this service reads. It is passed to
        /// GetDecryptedLine for each row.
        /// </summary>
        private readonly Library.Security.BlowFish2 _blowFish = new Library.Security.BlowFish2();

        public NHImportService()
        {
        }

        public override bool Import(List<ImportFile> importFiles, TimeZoneInfo timeZone, ImportDataType selectedDataTypes)
        {
            _timeZone = timeZone;

            // Only these two analyzer types pass. Every other file lands in invalid through
            // Except, which compares with the ImportFile's default equality.
            var valid = importFiles.Where(x => x.AnalyzerType == AnalyzerType._900 || x.AnalyzerType == AnalyzerType._5310C).ToList();
            var invalid = importFiles.Except(valid);

            // One bad file rejects the whole call before any file is loaded, so a mixed batch
            // imports nothing.
            if (invalid.Any())
            {
                // String.Join writes each rejected ImportFile through its ToString.
                Log.Error("Invalid Analyzer Types found: " + String.Join(",", invalid) + " | Valid types are 900 or 5310c");
                return false;
            }

            var filesToImport = new List<ImportFile>();

            // HasFlag(All) holds only when every bit of All is set. Otherwise files are kept by
            // source type. For example, selecting only Data_History keeps only M900_Data_History
            // files, and a calibration-history file is kept if any of the three protocol flags is
            // set.
            if (!selectedDataTypes.HasFlag(ImportDataType.All))
            {
                filesToImport.AddRange(importFiles.Where(x => x.SourceType == ImportSourceType.M900_Calibration_History && selectedDataTypes.HasAnyFlag(ImportDataType.Calibration_History | ImportDataType.Verification_History | ImportDataType.Validation_History)
                                                              || x.SourceType == ImportSourceType.M900_Data_History && selectedDataTypes.HasFlag(ImportDataType.Data_History)
                                                              || x.SourceType == ImportSourceType.M900_Audit_Trail && selectedDataTypes.HasFlag(ImportDataType.Audit_Trail)));
            }
            else
            {
                filesToImport.AddRange(importFiles);
            }

            // The base class runs ImportResultFile for each kept file with the cancellation token.
            // Each call records its outcome on the file through SetResult.
            ForEachImportFile(filesToImport, _token, importFile => ImportResultFile(importFile, selectedDataTypes));

            // Success is judged only over the kept files. If the filter keeps none, All returns
            // true.
            return filesToImport.All(p => p.ImportResult.Success);
        }

        private void ImportResultFile(ImportFile importFile, ImportDataType selectedDataTypes)
        {
            var saveAttempted = false;
            var importResultAction = ImportAction.NotExecuted;
            string userMessage = null;
            var loaded = false;
            NHImportContainer import = null;

            try
            {
                // This is the step budget given to the progress reporter. Loading uses one step
                // here and each Save method starts one more.
                var maxSteps = 3;

                _progress?.StartFileImport(importFile, maxSteps);

                Log.Info($"Importing {importFile.AnalyzerType} results file from: {importFile.FilePath}");

                _progress?.StartStep(string.Format(DsResources.Progress_LoadingDeviceData, "900"));

                import = CreateImportContainer(importFile, selectedDataTypes);
                
                _progress?.StepComplete();

                // The flag is set only after the container is built. An exception before this line
                // is therefore reported as a loading error, and one after it as a saving error.
                loaded = true;

                // The action and the attempt flag are passed by ref, so the base check can write
                // them when it decides not to continue.
                if (CheckCanContinue(ref importResultAction, ref saveAttempted))
                {
                    switch (importFile.SourceType)
                    {
                        case ImportSourceType.M900_Data_History:
                            importResultAction = SaveHistoryData(import, importFile.AnalyzerType);
                            break;
                        case ImportSourceType.M900_Calibration_History:
                            importResultAction = SaveProtocolHistory(import, importFile.AnalyzerType);
                            break;
                        case ImportSourceType.M900_Audit_Trail:
                            importResultAction = SaveAuditData(import, importFile.AnalyzerType);
                            break;
                    }

                    // Set after any of the three cases. An unmatched SourceType still counts as
                    // attempted, with the action left at NotExecuted.
                    saveAttempted = true;
                }
            }
            catch (AnalyzerLicenseException e)
            {
                // This handler comes before the general one, so a licence shortfall gets its own
                // message with the number of extra licences required.
                Log.Error(this, $"Not enough analyzer licenses. ({e.AdditionalLicensesRequired})", e);
                userMessage = string.Format(DsResources.Import_ErrorAnalyzerLicenses, e.AdditionalLicensesRequired);
            }
            catch (Exception e)
            {
                Log.Error(this, "Exception in ImportResultFile()", e);
                userMessage = loaded ? DsResources.Import_ErrorSaving : DsResources.Import_ErrorLoading;
            }

            // This line is reached after success and after either caught exception, so every file
            // gets a result and a completed progress entry.
            SetResult(importFile, saveAttempted, importResultAction, userMessage);
            _progress?.FileImportComplete();
        }

        /// <summary>
        /// Builds the container for one file. The whole file is read into memory and decrypted row
        /// by row before any parsing starts.
        /// </summary>
        internal NHImportContainer CreateImportContainer(ImportFile importFile, ImportDataType selectedDataTypes)
        {
            var import = new NHImportContainer();

            try
            {
                var encryptedFileBytes = File.ReadAllBytes(importFile.FilePath).ToList();

                var index = 0;
                var rows = new List<string>();

                // GetDecryptedLine moves index forward through the byte list by ref. The loop ends
                // once index reaches the byte count, and an empty file yields no rows.
                while (index < encryptedFileBytes.Count)
                {
                    rows.Add(ImportUtilities.GetDecryptedLine(_blowFish, ref encryptedFileBytes, ref index));
                }

                // A source type not listed here leaves the container empty.
                switch (importFile.SourceType)
                {
                    case ImportSourceType.M900_Data_History:
                        FillDataHistory(import, rows, importFile.AnalyzerType);
                        break;
                    case ImportSourceType.M900_Calibration_History:
                        FillProtocolHistory(import, rows, selectedDataTypes);
                        break;
                    case ImportSourceType.M900_Audit_Trail:
                        FillAuditTrail(import, rows);
                        break;
                }
            }
            catch (Exception e)
            {
                Log.Error($"Exception in CreateImportContainer", e);
                // The exception is rethrown after logging, so ImportResultFile's handler sets the
                // loading error message.
                throw;
            }
            
            return import;
        }

        private void FillProtocolHistory(NHImportContainer container, List<string> rows, ImportDataType selectedDataTypes)
        {
            FillHeader(container.ProtocolHistory, rows);

            // When selectAll is false, each parsed protocol is kept only if its type's flag is
            // set. With only Calibration_History selected, verification and validation records are
            // dropped.
            var selectAll = selectedDataTypes.HasAnyFlag(ImportDataType.All);

            var recs = NHParser.ParseProtocols(rows, _timeZone).Where(g => selectAll || 
                                                                             g.ProtocolTypeId == ProtocolType.Calibration && selectedDataTypes.HasFlag(ImportDataType.Calibration_History) ||
                                                                             g.ProtocolTypeId == ProtocolType.Verification && selectedDataTypes.HasFlag(ImportDataType.Verification_History) ||
                                                                             g.ProtocolTypeId == ProtocolType.Validation && selectedDataTypes.HasFlag(ImportDataType.Validation_History));

            container.ProtocolHistory.Records.AddRange(recs);
        }

        private void FillDataHistory(NHImportContainer container, List<string> rows, AnalyzerType analyzerType)
        {
            // The header comes from rows 1 and 3 to 6. The first nine rows are skipped before
            // records are parsed.
            FillHeader(container.DataHistory, rows);

            var splitCount = 9;
            var skippedData = rows.Skip(splitCount);

            var history = ImportUtilities.GetRecords<NHDataHistoryRecord>(skippedData, _timeZone);

            container.DataHistory.Records.AddRange(history);
        }

        private void FillAuditTrail(NHImportContainer container, List<string> rows)
        {
            var auditTrail = container.AuditTrail;

            // The audit-trail header sits one row higher than the layout FillHeader reads, with
            // the description in row 0 and the date in row 5, and records start after eight rows.
            auditTrail.AnalyzerDescription = rows[0];
            // This takes the text after the first '=' up to the first space, so "Version=X Y"
            // gives "X". A row without '=' throws IndexOutOfRangeException.
            auditTrail.FirmwareVersion = rows[2].Split('=')[1].Split(' ')[0];
            auditTrail.SerialNumber = rows[3].Split('=')[1].Trim();
            auditTrail.Location = rows[4].Split('=')[1];

            // The regex captures everything after "Date:" following optional leading whitespace.
            // If parsing returns null, ts.Value throws, and that fails the whole file load.
            var ts = UtcParser.ParseNullableUtcDateTimeOffset(Regex.Match(rows[5], @"^\s*Date\:(.*)").Groups[1].Value);
            auditTrail.TimeStamp = UtcParser.RebuildTimestampWithOffset(ts.Value, _timeZone).Value;

            var splitCount = 8;
            var skippedData = rows.Skip(splitCount);
            
            auditTrail.Records.AddRange(ImportUtilities.GetRecords<NHAuditTrailRecord>(skippedData, _timeZone));

            // Every audit record gets the same action id, which replaces any value the record
            // parser set.
            auditTrail.Records.ForEach(x => x.ActionId = (int)Objects.Data.Constants.M9.M9AuditAction.DATABASE_MODIFIED_ACTION);
        }

        /// <summary>
        /// Reads the shared header of the history and protocol files into any NHDataContainer.
        /// Fewer than seven rows, or a header row without '=', throws.
        /// </summary>
        private void FillHeader<T>(NHDataContainer<T> data, List<string> rows)
        {
            data.AnalyzerDescription = rows[1];
            data.FirmwareVersion = rows[3].Split('=')[1].Trim();
            data.SerialNumber = rows[4].Split('=')[1].Trim();
            data.Location = rows[5].Split('=')[1].Trim();

            var ts = UtcParser.ParseNullableUtcDateTimeOffset(Regex.Match(rows[6], @"^\s*Date\:(.*)").Groups[1].Value);
            data.TimeStamp = UtcParser.RebuildTimestampWithOffset(ts.Value, _timeZone).Value;
        }

        private List<ProtocolResult> CreateProtocolResults(string analyzerSerialNumber, AnalyzerType analyzerType, NHDataContainer<NHProtocolRecord> dataSet)
        {
            var results = new List<ProtocolResult>();

            try
            {
                // The analyzer is looked up or created by serial number before the new records are
                // found, because its id scopes the lookup.
                var analyzer = CreateOrFetchAnalyzer(analyzerSerialNumber, analyzerType);


                var recordsNew = new List<NHProtocolRecord>();
                // MoreLinq's Batch splits the records into chunks of at most 1000, so 2500 records
                // make three calls with 1000, 1000 and 500.
                var batches = dataSet.Records.AsEnumerable().Batch(1000);

                foreach (var batch in batches)
                {
                    recordsNew.AddRange(SelvaRa.Services.Database.ProtocolDataService.FindNewProtocolRecords(batch, analyzer?.AnalyzerId));
                }

                foreach (var record in recordsNew)
                {
                    // Replace removes every occurrence of " Results". "Flow Rate Cal Results"
                    // becomes "Flow Rate Cal" and then, on the next line, "Flow Rate Calibration".
                    var name = record.Name.Replace(" Results", "");

                    if (name == "Flow Rate Cal")
                        name = "Flow Rate Calibration";
                    if (name == "JP Protocol")
                        name = "SDBS Suitability";

                    // The analyzer object is attached only when its AnalyzerId is 0. Otherwise the
                    // result is linked by id alone. A record without a timestamp throws at
                    // TimeStamp.Value.
                    var protocol = new ProtocolResult
                    {
                        ProtocolTypeId = (int)record.ProtocolTypeId,
                        Name = name,
                        AnalyzerId = analyzer.AnalyzerId,
                        Analyzer = analyzer.AnalyzerId == 0 ? analyzer : null,
                        StartedDate = record.TimeStamp.Value,
                        ImportKey = record.ImportKey,
                        ProtocolResultExt = new ProtocolResultExt
                        {
                            Passed = record.Passed
                        }
                    };

                    protocol.ProtocolResultExt.FirmwareVersion = record.FirmwareVersion;

                    // Summary rows are built from the record's SummaryData and copied one by one
                    // into the result's own collection.
                    var summaries = NHImportUtilities.CreateResultSummary(record.SummaryData);

                    foreach (var summary in summaries)
                    {
                        protocol.ProtocolResultSummaries.Add(summary);
                    }

                    results.Add(protocol);
                }
            }
            catch (Exception e)
            {
                Log.Error(this, "Exception in CreateProtocolResults()", e);
                throw;
            }

            return results;
        }

        private List<VialResult> CreateVialResults(string analyzerSerialNumber, AnalyzerType analyzerType, NHDataContainer<NHDataHistoryRecord> data)
        {
            var results = new List<VialResult>();

            try
            {
                var analyzer = CreateOrFetchAnalyzer(analyzerSerialNumber, analyzerType);

               
                var recordsNew = new List<NHDataHistoryRecord>();
                var batches = data.Records.AsEnumerable().Batch(1000);

                foreach (var batch in batches)
                {
                    recordsNew.AddRange(SelvaRa.Services.Database.ProtocolDataService.FindNewVialRecords(batch, analyzer?.AnalyzerId));
                }

                foreach (var record in recordsNew)
                {
                    // Each new data-history record becomes one VialResult holding exactly one
                    // SampleResult. The step, repetition and rejection counts are fixed at 1, 1
                    // and 0.
                    var result = new VialResult
                    {
                        SampleName = record.SampleName,
                        StartedDate = null,
                        CompleteDate = record.TimeStamp,
                        ImportKey = record.ImportKey,
                        SampleTypeId = (int)GetSampleType(record.Mode),
                        VialModeId = (int?)GetVialModeType(record.Mode),
                        AnalyzerId = analyzer.AnalyzerId,
                        Analyzer = analyzer.AnalyzerId == 0 ? analyzer : null,
                        StepNumber = 1,
                        RepetitionCount = 1,
                        RejectionCount = 0,
                        OxidFlowRate = record.OxidizerFlowRate,
                        AcidFlowRate = record.AcidFlowRate,
                        AutoReagent = record.AutoReagent,
                        ICR = record.ICR
                    };

                    var sampleResult = new SampleResult
                    {
                        RepeatNum = 1,
                        IsReject = false,
                        Timestamp = record.TimeStamp.Value,
                        TC = record.TC,
                        IC = record.IC,
                        Temp = null
                    };

                    // TOC is not assigned directly. It goes through ConvertLodValues together with
                    // the analyzer type.
                    sampleResult.ConvertLodValues(analyzerType, record.TOC, null, null, false);

                    result.SampleResults.Add(sampleResult);

                    results.Add(result);
                }
            }
            catch (Exception e)
            {
                Log.Error(this, "Exception in CreateVialResults()", e);
                throw;
            }

            return results;
        }

        /// <summary>
        /// Mode is matched after trimming and lower-casing, so " TOC Cal " gives Standard. Any
        /// unlisted mode gives Sample, and a null mode throws at Trim.
        /// </summary>
        private Objects.Data.Constants.SampleType GetSampleType(string mode)
        {
            switch (mode.Trim().ToLower())
            {
                case "toc cal":
                    return SampleType.Standard;
                case "toc ver":
                    return SampleType.CheckStandard;
                default:
                    return SampleType.Sample;
            }
        }

        /// <summary>
        /// Online, timed and averaged map to their own types. The calibration, verification,
        /// suitability and grab modes listed below also map to Online, and anything else maps to
        /// Unknown. Every branch returns a value.
        /// </summary>
        private VialModeType? GetVialModeType(string mode)
        {
            switch (mode.Trim().ToLower())
            {
                case "online":
                    return VialModeType.Online;
                case "timed":
                    return VialModeType.Timed;
                case "averaged":
                    return VialModeType.Averaged;
                case "toc cal":
                case "toc ver":
                case "sys suit":
                case "grab":
                case "tc cal":
                case "ic cal":
                case "robust.":
                case "specif.":
                case "jp prot.":
                case "tc ver":
                case "ic ver":
                case "autor ver":
                    return VialModeType.Online;
                default:
                    return VialModeType.Unknown;
            }
        }

        /// <summary>
        /// Follows the same lookup, batch and convert pattern as the other Create methods, but
        /// filters through AuditDataService. UserID is stored as the audit's FullName.
        /// </summary>
        private List<DeviceAudit> CreateAuditResults(string analyzerSerialNumber, AnalyzerType analyzerType, NHDataContainer<NHAuditTrailRecord> data)
        {
            var results = new List<DeviceAudit>();

            try
            {
                var analyzer = CreateOrFetchAnalyzer(analyzerSerialNumber, analyzerType);

              
                var recordsNew = new List<NHAuditTrailRecord>();
                var batches = data.Records.AsEnumerable().Batch(1000);

                foreach (var batch in batches)
                {
                    recordsNew.AddRange(SelvaRa.Services.Database.AuditDataService.FindNewRecords(batch, analyzer?.AnalyzerId));
                }

                foreach (var record in recordsNew)
                {
                    var audit = new DeviceAudit
                    {
                        AnalyzerId = analyzer.AnalyzerId,
                        Analyzer = analyzer.AnalyzerId == 0 ? analyzer : null,
                        ActionId = record.ActionId,
                        FullName = record.UserID,
                        OldValue = record.OldValue,
                        NewValue = record.NewValue,
                        TimeStamp = record.TimeStamp.Value
                    };


                    results.Add(audit);
                }
            }
            catch (Exception e)
            {
                Log.Error(this, "Exception in CreateAuditResults()", e);
                throw;
            }

            return results;
        }

        private ImportAction SaveHistoryData(NHImportContainer container, AnalyzerType analyzerType)
        {
            // Here analyzer holds the DataHistory container. Its SerialNumber selects the analyzer
            // and its Records are the full parsed set.
            var analyzer = container.DataHistory;

            _progress?.StartStep(string.Format(DsResources.Progress_ImportingDeviceHistory, "900"));
            var data = CreateVialResults(analyzer.SerialNumber, analyzerType, analyzer);
            // The action is worked out from the new results against all parsed records, before
            // saving. A failed Create call throws, so nothing reaches the save.
            var impAction = GetImportAction(data, analyzer.Records);
            SelvaRa.Services.Database.ProtocolDataService.SaveVialResults(data, _progress?.StartAggregateSubProgress());
            _progress?.StepComplete();

            return impAction;
        }

        private ImportAction SaveProtocolHistory(NHImportContainer container, AnalyzerType analyzerType)
        {
            // Runs in the same order as SaveHistoryData: start the step, convert, work out the
            // action, save, complete the step.
            var analyzer = container.ProtocolHistory;

            _progress?.StartStep(string.Format(DsResources.Progress_ImportingDeviceProtocols, "900"));
            var data = CreateProtocolResults(analyzer.SerialNumber, analyzerType, analyzer);
            var impAction = GetImportAction(data, analyzer.Records);
            SelvaRa.Services.Database.ProtocolDataService.SaveProtocolResults(data, _progress?.StartAggregateSubProgress());
            _progress?.StepComplete();

            return impAction;
        }

        private ImportAction SaveAuditData(NHImportContainer container, AnalyzerType analyzerType)
        {
            // The audit container's own SerialNumber, read from row 3 by FillAuditTrail, selects
            // the analyzer.
            var analyzer = container.AuditTrail;

            _progress?.StartStep(string.Format(DsResources.Progress_ImportingDeviceAudits, "900"));
            var data = CreateAuditResults(analyzer.SerialNumber, analyzerType, analyzer);
            // The action compares the new audits with every parsed audit record before the save
            // runs.
            var impAction = GetImportAction(data, analyzer.Records);
            SelvaRa.Services.Database.AuditDataService.SaveDeviceAudits(data, _progress?.StartAggregateSubProgress());
            _progress?.StepComplete();

            return impAction;
        }
    }
}
