/*
 * Top-level result of an NH import, with one NHDataContainer each for data history, protocol
 * history and audit trail. The constructor creates all three, so none starts null.
 */
namespace SelvaRa.Objects.Import.NH
{
    public class NHImportContainer
    {
        #region Constructors

        public NHImportContainer()
        {
            DataHistory = new NHDataContainer<NHDataHistoryRecord>();
            ProtocolHistory = new NHDataContainer<NHProtocolRecord>();
            AuditTrail = new NHDataContainer<NHAuditTrailRecord>();
        }


        #endregion
        #region Properties

        public NHDataContainer<NHDataHistoryRecord> DataHistory { get; set; }
        public NHDataContainer<NHProtocolRecord> ProtocolHistory { get; set; }
        public NHDataContainer<NHAuditTrailRecord> AuditTrail { get; set; }

        #endregion
    }
}
