#if !SELVARA_OBJECTS // built from the fuller copies in 004_SelvaRaObjects/src/Data
namespace SelvaRa.Objects.Data
{
    using System;
    using System.Collections.Generic;
    
    /// <summary>
    /// Audit entry for an application action. It carries its own Crc value like the other
    /// ICrcRecord types, and it can be listed in audit trail reports through AuditTrailReportItems.
    /// </summary>
    public class AppAudit : ObjectBase, ICrcRecord
    {
        public AppAudit()
        {
            // The collection is created here so that a new record can have items added before it
            // is loaded or saved; code that replaces the collection must not set it to null.
            this.AuditTrailReportItems = new HashSet<AuditTrailReportItem>();
        }
    
        public override object[] GetKeyValues()
        {
            return new object[] { AppAuditId };
        }
    
        /// <summary>
        /// An identity of zero means no key has been assigned yet, so the record has not been
        /// stored. The same rule applies to every IsNew override in these files.
        /// </summary>
        public override bool IsNew
        {
            get
            {
                return AppAuditId == 0;
            }
        }
    
        public int AppAuditId { get; set; }
        public int AppTypeId { get; set; }
        public int ActionId { get; set; }
        public string FullName { get; set; }
        public System.DateTimeOffset Timestamp { get; set; }
        public string OldValue { get; set; }
        public string NewValue { get; set; }
        public string Details { get; set; }
        public string AnalyzerSN { get; set; }
        public int OrigKeyId { get; set; }
        public string Comments { get; set; }
        public bool Reviewed { get; set; }
        /// <summary>
        /// Nullable, so a record can exist before its checksum has been computed.
        /// </summary>
        public Nullable<int> Crc { get; set; }
    
        public virtual AppType AppType { get; set; }
        public virtual ICollection<AuditTrailReportItem> AuditTrailReportItems { get; set; }
    }
}
namespace SelvaRa.Objects.Data
{
    using System;
    using System.Collections.Generic;
    
    public class AppError : ObjectBase, ICrcRecord
    {
        public override object[] GetKeyValues()
        {
            return new object[] { AppErrorId };
        }
    
        public override bool IsNew
        {
            get
            {
                return AppErrorId == 0;
            }
        }
    
        public int AppErrorId { get; set; }
        public int AppTypeId { get; set; }
        public System.DateTimeOffset Timestamp { get; set; }
        public string ComputerName { get; set; }
        public string UserFullName { get; set; }
        public int ErrorCode { get; set; }
        public string ErrorMessageKey { get; set; }
        public string ErrorMessageArgs { get; set; }
        public Nullable<System.DateTimeOffset> AckDate { get; set; }
        public string AckBy { get; set; }
        public Nullable<int> Crc { get; set; }
    
        public virtual AppType AppType { get; set; }
    }
}
namespace SelvaRa.Objects.Data
{
    using System;
    using System.Collections.Generic;
    
    /// <summary>
    /// Lookup record that groups application audits and errors by their AppTypeId.
    /// </summary>
    public class AppType : ObjectBase
    {
        public AppType()
        {
            this.AppAudits = new HashSet<AppAudit>();
            this.AppErrors = new HashSet<AppError>();
        }
    
        public override object[] GetKeyValues()
        {
            return new object[] { AppTypeId };
        }
    
        public override bool IsNew
        {
            get
            {
                return AppTypeId == 0;
            }
        }
    
        public int AppTypeId { get; set; }
        public string Description { get; set; }
    
        public virtual ICollection<AppAudit> AppAudits { get; set; }
        public virtual ICollection<AppError> AppErrors { get; set; }
    }
}
namespace SelvaRa.Objects.Data
{
    using System;
    using System.Collections.Generic;
    
    /// <summary>
    /// Named audit trail report. It collects its entries in AuditTrailReportItems and its sign-offs
    /// in Signatures.
    /// </summary>
    public class AuditTrailReport : ObjectBase, ICrcRecord
    {
        public AuditTrailReport()
        {
            this.AuditTrailReportItems = new HashSet<AuditTrailReportItem>();
            this.Signatures = new HashSet<Signature>();
        }
    
        public override object[] GetKeyValues()
        {
            return new object[] { AuditTrailReportId };
        }
    
        public override bool IsNew
        {
            get
            {
                return AuditTrailReportId == 0;
            }
        }
    
