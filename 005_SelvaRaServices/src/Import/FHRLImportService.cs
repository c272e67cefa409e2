/*
 * Imports the encrypted history files exported by FHRL and FHRLe analyzers and saves their
 * contents as vial or protocol results. Import rejects the whole batch if any file has another
 * analyzer type, keeps only files that match the selected data types, and passes each one to
 * ImportResultFile. For each file, CreateImportContainer decrypts the rows with the shared
 * BlowFish2 instance and parses them into a data history or a calibration history. The matching
 * Save method then converts only the records not already stored for that analyzer into entities
 * and hands them to ProtocolDataService. Import sets _timeZone, which the parsing steps read, so
 * ImportResultFile relies on Import having run first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using static MoreLinq.Extensions.BatchExtension;

using SelvaRa.Library.Data.Format;
using SelvaRa.Library.Extensions;
using SelvaRa.Library.Logging;
using SelvaRa.Library.Security;
using SelvaRa.Localization;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Import;
using SelvaRa.Objects.Import.Common;
using SelvaRa.Objects.Import.Extensions;
using SelvaRa.Objects.Import.FHRL;
using SelvaRa.Services.Database;
using SelvaRa.Services.Import.Utilities;
using SelvaRa.Services.Parsing;

namespace SelvaRa.Services.Import
{
    public class FHRLImportService : ImportServiceBase
    {
        #region Fields

        /// <summary>
        /// One cipher instance serves every file this service reads, and GetDecryptedLine receives
        /// it for each line.
        /// </summary>
        private BlowFish2 _blowFish = new BlowFish2();

        #endregion

        #region Constructors

        public FHRLImportService()
        { }

        #endregion

        #region Methods

        public override bool Import(List<ImportFile> importFiles, TimeZoneInfo timeZone, ImportDataType selectedDataTypes)
        {
            // Read later by FillDataHistory, FillCalibrationHistory and FHRLParser to rebuild
            // timestamps in this zone.
            _timeZone = timeZone;

            var filesToImport = importFiles.Where(x => x.AnalyzerType == AnalyzerType.FHRL || x.AnalyzerType == AnalyzerType.FHRLe).ToList();
            var skippedFiles = importFiles.Except(filesToImport);

            // A single file of another analyzer type aborts the whole call before any file is
            // imported.
            if (skippedFiles.Any())
            {
                Log.Error("Invalid Analyzer Types found: " + string.Join(",", skippedFiles) + " | Valid types are 500RL or 500RLe");
                return false;
            }

            var validFiles = new List<ImportFile>();

            // Without All, a data history file is kept only if Data_History is selected, and a
            // calibration history file only if any one of the three protocol history flags is
            // selected. Files of any other source type are dropped. For example, selecting only
            // Calibration_History keeps calibration files and skips every data history file.
            if (!selectedDataTypes.HasFlag(ImportDataType.All)) // Not selecting all, so find only matching files
                validFiles.AddRange(importFiles.Where(x => (x.SourceType == ImportSourceType.FHRL_Data_History && selectedDataTypes.HasFlag(ImportDataType.Data_History)) ||
                    (x.SourceType == ImportSourceType.FHRL_Calibration_History && selectedDataTypes.HasAnyFlag(ImportDataType.Verification_History | ImportDataType.Validation_History | ImportDataType.Calibration_History)))); //Match ChemSet Data Type from UI
            else validFiles.AddRange(importFiles); //Select All

            // Each kept file is handled by ImportResultFile, which records the outcome on the file
            // itself.
            ForEachImportFile(validFiles, _token, (importFile) =>
            {
                ImportResultFile(importFile, selectedDataTypes);
            });
            // All over an empty list is true, so a selection that keeps no files still reports
            // success.
            return validFiles.All(p => p.ImportResult.Success);
        }

        public void ImportResultFile(ImportFile importFile, ImportDataType selectedDataTypes)
        {
            var success = false;
            var result = ImportAction.NotExecuted;
            string error = null;
            // Set once the file has been decrypted and parsed, so the general catch can tell a
            // loading failure from a saving failure.
            var loadingFile = false;

            try
            {
                var numSteps = 3; //Load device file / Save data / Updating Session
                _progress?.StartFileImport(importFile, numSteps);

                Log.Info(string.Format("Importing {0} results from: {1} | DataType: {2}", importFile.AnalyzerType, importFile.FilePath, selectedDataTypes));

                _progress?.StartStep(string.Format(DsResources.Progress_LoadingDeviceData, "500RL"));
                //Create container for all history data and analyzer settings and profiles from the exported file
                var importContainer = CreateImportContainer(importFile, selectedDataTypes);
                _progress?.StepComplete();
                loadingFile = true;

                // CheckCanContinue receives result and success by ref and decides whether saving
                // goes ahead.
                if (CheckCanContinue(ref result, ref success))
                {
                    // A source type that matches neither case leaves result as NotExecuted but is
                    // still marked successful.
                    switch (importFile.SourceType)
                    {
                        case ImportSourceType.FHRL_Data_History:
                            result = SaveHistoryData(importContainer.DataHistory, importFile.AnalyzerType);
                            break;
                        case ImportSourceType.FHRL_Calibration_History:
                            result = SaveCalibrationData(importContainer.CalHistory, importFile.AnalyzerType);
                            break;
                    }
                    // Reached only if saving did not throw. Errors caught inside the Create
                    // methods are logged there and then rethrown to the catch below.
                    success = true;
                }
            }
            catch (AnalyzerLicenseException ex)
            {
                Log.Error(this, $"Not enough analyzer licenses. ({ex.AdditionalLicensesRequired})", ex);
                error = DsResources.Import_ErrorAnalyzerLicenses.FormatWith(ex.AdditionalLicensesRequired);
            }
            catch (Exception ex)
            {
                Log.Error(this, "Exception in ImportResultFile()", ex);
                // A failure in CreateImportContainer leaves loadingFile false and reports a
                // loading error. A failure in a Save method reports a saving error.
                error = (loadingFile) ? DsResources.Import_ErrorSaving : DsResources.Import_ErrorLoading;
            }

            // Runs after both the success path and the caught-exception paths, so each file gets a
            // result and its progress entry is closed.
            SetResult(importFile, success, result, error);
            _progress?.FileImportComplete();
        }

        /// <summary>
        /// Create a container of everything we're going to save, including analyzer and protocol data, and all the settings files.
        /// </summary>
        internal FHRLImportContainer CreateImportContainer(ImportFile importFile, ImportDataType selectedDataTypes)
        {
            var container = new FHRLImportContainer();
            try
            {
                // The whole file is read into a list, and GetDecryptedLine moves position forward
                // through it. Each call adds one decrypted row until every byte has been consumed.
                var bytes = File.ReadAllBytes(importFile.FilePath).ToList();
                var rows = new List<string>();
                var position = 0;
                while (position < bytes.Count)
                    rows.Add(ImportUtilities.GetDecryptedLine(_blowFish, ref bytes, ref position));

                switch (importFile.SourceType)
                {
                    case ImportSourceType.FHRL_Data_History:
                        // Data history is parsed only when All or Data_History is selected;
                        // otherwise the container's DataHistory stays unfilled.
                        if (selectedDataTypes.HasAnyFlag(ImportDataType.All | ImportDataType.Data_History))
                            FillDataHistory(container.DataHistory, rows, importFile.AnalyzerType);
                        break;
                    case ImportSourceType.FHRL_Calibration_History:
                        // Calibration files are always parsed here; filtering by protocol type
                        // happens inside FillCalibrationHistory.
                        FillCalibrationHistory(container.CalHistory, rows, selectedDataTypes);
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.Error("Exception in CreateImportContainer", ex);
                // The partly filled container is emptied and the exception is rethrown to
                // ImportResultFile, which reports it as a loading error.
                container.Clear();
                throw;
            }
            return container;
        }

        private void FillDataHistory(FHRLDataHistory data, List<string> rows, AnalyzerType analyzerType)
        {
            // Row 0 holds a leading field followed by header ids. GetRange(1, 3) takes the second
            // to fourth comma fields, so a row with fewer than four fields throws.
            data.HeaderIds.AddRange(rows[0].Split(',').ToList().GetRange(1, 3));

            data.AnalyzerDescription = rows[1];

            // Rows 3 to 6 are label,value pairs, and the value after the first comma is taken; row
            // 2 is not read. Row 7 is parsed whole as the creation timestamp.
            data.Version = rows[3].Split(',')[1];
            data.SerialNumber = rows[4].Split(',')[1];
            data.Location = rows[5].Split(',')[1];
            data.UserId = rows[6].Split(',')[1];
            data.CreatedDate = UtcParser.RebuildTimestampWithOffset(rows[7].ToNullableUtcDateOffset(), _timeZone);

            // Row 8 holds the column names the record maps by; every row after it is a
            // measurement record.
            var splitRows = rows.Skip(8); //Data Rows (actual historic data readings)
            data.Records.AddRange(ImportUtilities.GetRecords<FHRLDataHistoryRecord>(splitRows, _timeZone, true, hasHeader: true));
            // Any analyzer type other than FHRL is labelled 500RLe.
            string analzyerStr = analyzerType == AnalyzerType.FHRL ? "500RL" : "500RLe";
            // Every record gets the same sample name, e.g. "500RL Sample" for FHRL files.
            data.Records.ForEach(x => x.SampleName = analzyerStr + " Sample");
        }
        private void FillCalibrationHistory(FHRLCalHistory data, List<string> rows, ImportDataType selectedDataTypes)
        {
            data.HeaderIds.AddRange(rows[0].Split(',').ToList().GetRange(1, 3));

            data.AnalyzerDescription = rows[1];

            data.SerialNumber = rows[3].Split(',')[1];
            data.Location = rows[4].Split(',')[1];
            // Unlike the data history layout, the timestamp here is the second field of row 5.
            data.CreatedDate = UtcParser.RebuildTimestampWithOffset(rows[5].Split(',')[1].ToNullableUtcDateOffset(), _timeZone);

            var parser = new FHRLParser(_timeZone);
            // A parsed protocol is kept when the flag for its type is selected, or when All is
            // selected. For example, with only Validation_History set, Verification and
            // Calibration protocols are dropped.
            var protocolRecords = parser.ParseProtocols(rows).Where(
                g => (g.ProtocolTypeId == ProtocolType.Verification && selectedDataTypes.HasFlag(ImportDataType.Verification_History)) ||
                     (g.ProtocolTypeId == ProtocolType.Validation && selectedDataTypes.HasFlag(ImportDataType.Validation_History)) ||
                     (g.ProtocolTypeId == ProtocolType.Calibration && selectedDataTypes.HasFlag(ImportDataType.Calibration_History)) ||
                     selectedDataTypes.HasAnyFlag(ImportDataType.All));

            foreach (var record in protocolRecords)
            {
                // Each vial then gets its part number entry from the record by VialId, after both
                // parse calls have run on that record.
                parser.ParsePartNumberDetails(record);
                parser.ParseVialSampleData(record);

                foreach (var vialRecord in record.VialRecords)
                    vialRecord.VialPN = record.FindVialPartNumber(vialRecord.VialId);

                record.DataRows.Clear(); //We don't need to store this for CalHistory as it has already stored in the VialRecords List
            }
            data.ProtocolRecords.AddRange(protocolRecords);
        }


        /// <summary>
        /// Builds one ProtocolResult for each protocol not already stored for the analyzer,
        /// including its vial sets, its vial results with their samples, and its summary items.
        /// </summary>
        private List<ProtocolResult> CreateProtocolResults(string analyzerSerialNumber, AnalyzerType analyzerType, FHRLCalHistory data)
        {
            var protocolResults = new List<ProtocolResult>();

            try
            {
                var analyzer = CreateOrFetchAnalyzer(analyzerSerialNumber, analyzerType);

                var protocolRecords = new List<FHRLProtocolRecord>();
                // Records are checked against stored data in batches of 1000, so 2500 records take
                // three calls (1000, 1000, 500). Only the records returned as new are converted.
                foreach (var batch in data.ProtocolRecords.AsEnumerable().Batch(1000))
                    protocolRecords.AddRange(ProtocolDataService.FindNewProtocolRecords(batch, analyzer?.AnalyzerId));

                foreach (var record in protocolRecords)
                {
                    // When the analyzer's AnalyzerId is 0, the analyzer object itself is attached;
                    // otherwise only its id links the result. TimeStamp.Value throws for a record
                    // with no timestamp, and the catch below handles it.
                    var protocolResult = new ProtocolResult
                    {
                        ProtocolTypeId = (int)record.ProtocolTypeId,
                        Name = record.Name,

                        AnalyzerId = analyzer.AnalyzerId,
                        Analyzer = (analyzer.AnalyzerId == 0) ? analyzer : null,

                        StartedDate = record.TimeStamp.Value,
                        ImportKey = record.ImportKey,

                        ProtocolResultExt = new ProtocolResultExt()
                    };

                    protocolResult.ProtocolResultExt.FirmwareVersion = record.Version;
                    protocolResult.ProtocolResultExt.Passed = record.Passed;

                    //Not all Protocols will have part number details, for calibration protocol this is where we find the Standards Info (PT/IC/Water etc.)
                    foreach (var partNumberDetail in record.PartNumberDetails)
                    {
                        // The byte cast keeps only the low eight bits, so set numbers are expected
                        // to lie between 0 and 255.
                        protocolResult.ProtocolVialSets.Add(new ProtocolVialSet
                        {
                            Order = (byte)partNumberDetail.SetNumber,
                            PartNumber = partNumberDetail.PartNumber,
                            LotNumber = partNumberDetail.LotNumber,
                            ExpirationDate = partNumberDetail.ExpirationDate
                        });
                    }

                    //From the Vial Data
                    short stepNumber = 1;
                    // Steps are numbered in vial order, starting at 1: the first vial is step 1,
                    // the second step 2.
                    foreach (var vialRecord in record.VialRecords)
                    {
                        var vialResult = new VialResult
                        {
                            AnalyzerId = analyzer.AnalyzerId,
                            Analyzer = (analyzer.AnalyzerId == 0) ? analyzer : null,

                            StepNumber = stepNumber++,

                            VialResultExt = new VialResultExt()
                        };

                        vialResult.Fill(vialRecord);

                        // Part number, lot and expiry from the matched vial entry override
                        // whatever Fill set; vials without a match keep Fill's values.
                        if (vialRecord.VialPN != null)
                        {
                            vialResult.PartNumber = vialRecord.VialPN.PartNumber;
                            vialResult.LotNumber = vialRecord.VialPN.LotNumber;
                            vialResult.ExpirationDate = vialRecord.VialPN.ExpirationDate;
                        }

                        foreach (var sample in vialRecord.SampleRecords)
                        {
                            var sampleResult = new SampleResult
                            {
                                IsReject = sample.IsReject,
                                RepeatNum = sample.RepeatNum,
                                TC = sample.TC,
                                IC = sample.IC,
                                RCond = null,
                                Temp = null,
                                Timestamp = sample.TimeStamp.Value,
                            };

                            // Calibration samples pass an empty string for RCond and false for
                            // both flags, whereas data history passes the record's RCond and its
                            // invalid-temperature flag.
                            sampleResult.ConvertLodValues(analyzerType, sample.TOC, "", sample.TCond, false, false);

                            vialResult.SampleResults.Add(sampleResult);
                        }

                        protocolResult.VialResults.Add(vialResult);
                    }

                    //Add Summary
                    var summaryOrder = 1;
                    // Summary items keep the order of the record's SummaryData, numbered from 1.
                    foreach (var summaryItem in record.SummaryData)
                    {
                        protocolResult.ProtocolResultSummaryItems.
                            Add(new ProtocolResultSummaryItem
                            { Description = summaryItem.Description, Result = summaryItem.ValueResultString, Order = summaryOrder++ });
                    }

                    protocolResults.Add(protocolResult);
                }
            }
            catch (Exception ex)
            {
                Log.Error(this, "Exception in CreateProtocolResults()", ex);
                // On any error the list is emptied and the exception rethrown, so nothing is
                // saved for this file.
                protocolResults?.Clear();
                throw;
            }
            return protocolResults;
        }

        /// <summary>
        /// Builds one VialResult with exactly one SampleResult for each data history record not
        /// already stored for the analyzer. Batching works as in CreateProtocolResults.
        /// </summary>
        private List<VialResult> CreateVialResults(string analyzerSerialNumber, AnalyzerType analyzerType, FHRLDataHistory data)
        {
            var results = new List<VialResult>();

            try
            {
                var analyzer = CreateOrFetchAnalyzer(analyzerSerialNumber, analyzerType);

                var dataHistoryRecords = new List<FHRLDataHistoryRecord>();
                foreach (var batch in data.Records.AsEnumerable().Batch(1000))
                    dataHistoryRecords.AddRange(ProtocolDataService.FindNewVialRecords(batch, analyzer?.AnalyzerId));

                foreach (var record in dataHistoryRecords)
                {
                    var result = new VialResult
                    {
                        SampleName = record.SampleName,
                        CompleteDate = record.TimeStamp,
                        ImportKey = record.ImportKey,
                        SampleTypeId = (int)GetSampleType(record.Mode),
                        VialModeId = (int?)GetVialModeType(record.Mode),
                        AnalyzerId = analyzer.AnalyzerId,
                        Analyzer = (analyzer.AnalyzerId == 0) ? analyzer : null,
                        StepNumber = 1,
                        RepetitionCount = 1,
                        RejectionCount = 0
                    };

                    //There doesnt seem to be anything like 'Rejected Samples / RepeatedSample' boolean 
                    bool invalidTemp = record.Temp != null && record.Temp == 0;
                    var sampleResult = new SampleResult()
                    {
                        RepeatNum = 1, //assume all samples before are valid
                        IsReject = false,
                        Timestamp = record.TimeStamp.Value,
                        TC = record.TC,
                        IC = record.IC,
                        Temp = invalidTemp ? null : record.Temp

                    };
                    sampleResult.ConvertLodValues(analyzerType, record.TOC, record.RCond, record.TCond, invalidTemp);

                    result.SampleResults.Add(sampleResult);

                    results.Add(result);
                }
            }
            catch (Exception ex)
            {
                Log.Error(this, "Exception in CreateVialResults()", ex);
                // Emptying the list and rethrowing means nothing from this file reaches
                // SaveVialResults.
                results?.Clear();
                throw;
            }
            return results;
        }

        private ImportAction SaveHistoryData(FHRLDataHistory data, AnalyzerType analyzerType)
        {
            _progress?.StartStep(string.Format(DsResources.Progress_ImportingDeviceHistory, "500RL"));
            var analyses = CreateVialResults(data.SerialNumber, analyzerType, data);
            // The import action is worked out from the converted results against every parsed
            // record, before anything is saved.
            var result = GetImportAction(analyses, data.Records);

            ProtocolDataService.SaveVialResults(analyses, _progress?.StartAggregateSubProgress());

            _progress?.StepComplete();
            return result;
        }
        private ImportAction SaveCalibrationData(FHRLCalHistory data, AnalyzerType analyzerType)
        {
            _progress?.StartStep(string.Format(DsResources.Progress_ImportingDeviceProtocols, "500RL"));

            var protocols = CreateProtocolResults(data.SerialNumber, analyzerType, data);
            // Same order as SaveHistoryData: convert the new protocols, work out the action, then
            // save with a sub-progress reporter.
            var result = GetImportAction(protocols, data.ProtocolRecords);
            ProtocolDataService.SaveProtocolResults(protocols, _progress?.StartAggregateSubProgress());

            _progress?.StepComplete();
            return result;
        }

        /// <summary>
        /// The mode is trimmed and lower-cased, so " TOC Ver " matches "toc ver". "sys suit" maps
        /// to Unknown, the same as unlisted modes, and a null mode throws at Trim.
        /// </summary>
        private Objects.Data.Constants.SampleType GetSampleType(string mode)
        {
            switch (mode.Trim().ToLower())
            {
                case "toc cal":
                    return SampleType.TOC_Calibration;
                case "toc ver":
                    return SampleType.TOC_Verification;
                case "sys suit":
                    return SampleType.Unknown;
                case "linearity":
                    return SampleType.Linearity;
                default:
                    return SampleType.Unknown;
            }
        }
        /// <summary>
        /// Both "on-line" and "online" give Online, and the protocol-style modes all count as Grab.
        /// Unlisted modes return Unknown rather than null, even though the return type allows null.
        /// </summary>
        private VialModeType? GetVialModeType(string mode)
        {
            switch (mode.Trim().ToLower())
            {
                case "on-line":
                case "online":
                    return VialModeType.Online;
                case "grab":
                case "jp protocol":
                case "robustness":
                case "specificity":
                case "toc cal":
                case "toc ver":
                case "sys suit":
                case "linearity":
                    return VialModeType.Grab;
                case "timed":
                    return VialModeType.Timed;
                case "averaged":
                    return VialModeType.Averaged;
                default:
                    return VialModeType.Unknown;
            }
        }
        #endregion
    }
}
