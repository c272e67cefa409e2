/*
 * One stored password entry for a user, with its creation time and a nullable Crc, keyed by its
 * own id and tied to the user by UserId.
 */
using System;

namespace SelvaRa.Objects.Data
{
    public class UserPasswordHistory : ObjectBase, ICrcRecord
    {
        public override object[] GetKeyValues()
        {
            return new object[]
            {
                UserPasswordHistoryId
            };
        }

        /// <summary>
        /// The entry counts as new while its id is 0.
        /// </summary>
        public override bool IsNew => UserPasswordHistoryId == 0;

        public int UserPasswordHistoryId { get; set; }
        public int UserId { get; set; }
        public DateTimeOffset CreatedDate { get; set; }
        public string Password { get; set; }
        public int? Crc { get; set; }

        public virtual User User { get; set; }
    }
}
