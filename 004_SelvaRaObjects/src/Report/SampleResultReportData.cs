/*
 * Builds a sample-results report from a saved SampleResultReport. Fill copies the summary fields,
 * turns each stored signature into a printable SignatureRecord, and derives the workflow status
 * and signature block. It then orders the samples by analyzer rank and serial number and splits
 * them into one SampleHistoryReportAnalyzerRecord per distinct analyzer identity. AnalyzerId
 * defines that identity, including where the analyzer was at each sample's time, and
 * GetAnalyzerRank supplies the primary sort key.
 */
namespace SelvaRa.Objects.Report
{
    using System.Collections.Generic;
    using System.Linq;
    using SelvaRa.Library.Extensions;
    using SelvaRa.Localization;
    using SelvaRa.Objects.Application.Settings;
    using SelvaRa.Objects.Data;
    using SelvaRa.Objects.Data.Constants;
    using AnalyzerType = SelvaRa.Objects.Data.Constants.AnalyzerType;
    using SelvaRa.Objects.Formatting;
    using Newtonsoft.Json;
    using System;
    using static SelvaRa.Objects.Data.Extensions.SignatureReasonExtensions;
    using static SelvaRa.Objects.Data.Constants.EnumExtensions;

    public class SampleResultReportData : ReportDataBase
    {
        public ReportLabels Labels { get; set; }
        public List<string> TableHeaders { get; set; }
        public List<SampleHistoryReportAnalyzerRecord> AnalyzerRecords { get; set; }
        public SampleResultReportSummaryData SummaryData { get; set; }
        public List<SignatureRecord> Signatures { get; set; }
        public string WorkflowStatus { get; set; }
        public string HandwrittenSignature { get; set; }
        public bool HasSignatures { get; set; }
        /// <summary>
        /// Newtonsoft serialization skips the raw samples. AnalyzerRecords, which is not ignored,
        /// holds the grouped sample data.
        /// </summary>
        [JsonIgnore]
        public IEnumerable<SampleResult> Samples { get; set; }

        public SampleResultReportData(ReportSettings settings) : base(settings)
        {
            Labels = new ReportLabels();
            TableHeaders = new List<string>();
            AnalyzerRecords = new List<SampleHistoryReportAnalyzerRecord>();
            Signatures = new List<SignatureRecord>();
            SummaryData = new SampleResultReportSummaryData();
        }

        public void Fill(SampleResultReport sr)
        {
            SummaryData.Fill(sr);

            foreach (var signature in sr.Signatures)
            {
                // The printed signature line is left empty unless FillSignatureLine is on. The
                // comment is replaced by the no-comment text only when it is null or empty and
                // FillBlankCommentLine is on.
                var signatureLine = ActiveSettings.Instance.FillSignatureLine ? string.Format(DsResources.Export_ElectronicSignature, signature.FullName) : "";
                var comment = string.IsNullOrEmpty(signature.Comment) && ActiveSettings.Instance.FillBlankCommentLine ? DsResources.Export_NoComment : signature.Comment;
                // The image becomes a data URI only when bytes are present; a null image, null
                // bytes or zero length all give an empty string.
                var image = signature.Image?.ImageBytes?.Length > 0 ? $"data:image/jpg;base64,{Convert.ToBase64String(signature.Image.ImageBytes)}" : string.Empty;

                Signatures.Add(new SignatureRecord
                {
                    Name = signature.FullName,
                    Signature = signatureLine,
                    SignatureImageAsBase64 = image,
                    Date = DateFormatter.ToTimestamp(signature.Timestamp),
                    Comments = comment,
                    Reason = signature.GetLocalizedReason(),
                    Workflow = ((SignatureActionType?)signature.Action).SignatureWorkflowDescription()
                });
            }

            // Review or approval is detected only through the ReviewSampleResults and
            // ApproveSampleResults action codes; other signature actions leave the second argument
            // false.
            WorkflowStatus = StringFormat.GetReportWorkflowStatus(sr.WorkflowComplete, sr.Signatures.Any(p => p.Action == (int)SignatureActionType.ReviewSampleResults || p.Action == (int)SignatureActionType.ApproveSampleResults));

            if (Settings.IncludeSignatureBlock)
            {
                HandwrittenSignature = DsResources.Report_HandwrittenSignature;
            }
            else
            {
                HandwrittenSignature = null;
            }
            // True when at least one electronic signature exists or the handwritten block is
            // turned on.
            HasSignatures = Signatures.Any() || HandwrittenSignature != null;

            // Samples holds a deferred query, so each later enumeration re-runs the ordering over
            // SampleResultReportItems. Samples with no vial result or analyzer get the Default
            // rank, and the serial number only breaks ties within a rank.
            Samples = sr.SampleResultReportItems.Select(p => p.SampleResult).OrderBy(p => GetAnalyzerRank(p.VialResult?.Analyzer?.AnalyzerTypeEnum)).ThenBy(p => p.VialResult?.Analyzer?.SerialNumber);

            FillHeaderFooter(Samples);

            // One analyzer record is built per distinct AnalyzerId tuple and filled with every
            // sample whose tuple is equal. Tuple equality compares component by component, so all
            // samples lacking an analyzer fall into a single group.
            foreach (var sample in Samples.DistinctBy(p => AnalyzerId(p)))
            {
                var analyzerHistoryRecord = new SampleHistoryReportAnalyzerRecord();
                analyzerHistoryRecord.Fill(Samples.Where(p => AnalyzerId(p).Equals(AnalyzerId(sample))));
                AnalyzerRecords.Add(analyzerHistoryRecord);
            }
        }

