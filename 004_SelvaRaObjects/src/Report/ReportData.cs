/*
 * Builds the view model for a protocol results report from a ProtocolResult. ReportData.Fill
 * drives the work: it sets header text, has ProtocolData fill one VialData per vial result, and
 * each VialData fills one SampleData per sample result it keeps. It also builds signature records
 * and changes the shared ReportSettings, writing its CSS and page-break class. The display
 * settings passed down pick which measurement columns appear. Formatted values are strings, while
 * raw decimals sit in JsonIgnore dictionaries that stay out of serialized output.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SelvaRa.Localization;
using SelvaRa.Objects.Application.Settings;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Formatting;
using Newtonsoft.Json;

namespace SelvaRa.Objects.Report
{
    /// <summary>
    /// Top-level report model; Settings and the Primary, Secondary and Tertiary description fields
    /// come from ReportDataBase.
    /// </summary>
    public class ReportData : ReportDataBase
    {
        public ReportLabels Labels { get; set; }

        public ProtocolData ProtocolData { get; set; }

        public SummaryData SummaryData { get; set; }

        public List<SignatureRecord> Signatures { get; set; }

        public string WorkflowStatus { get; set; }

        public string HandwrittenSignature { get; set; }

        public bool HasSignatures { get; set; }

        // methods
        public ReportData(ReportSettings settings = null)
            : base(settings)
        {
            // SummaryData and Signatures start null; Signatures gets a list only when Fill runs.
            Labels = new ReportLabels();
            ProtocolData = new ProtocolData();
            SummaryData = null;
            Signatures = null;
        }

        /// <summary>
        /// Order matters: the header is filled first, then ProtocolData fills Vials, which the
        /// page-break check at the end reads. Vials are appended, so a second Fill on the same
        /// object adds every vial again.
        /// </summary>
        public void Fill(ProtocolResult pr)
        {
            FillHeaderFooter(pr);

            ProtocolData.Fill(pr, Settings.Display);

            // Replaces any CSS already in the shared settings with the padding rule for the
            // signature table.
            Settings.Css = @"
                    #sigTable td {
                        padding: 1em 0em 0.5em 0em;
                        vertical-align:baseline;
                        text-align:left;
                    }
            ";

            // Setup data for electronic signature blocks
            Signatures = new List<SignatureRecord>();
            
            foreach (var s in pr.Signatures)
            {
                // With FillSignatureLine off, the signature text is empty instead of the formatted
                // name.
                var signature = ActiveSettings.Instance.FillSignatureLine
                    ? string.Format(DsResources.Export_ElectronicSignature, s.FullName)
                    : "";

                // A blank comment becomes the no-comment text only when FillBlankCommentLine is
                // set; otherwise the null or empty comment passes through.
                var comment = string.IsNullOrEmpty(s.Comment) && ActiveSettings.Instance.FillBlankCommentLine
                    ? DsResources.Export_NoComment
                    : s.Comment;

                // Builds a JPEG data URI; a missing image or empty byte array gives an empty
                // string, because the null from the ?. chain compared with > 0 is false.
                var sigImage = s.Image?.ImageBytes?.Length > 0 ? "data:image/jpg;base64," + Convert.ToBase64String(s.Image.ImageBytes) : string.Empty;

                // The stored action number is cast to the nullable enum so the workflow
                // description can be looked up.
                var workflow = SelvaRa.Objects.Data.Constants.EnumExtensions.SignatureWorkflowDescription((SelvaRa.Objects.Data.Constants.SignatureActionType?) s.Action);
                
                Signatures.Add(new SignatureRecord
                {
                    Name = s.FullName,
                    Signature = signature,
                    SignatureImageAsBase64 = sigImage,
                    Date = SelvaRa.Objects.Formatting.DateFormatter.ToTimestamp(new System.Nullable<System.DateTimeOffset>(s.Timestamp), "---"),
                    Comments = comment,
                    Reason = SelvaRa.Objects.Data.Extensions.SignatureReasonExtensions.GetLocalizedReason(s),
                    Workflow = workflow
                });
            }

            // The status text comes from the completion flag plus whether any signature has action
            // code 4 or 5.
            WorkflowStatus = StringFormat.GetReportWorkflowStatus(pr.WorkflowComplete, pr.Signatures.Any(p => p.Action == 5 || p.Action == 4));

            if (Settings.IncludeSignatureBlock)
            {
                HandwrittenSignature = DsResources.Report_HandwrittenSignature;
            }
            else
            {
                HandwrittenSignature = null;
            }

            // True when there is at least one electronic signature or the handwritten block is
            // included.
            HasSignatures = Signatures.Any() || HandwrittenSignature != null;

            // Break the PDF page after vials with many sample results
            if (ProtocolData.Vials.Count() > 0)
            {
                // Example: vials with 3, 9 and 5 shown samples give a maximum of 9, so each vial
                // gets "break-after"; if all have fewer than 8 the class is cleared, and with no
                // vials PageClass is left as it was.
                var numSampleResults = ProtocolData.Vials.Max(x => x.Samples.Count());

                Settings.PageClass = (numSampleResults >= 8) ? "break-after" : "";
            }
        }

        public void FillHeaderFooter(ProtocolResult pr)
        {
            // Sets the shared header and footer for a protocol report before this report's own
            // description lines are written.
            FillHeaderFooter(ReportType.Protocol);

            PrimaryDescription = "SelvaRa Elite " + DsResources.Data_ProtocolResults;
            SecondaryDescription = pr.Name;
            TertiaryDescription = SelvaRa.Objects.Formatting.DateFormatter.ToTimestamp(new System.Nullable<System.DateTimeOffset>(pr.StartedDate), "---");
        }
    }

    /// <summary>
    /// Formatted protocol, analyzer and location fields, plus one VialData per vial result.
    /// </summary>
    public class ProtocolData
    {
        public string ProtocolName { get; set; }

        public string ProtocolType { get; set; }

        public string TestDate { get; set; }

        public string AnalyzerType { get; set; }

        public string AnalyzerSN { get; set; }

        public string AnalyzerName { get; set; }

        public string FirmwareVersion { get; set; }

        public string SoftwareVersion { get; set; }

        public string SampleMode { get; set; }

        /// <summary>
        /// Used only to derive Location, Site and Region, so it is excluded from JSON.
        /// </summary>
        [JsonIgnore]
        public AnalyzerHistory AnalyzerHistory { get; set; }

        public string Region { get; set; }

        public string Site { get; set; }

        public string Location { get; set; }

        public string Comments { get; set; }

        public List<VialData> Vials { get; set; }

        public ProtocolData()
        {
            Vials = new List<VialData>();
        }

        public void Fill(ProtocolResult pr, ActiveSettings.DisplaySettings settings)
        {
            ProtocolName = pr.Name;
            TestDate = SelvaRa.Objects.Formatting.DateFormatter.ToTimestamp(new System.Nullable<System.DateTimeOffset>(pr.StartedDate), "---");
            ProtocolType = pr.ProtocolType?.Description;

            // Left null when the protocol has no analyzer, unlike most fields here, which get a
            // "---" fallback.
            AnalyzerType = pr.Analyzer != null
                ? EnumNames.GetName((SelvaRa.Objects.Data.Constants.AnalyzerType)pr.Analyzer.AnalyzerTypeId)
                : null;

            AnalyzerSN = pr.Analyzer?.SerialNumber;

            AnalyzerName = StringFormat.FallbackIfNull(pr.Analyzer?.AnalyzerName, "---");

            FirmwareVersion = StringFormat.FallbackIfNull(pr.ProtocolResultExt?.FirmwareVersion, "---");
            SoftwareVersion = StringFormat.FallbackIfNull(pr.ProtocolResultExt?.SoftwareVersion, "---");

            // The sample mode comes from the first vial only; with no vials the mode id passed on
            // is null.
            SampleMode = StringFormat.SampleMode(pr.VialResults.FirstOrDefault()?.VialModeId, "---");

            // The history entry is looked up at the protocol's start date; a missing analyzer or
            // history sends null into the three location fields below.
            AnalyzerHistory = pr.Analyzer?.GetHistoryAtEvent(pr.StartedDate);

            Location = StringFormat.FallbackIfNull(AnalyzerHistory?.Location?.Description, "---");
            Site = StringFormat.FallbackIfNull(AnalyzerHistory?.Site?.Description, "---");
            Region = StringFormat.FallbackIfNull(AnalyzerHistory?.Region?.Description, "---");

            Comments = pr.ProtocolResultExt?.Comments;

            // Computed once for all vials and passed to each VialData, which tests whether it is
            // in the set to mark itself as blank-corrected.
            var correctedVials = ProtocolResult.GetBlankCorrectedVials(pr.VialResults);

            foreach (var vr in pr.VialResults)
            {
                var vialData = new VialData();
                vialData.Fill(vr, settings, correctedVials);

                Vials.Add(vialData);
            }
        }
    }

    public class SummaryData
    {
        public SummaryData()
        {
        }
    }

    /// <summary>
    /// One vial's settings, summary columns (average, std, rsd per shown measurement) and the
    /// sample rows shown for it.
    /// </summary>
    public class VialData
    {
        public string StepNumber { get; set; }

        public string VialPosition { get; set; }

        public string SampleName { get; set; }

        public string LotNumber { get; set; }

        public string SampleType { get; set; }

        public string StartDate { get; set; }

        public string EndDate { get; set; }

        public string NumReps { get; set; }

        public string NumRejects { get; set; }

        public string AcidRate { get; set; }

        public string OxidRate { get; set; }

        public string FlushTime { get; set; }

        public string AutoReagents { get; set; }

        public string Turbo { get; set; }

        public string Icr { get; set; }

        public string TOCEnabled { get; set; }

        public string Conductivity { get; set; }

        public bool ShowAlgorithm { get; set; }

        public string Algorithm { get; set; }

        public string RefTemp { get; set; }

        public bool ShowLinearCoef { get; set; }

        public string LinearCoefficient { get; set; }

        public List<string> Headers { get; set; }

        public List<SampleData> Samples { get; set; }

        /// <summary>
        /// One entry per shown measurement type, each a list of average, std and rsd in that order;
        /// the key order matches Headers.
        /// </summary>
        [JsonIgnore]
        public Dictionary<VialDataType, List<decimal?>> RawValues { get; set; }

        public List<string> AvgValues { get; set; }

        public List<string> StdValues { get; set; }

        public List<string> RsdValues { get; set; }

        public bool HasTocData { get; set; }

        public bool HasCondData { get; set; }

        public bool HasResData { get; set; }

        public bool ShowBlankCorrected { get; set; }

        public string IsBlankCorrected { get; set; }

        [JsonIgnore]
        public SelvaRa.Objects.Data.Constants.AnalyzerType AnalyzerType { get; set; }

        /// <summary>
        /// The count of summary columns after padding, plus three.
        /// </summary>
        public int NumDataColumns { get; set; }

        [JsonIgnore]
        public int NumBlankColumns { get; set; }
        
        // methods
        public VialData()
        {
            Headers = new List<string>();
            Samples = new List<SampleData>();

            AvgValues = new List<string>();
            StdValues = new List<string>();
            RsdValues = new List<string>();

            RawValues = new Dictionary<VialDataType, List<decimal?>>();
        }

        public void Fill(VialResult vr, ActiveSettings.DisplaySettings settings, IEnumerable<VialResult> correctedVials)
        {
            StepNumber = vr.StepNumber.ToString();
            // Null when the vial has no extension record.
            VialPosition = vr.VialResultExt?.VialPosition.ToString();

            AnalyzerType = vr.AnalyzerType;
            SampleName = vr.SampleName;
            LotNumber = StringFormat.FallbackIfNull(vr.LotNumber, "---");
            // A missing sample type id becomes 0 before the enum cast.
            SampleType = EnumNames.GetName((SelvaRa.Objects.Data.Constants.SampleType)vr.SampleTypeId.GetValueOrDefault());
            StartDate = SelvaRa.Objects.Formatting.DateFormatter.ToTimestamp(vr.StartedDate, "---");
            EndDate = SelvaRa.Objects.Formatting.DateFormatter.ToTimestamp(vr.CompleteDate, "---");
            NumReps = vr.RepetitionCount.ToString();
            NumRejects = vr.RejectionCount.ToString();
            AcidRate = NumberFormat.FlowRate(vr.AcidFlowRate, true, "---");
            OxidRate = NumberFormat.FlowRate(vr.OxidFlowRate, true, "---");

            var fastFlush = vr.FastFlushTime;
            var slowFlush = vr.SlowFlushTime;
            // Fast and slow flush times are added and shown as a single total.
            FlushTime = NumberFormat.FlushTime(fastFlush + slowFlush, true, "---");
            AutoReagents = StringFormat.OnOff(vr.AutoReagent, "---");
            Turbo = StringFormat.OnOff(vr.Turbo, "---");
            Icr = StringFormat.OnOff(vr.ICR, "---");
            
            // These checks cover every sample result, rejected ones included, so a vial can report
            // TOC data even if every shown row is filtered out.
            HasTocData = vr.SampleResults.Any(x => x.TOC != null || x.IC != null || x.TC != null);
            HasCondData = vr.SampleResults.Any(x => x.RCond != null || x.Temp != null || x.TCond != null);
            HasResData = vr.SampleResults.Any(x => x.IsResistivity ?? false);

            TOCEnabled = StringFormat.OnOff(HasTocData, "---");
            Conductivity = StringFormat.OnOff(HasCondData, "---");

            RefTemp = NumberFormat.Temperature(vr.RefTemp, true, "---");
            
            // The algorithm shows only when the vial has conductivity data and the setting allows
            // it; the linear coefficient is added only for the Linear algorithm, and Algorithm is
            // set in both branches.
            ShowAlgorithm = HasCondData && settings.CondAlgorith;
            if (ShowAlgorithm && vr.CondAlgorithmEnum == SelvaRa.Objects.Data.Constants.VialCondAlgorithm.Linear)
            {
                ShowLinearCoef = true;
                Algorithm = vr.CondAlgorithmEnum.ToString();
                LinearCoefficient = NumberFormat.Percent(vr.CondLinearCoefficient, true, "---");
            }
            else
            {
                ShowLinearCoef = false;
                Algorithm = vr.CondAlgorithmEnum.ToString();
            }

            // Counts the headers added below and then drives the padding and NumDataColumns.
            var numSummaryCols = 0;

            // add TOC data
            if (HasTocData)
            {
                // The column order is TOC, IC, TC, then RCond, Temp, TCond, the same order
                // SampleData uses for its keys.
                if (settings.Toc)
                {
                    Headers.Add(DsResources.TOC);
                    RawValues.Add(VialDataType.TOC, new List<decimal?> { vr.tocAvg, vr.tocStd, vr.tocRsd });
                    ++numSummaryCols;
                }

                if (settings.Ic)
                {
                    Headers.Add(DsResources.IC);
                    RawValues.Add(VialDataType.IC, new List<decimal?> { vr.icAvg, vr.icStd, vr.icRsd });
                    ++numSummaryCols;
                }

                if (settings.Tc)
                {
                    Headers.Add(DsResources.TC);
                    RawValues.Add(VialDataType.TC, new List<decimal?> { vr.tcAvg, vr.tcStd, vr.tcRsd });
                    ++numSummaryCols;
                }
            }

            // add conductivity data
            if (HasCondData)
            {
                if (settings.RCond)
                {
                    Headers.Add(DsResources.rCond);
                    RawValues.Add(VialDataType.RCond, new List<decimal?> { vr.rCondAvg, vr.rCondStd, vr.rCondRsd });
                    ++numSummaryCols;
                }

                if (settings.Temp)
                {
                    Headers.Add(DsResources.Temp);
                    RawValues.Add(VialDataType.Temp, new List<decimal?> { vr.tempAvg, vr.tempStd, vr.tempRsd });
                    ++numSummaryCols;
                }

                if (settings.TCond)
                {
                    Headers.Add(DsResources.tCond);
                    RawValues.Add(VialDataType.TCond, new List<decimal?> { vr.tCondAvg, vr.tCondStd, vr.tCondRsd });
                    ++numSummaryCols;
                }
            }

            // since we will not always have 3 collumns for summary data (%Rsd, Std, Avg) add blank spaces between columns if needed
            ShowBlankCorrected = correctedVials.Any();
            // A yes or no based on whether this vial is in the precomputed corrected set.
            IsBlankCorrected = StringFormat.YesNo(correctedVials.Contains(vr), "---");

            // Pads to at least three headers: with only TOC shown, numSummaryCols is 1, two empty
            // headers are added, and NumDataColumns ends at 6. With three or more columns,
            // NumBlankColumns stays 0.
            if (numSummaryCols < 3)
            {
                NumBlankColumns = 3 - numSummaryCols;

                for (int i = 0; i < NumBlankColumns; ++i)
                {
                    Headers.Add("");
                    ++numSummaryCols;
                }
            }

            // 3 is for the row header + std + rsd columns for the summary data
            NumDataColumns = numSummaryCols + 3;

            foreach (var sr in vr.SampleResults)
            {
                // Rejected reps are skipped unless RejectedReps is on; a null IsReject counts as
                // not rejected.
                if (!settings.RejectedReps && (sr.IsReject ?? false))
                    continue;

                var sampleData = new SampleData();
                sampleData.Fill(sr, settings);

                Samples.Add(sampleData);
            }
        }
    }

    /// <summary>
    /// One repetition row: reject flag, repeat number, time and raw values per shown measurement.
    /// </summary>
    public class SampleData
    {
        public string IsReject { get; set; }

        public string RepeatNum { get; set; }

        public List<string> Values { get; set; }

        /// <summary>
        /// Each array holds the measured value followed by the sample's LimitFlags, which all types
        /// share.
        /// </summary>
        [JsonIgnore]
        public Dictionary<VialDataType, decimal?[]> RawValues { get; set; }

        public string Timestamp { get; set; }

        // methods
        public SampleData()
        {
            Values = new List<string>();
            RawValues = new Dictionary<VialDataType, decimal?[]>();
        }

        public void Fill(SampleResult sr, ActiveSettings.DisplaySettings settings)
        {
            IsReject = StringFormat.YesNo(sr.IsReject, "---");
            RepeatNum = sr.RepeatNum.ToString();

            Timestamp = SelvaRa.Objects.Formatting.DateFormatter.ToTime(new System.Nullable<System.DateTimeOffset>(sr.Timestamp), "---");

            var hasTocData = sr.TOC != null || sr.IC != null || sr.TC != null;
            // Conductivity needs a temperature plus RCond or TCond. This is stricter than the
            // vial-level check, which accepts any one of the three, so a row can lack keys for
            // columns its vial shows.
            var hasCondData = (sr.RCond != null || sr.TCond != null) && sr.Temp != null;

            // add TOC data
            if (hasTocData)
            {
                // A key is added only when the data check and the matching display setting both
                // pass.
                if (settings.Toc) RawValues.Add(VialDataType.TOC, new decimal?[] { sr.TOC, sr.LimitFlags });
                if (settings.Ic) RawValues.Add(VialDataType.IC, new decimal?[] { sr.IC, sr.LimitFlags });
                if (settings.Tc) RawValues.Add(VialDataType.TC, new decimal?[] { sr.TC, sr.LimitFlags });
            }

            // add conductivity data
            if (hasCondData)
            {
                if (settings.RCond) RawValues.Add(VialDataType.RCond, new decimal?[] { sr.RCond , sr.LimitFlags });
                if (settings.Temp) RawValues.Add(VialDataType.Temp, new decimal?[] { sr.Temp , sr.LimitFlags });
                if (settings.TCond) RawValues.Add(VialDataType.TCond, new decimal?[] { sr.TCond , sr.LimitFlags });
            }
        }
    }

    /// <summary>
    /// Display-ready strings for one electronic signature line in the report.
    /// </summary>
    public class SignatureRecord
    {
        public string Name { get; set; }

        public string Signature { get; set; }

        public string SignatureImageAsBase64 { get; set; }

        public string Reason { get; set; }

        public string Date { get; set; }

        public string Comments { get; set; }

        public string Workflow { get; set; }
    }
}
