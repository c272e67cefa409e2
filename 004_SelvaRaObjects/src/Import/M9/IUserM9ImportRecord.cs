using System;

namespace SelvaRa.Objects.Import.M9
{
    /// <summary>
    /// FullName has no setter, so importers fill the name parts and read FullName back. Both UserId
    /// (int) and ImportUserId (string) identify the user. RoleId, StatusId and Crc16 are
    /// non-nullable and read as 0 when not set, while the three dates stay null.
    /// </summary>
    public interface IUserM9ImportRecord
    {
        //
        // Summary:
        //     Gets or sets the UserId value.
        int UserId { get; set; }
        //
        // Summary:
        //     Gets or sets the FirstName value.
        string FirstName { get; set; }
        //
        // Summary:
        //     Gets or sets the LastName value.
        string LastName { get; set; }
        //
        // Summary:
        //     Gets or sets the Password value.
        string Password { get; set; }
        //
        // Summary:
        //     Gets or sets the ImportUserId value.
        string ImportUserId { get; set; }
        //
        // Summary:
        //     Gets or sets the RoleId value.
        int RoleId { get; set; }
        //
        // Summary:
        //     Gets or sets the MiddleInitial value.
        string MiddleInitial { get; set; }
        //
        // Summary:
        //     Gets or sets the DateCreated value.
        DateTimeOffset? DateCreated { get; set; }
        //
        // Summary:
        //     Gets or sets the StatusId value.
        int StatusId { get; set; }
        //
        // Summary:
        //     Gets or sets the ModifiedDate value.
        DateTimeOffset? ModifiedDate { get; set; }
        //
        // Summary:
        //     Gets or sets the PasswordResetDate value.
        DateTimeOffset? PasswordResetDate { get; set; }
        //
        // Summary:
        //     Gets or sets the Crc16 value.
        int Crc16 { get; set; }
        //
        // Summary:
        //     Gets the full name of the user.
        string FullName { get; }
    }
}
