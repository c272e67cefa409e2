/*
 * Maps one access level row that ties a user to optional analyzer, location, site or region
 * scopes. It also holds a nullable CRC column and navigation properties to each related entity.
 */
namespace SelvaRa.Objects.Data
{
    public class UserAccessLevelItem : ObjectBase, ICrcRecord
    {
        #region IObject Implementation

        public override object[] GetKeyValues()
        {
            return new object[] { UserAccessLevelItemId };
        }

        /// <summary>
        /// An id of 0 marks an unsaved row. GetKeyValues returns that same id as the only key.
        /// </summary>
        public override bool IsNew
        {
            get { return UserAccessLevelItemId == 0; }
        }

        #endregion IObject Implementation

        #region Database Fields

        public int UserAccessLevelItemId { get; set; }
        public int UserId { get; set; }
        public int? AnalyzerId { get; set; }
        public int? LocationId { get; set; }
        public int? SiteId { get; set; }
        public int? RegionId { get; set; }
        /// <summary>
        /// This is nullable, so a row can exist with no CRC stored.
        /// </summary>
        public int? Crc { get; set; }

        #endregion Database Fields

        #region Children

        public virtual Analyzer Analyzer { get; set; }
        public virtual Location Location { get; set; }
        public virtual Region Region { get; set; }
        public virtual Site Site { get; set; }
        public virtual User User { get; set; }

        #endregion Children
    }
}
