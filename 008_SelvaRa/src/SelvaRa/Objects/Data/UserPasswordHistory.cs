/*
 * Records one earlier password of a user together with its creation time. The row is keyed by its
 * own id and carries a nullable CRC and a link back to the user.
 */
using System;

namespace SelvaRa.Objects.Data
{
    public class UserPasswordHistory : ObjectBase, ICrcRecord
    {
        #region IObject Implementation

        public override object[] GetKeyValues()
        {
            return new object[] { UserPasswordHistoryId };
        }

        public override bool IsNew
        {
            get { return UserPasswordHistoryId == 0; }
        }

        #endregion IObject Implementation

        #region Database Fields

        public int UserPasswordHistoryId { get; set; }
        public int UserId { get; set; }
        /// <summary>
        /// DateTimeOffset keeps the UTC offset together with the creation time.
        /// </summary>
        public DateTimeOffset CreatedDate { get; set; }
        public string Password { get; set; }
        public int? Crc { get; set; }

        #endregion Database Fields

        #region Children

        public virtual User User { get; set; }

        #endregion Children
    }
}
