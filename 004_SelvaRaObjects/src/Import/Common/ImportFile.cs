/*
 * Describes one file queued for import. The constructor fixes the path and seeds defaults, and the
 * setters later fill in the detected source type, analyzer type, culture, encoding and versions.
 * The two static helpers decide from the source type alone whether a serial number and an analyzer
 * type can be expected inside the file. The matching Has properties apply that decision to this
 * instance.
 */
using System.Globalization;
using System.IO;
using System.Text;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Data.Constants.M500;

namespace SelvaRa.Objects.Import.Common
{
    public class ImportFile : IImportResultContainer
    {
        #region Constructors

        public ImportFile(string filePath)
        {
            FilePath = filePath;
            SourceType = ImportSourceType.Unknown;
            AnalyzerType = AnalyzerType.None;
            // US formatting, version 0, a placeholder firmware string and UTF-8 stay in effect
            // until a setter replaces them.
            CultureInfo = new CultureInfo("en-US");
            FileVersion = 0;
            FirmwareVersion = "---";
            Encoding = Encoding.UTF8;
        }

        #endregion

        #region Properties

        public string FilePath { get; }
        public ImportSourceType SourceType { get; set; }
        public string SourceTypeError { get; set; }
        /// <summary>
        /// A null, empty or whitespace-only error counts as no error.
        /// </summary>
        public bool HasSourceError => !string.IsNullOrWhiteSpace(SourceTypeError);
        public AnalyzerType AnalyzerType { get; set; }
        public M500ImportFileType? ImportFileType { get; set; }
        public CultureInfo CultureInfo { get; set; }
        public string AnalyzerSerialNumber { get; set; }
        public int FileVersion { get; set; }
        public string FirmwareVersion { get; set; }
        public bool HasKnownSerialNumber => SourceHasEmbeddedSerialNumber(SourceType);
        public bool HasKnownAnalyzerType => SourceHasEmbeddedAnalyzerType(SourceType);
        public ImportResult ImportResult { get; set; }
        public Encoding Encoding { get; set; }
        /// <summary>
        /// A null ImportFileType yields false rather than null.
        /// </summary>
        public bool IsSupportItem => ImportFileType?.IsSupportFile() == true;
        public string Name => Path.GetFileName(FilePath);

        #endregion

        #region Public Methods

        public static bool SourceHasEmbeddedSerialNumber(ImportSourceType sourceType)
        {
            // Returns true for every other value, including Unknown, so a freshly constructed file
            // reports a known serial number.
            return sourceType != ImportSourceType.M9_Archive && 
                   sourceType != ImportSourceType.M9_DB && 
                   sourceType != ImportSourceType.CheckPoint_Data_History && 
                   sourceType != ImportSourceType.CheckPoint_Calibration_History && 
                   sourceType != ImportSourceType.CheckPoint_Error_History;
        }

        public static bool SourceHasEmbeddedAnalyzerType(ImportSourceType sourceType)
        {
            // The excluded set differs from the serial-number check: M9_Archive and M9_DB lack
            // both, while DP2_DB, for example, lacks only the analyzer type.
            return sourceType != ImportSourceType.M9_Archive && 
                   sourceType != ImportSourceType.M9_DB && 
                   sourceType != ImportSourceType.DP2_DB &&
                   sourceType != ImportSourceType.DP2_Archive &&
                   sourceType != ImportSourceType.FHRL_Calibration_History;
        }

        #endregion
    }
}
