/*
 * Grants a user access at one scope, given by nullable analyzer, location, site and region ids,
 * each with its own navigation property.
 */
namespace SelvaRa.Objects.Data
{
    public class UserAccessLevelItem : ObjectBase, ICrcRecord
    {
        public override object[] GetKeyValues()
        {
            return new object[] { this.UserAccessLevelItemId };
        }

        /// <summary>
        /// Id 0 marks an item not yet keyed.
        /// </summary>
        public override bool IsNew => this.UserAccessLevelItemId == 0;

        public int UserAccessLevelItemId { get; set; }
        public int UserId { get; set; }
        public int? AnalyzerId { get; set; }
        public int? LocationId { get; set; }
        public int? SiteId { get; set; }
        public int? RegionId { get; set; }
        public int? Crc { get; set; }

        public virtual Analyzer Analyzer { get; set; }
        public virtual Location Location { get; set; }
        public virtual Region Region { get; set; }
        public virtual Site Site { get; set; }
        public virtual User User { get; set; }
    }
}
