/*
 * Names a vial size by id and description and lists its protocols. The list starts as an empty
 * set, so the collection is not null after construction.
 */
using System.Collections.Generic;

namespace SelvaRa.Objects.DataPro
{
    public class VialSizeType
    {
        public VialSizeType()
        {
            this.Protocols = new HashSet<Protocol>();
        }
    
        public int VialSizeType_ID { get; set; }
        public string Description { get; set; }
    
        public virtual ICollection<Protocol> Protocols { get; set; }
    }
}
