/*
 * Reads analyzer records from the configured data source and saves analyzers under a license limit
 * taken from the stored activation key. Each read method opens a short-lived context and returns
 * detached entities. On failure a read records an app error and a log entry, then returns null, an
 * empty list or a null count instead of throwing. Saving goes through CreateAndUpdateAnalyzers,
 * which validates the batch, marks each distinct analyzer as added or modified, counts the result
 * against the licensed number, and only then saves and raises a geography update event.
 * SaveAutoImportAnalyzers runs that path in its own context and turns any failure into false.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using SelvaRa.Objects.Application;
using SelvaRa.Objects.Application.Settings;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Events;
using SelvaRa.Library.Logging;
using SelvaRa.Objects.Import;
using SelvaRa.Services.DataAccess;
using SelvaRa.Services.DataGuard;

namespace SelvaRa.Services.Database
{
    public class AnalyzerDataService : DataServiceBase
    {
        public AnalyzerDataService(DataSourceType sourceType = DataSourceType.HvdsDb) : base(sourceType)
        {
        }

        /// <summary>
        /// Returns null rather than 0 on failure, so callers can tell an empty table from a read
        /// that did not succeed.
        /// </summary>
        public int? FetchAnalyzerCount()
        {
            int? total = null;
            try
            {
                using (var ctx = CreateContext(false, false))
                {
                    total = ctx.Analyzers.Count();
                }
            }
            catch (Exception ex)
            {
                AppErrorDataService.LogFetchItemError("Analyzer", DataSourceType);
                Log.Error($"Failed to fetch analyzer count.", ex);
            }

            return total;
        }
        
        public List<Analyzer> FetchAllAnalyzers()
        {
            try
            {
                using (var ctx = CreateContext(false, false))
                {
                    // The Include path eager-loads each analyzer's histories with their location,
                    // site and region, because the context is disposed before the caller walks
                    // those links.
                    return ctx.Analyzers
                        .Include("AnalyzerHistories.Location.Site.Region")
                        .AsNoTracking()
                        .ToList();
                }
            }
            catch (Exception ex)
            {
                AppErrorDataService.LogFetchListError("Analyzer", DataSourceType);
                Log.Error($"Failed to fetch analyzers.", ex);
                return new List<Analyzer>();
            }
        }

        /// <summary>
        /// Matches the serial number against every type in the given type's family, so a serial
        /// stored under a sibling type is still found; returns null when nothing matches.
        /// </summary>
        internal Analyzer FetchAnalyzer(HVDSContext ctx, string serialNumber, AnalyzerType type)
        {
            var types = type.Family().FamilyTypes().Cast<int>().ToArray();

            return ctx.Analyzers.AsNoTracking()
                .FirstOrDefault(x => x.SerialNumber == serialNumber && types.Contains(x.AnalyzerTypeId));
        }

        /// <summary>
        /// Delegates to the context overload inside its own context; any exception is logged and
        /// becomes null, so null means either not found or failed.
        /// </summary>
        public Analyzer FetchAnalyzer(string serialNumber, AnalyzerType type, bool createNewIfNull = false)
        {
            try
            {
                using (var ctx = CreateContext(false, false))
                {
                    return FetchAnalyzer(ctx, serialNumber, type);
                }
            }
            catch (Exception ex)
            {
                AppErrorDataService.LogFetchItemError("Analyzer", DataSourceType);
                Log.Error($"Failed to fetch analyzer by serial number.", ex);
                return null;
            }
        }

        public Analyzer FetchAnalyzer(int analyzerId)
        {
            try
            {
                using (var ctx = CreateContext(false, false))
                {
                    // SingleOrDefault throws when more than one row has the id; that exception,
                    // like any other, is logged and turned into null.
                    return ctx.Analyzers
                        .AsNoTracking()
                        .SingleOrDefault(p => p.AnalyzerId == analyzerId);
                }
            }
            catch (Exception ex)
            {
                AppErrorDataService.LogFetchItemError("Analyzer", DataSourceType);
                Log.Error($"Failed to fetch analyzer by id.", ex);
                return null;
            }
        }

        /// <summary>
        /// Works on the caller's context, whose change tracker is later read by
        /// CheckAdditionalAnalyzerLicensesRequired; every exception is logged and rethrown, so
        /// callers decide how to recover.
        /// </summary>
        internal static void CreateAndUpdateAnalyzers(HVDSContext ctx, IEnumerable<Analyzer> analyzersToSave)
        {
            try
            {
                // Rejects the whole batch before touching the context if any analyzer has a blank
                // serial or type None; the message lists each offender, one per line.
                var invalidAnalyzers = analyzersToSave.Where(p => String.IsNullOrWhiteSpace(p.SerialNumber) || p.AnalyzerTypeEnum == AnalyzerType.None || p.AnalyzerTypeEnum == AnalyzerType.None);
                if (invalidAnalyzers.Any())
                {
                    var invalidDetails = String.Join("\n", invalidAnalyzers.Select(p => $"SN: '{p.SerialNumber}' Type: '{p.AnalyzerTypeEnum}'"));
                    throw new ArgumentException("Attempt to save an incomplete analyzer. " + invalidDetails);
                }

                // Keeps only the first analyzer for each serial number and type id pair; e.g. two
                // entries sharing both values give one state change and one row.
                var analyzersById = analyzersToSave.GroupBy(p => (p.SerialNumber, p.AnalyzerTypeId)).Select(p => p.FirstOrDefault()).ToList();

                if (analyzersById.Count > 0)
                {
                    foreach (var analyzer in analyzersById)
                    {
                        // States must be set before the license check, since that check counts the
                        // Added entries in the change tracker.
                        ctx.Entry(analyzer).State = analyzer.IsNew ? EntityState.Added : EntityState.Modified;
                    }

                    // Zero means the licensed count is not exceeded; anything else throws before
                    // SaveChanges, so nothing is written.
                    var required = CheckAdditionalAnalyzerLicensesRequired(ctx);
                    if (required == 0)
                    {
                        ctx.SaveChanges();
                        // Raised on a background task so subscribers do not block the saving
                        // thread.
                        Task.Run(() => EventBus.OnGeographyUpdated());
                    }
                    else
                    {
                        throw new AnalyzerLicenseException(required);
                    }
                }
            }
            catch (AnalyzerLicenseException ex)
            {
                // Caught ahead of the general handler, so a license shortfall is logged with its
                // count but is not recorded as a save app error here.
                Log.Error(null, $"Not enough analyzer licenses. ({ex.AdditionalLicensesRequired})", ex);
                throw;
            }
            catch (Exception ex)
            {
                AppErrorDataService.LogAddOrUpdateError("Analyzer");
                Log.Error($"Failed to create or update analyzer.", ex);
                throw;
            }
        }

        /// <summary>
        /// Returns false instead of throwing; unlike CreateAndUpdateAnalyzers, a license shortfall
        /// here also records a save app error.
        /// </summary>
        public static bool SaveAutoImportAnalyzers(IEnumerable<Analyzer> analyzers, User signer,
            string comments)
        {
            bool result = false;
            try
            {
                using (var ctx = DataServiceUtil.CreateHvContext(DataSourceType.HvdsDb))
                {
                    CreateAndUpdateAnalyzers(ctx, analyzers);
                    result = true;
                }
            }
            catch (AnalyzerLicenseException ex)
            {
                AppErrorDataService.LogAddOrUpdateError("Analyzer");
                Log.Error(null, $"Not enough analyzer licenses. ({ex.AdditionalLicensesRequired})", ex);
                result = false;
            }
            catch (Exception ex)
            {
                AppErrorDataService.LogAddOrUpdateError("Analyzer");
                Log.Error(null, $"Failed to save auto import analyzer.", ex);
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Counts analyzers stored in the database plus those marked Added in this context and
        /// returns how many exceed the licensed number. Example: 8 stored and 3 added against a
        /// license of 10 gives 11 - 10 = 1; with 12 licensed the difference is negative and 0 is
        /// returned.
        /// </summary>
        internal static int CheckAdditionalAnalyzerLicensesRequired(HVDSContext ctx)
        {
            var existingAnalyzers = ctx.Analyzers.AsNoTracking().ToList();
            var pendingNew = ctx.ChangeTracker.Entries<Analyzer>().Where(p => p.State == EntityState.Added).ToList();
            // Union drops items that are equal under Analyzer's equality, so the count is of
            // distinct objects by that comparison.
            var futureState = existingAnalyzers.Union(pendingNew.Select(p => p.Entity)).ToList();
            int additional = 0;

            var systemConfig = ctx.SystemConfigs.AsNoTracking().SingleOrDefault();
            var verifyResult = ActivationKeyService.VerifyAndParseActivations(systemConfig.ActivationKey, out var act);
            // If the key does not verify, additional stays 0 and the caller proceeds to save.
            if (verifyResult == ActivationKeyService.VerifyAndParseResult.Success)
            {
                additional = futureState.Count() - (int)act.Analyzers;
                if (additional <= 0)
                {
                    return 0;
                }
            }

            return additional;
        }

        /// <summary>
        /// Always reads from HvdsDb, whatever data source an existing instance is configured with.
        /// </summary>
        public static List<Analyzer> FetchAllHvdsdbAnalyzers()
        {
            return new AnalyzerDataService(DataSourceType.HvdsDb).FetchAllAnalyzers();
        }
    }
}
