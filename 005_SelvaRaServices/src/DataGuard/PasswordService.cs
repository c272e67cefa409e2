using SelvaRa.Localization;
using SelvaRa.Library.Logging;
using SelvaRa.Library.Security;
using SelvaRa.Library.Windows.ActiveDirectory;
using SelvaRa.Objects.Application;
using SelvaRa.Objects.Application.Settings;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Services.Database;
using SelvaRa.Services.Validation;
using System;
using System.Collections.Generic;
using System.DirectoryServices.AccountManagement;
using System.Linq;
using System.Security;

namespace SelvaRa.Services.DataGuard
{
    /// <summary>
    /// Provides methods for managing and authenticating user passwords.
    /// </summary>
    public class PasswordService
    {
        public const string GALVIREX_USER_USERNAME = "GALVIREX";

        private const int HashIterations = 15200;

        private static int GALVIREX_USER_ID = -1;
        private static int GALVIREX_ROLE_ID = -1;

        private IHashService _hashService;

        // Secondary collection to track login attempts for users that don't exist in the database.
        private static readonly Dictionary<string, int> UnknownUserList = new Dictionary<string, int>();

        // Need to overload the constructor to allow for passing of hash service to constructor in unit testing
        public PasswordService(IHashService hashService = null)
        {
            _hashService = hashService ?? new Pbkdf2Hash(HashIterations);
        }

