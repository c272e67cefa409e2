using SelvaRa.Library.Logging;
using SelvaRa.Library.Sql;
using System;
using System.Data;
using System.Data.SqlClient;

namespace SelvaRa.Services.Sql
{
    /// <summary>
    /// An application role helper utility for convenience.
    /// </summary>
    public static class AppRoleUtility
    {
        /// <summary>
        /// Static state shared by every caller in the process; SetAppRole must run before
        /// EnsureOpenAndActive or DisableRole use it.
        /// </summary>
        private static SqlServerService _service;
        private static string _catalog;

        /// <summary>
        /// Sets the application role based off of the parsed credentials.
        /// </summary>
        /// <param name="service"></param>
        /// <param name="credential"></param>
        /// <param name="catalog"></param>
        public static void SetAppRole( SqlServerService service, SqlCredential credential, string catalog )
        {
            _service    = service ?? throw new ArgumentNullException( nameof( service ) );
            // An empty or missing user id turns the role off, and AppRoleEnabled then reports
            // false.
            AppRole     = !string.IsNullOrEmpty( credential?.UserId ) ? new SqlAppRole( service, credential ) : default;
            // Only connections whose Database equals this catalog get the role switched.
            _catalog   = catalog;
        }

        internal static SqlAppRole AppRole { get; private set; }

        /// <summary>
        /// Determines whether the application role is configured and enabled.
        /// </summary>
        public static bool AppRoleEnabled => AppRole != null;

        /// <summary>
        /// Ensures the connection being used has been open and is active with an appropriate security context.
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="transaction"></param>
        public static void EnsureOpenAndActive( SqlConnection connection, SqlTransaction transaction = null )
        {
            // The state is read once, and both branches call Open.
            ConnectionState state = connection.State;
            if( !state.HasFlag( ConnectionState.Open ) )
            {
                connection.Open();
            }
            else if( state.HasFlag( ConnectionState.Broken ) )
            {
                connection.Open();
            }

            // Connections to any other database are opened but left in their own security context.
            if( connection.Database != _catalog )
                return;

            //  Avoid being unable to read / write during active transaction.
            if( transaction != null )
                return;

            // The role is enabled only when the current user is not already the role, so an
            // already switched connection is not switched a second time.
            string user = _service.FetchCurrentUser( connection, transaction );
            if( AppRoleEnabled && user != AppRole.UserID )
            {
                AppRole.EnableAppRole( connection );
            }
        }

        /// <summary>
        /// Drops the application role that has been enabled on the parsed connection.
        /// </summary>
        public static void DisableRole( SqlConnection connection )
        {
            // Only an open connection can run the statement that leaves the role.
            if( connection.State.HasFlag( ConnectionState.Open ) )
            {
                try
                {
                    // Leaves the role only if the connection is actually in it, so calling this
                    // twice or on a connection never switched does nothing.
                    if( AppRoleEnabled && _service.FetchCurrentUser( connection, null ) == AppRole.UserID )
                    {
                        AppRole.DisableAppRole( connection );
                    }
                }
                catch( Exception e )
                {
                    // Errors are logged and swallowed so that DisableAndClose still goes on to
                    // close the connection.
                    Log.Error( "Failed to disable application role.", e, null );
                }
            }
        }

        /// <summary>
        /// Drops the application role before closing the parsed connection.
        /// </summary>
        /// <param name="connection"></param>
        public static void DisableAndClose( SqlConnection connection )
        {
            //  Only needed if the connection is already open.
            if( connection.State.HasFlag( ConnectionState.Open ) )
            {
                // The role has to be left while the connection is still open, which is why this
                // comes before Close.
                DisableRole( connection );
                connection.Close();
            }
        }
    }
}
