/*
 * Holds process-wide SQL Server connection settings in static fields and turns them into
 * connection strings and open connections. Data source enums and context names are first mapped to
 * catalog names. The catalog then picks the server or local instance path, and its data source
 * picks the server or local credential. OpenNewConnection builds plain ADO.NET connections wrapped
 * in SqlConnectionWrapper, while GetEntityConnection adds Entity Framework metadata for a context.
 * PerformConnectionDiscovery tries each connection mode in turn, installing its credentials
 * through the setters and testing against hvdsdb until one opens, so credentials should be settled
 * before other connections are made.
 */
using SelvaRa.Library.Logging;
using SelvaRa.Library.Sql;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Services.Sql;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.Entity.Core.EntityClient;
using System.Data.Entity.Infrastructure.Interception;
using System.Data.SqlClient;
using System.Linq;
using System.Security;
using System.Threading;

namespace SelvaRa.Services.DataAccess
{
    /// <summary>
    /// Utility class used to deal with the Sql Connections
    /// This class takes care of building Sql Credential objects from passwords, building Entity connection strings, and connections to the databases
    /// It also deals with using the right sql credentials based on database
    /// </summary>
    public static class DbConnectionUtil
    {
        #region Global variables

        //The server address and instance
        private static string _serverAddress = "localhost";
        /// <summary>
        /// GetDbInstancePath joins the server address and instance as "address\instance"; SetServer
        /// can replace both.
        /// </summary>
        private static string _serverInstance = "HVDSSERVER";

        //The local address and instance
        private static string _localAddress = "localhost";
        /// <summary>
        /// The local address and instance are used for every catalog other than master, hvdsdb and
        /// hvdsdb_archive.
        /// </summary>
        private static string _localInstance = "HVDSSERVER";

        //Sql credentials
        private static SqlCredential _localCredential;
        /// <summary>
        /// GetCredential returns the server credential for HvdsDb, HvdsArchiveDb and any data
        /// source whose enum value is not above HvdsDb; a null value is passed on as-is when
        /// connection strings are built.
        /// </summary>
        private static SqlCredential _serverCredential;
        /// <summary>
        /// This credential also drives the application role: SetRoleCredentials hands it to
        /// AppRoleUtility and registers an interceptor when a role results.
        /// </summary>
        private static SqlCredential _approleCredential;

        //Indicates whether or not an Enterprise (Active Directory) connection is being used
        private static bool _enterpriseConnection;

        //Role Interceptor
        private static ApplicationRoleInterceptor _roleInterceptor;

        #endregion

        #region Credential 

        /// <summary>
        /// Creates a SqlCredential object based on a username and a secure string password
        /// </summary>
        /// <param name="username"></param>
        /// <param name="password"></param>
        /// <returns></returns>
        public static SqlCredential CreateCredential(string username, SecureString password)
        {
            // A null password becomes an empty SecureString, so a credential can still be built
            // from a username alone.
            password = password ?? new SecureString();

            // SqlCredential only accepts a read-only SecureString. The caller's instance is made
            // read-only in place, even when the method then returns null.
            password.MakeReadOnly();

            // A missing or whitespace-only username yields null rather than a credential.
            if (string.IsNullOrWhiteSpace(username))
            {
                return null;
            }

            return new SqlCredential(username, password);
        }

        #endregion

        #region Status

        /// <summary>
        /// Indicates if the current connection is an Enterprise Connection
        /// </summary>
        /// <returns></returns>
        public static bool IsEnterpriseConnection()
        {
            // Only PerformConnectionDiscovery sets this flag, and it is true when the mode it
            // settles on is Enterprise.
            return _enterpriseConnection;
        }

        #endregion

        #region Server

        /// <summary>
        /// Changes only the server side; catalogs routed to the local instance are unaffected.
        /// </summary>
        public static void SetServer(string address, string instanceName)
        {
            _serverAddress = address;
            _serverInstance = instanceName;
        }
        public static string GetServerInstance()
        {
            return _serverInstance;
        }
        #endregion

