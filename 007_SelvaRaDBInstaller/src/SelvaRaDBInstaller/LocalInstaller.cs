/*
 * Installs the SelvaRa databases on the SQL Server instance of the local host. SetupCredentials
 * runs first. It can reset sa through a configured admin login, and it ensures the SelvaRa local
 * login exists, creating it through sa or Windows authentication. It then tries to leave that
 * login as the service credential, or falls back to Windows authentication. Any install type
 * except "1" runs the full database, login and app-role install. Type "0", or InstallLocal set to
 * "1", also turns on contained authentication and creates three empty catalogs.
 */
using SelvaRa.Library.Logging;
using SelvaRa.Library.Sql;
using SelvaRa.Services.Sql;

using System;
using System.Data.SqlClient;
using System.Security;

namespace SelvaRaDBInstaller
{
    /// <summary>
    /// Works on the local host and, once connected as the SelvaRa login, disables sa and removes
    /// the current user's and BUILTIN Windows logins.
    /// </summary>
    internal class LocalInstaller : DbInstaller
    {
        /// <summary>
        /// These are the three catalogs created empty in the contained-authentication branch of
        /// Install.
        /// </summary>
        protected const string HvDbStageCatalog = "hvdsdb_stage";
        protected const string HvDbArchiveViewCatalog = "hvdsdb_archive_view";
        protected const string DplDbCatalog = "dpldb";

        public LocalInstaller(AuthenticationData credentialsFile, InstallConfig config)
            : base(credentialsFile, config)
        {
        }

        public override bool Install()
        {
            string installType = Config.InstallType;
            string installLocal = Config.InstallLocal;
            // LocalHost replaces Config.Server, so only the instance part of the path comes from
            // the config.
            DbInstallerService dbService = new DbInstallerService(SqlServerService.BuildFullInstancePath(LocalHost, Config.Instance));

            // Failures in this step are only logged, so Install goes on with whatever credential
            // SetupCredentials left on the service.
            SetupCredentials(dbService);

            // With type "1" and InstallLocal "1", only the empty catalogs are made. With type "0",
            // both blocks run.
            if (installType != "1")
            {
                InstallDatabase(dbService);
                ConfigureServerLogin(dbService);
                ConfigureAppRole(dbService);
            }

            if (installType == "0" || installLocal == "1")
            {
                // Contained authentication is switched on before the catalogs are created.
                dbService.SetContainedAuthentication(isContained: true);

                CreateEmptyDatabase(dbService, DplDbCatalog);
                CreateEmptyDatabase(dbService, HvDbStageCatalog);
                CreateEmptyDatabase(dbService, HvDbArchiveViewCatalog);
            }
            return true;
        }

