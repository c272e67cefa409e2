#region Using Directives

using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Events;
using SelvaRa.Library.Logging;
using SelvaRa.Library.Security;
using SelvaRa.Library.Windows.ActiveDirectory;
using SelvaRa.Objects.Application;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Application.Settings;
using SelvaRa.Services.DataAccess;
using SelvaRa.Services.DataGuard.Audit;
using SelvaRa.Services.Validation;
using System;
using System.Collections.Generic;
using System.DirectoryServices.AccountManagement;
using System.Linq;
using System.Security;
using System.Data.SqlClient;
using System.Data.Entity;
using SelvaRa.Localization;

#endregion

namespace SelvaRa.Services.Database
{
    /// <summary>   A user data service. </summary>
    public class UserDataService
    {
        #region Public Methods

        /// <summary>   Loads the user list. </summary>
        /// <returns>   An enumerator that allows foreach to be used to process the user list in this
        ///             collection. </returns>
        public static IEnumerable<User> FetchAllUsers()
        {
            try
            {
                using (var context = DataServiceUtil.CreateHvContext(DataSourceType.HvdsDb))
                {
                    // Ids of zero or below are excluded here and in the count, so any such rows
                    // are never listed.
                    return context.Users.Include("UserRole.UserRolePermissions")
                        .Where(p => p.UserId > 0)
                        .OrderBy(p => p.UserId)
                        .ToList();
                }
            }
            catch (Exception ex)
            {
                AppErrorDataService.LogFetchListError("User");
                Log.Error(null, "Error fetching users", ex);
            }

            // On failure an empty list is returned, so callers cannot tell an error from having no
            // users.
            return new List<User>();
        }

        /// <summary>   Fetch user count. </summary>
        /// <returns>   The user count. </returns>
        public static int FetchUserCount()
        {
            try
            {
                using (var context = DataServiceUtil.CreateHvContext(DataSourceType.HvdsDb))
                {
                    return context.Set<User>()
                        .Where(p => p.UserId > 0).Count();
                }
            }
            catch (Exception ex)
            {
                AppErrorDataService.LogFetchListError("User");
                Log.Error(null, "Error fetching user count", ex);
            }

            // -1 marks a failed count, distinct from a real count of zero.
            return -1;
        }

        /// <summary>   Fetches user. </summary>
        /// <param name="userId">           Identifier for the user. </param>
        /// <param name="includePermissions">   (Optional) True to include permissions. </param>
        /// <returns>   The user. </returns>
        public static User FetchUser(int userId, bool includePermissions = true)
        {
            try
            {
                using (var context = DataServiceUtil.CreateHvContext(DataSourceType.HvdsDb))
                {
                    IQueryable<User> query = context.Users;
                    query = query.Include(p => p.UserAccessLevelItems.Select(x => x.Region));
                    query = query.Include(p => p.UserAccessLevelItems.Select(x => x.Site));
                    query = query.Include(p => p.UserAccessLevelItems.Select(x => x.Location));
                    query = query.Include(p => p.UserAccessLevelItems.Select(x => x.Analyzer));
                    query = query.Include(p => p.Image);
                    if (includePermissions)
                    {
                        query = query.Include(p => p.UserRole.UserRolePermissions);
                    }
                    // SingleOrDefault throws if two rows share the id; that is caught and returns
                    // null, as does a missing user.
                    return query.SingleOrDefault(p => p.UserId == userId);
                }
            }
            catch (Exception ex)
            {
                AppErrorDataService.LogFetchItemError("User");
                Log.Error(null, $"Error fetching user with ID: {userId}", ex);
            }

            return null;
        }

