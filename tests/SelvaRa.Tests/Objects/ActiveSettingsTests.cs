using System;
using System.Collections.Generic;
using System.Security;
using SelvaRa.Objects.Application;
using SelvaRa.Objects.Application.Settings;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Events;
using Xunit;

namespace SelvaRa.Tests.Objects
{
    /// <summary>
    /// ActiveSettings is process-wide, so these run in the serial collection too.
    /// </summary>
    [Collection("LanguageManagerTests")]
    public class ActiveSettingsTests
    {
        class Service : ISettingsService
        {
            public Activations Activations;
            public readonly Dictionary<AppSettingsSource, AppSettings> Settings = new Dictionary<AppSettingsSource, AppSettings>();
            public List<Permission> Permissions = new List<Permission>();

            public Service()
            {
                foreach (AppSettingsSource source in new[] { AppSettingsSource.Default, AppSettingsSource.LocalPc, AppSettingsSource.User })
                {
                    Settings[source] = new AppSettings();
                    Settings[source].ExportPrefixes.SampleResults = source.ToString();
                }
            }

            public SystemConfig FetchSystemConfig() => new SystemConfig { ActivationKey = "key", AuthenticationMode = 1 };
            public DataGuardConfig DataGuard = new DataGuardConfig { SignatureReasons = "Review,Approve", RequiredReviewSignatures = 1 };
            public DataGuardConfig FetchDataGuardConfig() => DataGuard;
            public DatabaseConfig FetchDatabaseConfig() => new DatabaseConfig { ArchivePath = @"C:\Archive" };
            public AppSettings FetchAppSettings(AppSettingsSource source) => Settings[source];
            public bool SaveAppSettings(AppSettingsSource source, AppSettings settings, User signer, string comments) => true;
            public User FetchUser(int userId) => new User { UserId = userId, UserRoleId = 3 };
            public IEnumerable<Permission> FetchUserPermissions(int userId) => Permissions;
            public bool IsSuperUser(User user) => user.UserId == -1;
            public int GetPasswordKey() => 42;
            public bool IsCrcIntegrityValid() => true;
            public Activations GetActivations(SystemConfig config) => Activations;
        }

        [Fact]
        public void SettingsComeFromThePcWithoutDataGuardAndFromTheUserWhoMayCustomize()
        {
            var service = new Service { Activations = new Activations() };
            ActiveSettings.Initialize(service, new SecureString());
            var settings = ActiveSettings.Instance;

            Assert.True(settings.IsConnectionAllowed);
            Assert.False(settings.IsDataGuardEnabled);
            Assert.True(settings.HasPermission(Permission.ManageRoles));
            Assert.Equal("LocalPc", settings.SampleResultsPrefix);
            Assert.Equal(AuthenticationMode.ActiveDirectory, settings.AuthenticationMode);
            Assert.Equal(new[] { "Review", "Approve" }, settings.SignatureReasons);
            Assert.True(settings.DisplayWorkflowComplete());

            service.Activations = new Activations { Features = { SoftwareFeature.DataGuard } };
            var userChanged = 0;
            EventHandler count = (s, e) => userChanged++;
            EventBus.CurrentUserChanged += count;
            try
            {
                settings.Reload();
                Assert.True(settings.IsDataGuardEnabled);
                Assert.False(settings.HasPermission(Permission.ManageRoles));
                Assert.Equal("Default", settings.SampleResultsPrefix);

                service.Permissions.Add(Permission.CustomizeUserExportPrefix);
                settings.SetCurrentUser(7);
                Assert.Equal(1, userChanged);
                Assert.Equal(7, settings.CurrentUser.UserId);
                Assert.Equal("User", settings.SampleResultsPrefix);
                Assert.Equal(AppSettingsSource.Default, settings.GetExportTypeSource());

                EventBus.OnCrcFailureDetected(null);
                Assert.True(settings.HasIntegrityFailure);
            }
            finally
            {
                EventBus.CurrentUserChanged -= count;
            }
        }

        [Fact]
        public void ASavedDataGuardConfigIsInForceAtOnce()
        {
            var service = new Service();
            ActiveSettings.Initialize(service, new SecureString());
            var changed = new List<string>();
            ActiveSettings.Instance.PropertyChanged += (s, e) => changed.Add(e.PropertyName);

            service.DataGuard = new DataGuardConfig { SignatureReasons = "Review,Approve,Reject", RequiredReviewSignatures = 2 };
            EventBus.OnDataGuardConfigUpdated();

            Assert.Equal(new[] { "Review", "Approve", "Reject" }, ActiveSettings.Instance.SignatureReasons);
            Assert.Equal(2, ActiveSettings.Instance.RequiredReviews);
            Assert.Contains(nameof(ActiveSettings.RequiredReviews), changed);
        }

        [Fact]
        public void TheSuperUserSignsInWithEveryPermission()
        {
            var service = new Service { Activations = new Activations { Features = { SoftwareFeature.DataGuard } } };
            ActiveSettings.Initialize(service, new SecureString());

            ActiveSettings.Instance.SetCurrentUser(-1);

            Assert.Equal(-1, ActiveSettings.Instance.CurrentUser.UserId);
            Assert.True(ActiveSettings.Instance.HasPermission(Permission.ManageRoles));
            ActiveSettings.Instance.SetCurrentUser(0);
            Assert.Null(ActiveSettings.Instance.CurrentUser);
        }

        [Fact]
        public void AnEditToTheSignedInUsersRoleIsInForceAtOnce()
        {
            var service = new Service { Activations = new Activations { Features = { SoftwareFeature.DataGuard } } };
            ActiveSettings.Initialize(service, new SecureString());
            ActiveSettings.Instance.SetCurrentUser(7);
            service.Permissions = new List<Permission> { Permission.ManageRoles };

            EventBus.OnUserRoleUpdated(null, new UserRole { UserRoleId = 4 }, DbAction.Modify);
            Assert.False(ActiveSettings.Instance.HasPermission(Permission.ManageRoles));

            EventBus.OnUserRoleUpdated(null, new UserRole { UserRoleId = 3 }, DbAction.Modify);
            Assert.True(ActiveSettings.Instance.HasPermission(Permission.ManageRoles));
        }
    }
}
