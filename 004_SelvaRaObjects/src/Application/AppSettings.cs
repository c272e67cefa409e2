/*
 * Aggregates the application's user settings: locale, print, report header, export, import and
 * protection options. The constructor fills every sub-settings object and the display, graph and
 * export-type flags with defaults, so a new instance has no null sub-objects. Among the
 * reference-typed properties, only PotD and the two password arrays start null.
 */
using SelvaRa.Objects.Data.Constants;

namespace SelvaRa.Objects.Application
{
    public class AppSettings
    {
        public const int Version = 1;

        public AppSettings()
        {
            Locale = new LocaleDisplaySettings();
            PrintOptions = new PrintOptions();
            ReportHeader = new ReportHeaderSettings();
            ExportPaths = new ExportPathSettings();
            ExportPrefixes = new ExportPrefixSettings();
            ImportSettings = new ImportSettings();

            // Each call builds the same flag combination. The three display sets are enum values,
            // so later changing one does not affect the others.
            AppDisplay = GetDefaultVisibility();
            PrintDisplay = GetDefaultVisibility();
            ExportDisplay = GetDefaultVisibility();
            DefaultReportGraphs = GetDefaultGraphs();
            EnabledExportTypes = GetDefaultEnabledExportTypes();
        }

        public LocaleDisplaySettings Locale { get; set; }
        public PrintOptions PrintOptions { get; set; }
        public ReportHeaderSettings ReportHeader { get; set; }
        public ExportPathSettings ExportPaths { get; set; }
        public ExportPrefixSettings ExportPrefixes { get; set; }
        public ImportSettings ImportSettings { get; set; }

        public DisplayDataType AppDisplay { get; set; }
        public DisplayDataType PrintDisplay { get; set; }
        public DisplayDataType ExportDisplay { get; set; }
        public GraphDataType DefaultReportGraphs { get; set; }
        /// <summary>
        /// The constructor does not set this, so it starts at the enum's zero value, unlike
        /// PrintOptions.Orientation, which is set to BestFit.
        /// </summary>
        public PrintOrientation PrintOrientation { get; set; }

        public ExportFormat EnabledExportTypes { get; set; }

        public bool HasPdfPassword { get; set; }
        /// <summary>
        /// The password bytes are left out of JSON while the Has flags are kept, so after a JSON
        /// round trip a flag can be true with its array null.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public byte[] PdfPassword { get; set; }
        public bool HasExcelPassword { get; set; }
        [Newtonsoft.Json.JsonIgnore]
        public byte[] ExcelPassword { get; set; }

        public EncryptionMode PdfEncryptionMode { get; set; }
        public EncryptionMode ExcelEncryptionMode { get; set; }

        public PasswordOfTheDay PotD { get; set; }

        /// <summary>
        /// The flags are combined with bitwise OR. Adding a value here changes the starting set the
        /// constructor assigns.
        /// </summary>
        public static DisplayDataType GetDefaultVisibility() =>
            DisplayDataType.LotNumber | DisplayDataType.SampleType | DisplayDataType.AcidRate | DisplayDataType.OxidRate
            | DisplayDataType.AnalyzerSN | DisplayDataType.TOC | DisplayDataType.TC | DisplayDataType.IC
            | DisplayDataType.RCond | DisplayDataType.Temp | DisplayDataType.TCond | DisplayDataType.AnalyzerType
            | DisplayDataType.SampleResultProtocol | DisplayDataType.SampleResultMode | DisplayDataType.AnalyzerName;

        public static GraphDataType GetDefaultGraphs() => GraphDataType.Toc | GraphDataType.Tc | GraphDataType.Ic
            | GraphDataType.RCond | GraphDataType.Temp | GraphDataType.TCond;

        public static ExportFormat GetDefaultEnabledExportTypes() => ExportFormat.Text | ExportFormat.Csv
            | ExportFormat.Pdf | ExportFormat.Xlsx | ExportFormat.Jpg | ExportFormat.Png;
    }
}
