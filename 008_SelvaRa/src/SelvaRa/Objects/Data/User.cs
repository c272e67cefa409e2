/*
 * Describes an application user with name, role, login and password-change tracking and a Crc. The
 * constructor creates the three collections as empty sets so they are not null on a new instance,
 * while the single references stay null until assigned. A user refers to its creator through
 * CreatedById and CreatedBy, and CreatedByUsers holds users of the same type for the opposite
 * direction.
 */
using System;
using System.Collections.Generic;

namespace SelvaRa.Objects.Data
{
    public class User : ObjectBase, ICrcRecord
    {
        public User()
        {
            CreatedByUsers = new HashSet<User>();
            UserPasswordHistories = new HashSet<UserPasswordHistory>();
            UserAccessLevelItems = new HashSet<UserAccessLevelItem>();
        }

        public override object[] GetKeyValues()
        {
            return new object[] { UserId };
        }

        public override bool IsNew
        {
            get { return UserId == 0; }
        }
        public int UserId { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string MiddleInitial { get; set; }
        public int UserRoleId { get; set; }
        public string UserName { get; set; }
        public System.DateTimeOffset LastUpdatedDate { get; set; }
        public Nullable<int> LastUpdatedBy { get; set; }
        public Nullable<System.DateTimeOffset> LastLoginDate { get; set; }
        public System.DateTimeOffset CreatedDate { get; set; }
        public System.DateTimeOffset PasswordChangedDate { get; set; }
        public short Status { get; set; }
        /// <summary>
        /// Nullable, so a user can have no recorded creator. The id is CreatedById while the
        /// navigation property is CreatedBy, and the TableMapping column list names only
        /// CreatedById.
        /// </summary>
        public Nullable<int> CreatedById { get; set; }
        public int FailedLoginAttempts { get; set; }
        public bool ForcePasswordExpiration { get; set; }
        public Nullable<System.DateTimeOffset> LastFailedLoginDate { get; set; }
        public string Domain { get; set; }
        public int AccessLevelType { get; set; }
        public Nullable<int> ImageId { get; set; }
        public Nullable<int> Crc { get; set; }

        public virtual ICollection<User> CreatedByUsers { get; set; }
        public virtual User CreatedBy { get; set; }
        public virtual UserRole UserRole { get; set; }
        public virtual ICollection<UserPasswordHistory> UserPasswordHistories { get; set; }
        /// <summary>
        /// Single reference rather than a collection; TableMapping keys UserAppSetting by UserId
        /// instead of an id of its own, so there is at most one setting row per user id.
        /// </summary>
        public virtual UserAppSetting UserAppSetting { get; set; }
        public virtual ICollection<UserAccessLevelItem> UserAccessLevelItems { get; set; }
        public virtual Image Image { get; set; }
    }
}