        #region Credentials
        public static void SetLocalCredentials(SqlCredential credential)
        {
            _localCredential = credential;
        }
        public static void SetServerCredentials(SqlCredential credential)
        {
            _serverCredential = credential;
        }
        /// <summary>
        /// The previous interceptor is removed from Entity Framework's global interception list
        /// before a new one may be added, so at most one interceptor from this class is registered
        /// at a time.
        /// </summary>
        public static void SetRoleCredentials(SqlCredential credential)
        {
            _approleCredential = credential;

            if (_roleInterceptor != null)
            {
                DbInterception.Remove(_roleInterceptor);
            }

            _roleInterceptor = null;

            // The role is configured against the hvdsdb catalog, and a null credential is passed
            // through as well. AppRoleEnabled, read afterwards, decides whether an interceptor is
            // needed.
            AppRoleUtility.SetAppRole(new SqlServerService(), _approleCredential, GetCatalog(DataSourceType.HvdsDb));

            if (AppRoleUtility.AppRoleEnabled)
            {
                _roleInterceptor = new ApplicationRoleInterceptor(GetCatalog(DataSourceType.HvdsDb), AppRoleUtility.AppRole);
                DbInterception.Add(_roleInterceptor);
            }
        }
        #endregion

        #region Test

        /// <summary>
        /// Succeeds only if a connection can be opened: the wrapper from OpenNewConnection opens it
        /// in its constructor, and the using block closes it through Dispose. Any exception,
        /// including a timeout, is reported as false.
        /// </summary>
        public static bool TestConnection(DataSourceType dataSource, int timeout)
        {
            try
            {
                using (var connection = OpenNewConnection(GetCatalog(dataSource), timeout))
                {
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }
        #endregion

        #region Enums / Catalog

        /// <summary>
        /// Unlisted values fall back to the master catalog.
        /// </summary>
        public static string GetCatalog(DataSourceType dataSource)
        {
            switch (dataSource)
            {
                case DataSourceType.HvdsDb:
                    return "hvdsdb";
                case DataSourceType.HvdsStageDb:
                    return "hvdsdb_stage";
                case DataSourceType.HvdsArchiveDb:
                    return "hvdsdb_archive";
                case DataSourceType.HvdsArchiveViewDb:
                    return "hvdsdb_archive_view";
                case DataSourceType.Dpldb:
                    return "dpldb";
                default:
                    return "master";
            }
        }

        /// <summary>
        /// Reverses GetCatalog(DataSourceType), except that unknown catalogs, including master, map
        /// to HvdsDb and therefore to the server credential.
        /// </summary>
        public static DataSourceType GetDataSourceType(string catalog)
        {
            switch (catalog)
            {
                case "hvdsdb":
                    return DataSourceType.HvdsDb;
                case "hvdsdb_stage":
                    return DataSourceType.HvdsStageDb;
                case "hvdsdb_archive":
                    return DataSourceType.HvdsArchiveDb;
                case "hvdsdb_archive_view":
                    return DataSourceType.HvdsArchiveViewDb;
                case "dpldb":
                    return DataSourceType.Dpldb;
                default:
                    return DataSourceType.HvdsDb;
            }
        }

        /// <summary>
        /// Context names map to the same catalogs as the data source overload. An unknown name
        /// gives master, which GetDataSourceType then treats as HvdsDb.
        /// </summary>
        public static string GetCatalog(string contextName)
        {
            switch (contextName)
            {
                case "HVDSContext":
                    return "hvdsdb";
                case "HVDSStageContext":
                    return "hvdsdb_stage";
                case "HVDSArchiveContext":
                    return "hvdsdb_archive";
                case "HVDSArchiveViewContext":
                    return "hvdsdb_archive_view";
                case "DataProContext":
                    return "dpldb";
                default:
                    return "master";
            }
        }

        #endregion

        #region Paths

        /// <summary>
        /// Example with the default fields: "hvdsdb" gives "localhost\HVDSSERVER" built from the
        /// server fields, while "hvdsdb_stage" is built from the local fields.
        /// </summary>
        public static string GetDbInstancePath(string catalog)
        {
            if (catalog == "master" || catalog == "hvdsdb" || catalog == "hvdsdb_archive")
            {
                return _serverAddress + @"\" + _serverInstance;
            }
            else
            {
                return _localAddress + @"\" + _localInstance;
            }
        }

        #endregion

        #region Private Functions

        /// <summary>
        /// Only DataPro has its own model; every other context shares the SelvaRa model
        /// resources.
        /// </summary>
        private static string GetMetaData(string contextName)
        {
            switch (contextName)
            {
                case "DataProContext":
                    return "res://SelvaRa.Services/DataAccess.DataPro.csdl|res://SelvaRa.Services/DataAccess.DataPro.ssdl|res://SelvaRa.Services/DataAccess.DataPro.msl";
                default:
                    return "res://SelvaRa.Services/DataAccess.SelvaRa.csdl|res://SelvaRa.Services/DataAccess.SelvaRa.ssdl|res://SelvaRa.Services/DataAccess.SelvaRa.msl";
            }
        }

        /// <summary>
        /// The catalog drives everything: it picks the data source, hence the credential, and also
        /// the instance path. The fourth argument is true whenever the credential fails
        /// IsValidCredential. The returned wrapper is already open; the caller owns it and must
        /// dispose it.
        /// </summary>
        internal static SqlConnectionWrapper OpenNewConnection(string catalog, int timeout = 30, bool useConnectionPool = true)
        {
            var dataSource = GetDataSourceType(catalog);
            var credential = GetCredential(dataSource);
            var connectionString = SqlServerService.BuildConnectionString(GetDbInstancePath(catalog), catalog, timeout, !SqlServerService.IsValidCredential(credential), credential, appName: null, useConnectionPool: useConnectionPool);

            Log.Info("Open new connection: " + dataSource.ToString());

            return new SqlConnectionWrapper(new SqlConnection(connectionString));
        }

        internal static SqlCredential GetCredential(DataSourceType dataSource)
        {
            // Relies on enum ordering. Values above HvdsDb use the local credential, except
            // HvdsArchiveDb, which shares the server credential with HvdsDb and lower values.
            if (dataSource > DataSourceType.HvdsDb && dataSource != DataSourceType.HvdsArchiveDb)
            {
                return _localCredential;
            }

            return _serverCredential;
        }

        /// <summary>
        /// Builds the provider string the same way as OpenNewConnection, but with a fixed timeout
        /// of 30 and the application name "EntityFramework". It then wraps that string with the
        /// SqlClient provider name and the context's model metadata.
        /// </summary>
        private static string GetEntityConnectionString(string contextName, bool useConnectionPooling = true)
        {
            string catalog = GetCatalog(contextName);
            var metaData = GetMetaData(contextName);
            var credential = GetCredential(GetDataSourceType(catalog));
            var connectionString = SqlServerService.BuildConnectionString(GetDbInstancePath(catalog), catalog, 30, !SqlServerService.IsValidCredential(credential), credential, appName: "EntityFramework", useConnectionPool: useConnectionPooling);

            return new EntityConnectionStringBuilder()
            {
                ProviderConnectionString = connectionString,
                Provider = "System.Data.SqlClient",
                Metadata = metaData
            }.ConnectionString;
        }

        /// <summary>
        /// Example: "HVDSArchiveContext" resolves to catalog hvdsdb_archive on the server instance,
        /// with the server credential and the SelvaRa model resources.
        /// </summary>
        internal static DbConnection GetEntityConnection(string contextName, bool useConnectionPooling = true)
        {
            return new EntityConnection(GetEntityConnectionString(contextName, useConnectionPooling));
        }

        #endregion

        #region Connection Discovery
        //For performing initial connection test and setting the default connection settings
        public static bool PerformConnectionDiscovery(ref SqlConnectionMode defaultMode, AuthenticationData credentialRepo)
        {
            // Tries the data source retryCount + 1 times, lengthening the timeout on each retry.
            // With retryCount 2 the attempts use timeouts 16, 18 and 20, because the
            // post-decrement check keeps looping while the count is still above zero.
            bool RunConnectionTest(int retryCount, DataSourceType dataSource)
            {
                do
                {
                    // With retryCount 0, the single attempt uses 10 + 5 * 2 = 20.
                    int timeout = 10 + ((5 - retryCount) * 2);
                    Log.Info("Connection Test Count: " + retryCount + " Timeout: " + timeout);

                    if (TestConnection(dataSource, timeout))
                    {
                        return true;
                    }

                    // Pauses one millisecond between attempts.
                    Thread.Sleep(1);
                }
                while (retryCount-- > 0);
                return false;
            }

            bool connectionSuccess = false;

            // The caller's default mode is moved to the front so it is tried first. Every other
            // enum value follows in declaration order, NotInitialized included.
            var connectionModes = Enum.GetValues(typeof(SqlConnectionMode)).Cast<SqlConnectionMode>().ToList();
            connectionModes.Remove(defaultMode);
            connectionModes.Insert(0, defaultMode);

            // This is captured before discovery can change defaultMode, so Windows mode skips the
            // application role only when the caller started in Tool mode.
            var runningTool = defaultMode == SqlConnectionMode.Tool;

            bool TestConnectionMode(SqlConnectionMode mode, int retryCount)
            {
                SqlCredential sqlCredential = null;
                SqlCredential roleCredential = null;

                // Modes without a case, such as NotInitialized, leave both credentials null.
                // Windows never sends a SQL credential.
                switch (mode)
                {
                    case SqlConnectionMode.Local:
                        sqlCredential = credentialRepo.Local;
                        break;
                    case SqlConnectionMode.Enterprise:
                        sqlCredential = credentialRepo.Enterprise;
                        roleCredential = credentialRepo.AppRole;
                        break;
                    case SqlConnectionMode.Windows:
                        if (!runningTool)
                        {
                            roleCredential = credentialRepo.AppRole;
                        }
                        break;
                    case SqlConnectionMode.Tool:
                        sqlCredential = credentialRepo.Enterprise;
                        break;
                }

                Log.Info("Test connection mode: " + mode);
                // These setters change the shared static state, so a failed mode's credentials
                // stay installed until the next mode overwrites them. If every mode fails, the
                // last mode tried remains installed.
                SetServerCredentials(sqlCredential);
                SetRoleCredentials(roleCredential);
                return RunConnectionTest(retryCount, DataSourceType.HvdsDb);
            }

            var retryCount = 0;
            // The first pass makes one attempt per mode. If none succeeds, a second pass retries
            // every mode with retryCount 2, which means three attempts each.
            for (var i = 0; i < 2 && !connectionSuccess; i++)
            {
                foreach (var mode in connectionModes)
                {
                    connectionSuccess = TestConnectionMode(mode, retryCount);

                    if (connectionSuccess)
                    {
                        // Reports the winning mode back through the ref parameter.
                        defaultMode = mode;
                        break;
                    }
                }
                retryCount = 2;
                // Recomputed after each pass from defaultMode, which still holds the caller's
                // value when no mode succeeded.
                _enterpriseConnection = false;
                if (defaultMode == SqlConnectionMode.Enterprise)
                {
                    _enterpriseConnection = true;
                }
                Log.Info("Connection Attempt: " + i);
            }

            return connectionSuccess;

        }

        public enum SqlConnectionMode
        {
            /// <summary>
            /// No mode chosen yet (the DSEServerTool setting's default)
            /// </summary>
            NotInitialized = -1,
            /// <summary>
            /// Local connection via LOCAL credentials
            /// </summary>
            Local,
            /// <summary>
            /// Enterprise Connection via Active Directory credentials
            /// </summary>
            Enterprise,
            /// <summary>
            /// Current user domain account
            /// </summary>
            Windows,
            /// <summary>
            /// In discovery, this mode uses the Enterprise credential without an application role.
            /// </summary>
            Tool
        }
        #endregion
        

    }

    #region SqlConnectionWrapper
    /// <summary>
    /// ADO.NET Connection wrapper to assist in reusing connections
    /// </summary>
    internal class SqlConnectionWrapper : IDisposable
    {
        /// <summary>
        /// The wrapper takes ownership of the connection. It is handed to
        /// AppRoleUtility.EnsureOpenAndActive during construction and to DisableAndClose on
        /// Dispose, so the wrapper must be disposed to release it. A null connection throws
        /// ArgumentNullException before anything else happens.
        /// </summary>
        public SqlConnectionWrapper(SqlConnection connection)
        {
            Value = connection ?? throw new ArgumentNullException(nameof(connection));

            AppRoleUtility.EnsureOpenAndActive(Value);
        }

        public void Dispose()
        {
            AppRoleUtility.DisableAndClose(Value);
        }

        public SqlConnection Value { get; }
    }
    #endregion
}
