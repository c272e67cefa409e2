/*
 * Hooks into Entity Framework's connection interception so that each SqlConnection opened against
 * one catalog runs under a SQL application role while it is open. Opened enables the role after a
 * successful open. Closing and Disposing both route to EndAppRole, which disables the role while
 * the connection is still open. Every other interface member is an empty method, and one
 * SqlAppRole instance is applied to all matching connections.
 */
using System.Data.Common;
using System.Data.Entity.Infrastructure.Interception;
using System.Data.SqlClient;
using SelvaRa.Library.Sql;

namespace SelvaRa.Services.Sql
{
    public class ApplicationRoleInterceptor : IDbConnectionInterceptor
    {
        private SqlAppRole _role;
        private string _catalog;

        /// <summary>
        /// The catalog is compared with each connection's Database name before any role change, so
        /// connections to other databases are never touched.
        /// </summary>
        public ApplicationRoleInterceptor(string catalog, SqlAppRole role)
        {
            _role = role;
            _catalog = catalog;
        }

        #region IDbConnectionInterceptor Implemenation
        public void Opened(DbConnection connection, DbConnectionInterceptionContext interceptionContext)
        {
            // This runs after the open attempt, so the state check skips a connection that did not
            // end up open.
            if (!connection.State.HasFlag(System.Data.ConnectionState.Open)) return;
            // String.Equals here is ordinal and case-sensitive, so a database name that differs
            // only in case is not matched.
            if (!connection.Database.Equals(_catalog)) return;
            // Other DbConnection kinds pass through untouched, because the role calls take a
            // SqlConnection.
            if (connection is SqlConnection sqlConnection) _role.EnableAppRole(sqlConnection);
        }

        public void Closing(DbConnection connection, DbConnectionInterceptionContext interceptionContext)
        {
            EndAppRole(connection);
        }

        /// <summary>
        /// When disposing follows a close, the connection is no longer open and EndAppRole does
        /// nothing. Disposing a still-open connection reverts the role.
        /// </summary>
        public void Disposing(DbConnection connection, DbConnectionInterceptionContext interceptionContext)
        {
            EndAppRole(connection);
        }

        private void EndAppRole(DbConnection connection)
        {
            // Disabling needs a live session, so a connection that is already closed is skipped.
            if (!connection.State.HasFlag(System.Data.ConnectionState.Open)) return;
            if (!connection.Database.Equals(_catalog)) return;
            if (connection is SqlConnection sqlConnection) _role.DisableAppRole(sqlConnection);
        }

        #region NULL functions

        /// <summary>
        /// These members only satisfy IDbConnectionInterceptor and do nothing; the role reacts only
        /// to open, closing and disposing.
        /// </summary>
        public void BeginningTransaction(DbConnection connection, BeginTransactionInterceptionContext interceptionContext)
        {
          
        }

        public void BeganTransaction(DbConnection connection, BeginTransactionInterceptionContext interceptionContext)
        {
           
        }


        public void Closed(DbConnection connection, DbConnectionInterceptionContext interceptionContext)
        {
           
        }

        public void ConnectionStringGetting(DbConnection connection, DbConnectionInterceptionContext<string> interceptionContext)
        {

        }

        public void ConnectionStringGot(DbConnection connection,
            DbConnectionInterceptionContext<string> interceptionContext)
        {

        }

        public void ConnectionStringSetting(DbConnection connection,
            DbConnectionPropertyInterceptionContext<string> interceptionContext)
        {

        }

        public void ConnectionStringSet(DbConnection connection,
            DbConnectionPropertyInterceptionContext<string> interceptionContext)
        {

        }

        public void ConnectionTimeoutGetting(DbConnection connection,
            DbConnectionInterceptionContext<int> interceptionContext)
        {

        }

        public void ConnectionTimeoutGot(DbConnection connection, DbConnectionInterceptionContext<int> interceptionContext)
        {

        }

        public void DatabaseGetting(DbConnection connection, DbConnectionInterceptionContext<string> interceptionContext)
        {

        }

        public void DatabaseGot(DbConnection connection, DbConnectionInterceptionContext<string> interceptionContext)
        {

        }

        public void DataSourceGetting(DbConnection connection,
            DbConnectionInterceptionContext<string> interceptionContext)
        {

        }

        public void DataSourceGot(DbConnection connection, DbConnectionInterceptionContext<string> interceptionContext)
        {

        }

        public void Disposed(DbConnection connection, DbConnectionInterceptionContext interceptionContext)
        {

        }

        public void EnlistingTransaction(DbConnection connection,
            EnlistTransactionInterceptionContext interceptionContext)
        {
        }

        public void EnlistedTransaction(DbConnection connection,
            EnlistTransactionInterceptionContext interceptionContext)
        {

        }

        public void Opening(DbConnection connection, DbConnectionInterceptionContext interceptionContext)
        {

        }

        public void ServerVersionGetting(DbConnection connection,
            DbConnectionInterceptionContext<string> interceptionContext)
        {

        }

        public void ServerVersionGot(DbConnection connection,
            DbConnectionInterceptionContext<string> interceptionContext)
        {

        }

        public void StateGetting(DbConnection connection,
            DbConnectionInterceptionContext<System.Data.ConnectionState> interceptionContext)
        {

        }

        public void StateGot(DbConnection connection,
            DbConnectionInterceptionContext<System.Data.ConnectionState> interceptionContext)
        {

        }
        #endregion
        #endregion
    }
}
