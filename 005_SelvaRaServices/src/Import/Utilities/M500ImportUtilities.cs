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
            // holds All.
            return selectedDataTypes.HasAnyFlag(dataType | ImportDataType.All);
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
            return files.Where(p => p.SourceType == ImportSourceType.M500_Zip ||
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
            if (fileType != M500ImportFileType.NONE)
            {
                switch (fileType.DataGroupType())
                {
                    case ImportDataType.Calibration_History:
                        return ProtocolType.Calibration;
                    case ImportDataType.Verification_History:
                        return ProtocolType.Verification;
                    case ImportDataType.Validation_History:
                        return ProtocolType.Validation;
                }
            }
            return ProtocolType.User;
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
                case M500ImportFileType.ACCURACY_PRECISION_VERIFICATION:
                    // A null mode counts as 0, so only mode 14 picks the midnight variant.
                    return (mode ?? 0) == 14 ? M500SystemProtocolResultType.LowLevelAccuracyPrecision :
                        M500SystemProtocolResultType.AccuracyPrecision;
                case M500ImportFileType.CELL_CALIBRATION_VERIFICATION:
                    return M500SystemProtocolResultType.CellCalibrationVerification;

                case M500ImportFileType.CONDUCTIVITY_LINEARITY:
                    return M500SystemProtocolResultType.ConductivityLinearity;

                case M500ImportFileType.MULTI_POINT_CONDUCTIVITY_CALIBRATION:
                    return M500SystemProtocolResultType.MpConductivityCalibration;

                case M500ImportFileType.MULTI_POINT_TOC_CALIBRATION:
                    return M500SystemProtocolResultType.MpTocCalibration;

                case M500ImportFileType.ONLINE_TOC_LOD_LOQ:
                    return M500SystemProtocolResultType.OnlineTocLodLoq;

                case M500ImportFileType.RESISTANCE_VERIFICATION:
                    return M500SystemProtocolResultType.ResistanceVerification;

                case M500ImportFileType.ROBUSTNESS:
                    return M500SystemProtocolResultType.Robustness;

                case M500ImportFileType.SAMPLE_CONDUCTIVITY_VERIFICATION:
                    return M500SystemProtocolResultType.SampleConductivityVerification;

                case M500ImportFileType.SAMPLE_CONDUCTIVITY_AUTOZERO:
                    // Only mode 25 picks the extended daily score. A null mode counts as 0.
                    return (mode ?? 0) == 25 ? M500SystemProtocolResultType.UpwSampleConductivityAutozero :
                        M500SystemProtocolResultType.SampleConductivityAutozero;

                case M500ImportFileType.SDBS_SUITABILITY:
                    return M500SystemProtocolResultType.SdbsSuitability;

                case M500ImportFileType.SDBS_SUITABILITY_WITH_CONDUCTIVITY:
                    return M500SystemProtocolResultType.SdbsSuitabilityWithConductivity;

                case M500ImportFileType.SINGLE_POINT_SAMPLE_CONDUCTIVITY_CALIBRATION:
                    return M500SystemProtocolResultType.SpSampleConductivityCalibration;

                case M500ImportFileType.SPECIFICITY:
                    return M500SystemProtocolResultType.Specificity;

                case M500ImportFileType.SINGLE_POINT_TOC_CALIBRATION:
                    // Only mode 8 picks Eat7. Any other mode, including null, gives the snapshot.
                    return (mode ?? 0) == 8 ? M500SystemProtocolResultType.LowLevelSpTocCalibration : M500SystemProtocolResultType.SpTocCalibration;

                case M500ImportFileType.SYSTEM_SUITABILITY:
                    return M500SystemProtocolResultType.SystemSuitability;

                case M500ImportFileType.TC_IC_CONDUCTIVITY_AUTOZERO:
                    return M500SystemProtocolResultType.TcIcConductivityAutozero;

                case M500ImportFileType.TOC_AUTOZERO:
                    return M500SystemProtocolResultType.TocAutozero;

                case M500ImportFileType.TOC_LINEARITY:
                    return M500SystemProtocolResultType.TocLinearity;
            }
            // File types not listed above, such as protocol or day-list files, fall back to
            // ResultSummary.
            return M500SystemProtocolResultType.None;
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
                if (importFile.SourceType == ImportSourceType.M500_Single_File)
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
                    if (importFile.ImportFileType == M500ImportFileType.SINGLE_POINT_SAMPLE_CONDUCTIVITY_CALIBRATION &&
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
                case M500SingleFileType.AUDIT_TRAIL_FILE:
                    return M500ImportFileType.AUDIT_TRAIL;
                case M500SingleFileType.ACCURACY_PRECISION_FILE:
                    return M500ImportFileType.ACCURACY_PRECISION_VERIFICATION;
                case M500SingleFileType.ERROR_FILE:
                    return M500ImportFileType.ERROR_HISTORY;
                case M500SingleFileType.CELL_CAL_VER_FILE:
                    return M500ImportFileType.CELL_CALIBRATION_VERIFICATION;
                case M500SingleFileType.COND_LINEARITY_FILE:
                    return M500ImportFileType.CONDUCTIVITY_LINEARITY;
                case M500SingleFileType.SIGNATURES_FILE:
                    return M500ImportFileType.SIGNATURES;
                case M500SingleFileType.LEVEL1_DATA_FILE:
                    return M500ImportFileType.NONE;
                case M500SingleFileType.ONLINE_RESULT_FILE:
                    return M500ImportFileType.ONLINE_DATA_HISTORY;
                case M500SingleFileType.MP_COND_CAL_FILE:
                    return M500ImportFileType.MULTI_POINT_CONDUCTIVITY_CALIBRATION;
                case M500SingleFileType.MP_TOC_CAL_FILE:
                    return M500ImportFileType.MULTI_POINT_TOC_CALIBRATION;
                case M500SingleFileType.ONLINE_TOC_LOD_LOQ_FILE:
                    return M500ImportFileType.ONLINE_TOC_LOD_LOQ;
                case M500SingleFileType.RESISTANCE_VER_FILE:
                    return M500ImportFileType.RESISTANCE_VERIFICATION;
                case M500SingleFileType.ACCESS_LEVEL_FILE:
                    return M500ImportFileType.ACCESS_LEVEL_LIST;
                case M500SingleFileType.ROBUSTNESS_FILE:
                    return M500ImportFileType.ROBUSTNESS;
                case M500SingleFileType.SAMPLE_COND_VER_FILE:
                    return M500ImportFileType.SAMPLE_CONDUCTIVITY_VERIFICATION;
                case M500SingleFileType.SAMPLE_COND_AUTOZERO_FILE:
                    return M500ImportFileType.SAMPLE_CONDUCTIVITY_AUTOZERO;
                case M500SingleFileType.SDBS_SUIT_TOC_FILE:
                    return M500ImportFileType.SDBS_SUITABILITY;
                case M500SingleFileType.SDBS_SUIT_COND_FILE:
                    return M500ImportFileType.SDBS_SUITABILITY_WITH_CONDUCTIVITY;
                case M500SingleFileType.USER_LIST_FILE:
                    return M500ImportFileType.USER_LIST;
                case M500SingleFileType.SP_COND_CAL_FILE:
                    return M500ImportFileType.SINGLE_POINT_SAMPLE_CONDUCTIVITY_CALIBRATION;
                case M500SingleFileType.SPECIFICITY_FILE:
                    return M500ImportFileType.SPECIFICITY;
                case M500SingleFileType.SP_TOC_CAL_FILE:
                    return M500ImportFileType.SINGLE_POINT_TOC_CALIBRATION;
                case M500SingleFileType.SYSTEM_SUIT_FILE:
                    return M500ImportFileType.SYSTEM_SUITABILITY;
                case M500SingleFileType.METHOD_LIST_FILE:
                    return M500ImportFileType.NONE;
                case M500SingleFileType.SYSTEM_CONSTANTS_FILE:
                    return M500ImportFileType.NONE;
                case M500SingleFileType.TCIC_COND_AUTOZERO_FILE:
                    return M500ImportFileType.TC_IC_CONDUCTIVITY_AUTOZERO;
                case M500SingleFileType.TOC_AUTOZERO_FILE:
                    return M500ImportFileType.TOC_AUTOZERO;
                case M500SingleFileType.TOC_LINEARITY:
                    return M500ImportFileType.TOC_LINEARITY;
                case M500SingleFileType.IBUTTON_HISTORY_FILE:
                    return M500ImportFileType.IBUTTON_HISTORY;
                case M500SingleFileType.SYSTEM_SETTINGS_FILE:
                    return M500ImportFileType.UNIT_TEST;
                case M500SingleFileType.GRAB_RESULT_FILE:
                    return M500ImportFileType.GRAB_DATA_HISTORY;
                default:
                    return M500ImportFileType.NONE;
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
