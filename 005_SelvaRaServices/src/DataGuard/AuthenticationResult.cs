/*
 * Enums for the outcomes of an authentication attempt and the error kinds of a password change.
 */
namespace SelvaRa.Services.DataGuard
{
    public enum AuthenticationResult
    {
        /// <summary>
        /// Success is the first member and has value 0, so an unassigned AuthenticationResult reads
        /// as Success.
        /// </summary>
        Success,
        Failed,
        AlreadyLocked,
        FailedWithLockout,
        SuperUser,
        PasswordOfTheDay,
        PasswordExpired,
        DatabaseError
    }

    public enum PasswordChangeErrorType
    {
        None,
        AuthenticationFailed,
        CannotReuseOldPassword,
        InvalidNewPassword,
        MissingPermissions,
    }
}
