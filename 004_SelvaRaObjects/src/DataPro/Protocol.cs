/*
 * Defines a saved protocol with its type, vial size, audit dates and users, deleted flag and
 * favorite rank, and links it to its runs, signatures and vials.
 */
using System;
using System.Collections.Generic;

namespace SelvaRa.Objects.DataPro
{
    public class Protocol
    {
        /// <summary>
        /// Starting each navigation collection as an empty HashSet lets callers add items without
        /// null checks; RunProtocol and Signature do not override Equals, so those sets compare by
        /// reference and adding the same instance twice keeps one copy.
        /// </summary>
        public Protocol()
        {
            this.RunProtocols = new HashSet<RunProtocol>();
            this.Signatures = new HashSet<Signature>();
            this.Vials = new HashSet<Vial>();
        }

        public int Protocol_ID { get; set; }

        public Nullable<int> ProtocolType_ID { get; set; }

        public Nullable<int> VialSizeType_ID { get; set; }

        public System.DateTime CreatedDate { get; set; }

        public System.DateTime LastUpdatedDate { get; set; }

        public Nullable<int> LastUpdatedBy { get; set; }

        public Nullable<int> CreatedBy { get; set; }

        public string Name { get; set; }

        public Nullable<int> VialSize { get; set; }

        public bool IsDeleted { get; set; }

        public int FavoriteRank { get; set; }

        public virtual User User { get; set; }

        public virtual User User1 { get; set; }

        public virtual ProtocolType ProtocolType { get; set; }

        public virtual VialSizeType VialSizeType { get; set; }

        public virtual ICollection<RunProtocol> RunProtocols { get; set; }

        public virtual ICollection<Signature> Signatures { get; set; }

        public virtual ICollection<Vial> Vials { get; set; }
    }
}
