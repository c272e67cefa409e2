/*
 * Localized captions for report tables and headings, each exposed as a read-only instance
 * property. Every getter reads its string from DsResources on each access and nothing is stored,
 * so all instances return the same text. Most properties share their resource key's name, but
 * several map to differently named keys, so renaming a property does not rename its resource. The
 * static using lets the last two getters name their resource members unqualified.
 */
using static SelvaRa.Localization.DsResources;

namespace SelvaRa.Objects.Report
{
    public class ReportLabels
    {
        /// <summary>
        /// Each get re-reads the resource member; there are no fields here, so the class holds no
        /// state of its own.
        /// </summary>
        public string Protocol { get { return SelvaRa.Localization.DsResources.Protocol; } }
        public string Type { get { return SelvaRa.Localization.DsResources.Type; } }
        public string TestedOn { get { return SelvaRa.Localization.DsResources.TestedOn; } }
		public string AnalyzerType { get { return SelvaRa.Localization.DsResources.AnalyzerType; } }
		/// <summary>
		/// Property name and resource key differ: AnalyzerSN reads AnalyzerSerialNumber.
		/// </summary>
		public string AnalyzerSN { get { return SelvaRa.Localization.DsResources.AnalyzerSerialNumber; } }
        public string AnalyzerName { get { return SelvaRa.Localization.DsResources.AnalyzerName; } }
        public string FirmwareVersion { get { return SelvaRa.Localization.DsResources.FirmwareVersion; } }
        public string SoftwareVersion { get { return SelvaRa.Localization.DsResources.SoftwareVersion; } }
        public string Region { get { return SelvaRa.Localization.DsResources.Region; } }
        public string Site { get { return SelvaRa.Localization.DsResources.Site; } }
        public string Location { get { return SelvaRa.Localization.DsResources.Location; } }
        public string Comments { get { return SelvaRa.Localization.DsResources.Comments; } }
        public string StepNumber { get { return SelvaRa.Localization.DsResources.StepNumber; } }
        public string VialPosition { get { return SelvaRa.Localization.DsResources.VialPosition; } }
        public string SampleName { get { return SelvaRa.Localization.DsResources.SampleName; } }
        public string LotNumber { get { return SelvaRa.Localization.DsResources.LotNumber; } }
        public string SampleType { get { return SelvaRa.Localization.DsResources.SampleType; } }
        public string SampleMode { get { return SelvaRa.Localization.DsResources.SampleMode; } }
        public string StartDate { get { return SelvaRa.Localization.DsResources.StartDate; } }
        public string EndDate { get { return SelvaRa.Localization.DsResources.EndDate; } }
        public string NumberOfRepeats { get { return SelvaRa.Localization.DsResources.NumberOfRepeats; } }
        public string NumberOfRejects { get { return SelvaRa.Localization.DsResources.NumberOfRejects; } }
        public string AcidRate { get { return SelvaRa.Localization.DsResources.AcidRate; } }
        public string OxidRate { get { return SelvaRa.Localization.DsResources.OxidRate; } }
        public string FlushTime { get { return SelvaRa.Localization.DsResources.FlushTime; } }
        public string Autoreagents { get { return SelvaRa.Localization.DsResources.Autoreagents; } }
        public string Turbo { get { return SelvaRa.Localization.DsResources.Turbo; } }
        public string ICR { get { return SelvaRa.Localization.DsResources.ICR; } }
        public string TOC { get { return SelvaRa.Localization.DsResources.TOC; } }
        public string Conductivity { get { return SelvaRa.Localization.DsResources.Conductivity; } }
        public string CondAlgorithm { get { return SelvaRa.Localization.DsResources.CondAlgorithm; } }
        public string RepNumber { get { return SelvaRa.Localization.DsResources.RepNumber; } }
        public string Reject { get { return SelvaRa.Localization.DsResources.Reject; } }
        public string Timestamp { get { return SelvaRa.Localization.DsResources.Timestamp; } }
        public string Average { get { return SelvaRa.Localization.DsResources.Average; } }
        public string StdDev { get { return SelvaRa.Localization.DsResources.StdDev; } }
        public string Rsd { get { return SelvaRa.Localization.DsResources.Rsd; } }
        public string ResultsSummary { get { return SelvaRa.Localization.DsResources.ResultsSummary; } }
        public string PercentDiff { get { return SelvaRa.Localization.DsResources.PercentDiff; } }
        public string Expected { get { return SelvaRa.Localization.DsResources.Expected; } }
        public string Adjusted { get { return SelvaRa.Localization.DsResources.Adjusted; } }
        public string PassFail { get { return SelvaRa.Localization.DsResources.PassFail; } }
        public string Signatures { get { return SelvaRa.Localization.DsResources.Signatures; } }
        public string Signature { get { return SelvaRa.Localization.DsResources.Signature; } }
        /// <summary>
        /// Reads the signature-specific key Signature_Reason, not a general Reason entry.
        /// </summary>
        public string Reason { get { return SelvaRa.Localization.DsResources.Signature_Reason; } }
        public string Name { get { return SelvaRa.Localization.DsResources.Name; } }
        public string Date { get { return SelvaRa.Localization.DsResources.Date; } }
        /// <summary>
        /// Likewise reads Signature_Workflow, not a plain Workflow key.
        /// </summary>
        public string Workflow { get { return SelvaRa.Localization.DsResources.Signature_Workflow; } }
        public string OperatorName { get { return SelvaRa.Localization.DsResources.OperatorName; } }
        public string IsBlankCorrected { get { return SelvaRa.Localization.DsResources.IsBlankCorrected; } }
        /// <summary>
        /// Resolved through the static using: ReferenceTemp returns Export_CondReference and
        /// LinearCoef returns Export_LinearCoefficient, both export captions.
        /// </summary>
        public string ReferenceTemp { get { return Export_CondReference; } }
        public string LinearCoef { get { return Export_LinearCoefficient; } }
    }
}
