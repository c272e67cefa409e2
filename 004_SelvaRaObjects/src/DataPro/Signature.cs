/*
 * Records one electronic signature: signer, reason code, comments, date, and flags for super user
 * and password-of-the-day use. It may point to a protocol or a run through nullable IDs and
 * navigations. It also collects the audits and run stacks that reference it; both collections
 * start empty.
 */
using System;
using System.Collections.Generic;

namespace SelvaRa.Objects.DataPro
{
    public class Signature
    {
        public Signature()
        {
            this.Audits = new HashSet<Audit>();
            this.RunStackProtocols = new HashSet<RunStackProtocol>();
        }

        public int Signature_ID { get; set; }

        public Nullable<int> SignedBy { get; set; }

        public int Reason { get; set; }

        public string Comments { get; set; }

        public System.DateTime SignatureDate { get; set; }

        public Nullable<int> ProtocolID { get; set; }

        public Nullable<int> RunProtocolID { get; set; }

        public bool IsSuperUser { get; set; }

        public bool UsedPasswordOfTheDay { get; set; }

        public virtual ICollection<Audit> Audits { get; set; }

        public virtual Protocol Protocol { get; set; }

        public virtual RunProtocol RunProtocol { get; set; }

        public virtual ICollection<RunStackProtocol> RunStackProtocols { get; set; }

        public virtual User User { get; set; }
    }
}
