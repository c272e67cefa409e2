/*
 * Keeps backup, archive and import from running at the same time through one status row, which
 * GetOrCreateStatus reads or inserts in each call's own database context. A caller takes the lock
 * with SetDataProcessLock(type). It keeps the lock alive with UpdateProcessActivity, called more
 * often than every LockTimeoutMin minutes, and releases it with SetDataProcessLock(type, false).
 * IsAnyProcessRunning reports whether any flag is still held, and ResetProcessLocks clears all
 * three. Every "now" comes from DataServiceUtil.FetchServerTimestamp rather than the local clock.
 * MarkLastAutoStart writes to the database config row, not the status row.
 */
using System;
using SelvaRa.Library.Logging;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Data;
using SelvaRa.Services.DataAccess;
using System.Linq;
using System.Data;

namespace SelvaRa.Services.Database
{
    /// <summary>
    /// Keeps one shared status row in the database that acts as a single lock for backup, archive and
    /// import; a set flag counts as held only until its last activity stamp is LockTimeoutMin
    /// minutes old.
    /// </summary>
    public static class DataProcessingService
    {
        /// <summary>
        /// Minutes a set flag stays held without a fresh activity stamp.
        /// </summary>
        public const int LockTimeoutMin = 15;

        /// <summary>
        /// TimeSpan form compared against elapsed time in IsExpired; with 15 this is 00:15:00.
        /// </summary>
        private static readonly TimeSpan LockTimeout = new TimeSpan(0, LockTimeoutMin, 0);

        /// <summary>
        /// Clears all three flags and stamps each activity time with the current server time. It
        /// does this without a check and outside the serializable transaction that
        /// SetDataProcessLock uses. Errors are logged and swallowed, so the caller gets no sign of
        /// failure.
        /// </summary>
        public static void ResetProcessLocks()
        {
            try
            {
                using var ctx = DataServiceUtil.CreateHvContext(DataSourceType.HvdsDb, true, true);
                var info = GetOrCreateStatus(ctx);
                var now = DataServiceUtil.FetchServerTimestamp(ctx);
                info.BackupInProgress = false;
                info.LastBackupActivity = now;
                info.ArchiveInProgress = false;
                info.LastArchiveActivity = now;
                info.ImportInProgress = false;
                info.LastImportActivity = now;

                ctx.SaveChanges();
            }
            catch (Exception ex)
            {
                AppErrorDataService.LogAddOrUpdateError("DataProcessingStatus");
                Log.Error("Exception in ResetArchiveProcessLock()", ex);
            }
        }

        /// <summary>
        /// Returns null rather than false when the status row cannot be read or created, so callers
        /// can tell "unknown" from "nothing running". Even this read path may insert the row
        /// through GetOrCreateStatus.
        /// </summary>
        public static bool? IsAnyProcessRunning()
        {
            bool? running = null;
            try
            {
                using var ctx = DataServiceUtil.CreateHvContext(DataSourceType.HvdsDb, proxyCreationEnabled: false, autoDetectChangesEnabled: false);
                var dps = GetOrCreateStatus(ctx);
                running = IsAnyProcessRunning(dps);
            }
            catch
            {
                AppErrorDataService.LogFetchItemError("DataProcessingStatus", DataSourceType.HvdsDb);
            }

            return running;
        }

        /// <summary>
        /// Null counts as not running. The check stops at the first held lock, and each IsLocked
        /// call may open another context through IsExpired.
        /// </summary>
        public static bool IsAnyProcessRunning(DataProcessingStatus info)
        {
            return info != null && (IsLocked(DataProcessingType.Backup, info) ||
                                    IsLocked(DataProcessingType.Archive, info) ||
                                    IsLocked(DataProcessingType.Import, info));
        }

