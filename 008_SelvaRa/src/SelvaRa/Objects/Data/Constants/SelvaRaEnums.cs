/*
 * Declares application-wide constants: permissions, print and report choices, protocol, sample,
 * signature and vial kinds, and time formats. Two enums attach metadata through attributes:
 * Description on report columns and FormatString on time formats. That metadata carries strings
 * that differ from the member names. Where members have no explicit value, the underlying integer
 * is the member's position, so inserting or removing one renumbers everything after it.
 */
namespace SelvaRa.Objects.Data.Constants
{
    using System.ComponentModel;

    using SelvaRa.Objects.Data.Attributes;

    /// <summary>
    /// Values are set by hand in blocks of ten per area, for example 100 to 103 for calibration
    /// history and 110 to 113 for validation history. Numbers between blocks are unused, so a new
    /// permission needs a free number in its block rather than the next integer.
    /// </summary>
    public enum Permission
    {
        None = 0,
        ActivateFeatures = 1,
        SetDefaultLocale = 11,
        CustomizeUserLocale = 12,
        ImportDataFile = 20,
        LoadArchiveFile = 21,
        PrintArchiveData = 22,
        ExportArchiveData = 23,
        AddUser = 30,
        ChangeUserStatus = 31,
        ChangeUserPassword = 32,
        ChangeUserAccessLevel = 33,
        PrintUserList = 34,
        ViewUserList = 35,
        ChangeUserRole = 36,
        ManageRoles = 40,
        ManageAnalyzerLocations = 41,
        ManageDataGuardSettings = 42,
        ArchiveDatabase = 50,
        BackupDatabase = 51,
        RestoreDatabase = 52,
        ConfigureArchiveSettings = 53,
        ConfigureBackupSettings = 54,
        SetDefaultExportTypes = 63,
        CustomizeUserExportTypes = 64,
        SetDefaultExportPath = 65,
        CustomizeUserExportPath = 66,
        SetDefaultExportPrefix = 67,
        CustomizeUserExportPrefix = 68,
        SetDefaultPrintOptions = 71,
        CustomizeUserPrintOptions = 72,
        SetDefaultReportHeader = 73,
        CustomizeUserReportHeader = 74,
        SetDefaultDefaultReportGraphs = 75,
        CustomizeUserDefaultReportGraphs = 76,
        ViewProtocolSignatures = 89,
        ViewUserResultHistory = 90,
        ExportUserResultHistory = 91,
        PrintUserResultHistory = 92,
        SignUserProtocol = 93,
        ViewCalibrationHistory = 100,
        ExportCalibrationHistory = 101,
        PrintCalibrationHistory = 102,
        SignCalibration = 103,
        ViewValidationHistory = 110,
        ExportValidationHistory = 111,
        PrintValidationHistory = 112,
        SignValidation = 113,
        ViewVerificationHistory = 120,
        ExportVerificationHistory = 121,
        PrintVerificationHistory = 122,
        SignVerification = 123,
        ViewAnalyzerErrorHistory = 130,
        ExportAnalyzerErrorHistory = 131,
        PrintAnalyzerErrorHistory = 132,
        ViewAnalyzerAuditTrail = 140,
        ExportAnalyzerAuditTrail = 141,
        PrintAnalyzerAuditTrail = 142,
        SignAnalyzerAuditTrail = 143,
        ViewSelvaRaAuditTrail = 150,
        ExportSelvaRaAuditTrail = 151,
        PrintSelvaRaAuditTrail = 152,
        SignSelvaRaAuditTrail = 153,
        ViewSelvaRaErrorHistory = 160,
        ExportSelvaRaErrorHistory = 161,
        PrintSelvaRaErrorHistory = 162,
        AckSelvaRaError = 163,
        ViewTrendGraph = 170,
        SaveTrendGraph = 171,
        PrintTrendGraph = 172,
        SetDefaultDisplayedAppData = 180,
        CustomizeUserDisplayedAppData = 181,
        SetDefaultDisplayedPrintData = 182,
        CustomizeUserDisplayedPrintData = 183,
        SetDefaultDisplayedExportData = 184,
        CustomizeUserDisplayedExportData = 185,
        SetDefaultImportUtcOffset = 190,
        CustomizeImportUtcOffset = 191,
        ViewUserResultReports = 200,
        CreateUserResultReports = 201,
        ExportUserResultReports = 202,
        PrintUserResultReports = 203,
        SignUserResultReports = 204
    }

    /// <summary>
    /// BestFit is 0, so it is also what an unset field of this type holds.
    /// </summary>
    public enum PrintOrientation
    {
        BestFit,
        Portrait,
        Landscape
    }

