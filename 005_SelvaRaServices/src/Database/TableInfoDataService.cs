/*
 * Checks the stored tables against CRC checksums and records the first mismatch. Both verify
 * methods build a CrcService over the context's SqlConnection. VerifySecurityTable checks tables
 * only, while VerifyDatabaseIntegrity first reads the schema version through raw SQL and checks
 * tables and rows only when that version is at least MinCrcVersion. SetFailure writes a mismatch
 * into the CrcTableChecksums row, and a CRC failure event is raised when the caller asks for it.
 * Exceptions are logged and reported as a false result.
 */
using System;
using System.Data.Entity;
using System.Linq;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Events;
using SelvaRa.Library.Logging;
using System.Data.SqlClient;
using SelvaRa.Services.DataAccess;
using SelvaRa.Services.Sql;

namespace SelvaRa.Services.Database
{
    public class TableInfoDataService : DataServiceBase
    {
        public TableInfoDataService(DataSourceType dataSource = DataSourceType.HvdsDb) : base(dataSource) { }

        /// <summary>
        /// Compared as a System.Version, so a missing part counts lower: "0.33" is below 0.33.0,
        /// while "0.33.0" and "1.0.0" pass.
        /// </summary>
        private static readonly Version MinCrcVersion = new Version(0, 33, 0);

        /// <summary>
        /// Returns false with no message when DBInfo has no row, and logs and shows an error dialog
        /// when the schema is older; SingleOrDefault throws if DBInfo has more than one row.
        /// </summary>
        private bool VersionContainsCrc(HVDSContext ctx)
        {
            var result = false;

            var dbInfo = ctx.DBInfoes.SingleOrDefault();
            if (dbInfo != null)
            {
                var schemaVersion = new Version(dbInfo.SchemaVersion);
                if (schemaVersion >= MinCrcVersion)
                {
                    result = true;
                }
                else
                {
                    Log.Error($"Database schema {schemaVersion} is < min version {MinCrcVersion}. Cannot verify tables.");
                    DialogEventBus.ShowError(this, "Incompatible database detected. Un-install the database and reinstall the server.");
                }
            }
            
            return result;
        }

        #region CRC Verification

        /// <summary>
        /// Checks tables only; on a mismatch SetFailure saves at once, then the event is raised if
        /// signalOnFailure is set. Any exception is logged and gives false.
        /// </summary>
        public bool VerifySecurityTable(bool signalOnFailure = true)
        {
            using (var ctx = CreateContext(false, true))
            {
                var result = false;
                var conn = ctx.Database.Connection as SqlConnection;

                try
                {
                    var crcService = new CrcService(conn);
                    var crcResult = crcService.VerifyTables();
                    if (!crcResult.IsValid)
                    {
                        SetFailure(ctx, crcResult);
                        if (signalOnFailure)
                        {
                            EventBus.OnCrcFailureDetected(this);
                        }
                    }
                    result = crcResult.IsValid;
                }
                catch (Exception ex)
                {
                    Log.Error($"Error saving security table.", ex);
                }

                return result;
            }
        }

        /// <summary>
        /// Returns the CRC result for tables and rows; it stays false when the schema version
        /// cannot be read or is below MinCrcVersion.
        /// </summary>
        public bool VerifyDatabaseIntegrity(bool signalOnFailure)
        {
            bool result = false;
            using (var ctx = DataServiceUtil.CreateContext(DataSourceType))
            {
                SqlConnection conn = ctx.Database.Connection as SqlConnection;
                try
                {
                    Version schemaVersion = null;
                    // Reads DBInfo with raw SQL rather than the entity model, and takes only the
                    // first row.
                    var cmd = new SqlCommand("SELECT [SchemaVersion] FROM [DBInfo]");
                    cmd.Connection = conn;
                    using (var reader = cmd.ExecuteReader())
                    {
                        var ordinal = reader.GetOrdinal("SchemaVersion");
                        if (ordinal < 0)
                        {
                            return false;
                        }
                        
                        if (reader.Read())
                        {
                            schemaVersion = new Version(reader.GetString(ordinal));
                        }
                    }

                    // With no DBInfo row schemaVersion stays null and this comparison is false, so
                    // no check runs.
                    if (schemaVersion >= MinCrcVersion)
                    {
                        var crcService = new CrcService(conn);
                        var crcResult = crcService.VerifyTablesAndRows();
                        result = crcResult.IsValid;

                        var currVersion = Objects.Application.AppConstants.AppVersion;
                        // The check date and any failure are stored only for HvdsDb when major and
                        // minor match the application; e.g. schema 2.4.1 with app 2.4.7 stores,
                        // with app 2.5.0 it does not, though the result is still returned.
                        if (DataSourceType == DataSourceType.HvdsDb && schemaVersion.Major == currVersion.Major && schemaVersion.Minor == currVersion.Minor)
                        {
                            var hvCtx = (HVDSContext) ctx;

                            var dbConfig = hvCtx.DatabaseConfigs.FirstOrDefault();
                            if (dbConfig != null)
                            {
                                // Uses the database server's timestamp, not the local clock.
                                dbConfig.LastCrcCheckDate = DataServiceUtil.FetchServerTimestamp(ctx);
                            }

                            if (!result)
                            {
                                // save is false so the single SaveChanges below commits the
                                // failure together with the check date.
                                SetFailure(hvCtx, crcResult, false);
                                if (signalOnFailure)
                                {
                                    EventBus.OnCrcFailureDetected(this);
                                }
                            }

                            ctx.SaveChanges();
                        }
                    }

                }
                catch (Exception ex)
                {
                    Log.Error($"Error verifying database integrity.", ex);
                }
            }

            return result;
        }

        /// <summary>
        /// Returns null when no checksum row exists; more than one row throws, and that is not
        /// caught here.
        /// </summary>
        public CrcTableChecksum FetchTableInfo()
        {
            using (var ctx = CreateContext(false, false))
            {
                return ctx.CrcTableChecksums.SingleOrDefault();
            }
        }

        #endregion

        /// <summary>
        /// Keeps only the first mismatch: once CrcFailureTable is set, later failures are neither
        /// stored nor logged here. With no checksum row nothing is recorded.
        /// </summary>
        internal static void SetFailure(HVDSContext ctx, CrcService.VerifyCrcResult result, bool save = true)
        {
            var tableInfo = ctx.CrcTableChecksums.FirstOrDefault();
            if (tableInfo != null)
            {
                if (String.IsNullOrWhiteSpace(tableInfo.CrcFailureTable))
                {
                    tableInfo.CrcFailureTable = result.FailedTable;
                    tableInfo.CrcFailureRow = result.FailedId;
                    // Attaches the row if it is not tracked, so the assignments above are saved.
                    if (ctx.Entry(tableInfo).State == EntityState.Detached)
                    {
                        ctx.CrcTableChecksums.Attach(tableInfo);
                    }
                    Log.Error($"CRC Mismatch Detected - Table: {result.FailedTable}  Record ID: {result.FailedId}");

                    if (save)
                    {
                        // DetectChanges makes the context register the property assignments as
                        // changes before saving.
                        ctx.ChangeTracker.DetectChanges();
                        ctx.SaveChanges();
                    }
                }
            }
        }
    }
}
