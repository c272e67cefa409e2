/*
 * Maps each entity type to the names of its key columns and of all its columns, as two static
 * lookups built once, when the class is first used. The private dictionaries hold the literal
 * lists, and the public TableKeys and TableColumns are copies built from them that share the same
 * read-only name lists. A caller looks up a type and gets names in a fixed order; for the entity
 * classes here, the column order follows their scalar properties as declared. Nothing derives
 * these lists from the types themselves, so every change to an entity must be mirrored here by
 * hand.
 */
using System.Collections.Generic;
using System;

namespace SelvaRa.Objects.Data
{
    /// <summary>
    /// Static, so both maps are shared by the whole process. An exception in any initializer below,
    /// such as the same type added twice to a collection initializer, surfaces as a
    /// TypeInitializationException on first access and leaves the class unusable for the rest of
    /// the process.
    /// </summary>
    public static class TableMapping
    {
        /// <summary>
        /// Key column names per type, in order. Most types have one key named after the type plus
        /// Id, matching the single value GetKeyValues returns, as shown for Signature, Site and
        /// User. DBScriptLog has a three-name composite key of ScriptName, UpdatedBy and
        /// DateApplied, so callers must not assume one key per type. ProtocolResultExt and
        /// VialResultExt reuse the key names of ProtocolResult and VialResult, UserAppSetting is
        /// keyed by UserId, and DBInfo uses DBInfo_ID as written. AsReadOnly wraps each list, so
        /// casting one to IList&lt;string&gt; and changing it throws NotSupportedException.
        /// </summary>
        private static Dictionary<Type, IEnumerable<string>> _tableKeys = new Dictionary<Type, IEnumerable<string>>()
        {
            { typeof(Analyzer), new List<string>(){ "AnalyzerId" }.AsReadOnly() },
{ typeof(AnalyzerHistory), new List<string>(){ "AnalyzerHistoryId" }.AsReadOnly() },
{ typeof(AnalyzerType), new List<string>(){ "AnalyzerTypeId" }.AsReadOnly() },
{ typeof(AppAudit), new List<string>(){ "AppAuditId" }.AsReadOnly() },
{ typeof(AppError), new List<string>(){ "AppErrorId" }.AsReadOnly() },
{ typeof(AppType), new List<string>(){ "AppTypeId" }.AsReadOnly() },
{ typeof(AuditTrailReport), new List<string>(){ "AuditTrailReportId" }.AsReadOnly() },
{ typeof(AuditTrailReportItem), new List<string>(){ "AuditTrailReportItemId" }.AsReadOnly() },
{ typeof(CrcMonitorTable), new List<string>(){ "CrcMonitorTableId" }.AsReadOnly() },
{ typeof(CrcTableChecksum), new List<string>(){ "CrcTableChecksumId" }.AsReadOnly() },
{ typeof(DatabaseConfig), new List<string>(){ "DatabaseConfigId" }.AsReadOnly() },
{ typeof(DataGuardConfig), new List<string>(){ "DataGuardConfigId" }.AsReadOnly() },
{ typeof(DataProcessingStatus), new List<string>(){ "DataProcessingStatusId" }.AsReadOnly() },
{ typeof(DBInfo), new List<string>(){ "DBInfo_ID" }.AsReadOnly() },
{ typeof(DBScriptLog), new List<string>(){ "ScriptName", "UpdatedBy", "DateApplied" }.AsReadOnly() },
{ typeof(DefaultAppSetting), new List<string>(){ "DefaultAppSettingId" }.AsReadOnly() },
{ typeof(DeviceAudit), new List<string>(){ "DeviceAuditId" }.AsReadOnly() },
{ typeof(DeviceErrorHistory), new List<string>(){ "DeviceErrorHistoryId" }.AsReadOnly() },
{ typeof(Image), new List<string>(){ "ImageId" }.AsReadOnly() },
{ typeof(LocalPcAppSetting), new List<string>(){ "LocalPcAppSettingId" }.AsReadOnly() },
{ typeof(Location), new List<string>(){ "LocationId" }.AsReadOnly() },
{ typeof(PermissionType), new List<string>(){ "PermissionTypeId" }.AsReadOnly() },
{ typeof(ProtocolResult), new List<string>(){ "ProtocolResultId" }.AsReadOnly() },
{ typeof(ProtocolResultExt), new List<string>(){ "ProtocolResultId" }.AsReadOnly() },
{ typeof(ProtocolResultSummary), new List<string>(){ "ProtocolResultSummaryId" }.AsReadOnly() },
{ typeof(ProtocolResultSummaryItem), new List<string>(){ "ProtocolResultSummaryItemId" }.AsReadOnly() },
{ typeof(ProtocolType), new List<string>(){ "ProtocolTypeId" }.AsReadOnly() },
{ typeof(ProtocolVialSet), new List<string>(){ "ProtocolVialSetId" }.AsReadOnly() },
{ typeof(Region), new List<string>(){ "RegionId" }.AsReadOnly() },
{ typeof(SampleResult), new List<string>(){ "SampleResultId" }.AsReadOnly() },
{ typeof(SampleResultReport), new List<string>(){ "SampleResultReportId" }.AsReadOnly() },
{ typeof(SampleResultReportItem), new List<string>(){ "SampleResultReportItemId" }.AsReadOnly() },
{ typeof(SampleType), new List<string>(){ "SampleTypeId" }.AsReadOnly() },
{ typeof(Signature), new List<string>(){ "SignatureId" }.AsReadOnly() },
{ typeof(Site), new List<string>(){ "SiteId" }.AsReadOnly() },
{ typeof(SystemConfig), new List<string>(){ "SystemConfigId" }.AsReadOnly() },
{ typeof(User), new List<string>(){ "UserId" }.AsReadOnly() },
{ typeof(UserAccessLevelItem), new List<string>(){ "UserAccessLevelItemId" }.AsReadOnly() },
{ typeof(UserAppSetting), new List<string>(){ "UserId" }.AsReadOnly() },
{ typeof(UserPasswordHistory), new List<string>(){ "UserPasswordHistoryId" }.AsReadOnly() },
{ typeof(UserRole), new List<string>(){ "UserRoleId" }.AsReadOnly() },
{ typeof(UserRolePermission), new List<string>(){ "UserRolePermissionId" }.AsReadOnly() },
{ typeof(VialResult), new List<string>(){ "VialResultId" }.AsReadOnly() },
{ typeof(VialResultExt), new List<string>(){ "VialResultId" }.AsReadOnly() }
        };

