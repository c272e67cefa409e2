/*
 * Represents an application user with name, level, login and password data, status and failed
 * attempts, and navigation collections for the records the user is linked to through creation,
 * editing, starting, stopping or signing. Paired collections such as Methods and Methods1 match
 * the two User references on the other entities. User1 and User2 link users to other users.
 */
using System;
using System.Collections.Generic;

namespace SelvaRa.Objects.DataPro
{
    public class User
    {
        /// <summary>
        /// All sixteen navigation collections start as empty HashSets, so a new user can be given
        /// related records without null checks.
        /// </summary>
        public User()
        {
            this.DeviceErrorEvents = new HashSet<DeviceErrorEvent>();
            this.Methods = new HashSet<Method>();
            this.Methods1 = new HashSet<Method>();
            this.Protocols = new HashSet<Protocol>();
            this.Protocols1 = new HashSet<Protocol>();
            this.RunProtocols = new HashSet<RunProtocol>();
            this.RunProtocols1 = new HashSet<RunProtocol>();
            this.RunStackProtocols = new HashSet<RunStackProtocol>();
            this.RunStackProtocols1 = new HashSet<RunStackProtocol>();
            this.SavedStackProtocols = new HashSet<SavedStackProtocol>();
            this.SavedStackProtocols1 = new HashSet<SavedStackProtocol>();
            this.Signatures = new HashSet<Signature>();
            this.User1 = new HashSet<User>();
            this.UserOldPasswords = new HashSet<UserOldPassword>();
            this.Vials = new HashSet<Vial>();
            this.Vials1 = new HashSet<Vial>();
        }

        public int User_ID { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string MiddleInitial { get; set; }

        /// <summary>
        /// UserLevel holds the level ID as an int and UserLevel1 is a separate navigation property,
        /// so setting one does not update the other on this object.
        /// </summary>
        public int UserLevel { get; set; }

        public string UserName { get; set; }

        public string Password { get; set; }

        public System.DateTime LastUpdatedDate { get; set; }

        public Nullable<int> LastUpdatedBy { get; set; }

        public Nullable<System.DateTime> LastLoginDate { get; set; }

        public System.DateTime CreatedDate { get; set; }

        public System.DateTime PasswordChangedDate { get; set; }

        public short Status { get; set; }

        public Nullable<int> CreatedBy { get; set; }

        public int FailedLoginAttempts { get; set; }

        public virtual ICollection<DeviceErrorEvent> DeviceErrorEvents { get; set; }

        public virtual ICollection<Method> Methods { get; set; }

        public virtual ICollection<Method> Methods1 { get; set; }

        public virtual ICollection<Protocol> Protocols { get; set; }

        public virtual ICollection<Protocol> Protocols1 { get; set; }

        public virtual ICollection<RunProtocol> RunProtocols { get; set; }

        public virtual ICollection<RunProtocol> RunProtocols1 { get; set; }

        public virtual ICollection<RunStackProtocol> RunStackProtocols { get; set; }

        public virtual ICollection<RunStackProtocol> RunStackProtocols1 { get; set; }

        public virtual ICollection<SavedStackProtocol> SavedStackProtocols { get; set; }

        public virtual ICollection<SavedStackProtocol> SavedStackProtocols1 { get; set; }

        public virtual ICollection<Signature> Signatures { get; set; }

        public virtual ICollection<User> User1 { get; set; }

        public virtual User User2 { get; set; }

        public virtual UserLevel UserLevel1 { get; set; }

        public virtual ICollection<UserOldPassword> UserOldPasswords { get; set; }

        public virtual ICollection<Vial> Vials { get; set; }

        public virtual ICollection<Vial> Vials1 { get; set; }

        /// <summary>
        /// Joins the parts with single spaces and drops the middle initial when it is null, empty
        /// or whitespace: "First", "M", "Last" gives "First M Last", while a middle initial of " "
        /// gives "First Last". A null FirstName concatenates as empty, leaving a leading space such
        /// as " Last".
        /// </summary>
        public string FullName => string.IsNullOrWhiteSpace(MiddleInitial) ? FirstName + " " + LastName : FirstName + " " + MiddleInitial + " " + LastName;
    }
}
