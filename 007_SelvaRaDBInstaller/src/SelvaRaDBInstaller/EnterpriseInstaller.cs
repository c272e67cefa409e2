/*
 * Connects to the SQL Server instance named by the configured server and instance, and checks a
 * login against master before any install work. If a username is configured, that SQL login is
 * used; otherwise Windows authentication is tried. A login that passes the check is stored on the
 * shared DbInstallerService. The inherited InstallDatabase, ConfigureServerLogin and
 * ConfigureAppRole steps then run in that order on the same service. Install returns true once all
 * the steps have been called.
 */
using SelvaRa.Library.Logging;
using SelvaRa.Library.Sql;
using SelvaRa.Services.Sql;

using System.Data.SqlClient;
using System.Security;

namespace SelvaRaDBInstaller
{
    internal class EnterpriseInstaller : DbInstaller
    {
        public EnterpriseInstaller(AuthenticationData credentialsFile, InstallConfig config)
            : base(credentialsFile, config)
        {
        }

        public override bool Install()
        {
            // The path is built from Config.Server rather than the local host, so the target can
            // be a remote instance.
            DbInstallerService idscDb = new DbInstallerService(SqlServerService.BuildFullInstancePath(Config.Server, Config.Instance));
            // This must run before the install steps so that the service they share already
            // carries a tested credential.
            VerifyAndSetServerCredentials(idscDb);

            InstallDatabase(idscDb);
            ConfigureServerLogin(idscDb);
            ConfigureAppRole(idscDb);

            return true;
        }

        protected void VerifyAndSetServerCredentials(DbInstallerService dbService)
        {
            // Use admin credentials if provided
            if (!string.IsNullOrWhiteSpace(Config.Username))
            {
                SqlCredential cred = new SqlCredential(Config.Username, Config.Password);
                // The credential is tested against master with a timeout of 15 and is stored only
                // if the test passes.
                if (dbService.TestCredentials(cred, timeout: 15, catalog: "master"))
                {
                    dbService.Credential = cred;
                }
                else
                {
                    Log.Error("Unable to establish database connection with the provided credentials.");
                    // A rejected explicit login goes to Terminate and is not retried with Windows
                    // authentication.
                    Terminate(ExitCode.InvalidCredentials, "The provided database login or password was not valid.");
                }
            }

            // If no admin then pass null credentials which will use windows authentication
            else
            {
                if (dbService.TestCredentials(null, timeout: 15, catalog: "master"))
                {
                    dbService.Credential = null;
                }
                else
                {
                    Log.Error("No SQL Server credentials provided and Windows Authentication failed.");
                    Terminate(ExitCode.InvalidCredentials, "Unable to connect to the database.");
                }
            }
        }
    }
}
