/*
 * Lookup of protocol kinds with a description, linked to the saved protocols and run records of
 * that kind; both collections start empty.
 */
using System.Collections.Generic;

namespace SelvaRa.Objects.DataPro
{
    public class ProtocolType
    {
        public ProtocolType()
        {
            this.Protocols = new HashSet<Protocol>();
            this.RunProtocols = new HashSet<RunProtocol>();
        }

        public int ProtocolType_ID { get; set; }

        public string Description { get; set; }

        public virtual ICollection<Protocol> Protocols { get; set; }

        public virtual ICollection<RunProtocol> RunProtocols { get; set; }
    }
}