        /// <summary>
        /// Attempts to authenticate credentials for a user against the database using native
        /// Data|Guard or Active Directory authentication.  If authentication is successful, the 
        /// authenticatedUser variable contains a valid reference to the User record.
        /// </summary>
        /// <param name="username">Username to authenticate.</param>
        /// <param name="securePassword">SecureString-encoded password to authenticate.</param>
        /// <param name="domain">Active Directory domain (if selected while adding the user).</param>
        /// <param name="authenticatedUser">User reference of the successfully authenticated user.</param>
        /// <returns>Enum value with the outcome of the logon attempt.</returns>
        public AuthenticationResult Authenticate(
            string username,
            SecureString securePassword,
            out User authenticatedUser,
            string domain = null)
        {
            authenticatedUser = null;

            var activeSettings = ActiveSettings.Instance;
            var result = AuthenticationResult.Failed;

            try
            {
                bool authenticated = false;

                // If the user is GALVIREX and the password is valid, instantly sign them in as super user
                bool matchPassword = IsPasswordOfTheDay(securePassword, GetPasswordOfTheDayKey());

                User user = null;

                // If there are corruptions on the database where there is no 'known' password,
                // this will allow super user signin regardless of authentication method (DG or LDAP)
                if (GALVIREX_USER_USERNAME.Equals(username) && matchPassword)
                {
                    result = AuthenticationResult.SuperUser;
                    user = UserDataService.FetchUser(-1, true);
                    authenticated = true;
                }
                else
                {
                    if (activeSettings.AuthenticationMode == AuthenticationMode.ActiveDirectory)
                    {
                        using (var foundUser = DirectoryUtility.GetUser(domain, username))
                        {
                            user = UserDataService.FetchLdapUser(foundUser, true);
                        }
                    }
                    else
                    {
                        user = UserDataService.FetchUser(username, true).FirstOrDefault();
                    }

                    // Make sure user exists in the database
                    if (user == null)
                    {
                        // Every time we try to authenticate, increase the failed logon count.
                        if (activeSettings.IsPasswordLockoutEnabled)
                        {
                            var loginCount = IncrementUnknownUserLoginAttempts(username);

                            int maxFailures = activeSettings.PasswordMaxFailures;
                            if (loginCount == maxFailures)
                            {
                                result = AuthenticationResult.FailedWithLockout;
                            }
                            else if (loginCount > maxFailures)
                            {
                                result = AuthenticationResult.AlreadyLocked;
                            }
                        }

                        DsAuditTrail.Add(DsAuditEvent.LoginFailed, null,
                            string.Format(DsResources.Audit_InvalidUserId, username));

                        return result;
                    }

                    // Check user account status, regardless of password
                    switch ((AccountStatus)user.Status)
                    {
                        case AccountStatus.Disabled:
                            DsAuditTrail.Add(DsAuditEvent.LoginFailed, null,
                                string.Format(DsResources.Audit_UserIsDisabled, username));
                            return AuthenticationResult.Failed;
                        case AccountStatus.Lockout:
                            // if password not used, then BAIL
                            if (matchPassword)
                            {
                                // password is used, so reset the account status to active
                                DsAuditTrail.Add(DsAuditEvent.EditUser, null,
                                    string.Format(DsResources.Audit_StatusReset, username));
                                user.Status = (short)AccountStatus.Active;
                            }
                            else
                            {
                                DsAuditTrail.Add(DsAuditEvent.LoginFailed, null,
                                    string.Format(DsResources.Audit_UserIsLocked, username));
                                return AuthenticationResult.AlreadyLocked;
                            }
                            break;
                        case AccountStatus.Retired:
                            DsAuditTrail.Add(DsAuditEvent.LoginFailed, null,
                                string.Format(DsResources.Audit_UserIsRetired, username));
                            return AuthenticationResult.Failed;
                    }

                    if (activeSettings.AuthenticationMode == AuthenticationMode.ActiveDirectory)
                    {
                        // Try to use Windows Authentication if required
                        authenticated = DirectoryUtility.Authenticate(domain, username, securePassword);
                    }
                    else
                    {
                        authenticated = UserDataService.MatchesUserPassword(user.UserId, securePassword, _hashService);
                    }

                    // User still needs to stale out if the password is invalid and is not the POTD.
                    if (authenticated)
                    {
                        result = AuthenticationResult.Success;
                    }
                    else if (matchPassword)
                    {
                        result = AuthenticationResult.PasswordOfTheDay;
                    }
                    else
                    {
                        result = AuthenticationResult.Failed;
                    }
                }

                if (authenticated || matchPassword)
                {
                    authenticatedUser = user;

                    // Just before returning the User object, update the last login date.
                    if (user != null)
                    {
                        user.LastLoginDate = DateTime.Now;
                    }

                    // Do the account status checks
                    if (result != AuthenticationResult.SuperUser)
                    {
                        // Reset login attempts if the authentication is successful.
                        if (user.FailedLoginAttempts > 0)
                        {
                            user.FailedLoginAttempts = 0;
                        }

                        // Check password age only for the DG authentication mode
                        if (activeSettings.AuthenticationMode == AuthenticationMode.SelvaRa && !matchPassword)
                        {
                            // Stale out if expiration is enabled or expire the password is set
                            if (user.ForcePasswordExpiration ||
                                (activeSettings.IsPasswordExpirationEnabled && user.PasswordChangedDate <
                                 DateTimeOffset.Now.AddDays(-activeSettings.PasswordExpirationDays)))
                            {
                                result = AuthenticationResult.PasswordExpired;
                            }
                        }
                    }
                }
                else
                {
                    // Check the lockout settings and update user lockout status
                    if (activeSettings.IsPasswordLockoutEnabled)
                    {
                        user.FailedLoginAttempts += 1;

                        if (user.FailedLoginAttempts >= activeSettings.PasswordMaxFailures)
                        {
                            user.Status = (short)AccountStatus.Lockout;
                            result = AuthenticationResult.FailedWithLockout;
                        }
                    }

                    user.LastFailedLoginDate = DateTime.Now;
                }

                switch (result)
                {
                    case AuthenticationResult.Success:
                        DsAuditTrail.Add(DsAuditEvent.LoginSuccess, user,
                            username ?? DsResources.Resource_Unknown);
                        break;
                    case AuthenticationResult.PasswordExpired:
                        DsAuditTrail.Add(DsAuditEvent.LoginWithExpiredPassword, user,
                            username ?? DsResources.Resource_Unknown);
                        break;
                    case AuthenticationResult.PasswordOfTheDay:
                        DsAuditTrail.Add(DsAuditEvent.LoginPasswordOfTheDay, user,
                            username ?? DsResources.Resource_Unknown);
                        break;
                    case AuthenticationResult.SuperUser:
                        DsAuditTrail.Add(DsAuditEvent.LoginSuperUser, user);
                        break;
                    case AuthenticationResult.FailedWithLockout:
                        DsAuditTrail.Add(DsAuditEvent.LoginFailed, user,
                            String.Format(DsResources.Audit_StatusSetToLocked, username));
                        break;
                    default:
                        DsAuditTrail.Add(DsAuditEvent.LoginFailed, user,
                            username ?? DsResources.Resource_Unknown);
                        break;
                }

                if (user != null && !UserDataService.SaveAuthenticationAttempt(user, matchPassword))
                {
                    result = AuthenticationResult.DatabaseError;
                }
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                result = AuthenticationResult.DatabaseError;
                Log.Error(this, "Database error while authenticating user.", ex);
            }

            return result;
        }

