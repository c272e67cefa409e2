/*
 * Groups the audit, error and protocol records read from an M9 database. The constructor starts
 * each list empty, and each Has* flag reads Count directly, so a list replaced with null makes its
 * flag throw.
 */
using System.Collections.Generic;

namespace SelvaRa.Objects.Import.M9.DB
{
    public class M9DBContainer
    {
        public List<M9DeviceAudit> AuditRecords { get; set; }
        public List<M9DeviceError> ErrorRecords { get; set; }
        public List<M9RunProtocol> ProtocolRecords { get; set; }

        public bool HasErrorRecords => ErrorRecords.Count > 0;
        public bool HasAuditRecords => AuditRecords.Count > 0;
        public bool HasProtocolRecords => ProtocolRecords.Count > 0;

        public M9DBContainer()
        {
            AuditRecords = new List<M9DeviceAudit>();
            ErrorRecords = new List<M9DeviceError>();
            ProtocolRecords = new List<M9RunProtocol>();
        }
    }
}
