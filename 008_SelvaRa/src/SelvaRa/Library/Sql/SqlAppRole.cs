using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Security.Cryptography;
 
namespace SelvaRa.Library.Sql
{
    /// <summary>
    /// Represents the application role of a computer network database server.
    /// </summary>
    public class SqlAppRole
    {
        private SqlServerService _service;
        private SqlCredential _credential;
        /// <summary>
        /// The cache is static and created once, so creating a new SqlAppRole
        /// keeps cookies recorded by earlier instances.
        /// </summary>
        private static Dictionary<DbConnection, byte[]> _cookieCache;
 
        /// <summary>
        /// Initializes a new instance of the <see cref="SqlAppRole"/> class with the specified service and credential.
        /// </summary>
        /// <param name="service">The server that the application role is associated with.</param>
        /// <param name="credential">The credential used to activate the application role.</param>
        public SqlAppRole(SqlServerService service, SqlCredential credential)
        {
            _service = service ?? throw new ArgumentNullException(nameof(service));
            _credential = credential ?? throw new ArgumentNullException(nameof(credential));
            _cookieCache = _cookieCache ?? new Dictionary<DbConnection, byte[]>();
        }
 
        /// <summary>
        /// Gets a string containing the User name to log in using the Application Role server connection.
        /// </summary>
        /// <value>A string containing the User name to log in using the Application Role server connection.</value>
        /// <seealso cref="SqlCredential"/>
        /// <seealso cref="SqlServerService"/>
        public string UserID
        {
            get
            {
                return _credential?.UserId;
            }
        }
 
        public void EnableAppRole(SqlConnection connection)
        {
            if (connection == null)
            {
                throw new ArgumentNullException(nameof(connection));
            }
 
            byte[] cookie = _service.ActivateApplicationRole(_credential, connection);
            // Add throws if this connection already holds a cookie, so enabling twice on one
            // connection without disabling fails after the role has already been activated on the
            // server.
            _cookieCache.Add(connection, cookie);
 
            // Subscribed on each enable so the cookie is dropped when the connection closes.
            connection.StateChange += HandleConnectionStateChange;
        }
 
        public void DisableAppRole(SqlConnection connection)
        {
            byte[] cookie;
            if (_cookieCache.TryGetValue(connection, out cookie))
            {
                try
                {
                    // Deactivation is only sent over an open connection; in every case the finally
                    // block still forgets the cookie, even if deactivation throws.
                    if (connection.State.HasFlag(ConnectionState.Open))
                    {
                        _service.DeActivateApplicationRole(cookie, connection);
                    }
                }
                finally
                {
                    _cookieCache.Remove(connection);
                }
            }
        }
 
        private void HandleConnectionStateChange(object sender, StateChangeEventArgs e)
        {
            // Only the transition to Closed matters; once closed, the cookie is forgotten without
            // contacting the server.
            if (e.CurrentState == ConnectionState.Closed)
            {
                SqlConnection connection = sender as SqlConnection;
                if (_cookieCache.ContainsKey(connection))
                {
                    _cookieCache.Remove(connection);
                }
            }
        }
    }
}
