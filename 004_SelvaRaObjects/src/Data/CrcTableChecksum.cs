/*
 * A single row of long values, one property per table name. Several of these names match entity
 * classes defined alongside, such as Analyzer, AppAudit and AuditTrailReportItem. Two extra
 * fields, CrcFailureTable and CrcFailureRow, can name one table and row. The row implements
 * ICrcRecord itself, so it carries its own nullable Crc next to the per-table values.
 */
namespace SelvaRa.Objects.Data
{
    public class CrcTableChecksum : ObjectBase, ICrcRecord
    {
        public override object[] GetKeyValues()
        {
            return new object[] { CrcTableChecksumId };
        }

        public override bool IsNew => CrcTableChecksumId == 0;

        public int CrcTableChecksumId { get; set; }
        /// <summary>
        /// These properties share their names with entity types. Inside this class, the bare name
        /// Analyzer in an expression means this long property, not the Analyzer type.
        /// </summary>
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
        /// CrcFailureTable is a string and CrcFailureRow is nullable, so both can be empty when no
        /// single table and row is named.
        /// </summary>
        public string CrcFailureTable { get; set; }
        public long? CrcFailureRow { get; set; }
        public int? Crc { get; set; }
    }
}
