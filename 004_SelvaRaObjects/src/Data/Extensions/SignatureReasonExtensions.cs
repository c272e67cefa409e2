/*
 * Turns signature reason codes into localized display text. A static dictionary pairs each
 * DpSignatureReason with a DpResources string. GetLocalizedName looks a reason up in that
 * dictionary. GetLocalizedReason decides whether a Signature's stored Reason holds such a code as
 * an integer string, or is free text to be shown as it is.
 */
using System.Collections.Generic;
using SelvaRa.Localization;
using SelvaRa.Objects.Data.Constants.DP2;

namespace SelvaRa.Objects.Data.Extensions
{
    public static class SignatureReasonExtensions
    {
        /// <summary>
        /// Filled through a collection initializer, which calls Add for every pair. Listing one
        /// reason twice would therefore throw while the class initializes, and every method here
        /// would become unusable. The resource strings are read once at that moment and stored, so
        /// later lookups return the stored text rather than reading DpResources again. Some keys
        /// and resource names differ; for example, AckError uses SignatureReason_ClearError and
        /// ModifyColumnVisibility uses SignatureReason_ModifyColumns, so match entries by the
        /// pairs, not by the names.
        /// </summary>
        private static readonly Dictionary<DpSignatureReason, string> SignatureReasonMap = new Dictionary<DpSignatureReason, string>
        {
            { DpSignatureReason.AckError, DpResources.SignatureReason_ClearError },
            { DpSignatureReason.AckAllErrors, DpResources.SignatureReason_ClearAllErrors },
            { DpSignatureReason.Archive, DpResources.SignatureReason_Archive },
            { DpSignatureReason.Backup, DpResources.SignatureReason_Backup },
            { DpSignatureReason.Calibration, DpResources.SignatureReason_Calibration },
            { DpSignatureReason.CreateAccessLevel, DpResources.SignatureReason_CreateAccessLevel },
            { DpSignatureReason.SaveMethod, DpResources.SignatureReason_SaveMethod },
            { DpSignatureReason.SaveProtocol, DpResources.SignatureReason_SaveProtocol },
            { DpSignatureReason.CreateUser, DpResources.SignatureReason_CreateUser },
            { DpSignatureReason.DeleteAccessLevel, DpResources.SignatureReason_DeleteAccessLevel },
            { DpSignatureReason.DeleteMethod, DpResources.SignatureReason_DeleteMethod },
            { DpSignatureReason.DeleteProtocol, DpResources.SignatureReason_DeleteProtocol },
            { DpSignatureReason.Diagnostics, DpResources.SignatureReason_Diagnostics },
            { DpSignatureReason.Export, DpResources.SignatureReason_Export },
            { DpSignatureReason.ExportAudit, DpResources.SignatureReason_ExportAudit },
            { DpSignatureReason.Import, DpResources.SignatureReason_Import },
            { DpSignatureReason.ModifyAccessLevel, DpResources.SignatureReason_ModifyAccessLevel },
            { DpSignatureReason.ModifyArchiveSettings, DpResources.SignatureReason_ModifyArchiveSettings },
            { DpSignatureReason.ModifyBackupSettings, DpResources.SignatureReason_ModifyBackupSettings },
            { DpSignatureReason.ModifyMethod, DpResources.SignatureReason_ModifyMethod },
            { DpSignatureReason.ModifyPasswordSettings, DpResources.SignatureReason_ModifyPasswordSettings },
            { DpSignatureReason.OverwriteProtocol, DpResources.SignatureReason_OverwriteProtocol },
            { DpSignatureReason.ModifyReport, DpResources.SignatureReason_ModifyReport },
            { DpSignatureReason.ModifyUser, DpResources.SignatureReason_ModifyUser },
            { DpSignatureReason.None, DpResources.SignatureReason_None },
            { DpSignatureReason.PauseProtocol, DpResources.SignatureReason_PauseProtocol },
            { DpSignatureReason.PrintAlerts, DpResources.SignatureReason_PrintAlerts },
            { DpSignatureReason.PrintAudit, DpResources.SignatureReason_PrintAudit },
            { DpSignatureReason.PrintErrors, DpResources.SignatureReason_PrintErrors },
            { DpSignatureReason.PrintProtocolReport, DpResources.SignatureReason_PrintProtocolReport },
            { DpSignatureReason.PrintResultsReport, DpResources.SignatureReason_PrintResultsReport },
            { DpSignatureReason.PrintMethodsReport, DpResources.SignatureReason_PrintMethodsReport },
            { DpSignatureReason.PrintStackProtocolReport, DpResources.SignatureReason_PrintStackProtocolReport },
            { DpSignatureReason.CreateStackProtocol, DpResources.SignatureReason_CreateStackProtocol },
            { DpSignatureReason.DeleteStackProtocol, DpResources.SignatureReason_DeleteStackProtocol },
            { DpSignatureReason.ModifyStackProtocol, DpResources.SignatureReason_ModifyStackProtocol },
            { DpSignatureReason.PrintUsers, DpResources.SignatureReason_PrintUsers },
            { DpSignatureReason.Restore, DpResources.SignatureReason_Restore },
            { DpSignatureReason.ResumeProtocol, DpResources.SignatureReason_ResumeProtocol },
            { DpSignatureReason.RunAutosamplerCommand, DpResources.SignatureReason_RunAutosamplerCommand },
            { DpSignatureReason.RunFirmwareUpgrade, DpResources.SignatureReason_RunFirmwareUpgrade },
            { DpSignatureReason.CancelFirmwareUpgrade, DpResources.SignatureReason_CancelFirmwareUpgrade },
            { DpSignatureReason.RunSyringeFlush, DpResources.SignatureReason_RunSyringeFlush },
            { DpSignatureReason.CancelSyringeFlush, DpResources.SignatureReason_CancelSyringeFlush },
            { DpSignatureReason.StartProtocol, DpResources.SignatureReason_StartProtocol },
            { DpSignatureReason.StopProtocol, DpResources.SignatureReason_StopProtocol },
            { DpSignatureReason.Suitability, DpResources.SignatureReason_Suitability },
            { DpSignatureReason.Validation, DpResources.SignatureReason_Validation },
            { DpSignatureReason.Verification, DpResources.SignatureReason_Verification },
            { DpSignatureReason.SignResults, DpResources.SignatureReason_SignResults },
            { DpSignatureReason.SignProtocol, DpResources.SignatureReason_SignProtocol },
            { DpSignatureReason.ExportErrors, DpResources.SignatureReason_ExportErrors },
            { DpSignatureReason.ExportAlerts, DpResources.SignatureReason_ExportAlerts },
            { DpSignatureReason.ModifyColumnVisibility, DpResources.SignatureReason_ModifyColumns },
            { DpSignatureReason.ModifyLocalSettings, DpResources.SignatureReason_ModifyLocalSettings },
            { DpSignatureReason.ActivateVSP2, DpResources.SignatureReason_ActivateVSP2 },
            { DpSignatureReason.ImportProtocol, DpResources.SignatureReason_ImportProtocol },
            { DpSignatureReason.ExportProtocol, DpResources.SignatureReason_ExportProtocol },
            { DpSignatureReason.DataGuardAccess, DpResources.SignatureReason_DataGuardAccess },
            { DpSignatureReason.ApprovedProtocol, DpResources.SignatureReason_ApprovedProtocol },
            { DpSignatureReason.RejectedProtocol, DpResources.SignatureReason_RejectedProtocol },
            { DpSignatureReason.ReviewedProtocol, DpResources.SignatureReason_ReviewedProtocol },
            { DpSignatureReason.ApprovedResults, DpResources.SignatureReason_ApprovedResults },
            { DpSignatureReason.RejectedResults, DpResources.SignatureReason_RejectedResults },
            { DpSignatureReason.ReviewedResults, DpResources.SignatureReason_ReviewedResults },
            { DpSignatureReason.RanProtocol, DpResources.SignatureReason_RanProtocol },
            { DpSignatureReason.ProtocolResponsibility, DpResources.SignatureReason_Responsibility },
            { DpSignatureReason.SeeComment, DpResources.SignatureReason_SeeComments },
            { DpSignatureReason.ModifyAnalyzerSettings, DpResources.SignatureReason_ModifyAnalyzerSettings },
            { DpSignatureReason.ApproveUnsavedProtocol, DpResources.SignatureReason_ApproveUnsavedProtocol }
        };

