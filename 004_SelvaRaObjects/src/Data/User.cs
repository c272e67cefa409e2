/*
 * User account entity with name, role, login tracking, access level and image fields, plus helpers
 * that build a display name and test permissions. Permission checks go from the user through its
 * UserRole to that role's UserRolePermissions, so that chain must be loaded first. AccessLevelType
 * is stored as an int and read through the AccessLevelTypeEnum cast. CreatedBy and CreatedByUsers
 * link users to the user who created them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SelvaRa.Objects.Data.Constants;
using Newtonsoft.Json;

namespace SelvaRa.Objects.Data
{
    public class User : ObjectBase, ICrcRecord
    {
        /// <summary>
        /// Computed on each read from the current name parts and never stored.
        /// </summary>
        public string FullName => GetFullName(FirstName, MiddleInitial, LastName);

        /// <summary>
        /// Puts a space before the middle part only when it has text. For example, "Ann", "B",
        /// "Lee" gives "Ann B Lee", and "Ann", "  ", "Lee" gives "Ann Lee". A null first or last
        /// name adds nothing, so a null first name gives " Lee".
        /// </summary>
        public static string GetFullName(string first, string middle, string last)
        {
            middle = string.IsNullOrWhiteSpace(middle) ? "" : " " + middle;
            return first + middle + " " + last;
        }

        /// <summary>
        /// Compares each link's PermissionTypeId with the enum's int value, so the enum values must
        /// match the PermissionType ids. UserRole and its UserRolePermissions must be loaded: a
        /// null UserRole throws, and an empty link set gives false.
        /// </summary>
        public bool HasPermission(Permission permission)
        {
            return UserRole.UserRolePermissions.Any(p => p.PermissionTypeId == (int)permission);
        }

        /// <summary>
        /// This attribute is to be used as an enum instead of the int value 'AccessLevelType'
        /// </summary>
        public AccessLevelType AccessLevelTypeEnum => (AccessLevelType)AccessLevelType;

        /// <summary>
        /// Tests the ImageId foreign key rather than the Image navigation, so it works when the
        /// image itself is not loaded.
        /// </summary>
        public bool HasImage()
        {
            return ImageId.HasValue;
        }

        /// <summary>
        /// Starts all three child collections empty instead of null.
        /// </summary>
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
        /// <summary>
        /// The user counts as new while UserId is still 0.
        /// </summary>
        public override bool IsNew => UserId == 0;
        public int UserId { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string MiddleInitial { get; set; }
        public int UserRoleId { get; set; }
        public string UserName { get; set; }
        public DateTimeOffset LastUpdatedDate { get; set; }
        public int? LastUpdatedBy { get; set; }
        public DateTimeOffset? LastLoginDate { get; set; }
        public DateTimeOffset CreatedDate { get; set; }
        public DateTimeOffset PasswordChangedDate { get; set; }
        public short Status { get; set; }
        public int? CreatedById { get; set; }
        public int FailedLoginAttempts { get; set; }
        public bool ForcePasswordExpiration { get; set; }
        public DateTimeOffset? LastFailedLoginDate { get; set; }
        public string Domain { get; set; }
        public int AccessLevelType { get; set; }
        public int? ImageId { get; set; }
        public int? Crc { get; set; }
        public virtual ICollection<User> CreatedByUsers { get; set; }
        public virtual User CreatedBy { get; set; }
        public virtual UserRole UserRole { get; set; }
        public virtual ICollection<UserPasswordHistory> UserPasswordHistories { get; set; }
        public virtual UserAppSetting UserAppSetting { get; set; }
        public virtual ICollection<UserAccessLevelItem> UserAccessLevelItems { get; set; }
        public virtual Image Image { get; set; }
    }
}
