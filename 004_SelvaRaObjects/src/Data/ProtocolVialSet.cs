/*
 * Records the part number, lot number, optional expiration date and byte-sized order of one vial
 * set used by a protocol result, linked back through ProtocolResultId.
 */
using System;

namespace SelvaRa.Objects.Data
{
    public class ProtocolVialSet : ObjectBase, ICrcRecord
    {
        public override object[] GetKeyValues()
        {
            return new object[] { this.ProtocolVialSetId };
        }

        /// <summary>
        /// Id 0 marks the set as new.
        /// </summary>
        public override bool IsNew => this.ProtocolVialSetId == 0;

        public int ProtocolVialSetId { get; set; }
        public int ProtocolResultId { get; set; }
        public string PartNumber { get; set; }
        public string LotNumber { get; set; }
        public DateTimeOffset? ExpirationDate { get; set; }
        public byte Order { get; set; }
        public int? Crc { get; set; }

        public virtual ProtocolResult ProtocolResult { get; set; }
    }
}