        /// <summary>
        /// Reasons missing from the map, including integers cast to DpSignatureReason that match no
        /// member, return string.Empty instead of throwing KeyNotFoundException.
        /// </summary>
        public static string GetLocalizedName(this DpSignatureReason reason)
        {
            // This check runs before the indexer because the Dictionary indexer throws on a
            // missing key.
            if (!SignatureReasonMap.ContainsKey(reason))
            {
                return string.Empty;
            }

            return SignatureReasonMap[reason];
        }

        /// <summary>
        /// Returns null for a null signature, a localized name when the signature carries a numeric
        /// reason code, and the raw Reason text in every other case.
        /// </summary>
        public static string GetLocalizedReason(this Signature sig)
        {
            // Only SourceType 1 treats Reason as an enum code. For example, SourceType 1 with
            // Reason "12" casts 12 to DpSignatureReason and returns its mapped text, or an empty
            // string if 12 is not in the map. SourceType 1 with non-numeric text fails TryParse
            // and falls through, and int.TryParse also returns false for a null Reason.
            if (sig?.SourceType != null && sig.SourceType == 1 &&
                int.TryParse(sig.Reason, out var reasonEnumValue))
            {
                return GetLocalizedName((DpSignatureReason)reasonEnumValue);
            }

            // Reached for a null signature, any other SourceType, or a Reason that is not an
            // integer; the text is passed through unchanged, so it may be null.
            return sig?.Reason;
        }
    }
}
