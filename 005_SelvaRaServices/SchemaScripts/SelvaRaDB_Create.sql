/* SelvaRa database, schema 1.1.5.0: every table, key and relation of the SelvaRa model, the lookup rows,
   DBInfo and the DbScriptLogPersist procedure. Run by sqlcmd; ScriptService sets DatabaseName to the catalog.
   An existing catalog of that name is dropped and created again. */
:setvar DatabaseName "hvdsdb"
:on error exit
SET NOCOUNT ON;
GO
USE [master];
GO
IF DB_ID(N'$(DatabaseName)') IS NOT NULL
BEGIN
	ALTER DATABASE [$(DatabaseName)] SET SINGLE_USER WITH ROLLBACK IMMEDIATE;
	DROP DATABASE [$(DatabaseName)];
END
GO
CREATE DATABASE [$(DatabaseName)];
GO
USE [$(DatabaseName)];
GO
CREATE TABLE [dbo].[Analyzer] (
	[AnalyzerId] int IDENTITY(1,1) NOT NULL,
	[SerialNumber] nvarchar(50) NULL,
	[AnalyzerTypeId] int NOT NULL,
	[AnalyzerName] nvarchar(255) NULL,
	[IpAddress] nvarchar(50) NULL,
	[AutoImportEnabled] bit NOT NULL,
	[Verified] bit NOT NULL,
	[Crc] int NULL,
	CONSTRAINT [PK_Analyzer] PRIMARY KEY CLUSTERED ([AnalyzerId])
);
CREATE TABLE [dbo].[AnalyzerType] (
	[AnalyzerTypeId] int NOT NULL,
	[Description] nvarchar(255) NULL,
	CONSTRAINT [PK_AnalyzerType] PRIMARY KEY CLUSTERED ([AnalyzerTypeId])
);
CREATE TABLE [dbo].[SampleType] (
	[SampleTypeId] int NOT NULL,
	[Description] nvarchar(255) NULL,
	CONSTRAINT [PK_SampleType] PRIMARY KEY CLUSTERED ([SampleTypeId])
);
CREATE TABLE [dbo].[ProtocolType] (
	[ProtocolTypeId] int NOT NULL,
	[Description] nvarchar(255) NULL,
	CONSTRAINT [PK_ProtocolType] PRIMARY KEY CLUSTERED ([ProtocolTypeId])
);
CREATE TABLE [dbo].[DataGuardConfig] (
	[DataGuardConfigId] int IDENTITY(1,1) NOT NULL,
	[PasswordExpirationEnabled] bit NOT NULL,
	[PasswordExpirationDays] int NOT NULL,
	[PasswordLockoutEnabled] bit NOT NULL,
	[PasswordMaxFailures] int NOT NULL,
	[UserNameMinLength] int NOT NULL,
	[UserNameMaxLength] int NOT NULL,
	[PasswordMinLength] int NOT NULL,
	[PasswordMaxLength] int NOT NULL,
	[PasswordMinUpperCase] int NOT NULL,
	[PasswordMinLowerCase] int NOT NULL,
	[PasswordMinNumeric] int NOT NULL,
	[PasswordMinSpecial] int NOT NULL,
	[PasswordUniqueEntries] int NOT NULL,
	[ReuseLastDataGuardID] bit NOT NULL,
	[DataGuardTabTimeoutEnabled] bit NOT NULL,
	[DataGuardTabTimeout] int NOT NULL,
	[IsCommentRequired] bit NOT NULL,
	[RequiredReviewSignatures] int NOT NULL,
	[RequiredApproveSignatures] int NOT NULL,
	[SignatureReasons] nvarchar(max) NULL,
	[Crc] int NULL,
	CONSTRAINT [PK_DataGuardConfig] PRIMARY KEY CLUSTERED ([DataGuardConfigId])
);
CREATE TABLE [dbo].[UserPasswordHistory] (
	[UserPasswordHistoryId] int IDENTITY(1,1) NOT NULL,
	[UserId] int NOT NULL,
	[CreatedDate] datetimeoffset(0) NOT NULL,
	[Password] nvarchar(max) NULL,
	[Crc] int NULL,
	CONSTRAINT [PK_UserPasswordHistory] PRIMARY KEY CLUSTERED ([UserPasswordHistoryId])
);
CREATE TABLE [dbo].[UserRole] (
	[UserRoleId] int IDENTITY(1,1) NOT NULL,
	[Description] nvarchar(255) NULL,
	[Crc] int NULL,
	CONSTRAINT [PK_UserRole] PRIMARY KEY CLUSTERED ([UserRoleId])
);
CREATE TABLE [dbo].[AppType] (
	[AppTypeId] int NOT NULL,
	[Description] nvarchar(255) NULL,
	CONSTRAINT [PK_AppType] PRIMARY KEY CLUSTERED ([AppTypeId])
);
CREATE TABLE [dbo].[User] (
	[UserId] int IDENTITY(1,1) NOT NULL,
	[FirstName] nvarchar(255) NULL,
	[LastName] nvarchar(255) NULL,
	[MiddleInitial] nvarchar(10) NULL,
	[UserRoleId] int NOT NULL,
	[UserName] nvarchar(255) NULL,
	[LastUpdatedDate] datetimeoffset(0) NOT NULL,
	[LastUpdatedBy] int NULL,
	[LastLoginDate] datetimeoffset(0) NULL,
	[CreatedDate] datetimeoffset(0) NOT NULL,
	[PasswordChangedDate] datetimeoffset(0) NOT NULL,
	[Status] smallint NOT NULL,
	[CreatedById] int NULL,
	[FailedLoginAttempts] int NOT NULL,
	[ForcePasswordExpiration] bit NOT NULL,
	[LastFailedLoginDate] datetimeoffset(0) NULL,
	[Domain] nvarchar(255) NULL,
	[AccessLevelType] int NOT NULL,
	[ImageId] int NULL,
	[Crc] int NULL,
	CONSTRAINT [PK_User] PRIMARY KEY CLUSTERED ([UserId])
);
CREATE TABLE [dbo].[DefaultAppSetting] (
	[DefaultAppSettingId] int IDENTITY(1,1) NOT NULL,
	[Settings] nvarchar(max) NULL,
	[Version] int NOT NULL,
	[PdfPassword] varbinary(max) NULL,
	[ExcelPassword] varbinary(max) NULL,
	[CompanyLogoId] int NULL,
	[Crc] int NULL,
	CONSTRAINT [PK_DefaultAppSetting] PRIMARY KEY CLUSTERED ([DefaultAppSettingId])
);
CREATE TABLE [dbo].[UserAppSetting] (
	[UserId] int NOT NULL,
	[Settings] nvarchar(max) NULL,
	[Version] int NOT NULL,
	[PdfPassword] varbinary(max) NULL,
	[ExcelPassword] varbinary(max) NULL,
	[CompanyLogoId] int NULL,
	[Crc] int NULL,
	CONSTRAINT [PK_UserAppSetting] PRIMARY KEY CLUSTERED ([UserId])
);
CREATE TABLE [dbo].[LocalPcAppSetting] (
	[LocalPcAppSettingId] int IDENTITY(1,1) NOT NULL,
	[PcId] nvarchar(255) NULL,
	[Settings] nvarchar(max) NULL,
	[Version] int NOT NULL,
	[PdfPassword] varbinary(max) NULL,
	[ExcelPassword] varbinary(max) NULL,
	[CompanyLogoId] int NULL,
	[Crc] int NULL,
	CONSTRAINT [PK_LocalPcAppSetting] PRIMARY KEY CLUSTERED ([LocalPcAppSettingId])
);
CREATE TABLE [dbo].[Location] (
	[LocationId] int IDENTITY(1,1) NOT NULL,
	[Description] nvarchar(255) NULL,
	[SiteId] int NULL,
	[Crc] int NULL,
	CONSTRAINT [PK_Location] PRIMARY KEY CLUSTERED ([LocationId])
);
CREATE TABLE [dbo].[Region] (
	[RegionId] int IDENTITY(1,1) NOT NULL,
	[Description] nvarchar(255) NULL,
	[Crc] int NULL,
	CONSTRAINT [PK_Region] PRIMARY KEY CLUSTERED ([RegionId])
);
CREATE TABLE [dbo].[Site] (
	[SiteId] int IDENTITY(1,1) NOT NULL,
	[Description] nvarchar(255) NULL,
	[RegionId] int NULL,
	[Crc] int NULL,
	CONSTRAINT [PK_Site] PRIMARY KEY CLUSTERED ([SiteId])
);
CREATE TABLE [dbo].[ProtocolResultSummary] (
	[ProtocolResultSummaryId] bigint IDENTITY(1,1) NOT NULL,
	[ProtocolResultId] int NOT NULL,
	[TestName] nvarchar(255) NULL,
	[CalculationName] nvarchar(255) NULL,
	[CalculationType] tinyint NULL,
	[Crc] int NULL,
	CONSTRAINT [PK_ProtocolResultSummary] PRIMARY KEY CLUSTERED ([ProtocolResultSummaryId])
);
CREATE TABLE [dbo].[ProtocolResultSummaryItem] (
	[ProtocolResultSummaryItemId] bigint IDENTITY(1,1) NOT NULL,
	[ProtocolResultSummaryId] bigint NULL,
	[ProtocolResultId] int NULL,
	[Description] nvarchar(255) NULL,
	[Result] nvarchar(max) NULL,
	[Order] int NOT NULL,
	[ResultType] smallint NULL,
	[IsLocalized] bit NOT NULL,
	[IsGrid] bit NOT NULL,
	[Crc] int NULL,
	CONSTRAINT [PK_ProtocolResultSummaryItem] PRIMARY KEY CLUSTERED ([ProtocolResultSummaryItemId])
);
CREATE TABLE [dbo].[ProtocolResultExt] (
	[ProtocolResultId] int NOT NULL,
	[FirmwareVersion] nvarchar(255) NULL,
	[VialSize] smallint NULL,
	[MeasurementModeId] smallint NULL,
	[CreatedBy] nvarchar(255) NULL,
	[StartedBy] nvarchar(255) NULL,
	[StoppedBy] nvarchar(255) NULL,
	[AnalyzerModel] nvarchar(255) NULL,
	[SoftwareVersion] nvarchar(255) NULL,
	[Comments] nvarchar(max) NULL,
	[SystemResultTypeId] int NULL,
	[FSERegistration] nvarchar(255) NULL,
	[CondCorrectionTemp] decimal(18, 9) NULL,
	[SystemName] nvarchar(255) NULL,
	[TocStandard] decimal(18, 9) NULL,
	[RefCond] decimal(18, 9) NULL,
	[HvProtocolKey] uniqueidentifier NULL,
	[Synchronized] bit NULL,
	[IsResistivity] bit NULL,
	[Applied] bit NULL,
	[Passed] bit NULL,
	[CompletionStatusId] smallint NULL,
	[Crc] int NULL,
	CONSTRAINT [PK_ProtocolResultExt] PRIMARY KEY CLUSTERED ([ProtocolResultId])
);
CREATE TABLE [dbo].[VialResultExt] (
	[VialResultId] bigint NOT NULL,
	[VialPosition] smallint NULL,
	[RackNumber] smallint NULL,
	[PharamActive] smallint NULL,
	[SyringeFlowMultiplier] decimal(18, 9) NULL,
	[FlowMultiplier] decimal(18, 9) NULL,
	[PercentDiffCriteria] int NULL,
	[MaxPercDiff] decimal(18, 9) NULL,
	[MeasureTOC] bit NULL,
	[MeasureCond] bit NULL,
	[ExpectedTC] decimal(18, 9) NULL,
	[ExpectedIC] decimal(18, 9) NULL,
	[ExpectedSampleTemp] decimal(18, 9) NULL,
	[ExpectedSampleTempCond] decimal(18, 9) NULL,
	[TempCondCorrection] decimal(18, 9) NULL,
	[LODByRepMeasurements] bit NULL,
	[ExpectedTOC] decimal(18, 9) NULL,
	[ExpectedSampleCond] decimal(18, 9) NULL,
	[CondStandard] decimal(18, 9) NULL,
	[LinearityStandard] decimal(18, 9) NULL,
	[Crc] int NULL,
	CONSTRAINT [PK_VialResultExt] PRIMARY KEY CLUSTERED ([VialResultId])
);
CREATE TABLE [dbo].[ProtocolVialSet] (
	[ProtocolVialSetId] int IDENTITY(1,1) NOT NULL,
	[ProtocolResultId] int NOT NULL,
	[PartNumber] nvarchar(255) NULL,
	[LotNumber] nvarchar(255) NULL,
	[ExpirationDate] datetimeoffset(0) NULL,
	[Order] tinyint NOT NULL,
	[Crc] int NULL,
	CONSTRAINT [PK_ProtocolVialSet] PRIMARY KEY CLUSTERED ([ProtocolVialSetId])
);
CREATE TABLE [dbo].[AppAudit] (
	[AppAuditId] int IDENTITY(1,1) NOT NULL,
	[AppTypeId] int NOT NULL,
	[ActionId] int NOT NULL,
	[FullName] nvarchar(255) NULL,
	[Timestamp] datetimeoffset(0) NOT NULL,
	[OldValue] nvarchar(max) NULL,
	[NewValue] nvarchar(max) NULL,
	[Details] nvarchar(max) NULL,
	[AnalyzerSN] nvarchar(50) NULL,
	[OrigKeyId] int NOT NULL,
	[Comments] nvarchar(max) NULL,
	[Reviewed] bit NOT NULL,
	[Crc] int NULL,
	CONSTRAINT [PK_AppAudit] PRIMARY KEY CLUSTERED ([AppAuditId])
);
CREATE TABLE [dbo].[DeviceAudit] (
	[DeviceAuditId] int IDENTITY(1,1) NOT NULL,
	[AnalyzerId] int NOT NULL,
	[ActionId] int NOT NULL,
	[FullName] nvarchar(255) NULL,
	[TimeStamp] datetimeoffset(0) NOT NULL,
	[OldValue] nvarchar(max) NULL,
	[NewValue] nvarchar(max) NULL,
	[Reviewed] bit NOT NULL,
	[Crc] int NULL,
	CONSTRAINT [PK_DeviceAudit] PRIMARY KEY CLUSTERED ([DeviceAuditId])
);
CREATE TABLE [dbo].[DeviceErrorHistory] (
	[DeviceErrorHistoryId] int IDENTITY(1,1) NOT NULL,
	[AnalyzerId] int NOT NULL,
	[EventDate] datetimeoffset(0) NULL,
	[ErrorCode] int NULL,
	[Severity] int NULL,
	[AcknowledgedDate] datetimeoffset(0) NULL,
	[AcknowledgedBy] nvarchar(255) NULL,
	[TaskName] nvarchar(255) NULL,
	[FileName] nvarchar(255) NULL,
	[LineNumber] int NULL,
	[Module] nvarchar(255) NULL,
	[InstanceId] smallint NULL,
	[ProtocolMode] smallint NULL,
	[Crc] int NULL,
	CONSTRAINT [PK_DeviceErrorHistory] PRIMARY KEY CLUSTERED ([DeviceErrorHistoryId])
);
CREATE TABLE [dbo].[ProtocolResult] (
	[ProtocolResultId] int IDENTITY(1,1) NOT NULL,
	[ProtocolTypeId] int NOT NULL,
	[Name] nvarchar(255) NULL,
	[AnalyzerId] int NOT NULL,
	[StartedDate] datetimeoffset(0) NOT NULL,
	[CompletedDate] datetimeoffset(0) NULL,
	[ImportKey] bigint NOT NULL,
	[HasEstimatedTimestamps] bit NOT NULL,
	[WorkflowComplete] bit NOT NULL,
	[OrigProtocolTypeId] int NULL,
	[PrecedenceId] smallint NULL,
	[Crc] int NULL,
	CONSTRAINT [PK_ProtocolResult] PRIMARY KEY CLUSTERED ([ProtocolResultId])
);
CREATE TABLE [dbo].[SampleResult] (
	[SampleResultId] bigint IDENTITY(1,1) NOT NULL,
	[VialResultId] bigint NOT NULL,
	[IsReject] bit NULL,
	[RepeatNum] int NULL,
	[TOC] decimal(15, 5) NULL,
	[TC] decimal(18, 9) NULL,
	[IC] decimal(18, 9) NULL,
	[RCond] decimal(15, 5) NULL,
	[Temp] decimal(18, 9) NULL,
	[TCond] decimal(15, 5) NULL,
	[LimitFlags] smallint NOT NULL,
	[Timestamp] datetimeoffset(0) NOT NULL,
	[PharmaTocPF] bit NULL,
	[PharmaCondPF] bit NULL,
	[IsResistivity] bit NULL,
	[Res] decimal(18, 9) NULL,
	[TRes] decimal(18, 9) NULL,
	[Crc] int NULL,
	CONSTRAINT [PK_SampleResult] PRIMARY KEY CLUSTERED ([SampleResultId])
);
CREATE TABLE [dbo].[DBScriptLog] (
	[ScriptName] nvarchar(255) NOT NULL,
	[ScriptPurpose] nvarchar(max) NULL,
	[UpdatedBy] nvarchar(128) NOT NULL,
	[DateApplied] datetime NOT NULL,
	CONSTRAINT [PK_DBScriptLog] PRIMARY KEY CLUSTERED ([ScriptName], [UpdatedBy], [DateApplied])
);
CREATE TABLE [dbo].[DBInfo] (
	[DBInfo_ID] smallint NOT NULL,
	[AppVersion] nvarchar(50) NULL,
	[SchemaVersion] nvarchar(50) NULL,
	[IsArchive] bit NOT NULL,
	[ArchiveTimestamp] datetimeoffset(0) NULL,
	[LastUpdated] datetimeoffset(0) NOT NULL,
	CONSTRAINT [PK_DBInfo] PRIMARY KEY CLUSTERED ([DBInfo_ID])
);
CREATE TABLE [dbo].[DatabaseConfig] (
	[DatabaseConfigId] int IDENTITY(1,1) NOT NULL,
	[AutoArchiveEnabled] bit NOT NULL,
	[ArchiveInterval] int NULL,
	[ArchiveAfter] int NULL,
	[ArchivePath] nvarchar(max) NULL,
	[ArchiveBackupPath] nvarchar(max) NULL,
	[LastArchiveDate] datetimeoffset(0) NULL,
	[ArchiveStartDate] datetimeoffset(0) NULL,
	[AutoBackupEnabled] bit NOT NULL,
	[BackupInterval] int NULL,
	[BackupPath] nvarchar(max) NULL,
	[LastBackupDate] datetimeoffset(0) NULL,
	[BackupStartDate] datetimeoffset(0) NULL,
	[AutoImportEnabled] bit NOT NULL,
	[ImportInterval] int NULL,
	[LastImportDate] datetimeoffset(0) NULL,
	[ImportStartDate] datetimeoffset(0) NULL,
	[ImportDataTypes] int NOT NULL,
	[LastCrcCheckDate] datetimeoffset(0) NULL,
	[LastAutoBackupAttempt] datetimeoffset(0) NULL,
	[LastAutoArchiveAttempt] datetimeoffset(0) NULL,
	[LastAutoImportAttempt] datetimeoffset(0) NULL,
	[Crc] int NULL,
	CONSTRAINT [PK_DatabaseConfig] PRIMARY KEY CLUSTERED ([DatabaseConfigId])
);
CREATE TABLE [dbo].[SystemConfig] (
	[SystemConfigId] int IDENTITY(1,1) NOT NULL,
	[ActivationKey] nvarchar(max) NULL,
	[ActivationDate] datetimeoffset(0) NULL,
	[AuthenticationMode] int NOT NULL,
	[ApplicationPassword] nvarchar(max) NULL,
	[Crc] int NULL,
	CONSTRAINT [PK_SystemConfig] PRIMARY KEY CLUSTERED ([SystemConfigId])
);
CREATE TABLE [dbo].[AppError] (
	[AppErrorId] int IDENTITY(1,1) NOT NULL,
	[AppTypeId] int NOT NULL,
	[Timestamp] datetimeoffset(0) NOT NULL,
	[ComputerName] nvarchar(255) NULL,
	[UserFullName] nvarchar(255) NULL,
	[ErrorCode] int NOT NULL,
	[ErrorMessageKey] nvarchar(255) NULL,
	[ErrorMessageArgs] nvarchar(max) NULL,
	[AckDate] datetimeoffset(0) NULL,
	[AckBy] nvarchar(255) NULL,
	[Crc] int NULL,
	CONSTRAINT [PK_AppError] PRIMARY KEY CLUSTERED ([AppErrorId])
);
CREATE TABLE [dbo].[AnalyzerHistory] (
	[AnalyzerHistoryId] int IDENTITY(1,1) NOT NULL,
	[AnalyzerId] int NOT NULL,
	[LocationId] int NULL,
	[AsOfDate] datetimeoffset(0) NOT NULL,
	[Crc] int NULL,
	CONSTRAINT [PK_AnalyzerHistory] PRIMARY KEY CLUSTERED ([AnalyzerHistoryId])
);
CREATE TABLE [dbo].[UserAccessLevelItem] (
	[UserAccessLevelItemId] int IDENTITY(1,1) NOT NULL,
	[UserId] int NOT NULL,
	[AnalyzerId] int NULL,
	[LocationId] int NULL,
	[SiteId] int NULL,
	[RegionId] int NULL,
	[Crc] int NULL,
	CONSTRAINT [PK_UserAccessLevelItem] PRIMARY KEY CLUSTERED ([UserAccessLevelItemId])
);
CREATE TABLE [dbo].[Image] (
	[ImageId] int IDENTITY(1,1) NOT NULL,
	[ImageBytes] varbinary(max) NULL,
	[Crc] int NULL,
	CONSTRAINT [PK_Image] PRIMARY KEY CLUSTERED ([ImageId])
);
CREATE TABLE [dbo].[PermissionType] (
	[PermissionTypeId] int NOT NULL,
	[Description] nvarchar(255) NULL,
	CONSTRAINT [PK_PermissionType] PRIMARY KEY CLUSTERED ([PermissionTypeId])
);
CREATE TABLE [dbo].[UserRolePermission] (
	[UserRolePermissionId] int IDENTITY(1,1) NOT NULL,
	[UserRoleId] int NOT NULL,
	[PermissionTypeId] int NOT NULL,
	[Crc] int NULL,
	CONSTRAINT [PK_UserRolePermission] PRIMARY KEY CLUSTERED ([UserRolePermissionId])
);
CREATE TABLE [dbo].[VialResult] (
	[VialResultId] bigint IDENTITY(1,1) NOT NULL,
	[ProtocolResultId] int NULL,
	[SampleTypeId] int NULL,
	[VialModeId] int NULL,
	[AnalyzerId] int NOT NULL,
	[SampleName] nvarchar(255) NULL,
	[StepNumber] smallint NULL,
	[RepetitionCount] smallint NULL,
	[RejectionCount] smallint NULL,
	[StartedDate] datetimeoffset(0) NULL,
	[CompleteDate] datetimeoffset(0) NULL,
	[ExpirationDate] datetimeoffset(0) NULL,
	[ImportKey] bigint NOT NULL,
	[PartNumber] nvarchar(255) NULL,
	[LotNumber] nvarchar(255) NULL,
	[Passed] bit NULL,
	[AutoReagent] bit NULL,
	[Turbo] bit NULL,
	[ICR] bit NULL,
	[UVLamp] bit NULL,
	[Acidified] bit NULL,
	[FastFlushTime] int NULL,
	[SlowFlushTime] int NULL,
	[AcidFlowRate] decimal(18, 9) NULL,
	[OxidFlowRate] decimal(18, 9) NULL,
	[tocAvg] decimal(18, 9) NULL,
	[tocStd] decimal(18, 9) NULL,
	[tocRsd] decimal(18, 9) NULL,
	[tcAvg] decimal(18, 9) NULL,
	[tcStd] decimal(18, 9) NULL,
	[tcRsd] decimal(18, 9) NULL,
	[icAvg] decimal(18, 9) NULL,
	[icStd] decimal(18, 9) NULL,
	[icRsd] decimal(18, 9) NULL,
	[rCondAvg] decimal(18, 9) NULL,
	[rCondStd] decimal(18, 9) NULL,
	[rCondRsd] decimal(18, 9) NULL,
	[tempAvg] decimal(18, 9) NULL,
	[tempStd] decimal(18, 9) NULL,
	[tempRsd] decimal(18, 9) NULL,
	[tCondAvg] decimal(18, 9) NULL,
	[tCondStd] decimal(18, 9) NULL,
	[tCondRsd] decimal(18, 9) NULL,
	[Expected] decimal(18, 9) NULL,
	[PercentDiff] decimal(18, 9) NULL,
	[Adjusted] decimal(18, 9) NULL,
	[CondLinearCoefficient] decimal(18, 9) NULL,
	[CondAlgorithmId] int NULL,
	[RefTemp] decimal(18, 9) NULL,
	[ConcentrationPpb] decimal(18, 9) NULL,
	[Crc] int NULL,
	CONSTRAINT [PK_VialResult] PRIMARY KEY CLUSTERED ([VialResultId])
);
CREATE TABLE [dbo].[SampleResultReport] (
	[SampleResultReportId] int IDENTITY(1,1) NOT NULL,
	[CreatedOn] datetimeoffset(0) NOT NULL,
	[CreatedBy] nvarchar(255) NULL,
	[Name] nvarchar(255) NULL,
	[Filters] nvarchar(max) NULL,
	[SampleResultId] bigint NOT NULL,
	[Count] smallint NOT NULL,
	[WorkflowComplete] bit NOT NULL,
	[Crc] int NULL,
	CONSTRAINT [PK_SampleResultReport] PRIMARY KEY CLUSTERED ([SampleResultReportId])
);
CREATE TABLE [dbo].[SampleResultReportItem] (
	[SampleResultReportItemId] bigint IDENTITY(1,1) NOT NULL,
	[SampleResultReportId] int NOT NULL,
	[SampleResultId] bigint NOT NULL,
	[Crc] int NULL,
	CONSTRAINT [PK_SampleResultReportItem] PRIMARY KEY CLUSTERED ([SampleResultReportItemId])
);
CREATE TABLE [dbo].[Signature] (
	[SignatureId] int IDENTITY(1,1) NOT NULL,
	[Timestamp] datetimeoffset(0) NOT NULL,
	[FullName] nvarchar(255) NULL,
	[Action] int NULL,
	[Reason] nvarchar(255) NULL,
	[Comment] nvarchar(max) NULL,
	[ImageId] int NULL,
	[SourceType] int NULL,
	[ProtocolResultId] int NULL,
	[SampleResultReportId] int NULL,
	[AuditTrailReportId] int NULL,
	[ImportKey] uniqueidentifier NULL,
	[Crc] int NULL,
	CONSTRAINT [PK_Signature] PRIMARY KEY CLUSTERED ([SignatureId])
);
CREATE TABLE [dbo].[AuditTrailReport] (
	[AuditTrailReportId] int IDENTITY(1,1) NOT NULL,
	[ReportTypeId] int NOT NULL,
	[CreatedOn] datetimeoffset(0) NOT NULL,
	[CreatedBy] nvarchar(255) NULL,
	[Name] nvarchar(255) NULL,
	[Filters] nvarchar(max) NULL,
	[Count] smallint NOT NULL,
	[WorkflowComplete] bit NOT NULL,
	[Crc] int NULL,
	CONSTRAINT [PK_AuditTrailReport] PRIMARY KEY CLUSTERED ([AuditTrailReportId])
);
CREATE TABLE [dbo].[AuditTrailReportItem] (
	[AuditTrailReportItemId] bigint IDENTITY(1,1) NOT NULL,
	[AuditTrailReportId] int NOT NULL,
	[AppAuditId] int NULL,
	[DeviceAuditId] int NULL,
	[Crc] int NULL,
	CONSTRAINT [PK_AuditTrailReportItem] PRIMARY KEY CLUSTERED ([AuditTrailReportItemId])
);
CREATE TABLE [dbo].[CrcMonitorTable] (
	[CrcMonitorTableId] int IDENTITY(1,1) NOT NULL,
	[Table] nvarchar(128) NULL,
	[BlockMask] int NOT NULL,
	[InProgress] int NOT NULL,
	[Completed] int NOT NULL,
	[BlockSize] int NOT NULL,
	[LastUpdated] datetimeoffset(0) NULL,
	CONSTRAINT [PK_CrcMonitorTable] PRIMARY KEY CLUSTERED ([CrcMonitorTableId])
);
CREATE TABLE [dbo].[CrcTableChecksum] (
	[CrcTableChecksumId] int NOT NULL,
	[Analyzer] bigint NOT NULL,
	[AnalyzerHistory] bigint NOT NULL,
	[AppAudit] bigint NOT NULL,
	[AppError] bigint NOT NULL,
	[AuditTrailReport] bigint NOT NULL,
	[AuditTrailReportItem] bigint NOT NULL,
	[DatabaseConfig] bigint NOT NULL,
	[DataGuardConfig] bigint NOT NULL,
	[DBInfo] bigint NOT NULL,
	[DefaultAppSetting] bigint NOT NULL,
	[DeviceAudit] bigint NOT NULL,
	[DeviceErrorHistory] bigint NOT NULL,
	[Image] bigint NOT NULL,
	[LocalPcAppSetting] bigint NOT NULL,
	[Location] bigint NOT NULL,
	[ProtocolResult] bigint NOT NULL,
	[ProtocolResultExt] bigint NOT NULL,
	[ProtocolResultSummary] bigint NOT NULL,
	[ProtocolResultSummaryItem] bigint NOT NULL,
	[ProtocolVialSet] bigint NOT NULL,
	[Region] bigint NOT NULL,
	[SampleResult] bigint NOT NULL,
	[SampleResultReport] bigint NOT NULL,
	[SampleResultReportItem] bigint NOT NULL,
	[Signature] bigint NOT NULL,
	[Site] bigint NOT NULL,
	[SystemConfig] bigint NOT NULL,
	[User] bigint NOT NULL,
	[UserAccessLevelItem] bigint NOT NULL,
	[UserAppSetting] bigint NOT NULL,
	[UserPasswordHistory] bigint NOT NULL,
	[UserRole] bigint NOT NULL,
	[UserRolePermission] bigint NOT NULL,
	[VialResult] bigint NOT NULL,
	[VialResultExt] bigint NOT NULL,
	[CrcFailureTable] nvarchar(128) NULL,
	[CrcFailureRow] bigint NULL,
	[Crc] int NULL,
	CONSTRAINT [PK_CrcTableChecksum] PRIMARY KEY CLUSTERED ([CrcTableChecksumId])
);
CREATE TABLE [dbo].[DataProcessingStatus] (
	[DataProcessingStatusId] int NOT NULL,
	[BackupInProgress] bit NOT NULL,
	[ArchiveInProgress] bit NOT NULL,
	[ImportInProgress] bit NOT NULL,
	[LastBackupActivity] datetimeoffset(0) NULL,
	[LastArchiveActivity] datetimeoffset(0) NULL,
	[LastImportActivity] datetimeoffset(0) NULL,
	CONSTRAINT [PK_DataProcessingStatus] PRIMARY KEY CLUSTERED ([DataProcessingStatusId])
);
GO
ALTER TABLE [dbo].[Analyzer] ADD CONSTRAINT [FK_Analyzer_AnalyzerType] FOREIGN KEY ([AnalyzerTypeId]) REFERENCES [dbo].[AnalyzerType] ([AnalyzerTypeId]);
ALTER TABLE [dbo].[DeviceAudit] ADD CONSTRAINT [FK_DeviceAudit_Analyzer] FOREIGN KEY ([AnalyzerId]) REFERENCES [dbo].[Analyzer] ([AnalyzerId]);
ALTER TABLE [dbo].[DeviceErrorHistory] ADD CONSTRAINT [FK_DeviceErrorHistory_Analyzer] FOREIGN KEY ([AnalyzerId]) REFERENCES [dbo].[Analyzer] ([AnalyzerId]);
ALTER TABLE [dbo].[ProtocolResult] ADD CONSTRAINT [FK_ProtocolResult_Analyzer] FOREIGN KEY ([AnalyzerId]) REFERENCES [dbo].[Analyzer] ([AnalyzerId]);
ALTER TABLE [dbo].[AnalyzerHistory] ADD CONSTRAINT [FK_AnalyzerHistory_Analyzer] FOREIGN KEY ([AnalyzerId]) REFERENCES [dbo].[Analyzer] ([AnalyzerId]);
ALTER TABLE [dbo].[VialResult] ADD CONSTRAINT [FK_VialResult_Analyzer] FOREIGN KEY ([AnalyzerId]) REFERENCES [dbo].[Analyzer] ([AnalyzerId]);
ALTER TABLE [dbo].[UserAccessLevelItem] ADD CONSTRAINT [FK_UserAccessLevelItem_Analyzer] FOREIGN KEY ([AnalyzerId]) REFERENCES [dbo].[Analyzer] ([AnalyzerId]);
ALTER TABLE [dbo].[ProtocolResult] ADD CONSTRAINT [FK_ProtocolResult_ProtocolType] FOREIGN KEY ([ProtocolTypeId]) REFERENCES [dbo].[ProtocolType] ([ProtocolTypeId]);
ALTER TABLE [dbo].[VialResult] ADD CONSTRAINT [FK_VialResult_SampleType] FOREIGN KEY ([SampleTypeId]) REFERENCES [dbo].[SampleType] ([SampleTypeId]);
ALTER TABLE [dbo].[User] ADD CONSTRAINT [FK_User_UserRole] FOREIGN KEY ([UserRoleId]) REFERENCES [dbo].[UserRole] ([UserRoleId]);
ALTER TABLE [dbo].[UserRolePermission] ADD CONSTRAINT [FK_UserRolePermission_UserRole] FOREIGN KEY ([UserRoleId]) REFERENCES [dbo].[UserRole] ([UserRoleId]);
ALTER TABLE [dbo].[UserRolePermission] ADD CONSTRAINT [FK_UserRolePermission_PermissionType] FOREIGN KEY ([PermissionTypeId]) REFERENCES [dbo].[PermissionType] ([PermissionTypeId]);
ALTER TABLE [dbo].[AppAudit] ADD CONSTRAINT [FK_AppAudit_AppType] FOREIGN KEY ([AppTypeId]) REFERENCES [dbo].[AppType] ([AppTypeId]);
ALTER TABLE [dbo].[AppError] ADD CONSTRAINT [FK_AppError_AppType] FOREIGN KEY ([AppTypeId]) REFERENCES [dbo].[AppType] ([AppTypeId]);
ALTER TABLE [dbo].[User] ADD CONSTRAINT [FK_User_CreatedBy] FOREIGN KEY ([CreatedById]) REFERENCES [dbo].[User] ([UserId]);
ALTER TABLE [dbo].[UserPasswordHistory] ADD CONSTRAINT [FK_UserPasswordHistory_User] FOREIGN KEY ([UserId]) REFERENCES [dbo].[User] ([UserId]);
ALTER TABLE [dbo].[UserAppSetting] ADD CONSTRAINT [FK_UserAppSetting_User] FOREIGN KEY ([UserId]) REFERENCES [dbo].[User] ([UserId]);
ALTER TABLE [dbo].[UserAccessLevelItem] ADD CONSTRAINT [FK_UserAccessLevelItem_User] FOREIGN KEY ([UserId]) REFERENCES [dbo].[User] ([UserId]);
ALTER TABLE [dbo].[User] ADD CONSTRAINT [FK_User_Image] FOREIGN KEY ([ImageId]) REFERENCES [dbo].[Image] ([ImageId]);
ALTER TABLE [dbo].[UserAppSetting] ADD CONSTRAINT [FK_UserAppSetting_Image] FOREIGN KEY ([CompanyLogoId]) REFERENCES [dbo].[Image] ([ImageId]);
ALTER TABLE [dbo].[LocalPcAppSetting] ADD CONSTRAINT [FK_LocalPcAppSetting_Image] FOREIGN KEY ([CompanyLogoId]) REFERENCES [dbo].[Image] ([ImageId]);
ALTER TABLE [dbo].[DefaultAppSetting] ADD CONSTRAINT [FK_DefaultAppSetting_Image] FOREIGN KEY ([CompanyLogoId]) REFERENCES [dbo].[Image] ([ImageId]);
ALTER TABLE [dbo].[Signature] ADD CONSTRAINT [FK_Signature_Image] FOREIGN KEY ([ImageId]) REFERENCES [dbo].[Image] ([ImageId]);
ALTER TABLE [dbo].[Site] ADD CONSTRAINT [FK_Site_Region] FOREIGN KEY ([RegionId]) REFERENCES [dbo].[Region] ([RegionId]);
ALTER TABLE [dbo].[Location] ADD CONSTRAINT [FK_Location_Site] FOREIGN KEY ([SiteId]) REFERENCES [dbo].[Site] ([SiteId]);
ALTER TABLE [dbo].[AnalyzerHistory] ADD CONSTRAINT [FK_AnalyzerHistory_Location] FOREIGN KEY ([LocationId]) REFERENCES [dbo].[Location] ([LocationId]);
ALTER TABLE [dbo].[UserAccessLevelItem] ADD CONSTRAINT [FK_UserAccessLevelItem_Location] FOREIGN KEY ([LocationId]) REFERENCES [dbo].[Location] ([LocationId]) ON DELETE CASCADE;
ALTER TABLE [dbo].[UserAccessLevelItem] ADD CONSTRAINT [FK_UserAccessLevelItem_Site] FOREIGN KEY ([SiteId]) REFERENCES [dbo].[Site] ([SiteId]) ON DELETE CASCADE;
ALTER TABLE [dbo].[UserAccessLevelItem] ADD CONSTRAINT [FK_UserAccessLevelItem_Region] FOREIGN KEY ([RegionId]) REFERENCES [dbo].[Region] ([RegionId]) ON DELETE CASCADE;
ALTER TABLE [dbo].[ProtocolResultExt] ADD CONSTRAINT [FK_ProtocolResultExt_ProtocolResult] FOREIGN KEY ([ProtocolResultId]) REFERENCES [dbo].[ProtocolResult] ([ProtocolResultId]);
ALTER TABLE [dbo].[ProtocolResultSummary] ADD CONSTRAINT [FK_ProtocolResultSummary_ProtocolResult] FOREIGN KEY ([ProtocolResultId]) REFERENCES [dbo].[ProtocolResult] ([ProtocolResultId]);
ALTER TABLE [dbo].[ProtocolResultSummaryItem] ADD CONSTRAINT [FK_ProtocolResultSummaryItem_ProtocolResult] FOREIGN KEY ([ProtocolResultId]) REFERENCES [dbo].[ProtocolResult] ([ProtocolResultId]);
ALTER TABLE [dbo].[ProtocolResultSummaryItem] ADD CONSTRAINT [FK_ProtocolResultSummaryItem_ProtocolResultSummary] FOREIGN KEY ([ProtocolResultSummaryId]) REFERENCES [dbo].[ProtocolResultSummary] ([ProtocolResultSummaryId]);
ALTER TABLE [dbo].[ProtocolVialSet] ADD CONSTRAINT [FK_ProtocolVialSet_ProtocolResult] FOREIGN KEY ([ProtocolResultId]) REFERENCES [dbo].[ProtocolResult] ([ProtocolResultId]) ON DELETE CASCADE;
ALTER TABLE [dbo].[VialResult] ADD CONSTRAINT [FK_VialResult_ProtocolResult] FOREIGN KEY ([ProtocolResultId]) REFERENCES [dbo].[ProtocolResult] ([ProtocolResultId]);
ALTER TABLE [dbo].[Signature] ADD CONSTRAINT [FK_Signature_ProtocolResult] FOREIGN KEY ([ProtocolResultId]) REFERENCES [dbo].[ProtocolResult] ([ProtocolResultId]);
ALTER TABLE [dbo].[SampleResult] ADD CONSTRAINT [FK_SampleResult_VialResult] FOREIGN KEY ([VialResultId]) REFERENCES [dbo].[VialResult] ([VialResultId]);
ALTER TABLE [dbo].[VialResultExt] ADD CONSTRAINT [FK_VialResultExt_VialResult] FOREIGN KEY ([VialResultId]) REFERENCES [dbo].[VialResult] ([VialResultId]);
ALTER TABLE [dbo].[SampleResultReportItem] ADD CONSTRAINT [FK_SampleResultReportItem_SampleResult] FOREIGN KEY ([SampleResultId]) REFERENCES [dbo].[SampleResult] ([SampleResultId]);
ALTER TABLE [dbo].[SampleResultReport] ADD CONSTRAINT [FK_SampleResultReport_SampleResult] FOREIGN KEY ([SampleResultId]) REFERENCES [dbo].[SampleResult] ([SampleResultId]);
ALTER TABLE [dbo].[SampleResultReportItem] ADD CONSTRAINT [FK_SampleResultReportItem_SampleResultReport] FOREIGN KEY ([SampleResultReportId]) REFERENCES [dbo].[SampleResultReport] ([SampleResultReportId]);
ALTER TABLE [dbo].[Signature] ADD CONSTRAINT [FK_Signature_SampleResultReport] FOREIGN KEY ([SampleResultReportId]) REFERENCES [dbo].[SampleResultReport] ([SampleResultReportId]) ON DELETE CASCADE;
ALTER TABLE [dbo].[AuditTrailReportItem] ADD CONSTRAINT [FK_AuditTrailReportItem_AuditTrailReport] FOREIGN KEY ([AuditTrailReportId]) REFERENCES [dbo].[AuditTrailReport] ([AuditTrailReportId]);
ALTER TABLE [dbo].[Signature] ADD CONSTRAINT [FK_Signature_AuditTrailReport] FOREIGN KEY ([AuditTrailReportId]) REFERENCES [dbo].[AuditTrailReport] ([AuditTrailReportId]);
ALTER TABLE [dbo].[AuditTrailReportItem] ADD CONSTRAINT [FK_AuditTrailReportItem_AppAudit] FOREIGN KEY ([AppAuditId]) REFERENCES [dbo].[AppAudit] ([AppAuditId]);
ALTER TABLE [dbo].[AuditTrailReportItem] ADD CONSTRAINT [FK_AuditTrailReportItem_DeviceAudit] FOREIGN KEY ([DeviceAuditId]) REFERENCES [dbo].[DeviceAudit] ([DeviceAuditId]);
GO
CREATE OR ALTER PROCEDURE [dbo].[DbScriptLogPersist] @ScriptName nvarchar(255), @UpdatedBy nvarchar(128), @ScriptPurpose nvarchar(max)
AS
	INSERT INTO [dbo].[DBScriptLog] ([ScriptName], [ScriptPurpose], [UpdatedBy], [DateApplied]) VALUES (@ScriptName, @ScriptPurpose, @UpdatedBy, GETDATE());
