using System.Data.SqlClient;
using System.Security;
using SelvaRa.Library.Logging;
using SelvaRa.Library.Sql;
using SelvaRa.Services.DataAccess;
using SelvaRaSetupUI.StateMachine;
using SelvaRaSetupUI.View.ViewModels;

namespace SelvaRaSetupUI
{
    /// <summary>
    /// Opens connections to the SQL Server the wizard was pointed at. Without a credential the
    /// connection uses Windows authentication. Failures give null or false, never an exception.
    /// </summary>
    public class InstallerDatabaseAccess : ISqlConnectionFactory
    {
        public InstallerDatabaseAccess(InstallType installType, string serverAddress, string instanceName, string username, SecureString password)
        {
            ServerAddress = serverAddress;
            InstanceName = instanceName;
            Credential = CreateCredential(username, password);
        }

        /// <summary>
        /// Uses the server, instance and credentials the wizard wrote to the bundle variables before
        /// planning; USEWINAUTH set means Windows authentication.
        /// </summary>
        public InstallerDatabaseAccess(InstallData installData)
            : this((InstallType)installData.BootstrapperData.GetNumberVariable("INSTALLTYPE"),
                installData.BootstrapperData.GetStringVariable("SERVERADDRESS"),
                installData.BootstrapperData.GetStringVariable("INSTANCENAME"),
                installData.BootstrapperData.GetNumberVariable("USEWINAUTH") != 0 ? null : installData.BootstrapperData.GetStringVariable("SAUSER"),
                installData.BootstrapperData.GetSecureVariable("SAPWD"))
        {
        }

        public string ServerAddress { get; }
        public string InstanceName { get; }
        public bool UseIntegratedSecurity => !SqlServerService.IsValidCredential(Credential);
        public SqlCredential Credential { get; set; }

        public static SqlCredential CreateCredential(string username, SecureString password)
        {
            return DbConnectionUtil.CreateCredential(username, password);
        }

        /// <summary>
        /// True when a connection to the catalog (master when null) opens with the given
        /// credential, or with Credential when it is null.
        /// </summary>
        public bool TestConnection(SqlCredential credential, string catalog)
        {
            using (SqlConnection connection = OpenConnection(catalog, 15, credential))
            {
                return connection != null;
            }
        }

        /// <summary>
        /// A null credential falls back to Credential. Returns null when the connection can't be
        /// opened; the caller disposes the connection it gets.
        /// </summary>
        public SqlConnection OpenConnection(string catalog, int timeout = 30, SqlCredential credential = null, bool useConnectionPool = true)
        {
            credential = credential ?? Credential;
            string connectionString = SqlServerService.BuildConnectionString(
                SqlServerService.BuildFullInstancePath(ServerAddress, InstanceName), catalog, timeout,
                !SqlServerService.IsValidCredential(credential), credential, null, useConnectionPool);
            var connection = new SqlConnection(connectionString);
            try
            {
                connection.Open();
                return connection;
            }
            catch (System.Exception exception)
            {
                Log.Error($"Failed to connect to {ServerAddress}\\{InstanceName}.", exception);
                connection.Dispose();
                return null;
            }
        }
    }
}