        /// <summary>   Fetches user. </summary>
        /// <param name="username">             User to fetch. </param>
        /// <param name="includePermissions">   (Optional) True to include permissions. </param>
        /// <returns>   An IEnumerable&lt;User&gt;. </returns>
        public static IEnumerable<User> FetchUser(string username, bool includePermissions = false)
        {
            try
            {
                using (var context = DataServiceUtil.CreateHvContext(DataSourceType.HvdsDb))
                {
                    // AsNoTracking returns detached users, so edits to them are not saved by this
                    // context.
                    IQueryable<User> query = context.Users.AsNoTracking();
                    query = query.Include(p => p.UserAccessLevelItems.Select(x => x.Region));
                    query = query.Include(p => p.UserAccessLevelItems.Select(x => x.Site));
                    query = query.Include(p => p.UserAccessLevelItems.Select(x => x.Location));
                    query = query.Include(p => p.UserAccessLevelItems.Select(x => x.Analyzer));
                    if (includePermissions)
                    {
                        query = query.Include(p => p.UserRole.UserRolePermissions);
                    }
                    return query.Where(p => p.UserName == username).ToList();
                }
            }
            catch (Exception ex)
            {
                AppErrorDataService.LogFetchItemError("User");
                Log.Error(null, "Error fetching user with username: " + username, ex);
            }

            // Unlike the list methods, a failure here returns null, not an empty list.
            return null;
        }

