/*
 * Permission codes are grouped into numbered blocks, mostly by tens. Each block's first member
 * sets its number explicitly, and the rest of the block counts up from it. Because of these
 * anchors, adding a member inside one block shifts only the later members of that block. C# allows
 * two members to share a value, so a block that grows past the next anchor would collide with it
 * without any error.
 */
namespace SelvaRa.Objects.Data.Constants
{
    public enum Permission
    {
        None,
        /// <summary>
        /// The explicit 1 matches what it would get implicitly after None = 0.
        /// </summary>
        ActivateFeatures = 1,

        SetDefaultLocale = 11,
        CustomizeUserLocale,

        ImportDataFile = 20,
        LoadArchiveFile,
        PrintArchiveData,
        ExportArchiveData,

        AddUser = 30,
        ChangeUserStatus,
        ChangeUserPassword,
        ChangeUserAccessLevel,
        PrintUserList,
        ViewUserList,
        ChangeUserRole,

        ManageRoles = 40,
        ManageAnalyzerLocations,
        ManageDataGuardSettings,

        ArchiveDatabase = 50,
        BackupDatabase,
        RestoreDatabase,
        ConfigureArchiveSettings,
        ConfigureBackupSettings,
        SelvaRaUtility,

        /// <summary>
        /// This block runs from 63 to 68, which leaves 69 and 70 free before SetDefaultPrintOptions
        /// = 71.
        /// </summary>
        SetDefaultExportTypes = 63,
        CustomizeUserExportTypes,

        SetDefaultExportPath,
        CustomizeUserExportPath,

        SetDefaultExportPrefix,
        CustomizeUserExportPrefix,

        SetDefaultPrintOptions = 71,
        CustomizeUserPrintOptions,

        SetDefaultReportHeader,
        CustomizeUserReportHeader,

        SetDefaultDefaultReportGraphs,
        CustomizeUserDefaultReportGraphs,

        /// <summary>
        /// The value 89 stands alone, directly below the block that starts at 90.
        /// </summary>
        ViewProtocolSignatures = 89,

        ViewUserResultHistory = 90,
        ExportUserResultHistory,
        PrintUserResultHistory,
        SignUserProtocol,

        ViewCalibrationHistory = 100,
        ExportCalibrationHistory,
        PrintCalibrationHistory,
        SignCalibration,

        ViewValidationHistory = 110,
        ExportValidationHistory,
        PrintValidationHistory,
        SignValidation,

        ViewVerificationHistory = 120,
        ExportVerificationHistory,
        PrintVerificationHistory,
        SignVerification,

        ViewAnalyzerErrorHistory = 130,
        ExportAnalyzerErrorHistory,
        PrintAnalyzerErrorHistory,

        ViewAnalyzerAuditTrail = 140,
        ExportAnalyzerAuditTrail,
        PrintAnalyzerAuditTrail,
        SignAnalyzerAuditTrail,

        ViewSelvaRaAuditTrail = 150,
        ExportSelvaRaAuditTrail,
        PrintSelvaRaAuditTrail,
        SignSelvaRaAuditTrail,

        ViewSelvaRaErrorHistory = 160,
        ExportSelvaRaErrorHistory,
        PrintSelvaRaErrorHistory,
        AckSelvaRaError,

        ViewTrendGraph = 170,
        SaveTrendGraph,
        PrintTrendGraph,

        /// <summary>
        /// These six members take 180 to 185; SetDefaultImportUtcOffset restarts the numbering at
        /// 190.
        /// </summary>
        SetDefaultDisplayedAppData = 180,
        CustomizeUserDisplayedAppData,

        SetDefaultDisplayedPrintData,
        CustomizeUserDisplayedPrintData,

        SetDefaultDisplayedExportData,
        CustomizeUserDisplayedExportData,

        SetDefaultImportUtcOffset = 190,
        CustomizeImportUtcOffset,

        /// <summary>
        /// The last block runs from 200 to 204, so SignUserResultReports is 204.
        /// </summary>
        ViewUserResultReports = 200,
        CreateUserResultReports,
        ExportUserResultReports,
        PrintUserResultReports,
        SignUserResultReports
    }
}
