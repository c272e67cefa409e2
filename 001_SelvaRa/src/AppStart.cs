using System;
using System.Security;
using Microsoft.Win32;
using SelvaRa.Library.Logging;
using SelvaRa.Services.DataAccess;
using SelvaRa.Services.Sql;

namespace SelvaRa
{
    /// <summary>
    /// The steps of the start that need no window: the server the install names, the bundled SQL
    /// credentials and the connection discovery.
    /// </summary>
    internal static class AppStart
    {
        public enum ExitCode
        {
            Restart = 1,
            Successful = 0,
            NoDatabaseConnection = -1,
            MultipleAppInstancesAttempted = -2,
            UncaughtFatalException = -3,
            CrcMismatchError = -4,
            DispatchUncaughtException = -8,
            DomainUncaughtException = -9,
            LoginCanceled = -10,
            CrcSecurityCheckFailed = -11,
            ActiveDirectoryUnavailable = -14,
        }

        const string SoftwareKey = @"Software\Galvirex\SelvaRa Elite";
        const string OldSoftwareKey = @"Software\Galvirex\SelvaRa";

        internal const string CredentialsResource = "SelvaRa.SqlCredentials.bin";

        /// <summary>
        /// The server the setup wrote for a client install; a standalone install uses the local
        /// default instance.
        /// </summary>
        internal static void ReadServer(out string address, out string instance)
        {
            address = "localhost";
            instance = "HVDSSERVER";
            try
            {
                using (var key = Registry.LocalMachine.OpenSubKey(SoftwareKey) ?? Registry.LocalMachine.OpenSubKey(OldSoftwareKey))
                {
                    address = key?.GetValue("ServerAddress") as string ?? address;
                    instance = key?.GetValue("ServerInstance") as string ?? instance;
                }
            }
            catch (Exception ex)
            {
                Log.Error("Unable to read the server from the registry", ex);
            }
        }

        /// <summary>
        /// Loads the credentials bundled with the app; they are decrypted with a key assembled into
        /// a SecureString.
        /// </summary>
        internal static AuthenticationData LoadCredentials()
        {
            byte[] cred = AuthenticationData.GetResourceFile(typeof(AppStart).Assembly, CredentialsResource);

            SecureString decryptKey = new SecureString();
            string key = "<CREDENTIALS_DECRYPTION_KEY>";
            foreach (char c in key)
            {
                decryptKey.AppendChar(c);
            }
            AuthenticationData authenticationData = new AuthenticationData(decryptKey);
            authenticationData.Load(cred);
            return authenticationData;
        }

        /// <summary>
        /// Points DbConnectionUtil at the server and finds the connection mode that works. False
        /// when the credentials can't be loaded or no mode connects.
        /// </summary>
        internal static bool ConnectDatabase()
        {
            ReadServer(out var address, out var instance);
            DbConnectionUtil.SetServer(address, instance);
            Log.Info($"Connecting - Server: {address}  Instance: {instance}");

            AuthenticationData authenticationData;
            try
            {
                authenticationData = LoadCredentials();
            }
            catch (Exception ex)
            {
                Log.Error("Unable to load the SQL credentials", ex);
                return false;
            }
            DbConnectionUtil.SetLocalCredentials(authenticationData.Local);

            // Discovery starts from Local mode and tries the others after it.
            var sqlConnectionMode = DbConnectionUtil.SqlConnectionMode.Local;
            return DbConnectionUtil.PerformConnectionDiscovery(ref sqlConnectionMode, authenticationData);
        }
    }
}
