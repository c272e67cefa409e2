/*
 * Top-level result of an M9 import. It holds one M9DataContainer per data kind (vial history, data
 * history, error history, device audit and protocols) plus the archive and database containers.
 */
using SelvaRa.Objects.Data.Interfaces;
using SelvaRa.Objects.Import.M9.DB;

namespace SelvaRa.Objects.Import.M9
{
    public class M9ImportContainer
    {
        #region Constructors

        public M9ImportContainer()
        {
            // Every sub-container is created up front, so readers can fill any of them, and one
            // that nothing fills stays empty rather than null.
            VialHistory = new M9DataContainer<M9DataHistoryVial>();
            DataHistory = new M9DataContainer<M9DataHistoryRecord>();
            ErrorHistory = new M9DataContainer<M9ErrorHistoryRecord>();
            DeviceAuditHistory = new M9DataContainer<M9DeviceAuditRecord>();
            ProtocolRecords = new M9DataContainer<M9ProtocolRecord>();
            ArchiveContainer = new M9ArchiveContainer();
            DBContainer = new M9DBContainer();
        }

        #endregion

        #region Properties

        public M9DataContainer<M9DataHistoryVial> VialHistory { get; set; }
        public M9DataContainer<M9DataHistoryRecord> DataHistory { get; set; }
        public M9DataContainer<M9ErrorHistoryRecord> ErrorHistory { get; set; }
        public M9DataContainer<M9DeviceAuditRecord> DeviceAuditHistory { get; set; }
        public M9DataContainer<M9ProtocolRecord> ProtocolRecords { get; set; }
        public M9ArchiveContainer ArchiveContainer { get; set; }
        public M9DBContainer DBContainer { get; set; }

        #endregion
    }
}
