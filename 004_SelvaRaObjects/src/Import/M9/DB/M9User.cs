/*
 * Holds one M9 user from the database, exposed as IUserM9ImportRecord, with a display name built
 * from the name parts.
 */
using System;

namespace SelvaRa.Objects.Import.M9.DB
{
    public class M9User : IUserM9ImportRecord
    {
        public int UserId { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string Password { get; set; }

        public string ImportUserId { get; set; }

        public int RoleId { get; set; }

        public string MiddleInitial { get; set; }

        public DateTimeOffset? DateCreated { get; set; }

        public int StatusId { get; set; }

        public DateTimeOffset? ModifiedDate { get; set; }

        public DateTimeOffset? PasswordResetDate { get; set; }

        public int Crc16 { get; set; }

        /// <summary>
        /// Gives "Last, First" when MiddleInitial is blank and "Last, First M" otherwise. For
        /// example, LastName "L", FirstName "F", MiddleInitial "M" gives "L, F M", while a
        /// whitespace-only initial gives "L, F".
        /// </summary>
        public string FullName
        {
            get
            {
                if (string.IsNullOrWhiteSpace(MiddleInitial))
                    return $"{LastName}, {FirstName}";
                else
                    return $"{LastName}, {FirstName} {MiddleInitial}";
            }
        }
    }
}