        protected void SetupCredentials(DbInstallerService dbService)
        {
            SqlCredential saCredential = CredentialRepo.SA;
            // Only a null Username skips this step; an empty string still builds a credential and
            // gets tested.
            SqlCredential userCredential = Config.Username != null ? new SqlCredential(Config.Username, Config.Password) : null;
            if (userCredential != null && dbService.TestCredentials(userCredential, timeout: 10, catalog: "master"))
            {
                Log.Info("Changing admin password");

                // Update the password on the sa account to whatever is in the config
                dbService.Credential = userCredential;
                // This runs while connected as the supplied admin login. A failure is logged, and
                // setup continues with the sa credential unchanged.
                bool updatedSA = dbService.AddOrUpdateLogin(saCredential);
                if (!updatedSA)
                {
                    Log.Error("Failed to change admin password");
                }
            }

            // if the login exists and we test connect then assume all is good
            SqlCredential localCredential = CredentialRepo.Local;
            // If the local login already connects, the whole creation block is skipped.
            bool localExists = dbService.TestCredentials(localCredential, timeout: 10, catalog: "master");

            if (!localExists)
            {
                Log.Info("SelvaRa login not found, creating SelvaRa login...");
                // sa is tried first, using the password this method may have just set, and Windows
                // authentication is the fallback.
                dbService.Credential = saCredential;
                if (!dbService.TestConnection("master", 15))
                {
                    Log.Error("Admin login not valid, attempting windows authentication.");
                    dbService.Credential = null;
                    if (!dbService.TestConnection("master", 15))
                    {
                        Log.Error("Windows authentication failed, unable to continue with credential setup.");
                        // Returning here leaves the service credential null.
                        return;
                    }
                }

                Log.Info("Creating local account");

                // otherwise create the login
                bool checkOk = dbService.AddOrUpdateLogin(localCredential);
                if (!checkOk)
                {
                    Log.Error("Failed to create local login");
                }
                else
                {
                    // The roles are granted only when creating the login succeeded.
                    dbService.AddLoginToServerRole(localCredential.UserId, "sysadmin", "master");
                    dbService.AddLoginToServerRole(localCredential.UserId, "dbcreator", "master");
                    // The new login is retested up to three times, with a 10-second sleep before
                    // each try, so this waits at most 30 seconds. If every try fails, localExists
                    // stays false and the fallback branches below decide the credential.
                    for (int i = 0; i < 3; i++)
                    {
                        System.Threading.Thread.Sleep(10 * 1000);
                        localExists = dbService.TestCredentials(localCredential, timeout: 10, catalog: "master");
                        if (localExists) { break; }
                    }
                }
                

            }

            // True either from the first test or from a retry after creation.
            if (localExists)
            {
                Log.Info("Local login connected");
                dbService.Credential = localCredential;
                
                //Disable the SA and other user logins
                Log.Debug(this, "Disabling accounts");
                // sa is disabled rather than dropped. Each result here is only logged and does not
                // change the flow.
                bool disabled = dbService.SetLogingStatus(saCredential.UserId, accountEnabled: false);
                Log.Debug(this, "sa account disabled: " + disabled);

                // Each DropLogin call also receives the local login's id alongside the login to
                // remove.
                disabled = dbService.DropLogin(GetCurrentUserAndDomain(), localCredential.UserId);
                Log.Debug(this, "Domain account disabled: " + disabled);

                disabled = dbService.DropLogin(GetCurrentUserAndMachine(), localCredential.UserId);
                Log.Debug(this, "Machine account disabled: " + disabled);

                disabled = dbService.DropLogin(@"BUILTIN\Users", localCredential.UserId);
                Log.Debug(this, @"BUILTIN\Users account removed: " + disabled);

                disabled = dbService.DropLogin(@"BUILTIN\Administrators", localCredential.UserId);
                Log.Debug(this, @"BUILTIN\Administrators account removed: " + disabled);

            }
            else if (dbService.TestCredentials(null, 10, "master"))
            {
                // if the account doesn't exist we can connect with integrated security
                dbService.Credential = null;
                // Logged as an error, yet the null credential stays for the install steps that
                // follow.
                Log.Error("Unable to connect with local user login, connected with windows authentication");
            }
            else
            {
                // no connection at all
                Log.Error("Unable to establish database connection");
            }
        }

        private void CreateEmptyDatabase(DbInstallerService dbService, string catalog)
        {
            // A catalog is created only when absent, so an existing catalog is left untouched on
            // rerun.
            if (!dbService.CatalogExists(catalog))
            {
                dbService.CreateCatalog(catalog);
            }
        }

        protected string GetCurrentUserAndDomain()
        {
            // For domain EXAMPLE and user builder, this gives EXAMPLE\builder.
            return string.Format(@"{0}\{1}", Environment.UserDomainName, Environment.UserName);
        }

        protected string GetCurrentUserAndMachine()
        {
            // Same form as above, but qualified with the machine name instead of the domain.
            return string.Format(@"{0}\{1}", Environment.MachineName, Environment.UserName);
        }
    }
}
