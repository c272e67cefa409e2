/*
 * Region record keyed by an int id that groups sites and carries a nullable Crc through
 * ICrcRecord.
 */
using System.Collections.Generic;

namespace SelvaRa.Objects.Data
{
    public class Region : ObjectBase, ICrcRecord
    {
        public Region()
        {
            // Starts Sites empty instead of null, so sites can be attached right away.
            Sites = new HashSet<Site>();
        }

        public override object[] GetKeyValues()
        {
            return new object[] { RegionId };
        }
        public override bool IsNew => RegionId == 0;
        public int RegionId { get; set; }
        public string Description { get; set; }
        public int? Crc { get; set; }
        public virtual ICollection<Site> Sites { get; set; }
    }
}