        public int AuditTrailReportId { get; set; }
        public int ReportTypeId { get; set; }
        public System.DateTimeOffset CreatedOn { get; set; }
        public string CreatedBy { get; set; }
        public string Name { get; set; }
        public string Filters { get; set; }
        /// <summary>
        /// A short, so any count stored here cannot go past 32767.
        /// </summary>
        public short Count { get; set; }
        public bool WorkflowComplete { get; set; }
        public Nullable<int> Crc { get; set; }
    
        public virtual ICollection<AuditTrailReportItem> AuditTrailReportItems { get; set; }
        public virtual ICollection<Signature> Signatures { get; set; }
    }
}
namespace SelvaRa.Objects.Data
{
    using System;
    using System.Collections.Generic;
    
    /// <summary>
    /// Link row between a report and one audit entry. The entry can be either an application audit
    /// or a device audit, which is why both ids are nullable.
    /// </summary>
    public class AuditTrailReportItem : ObjectBase, ICrcRecord
    {
        public override object[] GetKeyValues()
        {
            return new object[] { AuditTrailReportItemId };
        }
    
        public override bool IsNew
        {
            get
            {
                return AuditTrailReportItemId == 0;
            }
        }
    
        /// <summary>
        /// A long key, unlike the int keys of the records it links; IsNew still compares it with
        /// zero.
        /// </summary>
        public long AuditTrailReportItemId { get; set; }
        public int AuditTrailReportId { get; set; }
        public Nullable<int> AppAuditId { get; set; }
        public Nullable<int> DeviceAuditId { get; set; }
        public Nullable<int> Crc { get; set; }
    
        public virtual AppAudit AppAudit { get; set; }
        public virtual AuditTrailReport AuditTrailReport { get; set; }
        public virtual DeviceAudit DeviceAudit { get; set; }
    }
}
namespace SelvaRa.Objects.Data
{
    using System;
    using System.Collections.Generic;
    
    /// <summary>
    /// Per-table progress record for checksum monitoring. It carries no Crc of its own and does not
    /// implement ICrcRecord.
    /// </summary>
    public class CrcMonitorTable : ObjectBase
    {
        public override object[] GetKeyValues()
        {
            return new object[] { CrcMonitorTableId };
        }
    
        public override bool IsNew
        {
            get
            {
                return CrcMonitorTableId == 0;
            }
        }
    
        public int CrcMonitorTableId { get; set; }
        public string Table { get; set; }
        public int BlockMask { get; set; }
        public int InProgress { get; set; }
        public int Completed { get; set; }
        public int BlockSize { get; set; }
        public Nullable<System.DateTimeOffset> LastUpdated { get; set; }
    }
}
namespace SelvaRa.Objects.Data
{
    using System;
    using System.Collections.Generic;
    
    /// <summary>
    /// Holds one long checksum value for each checked table, one property per table name.
    /// </summary>
    public class CrcTableChecksum : ObjectBase, ICrcRecord
    {
        public override object[] GetKeyValues()
        {
            return new object[] { CrcTableChecksumId };
        }
    
        public override bool IsNew
        {
            get
            {
                return CrcTableChecksumId == 0;
            }
        }
    
        public int CrcTableChecksumId { get; set; }
        public long Analyzer { get; set; }
        public long AnalyzerHistory { get; set; }
        public long AppAudit { get; set; }
        public long AppError { get; set; }
        public long AuditTrailReport { get; set; }
        public long AuditTrailReportItem { get; set; }
        public long DatabaseConfig { get; set; }
        public long DataGuardConfig { get; set; }
        public long DBInfo { get; set; }
        public long DefaultAppSetting { get; set; }
        public long DeviceAudit { get; set; }
        public long DeviceErrorHistory { get; set; }
        public long Image { get; set; }
        public long LocalPcAppSetting { get; set; }
        public long Location { get; set; }
        public long ProtocolResult { get; set; }
        public long ProtocolResultExt { get; set; }
        public long ProtocolResultSummary { get; set; }
        public long ProtocolResultSummaryItem { get; set; }
        public long ProtocolVialSet { get; set; }
        public long Region { get; set; }
        public long SampleResult { get; set; }
        public long SampleResultReport { get; set; }
        public long SampleResultReportItem { get; set; }
        public long Signature { get; set; }
        public long Site { get; set; }
        public long SystemConfig { get; set; }
        public long User { get; set; }
        public long UserAccessLevelItem { get; set; }
        public long UserAppSetting { get; set; }
        public long UserPasswordHistory { get; set; }
        public long UserRole { get; set; }
        public long UserRolePermission { get; set; }
        public long VialResult { get; set; }
        public long VialResultExt { get; set; }
        /// <summary>
        /// Set together with CrcFailureRow to point at a failing table and row; both can be null.
        /// </summary>
        public string CrcFailureTable { get; set; }
        public Nullable<long> CrcFailureRow { get; set; }
        public Nullable<int> Crc { get; set; }
    }
}
#endif
namespace SelvaRa.Objects.Data
{
    using System;
    using System.Collections.Generic;
    
