#if !SELVARA_OBJECTS // built from the fuller copies in 004_SelvaRaObjects/src/Data
namespace SelvaRa.Objects.Data
{
    using System;
    using System.Collections.Generic;
    
    /// <summary>
    /// Error history entry for an analyzer. Every field except the key and AnalyzerId is nullable,
    /// so a partly filled entry is allowed.
    /// </summary>
    public class DeviceErrorHistory : ObjectBase, ICrcRecord
    {
        public override object[] GetKeyValues()
        {
            return new object[] { DeviceErrorHistoryId };
        }
    
        public override bool IsNew
        {
            get
            {
                return DeviceErrorHistoryId == 0;
            }
        }
    
        public int DeviceErrorHistoryId { get; set; }
        public int AnalyzerId { get; set; }
        public Nullable<System.DateTimeOffset> EventDate { get; set; }
        public Nullable<int> ErrorCode { get; set; }
        public Nullable<int> Severity { get; set; }
        public Nullable<System.DateTimeOffset> AcknowledgedDate { get; set; }
        public string AcknowledgedBy { get; set; }
        public string TaskName { get; set; }
        public string FileName { get; set; }
        public Nullable<int> LineNumber { get; set; }
        public string Module { get; set; }
        public Nullable<short> InstanceId { get; set; }
        public Nullable<short> ProtocolMode { get; set; }
        public Nullable<int> Crc { get; set; }
    
        public virtual Analyzer Analyzer { get; set; }
    }
}
#endif
namespace SelvaRa.Objects.Data
{
    using System;
    using System.Collections.Generic;
    
    /// <summary>
    /// Stored picture bytes. Settings, signatures and users reference an Image, so each of those
    /// collections is created empty in the constructor.
    /// </summary>
    public class Image : ObjectBase, ICrcRecord
    {
        public Image()
        {
            this.DefaultAppSettings = new HashSet<DefaultAppSetting>();
            this.LocalPcAppSettings = new HashSet<LocalPcAppSetting>();
            this.UserAppSettings = new HashSet<UserAppSetting>();
            this.Signatures = new HashSet<Signature>();
            this.Users = new HashSet<User>();
        }
    
        public override object[] GetKeyValues()
        {
            return new object[] { ImageId };
        }
    
        public override bool IsNew
        {
            get
            {
                return ImageId == 0;
            }
        }
    
        public int ImageId { get; set; }
        public byte[] ImageBytes { get; set; }
        public Nullable<int> Crc { get; set; }
    
        public virtual ICollection<DefaultAppSetting> DefaultAppSettings { get; set; }
        public virtual ICollection<LocalPcAppSetting> LocalPcAppSettings { get; set; }
        public virtual ICollection<UserAppSetting> UserAppSettings { get; set; }
        public virtual ICollection<Signature> Signatures { get; set; }
        public virtual ICollection<User> Users { get; set; }
    }
}
#if !SELVARA_OBJECTS // built from the fuller copies in 004_SelvaRaObjects/src/Data
namespace SelvaRa.Objects.Data
{
    using System;
    using System.Collections.Generic;
    
    /// <summary>
    /// Settings for one PC, identified by PcId. Its fields mirror DefaultAppSetting, including the
    /// optional logo link.
    /// </summary>
    public class LocalPcAppSetting : ObjectBase, ICrcRecord
    {
        public override object[] GetKeyValues()
        {
            return new object[] { LocalPcAppSettingId };
        }
    
        public override bool IsNew
        {
            get
            {
                return LocalPcAppSettingId == 0;
            }
        }
    
        public int LocalPcAppSettingId { get; set; }
        public string PcId { get; set; }
        public string Settings { get; set; }
        public int Version { get; set; }
        public byte[] PdfPassword { get; set; }
        public byte[] ExcelPassword { get; set; }
        public Nullable<int> CompanyLogoId { get; set; }
        public Nullable<int> Crc { get; set; }
    
        public virtual Image CompanyLogo { get; set; }
    }
}
namespace SelvaRa.Objects.Data
{
    using System;
    using System.Collections.Generic;
    
    /// <summary>
    /// Location, optionally placed under a Site since SiteId may be null.
    /// </summary>
    public class Location : ObjectBase, ICrcRecord
    {
        public Location()
        {
            this.AnalyzerHistories = new HashSet<AnalyzerHistory>();
        }
    