        /// <summary>
        /// With enable true, returns false if any type holds an unexpired lock; otherwise it clears
        /// all three flags and sets only the requested one. With enable false there is no check and
        /// all three flags are cleared, so releasing one type also drops any other. Returns true
        /// only after commit. Example: Archive was set 20 minutes ago with no activity since, so it
        /// counts as expired, and a Backup request succeeds and overwrites it.
        /// </summary>
        public static bool SetDataProcessLock(DataProcessingType type, bool enable = true)
        {
            try
            {
                using var ctx = DataServiceUtil.CreateHvContext(DataSourceType.HvdsDb, true, true);
                // Serializable isolation makes the read-check-write one unit, so two callers
                // racing to enable cannot both commit.
                using (ctx.Database.BeginTransaction(IsolationLevel.Serializable))
                {
                    try
                    {
                        var dps = GetOrCreateStatus(ctx);
                        // An expired flag does not block here, so a stale lock left by a process
                        // that stopped updating is taken over.
                        if (enable && IsAnyProcessRunning(dps)) return false;

                        // only 1 process can run at a time
                        dps.BackupInProgress = false;
                        dps.ArchiveInProgress = false;
                        dps.ImportInProgress = false;
                        // Read on the same context after the flags are cleared. A type outside the
                        // three cases still saves with every flag cleared and no stamp changed,
                        // and returns true.
                        var now = DataServiceUtil.FetchServerTimestamp(ctx);
                        
                        switch (type)
                        {
                            case DataProcessingType.Backup:
                                dps.BackupInProgress = enable;
                                dps.LastBackupActivity = now;
                                break;
                            case DataProcessingType.Archive:
                                dps.ArchiveInProgress = enable;
                                dps.LastArchiveActivity = now;
                                break;
                            case DataProcessingType.Import:
                                dps.ImportInProgress = enable;
                                dps.LastImportActivity = now;
                                break;
                        }
                        
                        ctx.SaveChanges();
                        // Commit must follow SaveChanges. Without it, disposing the transaction at
                        // the end of the using block rolls the changes back.
                        ctx.Database.CurrentTransaction.Commit();
                        return true;
                    }
                    catch (Exception ex)
                    {
                        Log.Error("Exception in SetDataProcessLock Transaction", ex);
                        // After rollback the method falls through to return false.
                        ctx.Database.CurrentTransaction.Rollback();

                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error("Exception in SetDataProcessLock()", ex);
            }
            // Reached after either catch.
            return false;
        }

        /// <summary>
        /// Records when an automatic run was attempted, whether or not the lock was obtained. The
        /// context is created outside the try, so a failure to create it reaches the caller instead
        /// of being logged.
        /// </summary>
        public static void MarkLastAutoStart(DataProcessingType type)
        {
            using var ctx = DataServiceUtil.CreateHvContext(DataSourceType.HvdsDb, true, true);
            try
            {
                var now = DataServiceUtil.FetchServerTimestamp(ctx);
                var dbConfig = ctx.DatabaseConfigs.SingleOrDefault() ?? ConfigDataService.GetDefaultDatabaseConfig();
                
                switch (type)
                {
                    case DataProcessingType.Backup:
                        dbConfig.LastAutoBackupAttempt = now;
                        break;
                    case DataProcessingType.Archive:
                        dbConfig.LastAutoArchiveAttempt = now;
                        break;
                    case DataProcessingType.Import:
                        dbConfig.LastAutoImportAttempt = now;
                        break;
                }
                ctx.SaveChanges();
            }
            catch (Exception ex)
            {
                Log.Error("Exception in MarkLastAutoStart", ex);
            }
        }

        // update a timestamp, so as not to let the process lock associated with the type expire
        public static bool UpdateProcessActivity(DataProcessingType type)
        {
            // Moves only the stamp and leaves the flag as is, so calling this for a type that
            // holds no lock changes nothing about who holds it. Returns false on any error; the
            // lock then lapses LockTimeoutMin minutes after the last stamp that was saved.
            var success = false;
            using var ctx = DataServiceUtil.CreateHvContext(DataSourceType.HvdsDb, true, true);
            try
            {
                var now = DataServiceUtil.FetchServerTimestamp(ctx);
                var info = GetOrCreateStatus(ctx);
                switch (type)
                {
                    case DataProcessingType.Backup:
                        info.LastBackupActivity = now;
                        break;
                    case DataProcessingType.Archive:
                        info.LastArchiveActivity = now;
                        break;
                    case DataProcessingType.Import:
                        info.LastImportActivity = now;
                        break;
                }
            
                ctx.SaveChanges();
                success = true;
            }
            catch (Exception ex)
            {
                Log.Error("Exception in SetDataProcessLock Transaction", ex);
            }

            return success;
        }

        // is the lock set and not yet expired?
        private static bool IsLocked(DataProcessingType type, DataProcessingStatus info)
        {
            // A set flag with a missing stamp counts as expired and so is not held. Unknown types
            // return false.
            var locked = false;
            switch (type)
            {
                case DataProcessingType.Backup:
                    locked = info.BackupInProgress && !IsExpired(info.LastBackupActivity);
                    break;
                case DataProcessingType.Archive:
                    locked = info.ArchiveInProgress && !IsExpired(info.LastArchiveActivity);
                    break;
                case DataProcessingType.Import:
                    locked = info.ImportInProgress && !IsExpired(info.LastImportActivity);
                    break;
            }

            return locked;
        }

        // Process locks expire after the specified lock timeout; this gives an answer to
        //  `how much time since the last activity?` and responds appropriately whether the wait
        //  is too long
        private static bool IsExpired(DateTimeOffset? timestamp)
        {
            // A null timestamp counts as expired. Each call opens its own context to read server
            // time, so the three checks in IsAnyProcessRunning can see slightly different "now"
            // values. Example: stamp 10:00 and server time 10:15 give exactly 15 minutes, which is
            // >= LockTimeout, so the lock has expired; at 10:14:59 it is still held.
            if (timestamp != null)
            {
                using var ctx = DataServiceUtil.CreateHvContext(DataSourceType.HvdsDb);
                return (DataServiceUtil.FetchServerTimestamp(ctx) - timestamp) >= LockTimeout;
            }
            return true;
        }

        /// <summary>
        /// Expects at most one row; SingleOrDefault throws on more, and every caller catches that.
        /// When no row exists it inserts one with id 1 and saves at once. Inside SetDataProcessLock
        /// that save belongs to the open transaction and rolls back with it.
        /// </summary>
        private static DataProcessingStatus GetOrCreateStatus(HVDSContext ctx)
        {
            var info = ctx.DataProcessingStatuses.SingleOrDefault();

            if (info == null)
            {
                info = new DataProcessingStatus
                {
                    DataProcessingStatusId = 1
                };
                ctx.DataProcessingStatuses.Add(info);
                ctx.SaveChanges();
            }
            return info;
        }
    }
}
