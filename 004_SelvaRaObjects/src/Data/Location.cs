/*
 * Represents a named location that may belong to a Site and collects the analyzer histories that
 * refer to it.
 */
using System.Collections.Generic;

namespace SelvaRa.Objects.Data
{
    public class Location : ObjectBase, ICrcRecord
    {
        public Location()
        {
            // The history set starts empty, so a new Location never has a null collection.
            this.AnalyzerHistories = new HashSet<AnalyzerHistory>();
        }

        public override object[] GetKeyValues()
        {
            return new object[] { this.LocationId };
        }

        public override bool IsNew => LocationId == 0;

        public int LocationId { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// Nullable, so a location can exist without a site.
        /// </summary>
        public int? SiteId { get; set; }
        public int? Crc { get; set; }

        public virtual Site Site { get; set; }
        public virtual ICollection<AnalyzerHistory> AnalyzerHistories { get; set; }
    }
}
