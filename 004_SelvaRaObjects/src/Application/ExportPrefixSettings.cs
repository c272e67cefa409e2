/*
 * Holds the filename prefix for each of twelve export kinds. These run from sample and protocol
 * results, through calibration, verification and validation results, to analyzer, DataPro and
 * SelvaRa error and audit exports. The constructor seeds every prefix, and Equals and GetHashCode
 * cover all twelve. A new prefix property must therefore be added to the constructor, Equals and
 * GetHashCode together to keep equality and hashing consistent.
 */
using System.Collections.Generic;

namespace SelvaRa.Objects.Application
{
    public class ExportPrefixSettings
    {
        public ExportPrefixSettings()
        {
            // The defaults use underscores instead of spaces. A deserializer that builds the
            // object through this constructor and then assigns only the properties present keeps
            // these values for the missing ones.
            SampleResults = "Sample_Results";
            ProtocolResults = "Protocol_Results";
            SampleResultsReports = "Sample_Results_Report";
            AuditTrailReports = "Audit_Trail_Report";
            Calibrations = "Calibration_Results";
            Verifications = "Verification_Results";
            Validations = "Validation_Results";
            AnalyzerErrors = "Analyzer_Errors";
            AnalyzerAudits = "Analyzer_Audits";
            DataProAudits = "DataPro_Audits";
            SelvaRaErrors = "SelvaRa_Errors";
            SelvaRaAudits = "SelvaRa_Audits";
        }

        public string SampleResults { get; set; }
        public string ProtocolResults { get; set; }
        public string SampleResultsReports { get; set; }
        public string AuditTrailReports { get; set; }
        public string Calibrations { get; set; }
        public string Verifications { get; set; }
        public string Validations { get; set; }
        public string AnalyzerErrors { get; set; }
        public string AnalyzerAudits { get; set; }
        public string DataProAudits { get; set; }
        public string SelvaRaErrors { get; set; }
        public string SelvaRaAudits { get; set; }

        /// <summary>
        /// Comparison is ordinal and case-sensitive, so Sample_Results and sample_results count as
        /// different prefixes.
        /// </summary>
        public override bool Equals(object obj) =>
            obj is ExportPrefixSettings other && SampleResults == other.SampleResults && ProtocolResults == other.ProtocolResults
            && SampleResultsReports == other.SampleResultsReports && AuditTrailReports == other.AuditTrailReports
            && Calibrations == other.Calibrations && Verifications == other.Verifications
            && Validations == other.Validations && AnalyzerErrors == other.AnalyzerErrors
            && AnalyzerAudits == other.AnalyzerAudits && DataProAudits == other.DataProAudits
            && SelvaRaErrors == other.SelvaRaErrors && SelvaRaAudits == other.SelvaRaAudits;

        /// <summary>
        /// Starts from unchecked(-910555336 * -1521134295) and applies h = h * -1521134295 +
        /// hash(prefix) for each prefix in declaration order, wrapping on overflow. Swapping two
        /// differing prefixes therefore usually changes the hash, even though each value is still
        /// present.
        /// </summary>
        public override int GetHashCode() => (((((((((((unchecked(-910555336 * -1521134295) +
            EqualityComparer<string>.Default.GetHashCode(SampleResults)) * -1521134295 +
            EqualityComparer<string>.Default.GetHashCode(ProtocolResults)) * -1521134295 +
            EqualityComparer<string>.Default.GetHashCode(SampleResultsReports)) * -1521134295 +
            EqualityComparer<string>.Default.GetHashCode(AuditTrailReports)) * -1521134295 +
            EqualityComparer<string>.Default.GetHashCode(Calibrations)) * -1521134295 +
            EqualityComparer<string>.Default.GetHashCode(Verifications)) * -1521134295 +
            EqualityComparer<string>.Default.GetHashCode(Validations)) * -1521134295 +
            EqualityComparer<string>.Default.GetHashCode(AnalyzerErrors)) * -1521134295 +
            EqualityComparer<string>.Default.GetHashCode(AnalyzerAudits)) * -1521134295 +
            EqualityComparer<string>.Default.GetHashCode(DataProAudits)) * -1521134295 +
            EqualityComparer<string>.Default.GetHashCode(SelvaRaErrors)) * -1521134295 +
            EqualityComparer<string>.Default.GetHashCode(SelvaRaAudits);
    }
}