        /// <summary>
        /// Sets a new password for a given user.
        /// </summary>
        /// <param name="signerUsername">Username of the signing user.  Must have 'Change Password'
        /// permission if not the same owner of the account.</param>
        /// <param name="editUser">User account to replace password.</param>
        /// <param name="newPassword">New user password.</param>
        /// <param name="error">String to receive a generated error message.</param>
        /// <returns>True on success; otherwise false.</returns>
        public bool ChangePassword(
            string signerUsername,
            User editUser,
            SecureString newPassword,
            out string error)
        {
            var validationService = new PasswordValidation(ConfigDataService.FetchDataGuardConfig());

            if (!validationService.ValidateNewPassword(newPassword, out _))
            {
                error = DsResources.Validation_PasswordDoesNotMeetRequirements;
                return false;
            }

            var signer = UserDataService.FetchUser(signerUsername, true).FirstOrDefault();
            if (signer == null)
            {
                error = DsResources.Error_UserNotFound;
                return false;
            }

            int editUserId = editUser.UserId;

            // Signer username must match owner of account to edit.  This checks
            // also to make sure a 'Change Password' permission exists on the
            // role for the user in case they want to change another account.
            if (signer.UserId == editUserId)
            {
                if (!UserDataService.IsUniquePassword(editUserId, newPassword, _hashService))
                {
                    error = string.Format(DsResources.Validation_CannotReusePasswords,
                        validationService.PasswordUniqueEntries);
                    return false;
                }
            }
            else if (!signer.UserRole.UserRolePermissions.Any(p => p.PermissionTypeId == (int)Permission.ChangeUserPassword))
            {
                error = DsResources.Validation_MissingChangePasswordPermission;
                return false;
            }

            string hashedPassword = GetPasswordHash(newPassword);

            if (!UserDataService.UpdateUserPassword(editUserId, hashedPassword, signer))
            {
                error = DsResources.Error_DatabaseAccessFailed;
                return false;
            }

            DsAuditTrail.Add(DsAuditEvent.ChangeUserPassword, signer, editUser.FullName);

            error = null;
            return true;
        }

        /// <summary>
        /// Matches an existing application password against a source password.  The password
        /// is hashed using the configured hash service and compared to the stored password.
        /// </summary>
        /// <param name="oldPassword">SecureString containing the password to verify.</param>
        /// <param name="error">String to receive a generated error message.</param>
        /// <returns>True if passwords match; false and populate error message.</returns>
        public bool MatchApplicationPassword(SecureString oldPassword, out string error)
        {
            // Verify previous password is correct
            var sysConfig = ConfigDataService.FetchSystemConfig();

            if (!ConfigDataService.MatchesApplicationPassword(sysConfig, oldPassword, _hashService))
            {
                error = DsResources.Error_ApplicationPasswordMismatch;
                return false;
            }

            error = null;
            return true;
        }