        public override object[] GetKeyValues()
        {
            return new object[] { LocationId };
        }
    
        public override bool IsNew
        {
            get
            {
                return LocationId == 0;
            }
        }
    
        public int LocationId { get; set; }
        public string Description { get; set; }
        public Nullable<int> SiteId { get; set; }
        public Nullable<int> Crc { get; set; }
    
        public virtual Site Site { get; set; }
        public virtual ICollection<AnalyzerHistory> AnalyzerHistories { get; set; }
    }
}
namespace SelvaRa.Objects.Data
{
    using System;
    using System.Collections.Generic;
    
    /// <summary>
    /// Base for every stored record. Each subclass reports the values of its primary key through
    /// GetKeyValues and says whether it has yet to be saved through IsNew.
    /// </summary>
    public abstract class ObjectBase
    {
        /// <summary>
        /// Returns the key values in a fixed order. Most records return a single identity value,
        /// but a composite key returns several, so callers must compare the arrays element by
        /// element and not by reference.
        /// </summary>
        public abstract object[] GetKeyValues();
    
        /// <summary>
        /// Defaults to false, so a subclass that does not override IsNew, such as DBScriptLog, is
        /// always treated as an existing record.
        /// </summary>
        public virtual bool IsNew { get { return false; } }
        /// <summary>
        /// Settable flag, separate from IsNew, so that a record can be queued for removal without
        /// being removed from its collection at once.
        /// </summary>
        public virtual bool IsMarkedForDeletion { get; set; }
    
    }
}
namespace SelvaRa.Objects.Data
{
    using System;
    using System.Collections.Generic;
    
    /// <summary>
    /// Lookup of permission kinds, referenced by role permission rows.
    /// </summary>
    public class PermissionType : ObjectBase
    {
        public PermissionType()
        {
            this.UserRolePermissions = new HashSet<UserRolePermission>();
        }
    
        public override object[] GetKeyValues()
        {
            return new object[] { PermissionTypeId };
        }
    
        public override bool IsNew
        {
            get
            {
                return PermissionTypeId == 0;
            }
        }
    
        public int PermissionTypeId { get; set; }
        public string Description { get; set; }
    
        public virtual ICollection<UserRolePermission> UserRolePermissions { get; set; }
    }
}
namespace SelvaRa.Objects.Data
{
    using System;
    using System.Collections.Generic;
    
    /// <summary>
    /// One protocol run on an analyzer. The constructor creates every child collection empty so
    /// that children can be added before the run is saved.
    /// </summary>
    public class ProtocolResult : ObjectBase, ICrcRecord
    {
        public ProtocolResult()
        {
            this.ProtocolResultSummaries = new HashSet<ProtocolResultSummary>();
            this.ProtocolResultSummaryItems = new HashSet<ProtocolResultSummaryItem>();
            this.ProtocolVialSets = new HashSet<ProtocolVialSet>();
            this.VialResults = new HashSet<VialResult>();
            this.Signatures = new HashSet<Signature>();
        }
    
        public override object[] GetKeyValues()
        {
            return new object[] { ProtocolResultId };
        }
    
        public override bool IsNew
        {
            get
            {
                return ProtocolResultId == 0;
            }
        }
    
        public int ProtocolResultId { get; set; }
        public int ProtocolTypeId { get; set; }
        public string Name { get; set; }
        public int AnalyzerId { get; set; }
        public System.DateTimeOffset StartedDate { get; set; }
        public Nullable<System.DateTimeOffset> CompletedDate { get; set; }
        public long ImportKey { get; set; }
        public bool HasEstimatedTimestamps { get; set; }
        public bool WorkflowComplete { get; set; }
        public Nullable<int> OrigProtocolTypeId { get; set; }
        public Nullable<short> PrecedenceId { get; set; }
        public Nullable<int> Crc { get; set; }
    
        public virtual Analyzer Analyzer { get; set; }
        public virtual ProtocolType ProtocolType { get; set; }
        /// <summary>
        /// A single optional extension record, not a collection; it shares its key with this
        /// record.
        /// </summary>
        public virtual ProtocolResultExt ProtocolResultExt { get; set; }
        public virtual ICollection<ProtocolResultSummary> ProtocolResultSummaries { get; set; }
        public virtual ICollection<ProtocolResultSummaryItem> ProtocolResultSummaryItems { get; set; }
        public virtual ICollection<ProtocolVialSet> ProtocolVialSets { get; set; }
        public virtual ICollection<VialResult> VialResults { get; set; }
        public virtual ICollection<Signature> Signatures { get; set; }
    }
}
namespace SelvaRa.Objects.Data
{
    using System;
    using System.Collections.Generic;
    
