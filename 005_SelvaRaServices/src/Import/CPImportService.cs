using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using SelvaRa.Library.Data.Format;
using SelvaRa.Library.Extensions;
using SelvaRa.Library.Logging;
using SelvaRa.Localization;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Import;
using SelvaRa.Objects.Import.Common;
using SelvaRa.Objects.Import.CP;
using SelvaRa.Objects.Import.Extensions;
using SelvaRa.Services.Database;
using SelvaRa.Services.Import.Utilities;
using static MoreLinq.Extensions.BatchExtension;

namespace SelvaRa.Services.Import
{
    /// <summary>
    /// Imports the plain CSV exports of a CheckPoint analyzer. The files carry no serial number, so it
    /// comes from the user. Each file starts with one header row that tells its kind:
    /// data history "Mode,Time,TOC,Conductivity,Temperature" then one reading a row;
    /// error history "Time,Error,Count,Description" then one error a row;
    /// calibration history "Calibration,Time,Item,Value,..." then one protocol a row: its name, time and
    /// the summary items as name and value pairs.
    /// </summary>
    public class CPImportService : ImportServiceBase
    {
        public const string DataHistoryHeader = "Mode";
        public const string ErrorHistoryHeader = "Time";
        public const string CalibrationHistoryHeader = "Calibration";

        /// <summary>
        /// Tells the kind of a CheckPoint file from its header row, or Unknown when the row is none of
        /// the three.
        /// </summary>
        public static ImportSourceType DetectSourceType(string headerRow)
        {
            var cells = (headerRow ?? string.Empty).Split(',').Select(c => c.Trim().Trim('"')).ToArray();
            if (cells.Length >= 5 && cells[0].Equals(DataHistoryHeader, StringComparison.OrdinalIgnoreCase))
                return ImportSourceType.CheckPoint_Data_History;
            if (cells.Length == 4 && cells[0].Equals(ErrorHistoryHeader, StringComparison.OrdinalIgnoreCase))
                return ImportSourceType.CheckPoint_Error_History;
            if (cells.Length >= 2 && cells[0].Equals(CalibrationHistoryHeader, StringComparison.OrdinalIgnoreCase))
                return ImportSourceType.CheckPoint_Calibration_History;
            return ImportSourceType.Unknown;
        }

        public override bool Import(List<ImportFile> importFiles, TimeZoneInfo timeZone, ImportDataType selectedDataTypes)
        {
            _timeZone = timeZone;

            var skippedFiles = importFiles.Where(x => x.AnalyzerType != AnalyzerType.CheckPoint).ToList();
            if (skippedFiles.Any())
            {
                Log.Error("Invalid Analyzer Types found: " + string.Join(",", skippedFiles.Select(f => f.Name)) + " | Valid type is CheckPoint");
                return false;
            }

            // All keeps every file; otherwise a file is kept only when its kind of data is selected.
            var validFiles = selectedDataTypes.HasFlag(ImportDataType.All)
                ? importFiles
                : importFiles.Where(x => (x.SourceType == ImportSourceType.CheckPoint_Data_History && selectedDataTypes.HasFlag(ImportDataType.Data_History)) ||
                                         (x.SourceType == ImportSourceType.CheckPoint_Error_History && selectedDataTypes.HasFlag(ImportDataType.Error_History)) ||
                                         (x.SourceType == ImportSourceType.CheckPoint_Calibration_History && selectedDataTypes.HasFlag(ImportDataType.Calibration_History))).ToList();

            ForEachImportFile(validFiles, _token, importFile => ImportResultFile(importFile));
            return validFiles.All(p => p.ImportResult?.Success == true);
        }

