/*
 * Describes a site, keyed by SiteId, that groups locations and may belong to a region; Locations
 * starts as an empty set, and TableMapping gives Location a SiteId column.
 */
using System;
using System.Collections.Generic;

namespace SelvaRa.Objects.Data
{
    public class Site : ObjectBase, ICrcRecord
    {
        public Site()
        {
            Locations = new HashSet<Location>();
        }

        public override object[] GetKeyValues()
        {
            return new object[] { SiteId };
        }

        public override bool IsNew
        {
            get { return SiteId == 0; }
        }
        public int SiteId { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// Nullable, so a site can be stored without a region.
        /// </summary>
        public Nullable<int> RegionId { get; set; }
        public Nullable<int> Crc { get; set; }

        public virtual ICollection<Location> Locations { get; set; }
        public virtual Region Region { get; set; }
    }
}