    /// <summary>
    /// One-to-one extension of ProtocolResult. Its key is the ProtocolResultId itself, so IsNew
    /// stays true until the parent id has been assigned.
    /// </summary>
    public class ProtocolResultExt : ObjectBase, ICrcRecord
    {
        public override object[] GetKeyValues()
        {
            return new object[] { ProtocolResultId };
        }
    
        public override bool IsNew
        {
            get
            {
                return ProtocolResultId == 0;
            }
        }
    
        public int ProtocolResultId { get; set; }
        public string FirmwareVersion { get; set; }
        public Nullable<short> VialSize { get; set; }
        public Nullable<short> MeasurementModeId { get; set; }
        public string CreatedBy { get; set; }
        public string StartedBy { get; set; }
        public string StoppedBy { get; set; }
        public string AnalyzerModel { get; set; }
        public string SoftwareVersion { get; set; }
        public string Comments { get; set; }
        public Nullable<int> SystemResultTypeId { get; set; }
        public string FSERegistration { get; set; }
        public Nullable<decimal> CondCorrectionTemp { get; set; }
        public string SystemName { get; set; }
        public Nullable<decimal> TocStandard { get; set; }
        public Nullable<decimal> RefCond { get; set; }
        public Nullable<System.Guid> HvProtocolKey { get; set; }
        public Nullable<bool> Synchronized { get; set; }
        public Nullable<bool> IsResistivity { get; set; }
        public Nullable<bool> Applied { get; set; }
        public Nullable<bool> Passed { get; set; }
        public Nullable<short> CompletionStatusId { get; set; }
        public Nullable<int> Crc { get; set; }
    
        public virtual ProtocolResult ProtocolResult { get; set; }
    }
}
namespace SelvaRa.Objects.Data
{
    using System;
    using System.Collections.Generic;
    
    /// <summary>
    /// Summary of one calculation within a protocol result. Its key is a long, and it holds its own
    /// list of items.
    /// </summary>
    public class ProtocolResultSummary : ObjectBase, ICrcRecord
    {
        public ProtocolResultSummary()
        {
            this.ProtocolResultSummaryItems = new HashSet<ProtocolResultSummaryItem>();
        }
    
        public override object[] GetKeyValues()
        {
            return new object[] { ProtocolResultSummaryId };
        }
    
        public override bool IsNew
        {
            get
            {
                return ProtocolResultSummaryId == 0;
            }
        }
    
        public long ProtocolResultSummaryId { get; set; }
        public int ProtocolResultId { get; set; }
        public string TestName { get; set; }
        public string CalculationName { get; set; }
        public Nullable<byte> CalculationType { get; set; }
        public Nullable<int> Crc { get; set; }
    
        public virtual ICollection<ProtocolResultSummaryItem> ProtocolResultSummaryItems { get; set; }
    
        public virtual ProtocolResult ProtocolResult { get; set; }
    }
}
namespace SelvaRa.Objects.Data
{
    using System;
    using System.Collections.Generic;
    
    /// <summary>
    /// Line item that can hang off a summary, off a protocol result directly, or off both; both
    /// links are nullable.
    /// </summary>
    public class ProtocolResultSummaryItem : ObjectBase, ICrcRecord
    {
        public override object[] GetKeyValues()
        {
            return new object[] { ProtocolResultSummaryItemId };
        }
    
        public override bool IsNew
        {
            get
            {
                return ProtocolResultSummaryItemId == 0;
            }
        }
    
        public long ProtocolResultSummaryItemId { get; set; }
        public Nullable<long> ProtocolResultSummaryId { get; set; }
        public Nullable<int> ProtocolResultId { get; set; }
        public string Description { get; set; }
        public string Result { get; set; }
        /// <summary>
        /// Sets the display position of items within their parent.
        /// </summary>
        public int Order { get; set; }
        public Nullable<short> ResultType { get; set; }
        public bool IsLocalized { get; set; }
        public bool IsGrid { get; set; }
        public Nullable<int> Crc { get; set; }
    