    public enum ProtocolPrecedenceType
    {
        None,
        M9_Result_Data,
        M9_Backup_Or_Achive,
        DP2
    }

    /// <summary>
    /// User starts at 4, so Verification is 5, Validation 6 and Calibration 7. The values 1 to 3
    /// have no member.
    /// </summary>
    public enum ProtocolType
    {
        None = 0,
        User = 4,
        Verification,
        Validation,
        Calibration
    }

    public enum ResourceKeySource
    {
        DSE,
        DP2,
        M9,
        Lib,
        M500,
        DP900
    }

    /// <summary>
    /// Each Description string is what DescriptionAttribute returns for the member. It differs from
    /// the member name for TimeStamp (DataHistory_Timestamp), RCond (rCond) and TCond (tCond), so a
    /// lookup by description must use those exact strings.
    /// </summary>
    public enum SampleReportColumnType
    {
        [Description("None")]
        None,
        [Description("DataHistory_Timestamp")]
        TimeStamp,
        [Description("Sample")]
        Sample,
        [Description("LotNumber")]
        LotNumber,
        [Description("RepNumber")]
        RepNumber,
        [Description("TOC")]
        TOC,
        [Description("IC")]
        IC,
        [Description("TC")]
        TC,
        [Description("rCond")]
        RCond,
        [Description("Res")]
        Res,
        [Description("Temp")]
        Temp,
        [Description("tCond")]
        TCond,
        [Description("TRes")]
        TRes,
        [Description("SampleMode")]
        SampleMode,
        [Description("Protocol")]
        Protocol,
        [Description("Analyzer")]
        Analyzer,
        [Description("AnalyzerName")]
        AnalyzerName,
        [Description("Region")]
        Region,
        [Description("Site")]
        Site,
        [Description("Location")]
        Location,
        [Description("CondAlg")]
        CondAlg,
        [Description("FlushTime")]
        FlushTime
    }

    /// <summary>
    /// Positions fix the values: JP is 13, the three _Deprecated members hold 14 to 16, and the
    /// count runs from Influent at 17 to Nist_Resistor at 31. Removing a _Deprecated member would
    /// move every later value down by one.
    /// </summary>
    public enum SampleType
    {
        Unknown,
        Sample,
        WFlush,
        Blank,
        CheckStandard,
        Cleanup,
        Linearity,
        Rs,
        Rss,
        Accuracy,
        Specificity,
        Robustness,
        Emergency,
        JP,
        ICCal_Deprecated,
        TOCCal_Deprecated,
        CondCalVer_Deprecated,
        Influent,
        Effluent,
        Standard,
        TOC_Calibration,
        TOC_Verification,
        IC_Calibration,
        IC_Verification,
        Cond_Calibration,
        Cond_Verification,
        TOC_Validation,
        IC_Validation,
        Cond_Validation,
        Sample_Criteria,
        Syringe_Flush,
        Nist_Resistor
    }

    /// <summary>
    /// Values run from Login at 1 to Import at 10, so 0, the default of an unset field, matches no
    /// member.
    /// </summary>
    public enum SignatureActionType
    {
        Login = 1,
        Unlock,
        ChangePassword,
        ReviewProtocol,
        ApproveProtocol,
        ReviewSampleResults,
        ApproveSampleResults,
        ReviewAuditTrail,
        ApproveAuditTrail,
        Import
    }

    public enum SignatureSource
    {
        None,
        DataPro2,
        DataPro900,
        SelvaRa,
        M500
    }

    public enum TestResultType
    {
        Calculation,
        Result,
        Custom,
        Table
    }

    /// <summary>
    /// The leading underscores are needed because a C# identifier cannot begin with a digit.
    /// Undefined carries no FormatString.
    /// </summary>
    public enum TimeFormatType
    {
        Undefined,
        /// <summary>
        /// As .NET custom format strings, HH:mm renders 14:05, while hh:mm tt renders the same time
        /// as 02:05 followed by the culture's PM designator.
        /// </summary>
        [FormatString("HH:mm")]
        _24Hour,
        [FormatString("hh:mm tt")]
        _12Hour
    }

    public enum VialCondAlgorithm
    {
        Unknown,
        NaCl,
        KCl,
        HCl,
        UPW,
        Linear
    }

    /// <summary>
    /// Unknown is 0, so an unset value reads as Unknown, as it does in VialCondAlgorithm.
    /// </summary>
    public enum VialModeType
    {
        Unknown,
        Online,
        Grab,
        MultiGrab,
        Autosampler,
        Timed,
        Averaged
    }
}
