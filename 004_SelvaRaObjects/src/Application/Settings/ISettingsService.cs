using System.Collections.Generic;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Data.Constants;

namespace SelvaRa.Objects.Application.Settings
{
    /// <summary>
    /// Reads and saves the configuration that <see cref="ActiveSettings"/> is built from;
    /// SettingsServiceFacade in SelvaRa.Services implements it over the database.
    /// </summary>
    public interface ISettingsService
    {
        SystemConfig FetchSystemConfig();
        DataGuardConfig FetchDataGuardConfig();
        DatabaseConfig FetchDatabaseConfig();
        AppSettings FetchAppSettings(AppSettingsSource source);
        bool SaveAppSettings(AppSettingsSource source, AppSettings settings, User signer, string comments);
        User FetchUser(int userId);
        IEnumerable<Permission> FetchUserPermissions(int userId);
        bool IsSuperUser(User user);
        int GetPasswordKey();
        bool IsCrcIntegrityValid();
        Activations GetActivations(SystemConfig config);
    }
}
