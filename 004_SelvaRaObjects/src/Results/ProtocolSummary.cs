/*
 * Holds the display model for one protocol result, together with the factory that chooses an
 * analyzer-specific subclass and the row, test and table types the summaries are built from. The
 * constructor records the analyzer, protocol type, result type and localized name, then calls the
 * virtual FillSystemProtocol. The base implementation shows the top-level summary items as raw
 * rows. ProtocolTest subclasses set Calculations and OverallResults and use Format and ToPassFail
 * so that missing values show the shared fallback text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Formatting;
using SelvaRa.Objects.Import.Extensions;
using SelvaRa.Objects.Results.M500;
using SelvaRa.Localization;

namespace SelvaRa.Objects.Results
{
    public class ProtocolSummary
    {
        /// <summary>
        /// Both fields are assigned before FillSystemProtocol runs, so overrides can read them.
        /// </summary>
        protected readonly ProtocolResult _protocol;
        protected readonly bool _isForReport;

        public ProtocolSummary(ProtocolResult protocol, bool isForReport = false)
        {
            _protocol = protocol;
            _isForReport = isForReport;

            AnalyzerType = _protocol.Analyzer.AnalyzerTypeEnum;
            ProtocolType = (ProtocolType)_protocol.ProtocolTypeId;
            // A null ProtocolResultExt or a null type id both give the enum's default value
            // instead of throwing.
            ResultType = (M9SystemProtocolResultType?) _protocol.ProtocolResultExt?.SystemResultTypeId ?? default(M9SystemProtocolResultType);
            ProtocolName = StringFormat.LocalizedProtocolName(AnalyzerType, _protocol.Name ?? string.Empty);

            // This is a virtual call from a constructor, so an override runs after the derived
            // class's field initializers but before its constructor body.
            FillSystemProtocol(protocol);
        }

        protected virtual void FillSystemProtocol(ProtocolResult protocol)
        {
            var testResults = new List<ProtocolTestResult>();

            // Items with a non-null ProtocolResultSummaryId are excluded from the raw rows; each
            // row gets an empty test name.
            foreach (ProtocolResultSummaryItem summaryItem in protocol.ProtocolResultSummaryItems.Where(p => p.ProtocolResultSummaryId == null))
            {
                testResults.Add(new ProtocolTestResult(AnalyzerType, string.Empty, summaryItem, _isForReport));
            }

            RawResults = testResults.AsReadOnly();
            ShowRawResults = true;
            ShowProtocolName = true;
            // This replaces the localized name set in the constructor with the raw Name, which may
            // be null.
            ProtocolName = protocol.Name;
        }

        protected AnalyzerType AnalyzerType { get; }
        protected ProtocolType ProtocolType { get; }
        protected M9SystemProtocolResultType ResultType { get; }

        public bool ShowProtocolName { get; protected set; }
        public string ProtocolName { get; protected set; }

        public bool ShowCalibrationResults { get; protected set; }
        public bool ShowCalibrationRowPassFailColumn { get; protected set; }
        public IEnumerable<CalibrationSummaryDataRow> CalibrationResults { get; protected set; }

        /// <summary>
        /// This is computed on every read: a null or empty Tests gives false.
        /// </summary>
        public bool ShowProtocolTests => Tests?.Any() == true;
        public bool ShowTestName { get; protected set; }
        public IEnumerable<ProtocolTest> Tests { get; protected set; }

        public bool ShowRawResults { get; protected set; }
        public IEnumerable<ProtocolTestResult> RawResults { get; protected set; }

        public bool ShowPassFailResult { get; protected set; }
        public string PassFail { get; protected set; }

        public bool ShowAppliedResult { get; protected set; }
        public string AppliedRejected { get; protected set; }
    }

    public static class ProtocolSummaryFactory
    {
        /// <summary>
        /// The choice depends only on the analyzer type; types not listed get the base summary with
        /// raw rows. A null Analyzer throws here.
        /// </summary>
        public static ProtocolSummary Create(ProtocolResult protocol, bool isForReport)
        {
            switch (protocol.Analyzer.AnalyzerTypeEnum)
            {
                case AnalyzerType.M9:
                case AnalyzerType.M9e:
                case AnalyzerType.M5310C:
                    return new M9ProtocolSummary(protocol, isForReport);

                case AnalyzerType.M500:
                case AnalyzerType.M500e:
                    return new M500ProtocolSummary(protocol, isForReport);

                case AnalyzerType._900:
                case AnalyzerType._5310C:
                    return new Dp900ProtocolSummary(protocol, isForReport);

                case AnalyzerType.FHRLe:
                case AnalyzerType.FHRL:
                    return new FHRLProtocolSummary(protocol, isForReport);

                default:
                    return new ProtocolSummary(protocol, isForReport);
            }
        }
    }

    public class ProtocolTestResult
    {
        public ProtocolTestResult(string description, string result)
        {
            Description = description;
            Result = result;
        }

        public ProtocolTestResult(AnalyzerType analyzerType, string testName, ProtocolResultSummaryItem item, bool isForReport = false)
        {
            // Localized items get their description and value through StringFormat, with "---"
            // passed as the fallback; non-localized items are copied unchanged.
            Description = item.IsLocalized
                              ? StringFormat.ResultSummaryDescription(analyzerType, item.Description)
                              : item.Description;
            Result = item.IsLocalized
                         ? StringFormat.ResultSummaryValue(analyzerType, testName, item.Description, item.Result, "---")
                         : item.Result;

            // Only the "\r\n" sequence is turned into an HTML line break; a lone "\n" stays as it
            // is.
            if (isForReport)
            {
                Result = Result.Replace("\r\n", "<br />");
            }
        }

        public bool HasDescription => !string.IsNullOrWhiteSpace(Description);
        public string Description { get; }
        public string Result { get; }
    }

    public abstract class ProtocolTest
    {
        public ProtocolTest()
        {
            // The lists start empty so that the Has* flags are false until a subclass assigns its
            // read-only results.
            Calculations = new List<ProtocolTestResult>();
            OverallResults = new List<ProtocolTestResult>();
        }

        public string TestName { get; protected set; }
        public string CalculationName { get; protected set; }
        public M9CalculationType CalculationType { get; protected set; }
        public string CalculationImage { get; protected set; }
        public bool ShowEquation { get; protected set; }

        public bool HasCalculations => Calculations?.Any() == true;
        public bool HasOverallResults => OverallResults?.Any() == true;
        public bool HasCalculationsAndResults => HasCalculations && HasOverallResults;

        /// <summary>
        /// A null TableData makes the lifted comparison false rather than throwing.
        /// </summary>
        public bool HasTableData => TableData?.Rows.Count > 0;
        public bool HasTableDataAndLineData => HasTableData && (HasCalculations || HasOverallResults);

        public IEnumerable<ProtocolTestResult> Calculations { get; protected set; }
        public IEnumerable<ProtocolTestResult> OverallResults { get; protected set; }
        public ProtocolTable TableData { get; protected set; }


        protected string FallbackValue => DsResources.Summary_NotAvailable;

        /// <summary>
        /// Each value is run through StringFormat.FallbackIfNull with FallbackValue before
        /// formatting. An array passed explicitly as the params argument is modified in place.
        /// </summary>
        public string Format(string format, params string[] values)
        {
            for (int i = 0; i < values.Length; i++)
            {
                values[i] = StringFormat.FallbackIfNull(values[i], FallbackValue);
            }
            return string.Format(format, values);
        }

        /// <summary>
        /// The text is converted with ToBoolOrNull and rendered by StringFormat.PassFail, which is
        /// also given FallbackValue.
        /// </summary>
        public string ToPassFail(string value)
        {
            return StringFormat.PassFail(value.ToBoolOrNull(), FallbackValue);
        }
    }

    public class ProtocolTable
    {
        /// <summary>
        /// Header and Rows cannot be reassigned, but their contents are filled by whoever builds
        /// the table.
        /// </summary>
        public ProtocolTable()
        {
            Header = new List<string>();
            Rows = new List<ProtocolTableRow>();
        }

        public List<string> Header { get; }

        public List<ProtocolTableRow> Rows { get; }
    }

    public class ProtocolTableRow : List<string>
    {
        public ProtocolTableRow()
        {
        }

        /// <summary>
        /// Copies the given cell values into the new row.
        /// </summary>
        public ProtocolTableRow(IEnumerable<string> rowData) : base (rowData)
        {
            
        }
    }
}