        /// <summary>
        /// Changes the current system application password.  A minimum length is applied and the
        /// password is hashed using the configured hash service.
        /// </summary>
        /// <param name="newPassword">SecureString containing the new password.</param>
        /// <param name="error">String to receive a generated error message.</param>
        /// <returns>True if successful; false and populate error message.</returns>
        public bool ChangeApplicationPassword(SecureString newPassword, out string error)
        {
            var validationService = new PasswordValidation(ConfigDataService.FetchDataGuardConfig());

            if (!validationService.ValidateNewPassword(newPassword, out _))
            {
                error = DsResources.Validation_PasswordDoesNotMeetRequirements;
                return false;
            }

            string hashedPassword = GetPasswordHash(newPassword);

            //  Save the new password
            var config = ConfigDataService.FetchSystemConfig();
            config.ApplicationPassword = hashedPassword;

            if (!ConfigDataService.SaveApplicationPassword(config))
            {
                error = DsResources.Error_DatabaseAccessFailed;
                return false;
            }

            error = null;
            return true;
        }

        /// <summary>
        /// Sets the application password to null, essentially forfeiting the password.  Because the
        /// password is forfeited and the structure and field is nullable in the database, the
        /// system account does not need to be passed for authorization.
        /// </summary>
        /// <param name="error">String to receive generated error message on failure.</param>
        /// <returns>True if successful; false otherwise.</returns>
        public bool NullApplicationPassword(out string error)
        {
            var sysConfig = ConfigDataService.FetchSystemConfig();
            sysConfig.ApplicationPassword = null;

            if (!ConfigDataService.SaveApplicationPassword(sysConfig))
            {
                error = DsResources.Error_DatabaseAccessFailed;
                return false;
            }

            error = null;
            return true;
        }

        /// <summary>
        /// Retrieves a password hash string from a SecureString password using the configured
        /// hash service engine.
        /// </summary>
        /// <param name="password">Password to hash.</param>
        /// <returns>Hashed password.</returns>
        public string GetPasswordHash(SecureString password)
        {
            return _hashService.HashPassword(password);
        }

        /// <summary>
        /// Determines if the current password is expired for a given user based on data guard
        /// password expiration options or if expiration is forced on the User instance.
        /// </summary>
        /// <param name="user">User to query expiration.</param>
        /// <param name="config">Data Guard config instance with current configuration.</param>
        /// <returns>True if expired; otherwise false.</returns>
        public bool IsPasswordExpired(User user, DataGuardConfig config)
        {
            bool expired = false;

            if (config.PasswordExpirationEnabled)
            {
                // The password expiration day count determines the number of days that
                // the user can access the database using the current password. 
                expired = (DateTime.Now - user.PasswordChangedDate).TotalDays >= config.PasswordExpirationDays;
            }

            // Force password change overrides expiration count
            expired |= user.ForcePasswordExpiration;

            return expired;
        }

        private int IncrementUnknownUserLoginAttempts(string username)
        {
            if (string.IsNullOrEmpty(username))
            {
                return 0;
            }

            if (UnknownUserList.ContainsKey(username))
            {
                UnknownUserList[username] += 1;
            }
            else
            {
                UnknownUserList.Add(username, 1);
            }

            return UnknownUserList[username];
        }

        /// <summary>
        /// Decrypts an encrypted document password into a SecureString.  The first 16 bytes of the password are
        /// the IV and the remaining bytes are the password encrypted with a key from the settings, so we extract
        /// that information and use it to decrypt the password.  The encrypted password is the IV followed by the
        /// encrypted password.
        /// </summary>
        /// <param name="encryptedPassword">The password to decrypt</param>
        /// <returns>The current password used to encrypt document exports</returns>
        public SecureString DecryptDocumentPassword(byte[] encryptedPassword)
        {
            var ivSize = 16;
            var iv = new byte[ivSize];

            // Copy the IV from the array
            Buffer.BlockCopy(encryptedPassword, 0, iv, 0, iv.Length);

            // Strip the IV from the passed in encrypted password
            var password = new byte[encryptedPassword.Length - ivSize];
            Buffer.BlockCopy(encryptedPassword, ivSize, password, 0, password.Length);

            // Decrypt the password with the key from the settings
            using (var encryptionKeyPinned = new PinnedString(ActiveSettings.Instance.SecureKey))
            {
                using (var decodedEcryptionKey = new PinnedByteArray(Convert.FromBase64String(encryptionKeyPinned.Value)))
                {
                    using (var documentPassword = new PinnedString(Aes.DecryptText(password,
                        decodedEcryptionKey.Value, iv)))
                    {
                        // Return the decrypted password as a SecureString
                        var document = new SecureString();
                        foreach (var character in documentPassword)
                        {
                            document.AppendChar(character);
                        }

                        return document;
                    }
                }
            }
        }