    public class DatabaseConfig : ObjectBase, ICrcRecord
    {
        public override object[] GetKeyValues()
        {
            return new object[] { DatabaseConfigId };
        }
    
        public override bool IsNew
        {
            get
            {
                return DatabaseConfigId == 0;
            }
        }
    
        public int DatabaseConfigId { get; set; }
        public bool AutoArchiveEnabled { get; set; }
        public Nullable<int> ArchiveInterval { get; set; }
        public Nullable<int> ArchiveAfter { get; set; }
        public string ArchivePath { get; set; }
        public string ArchiveBackupPath { get; set; }
        public Nullable<System.DateTimeOffset> LastArchiveDate { get; set; }
        public Nullable<System.DateTimeOffset> ArchiveStartDate { get; set; }
        public bool AutoBackupEnabled { get; set; }
        public Nullable<int> BackupInterval { get; set; }
        public string BackupPath { get; set; }
        public Nullable<System.DateTimeOffset> LastBackupDate { get; set; }
        public Nullable<System.DateTimeOffset> BackupStartDate { get; set; }
        public bool AutoImportEnabled { get; set; }
        public Nullable<int> ImportInterval { get; set; }
        public Nullable<System.DateTimeOffset> LastImportDate { get; set; }
        public Nullable<System.DateTimeOffset> ImportStartDate { get; set; }
        public int ImportDataTypes { get; set; }
        public Nullable<System.DateTimeOffset> LastCrcCheckDate { get; set; }
        public Nullable<System.DateTimeOffset> LastAutoBackupAttempt { get; set; }
        public Nullable<System.DateTimeOffset> LastAutoArchiveAttempt { get; set; }
        public Nullable<System.DateTimeOffset> LastAutoImportAttempt { get; set; }
        public Nullable<int> Crc { get; set; }
    }
}
#if !SELVARA_OBJECTS // built from the fuller copies in 004_SelvaRaObjects/src/Data
namespace SelvaRa.Objects.Data
{
    using System;
    using System.Collections.Generic;
    
    public class DataGuardConfig : ObjectBase, ICrcRecord
    {
        public override object[] GetKeyValues()
        {
            return new object[] { DataGuardConfigId };
        }
    
        public override bool IsNew
        {
            get
            {
                return DataGuardConfigId == 0;
            }
        }
    
        public int DataGuardConfigId { get; set; }
        public bool PasswordExpirationEnabled { get; set; }
        public int PasswordExpirationDays { get; set; }
        public bool PasswordLockoutEnabled { get; set; }
        public int PasswordMaxFailures { get; set; }
        public int UserNameMinLength { get; set; }
        public int UserNameMaxLength { get; set; }
        public int PasswordMinLength { get; set; }
        public int PasswordMaxLength { get; set; }
        public int PasswordMinUpperCase { get; set; }
        public int PasswordMinLowerCase { get; set; }
        public int PasswordMinNumeric { get; set; }
        public int PasswordMinSpecial { get; set; }
        public int PasswordUniqueEntries { get; set; }
        public bool ReuseLastDataGuardID { get; set; }
        public bool DataGuardTabTimeoutEnabled { get; set; }
        public int DataGuardTabTimeout { get; set; }
        public bool IsCommentRequired { get; set; }
        public int RequiredReviewSignatures { get; set; }
        public int RequiredApproveSignatures { get; set; }
        public string SignatureReasons { get; set; }
        public Nullable<int> Crc { get; set; }
    }
}
#endif
namespace SelvaRa.Objects.Data
{
    using System;
    using System.Collections.Generic;
    
    public class DataProcessingStatus : ObjectBase
    {
        public override object[] GetKeyValues()
        {
            return new object[] { DataProcessingStatusId };
        }
    
        public override bool IsNew
        {
            get
            {
                return DataProcessingStatusId == 0;
            }
        }
    
