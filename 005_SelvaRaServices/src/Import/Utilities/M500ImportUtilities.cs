using SelvaRa.Library.Extensions;
using SelvaRa.Library.Logging;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Data.Constants.M500;
using SelvaRa.Objects.Import.Extensions;
using SelvaRa.Objects.Import.Common;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace SelvaRa.Services.Import.Utilities
{
    /// <summary>
    /// Collection of utility methods for M500 Importer Service.
    /// </summary>
    class M500ImportUtilities
    {
        /// <summary>
        /// The size of the export header in bytes.
        /// Needed to strip off the header when decrypting in the case of a single file.
        /// </summary>
        public const int ExportHeaderSize = 34;

        /// <summary>
        /// List of all M500 Import File types, to be cast as strings for searching file names.
        /// </summary>
        private List<M500ImportFileType> _fileTypes;

        /// <summary>
        /// Constructor to create a new instance of the M500ImportUtilities class.
        /// </summary>
        public M500ImportUtilities()
        {
            // Only types with a data group other than None are kept. Every name lookup and prefix
            // search in this class sees only these types.
            _fileTypes = Enum.GetValues(typeof(M500ImportFileType))
                .Cast<M500ImportFileType>()
                .Where(p => p.DataGroupType() != ImportDataType.None)
                .ToList();
        }

        /// <summary>
        /// Get if the filtered data types should include a specific file type.
        /// </summary>
        /// <param name="fileType">File type to check if should be included in the filtered data types.</param>
        /// <param name="selectedDataTypes">Import options selected.</param>
        /// <returns><c>true</c> if the file type should be included in the selected data types; else <c>false</c>.</returns>
        public bool IsSelectedType(M500ImportFileType fileType, ImportDataType selectedDataTypes)
        {
            var dataType = fileType.DataGroupType();
            // A type is included when the selection overlaps its group, or whenever the selection
            // holds PostData. Types grouped as Tests or Results are always included, whatever was
            // selected. ResultSummary is never included, even if its group is selected.
            return ((selectedDataTypes.HasAnyFlag(dataType | ImportDataType.PostData)) ||
                (dataType.HasAnyFlag(ImportDataType.Tests | ImportDataType.Results))) &&
                fileType != M500ImportFileType.ResultSummary;
        }

        /// <summary>
        /// Get file names filtered for selected data types from the base file names available.
        /// </summary>
        /// <param name="files">File names to filter based on selected data types.</param>
        /// <param name="selectedDataTypes">Import options selected.</param>
        /// <returns>M500 import files that match the selected data types.</returns>
        public List<string> GetFilteredFilenames(IEnumerable<string> files, ImportDataType selectedDataTypes)
        {
            List<string> filteredNames = GetNamesFromDataType(selectedDataTypes);

            // The match uses the file name alone, so directory names never affect it. StartsWith
            // here is case-sensitive and culture-sensitive.
            return files.Where(file => filteredNames.Any((filter) => Path.GetFileName(file).StartsWith(filter))).ToList();
        }

        /// <summary>
        /// Get files filtered for selected data types from the base files provided.
        /// </summary>
        /// <param name="files">Files to filter based on selected data types.</param>
        /// <param name="selectedDataTypes">Import options selected.</param>
        /// <returns>M500 import files that match the selected data types.</returns>
        public List<ImportFile> GetFilteredImportFiles(IEnumerable<ImportFile> files, ImportDataType selectedDataTypes)
        {
            // Decrypted API files always pass, whatever the selection. Other files pass only if a
            // file type was set on them.
            return files.Where(p => p.SourceType == ImportSourceType.Api500Decrypted ||
                (p.ImportFileType.HasValue && IsSelectedType(p.ImportFileType.Value, selectedDataTypes))).ToList();
        }

        /// <summary>
        /// Get a list of all M500 import files that match the selected data types.
        /// </summary>
        /// <param name="filteredDataTypes">Data types selected for import.</param>
        /// <returns>List of file names the directory should be checked for.</returns>
        public List<string> GetNamesFromDataType(ImportDataType filteredDataTypes)
        {
            // The result holds one prefix per selected type, in enum order. It is empty when
            // nothing qualifies, and then GetFilteredFilenames returns no files.
            return _fileTypes.Where(p => (IsSelectedType(p, filteredDataTypes)))
                .Select(p => p.PrefixFileName()).ToList();
        }

        /// <summary>
        /// Gets the type of the import file from the file name.
        /// </summary>
        /// <param name="fileName">Name of the file to get type from.</param>
        /// <returns>Import file type based on the file name.</returns>
        public M500ImportFileType GetImportFileTypeFromName(string fileName)
        {
            // The cast to nullable lets FirstOrDefault return null when no prefix matches.
            // GetValueOrDefault then yields the enum's zero value. The first match in enum order
            // wins, so a prefix that begins another type's prefix must come later in the enum.
            return _fileTypes.Cast<M500ImportFileType?>().FirstOrDefault(p =>
                fileName.StartsWith(p.Value.PrefixFileName()))
                .GetValueOrDefault();
        }

        /// <summary>
        /// Gets the type of the protocol from the file type.
        /// </summary>
        /// <param name="fileType">Type of the file to get protocol type from.</param>
        /// <returns>Protocol type based on the file type or system type if not a protocol.</returns>
        public ProtocolType GetProtocolTypeFromFileType(M500ImportFileType fileType)
        {
            // Unknown, and any group other than the three protocol groups, falls through to
            // System.
            if (fileType != M500ImportFileType.Unknown)
            {
                switch (fileType.DataGroupType())
                {
                    case ImportDataType.ProtocolVerse:
                        return ProtocolType.FortyEight;
                    case ImportDataType.ProtocolSpaced:
                        return ProtocolType.Raw;
                    case ImportDataType.ProtocolIf:
                        return ProtocolType.Postprandial;
                }
            }
            return ProtocolType.System;
        }

        /// <summary>
        /// Gets the type of the M500 protocol result summary based on file type and mode.
        /// </summary>
        /// <param name="fileType">Type of the file to get protocol result type from.</param>
        /// <param name="mode">Protocol mode used to pick between result variants.</param>
        /// <returns>M500 system protocol result type based on file type and mode.</returns>
        public M500SystemProtocolResultType GetResultSummaryTypeFromFileType(M500ImportFileType fileType, short? mode)
        {
            switch (fileType)
            {
                case M500ImportFileType.ReqResult:
                    // A null mode counts as 0, so only mode 14 picks the midnight variant.
                    return (mode ?? 0) == 14 ? M500SystemProtocolResultType.MidnightTest :
                        M500SystemProtocolResultType.TrackingTest;
                case M500ImportFileType.IfTest:
                    return M500SystemProtocolResultType.IfTest;

                case M500ImportFileType.SpacedTest:
                    return M500SystemProtocolResultType.SpacedTest;

                case M500ImportFileType.VerseTest:
                    return M500SystemProtocolResultType.VerseTest;

                case M500ImportFileType.FoodScoreResult:
                    return M500SystemProtocolResultType.FoodScoreTest;

                case M500ImportFileType.IfScoreResult:
                    return M500SystemProtocolResultType.IfScoreTest;

                case M500ImportFileType.FoodIfResult:
                    return M500SystemProtocolResultType.FoodIfTest;

                case M500ImportFileType.IfDataResult:
                    return M500SystemProtocolResultType.IfDataTest;

                case M500ImportFileType.HeartRatePeriodResult:
                    return M500SystemProtocolResultType.HeartRatePeriodTest;

                case M500ImportFileType.DailyScoresResult:
                    // Only mode 25 picks the extended daily score. A null mode counts as 0.
                    return (mode ?? 0) == 25 ? M500SystemProtocolResultType.DailyScoreExtendedTest :
                        M500SystemProtocolResultType.DailyScoreTest;

                case M500ImportFileType.ResultAnalysis:
                    return M500SystemProtocolResultType.ResultAnalysisTest;

                case M500ImportFileType.HbA1cResult:
                    return M500SystemProtocolResultType.HbA1cTest;

                case M500ImportFileType.EventDataResult:
                    return M500SystemProtocolResultType.EventDataTest;

                case M500ImportFileType.DiaryDataResult:
                    return M500SystemProtocolResultType.DiaryDataTest;

                case M500ImportFileType.OstBackup:
                    // Only mode 8 picks Eat7. Any other mode, including null, gives the snapshot.
                    return (mode ?? 0) == 8 ? M500SystemProtocolResultType.Eat7 : M500SystemProtocolResultType.OstSnapshot;

                case M500ImportFileType.HistoricalMeanBackup:
                    return M500SystemProtocolResultType.HistoricalMeanSnapshot;

                case M500ImportFileType.EstimationBackup:
                    return M500SystemProtocolResultType.EstimationSnapshot;

                case M500ImportFileType.HealthManagerBackup:
                    return M500SystemProtocolResultType.HealthManagerSnapshot;

                case M500ImportFileType.HrVariabilityResult:
                    return M500SystemProtocolResultType.HrvTest;
            }
            // File types not listed above, such as protocol or day-list files, fall back to
            // ResultSummary.
            return M500SystemProtocolResultType.ResultSummary;
        }

        /// <summary>
        /// Gets the file data for a single import file.
        /// </summary>
        /// <param name="importFile">Import file to get the single file encrypted data from.</param>
        /// <returns>Null if an exception; else encrypted data.</returns>
        public byte[] GetSingleFileEncryptedData(ImportFile importFile)
        {
            byte[] encryptedData = null;
            try
            {
                if (importFile.SourceType == ImportSourceType.Api500EncryptedSingle)
                {
                    var fileBytes = File.ReadAllBytes(importFile.FilePath);
                    int dataStart = ExportHeaderSize;
                    // Take does not copy the bytes. A file shorter than the header simply yields
                    // fewer header bytes.
                    var headerBytes = fileBytes.Take(dataStart);

                    // Bytes 17 to 19 of the header carry the version parts offset by 32. For
                    // example, bytes 33, 34 and 37 give 1, 2 and 5, which is formatted as
                    // "1.02.005". A byte below 32 gives a negative part. A file shorter than 20
                    // bytes makes ElementAt throw, which the catch below turns into a null return.
                    int majorVersion = headerBytes.ElementAt(17) - 32;
                    int minorVersion = headerBytes.ElementAt(18) - 32;
                    int buildNumber = headerBytes.ElementAt(19) - 32;

                    string firmwareVersion = "---";
                    // The version stays "---" unless at least one part is positive, so an all-32
                    // header or one with only negative parts keeps the placeholder.
                    if (majorVersion > 0 || minorVersion > 0 || buildNumber > 0)
                    {
                        // D2 and D3 zero-pad the minor and build parts. For example, 1, 2 and 5
                        // become "1.02.005". Values wider than the pad are printed in full.
                        firmwareVersion = majorVersion + "." + minorVersion.ToString("D2") + "." + buildNumber.ToString("D3");
                    }

                    importFile.FirmwareVersion = firmwareVersion;

                    // Files of version 1.2 may carry one byte less of header than expected; when the
                    // last header byte is zero, the data is taken to start one byte earlier.
                    if (importFile.ImportFileType == M500ImportFileType.EventDataResult &&
                        importFile.FileVersion == 102 &&
                        headerBytes.Last() == 0)
                    {
                        dataStart--;
                    }

                    // If the file is shorter than the header, Skip yields an empty array, not
                    // null.
                    encryptedData = fileBytes.Skip(dataStart).ToArray();
                }
                else
                {
                    // This throw is caught by the catch in this same method. A file of any other
                    // source type is therefore logged and returns null rather than reaching the
                    // caller.
                    throw new ArgumentException("Import file is not M500 single file type.", nameof(importFile));
                }
            }
            catch (Exception e)
            {
                Log.Error("Exception during CreateSingleFileZipDictionary", e);
            }

            return encryptedData;
        }
        #region File Type Utility

        /// <summary>
        /// Maps the M500 single file type to the ImportFileType seen in the Files tab.
        /// </summary>
        /// <param name="sourceType">Single file type to map.</param>
        /// <returns>Matching import file type, or unknown if there is none.</returns>
        public static M500ImportFileType MapFileType(M500SingleFileType sourceType)
        {
            // DietDays, RawCoefficients, Demographics and any unlisted value have no import
            // counterpart and map to Unknown.
            switch (sourceType)
            {
                case M500SingleFileType.VerseProtocol:
                    return M500ImportFileType.VerseProtocol;
                case M500SingleFileType.TrackingTest:
                    return M500ImportFileType.ReqResult;
                case M500SingleFileType.RawProtocol:
                    return M500ImportFileType.SpacedProtocol;
                case M500SingleFileType.Postprandial:
                    return M500ImportFileType.IfTest;
                case M500SingleFileType.Raw:
                    return M500ImportFileType.SpacedTest;
                case M500SingleFileType.PostprandialProtocol:
                    return M500ImportFileType.IfProtocol;
                case M500SingleFileType.DietDays:
                    return M500ImportFileType.Unknown;
                case M500SingleFileType.Summary:
                    return M500ImportFileType.ResultSummary;
                case M500SingleFileType.Verse:
                    return M500ImportFileType.VerseTest;
                case M500SingleFileType.VerseScore:
                    return M500ImportFileType.FoodScoreResult;
                case M500SingleFileType.RawScore:
                    return M500ImportFileType.IfScoreResult;
                case M500SingleFileType.PostprandialScore:
                    return M500ImportFileType.FoodIfResult;
                case M500SingleFileType.Diet:
                    return M500ImportFileType.DietDayList;
                case M500SingleFileType.PostprandialData:
                    return M500ImportFileType.IfDataResult;
                case M500SingleFileType.HeartRatePeriod:
                    return M500ImportFileType.HeartRatePeriodResult;
                case M500SingleFileType.DailyScores:
                    return M500ImportFileType.DailyScoresResult;
                case M500SingleFileType.ResultAnalysis:
                    return M500ImportFileType.ResultAnalysis;
                case M500SingleFileType.Hba1c:
                    return M500ImportFileType.HbA1cResult;
                case M500SingleFileType.Activity:
                    return M500ImportFileType.ActivityDayList;
                case M500SingleFileType.Event:
                    return M500ImportFileType.EventDataResult;
                case M500SingleFileType.Diary:
                    return M500ImportFileType.DiaryDataResult;
                case M500SingleFileType.OstSnapshot:
                    return M500ImportFileType.OstBackup;
                case M500SingleFileType.HistoricalMean:
                    return M500ImportFileType.HistoricalMeanBackup;
                case M500SingleFileType.RawCoefficients:
                    return M500ImportFileType.Unknown;
                case M500SingleFileType.Demographics:
                    return M500ImportFileType.Unknown;
                case M500SingleFileType.EstimationSnapshot:
                    return M500ImportFileType.EstimationBackup;
                case M500SingleFileType.HealthManager:
                    return M500ImportFileType.HealthManagerBackup;
                case M500SingleFileType.HeartRateVariability:
                    return M500ImportFileType.HrVariabilityResult;
                case M500SingleFileType.ActivityData:
                    return M500ImportFileType.ActivityBlockDataList;
                case M500SingleFileType.Duration:
                    return M500ImportFileType.DurationActivityData;
                case M500SingleFileType.HrAverages:
                    return M500ImportFileType.HrAverageActivityData;
                default:
                    return M500ImportFileType.Unknown;
            }
        }

        /// <summary>
        /// Converts the given version number to an integer.
        /// </summary>
        /// <param name="fileVersion">The file version to convert.</param>
        /// <returns>The integer representation of the version.</returns>
        public static int VersionToInt(Version fileVersion)
        {
            // Major is weighted by 100, so version 1.2 gives 102, the value the single-file header
            // check compares FileVersion against. A minor of 100 or more overlaps the next major:
            // 1.100 and 2.0 both give 200. A null version gives 0.
            return fileVersion != null ? (fileVersion.Major * 100) + fileVersion.Minor : 0;
        }

        #endregion
    }
}