        /// <summary>
        /// The date range runs from the earliest sample timestamp to the latest, whatever the
        /// ordering set in Fill; with no samples the tertiary description is left unchanged.
        /// </summary>
        public void FillHeaderFooter(IEnumerable<SampleResult> samples)
        {
            base.FillHeaderFooter(ReportType.Sample_Report);
            var ordered = samples.OrderBy(p => p.Timestamp).ToList();
            var first = ordered.FirstOrDefault();
            var last = ordered.LastOrDefault();

            SecondaryDescription = DsResources.Data_SampleResults;
            if (last != null && first != null)
            {
                TertiaryDescription = string.Format(DsResources.FromXtoY, DateFormatter.ToTimestamp(first.Timestamp), DateFormatter.ToTimestamp(last.Timestamp));
            }
        }

        internal static Tuple<int?, string, string, string, string, string> AnalyzerId(SampleResult sampleResult)
        {
            // Location, site and region come from the analyzer's history at the sample's
            // timestamp. For example, two samples from one serial number taken at different sites
            // give two analyzer records.
            var analyzerHistory = sampleResult.VialResult?.Analyzer?.GetHistoryAtEvent(sampleResult.Timestamp);

            return Tuple.Create(sampleResult.VialResult?.Analyzer?.AnalyzerTypeId, sampleResult.VialResult?.Analyzer?.SerialNumber, sampleResult.VialResult?.Analyzer?.AnalyzerName,
                analyzerHistory?.Location?.Description, analyzerHistory?.Site?.Description, analyzerHistory?.Region?.Description);
        }
        
        /// <summary>
        /// Maps an analyzer type to its AnalyzerTypeRank value, the primary sort key for samples.
        /// Null and any type not listed fall back to the Default rank.
        /// </summary>
        internal static int GetAnalyzerRank(AnalyzerType? analyzerType)
        {
            if (analyzerType != null)
            {
                switch (analyzerType)
                {
                    case AnalyzerType.M9:
                        return (int) AnalyzerTypeRank.M9;
                    case AnalyzerType.M9e:
                        return (int) AnalyzerTypeRank.M9e;
                    case AnalyzerType.M5310C:
                        return (int) AnalyzerTypeRank.M5310C;
                    case AnalyzerType.M500:
                        return (int) AnalyzerTypeRank.M500;
                    case AnalyzerType.M500e:
                        return (int) AnalyzerTypeRank.M500e;
                    case AnalyzerType._900:
                        return (int) AnalyzerTypeRank._900;
                    case AnalyzerType._5310C:
                        return (int) AnalyzerTypeRank._5310C;
                    case AnalyzerType.FHRL:
                        return (int) AnalyzerTypeRank.FHRL;
                    case AnalyzerType.FHRLe:
                        return (int) AnalyzerTypeRank.FHRLe;
                    case AnalyzerType.CheckPoint:
                        return (int) AnalyzerTypeRank.CheckPoint;
                }
            }

            return (int)AnalyzerTypeRank.Default;
        }
    }

    /// <summary>
    /// Holds the summary block of the sample report as display strings. The label properties are
    /// formatted from resources on every read.
    /// </summary>
    public class SampleResultReportSummaryData
    {
        public string CreatedOn { get; set; }
        public string CreatedBy { get; set; }
        public string Name { get; set; }
        public string Filters { get; set; }
        public string Count { get; set; }

        public string CreatedOnLabel { get { return string.Format(DsResources.LabelFormat, DsResources.SampleReport_CreatedOn); } }
        public string CreatedByLabel { get { return string.Format(DsResources.LabelFormat, DsResources.SampleReport_CreatedBy); } }
        public string NameLabel { get { return string.Format(DsResources.LabelFormat, DsResources.Name); } }
        public string FiltersLabel { get { return string.Format(DsResources.LabelFormat, DsResources.Filters); } }
        public string CountLabel { get { return string.Format(DsResources.LabelFormat, DsResources.Data_Count); } }

        public void Fill(SampleResultReport sr)
        {
            // The creation time goes through the same DateFormatter.ToTimestamp used for signature
            // dates and the report's date range.
            CreatedOn = DateFormatter.ToTimestamp(sr.CreatedOn);
            CreatedBy = sr.CreatedBy;
            Name = sr.Name;
            Filters = sr.Filters;
            Count = sr.Count.ToString();
        }
    }
}
