using SelvaRa.Library;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.DataPro.Constants;
using SelvaRa.Objects.Formatting;
using AnalyzerType = SelvaRa.Objects.Data.Constants.AnalyzerType;
using SampleType = SelvaRa.Objects.Data.Constants.SampleType;

namespace SelvaRa.ViewModels.Pages.DataHistory
{
    /// <summary>
    /// Class used for database connected controls. Simple format that can be bound to ListView controls.
    /// </summary>
    public class SampleResultVM : Notifier
    {
        /// <summary>
        /// Builds every display string once at construction, since all properties are get-only.
        /// VialResult and VialResult.Analyzer are dereferenced without null checks below, so a
        /// result must arrive with both loaded.
        /// </summary>
        public SampleResultVM(SampleResult sampleResult)
        {
            SampleResultId = sampleResult.SampleResultId;
            // A missing VialResult maps to sample type 0 here, but that guard does not carry over:
            // line 22 dereferences VialResult directly.
            SampleType sampleType = (SampleType)(sampleResult.VialResult?.SampleTypeId ?? 0);
            AnalyzerType analyzerType = sampleResult.VialResult.AnalyzerType;

            // "---" is the shared placeholder for any value that is missing, so an empty cell
            // never appears in the grid.
            Timestamp = DateFormatter.ToTimestamp(sampleResult.Timestamp, "---");
            SampleName = sampleResult.VialResult?.SampleName;
            SampleType = EnumNames.GetName(sampleType);
            RepNumber = StringFormat.FallbackIfNull(sampleResult.RepeatNum?.ToString(), "---");
            // Both false and null render as an empty cell; only an explicit true marks the row
            // with "X".
            IsReject = sampleResult.IsReject == true ? "X" : string.Empty;
            // The same LimitFlags value is cast to LodDataType for TOC, rCond and tCond, so one
            // flag set drives the limit-of-detection marking of all three columns.
            Toc = NumberFormat.TocLod(sampleResult.TOC, analyzerType, (LodDataType)sampleResult.LimitFlags, true, "---");
            Ic = NumberFormat.IC(sampleResult.IC, true, "---");
            Tc = NumberFormat.TC(sampleResult.TC, true, "---");
            RCond = NumberFormat.RCondLod(sampleResult.RCond, analyzerType, (LodDataType)sampleResult.LimitFlags, true, "---");
            // Resistivity and tRes both pass 4 to the formatter so the two columns stay
            // consistent.
            Res = NumberFormat.Res(sampleResult.Res, true, 4, "---");
            Temperature = NumberFormat.Temperature(sampleResult.Temp, true, "---");
            TCond = NumberFormat.TCondLod(sampleResult.TCond, analyzerType, (LodDataType)sampleResult.LimitFlags, true, "---");
            TRes = NumberFormat.Res(sampleResult.TRes, true, 4, "---");
            // VialModeId is nullable; it is cast to VialModeType only when it has a value,
            // otherwise the placeholder is shown.
            SampleMode = (sampleResult.VialResult.VialModeId != null) ? EnumNames.GetName((VialModeType)sampleResult.VialResult.VialModeId) : "---";
            ProtocolName = sampleResult.VialResult.ProtocolResult?.Name ?? "---";
            AnalyzerName = sampleResult.VialResult.Analyzer.AnalyzerName ?? "---";

            AnalyzerType = EnumNames.GetName(sampleResult.VialResult.AnalyzerType);
            AnalyzerSN = sampleResult.VialResult.Analyzer.SerialNumber ?? "---";

            // Placement is looked up at the sample's own timestamp, so a device later moved to
            // another site still reports where it stood when measured.
            var history = sampleResult.VialResult.Analyzer.GetHistoryAtEvent(sampleResult.Timestamp);

            Region = StringFormat.FallbackIfNull(history?.Region?.Description, "---");
            Site = StringFormat.FallbackIfNull(history?.Site?.Description, "---");
            // Location is read with a null-conditional, like Region and Site, so a history
            // with no Location is covered by the placeholder.
            Location = StringFormat.FallbackIfNull(history?.Location?.Description, "---");

            CondAlgorithm = EnumNames.GetName(sampleResult.VialResult.CondAlgorithmEnum);
            // A missing slow flush counts as zero so the sum still has a value. For example, fast
            // 30 plus no slow gives 30, not null.
            var slowFlushTime = sampleResult.VialResult.SlowFlushTime ?? 0;
            FlushTime = NumberFormat.FlushTime(sampleResult.VialResult.FastFlushTime + slowFlushTime, true, "---");
        }

        /// <summary>
        /// Table id.
        /// </summary>
        public long SampleResultId { get; }

        /// <summary>
        /// Timestamp formatted to local time
        /// </summary>
        public string Timestamp { get; }

        /// <summary>
        /// The string value of the sample name. May have a default value assigned if not provided by the user.
        /// </summary>
        public string SampleName { get; }

        /// <summary>
        /// Sample type string value. Example: StandardMember, StandardCheck, Clean, Sample, Blank, ControlMember, ControlCheck
        /// </summary>
        public string SampleType { get; }

        /// <summary>
        /// Repetition ID for this vial.
        /// </summary>
        public string RepNumber { get; }

        /// <summary>
        /// X-up the reject column.
        /// </summary>
        public string IsReject { get; }

        /// <summary>
        /// Converted TOC value and concatenated with the TOC LOD and GOOD flags if necessary.
        /// </summary>
        public string Toc { get; }

        /// <summary>
        /// Formatted IC value.
        /// </summary>
        public string Ic { get; }

        /// <summary>
        /// Formatted TC value.
        /// </summary>
        public string Tc { get; }

        /// <summary>
        /// Formatted rCond value.
        /// </summary>
        public string RCond { get; }

        /// <summary>
        /// Formatted resistivity value.
        /// </summary>
        public string Res { get; }

        /// <summary>
        /// Formatted Temperature value.
        /// </summary>
        public string Temperature { get; }

        /// <summary>
        /// Formatted tCond value.
        /// </summary>
        public string TCond { get; }

        /// <summary>
        /// Formatted tRes value.
        /// </summary>
        public string TRes { get; }

        /// <summary>
        /// Sample mode string name.
        /// </summary>
        public string SampleMode { get; }

        /// <summary>
        /// Protocol name.
        /// </summary>
        public string ProtocolName { get; }

        /// <summary>
        /// Analyser name.
        /// </summary>
        public string AnalyzerName { get; }

        /// <summary>
        /// Analyser type string name. Example: TOC500, nTOC, TN500
        /// </summary>
        public string AnalyzerType { get; }

        /// <summary>
        /// Analyser serial number.
        /// </summary>
        public string AnalyzerSN { get; }

        /// <summary>
        /// Region description.
        /// </summary>
        public string Region { get; }

        /// <summary>
        /// Site description.
        /// </summary>
        public string Site { get; }

        /// <summary>
        /// Location description.
        /// </summary>
        public string Location { get; }

        /// <summary>
        /// Conductivity algorithm.
        /// </summary>
        public string CondAlgorithm { get; }

        /// <summary>
        /// Formatted flush time.
        /// </summary>
        public string FlushTime { get; }

        /// <summary>
        /// Analyser model.
        /// </summary>
        public string AnalyzerModel { get; }

    }
}
