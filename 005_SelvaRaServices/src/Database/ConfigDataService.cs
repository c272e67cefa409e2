/*
 * Reads and writes the single-row database maintenance, DataGuard and system settings records.
 * Each method opens and disposes its own context from DataServiceUtil.CreateHvContext. Fetches use
 * a context with proxy creation and automatic change detection turned off, add AsNoTracking, and
 * fall back to the GetDefault builders when no row exists. Saves load the stored row, or a default
 * or the passed object, copy in new values, add audit rows, commit everything in one SaveChanges
 * and then raise EventBus notifications. Failures are logged through AppErrorDataService and Log;
 * most methods then return null or false, while the DataGuard and system fetches rethrow.
 */
using SelvaRa.Library.Logging;
using SelvaRa.Library.Security;
using SelvaRa.Localization;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Events;
using SelvaRa.Services.DataAccess;
using SelvaRa.Services.DataGuard.Audit;
using SelvaRa.Services.Validation;
using System;
using System.Data.Entity;
using System.Linq;
using System.Security;

namespace SelvaRa.Services.Database
{
    /// <summary>
    /// Contains methods for fetching and updating Database, DataGuard, and System Configuration from a data source.
    /// </summary>
    public static class ConfigDataService
    {
        /// <summary>
        /// Gets the database configuration.
        /// </summary>
        /// <returns></returns>
        public static DatabaseConfig FetchDatabaseConfig()
        {
            // A failure here is logged and turned into a null result, so callers must handle null
            // as well as the default object.
            try
            {
                // HvdsDb with both flags false turns off proxy creation and automatic change
                // detection; together with AsNoTracking, the returned entity is detached and only
                // for reading.
                using (var dbContext = DataServiceUtil.CreateHvContext(DataSourceType.HvdsDb, false, false))
                {
                    // SingleOrDefault assumes at most one row. No row gives the object from
                    // GetDefaultDatabaseConfig, while two or more rows throw and end up as null in
                    // the catch.
                    return dbContext.DatabaseConfigs.AsNoTracking().SingleOrDefault() ?? GetDefaultDatabaseConfig();
                }
            }
            catch (Exception e)
            {
                Log.Error("Exception in FetchDatabaseConfig()", e);
                return null;
            }
        }

        /// <summary>
        /// Get the server's timestamp with time zone offset
        /// If the database isn't available, null is returned
        /// </summary>
        public static DateTimeOffset? FetchServerTime()
        {
            // Uses the context's default settings and catches nothing itself, so whether null
            // comes back when the database is unreachable is decided by FetchServerTimestamp.
            using (var dbContext = DataServiceUtil.CreateHvContext())
            {
                return DataServiceUtil.FetchServerTimestamp(dbContext);
            }
        }

        /// <summary>
        /// Update the last backup date
        /// </summary>
        public static void UpdateLastBackupTime()
        {
            try
            {
                using (var dbContext = DataServiceUtil.CreateHvContext())
                {
                    // The row is loaded tracked, so the change to LastBackupDate below is picked
                    // up by SaveChanges.
                    var dbConfig = dbContext.DatabaseConfigs.SingleOrDefault() ?? GetDefaultDatabaseConfig();
                    // The stamp comes from the database server rather than the local clock, so it
                    // carries the server's time zone offset.
                    dbConfig.LastBackupDate = DataServiceUtil.FetchServerTimestamp(dbContext);
                    dbContext.SaveChanges();
                }

                // Raised only after SaveChanges returns. An exception skips it and lands in the
                // catch, which logs and swallows it, so callers get no signal of failure.
                EventBus.OnDatabaseMaintenanceHistoryUpdated();
            }
            catch (Exception e)
            {
                // Logged as an add-or-update failure for DatabaseConfig and then swallowed; the
                // method returns normally.
                AppErrorDataService.LogAddOrUpdateError("DatabaseConfig");
                Log.Error("Exception in UpdateLastBackupTime()", e);
            }
        }