        /// <summary>
        /// All column names per type, covering the same types as the key map. Every key name also
        /// appears in its type's column list, and it comes first for all types but DBScriptLog,
        /// whose ScriptPurpose sits between its key columns. For the entity classes here, the lists
        /// follow their scalar properties in declaration order and leave out navigation properties;
        /// SampleResultReport lists nine names ending in Crc but not SampleResult,
        /// SampleResultReportItems or Signatures. Adding a scalar property therefore needs its name
        /// added here too. SampleType has no Crc property and no Crc column. Names keep their exact
        /// casing, such as tocAvg.
        /// </summary>
        private static Dictionary<Type, IEnumerable<string>> _tableColumns = new Dictionary<Type, IEnumerable<string>>()
        {
             { typeof(Analyzer), new List<string>(){ "AnalyzerId", "SerialNumber", "AnalyzerTypeId", "AnalyzerName", "IpAddress", "AutoImportEnabled", "Verified", "Crc" }.AsReadOnly() },
{ typeof(AnalyzerHistory), new List<string>(){ "AnalyzerHistoryId", "AnalyzerId", "LocationId", "AsOfDate", "Crc" }.AsReadOnly() },
{ typeof(AnalyzerType), new List<string>(){ "AnalyzerTypeId", "Description" }.AsReadOnly() },
{ typeof(AppAudit), new List<string>(){ "AppAuditId", "AppTypeId", "ActionId", "FullName", "Timestamp", "OldValue", "NewValue", "Details", "AnalyzerSN", "OrigKeyId", "Comments", "Reviewed", "Crc" }.AsReadOnly() },
{ typeof(AppError), new List<string>(){ "AppErrorId", "AppTypeId", "Timestamp", "ComputerName", "UserFullName", "ErrorCode", "ErrorMessageKey", "ErrorMessageArgs", "AckDate", "AckBy", "Crc" }.AsReadOnly() },
{ typeof(AppType), new List<string>(){ "AppTypeId", "Description" }.AsReadOnly() },
{ typeof(AuditTrailReport), new List<string>(){ "AuditTrailReportId", "ReportTypeId", "CreatedOn", "CreatedBy", "Name", "Filters", "Count", "WorkflowComplete", "Crc" }.AsReadOnly() },
{ typeof(AuditTrailReportItem), new List<string>(){ "AuditTrailReportItemId", "AuditTrailReportId", "AppAuditId", "DeviceAuditId", "Crc" }.AsReadOnly() },
{ typeof(CrcMonitorTable), new List<string>(){ "CrcMonitorTableId", "Table", "BlockMask", "InProgress", "Completed", "BlockSize", "LastUpdated" }.AsReadOnly() },
{ typeof(CrcTableChecksum), new List<string>(){ "CrcTableChecksumId", "Analyzer", "AnalyzerHistory", "AppAudit", "AppError", "AuditTrailReport", "AuditTrailReportItem", "DatabaseConfig", "DataGuardConfig", "DBInfo", "DefaultAppSetting", "DeviceAudit", "DeviceErrorHistory", "Image", "LocalPcAppSetting", "Location", "ProtocolResult", "ProtocolResultExt", "ProtocolResultSummary", "ProtocolResultSummaryItem", "ProtocolVialSet", "Region", "SampleResult", "SampleResultReport", "SampleResultReportItem", "Signature", "Site", "SystemConfig", "User", "UserAccessLevelItem", "UserAppSetting", "UserPasswordHistory", "UserRole", "UserRolePermission", "VialResult", "VialResultExt", "CrcFailureTable", "CrcFailureRow", "Crc" }.AsReadOnly() },
{ typeof(DatabaseConfig), new List<string>(){ "DatabaseConfigId", "AutoArchiveEnabled", "ArchiveInterval", "ArchiveAfter", "ArchivePath", "ArchiveBackupPath", "LastArchiveDate", "ArchiveStartDate", "AutoBackupEnabled", "BackupInterval", "BackupPath", "LastBackupDate", "BackupStartDate", "AutoImportEnabled", "ImportInterval", "LastImportDate", "ImportStartDate", "ImportDataTypes", "LastCrcCheckDate", "LastAutoBackupAttempt", "LastAutoArchiveAttempt", "LastAutoImportAttempt", "Crc" }.AsReadOnly() },
{ typeof(DataGuardConfig), new List<string>(){ "DataGuardConfigId", "PasswordExpirationEnabled", "PasswordExpirationDays", "PasswordLockoutEnabled", "PasswordMaxFailures", "UserNameMinLength", "UserNameMaxLength", "PasswordMinLength", "PasswordMaxLength", "PasswordMinUpperCase", "PasswordMinLowerCase", "PasswordMinNumeric", "PasswordMinSpecial", "PasswordUniqueEntries", "ReuseLastDataGuardID", "DataGuardTabTimeoutEnabled", "DataGuardTabTimeout", "IsCommentRequired", "RequiredReviewSignatures", "RequiredApproveSignatures", "SignatureReasons", "Crc" }.AsReadOnly() },
{ typeof(DataProcessingStatus), new List<string>(){ "DataProcessingStatusId", "BackupInProgress", "ArchiveInProgress", "ImportInProgress", "LastBackupActivity", "LastArchiveActivity", "LastImportActivity" }.AsReadOnly() },
{ typeof(DBInfo), new List<string>(){ "DBInfo_ID", "AppVersion", "SchemaVersion", "IsArchive", "ArchiveTimestamp", "LastUpdated" }.AsReadOnly() },
{ typeof(DBScriptLog), new List<string>(){ "ScriptName", "ScriptPurpose", "UpdatedBy", "DateApplied" }.AsReadOnly() },
{ typeof(DefaultAppSetting), new List<string>(){ "DefaultAppSettingId", "Settings", "Version", "PdfPassword", "ExcelPassword", "CompanyLogoId", "Crc" }.AsReadOnly() },
{ typeof(DeviceAudit), new List<string>(){ "DeviceAuditId", "AnalyzerId", "ActionId", "FullName", "TimeStamp", "OldValue", "NewValue", "Reviewed", "Crc" }.AsReadOnly() },
{ typeof(DeviceErrorHistory), new List<string>(){ "DeviceErrorHistoryId", "AnalyzerId", "EventDate", "ErrorCode", "Severity", "AcknowledgedDate", "AcknowledgedBy", "TaskName", "FileName", "LineNumber", "Module", "InstanceId", "ProtocolMode", "Crc" }.AsReadOnly() },
{ typeof(Image), new List<string>(){ "ImageId", "ImageBytes", "Crc" }.AsReadOnly() },
{ typeof(LocalPcAppSetting), new List<string>(){ "LocalPcAppSettingId", "PcId", "Settings", "Version", "PdfPassword", "ExcelPassword", "CompanyLogoId", "Crc" }.AsReadOnly() },
{ typeof(Location), new List<string>(){ "LocationId", "Description", "SiteId", "Crc" }.AsReadOnly() },
{ typeof(PermissionType), new List<string>(){ "PermissionTypeId", "Description" }.AsReadOnly() },
{ typeof(ProtocolResult), new List<string>(){ "ProtocolResultId", "ProtocolTypeId", "Name", "AnalyzerId", "StartedDate", "CompletedDate", "ImportKey", "HasEstimatedTimestamps", "WorkflowComplete", "OrigProtocolTypeId", "PrecedenceId", "Crc" }.AsReadOnly() },
{ typeof(ProtocolResultExt), new List<string>(){ "ProtocolResultId", "FirmwareVersion", "VialSize", "MeasurementModeId", "CreatedBy", "StartedBy", "StoppedBy", "AnalyzerModel", "SoftwareVersion", "Comments", "SystemResultTypeId", "FSERegistration", "CondCorrectionTemp", "SystemName", "TocStandard", "RefCond", "HvProtocolKey", "Synchronized", "IsResistivity", "Applied", "Passed", "CompletionStatusId", "Crc" }.AsReadOnly() },
{ typeof(ProtocolResultSummary), new List<string>(){ "ProtocolResultSummaryId", "ProtocolResultId", "TestName", "CalculationName", "CalculationType", "Crc" }.AsReadOnly() },
{ typeof(ProtocolResultSummaryItem), new List<string>(){ "ProtocolResultSummaryItemId", "ProtocolResultSummaryId", "ProtocolResultId", "Description", "Result", "Order", "ResultType", "IsLocalized", "IsGrid", "Crc" }.AsReadOnly() },
{ typeof(ProtocolType), new List<string>(){ "ProtocolTypeId", "Description" }.AsReadOnly() },
{ typeof(ProtocolVialSet), new List<string>(){ "ProtocolVialSetId", "ProtocolResultId", "PartNumber", "LotNumber", "ExpirationDate", "Order", "Crc" }.AsReadOnly() },
{ typeof(Region), new List<string>(){ "RegionId", "Description", "Crc" }.AsReadOnly() },
{ typeof(SampleResult), new List<string>(){ "SampleResultId", "VialResultId", "IsReject", "RepeatNum", "TOC", "TC", "IC", "RCond", "Temp", "TCond", "LimitFlags", "Timestamp", "PharmaTocPF", "PharmaCondPF", "IsResistivity", "Res", "TRes", "Crc" }.AsReadOnly() },
{ typeof(SampleResultReport), new List<string>(){ "SampleResultReportId", "CreatedOn", "CreatedBy", "Name", "Filters", "SampleResultId", "Count", "WorkflowComplete", "Crc" }.AsReadOnly() },
{ typeof(SampleResultReportItem), new List<string>(){ "SampleResultReportItemId", "SampleResultReportId", "SampleResultId", "Crc" }.AsReadOnly() },
{ typeof(SampleType), new List<string>(){ "SampleTypeId", "Description" }.AsReadOnly() },
{ typeof(Signature), new List<string>(){ "SignatureId", "Timestamp", "FullName", "Action", "Reason", "Comment", "ImageId", "SourceType", "ProtocolResultId", "SampleResultReportId", "AuditTrailReportId", "ImportKey", "Crc" }.AsReadOnly() },
{ typeof(Site), new List<string>(){ "SiteId", "Description", "RegionId", "Crc" }.AsReadOnly() },
{ typeof(SystemConfig), new List<string>(){ "SystemConfigId", "ActivationKey", "ActivationDate", "AuthenticationMode", "ApplicationPassword", "Crc" }.AsReadOnly() },
{ typeof(User), new List<string>(){ "UserId", "FirstName", "LastName", "MiddleInitial", "UserRoleId", "UserName", "LastUpdatedDate", "LastUpdatedBy", "LastLoginDate", "CreatedDate", "PasswordChangedDate", "Status", "CreatedById", "FailedLoginAttempts", "ForcePasswordExpiration", "LastFailedLoginDate", "Domain", "AccessLevelType", "ImageId", "Crc" }.AsReadOnly() },
{ typeof(UserAccessLevelItem), new List<string>(){ "UserAccessLevelItemId", "UserId", "AnalyzerId", "LocationId", "SiteId", "RegionId", "Crc" }.AsReadOnly() },
{ typeof(UserAppSetting), new List<string>(){ "UserId", "Settings", "Version", "PdfPassword", "ExcelPassword", "CompanyLogoId", "Crc" }.AsReadOnly() },
{ typeof(UserPasswordHistory), new List<string>(){ "UserPasswordHistoryId", "UserId", "CreatedDate", "Password", "Crc" }.AsReadOnly() },
{ typeof(UserRole), new List<string>(){ "UserRoleId", "Description", "Crc" }.AsReadOnly() },
{ typeof(UserRolePermission), new List<string>(){ "UserRolePermissionId", "UserRoleId", "PermissionTypeId", "Crc" }.AsReadOnly() },
{ typeof(VialResult), new List<string>(){ "VialResultId", "ProtocolResultId", "SampleTypeId", "VialModeId", "AnalyzerId", "SampleName", "StepNumber", "RepetitionCount", "RejectionCount", "StartedDate", "CompleteDate", "ExpirationDate", "ImportKey", "PartNumber", "LotNumber", "Passed", "AutoReagent", "Turbo", "ICR", "UVLamp", "Acidified", "FastFlushTime", "SlowFlushTime", "AcidFlowRate", "OxidFlowRate", "tocAvg", "tocStd", "tocRsd", "tcAvg", "tcStd", "tcRsd", "icAvg", "icStd", "icRsd", "rCondAvg", "rCondStd", "rCondRsd", "tempAvg", "tempStd", "tempRsd", "tCondAvg", "tCondStd", "tCondRsd", "Expected", "PercentDiff", "Adjusted", "CondLinearCoefficient", "CondAlgorithmId", "RefTemp", "ConcentrationPpb", "Crc" }.AsReadOnly() },
{ typeof(VialResultExt), new List<string>(){ "VialResultId", "VialPosition", "RackNumber", "PharamActive", "SyringeFlowMultiplier", "FlowMultiplier", "PercentDiffCriteria", "MaxPercDiff", "MeasureTOC", "MeasureCond", "ExpectedTC", "ExpectedIC", "ExpectedSampleTemp", "ExpectedSampleTempCond", "TempCondCorrection", "LODByRepMeasurements", "ExpectedTOC", "ExpectedSampleCond", "CondStandard", "LinearityStandard", "Crc" }.AsReadOnly() }
        };