        public int DataProcessingStatusId { get; set; }
        public bool BackupInProgress { get; set; }
        public bool ArchiveInProgress { get; set; }
        public bool ImportInProgress { get; set; }
        public Nullable<System.DateTimeOffset> LastBackupActivity { get; set; }
        public Nullable<System.DateTimeOffset> LastArchiveActivity { get; set; }
        public Nullable<System.DateTimeOffset> LastImportActivity { get; set; }
    }
}
#if !SELVARA_OBJECTS // built from the fuller copies in 004_SelvaRaObjects/src/Data
namespace SelvaRa.Objects.Data
{
    using System;
    using System.Collections.Generic;
    
    /// <summary>
    /// Database information record. Its key is a short, not an int, and it carries no Crc.
    /// </summary>
    public class DBInfo : ObjectBase
    {
        public override object[] GetKeyValues()
        {
            return new object[] { DBInfo_ID };
        }
    
        public override bool IsNew
        {
            get
            {
                return DBInfo_ID == 0;
            }
        }
    
        public short DBInfo_ID { get; set; }
        public string AppVersion { get; set; }
        public string SchemaVersion { get; set; }
        public bool IsArchive { get; set; }
        public Nullable<System.DateTimeOffset> ArchiveTimestamp { get; set; }
        public System.DateTimeOffset LastUpdated { get; set; }
    }
}
namespace SelvaRa.Objects.Data
{
    using System;
    using System.Collections.Generic;
    
    /// <summary>
    /// Script log with a composite key of three values. There is no IsNew override, so it always
    /// reports as existing.
    /// </summary>
    public class DBScriptLog : ObjectBase
    {
        public override object[] GetKeyValues()
        {
            // The key order is ScriptName, UpdatedBy, DateApplied; anything that matches keys
            // relies on this order.
            return new object[] { ScriptName, UpdatedBy, DateApplied };
        }
    
        public string ScriptName { get; set; }
        public string ScriptPurpose { get; set; }
        public string UpdatedBy { get; set; }
        public System.DateTime DateApplied { get; set; }
    }
}
#endif
namespace SelvaRa.Objects.Data
{
    using System;
    using System.Collections.Generic;
    
    public class DefaultAppSetting : ObjectBase, Interfaces.IAppSettings, ICrcRecord
    {
        public override object[] GetKeyValues()
        {
            return new object[] { DefaultAppSettingId };
        }
    
        public override bool IsNew
        {
            get
            {
                return DefaultAppSettingId == 0;
            }
        }
    
        public int DefaultAppSettingId { get; set; }
        public string Settings { get; set; }
        public int Version { get; set; }
        /// <summary>
        /// The passwords are held as raw bytes, not strings.
        /// </summary>
        public byte[] PdfPassword { get; set; }
        public byte[] ExcelPassword { get; set; }
        /// <summary>
        /// Optional link to an Image that is used as a company logo.
        /// </summary>
        public Nullable<int> CompanyLogoId { get; set; }
        public Nullable<int> Crc { get; set; }
    
        public virtual Image CompanyLogo { get; set; }
    }
}
#if !SELVARA_OBJECTS // built from the fuller copies in 004_SelvaRaObjects/src/Data
namespace SelvaRa.Objects.Data
{
    using System;
    using System.Collections.Generic;
    
    /// <summary>
    /// Audit entry for an analyzer. Report items point at it through DeviceAuditId.
    /// </summary>
    public class DeviceAudit : ObjectBase, ICrcRecord
    {
        public DeviceAudit()
        {
            this.AuditTrailReportItems = new HashSet<AuditTrailReportItem>();
        }
    
        public override object[] GetKeyValues()
        {
            return new object[] { DeviceAuditId };
        }
    
        public override bool IsNew
        {
            get
            {
                return DeviceAuditId == 0;
            }
        }
    
        public int DeviceAuditId { get; set; }
        public int AnalyzerId { get; set; }
        public int ActionId { get; set; }
        public string FullName { get; set; }
        public System.DateTimeOffset TimeStamp { get; set; }
        public string OldValue { get; set; }
        public string NewValue { get; set; }
        public bool Reviewed { get; set; }
        public Nullable<int> Crc { get; set; }
    
        public virtual Analyzer Analyzer { get; set; }
        public virtual ICollection<AuditTrailReportItem> AuditTrailReportItems { get; set; }
    }
}
#endif