GO
INSERT INTO [dbo].[AnalyzerType] ([AnalyzerTypeId], [Description]) SELECT v.[Id], v.[Description] FROM (VALUES (0, N'None'), (1, N'M9'), (2, N'M500'), (3, N'M5310C'), (4, N'M9e'), (5, N'FHRLe'), (6, N'FHRL'), (7, N'900'), (8, N'5310C'), (9, N'CheckPoint'), (10, N'Dynamic'), (11, N'M500e')) v ([Id], [Description])
	WHERE NOT EXISTS (SELECT 1 FROM [dbo].[AnalyzerType] x WHERE x.[AnalyzerTypeId] = v.[Id]);
INSERT INTO [dbo].[ProtocolType] ([ProtocolTypeId], [Description]) SELECT v.[Id], v.[Description] FROM (VALUES (0, N'None'), (4, N'User'), (5, N'Verification'), (6, N'Validation'), (7, N'Calibration')) v ([Id], [Description])
	WHERE NOT EXISTS (SELECT 1 FROM [dbo].[ProtocolType] x WHERE x.[ProtocolTypeId] = v.[Id]);
INSERT INTO [dbo].[SampleType] ([SampleTypeId], [Description]) SELECT v.[Id], v.[Description] FROM (VALUES (0, N'Unknown'), (1, N'Sample'), (2, N'WFlush'), (3, N'Blank'), (4, N'CheckStandard'), (5, N'Cleanup'), (6, N'Linearity'), (7, N'Rs'), (8, N'Rss'), (9, N'Accuracy'), (10, N'Specificity'), (11, N'Robustness'), (12, N'Emergency'), (13, N'JP'), (14, N'ICCal_Deprecated'), (15, N'TOCCal_Deprecated'), (16, N'CondCalVer_Deprecated'), (17, N'Influent'), (18, N'Effluent'), (19, N'Standard'), (20, N'TOC_Calibration'), (21, N'TOC_Verification'), (22, N'IC_Calibration'), (23, N'IC_Verification'), (24, N'Cond_Calibration'), (25, N'Cond_Verification'), (26, N'TOC_Validation'), (27, N'IC_Validation'), (28, N'Cond_Validation'), (29, N'Sample_Criteria'), (30, N'Syringe_Flush'), (31, N'Nist_Resistor')) v ([Id], [Description])
	WHERE NOT EXISTS (SELECT 1 FROM [dbo].[SampleType] x WHERE x.[SampleTypeId] = v.[Id]);