        public virtual ProtocolResultSummary ProtocolResultSummary { get; set; }
        public virtual ProtocolResult ProtocolResult { get; set; }
    }
}
namespace SelvaRa.Objects.Data
{
    using System;
    using System.Collections.Generic;
    
    public class ProtocolType : ObjectBase
    {
        public ProtocolType()
        {
            this.ProtocolResults = new HashSet<ProtocolResult>();
        }
    
        public override object[] GetKeyValues()
        {
            return new object[] { ProtocolTypeId };
        }
    
        public override bool IsNew
        {
            get
            {
                return ProtocolTypeId == 0;
            }
        }
    
        public int ProtocolTypeId { get; set; }
        public string Description { get; set; }
    
        public virtual ICollection<ProtocolResult> ProtocolResults { get; set; }
    }
}
namespace SelvaRa.Objects.Data
{
    using System;
    using System.Collections.Generic;
    
    /// <summary>
    /// Vial set used in a protocol run. Order is a byte, so positions are limited to 0 to 255.
    /// </summary>
    public class ProtocolVialSet : ObjectBase, ICrcRecord
    {
        public override object[] GetKeyValues()
        {
            return new object[] { ProtocolVialSetId };
        }
    
        public override bool IsNew
        {
            get
            {
                return ProtocolVialSetId == 0;
            }
        }
    
        public int ProtocolVialSetId { get; set; }
        public int ProtocolResultId { get; set; }
        public string PartNumber { get; set; }
        public string LotNumber { get; set; }
        public Nullable<System.DateTimeOffset> ExpirationDate { get; set; }
        public byte Order { get; set; }
        public Nullable<int> Crc { get; set; }
    
        public virtual ProtocolResult ProtocolResult { get; set; }
    }
}
namespace SelvaRa.Objects.Data
{
    using System;
    using System.Collections.Generic;
    
    /// <summary>
    /// Top level of the location hierarchy, containing Sites.
    /// </summary>
    public class Region : ObjectBase, ICrcRecord
    {
        public Region()
        {
            this.Sites = new HashSet<Site>();
        }
    
        public override object[] GetKeyValues()
        {
            return new object[] { RegionId };
        }
    
        public override bool IsNew
        {
            get
            {
                return RegionId == 0;
            }
        }
    
        public int RegionId { get; set; }
        public string Description { get; set; }
        public Nullable<int> Crc { get; set; }
    
        public virtual ICollection<Site> Sites { get; set; }
    }
}
namespace SelvaRa.Objects.Data
{
    using System;
    using System.Collections.Generic;
    
    /// <summary>
    /// One measured sample, keyed by a long and tied to its VialResult through a long id.
    /// </summary>
    public class SampleResult : ObjectBase, ICrcRecord
    {
        public SampleResult()
        {
            this.SampleResultReportItems = new HashSet<SampleResultReportItem>();
            this.SampleResultReports = new HashSet<SampleResultReport>();
        }
    
        public override object[] GetKeyValues()
        {
            return new object[] { SampleResultId };
        }
    
        public override bool IsNew
        {
            get
            {
                return SampleResultId == 0;
            }
        }
    
        public long SampleResultId { get; set; }
        public long VialResultId { get; set; }
        public Nullable<bool> IsReject { get; set; }
        public Nullable<int> RepeatNum { get; set; }
        public Nullable<decimal> TOC { get; set; }
        public Nullable<decimal> TC { get; set; }
        public Nullable<decimal> IC { get; set; }
        public Nullable<decimal> RCond { get; set; }
        public Nullable<decimal> Temp { get; set; }
        public Nullable<decimal> TCond { get; set; }
        /// <summary>
        /// A short holding limit flags, so at most 16 flag bits fit in it.
        /// </summary>
        public short LimitFlags { get; set; }
        public System.DateTimeOffset Timestamp { get; set; }
        public Nullable<bool> PharmaTocPF { get; set; }
        public Nullable<bool> PharmaCondPF { get; set; }
        public Nullable<bool> IsResistivity { get; set; }
        public Nullable<decimal> Res { get; set; }
        public Nullable<decimal> TRes { get; set; }
        public Nullable<int> Crc { get; set; }
    
        public virtual VialResult VialResult { get; set; }
        public virtual ICollection<SampleResultReportItem> SampleResultReportItems { get; set; }
        public virtual ICollection<SampleResultReport> SampleResultReports { get; set; }
    }
}
#endif