        /// <summary>
        /// Encrypts a SecureString.  The IV is generated and combined with the encrypted password
        /// to insure that IV of the encrypted password always matches for decryption.  Otherwise
        /// if the IV is generated with the key in the settings, we would have to save the IV separately.
        /// </summary>
        /// <param name="securePassword">The password to encrypt</param>
        /// <returns>The encrypted password as a byte array</returns>
        public byte[] EncryptDocumentPassword(SecureString securePassword)
        {
            //Create the IV then encrypt the password
            var iv = Aes.GenerateIV(256);
            using (var encodingKeyPinned = new PinnedString(ActiveSettings.Instance.SecureKey))
            {
                using (var encodingKey = new PinnedByteArray(Convert.FromBase64String(encodingKeyPinned.Value)))
                {
                    using (var password = new PinnedString(securePassword))
                    {
                        byte[] encText = Aes.Encrypt(password.Value, encodingKey.Value, iv);

                        //Combine the iv and encrypted password into one value
                        var combinedPassword = new byte[encText.Length + iv.Length];

                        Buffer.BlockCopy(iv, 0, combinedPassword, 0, iv.Length);
                        Buffer.BlockCopy(encText, 0, combinedPassword, iv.Length, encText.Length);
                        return combinedPassword;
                    }
                }
            }
        }

        public int GetPasswordOfTheDayKey()
        {
            var currentSettings = ActiveSettings.Instance;
            var appSettings = AppSettingsDataService.FetchLocalSettings(currentSettings.PcId);
            if (appSettings.PotD is null ||
                (appSettings.PotD.PasswordKeyActivatedDate.HasValue && appSettings.PotD.PasswordKeyActivatedDate != DateTime.Today))
            {
                // there is no key yet or it was activated on another day, so create new stuff
                appSettings.PotD = new PasswordOfTheDay
                {
                    PasswordKey = (int)Math.Abs(DateTime.Now.Ticks * 1783L % 1_000_000),
                    PasswordKeyActivatedDate = null
                };
                AppSettingsDataService.SaveLocalSettings(currentSettings.PcId, appSettings, null, null);
            }
            return appSettings.PotD.PasswordKey;
        }

        private bool IsPasswordOfTheDay(SecureString password, int passwordKey)
        {
            const string digits = "23456789ABCDEFGHJKLMNPQRSTUVWXYZ";

            var now = DateTime.Today;

            // these operations are chosen to preserve ordering as small changes in the input values result in large changes in the output.
            var k = (ushort)((passwordKey * 89) & 0x7FFF);
            var n = (ushort)(now.Month * 919 + now.Day * 293 + (now.Year - 1970) * 179 + k + 521);
            // up to this point we have operated with positive (and mostly >1000 and <64k) numbers. Now we want to *mod64k.
            var p = string.Empty;
            for (var i = 0; i < 6; ++i)
            {
                var l = n & 0x1F;
                p += digits[l]; // this takes the bottom 5 bits and selects a digit from the string
                n >>= 2;  // ensure we take different bits each time around.
            }
            using (var passwordPinned = new PinnedString(password))
            {
                return p == passwordPinned.Value;
            }
        }

        /// <summary>
        /// Returns true if the parameter is the SuperUser; else return false
        /// </summary>
        /// <param name="user"></param>
        /// <returns></returns>
        public static bool IsSuperUser(User user)
        {
            return user != null
                && (user.UserId == GALVIREX_USER_ID && user.UserRoleId == GALVIREX_ROLE_ID);
        }

        public static string GetSuperUsername()
        {
            return GALVIREX_USER_USERNAME;
        }
    }

}