        public void ImportResultFile(ImportFile importFile)
        {
            var success = false;
            var result = ImportAction.NotExecuted;
            string error = null;
            var loadingFile = false;

            try
            {
                _progress?.StartFileImport(importFile, 2);
                Log.Info($"Importing {importFile.AnalyzerType} results from: {importFile.FilePath}");

                _progress?.StartStep(string.Format(DsResources.Progress_LoadingDeviceData, "CheckPoint"));
                var container = CreateImportContainer(importFile);
                _progress?.StepComplete();
                loadingFile = true;

                if (CheckCanContinue(ref result, ref success))
                {
                    switch (importFile.SourceType)
                    {
                        case ImportSourceType.CheckPoint_Data_History:
                            result = SaveHistoryData(container, importFile);
                            break;
                        case ImportSourceType.CheckPoint_Error_History:
                            result = SaveErrorData(container, importFile);
                            break;
                        case ImportSourceType.CheckPoint_Calibration_History:
                            result = SaveCalibrationData(container, importFile);
                            break;
                    }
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
                error = loadingFile ? DsResources.Import_ErrorSaving : DsResources.Import_ErrorLoading;
            }

            SetResult(importFile, success, result, error);
            _progress?.FileImportComplete();
        }

        /// <summary>
        /// Reads the file into a container. A header row that does not match the file's source type
        /// throws, so the file ends as a loading error.
        /// </summary>
        public CPImportContainer CreateImportContainer(ImportFile importFile)
        {
            var container = new CPImportContainer();
            var rows = File.ReadAllLines(importFile.FilePath, importFile.Encoding).Where(r => !string.IsNullOrWhiteSpace(r)).ToList();
            if (rows.Count == 0 || DetectSourceType(rows[0]) != importFile.SourceType)
                throw new InvalidDataException($"'{importFile.Name}' is not a CheckPoint {importFile.SourceType} file.");

            var dataRows = rows.Skip(1);
            switch (importFile.SourceType)
            {
                case ImportSourceType.CheckPoint_Data_History:
                    container.DataHistoryRecords.AddRange(ImportUtilities.GetRecords<CPDataHistoryRecord>(dataRows, _timeZone, true));
                    container.DataHistoryRecords.ForEach(x => x.SampleName = "CheckPoint Sample");
                    break;
                case ImportSourceType.CheckPoint_Error_History:
                    container.ErrorRecords.AddRange(ImportUtilities.GetRecords<CPErrorHistoryRecord>(dataRows, _timeZone, true));
                    break;
                case ImportSourceType.CheckPoint_Calibration_History:
                    container.ProtocolRecords.AddRange(dataRows.Select(ParseProtocol));
                    break;
            }

            return container;
        }

        private CPProtocolRecord ParseProtocol(string row)
        {
            var cells = row.Split(',').Select(c => c.Trim().Trim('"')).ToArray();
            var record = new CPProtocolRecord
            {
                Name = cells[0],
                ProtocolTypeId = ProtocolType.Calibration,
                TimeStamp = UtcParser.RebuildTimestampWithOffset(cells[1].ToNullableUtcDateOffset(), _timeZone)
            };
            for (var i = 2; i + 1 < cells.Length; i += 2)
                record.SummaryData.Add(new KeyValuePair<string, string>(cells[i], cells[i + 1]));
            return record;
        }

        private ImportAction SaveHistoryData(CPImportContainer data, ImportFile importFile)
        {
            _progress?.StartStep(string.Format(DsResources.Progress_ImportingDeviceHistory, "CheckPoint"));
            var results = new List<VialResult>();
            var analyzer = CreateOrFetchAnalyzer(importFile.AnalyzerSerialNumber, importFile.AnalyzerType, true);

            var records = new List<CPDataHistoryRecord>();
            foreach (var batch in data.DataHistoryRecords.Batch(1000))
                records.AddRange(ProtocolDataService.FindNewVialRecords(batch, analyzer?.AnalyzerId));

            foreach (var record in records)
            {
                var result = new VialResult
                {
                    SampleName = record.SampleName,
                    CompleteDate = record.TimeStamp,
                    ImportKey = record.ImportKey,
                    SampleTypeId = (int)SampleType.Sample,
                    VialModeId = (int)(record.Mode?.Trim().Equals("grab", StringComparison.OrdinalIgnoreCase) == true ? VialModeType.Grab : VialModeType.Online),
                    AnalyzerId = analyzer.AnalyzerId,
                    Analyzer = analyzer.AnalyzerId == 0 ? analyzer : null,
                    StepNumber = 1,
                    RepetitionCount = 1,
                    RejectionCount = 0
                };

                var invalidTemp = record.Temp == 0;
                var sampleResult = new SampleResult
                {
                    RepeatNum = 1,
                    IsReject = false,
                    Timestamp = record.TimeStamp.Value,
                    Temp = invalidTemp ? null : record.Temp
                };
                sampleResult.ConvertLodValues(importFile.AnalyzerType, record.TOC, record.RCond, null, invalidTemp);
                result.SampleResults.Add(sampleResult);
                results.Add(result);
            }

            var action = GetImportAction(results, data.DataHistoryRecords);
            ProtocolDataService.SaveVialResults(results, _progress?.StartAggregateSubProgress());
            _progress?.StepComplete();
            return action;
        }

        private ImportAction SaveErrorData(CPImportContainer data, ImportFile importFile)
        {
            _progress?.StartStep(string.Format(DsResources.Progress_ImportingDeviceErrors, "CheckPoint"));
            var analyzer = CreateOrFetchAnalyzer(importFile.AnalyzerSerialNumber, importFile.AnalyzerType, true);

            var records = new List<CPErrorHistoryRecord>();
            foreach (var batch in data.ErrorRecords.Batch(1000))
                records.AddRange(DeviceErrorDataService.FindNewRecords(batch, analyzer?.AnalyzerId));

            var errors = records.Select(record => new DeviceErrorHistory
            {
                AnalyzerId = analyzer.AnalyzerId,
                Analyzer = analyzer.AnalyzerId == 0 ? analyzer : null,
                EventDate = record.TimeStamp,
                ErrorCode = record.ErrorCode
            }).ToList();

            var action = GetImportAction(errors, data.ErrorRecords);
            DeviceErrorDataService.SaveDeviceErrors(errors, _progress?.StartAggregateSubProgress());
            _progress?.StepComplete();
            return action;
        }

        private ImportAction SaveCalibrationData(CPImportContainer data, ImportFile importFile)
        {
            _progress?.StartStep(string.Format(DsResources.Progress_ImportingDeviceProtocols, "CheckPoint"));
            var analyzer = CreateOrFetchAnalyzer(importFile.AnalyzerSerialNumber, importFile.AnalyzerType, true);

            var records = new List<CPProtocolRecord>();
            foreach (var batch in data.ProtocolRecords.Batch(1000))
                records.AddRange(ProtocolDataService.FindNewProtocolRecords(batch, analyzer?.AnalyzerId));

            var protocols = new List<ProtocolResult>();
            foreach (var record in records)
            {
                var protocol = new ProtocolResult
                {
                    ProtocolTypeId = (int)record.ProtocolTypeId,
                    Name = record.Name,
                    AnalyzerId = analyzer.AnalyzerId,
                    Analyzer = analyzer.AnalyzerId == 0 ? analyzer : null,
                    StartedDate = record.TimeStamp.Value,
                    ImportKey = record.ImportKey,
                    ProtocolResultExt = new ProtocolResultExt { FirmwareVersion = importFile.FirmwareVersion }
                };

                var order = 1;
                foreach (var item in record.SummaryData)
                    protocol.ProtocolResultSummaryItems.Add(new ProtocolResultSummaryItem { Description = item.Key, Result = item.Value, Order = order++ });
                protocols.Add(protocol);
            }

            var action = GetImportAction(protocols, data.ProtocolRecords);
            ProtocolDataService.SaveProtocolResults(protocols, _progress?.StartAggregateSubProgress());
            _progress?.StepComplete();
            return action;
        }
    }
}
