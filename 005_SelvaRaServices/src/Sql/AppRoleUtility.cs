/*
 * Holds, in static fields, the SQL Server service, the optional application role and the catalog
 * that SetAppRole supplies. It uses them to switch connections to that catalog into the role and
 * back. EnsureOpenAndActive opens a connection and enables the role, while DisableRole and
 * DisableAndClose revert it before the connection closes.
 */
using System;
using System.Data.SqlClient;
using SelvaRa.Library.Sql;

namespace SelvaRa.Services.Sql
{
    public static class AppRoleUtility
    {
        private static SqlServerService _service;
        private static string _catalog;
        public static void SetAppRole(SqlServerService service, SqlCredential credential, string catalog)
        {
            _service = service ?? throw new ArgumentNullException(nameof(service));
            // A missing credential or an empty user id leaves AppRole null, which turns every role
            // step off.
            AppRole = !string.IsNullOrEmpty(credential?.UserId) ? new SqlAppRole(service, credential) : null;
            _catalog = catalog;
        }

        internal static SqlAppRole AppRole { get; private set; }

        public static bool AppRoleEnabled => AppRole != null;

        public static void EnsureOpenAndActive(SqlConnection connection, SqlTransaction transaction = null)
        {
            var connectionState = connection.State;
            if (!connectionState.HasFlag(System.Data.ConnectionState.Open)) connection.Open();
            else if(connectionState.HasFlag(System.Data.ConnectionState.Broken)) connection.Open();

            // Connections to another database, or ones already inside a transaction, are left as
            // they are.
            if (connection.Database != _catalog) return;
            if (transaction != null) return;
            var connectedUser = _service.FetchCurrentUser(connection, null);
            // The role is enabled only when the session's current user is not already the role's,
            // so repeat calls do not enable it again.
            if (AppRoleEnabled && connectedUser != AppRole.UserID)
            {
                AppRole.EnableAppRole(connection);
            }
        }

        public static void DisableRole(SqlConnection connection)
        {
            if (connection.State.HasFlag(System.Data.ConnectionState.Open))
            {
                try
                {
                    if (AppRoleEnabled && _service.FetchCurrentUser(connection,null) == AppRole.UserID)
                    {
                        AppRole.DisableAppRole(connection);
                    }
                }
                catch (Exception ex)
                {
                    Library.Logging.Log.Error("Failed to disable application role.", ex);
                }
            }
        }

        public static void DisableAndClose(SqlConnection connection)
        {
            if (connection.State.HasFlag(System.Data.ConnectionState.Open))
            {
                // The role is reverted before Close, while the session it was set on is still
                // open.
                DisableRole(connection);
                connection.Close();
            }
        }
    }
}