        /// <summary>
        /// Update the last archive date
        /// </summary>
        public static void UpdateLastArchiveTime()
        {
            try
            {
                using (var dbContext = DataServiceUtil.CreateHvContext())
                {
                    // Same load, stamp and save sequence as UpdateLastBackupTime, here writing the
                    // archive date.
                    var dbConfig = dbContext.DatabaseConfigs.SingleOrDefault() ?? GetDefaultDatabaseConfig();
                    dbConfig.LastArchiveDate = DataServiceUtil.FetchServerTimestamp(dbContext);
                    dbContext.SaveChanges();
                }

                // The same maintenance history event is raised for backup, archive and import
                // updates, so listeners cannot tell which date changed.
                EventBus.OnDatabaseMaintenanceHistoryUpdated();
            }
            catch (Exception e)
            {
                AppErrorDataService.LogAddOrUpdateError("DatabaseConfig");
                Log.Error("Exception in UpdateLastArchiveTime()", e);
            }
        }

        /// <summary>
        /// Update the last import date
        /// </summary>
        public static void UpdateLastImportTime()
        {
            try
            {
                using (var dbContext = DataServiceUtil.CreateHvContext())
                {
                    // Same sequence again, writing LastImportDate from the server timestamp.
                    var dbConfig = dbContext.DatabaseConfigs.SingleOrDefault() ?? GetDefaultDatabaseConfig();
                    dbConfig.LastImportDate = DataServiceUtil.FetchServerTimestamp(dbContext);
                    dbContext.SaveChanges();
                }

                EventBus.OnDatabaseMaintenanceHistoryUpdated();
            }
            catch (Exception e)
            {
                AppErrorDataService.LogAddOrUpdateError("DatabaseConfig");
                Log.Error("Exception in UpdateLastImportTime()", e);
            }
        }

        /// <summary>
        /// Retrieves the last time the database was archived
        /// </summary>
        public static DateTimeOffset? FetchLastArchiveTime()
        {
            try
            {
                using (var dbContext = DataServiceUtil.CreateHvContext())
                {
                    // Null when there is no row or the row has no archive date. An error, such as
                    // a second row, is logged as a fetch error and also yields null.
                    return dbContext.DatabaseConfigs.SingleOrDefault()?.LastArchiveDate;
                }
            }
            catch
            {
                // The exception itself is discarded; only the item name is logged.
                AppErrorDataService.LogFetchItemError("DatabaseConfig");
                return null;
            }
        }

        /// <summary>
        /// Retrieves the current Database Application Version
        /// </summary>
        public static Version FetchDbAppVersion()
        {
            try
            {
                // Read-only context, as in FetchDatabaseConfig, since the version row is only
                // read.
                using (var dbContext = DataServiceUtil.CreateHvContext(DataSourceType.HvdsDb, false, false))
                {
                    // new Version(null) throws ArgumentNullException, so a missing DBInfo row or
                    // null AppVersion falls into the catch and returns null. A string such as
                    // "2.4.1" gives major 2, minor 4, build 1.
                    return new Version(dbContext.DBInfoes.SingleOrDefault()?.AppVersion);
                }
            }
            catch
            {
                AppErrorDataService.LogFetchItemError("DBInfo");
                return null;
            }
        }

        /// <summary>
        /// Retrieves the current Database Schema Version
        /// </summary>
        public static Version FetchDbSchemaVersion()
        {
            try
            {
                using (var dbContext = DataServiceUtil.CreateHvContext(DataSourceType.HvdsDb, false, false))
                {
                    // Same parsing as FetchDbAppVersion, applied to SchemaVersion; a malformed
                    // string also throws and ends in the null return.
                    return new Version(dbContext.DBInfoes.SingleOrDefault()?.SchemaVersion);
                }
            }
            catch (Exception x)
            {
                // Unlike FetchDbAppVersion, the exception message is appended directly to the item
                // name in the logged text.
                AppErrorDataService.LogFetchItemError($@"DBInfo{x.Message}");
                return null;
            }
        }

