using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using SelvaRa.Objects.Application;
using SelvaRa.Objects.Application.Settings;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Data.Constants;

namespace SelvaRa.Tests.ViewModels
{
    /// <summary>
    /// An in-memory ISettingsService for the view model tests: one AppSettings per source, saves kept.
    /// </summary>
    class SettingsService : ISettingsService
    {
        public readonly Dictionary<AppSettingsSource, AppSettings> Settings = new Dictionary<AppSettingsSource, AppSettings>
        {
            { AppSettingsSource.Default, new AppSettings() },
            { AppSettingsSource.LocalPc, new AppSettings() },
            { AppSettingsSource.User, new AppSettings() },
        };
        public readonly List<AppSettingsSource> Saved = new List<AppSettingsSource>();
        public Activations Activations;
        public readonly List<Permission> Permissions = new List<Permission>();

        public SystemConfig FetchSystemConfig() => new SystemConfig { ActivationKey = "key" };
        public DataGuardConfig FetchDataGuardConfig() => new DataGuardConfig();
        public DatabaseConfig FetchDatabaseConfig() => new DatabaseConfig();
        public AppSettings FetchAppSettings(AppSettingsSource source) => Settings[source];
        public bool SaveAppSettings(AppSettingsSource source, AppSettings settings, User signer, string comments)
        {
            Settings[source] = settings;
            Saved.Add(source);
            return true;
        }
        public User FetchUser(int userId) => new User { UserId = userId };
        public IEnumerable<Permission> FetchUserPermissions(int userId) => Permissions;
        public bool IsSuperUser(User user) => false;
        public int GetPasswordKey() => 0;
        public bool IsCrcIntegrityValid() => true;
        public Activations GetActivations(SystemConfig config) => Activations;
    }

    static class ErrorsOf
    {
        public static object[] Property(INotifyDataErrorInfo vm, string property) =>
            vm.GetErrors(property)?.Cast<object>().ToArray() ?? new object[0];
    }
}
