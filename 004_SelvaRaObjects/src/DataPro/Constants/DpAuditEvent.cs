/*
 * Audit event codes. A member without an explicit value takes the previous value plus one, so each
 * group starts at its assigned number and counts up; for example, CreateProtocol is 1 and
 * ExportProtocol is 4. C# accepts duplicate enum values without complaint, so adding a member to a
 * group can collide with the next explicit number. Inserting a member in the middle of a group
 * also renumbers every later member of that group.
 */
namespace SelvaRa.Objects.DataPro.Constants
{
    public enum DpAuditEvent
    {
        CreateProtocol = 1,
        DeleteProtocol,
        ImportProtocol,
        ExportProtocol,
        CreateMethod = 10,
        DeleteMethod,
        ModifyMethod,
        /// <summary>
        /// FlushSyringe through StartUpgradeFirmware take the values 20 to 25.
        /// </summary>
        FlushSyringe = 20,
        UpgradeFirmwareComplete,
        MoveAutosampler,
        CancelSyringeFlush,
        CancelUpgradeFirmware,
        StartUpgradeFirmware,
        ManualArchiveComplete = 31,
        PerformAutoArchive,
        ManualBackupComplete = 41,
        PerformAutoBackup,
        RestoreComplete = 51,
        /// <summary>
        /// This is the longest run: ChangeAutoTagResults is 59, and the run counts up to ImportFile
        /// at 84 and ChangeAnalyzerSettings at 85, leaving 86 to 89 free before 90.
        /// </summary>
        ChangeAutoTagResults = 59,
        ChangeLanguage,
        ChangeDisplayConsumables,
        ChangeDisplayAlerts,
        ChangeTimeDisplayFormat,
        ChangeDateDisplayFormat,
        ChangeAutoExportEnabled,
        ChangeAutoExportPath,
        ChangeAutoPrintEnabled,
        ChangePrintPath,
        ChangePrintRejects,
        ChangeDefaultAutoreagent,
        ChangeDefaultAcidRate,
        ChangeDefaultOxidRate,
        ChangeDefaultFlushTime,
        ChangeDefaultRepeats,
        ChangeDefaultRejects,
        ChangeColumnVisibility,
        ChangePrintGraphSettings,
        ChangeCondAlgorithm,
        ChangeCondLinearCoefficient,
        ChangeAutoArchiveEnabled,
        ChangeArchiveInterval,
        ChangeArchiveAfter,
        ChangeArchivePath,
        ImportFile,
        ChangeAnalyzerSettings,
        ChangeAutoBackupEnabled = 90,
        ChangeBackupInterval,
        ChangeBackupPath,
        ChangeReuseDataGuardID = 95,
        ChangeIsCommentRequired,
        CreateUser = 120,
        ChangeAssignedUserLevel,
        ChangeUserStatus,
        ChangeUserPassword,
        PrintUsers,
        CreateAccessLevel = 130,
        DeleteAccessLevel,
        AddRole,
        RemoveRole,
        ChangeAccessLevelName,
        /// <summary>
        /// ChangePasswordExpEnabled is 140, and the run counts up to ChangeDataGuardTabTimeout at
        /// 154; 155 to 159 are unused before 160.
        /// </summary>
        ChangePasswordExpEnabled = 140,
        ChangePasswordExpDays,
        ChangePasswordLockoutEnabled,
        ChangePasswordMaxFailures,
        ChangeUserNameMinLength,
        ChangeUserNameMaxLength,
        ChangePasswordMinLength,
        ChangePasswordMaxLength,
        ChangePasswordMinUpperCase,
        ChangePasswordMinLowerCase,
        ChangePasswordMinNumeric,
        ChangePasswordMinSpecial,
        ChangePasswordUniqueEntries,
        ChangeDataGuardTabTimeoutEnabled,
        ChangeDataGuardTabTimeout,
        PrintAuditTrail = 160,
        ExportAuditTrail,
        ClearAnalyzerAlert = 165,
        ClearAllAnalyzerAlerts,
        /// <summary>
        /// CustomSystemProtocolDefined at 168 and ApprovedUnsavedProtocol at 169 fill the gap
        /// exactly; one more member here would share 170 with RunProtocol.
        /// </summary>
        CustomSystemProtocolDefined = 168,
        ApprovedUnsavedProtocol,
        /// <summary>
        /// RunProtocol is 170, and the run counts up to PrintCondTable at 190.
        /// </summary>
        RunProtocol = 170,
        StopProtocol,
        PauseProtocol,
        ResumeProtocol,
        RunEmergencyProtocol,
        RunSystemProtocol,
        RunStack,
        StopStack,
        PauseStack,
        ResumeStack,
        PrintResults,
        PrintProtocol,
        PrintErrors,
        PrintAlerts,
        PrintMethods,
        ExportResults,
        ExportErrors,
        ExportAlerts,
        ChangeReportHeader,
        ExportCondTable,
        PrintCondTable,
        DataGuardActivated = 200,
        SignResult,
        SignProtocol,
        InvalidSignature,
        InvalidAccessLevel,
        ExpiredPassword,
        UserNotActive,
        /// <summary>
        /// M9InstallLamp is 212, and the run counts up to RejectSystemProtocol at 221, directly
        /// below AcceptSystemProtocolAuto at 222, so this group has no spare value.
        /// </summary>
        M9InstallLamp = 212,
        M9InstallPump,
        M9InstallAcid,
        M9InstallOxid,
        M9InstallResinBed,
        M9InstallChemicalTrap,
        M9InstallDeGasser,
        M9InstallDiaphragm,
        AcceptSystemProtocol,
        RejectSystemProtocol,
        AcceptSystemProtocolAuto = 222,
        RejectSystemProtocolAuto,
        ActivateVSP2 = 230,
        /// <summary>
        /// FSERegistration is set explicitly to 231, the same value it would take implicitly after
        /// ActivateVSP2 at 230.
        /// </summary>
        FSERegistration = 231,
        CreateStackProtocol = 250,
        ModifyStackProtocol,
        DeleteStackProtocol,
        PrintStackProtocol,
        DisableDuplexPrinting = 260,
        ChangeAddBlankSignature
    }
}