INSERT INTO [dbo].[AppType] ([AppTypeId], [Description]) SELECT v.[Id], v.[Description] FROM (VALUES (0, N'None'), (1, N'DataPro2'), (2, N'DataPro900'), (3, N'SelvaRa')) v ([Id], [Description])
	WHERE NOT EXISTS (SELECT 1 FROM [dbo].[AppType] x WHERE x.[AppTypeId] = v.[Id]);
INSERT INTO [dbo].[PermissionType] ([PermissionTypeId], [Description]) SELECT v.[Id], v.[Description] FROM (VALUES (0, N'None'), (1, N'ActivateFeatures'), (11, N'SetDefaultLocale'), (12, N'CustomizeUserLocale'), (20, N'ImportDataFile'), (21, N'LoadArchiveFile'), (22, N'PrintArchiveData'), (23, N'ExportArchiveData'), (30, N'AddUser'), (31, N'ChangeUserStatus'), (32, N'ChangeUserPassword'), (33, N'ChangeUserAccessLevel'), (34, N'PrintUserList'), (35, N'ViewUserList'), (36, N'ChangeUserRole'), (40, N'ManageRoles'), (41, N'ManageAnalyzerLocations'), (42, N'ManageDataGuardSettings'), (50, N'ArchiveDatabase'), (51, N'BackupDatabase'), (52, N'RestoreDatabase'), (53, N'ConfigureArchiveSettings'), (54, N'ConfigureBackupSettings'), (55, N'SelvaRaUtility'), (63, N'SetDefaultExportTypes'), (64, N'CustomizeUserExportTypes'), (65, N'SetDefaultExportPath'), (66, N'CustomizeUserExportPath'), (67, N'SetDefaultExportPrefix'), (68, N'CustomizeUserExportPrefix'), (71, N'SetDefaultPrintOptions'), (72, N'CustomizeUserPrintOptions'), (73, N'SetDefaultReportHeader'), (74, N'CustomizeUserReportHeader'), (75, N'SetDefaultDefaultReportGraphs'), (76, N'CustomizeUserDefaultReportGraphs'), (89, N'ViewProtocolSignatures'), (90, N'ViewUserResultHistory'), (91, N'ExportUserResultHistory'), (92, N'PrintUserResultHistory'), (93, N'SignUserProtocol'), (100, N'ViewCalibrationHistory'), (101, N'ExportCalibrationHistory'), (102, N'PrintCalibrationHistory'), (103, N'SignCalibration'), (110, N'ViewValidationHistory'), (111, N'ExportValidationHistory'), (112, N'PrintValidationHistory'), (113, N'SignValidation'), (120, N'ViewVerificationHistory'), (121, N'ExportVerificationHistory'), (122, N'PrintVerificationHistory'), (123, N'SignVerification'), (130, N'ViewAnalyzerErrorHistory'), (131, N'ExportAnalyzerErrorHistory'), (132, N'PrintAnalyzerErrorHistory'), (140, N'ViewAnalyzerAuditTrail'), (141, N'ExportAnalyzerAuditTrail'), (142, N'PrintAnalyzerAuditTrail'), (143, N'SignAnalyzerAuditTrail'), (150, N'ViewSelvaRaAuditTrail'), (151, N'ExportSelvaRaAuditTrail'), (152, N'PrintSelvaRaAuditTrail'), (153, N'SignSelvaRaAuditTrail'), (160, N'ViewSelvaRaErrorHistory'), (161, N'ExportSelvaRaErrorHistory'), (162, N'PrintSelvaRaErrorHistory'), (163, N'AckSelvaRaError'), (170, N'ViewTrendGraph'), (171, N'SaveTrendGraph'), (172, N'PrintTrendGraph'), (180, N'SetDefaultDisplayedAppData'), (181, N'CustomizeUserDisplayedAppData'), (182, N'SetDefaultDisplayedPrintData'), (183, N'CustomizeUserDisplayedPrintData'), (184, N'SetDefaultDisplayedExportData'), (185, N'CustomizeUserDisplayedExportData'), (190, N'SetDefaultImportUtcOffset'), (191, N'CustomizeImportUtcOffset'), (200, N'ViewUserResultReports'), (201, N'CreateUserResultReports'), (202, N'ExportUserResultReports'), (203, N'PrintUserResultReports'), (204, N'SignUserResultReports')) v ([Id], [Description])
	WHERE NOT EXISTS (SELECT 1 FROM [dbo].[PermissionType] x WHERE x.[PermissionTypeId] = v.[Id]);
