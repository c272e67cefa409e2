/*
 * Groups analyzer types into families and lists the members of each family, with extension methods
 * that forward to those lookups. It also holds small enum helpers for sample-type categories,
 * signature workflow labels and export-format flag checks. Family and FamilyTypes agree: every
 * type listed for a family maps back to that family through Family, so the two work as inverse
 * lookups. The type lists are built once and exposed read-only, so all callers share the same
 * instances.
 */
using System.Collections.Generic;
using SelvaRa.Library.Extensions;

namespace SelvaRa.Objects.Data.Constants {
    public static class ConstantsUtil
    {
        /// <summary>
        /// Several types collapse into one family; for example M9, M9e and M5310C all give MSeries,
        /// and _900 with _5310C gives NHSeries. Any type without a case falls through to Unknown.
        /// </summary>
        public static AnalyzerFamily Family(AnalyzerType type)
        {
            switch (type)
            {
                case AnalyzerType.M9:
                case AnalyzerType.M5310C:
                case AnalyzerType.M9e:
                    return AnalyzerFamily.MSeries;
                case AnalyzerType.M500:
                case AnalyzerType.M500e:
                    return AnalyzerFamily.M500Series;
                case AnalyzerType.FHRLe:
                case AnalyzerType.FHRL:
                    return AnalyzerFamily.FHSeries;
                case AnalyzerType._900:
                case AnalyzerType._5310C:
                    return AnalyzerFamily.NHSeries;
                case AnalyzerType.CheckPoint:
                    return AnalyzerFamily.CPSeries;
            }

            return AnalyzerFamily.Unknown;
        }

        /// <summary>
        /// For a known family this returns the same cached ReadOnlyCollection on every call;
        /// casting it back to IList and adding to it throws NotSupportedException.
        /// </summary>
        public static IEnumerable<AnalyzerType> FamilyTypes(AnalyzerFamily family)
        {
            switch (family)
            {
                case AnalyzerFamily.MSeries:
                    return M9AnalyzerTypes;
                case AnalyzerFamily.M500Series:
                    return M500AnalyzerTypes;
                case AnalyzerFamily.FHSeries:
                    return FHRLAnalyzerTypes;
                case AnalyzerFamily.NHSeries:
                    return NHAnalyzerTypes;
                case AnalyzerFamily.CPSeries:
                    return CPAnalyzerTypes;
            }

            // Unknown and any unlisted family get a fresh, empty, writable list on each call
            // rather than a shared one.
            return new List<AnalyzerType>();
        }

        /// <summary>
        /// Built once when the class initializes and wrapped with AsReadOnly, so
        /// FamilyTypes(MSeries) hands this one instance to every caller, enumerating in the order
        /// M9, M9e, M5310C.
        /// </summary>
        public static IEnumerable<AnalyzerType> M9AnalyzerTypes { get; } = new List<AnalyzerType>
                {
                    AnalyzerType.M9,
                    AnalyzerType.M9e,
                    AnalyzerType.M5310C
                }.AsReadOnly();

        public static IEnumerable<AnalyzerType> M500AnalyzerTypes { get; } = new List<AnalyzerType>
                {
                    AnalyzerType.M500,
                    AnalyzerType.M500e
                }.AsReadOnly();

        public static IEnumerable<AnalyzerType> FHRLAnalyzerTypes { get; } = new List<AnalyzerType>
                {
                    AnalyzerType.FHRL,
                    AnalyzerType.FHRLe
                }.AsReadOnly();

        public static IEnumerable<AnalyzerType> NHAnalyzerTypes { get; } = new List<AnalyzerType>
                {
                    AnalyzerType._900,
                    AnalyzerType._5310C
                }.AsReadOnly();

        public static IEnumerable<AnalyzerType> CPAnalyzerTypes { get; } = new List<AnalyzerType>
                {
                    AnalyzerType.CheckPoint
                }.AsReadOnly();
    }

    public static class AnalyzerTypeExtensions
    {
        /// <summary>
        /// Extension forms of the ConstantsUtil lookups, so code can write type.Family() or
        /// family.FamilyTypes() with identical results.
        /// </summary>
        public static AnalyzerFamily Family(this AnalyzerType type)
        {
            return ConstantsUtil.Family(type);
        }

        public static IEnumerable<AnalyzerType> FamilyTypes(this AnalyzerFamily family)
        {
            return ConstantsUtil.FamilyTypes(family);
        }
    }

    public static class EnumExtensions
    {
        /// <summary>
        /// Each of the three category checks counts the calibration, verification and validation
        /// members plus one deprecated member; any other sample type, such as Sample or Blank,
        /// returns false.
        /// </summary>
        public static bool IsConductivityType(this SampleType type)
        {
            switch (type)
            {
                case SampleType.Cond_Calibration:
                case SampleType.Cond_Verification:
                case SampleType.Cond_Validation:
                case SampleType.CondCalVer_Deprecated:
                    return true;
                default:
                    return false;
            }
        }

        public static bool IsICType(this SampleType type)
        {
            switch (type)
            {
                case SampleType.IC_Calibration:
                case SampleType.IC_Verification:
                case SampleType.IC_Validation:
                case SampleType.ICCal_Deprecated:
                    return true;
                default:
                    return false;
            }
        }

        public static bool IsTocType(this SampleType type)
        {
            switch (type)
            {
                case SampleType.TOC_Calibration:
                case SampleType.TOC_Verification:
                case SampleType.TOC_Validation:
                case SampleType.TOCCal_Deprecated:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Collapses the three approve actions into one label and the three review actions into
        /// another, so the label shows the workflow stage but not whether a protocol, sample
        /// results or audit trail was involved.
        /// </summary>
        public static string SignatureWorkflowDescription(this SignatureActionType? action)
        {
            switch (action)
            {
                case SignatureActionType.ApproveProtocol:
                case SignatureActionType.ApproveSampleResults:
                case SignatureActionType.ApproveAuditTrail:
                    return Localization.DsResources.Signature_Approve;
                case SignatureActionType.ReviewProtocol:
                case SignatureActionType.ReviewSampleResults:
                case SignatureActionType.ReviewAuditTrail:
                    return Localization.DsResources.Signature_Review;
                case SignatureActionType.Import:
                    return Localization.DsResources.Signature_Import;

                // A null action matches no case and ends here, as does any enum value without a
                // case.
                default:
                    return Localization.DsResources.Signature_Unknown;
            }
        }

        /// <summary>
        /// Tests the format against one combined mask of the data-bearing formats; Jpg and Png are
        /// not in it, so an image-only export gives false.
        /// </summary>
        public static bool HasDataExportType(this ExportFormat format)
        {
            return format.HasAnyFlag(ExportFormat.Text | ExportFormat.Csv | ExportFormat.Pdf | ExportFormat.PdfEncrypted | ExportFormat.Xlsx | ExportFormat.XlsxEncrypted);
        }

        /// <summary>
        /// Both masks include Pdf and PdfEncrypted, so those formats can satisfy this check and
        /// HasDataExportType at once.
        /// </summary>
        public static bool HasImageType(this ExportFormat format)
        {
            return format.HasAnyFlag(ExportFormat.Pdf | ExportFormat.PdfEncrypted | ExportFormat.Jpg | ExportFormat.Png);
        }
    }
}
