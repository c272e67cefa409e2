using SelvaRa.Objects.Application;
using SelvaRa.Objects.Application.Settings;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Services.DataGuard;
using System.Collections.Generic;
using System.Linq;

namespace SelvaRa.Services.Database
{
    /// <summary>
    /// Provides access to the settings, configuration and user services.
    /// </summary>
    /// <seealso cref="SelvaRa.Objects.Application.Settings.ISettingsService" />
    public class SettingsServiceFacade : ISettingsService
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SettingsServiceFacade"/> class.
        /// </summary>
        private SettingsServiceFacade() { }

        /// <summary>
        /// Gets the singleton instance of the <see cref="SettingsServiceFacade"/>.
        /// </summary>
        /// <value>
        /// The instance.
        /// </value>
        public static SettingsServiceFacade Instance { get; } = new SettingsServiceFacade();

        /// <summary>
        /// Fetches the system configuration.
        /// </summary>
        /// <returns>
        /// A <c>SystemConfig</c> object.
        /// </returns>
        public SystemConfig FetchSystemConfig() => ConfigDataService.FetchSystemConfig();

        /// <summary>
        /// Fetches the data guard configuration.
        /// </summary>
        /// <returns>A <c>DataGuardConfig</c> object.</returns>
        public DataGuardConfig FetchDataGuardConfig() => ConfigDataService.FetchDataGuardConfig();

        /// <summary>
        /// Fetches the database configuration.
        /// </summary>
        /// <returns>A <c>DatabaseConfig</c> object.</returns>
        public DatabaseConfig FetchDatabaseConfig() => ConfigDataService.FetchDatabaseConfig();

        /// <summary>
        /// Fetches the application settings.
        /// </summary>
        /// <param name="source">The source (i.e. local, user, default).</param>
        /// <returns>An <c>AppSettings</c> object.</returns>
        public AppSettings FetchAppSettings(AppSettingsSource source)
        {
            // The PC and user identity for every source come from the active session.
            var settings = ActiveSettings.Instance;
            AppSettings appSettings = null;
            switch (source)
            {
                case AppSettingsSource.LocalPc:
                    appSettings = AppSettingsDataService.FetchLocalSettings(settings.PcId);
                    break;
                case AppSettingsSource.User:
                    // With nobody signed in, the user id is 0. FetchUserSettings then returns the
                    // defaults and writes no user row.
                    appSettings = AppSettingsDataService.FetchUserSettings(settings.CurrentUser?.UserId ?? 0);
                    break;
                case AppSettingsSource.Default:
                    appSettings = AppSettingsDataService.FetchDefaultSettings();
                    break;
            }

            // A source outside the three known values falls through with null and gets an empty
            // AppSettings.
            return appSettings ?? new AppSettings();
        }

        /// <summary>
        /// Fetches the user.
        /// </summary>
        /// <param name="userId">The user identifier.</param>
        /// <returns>A <c>User</c> object.</returns>
        public User FetchUser(int userId) => UserDataService.FetchUser(userId);

        /// <summary>
        /// Gets the password key.
        /// </summary>
        /// <returns>An encrypted key used to generated password of the day.</returns>
        public int GetPasswordKey() => new PasswordService().GetPasswordOfTheDayKey();

        /// <summary>
        /// Fetches the user permissions.
        /// </summary>
        /// <param name="userId">The user identifier.</param>
        /// <returns>An <c>IEnumerable&lt;Permission&gt;</c> of all assigned permissions.</returns>
        public IEnumerable<Permission> FetchUserPermissions(int userId) =>
            UserDataService.FetchUserPermissions(userId).Select(p => (Permission)p.PermissionTypeId).ToList().AsReadOnly();

        /// <summary>
        /// Passes the check straight through to PasswordService.
        /// </summary>
        public bool IsSuperUser(User user) => PasswordService.IsSuperUser(user);

        /// <summary>
        /// Saves the application settings.
        /// </summary>
        /// <param name="source">The source (i.e. local, user, default) of the application settings.</param>
        /// <param name="settings">The application settings to save.</param>
        /// <param name="signer">The signer.</param>
        /// <param name="comments">The comments about the setting changes.</param>
        /// <returns><c>true</c> if the settings are saved successfully; otherwise <c>false</c>.</returns>
        public bool SaveAppSettings(AppSettingsSource source, AppSettings settings, User signer, string comments)
        {
            // Saves always target the active session's PC or current user, not an identity passed
            // in by the caller.
            var activeSettings = ActiveSettings.Instance;
            var successful = false;
            switch (source)
            {
                case AppSettingsSource.LocalPc:
                    successful = AppSettingsDataService.SaveLocalSettings(activeSettings.PcId, settings, signer, comments);
                    break;
                case AppSettingsSource.User:
                    // CurrentUser may be null here, but SaveSettings needs a user to create a new
                    // user row.
                    successful = AppSettingsDataService.SaveUserSettings(activeSettings.CurrentUser, settings, signer, comments);
                    break;
                case AppSettingsSource.Default:
                    successful = AppSettingsDataService.SaveDefaultSettings(settings, signer, comments);
                    break;
            }

            // Stays false for a source outside the three handled cases.
            return successful;
        }

        /// <summary>
        /// Determines whether the CRC for family tables is valid.
/// </summary>
/// <returns>
/// <c>true</c> if the CRC is valid; otherwise, <c>false</c>.
/// </returns>
public bool IsCrcIntegrityValid()
        {
            // Integrity fails when either a failing table or a failing row is recorded. Having no
            // table info at all counts as valid.
            var crcInfo = new TableInfoDataService(DataSourceType.HvdsDb).FetchTableInfo();
            if (crcInfo?.CrcFailureTable != null)
            {
                return false;
            }

            // A null result means there is nothing to check, so it is treated as passing.
            return crcInfo == null || !crcInfo.CrcFailureRow.HasValue;
        }

        /// <summary>
        /// Gets an instance of the <c>Activations</c> object.
        /// </summary>
        /// <param name="config">The system configuration.</param>
        /// <returns>An <c>Activations</c> object.</returns>
        public Activations GetActivations(SystemConfig config)
        {
            // The verification result is ignored, so whatever activations the parser outputs are
            // returned.
            ActivationKeyService.VerifyAndParseActivations(config.ActivationKey, out var activations);
            return activations;
        }
    }
}