IF NOT EXISTS (SELECT 1 FROM [dbo].[DataProcessingStatus])
	INSERT INTO [dbo].[DataProcessingStatus] ([DataProcessingStatusId], [BackupInProgress], [ArchiveInProgress], [ImportInProgress]) VALUES (1, 0, 0, 0);
IF NOT EXISTS (SELECT 1 FROM [dbo].[DataGuardConfig])
	INSERT INTO [dbo].[DataGuardConfig] ([PasswordExpirationEnabled], [PasswordExpirationDays], [PasswordLockoutEnabled], [PasswordMaxFailures], [UserNameMinLength], [UserNameMaxLength],
		[PasswordMinLength], [PasswordMaxLength], [PasswordMinUpperCase], [PasswordMinLowerCase], [PasswordMinNumeric], [PasswordMinSpecial], [PasswordUniqueEntries], [ReuseLastDataGuardID],
		[DataGuardTabTimeoutEnabled], [DataGuardTabTimeout], [IsCommentRequired], [RequiredReviewSignatures], [RequiredApproveSignatures], [SignatureReasons])
	VALUES (1, 90, 1, 3, 8, 20, 6, 20, 1, 0, 1, 0, 5, 0, 0, 60, 0, 1, 1, N'Reviewed Reason,Approved Reason,Rejected Reason');
