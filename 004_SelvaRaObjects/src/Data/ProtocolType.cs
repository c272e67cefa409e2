/*
 * Lookup entity for a protocol type, keyed by an int id with a description, plus the protocol
 * results that refer to it.
 */
using System.Collections.Generic;

namespace SelvaRa.Objects.Data
{
    public class ProtocolType : ObjectBase
    {
        public ProtocolType()
        {
            // Starts the results collection empty instead of null, so adding to it needs no null
            // check.
            ProtocolResults = new HashSet<ProtocolResult>();
        }

        public override object[] GetKeyValues()
        {
            return new object[] { ProtocolTypeId };
        }
        public override bool IsNew => ProtocolTypeId == 0;
        public int ProtocolTypeId { get; set; }
        public string Description { get; set; }

        public virtual ICollection<ProtocolResult> ProtocolResults { get; set; }
    }
}