        /// <summary>
        /// Validate then Save Archive configuration.
        /// If all validation tests pass then configuration is saved to the targeted data source.
        /// </summary>
        /// <param name="config">The <c>DatabaseConfig</c> configuration to be saved</param>
        /// <param name="signer">The primary signer of the transaction</param>
        /// <param name="comments">The optional comments to be tracked with audit entry</param>
        public static bool SaveArchiveConfig(DatabaseConfig config, User signer, string comments)
        {
            // Stays false when validation fails, because that path neither throws nor saves.
            var result = false;
            try
            {
                using (var dbContext = DataServiceUtil.CreateHvContext())
                {
                    // Falls back to a new default object when no row exists. Its default values
                    // for the backup and import sections are then saved along with the archive
                    // fields.
                    var dbConfig = dbContext.DatabaseConfigs.SingleOrDefault() ?? GetDefaultDatabaseConfig();
                    // Only the archive fields are copied, so the backup and import settings on the
                    // stored row keep their values.
                    dbConfig.AutoArchiveEnabled = config.AutoArchiveEnabled;
                    dbConfig.ArchiveInterval = config.ArchiveInterval;
                    dbConfig.ArchiveAfter = config.ArchiveAfter;
                    dbConfig.ArchivePath = config.ArchivePath;
                    dbConfig.ArchiveBackupPath = config.ArchiveBackupPath;
                    dbConfig.ArchiveStartDate = config.ArchiveStartDate;

                    // Validation runs on the merged object, so the new archive values are checked
                    // together with the stored values of the other sections.
                    if (DatabaseConfigValidation.IsValid(dbConfig))
                    {
                        // Setting the state attaches the object if it is not yet tracked. It is
                        // marked Added when IsNew is set and Modified otherwise.
                        dbContext.Entry(dbConfig).State = dbConfig.IsNew ? EntityState.Added : EntityState.Modified;
                        // The audit factory receives the tracked entry in archive edit mode, after
                        // its state is set and before SaveChanges, so it sees the entry as it is
                        // about to be written.
                        var auditItems = new DatabaseConfigAuditFactory(
                            DatabaseConfigAuditFactory.EditMode.ArchiveSettings)
                            .GetAudits(dbContext.Entry(dbConfig), signer, comments);
                        dbContext.AppAudits.AddRange(auditItems);
                        // The config change and its audit rows go through a single SaveChanges
                        // call, so they are committed together or not at all.
                        dbContext.SaveChanges();
                        result = true;
                        // Listeners are notified only after a successful save; the audit trail
                        // event follows only if the factory produced at least one entry.
                        EventBus.OnArchiveConfigUpdated();

                        if (auditItems.Any())
                        {
                            EventBus.OnDsAuditTrailUpdated();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                AppErrorDataService.LogAddOrUpdateError("DatabaseConfig");
                Log.Error(message: "Failed to save database config", exception: e);
            }

            return result;
        }

        /// <summary>
        /// Validate then Save Backup configuration.
        /// If all validation tests pass then configuration is saved to the targeted data source.
        /// </summary>
        /// <param name="config">The <c>DatabaseConfig</c> configuration to be saved</param>
        /// <param name="signer">The primary signer of the transaction</param>
        /// <param name="comments">The optional comments to be tracked with audit entry</param>
        public static bool SaveBackupConfig(DatabaseConfig config, User signer, string comments)
        {
            var result = false;
            try
            {
                using (var dbContext = DataServiceUtil.CreateHvContext())
                {
                    // Same flow as SaveArchiveConfig, but only the four backup fields are copied
                    // and the audit factory runs in backup edit mode.
                    var dbConfig = dbContext.DatabaseConfigs.SingleOrDefault() ?? GetDefaultDatabaseConfig();
                    dbConfig.AutoBackupEnabled = config.AutoBackupEnabled;
                    dbConfig.BackupInterval = config.BackupInterval;
                    dbConfig.BackupPath = config.BackupPath;
                    dbConfig.BackupStartDate = config.BackupStartDate;

                    if (DatabaseConfigValidation.IsValid(dbConfig))
                    {
                        dbContext.Entry(dbConfig).State = dbConfig.IsNew ? EntityState.Added : EntityState.Modified;
                        var auditItems = new DatabaseConfigAuditFactory(
                            DatabaseConfigAuditFactory.EditMode.BackupSettings)
                            .GetAudits(dbContext.Entry(dbConfig), signer, comments);
                        dbContext.AppAudits.AddRange(auditItems);
                        dbContext.SaveChanges();
                        result = true;
                        // The backup-specific event is raised before the optional audit trail
                        // event, as in the other section saves.
                        EventBus.OnBackupConfigUpdated();

                        if (auditItems.Any())
                        {
                            EventBus.OnDsAuditTrailUpdated();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                AppErrorDataService.LogAddOrUpdateError("DatabaseConfig");
                Log.Error(message: "Failed to save database config", exception: e);
            }

            return result;
        }


        /// <summary>
        /// Validate then Save Auto Import configuration.
        /// If all validation tests pass then configuration is saved to the targeted data source.
        /// </summary>
        /// <param name="config">The <c>DatabaseConfig</c> configuration to be saved</param>
        /// <param name="signer">The primary signer of the transaction</param>
        /// <param name="comments">The optional comments to be tracked with audit entry</param>
        public static bool SaveAutoImportConfig(DatabaseConfig config, User signer, string comments)
        {
            var result = false;
            try
            {
                using (var dbContext = DataServiceUtil.CreateHvContext())
                {
                    var dbConfig = dbContext.DatabaseConfigs.SingleOrDefault() ?? GetDefaultDatabaseConfig();
                    // Only the four import fields are copied; archive and backup settings on the
                    // stored row are left untouched.
                    dbConfig.AutoImportEnabled = config.AutoImportEnabled;
                    dbConfig.ImportInterval = config.ImportInterval;
                    dbConfig.ImportStartDate = config.ImportStartDate;
                    dbConfig.ImportDataTypes = config.ImportDataTypes;

                    if (DatabaseConfigValidation.IsValid(dbConfig))
                    {
                        dbContext.Entry(dbConfig).State = dbConfig.IsNew ? EntityState.Added : EntityState.Modified;
                        // Import edit mode tells the audit factory which section of the shared row
                        // this save covers.
                        var auditItems = new DatabaseConfigAuditFactory(
                            DatabaseConfigAuditFactory.EditMode.AutoImportSettings)
                            .GetAudits(dbContext.Entry(dbConfig), signer, comments);
                        dbContext.AppAudits.AddRange(auditItems);
                        dbContext.SaveChanges();
                        result = true;
                        EventBus.OnAutoImportConfigUpdated();

                        if (auditItems.Any())
                        {
                            EventBus.OnDsAuditTrailUpdated();
                        }
                    }                    
                }
            }
            catch (Exception e)
            {
                AppErrorDataService.LogAddOrUpdateError("DatabaseConfig");
                Log.Error(message: "Failed to save database config", exception: e);
            }

            return result;
        }

        /// <summary>
        /// Gets the current persisted DataGuard configuration.
        /// </summary>
        /// <returns>The DataGuard configuration</returns>
        public static DataGuardConfig FetchDataGuardConfig()
        {
            try
            {
                using (var dbContext = DataServiceUtil.CreateHvContext(DataSourceType.HvdsDb, false, false))
                {
                    // Same read-only lookup as FetchDatabaseConfig, but errors are logged and then
                    // rethrown instead of becoming null.
                    return dbContext.DataGuardConfigs.AsNoTracking().SingleOrDefault() ?? GetDefaultDataGuardConfig();
                }
            }
            catch
            {
                AppErrorDataService.LogFetchItemError("DataGuardConfig");
                // The bare throw keeps the original stack trace, so callers must handle the
                // exception themselves.
                throw;
            }
        }

        /// <summary>
        /// Validate then Save DataGuard configuration.
        /// If all validation tests pass then configuration is saved to the targeted data source.
        /// </summary>
        /// <param name="config">The <c>DataGuardConfig</c> configuration to be saved</param>
        /// <param name="signer">The primary signer of the transaction</param>
        /// <param name="comments">The optional comments to be tracked with audit entry</param>
        public static bool SaveConfig(DataGuardConfig config, User signer, string comments)
        {
            // This check runs before the try block, so invalid input reaches the caller as an
            // ArgumentException instead of a false return.
            if (!DataGuardConfigValidation.IsValid(config)) throw new ArgumentException($@"Object contains invalid values.", nameof(config));

            try
            {
                using (var dbContext = DataServiceUtil.CreateHvContext())
                {
                    // The row is matched by id rather than with SingleOrDefault; when no row has
                    // that id, the passed object itself is attached and saved.
                    var dbConfig = dbContext.DataGuardConfigs.FirstOrDefault(p => p.DataGuardConfigId == config.DataGuardConfigId) ?? config;

                    var entry = dbContext.Entry(dbConfig);
                    // Read before SetValues overwrites the entity, so this holds the previously
                    // stored limit. When the passed object itself was used, both counts are equal
                    // and no history is trimmed.
                    var passwordHistoryDeleteCount = (dbConfig?.PasswordUniqueEntries ?? 0);
                    var passwordHistoryNewCount = config.PasswordUniqueEntries;
                    // Copies the passed object's property values onto the tracked entity,
                    // replacing every setting at once.
                    entry.CurrentValues.SetValues(config);
                    entry.State = dbConfig.IsNew ? EntityState.Added : EntityState.Modified;

                    // Audits are built after the new values are applied and before any history
                    // deletions are queued.
                    var auditTrails = new DataGuardSettingsAuditFactory().GetAudits(entry, signer, comments);

                    //Reduce the amount of password to keep for each user
                    if (passwordHistoryNewCount < passwordHistoryDeleteCount)
                    {
                        // Groups every stored password history row by user and loads each group as
                        // a list, so the trimming below runs in memory.
                        var history = dbContext.UserPasswordHistories.GroupBy(p => p.UserId)
                                .Select(p => p.ToList());

                        foreach (var userHistory in history)
                        {
                            // Keeps each user's newest entries and drops the rest, never keeping
                            // fewer than one. Example: lowering the limit from 5 to 3 for a user
                            // with 5 rows deletes the 2 oldest; lowering it to 0 still keeps the
                            // newest.
                            var forRemoval = userHistory.OrderByDescending(p => p.CreatedDate).Skip(Math.Max(1, passwordHistoryNewCount));
                            foreach (var userPasswordHistory in forRemoval)
                            {
                                // Rows are only marked Deleted here. The SaveChanges below removes
                                // them in the same commit as the config change and its audits.
                                dbContext.Entry(userPasswordHistory).State = EntityState.Deleted;
                            }
                        }
                    }

                    dbContext.AppAudits.AddRange(auditTrails);
                    dbContext.SaveChanges();

                    // Raised only after a successful commit; the return below disposes the context
                    // on its way out.
                    EventBus.OnDataGuardConfigUpdated();

                    if (auditTrails.Any()) EventBus.OnDsAuditTrailUpdated();

                    return true;
                }
            }
            catch (Exception e)
            {
                // Database errors are logged and turned into false; only the validation failure at
                // the top throws.
                AppErrorDataService.LogAddOrUpdateError("DataGuardConfig");
                Log.Error(message: "Failed to save DataGuard config", exception: e);
            }
            return false;
        }

        /// <summary>
        /// Gets the current persisted System configuration.
        /// </summary>
        /// <returns>A <c>SystemConfig</c> object</returns>
        public static SystemConfig FetchSystemConfig()
        {
            try
            {
                using (var dbContext = DataServiceUtil.CreateHvContext(DataSourceType.HvdsDb, false, false))
                {
                    return dbContext.SystemConfigs.AsNoTracking().SingleOrDefault() ?? GetDefaultSystemConfig();
                }
            }
            catch (Exception)
            {
                AppErrorDataService.LogFetchItemError("SystemConfig");
                // Same as the DataGuard fetch: logged, then rethrown to the caller.
                throw;
            }
        }

        /// <summary>
        /// Validate then Save System configuration.
        /// If all validation tests pass then configuration is saved to the targeted data source.
        /// </summary>
        /// <param name="config">The <c>SystemConfig</c> configuration to be saved</param>
        /// <param name="signer">The primary signer of the transaction</param>
        public static bool SaveConfig(SystemConfig config, User signer)
        {
            try
            {
                using (var dbContext = DataServiceUtil.CreateHvContext())
                {
                    // Looked up by id; with no match, the passed object itself is attached and
                    // saved.
                    var dbConfig = dbContext.SystemConfigs.FirstOrDefault(p => p.SystemConfigId == config.SystemConfigId) ?? config;

                    // Compared before SetValues, while the entity still holds the stored password
                    // value, so an audit row is added only when that value changes.
                    if (dbConfig?.ApplicationPassword != config.ApplicationPassword)
                    {
                        // A password change is recorded under the DataGuard settings edit event,
                        // signed by signer; changes to other fields here add no audit row.
                        var audit = DsAuditTrail.Create(DsAuditEvent.EditDataGuardSettings, signer);
                        dbContext.AppAudits.Add(audit);
                    }

                    dbContext.Entry(dbConfig)
                        .CurrentValues.SetValues(config);
                    // The state follows the IsNew flag of the passed config rather than of the
                    // loaded entity.
                    dbContext.Entry(dbConfig).State = config.IsNew ? EntityState.Added : EntityState.Modified;
                    dbContext.SaveChanges();

                    EventBus.OnSystemConfigUpdated();
                    // Raised on every successful save, whether or not an audit row was added.
                    EventBus.OnDsAuditTrailUpdated();

                    return true;
                }
            }
            catch (Exception e)
            {
                AppErrorDataService.LogAddOrUpdateError("SystemConfig");
                Log.Error(message: "Failed to save system config", exception: e);
            }
            return false;
        }

        /// <summary>
        /// Save the application password from the given configuration.
        /// </summary>
        /// <param name="config">The <c>SystemConfig</c> containing the password</param>
        public static bool SaveApplicationPassword(SystemConfig config)
        {
            try
            {
                using (var dbContext = DataServiceUtil.CreateHvContext())
                {
                    // Same lookup, comparison and save sequence as SaveConfig for SystemConfig.
                    // The difference is that the audit entry is created without a signer.
                    var dbConfig = dbContext.SystemConfigs.FirstOrDefault(p => p.SystemConfigId == config.SystemConfigId) ?? config;

                    if (dbConfig?.ApplicationPassword != config.ApplicationPassword)
                    {
                        var audit = DsAuditTrail.Create(DsAuditEvent.EditDataGuardSettings);
                        dbContext.AppAudits.Add(audit);
                    }

                    dbContext.Entry(dbConfig)
                        .CurrentValues.SetValues(config);
                    dbContext.Entry(dbConfig).State = config.IsNew ? EntityState.Added : EntityState.Modified;
                    dbContext.SaveChanges();

                    // Both events fire after every successful save, as in SaveConfig, even when
                    // the password was unchanged.
                    EventBus.OnSystemConfigUpdated();
                    EventBus.OnDsAuditTrailUpdated();
                    return true;
                }
            }
            catch (Exception e)
            {
                AppErrorDataService.LogAddOrUpdateError("SystemConfig");
                Log.Error("Failed to save application password", e);
            }

            return false;
        }

        /// <summary>
        /// Determine whether the given password matches what is defined in the configuration.
        /// </summary>
        /// <param name="config">The <c>SystemConfig</c> containing the password</param>
        /// <param name="plainTextPassword">The plain text string</param>
        /// <param name="hashService">The <c>IHashService</c> used to determine if the hashes match</param>
        public static bool MatchesApplicationPassword(SystemConfig config, SecureString plainTextPassword, IHashService hashService)
        {
            try
            {
                using (var dbContext = DataServiceUtil.CreateHvContext())
                {
                    // Takes the stored value when a row with this id exists, otherwise the value
                    // on the passed config. A null value becomes an empty string before the
                    // comparison.
                    var dbConfig = dbContext.SystemConfigs.FirstOrDefault(p => p.SystemConfigId == config.SystemConfigId) ?? config;
                    // The hash service decides the match. This method only supplies the stored
                    // value, and reports false if anything throws.
                    var result = hashService.ValidatePassword(plainTextPassword, dbConfig?.ApplicationPassword ?? string.Empty);
                    return result;
                }
            }
            catch (Exception e)
            {
                AppErrorDataService.LogAddOrUpdateError("SystemConfig");
                Log.Error("Failed to match application password", e);
            }

            return false;
        }

        /// <summary>
        /// Get a default <c>DatabaseConfig></c>
        /// </summary>
        public static DatabaseConfig GetDefaultDatabaseConfig()
        {
            // Used whenever no DatabaseConfig row exists: archive, backup and import all start
            // disabled, with their paths and start dates left null.
            return new DatabaseConfig
            {
                AutoArchiveEnabled = false,
                ArchiveInterval = 30,
                ArchiveAfter = 60,
                ArchivePath = null,
                ArchiveBackupPath = null,
                ArchiveStartDate = null,
                AutoBackupEnabled = false,
                BackupInterval = 30,
                BackupPath = null,
                BackupStartDate = null,
                AutoImportEnabled = false,
                ImportInterval = 30,
                ImportStartDate = null,
                ImportDataTypes = (int)ImportDataType.All - 1 // 255: every type's bit, not the All flag
            };
        }

        /// <summary>
        /// Get a default <c>DataGuardConfig></c>
        /// </summary>
        public static DataGuardConfig GetDefaultDataGuardConfig()
        {
            // Fallback when no DataGuard row exists: passwords expire after 90 days, lockout
            // follows 3 failures, user names are 8 to 20 characters, and passwords are 6 to 20
            // characters with at least one upper-case letter and one digit. It keeps 5 history
            // entries per user and joins the three localized signature reasons with commas.
            return new DataGuardConfig
            {
                PasswordExpirationEnabled = true,
                PasswordExpirationDays = 90,
                PasswordLockoutEnabled = true,
                PasswordMaxFailures = 3,
                UserNameMinLength = 8,
                UserNameMaxLength = 20,
                PasswordMinLength = 6,
                PasswordMaxLength = 20,
                PasswordMinUpperCase = 1,
                PasswordMinLowerCase = 0,
                PasswordMinNumeric = 1,
                PasswordMinSpecial = 0,
                PasswordUniqueEntries = 5,
                ReuseLastDataGuardID = false,
                DataGuardTabTimeoutEnabled = false,
                DataGuardTabTimeout = 60,
                IsCommentRequired = false,
                RequiredApproveSignatures = 1,
                RequiredReviewSignatures = 1,
                SignatureReasons = $@"{DsResources.Signature_ReviewedReason},{DsResources.Signature_ApprovedReason},{DsResources.Signature_RejectedReason}",
            };
        }

        /// <summary>
        /// Gets a default <c>SystemConfig</c>
        /// </summary>
        public static SystemConfig GetDefaultSystemConfig()
        {
            // Id 0 marks a record that has not been stored yet; there is no activation key or
            // date, and authentication is set to AuthenticationMode.SelvaRa.
            return new SystemConfig
            {
                SystemConfigId = 0,
                ActivationKey = null,
                ActivationDate = null,
                AuthenticationMode = (int)AuthenticationMode.SelvaRa
            };
        }
    }
}