SET IDENTITY_INSERT [dbo].[UserRole] ON;
INSERT INTO [dbo].[UserRole] ([UserRoleId], [Description]) SELECT v.[Id], v.[Description] FROM (VALUES (-1, N'Super User'), (1, N'Administrator'), (2, N'Supervisor'), (3, N'Operator')) v ([Id], [Description])
	WHERE NOT EXISTS (SELECT 1 FROM [dbo].[UserRole] x WHERE x.[UserRoleId] = v.[Id]);
SET IDENTITY_INSERT [dbo].[UserRole] OFF;
SET IDENTITY_INSERT [dbo].[User] ON;
IF NOT EXISTS (SELECT 1 FROM [dbo].[User] WHERE [UserId] = -1)
	INSERT INTO [dbo].[User] ([UserId], [UserRoleId], [UserName], [LastUpdatedDate], [CreatedDate], [PasswordChangedDate], [Status], [FailedLoginAttempts], [ForcePasswordExpiration], [AccessLevelType])
	VALUES (-1, -1, N'GALVIREX', SYSDATETIMEOFFSET(), SYSDATETIMEOFFSET(), SYSDATETIMEOFFSET(), 0, 0, 0, 0);
SET IDENTITY_INSERT [dbo].[User] OFF;
IF NOT EXISTS (SELECT 1 FROM [dbo].[DatabaseConfig])
	INSERT INTO [dbo].[DatabaseConfig] ([AutoArchiveEnabled], [ArchiveInterval], [ArchiveAfter], [AutoBackupEnabled], [BackupInterval], [AutoImportEnabled], [ImportInterval], [ImportDataTypes])
	VALUES (0, 30, 60, 0, 30, 0, 30, 255);