        /// <summary>
        /// Public view of the key map. Static initializers run in textual order, so _tableKeys is
        /// already built when this copy is made; moving these properties above the private fields
        /// would pass null to the Dictionary copy constructor and make type initialization fail.
        /// The copy is shallow: it is a new dictionary, so adding or removing entries here leaves
        /// _tableKeys unchanged, but both hold the same read-only lists. There is no setter, yet
        /// the dictionary itself stays mutable and is shared by all callers. The indexer throws
        /// KeyNotFoundException for an unmapped type, including a subclass of a mapped one;
        /// TryGetValue returns false instead.
        /// </summary>
        public static Dictionary<Type, IEnumerable<string>> TableKeys { get; } = new Dictionary<Type, IEnumerable<string>>(_tableKeys);
        /// <summary>
        /// Built the same way from _tableColumns and keeps the same rules. For example,
        /// TableColumns[typeof(Site)] yields SiteId, Description, RegionId and Crc, while
        /// TableKeys[typeof(Site)] yields only SiteId. The two maps are independent, so a type
        /// added to only one of them makes lookups in the other throw KeyNotFoundException.
        /// </summary>
        public static Dictionary<Type, IEnumerable<string>> TableColumns { get; } = new Dictionary<Type, IEnumerable<string>>(_tableColumns);
    }
}
