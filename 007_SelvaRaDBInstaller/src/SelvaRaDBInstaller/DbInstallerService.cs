/*
 * Wraps SqlServerService calls for one SQL Server instance. Each call opens its own connection and
 * disposes it before returning. Server-level work (logins, server roles, catalog existence and
 * file removal) connects to master; user, application-role and permission work connects to the
 * target catalog. Connections use the credential passed in, or else the Credential property, and
 * each connection string is logged without its password. Only DropLogin groups several statements
 * in one transaction.
 */
using SelvaRa.Library.Logging;
using SelvaRa.Library.Sql;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace SelvaRaDBInstaller
{
    public class DbInstallerService
    {
        public const string MasterCatalog = "master";

        /// <summary>
        /// A null path fails at once; when no SqlServerService is given, a default one is created.
        /// </summary>
        public DbInstallerService(string instancePath, SqlServerService sqlService = null)
        {
            InstancePath = instancePath ?? throw new ArgumentNullException(nameof(instancePath));
            SqlService = sqlService ?? new SqlServerService();
        }

        public SqlServerService SqlService { get; }
        public string InstancePath { get; }
        /// <summary>
        /// Default used by every connection that is not handed its own credential.
        /// </summary>
        public SqlCredential Credential { get; set; }

        /// <summary>
        /// True when a connection opens within the timeout; a SqlException gives false, and other
        /// exceptions reach the caller.
        /// </summary>
        public bool TestConnection(string catalog = MasterCatalog, int timeoutSec = 15)
        {
            bool passed = false;

            try
            {
                using (GetAndOpenSqlConnection(catalog, timeoutSec))
                {
                    passed = true;
                }
            }
            catch (SqlException)
            {
            }

            return passed;
        }

        /// <summary>
        /// Same probe as TestConnection, but with an explicit credential, so a login can be checked
        /// before anything relies on it.
        /// </summary>
        public bool TestCredentials(SqlCredential credential, int timeout, string catalog = MasterCatalog)
        {
            bool passed = false;

            try
            {
                using (GetAndOpenSqlConnection(catalog, timeout, credential))
                {
                    passed = true;
                }
            }
            catch (SqlException)
            {
            }

            return passed;
        }

        /// <summary>
        /// The caller owns the returned open connection and must dispose it. The fourth argument to
        /// BuildConnectionString is true exactly when IsValidCredential rejects the credential.
        /// </summary>
        public SqlConnection GetAndOpenSqlConnection(string catalog, int timeout = 30, SqlCredential credential = null)
        {
            credential = credential ?? Credential;
            var connStr = SqlServerService.BuildConnectionString(InstancePath, catalog, timeout, !SqlServerService.IsValidCredential(credential),
                credential);
            // Parses the string again so the Password key can be dropped before logging while the
            // other settings stay visible.
            var logBuilder = new SqlConnectionStringBuilder(connStr);
            logBuilder.Remove("Password");
            Log.Info("Connection string: " + logBuilder.ConnectionString);
            var connection = new SqlConnection(connStr);
            connection.Open();
            return connection;
        }

        /// <summary>
        /// Runs without a transaction; the connection is disposed as soon as the result is
        /// returned.
        /// </summary>
        public SqlServerService.QueryResult<int> ExecuteNonQuery(string catalog, string sql, params SqlParameter[] parameters)
        {
            using (var connection = GetAndOpenSqlConnection(catalog))
            {
                return SqlServerService.ExecuteNonQuery(sql, connection, null, parameters);
            }
        }

        public SqlServerService.QueryResult<object> ExecuteScalar(string catalog, string sql, params SqlParameter[] parameters)
        {
            using (var connection = GetAndOpenSqlConnection(catalog))
            {
                return SqlServerService.ExecuteScalar(sql, connection, null, parameters);
            }
        }

        public void RemoveExistingCatalogFiles(string catalog)
        {
            using (var connection = GetAndOpenSqlConnection(MasterCatalog))
            {
                SqlService.RemoveExistingCatalogFiles(catalog, connection);
            }
        }

        public bool CatalogExists(string catalog)
        {
            using (var connection = GetAndOpenSqlConnection(MasterCatalog))
            {
                return SqlService.CatalogExists(catalog, connection);
            }
        }

        /// <summary>
        /// Changes a server-wide setting through master and logs any failure.
        /// </summary>
        public bool SetContainedAuthentication(bool isContained)
        {
            using (var connection = GetAndOpenSqlConnection(MasterCatalog))
            {
                bool result = SqlService.SetContainedAuthentication(isContained, connection);
                if (!result)
                    Log.Error("Unable to modify 'contained database authentication'");
                return result;
            }
        }

        public bool CreateCatalog(string catalog)
        {
            using (var connection = GetAndOpenSqlConnection(MasterCatalog))
            {
                var result = SqlService.CreateCatalog(catalog, connection);
                if (!result) Log.Error("CreateCatalog failed.");
                return result;
            }
        }

        public bool CreateOrUpdateApplicationRole(string catalog, string defaultSchema, SqlCredential credential)
        {
            using (var connection = GetAndOpenSqlConnection(catalog))
            {
                return SqlService.CreateOrUpdateApplicationRole(
                    catalog, defaultSchema, credential, connection);
            }
        }

        public bool GrantSchemaPermissions(string catalog, string schema, SqlCredential credential,
            SqlPermissionAction action, params SqlSchemaPermission[] permissions)
        {
            using (var connection = GetAndOpenSqlConnection(catalog))
            {
                return SqlService.GrantSchemaPermissions(
                    catalog, schema, credential, action, permissions, connection);
            }
        }

        public bool AddOrUpdateLogin(SqlCredential credential)
        {
            using (var connection = GetAndOpenSqlConnection(MasterCatalog))
            {
                return SqlService.AddOrUpdateLogin(credential, connection);
            }
        }

        /// <summary>
        /// Always connects to master; the catalog argument is only passed on to SqlService.
        /// </summary>
        public bool AddLoginToServerRole(string login, string role, string catalog = MasterCatalog)
        {
            using (var connection = GetAndOpenSqlConnection(MasterCatalog))
            {
                return SqlService.AddLoginToServerRole(login, role, connection, catalog: catalog);
            }
        }

        /// <summary>
        /// Connects to the catalog where the user is created; a null user name is passed through as
        /// is.
        /// </summary>
        public bool CreateUser(string catalog, string login, string schema, string user = null)
        {
            using (var connection = GetAndOpenSqlConnection(catalog))
            {
                return SqlService.CreateUser(catalog, login, schema, user, connection);
            }
        }

        public bool SetLogingStatus(string login, bool accountEnabled)
        {
            using (var connection = GetAndOpenSqlConnection(MasterCatalog))
            {
                return SqlService.SetLoginStatus(login, accountEnabled, connection);
            }
        }

        /// <summary>
        /// Moves ownership of every catalog owned by droppedLogin to transferOwnershipLogin, then
        /// drops the login, all in one transaction on master.
        /// </summary>
        public bool DropLogin(string droppedLogin, string transferOwnershipLogin)
        {
            bool success = true;
            using (var connection = GetAndOpenSqlConnection(MasterCatalog))
            using (var transaction = connection.BeginTransaction())
            {
                // first transfer ownership of owned databases
                var catalogs = SqlService.GetOwnedCatalogs(droppedLogin, connection, transaction);
                foreach (var catalog in catalogs)
                {
                    // &= keeps success false after the first failed transfer; later transfers are
                    // still attempted but no longer logged.
                    success &= SqlService.AssignLoginAsOwner(catalog, transferOwnershipLogin, connection, transaction);
                    if (success)
                        Log.Debug(this, $"'{catalog}' owner changed from '{droppedLogin}' to '{transferOwnershipLogin}'.");
                }

                // only issue a successful command to drop login if needed
                if (success)
                    success = SqlService.DropLogin(droppedLogin, connection, transaction);

                // Without Commit, disposing the transaction rolls it back, so any failure undoes
                // every owner change.
                if (success) transaction.Commit();
            }

            return success;
        }
    }
}