INSERT INTO [dbo].[UserRolePermission] ([UserRoleId], [PermissionTypeId]) SELECT v.[RoleId], v.[Id] FROM (VALUES (-1, 1), (-1, 11), (-1, 12), (-1, 20), (-1, 21), (-1, 22), (-1, 23), (-1, 30), (-1, 31), (-1, 32), (-1, 33), (-1, 34), (-1, 35), (-1, 36), (-1, 40), (-1, 41), (-1, 42), (-1, 50), (-1, 51), (-1, 52), (-1, 53), (-1, 54), (-1, 55), (-1, 63), (-1, 64), (-1, 65), (-1, 66), (-1, 67), (-1, 68), (-1, 71), (-1, 72), (-1, 73), (-1, 74), (-1, 75), (-1, 76), (-1, 89), (-1, 90), (-1, 91), (-1, 92), (-1, 93), (-1, 100), (-1, 101), (-1, 102), (-1, 103), (-1, 110), (-1, 111), (-1, 112), (-1, 113), (-1, 120), (-1, 121), (-1, 122), (-1, 123), (-1, 130), (-1, 131), (-1, 132), (-1, 140), (-1, 141), (-1, 142), (-1, 143), (-1, 150), (-1, 151), (-1, 152), (-1, 153), (-1, 160), (-1, 161), (-1, 162), (-1, 163), (-1, 170), (-1, 171), (-1, 172), (-1, 180), (-1, 181), (-1, 182), (-1, 183), (-1, 184), (-1, 185), (-1, 190), (-1, 191), (-1, 200), (-1, 201), (-1, 202), (-1, 203), (-1, 204), (1, 1), (1, 11), (1, 12), (1, 20), (1, 21), (1, 22), (1, 23), (1, 30), (1, 31), (1, 32), (1, 33), (1, 34), (1, 35), (1, 36), (1, 40), (1, 41), (1, 42), (1, 50), (1, 51), (1, 52), (1, 53), (1, 54), (1, 55), (1, 63), (1, 64), (1, 65), (1, 66), (1, 67), (1, 68), (1, 71), (1, 72), (1, 73), (1, 74), (1, 75), (1, 76), (1, 89), (1, 90), (1, 91), (1, 92), (1, 93), (1, 100), (1, 101), (1, 102), (1, 103), (1, 110), (1, 111), (1, 112), (1, 113), (1, 120), (1, 121), (1, 122), (1, 123), (1, 130), (1, 131), (1, 132), (1, 140), (1, 141), (1, 142), (1, 143), (1, 150), (1, 151), (1, 152), (1, 153), (1, 160), (1, 161), (1, 162), (1, 163), (1, 170), (1, 171), (1, 172), (1, 180), (1, 181), (1, 182), (1, 183), (1, 184), (1, 185), (1, 190), (1, 191), (1, 200), (1, 201), (1, 202), (1, 203), (1, 204), (2, 12), (2, 20), (2, 21), (2, 22), (2, 23), (2, 64), (2, 66), (2, 68), (2, 72), (2, 74), (2, 76), (2, 89), (2, 90), (2, 91), (2, 92), (2, 93), (2, 100), (2, 101), (2, 102), (2, 103), (2, 110), (2, 111), (2, 112), (2, 113), (2, 120), (2, 121), (2, 122), (2, 123), (2, 181), (2, 183), (2, 185), (2, 191), (2, 200), (2, 201), (2, 202), (2, 203), (2, 204), (3, 12), (3, 20), (3, 21), (3, 22), (3, 23), (3, 64), (3, 66), (3, 68), (3, 72), (3, 74), (3, 76), (3, 89), (3, 90), (3, 91), (3, 92), (3, 100), (3, 101), (3, 102), (3, 110), (3, 111), (3, 112), (3, 120), (3, 121), (3, 122), (3, 181), (3, 183), (3, 185), (3, 191), (3, 200), (3, 202), (3, 203)) v ([RoleId], [Id])
	WHERE NOT EXISTS (SELECT 1 FROM [dbo].[UserRolePermission] x WHERE x.[UserRoleId] = v.[RoleId]);
IF NOT EXISTS (SELECT 1 FROM [dbo].[SystemConfig])
	INSERT INTO [dbo].[SystemConfig] ([AuthenticationMode]) VALUES (0);
INSERT INTO [dbo].[DBInfo] ([DBInfo_ID], [AppVersion], [SchemaVersion], [IsArchive], [ArchiveTimestamp], [LastUpdated]) VALUES (1, N'1.1.5.0', N'1.1.5.0', 0, NULL, SYSDATETIMEOFFSET());
GO
DECLARE @by nvarchar(128) = SUSER_SNAME();
EXEC [dbo].[DbScriptLogPersist] @ScriptName = N'SelvaRaDB_Create.sql', @UpdatedBy = @by, @ScriptPurpose = N'Create schema 1.1.5.0';
GO
