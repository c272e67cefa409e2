/*
 * Groups the three kinds of records read from an M9 archive into lists that the constructor
 * creates empty, and exposes Has flags that report whether each list has any entries.
 */
using System.Collections.Generic;
using SelvaRa.Objects.Import.M9.Archive;

namespace SelvaRa.Objects.Import.M9
{
    public class M9ArchiveContainer
    {
        #region Constructors

        public M9ArchiveContainer()
        {
            AuditRecords = new List<M9ArchiveDeviceAuditRecord>();
            ErrorRecords = new List<M9ArchiveErrorHistoryRecord>();
            ProtocolRecords = new List<M9ArchiveProtocolRecord>();
        }

        #endregion

        #region Properties

        public List<M9ArchiveDeviceAuditRecord> AuditRecords { get; set; }
        public List<M9ArchiveErrorHistoryRecord> ErrorRecords { get; set; }
        public List<M9ArchiveProtocolRecord> ProtocolRecords { get; set; }
        /// <summary>
        /// Each flag reads Count, so replacing a list with null makes the flag throw.
        /// </summary>
        public bool HasErrorRecords => ErrorRecords.Count > 0;
        public bool HasAuditRecords => AuditRecords.Count > 0;
        public bool HasProtocolRecords => ProtocolRecords.Count > 0;

        #endregion
    }
}
