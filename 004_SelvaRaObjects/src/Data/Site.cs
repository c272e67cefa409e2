/*
 * Site record keyed by an int id that optionally belongs to a Region through a nullable RegionId,
 * owns a set of locations and carries a nullable Crc.
 */
using System.Collections.Generic;

namespace SelvaRa.Objects.Data
{
    public class Site : ObjectBase, ICrcRecord
    {
        public Site()
        {
            // Starts Locations empty instead of null, so locations can be attached before the site
            // is saved.
            Locations = new HashSet<Location>();
        }

        public override object[] GetKeyValues()
        {
            return new object[] { SiteId };
        }
        public override bool IsNew => SiteId == 0;
        public int SiteId { get; set; }
        public string Description { get; set; }
        public int? RegionId { get; set; }
        public int? Crc { get; set; }
        public virtual ICollection<Location> Locations { get; set; }
        public virtual Region Region { get; set; }
    }
}