        public static User FetchLdapUser(UserPrincipal expectedPrincipal, bool includePermissions = false)
        {
            // A null principal returns null without touching the database.
            if (expectedPrincipal != null)
            {
                string samAccountName = expectedPrincipal?.SamAccountName;
                try
                {
                    using (var context = DataServiceUtil.CreateHvContext(DataSourceType.HvdsDb))
                    {
                        IQueryable<User> query = context.Users.AsNoTracking();
                        if (includePermissions)
                        {
                            query = query.Include(p => p.UserRole.UserRolePermissions);
                        }
                        // Several accounts may share a sAMAccountName across domains, so each
                        // match is resolved in its own domain and only the one whose SID equals
                        // the principal's is returned.
                        foreach (User user in query.Where(p => p.UserName == samAccountName).ToList())
                        {
                            // Each candidate calls the directory, so the cost grows with the
                            // number of users sharing the name.
                            if (DirectoryUtility.GetUser(user.Domain, user.UserName)?.Sid == expectedPrincipal.Sid)
                            {
                                return user;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    AppErrorDataService.LogFetchItemError("User");
                    Log.Error(null, "Error fetching user with username: " + samAccountName, ex);
                }
            }

            return null;
        }

        /// <summary>   Fetches user. </summary>
        /// <param name="samAccountName">       User to fetch. </param>
        /// <param name="domain">               Domain that the specified user belongs to </param>
        /// <param name="includePermissions">   (Optional) True to include permissions. </param>
        /// <returns>   The user. </returns>
        public static User FetchLdapUser(string samAccountName, string domain, bool includePermissions = false)
        {
            // If the directory lookup finds nothing, the null principal makes the result null.
            return FetchLdapUser(DirectoryUtility.GetUser(domain, samAccountName), includePermissions);
        }

        /// <summary>   Fetch user list for using in the ValidationUser validation helper. </summary>
        /// <returns>   The validation user list. </returns>
        public static IEnumerable<ValidationUser> FetchUsersForValidation()
        {
            try
            {
                using (var context = DataServiceUtil.CreateHvContext(DataSourceType.HvdsDb))
                {
                    return context.Users.Select(p => new ValidationUser
                    {
                        UserId = p.UserId,
                        UserName = p.UserName,
                        Domain = p.Domain,
                        FirstName = p.FirstName,
                        MiddleInitial = p.MiddleInitial,
                        LastName = p.LastName
                    }).ToList();
                }
            }
            catch (Exception ex)
            {
                AppErrorDataService.LogFetchItemError("User");
                Log.Error(null, "Error fetching users", ex);
            }
            return new List<ValidationUser>();
        }

        /// <summary>   Fetches user permissions. </summary>
        /// <param name="userId">   Identifier for the user. </param>
        /// <returns>   An IEnumerable&lt;UserRolePermission&gt; </returns>
        public static IEnumerable<UserRolePermission> FetchUserPermissions(int userId)
        {
            List<UserRolePermission> permissions = null;
            try
            {
                using (var context = DataServiceUtil.CreateHvContext(DataSourceType.HvdsDb))
                {
                    var u = context.Users.Include("UserRole.UserRolePermissions")
                        .FirstOrDefault(p => p.UserId == userId);
                    // A user without a role throws here; the catch then returns an empty list.
                    permissions = u?.UserRole.UserRolePermissions.ToList();
                }
            }
            catch (Exception ex)
            {
                AppErrorDataService.LogFetchListError("UserRolePermission");
                Log.Error(null, $"Error fetching user with ID: {userId}", ex);
            }

            return permissions ?? new List<UserRolePermission>();
        }

        /// <summary>   Saves the user. </summary>
        /// <param name="user">             Identifier for the user. </param>
        /// <param name="signer"></param>
        /// <param name="comments"></param>
        /// <param name="imageChanged"></param>
        /// <returns>   True if it succeeds, false if it fails. </returns>
        public static bool SaveUser(User user, User signer, string comments = null, bool imageChanged = false)
        {
            try
            {
                // preventAudits keeps the context from writing its own audit entries, because
                // SaveUser adds its audits itself; both saves inside SaveUser share one
                // transaction.
                using (var context = DataServiceUtil.CreateHvContext(DataSourceType.HvdsDb, true))
                using (var transaction = context.Database.BeginTransaction())
                {
                    // A false result from validation returns false before the commit, so the
                    // transaction is rolled back when disposed.
                    if (!SaveUser(context, out bool hasAudits, user, signer, comments, imageChanged))
                    {
                        return false;
                    }
                    transaction.Commit();


                    // Events are raised only after the commit, so listeners reading the database
                    // see the saved user.
                    EventBus.OnUserUpdated(null, user);
                    if (hasAudits)
                    {
                        EventBus.OnDsAuditTrailUpdated(null);
                    }
                    return true;
                }
            }
            catch (Exception ex)
            {
                AppErrorDataService.LogAddOrUpdateError("User");
                Log.Error("Failed to save user", ex);
            }

            return false;
        }

        /// <summary>   Saves the user to the specified context. </summary>
        /// <param name="ctx">              The context. </param>
        /// <param name="hasAudits">        True to indicate any audits were saved. </param>
        /// <param name="user">             Identifier for the user. </param>
        /// <param name="signer">           The signer. </param>
        /// <param name="comments">         (Optional) The comments. </param>
        /// <param name="imageChanged">     (Optional) True if the image changed. </param>
        /// <returns>   True if it succeeds, false if it fails. </returns>
        internal static bool SaveUser(HVDSContext ctx, out bool hasAudits, User user, User signer, string comments = null, bool imageChanged = false)
        {
            // The access level items are copied with their navigation objects before those
            // references are nulled below, so the audit factory can still compare against the full
            // pre-save state. Without the copy the audit would only see bare ids.
            hasAudits = false;
            // Need to make a deep "copy" of the access level items because the UserAccessLevelItem was marked as not mapped and not serialized because of the
            // what we needed to do to get the app to run on VM without SQL Server R option running.  Very ugly hack.  I am sure there is a better way to get around this
            // that we just didn't have time to address.  Even if there is no time savings it will need to be searchable in the future.
            List<UserAccessLevelItem> backupAccessLevelItems = new List<UserAccessLevelItem>();
            foreach (UserAccessLevelItem accessLevelItem in user.UserAccessLevelItems)
            {
                backupAccessLevelItems.Add(new UserAccessLevelItem
                {
                    UserAccessLevelItemId = accessLevelItem.UserAccessLevelItemId,
                    UserId = accessLevelItem.UserId,
                    AnalyzerId = accessLevelItem.AnalyzerId,
                    Analyzer = accessLevelItem.Analyzer,
                    LocationId = accessLevelItem.LocationId,
                    Location = accessLevelItem.Location,
                    SiteId = accessLevelItem.SiteId,
                    Site = accessLevelItem.Site,
                    RegionId = accessLevelItem.RegionId,
                    Region = accessLevelItem.Region,
                    IsMarkedForDeletion = accessLevelItem.IsMarkedForDeletion
                });
                // Clearing the navigation references keeps Entity Framework from treating the
                // attached Analyzer, Location, Site and Region objects as new rows to insert when
                // the collection is attached to this context; only the id columns are saved.
                accessLevelItem.Analyzer = null;
                accessLevelItem.Location = null;
                accessLevelItem.Site = null;
                accessLevelItem.Region = null;
            }


            // Config and validation users are read through their own contexts before any changes
            // are made here, so validation sees the stored state of other users and not the
            // pending edits.
            var config = ConfigDataService.FetchDataGuardConfig();
            var validationUsers = FetchUsersForValidation();

            bool isNew = user.IsNew;
            // For an existing user the access level collection is reconciled and saved first,
            // before the user row is loaded; a new user has no id yet, so its collection is
            // attached later, after the user is added.
            if (!isNew)
            {
                DataServiceUtil.UpdateCollectionState(ctx, user.UserAccessLevelItems, "User", "UserId");
                ctx.SaveChanges();
            }


            // A missing row gives a fresh User, so an id that no longer exists is saved as a new
            // user rather than failing.
            var saveUser = ctx.Users.SingleOrDefault(p => p.UserId == user.UserId) ?? new User();
            if (saveUser.IsNew)
            {
                saveUser.UserName = user.UserName;
                saveUser.Domain = user.Domain;
                saveUser.FirstName = user.FirstName;
                saveUser.MiddleInitial = user.MiddleInitial;
                saveUser.LastName = user.LastName;
                saveUser.PasswordChangedDate = DateTime.Now;
                saveUser.CreatedDate = DateTime.Now;
                saveUser.CreatedById = user.CreatedById;
                saveUser.FailedLoginAttempts = 0;

                // Only the first password history entry is carried over for a new user; any others
                // on the incoming object are not saved.
                UserPasswordHistory passwordHistory = user.UserPasswordHistories.FirstOrDefault();
                if (passwordHistory != null)
                {
                    passwordHistory.User = saveUser;
                    saveUser.UserPasswordHistories.Add(passwordHistory);
                }
                ctx.Users.Add(saveUser);
            }

            saveUser.UserRoleId = user.UserRoleId;
            saveUser.Status = user.Status;
            saveUser.ForcePasswordExpiration = user.ForcePasswordExpiration;
            saveUser.AccessLevelType = user.AccessLevelType;

            // Three cases: a stored image that is replaced only when imageChanged is set, an image
            // added where none was stored, and a stored image removed when the incoming user has
            // none. A stored image with imageChanged false is left as it is.
            if (saveUser.HasImage() && user.Image != null)
            {
                // Item had an image already
                if (imageChanged)
                {
                    // image changed, so delete the old image and add in the new one.
                    DeleteSignatureImageIfUnused(ctx, saveUser.ImageId ?? -1);

                    // A new Image row is always created from the bytes, so the stored image is
                    // never updated in place and may still be shared by other signatures.
                    var image = new Image
                    {
                        ImageBytes = user.Image.ImageBytes
                    };
                    saveUser.Image = image;
                }
            }
            else if (user.Image != null)
            {
                // New user had one defined so we will add it in
                var image = new Image
                {
                    ImageBytes = user.Image.ImageBytes
                };
                saveUser.Image = image;

            }
            else if (saveUser.HasImage())
            {
                // delete the item image if unused.
                DeleteSignatureImageIfUnused(ctx, saveUser.ImageId ?? -1);
                saveUser.ImageId = null;
            }


            // For a new user the incoming collection is attached as is, after the user has been
            // added to the context.
            if (isNew)
            {
                saveUser.UserAccessLevelItems = user.UserAccessLevelItems;
                DataServiceUtil.UpdateCollectionState(ctx, user.UserAccessLevelItems, "User", "UserId");
            }


            saveUser.LastUpdatedDate = DateTime.Now;
            saveUser.LastUpdatedBy = user.LastUpdatedBy;

            // Validation runs after all fields are set but before SaveChanges. Returning false
            // here leaves the access level changes already saved above inside the open
            // transaction; the caller decides whether to commit that transaction.
            var validation = new UserValidation(config, validationUsers);
            if (!validation.IsValid(saveUser))
            {
                return false;
            }

            var auditFactory = new UserAuditFactory();
            // Audits are built from the tracked entry before SaveChanges, while its original and
            // current values still differ; after saving they would match and no change would show.
            var userAudits = auditFactory.GetAudits(ctx.Entry(saveUser), backupAccessLevelItems, signer, comments);
            ctx.AppAudits.AddRange(userAudits);

            hasAudits = userAudits.Any();
            ctx.SaveChanges();

            // The generated id is copied back so the caller's object refers to the saved row,
            // including for new users.
            user.UserId = saveUser.UserId;

            return true;
        }


        /// <summary>   Updates the User Password. </summary>
        /// <param name="editUserId">       Identifier for the edit user. </param>
        /// <param name="passwordHash">         The New Password. </param>
        /// <param name="signer">           The signer. </param>
        /// <param name="comments">         The comments. </param>
        /// <returns>   True if it succeeds, false if it fails. </returns>
        public static bool UpdateUserPassword(int editUserId, string passwordHash,
                                              User signer, string comments = null)
        {
            try
            {
                using (var context = DataServiceUtil.CreateHvContext(DataSourceType.HvdsDb, true))
                {
                    var saveUser = context.Users.FirstOrDefault(p => p.UserId == editUserId);
                    if (saveUser != null)
                    {
                        saveUser.ForcePasswordExpiration = false;
                    }

                    // saveUser is used here even when no user with editUserId was found; that case
                    // ends in the general catch and returns false.
                    AddNewPassword(context, saveUser.UserId, passwordHash);
                    saveUser.PasswordChangedDate = DateTime.Now;


                    // The audit carries the user's full name and the signer, not the password
                    // hash.
                    var audit = DsAuditTrail.Create(
                        DsAuditEvent.ChangeUserPassword, signer, saveUser.FullName,
                        comments: comments);

                    context.AppAudits.Add(audit);
                    context.SaveChanges();

                    EventBus.OnDsAuditTrailUpdated(null);

                    return true;
                }
            }
            catch (SqlException sqlEx)
            {
                AppErrorDataService.LogAddOrUpdateError("User");
                Log.Error("Failed to save user password", sqlEx);
            }
            catch (Exception ex)
            {
                AppErrorDataService.LogAddOrUpdateError("User");
                Log.Error("Failed to save user password", ex);
            }

            return false;
        }

        /// <summary>   Saves the current user to DB. </summary>
        /// <param name="user">                 The user. </param>
        /// <param name="usedPasswordOfTheDay"></param>
        /// <returns>   True if it succeeds, false if it fails. </returns>
        public static bool SaveAuthenticationAttempt(User user, bool usedPasswordOfTheDay)
        {
            try
            {
                using (var context = DataServiceUtil.CreateHvContext(DataSourceType.HvdsDb, true))
                {
                    User saveUser = context.Users.SingleOrDefault(p => p.UserId == user.UserId);
                    if (saveUser == null)
                    {
                        return false;
                    }

                    // The status is compared before it is overwritten so the update event is
                    // raised only when the status actually changed.
                    var statusChanged = saveUser.Status != user.Status;

                    saveUser.Status = user.Status;
                    saveUser.LastLoginDate = user.LastLoginDate;
                    saveUser.LastFailedLoginDate = user.LastFailedLoginDate;
                    saveUser.FailedLoginAttempts = user.FailedLoginAttempts;

                    // The activation date of the password of the day is set only once, on its
                    // first use, and is saved through the separate settings service, outside this
                    // context.
                    if (usedPasswordOfTheDay)
                    {
                        // Update this info so that it can be recorded in audit trail for user.
                        string pcId = ActiveSettings.Instance.PcId;
                        AppSettings currentSettings = AppSettingsDataService.FetchLocalSettings(pcId);
                        if (!currentSettings.PotD.PasswordKeyActivatedDate.HasValue)
                        {
                            currentSettings.PotD.PasswordKeyActivatedDate = DateTime.Today;
                            AppSettingsDataService.SaveLocalSettings(pcId, currentSettings, user, null);
                        }
                    }

                    context.SaveChanges();

                    if (statusChanged)
                    {
                        EventBus.OnUserUpdated(null, user);
                    }

                    return true;
                }
            }
            catch (SqlException sqlEx)
            {
                AppErrorDataService.LogAddOrUpdateError("User");
                Log.Error("Failed to save user authentication attempt", sqlEx);
            }
            catch (Exception ex)
            {
                AppErrorDataService.LogAddOrUpdateError("User");
                Log.Error("Failed to save user authentication attempt", ex);
            }

            return false;
        }

        /// <summary>   Query if the new password meets the rules for uniqueness. </summary>
        /// <param name="userId">           Identifier for the user. </param>
        /// <param name="plainTextPassword">    The new password plain text password. </param>
        /// <param name="hashService">      The hash service. </param>
        /// <returns>   True if unique password, false if not. </returns>
        public static bool IsUniquePassword(int userId, SecureString plainTextPassword, IHashService hashService)
        {
            using (var context = DataServiceUtil.CreateHvContext(DataSourceType.HvdsDb))
            {
                // Single requires exactly one config row; none or several throws, and this method
                // does not catch it.
                int maxPasswordListing = context.DataGuardConfigs.Select(p => p.PasswordUniqueEntries).Single();
                // Only the newest PasswordUniqueEntries hashes are checked; with a setting of 3, a
                // password used four changes ago is accepted again. A setting of 0 checks nothing.
                IEnumerable<UserPasswordHistory> passwords = context.UserPasswordHistories
                    .Where(p => p.UserId == userId)
                    .OrderByDescending(p => p.CreatedDate)
                    .Take(maxPasswordListing).ToList();

                return !passwords.Any(storedHash => hashService.ValidatePassword(plainTextPassword, storedHash.Password));
            }
        }

        /// <summary>   Query if the password provided matches the most recently created history password for the specified user. </summary>
        /// <param name="userId">           Identifier for the user. </param>
        /// <param name="plainTextPassword">    The new password plain text password. </param>
        /// <param name="hashService">      The hash service. </param>
        /// <returns>   True if it matches, false if not. </returns>
        public static bool MatchesUserPassword(int userId, SecureString plainTextPassword, IHashService hashService)
        {
            using (var context = DataServiceUtil.CreateHvContext(DataSourceType.HvdsDb))
            {
                var userPasswordHistory = context.UserPasswordHistories.Where(p => p.UserId == userId).OrderByDescending(p => p.CreatedDate).FirstOrDefault();
                // With no history, the password is checked against an empty hash string.
                return hashService.ValidatePassword(plainTextPassword, userPasswordHistory?.Password ?? string.Empty);
            }
        }

        /// <summary>   Adds a new user password. </summary>
        /// <exception cref="SqlException">     Couldn't connect to database. </exception>
        /// <param name="ctx">                  The context. </param>
        /// <param name="userId">               Identifier for the user. </param>
        /// <param name="newPasswordHash">      The new password. </param>
        private static void AddNewPassword(HVDSContext ctx, int userId, string newPasswordHash)
        {
            try
            {
                // Lazy loading is turned off on the caller's context and is not restored
                // afterwards.
                ctx.Configuration.LazyLoadingEnabled = false;
                int maxPasswordsEntries = ctx.DataGuardConfigs.Select(p => p.PasswordUniqueEntries).Single();

                // Keeps the newest N-1 entries so that, with the one added below, N remain. With N
                // = 5 and 7 stored, the oldest 3 are deleted and one is added, leaving 5. Math.Max
                // keeps the skip at 0 when N is 0.
                int[] deleteIds = ctx.UserPasswordHistories.Where(p => p.UserId == userId)
                    .OrderByDescending(p => p.CreatedDate)
                    .Skip(Math.Max(0, maxPasswordsEntries - 1))
                    .Select(p => p.UserPasswordHistoryId).ToArray();

                foreach (int id in deleteIds)
                {
                    // Stub entities with only the key set are marked Deleted, which deletes the
                    // rows without loading them.
                    var passwordHistory = new UserPasswordHistory { UserPasswordHistoryId = id };
                    ctx.Entry(passwordHistory).State = System.Data.Entity.EntityState.Deleted;
                }

                // Nothing is saved here; the caller's SaveChanges writes the deletions and the new
                // entry together.
                ctx.UserPasswordHistories.Add(new UserPasswordHistory
                {
                    CreatedDate = DateTime.Now,
                    Password = newPasswordHash,
                    UserId = userId
                });
            }
            catch (SqlException e)
            {
                AppErrorDataService.LogAddOrUpdateError("User"+e.Message);
                throw;
            }
        }

        /// <summary>   Query if a User username exists. </summary>
        /// <exception cref="Exception">    Database error. </exception>
        /// <param name="username">         The username. </param>
        /// <param name="ignoreUserId">        The exception user. </param>
        /// <returns>   True if it succeeds, false if it fails. </returns>
        public static bool UserNameExists(string username, int? ignoreUserId = null)
        {
            try
            {
                using (var context = DataServiceUtil.CreateHvContext(DataSourceType.HvdsDb))
                {
                    // ignoreUserId lets an edited user keep its own name. With null, the
                    // comparison p.UserId != null is translated to SQL and may not match every
                    // row, so the null case depends on how the provider translates it.
                    return context.Users.Any(p => p.UserId != ignoreUserId && p.UserName.ToLower() == username.ToLower());
                }
            }
            catch
            {
                AppErrorDataService.LogFetchItemError("User");
                throw;
            }
        }

        /// <summary>   Query if a full name combination already exists. </summary>
        /// <exception cref="Exception">    Database error. </exception>
        /// <param name="first">        The first name. </param>
        /// <param name="middle">       The middle name. </param>
        /// <param name="last">         The last name. </param>
        /// <param name="ignoreUserId">        The exception user. </param>
        /// <returns>   True if it succeeds, false if it fails. </returns>
        public static bool FullNameExists(string first, string middle, string last, int? ignoreUserId = null)
        {
            try
            {
                using (var context = DataServiceUtil.CreateHvContext(DataSourceType.HvdsDb))
                {
                    // A name match needs all three parts equal, ignoring case; null parts compare
                    // as the provider's SQL does for nulls.
                    return context.Users.Any(p => p.UserId != ignoreUserId
                      && p.FirstName.ToLower() == first.ToLower()
                      && p.MiddleInitial.ToLower() == middle.ToLower()
                      && p.LastName.ToLower() == last.ToLower());
                }
            }
            catch
            {
                AppErrorDataService.LogFetchItemError("User");
                throw;
            }
        }

        /// <summary>   Delete the signature image but only if the image is not being used for any other signature. </summary>
        /// <param name="ctx">          The context for deleting the image. </param>
        /// <param name="imageId">      Identifier for the image. </param>
        /// <returns>   True if it succeeds, false if it fails. </returns>
        private static bool DeleteSignatureImageIfUnused(HVDSContext ctx, int imageId)
        {
            // Negative ids mean no image, matching the -1 callers pass when ImageId is null.
            if (imageId < 0)
            {
                // No image to delete.
                return false;
            }

            try
            {
                // A missing image makes imageToDelete null; the next line then throws, which is
                // logged and returns false.
                Image imageToDelete = ctx.Images.SingleOrDefault(p => p.ImageId == imageId);

                // Only delete the image if it is not being used.


                if (!imageToDelete.Signatures.Any())
                {
                    // Remove only marks the image; it is deleted on the caller's next SaveChanges.
                    ctx.Images.Remove(imageToDelete);
                }

                return true;
            }
            catch (Exception ex)
            {
                AppErrorDataService.LogFetchItemError("Image");
                Log.Error("Error removing image", ex);
            }

            return false;
        }

        #endregion
    }
}
